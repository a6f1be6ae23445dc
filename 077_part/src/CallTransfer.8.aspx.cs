/*
 * Handles the agent-facing actions of a call screen: the timed step after a call is saved,
 * transferring or hanging up a call, requesting the next call, starting a new lead, and fetching
 * or playing the call recording. Telephony is driven by writing columns such as pbx_command,
 * Called_No and Take_Next_Call on the Admin_Extention_Master row matched to txtExtensionNo, and by
 * clearing that row's per-call fields once the agent is done. Flow between pages relies on session
 * keys (Command, CampaignId, Agent_Name) and query-string values (Log_Id, callmode), and each exit
 * path calls SessionNull before redirecting. Two template helpers fill SMS (<<Field>>) and email
 * (##Field##) placeholders from the process master and log rows, the selected branch and the agent
 * record.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Threading;
using System.Text.RegularExpressions;
public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    //Timer used for screen pop
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            // Marks the agent Idle for the campaign held in Session["CampaignId"] before anything
            // else, so this runs even if a later step throws.
            base.UpdateCRMState("Idle", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()));
            if (Session["Command"] == null)
            {
                // A missing Command means the tick was not triggered by a save button, so the
                // break or manual-dial check runs with the "timer" source.
                ApplyBreakManualDialOn("timer");
            }
            // Clears the extension's per-call data (serial number, recording file name, DID and
            // last IVR digit) so the next call does not inherit values from this one.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlLiteral(txtExtensionNo.Text) + "'");
            if (Session["Command"] != null)
            {
                if (Session["Command"].ToString() == "SaveClick") //save button in work area clicked
                {
                    // The break or manual-dial check runs before SessionNull, while session values
                    // for this call are still present.
                    ApplyBreakManualDialOn("Save");
                    SessionNull();
                    if (Request.QueryString["Log_Id"] == null || Request.QueryString["Log_Id"] != "") //CallWaiting Mode
                    {
                        Response.Redirect("CallWaiting.aspx", false);
                    }
                    else //PreView Mode
                    {
                        Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
                    }
                }
                else if (Session["Command"].ToString() == "SaveNextClick") //save and next button in work area clicked
                {
                    // Same check for the save-and-next path; its outcome can leave a break
                    // selected in ddlBreak1, which is tested next.
                    ApplyBreakManualDialOn("SaveNext");
                    if (ddlBreak1.SelectedIndex > 0)
                    {
                        // With a break chosen the tick ends here without clearing the session or
                        // redirecting, so no further call is fetched.
                        return;
                    }
                    SessionNull();
                    // Starts the query for the earliest active, not yet dialed callback in this
                    // process; the process id is spliced into the Process_, Campaign_ and File_
                    // table names, so each process has its own set of tables.
                    string commandstring = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + lblprocessid.Text + "_Master t1 WITH(NOLOCK)  JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 WITH(NOLOCK) ON t1.Master_Id = t2.Customer_Id JOIN File_" + lblprocessid.Text + "_Master t3 WITH(NOLOCK) ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";
                    // When callbacks are mapped to agents, only callbacks owned by the logged-in
                    // agent are eligible.
                    if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                    {
                        commandstring += " AND Agent_Id = '" + SqlLiteral(lblagentName.Text) + "'";
                    }
                    // Unless callbacks may come from any campaign, the search is limited to the
                    // current campaign.
                    if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                    {
                        commandstring += " AND Campaign_Id = " + lblCampaignId.Text;
                    }
                    // Only callbacks whose Call_Again_Time is already due are returned, oldest
                    // first; TOP 1 means the result has either zero rows or one row.
                    dtProgressivedialing = FunctionClassObj.GetData(commandstring + " AND Call_Again_Time <= '" + System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "' ORDER BY Call_Again_Time");
                    // A due callback is dialed here only in predictive mode; in every other case,
                    // or when nothing is due, control falls through to the plain reload of
                    // CallTransfer.aspx.
                    if (dtProgressivedialing.Rows.Count == 1 && dtProcess.Rows[0]["Dial_Mode"].ToString().ToLower() == "predictive")
                    {
                        // These session values carry the callback's number, time and type into the
                        // reloaded page.
                        Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                        Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                        Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();
                        // Marks the mapping row as dialed and clears its callback time and number,
                        // so the query above cannot return the same callback again.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        // Reloads this page in manual-dialing mode for the callback's customer,
                        // passing the callback number through StringToPhoneNo and EncryptString as
                        // Caller_Id.
                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                    }
                    Response.Redirect("CallTransfer.aspx", true);
                }
            }
            // Reached when no Command is set or it matches neither button, returning the agent to
            // the waiting screen.
            Response.Redirect("CallWaiting.aspx", false);
        }
        catch (Exception ex)
        {
            DisplayMessage("Error Save " + ex.Message);
        }
    }
    protected void ImgBtnCallTransferConfirm_Click(object sender, EventArgs e)
    {
        // The transfer target is appended straight after this word, so a target of 1234 is stored
        // as pbx_command REDIRECT1234.
        string PBX_Command = "REDIRECT";
        try
        {
            string call_transfer = "";
            // Nothing happens unless a dropdown entry (index above 0) is chosen or a number is
            // typed.
            if (Call_Transfer.SelectedIndex > 0 || txtTransferNo.Text != "")
            {
                if (Call_Transfer.SelectedIndex > 0)
                {
                    call_transfer = Call_Transfer.SelectedValue;
                }
                // The dropdown value is used only when IsPhoneNo accepts it; otherwise the typed
                // number in txtTransferNo replaces it.
                if (!FunctionClassObj.IsPhoneNo(call_transfer))
                {
                    call_transfer = txtTransferNo.Text;
                }
                // A disposition must be picked before transfer; index 0 and the AutoSave value
                // both count as not picked.
                if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
                {
                    DisplayMessage("Please Provide Call Disposition Status."); return;
                }
                // The call is saved with the Transfer action first; if savemycall returns false,
                // no state change, PBX command or redirect happens.
                if (savemycall("Transfer"))
                {
                    // Records the Call Transfer state against the screen's campaign, then sets
                    // Idle against the session campaign, in that order.
                    base.UpdateCRMState("Call Transfer", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    base.UpdateCRMState("Idle", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()));
                    // Writes the REDIRECT command and clears the per-call fields in one update;
                    // single quotes in the target are doubled before they go into the SQL literal.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = '" + PBX_Command + (call_transfer ?? "").Replace("'", "''") + "',rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlLiteral(txtExtensionNo.Text) + "'");
                    SessionNull();
                    // Preview-dialing calls return to the preview dialer, calls without a Log_Id
                    // return to the waiting screen, and calls opened with a Log_Id return to the
                    // preview report.
                    if (lblCallMode.Text == "previewdialing") // Preview dialing redirect to Campaign Preview Dialing
                    {
                        Response.Redirect("PreviewDialing.aspx", false);
                    }
                    else if (Request.QueryString["Log_Id"] == null) // normal call mode redirect to wait call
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
        catch (Exception ex)
        {
            DisplayMessage("Error Save " + ex.Message);
        }
        // Registered on every postback of this button, including validation failures and errors,
        // so the client-side ShowHide script always runs.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this as System.Web.UI.Page, GetType(), "trnsfer", "ShowHide();", true);
    }
    protected void ImgBtnCallTransferCancel_Click(object sender, EventArgs e)
    {
        // Closes the transfer panel and brings back the button that opens it, reversing
        // ImgBtnCallTransfer_Click.
        panelCallTransfer.Visible = false;
        ImgBtnCallTransfer.Visible = true;
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this as System.Web.UI.Page, GetType(), "cancle", "ShowHide();", true);
    }
    protected void ImgBtnCallTransfer_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Fills the transfer list with two sources: agents on other extensions in this process
            // whose CRM_State is IDLE (value is the extension, text is agent-extension-campaign)
            // and address-book contacts (value is the phone number, text is contact-number). The
            // union is sorted by the Agent_Name alias, so both sources sort together.
            FunctionClassObj.BindDropDown(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No + '-' + Campaign_Name  Agent_Name FROM Admin_Extention_Master WITH(NOLOCK) JOIN Extention_ACD WITH(NOLOCK) ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master WITH(NOLOCK) ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = '" + SqlLiteral(lblprocessid.Text) + "' AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + SqlLiteral(txtExtensionNo.Text) + "' AND Admin_Extention_Master.CRM_State = 'IDLE' UNION " +
                                                         " SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master WITH(NOLOCK) JOIN Address_Book_Detail WITH(NOLOCK) On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id  ORDER BY Agent_Name");
            // The panel is shown only after the list binds; if binding throws, the panel stays
            // hidden and the error is displayed.
            panelCallTransfer.Visible = true;
            ImgBtnCallTransfer.Visible = false;
        }
        catch (Exception ex)
        {
            DisplayMessage("Error Save :" + ex.Message);
        }
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this as System.Web.UI.Page, GetType(), "tts", "ShowHide();", true);
    }
    protected void ImgBtnCallHangup_Click(object sender, ImageClickEventArgs e)
    {
        // Requests the hangup by writing HANGUP to the extension's PBX_Command;
        // CallEvvaTraFunctions is then called with the Hangup action.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET PBX_Command = 'HANGUP' WHERE Extention_No = '" + SqlLiteral(txtExtensionNo.Text) + "'");
        CallEvvaTraFunctions("", "Hangup");
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this as System.Web.UI.Page, GetType(), "hangup", "ShowHide();", true);
    }
    protected void DialManualNumber(string sPhoneNo, string sUniqueId, string sExtentionNo)
    {
        // Stores the number to dial and the unique id on the extension row and clears Dial_Time.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + SqlLiteral(sPhoneNo) + "',Dial_Time = NULL,Unique_Id = '" + SqlLiteral(sUniqueId) + "' WHERE Extention_No = '" + SqlLiteral(sExtentionNo) + "'");
    }
    protected string FillSMSTemplateWithData(string smsTemplate)
    {
        bool flag = false;
        string tableRow = string.Empty;
        string orderColumn = "Master_Id,Phone_No";
        // Builds the column list for the customer master row from the process's field definitions,
        // skipping Html Editor and I-Frame fields.
        DataTable gridViewRow = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Master WITH(NOLOCK) WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + lblprocessid.Text);
        for (int ph = 0; ph < gridViewRow.Rows.Count; ph++)
        {
            // Date and Date Time master fields are converted with SQL Server style 103
            // (dd/mm/yyyy) and keep their field name as alias, so both show only the date.
            if (gridViewRow.Rows[ph]["Field_Type"].ToString() == "Date Time" || gridViewRow.Rows[ph]["Field_Type"].ToString() == "Date")
                orderColumn += ",CONVERT(Varchar,[" + gridViewRow.Rows[ph]["Field_Name"].ToString() + "],103) " + gridViewRow.Rows[ph]["Field_Name"].ToString();
            else
                orderColumn += "," + gridViewRow.Rows[ph]["Field_Name"].ToString();
        }
        DataTable dtspregData = FunctionClassObj.GetData("SELECT " + orderColumn + " FROM Process_" + lblprocessid.Text + "_Master WITH(NOLOCK) WHERE Master_Id = '" + SqlLiteral(Master_Id.Text) + "'");
        orderColumn = "Start_Time,End_Time,Agent_Name,CallStatus";
        // Repeats the column-list build for the process's log fields, starting from the fixed log
        // columns.
        gridViewRow = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Log WITH(NOLOCK) WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + lblprocessid.Text);
        for (int rn = 0; rn < gridViewRow.Rows.Count; rn++)
        {
            if (gridViewRow.Rows[rn]["Field_Type"].ToString() == "Date Time" || gridViewRow.Rows[rn]["Field_Type"].ToString() == "Date")
            {
                // A log Date field shows dd/mm/yyyy; a Date Time field adds style 108 cut to five
                // characters, giving for example 25/12/2023 14:30.
                if (gridViewRow.Rows[rn]["Field_Type"].ToString() == "Date")
                    orderColumn += ",CONVERT(Varchar,[" + gridViewRow.Rows[rn]["Field_Name"].ToString() + "],103) " + gridViewRow.Rows[rn]["Field_Name"].ToString();
                else
                    orderColumn += ",CONVERT(Varchar,[" + gridViewRow.Rows[rn]["Field_Name"].ToString() + "],103)+' '+CONVERT(Varchar(5),[" + gridViewRow.Rows[rn]["Field_Name"].ToString() + "],108) " + gridViewRow.Rows[rn]["Field_Name"].ToString();
            }
            else
            {
                orderColumn += "," + gridViewRow.Rows[rn]["Field_Name"].ToString();
            }
        }

        DataTable dtspregLog = FunctionClassObj.GetData("SELECT " + orderColumn + " FROM Process_" + lblprocessid.Text + "_Log WITH(NOLOCK) WHERE Log_Id = '" + SqlLiteral(lblLogId.Text) + "'");
        // StringToInt turns the selected branch into a number for the Branch_Master lookup; branch
        // placeholders are filled only if a row comes back.
        DataTable dtBranch = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WITH(NOLOCK) WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
        if (dtBranch.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Branch_Name>>", dtBranch.Rows[0]["Branch_Name"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Contact_Person>>", dtBranch.Rows[0]["Contact_Person"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Address>>", dtBranch.Rows[0]["Branch_Address"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_PhoneNo>>", dtBranch.Rows[0]["Branch_PhoneNo"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_EmailId>>", dtBranch.Rows[0]["Branch_EmailId"].ToString());
        }

        // The callback placeholder is built as date text plus hour:minute from the two dropdowns.
        smsTemplate = smsTemplate.Replace("<<Callback_Date>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue);
        int startIndex, endIndex;
        endIndex = 0;
        startIndex = 0;
        // Collects placeholder names separated by spaces. For "Hi <<Name>>", '<' is found at 3,
        // startIndex becomes 5, '>' is at 9, so "Name" is added; endIndex moves to 11, the next
        // search returns -1 and the loop stops.
        while (smsTemplate.Length > endIndex)
        {
            startIndex = smsTemplate.IndexOf("<", endIndex);
            // A '<' at position 0 is not greater than 0, so no name is taken for it and the loop
            // moves on.
            if (startIndex > 0)
            {
                // Adding 2 skips both opening angle brackets so the substring starts at the field
                // name.
                startIndex = startIndex + 2;
                endIndex = smsTemplate.IndexOf(">", startIndex);
                if (endIndex > 0)
                {
                    tableRow = tableRow + " " + smsTemplate.Substring(startIndex, endIndex - startIndex);
                }
            }

            if (startIndex == -1)
            {
                break;
            }
            else
            {
                // Moves past the closing ">>" before searching for the next placeholder.
                endIndex = endIndex + 2;
            }
        }
        // tableRow starts with a space, so the first element of this split is empty.
        string[] sColsList = tableRow.Split(' ');
        flag = false;
        for (int iCount = 0; iCount < sColsList.Length; iCount++)
        {
            // Each collected name is checked against the master field definitions; a match is
            // replaced with the value from the customer row, which assumes that row exists.
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WITH(NOLOCK) WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + SqlLiteral(sColsList[iCount]) + "'");
            if (dtMain.Rows.Count > 0)
            {
                flag = true;
                smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtspregData.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
            }
            if (!flag)
            {
                // A name not found among master fields is looked up among log fields and filled
                // from the log row.
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WITH(NOLOCK) WHERE Pid =" + lblprocessid.Text + " AND Field_Name = '" + SqlLiteral(sColsList[iCount]) + "'");
                if (dtMain.Rows.Count > 0)
                {
                    smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtspregLog.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
            }
        }
        // Catches any remaining placeholders whose names match a selected master or log column
        // alias, including Master_Id, Phone_No and the fixed log columns.
        for (int iCount = 0; iCount < dtspregData.Columns.Count; iCount++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtspregData.Columns[iCount].ColumnName.ToString() + ">>", dtspregData.Rows[0][dtspregData.Columns[iCount].ColumnName.ToString()].ToString());
        }
        for (int iCount = 0; iCount < dtspregLog.Columns.Count; iCount++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtspregLog.Columns[iCount].ColumnName.ToString() + ">>", dtspregLog.Rows[0][dtspregLog.Columns[iCount].ColumnName.ToString()].ToString());
        }
        // Agent details come from Session["Agent_Name"] and the matching admin_agent_master row,
        // replaced only when that row exists.
        smsTemplate = smsTemplate.Replace("<<Agent_Name>>", Session["Agent_Name"].ToString());
        DataTable dt = FunctionClassObj.GetData("select Contact_No,Agent_Desc,Emp_Code from admin_agent_master WITH(NOLOCK) WHERE Agent_Name='" + SqlLiteral(Session["Agent_Name"].ToString()) + "'");
        if (dt.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Contact_No>>", dt.Rows[0]["Contact_No"].ToString());
            smsTemplate = smsTemplate.Replace("<<Agent_Desc>>", dt.Rows[0]["Agent_Desc"].ToString());
            smsTemplate = smsTemplate.Replace("<<Emp_Code>>", dt.Rows[0]["Emp_Code"].ToString());
        }
        smsTemplate = smsTemplate.Replace("<<Log_Id>>", lblLogId.Text);
        return smsTemplate;
    }
    protected string FillEmailTemplateWithData(string emailTemplate)
    {
        bool flag = false;
        string tableRow = string.Empty;
        DataTable dtspregLog = new DataTable();
        // Email templates use every column of the customer master row, not a filtered list.
        DataTable dtspregDataCol = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WITH(NOLOCK) WHERE Master_Id = '" + SqlLiteral(Master_Id.Text) + "'");
        if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
            dtspregLog = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WITH(NOLOCK) WHERE Log_Id = '" + SqlLiteral(lblLogId.Text) + "'");
        else
            dtspregLog = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Log WITH(NOLOCK) WHERE Log_Id = '" + SqlLiteral(lblLogId.Text) + "'");

        DataTable dtBranch = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WITH(NOLOCK) WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
        if (dtBranch.Rows.Count > 0)
        {
            emailTemplate = emailTemplate.Replace("##Branch_Name##", dtBranch.Rows[0]["Branch_Name"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Contact_Person##", dtBranch.Rows[0]["Contact_Person"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Address##", dtBranch.Rows[0]["Branch_Address"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_PhoneNo##", dtBranch.Rows[0]["Branch_PhoneNo"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_EmailId##", dtBranch.Rows[0]["Branch_EmailId"].ToString());
        }
        // Field placeholders are filled only when the customer row exists; branch and agent
        // placeholders are filled either way.
        if (dtspregDataCol.Rows.Count > 0)
        {
            // Lazy match for ## markers with at least one character between them; "##Name## and
            // ##City##" yields ##Name## and ##City##.
            const string pattern = @"##.*?.##";
            MatchCollection matches = Regex.Matches(emailTemplate, pattern);
            foreach (Match match in matches)
            {
                // Names are collected comma-separated with a leading comma, so the first split
                // element is empty.
                tableRow = tableRow + "," + match.Value.Replace("##", "");
            }
            string[] sColsList = tableRow.Split(',');
            flag = false;
            for (int iCount = 0; iCount < sColsList.Length; iCount++)
            {
                // Same two-stage lookup as the SMS version: master fields first, then log fields,
                // each filled from its own row.
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WITH(NOLOCK) WHERE Pid = " + lblprocessid.Text + " AND Field_Name = '" + SqlLiteral(sColsList[iCount]) + "'");
                if (dtMain.Rows.Count > 0)
                {
                    flag = true;
                    emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dtspregDataCol.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
                if (!flag)
                {
                    dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WITH(NOLOCK) WHERE Pid =" + lblprocessid.Text + " AND Field_Name = '" + SqlLiteral(sColsList[iCount]) + "'");
                    if (dtMain.Rows.Count > 0)
                    {
                        emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dtspregLog.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                    }
                }
            }
            // Replaces any remaining ##Column## markers from every master and log column.
            for (int iCount = 0; iCount < dtspregDataCol.Columns.Count; iCount++)
            {
                emailTemplate = emailTemplate.Replace("##" + dtspregDataCol.Columns[iCount].ColumnName.ToString() + "##", dtspregDataCol.Rows[0][dtspregDataCol.Columns[iCount].ColumnName.ToString()].ToString());

            }
            for (int iCount = 0; iCount < dtspregLog.Columns.Count; iCount++)
            {
                emailTemplate = emailTemplate.Replace("##" + dtspregLog.Columns[iCount].ColumnName.ToString() + "##", dtspregLog.Rows[0][dtspregLog.Columns[iCount].ColumnName.ToString()].ToString());

            }
        }
        // Agent contact number, description and employee code are filled from the logged-in
        // agent's record when found.
        DataTable dt = FunctionClassObj.GetData("select Contact_No,Agent_Desc,Emp_Code from admin_agent_master WITH(NOLOCK) WHERE Agent_Name='" + SqlLiteral(Session["Agent_Name"].ToString()) + "'");
        if (dt.Rows.Count > 0)
        {
            emailTemplate = emailTemplate.Replace("##Contact_No##", dt.Rows[0]["Contact_No"].ToString());
            emailTemplate = emailTemplate.Replace("##Agent_Desc##", dt.Rows[0]["Agent_Desc"].ToString());
            emailTemplate = emailTemplate.Replace("##Emp_Code##", dt.Rows[0]["Emp_Code"].ToString());
        }
        return emailTemplate;
    }
    public override void DisplayMessage(string msg)
    {
        // Shows the message in the on-page error area and as a client toast;
        // JavaScriptStringEncode keeps quotes in the message from breaking the script string.
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
        ScriptManager.RegisterClientScriptBlock(this as Page, GetType(), "Alert", "ToastAlertMessage('error','" + HttpUtility.JavaScriptStringEncode(msg) + "');", true);
    }
    //REC File Name Code
    #region RecordingFileName

    protected void lnkRefreshFileName_Click(object sender, EventArgs e)
    {
        // The recording file name is shown only when the phone-number hiding checkbox is
        // unchecked.
        if (!Hide_Phone_No.Checked)
        {
            // The CASE yields NULL when rec_file_name is empty or NULL, so the label gets text
            // only when a file name exists.
            lblRecordingFileName.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN '<b>Recording File Name :<b>' + rec_file_name END FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No = '" + SqlLiteral(txtExtensionNo.Text) + "'");
        }
    }

    #endregion


    protected void lnkPlayRecording_Click(object sender, EventArgs e)
    {
        string strResponse = "";
        string str = "";
        string strWaveAddress = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address WITH(NOLOCK) FROM Company_Setup");
        string recFileName = FunctionClassObj.ExecuteScalarString("SELECT rec_file_name FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No = '" + SqlLiteral(txtExtensionNo.Text) + "'");
        // An empty name shows "No recording Found", but the request below is still sent.
        if (recFileName == "")
        {
            DisplayMessage("No recording Found");
        }
        else
        {
            lblRecordingFileName.Text = "<b>Recording File Name :<b>" + recFileName;
        }
        try
        {
            // The recording service URL comes from the RecordingApi app setting; the request is a
            // JSON POST.
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["RecordingApi"]);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // Sends the file name as a one-element array with the play action.
                var blog = new { fileName = new string[] { recFileName }, Id = "", Path = "http://" + strWaveAddress, Action = "play", folderPath = "" };
                str = JsonConvert.SerializeObject(blog);
                streamWriter.Write(str);
                streamWriter.Flush();
                streamWriter.Close();
            }
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
                strResponse = result;
                // The request JSON and the raw response are both shown to the agent through
                // DisplayMessage.
                DisplayMessage(str + " response:" + strResponse);
                // The first entry in the response's data array is opened in a small popup window.
                getCls result2 = JsonConvert.DeserializeObject<getCls>(strResponse);
                if (result2.data.Length > 0)
                {
                    ScriptManager.RegisterClientScriptBlock(this as System.Web.UI.Page, GetType(), "Play", "window.open('" + result2.data[0] + "','CustomizeURL','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=400,width=350')", true);
                }
            }
        }
        catch (WebException ex)
        {
            // For HTTP error responses the body is read into strResponse only; no message is shown
            // for this case.
            if (ex.Response != null)
            {
                using (var httpResponse = (HttpWebResponse)ex.Response)
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        strResponse = streamReader.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
        }
    }

    protected void imgBtnNewLead_Click(object sender, ImageClickEventArgs e)
    {
        // ShowHide is registered first, so the client script still runs when the save fails.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this as System.Web.UI.Page, GetType(), "new", "ShowHide();", true);
        // Saves the current call as NewLead; only on success is the session cleared and the page
        // reopened.
        if (savemycall("NewLead"))
        {
            SessionNull();
            // Start_Time is set after SessionNull so it survives into the new-lead page.
            Session["Start_Time"] = dtProcess.Rows[0]["StartTime"].ToString();
            // Reopens this page in new mode with MasterId=0 for the current campaign.
            Response.Redirect("CallTransfer.aspx?callmode=new&MasterId=0&Campaign_Id=" + lblCampaignId.Text, true);
        }
    }

    protected void imgBtnNextCall_Click(object sender, EventArgs e)
    {
        // Flags the extension row with Take_Next_Call = 1 to ask for the next call; the page does
        // not redirect.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Take_Next_Call = 1 WHERE Extention_No = '" + SqlLiteral(txtExtensionNo.Text) + "'");
    }
}
