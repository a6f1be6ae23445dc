/*
 * Validates and saves a call disposition for the agent's extension, then runs follow-up
 * notifications and a database procedure. savemycall drives the flow. It loads the extension's
 * current call row into dtExtentionMaster and checks call state, duplicates, sub disposition,
 * callback date and time, branch and attachments. It calls ExternalData to pull values from hidden
 * fields and SaveCheck to validate the dynamic Master and Log fields, then saves. SaveCheck reads
 * Rows[0] of dtExtentionMaster, so savemycall must load that table first, and SaveCheck can
 * overwrite lblSrNo, which later decides whether a new campaign serial number is allocated. Each
 * failed check reports through DisplayMessage and stops the save by returning false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Returns true only when every check passes and every save step finishes; a SaveFrom of
    /// "Transfer" skips the on-call guard below.
    /// </summary>
    public bool savemycall(string SaveFrom)
    {
        try
        {
            // Reads the live state of this extension. W_Time adds the seconds spent so far in
            // wrapup when CRM_State is Wrapup, and otherwise adds a DATEDIFF of zero: a stored
            // W_TIME of 30 with State_Time 20 seconds ago gives 50. ENDTime uses date style 101
            // plus time style 108, i.e. mm/dd/yyyy hh:mi:ss.
            dtExtentionMaster = FunctionClassObj.GetData("SELECT ext_hangup_cause,CONVERT(Varchar,CASE WHEN CRM_State = 'Wrapup' THEN GETDATE() ELSE GETDATE() END,101) +' ' + CONVERT(Varchar,CASE WHEN CRM_State = 'Wrapup' THEN GETDATE() ELSE GETDATE() END,108) ENDTime,CRM_State,State, Call_Connected,Call_Count,Unique_Id,SrNo,DID_No,LastIVRDigit,Unique_Id ,R_Time,H_Time,D_Time,ISNULL(W_TIME,0) + DATEDIFF(SS,CASE WHEN CRM_State = 'Wrapup' THEN State_Time ELSE GETDATE() END,GETDATE()) W_Time FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            // When the process disposes on wrapup, a save that is not a transfer is refused only
            // when CRM_State is neither wrapup nor idle and State is neither wrap nor idle, case
            // ignored; if the extension has no row, this guard is skipped.
            if (FunctionClassObj.StringToInt(dtProcess.Rows[0]["Dispose_Call_On_Wrapup"].ToString()) == 1 && SaveFrom != "Transfer" && dtExtentionMaster.Rows.Count > 0 && dtExtentionMaster.Rows[0]["CRM_State"].ToString().ToLower() != "wrapup" && dtExtentionMaster.Rows[0]["CRM_State"].ToString().ToLower() != "idle"  && dtExtentionMaster.Rows[0]["State"].ToString().ToLower() != "wrap" && dtExtentionMaster.Rows[0]["State"].ToString().ToLower() != "idle")
            {
                DisplayMessage("First hangup the call to dispose it.You can not dispose a call when on call.");
                return false;
            }
            GetProcessMasterLog("");
            // Unless the process allows duplicate numbers, the phone number must not appear on any
            // other Master record; the current Master_Id is excluded, so re-saving an existing
            // record passes.
            if (!FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Duplicate_No_In_Process"].ToString()))
            {
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "' AND Master_Id != '" + Master_Id.Text.Replace("'", "''") + "'") > 0)
                {
                    DisplayMessage("Phone No already Exists.");
                    Phone_No.Focus();
                    return false;
                }
            }
            // Hidden-field values are applied first so that the sub disposition and callback
            // checks below see them.
            ExternalData();
            if (Sub_Disposition_Required.Checked && ddlSubDisposition.SelectedIndex <= 0)
            {
                DisplayMessage("Sub disposition Required.");
                Sub_Disposition_Required.Focus();
                return false;
            }
            // Call statuses flagged IsSetCallBack in CallStatus for this process require a
            // callback date.
            if (FunctionClassObj.ExecuteScalarString("SELECT IsSetCallBack FROM CallStatus WHERE pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'").ToLower() == "true")
            {
                if (string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
                {
                    DisplayMessage("Call Back Date can not be left blank.");
                    txtCallBackDate.Focus();
                    return false;
                }
            }
            if ( !string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) && !FunctionClassObj.IsDate(txtCallBackDate.Text.Trim()))
            {
                DisplayMessage("Call Back Date is not in valid format.");
                txtCallBackDate.Focus();
                return false;
            }
            // Callback rules run only for a non-empty, visible date; otherwise the date and both
            // time lists are cleared, so a hidden date box never passes a callback to
            // AfterSaveUpdate.
            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) && txtCallBackDate.Visible)
            {
                DataTable dt = FunctionClassObj.GetData("SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id =" + FunctionClassObj.StringToInt(lblCampaignId.Text));
                if (dt.Rows.Count > 0)
                {
                    // Times are compared in minutes since midnight: a 14:30 callback gives
                    // 14*60+30 = 870, and a campaign window of 09:00 to 18:00 gives 540 and 1080,
                    // so it passes; both ends of the window are inclusive.
                    int hour = FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue) * 60 + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue);
                    int FromHour = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][0].ToString()))) * 60 + (FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][0].ToString())));
                    int ToHour = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][1].ToString()))) * 60 + (FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][1].ToString())));
                    if ((hour < FromHour) || (hour > ToHour))
                    {
                        DisplayMessage("Call Back time should be from " + dt.Rows[0][0].ToString() + " to " + dt.Rows[0][1].ToString() + ".");
                        callbacktimeHr.Focus();
                        return false;
                    }
                }
                // The database server clock decides: a negative DATEDIFF in seconds means the
                // chosen date and time have already passed.
                if (FunctionClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,GETDATE(),'" + (FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue).Replace("'", "''") + "') ") < 0)
                {
                    DisplayMessage("Call Back time should be greater than current time.");
                    txtCallBackDate.Focus();
                    return false;
                }

                string holidaydateyesorno;
                holidaydateyesorno = "";
                // A date listed in HOLIDAY_MASTER returns its description, which is shown in the
                // message; an empty result means the date is not a holiday.
                holidaydateyesorno = FunctionClassObj.ExecuteScalarString("SELECT Holiday_Desc FROM HOLIDAY_MASTER WHERE HOLIDAY_DATE='" + (FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + "").Replace("'", "''") + "'");
                if (holidaydateyesorno != "")
                {
                    DisplayMessage("Callback date is " + holidaydateyesorno + ".Please select another date !");
                    txtCallBackDate.Focus();
                    return false;
                }
                // Caps callbacks mapped to this agent at 12 per hour. The query counts this
                // agent's Map_To_Agent rows whose Call_Again_Time falls on the same date and hour,
                // so with 12 already booked in the 15:00 hour, any slot from 15:00 to 15:59 is
                // refused.
                if (FunctionClassObj.ExecuteScalar("select Count(*) from Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping WITH(NOLOCK) WHERE DATEPART(HOUR,Call_Again_Time)=DATEPART(HOUR,'" + (FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue).Replace("'", "''") + "') AND CONVERT(DATE,Call_Again_time)='" + (FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + "").Replace("'", "''") + "' AND Map_To_Agent=1 AND Agent_Id='" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "'") >= 12)
                {
                    DisplayMessage("You have crossed callback limit(12),please select another hour for callback.");
                    callbacktimeHr.Focus();
                    return false;
                }
            }
            else
            {
                txtCallBackDate.Text = "";
                // Index -1 clears the selection of both time lists.
                callbacktimeMm.SelectedIndex=callbacktimeHr.SelectedIndex = -1;
            }
            // Index 0 is treated as no branch chosen.
            if (FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["IsBranch_Mandatory"].ToString()) && SANBranch_Master.SelectedIndex == 0)
            {
                DisplayMessage("Branch Name Required.");
                SANBranch_Master.Focus();
                return false;
            }
            // Only when the attachment link is shown and marked mandatory must at least one
            // attachment row exist for this Master_Id.
            if (lnkAttachements.Visible && Attachment_Mandatory.Checked)
            {
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Attachement WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id.Text)) <= 0)
                {
                    DisplayMessage("Attachment mandatory.");
                    lnkAttachements.Focus();
                    lnkAttachements.ForeColor = Color.Red;
                    return false;
                }
            }
            // Dynamic field checks run only for processes without Auto_Save; the Log check is
            // skipped when the Master check has already failed, because || short-circuits.
            if (!Convert.ToBoolean(dtProcess.Rows[0]["Auto_Save"]))
            {
                if ((!SaveCheck(dtProcessMaster, PlaceHolder_Master, "Master")) || (!SaveCheck(dtProcessLog, PlaceHolder_Log, "Log")))
                {
                    return false;
                }
            }
            // A record that has a serial number but no Master_Id is linked to its customer, first
            // through Customer_Id in the campaign mapping and then by matching the normalised
            // phone number.
            if (FunctionClassObj.StringToInt(lblSrNo.Text) > 0 && FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
            {
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Customer_Id FROM Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping WHERE SrNo=" + FunctionClassObj.StringToInt(lblSrNo.Text));
                if (FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
                    Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master WHERE Phone_No='" + (FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()) + "").Replace("'", "''") +"'");
            }
            // The Master record is saved before the group data and the serial allocation, and both
            // of those use Master_Id.
            SaveUpdateData(dtProcessMaster, PlaceHolder_Master, "Master");
            SaveGroupData();
            // SaveCheck may already have filled lblSrNo from the extension row; a new campaign
            // serial number is allocated only while it is still zero, and it is kept in both the
            // label and Session.
            if (FunctionClassObj.StringToInt(lblSrNo.Text) == 0)
            {
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }
            else if (FunctionClassObj.ExecuteScalar("SELECT Customer_Id FROM Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping WHERE SrNo=" + FunctionClassObj.StringToInt(lblSrNo.Text)) <= 0 && lblSrNo.Text == "")
            {
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }
            // The Log row is written after SrNo has been settled.
            SaveUpdateData(dtProcessLog, PlaceHolder_Log, "Log");
            if (!string.IsNullOrEmpty(lblEmailId.Text))
            {
                SendByEmail(dtProcessMaster, dtProcessLog);
                // Clearing lblEmailId means the next save skips this email unless it is set again.
                lblEmailId.Text = string.Empty;
            }
            SendSMS();
            // A status flagged No_Did_SMS suppresses the DID SMS and the DID email; SendSMS and
            // SendEmail run either way.
            if (FunctionClassObj.ExecuteScalarString("SELECT No_Did_SMS FROM CallStatus WHERE Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text)).ToLower() != "true")
            {
                if (lblDIDMobile_No.Text != "")
                {
                    SendDIDSMS();
                }
                // The DID email needs an address plus a positive account id and template id.
                if (!string.IsNullOrEmpty(lblEmail_Id.Text) && FunctionClassObj.StringToInt(lblAccount_Id.Text) > 0 && FunctionClassObj.StringToInt(lblEmailTemplate_Id.Text) > 0)
                {
                    SendDIDEmail();
                }
            }
            SendEmail();
            // A blank call-again number defaults to the record's phone number before it goes to
            // AfterSaveUpdate.
            if (string.IsNullOrEmpty(Call_Again_PhoneNo.Text.Trim()))
            {
                Call_Again_PhoneNo.Text = Phone_No.Text.Trim();
            }
            // Hands the outcome to the AfterSaveUpdate procedure. The callback is sent as the
            // ConvertMdy date plus hh:mm, or as SQL NULL when no date is set. The transfer target
            // is empty when Allow_Agent_Transfer is at index 0, and text values have their quotes
            // doubled.
            FunctionClassObj.ExecuteCommand("EXEC AfterSaveUpdate " + FunctionClassObj.StringToInt(lblprocessid.Text) + "," + FunctionClassObj.StringToInt(ddlNewCampaign.SelectedValue) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(lblSrNo.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text) + "," + FunctionClassObj.StringToInt(lblLogId.Text) + ",'" + ddlCallStatus.SelectedValue.Replace("'", "''") + "','" + txtExtensionNo.Text.Replace("'", "''") + "','" + lblagentName.Text.Replace("'", "''") + "'," + ((!string.IsNullOrEmpty(txtCallBackDate.Text.Trim())) ? "'" + (FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue).Replace("'", "''") + "'" : "NULL") + ",'" + Call_Again_PhoneNo.Text.Replace("'", "''") + "','" + (Allow_Agent_Transfer.SelectedIndex > 0 ? Allow_Agent_Transfer.SelectedValue.Replace("'", "''") : "") +  "','" + Convert.ToString(sHangupCauseCode).Replace("'", "''") + "'");

            return true;
        }
        catch (Exception ex)
        {
            // Any exception is reported by its message and the save returns false; this method
            // does not undo the steps that ran before the exception.
            DisplayMessage(ex.Message);
            return false;
        }
    }
    /// <summary>
    /// Copies callback and sub disposition values from the hidden fields into the visible controls.
    /// HidCallback is split on a space into date and time, dashes in the date become slashes, and a
    /// one-digit hour or minute is zero padded, so a time of 9:5 selects hour 09 and minute 05. The
    /// callback is applied when the date box is empty or the hidden value is set; an empty hidden
    /// value then writes empty text.
    /// </summary>
    private void ExternalData()
    {
        if (txtCallBackDate.Text == "" || HidCallback.Value != "")
        {
            string[] strCallback = HidCallback.Value.Split(' ');
            txtCallBackDate.Text = strCallback[0].Replace("-", "/");
            // A date without a time part leaves both time lists unchanged.
            if (strCallback.Length > 1)
            {
                string[] strCallbackTime = strCallback[1].Split(':');
                if (strCallbackTime[0].Length > 1)
                {
                    callbacktimeHr.SelectedValue = strCallbackTime[0];
                }
                else
                {
                    callbacktimeHr.SelectedValue = "0" + strCallbackTime[0];
                }
                if (strCallbackTime[1].Length > 1)
                {
                    callbacktimeMm.SelectedValue = strCallbackTime[1];
                }
                else
                {
                    callbacktimeMm.SelectedValue = "0" + strCallbackTime[1];
                }
            }
        }
        // Applied when no sub disposition is selected or the hidden value is set; an empty hidden
        // value then selects the empty value.
        if (ddlSubDisposition.SelectedIndex <= 0 || HidSubDisposition.Value != "")
        {
            ddlSubDisposition.SelectedValue = HidSubDisposition.Value;
        }
    }
    /// <summary>
    /// Validates the dynamic fields listed in paraDt against the controls inside paraPlaceHolder
    /// and returns false at the first failure, after focusing that control. Before validating, it
    /// fills SrNo, DID number, IVR digits, unique id, connected flag and call count from the call
    /// data. A tableType of "master" adds the compulsory group dropdown checks and reads the
    /// per-field Group_Value column.
    /// </summary>
    public bool SaveCheck(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
    {
        // A blank or zero serial number is taken from the extension row and is also stored in
        // Session.
        if (string.IsNullOrEmpty(lblSrNo.Text.Trim()) || lblSrNo.Text == "0")
        {
            Session["SrNo"] = lblSrNo.Text = dtExtentionMaster.Rows[0]["SrNo"].ToString();
        }
        if (string.IsNullOrEmpty(DID_No.Text.Trim()))
        {
            DID_No.Text = dtExtentionMaster.Rows[0]["DID_No"].ToString();
        }
        if (string.IsNullOrEmpty(IVRDigits.Text.Trim()))
        {
            IVRDigits.Text = dtExtentionMaster.Rows[0]["LastIVRDigit"].ToString();
        }
        // For incoming calls on a predictive process, the unique id and connected flag come from
        // the campaign mapping row for this SrNo, and the call count is set to 1; other calls take
        // all three values from the extension row.
        if (lblCallMode.Text.Trim() == "incomingcall" && dtProcess.Rows[0]["Dial_Mode"].ToString().ToLower() == "predictive")
        {
            dtTemp = FunctionClassObj.GetData("SELECT Unique_Id,Call_Connected FROM Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping WITH(NOLOCK) WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
            if (dtTemp.Rows.Count > 0)
            {
                lblUniqueId.Text = dtTemp.Rows[0][0].ToString();
                lblCallConnected.Text = dtTemp.Rows[0][1].ToString();
                lblCallCount.Text = "1";
            }
        }
        else if (dtExtentionMaster.Rows.Count>0)
        {
            lblUniqueId.Text = dtExtentionMaster.Rows[0]["Unique_Id"].ToString();
            lblCallConnected.Text = dtExtentionMaster.Rows[0]["Call_Connected"].ToString();
            lblCallCount.Text = dtExtentionMaster.Rows[0]["Call_Count"].ToString();
        }
        // Falls back to the extension's unique id when the mapping row was missing or had none.
        if (string.IsNullOrEmpty(lblUniqueId.Text.Trim()))
        {
            lblUniqueId.Text = dtExtentionMaster.Rows[0]["Unique_Id"].ToString();
        }
        if (tableType.ToLower() == "master")
        {
            DataTable dtTemp = FunctionClassObj.GetData("SELECT DISTINCT Group_Name,Is_Compulsory FROM GroupName WITH(NOLOCK) WHERE Field_Name IS NOT NULL AND Field_Name <> '' AND Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text));
            for (int intLoop = 0; intLoop < dtTemp.Rows.Count; intLoop++)
            {
                // Group dropdown ids are "ddl" plus the group name without spaces, so group "Loan
                // Type" maps to ddlLoanType; groups with no such control are skipped, and a
                // compulsory one left at index 0 fails.
                DropDownList1 = ((DropDownList)Page.FindControl("ddl" + (dtTemp.Rows[intLoop]["Group_Name"].ToString()).Replace(" ", "")));
                if (DropDownList1 != null && dtTemp.Rows[intLoop]["Is_Compulsory"].ToString().ToLower() == "true" && DropDownList1.SelectedIndex == 0)
                {
                    DisplayMessage(dtTemp.Rows[intLoop]["Group_Name"].ToString() + " required.");
                    DropDownList1.Focus();
                    return false;
                }
            }
        }
        for (int intLoop = 0; intLoop < paraDt.Rows.Count; intLoop++)
        {
            string fieldDescription = paraDt.Rows[intLoop]["Field_Description"].ToString();
            string fieldName = paraDt.Rows[intLoop]["Field_Name"].ToString();
            string fieldType = paraDt.Rows[intLoop]["Field_Type"].ToString();
            int fieldLength = FunctionClassObj.StringToInt(paraDt.Rows[intLoop]["Field_Length"].ToString());
            string controlType = paraDt.Rows[intLoop]["Control_Type"].ToString();
            string groupName = paraDt.Rows[intLoop]["Group_Name"].ToString();
            string groupValue = "";
            if (tableType.ToLower() == "master")
            {
                groupValue = paraDt.Rows[intLoop]["Group_Value"].ToString();
            }
            // Agent_Editable and allow_null must hold text that Convert.ToBoolean accepts, such as
            // True or False.
            bool agentEdit = Convert.ToBoolean(paraDt.Rows[intLoop]["Agent_Editable"].ToString());
            bool allowNull = Convert.ToBoolean(paraDt.Rows[intLoop]["allow_null"].ToString());
            // For required Master fields whose group has a dropdown on the page, the requirement
            // becomes conditional: the field is required only when the dropdown's value equals the
            // field's Group_Value, spaces ignored. With Group_Value "Home Loan" and the dropdown
            // on "HomeLoan", the field is required; with any other value it may stay blank.
            if (paraPlaceHolder.ID == "PlaceHolder_Master" && allowNull == false)
            {
                DataTable dtTemp = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name FROM Process_Master WITH(NOLOCK) LEFT JOIN GroupName WITH(NOLOCK) ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Process_Master.Group_Name = '" + groupName.Replace("'", "''") + "'");
                if (dtTemp.Rows.Count > 0)
                {
                    DropDownList1 = ((DropDownList)Page.FindControl("ddl" + (dtTemp.Rows[0]["Group_Name"].ToString()).Replace(" ", "")));
                    if (DropDownList1 != null)
                    {
                        allowNull = true;
                        if (!string.IsNullOrEmpty(DropDownList1.SelectedValue) && DropDownList1.SelectedValue.Replace(" ", "") == groupValue.Replace(" ", ""))
                        {
                            allowNull = false;
                        }
                    }
                }
            }
            // Format checks apply to every field, editable or not, and an empty date passes here.
            if (controlType == "Date Time Picker")
            {
                TextBox1 = ((TextBox)paraPlaceHolder.FindControl(fieldName));
                if (TextBox1 != null && TextBox1.Text.Trim() != string.Empty && !FunctionClassObj.IsDate(TextBox1.Text))
                {
                    DisplayMessage(fieldDescription + " is not in valid format.");
                    TextBox1.Focus();
                    return false;
                }
            }
            if (controlType == "Text Box" && fieldType == "Phone No")
            {
                TextBox1 = ((TextBox)paraPlaceHolder.FindControl(fieldName));
                // A phone number that StringToPhoneNo turns into an empty string is rejected,
                // while blank input is allowed here.
                if (TextBox1 != null && !string.IsNullOrEmpty(TextBox1.Text.Trim()) && string.IsNullOrEmpty(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())))
                {
                    DisplayMessage(fieldDescription + " Not a valid Phone No");
                    TextBox1.Focus();
                    return false;
                }
            }
            // Required and length checks apply only to fields the agent may edit.
            if (agentEdit)
            {
                if (!allowNull)
                {
                    if (controlType == "Text Box")
                    {
                        TextBox1 = ((TextBox)paraPlaceHolder.FindControl(fieldName));
                        if (TextBox1 != null)
                        {
                            // Text types count as blank when nothing remains after removing
                            // quotes, so a value made only of quotes is blank; other types go
                            // through StringToDecimal, where a value of 0 also counts as blank.
                            if (fieldType == "Varchar" || fieldType == "EMail" || fieldType == "nVarchar")
                            {
                                if (TextBox1.Text.Replace("'", "") == "")
                                {
                                    DisplayMessage(fieldDescription + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                            else if (FunctionClassObj.StringToDecimal(TextBox1.Text) == 0)
                            {
                                DisplayMessage(fieldDescription + " can not be left blank");
                                TextBox1.Focus();
                                return false;
                            }
                        }
                    }
                    else if (controlType == "Combo Box")
                    {
                        DropDownList1 = ((DropDownList)paraPlaceHolder.FindControl(fieldName));
                        // Index 0 is the unselected entry of a combo box.
                        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
                        {
                            DisplayMessage(fieldDescription + " can not be left blank");
                            DropDownList1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "List Box")
                    {
                        ListBox1 = ((ListBox)paraPlaceHolder.FindControl(fieldName));
                        if (ListBox1 != null && ListBox1.SelectedValue == "")
                        {
                            DisplayMessage(fieldDescription + " can not be left blank");
                            ListBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Radio Button")
                    {
                        RadioButtonList1 = ((RadioButtonList)paraPlaceHolder.FindControl(fieldName));
                        if (RadioButtonList1 != null && RadioButtonList1.SelectedValue == "")
                        {
                            DisplayMessage(fieldDescription + " can not be left blank");
                            RadioButtonList1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Date Time Picker")
                    {
                        TextBox1 = ((TextBox)paraPlaceHolder.FindControl(fieldName));
                        if (TextBox1 != null && !FunctionClassObj.IsDate(TextBox1.Text))
                        {
                            DisplayMessage(fieldDescription + " can not be left blank");
                            TextBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Time")
                    {
                        // Time fields use two dropdowns, named HH_ and MM_ plus the field name,
                        // and count as blank only when both are at index 0.
                        DropDownList1 = ((DropDownList)paraPlaceHolder.FindControl("MM_" + fieldName));
                        var ddlHH = ((DropDownList)paraPlaceHolder.FindControl("HH_" + fieldName));
                        if (DropDownList1 != null && ddlHH!=null && DropDownList1.SelectedIndex == 0 && ddlHH.SelectedIndex==0)
                        {
                            DisplayMessage(fieldDescription + " can not be left blank");
                            DropDownList1.Focus();
                            return false;
                        }
                    }
                }
                // Length limits apply only when Field_Length is positive. For text boxes only the
                // text types are measured, and list-style controls compare the length of the
                // selected value.
                if (fieldLength > 0)
                {
                    if (controlType == "Text Box")
                    {
                        TextBox1 = ((TextBox)paraPlaceHolder.FindControl(fieldName));
                        if (TextBox1 != null && (fieldType == "Varchar" || fieldType == "EMail" || fieldType == "nVarchar") && (fieldLength > 0 && TextBox1.Text.Length > fieldLength))
                        {
                            DisplayMessage(fieldDescription + " can not be greater than " + fieldLength.ToString() + " character(s).");
                            TextBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Combo Box")
                    {
                        DropDownList1 = ((DropDownList)paraPlaceHolder.FindControl(fieldName));
                        if (DropDownList1 != null && DropDownList1.SelectedValue.ToString().Length > fieldLength)
                        {
                            DisplayMessage(fieldDescription + " can not be greater than " + fieldLength.ToString() + " character(s).");
                            DropDownList1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "List Box")
                    {
                        ListBox1 = ((ListBox)paraPlaceHolder.FindControl(fieldName));
                        if (ListBox1 != null && ListBox1.SelectedValue.ToString().Length > fieldLength)
                        {
                            DisplayMessage(fieldDescription + " can not be greater than " + fieldLength.ToString() + " character(s).");
                            ListBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Radio Button")
                    {
                        RadioButtonList1 = ((RadioButtonList)paraPlaceHolder.FindControl(fieldName));
                        if (RadioButtonList1 != null && RadioButtonList1.SelectedValue.ToString().Length > fieldLength)
                        {
                            DisplayMessage(fieldDescription + " can not be greater than " + fieldLength.ToString() + " character(s).");
                            RadioButtonList1.Focus();
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Writes each group dropdown selection to its SAN_ column on the Master row, leaving out
    /// unselected or missing dropdowns. Each pair ends with a comma, which the trailing Phone_No
    /// assignment absorbs: two selected groups give SET SAN_a = 'x', SAN_b = 'y', Phone_No = '...'.
    /// When no dropdown is selected, no update runs.
    /// </summary>
    protected void SaveGroupData()
    {
        String updateCommand = String.Empty;
        DataTable dtTemp = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,GroupName.Field_Name FROM Process_Master WITH(NOLOCK) JOIN GroupName WITH(NOLOCK) ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text));
        foreach (DataRow dr in dtTemp.Rows)
        {
            DropDownList1 = ((DropDownList)Page.FindControl("ddl" + (dr["Group_Name"].ToString()).Replace(" ", "")));
            if (DropDownList1 != null && DropDownList1.SelectedIndex > 0)
            {
                updateCommand = updateCommand + "SAN_" + dr["Field_Name"].ToString() + " = '" + DropDownList1.SelectedValue.ToString().Replace("'", "''") + "',";
            }
        }
        if (!string.IsNullOrEmpty(updateCommand))
        {
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master SET " + updateCommand + " Phone_No='" + Phone_No.Text.Replace("'", "''") + "' WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
        }
    }
}
