/*
 * Drives an agent's call page: it dials the customer's main or an alternate number after
 * do-not-call checks, picks up pending call-backs, emails a summary of the filled-in form, and
 * searches the process's master records. Form fields are created at run time inside
 * PlaceHolder_Master, PlaceHolder_Log and PlaceHolder1, and each method finds them with
 * FindControl, using the Field_Name read from the field-definition tables. Call state moves
 * between handlers through page labels (lblprocessid, lblCampaignId, lblSrNo, Call_Log_Attempt)
 * and Session entries such as pid, Phone_No and Pick_Time. Shared control fields such as TextBox1
 * and DropDownList1 are reused as scratch variables by several handlers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using AjaxControlToolkit;
using System.Net.Mail;
using System.Text;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Calltransfer1 : MyDataPage
{
    /// <summary>
    /// Builds an HTML table with a Phone No row first, then one row per field flagged Send_By_Email
    /// (master fields, then log fields), then an Agent Name row. It then looks up the process's
    /// email account and hands it, the address in lblEmailId, the selected call status text and the
    /// HTML to SendEmail.
    /// </summary>
    public void SendByEmail(DataTable dataTableMaster, DataTable dataTableLog)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

        stringBuilder.Append("<table width = 600 border = 1 cellspacing = 1 cellpadding = 1 >");

        // Single quotes are stripped from typed text values, but not from list selections or
        // descriptions.
        stringBuilder.Append("<tr><td width = 200> <b> Phone No : </b></td><td width = 400>&nbsp;" + Phone_No.Text.Replace("'", "") + "</td></tr>");

        string fieldName, fieldDesc, ctlType;

        int i = 0;
        // Each definition row names a control and its type; a control that FindControl cannot
        // locate is skipped without a row.
        for (i = 0; i < dataTableMaster.Rows.Count; i++)
        {
            // Convert.ToBoolean on the string needs "True" or "False" (any case); other text,
            // including an empty value, throws FormatException.
            if (Convert.ToBoolean(dataTableMaster.Rows[i]["Send_By_Email"].ToString()))
            {
                fieldName = dataTableMaster.Rows[i]["Field_Name"].ToString();
                fieldDesc = dataTableMaster.Rows[i]["Field_Description"].ToString();
                ctlType = dataTableMaster.Rows[i]["Control_Type"].ToString();

                if (ctlType == "Text Box")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(fieldName);
                    if (TextBox1 != null)
                        stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Replace("'", "") + "</td></tr>");
                }
                else if (ctlType == "Combo Box")
                {
                    DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(fieldName);
                    if (DropDownList1 != null)
                    {
                        // "--Select--" is the placeholder entry, so a combo left on it adds no
                        // row.
                        if (DropDownList1.SelectedItem.Text != "--Select--")
                            stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + DropDownList1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (ctlType == "List Box")
                {
                    ListBox1 = (ListBox)PlaceHolder_Master.FindControl(fieldName);
                    if (ListBox1 != null)
                    {
                        // Same placeholder rule as the combo box, applied to the list box's first
                        // selected item.
                        if (ListBox1.SelectedItem.Text != "--Select--")
                            stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + ListBox1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (ctlType == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)PlaceHolder_Master.FindControl(fieldName);
                    if (RadioButtonList1 != null)
                        stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + RadioButtonList1.SelectedItem.Text + "</td></tr>");
                }
                else if (ctlType == "Check Box")
                {
                    CheckBox1 = (CheckBox)PlaceHolder_Master.FindControl(fieldName);
                    if (CheckBox1 != null)
                        stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + CheckBox1.Checked + "</td></tr>");
                }
                else if (ctlType == "Date Time Picker")
                {
                    // Date pickers are held in text boxes, so the text is read directly and also
                    // trimmed.
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(fieldName);
                    if (TextBox1 != null)
                        stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Trim().Replace("'", "") + "</td></tr>");
                }
            }
        }

        i = 0;
        // Same mapping as above, applied to the log field definitions and the controls in
        // PlaceHolder_Log.
        for (i = 0; i < dataTableLog.Rows.Count; i++)
        {
            if (Convert.ToBoolean(dataTableLog.Rows[i]["Send_By_Email"].ToString()))
            {


                fieldName = dataTableLog.Rows[i]["Field_Name"].ToString();
                fieldDesc = dataTableLog.Rows[i]["Field_Description"].ToString();
                ctlType = dataTableLog.Rows[i]["Control_Type"].ToString();

                if (ctlType == "Text Box")
                {
                    TextBox1 = (TextBox)PlaceHolder_Log.FindControl(fieldName);
                    if (TextBox1 != null)
                        stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Replace("'", "") + "</td></tr>");
                }
                else if (ctlType == "Combo Box")
                {
                    DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(fieldName);
                    if (DropDownList1 != null)
                    {
                        if (DropDownList1.SelectedItem.Text != "--Select--")
                            stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + DropDownList1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (ctlType == "List Box")
                {
                    ListBox1 = (ListBox)PlaceHolder_Log.FindControl(fieldName);
                    if (ListBox1 != null)
                    {
                        if (ListBox1.SelectedItem.Text != "--Select--")
                            stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + ListBox1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (ctlType == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)PlaceHolder_Log.FindControl(fieldName);
                    if (RadioButtonList1 != null)
                        stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + RadioButtonList1.SelectedItem.Text + "</td></tr>");
                }
                else if (ctlType == "Check Box")
                {
                    CheckBox1 = (CheckBox)PlaceHolder_Log.FindControl(fieldName);
                    if (CheckBox1 != null)
                        stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + CheckBox1.Checked + "</td></tr>");
                }
                else if (ctlType == "Date Time Picker")
                {
                    TextBox1 = (TextBox)PlaceHolder_Log.FindControl(fieldName);
                    if (TextBox1 != null)
                        stringBuilder.Append("<tr><td width = 200> <b> " + fieldDesc + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Trim().Replace("'", "") + "</td></tr>");
                }
            }
        }
        stringBuilder.Append("<tr><td width = 200> <b> Agent Name : </b></td><td width = 400>&nbsp;" + lblagentName.Text + "</td></tr>");
        stringBuilder.Append("</table>");

        // The sending account is chosen per process; lblprocessid is placed into the SQL unquoted,
        // so it must hold a number.
        string oti = FunctionClassObj.ExecuteScalarString("SELECT Account_Id FROM Email_Accounts WHERE Process_Id = " + lblprocessid.Text);

        SendEmail(oti, lblEmailId.Text.Trim(), ddlCallStatus.SelectedItem.Text, stringBuilder.ToString());
    }
    /// <summary>
    /// When the process has Dispose_Call_On_Wrapup set, a call status is accepted only while the
    /// agent's extension is in a wrap-up or idle state. Otherwise the selection is reset to index
    /// 0. Example: CRM_State "Talking" with State "wrap" is accepted, because either column may
    /// match. If no extension row is found, nothing changes and lblEmailId keeps its earlier value.
    /// </summary>
    protected void ddlCallStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlCallStatus.SelectedValue != "--Select--")
        {
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE pid=" + lblprocessid.Text + " AND Dispose_Call_On_Wrapup=1") == 1)
            {
                DataTable dt = FunctionClassObj.GetData("SELECT CRM_State,State FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");

                if (dt.Rows.Count > 0)
                {
                    if ((dt.Rows[0]["CRM_State"].ToString().ToLower() == "wrapup" || dt.Rows[0]["CRM_State"].ToString().ToLower() == "idle") || (dt.Rows[0]["State"].ToString().ToLower() == "wrap" || dt.Rows[0]["State"].ToString().ToLower() == "idle"))
                    {
                        // The address that the summary mail goes to is chosen by process and call
                        // status.
                        lblEmailId.Text = FunctionClassObj.ExecuteScalarString("SELECT Email_Id FROM CallStatus WHERE PID=" + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'");
                    }
                    else
                    {
                        ddlCallStatus.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                lblEmailId.Text = FunctionClassObj.ExecuteScalarString("SELECT Email_Id FROM CallStatus WHERE PID=" + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'");
            }
        }
        else
        {
            lblEmailId.Text = "";
        }

        // ShowHide() is registered again on every postback from this list, whatever branch ran
        // above.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "ShowHide();", true);
    }
    /// <summary>
    /// The clicked link's ToolTip carries the log id. It is stored in Session so that
    /// LogDetails.aspx, opened in a new window, can read it.
    /// </summary>
    protected void lnkBtnViewDetails_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnk = (LinkButton)sender;

            Session["sLogId"] = lnk.ToolTip.ToString();

            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Details", "window.open('LogDetails.aspx','LogDetails','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error View " + ex.Message;
        }
    }
    protected void btnScript_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Script.aspx','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
    }
    protected void ddlExternalLink_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlExternalLink.SelectedValue != "--Select--")
        {
            // The link value is a URL template. Its ##Agent_Name##, ##Customer_Id## and
            // ##Phone_No## tokens are filled from the page, then encoded so the result stays
            // inside the quoted JavaScript string.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('" + HttpUtility.JavaScriptStringEncode(ddlExternalLink.SelectedValue.Replace("##Agent_Name##", lblagentName.Text).Replace("##Customer_Id##", Master_Id.Text).Replace("##Phone_No##", Phone_No.Text)) + "','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
    }
    /// <summary>
    /// Manually dials the main number. Only the CRM state update and the attempt counting depend on
    /// the do-not-call check; the preview branches below run either way.
    /// </summary>
    protected void Dial1_Click(object sender, ImageClickEventArgs e)
    {
        if (Phone_No.Text != string.Empty)
        {
            lblDialedPhone_No.Text = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());

            if (FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text.Trim(), FunctionClassObj.StringToInt(Session["pid"].ToString())) == false)
            {
                // The normalized number is dialed as an outgoing "Manual" call against the current
                // campaign.
                UpdateCRMState("Manual", lblDialedPhone_No.Text.Trim(), lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");

                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                // Keeps the on-page attempt count in step with the database increment; for
                // example, "2" becomes "3", and empty text becomes "1".
                Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
            }

            // The mode is lower-cased here, so "Preview" and "preview" both match.
            if (lblCallMode.Text.ToLower() == "preview")
            {
                // The chained assignment stores one timestamp in four places, formatted
                // month/day/year with a 24-hour clock.
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                // Marks the customer's mapping row as dialed and clears any scheduled call-again
                // time, so the record is not offered again as a call-back.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = '" + Master_Id.Text.Replace("'", "''") + "' AND Campaign_Id =" + lblCampaignId.Text);
                
                imgBtnSave.Enabled = imgBtnSaveNext.Enabled = true;
            }
            if (lblCallMode.Text.ToLower() == "previewdialing")
            {

                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = '" + Master_Id.Text.Replace("'", "''") + "' AND Campaign_Id =" + lblCampaignId.Text);
                imgBtnSave.AlternateText = "Save";

            }
        }
    }
    /// <summary>
    /// Dials an alternate number that is typed in a master field. The field name is the button ID
    /// without its first four characters.
    /// </summary>
    protected void ImageButtonDial_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            ImageButton img = (ImageButton)sender;

            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(img.ID.Substring(4));

            // StringToDecimal is used to reject blank or zero entries before anything is saved or
            // dialed.
            if (TextBox1 != null && FunctionClassObj.StringToDecimal(TextBox1.Text) != 0)
            {
                string alternateNo = FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim());

                dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
                // The master form must pass SaveCheck and is saved before the page moves to the
                // alternate number; on failure the handler stops here.
                if (!SaveCheck(dtProcessMaster, PlaceHolder_Master, "Master"))
                {
                    return;
                }

                SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");

                // Both the main and the alternate number must be clear of the do-not-call list for
                // the process in Session["pid"].
                if (FunctionClassObj.IsDNCNumber(FunctionClassObj.StringToPhoneNo(Phone_No.Text), FunctionClassObj.StringToInt(Session["pid"].ToString())) == false && FunctionClassObj.IsDNCNumber(alternateNo, FunctionClassObj.StringToInt(Session["pid"].ToString())) == false)
                {
                    // Unlike Dial1_Click, these mode comparisons are case-sensitive.
                    if (lblCallMode.Text == "preview")
                    {
                        // The Visible query value separates the modes: 2 for preview, 1 for
                        // progressive, 0 for the remaining modes. The caller id is sent encrypted
                        // and the alternate number in plain form.
                        Response.Redirect("CallTransfer.aspx?callmode=alternateno&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(Phone_No.Text)) + "&Alternateno=" + alternateNo + "&MasterId=" + Master_Id.Text + "&Visible=2&CallLogAttempt=" + Call_Log_Attempt.Text, true);
                    }
                    else if (lblCallMode.Text == "progressive")
                    {
                        Response.Redirect("CallTransfer.aspx?callmode=alternateno&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(Phone_No.Text)) + "&Alternateno=" + alternateNo + "&MasterId=" + Master_Id.Text + "&Visible=1&CallLogAttempt=" + Call_Log_Attempt.Text, true);
                    }
                    else if (lblCallMode.Text == "incomingcall" || lblCallBack.Text == "Dialer Incoming")
                    {
                        // Incoming calls stay on this page and dial the alternate number directly,
                        // counting one more attempt.
                        UpdateCRMState("Manual", alternateNo, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                        Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                    }
                    else
                    {
                        Response.Redirect("CallTransfer.aspx?callmode=alternateno&Caller_Id=" + FunctionClassObj.EncryptString(FunctionClassObj.StringToPhoneNo(Phone_No.Text)) + "&Alternateno=" + alternateNo + "&MasterId=" + Master_Id.Text + "&Visible=0&CallLogAttempt=" + Call_Log_Attempt.Text, true);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// Fetches one due call-back at a time through getCallBack. A number on the do-not-call list is
    /// marked dialed and cleared, and the loop fetches again. A usable call is loaded into the page
    /// and Session and the method returns true. A fetch that does not return exactly one row ends
    /// the loop with false.
    /// </summary>
    public bool CallBack()
    {
        while (true)
        {
            dtProgressivedialing = FunctionClassObj.GetData(@"getCallBack @ProcessId = '" + lblprocessid.Text + "',@CampaignId = '" + Convert.ToString(Session["lstCamapignId"]) + "',@AgentName = '" + lblagentName.Text + "',@SetDialed=1");

            int campaignId;
            if (dtProgressivedialing.Rows.Count != 1)
            {
                break;
            }

            // The do-not-call check uses Call_Again_PhoneNo, while the page's phone number is
            // taken from the Phone_No column below.
            if (FunctionClassObj.IsDNCNumber(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString(), FunctionClassObj.StringToInt(Session["pid"].ToString())) == false)
            {
                campaignId = 0;
                Session["Phone_No"] = Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(dtProgressivedialing.Rows[0]["Phone_No"].ToString());
                Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                lblCallBack.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString() + " Call Back ";
                Session["CallAgainType"] = lblCall_Again_Type.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();
                Session["CallBackPhoneNo"] = Phone_No.Text;
                Session["CallBackTime"] = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();

                // In previewdialing mode the call-back is handed to a fresh CallTransfer.aspx
                // request, before the campaign and mapping updates below.
                if (lblCallMode.Text == "previewdialing")
                {
                    Response.Redirect("CallTransfer.aspx?callmode=callbackdialing&Caller_Id=" + FunctionClassObj.EncryptString(Session["Phone_No"].ToString()) + "&SrNo=" + Session["SrNo"].ToString());
                }
                lblCampaignId.Text = dtProgressivedialing.Rows[0]["Campaign_Id"].ToString();

                // With Enable_Last_Campaign_Save on, the campaign from the customer's most recent
                // log entry replaces the mapping row's campaign. A result of 0 or less keeps the
                // campaign from the call-back row.
                if (Convert.ToBoolean(dtProcess.Rows[0]["Enable_Last_Campaign_Save"]))
                {
                    campaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Id = (SELECT TOP 1 Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = '" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "' ORDER BY Log_Id DESC)");
                }

                lblCampaignId.Text = campaignId > 0 ? campaignId.ToString() : dtProgressivedialing.Rows[0]["Campaign_Id"].ToString();

                // Clearing the call-again fields stops this call-back from being returned as
                // pending again.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());

                UpdateCRMState("Outgoing", Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text),"Out");

                // Start and pick times come from the call-back row's Start_Time, not the current
                // clock.
                Session["Pick_Time"] = Session["Start_Time"] = lblstartTime.Text = lblPickTime.Text = dtProgressivedialing.Rows[0]["Start_Time"].ToString();

                imgBtnSaveNext.Visible = true;

                // A call-back starts a fresh attempt count.
                Call_Log_Attempt.Text = "1";
                lblCallBack.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString() + " Call Back ";
                lblCallBackTime.Text = Convert.ToString(Session["CallBackTime"]);

                return true;
            }
            else
            {
                // A do-not-call number is closed out the same way, so the next pass of the loop
                // can move on to another pending call-back.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
            }
        }

        return false;
    }
    /// <summary>
    /// Used when nothing is left to dial; the agent is sent to the waiting page.
    /// </summary>
    public void NoDialing()
    {
        Response.Redirect("CallWaiting.aspx", true);
    }
    /// <summary>
    /// Builds a chain of " AND ..." conditions from the search controls and binds the matching
    /// master records to gvSearchResult. "WHERE 1 = 1" lets every condition start with AND. With no
    /// conditions, "WHERE 1 = 2" binds an empty result that still has the table's columns. The
    /// popup is shown in both cases.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
		string sqlCommand = string.Empty;
		
        // Only fields marked Allow_Filter get search controls that are read here.
        dtProcessMasterUnique = FunctionClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1");

        if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            sqlCommand += " AND Phone_No = '" + ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim().Replace("'", "''") + "'";
        }

        if (((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
        {
            sqlCommand += " AND Master_Id = '" + ((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim().Replace("'", "''") + "'";
        }

        string fieldName, ctlType, fieldType, fromDt,toDt, searchText, optionItem;
        decimal fromValue, toValue;
        for (int i = 0; i < dtProcessMasterUnique.Rows.Count; i++)
        {
            fieldName = dtProcessMasterUnique.Rows[i]["Field_Name"].ToString();
            ctlType = dtProcessMasterUnique.Rows[i]["Control_Type"].ToString();
            fieldType = dtProcessMasterUnique.Rows[i]["Field_Type"].ToString();

            // Decimal fields are searched as a range from From_Search_ and To_Search_ boxes, found
            // through Page rather than PlaceHolder1. Both ends must parse. Example: "10" and
            // "25.5" add " AND <field> BETWEEN 10 AND 25.5". Invariant culture keeps "." as the
            // separator in the SQL.
            if (fieldType == "Decimal")
            {
                fromDt = ((TextBox)Page.FindControl("From_Search_" + fieldName)).Text.Trim().Replace("'", "");
                toDt = ((TextBox)Page.FindControl("To_Search_" + fieldName)).Text.Trim().Replace("'", "");
                if (fromDt != "" && toDt != "" && decimal.TryParse(fromDt, out fromValue) && decimal.TryParse(toDt, out toValue))
                {
                    sqlCommand += " AND " + fieldName + " BETWEEN " + fromValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + " AND " + toValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            else if (ctlType == "Text Box")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim() != "")
                {
                    // A substring match: the text is wrapped in % on both sides after its quotes
                    // are removed.
                    sqlCommand += " AND " + fieldName + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (ctlType == "Combo Box")
            {
                // A combo that is filled from another database and has "#" in its java_script
                // column is left out of the search.
                if ((dtProcessMasterUnique.Rows[i]["java_script"].ToString().Contains("#")) && (dtProcessMasterUnique.Rows[i]["By_other_Db"].ToString() == "True"))
                {
                    continue;
                }
                else
                {
                    optionItem = ((DropDownList)PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem.Text;
                    if (optionItem != "--Select--")
                    {
                        sqlCommand += " AND " + fieldName + " = '" + optionItem.Replace("'", "''") + "'";
                    }
                }
            }
            else if (ctlType == "List Box")
            {
                // A list box with nothing selected is treated as the placeholder, so it adds no
                // condition.
                optionItem = (((ListBox)PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem ?? new ListItem("--Select--")).Text;
                if (optionItem != "--Select--")
                {
                    sqlCommand += " AND " + fieldName + " = '" + optionItem.Replace("'", "''") + "'";
                }
            }
            else if (ctlType == "Radio Button")
            {
                // Radio buttons and check boxes always add a condition, so any such filter field
                // makes the criteria non-empty.
                sqlCommand += " AND " + fieldName + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else if (ctlType == "Check Box")
            {
                // An unchecked box still filters, adding "='False'".
                sqlCommand += " AND " + fieldName + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + fieldName)).Checked + "'";
            }
            else if (ctlType == "Date Time Picker")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim() != string.Empty)
                {
                    // The typed date is passed through ConvertMdy before it is compared for
                    // equality.
                    sqlCommand += " AND " + fieldName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim().Replace("'", "")) + "'";
                }
            }
        }

        if (sqlCommand!=string.Empty)
        {
            DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE 1 = 1 " + sqlCommand);

            // When Hide_Phone_No is checked, the Phone_No column is dropped from the table before
            // binding, so the grid cannot show it.
            if(Hide_Phone_No.Checked)
            {
                dt.Columns.Remove("Phone_No");
                dt.AcceptChanges();
            }

            gvSearchResult.DataSource = dt;
            gvSearchResult.DataBind();
        }
        else
        {
           gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE 1 = 2");
           gvSearchResult.DataBind();
        }
        ModalPopupExtender1.Show();
    }
}
