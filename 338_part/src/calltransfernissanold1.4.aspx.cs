/*
 * Validates a call-transfer form before it is saved, then writes the group drop-down selections
 * back to a per-process master table. SaveCheck runs in a fixed order: named page controls first,
 * then the complaint sub-table rows kept in ViewState, then required fields for the "qualified"
 * and "priority" statuses. After that it fills extension and call labels from the database and
 * checks each field-definition row in paraDt against its control. It stops at the first failing
 * check: it shows a message, focuses the control and returns false. SaveGroupData finds drop-downs
 * named "ddl" plus the group name with spaces removed, the same naming SaveCheck uses, and both
 * methods build table names from lblprocessid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// paraDt needs the columns Field_Description, Field_Name, Field_Type, Field_Length,
    /// Control_Type, Group_Name, Agent_Editable and allow_null, plus Group_Value when tableType is
    /// "master" in any letter case. Fields listed in paraDt are looked up inside paraPlaceHolder,
    /// while the fixed fields are looked up on Page.
    /// </summary>
    public bool SaveCheck(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType)
    {
        // Each fixed check is guarded against null, so a control absent from the page is skipped
        // rather than rejected; selected index 0 is taken as the unselected first item.
        DropDownList1 = (DropDownList)Page.FindControl("Sub_Disposition");
        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
        {
            DisplayMessage("Sub disposition required.");
            DropDownList1.Focus();
            return false;
        }

        DropDownList1 = (DropDownList)Page.FindControl("State_Name");
        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
        {
            DisplayMessage("State name required.");
            DropDownList1.Focus();
            return false;
        }

        // Grid edits are copied into the ViewState table and stored back before any row is
        // checked, so the edits are kept even when a row check then returns false. A missing
        // ViewState entry leaves dtTemp null, and reading its Rows then throws.
        dtTemp = (DataTable)ViewState["dtProcessLogSubTableData"];
        UpdateDtWithGridView1(gvSubTableComplaints, dtTemp);
        ViewState["dtProcessLogSubTableData"] = dtTemp;
        // intRow counts table rows so the message can show a 1-based row number and focus can go
        // to the grid row at the same position; this relies on grid rows and table rows being in
        // the same order.
        int intRow = 0;
        foreach (DataRow dr in dtTemp.Rows)
        {
            // Rows with no main disposition, empty or "--Select--", are skipped; once one is
            // chosen, group disposition, sub disposition and functional responsible must all be
            // set.
            if (!string.IsNullOrEmpty(dr["Main_Disposition"].ToString()) && dr["Main_Disposition"].ToString() != "--Select--")
            {
                if (string.IsNullOrEmpty(dr["Group_Disposition"].ToString()) || dr["Group_Disposition"].ToString() == "--Select--" || string.IsNullOrEmpty(dr["Sub_Disposition"].ToString()) || dr["Sub_Disposition"].ToString() == "--Select--"
                        || string.IsNullOrEmpty(dr["Functional_Responsible"].ToString()) || dr["Functional_Responsible"].ToString() == "--Select--")
                {
                    // The parentheses make this a numeric sum before concatenation: intRow 2 gives
                    // "row no.3", while without them the text would read "row no.21".
                    DisplayMessage("Call type and call sub type details are required at row no." + (intRow + 1) + ".");
                    gvSubTableComplaints.Rows[intRow].Focus();
                    return false;
                }
            }
            intRow += 1;
        }

        // ToLower makes the status match case-insensitive; any status other than qualified or
        // priority skips both blocks and needs none of these customer fields.
        if (ddlCallStatus.SelectedValue.ToLower() == "qualified")
        {
            DropDownList1 = (DropDownList)Page.FindControl("Title");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Title required.");
                DropDownList1.Focus();
                return false;
            }
            TextBox1 = (TextBox)Page.FindControl("First_Name");
            if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
            {
                DisplayMessage("First name required.");
                TextBox1.Focus();
                return false;
            }
            TextBox1 = (TextBox)Page.FindControl("Last_Name");
            if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
            {
                DisplayMessage("Last name required.");
                TextBox1.Focus();
                return false;
            }
            TextBox1 = (TextBox)Page.FindControl("Email_Address");
            if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
            {
                DisplayMessage("Email address required.");
                TextBox1.Focus();
                return false;
            }
            DropDownList1 = (DropDownList)Page.FindControl("Brand");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Brand required.");
                DropDownList1.Focus();
                return false;
            }
            DropDownList1 = (DropDownList)Page.FindControl("Car_Model");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Car model required.");
                DropDownList1.Focus();
                return false;
            }
            DropDownList1 = (DropDownList)Page.FindControl("Car_Series");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Car series required.");
                DropDownList1.Focus();
                return false;
            }
            DropDownList1 = (DropDownList)Page.FindControl("Car_Variant");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Car variant required.");
                DropDownList1.Focus();
                return false;
            }
            DropDownList1 = (DropDownList)Page.FindControl("Fuel_Type");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Fuel type required.");
                DropDownList1.Focus();
                return false;
            }
            DropDownList1 = (DropDownList)Page.FindControl("State_Name");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("State name required.");
                DropDownList1.Focus();
                return false;
            }
            TextBox1 = (TextBox)Page.FindControl("Assign_Dealer_Code");
            if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
            {
                DisplayMessage("Assign dealer code required.");
                TextBox1.Focus();
                return false;
            }
        }

        // Priority asks for the same name fields as qualified, plus a shape check on the email and
        // complaint-related fields, but not the car details.
        if (ddlCallStatus.SelectedValue.ToLower() == "priority")
        {
            DropDownList1 = (DropDownList)Page.FindControl("Title");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Title required.");
                DropDownList1.Focus();
                return false;
            }

            TextBox1 = (TextBox)Page.FindControl("First_Name");
            if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
            {
                DisplayMessage("First name required.");
                TextBox1.Focus();
                return false;
            }

            TextBox1 = (TextBox)Page.FindControl("Last_Name");
            if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
            {
                DisplayMessage("Last name required.");
                TextBox1.Focus();
                return false;
            }

            TextBox1 = (TextBox)Page.FindControl("Email_Address");
            if (TextBox1 != null)
            {
                if (string.IsNullOrEmpty(TextBox1.Text))
                {
                    DisplayMessage("Email address required.");
                    TextBox1.Focus();
                    return false;
                }

                // IndexOf finds the first "@" and LastIndexOf the last ".", so an address with
                // several dots is judged by its final dot.
                int atPos = TextBox1.Text.IndexOf("@");

                int dotPos = TextBox1.Text.LastIndexOf(".");

                if (atPos < 1 || dotPos < atPos + 2 || dotPos + 2 >= TextBox1.Text.Length)
                {
                    DisplayMessage("Not a valid e-mail address");
                    TextBox1.Focus();
                    return false;
                }
            }

            DropDownList1 = (DropDownList)Page.FindControl("Source_of_Complaint");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Source of complaints required.");
                DropDownList1.Focus();
                return false;
            }

            TextBox1 = (TextBox)Page.FindControl("KM_Run");
            if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
            {
                DisplayMessage("KM run required.");
                TextBox1.Focus();
                return false;
            }

            DropDownList1 = (DropDownList)Page.FindControl("Department");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Department required.");
                DropDownList1.Focus();
                return false;
            }

            DropDownList1 = (DropDownList)Page.FindControl("Repeated_Complaint");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("Repeated complaint required.");
                DropDownList1.Focus();
                return false;
            }

            DropDownList1 = (DropDownList)Page.FindControl("State_Name");
            if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
            {
                DisplayMessage("State name required.");
                DropDownList1.Focus();
                return false;
            }

            TextBox1 = (TextBox)Page.FindControl("Assign_Dealer_Code");
            if (TextBox1 != null && string.IsNullOrEmpty(TextBox1.Text))
            {
                DisplayMessage("Assign dealer code required.");
                TextBox1.Focus();
                return false;
            }
        }

        // SrNo is looked up only when the label is blank or "0", and the value is kept in Session
        // as well. None of these lookups run if an earlier check returned false.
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

        // An incoming call on a campaign whose Dial_Mode is predictive, where the count is exactly
        // 1, reads its call identifiers from the per-process campaign mapping table by SrNo and
        // forces the call count to "1". Every other case reads them from the extension's row.
        if (lblCallMode.Text.Trim() == "incomingcall" && FunctionClassObj.ExecuteScalar("SELECT Count(Campaign_Id) FROM Campaign_Master WHERE Dial_Mode = 'predictive' AND Campaign_Id = " + lblCampaignId.Text) == 1)
        {
            // lblSrNo is placed unquoted in the query, so it must hold a number; it was filled
            // above when it was blank or "0".
            dtTemp = FunctionClassObj.GetData("SELECT Unique_Id,Call_Connected FROM Campaign_" + lblprocessid.Text + "_Mapping WHERE SrNo = " + lblSrNo.Text);
            // When either lookup returns no row, the unique id, connected and count labels keep
            // the values they already had.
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


        // This is a last fallback for the unique id when neither query above supplied one.
        if (string.IsNullOrEmpty(lblUniqueId.Text.Trim()))
        {
            lblUniqueId.Text = FunctionClassObj.ExecuteScalarString("SELECT Unique_Id FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
        }

        // For master tables each group marked compulsory must have a selection in its drop-down;
        // Is_Compulsory is lower-cased first, so a stored value that prints as "True" matches.
        if (tableType.ToLower() == "master")
        {
            DataTable dtGroup = FunctionClassObj.GetData("SELECT DISTINCT Group_Name,Is_Compulsory FROM GroupName WHERE Field_Name IS NOT NULL AND Field_Name <> '' AND Pid = " + lblprocessid.Text);
            for (int i = 0; i < dtGroup.Rows.Count; i++)
            {
                DropDownList1 = (DropDownList)Page.FindControl("ddl" + dtGroup.Rows[i][0].ToString().Replace(" ", ""));
                if (DropDownList1 != null && dtGroup.Rows[i]["Is_Compulsory"].ToString().ToLower() == "true" && DropDownList1.SelectedIndex == 0)
                {
                    DisplayMessage(dtGroup.Rows[i]["Group_Name"].ToString() + " required.");
                    DropDownList1.Focus();
                    return false;
                }
            }
        }

        // For each defined field the checks run in this order: date and phone format, then
        // required, then length.
        for (int i = 0; i < paraDt.Rows.Count; i++)
        {
            string tableLabel = paraDt.Rows[i]["Field_Description"].ToString();
            string tableCol = paraDt.Rows[i]["Field_Name"].ToString();
            string colType = paraDt.Rows[i]["Field_Type"].ToString();
            // A length of 0 or less turns off the length checks further down.
            int colLength = FunctionClassObj.StringToInt(paraDt.Rows[i]["Field_Length"].ToString());
            string controlType = paraDt.Rows[i]["Control_Type"].ToString();
            string strGroupName = paraDt.Rows[i]["Group_Name"].ToString();
            string strGroupValue = "";
            if (tableType.ToLower() == "master")
            {
                strGroupValue = paraDt.Rows[i]["Group_Value"].ToString();
            }
            // Convert.ToBoolean accepts only "true" or "false" in any case, so an empty or other
            // value in these columns throws a FormatException instead of failing validation.
            bool agentEditable = Convert.ToBoolean(paraDt.Rows[i]["Agent_Editable"].ToString());
            bool allowNull = Convert.ToBoolean(paraDt.Rows[i]["allow_null"].ToString());

            // In PlaceHolder_Master a required field becomes conditional on its group. If the
            // group's drop-down exists, the field stays required only when the selection equals
            // this row's Group_Value with spaces ignored. For example, "ServiceIssue" matches
            // "Service Issue", and any other selection makes the field optional. With no group row
            // or no such control, the field stays required.
            if (paraPlaceHolder.ID == "PlaceHolder_Master" && !(allowNull))
            {
                DataTable dt = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name FROM Process_Master LEFT JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + lblprocessid.Text + " AND Process_Master.Group_Name = '" + strGroupName.Replace("'", "''") + "'");
                if (dt.Rows.Count > 0)
                {
                    DropDownList1 = (DropDownList)Page.FindControl("ddl" + dt.Rows[0][0].ToString().Replace(" ", ""));
                    if (DropDownList1 != null)
                    {
                        allowNull = true;
                        if (!string.IsNullOrEmpty(DropDownList1.SelectedValue) && DropDownList1.SelectedValue.Replace(" ", "") == strGroupValue.Replace(" ", ""))
                        {
                            allowNull = false;
                        }
                    }
                }
            }

            // Date format is checked even on optional fields, but only when the text is not blank.
            if (controlType == "Date Time Picker")
            {
                TextBox1 = (TextBox)paraPlaceHolder.FindControl(tableCol);
                if (TextBox1 != null && TextBox1.Text.Trim() != string.Empty && !FunctionClassObj.IsDate(TextBox1.Text))
                {
                    DisplayMessage(tableLabel + " is not in valid format.");
                    TextBox1.Focus();
                    return false;
                }
            }

            // A non-blank phone number is rejected when StringToPhoneNo returns an empty string
            // for it.
            if (controlType == "Text Box" && colType == "Phone No")
            {
                TextBox1 = (TextBox)paraPlaceHolder.FindControl(tableCol);
                if (TextBox1 != null && !string.IsNullOrEmpty(TextBox1.Text.Trim()) && string.IsNullOrEmpty(FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim())))
                {
                    DisplayMessage(tableLabel + " Not a valid Phone No");
                    TextBox1.Focus();
                    return false;
                }
            }

            // Required and length rules apply only to agent-editable fields; other fields get only
            // the format checks above.
            if (agentEditable == true)
            {
                if (allowNull == false)
                {
                    if (controlType == "Text Box")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(tableCol);
                        if (TextBox1 != null)
                        {
                            if (colType == "Varchar" || colType == "EMail" || colType == "nVarchar")
                            {
                                // Only single quotes are stripped, so text made of quotes alone
                                // counts as blank, while text of spaces alone does not.
                                if (TextBox1.Text.Replace("'", "") == "")
                                {
                                    DisplayMessage(tableLabel + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                // Every other column type is treated as numeric: text that
                                // StringToDecimal turns into 0 counts as blank, so a required
                                // numeric field cannot hold zero.
                                if (FunctionClassObj.StringToDecimal(TextBox1.Text) == 0)
                                {
                                    DisplayMessage(tableLabel + " can not be left blank");
                                    TextBox1.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                    else if (controlType == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(tableCol);
                        if (DropDownList1 != null && DropDownList1.SelectedIndex == 0)
                        {
                            DisplayMessage(tableLabel + " can not be left blank");
                            DropDownList1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "List Box")
                    {
                        ListBox1 = (ListBox)paraPlaceHolder.FindControl(tableCol);
                        // SelectedValue of a list control is an empty string when nothing is
                        // selected, which is what these two checks test for.
                        if (ListBox1 != null && ListBox1.SelectedValue == "")
                        {
                            DisplayMessage(tableLabel + " can not be left blank");
                            ListBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(tableCol);
                        if (RadioButtonList1 != null && RadioButtonList1.SelectedValue == "")
                        {
                            DisplayMessage(tableLabel + " can not be left blank");
                            RadioButtonList1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Date Time Picker")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(tableCol);
                        // A required date must parse, so blank text fails here with the blank
                        // message, not the format message.
                        if (TextBox1 != null && !FunctionClassObj.IsDate(TextBox1.Text))
                        {
                            DisplayMessage(tableLabel + " can not be left blank");
                            TextBox1.Focus();
                            return false;
                        }
                    }

                }

                // Text boxes are measured only for the string column types, while list controls
                // are measured by the length of the selected value. For example, a limit of 5
                // rejects the selected value "Delhi NCR", whose length is 9.
                if (colLength > 0)
                {
                    if (controlType == "Text Box")
                    {
                        TextBox1 = (TextBox)paraPlaceHolder.FindControl(tableCol);
                        if (TextBox1 != null && (colType == "Varchar" || colType == "EMail" || colType == "nVarchar") && (colLength > 0 && TextBox1.Text.Length > colLength))
                        {
                            DisplayMessage(tableLabel + " can not be greater than " + colLength.ToString() + " character(s).");
                            TextBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Combo Box")
                    {
                        DropDownList1 = (DropDownList)paraPlaceHolder.FindControl(tableCol);
                        if (DropDownList1 != null && DropDownList1.SelectedValue.ToString().Length > colLength)
                        {
                            DisplayMessage(tableLabel + " can not be greater than " + colLength.ToString() + " character(s).");
                            DropDownList1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "List Box")
                    {
                        ListBox1 = (ListBox)paraPlaceHolder.FindControl(tableCol);
                        if (ListBox1 != null && ListBox1.SelectedValue.ToString().Length > colLength)
                        {
                            DisplayMessage(tableLabel + " can not be greater than " + colLength.ToString() + " character(s).");
                            ListBox1.Focus();
                            return false;
                        }
                    }
                    else if (controlType == "Radio Button")
                    {
                        RadioButtonList1 = (RadioButtonList)paraPlaceHolder.FindControl(tableCol);
                        if (RadioButtonList1 != null && RadioButtonList1.SelectedValue.ToString().Length > colLength)
                        {
                            DisplayMessage(tableLabel + " can not be greater than " + colLength.ToString() + " character(s).");
                            RadioButtonList1.Focus();
                            return false;
                        }
                    }
                }
            }
        }
        // Reached only when no check above returned early.
        return true;
    }

    /// <summary>
    /// The inner join skips groups that have no GroupName row, while SaveCheck's left join keeps
    /// them; only drop-downs with a selection past index 0 add to the update.
    /// </summary>
    protected void SaveGroupData()
    {
        string strQry = string.Empty;
        DataTable dtGroup = FunctionClassObj.GetData("SELECT DISTINCT Process_Master.Group_Name,GroupName.Field_Name FROM Process_Master JOIN GroupName ON GroupName.Group_Name =  Process_Master.Group_Name AND GroupName.Pid = Process_Master.Pid WHERE Process_Master.Pid = " + lblprocessid.Text);
        foreach (DataRow dr in dtGroup.Rows)
        {
            DropDownList1 = (DropDownList)Page.FindControl("ddl" + dr[0].ToString().Replace(" ", ""));
            if (DropDownList1 != null && DropDownList1.SelectedIndex > 0)
            {
                // Each selected group adds one assignment with a trailing comma. For example,
                // field Call_Type with "Enquiry" selected adds "SAN_Call_Type = 'Enquiry',".
                // Doubling single quotes keeps an apostrophe inside the SQL literal.
                strQry = strQry + "SAN_" + dr[1].ToString() + " = '" + DropDownList1.SelectedValue.ToString().Replace("'", "''") + "',";
            }
        }

        // With no group selected, no update is sent, so Phone_No is not written either.
        if (!string.IsNullOrEmpty(strQry))
        {
            // The Phone_No assignment comes last and uses up the trailing comma left by the loop.
            // long.Parse throws unless Master_Id holds a whole number, so Master_Id must be set
            // before this runs.
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblprocessid.Text + "_Master SET " + strQry + "Phone_No='" + Phone_No.Text.Replace("'", "''") + "' WHERE Master_Id = " + long.Parse(Master_Id.Text));
        }
    }
}
