/*
 * Handles the buttons an agent uses after a call. Each save-type handler first needs savemycall to
 * return true, then sets the CRM state to Idle, clears this extension's row in
 * Admin_Extention_Master and a set of call-related Session keys, and redirects to a page chosen
 * from the call mode and the query string. When Save_Url holds text, the manual save handlers call
 * ExecuteURL and enable Timer1 instead. In that case Timer1_Tick does the cleanup and the
 * redirect, using the Session "Command" value the handler stored. Other handlers open popup
 * windows through client script, or write PBX commands into the extension row.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Calltransfer1 : MyDataPage
{
    /// <summary>
    /// Doubles every single quote so the text can sit inside a quoted SQL literal; for example
    /// "O'Neil" becomes "O''Neil". Null comes back as null, which string concatenation turns into
    /// an empty literal.
    /// </summary>
    private static string SqlSafe(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Parses the text as a 64-bit integer with the invariant culture and formats it again, so only
    /// an optionally signed integer reaches the SQL; for example " 42 " becomes "42". Empty or
    /// non-numeric text throws, and so does a value outside the long range; the exception goes to
    /// the caller's catch block, if it has one.
    /// </summary>
    private static string SqlNumber(string value)
    {
        return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Unlike the manual save buttons, autosave skips the disposition check and the Save_Url step,
    /// and it clears only three Session keys.
    /// </summary>
    protected void btnAutoSave_Click(object sender, EventArgs e)
    {
        if (savemycall())
        {
            UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));

            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlSafe(txtExtensionNo.Text) + "'");
            Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = null;

            // A redirect called with false lets the page lifecycle continue. A redirect called
            // with true ends the response at once.
            if (Request.QueryString["Log_Id"] == null)
                Response.Redirect("CallWaiting.aspx", false);
            else
                Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
        }
    }

    protected void btnSendSMS_Click(object sender, ImageClickEventArgs e)
    {
        // The phone number is URL-encoded first and then JavaScript-string-encoded, so it can sit
        // inside the single-quoted window.open literal. The process id is inserted as it is.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('SendSMS.aspx?ProcessId=" + lblprocessid.Text + "&PhoneNo=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Phone_No.Text)) + "','SendSMS','height=400,width=350,resizable=yes')", true);
    }

    protected void imgBtnSaveNext_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Index 0 is the placeholder entry. "AutoSave" is also refused, so a manual save has
            // to carry a real disposition.
            if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
            {
                DisplayMessage("Please Provide Call Disposition Status.");
                return;
            }

            if (savemycall())
            {
                // With a save URL set, the external URL is called and the cleanup and redirect are
                // left to Timer1_Tick. The Session "Command" value tells the tick which branch to
                // follow.
                if (!string.IsNullOrEmpty(Save_Url.Text))
                {
                    ExecuteURL();
                    Session["Command"] = "SaveNextClick";
                    Timer1.Enabled = true;
                }
                else
                {
                    UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;

                    // The dial mode is lower-cased so that the "predictive" comparisons below
                    // ignore the case stored in the database.
                    string sCampaignMode = FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + SqlNumber(lblCampaignId.Text)).ToLower();
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlSafe(txtExtensionNo.Text) + "'");

                    // Starts the query for the earliest due callback: active file, not yet dialed.
                    // The table names depend on the process, so the process id goes through
                    // SqlNumber before it is spliced into them.
                    string sSQL1 = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + SqlNumber(lblprocessid.Text) + "_Master t1 JOIN Campaign_" + SqlNumber(lblprocessid.Text) + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";
                    // Reads the first row of dtProcess, which must hold a row here, or the catch
                    // block shows the error. With agent mapping on, predictive mode accepts only
                    // callbacks for this agent; other modes also accept callbacks with no
                    // Agent_Id.
                    if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                    {
                        if (sCampaignMode == "predictive")
                            sSQL1 += " AND Agent_Id = '" + SqlSafe(lblagentName.Text) + "'";
                        else
                            sSQL1 += " AND (Agent_Id IS NULL OR Agent_Id = '" + SqlSafe(lblagentName.Text) + "')";
                    }
                    // Only the exact text "False" limits the search to the current campaign. Any
                    // other value leaves callbacks from every campaign eligible.
                    if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                        sSQL1 += " AND Campaign_Id = " + SqlNumber(lblCampaignId.Text);
                    // The current local time is written as a quoted literal. The ORDER BY together
                    // with TOP 1 picks the earliest due callback; for example, a callback set for
                    // 10:00 qualifies at 10:05, and one set for 10:10 does not.
                    dtProgressivedialing = FunctionClassObj.GetData(sSQL1 + " AND Call_Again_Time <= '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "' ORDER BY Call_Again_Time");

                    // TOP 1 means the row count is 0 or 1, and a due callback is taken only in
                    // predictive mode. The callback's number, time and type go into Session. The
                    // mapping row is marked Dialed and its time and number are cleared so the same
                    // row is not picked again. The page then moves to manual dialing with the
                    // encrypted number.
                    if (dtProgressivedialing.Rows.Count == 1 && sCampaignMode == "predictive")
                    {
                        Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                        Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                        Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + SqlNumber(lblprocessid.Text) + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                    }

                    // This point is reached when no callback was taken, because the
                    // single-argument redirect above ends the response.
                    if (lblCallMode.Text == "previewdialing")
                        Response.Redirect("PreviewDialing.aspx", false);
                    else
                        Response.Redirect("CallTransfer.aspx", true);
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure is shown in the error panel and the agent stays on this page.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error :" + ex.Message;
        }
    }

    protected void imgBtnNext_Click1(object sender, ImageClickEventArgs e)
    {
        // Moving to the next call without saving is allowed only when Session has no phone number
        // or the call mode is alternateno or preview; otherwise the click does nothing. This reset
        // also clears Caller_Id, Called_No and Unique_Id, which the save paths leave alone.
        if (Session["Phone_No"] == null || lblCallMode.Text == "alternateno" || lblCallMode.Text == "preview")
        {
            Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Unique_Id = NULL,SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlSafe(txtExtensionNo.Text) + "'");
            Response.Redirect("CallTransfer.aspx", true);
        }
    }

    protected void imgBtnSave_Click1(object sender, ImageClickEventArgs e)
    {
        // With the alternate text "Cancel", this button discards the call without calling
        // savemycall. It clears Session, including LogId, then closes the window in preview
        // dialing or reloads CallTransfer.aspx.
        if (imgBtnSave.AlternateText == "Cancel")
        {
            Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;

            if (lblCallMode.Text == "previewdialing")
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
            else
                Response.Redirect("CallTransfer.aspx", false);

            return;
        }

        if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
        {
            DisplayMessage("Please Provide Call Disposition Status.");
            return;
        }

        if (savemycall())
        {
            // Same deferral as Save & Next, but the stored command "SaveClick" sends the timer to
            // the waiting or report page rather than to the callback search.
            if (!string.IsNullOrEmpty(Save_Url.Text))
            {
                ExecuteURL();
                Session["Command"] = "SaveClick";
                Timer1.Enabled = true;
            }
            else
            {
                UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));

                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlSafe(txtExtensionNo.Text) + "'");
                Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;

                // The checks run in this order: preview dialing closes the window; a CloseThis
                // query value opens the campaign's custom URL with ##PhoneNo## replaced by the
                // encrypted phone number; a missing Log_Id goes to CallWaiting; anything else goes
                // to PreviewReport.
                if (lblCallMode.Text == "previewdialing")
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
                else if (Request.QueryString["CloseThis"] != null)
                    Response.Redirect(getCustomURLFromCampaign(FunctionClassObj.StringToInt(lblCampaignId.Text)).Replace("##PhoneNo##", FunctionClassObj.EncryptString(Phone_No.Text)));
                else if (Request.QueryString["Log_Id"] == null)
                    Response.Redirect("CallWaiting.aspx", false);
                else
                    Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
            }
        }
    }

    /// <summary>
    /// Fills the callback date and time controls from the chosen disposition's auto-callback offset
    /// and returns true when it filled them. A failure inside the try block leaves the result
    /// false.
    /// </summary>
    public bool SetAutoCallBack()
    {
        bool bRes = false;
        try
        {
            int TotalTries = FunctionClassObj.ExecuteScalar("SELECT SUM(No_Of_Attempts) FROM Campaign_" + SqlNumber(lblprocessid.Text) + "_Mapping WHERE SrNo = " + SqlNumber(lblSrNo.Text));
            int MaxTries = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Max_Try_For_AutoCallBack,0) FROM Process WHERE pid=" + SqlNumber(lblprocessid.Text));

            // A MaxTries value of 0 means no limit. For example, with MaxTries 3 the callback is
            // set at 2 attempts and skipped at 3.
            if (MaxTries == 0 || (MaxTries > 0 && TotalTries < MaxTries))
            {
                DataTable dt = FunctionClassObj.GetData("SELECT AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WHERE (AutoCallback_Days > 0 OR AutoCallback_Hrs > 0 OR AutoCallback_Mins > 0) AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + SqlSafe(ddlCallStatus.SelectedValue) + "'");
                if (dt.Rows.Count > 0)
                {
                    // Adds up the offset in minutes; for example, 1 day, 2 hours and 30 minutes
                    // gives 1440 + 120 + 30 = 1590.
                    int Min = (FunctionClassObj.StringToInt(dt.Rows[0]["AutoCallback_Days"].ToString()) * 24 * 60) + (FunctionClassObj.StringToInt(dt.Rows[0]["AutoCallback_Hrs"].ToString()) * 60) + FunctionClassObj.StringToInt(dt.Rows[0]["AutoCallback_Mins"].ToString());
                    if (Min > 0)
                    {
                        // Setting SelectedValue to an hour or minute that is not in the list
                        // throws. The catch block then runs, and bRes stays false because it is
                        // set only after these lines.
                        txtCallBackDate.Text = DateTime.Now.AddMinutes(Min).ToString("dd/MM/yyyy");
                        callbacktimeHr.SelectedValue = DateTime.Now.AddMinutes(Min).ToString("HH");
                        callbacktimeMm.SelectedValue = DateTime.Now.AddMinutes(Min).ToString("mm");
                        bRes = true;
                        // The ISNULL in the query makes a missing Map_To_Agent read as 0, which
                        // leaves the checkbox unticked.
                        Map_To_Agent.Checked = FunctionClassObj.StringToBoolean(dt.Rows[0]["Map_To_Agent"].ToString());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
        return bRes;
    }

    /// <summary>
    /// The master fields are checked and saved before the new-ticket window opens. If SaveCheck
    /// fails, nothing opens.
    /// </summary>
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + SqlNumber(lblprocessid.Text) + " AND Agent_Visible = 1 ORDER BY Order_No");
        if (!SaveCheck(dtProcessMaster, PlaceHolder_Master, "Master"))
            return;

        SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('TMS/NewTicket.aspx?CustomerId=" + Master_Id.Text + "','BranchDetails','height=400,width=500,resizable=yes,scrollbars=yes')", true);
    }

    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('TMS/TMSSearchTickets.aspx?CustomerId=" + Master_Id.Text + "','BranchDetails','height=400,width=500,resizable=yes,scrollbars=yes')", true);
    }

    protected void lnkAttachements_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Attachements.aspx?ProcessId=" + lblprocessid.Text + "&MasterId=" + Master_Id.Text + "','Attachements','height=200,width=500,resizable=yes')", true);
    }

    protected void LinkButtonComplaints_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('ComplainMaster/ComplainRegister.aspx?Phone_No=" + lblPhoneNo.Text + "&Customer_Id=" + Master_Id.Text + "','ComplainRegister','height=300,width=800,resizable=yes')", true);
    }

    protected void ImgBtnEMail_Click(object sender, ImageClickEventArgs e)
    {
        // Uses the field table kept in ViewState when it is there, and queries Process_Master only
        // when it is not.
        if (ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
        }
        else
        {
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + SqlNumber(lblprocessid.Text) + " AND Agent_Visible = 1 ORDER BY Order_No");
        }

        string sEmailId = string.Empty;
        // Collects the text of every email-type field found on the page and joins them with
        // commas; for example, two fields "a@x" and "b@y" give "a@x,b@y". A field whose control is
        // not found is skipped.
        foreach (DataRow dr in dtProcessMaster.Rows)
        {
            if (dr["Field_Type"].ToString().ToLower() == "email")
            {
                // A control that exists but is not a TextBox makes this direct cast throw.
                TextBox1 = (TextBox)Page.FindControl(dr["Field_Name"].ToString());
                if (TextBox1 != null)
                {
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

        // The addresses are URL-encoded and then JavaScript-string-encoded so they fit inside the
        // quoted window.open call.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script12345", "window.open('EMail.aspx?ProcessId=" + lblprocessid.Text + "&EmailId=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(sEmailId)) + "','SendEmail','height=500,width=700,resizable=yes')", true);
    }

    protected void LinkButton3_Click(object sender, EventArgs e)
    {
        // The script id is chosen in steps: first the script of the customer's latest logged
        // status, then the campaign script, then the process script. A value of 0 or less at any
        // step moves on to the next one.
        string sStatus = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + SqlNumber(lblprocessid.Text) + "_Log WHERE Master_Id = " + SqlNumber(Master_Id.Text) + " ORDER BY Log_Id DESC");
        int ScriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Script_Id,0) FROM CallStatus WHERE Call_Status = '" + SqlSafe(sStatus) + "'");

        if (FunctionClassObj.StringToInt(ScriptId.ToString()) <= 0)
        {
            ScriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Campaign_Script_Id,0) FROM Campaign_Master WHERE Campaign_Id = " + SqlNumber(lblCampaignId.Text));
        }
        if (FunctionClassObj.StringToInt(ScriptId.ToString()) <= 0)
        {
            ScriptId = FunctionClassObj.ExecuteScalar("SELECT IsNULL(Script_Id,0) FROM Process WHERE Pid = " + SqlNumber(lblprocessid.Text));
        }

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Script.aspx?ScriptId=" + ScriptId + "','Script123','height=400,width=500,resizable=yes,scrollbars=yes')", true);
    }

    /// <summary>
    /// Runs the cleanup and redirect that the save handlers left for later when a save URL was
    /// called. It clears the same Session keys and extension columns as the save path that has no
    /// save URL.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
            Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlSafe(txtExtensionNo.Text) + "'");

            if (Session["Command"] != null)
            {
                if (Session["Command"].ToString() == "SaveClick")
                {
                    if (Request.QueryString["Log_Id"] == null)
                        Response.Redirect("CallWaiting.aspx", false);
                    else
                        Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
                }
                else if (Session["Command"].ToString() == "SaveNextClick")
                {
                    string sSQL1 = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + SqlNumber(lblprocessid.Text) + "_Master t1 JOIN Campaign_" + SqlNumber(lblprocessid.Text) + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_Master t3 ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";
                    // Here agent mapping always requires an exact Agent_Id match, whatever the
                    // dial mode. Save & Next, by contrast, also accepts unassigned callbacks
                    // outside predictive mode.
                    if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                        sSQL1 = sSQL1 + " AND Agent_Id = '" + SqlSafe(lblagentName.Text) + "'";
                    if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                        sSQL1 = sSQL1 + " AND Campaign_Id = " + SqlNumber(lblCampaignId.Text);
                    dtProgressivedialing = FunctionClassObj.GetData(sSQL1 + " AND Call_Again_Time <= '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "' ORDER BY Call_Again_Time");

                    // The dial mode is fetched here and compared in lower case. A callback is
                    // taken, marked dialed and dialed in the same way as in imgBtnSaveNext_Click.
                    if (dtProgressivedialing.Rows.Count == 1 && FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + SqlNumber(lblCampaignId.Text)).ToLower() == "predictive")
                    {
                        Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                        Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                        Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + SqlNumber(lblprocessid.Text) + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                    }

                    Response.Redirect("CallTransfer.aspx", true);
                }
            }

            // Reached when Command is null or holds neither value. It is also reached after the
            // SaveClick branch's redirect with false, because that redirect does not stop
            // execution.
            Response.Redirect("CallWaiting.aspx", false);
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
    }

    protected void ImgBtnCallTransferConfirm_Click(object sender, EventArgs e)
    {
        try
        {
            // Index 0 is the placeholder, so a transfer target has to be chosen before the
            // disposition check and the save.
            if (Call_Transfer.SelectedIndex > 0)
            {
                if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
                {
                    DisplayMessage("Please Provide Call Disposition Status.");
                    return;
                }

                if (savemycall())
                {
                    UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));
                    // The PBX command is "REDIRECT" followed directly by the chosen extension; for
                    // example, extension 1005 gives "REDIRECT1005". It is written in the same
                    // update that clears the call columns.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'REDIRECT" + SqlSafe(Call_Transfer.SelectedValue) + "',rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + SqlSafe(txtExtensionNo.Text) + "'");
                    Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;

                    if (lblCallMode.Text == "previewdialing")
                        Response.Redirect("PreviewDialing.aspx", false);
                    else if (Request.QueryString["Log_Id"] == null)
                        Response.Redirect("CallWaiting.aspx", false);
                    else
                        Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
    }

    protected void ImgBtnCallTransferCancel_Click(object sender, EventArgs e)
    {
        // Reverses ImgBtnCallTransfer_Click: hides the target panel and shows the transfer button
        // again.
        panelCallTransfer.Visible = false;
        ImgBtnCallTransfer.Visible = true;
    }

    protected void ImgBtnCallTransfer_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Lists idle extensions with an agent name in campaigns of this process, leaving out
            // the agent's own extension. Each entry is shown as "Agent-Extension" and keeps the
            // extension as its value.
            FunctionClassObj.BindDropDown(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No  Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = " + SqlNumber(lblprocessid.Text) + " AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + SqlSafe(txtExtensionNo.Text) + "' AND Admin_Extention_Master.State = 'IDLE' ORDER BY Agent_Name");
            panelCallTransfer.Visible = true;
            ImgBtnCallTransfer.Visible = false;
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + ex.Message;
        }
    }

    protected void ImgBtnCallHangup_Click(object sender, ImageClickEventArgs e)
    {
        // Only writes HANGUP into the extension's PBX_Command column. Session and the CRM state
        // are not touched here.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET PBX_Command = 'HANGUP' WHERE Extention_No = '" + SqlSafe(txtExtensionNo.Text) + "'");
    }

    protected void DialManualNumber(string sPhoneNo, string sUniqueId, string sExtentionNo)
    {
        // Stores the number to dial and its unique id on the extension row, and clears Dial_Time.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + SqlSafe(sPhoneNo) + "',Dial_Time = NULL,Unique_Id = '" + SqlSafe(sUniqueId) + "' WHERE Extention_No = '" + SqlSafe(sExtentionNo) + "'");
    }
}
