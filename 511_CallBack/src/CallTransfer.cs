/*
 * Code-behind for an agent's live-call page: it opens call scripts, transfers or hangs up calls,
 * routes the agent after a save, fills SMS and e-mail templates from the current record, and
 * fetches call recordings. Telephony actions are never placed directly; each handler writes a
 * command or a cleared field into the agent's Admin_Extention_Master row, matched on
 * txtExtensionNo. After a save, Timer1_Tick reads Session["Command"] to choose the next page, and
 * it may pull the earliest due callback. Both template fillers read the same labels (lblprocessid,
 * Master_Id, lblLogId), the selected branch and the agent named in Session["Agent_Name"].
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using Newtonsoft.Json;
using System.IO;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    #region global_variables
    public partial class getCls
    {
        /// <summary>
        /// Only member of the type used to deserialize the recording API's JSON reply.
        /// </summary>
        public string status { get; set; }
    }
    #endregion

    #region functions
    /// <summary>
    /// Shows the message in the page's error panel, so every caller reports through the same
    /// visible label.
    /// </summary>
    public override void DisplayMessage(String msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }
    #endregion

    #region events
    /// <summary>
    /// Chooses the script to pop up with a three-step fallback. First it takes the script tied to
    /// the record's latest call status, then the campaign's script, then the process default in
    /// dtProcess. For example, if the status has Script_Id 0 and the campaign has 7, script 7
    /// opens.
    /// </summary>
    protected void LinkButton3_Click(object sender, EventArgs e)
    {
        // The newest log row, by highest Log_Id, gives the status the record was last left in.
        string state = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = " + Master_Id.Text + " ORDER BY Log_Id DESC");
        // ISNULL makes a missing script id read as 0, so the "<= 0" checks below treat it as "not
        // set".
        int script_id = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Script_Id,0) FROM CallStatus WHERE Call_Status = '" + state.Replace("'", "''") + "'");
        if (FunctionClassObj.StringToInt(script_id.ToString()) <= 0)
        {
            script_id = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Campaign_Script_Id,0) FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text + "");
        }
        if (FunctionClassObj.StringToInt(script_id.ToString()) <= 0)
        {
            // Last resort, with no further check; if this is also 0, Script.aspx is opened with
            // ScriptId=0.
            script_id = FunctionClassObj.StringToInt(dtProcess.Rows[0]["Script_Id"].ToString());
        }
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Script.aspx?ScriptId=" + script_id + "','Script123','height=400,width=500,resizable=yes,scrollbars=yes')", true);
        // ShowHide is registered after each postback in these handlers, so the client-side panel
        // state is rebuilt.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "btn", "ShowHide();", true);
    }
    /// <summary>
    /// Runs after the agent has saved. It puts the agent back to Idle, clears the per-call fields
    /// on the extension, and then follows Session["Command"]: "SaveClick" leaves the call, and
    /// "SaveNextClick" tries to dial the next due callback before reloading this page. Without a
    /// command it goes to CallWaiting.aspx.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));

            if (Session["Command"] == null)
            {
                // The "timer" mode is applied only when no save command is pending; the save
                // branches below pass their own mode.
                ApplyBreakManualDialOn("timer");
            }
            // Clears the previous call's link, recording name, dialed DID and last IVR digit, so
            // the next call starts on a clean extension row.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");

            if (Session["Command"] != null)
            {
                if (Session["Command"].ToString() == "SaveClick")
                {
                    ApplyBreakManualDialOn("Save");
                    SessionNull();
                    // A Log_Id in the query string means the page was opened from the report, so
                    // the agent is sent back there instead of to the waiting screen.
                    if (Request.QueryString["Log_Id"] == null || Request.QueryString["Log_Id"] == "")
                    {
                        Response.Redirect("CallWaiting.aspx", false);
                    }
                    else
                    {
                        Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
                    }
                }
                else if (Session["Command"].ToString() == "SaveNextClick")
                {
                    ApplyBreakManualDialOn("SaveNext");
                    // A break chosen in ddlBreak1 stops the flow here, before SessionNull, so no
                    // further callback is dialed.
                    if (ddlBreak1.SelectedIndex > 0)
                    {
                        return;
                    }
                    SessionNull();

                    // Base query for undialed, active callbacks of this process. It joins the
                    // master, mapping and file tables whose names are built from the process id.
                    string sQuery = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_" + lblprocessid.Text + "_Master t3 ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";
                    if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                    {
                        // With agent mapping on, only callbacks assigned to the logged-in agent
                        // are eligible.
                        sQuery += " AND Agent_Id = '" + lblagentName.Text.Replace("'", "''") + "'";
                    }
                    // Unless callbacks may come from any campaign, the search is kept to the
                    // current campaign.
                    if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                    {
                        sQuery += " AND Campaign_Id = " + lblCampaignId.Text + "";
                    }

                    // Only callbacks whose time has already passed are taken, earliest first. TOP
                    // 1 means at most one row comes back.
                    dtProgressivedialing = FunctionClassObj.GetData(sQuery + " AND Call_Again_Time <= '" + System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "' ORDER BY Call_Again_Time");
                    // A single due row is auto-dialed only when the campaign's Dial_Mode is
                    // predictive; otherwise the page simply reloads.
                    if (dtProgressivedialing.Rows.Count == 1 && FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                    {
                        // The callback details are kept in session for the page that loads after
                        // the redirect.
                        Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                        Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                        Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();

                        // Marking the mapping row Dialed and clearing its callback fields keeps it
                        // from being chosen again on the next save.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        // The one-argument Redirect ends the response, so the reload below is
                        // reached only when no callback was dialed. The caller number is
                        // normalised by StringToPhoneNo and then encrypted before it goes into the
                        // URL.
                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                    }

                    Response.Redirect("CallTransfer.aspx", true);
                }
            }
            Response.Redirect("CallWaiting.aspx", false);
        }
        catch (Exception Ex)
        {
            ShowError.Visible = true;
            // Any failure in the routing above is shown on the page, not passed on.
            ErrorMessage.Text = "Error Save " + Ex.Message;
        }
    }
    /// <summary>
    /// Completes a transfer. The target comes from the dropdown or the typed number, a real
    /// disposition is required, and the call must save through savemycall. The agent goes back to
    /// Idle and a REDIRECT command is written for the PBX. For example, target 4501 stores
    /// pbx_command "REDIRECT4501".
    /// </summary>
    protected void ImgBtnCallTransferConfirm_Click(object sender, EventArgs e)
    {
        try
        {
            string sPhoneNo = "";
            // Index 0 is taken as the dropdown's placeholder, so at least one real source of a
            // number is required.
            if (Call_Transfer.SelectedIndex > 0 || txtTransferNo.Text != "")
            {
                if (Call_Transfer.SelectedIndex > 0)
                {
                    sPhoneNo = Call_Transfer.SelectedValue;
                }
                // A chosen dropdown entry wins over the text box; the typed number is used only
                // when nothing is selected.
                if (sPhoneNo == "")
                {
                    sPhoneNo = txtTransferNo.Text;
                }
                // The first entry and the "AutoSave" value do not count as a disposition, so the
                // transfer stops before anything is saved.
                if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
                {
                    DisplayMessage("Please Provide Call Disposition Status.");
                    return;
                }
                if (savemycall())
                {
                    UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    // The same update clears the call fields and sets the redirect command, so the
                    // PBX sees the new target with the extension already reset.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'REDIRECT" + sPhoneNo.Replace("'", "''") + "',rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");

                    SessionNull();
                    // Preview-dialing agents go back to their dialing list, and report-launched
                    // calls go back to the report.
                    if (lblCallMode.Text == "previewdialing")
                    {
                        Response.Redirect("PreviewDialing.aspx", false);
                    }
                    else if (Request.QueryString["Log_Id"] == null)
                    {
                        Response.Redirect("CallWaiting.aspx", false);
                    }
                    else
                    {
                        Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + Ex.Message;
        }
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "trnsfer", "ShowHide();", true);
    }
    /// <summary>
    /// Hides the transfer panel and shows the transfer button again without changing any call
    /// state.
    /// </summary>
    protected void ImgBtnCallTransferCancel_Click(object sender, EventArgs e)
    {
        panelCallTransfer.Visible = false;
        ImgBtnCallTransfer.Visible = true;
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "cancle", "ShowHide();", true);
    }
    /// <summary>
    /// Fills the transfer list and opens the panel. The list has idle agents of the same process,
    /// excluding this extension, plus every address-book contact. The UNION takes its column name
    /// from the first SELECT, so both parts sort together by display text.
    /// </summary>
    protected void ImgBtnCallTransfer_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // An agent entry reads as "agent-extension-campaign", and a contact entry reads as
            // "contact person-phone". In both cases the value is the number to dial.
            FunctionClassObj.BindDropDown(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No + '-' + Campaign_Name  Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = '" + lblprocessid.Text.Replace("'", "''") + "' AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + txtExtensionNo.Text.Replace("'", "''") + "' AND Admin_Extention_Master.CRM_State = 'IDLE' UNION  SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master JOIN Address_Book_Detail On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id  ORDER BY Agent_Name");
            panelCallTransfer.Visible = true;
            ImgBtnCallTransfer.Visible = false;
        }
        catch (Exception Ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + Ex.Message;
        }
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "tts", "ShowHide();", true);
    }
    /// <summary>
    /// Asks the PBX to end the call by writing HANGUP into the extension's command column; the page
    /// itself does not wait for the result.
    /// </summary>
    protected void ImgBtnCallHangup_Click(object sender, ImageClickEventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET PBX_Command = 'HANGUP' WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "hangup", "ShowHide();", true);
    }
    /// <summary>
    /// Queues a dial by storing the number and unique id on the extension. Dial_Time is reset to
    /// NULL, and null arguments are turned into empty strings before quoting.
    /// </summary>
    protected void DialManualNumber(string sPhoneNo, string sUniqueId, string sExtentionNo)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + (sPhoneNo ?? "").Replace("'", "''") + "',Dial_Time = NULL,Unique_Id = '" + (sUniqueId ?? "").Replace("'", "''") + "' WHERE Extention_No = '" + (sExtentionNo ?? "").Replace("'", "''") + "'");
    }
    /// <summary>
    /// Replaces &lt;&lt;Name&gt;&gt; placeholders in an SMS template. It uses branch details, the
    /// callback date and time, the record's master and log fields, and the agent's profile, then
    /// returns the filled text. Placeholders that match nothing stay as they are.
    /// </summary>
    protected string FillSMSTemplateWithData(string smsTemplate)
    {
        bool outDataLog = false;
        string nameCode = string.Empty;
        // Master_Id and Phone_No are always selected; the process's configured fields are added
        // after them, skipping HTML-editor and I-frame fields.
        string fieldKey = "Master_Id,Phone_No";
        DataTable dtFields = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Master WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + lblprocessid.Text);
        for (int i = 0; i < dtFields.Rows.Count; i++)
        {
            if (dtFields.Rows[i]["Field_Type"].ToString() == "Date Time" || dtFields.Rows[i]["Field_Type"].ToString() == "Date")
            {
                // Master date and date-time fields are formatted with SQL Server style 103, giving
                // day/month/year only, and aliased back to the field name so placeholders still
                // match.
                fieldKey += "," + "CONVERT(Varchar,[" + dtFields.Rows[i]["Field_Name"].ToString() + "],103) " + dtFields.Rows[i]["Field_Name"].ToString();
            }
            else
            {
                fieldKey += "," + dtFields.Rows[i]["Field_Name"].ToString();
            }
        }
        DataTable dtProcessMaster = FunctionClassObj.GetData("SELECT " + fieldKey + " FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id.Text + "'");



        // Call times, agent and status are always read from the log row, ahead of the configured
        // log fields.
        fieldKey = "Start_Time,End_Time,Agent_Name,CallStatus";
        dtFields = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Log WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + lblprocessid.Text);
        for (int i = 0; i < dtFields.Rows.Count; i++)
        {
            if (dtFields.Rows[i]["Field_Type"].ToString() == "Date Time" || dtFields.Rows[i]["Field_Type"].ToString() == "Date")
            {
                if (dtFields.Rows[i]["Field_Type"].ToString() == "Date")
                {
                    fieldKey += "," + "CONVERT(Varchar,[" + dtFields.Rows[i]["Field_Name"].ToString() + "],103) " + dtFields.Rows[i]["Field_Name"].ToString();
                }
                else
                {
                    // Log date-time fields add style 108 cut to five characters, so the value ends
                    // in hours:minutes.
                    fieldKey += "," + "CONVERT(Varchar,[" + dtFields.Rows[i]["Field_Name"].ToString() + "],103)+' '+CONVERT(Varchar(5),[" + dtFields.Rows[i]["Field_Name"].ToString() + "],108) " + dtFields.Rows[i]["Field_Name"].ToString();
                }
            }
            else
            {
                fieldKey += "," + dtFields.Rows[i]["Field_Name"].ToString();
            }
        }
        DataTable dtProcessLog = FunctionClassObj.GetData("SELECT " + fieldKey + " FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + lblLogId.Text + "'");
        // StringToInt turns a missing or non-numeric branch selection into a number, and when no
        // branch row matches, the branch placeholders are left unchanged.
        DataTable dtBranchMaster = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
        if (dtBranchMaster.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Branch_Name>>", dtBranchMaster.Rows[0]["Branch_Name"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Contact_Person>>", dtBranchMaster.Rows[0]["Contact_Person"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Address>>", dtBranchMaster.Rows[0]["Branch_Address"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_PhoneNo>>", dtBranchMaster.Rows[0]["Branch_PhoneNo"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_EmailId>>", dtBranchMaster.Rows[0]["Branch_EmailId"].ToString());
        }
        // The callback date is built from the date box and the hour and minute dropdowns, such as
        // "<date> 10:30".
        smsTemplate = smsTemplate.Replace("<<Callback_Date>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue);

        int startIndex = 0;
        int stratFlag = 0;
        int endFlag = 0;
        // Collects the names between "<<" and ">". For "Hi <<Name>>, call <<Agent_Name>>", the
        // first "<" is at 3, so the start is 5 and ">" is at 9, giving "Name". The search then
        // resumes at 11 and next finds "Agent_Name" ending at 30, then stops at length 32. Each
        // name is added after a space, so the list begins with an empty entry.
        while (smsTemplate.Length > startIndex)
        {
            stratFlag = smsTemplate.IndexOf("<", startIndex);
            if (stratFlag > 0)
            {
                stratFlag += 2;
                endFlag = smsTemplate.IndexOf(">", stratFlag);
                if (endFlag > 0)
                {
                    nameCode += " " + smsTemplate.Substring(stratFlag, endFlag - stratFlag);
                }
            }
            // The loop stops when no "<" is left or an opening has no closing ">".
            if (stratFlag == -1 || endFlag == -1)
            {
                break;
            }
            // Skipping two characters passes the closing ">>" pair.
            startIndex = endFlag + 2;
        }

        // Each name is checked against the configured master fields first and the log fields
        // second.
        string[] returnArr = nameCode.Split(' ');
        outDataLog = false;
        for (int i = 0; returnArr.Length > i; i++)
        {
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + returnArr[i].Replace("'", "''") + "'");
            if (dtMain.Rows.Count > 0 && dtProcessMaster.Rows.Count > 0)
            {
                outDataLog = true;
                smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtProcessMaster.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
            }

            // outDataLog is set once and not reset in this loop, so after the first master match
            // no later name is looked up in the log fields. The column-wise passes below still
            // replace any placeholder whose name is a selected column.
            if (!outDataLog)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + lblprocessid.Text + " AND Field_Name = '" + returnArr[i].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0 && dtProcessLog.Rows.Count > 0)
                {
                    smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtProcessLog.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
            }
        }

        // These passes replace every selected column by name, including fixed ones like Phone_No
        // and Start_Time. The Rows.Count test makes a loop run zero times when its row is missing.
        for (int i = 0; dtProcessMaster.Rows.Count > 0 && i < dtProcessMaster.Columns.Count; i++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtProcessMaster.Columns[i].ColumnName.ToString() + ">>", dtProcessMaster.Rows[0][dtProcessMaster.Columns[i].ColumnName.ToString()].ToString());
        }
        for (int i = 0; dtProcessLog.Rows.Count > 0 && i < dtProcessLog.Columns.Count; i++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtProcessLog.Columns[i].ColumnName.ToString() + ">>", dtProcessLog.Rows[0][dtProcessLog.Columns[i].ColumnName.ToString()].ToString());
        }
        // Session["Agent_Name"] must be set; this line and the agent lookup below read it without
        // a null check.
        smsTemplate = smsTemplate.Replace("<<Agent_Name>>", Session["Agent_Name"].ToString());

        DataTable dtAgentMaster = FunctionClassObj.GetData("select Contact_No,Agent_Desc,Emp_Code from admin_agent_master WHERE Agent_Name='" + Session["Agent_Name"].ToString().Replace("'", "''") + "'");
        if (dtAgentMaster.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Contact_No>>", dtAgentMaster.Rows[0]["Contact_No"].ToString());
            smsTemplate = smsTemplate.Replace("<<Agent_Desc>>", dtAgentMaster.Rows[0]["Agent_Desc"].ToString());
            smsTemplate = smsTemplate.Replace("<<Emp_Code>>", dtAgentMaster.Rows[0]["Emp_Code"].ToString());
        }

        smsTemplate = smsTemplate.Replace("<<Log_Id>>", lblLogId.Text);
        return smsTemplate;
    }
    /// <summary>
    /// Does the same kind of filling for e-mail, but with ##Name## placeholders and with SELECT *
    /// rows, so every column of the master and log rows can be used. The field-based replacements
    /// run only when the master row exists, while the branch and agent placeholders are always
    /// tried.
    /// </summary>
    protected string FillEmailTemplateWithData(string emailTemplate)
    {
        bool outDataLog = false;
        string nameCode = string.Empty;
        DataTable dtMainData = new DataTable();
        // Despite its name, dtLog holds the record's Process_<id>_Master row, and dtMainData holds
        // the log row.
        DataTable dtLog = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + Master_Id.Text + "'");
        if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
        {
            dtMainData = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + lblLogId.Text + "'");
        }
        else
        {
            dtMainData = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + lblLogId.Text + "'");
        }
        DataTable dtBranchMaster = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
        if (dtBranchMaster.Rows.Count > 0)
        {
            emailTemplate = emailTemplate.Replace("##Branch_Name##", dtBranchMaster.Rows[0]["Branch_Name"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Contact_Person##", dtBranchMaster.Rows[0]["Contact_Person"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Address##", dtBranchMaster.Rows[0]["Branch_Address"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_PhoneNo##", dtBranchMaster.Rows[0]["Branch_PhoneNo"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_EmailId##", dtBranchMaster.Rows[0]["Branch_EmailId"].ToString());
        }

        if (dtLog.Rows.Count > 0)
        {
            // The lazy pattern matches from one "##" to the next with at least one character
            // between. For example, "##Phone_No##" yields "Phone_No" once the hashes are removed.
            string pattern = @"##.*?.##";
            System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(emailTemplate, pattern);
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                nameCode += "," + match.Value.Replace("##", "");
            }

            // nameCode begins with a comma, so the first entry is empty and matches no field.
            string[] returnArr = nameCode.Split(',');
            outDataLog = false;
            for (int i = 0; returnArr.Length > i; i++)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + returnArr[i].Replace("'", "''") + "'");
                if (dtMain.Rows.Count > 0)
                {
                    outDataLog = true;
                    // Master values are read from dtLog here, because that table holds the master
                    // row.
                    emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dtLog.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }

                if (!outDataLog)
                {
                    dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + lblprocessid.Text + " AND Field_Name = '" + returnArr[i].Replace("'", "''") + "'");
                    if (dtMain.Rows.Count > 0 && dtMainData.Rows.Count > 0)
                    {
                        emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dtMainData.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                    }
                }
            }

            // Every master column is then replaced by name, and the log columns after it only when
            // a log row exists.
            for (int i = 0; i < dtLog.Columns.Count; i++)
            {
                emailTemplate = emailTemplate.Replace("##" + dtLog.Columns[i].ColumnName.ToString() + "##", dtLog.Rows[0][dtLog.Columns[i].ColumnName.ToString()].ToString());
            }
            for (int i = 0; dtMainData.Rows.Count > 0 && i < dtMainData.Columns.Count; i++)
            {
                emailTemplate = emailTemplate.Replace("##" + dtMainData.Columns[i].ColumnName.ToString() + "##", dtMainData.Rows[0][dtMainData.Columns[i].ColumnName.ToString()].ToString());
            }
        }
        
        DataTable dtAgentMaster = FunctionClassObj.GetData("select Contact_No,Agent_Desc,Emp_Code from admin_agent_master WHERE Agent_Name='" + Session["Agent_Name"].ToString().Replace("'", "''") + "'");
        if (dtAgentMaster.Rows.Count > 0)
        {
            emailTemplate = emailTemplate.Replace("##Contact_No##", dtAgentMaster.Rows[0]["Contact_No"].ToString());
            emailTemplate = emailTemplate.Replace("##Agent_Desc##", dtAgentMaster.Rows[0]["Agent_Desc"].ToString());
            emailTemplate = emailTemplate.Replace("##Emp_Code##", dtAgentMaster.Rows[0]["Emp_Code"].ToString());
        }
        
        return emailTemplate;
    }

    /// <summary>
    /// Shows the current recording file name for the extension, but only when phone numbers are not
    /// hidden. The CASE has no ELSE, so an empty or missing name yields NULL rather than a label.
    /// </summary>
    protected void lnkRefreshFileName_Click(object sender, EventArgs e)
    {
        if (!Hide_Phone_No.Checked)
        {
            lblRecordingFileName.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN '<b>Recording File Name :<b>' + rec_file_name END FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }
        
    }

    /// <summary>
    /// Asks the recording service for a playable link to the extension's current recording and
    /// opens it in a popup. The service address comes from the RecordingApi app setting, and the
    /// sound server comes from Company_Setup's Wave_Address.
    /// </summary>
    protected void lnkPlayRecording_Click(object sender, EventArgs e)
    {
        string result = "";
        string sBody = "";
        string sMainaddress = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");
        string sFilename = FunctionClassObj.ExecuteScalarString("SELECT rec_file_name FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        // An empty name only sets the message; the request below is still sent with it.
        if (sFilename == "")
        {
            DisplayMessage("No recording Found");
        }
        else
        {
            lblRecordingFileName.Text = "<b>Recording File Name :<b>" + sFilename;
        }

        try
        {

            var request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["RecordingApi"]);
            request.Method = "POST";
            request.ContentType = "application/json";
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                var parameters = new { data = new[] { sFilename }, soundPlayURL = "", ip = "http://" + sMainaddress, playType = "play", ringToPhone = "" };
                sBody = JsonConvert.SerializeObject(parameters);

                streamWriter.Write(sBody);
                streamWriter.Flush();
                streamWriter.Close();
            }
            var httpResponse = (HttpWebResponse)request.GetResponse();
            using (var reader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
            {
                result = reader.ReadToEnd();
                // The request body and raw reply are shown to the agent before the reply is
                // parsed.
                DisplayMessage(sBody + " response:" + result);
                getCls resultCls = JsonConvert.DeserializeObject<getCls>(result);
                if (resultCls.data.Length > 0)
                {
                    // The first entry of the reply's data is opened as the recording's URL in a
                    // sized popup window.
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Play", "window.open('" + resultCls.data[0] + "','CustomizeURL','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=400,width=350')", true);
                }
            }
        }
        catch (WebException ex)
        {
            // For HTTP error statuses the error body is read into result, but no message is set
            // for this case.
            if (ex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)ex.Response)
                {
                    using (var reader = new System.IO.StreamReader(errorResponse.GetResponseStream()))
                    {
                        result = reader.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorMessage.Text = ex.Message;
        }
    }
    #endregion

    /// <summary>
    /// Saves the current call and, only if that succeeds, starts a blank lead in the same campaign.
    /// Start_Time is taken from the database server's clock in month/day/year hours:minutes:seconds
    /// form.
    /// </summary>
    protected void imgBtnNewLead_Click(object sender, ImageClickEventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "new", "ShowHide();", true);
        if (savemycall())
        {
            SessionNull();
            Session["Start_Time"] = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
            // MasterId=0 together with callmode=new opens the page for a new record, not an
            // existing one.
            Response.Redirect("CallTransfer.aspx?callmode=new&MasterId=0&Campaign_Id=" + lblCampaignId.Text + "", true);
        }
    }

    /// <summary>
    /// Sets the extension's Take_Next_Call flag to 1; the page does not redirect or refresh
    /// afterward.
    /// </summary>
    protected void imgBtnNextCall_Click(object sender, EventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Take_Next_Call = 1 WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
    }
}
