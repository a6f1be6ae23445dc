/*
 * Saves a call-center form's values into per-process SQL tables named Process_<id>_Master or
 * Process_<id>_Log, building each statement as text. SaveUpadteData chooses between insert and
 * update from the Log_Id query string or the Master_Id text. It then walks a DataTable of field
 * definitions, finds each field's control in the given PlaceHolder, and turns the control's value
 * into a SQL literal according to its control type and field type. Log inserts also add fixed call
 * columns and read the new or existing Log_Id back into lblLogId. Afterwards an empty Master_Id is
 * filled by looking up the master row by phone number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.Expressions;

using System.Web.SessionState;

using System.Data.OleDb;

public partial class CallTransfer : MyDataPage, IRequiresSessionState
{
    /// <summary>
    /// Doubles each single quote so the value stays inside a '...' literal; for example O'Neil
    /// becomes O''Neil. A null input is returned as null.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Each paraDt row must have Field_Name, Field_Type and Control_Type columns, and Field_Name is
    /// both the table column and the ID of the control inside paraPlaceHolder. tableType is
    /// compared only with "Log" and "Master". Any other value matches neither branch, so nothing is
    /// saved, but the Master_Id lookup at the end still runs.
    /// </summary>
    public void SaveUpadteData(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
    {
        // sCallMode becomes the CallType column of a Log insert. The checks run in order: "Dialer
        // Incoming", then "Incoming", then equal start and pick times. In that last case a mode
        // label of "ABC" gives "ABC Dialed". In every other case the value stays "Received".
        string sCallMode = "Received";
        if (lblCallBack.Text == "Dialer Incoming")
        {
            sCallMode = "Dialer Incoming";
        }
        else if (lblCallBack.Text == "Incoming")
        {
            sCallMode = "Received";

        }
        else if (lblstartTime.Text.ToString() == lblPickTime.Text.ToString())
        {
            sCallMode = lblCallMode.Text + " Dialed";
        }

        // A mode label of exactly three spaces overrides every earlier choice with "editlog".
        if (lblCallMode.Text == "   ")
        {
            sCallMode = "editlog";
        }



        string sSQL;
        string sSQL1, sValues;

        // The insert path runs for Log when the Log_Id query value is missing or parses to zero or
        // less, and for Master when Master_Id is blank or parses to 0. The else-if below handles
        // the rest as an update: Log with a positive query Log_Id, or Master with a non-blank
        // Master_Id.
        if ((tableType == "Log" && (Request.QueryString["Log_Id"] == null || FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()) <= 0)) || (tableType == "Master" && (FunctionClassObj.StringToInt(Master_Id.Text) == 0 || string.IsNullOrEmpty(Master_Id.Text.Trim()))))
        {
            // sSQL collects the column list and sSQL1 the VALUES list. Both grow in lockstep, so
            // the nth column lines up with the nth value. Any change to one list must be mirrored
            // in the other.
            sSQL = "";
            sSQL1 = "";
            sValues = "";


            if (tableType == "Master")
            {
                // A Master insert starts with IsEdited=1, the phone number normalized by
                // StringToPhoneNo, and the branch chosen in SANBranch_Master.
                sSQL = "INSERT INTO Process_" + lblprocessid.Text + "_Master(IsEdited,Phone_No,Branch_Id";
                sSQL1 = " VALUES(1,'" + FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()) + "','" + EscapeSqlText(SANBranch_Master.SelectedValue) + "'";
            }
            else
            {
                // The agent's team leader is looked up by agent name and written to
                // Team_Leader_Id.
                int TeamLeaderId = FunctionClassObj.ExecuteScalar("SELECT Team_Leader_Id FROM Admin_Agent_Master WHERE Agent_Name='" + EscapeSqlText(lblagentName.Text) + "'");

                // A blank start time, or SQL Server's default 1900-01-01 date, is replaced by the
                // server's current time as mm/dd/yyyy hh:mi:ss (CONVERT styles 101 and 108).
                // Slashes are turned into dashes first, so either separator matches. The new value
                // is written back to the label, so the duplicate check and the final SELECT use
                // the same start time.
                if (lblstartTime.Text == "" || lblstartTime.Text.Replace("/", "-") == "1900-01-01 00:00:00.000")
                {
                    lblstartTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }

                // The insert is wrapped in IF NOT EXISTS, keyed on dialed phone, start time and
                // agent, so saving the same call twice does not add a second row. The BEGIN opened
                // here is closed by the END appended when the batch is run.
                sSQL = "IF NOT Exists(SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + EscapeSqlText(FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim())) + "' AND Start_Time = '" + EscapeSqlText(lblstartTime.Text.Trim()) + "' AND Agent_Name = '" + EscapeSqlText(lblagentName.Text.Trim()) + "') BEGIN INSERT INTO Process_" + lblprocessid.Text +
                    "_Log (LastIVRDigits,DID_No,Call_Log_Attempt,Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,Pick_Time,End_Time,CallType,CallStatus,SAN_Sub_Disposition,Campaign_Id,Team_Leader_Id,Duration,Callback_Set_Time,SAN_Transfer_To,SAN_Transfer_No";

                // Values follow the column order above: IVR digits, DID number, attempt count and
                // Master_Id as integers, dialed phone, extension, agent and start time. In the DID
                // number, quotes are stripped rather than doubled.
                sSQL1 = "VALUES('" + EscapeSqlText(IVRDigits.Text) + "','" + DID_No.Text.Replace("'", "").Trim() + "'," + FunctionClassObj.StringToInt(Call_Log_Attempt.Text)
                    + "," + FunctionClassObj.StringToInt(Master_Id.Text) + ",'" + FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim()) + "'"
                    + ",'" + EscapeSqlText(txtExtensionNo.Text)
                    + "','" + EscapeSqlText(lblagentName.Text) + "','" + EscapeSqlText(lblstartTime.Text) + "',";
                // Pick_Time is written as NULL when it equals the start time or is blank.
                if (lblstartTime.Text.ToString() == lblPickTime.Text.ToString() || lblPickTime.Text == "")
                {
                    sSQL1 = sSQL1 + "NULL";
                }
                else
                {
                    sSQL1 = sSQL1 + "'" + EscapeSqlText(lblPickTime.Text) + "'";
                }

                string sCurTime = "";
                // The end time is the extension's State_Time when its CRM_State is 'Wrapup', and
                // the server's current time otherwise. It uses the same format as the start time.
                sCurTime = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar,CASE WHEN CRM_State = 'Wrapup' THEN State_Time ELSE GETDATE() END,101) +' ' + CONVERT(Varchar,CASE WHEN CRM_State = 'Wrapup' THEN State_Time ELSE GETDATE() END,108)  FROM Admin_Extention_Master WHERE Extention_No = '" + EscapeSqlText(txtExtensionNo.Text) + "'");
                // An empty result becomes the bare expression GETDATE(), which the server
                // evaluates. Otherwise the text is quoted as a literal. sCurTime is used both as
                // End_Time and in the Duration arithmetic.
                if (sCurTime == "")
                {
                    sCurTime = "GETDATE()";
                }
                else
                {
                    sCurTime = "'" + sCurTime + "'";
                }

                // Pick_Time has already been written above, so these fallbacks affect only the
                // Duration calculation and the label. They fall back to the start time, and if
                // that is still blank, to the server's current time.
                if (lblPickTime.Text == "")
                {
                    lblPickTime.Text = lblstartTime.Text;
                }
                if (lblPickTime.Text == "")
                {
                    lblPickTime.Text = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar, GETDATE(),101) +' ' + CONVERT(Varchar,GETDATE(),108)");
                }


                object obj = sSQL1;
                // This appends End_Time, CallType, CallStatus, SAN_Sub_Disposition, Campaign_Id,
                // Team_Leader_Id and Duration. Duration packs minutes and seconds as
                // minutes.seconds. For 125 seconds, the integer division 125/60 gives 2, and 125 %
                // 60 = 5 gives 5/100 = 0.05, so the stored value is 2.05. That means 2 minutes 5
                // seconds, not 2.05 minutes.
                sSQL1 = String.Concat(obj, ",", sCurTime, ",'", EscapeSqlText(sCallMode), "','", EscapeSqlText(ddlCallStatus.SelectedValue), "','", EscapeSqlText(ddlSubDisposition.SelectedValue), "','", EscapeSqlText(lblCampaignId.Text), "',", TeamLeaderId, ",convert(decimal(10,2),convert(int,(DateDiff(second,'", EscapeSqlText(lblPickTime.Text), "',", sCurTime, "))) / 60 +((convert(decimal(10,2),(DateDiff(second,'", EscapeSqlText(lblPickTime.Text), "',", sCurTime, "))) % 60)/100))");
                // Callback_Set_Time is the ConvertMdy form of the date box followed by the hour
                // and minute dropdowns. An hour of 14 and a minute of 30 append " 14:30". A blank
                // date gives NULL.
                if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
                {
                    sSQL1 = sSQL1 + ",'" + FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()) + " " + EscapeSqlText(callbacktimeHr.SelectedValue) + ":" + EscapeSqlText(callbacktimeMm.SelectedValue) + "'";
                }
                else
                {
                    sSQL1 = sSQL1 + ",NULL";
                }

                // For Call Transfering
                if (Call_Transfer.SelectedIndex > 0)
                {
                    // Index 0 means no transfer. Otherwise the item text is split on '-': part 0
                    // goes to SAN_Transfer_To and part 1 to SAN_Transfer_No. "Sales-1234" gives
                    // 'Sales' and '1234'. The text needs at least one '-', and any parts after the
                    // second are dropped.
                    sSQL1 = sSQL1 + ",'" + EscapeSqlText(Call_Transfer.SelectedItem.Text.Split('-')[0]) + "','" + EscapeSqlText(Call_Transfer.SelectedItem.Text.Split('-')[1]) + "'";
                }
                else
                {
                    sSQL1 = sSQL1 + ",NULL,NULL";
                }

            }
            string sField, sFieldType, sControlType;

            // Every field row except I-Frame and Hyper Link adds a column name and a comma. Each
            // control-type branch below then appends one value after that comma.
            for (int i = 0; i < paraDt.Rows.Count; i++)
            {
                sField = paraDt.Rows[i]["Field_Name"].ToString();
                sFieldType = paraDt.Rows[i]["Field_Type"].ToString();
                sControlType = paraDt.Rows[i]["Control_Type"].ToString();

                if (sControlType != "I-Frame" && sControlType != "Hyper Link")
                {
                    sSQL = sSQL + ",[" + sField + "]";
                    sSQL1 = sSQL1 + ",";
                }

                // Editor content is HTML-encoded and then has its quotes doubled. A missing
                // control gives NULL.
                if (sControlType == "Html Editor")
                {
                    AjaxControlToolkit.HTMLEditor.Editor oEditorSAN;
                    oEditorSAN = (AjaxControlToolkit.HTMLEditor.Editor)paraPlaceHolder.FindControl(sField);

                    if (oEditorSAN != null)
                    {
                        sSQL1 = sSQL1 + "'" + EscapeSqlText(Server.HtmlEncode(oEditorSAN.Content)) + "'";
                    }
                    else
                    {
                        sSQL1 = sSQL1 + "NULL";
                    }
                }
                else if (sControlType == "Label")
                {
                    // Label text is used with single quotes removed, not doubled.
                    LabelSAN = (Label)paraPlaceHolder.FindControl(sField);
                    sSQL1 = sSQL1 + "'" + LabelSAN.Text.Replace("'", "") + "'";

                }
                else if (sControlType == "Text Box")
                {
                    // Varchar, EMail and Text fields are quoted with quotes stripped. nvarchar
                    // (any case) gets an N prefix. Phone No is normalized. Decimal is written
                    // unquoted only when IsDecimal accepts it. A non-numeric Decimal, or any other
                    // field type, saves NULL.
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(sField);

                    if (TextBox1 != null)
                    {
                        // These type names are compared case-sensitively; only the nvarchar test
                        // ignores case.
                        if (sFieldType == "Varchar" || sFieldType == "EMail"|| sFieldType == "Text")
                        {
                            sSQL1 = sSQL1 + "'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (sFieldType.ToLower() == "nvarchar")
                        {
                            sSQL1 = sSQL1 + "N'" + TextBox1.Text.Replace("'", "") + "'";
                        }

                        else if (sFieldType == "Phone No")
                        {
                            sSQL1 = sSQL1 + "'" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                        }
                        else if (sFieldType == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                        {
                            sSQL1 = sSQL1 + TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "NULL";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "NULL";
                    }
                }

                else if (sControlType == "Combo Box")
                {
                    // For nvarchar fields the "--Select--" placeholder saves NULL. For any other
                    // type the selected value is saved as text, even when it is "--Select--".
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(sField);

                    if (DropDownList1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            if (DropDownList1.SelectedValue != "--Select--")
                            {
                                sSQL1 = sSQL1 + "N'" + EscapeSqlText(DropDownList1.SelectedValue) + "'";
                            }
                            else
                            {
                                sSQL1 = sSQL1 + "NULL";
                            }
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "'" + EscapeSqlText(DropDownList1.SelectedValue) + "'";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "NULL";
                    }

                }

                else if (sControlType == "List Box")
                {
                    // The value is whatever GetSelectedFromList returns for the list box, quoted
                    // and prefixed with N for nvarchar.
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(sField);

                    if (ListBox1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sSQL1 = sSQL1 + "N'" + EscapeSqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "'" + EscapeSqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "NULL";
                    }

                }
                else if (sControlType == "Radio Button")
                {
                    // SelectedValue is an empty string when no item is chosen, so an unanswered
                    // radio list saves '' rather than NULL.
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(sField);

                    if (RadioButtonList1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sSQL1 = sSQL1 + "N'" + EscapeSqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "'" + EscapeSqlText(RadioButtonList1.SelectedValue) + "'";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "NULL";
                    }

                }


                else if (sControlType == "Check Box")
                {
                    // Concatenating the bool writes the text 'True' or 'False'.
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(sField);

                    if (CheckBox1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sSQL1 = sSQL1 + "N'" + CheckBox1.Checked + "'";
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "'" + CheckBox1.Checked + "'";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "NULL";
                    }

                }


                else if (sControlType == "Date Time Picker")
                {
                    // The text must split on '/' into exactly three parts, and the first two parts
                    // are swapped, so A/B/C is written as B/A/C. For Date Time fields the time
                    // comes from the HH_ and MM_ dropdowns named after the field, each defaulting
                    // to "00". Blank, malformed or invalid input saves NULL.
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(sField);

                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            string[] strDate = TextBox1.Text.Split('/');
                            if (strDate.GetLength(0) == 3)
                            {
                                string sDate;
                                sDate = strDate[1] + "/" + strDate[0] + "/" + strDate[2];


                                // Validity is checked on the text as typed, not on the swapped
                                // form written to SQL.
                                if (FunctionClassObj.IsDate(TextBox1.Text))
                                {

                                    if (sFieldType == "Date Time")
                                    {
                                        string sHour = "00";
                                        string sMinute = "00";
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + sField);
                                        if (DropDownList1 != null)
                                        {
                                            sHour = EscapeSqlText(DropDownList1.SelectedValue);
                                        }
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + sField);
                                        if (DropDownList1 != null)
                                        {
                                            sMinute = EscapeSqlText(DropDownList1.SelectedValue);
                                        }

                                        sSQL1 = sSQL1 + "'" + sDate + " " + sHour + ":" + sMinute + "'";
                                    }
                                    else
                                    {
                                        sSQL1 = sSQL1 + "'" + sDate + "'";
                                    }
                                }
                                else
                                {
                                    sSQL1 = sSQL1 + "NULL";
                                }

                            }
                            else
                            {
                                sSQL1 = sSQL1 + "NULL";
                            }

                        }
                        else
                        {
                            sSQL1 = sSQL1 + "NULL";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "NULL";
                    }

                }

            }
            // Only Log rows get these trailing columns: unique ids, connection and count labels,
            // SrNo as an integer, the alternate-number flag, callback session values and the
            // hangup cause.
            if (tableType != "Master")
            {

                sSQL = sSQL + ",crm_unique_id,Unique_Id,Call_Connected,Call_Count,SrNo,isAlternateNo,CallBack_Dialed_PhoneNo,CallBack_Dial_Time,CallBack_Type";
                sSQL1 = sSQL1 + ",'" + EscapeSqlText(lblCRM_Unique_ID.Text) + "','" + EscapeSqlText(this.lblUniqueId.Text) + "','" + EscapeSqlText(this.lblCallConnected.Text) + "','" + EscapeSqlText(this.lblCallCount.Text) + "'," + FunctionClassObj.StringToInt(this.lblSrNo.Text);

                // isAlternateNo is 1 when the dialed number differs from the Phone_No box after
                // trimming.
                if (lblDialedPhone_No.Text.Trim() != Phone_No.Text.Trim())
                {
                    sSQL1 = sSQL1 + ",1";
                }
                else
                {
                    sSQL1 = sSQL1 + ",0";
                }

                // Each missing session key writes NULL for its column.
                if (Session["CallBackPhoneNo"] == null)
                {
                    sSQL1 = sSQL1 + ",NULL";
                }
                else
                {
                    sSQL1 = sSQL1 + ",'" + EscapeSqlText(Convert.ToString(Session["CallBackPhoneNo"])) + "'";
                }

                if (Session["CallBackTime"] == null)
                {
                    sSQL1 = sSQL1 + ",NULL";
                }
                else
                {
                    sSQL1 = sSQL1 + ",'" + EscapeSqlText(Convert.ToString(Session["CallBackTime"])) + "'";
                }

                if (Session["CallAgainType"] == null)
                {
                    sSQL1 = sSQL1 + ",NULL";
                }
                else
                {
                    sSQL1 = sSQL1 + ",'" + EscapeSqlText(Convert.ToString(Session["CallAgainType"])) + "'";
                }

                // Hanupcause

                sSQL = sSQL + ",HangupCause_Code";
                // For campaigns whose Dial_Mode is not "predictive" (any case), the hangup cause
                // is the extension's ext_hangup_cause. For predictive campaigns it is read from
                // the process's Campaign_<id>_Mapping row matching SrNo. The result is kept in the
                // sHangupCauseCode member.
                if (FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = " + FunctionClassObj.StringToInt(lblCampaignId.Text)).ToLower() != "predictive")
                {

                    sHangupCauseCode = FunctionClassObj.ExecuteScalarString("select ext_hangup_cause from Admin_Extention_Master WHERE Extention_No='" + EscapeSqlText(txtExtensionNo.Text) + "'");
                }
                else

                {
                    sHangupCauseCode = FunctionClassObj.ExecuteScalarString("SELECT Hangup_Cause FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text));
                }

                if (string.IsNullOrEmpty(sHangupCauseCode))
                {
                    sSQL1 = sSQL1 + ",NULL";

                }
                else
                {
                    // The code is appended unquoted, so the server reads it as an expression. An
                    // empty code gives NULL.
                    sSQL1 = sSQL1 + "," + sHangupCauseCode;

                }

                sValues = sSQL + ")" + sSQL1 + ")";
                // Both lists are closed, and the batch ends the IF with SELECT SCOPE_IDENTITY()
                // for a new row. The ELSE branch selects the existing Log_Id by phone and start
                // time only; unlike the existence check, agent is not part of this lookup. In
                // either case lblLogId receives an id.
                lblLogId.Text = FunctionClassObj.ExecuteScalarString(sValues + ";SELECT SCOPE_IDENTITY() END ELSE SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + EscapeSqlText(FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim())) + "' AND Start_Time = '" + EscapeSqlText(lblstartTime.Text.Trim()) + "'");

            }
            else
            {

                // The Master insert does not read back its id. The lookup at the end of the method
                // fills Master_Id by phone number instead.
                sValues = sSQL + ")" + sSQL1 + ")";
                FunctionClassObj.ExecuteCommand(sValues);
            }
        }
        else if ((tableType == "Log" && Request.QueryString["Log_Id"] != null) || (tableType == "Master" && Master_Id.Text.Trim() != ""))
        {
            // The update builds "[Field] = value" pairs using the same value rules as the insert
            // loop. For Log it starts with CallStatus. For Master it starts empty, so the first
            // field gets no leading comma.
            sSQL1 = "";
            if (tableType == "Log")
            {
                sSQL1 = sSQL1 + " CallStatus = '" + EscapeSqlText(ddlCallStatus.SelectedValue) + "'";
            }
            for (int i = 0; i < paraDt.Rows.Count; i++)
            {
                string sField, sFieldType, sControlType;
                sField = paraDt.Rows[i]["Field_Name"].ToString();
                sFieldType = paraDt.Rows[i]["Field_Type"].ToString();
                sControlType = paraDt.Rows[i]["Control_Type"].ToString();

                // A comma is added only when a pair already precedes it, and never for I-Frame or
                // Hyper Link rows, which write nothing.
                if (sSQL1 != "" && sControlType != "I-Frame" && sControlType != "Hyper Link")
                {
                    sSQL1 = sSQL1 + ",";
                }

                if (sControlType == "Html Editor")
                {
                    AjaxControlToolkit.HTMLEditor.Editor oEditorSAN;
                    oEditorSAN = (AjaxControlToolkit.HTMLEditor.Editor)paraPlaceHolder.FindControl(sField);
                    if (oEditorSAN != null)
                    {
                        sSQL1 = sSQL1 + "[" + sField + "] = '" + EscapeSqlText(Server.HtmlEncode(oEditorSAN.Content)) + "'";
                    }
                    else
                    {
                        sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                    }
                }
                else if (sControlType == "Label")
                {
                    LabelSAN = (Label)paraPlaceHolder.FindControl(sField);
                    sSQL1 = sSQL1 + "[" + sField + "] = '" + LabelSAN.Text.Replace("'", "") + "'";

                }
                else if (sControlType == "Text Box")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(sField);
                    if (TextBox1 != null)
                    {
                        if (sFieldType == "Varchar" || sFieldType == "EMail" || sFieldType == "Text")
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = '" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (sFieldType.ToLower() == "nvarchar")
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = N'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (sFieldType == "Phone No")
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = '" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                        }
                        else if (sFieldType == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = " + TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                    }
                }

                else if (sControlType == "Combo Box")
                {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(sField);

                    if (DropDownList1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            if (DropDownList1.SelectedValue != "--Select--")
                            {
                                sSQL1 = sSQL1 + "[" + sField + "] = N'" + EscapeSqlText(DropDownList1.SelectedValue) + "'";
                            }
                            else
                            {
                                sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                            }
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = '" + EscapeSqlText(DropDownList1.SelectedValue) + "'";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                    }

                }

                else if (sControlType == "List Box")
                {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(sField);

                    if (ListBox1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = N'" + EscapeSqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = '" + EscapeSqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                    }

                }
                else if (sControlType == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(sField);

                    if (RadioButtonList1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = N'" + EscapeSqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "[" + sField + "]='" + EscapeSqlText(RadioButtonList1.SelectedValue) + "'";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                    }

                }


                else if (sControlType == "Check Box")
                {
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(sField);

                    if (CheckBox1 != null)
                    {
                        if (sFieldType.ToLower() == "nvarchar")
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = N'" + CheckBox1.Checked + "'";
                        }
                        else
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = '" + CheckBox1.Checked + "'";
                        }
                    }
                    else
                    {
                        sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                    }

                }


                else if (sControlType == "Date Time Picker")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(sField);

                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            string[] strDate = TextBox1.Text.Split('/');
                            if (strDate.GetLength(0) == 3)
                            {
                                string sDate;
                                sDate = strDate[1] + "/" + strDate[0] + "/" + strDate[2];

                                if (FunctionClassObj.IsDate(TextBox1.Text))
                                {
                                    if (sFieldType == "Date Time")
                                    {
                                        string sHour = "00";
                                        string sMinute = "00";
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + sField);
                                        if (DropDownList1 != null)
                                        {
                                            sHour = EscapeSqlText(DropDownList1.SelectedValue);
                                        }
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + sField);
                                        if (DropDownList1 != null)
                                        {
                                            sMinute = EscapeSqlText(DropDownList1.SelectedValue);
                                        }

                                        sSQL1 = sSQL1 + "[" + sField + "] = '" + sDate + " " + sHour + ":" + sMinute + "'";
                                    }
                                    else
                                    {
                                        sSQL1 = sSQL1 + "[" + sField + "] = '" + sDate + "'";
                                    }
                                }
                                else
                                {
                                    sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                                }

                            }

                            else
                            {
                                sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                            }

                        }
                        else
                        {
                            sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                        }

                    }
                    else
                    {
                        sSQL1 = sSQL1 + "[" + sField + "] = NULL";
                    }

                }
            }

            // When no pair was produced, no UPDATE is run.
            if (sSQL1 != "")
            {
                if (tableType == "Master")
                {
                    // A Master update also sets IsEdited=1, Phone_No and Branch_Id ahead of the
                    // field pairs, and targets the row by the integer form of Master_Id.
                    sSQL = "UPDATE Process_" + lblprocessid.Text + "_Master SET IsEdited=1,Phone_No = '" + EscapeSqlText(Phone_No.Text.Trim()) + "',Branch_Id = '" + EscapeSqlText(SANBranch_Master.SelectedValue) + "'," + sSQL1 + " WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text.Trim());
                }
                else
                {
                    // The Log update is keyed by the page's Log_Id member, not by the raw query
                    // string. That id is also copied to lblLogId so callers see the same value as
                    // after an insert.
                    sSQL = "UPDATE Process_" + lblprocessid.Text + "_Log SET " + sSQL1 + " WHERE Log_Id = " + Log_Id;
                    lblLogId.Text = Log_Id.ToString();
                }


                FunctionClassObj.ExecuteCommand(sSQL);
            }

        }

        // This runs after either path. A blank Master_Id is filled by looking up the master row by
        // normalized phone number with quotes removed, which is how a freshly inserted master
        // row's id reaches the label.
        if (string.IsNullOrEmpty(Master_Id.Text))
        {
            Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()).Replace("'", "") + "'");
        }
    }
}
