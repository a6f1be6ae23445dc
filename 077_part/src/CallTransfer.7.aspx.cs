/*
 * Handles the actions available after a call on this page: sending emails chosen by call
 * disposition, saving the call and moving the agent on, opening popup windows, and filling in an
 * automatic callback time. SendEmail() picks the templates for the selected call status, narrows
 * them by comparing an extra field's configured value against a control on the page, and builds
 * the recipients. It then passes each email to the five-argument SendEmail overload, which loads
 * the sending account, adds any attachments, sends and logs the result. The save handlers first
 * call savemycall. When Save_Url is set, they hand off to ExecuteURL and Timer1 with a command
 * stored in Session. Otherwise they reset the agent's row in Admin_Extention_Master and redirect.
 * Several methods overwrite the same fields (dtTemp, dtMailDetail, TextBox1), so their values only
 * hold until the next such call.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Sends the disposition emails for the call status picked in ddlCallStatus within the current
    /// process.
    /// </summary>
    public void SendEmail()
    {
        // Joins each template with its disposition rule. Single quotes in the status text are
        // doubled, and the rows are kept in the field dtTemp.
        dtTemp = FunctionClassObj.GetData("SELECT Account_Id,Email_Template.Email_Content,Email_Template.Email_Subject,Email_Disposition.Other_Email,Email_Disposition.Send_To_Client,Email_Disposition.Default_Email_Field,Email_Disposition.Send_To_Branch,Other_Field,Other_Field_Value,Email_Template.Email_Template_Id " +
                                          "FROM Email_Template WITH(NOLOCK) JOIN Email_Disposition WITH(NOLOCK) ON Email_Disposition.Email_Template_ID = Email_Template.Email_Template_ID " +
                                          "WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblprocessid.Text + "");
        // Becomes true once any row's Other_Field condition matches the current value of its
        // control.
        bool other_Field_Matched = false;
        // dtTemp can be replaced by a filtered table inside the loop. The bound is re-read on
        // every pass, and i then indexes into the filtered rows.
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            // If a row's Other_Field names no control on the page, GetType throws. The empty catch
            // then skips that row, so one bad rule does not stop the others.
            try
            {
                string strOtherField = dtTemp.Rows[i]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(strOtherField))
                {
                    string strOtherFieldValue = dtTemp.Rows[i]["Other_Field_Value"].ToString();
                    // The control is identified by its full type name. Any control that is not a
                    // TextBox goes to the DropDownList branch.
                    string controlType = this.Page.FindControl(strOtherField).GetType().ToString();
                    if (controlType == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox txt = (TextBox)this.Page.FindControl(strOtherField);
                        if (txt != null)
                        {
                            // Case, outer spaces and single quotes are ignored. For example,
                            // "O'Neil " and "oneil" both reduce to "oneil" and count as a match.
                            if (strOtherFieldValue.ToLower().Trim().Replace("'", "") == txt.Text.ToLower().Trim().Replace("'", ""))
                            {
                                // Keeps only the rows whose Other_Field_Value equals the matched
                                // value, which drops the rules written for other values.
                                dtTemp = FunctionClassObj.FilterRecords(dtTemp, "Other_Field_Value='" + strOtherFieldValue + "'");
                                other_Field_Matched = true;
                            }
                        }
                    }
                    else
                    {
                        // A control that is neither a TextBox nor a DropDownList makes this cast
                        // throw, and the row is skipped.
                        DropDownList ddl = (DropDownList)this.Page.FindControl(strOtherField);
                        if (ddl != null)
                        {
                            if (strOtherFieldValue.ToLower().Trim().Replace("'", "") == ddl.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                            {
                                dtTemp = FunctionClassObj.FilterRecords(dtTemp, "Other_Field_Value='" + strOtherFieldValue + "'");
                                other_Field_Matched = true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        // When no condition matched, only the rows without an Other_Field_Value remain, so the
        // general templates for the status are used.
        if (!other_Field_Matched)
        {
            dtTemp = FunctionClassObj.FilterRecords(dtTemp, "Other_Field_Value='' OR Other_Field_Value IS NULL");
        }
        // Each remaining row leads to at most one send.
        for (int i = 0; dtTemp.Rows.Count > i; i++)
        {
            string fromEmail = "";
            // Fills the template with call data. The out value fromEmail is what reaches the
            // Email_Subject parameter of the overload called below.
            string emailTemplate = FillSMSEmailTemplateWithData_new(dtTemp.Rows[i]["Email_Content"].ToString(), out fromEmail, dtTemp.Rows[i]["Email_Subject"].ToString(), "Email");

            string toEmails = "";

            // The client address comes from the TextBox in PlaceHolder_Master named by
            // Default_Email_Field. It applies only when Send_To_Client is set and a field name is
            // given.
            if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Client"]) && dtTemp.Rows[i]["Default_Email_Field"].ToString() != "")
            {
                TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[i]["Default_Email_Field"].ToString());
                if (TextBox1 != null)
                    toEmails = TextBox1.Text.Trim();
            }
            // Fixed addresses are appended with a comma. For example, client "a@x" plus
            // Other_Email "b@y" gives "a@x,b@y".
            if (dtTemp.Rows[i]["Other_Email"].ToString() != "" && dtTemp.Rows[i]["Other_Email"] != DBNull.Value)
            {
                if (toEmails != "")
                    toEmails += ",";

                toEmails += dtTemp.Rows[i]["Other_Email"].ToString();
            }

            // The branch address is looked up from the branch selected in SANBranch_Master. The
            // selected value is converted to an integer before it goes into the query.
            if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Branch"]))
            {
                string branchEmail = FunctionClassObj.ExecuteScalarString("SELECT Branch_EmailId FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                if (branchEmail != "")
                {
                    if (toEmails != "")
                        toEmails += ",";

                    toEmails += branchEmail;
                }
            }

            // If no recipient was collected, nothing is sent or logged for this row.
            if (toEmails != "")
                SendEmail(dtTemp.Rows[i]["Account_Id"].ToString(), toEmails, fromEmail, Server.HtmlDecode(emailTemplate), dtTemp.Rows[i]["Email_Template_Id"].ToString());
        }
    }
    /// <summary>
    /// Sends one email using the template id, account id and recipient held in labels. It uses the
    /// four-argument overload, so no attachments are added. The subject is read from the same
    /// template in a separate query.
    /// </summary>
    public void SendDIDEmail()
    {
        string fromEmail = "";
        string emailTemplate = FillSMSEmailTemplateWithData_new(FunctionClassObj.ExecuteScalarString("SELECT Email_Content FROM Email_Template WHERE Email_Template_Id = " + lblEmailTemplate_Id.Text + ""), out fromEmail, "", "Email");
        SendEmail(lblAccount_Id.Text, lblEmail_Id.Text, FunctionClassObj.ExecuteScalarString("SELECT Email_Subject FROM Email_Template WHERE Email_Template_Id = " + lblEmailTemplate_Id.Text + ""), Server.HtmlDecode(emailTemplate));
    }

    /// <summary>
    /// Loads the sending account and sends. If the template id is positive, the template's files
    /// are attached. The outcome is logged either way.
    /// </summary>
    public void SendEmail(string account_Id, string emailID, string Email_Subject, string emailTemplate, string TemplateId)
    {
        // The account id goes through StringToInt, so only an integer reaches the query. The
        // shared field dtMailDetail is overwritten.
        dtMailDetail = FunctionClassObj.GetData("SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WITH(NOLOCK) WHERE Account_Id = '" + FunctionClassObj.StringToInt(Convert.ToString(account_Id)) + "'");
        if (dtMailDetail.Rows.Count > 0)
        {
            string status = "";
            // Template ids of zero or below, including ids that are not numbers, use the plain
            // send below without attachments.
            if (FunctionClassObj.StringToInt(TemplateId) > 0)
            {
                DataTable Attachments = FunctionClassObj.GetData("select Attachement_Path from EmailTemplate_Attachement WITH(NOLOCK) where Email_Template_ID =" + TemplateId);
                // The array has one slot per attachment row. Server.MapPath turns each stored
                // application path into a physical path.
                string[] AttachmentPaths = new string[Attachments.Rows.Count];
                for (int i = 0; i < Attachments.Rows.Count; i++)
                {
                    AttachmentPaths[i] = Server.MapPath(Attachments.Rows[i]["Attachement_Path"].ToString());
                }
                status = FunctionClassObj.SendMail(emailID, "", "", dtMailDetail.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, AttachmentPaths, dtMailDetail.Rows[0]["SMTP_Server"].ToString(),
                                                          dtMailDetail.Rows[0]["User_Name"].ToString(), dtMailDetail.Rows[0]["Password"].ToString(), dtMailDetail.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMailDetail.Rows[0]["SMTP_isSSL"].ToString()));
            }
            else
            {
                status = FunctionClassObj.SendMail(emailID, dtMailDetail.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtMailDetail.Rows[0]["SMTP_Server"].ToString(), true,
                                                          dtMailDetail.Rows[0]["User_Name"].ToString(), dtMailDetail.Rows[0]["Password"].ToString(), dtMailDetail.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMailDetail.Rows[0]["SMTP_isSSL"].ToString()));
            }
            // Logs sender, recipient, subject, body, the status returned by SendMail, agent,
            // account, process and master id. It does this whatever the status says.
            FunctionClassObj.generateEMailLog(dtMailDetail.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, status, lblagentName.Text, account_Id, lblprocessid.Text, Master_Id.Text);
        }
        else
        {
            // When no account row exists, nothing is sent. The log records the error text with an
            // empty sender.
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", lblagentName.Text, account_Id, lblprocessid.Text, Master_Id.Text);
        }
    }
    /// <summary>
    /// Same as the five-argument overload without a template id: the plain SendMail call and the
    /// same logging, never with attachments.
    /// </summary>
    public void SendEmail(string account_Id, string emailID, string Email_Subject, string emailTemplate)
    {
        dtMailDetail = FunctionClassObj.GetData("SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WITH(NOLOCK) WHERE Account_Id = '" + FunctionClassObj.StringToInt(Convert.ToString(account_Id)) + "'");
        if (dtMailDetail.Rows.Count > 0)
        {
            string status = FunctionClassObj.SendMail(emailID, dtMailDetail.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtMailDetail.Rows[0]["SMTP_Server"].ToString(), true,
                                                      dtMailDetail.Rows[0]["User_Name"].ToString(), dtMailDetail.Rows[0]["Password"].ToString(), dtMailDetail.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMailDetail.Rows[0]["SMTP_isSSL"].ToString()));

            FunctionClassObj.generateEMailLog(dtMailDetail.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, status, lblagentName.Text, account_Id, lblprocessid.Text, Master_Id.Text);
        }
        else
        {
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", lblagentName.Text, account_Id, lblprocessid.Text, Master_Id.Text);
        }
    }

    /// <summary>
    /// The TextBox to open is named by the button's ID without its first four characters. For
    /// example, "OpenWebsite" gives "Website". An ID shorter than four characters throws and is
    /// reported through DisplayMessage.
    /// </summary>
    protected void Open_Click(object sender, EventArgs e)
    {
        try
        {
            Button btn = (Button)sender;
            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(btn.ID.Substring(4));

            if (TextBox1 != null)
            {
                if (TextBox1.Text != "")
                {
                    // JavaScriptStringEncode escapes the text so it can sit inside the quoted
                    // window.open argument.
                    ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Open", "window.open('" + HttpUtility.JavaScriptStringEncode(TextBox1.Text) + "','Hyperlink1','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);

                }
            }
        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
        }
    }
    /// <summary>
    /// Page method called from client script. It returns, as a string, how many rows for this
    /// extension are in the 'Wrapup' CRM state, for example "0" when it is not in wrap-up. A null
    /// extension is treated as empty.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string GetCRMState(string sExtentionNo)
    {
        FunciotnClass Obj_FunctionClass = new FunciotnClass();
        return Obj_FunctionClass.ExecuteScalarString("SELECT Count(Extention_No) FROM Admin_Extention_Master WITH(NOLOCK) WHERE CRM_State = 'Wrapup' AND Extention_No = '" + (sExtentionNo ?? "").Replace("'", "''") + "'");
    }
    /// <summary>
    /// Saves in "AutoSave" mode and moves the agent on only when that save succeeds.
    /// </summary>
    protected void btnAutoSave_Click(object sender, EventArgs e)
    {
        if (savemycall("AutoSave"))
        {
            // With a save URL set, the URL is executed first and Timer1 finishes the flow later.
            // It reads Session["Command"] to know which save started it.
            if (!string.IsNullOrEmpty(Save_Url.Text))
            {
                ExecuteURL();
                Session["Command"] = "SaveClick";
                Timer1.Enabled = true;
            }
            else
            {
                // Requires Session["CampaignId"]; if that is null, ToString throws here.
                UpdateCRMState("Idle", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()));
                ApplyBreakManualDialOn("Save");
                bool HangUpBeforeSave = FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Hangup_before_SaveNext"].ToString());
                // Clears the call data on the agent's extension row. When the process has
                // Hangup_before_SaveNext set, the same update also asks for HANGUP in pbx_command.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL " + (HangUpBeforeSave ? ",pbx_command='HANGUP'" : "") + " WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                // Waits one second after a hangup request before redirecting.
                if (HangUpBeforeSave)
                    System.Threading.Thread.Sleep(1000);
                SessionNull();
                // The Save_next_On_auto_Save checkbox picks between reloading this page for the
                // next call and leaving it.
                if (Save_next_On_auto_Save.Checked)
                {
                    Response.Redirect("CallTransfer.aspx", true);
                }
                else
                {
                    // Without a Log_Id in the query string the agent goes to the waiting page;
                    // otherwise to the preview report.
                    if (Request.QueryString["Log_Id"] == null)
                        Response.Redirect("CallWaiting.aspx", false);
                    else
                        Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
                }
            }
        }
    }
    protected void btnSendSMS_Click(object sender, ImageClickEventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Script", "window.open('SendSMS.aspx?sType=sms&ProcessId=" + lblprocessid.Text + "&PhoneNo=" + FunctionClassObj.EncryptString(Phone_No.Text) + "&MasterId=" + Master_Id.Text + "&hpo=" + FunctionClassObj.EncryptString(Hide_Phone_No.Checked.ToString()) + "','SendSMS','height=550,width=400,resizable=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "sms", "ShowHide();", true);
    }

    /// <summary>
    /// Save-and-next. It requires a real disposition, saves in "SaveNext" mode, then either pauses
    /// for a break or moves to the next call.
    /// </summary>
    protected void imgBtnSaveNext_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Index 0 is the placeholder entry. "AutoSave" is not accepted as a disposition for a
            // manual save.
            if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
            {
                DisplayMessage("Please Provide Call Disposition Status.");
                return;
            }
           
            if (savemycall("SaveNext"))
            {
                if (!string.IsNullOrEmpty(Save_Url.Text))
                {
                    ExecuteURL();
                    Session["Command"] = "SaveNextClick";
                    Timer1.Enabled = true;
                }
                else
                {
                    // With a break selected, the agent is set Idle and the break is applied. The
                    // agent stays on this page with no redirect.
                    if (ddlBreak1.SelectedIndex > 0)
                    {
                        UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                        ApplyBreakManualDialOn("SaveNext");
                        return;
                    }

                    SessionNull();
                    // Convert.ToBoolean throws on anything other than a true/false text, and the
                    // catch below reports it. The other handlers use StringToBoolean instead.
                    bool HangUpBeforeSave = Convert.ToBoolean(dtProcess.Rows[0]["Hangup_before_SaveNext"].ToString());
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL " + (HangUpBeforeSave ? ",pbx_command='HANGUP'" : "") + " WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    if (HangUpBeforeSave)
                        System.Threading.Thread.Sleep(1000);
                    // In predictive mode it looks for a pending callback for this agent
                    // (@SetDialed=0). If none is found, the agent goes Idle and returns to the
                    // waiting page.
                    if (dtProcess.Rows[0]["Dial_Mode"].ToString().ToLower() == "predictive")
                    {
                        dtProgressivedialing = FunctionClassObj.GetData("getCallBack @ProcessId = '" + lblprocessid.Text + "',@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "',@AgentName = '" + lblagentName.Text.Replace("'", "''") + "',@SetDialed=0");
                        if (dtProgressivedialing.Rows.Count <= 0)
                        {
                            UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                            ApplyBreakManualDialOn("SaveNext");
                            Response.Redirect("Callwaiting.aspx", false);
                            return;
                        }
                    }

                    // Preview-dialing calls return to PreviewDialing.aspx; every other mode
                    // reloads this page for the next call.
                    ApplyBreakManualDialOn("SaveNext");
                    if (lblCallMode.Text == "previewdialing")
                    {
                        Response.Redirect("PreviewDialing.aspx", false);
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx", false);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The message shows the inner exception's Source, not its message.
            DisplayMessage("Error :" + ex.Message + (ex.InnerException != null ? ex.InnerException.Source : ""));
        }
    }

    /// <summary>
    /// Acts only when no phone number is in Session or the call mode is "alternateno" or "preview".
    /// In those cases it clears the call session keys and the extension row, then reloads the page.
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
    /// Does two jobs, depending on imgBtnSave.AlternateText: "Cancel" drops the current call, and
    /// any other text saves it.
    /// </summary>
    protected void imgBtnSave_Click1(object sender, ImageClickEventArgs  e)
    {
        if (imgBtnSave.AlternateText == "Cancel")
        {
            // Cancel clears the same session keys as imgBtnNext_Click1 plus LogId. It does not
            // touch the extension row.
            Session["Pick_Time"] = Session["Start_time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;
            if (lblCallMode.Text == "previewdialing")
            {
                // A preview-dialing window closes itself instead of redirecting.
                ScriptManager.RegisterClientScriptBlock(this.Page, Page.GetType(), "Script", "this.close();", true);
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
            if (savemycall("Save"))
            {
                if (!string.IsNullOrEmpty(Save_Url.Text))
                {
                    ExecuteURL();
                    Session["Command"] = "SaveClick";
                    Timer1.Enabled = true;
                }
                else
                {
                    // Unlike the auto-save path, SessionNull runs here before dtProcess is read
                    // for the hangup setting.
                    UpdateCRMState("Idle", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()));
                    ApplyBreakManualDialOn("Save");
                    SessionNull();
                    bool HangUpBeforeSave = FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Hangup_before_SaveNext"].ToString());
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL " + (HangUpBeforeSave ? ",pbx_command='HANGUP'" : "") + " WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    if (HangUpBeforeSave)
                        System.Threading.Thread.Sleep(1000);
                    // "Ofrom" in the query string takes priority and calls the parent window's
                    // CallParentFunction. Otherwise a preview-dialing window closes.
                    if (lblCallMode.Text == "previewdialing" || Request.QueryString["Ofrom"] != null)
                    {
                        if (Request.QueryString["Ofrom"] != null)
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, Page.GetType(), "Script", "CallParentFunction();", true);
                        }
                        else
                        {
                            ScriptManager.RegisterClientScriptBlock(this.Page, Page.GetType(), "Script", "this.close();", true);
                        }
                    }
                    else if (Request.QueryString["CloseThis"] != null)
                    {
                        // Redirects to the campaign's custom URL, with ##PhoneNo## replaced by the
                        // encrypted phone number.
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
        // Registered on every path except the early return when no disposition is chosen.
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "save", "ShowHide();", true);
    }
    /// <summary>
    /// Fills the callback date, hour and minute controls from the offset set on the selected call
    /// status. It returns true only when it filled them.
    /// </summary>
    public bool SetAutoCallBack()
    {
        bool setCallBack = false;
        try
        {
            // Sums No_Of_Attempts for this record in the process's own mapping table; the sum is 0
            // when there are no rows.
            int noOfAttempt = FunctionClassObj.ExecuteScalar("SELECT ISNULL(SUM(No_Of_Attempts),0) FROM Campaign_" + lblprocessid.Text + "_Mapping WITH(NOLOCK) WHERE SrNo = " + lblSrNo.Text + "");
            int Max_Try_For_AutoCallBack = FunctionClassObj.StringToInt(dtProcess.Rows[0]["Max_Try_For_AutoCallBack"].ToString());
            // A maximum of 0 means no limit. With a maximum of 3, 2 attempts allow a callback and
            // 3 do not.
            if (Max_Try_For_AutoCallBack == 0 || (Max_Try_For_AutoCallBack > 0 && noOfAttempt < Max_Try_For_AutoCallBack))
            {
                // Only call statuses with a nonzero day, hour or minute offset return a row.
                // ISNULL turns a missing Map_To_Agent into 0.
                DataTable dtautocallback = FunctionClassObj.GetData("SELECT AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WITH(NOLOCK) WHERE (AutoCallback_Days > 0 OR AutoCallback_Hrs > 0 OR AutoCallback_Mins > 0)" +
                                                            " AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'");

                if (dtautocallback.Rows.Count > 0)
                {
                    // Converts the offset to minutes: days × 1440 + hours × 60 + minutes. For
                    // example, 1 day, 2 hours and 30 minutes gives 1440 + 120 + 30 = 1590.
                    int autoCallbackTime = FunctionClassObj.StringToInt(dtautocallback.Rows[0]["AutoCallback_Days"].ToString()) * 1440 +
                                           FunctionClassObj.StringToInt(dtautocallback.Rows[0]["AutoCallback_Hrs"].ToString()) * 60 +
                                           FunctionClassObj.StringToInt(dtautocallback.Rows[0]["AutoCallback_Mins"].ToString());

                    if (autoCallbackTime > 0)
                    {
                        // The date is written as dd/MM/yyyy. The hour (24-hour, two digits) and
                        // minute must exist as items in their dropdowns. If they do not, setting
                        // SelectedValue throws and the catch reports it.
                        txtCallBackDate.Text = DateTime.Now.AddMinutes(autoCallbackTime).ToString("dd/MM/yyyy");
                        callbacktimeHr.SelectedValue = DateTime.Now.AddMinutes(autoCallbackTime).ToString("HH");
                        callbacktimeMm.SelectedValue = DateTime.Now.AddMinutes(autoCallbackTime).ToString("mm");
                        setCallBack = true;
                        Map_To_Agent.Checked = FunctionClassObj.StringToBoolean(dtautocallback.Rows[0]["Map_To_Agent"].ToString());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are shown to the agent instead of being thrown to the caller.
            DisplayMessage("Error Save " + ex.Message);
        }
        return setCallBack;
    }
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        string tms = FunctionClassObj.ExecuteScalarString("SELECT TMS_IP FROM COMPANY_SETUP WITH(NOLOCK)");
        // The whole URL is escaped for the JavaScript string. The agent name and phone number go
        // in as query parameters.
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Script", "window.open('" + HttpUtility.JavaScriptStringEncode((tms.ToLower().Contains("http") ? tms : "http://" + tms) + "/NewTicket.aspx?username=" + lblagentName.Text + "&mobileno=" + Phone_No.Text + "&iframeopen=iframe") + "','BranchDetails','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
    }
    /// <summary>
    /// Same as LinkButton1_Click but opens SearchTicket.aspx.
    /// </summary>
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        string tms = FunctionClassObj.ExecuteScalarString("SELECT TMS_IP FROM COMPANY_SETUP WITH(NOLOCK)");
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Script", "window.open('" + HttpUtility.JavaScriptStringEncode((tms.ToLower().Contains("http") ? tms : "http://" + tms) + "/SearchTicket.aspx?username=" + lblagentName.Text + "&mobileno=" + Phone_No.Text + "&iframeopen=iframe") + "','BranchDetails','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
    }
    /// <summary>
    /// Opens the attachments popup for this process and customer record.
    /// </summary>
    protected void lnkAttachements_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Script", "window.open('Attachements.aspx?ProcessId=" + lblprocessid.Text + "&MasterId=" + Master_Id.Text + "','Attachements','height=200,width=500,resizable=yes')", true);
    }

    /// <summary>
    /// Opens the complaint register popup with the shown phone number and the master id as
    /// Customer_Id.
    /// </summary>
    protected void LinkButtonComplaints_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Script", "window.open('ComplainMaster/ComplainRegister.aspx?Phone_No=" + lblPhoneNo.Text + "&Customer_Id=" + Master_Id.Text + "','ComplainRegister','height=300,width=800,resizable=yes')", true);
    }

    /// <summary>
    /// Gathers the values of every field defined with type "email" and opens the email popup
    /// addressed to them.
    /// </summary>
    protected void ImgBtnEMail_Click(object sender, ImageClickEventArgs e)
    {
        GetProcessMasterLog("Master");
        string emailTo = string.Empty;
        foreach (DataRow dr1 in dtProcessMaster.Rows)
        {
            if (dr1["Field_Type"].ToString().ToLower() == "email")
            {
                TextBox1 = (TextBox)this.Page.FindControl(dr1["Field_Name"].ToString());
                if (TextBox1 != null)
                {
                    // The first value found starts the list even when it is empty. An empty start
                    // is then replaced by the next value, and later empty values are skipped, so
                    // no stray commas appear. For example, "" then "a@x" gives "a@x".
                    if (string.IsNullOrEmpty(emailTo))
                        emailTo = TextBox1.Text;
                    else if (TextBox1.Text != "")
                        emailTo += "," + TextBox1.Text;
                }
            }
        }
        // The collected addresses are escaped for the JavaScript string. The process id is sent as
        // both ProcessId and PID.
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Script12345", "window.open('EMail.aspx?ProcessId=" + lblprocessid.Text + "&EmailId=" + HttpUtility.JavaScriptStringEncode(emailTo) + "&MID=" + Master_Id.Text + "&PID=" + lblprocessid.Text + "','SendEmail','height=500,width=700,resizable=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "email", "ShowHide();", true);
    }

    /// <summary>
    /// Picks the script to show from the first source that gives a positive id: the script tied to
    /// the record's latest call status, then the campaign's script, then the process's Script_Id.
    /// </summary>
    protected void LinkButton3_Click(object sender, EventArgs e)
    {
        // The latest log row for this master record, found by highest Log_Id, supplies the call
        // status.
        string callStatus = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + lblprocessid.Text + "_Log WITH(NOLOCK) WHERE Master_Id = " + Master_Id.Text + " ORDER BY Log_Id DESC");
        // A null status becomes an empty string. If no status matches, the lookup yields no
        // positive id and the campaign is tried next.
        int scriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Script_Id,0) FROM CallStatus WITH(NOLOCK) WHERE Call_Status = '" + (callStatus ?? "").Replace("'", "''") + "'");
        if (FunctionClassObj.StringToInt(scriptId.ToString()) <= 0)
        {
            scriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Campaign_Script_Id,0) FROM Campaign_Master WITH(NOLOCK) WHERE Campaign_Id = " + lblCampaignId.Text);
        }
        if (FunctionClassObj.StringToInt(scriptId.ToString()) <= 0)
        {
            scriptId = FunctionClassObj.StringToInt(dtProcess.Rows[0]["Script_Id"].ToString());
        }

        // Opens Script.aspx for the chosen id. If all three sources gave zero, the id passed is 0.
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Script", "window.open('Script.aspx?ScriptId=" + scriptId + "','Script123','height=400,width=500,resizable=yes,scrollbars=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "btn", "ShowHide();", true);
    }
}
