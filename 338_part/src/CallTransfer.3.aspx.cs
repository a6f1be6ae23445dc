/*
 * Handles agent actions on a live-call page: opening email and script popups, leaving the call
 * when the timer fires, transferring or hanging up, and filling SMS and email templates with the
 * current record's data. Most handlers build SQL text from page labels and session values, passing
 * numeric pieces through SqlNumber and quoted text through EscapeSqlText, then run it through
 * FunctionClassObj. Telephony actions are requested by writing a command into the
 * Admin_Extention_Master row for the agent's extension. Leaving a call nulls a shared set of
 * per-call session keys and then redirects, with the target chosen by Session["Command"], the call
 * mode and whether a Log_Id query string is present.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
    /// becomes O''Neil; null comes back as null, which C# string concatenation then turns into an
    /// empty literal ''.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Parses as a 64-bit integer with the invariant culture and prints it back, so only an
    /// optional minus sign and digits reach the SQL text; " +42 " becomes "42". Null, non-numeric
    /// or out-of-range input throws, and handlers without a try/catch let that propagate.
    /// </summary>
    private static string SqlNumber(string value)
    {
        return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gathers the text of every email-type field on the page into a comma-separated list and opens
    /// EMail.aspx in a popup with the process id and that list. The field table comes from
    /// ViewState when cached, otherwise from the agent-visible fields of the process in Order_No
    /// order.
    /// </summary>
    protected void ImgBtnEMail_Click(object sender, ImageClickEventArgs e)
    {
        if (ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
        }
        else
        {
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + SqlNumber(lblprocessid.Text) + " AND Agent_Visible = 1 ORDER BY Order_No");
        }

        string emailId = string.Empty;
        foreach (DataRow dr in dtProcessMaster.Rows)
        {
            if (dr["Field_Type"].ToString().ToLower() == "email")
            {
                // FindControl searches only the page's own naming container; a missing control
                // returns null and is skipped, while a found control that is not a TextBox makes
                // the cast throw.
                TextBox1 = (TextBox)Page.FindControl(dr["Field_Name"].ToString());
                if (TextBox1 != null)
                {
                    if (string.IsNullOrEmpty(emailId))
                    {
                        emailId = TextBox1.Text;
                    }
                    else
                    {
                        emailId = emailId + "," + TextBox1.Text;
                    }
                }
            }
        }


        // The list is URL-encoded and then JavaScript-string-encoded so it fits inside the
        // single-quoted window.open URL.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script12345", "window.open('EMail.aspx?ProcessId=" + lblprocessid.Text + "&EmailId=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(emailId)) + "','SendEmail','height=500,width=700,resizable=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "email", "ShowHide();", true);
    }

    /// <summary>
    /// Picks a script id in three fallback steps and opens Script.aspx in a popup: the script tied
    /// to this record's latest call status, then the campaign's script, then the process's script.
    /// </summary>
    protected void LinkButton3_Click(object sender, EventArgs e)
    {
        // The newest log row for this record (highest Log_Id) supplies the status used for the
        // first lookup.
        string sCallStatus = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 CallStatus FROM Process_" + SqlNumber(lblprocessid.Text) + "_Log WHERE Master_Id = " + SqlNumber(Master_Id.Text) + " ORDER BY Log_Id DESC");
        int scriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Script_Id,0) FROM CallStatus WHERE Call_Status = '" + EscapeSqlText(sCallStatus) + "'");

        // A value of 0 or less, which the ISNULL(...,0) produces when no script is set, moves on
        // to the next source.
        if (FunctionClassObj.StringToInt(scriptId.ToString()) <= 0)
        {
            scriptId = FunctionClassObj.ExecuteScalar("SELECT ISNULL(Campaign_Script_Id,0) FROM Campaign_Master WHERE Campaign_Id = " + SqlNumber(lblCampaignId.Text));
        }

        if (FunctionClassObj.StringToInt(scriptId.ToString()) <= 0)
        {
            scriptId = FunctionClassObj.ExecuteScalar("SELECT IsNULL(Script_Id,0) FROM Process WHERE Pid = " + SqlNumber(lblprocessid.Text));
        }

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Script.aspx?ScriptId=" + scriptId + "','Script123','height=400,width=500,resizable=yes,scrollbars=yes')", true);
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "btn", "ShowHide();", true);
    }

    /// <summary>
    /// Closes out the current call when the timer fires: marks the agent Idle, then Break if a
    /// reason is chosen, records manual dial when ticked, clears per-call session and extension
    /// state, and redirects according to Session["Command"].
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        try
        {
            UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));

            // Index 0 counts as no break selected; the Break update comes after the Idle update.
            if (ddlBreak1.SelectedIndex > 0)
            {
                UpdateCRMState("Break", ddlBreak1.SelectedItem.Text, FunctionClassObj.StringToInt(ddlBreak1.SelectedValue));
            }

            if (ManualDialOn.Checked == true)
            {
                // Writes an AMS_Log row in state Manual Dial On with zero duration and flags
                // Manual_On on the extension; the UPDATE calls ToString on Session["Extention_No"]
                // directly, so that key must be set or the catch below reports the error.
                FunctionClassObj.ExecuteCommand("INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time,Break_Id)  Values(GETDATE(),'" + EscapeSqlText(Convert.ToString(Session["Extention_No"])) + "','" + EscapeSqlText(Convert.ToString(Session["Agent_Name"])) + "','Manual Dial On','00:00:00',NULL,NULL,'" + EscapeSqlText(Convert.ToString(Session["Pid"])) + "','" + EscapeSqlText(Convert.ToString(Session["CampaignId"])) + "',GETDATE(),NULL)");
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Manual_On = 1 WHERE Extention_No = '" + EscapeSqlText(Session["Extention_No"].ToString()) + "'");
            }

            // The chained assignment nulls all ten per-call keys, the same list the transfer
            // handler clears, so the next call starts without leftover phone, callback, log or
            // sequence values.
            Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;

            // Clears sequence, recording name, DID and last IVR digit for the extension typed in
            // txtExtensionNo, not the one held in session.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + EscapeSqlText(txtExtensionNo.Text) + "'");

            if (Session["Command"] != null)
            {
                if (Session["Command"].ToString() == "SaveClick")
                {
                    if (Request.QueryString["Log_Id"] == null)
                    {
                        // Passing false does not end the response, so execution carries on to the
                        // final redirect below, which targets the same page.
                        Response.Redirect("~/CallWaiting.aspx", false);
                    }
                    else
                    {
                        // Passing true ends the request here through Response.End, so nothing
                        // below runs.
                        Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
                    }
                }
                else if (Session["Command"].ToString() == "SaveNextClick")
                {
                    string processId = SqlNumber(lblprocessid.Text);
                    // Base query for customers that are active and not yet dialed, joining the
                    // process master, campaign mapping and file tables whose names are built from
                    // the process id; filters are added per process settings.
                    string sql = "SELECT TOP 1 Master_Id,Phone_No,Call_Again_Time,Campaign_Id,Call_Again_PhoneNo,SrNo,Call_Again_Type FROM Process_" + processId + "_Master t1 JOIN Campaign_" + processId + "_Mapping t2 ON t1.Master_Id = t2.Customer_Id JOIN File_" + processId + "_Master t3 ON t2.File_Id = t3.File_Id WHERE isActive = 'True' AND Dialed = 'False' ";

                    // dtProcess must already hold at least one row; its flags are compared as the
                    // strings True and False.
                    if (dtProcess.Rows[0]["Callback_AgentMapping"].ToString() == "True")
                    {
                        sql = sql + " AND Agent_Id = '" + EscapeSqlText(lblagentName.Text) + "'";
                    }
                    if (dtProcess.Rows[0]["Callback_FromAnyCampaign"].ToString() == "False")
                    {
                        sql = sql + " AND Campaign_Id = " + SqlNumber(lblCampaignId.Text);
                    }

                    // Selects callbacks due now, oldest first; the "/" and ":" in the format are
                    // the current culture's date and time separators, so the literal follows the
                    // server culture.
                    dtProgressivedialing = FunctionClassObj.GetData(sql + " AND Call_Again_Time <= '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "' ORDER BY Call_Again_Time");
                    // TOP 1 caps the result at one row, so Count == 1 means a due callback exists;
                    // it is claimed only when the campaign's dial mode is predictive, compared
                    // case-insensitively.
                    if (dtProgressivedialing.Rows.Count == 1 && FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + SqlNumber(lblCampaignId.Text)).ToLower() == "predictive")
                    {
                        Session["CallBackPhoneNo"] = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString();
                        Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();
                        Session["CallAgainType"] = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();
                        // Marking the mapping row dialed and clearing its callback fields before
                        // redirecting keeps the Dialed = 'False' filter from returning the same
                        // callback on a later tick.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + processId + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        // The one-argument Redirect ends the response, so the reload below is
                        // reached only when no callback was claimed. The phone number goes through
                        // StringToPhoneNo and then EncryptString before it enters the query
                        // string.
                        Response.Redirect("CallTransfer.aspx?callmode=manualdialing&MasterId=" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString())));
                    }

                    Response.Redirect("CallTransfer.aspx", true);
                }
            }

            // Reached when Session["Command"] is null or unrecognised, and after the SaveClick
            // redirect that does not end the response.
            Response.Redirect("~/CallWaiting.aspx", false);
        }
        catch (Exception err)
        {
            // Any failure above is shown in the page's error panel instead of redirecting.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + err.Message;
        }
    }

    /// <summary>
    /// Transfers the call: needs a target past index 0 and a real disposition, saves through
    /// savemycall, then marks the agent Idle, writes REDIRECT plus the target into pbx_command,
    /// clears per-call session keys and redirects. Target 2005 gives pbx_command 'REDIRECT2005'.
    /// </summary>
    protected void ImgBtnCallTransferConfirm_Click(object sender, EventArgs e)
    {
        try
        {
            if (Call_Transfer.SelectedIndex > 0)
            {
                // The first status item and the AutoSave value both count as no disposition.
                if (ddlCallStatus.SelectedIndex == 0 || ddlCallStatus.SelectedValue == "AutoSave")
                {
                    DisplayMessage("Please Provide Call Disposition Status.");
                    return;
                }

                // When savemycall returns false nothing is changed and the page stays as it is.
                if (savemycall() == true)
                {
                    UpdateCRMState("Idle", FunctionClassObj.StringToInt(lblCampaignId.Text));

                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SrNo = 0,pbx_command = 'REDIRECT" + EscapeSqlText(Call_Transfer.SelectedValue) + "',rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + EscapeSqlText(txtExtensionNo.Text) + "'");
                    Session["Start_Time"] = Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["LogId"] = Session["dialerincoming"] = null;

                    // Preview dialing mode takes precedence over the Log_Id check.
                    if (lblCallMode.Text == "previewdialing")
                    {
                        Response.Redirect("PreviewDialing.aspx", false);
                    }
                    else if (Request.QueryString["Log_Id"] == null)
                    {
                        Response.Redirect("~/CallWaiting.aspx", false);
                    }
                    else
                    {
                        Response.Redirect("PreviewReport.aspx?recordPerPageQ=0", true);
                    }
                }
            }
        }
        catch (Exception err)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + err.Message;
        }

        // Runs after a failed validation or save and after the non-ending redirects, but not after
        // the redirect that passes true.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "trnsfer", "ShowHide();", true);
    }

    /// <summary>
    /// Hides the transfer panel and brings back the button that opens it.
    /// </summary>
    protected void ImgBtnCallTransferCancel_Click(object sender, EventArgs e)
    {
        panelCallTransfer.Visible = false;
        ImgBtnCallTransfer.Visible = true;
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "cancle", "ShowHide();", true);
    }

    protected void ImgBtnCallTransfer_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // Lists idle agents on other extensions in this process, labelled
            // Agent-Extension-Campaign, plus address-book contacts labelled Person-Phone; the
            // value is the extension or phone number. UNION drops duplicate rows and ORDER BY
            // sorts the whole result by the first query's Agent_Name alias.
            FunctionClassObj.BindDropDown(ref Call_Transfer, "SELECT Admin_Extention_Master.Extention_No,Agent_Name + '-' + Admin_Extention_Master.Extention_No + '-' + Campaign_Name  Agent_Name FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id WHERE Process_Id = " + SqlNumber(lblprocessid.Text) + " AND Agent_Name IS NOT NULL AND Admin_Extention_Master.Extention_No != '" + EscapeSqlText(txtExtensionNo.Text) + "' AND Admin_Extention_Master.State = 'IDLE' UNION  SELECT Phone_no,CONTACT_Pers+'-'+ Phone_no FROM Address_Book_Master JOIN Address_Book_Detail On Address_Book_Master.Ad_Id=Address_Book_Detail.Ad_Id  ORDER BY Agent_Name");
            // The panel opens only when binding succeeded; on an error the button stays visible.
            panelCallTransfer.Visible = true;
            ImgBtnCallTransfer.Visible = false;
        }
        catch (Exception err)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error Save " + err.Message;
        }

        ScriptManager.RegisterClientScriptBlock(this, GetType(), "tts", "ShowHide();", true);
    }

    protected void ImgBtnCallHangup_Click(object sender, ImageClickEventArgs e)
    {
        // Hangup is requested by writing HANGUP into the extension's PBX_Command; no session or
        // page state is cleared here.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET PBX_Command = 'HANGUP' WHERE Extention_No = '" + EscapeSqlText(txtExtensionNo.Text) + "'");
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "hangup", "ShowHide();", true);
    }

    protected void DialManualNumber(string sPhoneNo, string sUniqueId, string sExtentionNo)
    {
        // Stores the number to dial and the unique id on the extension row and clears Dial_Time.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + EscapeSqlText(sPhoneNo) + "',Dial_Time = NULL,Unique_Id = '" + EscapeSqlText(sUniqueId) + "' WHERE Extention_No = '" + EscapeSqlText(sExtentionNo) + "'");
    }

    /// <summary>
    /// Replaces &lt;&lt;Name&gt;&gt; placeholders with branch details, the callback date, field
    /// values from the record's master and log rows, and the agent name. Both rows are read with
    /// Date and Date Time fields converted to style 103 text, dd/mm/yyyy.
    /// </summary>
    protected string FillSMSTemplateWithData(string smsTemplate)
    {
        bool flag = false;
        string tag = string.Empty;

        string s = "Master_Id,Phone_No";
        DataTable dtmasterfileds = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Master WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + SqlNumber(lblprocessid.Text));
        for (int i = 0; i < dtmasterfileds.Rows.Count; i++)
        {
            if (dtmasterfileds.Rows[i]["Field_Type"].ToString() == "Date Time" || dtmasterfileds.Rows[i]["Field_Type"].ToString() == "Date")
            {
                // The converted value keeps the field name as its alias, so placeholders still map
                // to columns by name.
                s = s + ",CONVERT(Varchar,[" + dtmasterfileds.Rows[i]["Field_Name"].ToString() + "],103) " + dtmasterfileds.Rows[i]["Field_Name"].ToString() + "";
            }
            else
            {
                s = s + "," + dtmasterfileds.Rows[i]["Field_Name"].ToString() + "";
            }
        }
        DataTable dtmd = FunctionClassObj.GetData("SELECT " + s + " FROM Process_" + SqlNumber(lblprocessid.Text) + "_Master WHERE Master_Id = '" + EscapeSqlText(Master_Id.Text) + "'");

        s = "Start_Time,End_Time,Agent_Name,CallStatus";

        dtmasterfileds = FunctionClassObj.GetData("SELECT Field_Name,Field_Type FROM Process_Log WHERE Field_Type != 'Html Editor' AND Field_Type != 'I-Frame' AND Pid = " + SqlNumber(lblprocessid.Text));

        for (int i = 0; i < dtmasterfileds.Rows.Count; i++)
        {
            if (dtmasterfileds.Rows[i]["Field_Type"].ToString() == "Date Time" || dtmasterfileds.Rows[i]["Field_Type"].ToString() == "Date")
            {
                s = s + ",CONVERT(Varchar,[" + dtmasterfileds.Rows[i]["Field_Name"].ToString() + "],103) " + dtmasterfileds.Rows[i]["Field_Name"].ToString() + "";
            }
            else
            {
                s = s + "," + dtmasterfileds.Rows[i]["Field_Name"].ToString() + "";
            }
        }

        DataTable dtld = FunctionClassObj.GetData("SELECT " + s + " FROM Process_" + SqlNumber(lblprocessid.Text) + "_Log WHERE Log_Id = '" + EscapeSqlText(lblLogId.Text) + "'");

        // The branch id from the dropdown passes through StringToInt; with no matching branch row
        // the branch placeholders stay as they are.
        DataTable dtBranchInfo = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
        if (dtBranchInfo.Rows.Count > 0)
        {
            smsTemplate = smsTemplate.Replace("<<Branch_Name>>", dtBranchInfo.Rows[0]["Branch_Name"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Contact_Person>>", dtBranchInfo.Rows[0]["Contact_Person"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_Address>>", dtBranchInfo.Rows[0]["Branch_Address"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_PhoneNo>>", dtBranchInfo.Rows[0]["Branch_PhoneNo"].ToString());
            smsTemplate = smsTemplate.Replace("<<Branch_EmailId>>", dtBranchInfo.Rows[0]["Branch_EmailId"].ToString());
        }

        // Joins the date text, hour and minute; hour 09 and minute 30 append " 09:30" to the date.
        smsTemplate = smsTemplate.Replace("<<Callback_Date>>", txtCallBackDate.Text + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue);

        int offsetQ = 0;
        int iQ = 0;
        int jQ = 0;

        // Scans for tags by skipping two characters after each '<' and reading up to the next '>'.
        // For "Hi <<Name>>, call <<Phone_No>>" it reads "Name" (5 to 9), then "Phone_No" (20 to
        // 28), giving " Name Phone_No". A '<' at index 0 fails the iQ > 0 test, so a leading
        // placeholder is left to the column loops below.
        while (smsTemplate.Length > offsetQ)
        {
            iQ = smsTemplate.IndexOf("<", offsetQ);
            if (iQ > 0)
            {
                iQ = iQ + 2;
                jQ = smsTemplate.IndexOf(">", iQ);
                if (jQ > 0)
                {
                    tag = tag + " " + smsTemplate.Substring(iQ, jQ - iQ);
                }
            }

            if (iQ == -1 || jQ == -1)
            {
                break;
            }

            offsetQ = jQ + 2;
        }

        // The leading space makes the first entry empty.
        string[] arrFieldName = tag.Split(' ');

        // flag is not reset for each name, so once one name is found in Process_Master, later
        // names are looked up only there; log placeholders are then filled by the column loop
        // further down.
        flag = false;
        for (int i = 0; arrFieldName.Length > i; i++)
        {
            dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + SqlNumber(lblprocessid.Text) + " AND Field_Name = '" + EscapeSqlText(arrFieldName[i]) + "'");
            if (dtMain.Rows.Count > 0)
            {
                flag = true;
                // Needs the master query to have returned a row.
                smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtmd.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
            }

            if (flag == false)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid =" + SqlNumber(lblprocessid.Text) + " AND Field_Name = '" + EscapeSqlText(arrFieldName[i]) + "'");
                if (dtMain.Rows.Count > 0)
                {
                    smsTemplate = smsTemplate.Replace("<<" + dtMain.Rows[0]["Field_Name"].ToString() + ">>", dtld.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }
            }
        }

        // Replaces any remaining <<Column>> for every selected master column and then every log
        // column, which also covers Master_Id, Phone_No, Start_Time and CallStatus.
        for (int i = 0; i < dtmd.Columns.Count; i++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtmd.Columns[i].ColumnName.ToString() + ">>", dtmd.Rows[0][dtmd.Columns[i].ColumnName.ToString()].ToString());
        }

        for (int i = 0; i < dtld.Columns.Count; i++)
        {
            smsTemplate = smsTemplate.Replace("<<" + dtld.Columns[i].ColumnName.ToString() + ">>", dtld.Rows[0][dtld.Columns[i].ColumnName.ToString()].ToString());
        }

        // Session["Agent_Name"] must be set, or this line throws.
        smsTemplate = smsTemplate.Replace("<<Agent_Name>>", Session["Agent_Name"].ToString());
        return smsTemplate;
    }

    /// <summary>
    /// Fills ##Name## placeholders from the record's master row, its log row and the selected
    /// branch; field replacement is skipped when no master row exists, and log values are used only
    /// when a log row exists.
    /// </summary>
    protected string FillEmailTemplateWithData(string emailTemplate)
    {
        bool flag = false;
        string tag = string.Empty;

        DataTable dtLogData = new DataTable();
        DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + SqlNumber(lblprocessid.Text) + "_Master WHERE Master_Id = '" + EscapeSqlText(Master_Id.Text) + "'");
        // Both branches issue the same query, so dtLogData is the log row for lblLogId either way,
        // or empty when none matches.
        if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
        {
            dtLogData = FunctionClassObj.GetData("SELECT * FROM Process_" + SqlNumber(lblprocessid.Text) + "_Log WHERE Log_Id = '" + EscapeSqlText(lblLogId.Text) + "'");
        }
        else
        {
            dtLogData = FunctionClassObj.GetData("SELECT * FROM Process_" + SqlNumber(lblprocessid.Text) + "_Log WHERE Log_Id = '" + EscapeSqlText(lblLogId.Text) + "'");
        }

        DataTable dtBranchInfo = FunctionClassObj.GetData("SELECT [Branch_Name],[Contact_Person],[Branch_Address],[Branch_PhoneNo],[Branch_EmailId] FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
        if (dtBranchInfo.Rows.Count > 0)
        {
            emailTemplate = emailTemplate.Replace("##Branch_Name##", dtBranchInfo.Rows[0]["Branch_Name"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Contact_Person##", dtBranchInfo.Rows[0]["Contact_Person"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_Address##", dtBranchInfo.Rows[0]["Branch_Address"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_PhoneNo##", dtBranchInfo.Rows[0]["Branch_PhoneNo"].ToString());
            emailTemplate = emailTemplate.Replace("##Branch_EmailId##", dtBranchInfo.Rows[0]["Branch_EmailId"].ToString());
        }

        if (dt.Rows.Count > 0)
        {
            // Lazily matches ## then at least one character then ##; "Dear ##Name##," yields
            // "Name". '.' does not match a newline, so a placeholder cannot span lines.
            string s = "##.*?.##";

            MatchCollection m = Regex.Matches(emailTemplate, s);
            foreach (Match mt in m)
            {
                tag = tag + "," + mt.Value.Replace("##", "");
            }

            // tag starts with a comma, so the first entry is empty.
            string[] arrFieldName = tag.Split(',');

            // As in the SMS version, flag is set once and not reset per name.
            flag = false;
            for (int i = 0; arrFieldName.Length > i; i++)
            {
                dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Master WHERE Pid = " + SqlNumber(lblprocessid.Text) + " AND Field_Name = '" + EscapeSqlText(arrFieldName[i]) + "'");
                if (dtMain.Rows.Count > 0)
                {
                    flag = true;
                    emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dt.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                }

                if (flag == false)
                {
                    dtMain = FunctionClassObj.GetData("SELECT Field_Name,Control_Type FROM Process_Log WHERE Pid = " + SqlNumber(lblprocessid.Text) + " AND Field_Name = '" + EscapeSqlText(arrFieldName[i]) + "'");
                    if (dtMain.Rows.Count > 0 && dtLogData.Rows.Count > 0)
                    {
                        emailTemplate = emailTemplate.Replace("##" + dtMain.Rows[0]["Field_Name"].ToString() + "##", dtLogData.Rows[0][dtMain.Rows[0]["Field_Name"].ToString()].ToString());
                    }
                }
            }

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                emailTemplate = emailTemplate.Replace("##" + dt.Columns[i].ColumnName.ToString() + "##", dt.Rows[0][dt.Columns[i].ColumnName.ToString()].ToString());
            }

            // The row-count test keeps an empty log table from being indexed.
            for (int i = 0; dtLogData.Rows.Count > 0 && i < dtLogData.Columns.Count; i++)
            {
                emailTemplate = emailTemplate.Replace("##" + dtLogData.Columns[i].ColumnName.ToString() + "##", dtLogData.Rows[0][dtLogData.Columns[i].ColumnName.ToString()].ToString());
            }
        }

        return emailTemplate;
    }

    /// <summary>
    /// Shows the message in the page's error panel; the transfer validation uses it.
    /// </summary>
    public override void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }

    protected void lnkRefreshFileName_Click(object sender, EventArgs e)
    {
        // The name is read only while the phone number is not hidden; the CASE has no ELSE, so a
        // null or empty rec_file_name yields NULL.
        if (Hide_Phone_No.Checked != true)
        {
            lblRecordingFileName.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN '<b>Recording File Name :<b>' + rec_file_name END FROM Admin_Extention_Master WHERE Extention_No = '" + EscapeSqlText(txtExtensionNo.Text) + "'");
        }
    }
}
