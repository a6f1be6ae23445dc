/*
 * Validates and saves a form whose fields are generated from a DataTable of field definitions
 * (Field_Name, Field_Type, Control_Type, User_Editable, allow_null), with each control found by
 * name inside a PlaceHolder. SaveCheck walks those rows and stops at the first bad or empty
 * required value, showing a message and focusing that control. SaveUpadteData walks the same rows
 * to build one INSERT or UPDATE statement for Process_<id>_Master or Process_<id>_Log, then stores
 * any new identity back into Master_Id or lblLogId so later saves update that row. The page fields
 * TextBox1, DropDownList1, ListBox1, RadioButtonList1, CheckBox1 and LabelSAN are reused as
 * scratch slots for each lookup. SqlText doubles quotes for literals, and lnkBtnViewDetails_Click
 * opens a log details window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit.HTMLEditor;


public partial class ContactMaster : MyDataPage
{

 
    /// <summary>
    /// Returns true only when every definition row passes, and false on the first failure after
    /// DisplayMessage and Focus have run. Rows whose control is not found in the placeholder are
    /// skipped, and an empty table returns true. Call it before SaveUpadteData, which does not
    /// validate required fields itself.
    /// </summary>
    public bool SaveCheck(DataTable paraDt, PlaceHolder paraPlaceHolder)
    {
        string lblFieldname ="";
        string strFieldName = "";
        string strFieldType = "";
        string strControlType = "";
        // These defaults are overwritten from every row before they are used.
        bool blUserEditable = true;
        bool blAllowNull = false;
        //Validate Columns
        for (int i = 0; i < paraDt.Rows.Count; i++)
        {            
            lblFieldname = paraDt.Rows[i]["Field_Description"].ToString();
            strFieldName = paraDt.Rows[i]["Field_Name"].ToString();
            strFieldType = paraDt.Rows[i]["Field_Type"].ToString();
            strControlType = paraDt.Rows[i]["Control_Type"].ToString();
            // Convert.ToBoolean on a string accepts only "True" or "False" (any case), so an empty
            // or other value in User_Editable or allow_null throws a FormatException.
            blUserEditable = Convert.ToBoolean(paraDt.Rows[i]["User_Editable"].ToString());
            blAllowNull = Convert.ToBoolean(paraDt.Rows[i]["allow_null"].ToString());
            
            //validate date
            if (strControlType == "Date Time Picker")
            {
                TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldName);
                if (TextBox1 != null)
                {
                    if (TextBox1.Text.Trim()!=string.Empty && FunctionClassObj.IsDate(TextBox1.Text) == false)
                    {
                        DisplayMessage(lblFieldname + " is not in valid format.");
                        TextBox1.Focus();
                        return false;
                    }
                }
            }
            // Required-field checks apply only to fields that are both editable and not nullable.
            if (blUserEditable == true && blAllowNull == false)
            {
                if (strControlType == "Text Box")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        // A string field counts as blank when it is empty after its apostrophes
                        // are removed, so "''" is rejected, while a single space is not.
                        if (strFieldType == "Varchar" || strFieldType == "EMail" || strFieldType.ToLower() == "nvarchar")
                        {
                            if (TextBox1.Text.Replace("'", "") == "")
                            {
                                DisplayMessage(lblFieldname + " can not be left blank");
                                TextBox1.Focus();
                                return false;
                            }
                        }
                        else
                        {
                            // Every other text box type is read as a number, and any text that
                            // StringToDecimal turns into 0 is treated as blank.
                            if (FunctionClassObj.StringToDecimal(TextBox1.Text) == 0)
                            {
                                DisplayMessage(lblFieldname + " can not be left blank");
                                TextBox1.Focus();
                                return false;
                            }
                        }
                    }
                }
                else if (strControlType == "Combo Box")
                {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(strFieldName);
                    if (DropDownList1 != null)
                    {
                        // Index 0 is taken as the placeholder entry, so choosing the first item
                        // counts as no choice.
                        if (DropDownList1.SelectedIndex == 0)
                        {
                            DisplayMessage(lblFieldname + " can not be left blank");
                            DropDownList1.Focus();
                            return false;
                        }

                    }
                }
                else if (strControlType == "List Box")
                {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(strFieldName);
                    if (ListBox1 != null)
                    {
                        // SelectedValue is an empty string when no item is selected.
                        if (ListBox1.SelectedValue == "")
                        {
                            DisplayMessage(lblFieldname + " can not be left blank");
                            ListBox1.Focus();
                            return false;
                        }
                    }
                }
                else if (strControlType == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(strFieldName);
                    if (RadioButtonList1 != null)
                    {
                        if (RadioButtonList1.SelectedValue == "")
                        {
                            DisplayMessage(lblFieldname + " can not be left blank");
                            RadioButtonList1.Focus();
                            return false;
                        }
                    }
                }                
                else if (strControlType == "Date Time Picker")
                {

                    // Here an empty box also fails IsDate; non-empty invalid text has already been
                    // rejected by the format check above, so this path reports the field as blank.
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        if (FunctionClassObj.IsDate(TextBox1.Text) == false)
                        {
                            DisplayMessage(lblFieldname + " can not be left blank");
                            TextBox1.Focus();
                            return false;
                        }
                    }
                    
                }
            }
        }

        
        // Reached only when no row failed.
        return true;
    }

    /// <summary>
    /// tableType must be "Master" or "Log"; with any other value both the insert test and the
    /// update test are false and nothing is written. Values are embedded as literals in the SQL
    /// text, so each control type has its own quoting rule below.
    /// </summary>
    public void SaveUpadteData(DataTable paraDt, PlaceHolder paraPlaceHolder,string tableType)
    {
        string strQueryColumn = "";
        string strQueryValue = "";
        string result;
        bool blInsertInfo = true;

        // An insert is chosen for Log when lblLogId parses to zero or less, and for Master when
        // Master_Id is empty or exactly "0"; otherwise the existing row is updated.
        if ((tableType == "Log" && FunctionClassObj.StringToInt(lblLogId.Text) <= 0) || (tableType == "Master" && (String.IsNullOrEmpty(Master_Id.Text) || Master_Id.Text == "0")))
        {
            blInsertInfo = true;
        }
        else
        {
            blInsertInfo = false;
        }
        if (blInsertInfo == true)
        {
            //Insert
            strQueryColumn = "";
            strQueryValue = "";
            if (tableType == "Master")
            {
                // The column list and the VALUES list are left open so the loop can append
                // ",[column]" and ",value" pairs; both are closed when result is built.
                // SAN_InsertDate gets the server time and SAN_FileName a fixed text.
                strQueryColumn = "INSERT INTO Process_" + lblProcessId.Text + "_Master(Phone_No,Branch_Id,SAN_InsertDate,SAN_FileName";
                // The phone number is passed through StringToDecimal before quoting, and the
                // branch comes from the branch drop-down as an integer.
                strQueryValue = " VALUES('" + FunctionClassObj.StringToDecimal(Phone_No.Text) + "','" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "',GETDATE(),'No File Name'";

            }
            else
            {
                // Twelve fixed columns, matched in order by the twelve values built on the next
                // lines: master id, phone, empty extension, session user name, start time, NULL
                // pick time, GETDATE() end time, empty call type, call status, sub disposition,
                // campaign and callback time.
                strQueryColumn = " INSERT INTO Process_" + lblProcessId.Text + "_Log (Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,Pick_Time,End_Time,CallType,CallStatus,SAN_Sub_Disposition,Campaign_Id,Callback_Set_Time";
                strQueryValue = "VALUES(" + FunctionClassObj.StringToInt(Master_Id.Text) + ",'" + FunctionClassObj.StringToDecimal(Phone_No.Text.Replace("'", "")) + "','','" + SqlText(Convert.ToString(Session["UserName"])) + "','" + SqlText(lblstartTime.Text) + "',";
                strQueryValue = strQueryValue + "NULL,GETDATE(),'','" + SqlText(ddlCallStatus.SelectedValue) + "','" + SqlText(ddlSubDisposition.SelectedValue) + "','" + SqlText(ddlCampaign.SelectedValue) + "'";
                // A callback time is built from ConvertMdy of the date box plus the hour and
                // minute drop-downs, giving "<converted date> HH:mm"; with no date the column is
                // NULL.
                if (!string.IsNullOrEmpty(txtCallBackDate.Text.Trim()))                
                    strQueryValue = strQueryValue + ",'" + SqlText(FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue) + "'";
                else 
                    strQueryValue = strQueryValue + ",NULL";
                // The session start time is cleared each time a log insert is prepared.
                Session["CStart_Time"] = null;
            }
            for (int i = 0; i < paraDt.Rows.Count; i++)
            {
                string strFieldName = paraDt.Rows[i]["Field_Name"].ToString();
                string strFieldType = paraDt.Rows[i]["Field_Type"].ToString();
                string strControlType = paraDt.Rows[i]["Control_Type"].ToString();
                
                // I-Frame and Hyper Link rows get no column and no value, since no branch below
                // handles them.
                if (strControlType != "I-Frame" && strControlType != "Hyper Link")
                {
                    // Column names are bracketed so names with spaces or reserved words still
                    // parse.
                    strQueryColumn = strQueryColumn + ",[" + strFieldName + "]";
                    strQueryValue = strQueryValue + ",";
                }


                if (strControlType == "Html Editor")
                {
                    Editor lHTMLEditor1 = (Editor)paraPlaceHolder.FindControl(strFieldName);
                    if (lHTMLEditor1 != null)
                    {
                        // The editor content is HTML-encoded and then its quotes doubled, so
                        // markup is stored in encoded form, e.g. "<b>" is saved as "&lt;b&gt;".
                        strQueryValue = strQueryValue + "'" + Server.HtmlEncode(lHTMLEditor1.Content).Replace("'", "''") + "'";
                    }
                    else
                    {
                        strQueryValue = strQueryValue + "NULL";
                    }
                }                
                else if (strControlType == "Label")
                {
                    LabelSAN = (Label)paraPlaceHolder.FindControl(strFieldName);
                    // Apostrophes in the label text are removed, not escaped.
                    strQueryValue = strQueryValue + "'" + LabelSAN.Text.Replace("'", "") + "'";
                }
                else if (strControlType == "Text Box")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        // For Varchar and EMail text boxes apostrophes are dropped rather than
                        // doubled, so "O'Brien" is saved as "OBrien".
                        if (strFieldType == "Varchar" || strFieldType == "EMail")
                        {
                            strQueryValue = strQueryValue + "'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (strFieldType.ToLower() == "nvarchar")
                        {
                            // The N prefix makes the literal Unicode so nvarchar columns keep
                            // non-ASCII characters.
                            strQueryValue = strQueryValue + "N'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (strFieldType =="Phone No")
                        {
                            // Phone numbers are normalised by StringToPhoneNo and then quoted with
                            // SqlText.
                            strQueryValue = strQueryValue + "'" + SqlText(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())) + "'";
                        }
                        else if ((strFieldType == "Decimal") && (FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")) == true))
                        {
                            strQueryValue = strQueryValue + TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            strQueryValue = strQueryValue + "NULL";
                        }
                    }
                    else
                    {
                        strQueryValue = strQueryValue + "NULL";
                    }
                }
                else if (strControlType == "Combo Box")
                {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(strFieldName);
                    if (DropDownList1 != null)
                    {
                        if (strFieldType.ToLower() == "nvarchar")
                        {
                            // Combo box values keep their apostrophes by doubling them through
                            // SqlText, unlike text boxes.
                            strQueryValue = strQueryValue + "N'" + SqlText(DropDownList1.SelectedValue) + "'";
                        }
                        else
                        {
                            strQueryValue = strQueryValue + "'" + SqlText(DropDownList1.SelectedValue) + "'";
                        }

                    }
                    else
                    {
                        strQueryValue = strQueryValue + "NULL";
                    }
                }
                else if (strControlType == "List Box")
                {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(strFieldName);
                    if (ListBox1 != null)
                    {
                        if (strFieldType.ToLower() == "nvarchar")
                        {
                            // GetSelectedFromList receives the list box by reference and its
                            // result is quoted like a single string value.
                            strQueryValue = strQueryValue + "N'" + SqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                        else
                        {
                            strQueryValue = strQueryValue + "'" + SqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                    }
                    else
                    {
                        strQueryValue = strQueryValue + "NULL";
                    }
                }
                else if (strControlType == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(strFieldName);
                    if (RadioButtonList1 != null)
                    {
                        if (strFieldType.ToLower() == "nvarchar")
                        {
                            strQueryValue = strQueryValue + "N'" + SqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                        else
                        {
                            strQueryValue = strQueryValue + "'" + SqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                    }
                    else
                    {
                        strQueryValue = strQueryValue + "NULL";
                    }
                }
                else if (strControlType == "Check Box")
                {
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(strFieldName);
                    if (CheckBox1 != null)
                    {
                        if (strFieldType.ToLower() == "nvarchar")
                        {
                            // Concatenating the bool writes the literal 'True' or 'False'.
                            strQueryValue = strQueryValue + "N'" + CheckBox1.Checked + "'";
                        }
                        else
                        {
                            strQueryValue = strQueryValue + "'" + CheckBox1.Checked + "'";
                        }
                    }
                    else
                    {
                        strQueryValue = strQueryValue + "NULL";
                    }
                }

                else if (strControlType == "Date Time Picker")
                {

                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            // Dates are expected as three slash-separated parts; the first two are
                            // swapped, so parts p0/p1/p2 become p1/p0/p2 before saving.
                            string[] lstrDate = TextBox1.Text.Split('/');
                            string newdate;
                            // Text that does not split into exactly three parts is saved as NULL.
                            if (lstrDate.GetLength(0) == 3)
                            {
                                newdate = lstrDate[1] + "/" + lstrDate[0] + "/" + lstrDate[2];
                                // IsDate checks the text as typed, not the reordered string.
                                if (FunctionClassObj.IsDate(TextBox1.Text) == true)
                                {
                                    // Date Time fields add a time from companion drop-downs named
                                    // "HH_" and "MM_" plus the field name, each defaulting to "00"
                                    // when not found, e.g. "p1/p0/p2 09:15".
                                    if (strFieldType == "Date Time")
                                    {

                                        string strHH = "00";
                                        string strMm = "00";

                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + strFieldName);
                                        if (DropDownList1 != null)
                                        {
                                            strHH = DropDownList1.SelectedValue;
                                        }

                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + strFieldName);
                                        if (DropDownList1 != null)
                                        {
                                            strMm = DropDownList1.SelectedValue;
                                        }
                                        strQueryValue = strQueryValue + "'" + SqlText(newdate + " " + strHH + ":" + strMm) + "'";
                                    }

                                    else
                                    {
                                        strQueryValue = strQueryValue + "'" + SqlText(newdate) + "'";
                                    }
                                }
                            }
                            else
                            {
                                strQueryValue = strQueryValue + "NULL";
                            }

                        }
                        else
                        {
                            strQueryValue = strQueryValue + "NULL";
                        }
                    }
                    else
                    {
                        strQueryValue = strQueryValue + "NULL";
                    }
                }
                else if (strControlType == "Time")
                {
                    // A Time field is built only from its HH_ and MM_ drop-downs, defaulting to
                    // "00" each.
                    string strHH = "00";
                    string strMm = "00";

                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + strFieldName);
                    if (DropDownList1 != null)
                    {
                        strHH = DropDownList1.SelectedValue;
                    }

                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + strFieldName);
                    if (DropDownList1 != null)
                    {
                        strMm = DropDownList1.SelectedValue;
                    }
                    // "00:00" is stored as NULL, so midnight cannot be told apart from no time
                    // chosen.
                    if ((strHH + ":" + strMm) != "00:00")
                    {
                        strQueryValue = strQueryValue + "'" + SqlText(strHH + ":" + strMm) + "'";
                    }
                    else
                    {
                        strQueryValue = strQueryValue + "NULL";
                    }
                }
            }
            // Closes both open lists, e.g. "INSERT INTO Process_7_Master(Phone_No,...,[City])
            // VALUES('...',...,'x')".
            result = strQueryColumn + ")" + strQueryValue + ")";

            if (tableType == "Log")
            {
                // SELECT SCOPE_IDENTITY() in the same batch returns the identity created by this
                // insert; keeping it in lblLogId makes the next call on this page take the update
                // path.
                lblLogId.Text = FunctionClassObj.ExecuteScalarString(result + ";SELECT SCOPE_IDENTITY()");
            }
            else
            {
                // The new master identity is kept in Master_Id so later saves update that row
                // instead of inserting another.
                Master_Id.Text = FunctionClassObj.ExecuteScalarString(result + ";SELECT SCOPE_IDENTITY()");
            }
        }
        else if ((tableType == "Log" && FunctionClassObj.StringToInt(lblLogId.Text) > 0) || (tableType == "Master" && FunctionClassObj.StringToInt(Master_Id.Text) > 0))
        {

            //Update
            string strQuery = "";
            // For Log the call status and sub disposition are always set first, so strQuery is
            // never empty for Log updates.
            if (tableType == "Log")                
            {
                strQuery = strQuery + " CallStatus = '" + SqlText(ddlCallStatus.SelectedValue) + "',SAN_Sub_Disposition = '" + SqlText(ddlSubDisposition.SelectedValue) + "'";
                // Callback_Set_Time is changed only when a date is entered; an empty box leaves
                // the stored value as it was.
                if (txtCallBackDate.Text != "")
                {
                    strQuery = strQuery + ",Callback_Set_Time='" + SqlText(FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue) + "'";
                }
            }
            for (int i = 0; i < paraDt.Rows.Count; i++)
            {
                string strFieldName = paraDt.Rows[i]["Field_Name"].ToString();
                string strFieldType = paraDt.Rows[i]["Field_Type"].ToString();
                string strControlType = paraDt.Rows[i]["Control_Type"].ToString();

                // A comma is added only when something already precedes, so the first Master field
                // starts the SET list without one; I-Frame and Hyper Link rows add nothing.
                if (strQuery != "")
                {
                    if (strControlType != "I-Frame" && strControlType != "Hyper Link")
                    {
                        strQuery = strQuery + ",";
                    }
                }
                if (strControlType == "Html Editor")
                {
                    Editor lHTMLEditor1 = (Editor)paraPlaceHolder.FindControl(strFieldName);
                    if (lHTMLEditor1 != null)
                    {
                        // Same encoding as the insert path: HTML-encode the content, then double
                        // its quotes.
                        strQuery = strQuery + "[" + strFieldName + "] = '" + Server.HtmlEncode(lHTMLEditor1.Content).Replace("'", "''") + "'";
                    }
                    else
                    {
                        strQuery = strQuery + "[" + strFieldName + "] = NULL";
                    }
                }
                else if (strControlType == "Label")
                {
                    LabelSAN = (Label)paraPlaceHolder.FindControl(strFieldName);
                    strQuery = strQuery + "[" + strFieldName + "] = '" + LabelSAN.Text.Replace("'", "") + "'";
                }
                else if (strControlType == "Text Box")
                {
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        if (strFieldType == "Varchar" || strFieldType == "EMail")
                        {
                            // As on insert, apostrophes are dropped from Varchar and EMail values.
                            strQuery = strQuery + "[" + strFieldName + "] = '" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (strFieldType.ToLower() == "nvarchar")
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = N'" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (strFieldType == "Phone No")
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = '" + SqlText(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())) + "'";
                        }
                        else if ((strFieldType == "Decimal") && (FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")) == true))
                        {
                            // Decimal values are assigned unquoted only when IsDecimal accepts
                            // them; otherwise the field is set to NULL.
                            strQuery = strQuery + "[" + strFieldName + "] = " + TextBox1.Text.Replace("'", "");
                        }
                        else
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = NULL";
                        }
                    }
                    else
                    {
                        strQuery = strQuery + "[" + strFieldName + "] = NULL";
                    }
                }
                else if (strControlType == "Combo Box")
                {
                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(strFieldName);
                    if (DropDownList1 != null)
                    {
                        if (strFieldType.ToLower() == "nvarchar")
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = N'" + SqlText(DropDownList1.SelectedValue) + "'";
                        }
                        else
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = '" + SqlText(DropDownList1.SelectedValue) + "'";
                        }
                    }
                    else
                    {
                        strQuery = strQuery + "[" + strFieldName + "] = NULL";
                    }
                }
                else if (strControlType == "List Box")
                {
                    ListBox1 = (ListBox)paraPlaceHolder.FindControl(strFieldName);
                    if (ListBox1 != null)
                    {
                        if (strFieldType.ToLower() == "nvarchar")
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = N'" + SqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                        else
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = '" + SqlText(FunctionClassObj.GetSelectedFromList(ref ListBox1)) + "'";
                        }
                    }
                    else
                    {
                        strQuery = strQuery + "[" + strFieldName + "] = NULL";
                    }
                }
                else if (strControlType == "Radio Button")
                {
                    RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(strFieldName);
                    if (RadioButtonList1 != null)
                    {
                        if (strFieldType.ToLower() == "nvarchar")
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = N'" + SqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                        else
                        {
                            strQuery = strQuery + "[" + strFieldName + "]='" + SqlText(RadioButtonList1.SelectedValue) + "'";
                        }
                    }
                    else
                    {
                        strQuery = strQuery + "[" + strFieldName + "] = NULL";
                    }
                }
                else if (strControlType == "Check Box")
                {
                    CheckBox1 = (CheckBox)paraPlaceHolder.FindControl(strFieldName);
                    if (CheckBox1 != null)
                    {
                        if (strFieldType.ToLower() == "nvarchar")
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = N'" + CheckBox1.Checked + "'";
                        }
                        else
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = '" + CheckBox1.Checked + "'";
                        }
                    }
                    else
                    {
                        strQuery = strQuery + "[" + strFieldName + "] = NULL";
                    }
                }
                else if (strControlType == "Date Time Picker")
                {

                    // Same day/month swap and HH_/MM_ time lookup as the insert path; a three-part
                    // date that IsDate rejects is set to NULL here.
                    TextBox1 = (TextBox)paraPlaceHolder.FindControl(strFieldName);
                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {

                            string[] lstrDate = TextBox1.Text.Split('/');
                            string newdate;
                            if (lstrDate.GetLength(0) == 3)
                            {
                                newdate = lstrDate[1] + "/" + lstrDate[0] + "/" + lstrDate[2];
                                if (FunctionClassObj.IsDate(TextBox1.Text) == true)
                                {
                                    if (strFieldType == "Date Time")
                                    {

                                        string strHH = "00";
                                        string strMm = "00";

                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + strFieldName);
                                        if (DropDownList1 != null)
                                        {
                                            strHH = DropDownList1.SelectedValue;
                                        }

                                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + strFieldName);
                                        if (DropDownList1 != null)
                                        {
                                            strMm = DropDownList1.SelectedValue;
                                        }

                                        strQuery = strQuery + "[" + strFieldName + "] = '" + SqlText(newdate + " " + strHH + ":" + strMm) + "'";
                                    }

                                    else
                                    {
                                        strQuery = strQuery + "[" + strFieldName + "] = '" + SqlText(newdate) + "'";
                                    }
                                }
                                else { strQuery = strQuery + "[" + strFieldName + "] = NULL"; }
                            }
                            else
                            {
                                strQuery = strQuery + "[" + strFieldName + "] = NULL";
                            }

                        }
                        else
                        {
                            strQuery = strQuery + "[" + strFieldName + "] = NULL";
                        }
                    }
                    else
                    {
                        strQuery = strQuery + "[" + strFieldName + "] = NULL";
                    }
                }
                else if (strControlType == "Time")
                {
                    // As on insert, "00:00" is written as NULL.
                    string strHH = "00";
                    string strMm = "00";

                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("HH_" + strFieldName);
                    if (DropDownList1 != null)
                    {
                        strHH = DropDownList1.SelectedValue;
                    }

                    DropDownList1 = (DropDownList)paraPlaceHolder.FindControl("MM_" + strFieldName);
                    if (DropDownList1 != null)
                    {
                        strMm = DropDownList1.SelectedValue;
                    }
                    if ((strHH + ":" + strMm) != "00:00")
                    {
                        strQuery = strQuery + "[" + strFieldName + "] ='" + SqlText(strHH + ":" + strMm) + "'";
                    }
                    else
                    {
                        strQuery = strQuery + "[" + strFieldName + "] = NULL";
                    }
                }
                
            }
            // When the table has no rows, a Master update has an empty SET list and no statement
            // runs, so Branch_Id and Phone_No are not updated either.
            if (strQuery != "")
            {
                // Master updates also set Branch_Id from the branch drop-down and Phone_No with
                // quotes doubled, keyed by the integer Master_Id; Log updates are keyed by
                // lblLogId.
                if (tableType == "Master")
                    strQuery = "UPDATE Process_" + lblProcessId.Text + "_Master SET " + strQuery + ",Branch_Id = " + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + ",Phone_No = '"+ Phone_No.Text.Trim().Replace("'", "''") + "' WHERE Master_Id = "+FunctionClassObj.StringToInt(Master_Id.Text);
                else
                strQuery = "UPDATE Process_" + lblProcessId.Text + "_Log SET " + strQuery + " WHERE Log_Id = " + FunctionClassObj.StringToInt(lblLogId.Text);
                // The update changes no id labels, so the page stays in update mode.
                FunctionClassObj.ExecuteCommand(strQuery);
            }
        }
    }

    /// <summary>
    /// Convert.ToString turns null into an empty string, and each quote is doubled so the value
    /// stays inside a single-quoted literal, e.g. "O'Brien" becomes "O''Brien".
    /// </summary>
    private static string SqlText(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }

    /// <summary>
    /// The clicked link carries the log id in its ToolTip; together with lblProcessId it forms the
    /// LogDetails.aspx query string.
    /// </summary>
    protected void lnkBtnViewDetails_Click(object sender, EventArgs e)
    {
        // Registering the script through ScriptManager lets the window open on both full and
        // partial postbacks.
        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Details", "window.open('../LogDetails.aspx?processid=" + lblProcessId.Text + "&LogId=" + ((LinkButton)sender).ToolTip.ToString() + "','LogDetails','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);
    }   
}
