/*
 * Saves the values of a call-handling form to a per-process Master table or Log table. It builds
 * the SQL by hand as text, then runs it. Whether it inserts or updates depends on the table type
 * and on whether a Log_Id query value or a Master_Id value is present. The leading columns are
 * fixed for each table; after them comes one column per row of the field-definition DataTable, and
 * each control found in the PlaceHolder is turned into a quoted, N-prefixed, bare numeric or NULL
 * literal. Log inserts also add call details taken from page labels, session values and a
 * hangup-cause lookup, and are wrapped in an IF NOT EXISTS guard whose resulting id is stored in
 * lblLogId. At the end, an empty Master_Id is filled by looking up the master row by phone number.
 */
#region Using Directives

using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

#endregion

public partial class Calltransfer1 : MyDataPage
{
    /// <summary>
    /// paraDt must have Field_Name, Field_Type and Control_Type columns, and each Field_Name is
    /// both the column name and the control ID searched for in paraPlaceHolder. tableType is
    /// compared to "Log" and "Master" exactly. Any other value skips both branches, so only the
    /// Master_Id lookup at the end runs.
    /// </summary>
    public void SaveUpadteData(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
    {
        // The call type is only used by the Log insert. Labels "Dialer Incoming" and "Incoming"
        // decide it first. Otherwise, equal start and pick times give "Dialed"; for example, start
        // "10:00:00" and pick "10:00:00" give "Dialed", while a different pick time leaves
        // "Received".
        string strcallType = "Received";

        if (lblCallBack.Text == "Dialer Incoming")
        {
            strcallType = "Dialer Incoming";
        }
        else if (lblCallBack.Text == "Incoming")
        {
            strcallType = "Received";
        }
        else if (lblstartTime.Text.ToString() == lblPickTime.Text.ToString())
        {
            strcallType = "Dialed";
        }


        // A Master_Id of "0" parses to zero and so lands here as an insert, even though the update
        // condition below would also accept it, because the else-if is only reached when this test
        // fails.
        if ((tableType == "Log" && Request.QueryString["Log_Id"] == null) ||
            (tableType == "Master" && ((FunctionClassObj.StringToInt(Master_Id.Text) == 0) ||
            (string.IsNullOrEmpty(Master_Id.Text.Trim())))))
        {
            // Insert Code
            string stmt = "";
            string value = "";
            string strDate = "";

            // Master rows are always marked IsEdited = 1, and the phone number is normalized
            // through StringToPhoneNo before it is stored.
            if (tableType == "Master")
            {
                stmt = "INSERT INTO Process_" + lblprocessid.Text + "_Master(IsEdited,Phone_No,Branch_Id";
                value = " VALUES(1,'" + FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()) + "','" + SANBranch_Master.SelectedValue + "'";
            }
            else
            {
                // The team leader is looked up by agent name, and the result is written into
                // VALUES as a bare number.
                int Team_Leader_Id = FunctionClassObj.ExecuteScalar("SELECT Team_Leader_Id FROM Admin_Agent_Master WHERE Agent_Name='" + lblagentName.Text + "'");
                stmt = "IF NOT Exists(SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim()).Replace("'", "''") + "' AND Start_Time = '" + lblstartTime.Text.Trim() + "' AND Agent_Name = '" + lblagentName.Text.Trim() + "') BEGIN INSERT INTO Process_" + lblprocessid.Text + "_Log (LastIVRDigits,DID_No,Call_Log_Attempt,Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,Pick_Time,End_Time,CallType,CallStatus,Campaign_Id,Team_Leader_Id,Duration,Callback_Set_Time";
                // Master_Id.Text and the attempt count go in without quotes, so they must hold
                // numbers. DID_No has its apostrophes removed, while the extension has them
                // doubled.
                value = "VALUES('" + IVRDigits.Text + "','" + DID_No.Text.Replace("'", "").Trim() + "'," + FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + "," + Master_Id.Text + ",'" + FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim()) + "','" + txtExtensionNo.Text.Replace("'", "''") + "','" + lblagentName.Text + "','" + lblstartTime.Text + "',";

                // A pick time equal to the start time, the same test that makes the call "Dialed",
                // or a blank pick time is stored as NULL.
                if (lblstartTime.Text.ToString() == lblPickTime.Text.ToString() || lblPickTime.Text == "")
                {
                    value += "NULL";
                }
                else
                {
                    value += "'" + lblPickTime.Text + "'";
                }

                strDate = "";
                // The end time is the extension's State_Time while its CRM_State is 'Wrapup', and
                // the server's current time otherwise. It is formatted with style 101 plus style
                // 108 to give "mm/dd/yyyy hh:mi:ss".
                strDate = FunctionClassObj.ExecuteScalarString("SELECT CONVERT(Varchar,CASE WHEN CRM_State = 'Wrapup' THEN State_Time ELSE GETDATE() END,101) +' ' + CONVERT(Varchar,CASE WHEN CRM_State = 'Wrapup' THEN State_Time ELSE GETDATE() END,108)  FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");

                // When the lookup yields an empty string, the bare word GETDATE() is written so
                // that SQL Server evaluates it. A found value is quoted as a literal instead.
                if (strDate == "")
                    strDate = "GETDATE()";
                else
                    strDate = "'" + strDate + "'";


                // Duration is stored as minutes.seconds and not as decimal minutes. For 125
                // seconds, convert(int,125)/60 is 2 by integer division and 125 % 60 = 5, which
                // becomes 0.05, so the result is 2.05.
                value += "," + strDate + ",'" + strcallType + "','" + ddlCallStatus.SelectedValue + "','" + lblCampaignId.Text + "'," + Team_Leader_Id + ",convert(decimal(10,2),convert(int,(DateDiff(second,'" + lblPickTime.Text + "'," + strDate + "))) / 60 +((convert(decimal(10,2),(DateDiff(second,'" + lblPickTime.Text + "'," + strDate + "))) % 60)/100))";

                // The callback time is the converted date text plus the selected hour and minute.
                // It is written as NULL when the date box is blank.
                if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))
                {
                    value = value + ",'" + FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue + "'";
                }
                else
                {
                    value = value + ",NULL";
                }
            }
            
            // This loop is shared by both tables. It appends one bracketed column name and one
            // value per field definition, after the fixed leading columns.
            for (int l = 0; l < paraDt.Rows.Count; l++)
            {
                string strcolName = paraDt.Rows[l]["Field_Name"].ToString();
                string strType = paraDt.Rows[l]["Field_Type"].ToString();
                string controlType = paraDt.Rows[l]["Control_Type"].ToString();

                // I-Frame and Hyper Link fields get no column and no comma, and none of the
                // branches below matches them, so they add nothing at all.
                if (controlType != "I-Frame" && controlType != "Hyper Link")
                {
                    stmt += ",[" + strcolName + "]";
                    value = value + ",";
                }

                if (controlType == "Html Editor")
                {
                    // Editor content is HTML-encoded before apostrophes are doubled, so the stored
                    // text is the encoded form. A missing editor gives NULL.
                    AjaxControlToolkit.HTMLEditor.Editor editorField1 = (AjaxControlToolkit.HTMLEditor.Editor)paraPlaceHolder.FindControl(strcolName);
                    if (editorField1 != null)
                    {
                        value = value + "'" + Server.HtmlEncode(editorField1.Content).Replace("'", "''") + "'";
                    }
                    else
                    {
                        value = value + "NULL";
                    }
                }
                else if (controlType == "Label")
                {
                    // A Label's text is stored with its apostrophes removed, not escaped.
                    LabelSAN = (System.Web.UI.WebControls.Label)paraPlaceHolder.FindControl(strcolName);
                    value = value + "'" + LabelSAN.Text.Replace("'", "") + "'";
                }
                else if (controlType == "Text Box")
                {
                    TextBox1 = (System.Web.UI.WebControls.TextBox)paraPlaceHolder.FindControl(strcolName);
                    if (TextBox1 != null)
                    {
                        // Varchar, EMail and Text are compared case-sensitively, but nvarchar is
                        // lower-cased first, so "NVarchar" still matches the N'' branch.
                        if (strType == "Varchar" || strType == "EMail" || strType == "Text")
                        {
                            value = value + "'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (strType.ToLower() == "nvarchar")
                        {
                            value = value + "N'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (strType == "Phone No")
                        {
                            // Phone fields pass through StringToPhoneNo with no further quote
                            // handling.
                            value = value + "'" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                        }
                        else if ((strType == "Decimal") && (FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", ""))))
                        {
                            value = value + TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            value = value + "NULL";
                        }
                    }
                    else
                    {
                        value = value + "NULL";
                    }
                }
                else if (controlType == "Combo Box")
                {
                    DropDownList1 = (System.Web.UI.WebControls.DropDownList)paraPlaceHolder.FindControl(strcolName);
                    if (DropDownList1 != null)
                    {
                        if (strType.ToLower() == "nvarchar")
                        {
                            // The N prefix makes SQL Server treat the literal as Unicode. The
                            // selected value is inserted exactly as the list supplies it.
                            value = value + "N'" + DropDownList1.SelectedValue + "'";
                        }
                        else
                        {
                            value = value + "'" + DropDownList1.SelectedValue + "'";
                        }
                    }
                    else
                    {
                        value = value + "NULL";
                    }
                }
                else if (controlType == "List Box")
                {
                    ListBox1 = (System.Web.UI.WebControls.ListBox)paraPlaceHolder.FindControl(strcolName);
                    if (ListBox1 != null)
                    {
                        if (strType.ToLower() == "nvarchar")
                        {
                            // The multi-selection is flattened into one string by
                            // GetSelectedFromList before it is quoted.
                            value = value + "N'" + FunctionClassObj.GetSelectedFromList(ref ListBox1) + "'";
                        }
                        else
                        {
                            value = value + "'" + FunctionClassObj.GetSelectedFromList(ref ListBox1) + "'";
                        }
                    }
                    else
                    {
                        value = value + "NULL";
                    }
                }
                else if (controlType == "Radio Button")
                {
                    RadioButtonList1 = (System.Web.UI.WebControls.RadioButtonList)paraPlaceHolder.FindControl(strcolName);
                    if (RadioButtonList1 != null)
                    {
                        if (strType.ToLower() == "nvarchar")
                        {
                            value = value + "N'" + RadioButtonList1.SelectedValue + "'";
                        }
                        else
                        {
                            value = value + "'" + RadioButtonList1.SelectedValue + "'";
                        }
                    }
                    else
                    {
                        value = value + "NULL";
                    }
                }
                else if (controlType == "Check Box")
                {
                    CheckBox1 = (System.Web.UI.WebControls.CheckBox)paraPlaceHolder.FindControl(strcolName);
                    if (CheckBox1 != null)
                    {
                        if (strType.ToLower() == "nvarchar")
                        {
                            // Checked is turned into text by bool.ToString, so the column receives
                            // 'True' or 'False'.
                            value = value + "N'" + CheckBox1.Checked + "'";
                        }
                        else
                        {
                            value = value + "'" + CheckBox1.Checked + "'";
                        }
                    }
                    else
                    {
                        value = value + "NULL";
                    }
                }
                else if (controlType == "Date Time Picker")
                {
                    TextBox1 = (System.Web.UI.WebControls.TextBox)paraPlaceHolder.FindControl(strcolName);

                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            // The date is expected as three '/'-separated parts, and the first two
                            // are swapped, so dd/mm/yyyy is written as mm/dd/yyyy. Blank text, a
                            // wrong number of parts or a failed IsDate check each give NULL.
                            String[] strDateParts = TextBox1.Text.Split('/');

                            if (strDateParts.GetLength(0) == 3)
                            {
                                String strSelDate = strDateParts[1] + "/" + strDateParts[0] + "/" + strDateParts[2];

                                // IsDate checks the text as typed, not the swapped strSelDate that
                                // is actually stored.
                                if (FunctionClassObj.IsDate(TextBox1.Text))
                                {
                                    if (strType == "Date Time")
                                    {
                                        // The hour and minute come from companion drop-downs with
                                        // IDs "HH_" and "MM_" plus the field name. Either one
                                        // defaults to "00" when its control is absent.
                                        String strHH = "00";
                                        String strMM = "00";
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + strcolName);
                                        if (DropDownList1 != null)
                                        {
                                            strHH = DropDownList1.SelectedValue;
                                        }
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + strcolName);
                                        if (DropDownList1 != null)
                                        {
                                            strMM = DropDownList1.SelectedValue;
                                        }

                                        value = value + "'" + strSelDate + " " + strHH + ":" + strMM + "'";
                                    }
                                    else
                                    {
                                        value = value + "'" + strSelDate + "'";
                                    }

                                }
                                else
                                {
                                    value = value + "NULL";
                                }
                            }
                            else
                            {
                                value = value + "NULL";
                            }
                        }
                        else
                        {
                            value = value + "NULL";
                        }
                    }
                    else
                    {
                        value = value + "NULL";
                    }
                }
            }

            // Log rows get extra call-tracking columns in a fixed order. SrNo is written unquoted,
            // and the other label values are quoted as they stand.
            if (tableType != "Master")
            {
                stmt += ",crm_unique_id,Unique_Id,Call_Connected,Call_Count,SrNo,isAlternateNo,CallBack_Dialed_PhoneNo,CallBack_Dial_Time,CallBack_Type";
                value = value + ",'" + lblCRM_Unique_ID.Text + "','" + lblUniqueId.Text + "','" + lblCallConnected.Text + "','" + lblCallCount.Text + "'," + lblSrNo.Text + "";

                // isAlternateNo is 1 when the dialed number text differs from the master Phone_No
                // text. Both are trimmed but not normalized before the comparison.
                if (lblDialedPhone_No.Text.Trim() != Phone_No.Text.Trim())
                {
                    value = value + ",1";
                }
                else
                {
                    value = value + ",0";
                }

                // The three callback session values become NULL when absent. When present, they
                // are stored as text with their apostrophes doubled.
                if (Session["CallBackPhoneNo"] == null)
                {
                    value = value + ",NULL";
                }
                else
                {
                    value = value + ",'" + Convert.ToString(Session["CallBackPhoneNo"]).Replace("'", "''") + "'";
                }
                if (Session["CallBackTime"] == null)
                {
                    value = value + ",NULL";
                }
                else
                {
                    value = value + ",'" + Convert.ToString(Session["CallBackTime"]).Replace("'", "''") + "'";
                }

                if (Session["CallAgainType"] == null)
                {
                    value = value + ",NULL";
                }
                else
                {
                    value = value + ",'" + Convert.ToString(Session["CallAgainType"]).Replace("'", "''") + "'";
                }


                stmt += ",HangupCause_Code";
                String strHangupCause = "";
                // The hangup cause is read from the campaign mapping row for this SrNo and
                // appended without quotes, so it is expected to be a numeric code. An empty result
                // gives NULL.
                strHangupCause = FunctionClassObj.ExecuteScalarString("SELECT Hangup_Cause FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text + "");
                if (string.IsNullOrEmpty(strHangupCause))
                {
                    value = value + ",NULL";
                }
                else
                {
                    value = value + "," + strHangupCause;
                }
                // The first ")" closes the column list, and the second closes the VALUES list that
                // opened with "VALUES(".
                stmt = stmt + ")" + value + ")";
                // This runs as one batch. When no matching row exists, the insert runs and
                // SCOPE_IDENTITY returns the new id. Otherwise, the ELSE branch returns the Log_Id
                // of an existing row, matched on phone and start time only, not on agent. In both
                // cases the id ends up in lblLogId.
                lblLogId.Text = FunctionClassObj.ExecuteScalarString(stmt + ";SELECT SCOPE_IDENTITY() END ELSE SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim()).Replace("'", "''") + "' AND Start_Time = '" + lblstartTime.Text.Trim() + "'");

            }
            else
            {
                // The Master insert returns no id. Master_Id is filled afterwards by the phone
                // lookup at the end of the method.
                stmt = stmt + ")" + value + ")";
                FunctionClassObj.ExecuteCommand(stmt);
            }
        }
        else if ((tableType == "Log" && Request.QueryString["Log_Id"] != null) ||
                (tableType == "Master" && Master_Id.Text.Trim() != ""))
        {
            // Update Code
            String UpdateStmt = "";
            // For Log updates, CallStatus is always written first, so UpdateStmt is non-empty from
            // the start and every field after it is preceded by a comma.
            if (tableType == "Log")
            {
                UpdateStmt = UpdateStmt + " CallStatus = '" + ddlCallStatus.SelectedValue + "'";
            }
            // Each field is mapped exactly as in the insert loop, but written as "[column] =
            // value". Any change to one mapping should be made in both loops.
            for (int l = 0; l < paraDt.Rows.Count; l++)
            {
                string strcolName = paraDt.Rows[l]["Field_Name"].ToString();
                string strType = paraDt.Rows[l]["Field_Type"].ToString();
                string controlType = paraDt.Rows[l]["Control_Type"].ToString();

                // A comma is added before every field except the first assignment and the I-Frame
                // and Hyper Link fields. For Master, the first mapped field therefore gets none.
                if (UpdateStmt != "" && (controlType != "I-Frame" && controlType != "Hyper Link"))
                {
                    UpdateStmt = UpdateStmt + ",";
                }

                if (controlType == "Html Editor")
                {
                    AjaxControlToolkit.HTMLEditor.Editor editorField1 = (AjaxControlToolkit.HTMLEditor.Editor)paraPlaceHolder.FindControl(strcolName);
                    if (editorField1 != null)
                    {
                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = '" + Server.HtmlEncode(editorField1.Content).Replace("'", "''") + "'";
                    }
                    else
                    {
                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                    }
                }
                else if (controlType == "Label")
                {
                    LabelSAN = (System.Web.UI.WebControls.Label)paraPlaceHolder.FindControl(strcolName);
                    UpdateStmt = UpdateStmt + "[" + strcolName + "] = '" + LabelSAN.Text.Replace("'", "") + "'";
                }
                else if (controlType == "Text Box")
                {
                    TextBox1 = (System.Web.UI.WebControls.TextBox)paraPlaceHolder.FindControl(strcolName);
                    if (TextBox1 != null)
                    {
                        if (strType == "Varchar" || strType == "EMail" || strType == "Text")
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = '" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (strType.ToLower() == "nvarchar")
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = N'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (strType == "Phone No")
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = '" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                        }
                        else if ((strType == "Decimal") && (FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", ""))))
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = " + TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                        }
                    }
                    else
                    {
                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                    }
                }
                else if (controlType == "Combo Box")
                {
                    DropDownList1 = (System.Web.UI.WebControls.DropDownList)paraPlaceHolder.FindControl(strcolName);
                    if (DropDownList1 != null)
                    {
                        if (strType.ToLower() == "nvarchar")
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = N'" + DropDownList1.SelectedValue + "'";
                        }
                        else
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = '" + DropDownList1.SelectedValue + "'";
                        }
                    }
                    else
                    {
                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                    }
                }
                else if (controlType == "List Box")
                {
                    ListBox1 = (System.Web.UI.WebControls.ListBox)paraPlaceHolder.FindControl(strcolName);
                    if (ListBox1 != null)
                    {
                        if (strType.ToLower() == "nvarchar")
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = N'" + FunctionClassObj.GetSelectedFromList(ref ListBox1) + "'";
                        }
                        else
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = '" + FunctionClassObj.GetSelectedFromList(ref ListBox1) + "'";
                        }
                    }
                    else
                    {
                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                    }
                }
                else if (controlType == "Radio Button")
                {
                    RadioButtonList1 = (System.Web.UI.WebControls.RadioButtonList)paraPlaceHolder.FindControl(strcolName);
                    if (RadioButtonList1 != null)
                    {
                        if (strType.ToLower() == "nvarchar")
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = N'" + RadioButtonList1.SelectedValue + "'";
                        }
                        else
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "]='" + RadioButtonList1.SelectedValue + "'";
                        }
                    }
                    else
                    {
                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                    }
                }
                else if (controlType == "Check Box")
                {
                    CheckBox1 = (System.Web.UI.WebControls.CheckBox)paraPlaceHolder.FindControl(strcolName);
                    if (CheckBox1 != null)
                    {
                        if (strType.ToLower() == "nvarchar")
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = N'" + CheckBox1.Checked + "'";
                        }
                        else
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = '" + CheckBox1.Checked + "'";
                        }
                    }
                    else
                    {
                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                    }
                }
                else if (controlType == "Date Time Picker")
                {
                    TextBox1 = (System.Web.UI.WebControls.TextBox)paraPlaceHolder.FindControl(strcolName);

                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            String[] strDate = TextBox1.Text.Split('/');

                            if (strDate.GetLength(0) == 3)
                            {
                                // The same day/month swap as on insert: dd/mm/yyyy becomes
                                // mm/dd/yyyy.
                                String strSelDate = strDate[1] + "/" + strDate[0] + "/" + strDate[2];

                                if (FunctionClassObj.IsDate(TextBox1.Text))
                                {
                                    if (strType == "Date Time")
                                    {
                                        String strHH = "00";
                                        String strMM = "00";
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + strcolName);
                                        if (DropDownList1 != null)
                                        {
                                            strHH = DropDownList1.SelectedValue;
                                        }
                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + strcolName);
                                        if (DropDownList1 != null)
                                        {
                                            strMM = DropDownList1.SelectedValue;
                                        }
                                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = '" + strSelDate + " " + strHH + ":" + strMM + "'";
                                    }
                                    else
                                    {
                                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = '" + strSelDate + "'";
                                    }

                                }
                                else
                                {
                                    UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                                }
                            }
                            else
                            {
                                UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                            }
                        }
                        else
                        {
                            UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                        }
                    }
                    else
                    {
                        UpdateStmt = UpdateStmt + "[" + strcolName + "] = NULL";
                    }
                }
            }

            // This test can only be false for a Master update with no mapped fields, because a Log
            // update always has CallStatus.
            if (UpdateStmt != "")
            {

                if (tableType == "Master")
                {
                    // The Master update stores the trimmed Phone_No text with its apostrophes
                    // doubled, not passed through StringToPhoneNo as on insert. It again sets
                    // IsEdited = 1 and the branch.
                    UpdateStmt = "UPDATE Process_" + lblprocessid.Text + "_Master SET IsEdited=1,Phone_No = '" + Phone_No.Text.Trim().Replace("'", "''") + "',Branch_Id = '" + SANBranch_Master.SelectedValue + "'," + UpdateStmt + " WHERE Master_Id = " + Master_Id.Text.Trim();
                }
                else
                {
                    // The Log row is chosen by the page's Log_Id member, while the choice of this
                    // branch was made from the query string.
                    UpdateStmt = "UPDATE Process_" + lblprocessid.Text + "_Log SET " + UpdateStmt + " WHERE Log_Id = " + Log_Id + "";
                }


                FunctionClassObj.ExecuteCommand(UpdateStmt);

            }
        }
        // Runs after either branch. Master_Id is looked up by the normalized phone number with
        // apostrophes removed, so a Master insert can reuse the new id. A Master_Id of "0" is not
        // empty and is not refreshed here.
        if (string.IsNullOrEmpty(Master_Id.Text))
        {
            Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()).Replace("'", "") + "'");
        }
    }
}
