/*
 * Saves a dynamically built call-centre form into per-process Master or Log tables by assembling
 * SQL text. SaveUpadteData chooses insert or update from the table type and whether a record id is
 * already known. It then walks the field definitions in a DataTable, finds each named control in a
 * PlaceHolder, and renders that control's value as a SQL literal. Log inserts also add call
 * metadata taken from page labels, session values and lookup queries, and they store the resulting
 * Log_Id in lblLogId. Afterwards, a blank Master_Id is filled by looking up the phone number, and
 * SqlLiteral does the quote doubling used throughout.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit.HTMLEditor;
using System.Data;

public partial class CallTransfer : MyDataPage, IRequiresSessionState {

    /// <summary>
    /// Writes one record for tableType "Log" or "Master". Each row of paraDt must carry Field_Name,
    /// Field_Type and Control_Type, and Field_Name is also the id of the control inside
    /// paraPlaceHolder. Insert and update share the same per-control rendering rules: one produces
    /// a values list and the other produces "[col] = value" pairs.
    /// </summary>
    public void SaveUpadteData(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType) {
        // CallDisplayBit becomes the Log CallType. It defaults to "Received", takes "Dialer
        // Incoming" or "Received" from lblCallBack, and otherwise becomes the call mode text plus
        // " Dialed" when start and pick times are equal.
        string CallDisplayBit = "Received";
        if (lblCallBack.Text == "Dialer Incoming")
            CallDisplayBit = "Dialer Incoming";
        else if (lblCallBack.Text == "Incoming")
            CallDisplayBit = "Received";
        else if (lblstartTime.Text.ToString() == lblPickTime.Text.ToString())
            CallDisplayBit = lblCallMode.Text + " Dialed";
        // This check runs after the chain above, so "editlog" overrides every earlier choice.
        if (lblCallMode.Text == "editlog")
            CallDisplayBit = "editlog";

        string sqlStr, sqlStr1, sqlStr2;
        int i;
        string paraFieldName, paraFieldType, paraControlType;
        // This is the insert path. It is taken for Log when the Log_Id query value is missing or
        // not positive, and for Master when Master_Id is blank or converts to 0. Otherwise the
        // else-if below runs an update.
        if ((tableType == "Log" && (Request.QueryString["Log_Id"] == null || FunctionClassObj.StringToInt(Request.QueryString["Log_Id"].ToString()) <= 0)) ||
        (tableType == "Master" && (FunctionClassObj.StringToInt(Master_Id.Text) == 0 || string.IsNullOrEmpty(Master_Id.Text.Trim())))) {
            // sqlStr collects column names, sqlStr1 collects values in exactly the same order, and
            // sqlStr2 is the joined statement. Every column appended to one must get exactly one
            // value appended to the other.
            sqlStr = "";
            sqlStr1 = "";
            sqlStr2 = "";
            if (tableType == "Master") {
                // The Master insert always starts with IsEdited=1, the normalised phone number and
                // the selected branch. The table name comes from lblprocessid.
                sqlStr = "INSERT INTO Process_" + lblprocessid.Text + "_Master(IsEdited,Phone_No,Branch_Id";
                sqlStr1 = " VALUES(1,'" + SqlLiteral(FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim())) + "','" + SqlLiteral(SANBranch_Master.SelectedValue) + "'";
            }
            else {
                int Team_LeaderId = FunctionClassObj.ExecuteScalar("SELECT Team_Leader_Id FROM Admin_Agent_Master WHERE Agent_Name='" + lblagentName.Text + "'");
                // The IF NOT EXISTS guard stops a second insert for the same phone, start time and
                // agent. Its BEGIN is closed further down, where the statement is completed with
                // END ELSE.
                sqlStr = "IF NOT Exists(SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + SqlLiteral(FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim())) + "' AND Start_Time = '" + lblstartTime.Text.Trim() + "' AND Agent_Name = '" + lblagentName.Text.Trim() + "') BEGIN INSERT INTO Process_" + lblprocessid.Text + "_Log (LastIVRDigits,DID_No,Call_Log_Attempt,Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,Pick_Time,End_Time,CallType,CallStatus,SAN_Sub_Disposition,Campaign_Id,Team_Leader_Id,Duration,Callback_Set_Time,SAN_Transfer_To,SAN_Transfer_No";
                // This supplies values for the first eight columns in order. Pick_Time is appended
                // next, and the remaining columns follow after it.
                sqlStr1 = "VALUES('" + SqlLiteral(IVRDigits.Text) + "','" + DID_No.Text.Replace("'", "").Trim() + "'," + FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text) + ",'" + SqlLiteral(FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim())) + "','" + SqlLiteral(txtExtensionNo.Text) + "','" + lblagentName.Text + "','" + lblstartTime.Text + "'," ;
                // Pick_Time is stored as NULL when the call was never picked up separately,
                // meaning the label equals the start time or is empty.
                if (lblstartTime.Text.ToString() == lblPickTime.Text.ToString() || lblPickTime.Text == "") sqlStr1 += "NULL";
                else sqlStr1 += "'" + lblPickTime.Text + "'";
                string DateTimeNowStatement = "";
                // End_Time is taken from the extension's State_Time while it is in Wrapup, and
                // from the server clock otherwise. Styles 101 and 108 give "mm/dd/yyyy" and
                // "hh:mi:ss", which are joined with a space.
                DateTimeNowStatement = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar,CASE WHEN CRM_State = 'Wrapup' THEN State_Time ELSE GETDATE() END,101) +' ' + CONVERT(Varchar,CASE WHEN CRM_State = 'Wrapup' THEN State_Time ELSE GETDATE() END,108)  FROM Admin_Extention_Master WHERE Extention_No = '" + SqlLiteral(txtExtensionNo.Text) + "'");
                // An empty result means no matching extension row. In that case the unquoted
                // GETDATE() expression is used instead, so the SQL evaluates it. Otherwise the
                // fetched text is quoted.
                if (DateTimeNowStatement == "") DateTimeNowStatement = "GETDATE()";
                else DateTimeNowStatement = "'" + DateTimeNowStatement + "'";
                // The empty pick time is replaced only after the Pick_Time value has been written.
                // It then serves as the start point for the duration below, so Pick_Time stays
                // NULL while Duration counts from the start time.
                if (lblPickTime.Text == "") lblPickTime.Text = lblstartTime.Text;
                // Duration is stored as minutes.seconds rather than decimal minutes. The minutes
                // come from integer division of the seconds by 60, and the remainder divided by
                // 100 becomes the fraction. For example, 125 seconds gives 125/60 = 2 plus (125 %
                // 60)/100 = 0.05, which is 2.05.
                sqlStr1 = sqlStr1 + "," + DateTimeNowStatement + ",'" + CallDisplayBit + "','" + SqlLiteral(ddlCallStatus.SelectedValue) + "','" + SqlLiteral(ddlSubDisposition.SelectedValue) + "','" + lblCampaignId.Text + "'," + Team_LeaderId + ",convert(decimal(10,2),convert(int,(DateDiff(second,'" + lblPickTime.Text + "'," + DateTimeNowStatement + "))) / 60 +((convert(decimal(10,2),(DateDiff(second,'" + lblPickTime.Text + "'," + DateTimeNowStatement + "))) % 60)/100))";
                // The callback time is the converted date followed by the hour and minute dropdown
                // values as "H:M". It is NULL when no date was entered.
                if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim())) sqlStr1 = sqlStr1 + ",'" + SqlLiteral(FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue) + "'";
                else sqlStr1 = sqlStr1 + ",NULL";
                // Index 0 counts as no transfer. For any other selection, the item text must
                // contain a '-': the part before it fills SAN_Transfer_To and the part after it
                // fills SAN_Transfer_No.
                if (Call_Transfer.SelectedIndex > 0)
                    sqlStr1 = sqlStr1 + ",'" + SqlLiteral(Call_Transfer.SelectedItem.Text.Split('-')[0]) + "','" + SqlLiteral(Call_Transfer.SelectedItem.Text.Split('-')[1]) + "'";
                else
                    sqlStr1 = sqlStr1 + ",NULL,NULL";
            }
            // Each field definition adds one column and one value. The dispatch on control type
            // below is repeated in the update branch with the same rules.
            for (i = 0; i < paraDt.Rows.Count; i++) {
                paraFieldName = paraDt.Rows[i]["Field_Name"].ToString();
                paraFieldType = paraDt.Rows[i]["Field_Type"].ToString();
                paraControlType = paraDt.Rows[i]["Control_Type"].ToString();
                // I-Frame and Hyper Link fields are display-only, so they get neither a column nor
                // a value.
                if (paraControlType != "I-Frame" && paraControlType != "Hyper Link") {
                    sqlStr = sqlStr + ",[" + paraFieldName + "]";
                    sqlStr1 = sqlStr1 + ",";
                }
                // Editor content is HTML-encoded first, and single quotes are then doubled so the
                // text stays inside the literal.
                if (paraControlType == "Html Editor") {
                    Editor HTMLEditor2 = (Editor)paraPlaceHolder.FindControl(paraFieldName);
                    if (HTMLEditor2 != null)
                        sqlStr1 = sqlStr1 + "'" + Server.HtmlEncode(HTMLEditor2.Content).Replace("'", "''") + "'";
                    else sqlStr1 = sqlStr1 + "NULL";
                }
                else if (paraControlType == "Label") {
                    // Label text is inserted with single quotes removed rather than doubled.
                    LabelSAN = (Label)paraPlaceHolder.FindControl(paraFieldName);
                    sqlStr1 = sqlStr1 + "'" + LabelSAN.Text.Replace("'", "") + "'";
                }
                else if (paraControlType == "Text Box") {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(paraFieldName);
                    if (TextBox1 != null) {
                        // Varchar, EMail and Text are quoted with their quotes stripped, and
                        // nvarchar (any case) also gets the N prefix. Phone No is normalised, and
                        // Decimal is written bare only when IsDecimal accepts it. Every other
                        // type, and any text rejected as a decimal, becomes NULL.
                        if (paraFieldType == "Varchar" || paraFieldType == "EMail" || paraFieldType == "Text")
                            sqlStr1 = sqlStr1 + "'" + TextBox1.Text.Replace("'", "") + "'";
                        else if (paraFieldType.ToLower() == "nvarchar") sqlStr1 = sqlStr1 + "N'" + TextBox1.Text.Replace("'", "") + "'";
                        else if (paraFieldType == "Phone No")
                            sqlStr1 = sqlStr1 + "'" + SqlLiteral(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())) + "'";
                        else if (paraFieldType == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                            sqlStr1 = sqlStr1 + TextBox1.Text.Replace("'", "");
                        else sqlStr1 = sqlStr1 + "NULL";
                    }
                    else sqlStr1 = sqlStr1 + "NULL";
                }
                else if (paraControlType == "Combo Box") {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(paraFieldName);
                    if (DropDownList1 != null) {
                        // Only nvarchar fields get the N'' Unicode prefix. All other types use a
                        // plain quoted literal of the selected value.
                        if (paraFieldType.ToLower() == "nvarchar") sqlStr1 = sqlStr1 + "N'" + SqlLiteral(DropDownList1.SelectedValue) + "'";
                        else sqlStr1 = sqlStr1 + "'" + SqlLiteral(DropDownList1.SelectedValue) + "'";
                    }
                    else sqlStr1 = sqlStr1 + "NULL";
                }
                else if (paraControlType == "List Box") {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(paraFieldName);
                    if (ListBox1 != null) {
                        // GetSelectedFromList turns the list's selected items into one string,
                        // which is stored in a single column.
                        if (paraFieldType.ToLower() == "nvarchar") sqlStr1 = sqlStr1 + "N'" + SqlLiteral(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        else sqlStr1 = sqlStr1 + "'" + SqlLiteral(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                    }
                    else sqlStr1 = sqlStr1 + "NULL";
                }
                else if (paraControlType == "Radio Button") {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(paraFieldName);
                    if (RadioButtonList1 != null) {
                        if (paraFieldType.ToLower() == "nvarchar") sqlStr1 = sqlStr1 + "N'" + SqlLiteral(RadioButtonList1.SelectedValue) + "'";
                        else sqlStr1 = sqlStr1 + "'" + SqlLiteral(RadioButtonList1.SelectedValue) + "'";
                    }
                    else sqlStr1 = sqlStr1 + "NULL";
                }
                else if (paraControlType == "Check Box") {
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(paraFieldName);
                    if (CheckBox1 != null) {
                        // The checked state is written as its .NET text "True" or "False" inside
                        // quotes.
                        if (paraFieldType.ToLower() == "nvarchar") sqlStr1 = sqlStr1 + "N'" + CheckBox1.Checked + "'";
                        else sqlStr1 = sqlStr1 + "'" + CheckBox1.Checked + "'";
                    }
                    else sqlStr1 = sqlStr1 + "NULL";
                }
                else if (paraControlType == "Date Time Picker") {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(paraFieldName);
                    if (TextBox1 != null) {
                        if (TextBox1.Text.Trim() != "") {
                            string DateFormat;
                            // The date text must split on '/' into exactly three parts, or the
                            // value becomes NULL. The first two parts are swapped, so A/B/C is
                            // stored as B/A/C.
                            String[] DateValues = TextBox1.Text.Split('/');
                            if (DateValues.GetLength(0) == 3) {
                                DateFormat = DateValues[1] + "/" + DateValues[0] + "/" + DateValues[2];
                                // Validation uses the text as entered, not the swapped string.
                                if (FunctionClassObj.IsDate(TextBox1.Text)) {
                                    if (paraFieldType == "Date Time") {
                                        // For Date Time fields, the time comes from dropdowns
                                        // whose ids are "HH_" or "MM_" plus the field name. Each
                                        // part defaults to "00" when its control is absent.
                                        string HourValue = "00", MinutesValue = "00";
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + paraFieldName);
                                        if (DropDownList1 != null) HourValue = DropDownList1.SelectedValue;
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + paraFieldName);
                                        if (DropDownList1 != null) MinutesValue = DropDownList1.SelectedValue;
                                        sqlStr1 = sqlStr1 + "'" + DateFormat + " " + SqlLiteral(HourValue) + ":" + SqlLiteral(MinutesValue) + "'";
                                    }
                                    else sqlStr1 = sqlStr1 + "'" + DateFormat + "'";
                                }
                                else sqlStr1 = sqlStr1 + "NULL";
                            }
                            else sqlStr1 = sqlStr1 + "NULL";
                        }
                        else sqlStr1 = sqlStr1 + "NULL";
                    }
                    else sqlStr1 = sqlStr1 + "NULL";
                }
            }
            // Only Log inserts get these extra call-tracking columns. A Master insert goes
            // straight to execution.
            if (tableType != "Master") {
                sqlStr = sqlStr + ",crm_unique_id,Unique_Id,Call_Connected,Call_Count,SrNo,isAlternateNo,CallBack_Dialed_PhoneNo,CallBack_Dial_Time,CallBack_Type";
                // SrNo is appended without quotes, so lblSrNo must hold a number for the statement
                // to parse.
                sqlStr1 = sqlStr1 + ",'" + lblCRM_Unique_ID.Text + "','" + lblUniqueId.Text + "','" + lblCallConnected.Text + "','" + lblCallCount.Text + "'," + lblSrNo.Text;
                // isAlternateNo is 1 when the number actually dialled differs from the record's
                // main phone number.
                if (lblDialedPhone_No.Text.Trim() != Phone_No.Text.Trim())
                    sqlStr1 = sqlStr1 + ",1";
                else
                    sqlStr1 = sqlStr1 + ",0";
                // Each callback value set earlier in the session is copied if present and written
                // as NULL otherwise.
                if (Session["CallBackPhoneNo"] == null)
                    sqlStr1 = sqlStr1 + ",NULL";
                else sqlStr1 = sqlStr1 + ",'" + SqlLiteral(Convert.ToString(Session["CallBackPhoneNo"])) + "'";
                if (Session["CallBackTime"] == null)
                    sqlStr1 = sqlStr1 + ",NULL";
                else sqlStr1 = sqlStr1 + ",'" + SqlLiteral(Convert.ToString(Session["CallBackTime"])) + "'";
                if (Session["CallAgainType"] == null)
                    sqlStr1 = sqlStr1 + ",NULL";
                else sqlStr1 = sqlStr1 + ",'" + SqlLiteral(Convert.ToString(Session["CallAgainType"])) + "'";

                sqlStr = sqlStr + ",HangupCause_Code";
                // The hangup cause is looked up by SrNo in the campaign mapping table and appended
                // unquoted. An empty result is written as NULL.
                string HangupCauseCode = FunctionClassObj.ExecuteScalarString("SELECT Hangup_Cause FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text);
                if (string.IsNullOrEmpty(HangupCauseCode)) sqlStr1 = sqlStr1 + ",NULL";
                else sqlStr1 = sqlStr1 + "," + HangupCauseCode;

                // This closes both the column list and the values list with ")".
                sqlStr2 = sqlStr + ")" + sqlStr1 + ")";
                // This completes the guarded batch. A new row returns SCOPE_IDENTITY(), and an
                // existing row returns its Log_Id, matched only on phone and start time. Either
                // value is stored in lblLogId.
                lblLogId.Text = FunctionClassObj.ExecuteScalarString(sqlStr2 + ";SELECT SCOPE_IDENTITY() END ELSE SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + SqlLiteral(FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim())) + "' AND Start_Time = '" + lblstartTime.Text.Trim() + "'");
            }
            else {
                // The Master insert returns no id. Master_Id is recovered by the phone lookup at
                // the end of the method.
                sqlStr2 = sqlStr + ")" + sqlStr1 + ")";
                FunctionClassObj.ExecuteCommand(sqlStr2);
            }
        }
        else if ((tableType == "Log" && Request.QueryString["Log_Id"] != null) || (tableType == "Master" && Master_Id.Text.Trim() != "")) {
            sqlStr = "";
            // A Log update always sets CallStatus first, so the SET list is never empty. A Master
            // update starts empty.
            if (tableType == "Log")
                sqlStr = sqlStr + " CallStatus = '" + SqlLiteral(ddlCallStatus.SelectedValue) + "'";
            for (i = 0; i < paraDt.Rows.Count; i++) {
                paraFieldName = paraDt.Rows[i]["Field_Name"].ToString();
                paraFieldType = paraDt.Rows[i]["Field_Type"].ToString();
                paraControlType = paraDt.Rows[i]["Control_Type"].ToString();
                // A comma goes before every entry except the first, and skipped display-only types
                // add nothing. This keeps the SET list well formed.
                if (sqlStr != "" && paraControlType != "I-Frame" && paraControlType != "Hyper Link")
                    sqlStr = sqlStr + ",";
                if (paraControlType == "Html Editor") {
                    Editor HTMLEditor1 = (Editor)paraPlaceHolder.FindControl(paraFieldName);
                    if (HTMLEditor1 != null) sqlStr = sqlStr + "[" + paraFieldName + "] = '" + Server.HtmlEncode(HTMLEditor1.Content).Replace("'", "''") + "'";
                    else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                }
                else if (paraControlType == "Label") {
                    LabelSAN = (Label)paraPlaceHolder.FindControl(paraFieldName);
                    sqlStr = sqlStr + "[" + paraFieldName + "] = '" + LabelSAN.Text.Replace("'", "") + "'";
                }
                else if (paraControlType == "Text Box") {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(paraFieldName);
                    if (TextBox1 != null) {
                        if (paraFieldType == "Varchar" || paraFieldType == "EMail" || paraFieldType == "Text")
                            sqlStr = sqlStr + "[" + paraFieldName + "] = '" + TextBox1.Text.Replace("'", "") + "'";
                        else if (paraFieldType.ToLower() == "nvarchar")
                            sqlStr = sqlStr + "[" + paraFieldName + "] = N'" + TextBox1.Text.Replace("'", "") + "'";
                        else if (paraFieldType == "Phone No")
                            sqlStr = sqlStr + "[" + paraFieldName + "] = '" + SqlLiteral(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())) + "'";
                        else if (paraFieldType == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                            sqlStr = sqlStr + "[" + paraFieldName + "] = " + TextBox1.Text.Replace("'", "");
                        else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                    }
                    else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                }
                else if (paraControlType == "Combo Box") {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(paraFieldName);
                    if (DropDownList1 != null) {
                        if (paraFieldType.ToLower() == "nvarchar")
                            sqlStr = sqlStr + "[" + paraFieldName + "] = N'" + SqlLiteral(DropDownList1.SelectedValue) + "'";
                        else
                            sqlStr = sqlStr + "[" + paraFieldName + "] = '" + SqlLiteral(DropDownList1.SelectedValue) + "'";
                    }
                    else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                }
                else if (paraControlType == "List Box") {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(paraFieldName);
                    if (ListBox1 != null) {
                        if (paraFieldType.ToLower() == "nvarchar")
                            sqlStr = sqlStr + "[" + paraFieldName + "] = N'" + SqlLiteral(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        else
                            sqlStr = sqlStr + "[" + paraFieldName + "] = '" + SqlLiteral(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                    }
                    else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                }
                else if (paraControlType == "Radio Button") {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(paraFieldName);
                    if (RadioButtonList1 != null) {
                        if (paraFieldType.ToLower() == "nvarchar")
                            sqlStr = sqlStr + "[" + paraFieldName + "] = N'" + SqlLiteral(RadioButtonList1.SelectedValue) + "'";
                        else
                            sqlStr = sqlStr + "[" + paraFieldName + "]='" + SqlLiteral(RadioButtonList1.SelectedValue) + "'";
                    }
                    else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                }
                else if (paraControlType == "Check Box") {
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(paraFieldName);
                    if (CheckBox1 != null) {
                        if (paraFieldType.ToLower() == "nvarchar")
                            sqlStr = sqlStr + "[" + paraFieldName + "] = N'" + CheckBox1.Checked + "'";
                        else
                            sqlStr = sqlStr + "[" + paraFieldName + "] = '" + CheckBox1.Checked + "'";
                    }
                    else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                }
                else if (paraControlType == "Date Time Picker") {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(paraFieldName);
                    if (TextBox1 != null) {
                        if (TextBox1.Text.Trim() != "") {
                            string DateFormat;
                            String[] DateValues = TextBox1.Text.Split('/');
                            if (DateValues.GetLength(0) == 3) {
                                DateFormat = DateValues[1] + "/" + DateValues[0] + "/" + DateValues[2];
                                if (FunctionClassObj.IsDate(TextBox1.Text)) {
                                    if (paraFieldType == "Date Time") {
                                        string HourValue = "00", MinutesValue = "00";
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + paraFieldName);
                                        if (DropDownList1 != null) HourValue = DropDownList1.SelectedValue;
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + paraFieldName);
                                        if (DropDownList1 != null) MinutesValue = DropDownList1.SelectedValue;
                                        sqlStr = sqlStr + "[" + paraFieldName + "] = '" + DateFormat + " " + SqlLiteral(HourValue) + ":" + SqlLiteral(MinutesValue) + "'";
                                    }
                                    else
                                        sqlStr = sqlStr + "[" + paraFieldName + "] = '" + DateFormat + "'";

                                }
                                else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                            }
                            else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                        }
                        else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                    }
                    else sqlStr = sqlStr + "[" + paraFieldName + "] = NULL";
                }
            }
            // An empty list means a Master update with no editable fields, and then no statement
            // is sent.
            if (sqlStr != "") {
                // The Master update also resets IsEdited to 1 and rewrites the branch. Phone_No
                // here is trimmed but not passed through StringToPhoneNo as it is on insert.
                if (tableType == "Master")
                    sqlStr = "UPDATE Process_" + lblprocessid.Text + "_Master SET IsEdited=1,Phone_No = '" + SqlLiteral(Phone_No.Text.Trim()) + "',Branch_Id = '" + SqlLiteral(SANBranch_Master.SelectedValue) + "'," + sqlStr + " WHERE Master_Id = " + FunctionClassObj.StringToInt(Master_Id.Text.Trim());
                else
                    sqlStr = "UPDATE Process_" + lblprocessid.Text + "_Log SET " + sqlStr + " WHERE Log_Id = " + Log_Id;

                FunctionClassObj.ExecuteCommand(sqlStr);
            }
        }
        // This runs after either path. It fills a blank Master_Id by looking up the normalised
        // phone number in the Master table, so a freshly inserted master gets its id.
        if (string.IsNullOrEmpty(Master_Id.Text)) Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + SqlLiteral(FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim())) + "'");
    }

    /// <summary>
    /// Returns "" for null and doubles every single quote so the value can sit inside a '...'
    /// literal. For example, it's becomes it''s.
    /// </summary>
    private static string SqlLiteral(string value) {
        return value == null ? "" : value.Replace("'", "''");
    }
}
