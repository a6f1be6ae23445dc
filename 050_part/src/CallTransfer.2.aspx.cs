/*
 * Builds the agent's call screen actions: saving a call disposition, transferring or hanging up
 * the call, opening helper windows, and filling SMS templates with customer data. Commands for the
 * telephony side go through the agent's row in Admin_Extention_Master, keyed by txtExtensionNo,
 * and the same update also resets that row's call fields. A save with a Save_Url runs ExecuteURL
 * and stores a marker in Session["Command"]; Timer1_Tick then reads that marker to finish the
 * reset and choose the next page. Session keys such as Phone_No, SrNo and CallBackTime carry the
 * current call between requests and are cleared on cancel or after a save. Most handlers register
 * ShowHide() before the postback ends.
 */
using System;
using System.Data;
using System.Web;
using AjaxControlToolkit;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal in the concatenated
    /// queries below, and returns null for null. For example, O'Neil becomes O''Neil.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
    protected void imgBtnSave_Click1(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // The same button serves as Save and as Cancel, and its AlternateText picks the branch.
        if (imgBtnSave.AlternateText == "Cancel")
        {
            // The chained assignment sets every listed call-related session key to null at once.
            Session["Pick_Time"] = Session["Start_time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;
            // Preview dialing runs this page in a popup, so cancel closes that window on the
            // client instead of redirecting.
            if (lblCallMode.Text == "previewdialing")
            {
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            }
            else
            {
                Response.Redirect("CallTransfer.aspx", false);
            }
        }
        else
        {
            // Index 0 is the placeholder entry, and AutoSave is rejected too, so the agent must
            // choose a real disposition first.
            if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
            {
                DisplayMessage("Please Provide Call Disposition Status.");
                return;
            }
            else
            {
                // savemycall reports whether the record was stored; on false, only the ShowHide
                // registration at the end runs.
                if (savemycall())
                {
                    // With a Save_Url, cleanup is deferred: the URL runs, Session["Command"]
                    // records the save, and Timer1_Tick does the idle update, extension reset and
                    // redirect.
                    if (!string.IsNullOrEmpty(Save_Url.Text))
                    {
                        ExecuteURL();
                        Session["Command"] = "SaveClick";
                        Timer1.Enabled = true;
                    }
                    else
                    {
                        // Session["CampaignId"] must be set here, since ToString is called on it
                        // directly.
                        UpdateCRMState("Idle", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()));
                        ApplyBreakManualDialOn("Save");
                        SessionNull();
                        // Reads the campaign's Hangup_before_SaveNext flag, and ISNULL turns a
                        // NULL flag into false.
                        bool HangupBeforeSaveNext = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("SELECT ISNULL(Hangup_before_SaveNext,0) FROM Campaign_master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(lblCampaignId.Text)));
                        // Clears the extension's call fields; when the flag is set, the same
                        // update also queues the HANGUP command in pbx_command.
                        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL " + (HangupBeforeSaveNext ? ",pbx_command='HANGUP'" : "") + " WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
                        if (HangupBeforeSaveNext)
                        {
                            // The request thread is held for one second only when a hangup was
                            // queued, so navigation below starts after that delay.
                            System.Threading.Thread.Sleep(1000);
                        }
                        // An Ofrom query value takes priority: the parent window's
                        // CallParentFunction runs even in preview mode, and otherwise the preview
                        // popup closes.
                        if (lblCallMode.Text == "previewdialing" || Request.QueryString["Ofrom"] != null)
                        {
                            if (Request.QueryString["Ofrom"] != null)
                            {
                                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "CallParentFunction();", true);
                            }
                            else
                            {
                                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
                            }
                        }
                        else if (Request.QueryString["CloseThis"] != null)
                        {
                            // Sends the agent to the campaign's custom URL, with ##PhoneNo##
                            // replaced by the encrypted phone number; this Redirect overload ends
                            // the response.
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
        }
        // Runs on every path that does not end the response, including failed validation, a failed
        // save and the non-ending redirects above.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "save", "ShowHide();", true);
    }
    /// <summary>
    /// Fills the callback date and time controls from the chosen disposition's auto-callback
    /// offset. It returns true only when those controls were set.
    /// </summary>
    public bool SetAutoCallBack()
    {
        bool Status = false;
        try
        {
            // Adds up No_Of_Attempts over the mapping rows for this SrNo in the process-specific
            // mapping table, and gives 0 when there are none.
            int Sum_Of_Attempts = FunctionClassObj.ExecuteScalar("SELECT ISNULL(SUM(No_Of_Attempts),0) FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = '" + SqlText(lblSrNo.Text) + "'");
            int Max_Try_For_AutoCallBack = FunctionClassObj.StringToInt(dtProcess.Rows[0]["Max_Try_For_AutoCallBack"].ToString());
            // A limit of 0 means no limit. Otherwise the attempts must stay below it, so with a
            // limit of 3 and 3 attempts no callback is set.
            if (Max_Try_For_AutoCallBack == 0 || (Max_Try_For_AutoCallBack > 0 && Sum_Of_Attempts < Max_Try_For_AutoCallBack))
            {
                DataTable dtAuto = FunctionClassObj.GetData("SELECT AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WHERE (AutoCallback_Days > 0 OR AutoCallback_Hrs > 0 OR AutoCallback_Mins > 0) AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "'");
                if (dtAuto.Rows.Count > 0)
                {
                    // Converts the offset to minutes. For example, 1 day, 2 hours and 30 minutes
                    // gives 1440 + 120 + 30 = 1590, so a call saved at 10:00 gets a callback at
                    // 12:30 the next day.
                    int TotalMinutes = FunctionClassObj.StringToInt(dtAuto.Rows[0]["AutoCallback_Days"].ToString()) * 1440 + FunctionClassObj.StringToInt(dtAuto.Rows[0]["AutoCallback_Hrs"].ToString()) * 60 + FunctionClassObj.StringToInt(dtAuto.Rows[0]["AutoCallback_Mins"].ToString());
                    if (TotalMinutes > 0)
                    {
                        // The date uses dd/MM/yyyy and the hour list uses 24-hour HH; setting
                        // SelectedValue to a value missing from a list throws, and the catch below
                        // reports it.
                        txtCallBackDate.Text = DateTime.Now.AddMinutes(TotalMinutes).ToString("dd/MM/yyyy");
                        callbacktimeHr.SelectedValue = DateTime.Now.AddMinutes(TotalMinutes).ToString("HH");
                        callbacktimeMm.SelectedValue = DateTime.Now.AddMinutes(TotalMinutes).ToString("mm");
                        Status = true;
                        // The Map_To_Agent checkbox follows the disposition's own setting, and
                        // ISNULL in the query turns a NULL into 0.
                        Map_To_Agent.Checked = FunctionClassObj.StringToBoolean(dtAuto.Rows[0]["Map_To_Agent"].ToString());
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            // On any failure the error is shown on the page and the method returns false.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + Ex.Message;
        }
        return Status;
    }
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        // The ticket system host comes from COMPANY_SETUP.TMS_IP and opens in a popup with the
        // agent name and phone number; the next handler does the same for ticket search.
        string TicketPath = FunctionClassObj.ExecuteScalarString("SELECT TMS_IP FROM COMPANY_SETUP");
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('http://" + TicketPath + "/NewTicket.aspx?username=" + lblagentName.Text + "&mobileno=" + Phone_No.Text + "&iframeopen=iframe','BranchDetails','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
    }

    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        string TicketPath = FunctionClassObj.ExecuteScalarString("SELECT TMS_IP FROM COMPANY_SETUP");
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('http://" + TicketPath + "/SearchTicket.aspx?username=" + lblagentName.Text + "&mobileno=" + Phone_No.Text + "&iframeopen=iframe','BranchDetails','height=800,width=1200,resizable=yes,scrollbars=yes')", true);
    }
    protected void lnkAttachements_Click(object sender, EventArgs e)
    {
        // Opens the attachments popup for this process and customer master record.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Attachements.aspx?ProcessId=" + lblprocessid.Text + "&MasterId=" + Master_Id.Text + "','Attachements','height=200,width=500,resizable=yes')", true);
    }
    protected void LinkButtonComplaints_Click(object sender, EventArgs e)
    {
        // Opens the complaint register popup with the displayed phone number and the master id as
        // customer id.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('ComplainMaster/ComplainRegister.aspx?Phone_No=" + lblPhoneNo.Text + "&Customer_Id=" + Master_Id.Text + "','ComplainRegister','height=300,width=800,resizable=yes')", true);
    }
    /// <summary>
    /// Joins the text of every agent-visible email field on the page with commas and opens
    /// EMail.aspx with that list.
    /// </summary>
    protected void ImgBtnEMail_Click(object sender, ImageClickEventArgs e)
    {
        // A copy of the field list in ViewState saves a query; otherwise the field list is read
        // again from Process_Master in Order_No order.
        if (ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
        }
        else
        {
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Agent_Visible = 1 ORDER BY Order_No");
        }
        string EmailId = string.Empty;
        foreach (DataRow dr in dtProcessMaster.Rows)
        {
            if (dr["Field_Type"].ToString().ToLower() == "email")
            {
                // Finds the field's control by its field name; the cast throws if that control is
                // not a TextBox.
                TextBox1 = (TextBox)Page.FindControl(dr["Field_Name"].ToString());
                if (TextBox1 != null)
                {
                    // Empty values do not add separators. For example, fields holding "a@x", ""
                    // and "b@y" give "a@x,b@y".
                    if (string.IsNullOrEmpty(EmailId))
                    {
                        EmailId = TextBox1.Text;
                    }
                    else
                    {
                        if (TextBox1.Text != "")
                        {
                            EmailId = EmailId + "," + TextBox1.Text;
                        }
                    }
                }
            }
        }
        // The list is URL-encoded for the query string and then JavaScript-encoded because it sits
        // inside a quoted script string.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script12345", "window.open('EMail.aspx?ProcessId=" + lblprocessid.Text + "&EmailId=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(EmailId.ToString())) + "&MID=" + Master_Id.Text + "&PID=" + lblprocessid.Text + "','SendEmail','height=500,width=700,resizable=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "email", "ShowHide();", true);
    }
    /// <summary>
    /// Chooses a script to show in three steps. It takes the Script_Id of the latest logged status
    /// for this customer, then the campaign's Campaign_Script_Id if that is 0 or less, then the
    /// process Script_Id.
    /// </summary>
    protected void LinkButton3_Click(object sender, EventArgs e)
    {
        string CallStatus = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = '" + SqlText(Master_Id.Text) + "' ORDER BY Log_Id DESC");
        int ScriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Script_Id,0) FROM CallStatus WHERE Call_Status = '" + SqlText(CallStatus) + "'");
        if (FunctionClassObj.StringToInt(ScriptId.ToString()) <= 0)
        {
            ScriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Campaign_Script_Id,0) FROM Campaign_Master WHERE Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text));
        }
        if (FunctionClassObj.StringToInt(ScriptId.ToString()) <= 0)
        {
            ScriptId = FunctionClassObj.StringToInt(dtProcess.Rows[0]["Script_Id"].ToString());
        }
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Script.aspx?ScriptId=" + ScriptId + "','Script123','height=400,width=500,resizable=yes,scrollbars=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "btn", "ShowHide();", true);
    }
    /// <summary>
    /// Finishes a save that was deferred while ExecuteURL ran. The CRM state goes to Idle, the
    /// extension row is reset, and Session["Command"] chooses the follow-up.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            UpdateCRMState("Idle", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()));
            if (Session["Command"] == null)
            {
                // Without a pending command, the break and manual-dial check runs in its timer
                // mode.
                ApplyBreakManualDialOn("timer");
            }

            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
            if (Session["Command"] != null)
            {
                if (Session["Command"].ToString() == "SaveClick")
                {
                    ApplyBreakManualDialOn("Save");
                    SessionNull();
                    // The test is true whenever Log_Id is absent or non-empty, so only an empty
                    // Log_Id leads to PreviewReport.aspx.
                    if (Request.QueryString["Log_Id"] == null || Request.QueryString["Log_Id"] != "")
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
                    // When a break is selected in ddlBreak1, the handler stops here and keeps the
                    // session values.
                    if (ddlBreak1.SelectedIndex > 0)
                    {
                        return;
                    }
                    else
                    {
                        SessionNull();
                        // Builds a query for the next callback: it must be on an active file, not
                        // yet dialed, and is joined across the process-specific master, mapping
                        // and file tables.
                        string str = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + lblprocessid.Text + "_Master t1 JOIN Campaign_" + lblprocessid.Text + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_" + lblprocessid.Text + "_Master t3 ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";
                        // Process settings can limit callbacks to this agent and, when
                        // Callback_FromAnyCampaign is False, to this campaign.
                        if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                        {
                            str = str + " AND Agent_Id = '" + SqlText(lblagentName.Text) + "'";
                        }

                        if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                        {
                            str = str + " AND Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text);
                        }
                        // Only callbacks already due are kept, compared against the current time
                        // in MM/dd/yyyy HH:mm:ss, and the earliest comes first.
                        dtProgressivedialing = FunctionClassObj.GetData(str + " AND Call_Again_Time <= '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "' ORDER BY Call_Again_Time");
                        // TOP 1 returns at most one row, so the count test asks whether any
                        // callback is due; the callback is dialed here only for predictive
                        // campaigns.
                        if (dtProgressivedialing.Rows.Count == 1 && FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text)).ToLower() == "predictive")
                        {
                            Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                            Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                            Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();
                            // Marks the row dialed and clears its callback time and number, so the
                            // next pass will not select it again, and then redirects into manual
                            // dialing.
                            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                            Response.Redirect("CallTransfer.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                        }
                        else
                            Response.Redirect("CallTransfer.aspx", true);
                    }
                }
            }
            // Reached when Command is null or holds another value, and after the non-ending
            // redirect in the SaveClick branch.
            Response.Redirect("CallWaiting.aspx", false);
        }
        catch (Exception Ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + Ex.Message;
        }
    }

    /// <summary>
    /// Transfers the live call. The target is the dropdown value when it passes IsPhoneNo;
    /// otherwise the typed number is used.
    /// </summary>
    protected void ImgBtnCallTransferConfirm_Click(object sender, EventArgs e)
    {
        try
        {
            string str = "";
            // When no entry is selected and no number is typed, nothing is sent and only ShowHide
            // is registered.
            if (Call_Transfer.SelectedIndex > 0 || txtTransferNo.Text != "")
            {
                if (Call_Transfer.SelectedIndex > 0)
                {
                    str = Call_Transfer.SelectedValue;
                }
                if (!FunctionClassObj.IsPhoneNo(str))
                {
                    str = txtTransferNo.Text;
                }
                if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
                {
                    DisplayMessage("Please Provide Call Disposition Status.");
                    return;
                }
                else
                {
                    // A transfer needs an IFSC_Code textbox with text and a Bank_Name dropdown
                    // with a real selection; a missing control or an empty value each stops with a
                    // message.
                    if ((TextBox)Page.FindControl("IFSC_Code") == null)
                    {
                        DisplayMessage("ifsc code  Required");
                        return;
                    }
                    else if (((TextBox)Page.FindControl("IFSC_Code")).Text == "")
                    {
                        ((TextBox)Page.FindControl("IFSC_Code")).Focus();
                        DisplayMessage("ifsc code  Required");
                        return;
                    }
                    else if ((DropDownList)Page.FindControl("Bank_Name") == null)
                    {
                        DisplayMessage("Bank Name  Required");
                        return;
                    }
                    else if (((DropDownList)Page.FindControl("Bank_Name")).SelectedIndex <= 0)
                    {
                        ((DropDownList)Page.FindControl("Bank_Name")).Focus();
                        DisplayMessage("Bank Name  Required");
                        return;
                    }
                    // Queues REDIRECT followed by the target in pbx_command, so target 1234
                    // becomes REDIRECT1234, and also clears the extension's call fields.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'REDIRECT" + SqlText(str) + "',rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
                    return;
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

    protected void ImgBtnCallTransferCancel_Click(object sender, EventArgs e)
    {
        panelCallTransfer.Visible = false;
        ImgBtnCallTransfer.Visible = true;
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "cancle", "ShowHide();", true);
    }
    /// <summary>
    /// Fills the transfer list with idle agents in this process other than this extension, shown as
    /// agent-extension-campaign, plus address-book contacts; ORDER BY sorts the combined UNION
    /// result.
    /// </summary>
    protected void ImgBtnCallTransfer_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            FunctionClassObj.BindDropDown(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No + '-' + Campaign_Name  Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = '" + SqlText(lblprocessid.Text) + "' AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + SqlText(txtExtensionNo.Text) + "' AND Admin_Extention_Master.CRM_State = 'IDLE' UNION  SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master JOIN Address_Book_Detail On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id  ORDER BY Agent_Name");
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

    protected void ImgBtnCallHangup_Click(object sender, ImageClickEventArgs e)
    {
        // Queues HANGUP for this extension before calling CallEvvaTraFunctions.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET PBX_Command = 'HANGUP' WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
        CallEvvaTraFunctions("", "Hangup");
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "quinn", "ShowHide();", true);
    }
    protected void DialManualNumber(string sPhoneNo, string sUniqueId, string sExtentionNo)
    {
        // Stores the number to dial and its unique id on the extension row and clears Dial_Time.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + SqlText(sPhoneNo) + "',Dial_Time = NULL,Unique_Id = '" + SqlText(sUniqueId) + "' WHERE Extention_No = '" + SqlText(sExtentionNo) + "'");
    }
    /// <summary>
    /// Replaces &lt;&lt;Name&gt;&gt; placeholders in an SMS template with branch, callback,
    /// customer, call log and agent values. It reads the customer's master row and this call's log
    /// row, and both rows must exist because the code reads Rows[0].
    /// </summary>
    protected string FillSMSTemplateWithData(string smsTemplate)
    {
        Boolean controlFound = false;
        string SQL = string.Empty;
        string smstemp;


        // Builds the column list for the customer master row, always starting with Master_Id and
        // Phone_No.
        smstemp = "Master_Id,Phone_No";

        DataTable dt = FunctionClassObj.GetData(" SELECT Field_Name,Field_Type FROM Process_Master WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text));
        for (int tunk = 0; tunk < dt.Rows.Count; tunk++)
        {
            if (dt.Rows[tunk]["Field_Type"].ToString() == "Date Time" || dt.Rows[tunk]["Field_Type"].ToString() == "Date")
            {
                // Date and Date Time master fields are both converted with style 103, so only the
                // date part, dd/mm/yyyy, is kept.
                smstemp = smstemp + ",CONVERT(Varchar,[" + dt.Rows[tunk]["Field_Name"].ToString() + "],103) " + dt.Rows[tunk]["Field_Name"].ToString();
            }
            else
            {
                smstemp = smstemp + "," + dt.Rows[tunk]["Field_Name"].ToString();
            }
        }

        DataTable dtSMSMaster = FunctionClassObj.GetData("SELECT " + smstemp + " FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + SqlText(Master_Id.Text) + "'");

        smstemp = "Start_Time,End_Time,Agent_Name,CallStatus";
        DataTable dtp = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Log WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text));
        for (int tunk = 0; tunk < dtp.Rows.Count; tunk++)
        {
            if (dtp.Rows[tunk]["Field_Type"].ToString() == "Date Time" || dtp.Rows[tunk]["Field_Type"].ToString() == "Date")
            {
                if (dtp.Rows[tunk]["Field_Type"].ToString() == "Date")
                {
                    smstemp = smstemp + ",CONVERT(Varchar,[" + dtp.Rows[tunk]["Field_Name"].ToString() + "],103) " + dtp.Rows[tunk]["Field_Name"].ToString();
                }
                else
                {
                    // Date Time log fields become dd/mm/yyyy followed by HH:mm, because Varchar(5)
                    // cuts style 108 down to hours and minutes.
                    smstemp = smstemp + ",CONVERT(Varchar,[" + dtp.Rows[tunk]["Field_Name"].ToString() + "],103)+' '+CONVERT(Varchar(5),[" + dtp.Rows[tunk]["Field_Name"].ToString() + "],108) " + dtp.Rows[tunk]["Field_Name"].ToString();

                }
            }
            else
            {
                smstemp = smstemp + "," + dtp.Rows[tunk]["Field_Name"].ToString();
            }
        }



        DataTable dtSMSProcessLog = FunctionClassObj.GetData("SELECT " + smstemp + " FROM Process_" + lblprocessid.Text + "_Log WHERE Log_Id = '" + SqlText(lblLogId.Text) + "'");
        // Branch placeholders are filled only when the selected branch row exists; otherwise they
        // stay in the text.
        DataTable dtBranchMaster = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
        if (dtBranchMaster.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Branch_Name>>", dtBranchMaster.Rows[0]["Branch_Name"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Contact_Person>>", dtBranchMaster.Rows[0]["Contact_Person"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Address>>", dtBranchMaster.Rows[0]["Branch_Address"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_PhoneNo>>", dtBranchMaster.Rows[0]["Branch_PhoneNo"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_EmailId>>", dtBranchMaster.Rows[0]["Branch_EmailId"].ToString());
        }

        // The callback placeholder always uses the form's date, hour and minute controls, even
        // when they are empty.
        smsTemplate = smsTemplate.Replace("<<Callback_Date>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue);


        int pos = 0;
        int sPos = 0;
        int ePos = 0;
        // Collects the names between "<<" and ">". For "Hi <<Name>>!", "<" is found at 3, the name
        // starts at 5, ">" is at 9, "Name" is added, and the scan resumes at 11 and then stops.
        while (smsTemplate.Length > pos)
        {
            sPos = smsTemplate.IndexOf("<", pos);
            // A "<" at index 0 fails this test, so a placeholder at the very start is not
            // collected; the column loops below can still replace it.
            if (sPos > 0)
            {
                sPos = sPos + 2;
                ePos = smsTemplate.IndexOf(">", sPos);
                if (ePos > 0)
                {
                    SQL = SQL + " " + smsTemplate.Substring(sPos, ePos - sPos);
                }
            }
            if (sPos == -1 || ePos == -1)
            {
                break;
            }
            pos = ePos + 2;
        }


        // SQL begins with a space, so the first element of the split is an empty string.
        string[] Controls = SQL.Split(' ');

        // controlFound is reset only here, so once any name matches a Process_Master field, the
        // Process_Log lookup is skipped for all later names.
        controlFound = false;
        for (int ctrl = 0; Controls.Length > ctrl; ctrl++)
        {
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Field_Name = '" + SqlText(Controls[ctrl]) + "'");
            if (dtMain.Rows.Count > 0)
            {
                controlFound = true;
                smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtSMSMaster.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
            }
            if (!controlFound)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Field_Name = '" + SqlText(Controls[ctrl]) + "'");

                if (dtMain.Rows.Count > 0)
                {
                    smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtSMSProcessLog.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
            }
        }
        // Replaces every selected master and log column by name, which also covers placeholders
        // the scan skipped.
        for (int i = 0; i < dtSMSMaster.Columns.Count; i++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtSMSMaster.Columns[i].ColumnName.ToString() + ">>", dtSMSMaster.Rows[0][dtSMSMaster.Columns[i].ColumnName.ToString()].ToString());
        }

        for (int i = 0; i < dtSMSProcessLog.Columns.Count; i++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtSMSProcessLog.Columns[i].ColumnName.ToString() + ">>", dtSMSProcessLog.Rows[0][dtSMSProcessLog.Columns[i].ColumnName.ToString()].ToString());
        }

        // Session["Agent_Name"] must be set here; the agent's contact number, description and
        // employee code are filled only if a matching agent row exists.
        smsTemplate = smsTemplate.Replace("<<Agent_Name>>", Session["Agent_Name"].ToString());

        DataTable dtAgents = FunctionClassObj.GetData("select Contact_No,Agent_Desc,Emp_Code from admin_agent_master WHERE Agent_Name='" + SqlText(Session["Agent_Name"].ToString()) + "'");
        if (dtAgents.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Contact_No>>", dtAgents.Rows[0]["Contact_No"].ToString());
            smsTemplate = smsTemplate.Replace("<<Agent_Desc>>", dtAgents.Rows[0]["Agent_Desc"].ToString());
            smsTemplate = smsTemplate.Replace("<<Emp_Code>>", dtAgents.Rows[0]["Emp_Code"].ToString());
        }

        smsTemplate = smsTemplate.Replace("<<Log_Id>>", lblLogId.Text);


        return smsTemplate;
    }

}
