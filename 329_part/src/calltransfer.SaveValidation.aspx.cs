/*
 * Validates and saves an agent's disposition form for one call. savemycall first runs checks on
 * the form and configuration: the extension's call state, duplicate phone numbers, the callback
 * date and time, and a mandatory branch. It then runs SaveCheck on the master and log field
 * definitions. Only when every check passes does it write the master record, the DNC flag and
 * group values, then the log record, notifications and the campaign mapping row. Page labels such
 * as lblprocessid, lblSrNo and Master_Id carry ids between these steps, and SaveCheck fills
 * several of them as a side effect. Each failure shows a message through DisplayMessage and
 * returns false.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Data.SqlClient;

public partial class Calltransfer1 : MyDataPage, IRequiresSessionState
{
    #region Public Functions
    /// <summary>
    /// Returns true only after every check passes and every write runs. It returns false when a
    /// check fails, with the message shown and focus on the offending control, or when any
    /// exception is thrown, with the exception text shown. All checks run before the first write,
    /// so a failed check leaves the database untouched.
    /// </summary>
    public bool savemycall()
    {
        try
        {
            // When the process disposes calls on wrapup, saving is blocked while the agent's
            // extension is still on a call. If no row exists for the extension, the check is
            // skipped.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE pid=" + lblprocessid.Text + " AND Dispose_Call_On_Wrapup=1") == 1)
            {
                DataTable dt = FunctionClassObj.GetData("SELECT CRM_State,State FROM Admin_Extention_Master WHERE Extention_No = '" + SqlEscape(txtExtensionNo.Text) + "'");
                if (dt.Rows.Count > 0)
                {
                    // Blocks only when none of the four tests match. For example, CRM_State
                    // "oncall" with State "wrap" still lets the save go on, because State matches
                    // "wrap".
                    if (dt.Rows[0]["CRM_State"].ToString().ToLower() != "wrapup" && dt.Rows[0]["CRM_State"].ToString().ToLower() != "idle" && dt.Rows[0]["State"].ToString().ToLower() != "wrap" && dt.Rows[0]["State"].ToString().ToLower() != "idle")
                    {
                        DisplayMessage("First hangup the call to dispose it.You can not dispose a call when on call.");
                        return false;
                    }
                }
            }

            // Field definitions are taken from ViewState when present, which avoids a query on
            // each postback. Otherwise they are loaded from the database. Master fields are
            // limited to Agent_Visible rows, and both sets are ordered by Order_No so checks run
            // in form order.
            if (this.ViewState["dtProcessMaster"] != null)
            {
                dtProcessMaster = (DataTable)this.ViewState["dtProcessMaster"];
            }
            else
            {
                dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
            }

            if (this.ViewState["dtProcessLog"] != null)
            {
                dtProcessLog = (DataTable)this.ViewState["dtProcessLog"];
            }
            else
            {
                dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + lblprocessid.Text + " ORDER BY Order_No");
            }

            // The inner check runs only when the process has Duplicate_No_In_Process = 0. It then
            // counts other master records with the same phone number, excluding the current
            // Master_Id, so saving an existing record with its own number is not reported as a
            // duplicate.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Duplicate_No_In_Process) FROM Process WHERE Duplicate_No_In_Process = 0 AND Pid = " + lblprocessid.Text) > 0)
            {
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + SqlEscape(Phone_No.Text) + "' AND Master_Id != '" + SqlEscape(Master_Id.Text) + "'") > 0)
                {
                    DisplayMessage("Phone No already Exists.");
                    Phone_No.Focus();
                    return false;
                }
            }

            // A status whose IsSetCallBack reads "true" (case-insensitive) requires a callback
            // date. Any other value leaves the date optional.
            if (FunctionClassObj.ExecuteScalarString("SELECT IsSetCallBack FROM CallStatus WHERE pid = " + lblprocessid.Text + " AND Call_Status = '" + SqlEscape(ddlCallStatus.SelectedValue) + "'").ToLower() == "true" && string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                DisplayMessage("Call Back Date is can not be left blank.");
                txtCallBackDate.Focus();
                return false;
            }

            // An empty date skips this format check. A non-empty date must satisfy IsDate before
            // the time checks below use it.
            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) && !FunctionClassObj.IsDate(txtCallBackDate.Text.Trim()))
            {
                DisplayMessage("Call Back Date is not in valid format.");
                txtCallBackDate.Focus();
                return false;
            }

            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                DataTable dt = FunctionClassObj.GetData("SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id =" + lblCampaignId.Text);
                if (dt.Rows.Count > 0)
                {
                    // Times are compared as minutes since midnight. For example, a callback at
                    // 14:30 gives 14*60+30 = 870, and a window of 09:00 to 18:00 gives 540 and
                    // 1080. Since 870 lies between them, it passes. Both bounds are inclusive, and
                    // if the campaign row is missing the window check is skipped.
                    int ncTime = ((FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue) * 60) + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue));
                    int callingstartTime = ((FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][0].ToString())) * 60) + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][0].ToString())));
                    int callingendTime = ((FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][1].ToString())) * 60) + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][1].ToString())));
                    if (ncTime < callingstartTime || ncTime > callingendTime)
                    {
                        DisplayMessage("Call Back time should be from " + dt.Rows[0][0].ToString() + " to " + dt.Rows[0][1].ToString() + ".");
                        callbacktimeHr.Focus();
                        return false;
                    }
                }

                // DATEDIFF in seconds from the database server's GETDATE() to the chosen callback
                // moment. A negative result means the callback lies in the past according to the
                // database clock, not the web server clock.
                if (FunctionClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,GETDATE(),'" + SqlEscape(FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim())) + " " + SqlEscape(callbacktimeHr.SelectedValue) + ":" + SqlEscape(callbacktimeMm.SelectedValue) + "') ") < 0)
                {
                    DisplayMessage("Call Back time should be greater than current time.");
                    txtCallBackDate.Focus();
                    return false;
                }
            }
            // Convert.ToBoolean on the returned string treats a null as false. A value other than
            // "True" or "False" throws, which the catch below turns into a message. Index 0 of the
            // branch list counts as no selection.
            if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("Select IsBranch_Mandatory From Process Where PId='" + lblprocessid.Text + "'")))
            {
                if (SANBranch_Master.SelectedIndex == 0)
                {
                    DisplayMessage("Branch Name Required.");
                    SANBranch_Master.Focus();
                    return false;
                }
            }
            // The log fields are checked only if the master fields pass, because ||
            // short-circuits. Each SaveCheck call also refreshes lblSrNo, DID_No, IVRDigits and
            // the call labels from the extension.
            if (!SaveCheck(dtProcessMaster, PlaceHolder_Master, "Master") || !SaveCheck(dtProcessLog, PlaceHolder_Log, "Log"))
            {
                return false;
            }
            // When a mapping row is known but the customer id is not, the customer id is recovered
            // from that mapping row. This happens before saving so the master update targets that
            // customer.
            if (FunctionClassObj.StringToInt(lblSrNo.Text) > 0 && FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
            {
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Customer_Id FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo=" + lblSrNo.Text);
            }
            // The master record is saved before the DNC, group and SrNo steps, because each of
            // them keys on Master_Id.
            SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");
            // IsDNC is written on every save. A hidden or unchecked box sets it to 0, which clears
            // any earlier DNC flag on this record.
            if (IsDoNotCall.Visible && IsDoNotCall.Checked)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET IsDNC = 1 WHERE Master_Id = '" + SqlEscape(Master_Id.Text) + "'");
            }
            else
            {
                FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET IsDNC = 0 WHERE Master_Id = '" + SqlEscape(Master_Id.Text) + "'");
            }
            SaveGroupData();
            // With no mapping row yet, one is obtained from getCampaignSrNo for this customer,
            // process and campaign. The number is kept in both the label and the session, and the
            // log save below depends on it.
            if (FunctionClassObj.StringToInt(lblSrNo.Text) == 0)
            {
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }
            SaveUpadteData(dtProcessLog, PlaceHolder_Log, "Log");
            // When lblLogId holds a positive id after the log save, the mapping row records it as
            // its last log entry.
            if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Last_Log_Id = " + lblLogId.Text + " WHERE SrNo = " + lblSrNo.Text);
            }
            // lblEmailId is cleared after sending so that a later save on the same page does not
            // send the email again.
            if (!string.IsNullOrEmpty(lblEmailId.Text))
            {
                SendByEmail(dtProcessMaster, dtProcessLog);
                lblEmailId.Text = string.Empty;
            }

            SendSMS();

            // A status with No_Did_SMS equal to "true" suppresses both the DID SMS and the DID
            // email. Any other value, including a missing one, allows them, subject to their own
            // preconditions below.
            if (FunctionClassObj.ExecuteScalarString("SELECT No_Did_SMS FROM CallStatus WHERE Call_Status = '" + SqlEscape(ddlCallStatus.SelectedValue) + "' AND Pid = " + lblprocessid.Text).ToLower() != "true")
            { 
                if (lblDIDMobile_No.Text != "")
                {
                    SendDIDSMS();
                }
                // The DID email needs an address, a positive account id and a positive template
                // id. If any one is missing, nothing is sent.
                if (!string.IsNullOrEmpty(lblEmail_Id.Text) && FunctionClassObj.StringToInt(lblAccount_Id.Text) > 0 && FunctionClassObj.StringToInt(lblEmailTemplate_Id.Text) > 0)
                {
                    SendDIDEmail();
                }
            }

            SendEmail();

            // Stamps the agent's extension row with the database time of this save, but only while
            // an extension is held in the session.
            if (Session["Extention_No"] != null)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE() WHERE Agent_Name = '" + SqlEscape(lblagentName.Text) + "' AND Extention_No = '" + SqlEscape(txtExtensionNo.Text) + "'");
            }
            // SetAutoCallBack runs only when no callback date was entered. isautocall can
            // therefore affect the branch below only if that call left a date in txtCallBackDate.
            bool isautocall = false;
            if (string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                isautocall = SetAutoCallBack();
            }
            else
            {
                // For a manual callback, Map_To_Agent comes from the status configuration, with
                // ISNULL treating a missing value as 0 (not mapped).
                Map_To_Agent.Checked = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WHERE  Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + SqlEscape(ddlCallStatus.SelectedValue) + "'"));
            }
            // The date box is read again here, not reused from the earlier test, because the
            // branch above may have changed its content.
            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                string newCallType = "Telecaller";
                if (isautocall)
                {
                    newCallType = "System callback on disposition";
                }
                // A blank redial number defaults to the main phone number, so the callback always
                // has a number to dial.
                if (string.IsNullOrEmpty(Call_Again_PhoneNo.Text.Trim()))
                {
                    Call_Again_PhoneNo.Text = Phone_No.Text.Trim();
                }
                // The query falls back to 'True' when the status has no CallStatus row. A callback
                // is therefore scheduled when it was set automatically, or when the status
                // explicitly has SetCallBackNotRequired false.
                if (isautocall || !Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("if Exists(SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + SqlEscape(ddlCallStatus.SelectedValue) + "') SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + SqlEscape(ddlCallStatus.SelectedValue) + "' ELSE SELECT 'True' SetCallBackNotRequired")))
                {
                    // Dialed = 'False' puts the row back in the dialing queue. Call_Again_Time
                    // combines the converted date with the hour and minute, for example "date
                    // 09:05". Last_Call_Time uses the web server clock in MM/dd/yyyy HH:mm:ss.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Map_To_Agent='" + Map_To_Agent.Checked + "',Dialed = 'False',Agent_Id = '" + SqlEscape(lblagentName.Text) + "',Call_Again_Time = '" + SqlEscape(FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim())) + " " + SqlEscape(callbacktimeHr.SelectedValue) + ":" + SqlEscape(callbacktimeMm.SelectedValue) + "',Last_Call_Time = '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "',Disposition = '" + SqlEscape(ddlCallStatus.SelectedValue) + "',Call_Again_PhoneNo = '" + SqlEscape(Call_Again_PhoneNo.Text) + "',Call_Again_Type = '" + newCallType + "' WHERE SrNo = '" + lblSrNo.Text + "'");
                }
            }
            else
            {
                // Without a callback date, the row is marked dialed and any pending
                // Call_Again_Time is cleared, so the record is not redialed.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Agent_Id = '" + SqlEscape(lblagentName.Text) + "',Call_Again_Time = NULL,Last_Call_Time = '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "',Disposition = '" + SqlEscape(ddlCallStatus.SelectedValue) + "' WHERE SrNo = '" + lblSrNo.Text + "'");
            }
            if (ddlNewCampaign.SelectedValue != "--Select--")
            {
                // Moving the customer to another campaign first deletes any existing mapping for
                // that customer in the target campaign, then repoints the current rows. This
                // avoids two rows for the same customer there. For example, moving customer 12
                // from campaign 3 to 5 deletes the old 5/12 row, then changes 3/12 to 5/12.
                FunctionClassObj.ExecuteCommand("DELETE Campaign_" + lblprocessid.Text + "_Mapping WHERE Campaign_Id = '" + SqlEscape(ddlNewCampaign.SelectedValue) + "' AND Customer_Id = '" + SqlEscape(Master_Id.Text) + "'; UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Campaign_Id = '" + SqlEscape(ddlNewCampaign.SelectedValue) + "' WHERE Campaign_Id = " + lblCampaignId.Text + " AND Customer_Id = '" + SqlEscape(Master_Id.Text) + "'");
            }
            if (Allow_Agent_Transfer.SelectedValue != "--Select--")
            {
                // A transfer target overwrites the Agent_Id written by the mapping update above,
                // so the transfer wins.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Agent_Id = '" + SqlEscape(Allow_Agent_Transfer.SelectedValue) + "' WHERE SrNo = " + lblSrNo.Text);
            }
            // No_Of_Attempts is raised to the number of log rows for this SrNo but never lowered.
            // For example, 2 attempts with 3 log rows becomes 3, while 4 attempts with 3 rows
            // stays 4.
            int no_of_attempts = FunctionClassObj.ExecuteScalar("SELECT ISNULL(No_Of_Attempts,0) FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text);
            int nooflogcnt = FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + lblprocessid.Text + "_Log WHERE SrNo = " + lblSrNo.Text);
            if (no_of_attempts < nooflogcnt)
            {
                FunctionClassObj.ExecuteReader("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = " + nooflogcnt + " WHERE SrNo = " + lblSrNo.Text);
            }
            // Clears this agent's rows in Check_Duplicate_Dial as the last step of a successful
            // save.
            FunctionClassObj.ExecuteCommand("DELETE FROM Check_Duplicate_Dial WHERE AgentName='" + SqlEscape(lblagentName.Text) + "'");
        }
        catch (Exception ex)
        {
            // Any exception from a query or conversion ends the save here with its message. Steps
            // already run before the exception stay as they were written.
            DisplayMessage(ex.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Validates the dynamic fields of one table type against their form controls. It returns false
    /// on the first failing field, after showing a message and focusing the control. Before
    /// validating, it fills call context labels from the agent's extension.
    /// </summary>
    public bool SaveCheck(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
    {
        // A blank or "0" SrNo is replaced with the SrNo stored on the agent's extension row, and
        // the same value is copied to the session.
        if (string.IsNullOrEmpty(lblSrNo.Text.Trim()) || lblSrNo.Text == "0")
        {
            Session["SrNo"] = lblSrNo.Text = FunctionClassObj.ExecuteScalarString("SELECT SrNo FROM Admin_Extention_Master WHERE Extention_No = '" + SqlEscape(txtExtensionNo.Text) + "'");
        }

        if (string.IsNullOrEmpty(DID_No.Text.Trim()))
        {
            DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + SqlEscape(txtExtensionNo.Text) + "'");
        }
        if (string.IsNullOrEmpty(IVRDigits.Text.Trim()))
        {
            IVRDigits.Text = FunctionClassObj.ExecuteScalarString("SELECT LastIVRDigit FROM Admin_Extention_Master WHERE Extention_No = '" + SqlEscape(txtExtensionNo.Text) + "'");
        }
        // For an incoming call on a predictive campaign, the call details come from the mapping
        // row and the call count is set to "1". Every other case reads them from the extension
        // row.
        if (lblCallMode.Text.Trim() == "incomingcall" && FunctionClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Dial_Mode = 'predictive' AND Campaign_Id = " + lblCampaignId.Text) == 1)
        {
            dtTemp = FunctionClassObj.GetData("SELECT Unique_Id,Call_Connected FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text);
            if (dtTemp.Rows.Count > 0)
            {
                lblUniqueId.Text = dtTemp.Rows[0][0].ToString();
                lblCallConnected.Text = dtTemp.Rows[0][1].ToString();
                lblCallCount.Text = "1";
            }
        }
        else
        {
            dtTemp = FunctionClassObj.GetData("SELECT Call_Connected,Call_Count,Unique_Id FROM Admin_Extention_Master WHERE Extention_No = '" + SqlEscape(txtExtensionNo.Text) + "'");
            if (dtTemp.Rows.Count > 0)
            {
                lblUniqueId.Text = dtTemp.Rows[0]["Unique_Id"].ToString();
                lblCallConnected.Text = dtTemp.Rows[0]["Call_Connected"].ToString();
                lblCallCount.Text = dtTemp.Rows[0]["Call_Count"].ToString();
            }
        }

        // A final fallback for the unique id, since the mapping row above may hold none.
        if (string.IsNullOrEmpty(lblUniqueId.Text.Trim()))
        {
            lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("SELECT Unique_Id FROM Admin_Extention_Master WHERE Extention_No = '" + SqlEscape(txtExtensionNo.Text) + "'");
        }
        // Group drop-downs are checked only for the master table. Each is found on the page as
        // "ddl" plus the group name with spaces removed; for example, "Loan Type" becomes
        // "ddlLoanType". A compulsory group fails when index 0, the no-selection entry, is chosen.
        if (tableType.ToLower() == "master")
        {
            DataTable dtGroupName = FunctionClassObj.GetData("SELECT DISTINCT Group_Name,Is_Compulsory FROM GroupName WHERE Field_Name IS NOT NULL AND Field_Name <> '' AND Pid = " + lblprocessid.Text);
            for (int dr = 0; dr < dtGroupName.Rows.Count; dr++)
            {
                DropDownList1 = (DropDownList)Page.FindControl("ddl" + dtGroupName.Rows[dr]["Group_Name"].ToString().Replace(" ", ""));
                if (DropDownList1 != null)
                {
                    if (dtGroupName.Rows[dr]["Is_Compulsory"].ToString().ToLower() == "true" && DropDownList1.SelectedIndex == 0)
                    {
                        DisplayMessage(dtGroupName.Rows[dr]["Group_Name"].ToString() + " required.");
                        DropDownList1.Focus();
                        return false;
                    }
                }
            }
        }

        for (int dr = 0; dr < paraDt.Rows.Count; dr++)
        {
            // strFieldName holds Field_Description and is used in messages. strFieldDescription
            // holds Field_Name and is used as the control ID for FindControl.
            string strFieldName = paraDt.Rows[dr]["Field_Description"].ToString();
            string strFieldDescription = paraDt.Rows[dr]["Field_Name"].ToString();
            string strFieldType = paraDt.Rows[dr]["Field_Type"].ToString();
            int intFieldLength = FunctionClassObj.StringToInt(paraDt.Rows[dr]["Field_Length"].ToString());
            string strControlType = paraDt.Rows[dr]["Control_Type"].ToString();
            string strGroupName = paraDt.Rows[dr]["Group_Name"].ToString();
            string strGroupValue = "";
            if (tableType.ToLower() == "master")
            {
                // Only master rows carry a Group_Value. Log rows keep an empty one.
                strGroupValue = paraDt.Rows[dr]["Group_Value"].ToString();
            }
            // Convert.ToBoolean throws on an empty or non-boolean value. The exception goes up to
            // the catch in savemycall.
            bool agentEditable = Convert.ToBoolean(paraDt.Rows[dr]["Agent_Editable"].ToString());
            bool allow_null = Convert.ToBoolean(paraDt.Rows[dr]["allow_null"].ToString());


            // A required master field that belongs to a group with an existing drop-down becomes
            // required only when that group's selected value equals the field's Group_Value,
            // ignoring spaces. For example, Group_Value "Home Loan" with "HomeLoan" selected makes
            // it required, while any other selection makes it optional. If no drop-down is found,
            // allow_null keeps its configured value.
            if (paraPlaceHolder.ID == "PlaceHolder_Master" && !allow_null)
            {
                DataTable dtGroupName = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name FROM Process_Master LEFT JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + lblprocessid.Text + " AND Process_Master.Group_Name = '" + SqlEscape(strGroupName) + "'");
                if (dtGroupName.Rows.Count > 0)
                {
                    DropDownList1 = (DropDownList)Page.FindControl("ddl" + dtGroupName.Rows[0]["Group_Name"].ToString().Replace(" ", ""));
                    if (DropDownList1 != null)
                    {
                        allow_null = true;
                        if (!string.IsNullOrEmpty(DropDownList1.SelectedValue))
                        {
                            if (DropDownList1.SelectedValue.Replace(" ", "") == strGroupValue.Replace(" ", ""))
                            {
                                allow_null = false;
                            }
                        }
                    }
                }
            }
            // Date format is checked for every date field, editable or not, but only when the box
            // is non-empty.
            if (strControlType == "Date Time Picker")
            {
                TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldDescription);
                if (TextBox1 != null)
                {
                    if (TextBox1.Text.Trim() != string.Empty)
                    {
                        if (!FunctionClassObj.IsDate(TextBox1.Text))
                        {
                            DisplayMessage(strFieldName + " is not in valid format.");
                            TextBox1.Focus();
                            return false;
                        }
                    }
                }
            }

            // StringToPhoneNo returning an empty string marks the entry as invalid. An empty box
            // is allowed here, and whether it is required is decided below.
            if (strControlType == "Text Box" && strFieldType == "Phone No")
            {
                TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldDescription);
                if (TextBox1 != null)
                {
                    if ((!string.IsNullOrEmpty(TextBox1.Text.Trim()) && string.IsNullOrEmpty(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()))))
                    {
                        DisplayMessage(strFieldName + " Not a valid Phone No");
                        TextBox1.Focus();
                        return false;
                    }
                }
            }
            // Required and length checks apply only to fields the agent can edit.
            if (agentEditable)
            {
                if (!allow_null)
                {
                    if (strControlType == "Text Box")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldDescription);
                        if (TextBox1 != null)
                        {
                            // Text types count as blank when nothing remains after removing single
                            // quotes. For other types the value is read as a decimal, so a
                            // required numeric field holding 0 is reported as blank.
                            if (strFieldType == "Varchar" || strFieldType == "EMail" || strFieldType == "nVarchar")
                            {
                                if (TextBox1.Text.Replace("'", "") == "")
                                {
                                    DisplayMessage(strFieldName + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                if (FunctionClassObj.StringToDecimal(TextBox1.Text) == 0)
                                {
                                    DisplayMessage(strFieldName + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                    else if (strControlType == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(strFieldDescription);
                        if (DropDownList1 != null)
                        {
                            // Index 0 is taken as the unselected entry of the drop-down.
                            if (DropDownList1.SelectedIndex == 0)
                            {
                                DisplayMessage(strFieldName + " can not be left blank");
                                DropDownList1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (strControlType == "List Box")
                    {
                        ListBox1 = (ListBox)paraPlaceHolder.FindControl(strFieldDescription);
                        if (ListBox1 != null)
                        {
                            if (ListBox1.SelectedValue == "")
                            {
                                DisplayMessage(strFieldName + " can not be left blank");
                                ListBox1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (strControlType == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(strFieldDescription);
                        if (RadioButtonList1 != null)
                        {
                            if (RadioButtonList1.SelectedValue == "")
                            {
                                DisplayMessage(strFieldName + " can not be left blank");
                                RadioButtonList1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (strControlType == "Date Time Picker")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldDescription);
                        if (TextBox1 != null)
                        {
                            // A required date fails whenever IsDate rejects the text, which is how
                            // an empty box is caught here.
                            if (!FunctionClassObj.IsDate(TextBox1.Text))
                            {
                                DisplayMessage(strFieldName + " can not be left blank");
                                TextBox1.Focus();
                                return false;
                            }
                        }
                    }
                }
                // Length limits apply to editable fields whether required or not. Date pickers
                // have no length check, and a length of 0 or less disables the check.
                if (intFieldLength > 0)
                {
                    if (strControlType == "Text Box")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldDescription);
                        if (TextBox1 != null)
                        {
                            if (strFieldType == "Varchar" || strFieldType == "EMail" || strFieldType == "nVarchar")
                            {
                                if (intFieldLength > 0 && TextBox1.Text.Length > intFieldLength)
                                {
                                    DisplayMessage(strFieldName + " can not be greater than " + intFieldLength.ToString() + " character(s).");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                    else if (strControlType == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(strFieldDescription);
                        if (DropDownList1 != null)
                        {
                            // For list-type controls the length of the selected value is compared,
                            // not the displayed text.
                            if (DropDownList1.SelectedValue.ToString().Length > intFieldLength)
                            {
                                DisplayMessage(strFieldName + " can not be greater than " + intFieldLength.ToString() + " character(s).");
                                DropDownList1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (strControlType == "List Box")
                    {
                        ListBox1 = (ListBox)paraPlaceHolder.FindControl(strFieldDescription);
                        if (ListBox1 != null)
                        {
                            if (ListBox1.SelectedValue.ToString().Length > intFieldLength)
                            {
                                DisplayMessage(strFieldName + " can not be greater than " + intFieldLength.ToString() + " character(s).");
                                ListBox1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (strControlType == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(strFieldDescription);
                        if (RadioButtonList1 != null)
                        {
                            if (RadioButtonList1.SelectedValue.ToString().Length > intFieldLength)
                            {
                                DisplayMessage(strFieldName + " can not be greater than " + intFieldLength.ToString() + " character(s).");
                                RadioButtonList1.Focus();
                                return false;
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Writes the selected value of each group drop-down into the master record's SAN_ column for
    /// that group. It runs after the master save so the record for Master_Id exists.
    /// </summary>
    protected void SaveGroupData()
    {
        string sb = string.Empty;

        DataTable dtGroupName = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,GroupName.Field_Name FROM Process_Master JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + lblprocessid.Text);
        foreach (DataRow item in dtGroupName.Rows)
        {
            DropDownList1 = (DropDownList)Page.FindControl("ddl" + item["Group_Name"].ToString().Replace(" ", ""));
            if (DropDownList1 != null)
            {
                if (DropDownList1.SelectedIndex > 0)
                {
                    // Each selected group adds "SAN_<Field_Name> = 'value'," to the list. The
                    // trailing comma is closed by the Phone_No assignment appended in the update
                    // below.
                    sb += "SAN_" + item["Field_Name"].ToString() + " = '" + SqlEscape(DropDownList1.SelectedValue.ToString()) + "',";
                }
            }
        }

        // When no group has a selection beyond index 0, the list stays empty and no update is run.
        if (!string.IsNullOrEmpty(sb))
        {
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET " + sb + "Phone_No='" + SqlEscape(Phone_No.Text) + "' WHERE Master_Id = '" + SqlEscape(Master_Id.Text) + "'");
        }
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a single-quoted SQL literal; for
    /// example, O'Brien becomes O''Brien. A null input is returned as null.
    /// </summary>
    private static string SqlEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
    #endregion
}
