/*
 * Validates and saves an agent's call disposition for the current process. savemycall runs its
 * checks in a fixed order: line state, duplicate phone, sub disposition, callback date and time,
 * branch, attachment, then the per-field checks. The first failing check shows a message, focuses
 * the control and returns false. Once every check passes, it writes master data, the Do Not Call
 * flag and group data, settles the campaign mapping SrNo, and writes log data. It then sends
 * notifications, updates the mapping row with callback or dialed state and records sub-table
 * complaints. Per-process tables are named by splicing lblprocessid.Text into the table name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Net.Mail;
using System.Data.SqlClient;
using AjaxControlToolkit;


public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    #region " savemycall functions "

    /// <summary>
    /// Returns true only when all checks pass and every write runs without an exception. The writes
    /// run one after another, so an exception partway through returns false after the earlier
    /// statements have already run.
    /// </summary>
    public bool savemycall()
    {
        try
        {
            // The line-state check applies only when the process has Dispose_Call_On_Wrapup set.
            // It passes if either column shows a finished call. For example, CRM_State "Talking"
            // with State "Wrap" still passes. If no extension row exists, the check is skipped.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE pid=" + lblprocessid.Text + " AND Dispose_Call_On_Wrapup=1") == 1)
            {

                DataTable dt = FunctionClassObj.GetData("SELECT CRM_State,State FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                if (dt.Rows.Count > 0)
                {
                    if (dt.Rows[0]["CRM_State"].ToString().ToLower() != "wrapup" &&
                            dt.Rows[0]["CRM_State"].ToString().ToLower() != "idle" &&
                            dt.Rows[0]["State"].ToString().ToLower() != "wrap" &&
                            dt.Rows[0]["State"].ToString().ToLower() != "idle")
                    {
                        DisplayMessage("First hangup the call to dispose it.You can not dispose a call when on call.");
                        return false;
                    }
                }
                
            }
            // The field definitions are kept in ViewState across postbacks. Otherwise master
            // fields visible to agents are loaded in Order_No order, which SaveCheck and
            // SaveUpadteData then walk.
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
            // The phone-uniqueness test runs only when the process disallows duplicates
            // (Duplicate_No_In_Process = 0). It excludes the current Master_Id, so re-saving the
            // same customer with an unchanged number passes.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Duplicate_No_In_Process) FROM Process WHERE Duplicate_No_In_Process = 0 AND Pid = " + lblprocessid.Text) > 0)
            {
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "' AND Master_Id != '" + Master_Id.Text.Replace("'", "''") + "'") > 0)
                {
                    DisplayMessage("Phone No already Exists.");
                    Phone_No.Focus();
                    return false;
                }
            }
            // SelectedIndex <= 0 treats both "no selection" and the first list item as missing.
            if (Sub_Disposition_Required.Checked && ddlSubDisposition.SelectedIndex <= 0)
            {
                DisplayMessage("Sub disposition Required.");
                Sub_Disposition_Required.Focus();
                return false;
            }
            // IsSetCallBack is read as text and compared case-insensitively with "true". When that
            // is true, the callback date becomes mandatory for this status.
            if ((FunctionClassObj.ExecuteScalarString("SELECT IsSetCallBack FROM CallStatus WHERE pid = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'")).ToLower() == "true" && string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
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
            // The window, future, holiday and hourly-limit checks run only when a date is entered
            // and the date box is visible.
            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()) && txtCallBackDate.Visible)
            {
                DataTable dt = FunctionClassObj.GetData("SELECT From_Hrs,To_Hrs FROM Campaign_Master WHERE Campaign_Id =" + lblCampaignId.Text);
                if (dt.Rows.Count > 0)
                {
                    // All three times are turned into minutes since midnight. For example, 14:30
                    // gives 14*60+30 = 870. With a window of 09:00 (540) to 18:00 (1080), 870
                    // passes and 18:01 (1081) fails. Both bounds are inclusive. Without a campaign
                    // row, the window test is skipped.
                    int cbtime = FunctionClassObj.StringToInt(callbacktimeHr.SelectedValue) * 60 + FunctionClassObj.StringToInt(callbacktimeMm.SelectedValue);
                    int fromtime = FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][0].ToString())) * 60 + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][0].ToString()));
                    int totime = FunctionClassObj.StringToInt(FunctionClassObj.TimeToHr(dt.Rows[0][1].ToString())) * 60 + FunctionClassObj.StringToInt(FunctionClassObj.TimeToMM(dt.Rows[0][1].ToString()));
                    if (cbtime < fromtime || cbtime > totime)
                    {
                        DisplayMessage("Call Back time should be from " + dt.Rows[0][0].ToString() + " to " + dt.Rows[0][1].ToString() + ".");
                        callbacktimeHr.Focus();
                        return false;
                    }
                }
                // DATEDIFF counts seconds from the database server's current time to the chosen
                // date and time. A negative result means the callback lies in the past by that
                // server's clock.
                if (FunctionClassObj.ExecuteScalar("SELECT DATEDIFF(SECOND,GETDATE(),'" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()).Replace("'", "''") + " " + callbacktimeHr.SelectedValue.Replace("'", "''") + ":" + callbacktimeMm.SelectedValue.Replace("'", "''") + "') ") < 0)
                {
                    DisplayMessage("Call Back time should be greater than current time.");
                    txtCallBackDate.Focus();
                    return false;
                }

                String Holidaydescription = "";
                Holidaydescription = FunctionClassObj.ExecuteScalarString("SELECT Holiday_Desc FROM HOLIDAY_MASTER WHERE HOLIDAY_DATE='" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()) + "'");

                // A non-empty holiday description means the date is listed in HOLIDAY_MASTER. That
                // text is shown to the agent as the reason.
                if (Holidaydescription != "")
                {
                    DisplayMessage("Callback date is " + Holidaydescription + ".Please select another date !");
                    txtCallBackDate.Focus();
                    return false;
                }

                // Counts this agent's agent-mapped callbacks already set in the same hour of the
                // same date. With 12 already at 15:00–15:59, a 13th at 15:20 is refused. Eleven
                // existing ones still allow one more.
                if (FunctionClassObj.ExecuteScalar("select Count(*) from Campaign_" + lblprocessid.Text + "_Mapping WHERE DATEPART(HOUR,Call_Again_Time)=DATEPART(HOUR,'" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()).Replace("'", "''") + " " + callbacktimeHr.SelectedValue.Replace("'", "''") + ":" + callbacktimeMm.SelectedValue.Replace("'", "''") + "') AND CONVERT(DATE,Call_Again_time)='" + FunctionClassObj.DateToMDY(txtCallBackDate.Text.Trim()).Replace("'", "''") + "' AND Map_To_Agent=1 AND Agent_Id='" + Session["Agent_Name"] + "'") >= 12)
                {
                    DisplayMessage("You have crossed callback limit(12),please select another hour for callback.");
                    callbacktimeHr.Focus();
                    return false;
                }
            }
            // Convert.ToBoolean throws on any text other than True or False, and the catch below
            // turns that into a message. Index 0 counts as no branch chosen.
            if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("Select IsBranch_Mandatory From Process Where PId='" + lblprocessid.Text + "'")) && SANBranch_Master.SelectedIndex == 0)
            {
                DisplayMessage("Branch Name Required.");
                SANBranch_Master.Focus();
                return false;
            }
            // An attachment is required only when the link is visible and the flag is checked. A
            // count of zero for this Master_Id blocks the save and turns the link red.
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
            // The AutoSave status skips the per-field checks. The master section is checked before
            // the log section, and the first failure stops the save.
            if (ddlCallStatus.SelectedValue != "AutoSave")
            {
                if (!SaveCheck(dtProcessMaster, PlaceHolder_Master, "Master"))
                {
                    return false;
                }
                if (!SaveCheck(dtProcessLog, PlaceHolder_Log, "Log"))
                {
                    return false;
                }
            }

            // A mapping row with no known customer gets its Master_Id from the mapping's
            // Customer_Id. If that is still not positive, it falls back to the master row with the
            // normalized phone number. This lets the steps below act on an existing customer where
            // one is found.
            if (FunctionClassObj.StringToInt(lblSrNo.Text) > 0 && FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
            {
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Customer_Id FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo=" + lblSrNo.Text);
                if (FunctionClassObj.StringToInt(Master_Id.Text) <= 0)
                {
                    Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No='" + FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()).Replace("'", "''") + "'");
                }
            }

            // Master data is saved first because the DNC update, SrNo resolution and later inserts
            // all read Master_Id.Text afterwards.
            SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");
            #region "Do Not Call"

            // IsDNC is written on every save. It is 1 only when the checkbox is both visible and
            // checked, and it is reset to 0 otherwise.
            if (IsDoNotCall.Visible == true && IsDoNotCall.Checked == true)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET IsDNC = 1 WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
            }
            else
            {
                FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET IsDNC = 0 WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text));
            }

            #endregion "Do Not Call"

            SaveGroupData();
            // SrNo 0 means no mapping row is known. getCampaignSrNo receives the master, process
            // and campaign ids, and the result goes to both the label and Session["SrNo"].
            if (FunctionClassObj.StringToInt(lblSrNo.Text) == 0)
            {
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
            }
            else
            {
                // An existing SrNo whose mapping row has no customer is first replaced by the SrNo
                // mapped to this customer. Only if that lookup yields an empty string is a new one
                // obtained from getCampaignSrNo.
                if (FunctionClassObj.ExecuteScalar("SELECT Customer_Id FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo=" + lblSrNo.Text) <= 0)
                {
                    if (Master_Id.Text != "")
                    {
                        Session["SrNo"] = lblSrNo.Text = FunctionClassObj.ExecuteScalarString("SELECT SRNO FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE CUSTOMER_ID=" + FunctionClassObj.StringToInt(Master_Id.Text));
                    }

                    if (lblSrNo.Text == "")
                    {
                        Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text), FunctionClassObj.StringToInt(lblCampaignId.Text), 1).ToString();
                    }
                }
            }
            // Log data is saved only after SrNo is settled. Last_Log_Id is then updated only for a
            // positive lblLogId.
            SaveUpadteData(dtProcessLog, PlaceHolder_Log, "Log");
            if (FunctionClassObj.StringToInt(lblLogId.Text) > 0)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Last_Log_Id = " + lblLogId.Text + " WHERE SrNo = " + lblSrNo.Text);
            }
            // lblEmailId is cleared after sending, so a later save on the same page does not send
            // the same email again.
            if (!string.IsNullOrEmpty(lblEmailId.Text))
            {
                SendByEmail(dtProcessMaster, dtProcessLog);
                lblEmailId.Text = string.Empty;
            }
            // SendSMS here and SendEmail below run on every successful save. Only the DID sends
            // depend on the status flag.
            SendSMS();

            // Both DID sends are skipped when the status has No_Did_SMS true. The SMS needs a DID
            // mobile number. The email needs an address plus account and template ids above zero.
            if (FunctionClassObj.ExecuteScalarString("SELECT No_Did_SMS FROM CallStatus WHERE Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' AND Pid = " + lblprocessid.Text).ToLower() != "true")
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
            // Last_Time is stamped only when the session holds an extension. It matches on both
            // agent name and extension number.
            if (Session["Extention_No"] != null)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE() WHERE Agent_Name = '" + lblagentName.Text + "' AND Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            }

            // An automatic callback is tried only when the agent left the date empty. Otherwise
            // Map_To_Agent follows the status setting, with a null treated as 0.
            bool autocb = false;
            if (string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                autocb = SetAutoCallBack();
            }
            else
            {
                Map_To_Agent.Checked = FunctionClassObj.StringToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Map_To_Agent,0)Map_To_Agent FROM CallStatus WHERE  Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "'"));
            }
            // This branch reads the date box as it stands after the step above. autocb only
            // changes the call type and bypasses the SetCallBackNotRequired test.
            if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
            {
                string Calltype = "Telecaller";
                if (autocb)
                {
                    Calltype = "System callback on disposition";
                }
                // If no alternate number is given, the callback dials the customer's main phone.
                if (string.IsNullOrEmpty(Call_Again_PhoneNo.Text.Trim()))
                {
                    Call_Again_PhoneNo.Text = Phone_No.Text.Trim();
                }

                // The query yields the status's SetCallBackNotRequired value, or 'True' when no
                // status row exists. A missing status therefore schedules no callback unless
                // autocb is set.
                if (autocb || Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("if Exists(SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "') SELECT SetCallBackNotRequired FROM CallStatus WHERE PId = " + lblprocessid.Text + " AND Call_Status = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' ELSE SELECT 'True' SetCallBackNotRequired")) == false)
                {
                    // Dialed is set to False, and Call_Again_Time is built from the date plus the
                    // hour and minute lists. Together these mark the row for redial at that time,
                    // assigned to this agent.
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Map_To_Agent='" + Map_To_Agent.Checked + "',Dialed = 'False',Agent_Id = '" + lblagentName.Text + "',Call_Again_Time = '" + FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()).Replace("'", "''") + " " + callbacktimeHr.SelectedValue.Replace("'", "''") + ":" + callbacktimeMm.SelectedValue.Replace("'", "''") + "',Last_Call_Time = '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "',Disposition = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "',Call_Again_PhoneNo = '" + Call_Again_PhoneNo.Text.Replace("'", "''") + "',Call_Again_Type = '" + Calltype + "' WHERE SrNo = '" + lblSrNo.Text + "'");
                }
            }
            else
            {
                // With no callback date, the row is marked dialed and any earlier callback time is
                // cleared.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Dialed = 'True',Agent_Id = '" + lblagentName.Text + "',Call_Again_Time = NULL,Last_Call_Time = '" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "',Disposition = '" + ddlCallStatus.SelectedValue.Replace("'", "''") + "' WHERE SrNo = '" + lblSrNo.Text + "'");
            }

            // Before moving the customer's rows from the current campaign to the chosen one, any
            // row the customer already has in the target campaign is deleted. This keeps a single
            // row per customer there. "--Select--" means no move.
            if (ddlNewCampaign.SelectedValue != "--Select--")
            {
                FunctionClassObj.ExecuteCommand("DELETE Campaign_" + lblprocessid.Text + "_Mapping WHERE Campaign_Id = " + FunctionClassObj.StringToInt(ddlNewCampaign.SelectedValue) + " AND Customer_Id = " + FunctionClassObj.StringToInt(Master_Id.Text) + "; UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Campaign_Id = " + FunctionClassObj.StringToInt(ddlNewCampaign.SelectedValue) + " WHERE Campaign_Id = " + lblCampaignId.Text + " AND Customer_Id =" + FunctionClassObj.StringToInt(Master_Id.Text));
            }
            // The transfer overwrites the Agent_Id that the mapping updates above set to the
            // current agent, so it must come after them.
            if (Allow_Agent_Transfer.SelectedValue != "--Select--")
            {
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET Agent_Id = '" + Allow_Agent_Transfer.SelectedValue.Replace("'", "''") + "' WHERE SrNo = " + lblSrNo.Text);
            }
            // The attempt count is raised to the number of log rows for this SrNo, never lowered.
            // For example, 2 stored with 3 log rows becomes 3, while 4 stored with 3 log rows
            // stays 4.
            int AttemptCountDB = FunctionClassObj.ExecuteScalar("SELECT ISNULL(No_Of_Attempts,0) FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text);
            int AttemptCountLog = FunctionClassObj.ExecuteScalar("SELECT COUNT(SrNo) FROM Process_" + lblprocessid.Text + "_Log WHERE SrNo = " + lblSrNo.Text);
            if (AttemptCountDB < AttemptCountLog)
            {
                FunctionClassObj.ExecuteReader("UPDATE Campaign_" + lblprocessid.Text + "_Mapping SET No_Of_Attempts = " + AttemptCountLog + " WHERE SrNo = " + lblSrNo.Text);
            }
            #region "Duplicate Dial"

            // Removes this agent's entries from Check_Duplicate_Dial once the call is disposed.
            FunctionClassObj.ExecuteCommand("DELETE FROM Check_Duplicate_Dial WHERE AgentName='" + lblagentName.Text + "'");

            #endregion "Duplicate Dial"

            // The stored complaint rows are refreshed with the grid's current edits before
            // insertion. Rows whose Main_Disposition is empty or "--Select--" are skipped. Remarks
            // have single quotes removed, while the other fields have them doubled.
            dtTemp = (DataTable)(ViewState["dtProcessLogSubTableData"]);
            UpdateDtWithGridView1(gvSubTableComplaints, dtTemp);
            foreach (DataRow dr in dtTemp.Rows)
            {
                if (dr["Main_Disposition"].ToString() != string.Empty && dr["Main_Disposition"].ToString() != "--Select--")
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + lblprocessid.Text + "_Log_Sub_Table(Log_Id,Master_Id,SrNo,Phone_No,Main_Disposition,Group_Disposition,Sub_Disposition,Functional_Responsible,Remarks) VALUES(" + FunctionClassObj.StringToInt(lblLogId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text) + "," + FunctionClassObj.StringToInt(lblSrNo.Text) + ",'" + Phone_No.Text.Replace("'", "''") + "','" + dr["Main_Disposition"].ToString().Replace("'", "''") + "','" + dr["Group_Disposition"].ToString().Replace("'", "''") + "','" + dr["Sub_Disposition"].ToString().Replace("'", "''") + "','" + dr["Functional_Responsible"].ToString().Replace("'", "''") + "','" + dr["Remarks"].ToString().Replace("'", "") + "')");
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            // Any exception's message is shown to the agent, and the save reports failure.
            DisplayMessage(ex.Message);
            return false;
        }
    }

    #endregion " savemycall functions "
}
