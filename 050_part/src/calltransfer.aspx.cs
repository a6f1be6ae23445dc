/*
 * Validates an agent's disposition of the current call, saves the customer and call-log records,
 * and then updates the campaign mapping row and sends follow-up messages. savemycall runs its
 * checks in a fixed order: extension call state, duplicate phone, sub disposition, callback date
 * and time rules, branch, attachments, and then per-field checks through SaveCheck. It stops with
 * a message at the first failure. Only after all checks pass does it write the master row, the DNC
 * flag, the group fields (SaveGroupData), the log row and the mapping row, and then run
 * notifications and cleanup. ExternalData copies hidden-field values into the callback and
 * sub-disposition controls before they are validated. State is shared through page controls,
 * ViewState tables and Session["SrNo"], and SqlText doubles single quotes in values placed into
 * SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Returns true only when every check passes and every write completes. Any exception is shown
    /// through DisplayMessage and returns false, and writes issued before the exception are not
    /// undone here.
    /// </summary>
    public bool savemycall()
    {
        try
        {
            // A false result from CheckAllProcessSave ends the save before any query in this
            // method runs.
            if(!CheckAllProcessSave())
            {
                return false;
            }

            DataTable dtTemp;

            // When the process row has Dispose_Call_On_Wrapup set to 1, disposing is allowed only
            // once the extension has left the live call. This reads row 0 of dtProcess.
            if(FunctionClassObj.StringToInt(dtProcess.Rows[0]["Dispose_Call_On_Wrapup"].ToString()) == 1)
            {
                dtTemp = FunctionClassObj.GetData("SELECT CRM_State,State FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
                // Blocks only when an extension row exists and all four comparisons differ
                // (lower-cased). For example, CRM_State "Wrapup" passes even if State is "busy",
                // while "incall" with "busy" blocks. A missing extension row passes.
                if(dtTemp.Rows.Count > 0 && dtTemp.Rows[0]["CRM_State"].ToString().ToLower() != "wrapup" && dtTemp.Rows[0]["CRM_State"].ToString().ToLower() != "idle" && dtTemp.Rows[0]["State"].ToString().ToLower() != "wrap" && dtTemp.Rows[0]["State"].ToString().ToLower() != "idle")
                {  
                    DisplayMessage("First hangup the call to dispose it.You can not dispose a call when on call.");
                    return false;
                }
            }
            
            // Reuses the field-definition tables kept in ViewState by earlier requests. Otherwise
            // it loads agent-visible master fields in Order_No order; the log table below has no
            // visibility filter.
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


            // When the process disallows duplicate numbers, this counts other master rows with the
            // same phone. It excludes the current Master_Id, so re-saving the same customer does
            // not trip the check.
            if (!FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["Duplicate_No_In_Process"].ToString()))
            {
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + SqlText(Phone_No.Text) + "' AND Master_Id != '" + SqlText(Master_Id.Text) + "'") > 0)
                {
                    DisplayMessage("Phone No already Exists.");
                    Phone_No.Focus();
                    return false;
                }
            }

            // Must run before the callback checks below, because it may overwrite the callback
            // date and the hour and minute dropdowns from hidden fields.
            ExternalData();

            if (Sub_Disposition_Required.Checked)
            {
                // Index 0 is treated as the placeholder entry and -1 as no selection, so both
                // fail.
                if (ddlSubDisposition.SelectedIndex <= 0)
                {
                    DisplayMessage("Sub disposition Required.");
                    Sub_Disposition_Required.Focus();
                    return false;
                }
            }

            // A status whose IsSetCallBack reads "true" (case-insensitive) forces a callback date
            // to be entered.
            if (FunctionClassObj.ExecuteScalarString("SELECT IsSetCallBack FROM CallStatus WHERE pid = " + lblprocessid.Text + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "'").ToLower() == "true" && string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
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

            // Callback rules apply only when a date is entered and the date box is visible.
            // Otherwise the else branch clears the callback so the no-callback path runs later.
            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) && txtCallBackDate.Visible)
            {
                DataTable dt = FunctionClassObj.GetData("SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id =" + lblCampaignId.Text);

                if (dt.Rows.Count > 0)
                {
                    // Both the callback time and the campaign's dialing window become minutes
                    // since midnight. For example, 14:30 gives 870 and a 09:00–18:00 window gives
                    // 540–1080, so 870 passes and 18:15 (1095) fails. Both bounds are inclusive.
                    int CallBackMin = (FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue) * 60) + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue);
                    int FromDiallingHrsMin = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][0].ToString())) * 60) + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][0].ToString()));
                    int ToDiallingHrsMin = (FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][1].ToString())) * 60) + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][1].ToString()));

                    if (CallBackMin < FromDiallingHrsMin || CallBackMin > ToDiallingHrsMin)
                    {
                        DisplayMessage("Call Back time should be from " + dt.Rows[0][0].ToString() + " to " + dt.Rows[0][1].ToString() + ".");
                        callbacktimeHr.Focus();
                        return false;
                    }
                }

                // DATEDIFF counts seconds from the database server's current time to the chosen
                // date and time. A negative result means the moment has passed, and exactly now
                // passes.
                if (FunctionClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,GETDATE(),'" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue + "') ") < 0)
                {
                    DisplayMessage("Call Back time should be greater than current time.");
                    txtCallBackDate.Focus();
                    return false;
                }

                string Holiday_Desc = "";
                // Any non-empty holiday description for the chosen date blocks the callback and is
                // shown in the message.
                Holiday_Desc = FunctionClassObj.ExecuteScalarString("SELECT Holiday_Desc FROM HOLIDAY_MASTER WHERE HOLIDAY_DATE='" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + "'");
                if (Holiday_Desc != "")
                {
                    DisplayMessage("Callback date is " + Holiday_Desc + ".Please select another date !");
                    txtCallBackDate.Focus();
                    return false;
                }

                // Counts this agent's own agent-mapped callbacks in the same hour of the same
                // date. With 11 already booked the save passes, and with 12 or more it is
                // rejected.
                int recordcount_callbackhr = FunctionClassObj.ExecuteScalar("select Count(*) from Campaign_" + lblprocessid.Text + "_Mapping WHERE DATEPART(HOUR,Call_Again_Time)=DATEPART(HOUR,'" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue + "') AND CONVERT(DATE,Call_Again_time)='" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + "' AND Map_To_Agent=1 AND Agent_Id='"+SqlText(Convert.ToString(Session["Agent_Name"]))+"'");
                if (recordcount_callbackhr >= 12)
                {
                    DisplayMessage("You have crossed callback limit(12),please select another hour for callback.");
                    callbacktimeHr.Focus();
                    return false;
                }
            }
            else
            {
                // Clearing the date here makes the later callback branches treat this save as
                // having no manual callback.
                txtCallBackDate.Text = "";
                // The chained assignment sets the hour index to -1 and then the minute index to
                // the same value, clearing both selections.
                callbacktimeMm.SelectedIndex = (callbacktimeHr.SelectedIndex = -1);
            }

            // A process flag makes the branch mandatory, and index 0 is the unselected entry.
            if  (FunctionClassObj.StringToBoolean(dtProcess.Rows[0]["IsBranch_Mandatory"].ToString()))
            {
            if (SANBranch_Master.SelectedIndex == 0)
            {
                DisplayMessage("Branch Name Required.");
                SANBranch_Master.Focus();
                return false;
            }
               
            }
            // Checks only when the attachment link is visible and attachments are marked
            // mandatory. It counts attachment rows for this Master_Id and turns the link red when
            // none exist.
            if (lnkAttachements.Visible && Attachment_Mandatory.Checked)
            {
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Process_" + lblprocessid.Text + "_Attachement WHERE Master_Id=" + FunctionClassObj.StringToInt(Master_Id.Text)) <= 0)
                {
                    DisplayMessage("Attachment mandatory.");
                    lnkAttachements.Focus();
                    lnkAttachements.ForeColor = System.Drawing.Color.Red;
                    return false;
                }
            }
            // The "AutoSave" status skips SaveCheck entirely. That skips both the per-field
            // validation and the label refresh (SrNo, DID, IVR digits, unique id) that SaveCheck
            // performs as a side effect.
            if (ddlCallStatus.SelectedValue != "AutoSave")
            {
                
                // Master fields are checked first. Through short-circuit evaluation the log fields
                // are checked only if the master fields pass.
                if (!SaveCheck(dtProcessMaster, PlaceHolder_Master, "Master")
                    || !SaveCheck(dtProcessLog, PlaceHolder_Log, "Log")
                )
                {
                    return false;
                }
            }

            // When a mapping row is known but no customer id is set, Master_Id is resolved first
            // from the mapping's Customer_Id, then from the master row with the normalized phone.
            // The master save and DNC update below key on Master_Id.
            if (FunctionClassObj.StringToInt(lblSrNo.Text) > 0 && FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
            {
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Customer_Id FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo=" + lblSrNo.Text);
                if (FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
                {
                    Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No='" + FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()) + "'");
                }
            }

            // The master record is written before the DNC flag and group fields, which both update
            // that same row by Master_Id.
            SaveUpdateData(dtProcessMaster, PlaceHolder_Master, "Master");

            // IsDNC becomes 1 only when the checkbox is visible and checked. Every other case
            // writes 0, so a hidden checkbox clears an earlier flag on save.
            if(IsDoNotCall.Visible && IsDoNotCall.Checked)
            {
              FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET IsDNC = 1 WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
            }
            else
            {
                FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET IsDNC = 0 WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
            }

            // Group dropdown values go into SAN_ columns of the master row after the main master
            // save.
            SaveGroupData();
                // With no SrNo yet, getCampaignSrNo supplies one for this customer, process and
                // campaign. The result goes to both the label and Session so the log save and
                // mapping updates below use it.
                if (FunctionClassObj.StringToInt(lblSrNo.Text) == 0)
                {
                    Session["SrNo"] = (lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString());
                }
                else if (FunctionClassObj.ExecuteScalar("SELECT Customer_Id FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo=" + lblSrNo.Text) <= 0 && lblSrNo.Text == "")
                {
                    Session["SrNo"] = (lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString());
                }
                // The log record is saved only after SrNo has been settled, since the mapping
                // updates below use that same SrNo.
                SaveUpdateData(dtProcessLog,PlaceHolder_Log,"Log");

            //Save Last_Log_Id In Campaign_pid_Mapping
            if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
            {
                // Hangup cause, disposition and Last_Log_Id are written together, only when a
                // positive log id exists.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Hangup_Cause='" + SqlText(sHangupCauseCode) + "',Disposition = '" + SqlText(ddlCallStatus.SelectedValue) + "',Last_Log_Id = " + FunctionClassObj.StringToInt(lblLogId.Text) + " WHERE SrNo = " + lblSrNo.Text);
            }


            if (!string.IsNullOrEmpty(lblEmailId.Text))
            {
                // The label is cleared after sending, so a repeated save from the same page state
                // does not send this email again.
                SendByEmail(dtProcessMaster, dtProcessLog);
                lblEmailId.Text = string.Empty;
            }

            SendSMS();
            //Status Required DID SMS start
            if (FunctionClassObj.ExecuteScalarString("SELECT No_Did_SMS FROM CallStatus WHERE Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "' AND Pid = " + lblprocessid.Text).ToLower() != "true")
            {
                // These DID messages are skipped when the status has No_Did_SMS set to true. The
                // DID email further needs an address, a positive account id and a positive
                // template id.
                if (lblDIDMobile_No.Text != "")
                {
                    SendDIDSMS();
                }
                if (!string.IsNullOrEmpty(lblEmail_Id.Text) && FunctionClassObj.StringToInt(lblAccount_Id.Text) > 0 && FunctionClassObj.StringToInt(lblEmailTemplate_Id.Text) > 0)
                {
                    SendDIDEmail();
                }
            }

            //Send by email if required
            SendEmail();

            // Last_Time is updated only when the session holds an extension, matched on both agent
            // name and extension number.
            if (Session["Extention_No"] != null)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE() WHERE Agent_Name = '" + SqlText(lblagentName.Text) + "' AND Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
            }

            bool IsAutoCallback = false;
            // Without a manual date, SetAutoCallBack decides whether a system callback applies,
            // and its result selects the callback type below. The date box is read again after
            // this call.
            if(string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                IsAutoCallback = SetAutoCallBack();
            }
            else
            {
                // For a manual callback, the Map_To_Agent checkbox takes the status's setting
                // (null read as 0). It decides whether the callback stays with this agent.
                Map_To_Agent.Checked = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WHERE  Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "'"));
            }

            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                String sCallbackType = "Telecaller";

                if (IsAutoCallback)
                {
                    sCallbackType = "System callback on disposition";
                }

                // The callback number defaults to the customer's phone when none was entered.
                if (string.IsNullOrEmpty(Call_Again_PhoneNo.Text.Trim()))
                {
                    Call_Again_PhoneNo.Text = Phone_No.Text.Trim();
                }
                // The mapping row is rescheduled when the callback is automatic or when the
                // status's SetCallBackNotRequired is false. If no CallStatus row exists, the query
                // yields 'True', so a manual callback then leaves the row unchanged.
                if (IsAutoCallback || !Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("if Exists(SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "') SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + SqlText(ddlCallStatus.SelectedValue) + "' ELSE SELECT 'True' SetCallBackNotRequired")))
                {
                    // Dialed 'False' keeps the row for redialing at Call_Again_Time. Map_To_Agent
                    // is written as the bool's text, "True" or "False".
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Map_To_Agent='" + Map_To_Agent.Checked + "',Dialed = 'False',Agent_Id = '" + SqlText(lblagentName.Text) + "',Call_Again_Time = '" + SqlText(FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue) + "',Last_Call_Time = GETDATE(),Disposition = '" + SqlText(ddlCallStatus.SelectedValue) + "',Call_Again_PhoneNo = '" + SqlText(Call_Again_PhoneNo.Text) + "',Call_Again_Type = '" + sCallbackType + "' WHERE SrNo = '" + SqlText(lblSrNo.Text) + "'");
                }
            }
            else
            {
                // Without a callback, the row is marked dialed and any earlier Call_Again_Time is
                // cleared.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Agent_Id = '" + SqlText(lblagentName.Text) + "',Call_Again_Time = NULL,Last_Call_Time = GETDATE(),Disposition = '" + SqlText(ddlCallStatus.SelectedValue) + "' WHERE SrNo = '" + SqlText(lblSrNo.Text) + "'");
            }

            //Agent Transfer

            if (ddlNewCampaign.SelectedValue != "--Select--")
            {
                // Before repointing this customer's row to the new campaign, any row the customer
                // already has in that target campaign is deleted. That way one row remains for the
                // customer there.
                FunctionClassObj.ExecuteCommand("DELETE Campaign_" + lblprocessid.Text + "_Mapping WHERE Campaign_Id = " + FunctionClassObj.StringToInt(ddlNewCampaign.SelectedValue) + " AND Customer_Id = " + FunctionClassObj.StringToInt(Master_Id.Text) + "; UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Campaign_Id = " + FunctionClassObj.StringToInt(ddlNewCampaign.SelectedValue) + " WHERE Campaign_Id = " + lblCampaignId.Text + " AND Customer_Id =" + FunctionClassObj.StringToInt(Master_Id.Text));
            }
            
            // Reassigns the mapping row to the chosen agent, overriding the Agent_Id written just
            // above.
            if (Allow_Agent_Transfer.SelectedValue != "--Select--")
            {
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Agent_Id = '" + SqlText(Allow_Agent_Transfer.SelectedValue) + "' WHERE SrNo = " + lblSrNo.Text);
            }
            // The attempt count is raised to the number of log rows for this SrNo but never
            // lowered. For example, 2 stored with 3 log rows becomes 3, while 4 stored stays 4.
            int No_of_Attempt = FunctionClassObj.ExecuteScalar("SELECT ISNULL(No_Of_Attempts,0) FROM Campaign_" + lblprocessid.Text +"_Mapping WHERE SrNo = "+lblSrNo.Text);
            int Attempt_Log = FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_"+lblprocessid.Text+"_Log WHERE SrNo = "+lblSrNo.Text);
            if (No_of_Attempt < Attempt_Log)
            {
                FunctionClassObj.ExecuteReader("UPDATE Campaign_"+lblprocessid.Text+"_Mapping SET No_Of_Attempts = "+Attempt_Log+" WHERE SrNo = "+lblSrNo.Text);
            }
            // Removes this agent's duplicate-dial and current-call rows so the next call starts
            // without them.
            FunctionClassObj.ExecuteCommand("DELETE FROM Check_Duplicate_Dial WHERE AgentName='" + SqlText(lblagentName.Text) + "'");
            FunctionClassObj.ExecuteCommand("DELETE FROM Current_Calling_Data WHERE Agent_Name='" + SqlText(lblagentName.Text) + "'");

            // An empty call status triggers a background logout request for this agent to an
            // external agent API.
            if(ddlCallStatus.SelectedValue == "")
            {
                FunctionClassObj.ExecuteURLInBackground("https://agent-api.example:8077/api/LogOut?employeeID=" + lblagentName.Text + "&ProcessType=BT");
            }
        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Copies a callback value and a sub-disposition from hidden fields into the visible controls.
    /// Dashes in the date part become slashes, and a time part such as "9:5" selects hour "09" and
    /// minute "05" by zero-padding single digits.
    /// </summary>
    private void ExternalData()
    {

        // Runs when the date box is empty or the hidden value is set. With both empty, Split
        // yields one empty element, so the date stays empty and no time is set.
        if (txtCallBackDate.Text == "" || HidCallback.Value != "")
        {
            string[] Callback = HidCallback.Value.Split(' ');

            txtCallBackDate.Text = Callback[0].Replace("-", "/");
            if(Callback.Length > 1)
            {
                string[] Callback_Time = Callback[1].Split(':');
                if (Callback_Time[0].Length > 1)
                    callbacktimeHr.SelectedValue = Callback_Time[0];
                else
                    callbacktimeHr.SelectedValue = "0" + Callback_Time[0];

                if (Callback_Time[1].Length > 1)
                    callbacktimeMm.SelectedValue = Callback_Time[1];
                else
                    callbacktimeMm.SelectedValue = "0" + Callback_Time[1];

            }
        }
        // The hidden sub-disposition wins whenever it is non-empty. When nothing is selected, the
        // hidden value (possibly empty) is applied.
        if(ddlSubDisposition.SelectedIndex <= 0 || HidSubDisposition.Value != "")
        {
            ddlSubDisposition.SelectedValue = HidSubDisposition.Value;
        }

    }

    /// <summary>
    /// Before validating, this refreshes call identifiers from the extension row or the mapping
    /// row: SrNo, DID, IVR digits, unique id, connect flag and call count. It then checks
    /// compulsory group dropdowns (master only) and each field definition row, returning false with
    /// a message and focus at the first failure.
    /// </summary>
    public bool SaveCheck(DataTable paraDt, PlaceHolder paraPlaceHolder, String tableType)
    {
        // An empty or "0" SrNo is taken from the extension row and also stored in Session.
        if (string.IsNullOrEmpty(lblSrNo.Text.Trim()) || lblSrNo.Text == "0")
        {
            Session["SrNo"] = (lblSrNo.Text = FunctionClassObj.ExecuteScalarString("SELECT SrNo FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'"));
        }
        if (string.IsNullOrEmpty(DID_No.Text.Trim()))
        {
            DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
        }

        if (string.IsNullOrEmpty(IVRDigits.Text.Trim()))
        {
            IVRDigits.Text = FunctionClassObj.ExecuteScalarString("SELECT LastIVRDigit FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
        }

        // For an incoming call on a predictive campaign, the unique id and connect flag come from
        // the mapping row and the call count is fixed at 1. Otherwise all three come from the
        // extension row.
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
            dtTemp = FunctionClassObj.GetData("SELECT Call_Connected,Call_Count,Unique_Id FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");

            if (dtTemp.Rows.Count > 0)
            {
                lblUniqueId.Text = dtTemp.Rows[0]["Unique_Id"].ToString();
                lblCallConnected.Text = dtTemp.Rows[0]["Call_Connected"].ToString();
                lblCallCount.Text = dtTemp.Rows[0]["Call_Count"].ToString();
            }
        }

        // Falls back to the extension row when neither source above gave a unique id.
        if (string.IsNullOrEmpty(lblUniqueId.Text.Trim()))
        {
            lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("SELECT Unique_Id FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(txtExtensionNo.Text) + "'");
        }

        if (tableType.ToLower() == "master")
        {
            // Each group dropdown is found by the id "ddl" plus the group name without spaces. A
            // compulsory group left at index 0 fails, and groups without a control on the page are
            // skipped.
            DataTable dtSCB = FunctionClassObj.GetData("SELECT DISTINCT Group_Name,Is_Compulsory FROM GroupName WHERE Field_Name IS NOT NULL AND Field_Name <> '' AND Pid = " + lblprocessid.Text);
            for (int iCounter = 0; iCounter < dtSCB.Rows.Count; iCounter++)
            {
                DropDownList1 = (DropDownList)Page.FindControl("ddl" + dtSCB.Rows[iCounter]["Group_Name"].ToString().Replace(" ",""));
                if (DropDownList1 != null && dtSCB.Rows[iCounter]["Is_Compulsory"].ToString().ToLower() == "true" && DropDownList1.SelectedIndex == 0)
                {
                    DisplayMessage(dtSCB.Rows[iCounter]["Group_Name"].ToString() + " required.");
                    DropDownList1.Focus();
                    return false;
                }
            }
        }

        for (int iCounter = 0; iCounter < paraDt.Rows.Count; iCounter++)
        {
            String sFieldDescription = paraDt.Rows[iCounter]["Field_Description"].ToString();
            String sFieldName = paraDt.Rows[iCounter]["Field_Name"].ToString();
            String sFieldType = paraDt.Rows[iCounter]["Field_Type"].ToString();
            int iFieldLength = FunctionClassObj.StringToInt(paraDt.Rows[iCounter]["Field_Length"].ToString());
            String sControlType = paraDt.Rows[iCounter]["Control_Type"].ToString();
            String sGName = paraDt.Rows[iCounter]["Group_Name"].ToString();
            String sGValue = "";
            if (tableType.ToLower() == "master")
            {
                sGValue = paraDt.Rows[iCounter]["Group_Value"].ToString();
            }
            // Convert.ToBoolean expects the text "True" or "False" (any case) in Agent_Editable
            // and allow_null.
            Boolean bIsEditable = Convert.ToBoolean(paraDt.Rows[iCounter]["Agent_Editable"].ToString());
            Boolean bIsNull = Convert.ToBoolean(paraDt.Rows[iCounter]["allow_null"].ToString());
            // For a required master field in a group that has a dropdown, the field stays required
            // only when the dropdown's selection matches the field's Group_Value, ignoring spaces.
            // For example, Group_Value "Home Loan" with selection "HomeLoan" stays required, while
            // any other selection makes it optional.
            if (tableType.ToLower() == "master" && !bIsNull)
            {
                DataTable iExist = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name FROM Process_Master LEFT JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + lblprocessid.Text + " AND Process_Master.Group_Name = '" + SqlText(sGName) + "'");
                if (iExist.Rows.Count > 0)
                {
                    DropDownList1 = (DropDownList)Page.FindControl("ddl" + iExist.Rows[0]["Group_Name"].ToString().Replace(" ", ""));
                    if (DropDownList1 != null)
                    {
                        bIsNull = true;
                        if (!string.IsNullOrEmpty(DropDownList1.SelectedValue) && DropDownList1.SelectedValue.Replace(" ", "") == sGValue.Replace(" ", ""))
                        {
                            bIsNull = false;
                        }
                    }
                }
            }

            // Format checks run whether or not the field is editable or required. A non-empty date
            // picker must parse as a date, and a non-empty phone text box must normalize through
            // StringToPhoneNo.
            if (sControlType == "Date Time Picker")
            {
                TextBox1 = (TextBox)paraPlaceHolder.FindControl(sFieldName);
                if (TextBox1 != null && TextBox1.Text.Trim() != string.Empty && !FunctionClassObj.IsDate(TextBox1.Text))
                {
                    DisplayMessage(sFieldDescription + " is not in valid format.");
                    TextBox1.Focus();
                    return false;
                }
            }

            if (sControlType == "Text Box")
            {
                if (sFieldType == "Phone No")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(sFieldName);
                    if (TextBox1 != null && !string.IsNullOrEmpty(TextBox1.Text.Trim()) && string.IsNullOrEmpty(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())))
                    {
                        DisplayMessage(sFieldDescription + " Not a valid Phone No");
                        TextBox1.Focus();
                        return false;
                    }
                }
            }

            // Only editable fields get the required-value and length checks.
            if (bIsEditable)
            {
                if (!bIsNull)
                {
                    if (sControlType == "Text Box")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(sFieldName);
                        if (TextBox1 != null)
                        {
                            if (sFieldType == "Varchar" || sFieldType == "EMail" || sFieldType == "nVarchar")
                            {
                                // Apostrophes are stripped before the empty test, so a value of
                                // only quotes counts as blank.
                                if (TextBox1.Text.Replace("'", "") == "")
                                {
                                    DisplayMessage(sFieldDescription + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                // Non-text types count as blank when their decimal value is 0, so
                                // an entered 0 is rejected as well.
                                if (FunctionClassObj.StringToDecimal(TextBox1.Text) == 0)
                                {
                                    DisplayMessage(sFieldDescription + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                        }
                    }

                    if (sControlType == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(sFieldName);
                        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
                        {
                            DisplayMessage(sFieldDescription + " can not be left blank");
                            DropDownList1.Focus();
                            return false;
                        }
                    }

                    if (sControlType == "List Box")
                    {
                        ListBox1 = (ListBox)paraPlaceHolder.FindControl(sFieldName);
                        if (ListBox1 != null && ListBox1.SelectedValue == "")
                        {
                            DisplayMessage(sFieldDescription + " can not be left blank");
                            ListBox1.Focus();
                            return false;
                        }
                    }

                    if (sControlType == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(sFieldName);
                        if (RadioButtonList1 != null && RadioButtonList1.SelectedValue == "")
                        {
                            DisplayMessage(sFieldDescription + " can not be left blank");
                            RadioButtonList1.Focus();
                            return false;
                        }
                    }

                    if (sControlType == "Date Time Picker")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(sFieldName);
                        // Here an empty box also fails, because IsDate is checked without the
                        // non-empty guard used above.
                        if (TextBox1 != null && !FunctionClassObj.IsDate(TextBox1.Text))
                        {
                            DisplayMessage(sFieldDescription + " can not be left blank");
                            TextBox1.Focus();
                            return false;
                        }
                    }

                    // A time field counts as blank only when both its hour (HH_) and minute (MM_)
                    // dropdowns are at index 0. Setting either one passes.
                    if (sControlType == "Time")
                    {
                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + sFieldName);
                        DropDownList DropDownList2 = (DropDownList)paraPlaceHolder.FindControl("HH_" + sFieldName);

                        if (DropDownList1 != null && DropDownList2 != null && DropDownList1.SelectedIndex == 0 && DropDownList2.SelectedIndex == 0)
                        {
                            DisplayMessage(sFieldDescription + " can not be left blank");
                            DropDownList1.Focus();
                            return false;
                        }
                    }
                }

                // For text boxes the length limit applies only to Varchar, EMail and nVarchar
                // types. For combo, list and radio controls it applies to the selected value's
                // length.
                if (iFieldLength > 0)
                {
                    if (sControlType == "Text Box")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(sFieldName);
                        if (TextBox1 != null && (sFieldType == "Varchar" || sFieldType == "EMail" || sFieldType == "nVarchar") && (iFieldLength > 0 && TextBox1.Text.Length > iFieldLength))
                        {
                            DisplayMessage(sFieldDescription + " can not be greater than " + iFieldLength.ToString() + " character(s).");
                            TextBox1.Focus();
                            return false;
                        }
                    }

                    if (sControlType == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(sFieldName);
                        if (DropDownList1 != null && DropDownList1.SelectedValue.ToString().Length > iFieldLength)
                        {
                            DisplayMessage(sFieldDescription + " can not be greater than " + iFieldLength.ToString() + " character(s).");
                            DropDownList1.Focus();
                            return false;
                        }
                    }

                    if (sControlType == "List Box")
                    {
                        ListBox1 = (ListBox)paraPlaceHolder.FindControl(sFieldName);
                        if (ListBox1 != null && ListBox1.SelectedValue.ToString().Length > iFieldLength)
                        {
                            DisplayMessage(sFieldDescription + " can not be greater than " + iFieldLength.ToString() + " character(s).");
                            ListBox1.Focus();
                            return false;
                        }
                    }

                    if (sControlType == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(sFieldName);
                        if (RadioButtonList1 != null && RadioButtonList1.SelectedValue.ToString().Length > iFieldLength)
                        {
                            DisplayMessage(sFieldDescription + " can not be greater than " + iFieldLength.ToString() + " character(s).");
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
    /// Builds one UPDATE from every group dropdown with a real selection (index above 0), setting
    /// SAN_ plus the group's Field_Name to that value. The trailing comma is absorbed by the
    /// Phone_No assignment appended at the end, and no selections means no update.
    /// </summary>
    protected void SaveGroupData()
    {
        String value = String.Empty;
        DataTable dt = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,GroupName.Field_Name FROM Process_Master JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + lblprocessid.Text);

        foreach(DataRow dRow in dt.Rows)
        {
            DropDownList1 = (DropDownList)Page.FindControl("ddl" + dRow["Group_Name"].ToString().Replace(" ", ""));
            if(DropDownList1 != null && DropDownList1.SelectedIndex > 0)
            {
                value = value + "SAN_" + dRow["Field_Name"].ToString() + " = '" + SqlText(DropDownList1.SelectedValue.ToString()) + "',";
            }
        }

        if(!string.IsNullOrEmpty(value))
        {
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET " + value + " Phone_No='" + SqlText(Phone_No.Text) + "' WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
        }

    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
    /// it's becomes it''s. A null value is returned as null.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }
}
