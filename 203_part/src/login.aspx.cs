/*
 * Runs the login page for two kinds of users: call agents, who pick an extension, a process and
 * one or more campaigns, and admin-side users, who sign in to the Admin area. Page_Load reads the
 * first Company_Setup row on every request into checkboxes and hidden fields, and on the first
 * request prefills and locks the extension, process and campaign controls; the agent-name, process
 * and extension change handlers redo that cascade later. Both login buttons check the stored
 * password hash or, with directory authentication on, AuthincateAgentWithActiveDirectory, apart
 * from the built-in admin account, which is matched against MasterPassword. A checked user then
 * either gets a one-time code through SendOTPMsg, finished by btnOTPSubmit_Click1, or goes
 * straight to AgentLogin or AdminLogin, which fill Session and redirect. The password-change
 * popup, opened through Action=changepassword, is saved by imgBtnSave_Click using Session values
 * those login methods set before redirecting.
 */
using System;
using System.Data;

using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Login : MyDataPage
{
    /// <summary>
    /// Passed by ref to CheckOnlineRegistration in the admin login handler.
    /// </summary>
    string status;
    /// <summary>
    /// Created per request and used only by AuthenticateAgent for the external login call made when
    /// the selected process has Use_Evvatra set to 1.
    /// </summary>
    garterix garterixObj = new garterix();
    /// <summary>
    /// Base campaign query: active campaigns whose StartDate..EndDate window contains today
    /// (GETDATE formatted with SQL Server style 101, mm/dd/yyyy), or any inbound campaign. Callers
    /// append ' AND Process_Id = ...' and usually an ORDER BY; because the date test sits inside
    /// one parenthesised OR group, the appended filter applies to inbound and dated campaigns
    /// alike.
    /// </summary>
    string sqlQueryBindCampaign = "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')";

    /// <summary>
    /// Team leader name of the agent, filled by AgentLogin and written to
    /// Admin_Extention_Master.TL_Name by AuthenticateAgent; a page instance lives for one request,
    /// so it is only non-empty when AgentLogin ran earlier in the same request.
    /// </summary>
    string sTLName = "";

    /// <summary>
    /// Runs on every request, postbacks included: the Company_Setup values are reread each time,
    /// while control prefilling happens only on the first request. Any exception, such as an empty
    /// Company_Setup table making Rows[0] fail, is caught at the end and shown through
    /// DisplayMessage.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                // On the first request the AddColumn calls run before the Company_Setup query
                // below, which selects Otp_Attempt_Count, the two OTP flags, Omni_Licence and
                // Enable_Encryption by name, and before the admin login paths read
                // User_Master.Enable_Masking.
                FunctionClassObj.AddColumn("Company_Setup", "Otp_Attempt_Count", "INT", "3");
                FunctionClassObj.AddColumn("Company_Setup", "Enable_Otp_Admin_Login", "Bit");
                FunctionClassObj.AddColumn("Company_Setup", "Enable_Otp_Agent_Login", "Bit");
                FunctionClassObj.AddColumn("Company_Setup", "Omni_Licence", "varchar(30)");
                FunctionClassObj.AddColumn("Company_Setup", "Enable_Encryption", "VARCHAR(150)");
                FunctionClassObj.AddColumn("User_Master", "Enable_Masking", "VARCHAR(150)");
                DevelopedBy.Text = "Developed By " + FunctionClassObj.DevelopedBy();
            }


            // Only the first row is used; ISNULL turns missing OTP and directory flags into 0, so
            // StringToBoolean and the attempt limit below receive a number rather than an empty
            // value.
            DataTable dataTable = FunctionClassObj.GetData("SELECT ISNULL(Otp_Attempt_Count,0)Otp_Attempt_Count,ISNULL(Enable_Otp_Admin_Login,0)Enable_Otp_Admin_Login,ISNULL(Enable_Otp_Agent_Login,0)Enable_Otp_Agent_Login,Omni_Licence,Enable_Encryption,Company_Logo,SW_Modules,TMS_IP,ISNULL(Authenticate_with_active_directory,0)Authenticate_with_active_directory,Admin_Multi_Login,User_Multi_Login,Company_Name FROM Company_Setup");
            imgsanccs.ImageUrl = dataTable.Rows[0]["Company_Logo"].ToString();
            // Copied into hidden fields that imgBtnLoginAdmin_Click reads later in the same
            // request; Page_Load always runs before the click handler, so the values are current.
            admin_multi_login.Value = FunctionClassObj.StringToBool(dataTable.Rows[0]["Admin_Multi_Login"].ToString()).ToString();
            user_multi_login.Value = FunctionClassObj.StringToBool(dataTable.Rows[0]["User_Multi_Login"].ToString()).ToString();
            Session["CompanyName"] = dataTable.Rows[0]["Company_Name"].ToString();
            Authenticate_with_active_directory.Checked = FunctionClassObj.StringToBoolean(dataTable.Rows[0]["Authenticate_with_active_directory"].ToString());
            // The stored Enable_Encryption value is decrypted with a fixed key string before being
            // parsed as a boolean; the result is also kept in Session for later pages.
            Enable_Encryption.Checked = FunctionClassObj.StringToBoolean(ELVAROCrypto.DecryptText(dataTable.Rows[0]["Enable_Encryption"].ToString(),"ENCRYPTION_KEY"));
            Session["EnableEncryption"] = Enable_Encryption.Checked;
            // Application state is shared by every session, so each request overwrites OmniLicence
            // with this row's value after passing it through EncryptString.
            Application["OmniLicence"] = FunctionClassObj.EncryptString(dataTable.Rows[0]["Omni_Licence"].ToString());
            Enable_Otp_Admin_Login.Checked = FunctionClassObj.StringToBoolean(dataTable.Rows[0]["Enable_Otp_Admin_Login"].ToString());
            Enable_Otp_Agent_Login.Checked = FunctionClassObj.StringToBoolean(dataTable.Rows[0]["Enable_Otp_Agent_Login"].ToString());
            // The OTP attempt limit is held in a hidden field; the agent and admin login buttons,
            // ValidateOTP and the resend handler compare per-user counters against it.
            Otp_Attempt_Count.Value = dataTable.Rows[0]["Otp_Attempt_Count"].ToString();

            if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(dataTable.Rows[0]["SW_Modules"].ToString())) >= 1)
            {
                tmsiframe.Attributes.Add("src", (dataTable.Rows[0]["TMS_IP"].ToString().ToLower().Contains("http") ? dataTable.Rows[0]["TMS_IP"] : "http://" + dataTable.Rows[0]["TMS_IP"]) + "/logoff.aspx?username=");
            }




            // A Status=Logout request only registers script that closes the browser window, and
            // skips all control setup and the title update.
            if (Convert.ToString(Request.QueryString["Status"]) == "Logout")
            {
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            }
            else
            {
                // Hides any message carried over in view state; handlers run after Page_Load, so a
                // message set by DisplayMessage lasts one round trip.
                ShowError.Visible = false;
                ErrorMessage.Text = string.Empty;
                if (Session["CompanyName"] == null)
                    Session["CompanyName"] = FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
                // The computer name is resolved once per session by RequestingComputer and reused;
                // the admin login compares it with User_Login_IP and writes it to User_Log.
                if (Session["ComputerName"] == null)
                {
                    Session["ComputerName"] = lblComputerName.Text = RequestingComputer();
                }
                else
                    lblComputerName.Text = Convert.ToString(Session["ComputerName"]);
                if (!IsPostBack)
                {

                    txtUserName.Focus();
                    // ExtentionNo and ProcessName describe this workstation; the three branches
                    // below cover no extension, an extension with a named process, and an
                    // extension whose process is empty or 'None'.
                    lblExtentionNo.Text = ExtentionNo();
                    lblProcessName.Text = ProcessName();
                    if (string.IsNullOrEmpty(lblExtentionNo.Text))
                    {
                        // Without a workstation extension the agent has to pick one, so the
                        // dropdown, its label and its validator are switched on and every active
                        // non-backend process is offered.
                        lblExtention.Visible = ddlExtention.Visible = CompareValidatorExtension.Enabled = true;
                        FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process Where Process_Status = 1 and IsBackend=0 ORDER BY Process_Name");
                    }
                    else if (!string.IsNullOrEmpty(lblProcessName.Text) && lblProcessName.Text != "None")
                    {
                        ddlExtention.Items.Clear();
                        // The list becomes the placeholder plus this workstation's extension;
                        // selecting the extension lands on index 1 and locks the control. If the
                        // label text were '--Select--' itself, the selection would stay on index 0
                        // and the control would stay editable.
                        ddlExtention.Items.Add("--Select--");
                        ddlExtention.Items.Add(lblExtentionNo.Text);
                        ddlExtention.SelectedValue = lblExtentionNo.Text;
                        if (ddlExtention.SelectedIndex > 0)
                            ddlExtention.Enabled = false;
                        else
                            ddlExtention.Enabled = true;
                        // Offers only processes mapped to this extension in Extension_Process;
                        // when that leaves a single item in the list, the next line rebinds with
                        // every active non-backend process instead.
                        FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process JOIN Extension_Process ON Extension_Process.Process_Id = Process.pid Where Process_Status = 1 AND IsBackend=0 AND Extension_No = '" + lblExtentionNo.Text + "' ORDER BY Process_Name ");
                        if (ddlProcess.Items.Count == 1)
                            FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process Where Process_Status = 1 AND IsBackend=0 ORDER BY Process_Name");
                        // Preselects the workstation's process from ProcessId and locks the
                        // dropdown when that succeeds, so the agent cannot switch processes at
                        // this seat.
                        FunctionClassObj.SelectValue(ref ddlProcess, ProcessId());
                        if (ddlProcess.SelectedIndex > 0)
                            ddlProcess.Enabled = false;

                        // Campaigns are bound for the chosen process, then the process's
                        // Default_Campaign, if it is within its date window or inbound, is
                        // preselected; a hit locks the list.
                        FunctionClassObj.BindListBox(ref ddlCampaign, sqlQueryBindCampaign + " AND Process_Id = '" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "' ORDER BY Campaign_Name");
                        FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 and Process_Id = '" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));
                        if (ddlCampaign.SelectedIndex > 0)
                            ddlCampaign.Enabled = false;
                    }
                    else
                    {
                        // Same extension lock as above, but with no usable process name the
                        // campaigns stay unbound until a process is chosen and
                        // ddlProcess_SelectedIndexChanged fills them.
                        ddlExtention.Items.Clear();
                        ddlExtention.Items.Add("--Select--");
                        ddlExtention.Items.Add(lblExtentionNo.Text);
                        ddlExtention.SelectedValue = lblExtentionNo.Text;
                        if (ddlExtention.SelectedIndex > 0)
                            ddlExtention.Enabled = false;
                        else
                            ddlExtention.Enabled = true;
                        FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process JOIN Extension_Process ON Extension_Process.Process_Id = Process.pid Where Process_Status = 1 AND IsBackend=0 AND Extension_No = '" + lblExtentionNo.Text + "' ORDER BY Process_Name");
                        if (ddlProcess.Items.Count == 1)
                            FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process Where Process_Status = 1 AND IsBackend=0 ORDER BY Process_Name");
                    }
                    // When the agent name box already holds text on this first request, the
                    // agent's own settings take priority over the workstation's; this follows
                    // txtUserName_TextChanged without its campaign UNION and row visibility
                    // handling.
                    if (txtUserName.Text.Length > 0)
                    {
                        if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Agent_Master WHERE Disable = 0 AND Agent_Name = '" + txtUserName.Text.Replace("'", "''") + "'") > 0)
                        {
                            // An extension stored on the agent record replaces the workstation
                            // one; rows holding the '--Select--' placeholder are ignored.
                            string sExtentionNo = FunctionClassObj.ExecuteScalarString("SELECT ExtentionNo FROM Admin_Agent_Master WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "") + "' AND ExtentionNo <> '--Select--'");
                            if (!string.IsNullOrEmpty(sExtentionNo))
                            {
                                lblExtentionNo.Text = sExtentionNo;
                                ddlExtention.Items.Clear();
                                ddlExtention.Items.Add("--Select--");
                                ddlExtention.Items.Add(lblExtentionNo.Text);
                                ddlExtention.SelectedValue = lblExtentionNo.Text;
                                if (ddlExtention.SelectedIndex > 0)
                                    ddlExtention.Enabled = false;
                                else
                                    ddlExtention.Enabled = true;
                            }
                            // Pid <> 0 means the agent is pinned to one process; the pinned
                            // process and its campaigns are applied only while ddlProcess is still
                            // editable, so a process locked by the workstation is not overridden.
                            dtTemp = FunctionClassObj.GetData("SELECT Pid,Campaign_Id FROM Admin_Agent_Master WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "''") + "' AND Pid <> 0 ");
                            if (dtTemp.Rows.Count > 0)
                            {
                                if (ddlProcess.Enabled == true)
                                {
                                    FunctionClassObj.SelectValue(ref ddlProcess, dtTemp.Rows[0]["Pid"].ToString());
                                    FunctionClassObj.BindListBox(ref ddlCampaign, sqlQueryBindCampaign + " AND Process_Id = " + dtTemp.Rows[0]["Pid"].ToString() + " ORDER BY Campaign_Name ");
                                    FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));
                                    // When no default campaign got selected, every item is cleared
                                    // and each campaign mapped to the agent in
                                    // Admin_Agent_Campaign that appears in the list is marked
                                    // selected instead.
                                    if (ddlCampaign.SelectedIndex == 0)
                                    {
                                        foreach (ListItem items in ddlCampaign.Items)
                                            items.Selected = false;

                                        dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "").Trim() + "'");
                                        foreach (DataRow dr in dtTemp.Rows)
                                        {
                                            foreach (ListItem items in ddlCampaign.Items)
                                            {
                                                if (items.Value.ToString() == dr[0].ToString())
                                                    items.Selected = true;
                                            }
                                        }
                                    }

                                    // After locking the process, an extension that differs from
                                    // the workstation label is replaced by the list of that
                                    // process's extensions with no agent on them, for the agent to
                                    // choose from.
                                    if (ddlProcess.SelectedIndex > 0)
                                    {
                                        ddlProcess.Enabled = false;
                                        if (lblExtentionNo.Text != ddlExtention.SelectedValue)
                                        {
                                            FunctionClassObj.BindDropDown(ref ddlExtention, "SELECT Extention_No,Extention_No Ext_No From Admin_Extention_Master Where pid = '" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "' AND (Agent_Name = '' or Agent_Name IS NULL) Order By Extention_No");
                                            ddlExtention.Enabled = true;
                                        }
                                    }
                                    else
                                        ddlProcess.Enabled = true;
                                    if (ddlCampaign.SelectedIndex > 0)
                                        ddlCampaign.Enabled = false;
                                    else
                                        ddlCampaign.Enabled = true;
                                }
                            }
                            else
                            {
                                // Agent without a pinned process: if the extension selection
                                // differs from the label, every extension tied to some process
                                // (pid > 0) and not bound to a computer is offered.
                                if (lblExtentionNo.Text != ddlExtention.SelectedValue)
                                {
                                    FunctionClassObj.BindDropDown(ref ddlExtention, "SELECT Extention_No,Extention_No Ext_No From Admin_Extention_Master Where pid > 0 AND (Computer_Name ='' or Computer_Name ='0' or Computer_Name IS NULL) Order By Extention_No");
                                    ddlExtention.Enabled = true;
                                }
                            }
                            // Sets single or multiple campaign selection from the process now
                            // selected; it runs again after the title update on every non-logout
                            // request.
                            checkMultiSelectCamapign();
                        }
                        else
                        {
                            // Shown for a name that has no Admin_Agent_Master row with Disable =
                            // 0.
                            DisplayMessage("Either agent name not exists or is not active.");
                        }
                    }
                    // Both login methods redirect here with Action=changepassword and a Module
                    // value when a password change is due; imgBtnSave_Click then reads Module to
                    // pick the agent or admin table.
                    if (Convert.ToString(Request.QueryString["Action"]) == "changepassword")
                    {
                        ModalPopupExtender2.Show();
                    }

                }
                // Appended to the current Title on every non-logout request, using the version,
                // developer and the session's company name.
                Title = Title + FunctionClassObj.SoftwareVersion() + " Developed By " + FunctionClassObj.DevelopedBy() + " Registered To " + Session["CompanyName"];
                checkMultiSelectCamapign();
            }
        }
        catch (Exception ex)
        {
            DisplayMessage("Error : " + ex.Message);
        }
    }

    /// <summary>
    /// Agent login. The checks run in order: a campaign must be chosen, the licence must not be an
    /// expired demo, and the chosen extension must be free; only then is the agent row looked up
    /// and the OTP or direct login path taken.
    /// </summary>
    protected void imgBtnLogin_Click(object sender, ImageClickEventArgs e)
    {
        // SelectedIndex is -1 with nothing selected and 0 on the placeholder, so both are
        // rejected; in multi-select mode the lowest selected index decides.
        if (ddlCampaign.SelectedIndex <= 0)
        {
            DisplayMessage("Please select campaign");
            ddlCampaign.Focus();
            return;
        }
        string str;
        // str is filled by isDemoCopyOfSoftware; a demo copy or a str of '3' blocks login only
        // when isAMCExpired is also true. AMCExpiringDays is negated for the message, so -5 prints
        // as 5 day(s).
        if ((FunctionClassObj.isDemoCopyOfSoftware(out str) || (str == "3")) && FunctionClassObj.isAMCExpired())
        {
            DisplayMessage(("Your software has already expired " + (FunctionClassObj.AMCExpiringDays() * -1)) + " day(s) back.Please get it registered with ELVARO Softwares.");
        }
        else if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name LIKE '%" + txtUserName.Text.Replace("'", "").Trim() + "%' AND Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'") > 0)
        {
            DisplayMessage(txtUserName.Text + " already logged and using this Extension No.!");
        }
        else if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name IS NOT NULL AND Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'") > 0)
        {
            DisplayMessage("Another agent already using this Extension No.!");
        }
        else
        {
            // CallBack_Condition is emptied before AgentLogin rebuilds it, so a value from an
            // earlier attempt in this session cannot carry over.
            this.Session["CallBack_Condition"] = string.Empty;
            // GetCID returns one selected campaign that belongs to the chosen process; if none
            // qualifies, the dropdown's own selected value and text are used. CampaignId and
            // UniqueCampaignId hold the same value in both branches.
            DataTable dtdate = GetCID();
            if (dtdate.Rows.Count > 0)
            {
                this.Session["UniqueCampaignId"] = this.Session["CampaignId"] = dtdate.Rows[0]["Campaign_Id"].ToString();
                this.Session["CampaignName"] = dtdate.Rows[0]["Campaign_Name"].ToString();
            }
            else
            {
                this.Session["UniqueCampaignId"] = this.Session["CampaignId"] = ddlCampaign.SelectedValue;
                this.Session["CampaignName"] = ddlCampaign.SelectedItem.Text;
            }
            // With directory authentication the password is not compared in SQL; the row is
            // fetched by name and active flag only and the password is checked by
            // AuthincateAgentWithActiveDirectory once the row is found. Otherwise the GetHash
            // result must match Agent_Pwd.
            if (this.Authenticate_with_active_directory.Checked)
                {
                    this.dtTemp = FunctionClassObj.GetData("SELECT ISNULL(Otp_Attempt_Count,0)Otp_Attempt_Count,Admin_Agent_Master.Contact_No,Agent_Name,Agent_Pwd,Pid,Admin_Agent_Master.Pwd_Change_On,User_Name FROM Admin_Agent_Master LEFT JOIN User_Master ON Admin_Agent_Master.Team_Leader_Id = User_Master.User_Id WHERE Agent_Name = '" + txtUserName.Text.Trim().Replace("'", "''") + "' AND Admin_Agent_Master.Disable = 0");
                }
                else
                {
                    this.dtTemp = FunctionClassObj.GetData("SELECT ISNULL(Otp_Attempt_Count,0)Otp_Attempt_Count,Admin_Agent_Master.Contact_No,Agent_Name,Agent_Pwd,Pid,Admin_Agent_Master.Pwd_Change_On,User_Name FROM Admin_Agent_Master LEFT JOIN User_Master ON Admin_Agent_Master.Team_Leader_Id = User_Master.User_Id WHERE Agent_Name = '" + txtUserName.Text.Trim().Replace("'", "''") + "' AND Admin_Agent_Master.Disable = 0 AND Agent_Pwd = '" + FunctionClassObj.GetHash(txtPassword.Text.Trim().Replace("'", "")) + "'");
                }
                if (dtTemp.Rows.Count > 0)
                {
                    if (Authenticate_with_active_directory.Checked)
                    {
                        if (!FunctionClassObj.AuthincateAgentWithActiveDirectory(txtUserName.Text, txtPassword.Text))
                        {
                            DisplayMessage("Authincation fail on domain server");
                            return;
                        }
                    }
                    // A stored pid other than '0' pins the agent to that process; choosing another
                    // is refused with the pinned process's name. For example, pid 4 with process 2
                    // selected blocks login.
                    if (dtTemp.Rows[0]["pid"].ToString() != ddlProcess.SelectedValue && dtTemp.Rows[0]["pid"].ToString() != "0")
                    {
                        string sProcessName = FunctionClassObj.ExecuteScalarString("Select Process_Name from Process Where Pid =" + dtTemp.Rows[0]["pid"].ToString());
                        DisplayMessage("You can only login with '" + sProcessName + "' Process !");
                    }
                    else
                    {
                        // With agent OTP on and a contact number present, login pauses here:
                        // SendOTPMsg stores and texts a code, and btnOTPSubmit_Click1 later calls
                        // AgentLogin. OtpType and OtpLogin in ViewState tell that handler which
                        // table to check and which name the code was issued for.
                        if (Enable_Otp_Agent_Login.Checked && dtTemp.Rows[0]["Contact_No"].ToString() != "")
                        {
                            // The limit is inclusive: with the agent's counter at 3 and a limit of
                            // 3 no new code is sent.
                            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["Otp_Attempt_Count"].ToString()) >= FunctionClassObj.StringToInt(Otp_Attempt_Count.Value))
                            {
                                DisplayMessage("Maximum OTP attempt reached.");
                            }
                            else
                            {
                                ViewState["OtpType"] = "agent";
                                ViewState["OtpLogin"] = txtUserName.Text.Trim().Replace("'", "");
                                SendOTPMsg(txtUserName.Text.Trim().Replace("'", ""), dtTemp.Rows[0]["Contact_No"].ToString(), "Agent");
                            }
                        }
                        else if (Enable_Otp_Agent_Login.Checked && dtTemp.Rows[0]["Contact_No"].ToString() == "")
                        {
                            DisplayMessage("Mobile no not found for OTP");
                        }
                        else
                        {
                            AgentLogin();
                        }
                    }
                }
                else
                {
                    DisplayMessage("Please check Wrong Agent Name or Password !!");
                }
        }
    }

    /// <summary>
    /// Completes an agent login after the password or OTP has been accepted; it rereads the agent
    /// row without the password, so it relies on its callers having checked it. It fills the
    /// agent's Session values, may redirect to the password-change popup, then checks the licence
    /// cap, that the agent holds no extension, and campaign hours before AuthenticateAgent claims
    /// the extension and the console page is chosen.
    /// </summary>
    public void AgentLogin()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Admin_Agent_Master.Contact_No,Agent_Name,Agent_Pwd,Pid,Admin_Agent_Master.Pwd_Change_On,User_Name FROM Admin_Agent_Master LEFT JOIN User_Master ON Admin_Agent_Master.Team_Leader_Id = User_Master.User_Id WHERE Agent_Name = '" + txtUserName.Text.Trim().Replace("'", "''") + "' AND Admin_Agent_Master.Disable = 0");
        // A pid of '0' is stored as is here; the branch for ordinary campaigns replaces it with
        // the chosen process. Agent_Name in Session is what imgBtnSave_Click reads if the
        // change-password redirect follows.
        Session["UniquePid"] = Session["pid"] = dtTemp.Rows[0]["Pid"].ToString();
        Session["Agent_Name"] = dtTemp.Rows[0]["Agent_Name"].ToString();
        Session["Agent_Pwd"] = dtTemp.Rows[0]["Agent_Pwd"].ToString();
        // Kept in the page field so AuthenticateAgent, called later in this same request, can
        // write it to TL_Name.
        sTLName = dtTemp.Rows[0]["User_Name"].ToString();
        // A forced change applies when Agent_Change_Pwd is on and the agent has never changed the
        // password (Pwd_Change_On empty). Redirect with true ends the response, so nothing below
        // runs.
        if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Agent_Change_Pwd,'False') FROM Company_Setup")) && string.IsNullOrEmpty(dtTemp.Rows[0]["Pwd_Change_On"].ToString()))
        {
            Response.Redirect("Login.aspx?Module=agent&Action=changepassword", true);
        }
        else if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Agent_Reset_Pwd,'False') FROM Company_Setup")) && (FunctionClassObj.ExecuteScalar("SELECT datediff(dd,'" + dtTemp.Rows[0]["Pwd_Change_On"].ToString() + "',GETDATE())") >= FunctionClassObj.ExecuteScalar("SELECT isNULL(Agent_Reset_Pwd_Days,0) FROM Company_Setup")))
        {
            Response.Redirect("Login.aspx?Module=agent&Action=changepassword", true);
        }
        else
        {
            // Licence cap: Max_Agent from the first Company_Setup row, passed through
            // EncryptString and parsed as an integer, must exceed the count of extension rows with
            // an agent name; with a cap of 10 and 10 occupied extensions the login ends in the
            // message at the bottom.
            if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 isNULL(Max_Agent,'') FROM Company_Setup"))) > FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name IS NOT NULL OR Agent_Name ='' "))
            {
                // The agent must not already hold any extension; a count above zero leads to the
                // 'Already Logged In' message.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name = '" + dtTemp.Rows[0]["Agent_Name"].ToString() + "'") == 0)
                {
                    // Ordinary campaigns take the full path; a campaign value of 'None' falls to
                    // the branch further down, which checks for a spare extension and limits
                    // callbacks to this agent.
                    if (ddlCampaign.SelectedValue != "None")
                    {
                        // An unpinned agent (pid '0') takes the process chosen on screen, and
                        // Session is updated so later queries filter by it.
                        if (dtTemp.Rows[0]["Pid"].ToString() == "0")
                        {
                            dtTemp.Rows[0]["Pid"] = ddlProcess.SelectedValue;
                            Session["UniquePid"] = Session["pid"] = dtTemp.Rows[0]["Pid"].ToString();

                        }
                        // ProcessCode must return a value for the process; a null result shows the
                        // no-active-process message instead.
                        if (ProcessCode(dtTemp.Rows[0]["Pid"].ToString()) != null)
                        {
                            // dtTemp now holds the extension row with No_CRM rendered as 'Yes' or
                            // 'No'; that value chooses the console page at the end of this branch.
                            dtTemp = FunctionClassObj.GetData("SELECT Extention_No,CASE WHEN No_CRM = 1 THEN 'Yes' ELSE 'No' END No_CRM FROM Admin_Extention_Master WHERE 1=2 and Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])) + " AND Extention_No = '" + Convert.ToString(ddlExtention.SelectedValue).Replace("'", "''") + "'");
                            if (dtTemp.Rows.Count > 0)
                            {
                                Session["Extention_No"] = dtTemp.Rows[0]["Extention_No"].ToString();
                                // Stored as day/month/two-digit year followed by 24-hour hours and
                                // minutes.
                                Session["LoginTime"] = System.DateTime.Now.ToString("dd/MM/yy HH:mm");
                                // Campaign hours check on the campaign in Session: the CASE yields
                                // 1 when the current time, cut to whole seconds, lies between
                                // from_hrs and to_hrs inclusive. With hours 09:00 to 18:00 a login
                                // at 19:30 gives 0 and is refused.
                                if (FunctionClassObj.ExecuteScalar("SELECT CASE WHEN CONVERT(TIME(0),from_hrs)<=CONVERT(TIME(0),GETDATE()) AND CONVERT(TIME(0),to_hrs)>=CONVERT(TIME(0),GETDATE()) THEN 1 ELSE 0 END FROM Campaign_Master WHERE Campaign_Id IN(" + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])) + ")") <= 0)
                                {
                                    DisplayMessage("Campaign login time out of range");
                                    return;
                                }
                                else
                                {
                                    // AuthenticateAgent must run before the callback condition is
                                    // built, because it stores Session lstCamapignId, which the IN
                                    // list below reads; a false result means the external API
                                    // refused and its message is already shown.
                                    if (AuthenticateAgent() == false)
                                        return;
                                    // With Callback_AgentMapping on, later callback queries see
                                    // unmapped callbacks plus those mapped to this agent;
                                    // otherwise there is no agent filter.
                                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_AgentMapping,'False') FROM Process WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])))))
                                        Session["CallBack_Condition"] = " AND (( Agent_Id  IS NULL OR Map_To_Agent = 0 OR Map_To_Agent is NULL) OR (Map_To_Agent = 1 and  Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "'))";
                                    else
                                        Session["CallBack_Condition"] = string.Empty;
                                    // Unless callbacks may come from any campaign, they are
                                    // limited to the selected campaigns: with campaigns 4 and 7
                                    // selected lstCamapignId is '0,4,7' and the fragment reads '
                                    // AND Campaign_Mapping.Campaign_Id IN (0,4,7)'. The leading 0
                                    // keeps the list valid when nothing is selected.
                                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_FromAnyCampaign,'False') FROM Process WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])))))
                                        Session["CallBack_Condition"] = Session["CallBack_Condition"] + " AND Campaign_Mapping.Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ")";
                                    else
                                        Session["CallBack_Condition"] = Session["CallBack_Condition"] + " AND Campaign_Mapping.Campaign_Id IN (SELECT Campaign_Id FROM Campaign_Master WHERE Status = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + ") ";
                                    // Redirect with false does not end the response, so execution
                                    // returns here; no statements follow in this branch.
                                    if (dtTemp.Rows[0]["No_CRM"].ToString() == "No")
                                        Response.Redirect("intermidate.aspx", false);
                                    else
                                        Response.Redirect("AgentConsoleType2.aspx", false);
                                }
                            }
                            else
                            {
                                // The extension comes from the dropdown when one is selected past
                                // the placeholder, else from the workstation label; the process
                                // comes from the dropdown, else from looking up the label's
                                // process name.
                                if (ddlExtention.SelectedIndex > 0)
                                    Session["Extention_No"] = ddlExtention.SelectedValue;
                                else
                                    Session["Extention_No"] = lblExtentionNo.Text;
                                if (ddlProcess.SelectedIndex > 0)
                                    Session["UniquePid"] = Session["pid"] = ddlProcess.SelectedValue;
                                else
                                    Session["UniquePid"] = Session["pid"] = FunctionClassObj.ExecuteScalarString("SELECT Pid FROM Process WHERE Process_Name = '" + lblProcessName.Text.Trim() + "'");
                                Session["LoginTime"] = System.DateTime.Now.ToString("dd/MM/yy HH:mm");
                                if (FunctionClassObj.ExecuteScalar("SELECT CASE WHEN CONVERT(TIME(0),from_hrs)<=CONVERT(TIME(0),GETDATE()) AND CONVERT(TIME(0),to_hrs)>=CONVERT(TIME(0),GETDATE()) THEN 1 ELSE 0 END FROM Campaign_Master WHERE Campaign_Id IN(" + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])) + ")") <= 0)
                                {
                                    DisplayMessage("Campaign login time out of range");
                                    return;
                                }
                                else
                                {
                                    if (AuthenticateAgent() == false)
                                        return;


                                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_AgentMapping,'False') FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])))))
                                        Session["CallBack_Condition"] = " AND (( Agent_Id  IS NULL OR Map_To_Agent = 0 OR Map_To_Agent is NULL) OR (Map_To_Agent = 1 and  Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "'))";
                                    else
                                        Session["CallBack_Condition"] = string.Empty;
                                    // This branch appends no alternative for
                                    // Callback_FromAnyCampaign, so with that flag on the condition
                                    // carries only the agent part.
                                    if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_FromAnyCampaign,'False') FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])))))
                                        Session["CallBack_Condition"] = Session["CallBack_Condition"] + " AND Campaign_Mapping.Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ")";
                                    // An extension row flagged No_CRM = 1 opens
                                    // AgentConsoleType2.aspx; otherwise the agent goes to
                                    // intermidate.aspx, the same pairing as the Yes/No choice
                                    // above.
                                    if (FunctionClassObj.ExecuteScalar("SELECT Count(No_CRM) FROM Admin_Extention_Master WHERE No_CRM = 1 AND Extention_No = '" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "'") > 0)
                                        Response.Redirect("AgentConsoleType2.aspx", false);
                                    else
                                    {
                                        Response.Redirect("intermidate.aspx", false);
                                    }
                                }
                            }
                        }
                        else
                        {
                            DisplayMessage("No coressponding active process found.");
                        }
                    }
                    else
                    {
                        // Campaign 'None' path: with mapping on, callbacks are limited to those
                        // whose Agent_Id is this agent.
                        if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_AgentMapping,'False') FROM Process WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])))))
                            Session["CallBack_Condition"] = " AND Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "'";
                        else
                            Session["CallBack_Condition"] = string.Empty;
                        // Index 0 is the placeholder; -1 with nothing selected passes this test
                        // and goes on to the extension lookup.
                        if (ddlExtention.SelectedIndex == 0)
                        {
                            DisplayMessage("Extention number required.");
                        }
                        else if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Computer_Name = 0 AND Pid = 0 AND Agent_Name IS NULL AND Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'") > 0)
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'") > 0)
                            {
                                Session["Extention_No"] = ddlExtention.SelectedValue;
                                if (FunctionClassObj.ExecuteScalar("SELECT CASE WHEN CONVERT(TIME(0),from_hrs)<=CONVERT(TIME(0),GETDATE()) AND CONVERT(TIME(0),to_hrs)>=CONVERT(TIME(0),GETDATE()) THEN 1 ELSE 0 END FROM Campaign_Master WHERE Campaign_Id IN(" + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])) + ")") <= 0)
                                {
                                    DisplayMessage("Campaign login time out of range");
                                    return;
                                }
                                else
                                {
                                    if (AuthenticateAgent() == false)
                                        return;
                                }
                            }
                            else
                            {
                                DisplayMessage("Extention not found!!");
                            }
                        }
                        else
                        {
                            DisplayMessage("Invalid extention!!");
                        }
                        // Appends a filter on the single Session CampaignId, quoted as a string,
                        // unless callbacks may come from any campaign.
                        if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_FromAnyCampaign,'False') FROM Process WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])))))
                            Session["CallBack_Condition"] = Session["CallBack_Condition"] + " AND Campaign_Mapping.Campaign_Id = '" + Convert.ToString(Session["CampaignId"]).Replace("'", "''") + "'";
                    }
                }
                else
                {
                    DisplayMessage(txtUserName.Text.Trim() + " Already Logged In.");
                }
            }
            else
            {
                // The message shows Max_Agent passed through EncryptString, the same
                // transformation the cap test used.
                DisplayMessage("Max. No. of Agents " + FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Max_Agent FROM Company_Setup")) + " are Already Logged In.");
            }
            
        }
    }

    /// <summary>
    /// Admin-side login. The built-in 'admin' name with the MasterPassword value skips the database
    /// checks and gets super-admin rights to every process and campaign; other users go through
    /// lookup, directory check, encryption setup, password age, workstation restriction,
    /// single-login check and optional OTP before AdminLogin.
    /// </summary>
    protected void imgBtnLoginAdmin_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Set before either path; AdminLogin later sets AmcExpire to 'True' when the licence
            // has lapsed.
            Session["FirstLogin"] = "True";
            Session["AmcExpire"] = "False";
            // The name test ignores case through ToLower, while the password comparison with
            // CompareTo is case-sensitive; both values are trimmed and have quotes stripped first.
            if (AdminUserName.Text.Trim().Replace("'", "").ToLower().CompareTo("admin") == 0 && AdminPassword.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
            {
                FormsAuthentication.RedirectFromLoginPage(AdminUserName.Text, false);
                Session["UserId"] = FunctionClassObj.ExecuteScalarString("SELECT User_Id FROM User_Master WHERE User_Name = 'admin'");
                Session["UserName"] = "admin";
                Session["BranchId"] = string.Empty;
                Session["isSuperAdmin"] = "True";
                Session["UserProcessId"] = "0";
                Session["IsTeamLeader"] = "False";
                Session["TMSPassword"] = AdminPassword.Text.Trim().Replace("'", "");
                dtTemp = FunctionClassObj.GetData("SELECT PId FROM Process");
                // Builds a comma list starting with '0': with processes 1 and 3 it becomes
                // '0,1,3'. UserCampaignId is built the same way from every campaign.
                for (int iRow = 0; iRow < dtTemp.Rows.Count; iRow++)
                    Session["UserProcessId"] = Session["UserProcessId"] + "," + dtTemp.Rows[iRow][0].ToString();
                Session["UserCampaignId"] = "0";
                if (Convert.ToString(Session["UserName"]) == "admin")
                    dtTemp = FunctionClassObj.GetData("SELECT Campaign_id FROM Campaign_master");
                for (int iRow = 0; iRow < dtTemp.Rows.Count; iRow++)
                    Session["UserCampaignId"] = Session["UserCampaignId"] + "," + dtTemp.Rows[iRow][0].ToString();
                // Redirect with false returns, so CheckOnlineRegistration still runs after the
                // redirect is queued.
                Response.Redirect("~//Admin//Default.aspx", false);
                FunctionClassObj.CheckOnlineRegistration(ref status);
            }
            else
            {
                // For ordinary users CheckOnlineRegistration runs before the credential lookup, so
                // it happens even when the login then fails.
                FunctionClassObj.CheckOnlineRegistration(ref status);
                if (Authenticate_with_active_directory.Checked)
                {
                    // Same directory/hash split as the agent login, against User_Master;
                    // Pwd_Change_Days is computed in SQL as whole days since Pwd_Change_On.
                    dtTemp = FunctionClassObj.GetData("SELECT ISNULL(user_Otp_Attempt_Count,0)Otp_Attempt_Count,Contact_No,Enable_masking,User_Id,User_Name,User_Pwd,Pwd_Change_On,datediff(dd,Pwd_Change_On,GETDATE()) Pwd_Change_Days,IsTeamLeader,User_Login_IP FROM User_Master WHERE User_Name = '" + AdminUserName.Text.Trim().Replace("'", "") + "' AND Disable = 0");
                }
                else
                {
                    dtTemp = FunctionClassObj.GetData("SELECT ISNULL(user_Otp_Attempt_Count,0)Otp_Attempt_Count,Contact_No,Enable_masking,User_Id,User_Name,User_Pwd,Pwd_Change_On,datediff(dd,Pwd_Change_On,GETDATE()) Pwd_Change_Days,IsTeamLeader,User_Login_IP FROM User_Master WHERE User_Name = '" + AdminUserName.Text.Trim().Replace("'", "") + "' AND Disable = 0 AND User_Pwd = '" + FunctionClassObj.GetHash(AdminPassword.Text.Trim().Replace("'", "")) + "'");
                }
                if (dtTemp.Rows.Count > 0)
                {

                    if (Authenticate_with_active_directory.Checked)
                    {
                        if (!FunctionClassObj.AuthincateAgentWithActiveDirectory(AdminUserName.Text, AdminPassword.Text))
                        {
                            DisplayMessage("Validation fail on domain server");
                            // Each admin-side failure in this handler also registers the
                            // Viewdiv('adminclick',2) client call, which the agent path never
                            // does.
                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "set", "Viewdiv('adminclick',2);", true);
                            return;
                        }
                    }
                    // Only when encryption is on: SetConnectionString receives that flag and this
                    // user's Enable_masking value, decrypted with the user name as key and parsed
                    // as a boolean.
                    if (Enable_Encryption.Checked)
                        SetConnectionString(Enable_Encryption.Checked, FunctionClassObj.StringToBoolean(ELVAROCrypto.DecryptText(dtTemp.Rows[0]["Enable_masking"].ToString(), dtTemp.Rows[0]["User_Name"].ToString())));
                    // UserId must be in Session before the change-password redirects, because
                    // imgBtnSave_Click reads it for the admin module and AdminLogin writes it into
                    // User_Log.
                    Session["UserId"] = dtTemp.Rows[0]["User_Id"].ToString();
                    // Admin_Reset_Pwd drives both checks: never changed (Pwd_Change_On empty), or
                    // changed at least Admin_Reset_Pwd_Days ago. Example: 30 days since the change
                    // with a limit of 30 redirects.
                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Admin_Reset_Pwd,'false') FROM Company_Setup")) && string.IsNullOrEmpty(dtTemp.Rows[0]["Pwd_Change_On"].ToString()))
                    {
                        Response.Redirect("Login.aspx?Module=admin&Action=changepassword", true);
                    }
                    else if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Admin_Reset_Pwd,'false') FROM Company_Setup")) && FunctionClassObj.StringToInt(dtTemp.Rows[0]["Pwd_Change_Days"].ToString()) >= FunctionClassObj.ExecuteScalar("SELECT ISNULL(Admin_Reset_Pwd_Days,0) FROM Company_Setup"))
                    {
                        Response.Redirect("Login.aspx?Module=admin&Action=changepassword", true);
                    }
                    else
                    {
                        // A non-empty User_Login_IP restricts the user to workstations whose name
                        // appears in it as a substring; for 'PC1,PC2' the computer 'PC2' passes
                        // and 'PC3' is refused.
                        if (dtTemp.Rows[0]["User_Login_IP"].ToString() != "" && dtTemp.Rows[0]["User_Login_IP"].ToString().Contains(lblComputerName.Text) == false)
                        {
                            DisplayMessage("You are not allowed to login on this computer !!");
                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "set", "Viewdiv('adminclick',2);", true);
                            return;
                        }
                        else
                        {
                            // User_Id '1' follows the admin multi-login flag, every other user the
                            // user flag; when the relevant flag is off, a result of 2 from
                            // CheckUserAlreadyLogin stops the login.
                            if (FunctionClassObj.StringToBoolean(admin_multi_login.Value) == false && dtTemp.Rows[0]["User_Id"].ToString() == "1")
                            {
                                if (CheckUserAlreadyLogin("Login", AdminUserName.Text, lblComputerName.Text) == 2)
                                {
                                    DisplayMessage("User already login !!");
                                    return;
                                }
                            }
                            else if (FunctionClassObj.StringToBoolean(user_multi_login.Value) == false && dtTemp.Rows[0]["User_Id"].ToString() != "1")
                            {
                                if (CheckUserAlreadyLogin("Login", AdminUserName.Text, lblComputerName.Text) == 2)
                                {
                                    DisplayMessage("User already login !!");
                                    return;
                                }
                            }
                            // Same OTP gate as for agents, using the user columns of User_Master;
                            // the type string 'admin' sends ValidateOTP and SendOTPMsg to that
                            // table.
                            if (Enable_Otp_Admin_Login.Checked && dtTemp.Rows[0]["Contact_No"].ToString() != "")
                            {
                                if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["Otp_Attempt_Count"].ToString()) >= FunctionClassObj.StringToInt(Otp_Attempt_Count.Value))
                                {
                                    DisplayMessage("Maximum OTP attempt reached.");
                                }
                                else
                                {
                                    ViewState["OtpType"] = "admin";
                                    ViewState["OtpLogin"] = AdminUserName.Text.Trim().Replace("'", "");
                                    SendOTPMsg(AdminUserName.Text.Trim().Replace("'", ""), dtTemp.Rows[0]["Contact_No"].ToString(), "admin");
                                }
                            }
                            else if (Enable_Otp_Admin_Login.Checked && dtTemp.Rows[0]["Contact_No"].ToString() == "")
                            {
                                DisplayMessage("Mobile no not found for OTP");
                            }
                            else
                            {
                                AdminLogin();
                            }
                        }
                    }
                }
                else
                {
                    DisplayMessage("Please check Wrong User Name or Password !!");
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "set", "Viewdiv('adminclick',2);", true);
                }
            }
        }
        catch (Exception ex)
        {
            // Errors here go to the same panel as DisplayMessage, without the Viewdiv client call.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Completes an admin-side login once the password or OTP is accepted. It rereads the user
    /// without the password, issues the forms cookie, fills Session with name, team-leader flag,
    /// hashed password and comma lists of branch, process and campaign ids, logs the login, then
    /// redirects to the Admin area or, when the licence has lapsed, to its AboutUs page.
    /// </summary>
    public void AdminLogin() {
        dtTemp = FunctionClassObj.GetData("SELECT Contact_No,Enable_masking,User_Id,User_Name,User_Pwd,Pwd_Change_On,datediff(dd,Pwd_Change_On,GETDATE()) Pwd_Change_Days,IsTeamLeader,User_Login_IP FROM User_Master WHERE User_Name = '" + AdminUserName.Text.Trim().Replace("'", "") + "' AND Disable = 0");
        Session["isSuperAdmin"] = "False";
        FormsAuthentication.RedirectFromLoginPage(AdminUserName.Text, false);
        Session["UserName"] = dtTemp.Rows[0]["User_Name"].ToString();
        Session["isSuperAdmin"] = "False";
        Session["BranchId"] = string.Empty;
        Session["IsTeamLeader"] = dtTemp.Rows[0]["IsTeamLeader"].ToString();
        Session["TMSPassword"] = FunctionClassObj.GetHash(AdminPassword.Text.Trim().Replace("'", ""));
        // Uses Session UserId set by imgBtnLoginAdmin_Click before this call, and the workstation
        // name from the label as UserIp.
        FunctionClassObj.ExecuteCommand("INSERT INTO User_Log(User_Id,Log_Date,Log_Desc,UserIp) values('" + Convert.ToString(Session["UserId"]) + "',GetDate(),'Login:" + dtTemp.Rows[0]["User_Name"].ToString() + "','" + lblComputerName.Text + "')");
        // Branch, process and campaign lists all start with '0'. For a user with branches 2 and 5
        // BranchId is '0,2,5'; with no branch rows string.Join gives an empty string and the value
        // is '0,'.
        if (Convert.ToString(Session["UserName"]) != "admin")
            Session["BranchId"] = "0," + string.Join(",", FunctionClassObj.GetData("SELECT Branch_Id FROM Branch_User WHERE User_Id = " + Convert.ToString(Session["UserId"])).AsEnumerable().Select(r => r["Branch_Id"].ToString()).ToArray());
        Session["UserProcessId"] = "0";
        // 'admin' takes the PID column of every Process row; other users get only processes with
        // View_Process = 1 in Process_Rights, and campaigns follow the same rule below.
        if (Convert.ToString(Session["UserName"]) == "admin")
            Session["UserProcessId"] = "0," + string.Join(",", FunctionClassObj.GetData("SELECT PId FROM Process").AsEnumerable().Select(r => r["PID"].ToString()).ToArray());
        else
            Session["UserProcessId"] = "0," + string.Join(",", FunctionClassObj.GetData("SELECT Process_Id FROM Process_Rights WHERE View_Process = 1 AND User_Id = " + Convert.ToString(Session["UserId"])).AsEnumerable().Select(r => r["Process_Id"].ToString()).ToArray());
        Session["UserCampaignId"] = "0";
        if (Convert.ToString(Session["UserName"]) == "admin")
            Session["UserCampaignId"] = "0," + string.Join(",", FunctionClassObj.GetData("SELECT Campaign_id FROM Campaign_master").AsEnumerable().Select(r => r["Campaign_id"].ToString()).ToArray());
        else
            Session["UserCampaignId"] = "0," + string.Join(",", FunctionClassObj.GetData("SELECT Campaign_id FROM Campaign_Rights WHERE View_Campaign = 1 AND User_Id = " + Convert.ToString(Session["UserId"])).AsEnumerable().Select(r => r["Campaign_id"].ToString()).ToArray());
        string str;
        // Same expiry test as the agent login, but here it does not block: AmcExpire is set and
        // the user is sent to the AboutUs page with the response ended.
        if ((FunctionClassObj.isDemoCopyOfSoftware(out str) || (str == "3")) && FunctionClassObj.isAMCExpired())
        {
            Session["AmcExpire"] = "True";
            FormsAuthentication.RedirectFromLoginPage(AdminUserName.Text, false);
            Response.Redirect("~/Admin/Default.aspx?PageName=AboutUs.aspx", true);
        }
        else
        {
            Response.Redirect("~//Admin//Default.aspx", false);
        }
    }

    /// <summary>
    /// Shows a message in the main error panel; Page_Load hides that panel again before the
    /// handlers of the next non-logout request run.
    /// </summary>
    protected void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }

    /// <summary>
    /// Saves the change-password popup. Module in the query string picks the agent table keyed by
    /// Session Agent_Name or User_Master keyed by Session UserId; both must have been set by the
    /// login path before it redirected here, otherwise ToString on the missing Session value
    /// throws.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        if (Convert.ToString(Request.QueryString["Module"]) == "agent")
        {
            // Comparing hashes of the trimmed, quote-stripped texts rejects a new password equal
            // to the old one after that normalisation; ' abc' and 'abc' count as the same.
            if (FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) == FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")))
            {
                lblMessage.Text = "New and old password can't be same.";
                Div1.Visible = true;
                ModalPopupExtender2.Show();
                return;
            }
            string Id = Convert.ToString(Session["Agent_Name"].ToString());
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Agent_Master WHERE Agent_Name = '" + Id + "' AND Agent_Pwd = '" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "'") > 0)
            {
                // When reuse is restricted, the three newest Password_Log rows for this login id
                // are searched for the new hash. Password_Log stores the hash of each password
                // being replaced, so the current password is covered by the test above and the
                // three logged ones by this one.
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Is_Previous_Pwd_Agent,'False') FROM Company_Setup")))
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(1) FROM (select TOP 3 * from Password_Log where Login_Id='" + Id + "' ORDER BY Log_Date DESC) AS OLDPWD WHERE Password='" + FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "'") > 0)
                    {
                        lblMessage.Text = "You can not use your last 3 Passwords.";
                        Div1.Visible = true;
                        ModalPopupExtender2.Show();
                        return;
                    }
                }
                // The UPDATE repeats the old-hash condition, so a zero row count means no matching
                // agent and password; on success the old hash is logged, the agent name cleared
                // from Session and the login page reloaded without the popup.
                if (FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET Agent_Pwd = '" + FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "',Pwd_Change_On = GETDATE() WHERE Agent_Name = '" + Id + "' AND Agent_Pwd = '" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "'") > 0)
                {
                    // Password_Log values are positional: log date, login id, old password hash.
                    // Agents are logged by name and admin users by User_Id in the same table.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Password_Log Values(GETDATE(),'" + Id + "','" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "')");
                    Session["Agent_Name"] = null;
                    Response.Redirect("Login.aspx");
                }
                else
                {
                    lblMessage.Text = "Please recheck old password or login with a valid agent name ";
                    Div1.Visible = true;
                    ModalPopupExtender2.Show();
                }
            }
            else
            {
                lblMessage.Text = "Please recheck old password or login with a valid agent name ";
                Div1.Visible = true;
                ModalPopupExtender2.Show();
            }
        }
        else if (Convert.ToString(Request.QueryString["Module"]) == "admin")
        {
            string Id = Convert.ToString(Session["UserId"].ToString());
            if (FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) == FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")))
            {
                lblMessage.Text = "New and old password can't be same.";
                Div1.Visible = true;
                ModalPopupExtender2.Show();
                return;
            }
            // Same sequence as for agents against User_Master, keyed by User_Id and governed by
            // the Is_Previous_Pwd_Admin switch.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(User_Id) FROM User_Master WHERE User_Id = '" + Id + "' AND User_Pwd = '" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "'") > 0)
            {
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Is_Previous_Pwd_Admin,'False') FROM Company_Setup")))
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT COUNT(1) FROM (select TOP 3 * from Password_Log where Login_Id='" + Id + "' ORDER BY Log_Date DESC) AS OLDPWD WHERE Password='" + FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "'") > 0)
                    {
                        lblMessage.Text = "You can not use your last 3 Passwords.";
                        Div1.Visible = true;
                        ModalPopupExtender2.Show();
                        return;
                    }
                }
                if (FunctionClassObj.ExecuteCommand("UPDATE User_Master SET User_Pwd = '" + FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "',Pwd_Change_On = GETDATE() WHERE User_Id = '" + Id + "' AND User_Pwd = '" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "'") > 0)
                {

                    FunctionClassObj.ExecuteCommand("INSERT INTO Password_Log Values(GETDATE(),'" + Id + "','" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "')");
                    Session["UserId"] = null;
                    Response.Redirect("Login.aspx");
                }
                else
                {
                    lblMessage.Text = "Please recheck old password or login with a valid user name ";
                    Div1.Visible = true;
                    ModalPopupExtender2.Show();
                }
            }
            else
            {
                lblMessage.Text = "Please recheck old password or login with a valid user name";
                Div1.Visible = true;
                ModalPopupExtender2.Show();
            }
        }
    }

    /// <summary>
    /// Rebinds the campaign list for the newly chosen process and preselects its default campaign;
    /// when an agent name is typed, that default is dropped and the agent's mapped campaigns are
    /// selected instead, then the list is locked if anything is selected and the selection mode
    /// refreshed.
    /// </summary>
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindListBox(ref ddlCampaign, sqlQueryBindCampaign + " AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " ORDER BY Campaign_Name ");
        FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));
        // The override happens whenever a name is present, even if the agent has no mapped
        // campaigns, which leaves nothing selected and the list editable.
        if (txtUserName.Text.Length > 0)
        {
            foreach (ListItem items in ddlCampaign.Items)
                items.Selected = false;

            dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "").Trim() + "'");
            foreach (DataRow dr in dtTemp.Rows)
            {
                foreach (ListItem items in ddlCampaign.Items)
                {
                    if (items.Value.ToString() == dr[0].ToString())
                        items.Selected = true;
                }
            }
        }
            
        if (ddlCampaign.SelectedIndex > 0)
            ddlCampaign.Enabled = false;
        else
            ddlCampaign.Enabled = true;
        checkMultiSelectCamapign();
    }

    /// <summary>
    /// Reapplies the agent's stored extension, pinned process and campaigns when the name box
    /// changes, then decides which of the extension, process and campaign rows stay visible and
    /// where focus goes. Any exception is swallowed, leaving the controls as the last completed
    /// step set them.
    /// </summary>
    protected void txtUserName_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Agent_Master WHERE Disable = 0 AND Agent_Name = '" + txtUserName.Text.Replace("'", "''") + "'") > 0)
            {
                string sExtentionNo = FunctionClassObj.ExecuteScalarString("SELECT ExtentionNo FROM Admin_Agent_Master WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "''") + "' AND ExtentionNo <> '--Select--'");
                if (!string.IsNullOrEmpty(sExtentionNo))
                {
                    lblExtentionNo.Text = sExtentionNo;
                    ddlExtention.Items.Clear();
                    ddlExtention.Items.Add("--Select--");
                    ddlExtention.Items.Add(lblExtentionNo.Text);
                    ddlExtention.SelectedValue = lblExtentionNo.Text;
                    if (ddlExtention.SelectedIndex > 0)
                        ddlExtention.Enabled = false;
                    else
                        ddlExtention.Enabled = true;
                }
                else if (lblExtentionNo.Text == "")
                    ddlExtention.SelectedIndex = -1;
                dtTemp = FunctionClassObj.GetData("SELECT Pid,Campaign_Id FROM Admin_Agent_Master WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "''") + "' AND Pid <> 0 ");
                if (dtTemp.Rows.Count > 0)
                {
                    FunctionClassObj.SelectValue(ref ddlProcess, dtTemp.Rows[0]["Pid"].ToString());
                    // Unlike Page_Load, the list here also includes every campaign mapped to the
                    // agent through Admin_Agent_Campaign, whatever its process or dates, and has
                    // no ORDER BY; UNION removes duplicate rows.
                    FunctionClassObj.BindListBox(ref ddlCampaign, (sqlQueryBindCampaign + " AND Process_Id = " + dtTemp.Rows[0]["Pid"].ToString() + " UNION SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN Admin_Agent_Campaign ON Admin_Agent_Campaign.Campaign_Id=Campaign_Master.Campaign_Id Where Agent_Name='" + txtUserName.Text.Replace("'", "").Trim() + "'"));
                    FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));
                    if (ddlCampaign.SelectedIndex == 0)
                    {
                        foreach (ListItem items in ddlCampaign.Items)
                            items.Selected = false;

                        dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "").Trim() + "'");
                        foreach (DataRow dr in dtTemp.Rows)
                        {
                            foreach (ListItem items in ddlCampaign.Items)
                            {
                                if (items.Value.ToString() == dr[0].ToString())
                                    items.Selected = true;
                            }
                        }
                    }
                    if (ddlProcess.SelectedIndex > 0)
                    {
                        ddlProcess.Enabled = false;
                        if (lblExtentionNo.Text != ddlExtention.SelectedValue)
                        {
                            FunctionClassObj.BindDropDown(ref ddlExtention, "SELECT Extention_No,Extention_No Ext_No From Admin_Extention_Master Where pid = '" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "' AND (Agent_Name = '' or Agent_Name IS NULL) Order By Extention_No");
                            ddlExtention.Enabled = true;
                        }
                    }
                    else
                        ddlProcess.Enabled = true;
                    if (ddlCampaign.SelectedIndex > 0)
                        ddlCampaign.Enabled = false;
                    else
                        ddlCampaign.Enabled = true;
                }
                else
                {
                    // For an agent with no pinned process, the process selection is cleared and
                    // campaigns are reduced to the placeholder until a process is chosen.
                    ddlProcess.SelectedIndex = -1;
                    ddlCampaign.Items.Clear();
                    ddlCampaign.Items.Add("--Select--");
                }
                // When the chosen extension is not the workstation's, the list is replaced by
                // every extension tied to a process and not bound to a computer, and left
                // editable.
                if (lblExtentionNo.Text != ddlExtention.SelectedValue)
                {
                    if (ddlExtention.SelectedIndex > 0)
                    {
                        FunctionClassObj.BindDropDown(ref ddlExtention, "SELECT Extention_No,Extention_No Ext_No From Admin_Extention_Master Where pid > 0 AND (Computer_Name ='' or Computer_Name ='0' or Computer_Name IS NULL) Order By Extention_No");
                        ddlExtention.Enabled = true;
                    }
                }
                checkMultiSelectCamapign();
                // An empty or placeholder-only extension list is filled from the free extensions,
                // so the agent always has something to choose when nothing is selected.
                if (ddlExtention.SelectedIndex <= 0)
                {
                    if (ddlExtention.Items.Count <= 1)
                        FunctionClassObj.BindDropDown(ref ddlExtention, "SELECT Extention_No,Extention_No Ext_No From Admin_Extention_Master Where pid > 0 AND (Computer_Name ='' or Computer_Name ='0' or Computer_Name IS NULL) Order By Extention_No");
                    ddlExtention.Enabled = true;
                }
                if (ddlProcess.SelectedIndex <= 0)
                    ddlProcess.Enabled = true;
                if (ddlCampaign.SelectedIndex <= 0)
                    ddlCampaign.Enabled = true;
                // Locked controls have their list rows hidden. Each Focus call replaces the
                // previous target, so focus ends on the last enabled control among extension,
                // process and campaign, or on the password box when all three are enabled.
                if (!ddlExtention.Enabled)
                    liExention.Style.Add("display", "none");
                else
                {
                    liExention.Style.Add("display", "block");
                    ddlExtention.Focus();
                }
                if (!ddlProcess.Enabled)
                    liProcess.Style.Add("display", "none");
                else
                {
                    liProcess.Style.Add("display", "block");
                    ddlProcess.Focus();
                }
                if (!ddlCampaign.Enabled)
                    liCampaign.Style.Add("display", "none");
                else
                {
                    liCampaign.Style.Add("display", "block");
                    ddlCampaign.Focus();
                }
                if (ddlExtention.Enabled && ddlProcess.Enabled && ddlCampaign.Enabled)
                    txtPassword.Focus();
            }
            else
            {
                DisplayMessage("Either agent name not exists or is not active.");
            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// Checks that the chosen extension has a row with no agent, then applies the process that
    /// extension belongs to and its default campaign, locking each control that got a value.
    /// </summary>
    protected void ddlExtention_SelectedIndexChanged(object sender, EventArgs e)
    {
        // COUNT(Computer_Name) counts only rows with a non-null Computer_Name, so a free extension
        // row whose Computer_Name is NULL gives 0 and is refused.
        int iVacant = FunctionClassObj.ExecuteScalar("SELECT Count(Computer_Name) FROM Admin_Extention_Master WHERE Extention_no = '" + ddlExtention.SelectedValue.Replace("'", "''") + "' AND (Agent_Name is null or Agent_Name = '')");
        if (iVacant == 0)
        {
            DisplayMessage("Please check either Extension No. not exists or assigned to another computer.");
            return;
        }
        // An extension linked to no process leaves process and campaign as they were; the locking
        // below still runs on the current selections.
        dtTemp = FunctionClassObj.GetData("SELECT Process_Name,Process.pid FROM Process JOIN Admin_Extention_Master ON Admin_Extention_Master.Pid = Process.Pid WHERE Admin_Extention_Master.Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'");
        if (dtTemp.Rows.Count > 0)
        {
            FunctionClassObj.SelectValue(ref ddlProcess, dtTemp.Rows[0]["pid"].ToString());
            FunctionClassObj.BindListBox(ref ddlCampaign, sqlQueryBindCampaign + " AND Process_Id = " + dtTemp.Rows[0]["Pid"].ToString() + " ORDER BY Campaign_Name");
            FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));
        }
        if (ddlProcess.SelectedIndex > 0)
            ddlProcess.Enabled = false;
        else
            ddlProcess.Enabled = true;

        checkMultiSelectCamapign();

        if (ddlCampaign.SelectedIndex > 0)
            ddlCampaign.Enabled = false;
        else
            ddlCampaign.Enabled = true;
    }

    /// <summary>
    ///Enable Multi select Campaign 
    /// </summary>

    public void checkMultiSelectCamapign()
    {
        // A process with IsMulti_ACD_Login = 1 lets the agent pick several campaigns;
        // AuthenticateAgent and GetCID then read every selected item.
        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(IsMulti_ACD_Login) FROM Process WHERE IsMulti_ACD_Login = 1 AND Pid = '" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "'") > 0)
        {
            this.ddlCampaign.SelectionMode = ListSelectionMode.Multiple;
        }
        else
        {
            this.ddlCampaign.SelectionMode = ListSelectionMode.Single;
        }
    }
    /// <summary>
    /// Claims the extension after the other checks pass. It first asks the external login API when
    /// the process has Use_Evvatra = 1, then issues the forms cookie, writes agent, campaign and
    /// team leader onto the extension row, rebuilds Extention_ACD for the selected campaigns,
    /// stores their id list in Session and records the CRM login. Returns false only when the API
    /// result holds neither 'success' nor 'Already Login'.
    /// </summary>
    public bool AuthenticateAgent()
    {
        if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(Use_Evvatra,0) FROM Process WHERE PID=" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue)) == 1)
        {
            string apiRes;
            // Sends the Session extension, the name of the campaign in Session, the word 'login'
            // and the selected process id.
            apiRes = garterixObj.CallGarteRixAPI(Convert.ToString(Session["Extention_No"]), FunctionClassObj.ExecuteScalarString("SELECT campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"]))), "login", ddlProcess.SelectedValue);
            if (!apiRes.Contains("success") && !apiRes.Contains("Already Login"))
            {
                DisplayMessage("EvvaTra:" + apiRes);
                return false;
            }
        }

            FormsAuthentication.RedirectFromLoginPage(txtUserName.Text, false);
            // Marks the extension as taken: Agent_Name, Campaign_Id and TL_Name are set, caller
            // and called numbers cleared, log-in, last and state times set to now, and counters
            // and flags reset. The Agent_Name checks in AgentLogin and imgBtnLogin_Click read this
            // row on later attempts.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + Convert.ToString(Session["Agent_Name"]) + "',Campaign_Id='" + Convert.ToString(Session["CampaignId"]).Replace("'", "''") + "',TL_Name='" + sTLName + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "'");
            // The extension's old ACD rows are deleted before the insert below, so repeated logins
            // leave one row per selected campaign with an ACD code.
            FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "'");
            // '0' seeds the list so it is never empty; selected items with values 4 and 7 give
            // '0,4,7'. Each value goes through StringToInt before being joined.
            string lstCamapignId = "0";
            foreach (ListItem items in ddlCampaign.Items)
            {
                if (items.Selected == true)
                {
                    lstCamapignId += "," + FunctionClassObj.StringToInt(items.Value);
                }
            }
            Session["lstCamapignId"] = lstCamapignId;
            // Copies each selected campaign's ACD_Code, skipping NULL and '0' codes, into
            // Extention_ACD for this extension.
            FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN (" + lstCamapignId + "))");
            foreach (ListItem items in ddlCampaign.Items)
            {
                if (items.Selected == true)
                {
                    // Per campaign, the ACD row stays active (Pause_extention = 0) only when the
                    // agent's skill row has Call_limit above zero and Incoming_Calls below it;
                    // with a limit of 5 and 3 incoming it is active, with a limit of 0 or no skill
                    // row it is paused.
                    FunctionClassObj.ExecuteCommand("IF EXISTS(SELECT 1 FROM Agent_Campaign_Skill_Level WHERE Agent_Name ='" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id=" + FunctionClassObj.StringToInt(items.Value) + " AND Incoming_Calls< Call_limit AND Call_limit>0) UPDATE Extention_ACD SET Pause_extention=0 WHERE Extention_no ='" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "' AND Campaign_Id=" + FunctionClassObj.StringToInt(items.Value) + " ELSE UPDATE Extention_ACD SET Pause_extention=1 WHERE Extention_no ='" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "' AND Campaign_Id=" + FunctionClassObj.StringToInt(items.Value));
                }
            }
            UpdateCRMState("Login");
            try
            {
                // Errors from sp_Briefing are ignored, so the login still returns true.
                FunctionClassObj.ExecuteCommand("sp_Briefing 'Agent','Add','" + Convert.ToString(Session["Agent_Name"]) + "',0," + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "");
            }
            catch { }
            return true;
    }
    /// <summary>
    /// Returns at most one row: a selected campaign that belongs to the chosen process, taken with
    /// TOP 1 and no ORDER BY. An empty table sends imgBtnLogin_Click to the dropdown's
    /// SelectedValue instead.
    /// </summary>
    public DataTable GetCID()
    {
        string lstCamapignId = "0";
        foreach (ListItem items in ddlCampaign.Items)
        {
            if (items.Selected == true)
            {
                lstCamapignId += "," + FunctionClassObj.StringToInt(items.Value);
            }
        }
        return FunctionClassObj.GetData("SELECT TOP 1 Campaign_Id,Campaign_Name FROM Campaign_master Where Process_id="+ FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND Campaign_id IN(" + lstCamapignId + ")");
    }

    /// <summary>
    /// Reports whether the current time lies inside the selected campaign's From_Hrs..To_Hrs,
    /// inclusive, and outputs the window as the first five characters of each, such as
    /// '09:00-18:00'. It reads Rows[0], so a campaign id without a row throws.
    /// </summary>
    public bool  LoginWithCampaignTime(out string LoginTime)
    {
        DataTable dataTable = FunctionClassObj.GetData("SELECT CASE WHEN CONVERT(TIME, GETDATE()) >= CONVERT(time, From_Hrs) AND  CONVERT(TIME, GETDATE()) <= CONVERT(time, To_Hrs) THEN 1 ELSE 0 END EnableLogin,Left(From_Hrs,5)+'-'+Left(To_Hrs,5) LoginTime FROM Campaign_Master  WHERE Campaign_id = " + FunctionClassObj.StringToInt(ddlCampaign.SelectedValue) + "");
        LoginTime = dataTable.Rows[0]["LoginTime"].ToString();
        return FunctionClassObj.StringToBoolean(dataTable.Rows[0]["EnableLogin"].ToString());
    }

    /// <summary>
    /// Issues a six-digit code: the phone is kept in ViewState for resends, the code is saved on
    /// the user's row with the attempt counter raised by one, and the message goes out only when an
    /// SMS template exists. Nothing is stored or sent when Authentication_String is empty.
    /// </summary>
    public void SendOTPMsg(string LoginName, string PhoneNo,string UserType)
    {
        ViewState["OTPPhone"] = PhoneNo;
        string AuthenticationString = FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Company_Setup");
        if (!string.IsNullOrEmpty(AuthenticationString))
        {
            string OTP;
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] bytes = new byte[4];
                rng.GetBytes(bytes);
                // Four random bytes give an unsigned value; the remainder by 899999 is 0..899998,
                // so the code lies from 100000 to 999998 and has six digits. For example 1000000 %
                // 899999 = 100001 gives '200001'.
                OTP = (100000 + (int)(BitConverter.ToUInt32(bytes, 0) % 899999)).ToString();
            }
           
            // The template named like 'OTPMessage%' that the query returns has <<OTP>> and
            // <<LoginName>> replaced.
            string Template = FunctionClassObj.ExecuteScalarString("select Template_Text from Template_Master WHERE Template_Name LIKE 'OTPMessage%'").Replace("<<OTP>>", OTP).Replace("<<LoginName>>", LoginName);

            if (UserType == "Agent")
            {
                // The counter goes up and the code is stored before the template check, so a
                // missing template still uses one attempt.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master set Otp_Attempt_Count=ISNULL(Otp_Attempt_Count,0)+1,otp='" + OTP + "' WHERE Agent_Name='" + LoginName + "'");
            }
            else
            {
                FunctionClassObj.ExecuteCommand("UPDATE User_Master set User_Otp_Attempt_Count=ISNULL(User_Otp_Attempt_Count,0)+1,User_otp='" + OTP + "' WHERE User_Name='" + LoginName + "'");
            }
            
            if (Template != "")
            {
                string Msgresult = FunctionClassObj.SendSMS(AuthenticationString, PhoneNo, Template);
                // Every send is logged with the provider's result; the popup opens for the code
                // whatever that result says.
                FunctionClassObj.generateSMSLog(PhoneNo, Template, Msgresult, LoginName, "0");
                DisplayOTPMessage("OTP successfully sent");
                ModalPopupExtenderOTP.Show();
            }
            else
            {
                DisplayMessage("OTP msg not found");
            }

        }
        else
        {
            DisplayMessage("SMS API not found");
        }
    }

    /// <summary>
    /// Accepts a code only for the name it was issued to (ViewState OtpLogin) while the stored
    /// counter does not exceed the limit; a wrong code raises the counter. With a limit of 3, the
    /// send leaves the counter at 1, two wrong codes take it to 3, a third wrong code is still
    /// compared and takes it to 4, and later tries return false at once. Any type other than
    /// 'Agent' uses User_Master.
    /// </summary>
    public bool ValidateOTP(string LoginName, string OTP, string UserType)
    {
        if (Convert.ToString(ViewState["OtpLogin"]) != LoginName)
            return false;
        bool valid;
        if (UserType == "Agent")
        {
            if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(Otp_Attempt_Count,0) from Admin_agent_master WHERE Agent_Name='" + LoginName + "'") > FunctionClassObj.StringToInt(Otp_Attempt_Count.Value))
                return false;
            valid = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN otp='" + OTP + "' THEN 1 ELSE 0 END FROM Admin_agent_master where Agent_Name='" + LoginName + "'"));
            if (!valid)
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master set Otp_Attempt_Count=ISNULL(Otp_Attempt_Count,0)+1 WHERE Agent_Name='" + LoginName + "'");
        }
        else
        {
            if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(User_Otp_Attempt_Count,0) from User_master where User_Name='" + LoginName + "'") > FunctionClassObj.StringToInt(Otp_Attempt_Count.Value))
                return false;
            valid = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN User_otp='" + OTP + "' THEN 1 ELSE 0 END FROM User_Master where user_Name='" + LoginName + "'"));
            if (!valid)
                FunctionClassObj.ExecuteCommand("UPDATE User_Master set User_Otp_Attempt_Count=ISNULL(User_Otp_Attempt_Count,0)+1 WHERE User_Name='" + LoginName + "'");
        }
        return valid;
    }

    /// <summary>
    /// Finishes an OTP login: OtpType in ViewState chooses admin or agent, a valid code resets the
    /// counter and clears the stored code, then AdminLogin or AgentLogin runs. Without OtpType in
    /// ViewState the ToString call throws and the catch shows the generic message.
    /// </summary>
    protected void btnOTPSubmit_Click1(object sender, EventArgs e)
    {
        try
        {
            if (ViewState["OtpType"].ToString() == "admin")
            {
                // The code text has quotes doubled before it reaches the SQL comparison inside
                // ValidateOTP.
                if (!ValidateOTP(AdminUserName.Text.Trim().Replace("'", ""), txtOTP.Text.Replace("'", "''"), "admin"))
                {
                    DisplayOTPMessage("Invalid OTP");
                    ModalPopupExtenderOTP.Show();
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE User_Master set User_Otp_Attempt_Count=0,User_otp=NULL WHERE User_Name='" + AdminUserName.Text.Trim().Replace("'", "") + "'");
                    AdminLogin();
                }
            }
            else
            {
                if (!ValidateOTP(txtUserName.Text.Trim().Replace("'", ""), txtOTP.Text.Replace("'", "''"), "Agent"))
                {
                    DisplayOTPMessage("Invalid OTP");
                    ModalPopupExtenderOTP.Show();
                }
                else
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master set Otp_Attempt_Count=0,otp=NULL WHERE Agent_Name='" + txtUserName.Text.Trim().Replace("'", "") + "'");
                    AgentLogin();
                }
            }
        }
        catch
        {
            DisplayOTPMessage("There is some error please contact admin");
        }
    }
    /// <summary>
    /// Writes into the OTP popup's own panel, separate from the main error panel used by
    /// DisplayMessage.
    /// </summary>
    public void DisplayOTPMessage(string msg)
    {
        Div2.Visible = true;
        lblOTPMessage.Text = msg;
    }

    /// <summary>
    /// Sends a new code to the phone kept in ViewState by the first send, unless the counter has
    /// reached the limit; the popup is reopened in every case, errors included.
    /// </summary>
    protected void btnResendOTP_Click(object sender, EventArgs e)
    {
        try
        {
            if (ViewState["OtpType"].ToString() == "admin")
            {
                if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(User_Otp_Attempt_Count,0) from User_master where User_Name='" + AdminUserName.Text.Trim().Replace("'", "") + "'") >= FunctionClassObj.StringToInt(Otp_Attempt_Count.Value))
                {
                    DisplayOTPMessage("Maximum OTP attempt reached.");
                }
                else
                {
                    SendOTPMsg(AdminUserName.Text.Trim().Replace("'", ""), ViewState["OTPPhone"].ToString(), "admin");
                }
            }
            else
            {
                if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(Otp_Attempt_Count,0) from Admin_agent_master WHERE Agent_Name='" + txtUserName.Text.Trim().Replace("'", "") + "'") >= FunctionClassObj.StringToInt(Otp_Attempt_Count.Value))
                {
                    DisplayOTPMessage("Maximum OTP attempt reached.");
                }
                else
                {
                    SendOTPMsg(txtUserName.Text.Trim().Replace("'", ""), ViewState["OTPPhone"].ToString(), "Agent");
                }
            }
            ModalPopupExtenderOTP.Show();
        }
        catch
        {
            DisplayOTPMessage("There is some error please contact admin");
            ModalPopupExtenderOTP.Show();
        }
    }

    /// <summary>
    /// Only hides the popup; the stored code and attempt counter stay as they are.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ModalPopupExtenderOTP.Hide();
    }
}
