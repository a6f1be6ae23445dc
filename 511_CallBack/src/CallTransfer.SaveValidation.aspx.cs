/*
 * Validates the agent's call-data form and saves group dropdown choices back to the database.
 * SaveCheck first fills any missing call identifiers (serial number, DID, IVR digits, unique id,
 * connection and call counts) from the extension or campaign tables. It then checks the compulsory
 * group dropdowns and walks the field-definition rows, stopping at the first failure: it shows a
 * message, focuses the control and returns false. SaveGroupData builds one UPDATE from the group
 * dropdowns that have a selection. Both methods reuse the shared control fields DropDownList1,
 * TextBox1, ListBox1 and RadioButtonList1, and pass numeric ids through SqlNumber before putting
 * them into SQL text.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;



public partial class CallTransfer : MyDataPage
{

    #region Page Methods

    /// <summary>
    /// Round-trips a numeric id through long so only digits (and an optional sign) reach the SQL
    /// text. For example, " 0042 " becomes "42" and "+7" becomes "7". Empty or non-integer text
    /// throws FormatException, and values beyond the long range throw OverflowException.
    /// </summary>
    private static string SqlNumber(string value)
    {
        return long.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns true only when every check passes. paraDt must have the columns Field_Description,
    /// Field_Name, Field_Type, Field_Length, Control_Type, Group_Name and Agent_Editable, and, for
    /// the "master" tableType, also Group_Value. Controls are looked up by Field_Name inside
    /// paraPlaceHolder.
    /// </summary>
    public bool SaveCheck(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
    {
        // A blank or "0" serial number is looked up by extension and written to both the label and
        // Session["SrNo"]. Quotes in the extension are doubled so they stay inside the SQL
        // literal.
        if (string.IsNullOrEmpty(lblSrNo.Text.Trim()) || lblSrNo.Text == "0")
        {
            Session["SrNo"] = lblSrNo.Text = FunctionClassObj.ExecuteScalarString("SELECT SrNo FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }

        if (string.IsNullOrEmpty(DID_No.Text.Trim()))
        {
            DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }

        if (string.IsNullOrEmpty(IVRDigits.Text.Trim()))
        {
            IVRDigits.Text = FunctionClassObj.ExecuteScalarString("SELECT LastIVRDigit FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }

        // Incoming calls on a predictive campaign read their ids from the process's mapping table;
        // every other case reads them from the extension row. SqlNumber throws here if the
        // campaign id label is empty.
        if (lblCallMode.Text.Trim() == "incomingcall" && FunctionClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Dial_Mode = 'predictive' AND Campaign_Id = " + SqlNumber(lblCampaignId.Text)) == 1)
        {
            // The table name is built from the process id, so process 12 reads
            // Campaign_12_Mapping. On a match, the call count is forced to "1" instead of being
            // read.
            dtTemp = FunctionClassObj.GetData("SELECT Unique_Id,Call_Connected FROM Campaign_" + SqlNumber(lblprocessid.Text) + "_Mapping WHERE SrNo = " + SqlNumber(lblSrNo.Text));
            // When no row matches, the labels keep whatever values they already held.
            if (dtTemp.Rows.Count > 0)
            {
                lblUniqueId.Text = dtTemp.Rows[0][0].ToString();
                lblCallConnected.Text = dtTemp.Rows[0][1].ToString();
                lblCallCount.Text = "1";
            }
        }
        else
        {
            dtTemp = FunctionClassObj.GetData("SELECT Call_Connected,Call_Count,Unique_Id FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            if (dtTemp.Rows.Count > 0)
            {
                lblUniqueId.Text = dtTemp.Rows[0]["Unique_Id"].ToString();
                lblCallConnected.Text = dtTemp.Rows[0]["Call_Connected"].ToString();
                lblCallCount.Text = dtTemp.Rows[0]["Call_Count"].ToString();
            }
        }

        // Covers a mapping row whose Unique_Id was empty, and also the case where no row was
        // found.
        if (string.IsNullOrEmpty(lblUniqueId.Text.Trim()))
        {
            lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("SELECT Unique_Id FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }

        // Only the master table checks compulsory group dropdowns. Each control ID is "ddl" plus
        // the group name with spaces removed, so "Call Status" becomes ddlCallStatus. Index 0
        // counts as no choice, and a group whose dropdown is missing is skipped.
        if (tableType.ToLower() == "master")
        {
            DataTable dt = FunctionClassObj.GetData("SELECT DISTINCT Group_Name,Is_Compulsory FROM GroupName WHERE Field_Name IS NOT NULL AND Field_Name <> '' AND Pid = " + SqlNumber(lblprocessid.Text));
            for (int iCount = 0; iCount < dt.Rows.Count; iCount++)
            {
                DropDownList1 = ((DropDownList)Page.FindControl("ddl" + dt.Rows[iCount]["Group_Name"].ToString().Replace(" ", "")));
                if (DropDownList1 != null && dt.Rows[iCount]["Is_Compulsory"].ToString().ToLower() == "true" && DropDownList1.SelectedIndex == 0)
                {
                    DisplayMessage(dt.Rows[iCount]["Group_Name"].ToString() + " required.");
                    DropDownList1.Focus();
                    return false;
                }
            }
        }

        // Rows are checked in table order, and the first failing row decides the message shown.
        for (int iCount = 0; iCount < paraDt.Rows.Count; iCount++)
        {
            string label = paraDt.Rows[iCount]["Field_Description"].ToString();
            string field = paraDt.Rows[iCount]["Field_Name"].ToString();
            string type = paraDt.Rows[iCount]["Field_Type"].ToString();
            int fieldLength = FunctionClassObj.StringToInt(paraDt.Rows[iCount]["Field_Length"].ToString());
            string controlType = paraDt.Rows[iCount]["Control_Type"].ToString();
            string groupName = paraDt.Rows[iCount]["Group_Name"].ToString();
            string groupValue = "";
            if (tableType.ToLower() == "master")
            {
                // Group_Value is read only for the master table; for other tables it stays empty.
                groupValue = paraDt.Rows[iCount]["Group_Value"].ToString();
            }
            // Convert.ToBoolean accepts only "True" or "False" in any case. An empty cell (a
            // DBNull turned into a string) throws FormatException instead of reading as false.
            bool allowUpdate = System.Convert.ToBoolean(paraDt.Rows[iCount]["Agent_Editable"].ToString());
            bool allowNull = System.Convert.ToBoolean(paraDt.Rows[iCount]["allow_null"].ToString());

                // The group override below runs only for the master table's placeholder.
                if (paraPlaceHolder.ID == "PlaceHolder_Master")
                {
                    // For a non-nullable field tied to a group dropdown, the field becomes
                    // required only when the dropdown's value matches this row's Group_Value, with
                    // spaces ignored. For example, selecting "Not Interested" against a
                    // Group_Value of "NotInterested" keeps the field required, while any other
                    // selection makes it optional. If the dropdown does not exist, allowNull stays
                    // false.
                    if (!allowNull)
                    {
                        DataTable dt = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name FROM Process_Master LEFT JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + SqlNumber(lblprocessid.Text) + " AND Process_Master.Group_Name = '" + groupName.Replace("'", "''") + "'");
                        if (dt.Rows.Count > 0)
                        {
                            DropDownList1 = ((DropDownList)Page.FindControl("ddl" + dt.Rows[0]["Group_Name"].ToString().Replace(" ", "")));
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
                }

            // Format check runs whether or not the field is editable or required. An empty box
            // passes here.
            if (controlType == "Date Time Picker")
            {
                TextBox1 = ((TextBox)paraPlaceHolder.FindControl(field));
                if (TextBox1 != null && TextBox1.Text.Trim() != string.Empty && !FunctionClassObj.IsDate(TextBox1.Text))
                {
                    DisplayMessage(label + " is not in valid format.");
                    TextBox1.Focus();
                    return false;
                }
            }

            // StringToPhoneNo returning an empty string is treated as an invalid number. Empty
            // input is not checked here.
            if (controlType == "Text Box" && type == "Phone No")
            {
                TextBox1 = ((TextBox)paraPlaceHolder.FindControl(field));
                if (TextBox1 != null && !string.IsNullOrEmpty(TextBox1.Text.Trim()) && string.IsNullOrEmpty(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())))
                {
                    DisplayMessage(label + " Not a valid Phone No");
                    TextBox1.Focus();
                    return false;
                }
            }

            // Required and length checks apply only to fields the agent may edit.
            if (allowUpdate == true)
            {
                if (allowNull == false)
                {
                    if (controlType == "Text Box")
                    {
                        TextBox1 = ((TextBox)paraPlaceHolder.FindControl(field));
                        if (TextBox1 != null)
                        {
                            if ((type == "Varchar" || type == "EMail" || type == "nVarchar"))
                            {
                                // Apostrophes are stripped first, so text made only of quotes
                                // counts as blank.
                                if (TextBox1.Text.Replace("'", "") == "")
                                {
                                    DisplayMessage(label + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                // Non-text types are blank when they convert to zero, so an
                                // entered "0" is rejected with the same message.
                                if (FunctionClassObj.StringToDecimal(TextBox1.Text) == 0)
                                {
                                    DisplayMessage(label + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                    else if (controlType == "Combo Box")
                    {
                        DropDownList1 = ((DropDownList)paraPlaceHolder.FindControl(field));
                        // Index 0 is treated as the unselected entry.
                        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
                        {
                            DisplayMessage(label + " can not be left blank");
                            DropDownList1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "List Box")
                    {
                        ListBox1 = ((ListBox)paraPlaceHolder.FindControl(field));
                        if (ListBox1 != null && ListBox1.SelectedValue == "")
                        {
                            DisplayMessage(label + " can not be left blank");
                            ListBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Radio Button")
                    {
                        RadioButtonList1 = ((RadioButtonList)paraPlaceHolder.FindControl(field));
                        if (RadioButtonList1 != null && RadioButtonList1.SelectedValue == "")
                        {
                            DisplayMessage(label + " can not be left blank");
                            RadioButtonList1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Date Time Picker")
                    {
                        TextBox1 = ((TextBox)paraPlaceHolder.FindControl(field));
                        // A non-empty, unparseable date already failed the format check above, so
                        // only an empty box can fail here.
                        if (TextBox1 != null && !FunctionClassObj.IsDate(TextBox1.Text))
                        {
                            DisplayMessage(label + " can not be left blank");
                            TextBox1.Focus();
                            return false;
                        }
                    }
                }

                // Length limits apply only when Field_Length is positive. Text boxes compare the
                // typed text, and only for the string types Varchar, EMail and nVarchar. List
                // controls compare the length of the selected value.
                if (fieldLength > 0)
                {
                    if (controlType == "Text Box")
                    {
                        TextBox1 = ((TextBox)paraPlaceHolder.FindControl(field));
                        if (TextBox1 != null && (type == "Varchar" || type == "EMail" || type == "nVarchar") && fieldLength > 0 && TextBox1.Text.Length > fieldLength)
                        {
                            DisplayMessage(label + " can not be greater than " + fieldLength.ToString() + " character(s).");
                            TextBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Combo Box")
                    {
                        DropDownList1 = ((DropDownList)paraPlaceHolder.FindControl(field));
                        if (DropDownList1 != null && DropDownList1.SelectedValue.ToString().Length > fieldLength)
                        {
                            DisplayMessage(label + " can not be greater than " + fieldLength.ToString() + " character(s).");
                            DropDownList1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "List Box")
                    {
                        ListBox1 = ((ListBox)paraPlaceHolder.FindControl(field));
                        if (ListBox1 != null && ListBox1.SelectedValue.ToString().Length > fieldLength)
                        {
                            DisplayMessage(label + " can not be greater than " + fieldLength.ToString() + " character(s).");
                            ListBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Radio Button")
                    {
                        RadioButtonList1 = ((RadioButtonList)paraPlaceHolder.FindControl(field));
                        if (RadioButtonList1 != null && RadioButtonList1.SelectedValue.ToString().Length > fieldLength)
                        {
                            DisplayMessage(label + " can not be greater than " + fieldLength.ToString() + " character(s).");
                            RadioButtonList1.Focus();
                            return false;
                        }
                    }
                }
            }
        }
        // Reached only when no row triggered an early return.
        return true;
    }

    /// <summary>
    /// Writes each chosen group value into column "SAN_" + Field_Name of the process master row.
    /// The inner join skips groups that have no GroupName row.
    /// </summary>
    protected void SaveGroupData()
    {
        string str = string.Empty;
        DataTable dt = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,GroupName.Field_Name FROM Process_Master JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + SqlNumber(lblprocessid.Text));

        foreach (DataRow dr in dt.Rows)
        {
            DropDownList1 = ((DropDownList)Page.FindControl("ddl" + dr["Group_Name"].ToString().Replace(" ", "")));
            if (DropDownList1 != null && DropDownList1.SelectedIndex > 0)
            {
                // Field_Name "Status" with selection "Hot" adds "SAN_Status = 'Hot',". The
                // trailing comma is absorbed by the Phone_No assignment appended later.
                str = str + "SAN_" + dr["Field_Name"].ToString() + " = '" + DropDownList1.SelectedValue.ToString().Replace("'", "''") + "',";
            }
        }

        // Nothing is written when no group dropdown has a selection beyond index 0, so Phone_No is
        // not updated either.
        if (!string.IsNullOrEmpty(str))
        {
            // Updates the single row of Process_{pid}_Master whose Master_Id matches. SqlNumber
            // throws if either the process id or the Master_Id label is empty or not an integer.
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + SqlNumber(lblprocessid.Text) + "_Master SET " + str + " Phone_No='" + Phone_No.Text.Replace("'", "''") + "' WHERE Master_Id = " + SqlNumber(Master_Id.Text) + "");
        }
    }
    #endregion Page Methods
}
