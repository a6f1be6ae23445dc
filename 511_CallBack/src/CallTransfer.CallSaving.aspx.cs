/*
 * Validates and saves an agent's call disposition, and clears the agent's call state when a call
 * is stopped. btnStop_Click runs only when the session has no phone number or the call mode is
 * "alternateno". It wipes the session call keys, resets the agent's extension row and redirects to
 * the waiting page. savemycall first calls ExternalData, which copies callback and sub-disposition
 * values from hidden fields into the visible controls. It then runs its checks and saves master
 * data, group data and the log, and finally updates the campaign mapping row keyed by lblSrNo. The
 * order matters because the mapping and log writes use the Master_Id and SrNo values resolved by
 * the earlier steps.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Drawing;
using AjaxControlToolkit;

using Newtonsoft.Json;
public partial class CallTransfer : MyDataPage
{
    protected void btnStop_Click(object sender, EventArgs e)
    {
        // Nothing happens on the normal path: a live call with a session phone number in any other
        // call mode is left alone.
        if (Session["Phone_No"] == null || lblCallMode.Text == "alternateno")
        {
            // The chained assignment sets every listed session key to null in one statement, so no
            // earlier call context survives into CallWaiting.aspx.
            Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
            // Clears caller, unique id, recording and IVR columns on this extension's row and sets
            // SrNo to 0. Single quotes in the extension text are doubled so it fits inside the SQL
            // literal.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Unique_Id = NULL,SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            // Passing true ends the response, so no code after the redirect runs for this request.
            Response.Redirect("CallWaiting.aspx", true);
        }
    }
    #region Save Record

    /// <summary>
    /// Returns true only when every check passes and every write finishes. Any exception is shown
    /// through DisplayMessage and returns false, but writes made before the exception stay in
    /// place.
    /// </summary>
    public bool savemycall()
    {
        try
        {
            if (((TextBox)Page.FindControl("Customer_Date_Of_Year")) != null) { ((TextBox)Page.FindControl("Customer_Date_Of_Year")).Text = "";}
            if (((TextBox)Page.FindControl("Customer_Address_PinCode")) != null) { ((TextBox)Page.FindControl("Customer_Address_PinCode")).Text = "";}
            
            // With Dispose_Call_On_Wrapup set to 1, saving is blocked only when CRM_State is
            // neither wrapup nor idle and State is also neither wrap nor idle. For example,
            // CRM_State "incall" with State "wrap" still passes. If no extension row is found, the
            // check is skipped.
            if (FunctionClassObj.StringToInt(dtProcess.Rows[0]["Dispose_Call_On_Wrapup"].ToString()) == 1)
            {
                DataTable dt = FunctionClassObj.GetData("SELECT CRM_State,State FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0]["CRM_State"].ToString().ToLower() != "wrapup" && dt.Rows[0]["CRM_State"].ToString().ToLower() != "idle" && dt.Rows[0]["State"].ToString().ToLower() != "wrap" && dt.Rows[0]["State"].ToString().ToLower() != "idle")
                    {
                        DisplayMessage("First hangup the call to dispose it.You can not dispose a call when on call.");
                        return false;
                    }
                }

            }
            // The ViewState copies are used when present. The fallback queries differ: master
            // fields are limited to Agent_Visible = 1, while log fields are not.
            if (ViewState["dtProcessMaster"] != null)
            {
                dtProcessMaster = (DataTable)ViewState["dtProcessMaster"];
            }
            else
            {
                dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
            }
            if (ViewState["dtProcessLog"] != null)
            {
                dtProcessLog = (DataTable)ViewState["dtProcessLog"];
            }
            else
            {
                dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + lblprocessid.Text + " ORDER BY Order_No");
            }
            // When the process disallows duplicate numbers, other master rows with the same phone
            // are counted, excluding the current Master_Id, so re-saving an existing record does
            // not match itself.
            if (!FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Duplicate_No_In_Process"].ToString()))
            {
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "' AND Master_Id != '" + FunctionClassObj.StringToInt(Master_Id.Text) + "'") > 0)
                {
                    DisplayMessage("Phone No already Exists.");

                    Phone_No.Focus();
                    return false;
                }
            }
            // ExternalData must run before the callback checks below because it can overwrite
            // txtCallBackDate and both time dropdowns.
            ExternalData();
            if (Sub_Disposition_Required.Checked && ddlSubDisposition.SelectedIndex <= 0)
            {
                DisplayMessage("Sub disposition Required.");
                Sub_Disposition_Required.Focus();
                return false;
            }
            // The callback date becomes mandatory when the CallStatus row for this process and
            // status has IsSetCallBack equal to "true", compared case-insensitively.
            if (FunctionClassObj.ExecuteScalarString("SELECT IsSetCallBack FROM CallStatus WHERE pid = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue + "'").ToLower() == "true" && string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                DisplayMessage("Call Back Date can not be left blank.");
                txtCallBackDate.Focus();
                return false;
            }
            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) && !FunctionClassObj.IsDate(txtCallBackDate.Text.Trim()))
            {
                DisplayMessage("Call Back Date is not in valid format.");
                txtCallBackDate.Focus();
                return false;
            }
            // The callback rules run only when a date is entered and the textbox is visible.
            // Otherwise the else branch clears the date and time, so a date in a hidden textbox is
            // thrown away.
            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) && txtCallBackDate.Visible)
            {
                DataTable dtTime = FunctionClassObj.GetData("SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id =" + lblCampaignId.Text);
                if (dtTime.Rows.Count > 0)
                {
                    // Times are compared as minutes since midnight, with both bounds inclusive.
                    // For example, 14:30 gives 870, and a campaign window of 09:00 to 18:00 gives
                    // 540 to 1080, so it passes.
                    int Hour = FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue) * 60 + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue);
                    int CampaignFrom = FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dtTime.Rows[0][0].ToString())) * 60 + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dtTime.Rows[0][0].ToString()));
                    int CampaignTo = FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dtTime.Rows[0][1].ToString())) * 60 + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dtTime.Rows[0][1].ToString()));
                    if (Hour < CampaignFrom || Hour > CampaignTo)
                    {
                        DisplayMessage("Call Back time should be from " + dtTime.Rows[0][0].ToString() + " to " + dtTime.Rows[0][1].ToString() + ".");
                        callbacktimeHr.Focus();
                        return false;
                    }
                }
                // DATEDIFF measures seconds from the database server's current time to the chosen
                // callback. A negative value means the callback is in the past; a result of
                // exactly zero is allowed.
                if (FunctionClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,GETDATE(),'" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue + "') ") < 0)
                {
                    DisplayMessage("Call Back time should be greater than current time.");
                    txtCallBackDate.Focus();
                    return false;
                }
                string strholiday = "";
                // Any non-empty holiday description for the callback date blocks the save and is
                // shown in the message.
                strholiday = FunctionClassObj.ExecuteScalarString("SELECT Holiday_Desc FROM HOLIDAY_MASTER WHERE HOLIDAY_DATE='" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + "'");
                if (strholiday != "")
                {
                    DisplayMessage("Callback date is " + strholiday + ".Please select another date !");
                    txtCallBackDate.Focus();
                    return false;
                }

                // Counts this agent's callbacks that are mapped to the agent on the same date and
                // in the same clock hour as the chosen time.
                int iCount = FunctionClassObj.ExecuteScalar("select Count(*) from Campaign_" + lblprocessid.Text + "_Mapping WHERE DATEPART(HOUR,Call_Again_Time)=DATEPART(HOUR,'" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue + "') AND CONVERT(DATE,Call_Again_time)='" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + "' AND Map_To_Agent=1 AND Agent_Id='" + Session["Agent_Name"] + "'");
                
                // With 12 or more existing callbacks in that hour, a new one is refused. For
                // example, 11 existing callbacks still allow this save.
                if (iCount >= 12)
                {
                    DisplayMessage("You have crossed callback limit(12),please select another hour for callback.");
                    callbacktimeHr.Focus();
                    return false;
                }
                
            }
            else
            {
                txtCallBackDate.Text = "";
                callbacktimeMm.SelectedIndex = callbacktimeHr.SelectedIndex = -1;
            }
            // Index 0 is treated as the unselected entry of the branch list.
            if (FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["IsBranch_Mandatory"].ToString()) && SANBranch_Master.SelectedIndex == 0)
            {
                DisplayMessage("Branch Name Required.");
                SANBranch_Master.Focus();
                return false;
            }
            // The attachment rule applies only when the attachments link is shown and the flag is
            // checked. Attachments are counted by Master_Id.
            if (lnkAttachements.Visible && Attachment_Mandatory.Checked)
            {
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Process_" + lblprocessid.Text + "_Attachement WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id.Text)) <= 0)
                {
                    DisplayMessage("Attachment mandatory.");
                    lnkAttachements.Focus();
                    lnkAttachements.ForeColor = Color.Red;
                    return false;
                }
            }
            //Logic to save master and log
            if (ddlCallStatus.SelectedValue != "AutoSave")
            {
                // Field checks are skipped for the "AutoSave" status. Because of short-circuiting,
                // the log check runs only after the master check passes.
                if (!SaveCheck(dtProcessMaster, PlaceHolder_Master, "Master") || !SaveCheck(dtProcessLog, PlaceHolder_Log, "Log"))
                {
                    return false;
                }
            }
            // When a campaign serial exists but no Master_Id is known, the customer id is taken
            // from the mapping row. If that is still not positive, the master row is looked up by
            // phone number.
            if (FunctionClassObj.StringToInt(lblSrNo.Text) > 0 && FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
            {
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Customer_Id FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo=" + FunctionClassObj.StringToInt(lblSrNo.Text));
                if (FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
                {
                    Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No='" + FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()) + "'");
                }
            }
            // The master row is saved before the DNC flag update and the SrNo allocation below,
            // both of which read Master_Id.Text.
            SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");
            // IsDNC is written either way, so unchecking the box, or hiding it, resets an earlier
            // flag to 0.
            if (IsDoNotCall.Visible && IsDoNotCall.Checked)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET IsDNC = 1 WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
            }
            else
            {
                FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET IsDNC = 0 WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
            }
            SaveGroupData();
            // With no serial yet, getCampaignSrNo obtains one for this customer, process and
            // campaign. The result is stored in both the label and the session so later postbacks
            // use the same mapping row.
            if (FunctionClassObj.StringToInt(lblSrNo.Text) == 0)
            {
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }
            else if(FunctionClassObj.ExecuteScalar("SELECT Customer_Id FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo=" + FunctionClassObj.StringToInt(lblSrNo.Text)) <= 0 && lblSrNo.Text == "")
            {
                // Same allocation as the branch above, taken when the existing serial's mapping
                // row has no positive Customer_Id and the label text is empty.
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }

            // The log is saved only after lblSrNo holds its final value.
            SaveUpadteData(dtProcessLog, PlaceHolder_Log, "Log");

            // The mapping row receives hangup cause, disposition and last log id only when a
            // positive log id exists.
            if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Hangup_Cause='" + sHangupCauseCode + "',Disposition = '" + ddlCallStatus.SelectedValue + "',Last_Log_Id = " + FunctionClassObj.StringToInt(lblLogId.Text) + " WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
            }
            // The label is cleared after sending so that a later save on the same page does not
            // send the email again.
            if (!string.IsNullOrEmpty(lblEmailId.Text))
            {
                SendByEmail(dtProcessMaster, dtProcessLog);
                lblEmailId.Text = string.Empty;
            }

            SendSMS();

            // A CallStatus flag of No_Did_SMS = true suppresses both DID messages. Otherwise each
            // message is sent only when its own fields are filled.
            if (FunctionClassObj.ExecuteScalarString("SELECT No_Did_SMS FROM CallStatus WHERE Call_Status = '" + ddlCallStatus.SelectedValue + "' AND Pid = " + lblprocessid.Text).ToLower() != "true")
            {
                if (lblDIDMobile_No.Text != "")
                {
                    SendDIDSMS();
                }

                if (!string.IsNullOrEmpty(lblEmail_Id.Text) && FunctionClassObj.StringToInt(lblAccount_Id.Text) > 0 && FunctionClassObj.StringToInt(lblEmailTemplate_Id.Text) > 0)
                {
                    SendDIDEmail();
                }
            }

            SendEmail();

            // Refreshes Last_Time on the agent's extension row whenever the session holds an
            // extension number.
            if (Session["Extention_No"] != null)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE() WHERE Agent_Name = '" + lblagentName.Text + "' AND Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            }
            Boolean SetCallBack = false;
            // Without a manual date, SetAutoCallBack decides SetCallBack. With a manual date,
            // Map_To_Agent comes from the CallStatus row, with ISNULL turning a missing value into
            // 0.
            if (string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                //set auto callback
                SetCallBack = SetAutoCallBack();
            }
            else
            {
                Map_To_Agent.Checked = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WHERE  Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue + "'"));
            }
            // The date is read again here, after the auto-callback step. The type stays
            // "Telecaller" unless SetCallBack came back true.
            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                string StrCallAgainType;
                StrCallAgainType = "Telecaller";
                if (SetCallBack == true)
                {
                    StrCallAgainType = "System callback on disposition";
                }
                // An empty callback number falls back to the customer's main phone number.
                if (string.IsNullOrEmpty(Call_Again_PhoneNo.Text.Trim()))
                {
                    Call_Again_PhoneNo.Text = Phone_No.Text.Trim();
                }
                Boolean SkipUpdate = false;
                if (SetCallBack == false)
                {
                    // The query returns the status's SetCallBackNotRequired value, or 'True' when
                    // no CallStatus row exists. A true result skips the mapping update below for
                    // callbacks that SetAutoCallBack did not set.
                    if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("if Exists(SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue + "') SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue + "' ELSE SELECT 'True' SetCallBackNotRequired")) == true)
                    {
                        SkipUpdate = true;
                    }
                }

                if (!SkipUpdate)
                {
                    // Requeues the record: Dialed is set to False and the callback time, number,
                    // agent and type are stored so the record can be dialed again.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Map_To_Agent='" + Map_To_Agent.Checked + "',Dialed = 'False',Agent_Id = '" + lblagentName.Text + "',Call_Again_Time = '" + FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue + "',Last_Call_Time = GETDATE(),Disposition = '" + ddlCallStatus.SelectedValue + "',Call_Again_PhoneNo = '" + Call_Again_PhoneNo.Text.Replace("'", "''") + "',Call_Again_Type = '" + StrCallAgainType + "' WHERE SrNo = '" + FunctionClassObj.StringToInt(lblSrNo.Text) + "'");
                }
            }
            else
            {
                // Without a callback, the record is marked Dialed and any earlier Call_Again_Time
                // is cleared.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Agent_Id = '" + lblagentName.Text + "',Call_Again_Time = NULL,Last_Call_Time = GETDATE(),Disposition = '" + ddlCallStatus.SelectedValue + "' WHERE SrNo = '" + FunctionClassObj.StringToInt(lblSrNo.Text) + "'");
            }
            if (ddlNewCampaign.SelectedValue != "--Select--")
            {
                // Any mapping this customer already has in the target campaign is deleted first,
                // then the current campaign's rows are moved there, so the customer keeps a single
                // mapping in the target.
                FunctionClassObj.ExecuteCommand("DELETE Campaign_" + lblprocessid.Text + "_Mapping WHERE Campaign_Id = " + ddlNewCampaign.SelectedValue + " AND Customer_Id = " + FunctionClassObj.StringToInt(Master_Id.Text) + "; UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Campaign_Id = " + ddlNewCampaign.SelectedValue + " WHERE Campaign_Id = " + lblCampaignId.Text + " AND Customer_Id =" + FunctionClassObj.StringToInt(Master_Id.Text));
            }

            if (Allow_Agent_Transfer.SelectedValue != "--Select--")
            {
                // Hands the mapping row to the selected agent, overriding the Agent_Id written
                // just above.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Agent_Id = '" + Allow_Agent_Transfer.SelectedValue.Replace("'", "''") + "' WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
            }

            int iNoOfAttempts = FunctionClassObj.ExecuteScalar("SELECT ISNULL(No_Of_Attempts,0) FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
            int iAtcualLogAttempts = FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + lblprocessid.Text + "_Log WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));

            // The attempt counter is raised to the number of log rows and never lowered. For
            // example, 2 attempts with 3 log rows becomes 3.
            if (iNoOfAttempts < iAtcualLogAttempts)
            {
                FunctionClassObj.ExecuteReader("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = " + iAtcualLogAttempts + " WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
            }

            // Clears this agent's duplicate-dial and current-calling rows once the disposition is
            // saved.
            FunctionClassObj.ExecuteCommand("DELETE FROM Check_Duplicate_Dial WHERE AgentName='" + lblagentName.Text + "'");
            FunctionClassObj.ExecuteCommand("DELETE FROM Current_Calling_Data WHERE Agent_Name='" + lblagentName.Text + "'");
            return true;
        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Fills the callback and sub-disposition controls from the hidden fields HidCallback and
    /// HidSubDisposition before savemycall validates them.
    /// </summary>
    private void ExternalData()
    {
        // Runs when no date is typed or a hidden value exists. The hidden value is split at a
        // space: its first part becomes the date with dashes turned into slashes. When the hidden
        // field is empty, the date becomes an empty string and no time is set.
        if (txtCallBackDate.Text == "" || HidCallback.Value != "")
        {
            string[] arr = HidCallback.Value.Split(' ');
            txtCallBackDate.Text = arr[0].Replace("-", "/");
            if (arr.Length > 1)
            {
                string[] CallBackTimeArray;
                CallBackTimeArray = arr[1].Split(':');
                // Single-digit parts are zero-padded to match the dropdown values. For example,
                // "9:5" selects hour "09" and minute "05".
                if (CallBackTimeArray[0].Length > 1)
                {

                    callbacktimeHr.SelectedValue = CallBackTimeArray[0];
                }
                else
                {
                    callbacktimeHr.SelectedValue = "0" + CallBackTimeArray[0];
                }
                if (CallBackTimeArray[1].Length > 1)
                {
                    callbacktimeMm.SelectedValue = CallBackTimeArray[1];
                }
                else
                {
                    callbacktimeMm.SelectedValue = "0" + CallBackTimeArray[1];
                }
            }
        }
        // A non-empty hidden value replaces the chosen sub-disposition. When nothing is selected
        // and the hidden field is empty, an empty value is assigned.
        if (ddlSubDisposition.SelectedIndex <= 0 || HidSubDisposition.Value != "")
        {
            ddlSubDisposition.SelectedValue = HidSubDisposition.Value;
        }
    }
    #endregion
}
