/*
 * Sends disposition-driven emails and handles the save, save-next, next, cancel and popup buttons
 * of the call-handling page. SendEmail() chooses Email_Disposition rows for the selected call
 * status and process, narrows them by an optional field match, builds a comma-joined recipient
 * list for each row and passes it to an account-based SendEmail overload, which loads SMTP
 * settings from Email_Accounts, sends and then logs the result. The save handlers call savemycall
 * first. When Save_Url is set, they call ExecuteURL, store a command in Session and enable Timer1.
 * Otherwise they set the CRM state to Idle, reset the agent's Admin_Extention_Master row
 * (optionally with a hangup command and a one-second pause), clear the session and redirect. Page
 * fields such as dtTemp, dtMailDetail, TextBox1 and dtProcess are shared between these methods.
 */
using ASP;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Loads every template/disposition pair for the current call status and process. If any row's
    /// Other_Field control matches its Other_Field_Value, only the matching conditional rows are
    /// kept; if none matches, only the unconditional rows are kept. Each row that ends up with at
    /// least one recipient sends one email.
    /// </summary>
    public void SendEmail()
    {
        // Apostrophes in the status text are doubled so that they fit inside the quoted SQL
        // literal, and the process id goes through StringToInt before it is concatenated.
        dtTemp = FunctionClassObj.GetData("SELECT Account_Id,Email_Template.Email_Content,Email_Template.Email_Subject,Email_Disposition.Other_Email,Email_Disposition.Send_To_Client,Email_Disposition.Default_Email_Field,Email_Disposition.Send_To_Branch,Other_Field,Other_Field_Value,Email_Template.Email_Template_Id FROM Email_Template JOIN Email_Disposition ON Email_Disposition.Email_Template_ID = Email_Template.Email_Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text));
        // Becomes true once any row's conditional field matches, and decides which filter is
        // applied after the loop.
        bool blnflg = false;
        // dtTemp can be replaced inside this loop and Rows.Count is read again on every pass. For
        // example, with 3 rows where row 0 matches "Gold" and only one row has that value, dtTemp
        // shrinks to 1 row, i becomes 1 and the loop stops.
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            // Any exception while checking a row, such as a field name with no matching control or
            // a control of another type, is caught, and the loop moves on to the next row.
            try
            {
                string otherField = dtTemp.Rows[i]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(otherField))
                {
                    string otherFieldValue = dtTemp.Rows[i]["Other_Field_Value"].ToString();
                    // The runtime type name of the control decides the branch. Anything that is
                    // not a TextBox is cast to DropDownList.
                    string controlType = Page.FindControl(otherField).GetType().ToString();
                    if (controlType == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox txtLExtControl = (TextBox)Page.FindControl(otherField);
                        // The comparison ignores case, leading and trailing spaces, and
                        // apostrophes on both sides.
                        if (txtLExtControl != null && otherFieldValue.ToLower().Trim().Replace("'", "") == txtLExtControl.Text.ToLower().Trim().Replace("'", ""))
                        {
                            // Passes a filter expression for rows whose Other_Field_Value equals
                            // the matched value, and the returned table replaces dtTemp for the
                            // rest of the loop and for sending.
                            dtTemp = FunctionClassObj.FilterRecords(dtTemp, "Other_Field_Value='" + otherFieldValue + "'");
                            blnflg = true;
                        }
                    }
                    else
                    {
                        DropDownList ddlLExtonrol = (DropDownList)Page.FindControl(otherField);
                        if (ddlLExtonrol != null && otherFieldValue.ToLower().Trim().Replace("'", "") == ddlLExtonrol.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                        {
                            dtTemp = FunctionClassObj.FilterRecords(dtTemp, "Other_Field_Value='" + otherFieldValue + "'");
                            blnflg = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        // When no conditional row matched, only rows whose Other_Field_Value is empty or null
        // remain.
        if (!blnflg)
        {
            dtTemp = FunctionClassObj.FilterRecords(dtTemp, "Other_Field_Value='' OR Other_Field_Value IS NULL");
        }

        for (int i = 0; dtTemp.Rows.Count > i; i++)
        {
            // The template body is filled with call data here and HTML-decoded when it is passed
            // on to send.
            string _Email_Template = FillEmailTemplateWithData(dtTemp.Rows[i]["Email_Content"].ToString());
            string EmailTo = "";
            // With Send_To_Client set, Default_Email_Field holds the ID of a text box inside
            // PlaceHolder_Master whose trimmed text becomes the first recipient. The page field
            // TextBox1 is reused for this lookup.
            if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Client"]))
            {
                if (dtTemp.Rows[i]["Default_Email_Field"].ToString() != "")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[i]["Default_Email_Field"].ToString());
                    if (TextBox1 != null)
                    {
                        EmailTo = TextBox1.Text.Trim();
                    }
                }
            }
            // Recipients are joined with commas in this order: client, then Other_Email, then
            // branch. For example, "a@x", "b@y" and "c@z" become "a@x,b@y,c@z".
            if (dtTemp.Rows[i]["Other_Email"].ToString() != "" && dtTemp.Rows[i]["Other_Email"] != DBNull.Value)
            {
                if (EmailTo != "")
                    EmailTo += ",";
                EmailTo += dtTemp.Rows[i]["Other_Email"].ToString();
            }
            if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Branch"]))
            {
                // The branch address comes from Branch_Master for the branch currently selected in
                // SANBranch_Master.
                string strBranchemail = FunctionClassObj.ExecuteScalarString("SELECT Branch_EmailId FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                if (strBranchemail != "")
                {
                    if (EmailTo != "")
                        EmailTo += ",";
                    EmailTo += strBranchemail;
                }
            }
            // A row with no recipients sends nothing and writes no log entry.
            if (EmailTo != "")
            {
                // The subject is filled with call data too, and the template id is passed so that
                // the five-argument overload can add attachments.
                SendEmail(dtTemp.Rows[i]["Account_Id"].ToString(), EmailTo, FillEmailTemplateWithData(dtTemp.Rows[i]["Email_Subject"].ToString()), Server.HtmlDecode(_Email_Template), dtTemp.Rows[i]["Email_Template_Id"].ToString());
            }
        }
    }
    /// <summary>
    /// Reads the body and the subject by the template id held in lblEmailTemplate_Id and sends to
    /// lblEmail_Id through the four-argument overload. That overload adds no attachments and logs
    /// the process and master ids.
    /// </summary>
    public void SendDIDEmail()
    {
        string _Email_Template = FillEmailTemplateWithData(FunctionClassObj.ExecuteScalarString("SELECT Email_Content FROM Email_Template WHERE Email_Template_Id = " + FunctionClassObj.StringToInt(lblEmailTemplate_Id.Text)));
        SendEmail(lblAccount_Id.Text, lblEmail_Id.Text, FunctionClassObj.ExecuteScalarString("SELECT Email_Subject FROM Email_Template WHERE Email_Template_Id = " + FunctionClassObj.StringToInt(lblEmailTemplate_Id.Text)), Server.HtmlDecode(_Email_Template));
    }
    /// <summary>
    /// Looks up the sending account, sends with attachments when the template id is positive, and
    /// logs the outcome. When no account row exists, it logs an error entry instead of sending.
    /// </summary>
    public void SendEmail(string account_Id, string emailID, string Email_Subject, string emailTemplate, string TemplateId)
    {
        // Only the first account row is used when several share the Account_Id.
        dtMailDetail = FunctionClassObj.GetData("SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Account_Id = '" + FunctionClassObj.StringToInt(Convert.ToString(account_Id)) + "'");
        if (dtMailDetail.Rows.Count > 0)
        {
            string result = "";
            // A template id that is not above zero takes the else branch, which sends without
            // attachments.
            if (FunctionClassObj.StringToInt(TemplateId) > 0)
            {
                string[] filesToAttach;
                // Each Attachement_Path stored for the template is a virtual path, and
                // Server.MapPath turns it into a physical file path on the server.
                DataTable dt = FunctionClassObj.GetData("select Attachement_Path from EmailTemplate_Attachement where Email_Template_ID =" + FunctionClassObj.StringToInt(TemplateId));
                filesToAttach = new string[dt.Rows.Count];
                for (int cnt = 0; cnt < dt.Rows.Count; cnt++)
                {
                    filesToAttach[cnt] = Server.MapPath( dt.Rows[cnt]["Attachement_Path"].ToString());
                }
                // SMTP_isSSL is converted from its string form, so it has to read as "True" or
                // "False".
                result = FunctionClassObj.SendMail(emailID, "", "", dtMailDetail.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, filesToAttach, dtMailDetail.Rows[0]["SMTP_Server"].ToString(), dtMailDetail.Rows[0]["User_Name"].ToString(), dtMailDetail.Rows[0]["Password"].ToString(), dtMailDetail.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMailDetail.Rows[0]["SMTP_isSSL"].ToString()));
            }
            else
            {
                result = FunctionClassObj.SendMail(emailID, dtMailDetail.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtMailDetail.Rows[0]["SMTP_Server"].ToString(), true, dtMailDetail.Rows[0]["User_Name"].ToString(), dtMailDetail.Rows[0]["Password"].ToString(), dtMailDetail.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMailDetail.Rows[0]["SMTP_isSSL"].ToString()));
            }
            // The log entry is written whatever SendMail returned, and its result string is stored
            // alongside the message.
            FunctionClassObj.generateEMailLog(dtMailDetail.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, result, lblagentName.Text, account_Id);
        }
        else
        {
            // With no configured account, nothing is sent. The log records an empty sender and a
            // fixed error text.
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", lblagentName.Text, account_Id);
        }
    }
    /// <summary>
    /// Same send path as the else branch above, but without a template id or attachments. The log
    /// also records lblprocessid and Master_Id.
    /// </summary>
    public void SendEmail(string account_Id, string emailID, string Email_Subject, string emailTemplate)
    {
        dtMailDetail = FunctionClassObj.GetData("SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Account_Id = '" + FunctionClassObj.StringToInt(Convert.ToString(account_Id)) + "'");
        if (dtMailDetail.Rows.Count > 0)
        {
            string result = FunctionClassObj.SendMail(emailID, dtMailDetail.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtMailDetail.Rows[0]["SMTP_Server"].ToString(), true, dtMailDetail.Rows[0]["User_Name"].ToString(), dtMailDetail.Rows[0]["Password"].ToString(), dtMailDetail.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMailDetail.Rows[0]["SMTP_isSSL"].ToString()));
            FunctionClassObj.generateEMailLog(dtMailDetail.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, result, lblagentName.Text, account_Id, lblprocessid.Text, Master_Id.Text);
        }
        else
        {
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", lblagentName.Text, account_Id, lblprocessid.Text, Master_Id.Text);
        }
    }
    /// <summary>
    /// The button's ID with its first four characters removed names the text box to open. For
    /// example, "btn_Website" gives "Website". A non-empty value is opened in a new browser window.
    /// </summary>
    protected void Open_Click(object sender, EventArgs e)
    {
        try
        {
            Button btn = (Button)sender;
            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(btn.ID.Substring(4));
            if (TextBox1 != null && TextBox1.Text != "")
            {
                // JavaScriptStringEncode escapes the text so that it stays inside the
                // single-quoted script literal.
                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Open", "window.open('" + HttpUtility.JavaScriptStringEncode(TextBox1.Text) + "','Hyperlink1','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// Static page method called from client script. Because it cannot reach the page's instance
    /// field, it creates its own FunciotnClass. It returns, as a string, how many extension rows
    /// with this number are in the Wrapup CRM state.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string GetCRMState(string sExtentionNo)
    {
        FunciotnClass FunctionClassObj = new FunciotnClass();
        return FunctionClassObj.ExecuteScalarString("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE CRM_State = 'Wrapup' AND Extention_No = '" + (sExtentionNo ?? "").Replace("'", "''") + "'");
    }

    /// <summary>
    /// Auto-save skips the disposition check that the Save and Save-Next buttons make. After
    /// savemycall succeeds, either the Save_Url path is taken or the extension is reset and the
    /// page redirects.
    /// </summary>
    protected void btnAutoSave_Click(object sender, EventArgs e)
    {
        if (savemycall())
        {
            if (!string.IsNullOrEmpty(Save_Url.Text))
            {
                // With Save_Url set, the redirects below are not run on this request.
                // Session["Command"] and the enabled Timer1 carry the follow-up to a later
                // postback.
                ExecuteURL();
                Session["Command"] = "SaveClick";
                Timer1.Enabled = true;
            }
            else
            {
                UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                ApplyBreakManualDialOn("Save");
                // ISNULL turns a missing campaign setting into 0, so the flag is false unless the
                // campaign sets it.
                bool HangupBeforeSwap = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hangup_before_SaveNext,0) FROM Campaign_master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(lblCampaignId.Text)));
                // Clears the extension's SrNo, recording file, DID and last IVR digit.
                // pbx_command='HANGUP' is added only when the campaign asks for a hangup before
                // moving on.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL " + (HangupBeforeSwap ? ",pbx_command='HANGUP'" : "") + " WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                if (HangupBeforeSwap)
                {
                    // Gives one second after writing the hangup command before the session is
                    // cleared and the page redirects.
                    Thread.Sleep(1000);
                }
                SessionNull();
                if (Save_next_On_auto_Save.Checked)
                {
                    // Redirect with true ends the response at once, while the false variants let
                    // the page finish its lifecycle first.
                    Response.Redirect("CallTransfer.aspx", true);
                }
                else
                {
                    if (Request.QueryString["Log_Id"] == null)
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
    }
    protected void btnSendSMS_Click(object sender, ImageClickEventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Script", "window.open('SendSMS.aspx?ProcessId=" + lblprocessid.Text + "&PhoneNo=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Phone_No.Text)) + "&MasterId=" + Master_Id.Text + "','SendSMS','height=400,width=350,resizable=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "sns", "ShowHide();", true);
    }
    /// <summary>
    /// Rejects a missing disposition, saves, and then either hands off to Save_Url or frees the
    /// extension and looks for a due callback to dial next in predictive mode.
    /// </summary>
    protected void imgBtnSaveNext_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Index 0 is the unselected entry, and "AutoSave" is not accepted as a manual
            // disposition.
            if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
            {
                DisplayMessage("Please Provide Call Disposition Status.");
                return;
            }
            if (savemycall())
            {
                if (!string.IsNullOrEmpty(Save_Url.Text))
                {
                    ExecuteURL();
                    Session["Command"] = "SaveNextClick";
                    Timer1.Enabled = true;
                }
                else
                {
                    UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    ApplyBreakManualDialOn("SaveNext");
                    // When a break is chosen, the handler stops after ApplyBreakManualDialOn,
                    // without clearing the session or redirecting.
                    if (ddlBreak1.SelectedIndex > 0)
                    {
                        return;
                    }
                    SessionNull();
                    string sDialMode = FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text)).ToLower();
                    bool HangupBeforeSwap = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hangup_before_SaveNext,0) FROM Campaign_master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(lblCampaignId.Text)));
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL " + (HangupBeforeSwap ? ",pbx_command='HANGUP'" : "") + " WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    if (HangupBeforeSwap)
                    {
                        Thread.Sleep(1000);
                    }
                    int iProcessId = FunctionClassObj.StringToInt(lblprocessid.Text);
                    string sAgentName = lblagentName.Text.Replace("'", "''");
                    // Builds a query over the per-process Master, Mapping and File tables for the
                    // earliest active, undialed record, with the process id in the table names.
                    string str = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + iProcessId + "_Master t1 JOIN Campaign_" + iProcessId + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_" + iProcessId + "_Master t3 ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";
                    if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                    {
                        // With agent mapping on, non-predictive modes accept unassigned callbacks
                        // or ones mapped to this agent, while predictive mode accepts only
                        // callbacks mapped to this agent.
                        str += (sDialMode != "predictive") ? " AND (Agent_Id IS NULL OR Agent_Id = '" + sAgentName + "')" : " AND Agent_Id = '" + sAgentName + "'";
                    }
                    if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                    {
                        str += " AND Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text);
                    }
                    // Only callbacks already due are selected, with the time compared in
                    // MM/dd/yyyy HH:mm:ss text, and TOP 1 ordered by time returns at most the
                    // earliest one.
                    dtProgressivedialing = FunctionClassObj.GetData(str + " AND Call_Again_Time <= '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "' ORDER BY Call_Again_Time");
                    // A due callback is taken only in predictive mode. Its details go into
                    // Session, its mapping row is marked dialed with the callback fields cleared,
                    // and the page reopens in manual dialing with the encrypted phone number.
                    if (dtProgressivedialing.Rows.Count == 1 && sDialMode == "predictive")
                    {
                        Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                        Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                        Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + iProcessId + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                    }
                    // Preview dialing returns to its own page, and every other mode reloads
                    // CallTransfer.aspx for the next call.
                    if (lblCallMode.Text == "previewdialing")
                    {
                        Response.Redirect("PreviewDialing.aspx", false);
                        return;
                    }
                    Response.Redirect("CallTransfer.aspx", false);
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error :" + ex.Message + (ex.InnerException != null ? ex.InnerException.Source : "");
        }
    }
    /// <summary>
    /// Acts only when no phone number is in the session or the call mode is alternateno or preview.
    /// It then clears the call's session keys and the extension's caller, called number and unique
    /// id before reloading. In any other case the click does nothing.
    /// </summary>
    protected void imgBtnNext_Click1(object sender, ImageClickEventArgs e)
    {
        if (Session["Phone_No"] == null || lblCallMode.Text == "alternateno" || lblCallMode.Text == "preview")
        {
            Session["Pick_Time"] = Session["Start_time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Unique_Id = NULL,SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            Response.Redirect("CallTransfer.aspx", true);
        }
    }
    /// <summary>
    /// The Save button also serves as Cancel, depending on its AlternateText. Cancel clears the
    /// session keys including LogId. Save validates, saves and then closes, notifies the opener or
    /// redirects.
    /// </summary>
    protected void imgBtnSave_Click1(object sender, ImageClickEventArgs e)
    {
        if (imgBtnSave.AlternateText == "Cancel")
        {
            Session["Pick_Time"] = Session["Start_time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;
            if (lblCallMode.Text == "previewdialing")
            {
                // Windows opened for preview dialing are closed by client script instead of being
                // redirected.
                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Script", "this.close();", true);
            }
            else
            {
                Response.Redirect("CallTransfer.aspx", false);
            }
        }
        else
        {
            if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
            {
                DisplayMessage("Please Provide Call Disposition Status.");
                return;
            }
            if (savemycall())
            {
                if (!string.IsNullOrEmpty(Save_Url.Text))
                {
                    ExecuteURL();
                    Session["Command"] = "SaveClick";
                    Timer1.Enabled = true;
                }
                else
                {
                    UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    ApplyBreakManualDialOn("Save");
                    // Unlike auto-save, the session is cleared here before the hangup setting is
                    // read and the extension is reset.
                    SessionNull();
                    bool HangupBeforeSwap = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hangup_before_SaveNext,0) FROM Campaign_master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(lblCampaignId.Text)));
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL " + (HangupBeforeSwap ? ",pbx_command='HANGUP'" : "") + " WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    if (HangupBeforeSwap)
                    {
                        Thread.Sleep(1000);
                    }
                    // An "Ofrom" query value calls CallParentFunction in the page's script;
                    // otherwise, preview dialing closes the window.
                    if (lblCallMode.Text == "previewdialing" || Request.QueryString["Ofrom"] != null)
                    {
                        if (Request.QueryString["Ofrom"] != null)
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Script", "CallParentFunction();", true);
                        }
                        else
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Script", "this.close();", true);
                        }
                    }
                    else if (Request.QueryString["CloseThis"] != null)
                    {
                        // The campaign's custom URL receives the encrypted phone number in place
                        // of its ##PhoneNo## token.
                        Response.Redirect(getCustomURLFromCampaign(FunctionClassObj.StringToInt(lblCampaignId.Text)).Replace("##PhoneNo##", FunctionClassObj.EncryptString(Phone_No.Text)));
                    }
                    else if (Request.QueryString["Log_Id"] == null)
                    {
                        Response.Redirect("CallWaiting.aspx", false);
                    }
                    else
                    {
                        Response.Redirect("CallWaiting.aspx", false);
                    }
                }
            }
        }
        // Registered on every path that reaches this point, which is each path except the
        // validation failure's early return and redirects that end the response.
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "save", "ShowHide();", true);
    }
    /// <summary>
    /// Fills the callback date, hour and minute controls from the current disposition's
    /// auto-callback interval while the record is under its attempt limit. It returns true only
    /// when a positive interval was applied.
    /// </summary>
    public bool SetAutoCallBack()
    {
        bool blncallback = false;
        try
        {
            // Sums No_Of_Attempts for the current SrNo in the process's mapping table, with 0 when
            // there are no rows.
            int cnt = FunctionClassObj.ExecuteScalar("SELECT ISNULL(SUM(No_Of_Attempts),0) FROM Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
            int maxtry = FunctionClassObj.StringToInt(dtProcess.Rows[0]["Max_Try_For_AutoCallBack"].ToString());
            // A Max_Try_For_AutoCallBack of 0 means no limit. Otherwise the summed attempts must
            // be below it; for example, 3 attempts with a limit of 3 skips the auto-callback.
            if (maxtry == 0 || (maxtry > 0 && cnt < maxtry))
            {
                DataTable dtCallists = FunctionClassObj.GetData("SELECT AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WHERE (AutoCallback_Days > 0 OR AutoCallback_Hrs > 0 OR AutoCallback_Mins > 0) AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'");
                if (dtCallists.Rows.Count > 0)
                {
                    // Converts days, hours and minutes into minutes. For example, 1 day, 2 hours
                    // and 30 minutes gives 1440 + 120 + 30 = 1590.
                    int iMin = FunctionClassObj.StringToInt(dtCallists.Rows[0]["AutoCallback_Days"].ToString()) * 1440 + FunctionClassObj.StringToInt(dtCallists.Rows[0]["AutoCallback_Hrs"].ToString()) * 60 + FunctionClassObj.StringToInt(dtCallists.Rows[0]["AutoCallback_Mins"].ToString());
                    if (iMin > 0)
                    {
                        // The date uses dd/MM/yyyy, and the hour and minute strings have to exist
                        // as values in their drop-down lists.
                        txtCallBackDate.Text = DateTime.Now.AddMinutes(iMin).ToString("dd/MM/yyyy");
                        callbacktimeHr.SelectedValue = DateTime.Now.AddMinutes(iMin).ToString("HH");
                        callbacktimeMm.SelectedValue = DateTime.Now.AddMinutes(iMin).ToString("mm");
                        blncallback = true;
                        // ISNULL in the query turns a missing Map_To_Agent into 0 before it is
                        // converted.
                        Map_To_Agent.Checked = FunctionClassObj.StringToBoolean(dtCallists.Rows[0]["Map_To_Agent"].ToString());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
        return blncallback;
    }
    /// <summary>
    /// Opens the new-ticket page on the host stored in COMPANY_SETUP.TMS_IP, passing the agent name
    /// and phone number.
    /// </summary>
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        string sTMSIP = FunctionClassObj.ExecuteScalarString("SELECT TMS_IP FROM COMPANY_SETUP");
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Script", "window.open('http://" + sTMSIP + "/NewTicket.aspx?username=" + lblagentName.Text + "&mobileno=" + Phone_No.Text + "&iframeopen=iframe','BranchDetails','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
    }
    /// <summary>
    /// Same host lookup as LinkButton1_Click, but it opens the ticket search page.
    /// </summary>
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        String sTMSIP = FunctionClassObj.ExecuteScalarString("SELECT TMS_IP FROM COMPANY_SETUP");
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Script", "window.open('http://" + sTMSIP + "/SearchTicket.aspx?username=" + lblagentName.Text + "&mobileno=" + Phone_No.Text + "&iframeopen=iframe','BranchDetails','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
    }
    /// <summary>
    /// Opens the attachments popup for the current process and customer master record.
    /// </summary>
    protected void lnkAttachements_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Script", "window.open('Attachements.aspx?ProcessId=" + lblprocessid.Text + "&MasterId=" + Master_Id.Text + "','Attachements','height=200,width=500,resizable=yes')", true);
    }
    /// <summary>
    /// Opens the complaint register popup with the phone number and customer id.
    /// </summary>
    protected void LinkButtonComplaints_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Script", "window.open('ComplainMaster/ComplainRegister.aspx?Phone_No=" + lblPhoneNo.Text + "&Customer_Id=" + Master_Id.Text + "','ComplainRegister','height=300,width=800,resizable=yes')", true);
    }
    /// <summary>
    /// Gathers the text of every visible process field of type email into a comma-joined list and
    /// opens the email popup with it.
    /// </summary>
    protected void ImgBtnEMail_Click(object sender, ImageClickEventArgs e)
    {
        // The process field list cached in ViewState is reused when present. Otherwise it is
        // queried for the process's agent-visible fields in display order.
        if (ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
        }
        else
        {
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Agent_Visible = 1 ORDER BY Order_No");
        }
        string emailids = string.Empty;
        foreach (DataRow dr in dtProcessMaster.Rows)
        {
            // The type check ignores case. Each matching text box found is appended, including
            // empty ones, so "a@x" followed by an empty box gives "a@x,".
            if (dr["Field_Type"].ToString().ToLower() == "email")
            {
                TextBox1 = (TextBox)this.Page.FindControl(dr["Field_Name"].ToString());
                if (TextBox1 != null)
                {
                    if (string.IsNullOrEmpty(emailids))
                    {
                        emailids = TextBox1.Text;
                    }
                    else
                    {
                        emailids = emailids + "," + TextBox1.Text;
                    }
                }
            }
        }
        // The address list is URL-encoded for the query string and then JavaScript-encoded for the
        // single-quoted script literal.
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Script12345", "window.open('EMail.aspx?ProcessId=" + lblprocessid.Text + "&EmailId=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(emailids)) + "&MID=" + Master_Id.Text + "&PID=" + lblprocessid.Text + "','SendEmail','height=500,width=700,resizable=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "email", "ShowHide();", true);
    }
}
