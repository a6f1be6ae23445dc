/*
 * Runs the agent call screen's actions: it mails an HTML summary of the call fields, reacts to
 * call-status changes, opens helper windows, dials numbers, and fetches the next due callback.
 * Dynamic fields are described by DataTable rows (Field_Name, Control_Type, Send_By_Email), and
 * their controls are looked up by name inside PlaceHolder_Master and PlaceHolder_Log. Handlers
 * share state through page labels, Session keys such as Pick_Time, Start_Time, Phone_No and pid,
 * and the first row of dtProcess, which holds process settings. Dialing goes through DNC and
 * extension checks, updates Admin_Extention_Master and the per-process Campaign_<id>_Mapping
 * table, then calls UpdateCRMState and CallEvvaTraFunctions. SQL is built by concatenation, with
 * SqlQuote used for values placed inside quoted literals.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Doubles every single quote so the value can sit between single quotes in concatenated SQL,
    /// e.g. O'Brien becomes O''Brien; null yields an empty string.
    /// </summary>
    private static string SqlQuote(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Builds one two-column HTML table for the mail: the phone number first, then one row per
    /// flagged master field, then per flagged log field, and the agent name last. Fields whose
    /// control is not found, or whose list still shows "--Select--", add no row.
    /// </summary>
    public void SendByEmail(DataTable dataTableMaster, DataTable dataTableLog)
    {
        StringBuilder smsBody = new StringBuilder();
        smsBody.Append("<table width = 600 border = 1 cellspacing = 1 cellpadding = 1 >");
        // Single quotes are stripped from typed text values but left in list selections.
        smsBody.Append("<tr><td width = 200> <b> " + "Phone No" + " : </b></td><td width = 400>&nbsp;" + Phone_No.Text.Replace("'", "") + "</td></tr>");

        for (int dMLoop = 0; dMLoop < dataTableMaster.Rows.Count; dMLoop++)
        {
            // Rows not flagged Send_By_Email are skipped; the flag text must parse as a boolean,
            // or Convert.ToBoolean throws.
            if (Convert.ToBoolean(dataTableMaster.Rows[dMLoop]["Send_By_Email"].ToString()))
            {
                String fieldName = dataTableMaster.Rows[dMLoop]["Field_Name"].ToString();
                String fieldDescription = dataTableMaster.Rows[dMLoop]["Field_Description"].ToString();
                String controlType = dataTableMaster.Rows[dMLoop]["Control_Type"].ToString();

                if (controlType == "Text Box")
                {
                    // FindControl returns null when no control has this Field_Name, which skips
                    // the row; a control of a different type makes the cast throw. TextBox1 and
                    // the other control fields are reused as scratch variables.
                    TextBox1 = ((System.Web.UI.WebControls.TextBox)(PlaceHolder_Master.FindControl(fieldName)));
                    if ((TextBox1 != null))
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Replace("'", "") + "</td></tr>");
                    }
                }

                else if (controlType == "Combo Box")
                {
                    DropDownList1 = ((System.Web.UI.WebControls.DropDownList)(PlaceHolder_Master.FindControl(fieldName)));
                    // The "--Select--" placeholder, as added by BindDropdown, is treated as no
                    // answer and left out.
                    if ((DropDownList1 != null) && DropDownList1.SelectedItem.Text != "--Select--")
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + DropDownList1.SelectedItem.Text + "</td></tr>");
                    }
                }

                else if (controlType == "List Box")
                {
                    ListBox1 = ((System.Web.UI.WebControls.ListBox)(PlaceHolder_Master.FindControl(fieldName)));
                    // A list box may have nothing selected, so SelectedItem is checked before its
                    // text is read.
                    if ((ListBox1 != null) && ListBox1.SelectedItem != null && ListBox1.SelectedItem.Text != "--Select--")
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + ListBox1.SelectedItem.Text + "</td></tr>");
                    }
                }

                else if (controlType == "Radio Button")
                {
                    RadioButtonList1 = ((System.Web.UI.WebControls.RadioButtonList)(PlaceHolder_Master.FindControl(fieldName)));
                    if ((RadioButtonList1 != null) && RadioButtonList1.SelectedItem != null)
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + RadioButtonList1.SelectedItem.Text + "</td></tr>");
                    }
                }

                else if (controlType == "Check Box")
                {
                    CheckBox1 = ((System.Web.UI.WebControls.CheckBox)(PlaceHolder_Master.FindControl(fieldName)));
                    if ((CheckBox1 != null))
                    {
                        // Writes the check state as the text True or False.
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + CheckBox1.Checked + "</td></tr>");
                    }
                }

                else if (controlType == "Date Time Picker")
                {
                    TextBox1 = ((System.Web.UI.WebControls.TextBox)(PlaceHolder_Master.FindControl(fieldName)));
                    if ((TextBox1 != null))
                    {
                        // Date pickers are TextBoxes too, but their value is trimmed before quotes
                        // are stripped.
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Trim().Replace("'", "") + "</td></tr>");
                    }
                }
            }
        }

        // Same dispatch as the master loop, but controls are searched in PlaceHolder_Log, so log
        // fields follow master fields in the mail.
        for (int dLLoop = 0; dLLoop < dataTableLog.Rows.Count; dLLoop++)
        {
            if (Convert.ToBoolean(dataTableLog.Rows[dLLoop]["Send_By_Email"].ToString()))
            {
                String fieldName = dataTableLog.Rows[dLLoop]["Field_Name"].ToString();
                String fieldDescription = dataTableLog.Rows[dLLoop]["Field_Description"].ToString();
                String controlType = dataTableLog.Rows[dLLoop]["Control_Type"].ToString();

                if (controlType == "Text Box")
                {
                    TextBox1 = ((System.Web.UI.WebControls.TextBox)(PlaceHolder_Log.FindControl(fieldName)));
                    if ((TextBox1 != null))
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Replace("'", "") + "</td></tr>");
                    }
                }

                else if (controlType == "Combo Box")
                {
                    DropDownList1 = ((System.Web.UI.WebControls.DropDownList)(PlaceHolder_Log.FindControl(fieldName)));
                    if ((DropDownList1 != null) && DropDownList1.SelectedItem.Text != "--Select--")
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + DropDownList1.SelectedItem.Text + "</td></tr>");
                    }
                }

                else if (controlType == "List Box")
                {
                    ListBox1 = ((System.Web.UI.WebControls.ListBox)(PlaceHolder_Log.FindControl(fieldName)));
                    if ((ListBox1 != null) && ListBox1.SelectedItem != null && ListBox1.SelectedItem.Text != "--Select--")
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + ListBox1.SelectedItem.Text + "</td></tr>");
                    }
                }

                else if (controlType == "Radio Button")
                {
                    RadioButtonList1 = ((System.Web.UI.WebControls.RadioButtonList)(PlaceHolder_Log.FindControl(fieldName)));
                    if ((RadioButtonList1 != null) && RadioButtonList1.SelectedItem != null)
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + RadioButtonList1.SelectedItem.Text + "</td></tr>");
                    }
                }

                else if (controlType == "Check Box")
                {
                    CheckBox1 = ((System.Web.UI.WebControls.CheckBox)(PlaceHolder_Log.FindControl(fieldName)));
                    if ((CheckBox1 != null))
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + CheckBox1.Checked + "</td></tr>");
                    }
                }

                else if (controlType == "Date Time Picker")
                {
                    TextBox1 = ((System.Web.UI.WebControls.TextBox)(PlaceHolder_Log.FindControl(fieldName)));
                    if ((TextBox1 != null))
                    {
                        smsBody.Append("<tr><td width = 200> <b> " + fieldDescription + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Trim().Replace("'", "") + "</td></tr>");
                    }
                }
            }
        }

        smsBody.Append("<tr><td width = 200> <b> " + "Agent Name" + " : </b></td><td width = 400>&nbsp;" + lblagentName.Text + "</td></tr>");


        smsBody.Append("</table>");

        // The sending account is looked up by process id, the recipient is lblEmailId (filled when
        // the call status changes), the subject is the selected call status text, and the body is
        // the table.
        SendEmail(FunctionClassObj.ExecuteScalarString("SELECT Account_Id FROM Email_Accounts WHERE Process_Id = " + lblprocessid.Text), lblEmailId.Text.Trim(), ddlCallStatus.SelectedItem.Text, smsBody.ToString());
    }

    /// <summary>
    /// Resets the list to a "--Select--" item with an empty value, then adds each entry trimmed.
    /// For "A, ,B,,C" split on commas, the empty entry is skipped, but " " is not empty, so it is
    /// added as an item with empty text: --Select--, A, (blank), B, C.
    /// </summary>
    private void BindDropdown(ref DropDownList ddl, String[] arr)
    {
        ddl.Items.Clear();
        ddl.Items.Add("--Select--");
        ddl.Items[0].Value = "";

        foreach (String strSplit in arr)
        {
            if ((strSplit != ""))
            {
                ddl.Items.Add(strSplit.Trim());
            }
        }
    }

    /// <summary>
    /// Loads the sub-disposition list and the two requirement flags for this process and status.
    /// When no row matches, the earlier flags and sub-disposition items are left as they were. It
    /// then decides the notify address in lblEmailId.
    /// </summary>
    protected void ddlCallStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        DataTable dtSubDispositions = FunctionClassObj.GetData("SELECT Sub_Dispositions,ISNULL(Sub_Disposition_Required,0)Sub_Disposition_Required,ISNULL(Attachment_Mandatory,0)Attachment_Mandatory FROM CallStatus WHERE PID=" + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status='" + SqlQuote(ddlCallStatus.SelectedValue) + "'");

        if (dtSubDispositions.Rows.Count > 0)
        {
            Sub_Disposition_Required.Checked = FunctionClassObj.StringToBoolean(dtSubDispositions.Rows[0]["Sub_Disposition_Required"].ToString());
            Attachment_Mandatory.Checked = FunctionClassObj.StringToBoolean(dtSubDispositions.Rows[0]["Attachment_Mandatory"].ToString());
            BindDropdown(ref ddlSubDisposition, dtSubDispositions.Rows[0]["Sub_Dispositions"].ToString().Split(','));
        }
        // Only a real status selection looks up an address; the placeholder clears it.
        if (ddlCallStatus.SelectedValue != "--Select--")
        {
            // When the process disposes calls on wrap-up, the address is filled only while the
            // extension's CRM_State is wrapup or idle or its State is wrap or idle (compared
            // lowercase). Otherwise lblEmailId keeps its previous value.
            if (FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Dispose_Call_On_Wrapup"].ToString()))
            {
                DataTable oDataTable = FunctionClassObj.GetData("SELECT CRM_State,State FROM Admin_Extention_Master WHERE Extention_No = '" + SqlQuote(txtExtensionNo.Text) + "'");

                if (oDataTable.Rows.Count > 0 && (oDataTable.Rows[0]["CRM_State"].ToString().ToLower() == "wrapup" || oDataTable.Rows[0]["CRM_State"].ToString().ToLower() == "idle" || oDataTable.Rows[0]["State"].ToString().ToLower() == "wrap" || oDataTable.Rows[0]["State"].ToString().ToLower() == "idle"))
                {
                    // Email_Id is looked up by status name alone, without the process id.
                    lblEmailId.Text = FunctionClassObj.ExecuteScalarString("SELECT Email_Id FROM CallStatus WHERE Call_Status = '" + SqlQuote(ddlCallStatus.SelectedValue) + "'");
                }
            }
            else
            {
                lblEmailId.Text = FunctionClassObj.ExecuteScalarString("SELECT Email_Id FROM CallStatus WHERE Call_Status = '" + SqlQuote(ddlCallStatus.SelectedValue) + "'");
            }
        }
        else
        {
            lblEmailId.Text = "";
        }
        // Registers a client call to ShowHide() after this postback.
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "callst", "ShowHide();", true);
    }

    /// <summary>
    /// The log id is carried in the link's ToolTip. The URL opened has no query string, so the id
    /// travels only through Session["sLogId"].
    /// </summary>
    protected void lnkBtnViewDetails_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnk = (LinkButton)sender;
            Session["sLogId"] = lnk.ToolTip.ToString();
            ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "Details", "window.open('LogDetails.aspx','LogDetails','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
        catch (Exception ex)
        {
            // Failures, such as a sender that is not a LinkButton, are shown as a message instead
            // of propagating.
            DisplayMessage("Error View " + ex.Message);
        }
    }

    protected void btnScript_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "Script", "window.open('Script.aspx','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
    }

    protected void ddlExternalLink_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlExternalLink.SelectedValue != "--Select--")
        {
            // The selected URL template has ##Agent_Name##, ##Customer_Id## and ##Phone_No##
            // replaced, e.g. page?p=##Phone_No## with phone 123 becomes page?p=123. It is then
            // JavaScript-string encoded so it fits inside the single-quoted window.open argument.
            ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "Script", "window.open('" + HttpUtility.JavaScriptStringEncode(ddlExternalLink.SelectedValue.Replace("##Agent_Name##", lblagentName.Text).Replace("##Customer_Id##", Master_Id.Text).Replace("##Phone_No##", Phone_No.Text)) + "','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
    }

    /// <summary>
    /// Dials the main phone number. It returns early when CheckCampaignCallignTime returns true. An
    /// empty phone number skips everything except the ShowHide registration.
    /// </summary>
    protected void Dial1_Click(object sender, ImageClickEventArgs e)
    {
        if (CheckCampaignCallignTime())
        {
            return;
        }

        if (Phone_No.Text != string.Empty)
        {
            GetFileName();

            // The normalized number is kept in lblDialedPhone_No, and later steps and CallTask use
            // it.
            lblDialedPhone_No.Text = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());

            if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text.Trim(), FunctionClassObj.StringToInt(Session["pid"].ToString())))
            {
                // Dials only if this extension row exists with a different Called_No, a State that
                // is not OUTGOING or DIALING (or is null), and either a non-empty Computer_Name or
                // an extension number longer than five characters.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master Where  Called_No !='" + SqlQuote(lblDialedPhone_No.Text.Trim()) + "' AND ([State] NOT IN('OUTGOING','DIALING') OR STATE IS NULL) AND (Computer_Name <> '' OR LEN(Extention_No)>5) AND  Extention_No = '" + SqlQuote(txtExtensionNo.Text) + "'") > 0)
                {
                    // The chosen SAN prefix is stored on the extension before dialing; quotes are
                    // stripped here rather than doubled.
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SAN_Prefix='" + SAN_Prefix.SelectedValue.Trim().Replace("'", "") + "' WHERE Extention_No = '" + SqlQuote(txtExtensionNo.Text) + "'");
                    UpdateCRMState("Manual", lblDialedPhone_No.Text.Trim(), lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                    CallEvvaTraFunctions(lblDialedPhone_No.Text, "Dial");

                    // The attempt count is raised both in the mapping row and on screen; ISNULL
                    // makes a missing count start at 0, so the first dial stores 1.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = (ISNULL(No_Of_Attempts,0) + 1) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                    Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                }
            }

            // The preview steps run even when the DNC or extension check blocked the dial. The
            // mode is compared lowercased, the pick and start times are overwritten from dtProcess
            // StartTime, and the customer's mapping row is marked Dialed with its callback time
            // cleared.
            if (lblCallMode.Text.ToLower() == "preview")
            {
                Session["Pick_Time"] = lblstartTime.Text = lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                Session["Start_Time"] = lblstartTime.Text;

                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + FunctionClassObj.StringToDecimal(Master_Id.Text.Trim()) + " AND Campaign_Id =" + FunctionClassObj.StringToInt(lblCampaignId.Text));

                // Only plain preview mode enables the save buttons; previewdialing instead
                // relabels the save button.
                imgBtnSave.Enabled = imgBtnSaveNext.Enabled = true;
            }
            if (lblCallMode.Text.ToLower() == "previewdialing")
            {
                Session["Pick_Time"] = lblstartTime.Text = lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                Session["Start_Time"] = lblstartTime.Text;

                Session["Phone_No"] = FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim());
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + FunctionClassObj.StringToDecimal(Master_Id.Text.Trim()) + " AND Campaign_Id =" + FunctionClassObj.StringToInt(lblCampaignId.Text));
                imgBtnSave.AlternateText = "Save";
            }

            // Extensions flagged App_Agent also get CallTask with the dialed number, except in
            // incoming mode; this comparison is case-sensitive, unlike the mode checks above.
            if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(App_Agent,0) FROM Admin_extention_Master WHERE Extention_No='" + SqlQuote(txtExtensionNo.Text) + "'") > 0 && lblCallMode.Text != "incomingcall")
            {
                CallTask(lblDialedPhone_No.Text);
            }
        }
        ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "dialbtn", "ShowHide();", true);
    }

    /// <summary>
    /// Dials a number typed into a master field. The button's ID minus its first four characters
    /// names the TextBox, e.g. ID btn_Mobile_No finds Mobile_No.
    /// </summary>
    protected void ImageButtonDial_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            if (CheckCampaignCallignTime())
            {
                return;
            }

            ImageButton ib = (ImageButton)sender;
            TextBox1 = ((System.Web.UI.WebControls.TextBox)(PlaceHolder_Master.FindControl(ib.ID.Substring(4))));

            if ((TextBox1 != null))
            {
                // Splitting on a null separator splits on whitespace, so all spaces are removed,
                // e.g. "98 76 5" becomes "98765", and the cleaned text is written back.
                TextBox1.Text = string.Join("", TextBox1.Text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                // A value that StringToDecimal turns into 0 is not dialed.
                if (FunctionClassObj.StringToDecimal(TextBox1.Text) != 0)
                {
                    string TextBox1Text = FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim());

                    // The master fields are saved through SaveUpdateData before dialing, using the
                    // agent-visible field definitions in Order_No order.
                    dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
                    SaveUpdateData(dtProcessMaster, PlaceHolder_Master, "Master");

                    // This gate checks the main Phone_No against DNC, not the field's number; the
                    // field's number is checked again inside the progressive/preview and default
                    // branches.
                    if (!FunctionClassObj.IsDNCNumber(FunctionClassObj.StringToPhoneNo(Phone_No.Text), FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        // There are three paths by mode. The incoming path, chosen by call mode or
                        // by a lblCallBack text of "Dialer Incoming", skips GetFileName, the
                        // second DNC check, lblDialedPhone_No and the time stamps.
                        if (lblCallMode.Text == "progressive" || lblCallMode.Text == "preview")
                        {
                            GetFileName();

                            lblDialedPhone_No.Text = TextBox1Text;

                            if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                            {
                                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");

                                CallEvvaTraFunctions(lblDialedPhone_No.Text, "Dial");
                            }

                            Session["Pick_Time"] = lblstartTime.Text = lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                            Session["Start_Time"] = lblstartTime.Text;

                            // The on-screen attempt count rises even when the DNC check skipped
                            // the dial; this handler does not update No_Of_Attempts in the
                            // database.
                            Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                        }
                        else if (lblCallMode.Text == "incomingcall" || lblCallBack.Text == "Dialer Incoming")
                        {
                            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SAN_Prefix='" + SAN_Prefix.Text.Trim().Replace("'", "") + "' WHERE Extention_No = '" + SqlQuote(txtExtensionNo.Text) + "'");
                            UpdateCRMState("Manual", TextBox1Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                            Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);

                            CallEvvaTraFunctions(TextBox1Text, "Dial");
                        }
                        else
                        {
                            GetFileName();
                            lblDialedPhone_No.Text = TextBox1Text;

                            if (!FunctionClassObj.IsDNCNumber(lblDialedPhone_No.Text, FunctionClassObj.StringToInt(Session["pid"].ToString())))
                            {
                                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET SAN_Prefix='" + SAN_Prefix.Text.Trim().Replace("'", "") + "' WHERE Extention_No = '" + SqlQuote(txtExtensionNo.Text) + "'");
                                UpdateCRMState("Manual", lblDialedPhone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");

                                CallEvvaTraFunctions(TextBox1Text, "Dial");
                            }
                            else
                            {
                                // The default path reports a DNC number, yet still stamps times
                                // and counts the attempt below.
                                DisplayMessage("Number in DND");
                            }

                            Session["Pick_Time"] = lblstartTime.Text = lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                            Session["Start_Time"] = lblstartTime.Text;

                            Call_Log_Attempt.Text = Convert.ToString(FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + 1);
                        }

                        if (FunctionClassObj.ExecuteScalar("SELECT ISNULL(App_Agent,0) FROM Admin_extention_Master WHERE Extention_No='" + SqlQuote(txtExtensionNo.Text) + "'") > 0 && lblCallMode.Text != "incomingcall")
                        {
                            CallTask(TextBox1Text);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a bad cast or a missing Session["pid"], is shown as a
            // message.
            DisplayMessage(ex.Message);
        }
    }

    public Boolean CallBack()
    {
        int intCampaignId = 0;

        try
        {
            while (true)
            {
                // The Session key lstCamapignId is read as spelled; a missing value becomes an
                // empty string via Convert.ToString.
                dtProgressivedialing = FunctionClassObj.GetData("getCallBack @ProcessId = '" + SqlQuote(lblprocessid.Text) + "'," +
                                                                "@CampaignId = '" + SqlQuote(Convert.ToString(Session["lstCamapignId"])) + "'," +
                                                                "@AgentName = '" + SqlQuote(lblagentName.Text) + "',@SetDialed=1");

                if (dtProgressivedialing.Rows.Count == 1)
                {
                    if (!FunctionClassObj.IsDNCNumber(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString(), FunctionClassObj.StringToInt(Session["pid"].ToString())))
                    {
                        intCampaignId = 0;
                        Session["Phone_No"] = Phone_No.Text = FunctionClassObj.StringToStrPhoneNo(dtProgressivedialing.Rows[0]["Phone_No"].ToString());
                        Session["Master_Id"] = Master_Id.Text = dtProgressivedialing.Rows[0]["Master_Id"].ToString();
                        Session["SrNo"] = lblSrNo.Text = dtProgressivedialing.Rows[0]["SrNo"].ToString();
                        lblCallBack.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString() + " Call Back ";
                        Session["CallAgainType"] = lblCall_Again_Type.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString();

                        // The callback's own number wins when it is not empty; otherwise the main
                        // Phone_No is used. The same choice is repeated for UpdateCRMState and the
                        // dial call.
                        Session["CallBackPhoneNo"] = lblDialedPhone_No.Text = dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() != "" ? dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() : Phone_No.Text;
                        Session["CallBackTime"] = lblCallBackTime.Text = dtProgressivedialing.Rows[0]["Call_Again_Time"].ToString();

                        lblCallMode.Text = "Callback";

                        lblCampaignId.Text = dtProgressivedialing.Rows[0]["Campaign_Id"].ToString();

                        // With Enable_Last_Campaign_Save, the campaign is taken from the
                        // customer's newest log row (highest Log_Id), and only if that campaign
                        // still exists in Campaign_Master.
                        if (Convert.ToBoolean(dtProcess.Rows[0]["Enable_Last_Campaign_Save"]))
                        {
                            intCampaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Id = (SELECT TOP 1 Campaign_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Master_Id = '" + dtProgressivedialing.Rows[0]["Master_Id"].ToString() + "' ORDER BY Log_Id DESC)");
                        }

                        // A result of 0 or less falls back to the callback row's Campaign_Id, e.g.
                        // 7 from the log gives "7", otherwise the row's own id is kept.
                        lblCampaignId.Text = intCampaignId > 0 ? intCampaignId.ToString() : dtProgressivedialing.Rows[0]["Campaign_Id"].ToString();

                        // The row is marked Dialed and its callback time, number and type are
                        // cleared before dialing starts.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                        GetFileName();
                        UpdateCRMState("Outgoing", dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() != "" ? dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() : Phone_No.Text, lblUniqueId.Text, FunctionClassObj.StringToInt(lblCampaignId.Text), "Out");
                        CallEvvaTraFunctions(dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() != "" ? dtProgressivedialing.Rows[0]["Call_Again_PhoneNo"].ToString() : Phone_No.Text, "Dial");

                        // Unlike the dial handlers, which overwrite them, the times are set only
                        // when Session does not already hold them.
                        if (Session["Pick_Time"] == null || Session["Start_Time"] == null)
                        {
                            Session["Pick_Time"] = lblstartTime.Text = lblPickTime.Text = dtProcess.Rows[0]["StartTime"].ToString();
                            Session["Start_Time"] = lblstartTime.Text;
                        }

                        imgBtnSaveNext.Visible = true;
                        // A callback always restarts the on-screen attempt count at 1.
                        Call_Log_Attempt.Text = "1";
                        lblCallBack.Text = dtProgressivedialing.Rows[0]["Call_Again_Type"].ToString() + " Call Back ";

                        // if there is a call back set
                        return true;
                    }
                    else
                    {
                        // A DNC callback is cleared the same way without dialing, and the loop
                        // queries again for the next one.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Call_Again_PhoneNo = NULL,Call_Again_Type = NULL WHERE SrNo = " + dtProgressivedialing.Rows[0]["SrNo"].ToString());
                    }
                }
                else
                {
                    // No row, or more than one, ends the search, and the method falls through to
                    // return false.
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
        }
        return false;
    }
}
