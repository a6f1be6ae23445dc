/*
 * Saves the call screen's form data and emails a summary of it. SaveUpadteData walks a DataTable
 * of field definitions, reads each value from the matching control in a PlaceHolder, and builds
 * INSERT or UPDATE SQL text for the process's Master or Log table. SendByEmail uses the same kind
 * of field rows for both placeholders to build an HTML table of the flagged fields and passes it
 * to SendEmail. The email recipient comes from lblEmailId, which
 * ddlCallStatus_SelectedIndexChanged fills. The methods share page labels such as lblprocessid,
 * Phone_No and Master_Id, and reuse control fields such as TextBox1 and DropDownList1 as scratch
 * variables. A Log insert writes Master_Id.Text as a bare value, so Master_Id must already hold an
 * id; a Master save fills it when empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data.SqlClient;

public partial class CallTransferLanromex : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Picks insert or update from tableType plus existing ids. "Log" inserts when the query string
    /// has no Log_Id, and "Master" inserts when Master_Id is blank; otherwise the row is updated.
    /// Any other tableType matches neither branch, and only the final Master_Id lookup runs.
    /// </summary>
    public void SaveUpadteData(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
    {

        // The label tests are checked in order, so lblCallBack wins over the time comparison. For
        // example, with lblCallBack empty and start and pick times both at the same time, the
        // result is "Dialed". With no match it stays "Received".
        string callType = "Received";

        if (lblCallBack.Text == "Dialer Incoming")
        {
            callType = "Dialer Incoming";
        }
        else if (lblCallBack.Text == "Incoming")
        {
            callType = "Received";
        }
        else if (lblstartTime.Text.ToString() == lblPickTime.Text.ToString())
        {
            callType = "Dialed";
        }

        // The update branch below tests the exact opposite, so each "Log" or "Master" call takes
        // exactly one branch.
        if ((tableType == "Log" && Request.QueryString["Log_Id"] == null) || (tableType == "Master" && Master_Id.Text.Trim() == ""))
        {
            //To Insert New Records into Master or Log Table
            #region ++++++++Insert: Inserting data into Master or Log Table++++++++
            string Query1, Query2, Query;
            Query1 = "";
            Query2 = "";
            Query = "";
            if (tableType == "Master")
            {
                // Query1 collects the column list and Query2 the VALUES list. They grow in step,
                // one column and one value per field, so the nth column lines up with the nth
                // value.
                Query1 = "INSERT INTO Process_" + lblprocessid.Text + "_Master(Phone_No,Branch_Id";
                Query2 = " VALUES('" + FunctionClassObj.StringToPhoneNo(Phone_No.Text.Trim()) + "','" + EscapeSqlText(SANBranch_Master.SelectedValue) + "'";
            }
            else
            {
                int TeamLeaderId;
                // The team leader id is later concatenated as a bare number into VALUES.
                TeamLeaderId = FunctionClassObj.ExecuteScalar("SELECT Team_Leader_Id FROM Admin_Agent_Master WHERE Agent_Name='" + lblagentName.Text + "'");

                // The IF NOT EXISTS guard keys on Phone_No and Start_Time. Its BEGIN is closed by
                // the END ELSE appended when the statement runs, so a repeated save for the same
                // call returns the existing Log_Id instead of adding a row.
                Query1 = "IF NOT Exists(SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "' AND Start_Time = '" + lblstartTime.Text.Trim() + "') BEGIN INSERT INTO Process_" + lblprocessid.Text + "_Log (DID_No,Call_Log_Attempt,Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,Pick_Time,End_Time,CallType,CallStatus,Campaign_Id,Team_Leader_Id,Duration";

                Query2 = "VALUES('" + DID_No.Text.Replace("'", "").Trim() + "'," + FunctionClassObj.StringToInt(Call_Log_Attempt.Text) + "," + Master_Id.Text + ",'" + FunctionClassObj.StringToPhoneNo(lblDialedPhone_No.Text.Trim()) + "','" + txtExtensionNo.Text.Replace("'", "''") + "','" + lblagentName.Text + "','" + lblstartTime.Text + "',";
                // Pick_Time is stored as NULL when it is empty or equals the start time, the same
                // equality that marks a call as "Dialed" above.
                if (lblstartTime.Text.ToString() == lblPickTime.Text.ToString() || lblPickTime.Text == "")
                {
                    Query2 = Query2 + "NULL";
                }
                else
                {
                    Query2 = Query2 + "'" + lblPickTime.Text + "'";
                }
                string strEndTime = "";
                // End_Time is the extension's State_Time while its CRM_State is Wrapup, otherwise
                // the server's current time. An empty result, such as no matching extension row,
                // falls back to the bare GETDATE() expression. A returned value is quoted as a
                // literal.
                strEndTime = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN CRM_State = 'Wrapup' THEN State_Time ELSE GETDATE() END FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                if (strEndTime == "")
                {
                    strEndTime = "GETDATE()";
                }
                else
                {
                    strEndTime = "'" + strEndTime + "'";
                }

                // Duration is stored as minutes.seconds, not as decimal minutes. Integer division
                // gives whole minutes and the remainder seconds are divided by 100. For a
                // 150-second call: 150/60 = 2, 150 % 60 = 30, 30/100 = 0.30, so Duration is 2.30.
                Query2 = Query2 + "," + strEndTime + ",'" + callType + "','" + EscapeSqlText(ddlCallStatus.SelectedValue) + "','" + lblCampaignId.Text + "'," + TeamLeaderId + ",convert(decimal(10,2),convert(int,(DateDiff(second,'" + lblPickTime.Text + "'," + strEndTime + "))) / 60 +((convert(decimal(10,2),(DateDiff(second,'" + lblPickTime.Text + "'," + strEndTime + "))) % 60)/100))";

            }


            // Each definition row names the control (Field_Name), the column data type
            // (Field_Type) and the control kind (Control_Type).
            for (int i = 0; i < paraDt.Rows.Count; i++)
            {
                string Field_Name = paraDt.Rows[i]["Field_Name"].ToString();
                string Field_Type = paraDt.Rows[i]["Field_Type"].ToString();
                string Control_Type = paraDt.Rows[i]["Control_Type"].ToString();
                // I-Frame fields are display only. They get neither a column nor a separating
                // comma, and no branch below adds a value for them.
                if (Control_Type != "I-Frame")
                {
                    Query1 = Query1 + ",[" + Field_Name + "]";
                    Query2 = Query2 + ",";
                }
                if (Control_Type == "Html Editor")
                {
                    AjaxControlToolkit.HTMLEditor.Editor HTMLEditor = (AjaxControlToolkit.HTMLEditor.Editor)paraPlaceHolder.FindControl(Field_Name);
                    if (HTMLEditor != null)
                    {
                        // Editor content is HTML-encoded first, then its quotes are doubled so the
                        // text stays inside the SQL literal.
                        Query2 = Query2 + "'" + Server.HtmlEncode(HTMLEditor.Content).Replace("'", "''") + "'";
                    }
                    else
                    {
                        Query2 = Query2 + "NULL";
                    }
                }
                else if (Control_Type == "Label")
                {
                    LabelSAN = (Label)paraPlaceHolder.FindControl(Field_Name);
                    // Label text has single quotes removed, not doubled. For example, "it's" is
                    // stored as "its".
                    Query2 = Query2 + "'" + LabelSAN.Text.Replace("'", "") + "'";
                }
                else if (Control_Type == "Text Box" || Control_Type == "Hyper Link")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                    if (TextBox1 != null)
                    {
                        // Varchar and EMail text is quoted with its quotes removed. Phone No is
                        // normalised by StringToPhoneNo. A Decimal is written unquoted only when
                        // IsDecimal accepts it, so "12.5" becomes 12.5 and "abc" becomes NULL. Any
                        // other Field_Type stores NULL.
                        if (Field_Type == "Varchar" || Field_Type == "EMail")
                        {
                            Query2 = Query2 + "'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (Field_Type == "Phone No")
                        {
                            Query2 = Query2 + "'" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                        }
                        else if (Field_Type == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                        {
                            Query2 = Query2 + TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            Query2 = Query2 + "NULL";
                        }
                    }
                    else
                    {
                        Query2 = Query2 + "NULL";
                    }
                }
                else if (Control_Type == "Combo Box")
                {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(Field_Name);
                    if (DropDownList1 != null)
                    {
                        Query2 = Query2 + "'" + EscapeSqlText(DropDownList1.SelectedValue) + "'";
                    }
                    else
                    {
                        Query2 = Query2 + "NULL";
                    }
                }
                else if (Control_Type == "List Box")
                {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(Field_Name);
                    if (ListBox1 != null)
                    {
                        Query2 = Query2 + "'" + EscapeSqlText(ListBox1.SelectedValue) + "'";
                    }
                    else
                    {
                        Query2 = Query2 + "NULL";
                    }
                }
                else if (Control_Type == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(Field_Name);
                    if (RadioButtonList1 != null)
                    {
                        Query2 = Query2 + "'" + EscapeSqlText(RadioButtonList1.SelectedValue) + "'";
                    }
                    else
                    {
                        Query2 = Query2 + "NULL";
                    }
                }
                else if (Control_Type == "Check Box")
                {
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(Field_Name);
                    if (CheckBox1 != null)
                    {
                        // Concatenating the bool writes the text 'True' or 'False' into the
                        // literal.
                        Query2 = Query2 + "'" + CheckBox1.Checked + "'";
                    }
                    else
                    {
                        Query2 = Query2 + "NULL";
                    }
                }
                else if (Control_Type == "Date Time Picker")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            // The entered text is split on '/'. Three parts a/b/c are rearranged
                            // to b/a/c, which swaps the first two parts, such as day and month.
                            // IsDate validates the text as entered, not the rearranged string.
                            // Input without exactly three parts stores NULL.
                            string[] arrDateTime = TextBox1.Text.Split('/');
                            if (arrDateTime.GetLength(0) == 3)
                            {
                                string strDateTime = arrDateTime[1] + "/" + arrDateTime[0] + "/" + arrDateTime[2];
                                if (FunctionClassObj.IsDate(TextBox1.Text))
                                {
                                    Query2 = Query2 + "'" + strDateTime + "'";
                                }
                                else
                                {
                                    Query2 = Query2 + "NULL";
                                }
                            }
                            else
                            {
                                Query2 = Query2 + "NULL";
                            }
                        }
                        else
                        {
                            Query2 = Query2 + "NULL";
                        }
                    }
                    else
                    {
                        Query2 = Query2 + "NULL";
                    }
                }
            }

            // Log rows also record call-tracking values from page labels. SrNo is written
            // unquoted.
            if (tableType != "Master")
            {
                Query1 = Query1 + ",Unique_Id,Call_Connected,Call_Count,SrNo,isAlternateNo,CallBack_Dialed_PhoneNo,CallBack_Dial_Time,CallBack_Type";
                Query2 = Query2 + ",'" + lblUniqueId.Text + "','" + lblCallConnected.Text + "','" + lblCallCount.Text + "'," + lblSrNo.Text;
                // isAlternateNo is 1 when the dialed number differs from the record's Phone_No,
                // and 0 otherwise.
                if (lblDialedPhone_No.Text.Trim() != Phone_No.Text.Trim()) Query2 = Query2 + ",1"; else Query2 = Query2 + ",0";
                // These three callback values come from session and become NULL when the key is
                // absent.
                if (Session["CallBackPhoneNo"] == null) Query2 = Query2 + ",NULL"; else Query2 = Query2 + ",'" + EscapeSqlText(Convert.ToString(Session["CallBackPhoneNo"])) + "'";
                if (Session["CallBackTime"] == null) Query2 = Query2 + ",NULL"; else Query2 = Query2 + ",'" + EscapeSqlText(Convert.ToString(Session["CallBackTime"])) + "'";
                if (Session["CallAgainType"] == null) Query2 = Query2 + ",NULL"; else Query2 = Query2 + ",'" + EscapeSqlText(Convert.ToString(Session["CallAgainType"])) + "'";


                Query1 = Query1 + ",HangupCause_Code";
                string Hangup_Cause = "";
                // The hangup cause is looked up by SrNo in the campaign mapping table and written
                // as a bare value, or NULL when missing or empty.
                Hangup_Cause = FunctionClassObj.ExecuteScalarString("SELECT Hangup_Cause FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text);
                if (string.IsNullOrEmpty(Hangup_Cause))
                {
                    Query2 = Query2 + ",NULL";
                }
                else
                {
                    Query2 = Query2 + "," + Hangup_Cause;
                }
                // Both closing parentheses are added here, after every column and value has been
                // appended.
                Query = Query1 + ")" + Query2 + ")";
                // The batch either inserts and returns SCOPE_IDENTITY() or returns the existing
                // row's Log_Id. Either way lblLogId ends up holding the id of the log row for this
                // call.
                lblLogId.Text = FunctionClassObj.ExecuteScalarString(Query + ";SELECT SCOPE_IDENTITY() END ELSE SELECT Log_Id FROM Process_" + lblprocessid.Text + "_Log WHERE Phone_No = '" + Phone_No.Text.Replace("'", "''") + "' AND Start_Time = '" + lblstartTime.Text.Trim() + "'");
            }
            else
            {
                Query = Query1 + ")" + Query2 + ")";
                // No id is read back from the Master insert; the lookup at the end of the method
                // fills Master_Id from the phone number.
                FunctionClassObj.ExecuteCommand(Query);
            }
            #endregion
        }
        else if ((tableType == "Log" && Request.QueryString["Log_Id"] != null) || (tableType == "Master" && Master_Id.Text.Trim() != ""))
        {
            #region ++++++++Update: Update Data Into Master or Log Table++++++++
            // Query collects only the SET assignments. For Log it starts with CallStatus, so every
            // field that follows is preceded by a comma. For Master it starts empty, so the first
            // field gets no comma.
            string Query = "";
            if (tableType == "Log")
            {
                Query = Query + " CallStatus = '" + EscapeSqlText(ddlCallStatus.SelectedValue) + "'";
            }
            for (int i = 0; i < paraDt.Rows.Count; i++)
            {
                string Field_Name = paraDt.Rows[i]["Field_Name"].ToString();
                string Field_Type = paraDt.Rows[i]["Field_Type"].ToString();
                string Control_Type = paraDt.Rows[i]["Control_Type"].ToString();
                // Once Query holds text, each non-I-Frame field gets a comma before its
                // assignment. For example, Master fields A and B give "[A] = ...,[B] = ...".
                if (Query != "" && Control_Type != "I-Frame")
                {
                    Query = Query + ",";
                }
                if (Control_Type == "Html Editor")
                {
                    AjaxControlToolkit.HTMLEditor.Editor HTMLEditor = (AjaxControlToolkit.HTMLEditor.Editor)paraPlaceHolder.FindControl(Field_Name);
                    if (HTMLEditor != null)
                    {

                        Query = Query + "[" + Field_Name + "] = '" + Server.HtmlEncode(HTMLEditor.Content).Replace("'", "''") + "'";
                    }
                    else
                    {
                        Query = Query + "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Label")
                {
                    LabelSAN = (Label)paraPlaceHolder.FindControl(Field_Name);
                    Query = Query + "[" + Field_Name + "] = '" + LabelSAN.Text.Replace("'", "") + "'";
                }
                else if (Control_Type == "Text Box")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                    if (TextBox1 != null)
                    {
                        if (Field_Type == "Varchar" || Field_Type == "EMail")
                        {
                            Query = Query + "[" + Field_Name + "] = '" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (Field_Type == "Phone No")
                        {
                            Query = Query + "[" + Field_Name + "] = '" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                        }
                        else if (Field_Type == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                        {
                            Query = Query + "[" + Field_Name + "] = " + TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            Query = Query + "[" + Field_Name + "] = NULL";
                        }
                    }
                    else
                    {
                        Query = Query + "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Hyper Link")
                {
                    // Unlike the insert path, an update stores Hyper Link text with its quotes
                    // removed whatever the Field_Type is.
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                    if (TextBox1 != null)
                    {
                        Query = Query + "[" + Field_Name + "] = '" + TextBox1.Text.Replace("'", "") + "'";
                    }
                    else
                    {
                        Query = Query + "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Combo Box")
                {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(Field_Name);
                    if (DropDownList1 != null)
                    {
                        Query = Query + "[" + Field_Name + "] = '" + EscapeSqlText(DropDownList1.SelectedValue) + "'";
                    }
                    else
                    {
                        Query = Query + "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "List Box")
                {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(Field_Name);
                    if (ListBox1 != null)
                    {

                        Query = Query + "[" + Field_Name + "] = '" + EscapeSqlText(ListBox1.SelectedValue) + "'";
                    }
                    else
                    {
                        Query = Query + "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(Field_Name);
                    if (RadioButtonList1 != null)
                    {
                        Query = Query + "[" + Field_Name + "]='" + EscapeSqlText(RadioButtonList1.SelectedValue) + "'";
                    }
                    else
                    {
                        Query = Query + "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Check Box")
                {
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(Field_Name);
                    if (CheckBox1 != null)
                    {
                        // As on insert, the bool becomes 'True' or 'False' text.
                        Query = Query + "[" + Field_Name + "] = '" + CheckBox1.Checked + "'";
                    }
                    else
                    {
                        Query = Query + "[" + Field_Name + "] = NULL";
                    }
                }
                else if (Control_Type == "Date Time Picker")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(Field_Name);
                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            string[] arrDateTime = TextBox1.Text.Split('/');
                            if (arrDateTime.GetLength(0) == 3)
                            {
                                // This uses the same part swap and original-text IsDate check as
                                // the insert path.
                                string strDateTime = arrDateTime[1] + "/" + arrDateTime[0] + "/" + arrDateTime[2];
                                if (FunctionClassObj.IsDate(TextBox1.Text))
                                {
                                    Query = Query + "[" + Field_Name + "] = '" + strDateTime + "'";
                                }
                                else
                                {
                                    Query = Query + "[" + Field_Name + "] = NULL";
                                }
                            }
                            else
                            {
                                Query = Query + "[" + Field_Name + "] = NULL";
                            }
                        }
                        else
                        {
                            Query = Query + "[" + Field_Name + "] = NULL";
                        }
                    }
                    else
                    {
                        Query = Query + "[" + Field_Name + "] = NULL";
                    }
                }

            }
            // Query stays empty only for a Master definition with no fields, or only I-Frame
            // fields, in which case nothing is updated.
            if (Query != "")
            {
                if (tableType == "Master")
                {
                    // Phone_No and Branch_Id are always set for Master and are followed by a
                    // comma, so this relies on Query being non-empty, which the check above
                    // ensures.
                    Query = "UPDATE Process_" + lblprocessid.Text + "_Master SET Phone_No = '" + Phone_No.Text.Trim().Replace("'", "''") + "',Branch_Id = '" + EscapeSqlText(SANBranch_Master.SelectedValue) + "'," + Query + " WHERE Master_Id = " + Master_Id.Text.Trim() + "";
                }
                else
                {
                    // A Log update sets CallStatus and the field columns, matched on the Log_Id
                    // member.
                    Query = "UPDATE Process_" + lblprocessid.Text + "_Log SET " + Query + " WHERE Log_Id = " + Log_Id;
                }
                FunctionClassObj.ExecuteCommand(Query);
            }
            #endregion
        }
        // Runs after either branch. It fills Master_Id from the phone number when it is still
        // empty, which supplies the id after a Master insert, so later saves in the request take
        // the update path.
        if (string.IsNullOrEmpty(Master_Id.Text))
        {
            Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Phone_No = '" + Phone_No.Text.Trim().Replace("'", "") + "'");
        }
    }

    /// <summary>
    /// The rows are a header row with the phone number, then the flagged Master fields, then the
    /// flagged Log fields, then the agent name. The sender account is looked up per process.
    /// lblEmailId is the recipient and the selected call status text is passed as the third
    /// argument.
    /// </summary>
    public void SendByEmail(DataTable dataTableMaster, DataTable dataTableLog)
    {
        StringBuilder emlBody = new StringBuilder();
        emlBody.Append("<table width = 600 border = 1 cellspacing = 1 cellpadding = 1 >");

        emlBody.Append("<tr><td width = 200> <b> Phone No : </b></td><td width = 400>&nbsp;" + Phone_No.Text.Replace("'", "") + "</td></tr>");

        int i = 0;
        for (i = 0; i < dataTableMaster.Rows.Count; i++)
        {
            // Convert.ToBoolean on the text accepts "True" or "False" in any case. Empty or other
            // text, such as from a DBNull cell, throws a FormatException.
            if (Convert.ToBoolean(dataTableMaster.Rows[i]["Send_By_Email"].ToString()))
            {
                string strFieldName = dataTableMaster.Rows[i]["Field_Name"].ToString();
                string strFieldDesc = dataTableMaster.Rows[i]["Field_Description"].ToString();
                string strControlType = dataTableMaster.Rows[i]["Control_Type"].ToString();
                if (strControlType == "Text Box")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Replace("'", "") + "</td></tr>");
                    }
                }
                else if (strControlType == "Combo Box")
                {
                    DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(strFieldName);
                    // A combo left on the "--Select--" item is left out of the email rather than
                    // shown.
                    if (DropDownList1 != null && DropDownList1.SelectedItem.Text != "--Select--")
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + DropDownList1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (strControlType == "List Box")
                {
                    ListBox1 = (ListBox)PlaceHolder_Master.FindControl(strFieldName);
                    // A list box with no selection, or with the placeholder selected, adds no row.
                    if (ListBox1 != null && ListBox1.SelectedItem != null && ListBox1.SelectedItem.Text != "--Select--")
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + ListBox1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (strControlType == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)PlaceHolder_Master.FindControl(strFieldName);
                    if (RadioButtonList1 != null && RadioButtonList1.SelectedItem != null)
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + RadioButtonList1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (strControlType == "Check Box")
                {
                    CheckBox1 = (CheckBox)PlaceHolder_Master.FindControl(strFieldName);
                    if (CheckBox1 != null)
                    {
                        // The check box is shown as True or False.
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + CheckBox1.Checked + "</td></tr>");
                    }
                }
                else if (strControlType == "Date Time Picker")
                {
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        // Dates are shown as typed, without the part swap used when saving.
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Trim().Replace("'", "") + "</td></tr>");
                    }
                }
            }
        }

        i = 0;
        // The Log placeholder is handled the same way, appending after the Master rows.
        for (i = 0; i < dataTableLog.Rows.Count; i++)
        {
            if (Convert.ToBoolean(dataTableLog.Rows[i]["Send_By_Email"].ToString()))
            {
                string strFieldName = dataTableLog.Rows[i]["Field_Name"].ToString();
                string strFieldDesc = dataTableLog.Rows[i]["Field_Description"].ToString();
                string strControlType = dataTableLog.Rows[i]["Control_Type"].ToString();
                if (strControlType == "Text Box")
                {
                    TextBox1 = (TextBox)PlaceHolder_Log.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Replace("'", "") + "</td></tr>");
                    }
                }
                else if (strControlType == "Combo Box")
                {
                    DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(strFieldName);
                    if (DropDownList1 != null && DropDownList1.SelectedItem.Text != "--Select--")
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + DropDownList1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (strControlType == "List Box")
                {
                    ListBox1 = (ListBox)PlaceHolder_Log.FindControl(strFieldName);
                    if (ListBox1 != null && ListBox1.SelectedItem != null && ListBox1.SelectedItem.Text != "--Select--")
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + ListBox1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (strControlType == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)PlaceHolder_Log.FindControl(strFieldName);
                    if (RadioButtonList1 != null && RadioButtonList1.SelectedItem != null)
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + RadioButtonList1.SelectedItem.Text + "</td></tr>");
                    }
                }
                else if (strControlType == "Check Box")
                {
                    CheckBox1 = (CheckBox)PlaceHolder_Log.FindControl(strFieldName);
                    if (CheckBox1 != null)
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + CheckBox1.Checked + "</td></tr>");
                    }
                }
                else if (strControlType == "Date Time Picker")
                {
                    TextBox1 = (TextBox)PlaceHolder_Log.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        emlBody.Append("<tr><td width = 200> <b> " + strFieldDesc + " : </b></td><td width = 400>&nbsp;" + TextBox1.Text.Trim().Replace("'", "") + "</td></tr>");
                    }
                }
            }
        }
        emlBody.Append("<tr><td width = 200> <b> Agent Name : </b></td><td width = 400>&nbsp;" + lblagentName.Text + "</td></tr>");
        emlBody.Append("</table>");
        //Id for Send Mail 
        string strEmailId;
        // The sender account is the Email_Accounts row for the current process.
        strEmailId = FunctionClassObj.ExecuteScalarString("SELECT Account_Id FROM Email_Accounts WHERE Process_Id = " + lblprocessid.Text);
        // The call status display text is passed as the third argument, and lblEmailId must have
        // been filled by the call status handler first.
        SendEmail(strEmailId, lblEmailId.Text.Trim(), ddlCallStatus.SelectedItem.Text, emlBody.ToString());
    }

    /// <summary>
    /// Sets the recipient that SendByEmail uses. Choosing the placeholder clears it.
    /// </summary>
    protected void ddlCallStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        //For Get Email Id From Call Status
        if (ddlCallStatus.SelectedValue != "--Select--")
        {
            // The status value is escaped before being placed inside the quoted literal.
            lblEmailId.Text = FunctionClassObj.ExecuteScalarString("SELECT Email_Id FROM CallStatus WHERE Call_Status = '" + EscapeSqlText(ddlCallStatus.SelectedValue) + "'");

        }
        else
        {
            lblEmailId.Text = "";
        }
    }

    protected void lnkBtnViewDetails_Click(object sender, EventArgs e)
    {
        try
        {

            LinkButton lnkBtn = ((LinkButton)(sender));
            // The clicked link's ToolTip is stored under session key sLogId before the
            // LogDetails.aspx popup opens.
            Session["sLogId"] = lnkBtn.ToolTip.ToString();
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Details", "window.open('LogDetails.aspx','LogDetails','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
        catch (Exception exp)
        {
            // A failure shows the error panel instead of opening the popup.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error View " + exp.Message;
        }
    }

    protected void btnScript_Click(object sender, EventArgs e)
    {
        // The "Script" key is also used by the external link handler. ScriptManager registers a
        // script block once per type and key, so only the first is emitted if both run in one
        // postback.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('Script.aspx','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
    }

    protected void ddlExternalLink_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        if (ddlExternalLink.SelectedValue != "--Select--")
        {
            // The ##Agent_Name##, ##Customer_Id## and ##Phone_No## tokens in the selected URL are
            // replaced with the current page values before the popup opens.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('" + ddlExternalLink.SelectedValue.Replace("##Agent_Name##", lblagentName.Text).Replace("##Customer_Id##", Master_Id.Text).Replace("##Phone_No##", Phone_No.Text) + "','Script','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
    }

    /// <summary>
    /// Doubles each single quote so a value stays inside a quoted T-SQL literal. For example,
    /// "it's" becomes "it''s". A null value returns null, which string concatenation renders as
    /// empty text.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }


}
