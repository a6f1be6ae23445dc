/*
 * Runs the login page for agents and admin users of a call-handling application. On the first
 * request it reads the raw request body as URL-encoded pairs and uses the empid value as the agent
 * name. It then pre-fills the extension, process and campaign selectors from database lookups. On
 * postback, imgBtnLogin_Click and imgBtnLoginAdmin_Click check the selection, write session keys
 * and redirect. Agent login uses GetCID to pick the session campaign and AuthenticateAgent to
 * claim the extension row and rebuild its ACD rows. Session["Mlogin"], set in Page_Load, gates
 * agent login later, and the shared dtTemp table is overwritten by many steps, so its contents
 * always reflect the last query run.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Collections.Specialized;




public partial class mlogin : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Base campaign query that ends inside its WHERE clause, so callers append " AND Process_Id =
    /// ..." and an ORDER BY. It keeps active campaigns whose StartDate/EndDate range covers today,
    /// with today compared through CONVERT style 101 (mm/dd/yyyy text). It also keeps every Inbound
    /// campaign whatever its dates. The date test and the Inbound test are wrapped together in
    /// parentheses, so an appended AND filters the whole condition.
    /// </summary>
    private string sqlQueryBindCampaign = "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')";
    /// <summary>
    /// Team leader user name copied from the agent lookup in imgBtnLogin_Click. AuthenticateAgent
    /// writes it into TL_Name, so it holds a value only if that lookup ran earlier in the same
    /// request; otherwise it is empty.
    /// </summary>
    private string sTLName = "";
    /// <summary>
    /// Receives a value by ref from CheckOnlineRegistration during admin login.
    /// </summary>
    private string status;

    /// <summary>
    /// Does first-load setup, then per-request housekeeping, then a second first-load block that
    /// configures the selectors. Everything runs inside one try, so an exception at any step skips
    /// the rest of the method and shows the error text instead.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Declared outside the try so the catch can append the posted body to the error message.
        string MyresultData = "";
        try { 
            if (!IsPostBack)
            {
                // The body is read only on the initial request; disposing the reader also closes
                // Request.InputStream.
                using (StreamReader str = new StreamReader(Request.InputStream))
                {
                    MyresultData = str.ReadToEnd();
                }
                // An empty body means the page was opened without a form post. Mlogin "0" makes
                // imgBtnLogin_Click refuse agent login, and the return leaves Page_Load at once,
                // so no extension, process or campaign setup happens on this request.
                if (MyresultData == "")
                {
                    Session["Mlogin"] = "0";
                    DisplayMessage("please login in Zendetec portal");
                    return;
                }
                else
                {
                    // "1" is the only Mlogin value that imgBtnLogin_Click accepts.
                    Session["Mlogin"] = "1";

                    // The body is parsed like a query string. For example, "empid=A101&name=X"
                    // yields empid "A101", which becomes the agent name in the text box before
                    // AgentChange looks it up.
                    NameValueCollection RespFromExcellDB =  HttpUtility.ParseQueryString(MyresultData);

                    this.txtUserName.Text = RespFromExcellDB.Get("empid");
                    // AgentChange runs before ddlProcess is bound in the later first-load block,
                    // and that block repeats the same agent lookup once the process list exists.
                    AgentChange();

                    DevelopedBy.Text = "Developed By " + FunctionClassObj.DevelopedBy();
                    imgsanccs.ImageUrl = FunctionClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");

                    // Each AddColumn call passes a table, a column name, an SQL type and, for
                    // some, a default value. The calls run only on a first load that carries a
                    // posted body.
                    FunctionClassObj.AddColumn("User_Master", "Group_Id", "Int", "0");
                    FunctionClassObj.AddColumn("User_Master", "Extention_From", "Varchar(10)");
                    FunctionClassObj.AddColumn("User_Master", "Extention_To", "Varchar(10)");
                    FunctionClassObj.AddColumn("Menu_Master", "RegisteredModule", "Bit", "1");
                    FunctionClassObj.AddColumn("User_Master", "IsTeamLeader", "Bit", "0");
                    FunctionClassObj.AddColumn("Menu_Master", "Sub_Menu_Name", "Varchar(30)");

                }
            }
        

       
        // A Logout status only closes the browser window through script and stops. It skips the
        // extension cleanup and the selector setup below.
        if (Convert.ToString(Request.QueryString["Status"]) == "Logout")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            return;
        }
        // Clears any earlier message, so an error shows only if DisplayMessage or the catch sets
        // it later in this request.
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty;
        // The IsAgentAutoLogOut app setting must exist, because calling ToString on a missing key
        // throws and lands in the catch. When the setting is true, any extension whose Last_Time
        // is more than 180 seconds old, or whose CRM_State is AdminLogout, has Agent_Name set to
        // NULL. This runs on every request, postbacks included, before any click handler, so a
        // stale extension is already free when the login checks count Agent_Name.
        if(System.Configuration.ConfigurationManager.AppSettings["IsAgentAutoLogOut"].ToString().ToLower()=="true")
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE datediff(ss,Last_Time,Getdate()) > 180 OR CRM_State = 'AdminLogout'");
        else
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE CRM_State = 'AdminLogout'");

        // Loaded once per session; the page title reads it on every request.
        if (Session["CompanyName"] == null)
        {
            Session["CompanyName"] = FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        }
        // On the first request of a session the chained assignment sets both the session value and
        // the label; later requests only copy the session value into the label.
        if (Session["ComputerName"] == null)
            Session["ComputerName"] = lblComputerName.Text = RequestingComputer();
        else
            lblComputerName.Text = Convert.ToString(Session["ComputerName"]);

        // Reached on a first load only when the body was non-empty, because an empty body returned
        // earlier.
        if (!IsPostBack)
        {
            txtUserName.Focus();
            // ExtentionNo and ProcessName supply the machine's extension and process. The branches
            // below handle three cases: no extension, an extension with a real process, and an
            // extension whose process is empty or "None".
            lblExtentionNo.Text = ExtentionNo();
            lblProcessName.Text = ProcessName();
          
            
            // With no known extension, the extension picker and its validator are switched on and
            // every active non-backend process is listed.
            if (string.IsNullOrEmpty(lblExtentionNo.Text))
            {
                lblExtention.Visible = ddlExtention.Visible = CompareValidatorExtension.Enabled = true;
                FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process Where Process_Status = 1 and IsBackend=0 ORDER BY Process_Name");
            }
            else if (!string.IsNullOrEmpty(lblProcessName.Text) && lblProcessName.Text != "None")
            {
                // Builds a two-item list of a placeholder plus the known extension and selects the
                // extension, so SelectedIndex becomes 1 and the list is locked.
                ddlExtention.Items.Clear();
                ddlExtention.Items.Add("--Select--");
                ddlExtention.Items.Add(lblExtentionNo.Text);
                ddlExtention.SelectedValue = lblExtentionNo.Text;

                if (ddlExtention.SelectedIndex > 0)
                {
                    ddlExtention.Enabled = false;
                }
                else
                {
                    ddlExtention.Enabled = true;
                }
                // Lists only the processes mapped to this extension through Extension_Process.
                FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process JOIN Extension_Process ON Extension_Process.Process_Id = Process.pid Where Process_Status = 1 AND IsBackend=0 AND Extension_No = '" + lblExtentionNo.Text + "' ORDER BY Process_Name ");
                // An item count of one is treated as no mapped process. For example, an extension
                // with no Extension_Process rows falls back to the full list of active processes.
                if (ddlProcess.Items.Count == 1)
                {
                    FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process Where Process_Status = 1 AND IsBackend=0 ORDER BY Process_Name");
                }
                // Pre-selects the process from ProcessId and locks the list once a non-first item
                // is chosen.
                FunctionClassObj.SelectValue(ref ddlProcess, ProcessId());
                if (ddlProcess.SelectedIndex > 0)
                {
                    ddlProcess.Enabled = false;
                }
                // Binds the selected process's campaigns, then tries to select its
                // Default_Campaign = 1 row under the same date-or-Inbound rule. The list is locked
                // only if that selection lands past the first item.
                FunctionClassObj.BindListBox(ref ddlCampaign, sqlQueryBindCampaign + " AND Process_Id = '" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "' ORDER BY Campaign_Name");
                FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 and Process_Id = '" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));
                if (ddlCampaign.SelectedIndex > 0)
                {
                    ddlCampaign.Enabled = false;
                }

            }
            else
            {
                // Extension known but process empty or "None": the extension is fixed the same
                // way, but no process is pre-selected and no campaigns are bound here.
                ddlExtention.Items.Clear();
                ddlExtention.Items.Add("--Select--");
                ddlExtention.Items.Add(lblExtentionNo.Text);
                ddlExtention.SelectedValue = lblExtentionNo.Text;
                if (ddlExtention.SelectedIndex > 0)
                {
                    ddlExtention.Enabled = false;
                }
                else
                {
                    ddlExtention.Enabled = true;
                }
                FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process JOIN Extension_Process ON Extension_Process.Process_Id = Process.pid Where Process_Status = 1 AND IsBackend=0 AND Extension_No = '" + lblExtentionNo.Text + "' ORDER BY Process_Name ");
                if (ddlProcess.Items.Count == 1)
                {
                    FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Pid,Process_Name FROM Process Where Process_Status = 1 AND IsBackend=0 ORDER BY Process_Name");
                }
            }
            // Repeats the AgentChange lookup now that ddlProcess is bound. Unlike AgentChange, the
            // campaign binding here does not add the agent's mapped campaigns from other
            // processes.
            if (!string.IsNullOrEmpty(txtUserName.Text))
            {
                // The existence check doubles apostrophes, while the extension and campaign
                // lookups below strip them. So a name typed as O'Neil is matched as O'Neil here
                // but searched as ONeil there.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Agent_Master WHERE Disable = 0 AND Agent_Name = '" + txtUserName.Text.Replace("'", "''") + "'") > 0)
                {
                    // The agent's fixed extension, ignoring rows that store the placeholder text.
                    // When one exists it replaces the extension list and locks it, overriding the
                    // machine's extension.
                    string eno = FunctionClassObj.ExecuteScalarString("SELECT ExtentionNo FROM Admin_Agent_Master WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "") + "' AND ExtentionNo <> '--Select--'");
                    if (!string.IsNullOrEmpty(eno))
                    {
                        lblExtentionNo.Text = eno;
                        ddlExtention.Items.Clear();
                        ddlExtention.Items.Add("--Select--");
                        ddlExtention.Items.Add(lblExtentionNo.Text);
                        ddlExtention.SelectedValue = lblExtentionNo.Text;
                        if (ddlExtention.SelectedIndex > 0)
                        {
                            ddlExtention.Enabled = false;
                        }
                        else
                        {
                            ddlExtention.Enabled = true;
                        }
                    }
                    // Agent's fixed process (Pid not 0). Acting on it needs ddlProcess still
                    // enabled, so a process already locked by the extension mapping is never
                    // overridden.
                    dtTemp = FunctionClassObj.GetData("SELECT Pid,Campaign_Id FROM Admin_Agent_Master WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "''") + "' AND Pid <> 0 ");
                    if (dtTemp.Rows.Count > 0)
                    {
                        if (ddlProcess.Enabled)
                        {
                            FunctionClassObj.SelectValue(ref ddlProcess, dtTemp.Rows[0]["Pid"].ToString());
                            FunctionClassObj.BindListBox(ref ddlCampaign, sqlQueryBindCampaign + " AND Process_Id = " + dtTemp.Rows[0]["Pid"] + " ORDER BY Campaign_Name ");
                            FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));
                            // When the default-campaign selection lands on the first item, the
                            // selection is cleared and every campaign mapped to the agent in
                            // Admin_Agent_Campaign is marked instead. In a multi-select list that
                            // can mark several items; the nested loop compares every row with
                            // every item.
                            if (ddlCampaign.SelectedIndex == 0)
                            {
                                foreach (ListItem item in ddlCampaign.Items)
                                {
                                    item.Selected = false;
                                }
                                dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "").Trim() + "'");
                                foreach (DataRow dR in dtTemp.Rows)
                                {
                                    foreach (ListItem item in ddlCampaign.Items)
                                    {
                                        if (item.Value.ToString() == dR[0].ToString())
                                        {
                                            item.Selected = true;
                                        }
                                    }
                                }
                            }
                            // Once a process is chosen it is locked. If the label's extension
                            // differs from the selected one, the list is rebound to extensions of
                            // that process that have no agent.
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
                            {
                                ddlProcess.Enabled = true;
                            }
                            if (ddlCampaign.SelectedIndex > 0)
                            {
                                ddlCampaign.Enabled = false;
                            }
                            else
                            {
                                ddlCampaign.Enabled = true;
                            }
                        }
                    }
                    else
                    {
                        // With no fixed process, any free extension on a real process (pid > 0)
                        // with no computer assigned is offered, unless the fixed extension is
                        // already selected.
                        if (lblExtentionNo.Text != ddlExtention.SelectedValue)
                        {
                            FunctionClassObj.BindDropDown(ref ddlExtention, "SELECT Extention_No,Extention_No Ext_No From Admin_Extention_Master Where pid > 0 AND (Computer_Name ='' or Computer_Name ='0' or Computer_Name IS NULL) Order By Extention_No");
                            ddlExtention.Enabled = true;
                        }
                    }

                    // Sets single or multiple campaign selection from the now-selected process.
                    checkMultiSelectCamapign();
                }
                else
                {
                    DisplayMessage("Either agent name not exists or is not active.");
                }
            }
            // Ensures the password-age day columns used by both login handlers, each with a
            // default of 15.
            FunctionClassObj.AddColumn("Company_Setup", "Admin_Reset_Pwd_Days", "Int", "15");
            FunctionClassObj.AddColumn("Company_Setup", "Agent_Reset_Pwd_Days", "Int", "15");
            // Both login handlers redirect with Action=changepassword when a password is too old;
            // that value opens the password popup on first load.
            if (Convert.ToString(Request.QueryString["Action"]) == "changepassword")
            {
                ModalPopupExtender2.Show();
            }
        }
        // Rebuilt on every request from version, developer text and the company name cached in the
        // session.
        this.Title = this.Title + FunctionClassObj.SoftwareVersion() + " Developed By " + FunctionClassObj.DevelopedBy() + " Registered To " + Convert.ToString(Session["CompanyName"]);
        // Runs on postbacks too, so the campaign list's selection mode always matches the current
        // process.
        checkMultiSelectCamapign();

    }
        catch (Exception ex)
    {
        // Shows the exception message followed by the raw posted body.
        this.DisplayMessage("Error : " + ex.Message+" "+ MyresultData);
    }

    }

    /// <summary>
    /// Agent login is a chain of guards, each showing a message and stopping. Their order matters:
    /// the entry gate first, then licence expiry, extension occupancy, campaign rights, campaign
    /// choice, agent record, fixed process, password age and agent cap. Only after all of these
    /// does the extension get claimed.
    /// </summary>
    protected void imgBtnLogin_Click(object sender, ImageClickEventArgs e)
    {
        // Only a session whose first load carried a posted body (Mlogin "1") may log agents in.
        if (Convert.ToString(Session["Mlogin"]) != "1")
        {
            DisplayMessage("please login in Zendetec portal");
            return;
        }

        string strDemocopy;
        // The expiry check applies to demo copies and whenever the out value equals "3". The
        // message turns the negative remaining days into a positive count, so -5 shows as 5.
        if (FunctionClassObj.isDemoCopyOfSoftware(out strDemocopy) || strDemocopy == "3")
        {
            if (FunctionClassObj.isAMCExpired())
            {
                DisplayMessage("Your software has already expired " + (FunctionClassObj.AMCExpiringDays() * -1) + " day(s) back.Please get it registered with ELVARO Softwares.");
                return;
            }
        }
       

        // The LIKE pattern has wildcards on both sides, so agent "A1" also matches an extension
        // held by "A10".
        if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name LIKE '%" + txtUserName.Text.Replace("'", "").Trim() + "%' AND Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'") > 0)
        {
            DisplayMessage(txtUserName.Text + " already logged and using this Extension No.!");
            return;
        }
        // Refuses any extension that has any agent name, including one left by a session the
        // cleanup in Page_Load has not yet cleared.
        if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name IS NOT NULL AND Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'") > 0)
        {
            DisplayMessage("Another agent already using this Extension No.!");
            return;
        }
        // The check applies only when the agent has rows in Admin_Agent_Campaign. Each selected
        // campaign must appear among them, and the message names the campaign by its Id value. An
        // agent with no rows may pick any campaign.
        dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "").Trim() + "'");
        if (dtTemp.Rows.Count > 0)
        {
            foreach (ListItem item in ddlCampaign.Items)
            {
                bool cFound = false;
                if (item.Selected)
                {
                    foreach (DataRow dR in dtTemp.Rows)
                    {
                        if (item.Value.ToString() == dR[0].ToString())
                        {
                            cFound = true;
                        }
                    }
                    if (!cFound)
                    {
                        DisplayMessage("You are not allowed to login in the " + item.Value.ToString() + " campaign!");
                        return;
                    }
                }
            }
        }
        Session["CallBack_Condition"] = string.Empty;
        // GetCID returns the first selected campaign that belongs to the selected process. When
        // none matches, the list's own selected value and text are used instead.
        DataTable dt2 = GetCID();
        if (dt2.Rows.Count > 0)
        {
            Session["UniqueCampaignId"] = Session["CampaignId"] = dt2.Rows[0]["Campaign_Id"].ToString();
            Session["CampaignName"] = dt2.Rows[0]["Campaign_Name"].ToString();
        }
        else
        {
            Session["UniqueCampaignId"] = Session["CampaignId"] = ddlCampaign.SelectedValue;
            Session["CampaignName"] = ddlCampaign.SelectedItem.Text;
        }
        // Loads the active agent together with the team leader's user name through the LEFT JOIN.
        // A missing or disabled agent reaches the final else message.
        dtTemp = FunctionClassObj.GetData("SELECT Agent_Name,Agent_Pwd,Pid,Admin_Agent_Master.Pwd_Change_On,User_Name FROM Admin_Agent_Master LEFT JOIN User_Master ON Admin_Agent_Master.Team_Leader_Id = User_Master.User_Id WHERE Agent_Name = '" + txtUserName.Text.Trim().Replace("'", "''") + "' AND Admin_Agent_Master.Disable = 0");
        if (dtTemp.Rows.Count > 0)
        {
            // An agent bound to a process (pid not 0) may log in only with that process selected.
            if (dtTemp.Rows[0]["pid"].ToString() != ddlProcess.SelectedValue && dtTemp.Rows[0]["pid"].ToString() != "0")
            {
                string ProcessName = FunctionClassObj.ExecuteScalarString("Select Process_Name from Process Where Pid =" + dtTemp.Rows[0]["pid"]);
                DisplayMessage("You can only login with '" + ProcessName + "' Process !");
                return;
            }
            Session["UniquePid"] = Session["pid"] = dtTemp.Rows[0]["Pid"].ToString();
            Session["Agent_Name"] = dtTemp.Rows[0]["Agent_Name"].ToString();
            Session["Agent_Pwd"] = dtTemp.Rows[0]["Agent_Pwd"].ToString();
            sTLName = dtTemp.Rows[0]["User_Name"].ToString();
            // When Agent_Reset_Pwd is set, the days between Pwd_Change_On (inserted as text) and
            // today are compared with Agent_Reset_Pwd_Days. For example, a change 20 days ago with
            // a limit of 15 redirects to the password page, and endResponse true stops this
            // request there.
            if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Agent_Reset_Pwd,'False') FROM Company_Setup")) && (FunctionClassObj.ExecuteScalar("SELECT datediff(dd,'" + dtTemp.Rows[0]["Pwd_Change_On"].ToString() + "',GETDATE())") >= FunctionClassObj.ExecuteScalar("SELECT isNULL(Agent_Reset_Pwd_Days,0) FROM Company_Setup")))
            {
                Response.Redirect("Login.aspx?Module=agent&Action=changepassword", true);
            }
            // Max_Agent is passed through EncryptString and StringToInt, then compared with the
            // number of extension rows that have an agent name. The comparison is strictly
            // greater, so a cap of 10 with 10 agents already on rejects the eleventh.
            if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 isNULL(Max_Agent,'') FROM Company_Setup"))) > FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name IS NOT NULL OR Agent_Name =''"))
            {
                // The agent must not already hold any extension row.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name = '" + dtTemp.Rows[0]["Agent_Name"].ToString() + "'") == 0)
                {
                    // A campaign value of "None" takes the else path, which claims the extension
                    // without a redirect.
                    if (ddlCampaign.SelectedValue != "None")
                    {
                        // An agent with no fixed process takes the selected one, written into both
                        // the row and the session.
                        if (dtTemp.Rows[0]["Pid"].ToString() == "0")
                        {
                            dtTemp.Rows[0]["Pid"]=FunctionClassObj.StringToInt(ddlProcess.SelectedValue).ToString();
                            Session["UniquePid"] = Session["pid"] = dtTemp.Rows[0]["Pid"].ToString();
                                          
                        }
                        if (this.ProcessCode(dtTemp.Rows[0]["Pid"].ToString()) != null)
                        {

                            dtTemp = FunctionClassObj.GetData("SELECT Extention_No,CASE WHEN No_CRM = 1 THEN 'Yes' ELSE 'No' END No_CRM FROM Admin_Extention_Master WHERE 1=2 and Pid = " + Convert.ToString(Session["pid"]) + " AND Extention_No = '" + Convert.ToString(ddlExtention.SelectedValue).Replace("'", "''") + "'");
                            if (dtTemp.Rows.Count > 0)
                            {
                                Session["Extention_No"] = dtTemp.Rows[0]["Extention_No"].ToString();
                                Session["LoginTime"] = DateTime.Now.ToString("dd/MM/yy HH:mm");
                                AuthenticateAgent();
                                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_AgentMapping,'False') FROM Process WHERE pid = " + Convert.ToString(Session["pid"]))))
                                {
                                    Session["CallBack_Condition"] = " AND (( Agent_Id  IS NULL OR Map_To_Agent = 0 OR Map_To_Agent is NULL) OR (Map_To_Agent = 1 and  Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "'))";
                                }
                                else
                                {
                                    Session["CallBack_Condition"] = string.Empty;
                                }
                                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_FromAnyCampaign,'False') FROM Process WHERE pid = " + Convert.ToString(Session["pid"]))))
                                {
                                    Session["CallBack_Condition"] = Session["CallBack_Condition"] + " AND Campaign_Mapping.Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ")";
                                }
                                else
                                {
                                    Session["CallBack_Condition"] = Session["CallBack_Condition"] + " AND Campaign_Mapping.Campaign_Id IN (SELECT Campaign_Id FROM Campaign_Master WHERE Status = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + ") ";
                                }
                                if (dtTemp.Rows[0]["No_CRM"].ToString() == "No")
                                    Response.Redirect("intermidate.aspx", false);
                                else
                                    Response.Redirect("AgentConsoleType2.aspx", false);
                            }
                            else
                            {
                                // The extension comes from the list when a real item is selected,
                                // otherwise from the label; the process comes from the list,
                                // otherwise from a lookup by the label's process name.
                                if (ddlExtention.SelectedIndex > 0)
                                {
                                    Session["Extention_No"] = ddlExtention.SelectedValue;
                                }
                                else
                                {
                                    Session["Extention_No"] = lblExtentionNo.Text;
                                }
                                if (ddlProcess.SelectedIndex > 0)
                                {
                                    Session["UniquePid"] = Session["pid"] = FunctionClassObj.StringToInt(ddlProcess.SelectedValue).ToString();
                                }
                                else
                                {
                                    Session["UniquePid"] = Session["pid"] = FunctionClassObj.ExecuteScalarString("SELECT Pid FROM Process WHERE Process_Name = '" + lblProcessName.Text.Trim() + "'");
                                }
                                // Login time is stored as day/month/two-digit-year with 24-hour
                                // time.
                                Session["LoginTime"] = DateTime.Now.ToString("dd/MM/yy HH:mm");
                                // AuthenticateAgent needs Extention_No, Agent_Name, CampaignId and
                                // sTLName already set. It also stores lstCamapignId, which the
                                // campaign filter below reads.
                                AuthenticateAgent();
                                // CallBack_Condition is an SQL fragment for later pages. With
                                // agent mapping on, it keeps callbacks that have no agent or are
                                // unmapped, plus those mapped to this agent.
                                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_AgentMapping,'False') FROM Process WHERE Pid = " + Convert.ToString(Session["pid"]))))
                                {
                                    Session["CallBack_Condition"] = " AND (( Agent_Id  IS NULL OR Map_To_Agent = 0 OR Map_To_Agent is NULL) OR (Map_To_Agent = 1 and  Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "'))";
                                }
                                else
                                {
                                    Session["CallBack_Condition"] = string.Empty;
                                }
                                // Restricts callbacks to the campaigns just claimed. For example,
                                // lstCamapignId "0,4,7" yields IN (0,4,7); the leading 0 keeps the
                                // list valid when nothing is selected.
                                if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_FromAnyCampaign,'False') FROM Process WHERE Pid = " + Convert.ToString(Session["pid"]))))
                                {
                                    Session["CallBack_Condition"] = Session["CallBack_Condition"] + " AND Campaign_Mapping.Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ")";
                                }
                                // Extensions flagged No_CRM = 1 go to AgentConsoleType2.aspx and
                                // others go to intermidate.aspx. endResponse false lets the
                                // handler finish normally.
                                if (FunctionClassObj.ExecuteScalar("SELECT Count(No_CRM) FROM Admin_Extention_Master WHERE No_CRM = 1 AND Extention_No = '" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "'") > 0)
                                    Response.Redirect("AgentConsoleType2.aspx", false);
                                else
                                    Response.Redirect("intermidate.aspx", false);
                            }
                        }
                        else
                        {
                            DisplayMessage("No coressponding active process found.");
                        }
                    }
                    else
                    {
                        // No-campaign path: with agent mapping on, callbacks are limited to this
                        // agent's Id.
                        if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_AgentMapping,'False') FROM Process WHERE pid = " + Convert.ToString(Session["pid"]))))
                        {
                            Session["CallBack_Condition"] = " AND Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "'";
                        }
                        else
                        {
                            Session["CallBack_Condition"] = string.Empty;
                        }
                        // The extension must be a real item, and it must be a row with
                        // Computer_Name 0, Pid 0 and no agent before it is claimed.
                        if (ddlExtention.SelectedIndex == 0)
                        {
                            DisplayMessage("Extention number required.");
                        }
                        else if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Computer_Name = 0 AND Pid = 0 AND Agent_Name IS NULL AND Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'") > 0)
                        {
                            if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'") > 0)
                            {
                                Session["Extention_No"] = ddlExtention.SelectedValue;
                                AuthenticateAgent();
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
                        // This campaign filter is applied whether or not the extension checks
                        // passed, and it compares one quoted CampaignId rather than a list.
                        if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Callback_FromAnyCampaign,'False') FROM Process WHERE pid = " + Convert.ToString(Session["pid"]))))
                        {
                            Session["CallBack_Condition"] = Session["CallBack_Condition"] + " AND Campaign_Mapping.Campaign_Id = '" + Convert.ToString(Session["CampaignId"]).Replace("'", "''") + "'";
                        }
                    }
                }
                else
                {
                    DisplayMessage(txtUserName.Text.Trim() + " Already Logged In.");
                }
            }
            else
            {
                // The displayed cap is Max_Agent passed through EncryptString, the same transform
                // used in the comparison above.
                DisplayMessage("Max. No. of Agents " + FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Max_Agent FROM Company_Setup")) + " are Already Logged In.");
            }
        }
        else
        {
            DisplayMessage("Please check Wrong Agent Name or Password !!");
        }
    }

    /// <summary>
    /// Admin login has two routes: a built-in "admin" account checked against MasterPassword, and
    /// User_Master accounts checked by password hash. FirstLogin and AmcExpire are written before
    /// either check, so they are set even when login fails.
    /// </summary>
    protected void imgBtnLoginAdmin_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            Session["FirstLogin"] = "True";
            Session["AmcExpire"] = "False";
            // The user name is trimmed, stripped of apostrophes and lower-cased before the match;
            // the password must equal MasterPassword exactly after trimming and apostrophe
            // removal.
            if (AdminUserName.Text.Trim().Replace("'", "").ToLower().CompareTo("admin") == 0 && AdminPassword.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
            {
                // The forms ticket is issued first and the session filled afterwards. The final
                // Response.Redirect uses endResponse false, so CheckOnlineRegistration still runs
                // after it.
                FormsAuthentication.RedirectFromLoginPage(AdminUserName.Text, false);
                Session["UserId"] = FunctionClassObj.ExecuteScalarString("SELECT User_Id FROM User_Master WHERE User_Name = 'admin'");
                Session["UserName"] = "admin";
                Session["BranchId"] = string.Empty;
                Session["isSuperAdmin"] = "True";
                // The process list starts at "0" and gains every Pid, for example "0,1,2,3", so
                // later IN lists are never empty.
                Session["UserProcessId"] = "0";
                Session["IsTeamLeader"] = "False";
                Session["TMSPassword"] = AdminPassword.Text.Trim().Replace("'", "");
                dtTemp = FunctionClassObj.GetData("SELECT PId FROM Process");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    Session["UserProcessId"] = Session["UserProcessId"] + "," + dtTemp.Rows[i][0].ToString();
                }
                Response.Redirect("~//Admin//Default.aspx", false);
                FunctionClassObj.CheckOnlineRegistration(ref status);
            }
            else
            {
                FunctionClassObj.CheckOnlineRegistration(ref status);
                // The password is hashed with GetHash and matched in SQL, and the days since the
                // last change are computed in the same query for the reset check.
                dtTemp = FunctionClassObj.GetData("SELECT User_Id,User_Name,User_Pwd,Pwd_Change_On,datediff(dd,Pwd_Change_On,GETDATE()) Pwd_Change_Days,IsTeamLeader FROM User_Master WHERE User_Name = '" + AdminUserName.Text.Trim().Replace("'", "") + "' AND Disable = 0 AND User_Pwd = '" + FunctionClassObj.GetHash(AdminPassword.Text.Trim().Replace("'", "")) + "'");
                if (dtTemp.Rows.Count > 0)
                {
                    Session["isSuperAdmin"] = "false";
                    FormsAuthentication.RedirectFromLoginPage(AdminUserName.Text, false);
                    Session["UserId"] = dtTemp.Rows[0]["User_Id"].ToString();
                    Session["UserName"] = dtTemp.Rows[0]["User_Name"].ToString();
                    Session["isSuperAdmin"] = "False";
                    Session["BranchId"] = string.Empty;
                    Session["IsTeamLeader"] = dtTemp.Rows[0]["IsTeamLeader"].ToString();
                    Session["TMSPassword"] = FunctionClassObj.GetHash(AdminPassword.Text.Trim().Replace("'", ""));
                    // Same age rule as agents, using Admin_Reset_Pwd and Admin_Reset_Pwd_Days. For
                    // example, 16 days against a limit of 15 redirects to the password page and
                    // ends the request.
                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Admin_Reset_Pwd,'false') FROM Company_Setup")) && (FunctionClassObj.StringToInt(dtTemp.Rows[0]["Pwd_Change_Days"].ToString()) >= FunctionClassObj.ExecuteScalar("SELECT ISNULL(Admin_Reset_Pwd_Days,0) FROM Company_Setup")))
                    {
                        Response.Redirect("Login.aspx?Module=admin&Action=changepassword", true);
                    }
                    // A non-admin user gets a branch list such as "0,3,5" from Branch_User;
                    // "admin" keeps the empty value set earlier.
                    if (Convert.ToString(Session["UserName"]) != "admin")
                    {
                        dtTemp = FunctionClassObj.GetData("SELECT Branch_Id FROM Branch_User WHERE User_Id = " + Convert.ToString(Session["UserId"]));
                        Session["BranchId"] = "0";
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            Session["BranchId"] = Session["BranchId"] + "," + dtTemp.Rows[i][0].ToString();
                        }
                    }
                    // "admin" sees every process; other users see only processes where
                    // Process_Rights grants View_Process. Both lists start with "0".
                    Session["UserProcessId"] = "0";
                    if (Convert.ToString(Session["UserName"]) == "admin")
                    {
                        dtTemp = FunctionClassObj.GetData("SELECT PId FROM Process");
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            Session["UserProcessId"] = Session["UserProcessId"] + "," + dtTemp.Rows[i][0].ToString();
                        }
                    }
                    else
                    {
                        dtTemp = FunctionClassObj.GetData("SELECT Process_Id FROM Process_Rights WHERE View_Process = 1 AND User_Id = " + Convert.ToString(Session["UserId"]));
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            Session["UserProcessId"] = Session["UserProcessId"] + "," + dtTemp.Rows[i][0].ToString();
                        }
                    }
                    string strDemocopy;
                    // When the licence has expired, AmcExpire is set and the user is sent to the
                    // AboutUs page inside the admin area. endResponse true stops there, so the
                    // normal redirect below is not reached.
                    if (FunctionClassObj.isDemoCopyOfSoftware(out strDemocopy) || strDemocopy == "3")
                    {
                        if (FunctionClassObj.isAMCExpired())
                        {
                            Session["AmcExpire"] = "True";
                            FormsAuthentication.RedirectFromLoginPage(AdminUserName.Text, false);
                            Response.Redirect("~/Admin/Default.aspx?PageName=AboutUs.aspx", true);
                        }
                    }
                    Response.Redirect("~//Admin//Default.aspx", false);
                }
                else
                {
                    // The script calls the client function Viewdiv with 'adminclick' and 2 so the
                    // admin panel is shown again with the message.
                    DisplayMessage("Please check Wrong User Name or Password !!");
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "set", "Viewdiv('adminclick',2);", true);
                }
            }
        }
        catch (Exception ex)
        {
            // Sets the same two controls that DisplayMessage sets.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }

    /// <summary>
    /// One label holds the message, so the last call in a request wins.
    /// </summary>
    protected void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }

    /// <summary>
    /// The Module query value picks agent or admin password change; any other value does nothing.
    /// Both paths verify the old password hash, optionally refuse reuse, update only when the old
    /// hash still matches, log the old hash and send the user back to Login.aspx.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        if (Convert.ToString(Request.QueryString["Module"]) == "agent")
        {
            // Keyed by the Agent_Name session value, so a prior agent login step must have set it;
            // otherwise the key is empty and the checks find nothing.
            string userId = Convert.ToString(Session["Agent_Name"]).ToString();
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Agent_Master WHERE Agent_Name = '" + userId + "' AND Agent_Pwd = '" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "'") > 0)
            {
                // With Is_Previous_Pwd_Agent on, a new password whose hash is already in
                // Password_Log for this login is refused.
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Is_Previous_Pwd_Agent,'False') FROM Company_Setup")))
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Login_Id) FROM Password_Log WHERE Login_Id = '" + userId + "' AND Password = '" + FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "'") > 0)
                    {
                        lblMessage.Text = "You can not use your any of last Passwords.";
                        return;
                    }
                }
                // Success requires exactly one updated row, so an update touching zero rows, or
                // more than one, falls to the recheck message.
                if (FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET Agent_Pwd = '" +
                    FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "',Pwd_Change_On = GETDATE() WHERE Agent_Name = '" +
                    userId + "' AND Agent_Pwd = '" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "'") == 1)
                {
                    // The old hash is logged, not the new one. For example, changing P1 to P2 logs
                    // P1, so a later change from P2 back to P1 is refused, while P2 to P3 is
                    // allowed and logs P2.
                    FunctionClassObj.ExecuteCommand("INSERT INTO Password_Log Values(GETDATE(),'" + userId + "','" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "')");
                    // Clearing the session name means another change needs a fresh login; the
                    // redirect ends the request.
                    Session["Agent_Name"] = null;
                    Response.Redirect("Login.aspx");
                }
                else
                {
                    lblMessage.Text = "Please recheck old password or login with a valid agent name ";
                }
            }
            else
            {
                lblMessage.Text = "Please recheck old password or login with a valid agent name ";
            }
        }
        else if (Convert.ToString(Request.QueryString["Module"]) == "admin")
        {
            // Admin changes are keyed by the UserId session value, and the same value is used as
            // Login_Id in Password_Log.
            string userId = Convert.ToString(Session["UserId"]).ToString();
            if (FunctionClassObj.ExecuteScalar("SELECT Count(User_Id) FROM User_Master WHERE User_Id = '" + userId + "' AND User_Pwd = '" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "'") > 0)
            {
                if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT isNull(Is_Previous_Pwd_Admin,'False') FROM Company_Setup")))
                {
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(Login_Id) FROM Password_Log WHERE Login_Id = '" + userId + "' AND Password = '" + FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "'") > 0)
                    {
                        // The popup is reopened after each failed postback so the message stays
                        // visible inside it.
                        lblMessage.Text = "You can not use your last Passwords.";
                        ModalPopupExtender2.Show();
                        return;
                    }
                }
                if (FunctionClassObj.ExecuteCommand("UPDATE User_Master SET User_Pwd = '" + FunctionClassObj.GetHash(txtNewPassword.Text.Trim().Replace("'", "")) + "',Pwd_Change_On = GETDATE() WHERE User_Id = '" + userId + "' AND User_Pwd = '" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "'") == 1)
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO Password_Log Values(GETDATE(),'" + userId + "','" + FunctionClassObj.GetHash(txtOldPassword.Text.Trim().Replace("'", "")) + "')");
                    Session["UserId"] = null;
                    Response.Redirect("Login.aspx");
                }
                else
                {
                    lblMessage.Text = "Please recheck old password or login with a valid user name ";
                    ModalPopupExtender2.Show();
                }
            }
            else
            {
                lblMessage.Text = "Please recheck old password or login with a valid user name";
                ModalPopupExtender2.Show();
            }
        }
    }

    /// <summary>
    /// Rebinds campaigns for the newly chosen process and selects its default. When an agent name
    /// is present, that selection is replaced by the agent's mapped campaigns.
    /// </summary>
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindListBox(ref ddlCampaign, sqlQueryBindCampaign + " AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " ORDER BY Campaign_Name ");
        FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));


        if (!string.IsNullOrEmpty(txtUserName.Text))
        {
            foreach (ListItem item in ddlCampaign.Items)
            {
                item.Selected = false;
            }
            dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "").Trim() + "'");
            foreach (DataRow dR in dtTemp.Rows)
            {
                foreach (ListItem item in ddlCampaign.Items)
                {
                    if (item.Value.ToString() == dR[0].ToString())
                    {
                        item.Selected = true;
                    }
                }
            }
        }
        // The campaign list is locked only when the selection lands past the first item.
        if (ddlCampaign.SelectedIndex > 0)
        {
            ddlCampaign.Enabled = false;
        }
        else
        {
            ddlCampaign.Enabled = true;
        }
        // Updates single or multiple selection to match the new process.
        checkMultiSelectCamapign();
    }

    protected void txtUserName_TextChanged(object sender, EventArgs e)
    {
        this.AgentChange();
    }

    /// <summary>
    /// Fills the extension, process and campaign selectors for the typed agent name. Any exception
    /// is caught and discarded, leaving the controls in whatever state they had reached.
    /// </summary>
    public void AgentChange()
    {

        try
        {
            // Apostrophes are doubled for the existence check but stripped in the later lookups,
            // as in Page_Load.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Agent_Master WHERE Disable = 0 AND Agent_Name = '" + txtUserName.Text.Replace("'", "''") + "'") > 0)
            {
                string eno = FunctionClassObj.ExecuteScalarString("SELECT ExtentionNo FROM Admin_Agent_Master WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "") + "' AND ExtentionNo <> '--Select--'");
                if (!string.IsNullOrEmpty(eno))
                {
                    lblExtentionNo.Text = eno;
                    ddlExtention.Items.Clear();
                    ddlExtention.Items.Add("--Select--");
                    ddlExtention.Items.Add(lblExtentionNo.Text);
                    ddlExtention.SelectedValue = lblExtentionNo.Text;
                    if (ddlExtention.SelectedIndex > 0)
                    {
                        ddlExtention.Enabled = false;
                    }
                    else
                    {
                        ddlExtention.Enabled = true;
                    }
                }
                dtTemp = FunctionClassObj.GetData("SELECT Pid,Campaign_Id FROM Admin_Agent_Master WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "''") + "' AND Pid <> 0 ");
                if (dtTemp.Rows.Count > 0)
                {
                    if (ddlProcess.Enabled)
                    {
                        FunctionClassObj.SelectValue(ref ddlProcess, dtTemp.Rows[0]["Pid"].ToString());
                        // The UNION adds every campaign mapped to the agent in
                        // Admin_Agent_Campaign, whatever its process or dates, and drops duplicate
                        // rows. No ORDER BY follows, so the order is not fixed.
                        FunctionClassObj.BindListBox(ref ddlCampaign, sqlQueryBindCampaign + " AND Process_Id = " + dtTemp.Rows[0]["Pid"] + " UNION SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN Admin_Agent_Campaign ON Admin_Agent_Campaign.Campaign_Id=Campaign_Master.Campaign_Id Where Agent_Name='" + txtUserName.Text.Replace("'", "").Trim() + "'");
                        FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));
                        // Falls back to the agent's mapped campaigns when the default selection
                        // lands on the first item.
                        if (ddlCampaign.SelectedIndex == 0)
                        {
                            foreach (ListItem item in ddlCampaign.Items)
                            {
                                item.Selected = false;
                            }
                            dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id FROM Admin_Agent_Campaign WHERE Agent_Name = '" + txtUserName.Text.Replace("'", "").Trim() + "'");
                            foreach (DataRow dR in dtTemp.Rows)
                            {
                                foreach (ListItem item in ddlCampaign.Items)
                                {
                                    if (item.Value.ToString() == dR[0].ToString())
                                    {
                                        item.Selected = true;
                                    }
                                }
                            }
                        }

                        // Locks the chosen process and, if the fixed extension is not selected,
                        // offers that process's free extensions.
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
                        {
                            ddlProcess.Enabled = true;
                        }
                        if (ddlCampaign.SelectedIndex > 0)
                        {
                            ddlCampaign.Enabled = false;
                        }
                        else
                        {
                            ddlCampaign.Enabled = true;
                        }
                    }
                }
                else
                {
                    // With no fixed process, offers free extensions on any real process that has
                    // no computer assigned.
                    if (lblExtentionNo.Text != ddlExtention.SelectedValue)
                    {
                        FunctionClassObj.BindDropDown(ref ddlExtention, "SELECT Extention_No,Extention_No Ext_No From Admin_Extention_Master Where pid > 0 AND (Computer_Name ='' or Computer_Name ='0' or Computer_Name IS NULL) Order By Extention_No");
                        ddlExtention.Enabled = true;
                    }
                }
                checkMultiSelectCamapign();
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
    /// Checks that the chosen extension is usable, then follows it to its process, campaigns and
    /// default campaign.
    /// </summary>
    protected void ddlExtention_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Counts non-null Computer_Name values among agent-free rows for this extension. A free
        // row whose Computer_Name is NULL counts as 0 and is rejected.
        int cnt = FunctionClassObj.ExecuteScalar("SELECT Count(Computer_Name) FROM Admin_Extention_Master WHERE Extention_no = '" + ddlExtention.SelectedValue.Replace("'", "''") + "' AND (Agent_Name is null or Agent_Name = '')");
        if (cnt == 0)
        {
            DisplayMessage("Please check either Extension No. not exists or assigned to another computer.");
            return;
        }
        // When the extension has no matching Process row, the process and campaign lists are left
        // as they were.
        dtTemp = FunctionClassObj.GetData("SELECT Process_Name,Process.pid FROM Process JOIN Admin_Extention_Master ON Admin_Extention_Master.Pid = Process.Pid WHERE Admin_Extention_Master.Extention_No = '" + ddlExtention.SelectedValue.Replace("'", "''") + "'");
        if (dtTemp.Rows.Count > 0)
        {
            FunctionClassObj.SelectValue(ref ddlProcess, dtTemp.Rows[0]["pid"].ToString());
            FunctionClassObj.BindListBox(ref ddlCampaign, sqlQueryBindCampaign + " AND Process_Id = " + dtTemp.Rows[0]["Pid"] + " ORDER BY Campaign_Name ");
            FunctionClassObj.SelectValue(ref ddlCampaign, FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Campaign_Master WHERE Default_Campaign = 1 AND Process_Id = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = 'Inbound')"));
        }
        // The process list is locked when the extension's process was found and selected past the
        // first item.
        if (ddlProcess.SelectedIndex > 0)
        {
            ddlProcess.Enabled = false;
        }
        else
        {
            ddlProcess.Enabled = true;
        }
        // Updates selection mode before the campaign list is locked or unlocked.
        checkMultiSelectCamapign();
        if (ddlCampaign.SelectedIndex > 0)
        {
            ddlCampaign.Enabled = false;
        }
        else
        {
            ddlCampaign.Enabled = true;
        }
    }

    /// <summary>
    /// Switches the campaign list to multiple selection when the selected process has
    /// IsMulti_ACD_Login = 1; otherwise, including when no process is selected, it uses single
    /// selection.
    /// </summary>
    public void checkMultiSelectCamapign()
    {
        if (FunctionClassObj.ExecuteScalar("SELECT COUNT(IsMulti_ACD_Login) FROM Process WHERE IsMulti_ACD_Login = 1 AND Pid = '" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "'") > 0)
        {
            ddlCampaign.SelectionMode = ListSelectionMode.Multiple;
        }
        else
        {
            ddlCampaign.SelectionMode = ListSelectionMode.Single;
        }
    }

    /// <summary>
    /// Claims the extension for the agent in this order: issue the forms ticket, write agent,
    /// campaign and team leader onto the extension row with fresh times and zeroed counters, delete
    /// the extension's ACD rows, insert ACD rows for the selected campaigns, set each row's pause
    /// flag, then record the Login state.
    /// </summary>
    public void AuthenticateAgent()
    {
        FormsAuthentication.RedirectFromLoginPage(txtUserName.Text, false);
        // The extension value is quote-doubled once and reused in every statement below.
        string extentionNo = Convert.ToString(Session["Extention_No"]).Replace("'", "''");
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" +
                Convert.ToString(Session["Agent_Name"]) + "',Campaign_Id='" + Convert.ToString(Session["CampaignId"]).Replace("'", "''") +
                "',TL_Name='" + sTLName + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + extentionNo + "'");
        FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + extentionNo + "'");
        // Comma list of selected campaign ids with a leading 0. For example, items 4 and 7
        // selected give "0,4,7", and none selected gives "0". The list is stored in the session
        // for the callback filter.
        string lstCamapignId = "0";
        foreach (ListItem item in ddlCampaign.Items)
        {
            if (item.Selected)
            {
                lstCamapignId = lstCamapignId + "," + FunctionClassObj.StringToInt(item.Value);
            }
        }
        Session["lstCamapignId"] = lstCamapignId;
        // Copies ACD_Code for each selected campaign whose code is neither NULL nor '0'; campaigns
        // without a code get no ACD row.
        FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" +
            extentionNo + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN (" + lstCamapignId + "))");
        foreach (ListItem item in ddlCampaign.Items)
        {
            if (item.Selected)
            {
                // For each selected campaign, the ACD row is unpaused only when the agent's skill
                // row has Call_limit above 0 and Incoming_Calls below it. For example, limit 5
                // with 3 incoming gives 0, while limit 0 gives 1.
                FunctionClassObj.ExecuteCommand("IF EXISTS(SELECT 1 FROM Agent_Campaign_Skill_Level WHERE Agent_Name ='"
            + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id=" + FunctionClassObj.StringToInt(item.Value) + " AND Incoming_Calls< Call_limit AND Call_limit>0) UPDATE Extention_ACD SET Pause_extention=0 WHERE Extention_no ='"
           + extentionNo + "' AND Campaign_Id=" + FunctionClassObj.StringToInt(item.Value) + " ELSE UPDATE Extention_ACD SET Pause_extention=1 WHERE Extention_no ='"
           + extentionNo + "' AND Campaign_Id=" + FunctionClassObj.StringToInt(item.Value) + "");
            }
        }

        UpdateCRMState("Login");
    }

    /// <summary>
    /// Returns at most one campaign: TOP 1 with no ORDER BY among the selected campaigns that
    /// belong to the selected process. The table is empty when none belongs to it.
    /// </summary>
    public DataTable GetCID()
    {
        string lstCamapignId = "0";
        foreach (ListItem item in ddlCampaign.Items)
        {
            if (item.Selected)
            {
                lstCamapignId = lstCamapignId + "," + FunctionClassObj.StringToInt(item.Value);
            }
        }
        return FunctionClassObj.GetData("SELECT TOP 1 Campaign_Id,Campaign_Name FROM Campaign_master Where Process_id=" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND Campaign_id IN(" + lstCamapignId + ")");
    }

    /// <summary>
    /// Eight string auto-properties, each null until assigned; empid is also the key Page_Load
    /// reads from the posted body for the agent name.
    /// </summary>
    public class ZendetecResp
    {
        public string center { get; set; }
        public string centerabbr { get; set; }
        public string desigid { get; set; }
        public string desigtitle { get; set; }
        public string email { get; set; }
        public string empid { get; set; }
        public string mobile { get; set; }
        public string name { get; set; }


    }

}
