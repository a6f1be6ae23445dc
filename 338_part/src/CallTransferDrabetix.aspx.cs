/*
 * Runs the post-call actions of the call-handling page: saving a disposition, resetting the
 * agent's extension row and session keys, and redirecting to the next screen. It also sends
 * disposition-driven emails and opens helper popup windows. SendEmail() picks the email templates
 * tied to the selected call status, narrows them by an optional form-field condition, builds
 * recipient lists and passes each one to the four-argument SendEmail overload, which finds the
 * sending account and logs the outcome. The save handlers call savemycall first and continue only
 * when it returns true. Handlers share state through page labels such as lblprocessid,
 * lblCampaignId and txtExtensionNo, and through class-level fields such as dtTemp and TextBox1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Diagnostics;

public partial class CallTransfer : MyDataPage
{
    public void SendEmail()
    {
        // Loads every template linked to the chosen call status for this process. A row may carry
        // an Other_Field/Other_Field_Value pair, which names a page control and the value that
        // control must hold for the row to apply.
        dtTemp = FunctionClassObj.GetData("SELECT Account_Id,Email_Template.Email_Content,Email_Template.Email_Subject,Email_Disposition.Other_Email,Email_Disposition.Send_To_Client,Email_Disposition.Default_Email_Field,Email_Disposition.Send_To_Branch,Other_Field,Other_Field_Value FROM Email_Template JOIN Email_Disposition ON Email_Disposition.Email_Template_ID = Email_Template.Email_Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + "");

        // Records whether any row's field condition was met. After the loop this decides whether
        // only unconditional rows are kept.
        bool match = false;
        // dtTemp is replaced inside the loop, so the bound is re-read against the table the filter
        // returned, and later indexes refer to that narrowed table rather than the original query
        // result.
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            // An exception on any row is swallowed and the loop moves on. For example, if no
            // control has the named ID, Page.FindControl returns null and the GetType call throws.
            try
            {


                string _field = dtTemp.Rows[i]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(_field))
                {
                    string _value = dtTemp.Rows[i]["Other_Field_Value"].ToString();
                    // The control is matched by its full type name. Anything that is not exactly a
                    // TextBox goes to the DropDownList branch, where a different control type
                    // fails the cast and is caught below.
                    string o = Page.FindControl(_field).GetType().ToString();
                    if (o == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox TextBox291 = (TextBox)Page.FindControl(_field);
                        if (TextBox291 != null)
                        {
                            // Case, surrounding whitespace and single quotes are ignored on both
                            // sides. For example, a stored value of "O'Neil " matches typed text
                            // "oneil".
                            if (_value.ToLower().Trim().Replace("'", "") == TextBox291.Text.ToLower().Trim().Replace("'", ""))
                            {
                                // Keeps only rows whose Other_Field_Value equals the stored value
                                // as written, quotes included, not the normalised form used in the
                                // comparison above.
                                dtTemp = FunctionClassObj.FilterRecords(dtTemp, "Other_Field_Value='" + _value + "'");
                                match = true;
                            }
                        }
                    }
                    else
                    {
                        DropDownList drp = (DropDownList)Page.FindControl(_field);
                        if (drp != null)
                        {
                            // Compares the dropdown's displayed text, not its SelectedValue.
                            if (_value.ToLower().Trim().Replace("'", "") == drp.SelectedItem.Text.ToLower().Trim().Replace("'", ""))
                            {
                                dtTemp = FunctionClassObj.FilterRecords(dtTemp, "Other_Field_Value='" + _value + "'");
                                match = true;
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
            }
        }
        // When no condition matched, the filter keeps only rows without a condition, so
        // conditional templates drop out.
        if (!match)
        {
            dtTemp = FunctionClassObj.FilterRecords(dtTemp, "Other_Field_Value='' OR Other_Field_Value IS NULL");
        }
        // Each remaining row produces at most one message. Its recipients are gathered into a
        // single comma-separated string.
        for (int i = 0; dtTemp.Rows.Count > i; i++)
        {
            // Fills the body with page data now; the subject is filled separately in the send call
            // below.
            string template = FillEmailTemplateWithData(dtTemp.Rows[i]["Email_Content"].ToString());
            string emailID = "";
            // The client address is taken only when Send_To_Client is true and a field name is
            // set. It is read from the master placeholder control with that ID, so a missing
            // control leaves the client address empty.
            if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Client"]) && dtTemp.Rows[i]["Default_Email_Field"].ToString() != "")
            {
                TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[i]["Default_Email_Field"].ToString());
                if (TextBox1 != null)
                    emailID = TextBox1.Text.Trim();
            }
            // Other_Email is appended after a comma when an address is already present. For
            // example, client address A plus other address B gives "A,B".
            if (dtTemp.Rows[i]["Other_Email"].ToString() != "" && dtTemp.Rows[i]["Other_Email"] != DBNull.Value)
            {
                if (emailID != "")
                    emailID += ",";
                emailID += dtTemp.Rows[i]["Other_Email"].ToString();
            }
            if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Branch"]))
            {
                // The branch address is looked up from the branch selected in SANBranch_Master and
                // appended only when the lookup returns a non-empty string.
                string BranchEmail = FunctionClassObj.ExecuteScalarString("SELECT Branch_EmailId FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                if (BranchEmail != "")
                {
                    if (emailID != "")
                        emailID += ",";
                    emailID += BranchEmail;
                }
            }
            // Rows that produce no recipient are skipped without any log entry. The subject is
            // filled with page data and the body is HTML-decoded before sending.
            if (emailID != "")
                SendEmail(dtTemp.Rows[i]["Account_Id"].ToString(), emailID, FillEmailTemplateWithData(dtTemp.Rows[i]["Email_Subject"].ToString()), Server.HtmlDecode(template));
        }
    }

    /// <summary>
    /// Sends one message whose template id, account and recipient come from page labels. Unlike
    /// SendEmail(), the subject is passed as stored and is not run through
    /// FillEmailTemplateWithData.
    /// </summary>
    public void SendDIDEmail()
    {
        string template, emailID;
        template = FillEmailTemplateWithData(FunctionClassObj.ExecuteScalarString("SELECT Email_Content FROM Email_Template WHERE Email_Template_Id = " + FunctionClassObj.StringToInt(lblEmailTemplate_Id.Text)));

        SendEmail(lblAccount_Id.Text, lblEmail_Id.Text, FunctionClassObj.ExecuteScalarString("SELECT Email_Subject FROM Email_Template WHERE Email_Template_Id = " + FunctionClassObj.StringToInt(lblEmailTemplate_Id.Text)), Server.HtmlDecode(template));
    }

    /// <summary>
    /// Fetches the SMTP settings for the given account id and sends with the first row found. The
    /// string returned by SendMail is logged together with the agent name. When no account row
    /// exists, nothing is sent and an error entry is logged instead.
    /// </summary>
    public void SendEmail(string account_Id, string emailID, string Email_Subject, string emailTemplate)
    {
        dtMailDetail = FunctionClassObj.GetData("SELECT Email_Id,User_Name,Password,SMTP_Server,SMTP_IsSSl,SMTP_Port FROM Email_Accounts WHERE Account_Id = '" + FunctionClassObj.StringToInt(Convert.ToString(account_Id)) + "'");

        if (dtMailDetail.Rows.Count > 0)
        {
            // Some column names here differ in letter case from the SELECT list (SMTP_isSSL, and
            // EMail_Id on the next line). DataRow lookup by name falls back to a case-insensitive
            // match, so they still resolve. The SSL flag is parsed from its string form.
            string emailFlag = FunctionClassObj.SendMail(emailID, dtMailDetail.Rows[0]["Email_Id"].ToString(), Email_Subject, emailTemplate, dtMailDetail.Rows[0]["SMTP_Server"].ToString(), true, dtMailDetail.Rows[0]["User_Name"].ToString(), dtMailDetail.Rows[0]["Password"].ToString(), dtMailDetail.Rows[0]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMailDetail.Rows[0]["SMTP_isSSL"].ToString()));
            FunctionClassObj.generateEMailLog(dtMailDetail.Rows[0]["EMail_Id"].ToString(), emailID, Email_Subject, emailTemplate, emailFlag, lblagentName.Text, account_Id);
        }
        else
        {
            FunctionClassObj.generateEMailLog("", emailID, Email_Subject, emailTemplate, "Error sending email : no account is configured to send email from this processs.", lblagentName.Text, account_Id);
        }
    }

    /// <summary>
    /// The TextBox name is the button ID with its first four characters removed; for example,
    /// button "OpenSite" reads TextBox "Site". The text is JavaScript-encoded and opened in a new
    /// browser window. Any exception, such as an ID shorter than four characters, is shown in
    /// ErrorMessage.
    /// </summary>
    protected void Open_Click(object sender, EventArgs e)
    {
        try
        {
            Button Open = ((Button)sender);
            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(Open.ID.Substring(4));
            if (TextBox1 != null && TextBox1.Text != "")
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Open", "window.open('" + HttpUtility.JavaScriptStringEncode(TextBox1.Text) + "','Hyperlink1','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// A static page method callable from client script, so it cannot use the page's instance
    /// members.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string GetCRMState(string sExtentionNo)
    {
        // Creates its own helper instance because no page instance exists in a static call.
        FunciotnClass FunctionClassObj = new FunciotnClass();
        // Returns, as a string, the count of rows for this extension in Wrapup state. "0" means
        // the extension is not in wrap-up.
        return FunctionClassObj.ExecuteScalarString("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE CRM_State = 'Wrapup' AND Extention_No = '" + (sExtentionNo ?? "").Replace("'", "''") + "'");
    }

    /// <summary>
    /// Saves the call without requiring a disposition, then frees the agent and resets the
    /// extension before leaving the page.
    /// </summary>
    protected void btnAutoSave_Click(object sender, EventArgs e)
    {
        if (savemycall())
        {
            UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
            if (ddlBreak1.SelectedIndex > 0)
            {
                // Runs after the Idle update, so a selected break takes effect as the final state.
                UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
            }

            if (ManualDialOn.Checked)
            {
                // Logs a zero-duration "Manual Dial On" entry and sets Manual_On for the
                // extension. These values come from the session, not from page controls.
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "','" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]).Replace("'", "''") + "','" + Convert.ToString(Session["CampaignId"]).Replace("'", "''") + "',GetDate(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString().Replace("'", "''") + "'");
            }
            // Clears the call-specific fields on the extension row so it no longer refers to the
            // finished call.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = null;
            // Without a Log_Id query value the agent returns to CallWaiting; with one, the agent
            // goes to PreviewReport and the response ends.
            if (Request.QueryString["Log_Id"] == null)
                Response.Redirect("~/CallWaiting.aspx", false);
            else
            {
                Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
            }
        }
    }

    protected void btnSendSMS_Click(object sender, ImageClickEventArgs e)
    {
        // Opens the SMS popup with the process id and phone number in the query string. The
        // ShowHide client function then runs.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('SendSMS.aspx?ProcessId=" + lblprocessid.Text + "&PhoneNo=" + Phone_No.Text + "','SendSMS','height=400,width=350,resizable=yes')", true);

        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "sns", "ShowHide();", true);
    }

    protected void imgBtnSaveNext_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Index 0 is the placeholder entry, and "AutoSave" is not accepted as a final
            // disposition.
            if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
            {
                DisplayMessage("Please Provide Call Disposition Status.");
                return;
            }
            if (savemycall())
            {
                // When Save_Url is set, ExecuteURL runs, Session["Command"] records which button
                // started the save, and Timer1 is enabled. The reset and redirect in the else
                // branch are not done on this path.
                if (!string.IsNullOrEmpty(Save_Url.Text))
                {
                    ExecuteURL();
                    Session["Command"] = "SaveNextClick";
                    Timer1.Enabled = true;
                }
                else
                {

                    UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    Session["Pick_Time"] = Session["Start_time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
                    // Dial_Mode is lower-cased so it can be compared with "predictive" below.
                    string sPredictiveDialing = FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text)).ToLower();
                    bool hangup = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hangup_before_SaveNext,0) FROM Campaign_master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(lblCampaignId.Text) + ""));

                    // When the campaign's Hangup_before_SaveNext flag is set, the same update also
                    // writes a HANGUP pbx_command for the extension.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL " + (hangup ? ",pbx_command='HANGUP'" : "") + " WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    int iProcessId = FunctionClassObj.StringToInt(lblprocessid.Text);
                    string sAgentName = lblagentName.Text.Replace("'", "''");
                    // Table names are built from the process id; for example, pid 7 uses
                    // Process_7_Master, Campaign_7_Mapping and File_7_Master. The query selects
                    // active records that have not been dialed yet.
                    string sqlCommand = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + iProcessId + "_Master t1 JOIN Campaign_" + iProcessId + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_" + iProcessId + "_Master t3 ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";
                    // With callback agent mapping on, predictive mode requires the callback to
                    // belong to this agent. Other modes also accept callbacks with no agent
                    // assigned.
                    if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                        sqlCommand += sPredictiveDialing != "predictive" ? " AND (Agent_Id IS NULL OR Agent_Id = '" + sAgentName + "')" : " AND Agent_Id = '" + sAgentName + "'";
                    // Unless callbacks may come from any campaign, the search is limited to the
                    // current campaign.
                    if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                    {
                        sqlCommand += " AND Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text) + "";
                    }
                    // Keeps only callbacks that are due now and orders them earliest first. With
                    // TOP 1, the result has zero rows or one row.
                    dtProgressivedialing = FunctionClassObj.GetData(sqlCommand + " AND Call_Again_Time <= '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "' ORDER BY Call_Again_Time");
                    // In predictive mode, a due callback is claimed by marking it dialed and
                    // clearing its callback time and number. The page then reloads in
                    // manual-dialing mode with the encrypted callback number.
                    if (dtProgressivedialing.Rows.Count == 1 && sPredictiveDialing == "predictive")
                    {
                        Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                        Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                        Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + iProcessId + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + FunctionClassObj.StringToInt(dtProgressivedialing.Rows[0]["SrNo"].ToString()) + "");
                        Response.Redirect("CallTransferDrabetix.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                    }
                    // Preview dialing returns to PreviewDialing; every other mode reloads this
                    // page for the next call.
                    if (lblCallMode.Text == "previewdialing")
                    {
                        Response.Redirect("PreviewDialing.aspx", false);
                        return;

                    }

                    Response.Redirect("CallTransferDrabetix.aspx", true);

                }

            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error :" + ex.Message;
        }
    }

    protected void imgBtnNext_Click1(object sender, ImageClickEventArgs e)
    {
        // Acts only when no phone number is in the session or the call mode is alternateno or
        // preview. It clears the call session keys and the extension's caller, called number and
        // unique id, then reloads the page.
        if (Session["Phone_No"] == null || lblCallMode.Text == "alternateno" || lblCallMode.Text == "preview")
        {
            Session["Pick_Time"] = Session["Start_time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Unique_Id = NULL,SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            Response.Redirect("CallTransferDrabetix.aspx", true);
        }
    }

    protected void imgBtnSave_Click1(object sender, ImageClickEventArgs e)
    {
        // The save button doubles as Cancel, depending on its AlternateText. Cancel clears the
        // call session keys, including LogId, without saving. It then closes the window in preview
        // dialing or otherwise reloads the page.
        if (imgBtnSave.AlternateText == "Cancel")
        {
            Session["Start_time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;
            if (lblCallMode.Text == "previewdialing")
            {
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Script", "this.close();", true);
            }
            else
            {
                Response.Redirect("CallTransferDrabetix.aspx", false);
            }
        }
        else
        {
            if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
            {
                DisplayMessage("Please Provide Call Disposition Status.");
                return;
            }
            // Follows the same flow as Save & Next, and also applies a selected break and the
            // manual-dial flag before leaving.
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
                    if (ddlBreak1.SelectedIndex > 0)
                    {
                        UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
                    }

                    if (ManualDialOn.Checked)
                    {
                        FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "','" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "','Manual Dial On','00:00:00',NULL,NULL,'" + Convert.ToString(Session["Pid"]).Replace("'", "''") + "','" + Convert.ToString(Session["CampaignId"]).Replace("'", "''") + "',GetDate(),NULL)");
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + Session["Extention_No"].ToString().Replace("'", "''") + "'");
                    }
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                    Session["Pick_Time"] = Session["Start_time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
                    if (lblCallMode.Text == "previewdialing")
                    {
                        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Script", "this.close();", true);
                    }
                    else if (Request.QueryString["CloseThis"] != null)
                    {
                        // With a CloseThis query value, the agent goes to the campaign's custom
                        // URL, with ##PhoneNo## replaced by the encrypted phone number.
                        Response.Redirect(getCustomURLFromCampaign(FunctionClassObj.StringToInt(lblCampaignId.Text)).Replace("##PhoneNo##", FunctionClassObj.EncryptString(Phone_No.Text)));
                    }
                    else if (Request.QueryString["Log_Id"] == null)
                        Response.Redirect("~/CallWaiting.aspx", false);
                    else
                    {
                        Response.Redirect("~/CallWaiting.aspx", false);
                    }

                }
            }
        }
        // Registered on every path that reaches the end. The early return for a missing
        // disposition skips it.
        ScriptManager.RegisterClientScriptBlock(Page, GetType(), "save", "ShowHide();", true);
    }

    /// <summary>
    /// Prefills the callback date and time controls and returns true when the chosen status defines
    /// an auto-callback delay and the attempt limit is not reached. A limit of 0 means no limit.
    /// </summary>
    public bool SetAutoCallBack()
    {
        bool returnValue = false;
        try
        {
            // Total dial attempts so far for this mapping row, compared against the process limit
            // below.
            int iAttempts = FunctionClassObj.ExecuteScalar("SELECT SUM(No_Of_Attempts) FROM Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
            int iMaxTryForAutoCallback = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Max_Try_For_AutoCallBack,0) FROM Process WHERE pid=" + FunctionClassObj.StringToInt(lblprocessid.Text));
            if (iMaxTryForAutoCallback == 0 || (iMaxTryForAutoCallback > 0 && iAttempts < iMaxTryForAutoCallback))
            {
                DataTable dtTemp = FunctionClassObj.GetData("SELECT AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WHERE (AutoCallback_Days > 0 OR AutoCallback_Hrs > 0 OR AutoCallback_Mins > 0) AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'");
                if (dtTemp.Rows.Count > 0)
                {
                    // Converts the delay to minutes; for example, 1 day, 2 hours and 30 minutes
                    // gives 1440 + 120 + 30 = 1590.
                    int totalMinutes = (FunctionClassObj.StringToInt(dtTemp.Rows[0]["AutoCallback_Days"].ToString()) * 24 * 60) + (FunctionClassObj.StringToInt(dtTemp.Rows[0]["AutoCallback_Hrs"].ToString()) * 60) + FunctionClassObj.StringToInt(dtTemp.Rows[0]["AutoCallback_Mins"].ToString());
                    if (totalMinutes > 0)
                    {
                        // The date uses dd/MM/yyyy, and the hour and minute are selected as
                        // two-digit dropdown values. If an assignment throws, the catch shows the
                        // error and false is returned, because returnValue is set only after these
                        // lines.
                        txtCallBackDate.Text = DateTime.Now.AddMinutes((double)totalMinutes).ToString("dd/MM/yyyy");
                        callbacktimeHr.SelectedValue = DateTime.Now.AddMinutes((double)totalMinutes).ToString("HH");
                        callbacktimeMm.SelectedValue = DateTime.Now.AddMinutes((double)totalMinutes).ToString("mm");
                        returnValue = true;
                        Map_To_Agent.Checked = FunctionClassObj.StringToBoolean(dtTemp.Rows[0]["Map_To_Agent"].ToString());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
        return returnValue;
    }

    protected void LinkButton1_Click(object sender, EventArgs e)
    {

        // Reloads the agent-visible master fields in display order so SaveCheck and SaveUpadteData
        // work on the same field list.
        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Agent_Visible = 1 ORDER BY Order_No");
        // Stops without saving or opening the ticket window when validation fails.
        if (!SaveCheck(dtProcessMaster, PlaceHolder_Master, "Master"))
        {
            return;
        }
        SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");
        // Opens the new-ticket popup for the customer only after the master data has been saved.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Script", "window.open('TMS/NewTicket.aspx?CustomerId=" + Master_Id.Text + "','BranchDetails','height=400,width=500,resizable=yes,scrollbars=yes')", true);


    }

    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        // Opens the ticket search popup filtered to the current customer id.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Script", "window.open('TMS/TMSSearchTickets.aspx?CustomerId=" + Master_Id.Text + "','BranchDetails','height=400,width=500,resizable=yes,scrollbars=yes')", true);
    }
    protected void lnkAttachements_Click(object sender, EventArgs e)
    {
        // Opens the attachments popup for the current process and customer record.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Attachements.aspx?ProcessId=" + lblprocessid.Text + "&MasterId=" + Master_Id.Text + "','Attachements','height=200,width=500,resizable=yes')", true);
    }
    protected void LinkButtonComplaints_Click(object sender, EventArgs e)
    {
        // Opens the complaint register popup for the current phone number and customer id.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('ComplainMaster/ComplainRegister.aspx?Phone_No=" + lblPhoneNo.Text + "&Customer_Id=" + Master_Id.Text + "','ComplainRegister','height=300,width=800,resizable=yes')", true);
    }
}
