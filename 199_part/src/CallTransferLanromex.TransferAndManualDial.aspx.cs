/*
 * Handles the agent's actions on a call page: saving the call's disposition, transferring or
 * hanging up the call, opening pop-up windows, and filling SMS and email templates from the
 * customer's master and log rows. Saving and transferring both require a disposition, call
 * savemycall, reset SrNo on the extension's Admin_Extention_Master row and clear the same set of
 * call session keys before redirecting. When Save_Url is set, saving runs that URL and defers the
 * cleanup to Timer1_Tick, passing the intended follow-up through Session["Command"]. Hangup and
 * transfer work by writing a command string into the extension's row. Text values placed inside
 * quoted SQL literals go through SqlText.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;

public partial class CallTransferLanromex : MyDataPage, IRequiresSessionState
{
    /// <summary>
    /// The same button acts as Cancel when its text is "Cancel". Cancel clears the call session
    /// keys and leaves without saving. Otherwise the handler checks the disposition, saves, and
    /// then either hands off to the timer or cleans up and redirects at once.
    /// </summary>
    protected void imgBtnSave_Click1(object sender, EventArgs e)
    {
        try
        {
            // Cancel skips the Admin_Extention_Master reset and the CRM state update that the save
            // path performs.
            if (imgBtnSave.Text == "Cancel")
            {
                Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;
                if (lblCallMode.Text == "previewdialing")
                {
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
                }
                else
                {
                    Response.Redirect("~/CallTransfer.aspx", false);
                }
            }
            else
            {
                // Index 0 is the dropdown's first entry, and "AutoSave" is also refused, so the
                // agent must pick an explicit disposition before anything is saved.
                if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
                {
                    DisplayMessage("Please Provide Call Disposition Status.");
                    return;
                }

                // When savemycall returns false, nothing further happens and the agent stays on
                // the page.
                if (savemycall())
                {
                    // With a Save_Url, the idle update, SrNo reset and redirect are left to
                    // Timer1_Tick. Timer1_Tick reads "SaveClick" from Session["Command"] to choose
                    // the same destinations as the else branch below.
                    if (!string.IsNullOrEmpty(Save_Url.Text))
                    {
                        ExecuteURL();
                        Session["Command"] = "SaveClick";
                        Timer1.Enabled = true;
                    }
                    else
                    {
                        UpdateCRMState("Idle");

                        // This is the same SrNo reset that Timer1_Tick and the transfer handler
                        // perform for the agent's extension.
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
                        Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;
                        // In preview dialing the page is closed by client script. Otherwise the
                        // agent is sent to CallWaiting.aspx, or to PreviewReport.aspx when the
                        // query string carries Log_Id.
                        if (lblCallMode.Text == "previewdialing")
                        {
                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
                        }
                        else
                        {
                            if (Request.QueryString["Log_Id"] == null)
                            {
                                Response.Redirect("~/CallWaiting.aspx", false);
                            }
                            else
                            {
                                Response.Redirect("~/PreviewReport.aspx?recordPerPageQ=0", true);
                            }
                        }
                    }
                }
            }

        }
        catch (Exception Err)
        {
            // Exceptions are shown in the page's error panel, prefixed with "Error Save", instead
            // of propagating.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + Err.Message;
        }
    }

    /// <summary>
    /// Pre-fills the callback date, hour and minute from the auto-callback offset configured for
    /// the selected disposition in the current process. The days, hours and minutes are folded into
    /// one count of minutes and added to the current time. For example, 1 day, 2 hours and 30
    /// minutes gives 1440 + 120 + 30 = 1590 minutes. Any exception is swallowed, leaving the fields
    /// as far as they had been set.
    /// </summary>
    public void SetAutoCallBack()
    {
        try
        {
            // Only status rows with at least one positive offset are returned, and only the first
            // returned row is used.
            DataTable dtAutoCallback = FunctionClassObj.GetData("SELECT AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins FROM CallStatus WHERE (AutoCallback_Days > 0 OR AutoCallback_Hrs > 0 OR AutoCallback_Mins > 0) AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "'");
            if (dtAutoCallback.Rows.Count > 0)
            {
                // iDays holds a total in minutes, not days: days × 1440 plus hours × 60 plus
                // minutes.
                int iDays = FunctionClassObj.StringToInt(dtAutoCallback.Rows[0]["AutoCallback_Days"].ToString()) * 1440 + FunctionClassObj.StringToInt(dtAutoCallback.Rows[0]["AutoCallback_Hrs"].ToString()) * 60 + FunctionClassObj.StringToInt(dtAutoCallback.Rows[0]["AutoCallback_Mins"].ToString());
                if (iDays > 0)
                {
                    // The date is written as dd/MM/yyyy, and the hour and minute dropdowns are set
                    // to two-digit 24-hour values. Setting SelectedValue to an item the list lacks
                    // throws, which the empty catch absorbs.
                    txtCallBackDate.Text = System.DateTime.Now.AddMinutes(iDays).ToString("dd/MM/yyyy");
                    callbacktimeHr.SelectedValue = System.DateTime.Now.AddMinutes(iDays).ToString("HH");
                    callbacktimeMm.SelectedValue = System.DateTime.Now.AddMinutes(iDays).ToString("mm");
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reloads the agent-visible field definitions for the process and validates them with
    /// SaveCheck. It then saves the master data with SaveUpadteData before opening the new-ticket
    /// window for this Master_Id. If SaveCheck returns false, it returns without saving or opening
    /// the window.
    /// </summary>
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
        if (SaveCheck(dtProcessMaster, PlaceHolder_Master) == false)
        {
            return;
        }
        SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('TMS/NewTicket.aspx?CustomerId=" + Master_Id.Text + "','BranchDetails','height=400,width=500,resizable=yes')", true);
    }

    /// <summary>
    /// Opens the ticket search for the current Master_Id without saving anything first.
    /// </summary>
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('TMS/TMSSearchTickets.aspx?CustomerId=" + Master_Id.Text + "','BranchDetails','height=400,width=500,resizable=yes')", true);
    }


    /// <summary>
    /// Opens the attachments window, keyed by the process id and the master id.
    /// </summary>
    protected void lnkAttachements_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Attachements.aspx?ProcessId=" + lblprocessid.Text + "&MasterId=" + Master_Id.Text + "','Attachements','height=200,width=500,resizable=yes')", true);
    }

    /// <summary>
    /// Opens the complaint register, passing the displayed phone number and the Master_Id as the
    /// customer id.
    /// </summary>
    protected void LinkButtonComplaints_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('ComplainMaster/ComplainRegister.aspx?Phone_No=" + lblPhoneNo.Text + "&Customer_Id=" + Master_Id.Text + "','ComplainRegister','height=300,width=800,resizable=yes')", true);
    }

    protected void ImgBtnEMail_Click(object sender, EventArgs e)
    {
        if (ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
        }
        else
        {
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
        }

        string sEmailId = string.Empty;
        foreach (DataRow dtrow in dtProcessMaster.Rows)
        {
            if (dtrow["Field_Type"].ToString().ToLower() == "email")
            {
                // A control that FindControl does not find is skipped. The direct cast throws if a
                // control with that ID is not a TextBox.
                TextBox1 = (TextBox)Page.FindControl(dtrow["Field_Name"].ToString());
                if (TextBox1 != null)
                {
                    // The first value starts the list and later values are comma-prefixed. An
                    // empty first box leaves the list empty, so the next value starts it instead.
                    if (string.IsNullOrEmpty(sEmailId))
                    {
                        sEmailId = TextBox1.Text;
                    }
                    else
                    {
                        sEmailId = sEmailId + "," + TextBox1.Text;
                    }
                }
            }
        }

        // The list is URL-encoded for the query string, then JavaScript-string-encoded so it fits
        // inside the quoted window.open argument.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script12345", "window.open('EMail.aspx?ProcessId=" + lblprocessid.Text + "&EmailId=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(sEmailId)) + "','SendEmail','height=500,width=700,resizable=yes')", true);
    }

    /// <summary>
    /// Chooses the script to show through a fallback chain. It first tries the script tied to the
    /// disposition of this customer's latest log row, then the campaign's script, then the
    /// process's script. A value of 0 or less moves to the next source. If all three are unset,
    /// ScriptId=0 is passed.
    /// </summary>
    protected void LinkButton3_Click(object sender, EventArgs e)
    {

        // The latest log row is the one with the highest Log_Id for this Master_Id.
        string sCallDispid = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = " + Master_Id.Text + " ORDER BY Log_Id DESC");
        int ScriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Script_Id,0) FROM CallStatus WHERE Call_Status = '" + SqlText(sCallDispid) + "'");
        if (FunctionClassObj.StringToInt(ScriptId.ToString()) <= 0)
        {
            ScriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Campaign_Script_Id,0) FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text);
        }

        if (FunctionClassObj.StringToInt(ScriptId.ToString()) <= 0)
        {
            ScriptId = FunctionClassObj.ExecuteScalar("SELECT IsNULL(Script_Id,0) FROM Process WHERE Pid = " + lblprocessid.Text);
        }

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Script.aspx?ScriptId=" + ScriptId + "','Script123','height=400,width=500,resizable=yes,scrollbars=yes')", true);
    }

    /// <summary>
    /// Finishes a save that was deferred because Save_Url was set. It sets the CRM state to idle,
    /// clears the call session keys, resets SrNo, and then redirects according to
    /// Session["Command"]. Any exception is swallowed.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {

            UpdateCRMState("Idle");
            Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0 WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");


            if (Session["Command"] != null)
            {
                // "SaveClick" uses the same destinations as the direct save path:
                // CallWaiting.aspx, or PreviewReport.aspx when the query string carries Log_Id.
                if (Session["Command"].ToString() == "SaveClick")
                {
                    if (Request.QueryString["Log_Id"] == null)
                    {
                        Response.Redirect("~/CallWaiting.aspx", false);
                    }
                    else
                    {
                        Response.Redirect("~/PreviewReport.aspx?recordPerPageQ=0", true);
                    }
                }
                else if (Session["Command"].ToString() == "SaveNextClick")
                {
                    string sSQL = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";
                    // Process settings in dtProcess row 0 narrow the search. Callback_AgentMapping
                    // "True" limits it to this agent. Callback_FromAnyCampaign "False" limits it
                    // to the current campaign.
                    if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                    {
                        sSQL = sSQL + " AND Agent_Id = '" + SqlText(lblagentName.Text) + "'";
                    }
                    if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                    {
                        sSQL = sSQL + " AND Campaign_Id = " + lblCampaignId.Text;
                    }

                    // The current time is spliced in as text in the server's current culture
                    // format.
                    dtProgressivedialing = FunctionClassObj.GetData(sSQL + " AND Call_Again_Time <= '" + System.DateTime.Now.ToString() + "' ORDER BY Call_Again_Time");

                    // The next call is only picked up when exactly one row is due and the
                    // campaign's Dial_Mode is "predictive". Zero or several due rows, or another
                    // mode, fall through to a plain reload of the page.
                    if (dtProgressivedialing.Rows.Count == 1 && FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + lblCampaignId.Text).ToLower() == "predictive")
                    {
                        Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                        Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                        Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();

                        
                        // Setting Dialed to 'True' and clearing Call_Again_Time keeps this row out
                        // of the due query on later runs.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        // This Redirect overload ends the response, so the plain reload below is
                        // reached only when this branch is skipped. The phone number is normalised
                        // by StringToPhoneNo and encrypted before it goes into the query string.
                        Response.Redirect("CallTransferLanromex.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                    }

                    Response.Redirect("CallTransferLanromex.aspx", true);
                }
            }
            Response.Redirect("~/CallWaiting.aspx", false);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Transfers the call only when a target other than the first dropdown entry is chosen. It
    /// applies the same disposition check and save as the save button. It then writes a REDIRECT
    /// command for the extension, clears the call session keys and leaves the page.
    /// </summary>
    protected void ImgBtnCallTransfer_Click(object sender, EventArgs e)
    {
        try
        {
            if (Call_Transfer.SelectedIndex > 0)
            {
                if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
                {
                    DisplayMessage("Please Provide Call Disposition Status.");
                    return;
                }
                if (savemycall())
                {

                    UpdateCRMState("Idle");
                    // The command is "REDIRECT" followed directly by the selected value, so a
                    // target of 205 is stored as 'REDIRECT205'. It is written together with the
                    // SrNo reset.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'REDIRECT" + SqlText(Call_Transfer.SelectedValue) + "' WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
                    Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;
                    // Unlike saving, preview dialing here goes back to PreviewDialing.aspx instead
                    // of closing the window.
                    if (lblCallMode.Text == "previewdialing")
                    {
                        Response.Redirect("PreviewDialing.aspx", false);
                    }
                    else
                    {
                        if (Request.QueryString["Log_Id"] == null)
                        {
                            Response.Redirect("~/CallWaiting.aspx", false);
                        }
                        else
                        {
                            Response.Redirect("~/PreviewReport.aspx?recordPerPageQ=0", true);
                        }
                    }
                }
            }
        }
        catch (Exception Err)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + Err.Message;
        }
    }

    /// <summary>
    /// Only writes 'HANGUP' into the extension's PBX_Command. No disposition is saved and no
    /// session state is cleared.
    /// </summary>
    protected void ImgBtnCallHangup_Click(object sender, EventArgs e)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET PBX_Command = 'HANGUP' WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
    }

    /// <summary>
    /// Stores the number to dial and the unique id on the extension's row and sets Dial_Time to
    /// NULL.
    /// </summary>
    protected void DialManualNumber(string sPhoneNo, string sUniqueId, string sExtentionNo)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + SqlText(sPhoneNo) + "',Dial_Time = NULL,Unique_Id = '" + SqlText(sUniqueId) + "' WHERE Extention_No = '" + SqlText(sExtentionNo) + "'");
    }

    /// <summary>
    /// Replaces &lt;&lt;Name&gt;&gt; placeholders in an SMS template. Branch placeholders come from
    /// the selected branch, and &lt;&lt;Callback_Date&gt;&gt; is built as "date HH:mm". The
    /// remaining tokens are taken from configured Process_Master or Process_Log fields, then from
    /// every column of the master and log rows, and &lt;&lt;Agent_Name&gt;&gt; comes from the
    /// session. Session["Agent_Name"] must be set.
    /// </summary>
    protected string FillSMSTemplateWithData(string smsTemplate)
    {
        bool match = false;
        string strArr = string.Empty;
        DataTable dtMasterData = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + SqlText(Master_Id.Text) + "'");
        DataTable dtLogData = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + SqlText(lblLogId.Text) + "'");
        DataTable dtBranchMaster = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");

        if (dtBranchMaster.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Branch_Name>>", dtBranchMaster.Rows[0]["Branch_Name"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Contact_Person>>", dtBranchMaster.Rows[0]["Contact_Person"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Address>>", dtBranchMaster.Rows[0]["Branch_Address"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_PhoneNo>>", dtBranchMaster.Rows[0]["Branch_PhoneNo"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_EmailId>>", dtBranchMaster.Rows[0]["Branch_EmailId"].ToString());
        }
        smsTemplate = smsTemplate.Replace("<<Callback_Date>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue);
        int EndIndex = 0;
        int StartIndex = 0;
        int EndIndexTrail = 0;
        // Token scan example: in "Hi <<Name>> bye", '<' is at 3, so the name starts at 5. The next
        // '>' is at 9, which yields "Name", and scanning resumes at 11. There the missing '<'
        // gives -1 and the loop ends. A '<' with no later '>' also ends the scan.
        while (smsTemplate.Length > EndIndex)
        {
            StartIndex = smsTemplate.IndexOf("<", EndIndex);
            if (StartIndex > 0)
            {
                StartIndex = StartIndex + 2;
                EndIndexTrail = smsTemplate.IndexOf(">", StartIndex);
                if (EndIndexTrail > 0)
                {
                    strArr = strArr + " " + smsTemplate.Substring(StartIndex, (EndIndexTrail - StartIndex));
                }
                else
                {
                    break;
                }
            }
            if (StartIndex == -1)
            {
                break;
            }
            EndIndex = EndIndexTrail + 2;
        }

        // strArr begins with a space, so the first array element is an empty name.
        string[] array = strArr.Split(' ');
        match = false;
        for (int count = 0; array.Length > count; count++)
        {
            // Each token is looked up first as a configured Process_Master field, replaced from
            // the master row. Otherwise it is looked up as a Process_Log field, replaced from the
            // log row. Both lookups need the corresponding row to exist.
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + SqlText(array[count]) + "'");
            if (dtMain.Rows.Count > 0 && dtMasterData.Rows.Count > 0)
            {
                match = true;
                smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtMasterData.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
            }
            if (match == false)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + lblprocessid.Text + " AND Field_Name = '" + SqlText(array[count]) + "'");
                if (dtMain.Rows.Count > 0 && dtLogData.Rows.Count > 0)
                {
                    smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtLogData.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
            }
        }

        // Every column of the first master row is then substituted by its column name. This also
        // covers tokens that are columns but not configured fields. With no master row the loop
        // does nothing.
        for (int k = 0; dtMasterData.Rows.Count > 0 && k < dtMasterData.Columns.Count; k++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtMasterData.Columns[k].ColumnName.ToString() + ">>", dtMasterData.Rows[0][dtMasterData.Columns[k].ColumnName.ToString()].ToString());
        }

        for (int k = 0; dtLogData.Rows.Count > 0 && k < dtLogData.Columns.Count; k++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtLogData.Columns[k].ColumnName.ToString() + ">>", dtLogData.Rows[0][dtLogData.Columns[k].ColumnName.ToString()].ToString());
        }
        smsTemplate = smsTemplate.Replace("<<Agent_Name>>", Session["Agent_Name"].ToString());

        return smsTemplate;
    }

    /// <summary>
    /// Email counterpart of the SMS filler, using ##Name## markers. Tokens are found with a regular
    /// expression and kept in a comma-separated list. Unlike the SMS version, it does not replace a
    /// callback date or the agent name.
    /// </summary>
    protected string FillEmailTemplateWithData(string emailTemplate)
    {
        bool match = false;
        string strArr = string.Empty;

        DataTable dtMasterData = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + SqlText(Master_Id.Text) + "'");
        DataTable dtLogData = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + SqlText(lblLogId.Text) + "'");
        DataTable dtBranchMaster = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");

        if (dtBranchMaster.Rows.Count > 0)
        {
            emailTemplate = emailTemplate.Replace("##Branch_Name##", dtBranchMaster.Rows[0]["Branch_Name"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Contact_Person##", dtBranchMaster.Rows[0]["Contact_Person"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Address##", dtBranchMaster.Rows[0]["Branch_Address"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_PhoneNo##", dtBranchMaster.Rows[0]["Branch_PhoneNo"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_EmailId##", dtBranchMaster.Rows[0]["Branch_EmailId"].ToString());
        }

        // Lazily matches "##", at least one character, then "##". So "##A## and ##B##" yields
        // "##A##" and "##B##". Since '.' excludes newlines, a token cannot span lines.
        string sTemplatePattern = "##.*?.##";
        MatchCollection matchCollection = Regex.Matches(emailTemplate, sTemplatePattern);
        foreach (Match match0 in matchCollection)
        {
            strArr = strArr + "," + match0.Value.Replace("##", "");
        }

        // strArr begins with a comma, so the first array element is empty.
        string[] array = strArr.Split(',');
        match = false;

        for (int count = 0; array.Length > count; count++)
        {
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + SqlText(array[count]) + "'");
            if (dtMain.Rows.Count > 0 && dtMasterData.Rows.Count > 0)
            {
                match = true;
                emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dtMasterData.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
            }
            if (match == false)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + lblprocessid.Text + " AND Field_Name = '" + SqlText(array[count]) + "'");
                if (dtMain.Rows.Count > 0 && dtLogData.Rows.Count > 0)
                {
                    emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dtLogData.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
            }
        }

        for (int k = 0; dtMasterData.Rows.Count > 0 && k < dtMasterData.Columns.Count; k++)
        {
            emailTemplate = emailTemplate.Replace("##" + dtMasterData.Columns[k].ColumnName.ToString() + "##", dtMasterData.Rows[0][dtMasterData.Columns[k].ColumnName.ToString()].ToString());
        }

        for (int k = 0; dtLogData.Rows.Count > 0 && k < dtLogData.Columns.Count; k++)
        {
            emailTemplate = emailTemplate.Replace("##" + dtLogData.Columns[k].ColumnName.ToString() + "##", dtLogData.Rows[0][dtLogData.Columns[k].ColumnName.ToString()].ToString());
        }

        return emailTemplate;
    }

    /// <summary>
    /// Copies the chosen dealer state into the model-search state dropdown. When a model is
    /// selected, it rebinds the model city list from that model's Process_&lt;id&gt;_Master table
    /// and refreshes the model details. It then rebinds the dealer city list from
    /// Process_164_Master for the state and refreshes the dealer details.
    /// </summary>
    protected void ddlDealerSearchStateMaster_SelectedIndexChanged(object sender, EventArgs e)
    {

        FunctionClassObj.SelectValue(ref ddlModelSearchState, ddlDealerSearchStateMaster.SelectedValue);

        if (ddlModelSearchModelMaster.SelectedIndex > 0)
        {
            FunctionClassObj.BindDropDown(ref ddlModelSearchCity, "SELECT DISTINCT City,City FROM Process_" + FunctionClassObj.StringToInt(ddlModelSearchModelMaster.SelectedValue) + "_Master WHERE City IS NOT NULL AND State = '" + SqlText(ddlModelSearchState.SelectedValue) + "' ORDER BY 1");
            BindModelDetails();
        }

        FunctionClassObj.BindDropDown(ref ddlDealerSearchCityMaster, "SELECT DISTINCT City,City FROM Process_164_Master WHERE City IS NOT NULL AND State = '" + SqlText(ddlDealerSearchStateMaster.SelectedValue) + "' ORDER BY 1");
        BindDealerDetails();
    }

    /// <summary>
    /// Refreshes the dealer details, copies the city into the model-search city dropdown, and
    /// refreshes the model details only when a model is selected.
    /// </summary>
    protected void ddlDealerSearchCityMaster_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindDealerDetails();
        FunctionClassObj.SelectValue(ref ddlModelSearchCity, ddlDealerSearchCityMaster.SelectedValue);
        if (ddlModelSearchModelMaster.SelectedIndex > 0)
        {
            BindModelDetails();
        }
    }

    /// <summary>
    /// Doubles each single quote so the text can sit inside a quoted SQL literal, turning O'Neil
    /// into O''Neil. A null value returns null.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
