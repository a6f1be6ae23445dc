/*
 * Runs a popup search over a process's master records, loads a chosen record into the form's
 * dynamically built controls, and sends SMS messages built from templates. btnSearch_Click turns
 * the filter controls described by dtProcessMaster rows into a WHERE clause and binds the matches
 * to gvSearchResult. lnkSelect_Click and gvSearchResult_SelectedIndexChanging each turn a
 * Master_Id into a record row and pass it to DisplayData. DisplayData fills each configured
 * control, rewrites iframe sources from @token@ templates and loads the log trail. SendSMS chooses
 * templates by call status and optional field conditions, then builds a comma-joined recipient
 * list. Page fields such as dtProcessMaster, dtTemp, TextBox1 and myFrame are reassigned by
 * several of these methods, so what they hold depends on which method ran last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;

public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Accumulates SQL conditions in SearchRecords, each starting with " AND ", so they can follow
    /// the fixed "WHERE 1 = 1". If no condition is added, the else branch returns an empty result
    /// instead of the whole table.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string SearchRecords = string.Empty;
        // Only field definitions flagged Allow_Filter = 1 get search controls, so only they are
        // examined below. dtProcessMaster must already be loaded before this handler runs.
        dtProcessMasterUnique = FunctionClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1");

        if (((TextBox)(PlaceHolder1.FindControl("Search_Phone_No"))).Text.Trim() != "")
        {
            // Single quotes are doubled so the typed value stays inside the SQL string literal,
            // e.g. O'Hara becomes 'O''Hara'.
            SearchRecords = " AND Phone_No = '" + ((TextBox)(PlaceHolder1.FindControl("Search_Phone_No"))).Text.Trim().Replace("'", "''") + "'";
        }

        if (((TextBox)(PlaceHolder1.FindControl("Search_Master_Id"))).Text.Trim() != "")
        {
            SearchRecords = " AND Master_Id = '" + ((TextBox)(PlaceHolder1.FindControl("Search_Master_Id"))).Text.Trim().Replace("'", "''") + "'";
        }

        for (int intRowCount = 0; intRowCount < dtProcessMasterUnique.Rows.Count; intRowCount++)
        {
            string tempField = dtProcessMasterUnique.Rows[intRowCount]["Field_Name"].ToString();
            string tempControlType = dtProcessMasterUnique.Rows[intRowCount]["Control_Type"].ToString();
            string tempFieldType = dtProcessMasterUnique.Rows[intRowCount]["Field_Type"].ToString();
            // Decimal fields are searched as a range. Their from/to boxes are found through
            // Page.FindControl, not through PlaceHolder1.
            if (tempFieldType == "Decimal")
            {
                string strFV = ((TextBox)Page.FindControl("From_Search_" + tempField)).Text.Trim().Replace("'", "");
                string strTV = ((TextBox)Page.FindControl("To_Search_" + tempField)).Text.Trim().Replace("'", "");
                decimal fromValue, toValue;
                // A condition is added only when both bounds are filled and both parse as decimal.
                // The trimmed text is appended, not the parsed value: from 10 and to 20 on field
                // Amount give " AND Amount BETWEEN 10 AND 20".
                if (strFV != "" && strTV != "" && decimal.TryParse(strFV, out fromValue) && decimal.TryParse(strTV, out toValue))
                {
                    SearchRecords += " AND " + tempField + " BETWEEN " + strFV + " AND " + strTV;
                }
            }
            else if (tempControlType == "Text Box")
            {
                if (((TextBox)(PlaceHolder1.FindControl("Search_" + tempField))).Text.Trim() != "")
                {
                    // Text boxes match any substring through LIKE '%…%'. Quotes are removed from
                    // the input here rather than doubled.
                    SearchRecords += " AND " + tempField + " LIKE '%" + ((TextBox)(PlaceHolder1.FindControl("Search_" + tempField))).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (tempControlType == "Combo Box" && (!dtProcessMasterUnique.Rows[intRowCount]["java_script"].ToString().Contains("#")
                    || !(dtProcessMasterUnique.Rows[intRowCount]["By_other_Db"].ToString() == "True")))
            {
                // The displayed item text, not its value, goes into the condition. The
                // "--Select--" placeholder means no filter.
                string selectedValue = ((DropDownList)(PlaceHolder1.FindControl("Search_" + tempField))).SelectedItem.Text;
                if (selectedValue != "--Select--")
                {
                    SearchRecords += " AND " + tempField + " = '" + selectedValue.Replace("'", "''") + "'";
                }
            }
            else if (tempControlType == "List Box")
            {
                string selectedValue = ((ListBox)PlaceHolder1.FindControl("Search_" + tempField)).SelectedItem.Text;
                if (selectedValue != "--Select--")
                {
                    SearchRecords += " AND " + tempField + " = '" + selectedValue.Replace("'", "''") + "'";
                }
            }
            else if (tempControlType == "Radio Button")
            {
                // Radio button lists always add a condition, using the selected item's text with
                // quotes doubled.
                SearchRecords += " AND " + tempField + " = '" + ((RadioButtonList)(PlaceHolder1.FindControl("Search_" + tempField))).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else if (tempControlType == "Check Box")
            {
                // Check boxes always add a condition. Checked is written through bool's string
                // form, so it compares against 'True' or 'False'.
                SearchRecords += " AND " + tempField + "='" + ((CheckBox)(PlaceHolder1.FindControl("Search_" + tempField))).Checked + "'";
            }
            else if (tempControlType == "Date Time Picker")
            {
                if (((TextBox)(PlaceHolder1.FindControl("Search_" + tempField))).Text.Trim() != string.Empty)
                {
                    // Dates go through FunctionClassObj.ConvertMdy before the exact-match
                    // comparison. Quotes are stripped first.
                    SearchRecords += " AND " + tempField + "='" + FunctionClassObj.ConvertMdy(((TextBox)(PlaceHolder1.FindControl("Search_" + tempField))).Text.Trim().Replace("'", "")) + "'";
                }
            }
        }
        if (!string.IsNullOrEmpty(SearchRecords))
        {
            // The table name is built from lblprocessid, so process id 5 reads Process_5_Master.
            DataTable dtprocess = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE 1 = 1 " + SearchRecords);
            if (Hide_Phone_No.Checked)
            {
                // When Hide_Phone_No is ticked, the Phone_No column is dropped from the result
                // before binding, so the grid never shows it.
                dtprocess.Columns.Remove("Phone_No");
                dtprocess.AcceptChanges();
            }
            gvSearchResult.DataSource = dtprocess;
            gvSearchResult.DataBind();
        }
        else
        {
            // WHERE 1 = 2 returns no rows but still returns the table's columns, so the grid binds
            // to an empty result with the right schema.
            gvSearchResult.DataSource = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE 1 = 2");
            gvSearchResult.DataBind();
        }
        // The popup is shown again after every postback so it stays open while results are
        // displayed.
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// The clicked link's CommandArgument carries the Master_Id of the chosen record.
    /// </summary>
    protected void lnkSelect_Click(object sender, EventArgs e)
    {
        LinkButton l = (LinkButton)sender;
        if (l != null)
        {
            string argument = l.CommandArgument.ToString().Replace("'", "''");
            // Uses the field definitions cached in ViewState, or reloads only the agent-visible
            // ones. DisplayData later reassigns dtProcessMaster with all fields of the process.
            if (this.ViewState["dtProcessMaster"] != null)
            {
                dtProcessMaster = (DataTable)this.ViewState["dtProcessMaster"];
            }
            else
            {
                dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " and Agent_Visible = 1 ORDER BY Order_No");
            }
            // Selects the record's Branch_Id in SANBranch_Master before the form is filled.
            // SendSMS and lnkShowCenterDetails_Click later read that selection.
            FunctionClassObj.SelectValue(ref SANBranch_Master, FunctionClassObj.ExecuteScalarString("SELECT Branch_Id FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + argument + "'"));
            // The record is fetched by Master_Id and passed to DisplayData, which uses only its
            // first row.
            DisplayData(FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + argument + "'"));
            // Both update panels are refreshed so the filled form and the search area render on
            // this partial postback.
            UpdatePanel1.Update();
            Search.Update();
            ModalPopupExtender1.Show();
        }
    }

    /// <summary>
    /// Does nothing when the table has no rows. Otherwise row 0 supplies the values for Master_Id,
    /// Phone_No and every configured field control.
    /// </summary>
    public void DisplayData(DataTable dataTableMaster)
    {
        if (dataTableMaster.Rows.Count > 0)
        {
            Master_Id.Text = dataTableMaster.Rows[0]["Master_Id"].ToString();
            Phone_No.Text = dataTableMaster.Rows[0]["Phone_No"].ToString();
            // If the process is configured with Duplicate_No_In_Process = 0, the existing record
            // id is kept. Otherwise the else branch creates a new master row for the same phone
            // number.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Duplicate_No_In_Process) FROM Process WHERE Duplicate_No_In_Process = 0 AND Pid = " + lblprocessid.Text) > 0)
            {
                Master_Id.Text = dataTableMaster.Rows[0]["Master_Id"].ToString();
                // The serial number from getCampaignSrNo is stored both in lblSrNo and in
                // Session["SrNo"]. The file-name lookup for iframes later uses lblSrNo.
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text)
                                                    , FunctionClassObj.StringToInt(lblCampaignId.Text),1).ToString();
            }
            else
            {
                // SCOPE_IDENTITY in the same batch returns the new row's id, which becomes
                // Master_Id.Text. From here on, the serial number, the @master_id@ token and the
                // log trail use the new id, while field values still come from the original row.
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("INSERT INTO Process_" + lblprocessid.Text + "_Master(Phone_No,SAN_InsertDate,SAN_FileName) VALUES('" + Phone_No.Text.Replace("'", "''")
                + "',GETDATE(),'Incoming Call');SELECT SCOPE_IDENTITY();");
                Session["SrNo"] = lblSrNo.Text = FunctionClassObj.getCampaignSrNo(FunctionClassObj.StringToInt(Master_Id.Text), FunctionClassObj.StringToInt(lblprocessid.Text)
                                                    , FunctionClassObj.StringToInt(lblCampaignId.Text),1).ToString();
            }
            // Reloads every field definition for the process, not only the agent-visible ones, in
            // Order_No order.
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + "  ORDER BY Order_No");
            for (int intRowCount = 0; intRowCount < dtProcessMaster.Rows.Count; intRowCount++)
            {
                // Each field is handled inside its own try, so a missing control, a missing column
                // or a failed cast skips only that field.
                try
                {
                    string controlType = dtProcessMaster.Rows[intRowCount]["Control_Type"].ToString();
                    if (controlType == "I-Frame")
                    {
                        // For I-Frame rows, Field_Description holds the page ID of the frame
                        // element and Remarks holds its URL template.
                        myFrame = (HtmlGenericControl)Page.FindControl(dtProcessMaster.Rows[intRowCount]["Field_Description"].ToString());
                        string strURL = dtProcessMaster.Rows[intRowCount]["Remarks"].ToString();
                        // The whole template is lowercased first, so tokens match in any case, but
                        // literal URL text is lowercased too. @file_name@ is resolved through the
                        // campaign mapping joined to the file master by the current serial number.
                        strURL = strURL.ToLower().Replace("@file_name@", FunctionClassObj.ExecuteScalarString("SELECT File_Name FROM Campaign_" + lblprocessid.Text + "_Mapping c1 JOIN File_" + lblprocessid.Text
                            + "_Master on File_" + lblprocessid.Text + "_Master.File_Id = c1.File_Id WHERE SrNo = "
                            + FunctionClassObj.StringToInt(lblSrNo.Text)));
                        // The DID number is looked up by the agent's extension and also shown in
                        // DID_No.
                        DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
                        strURL = strURL.Replace("@did_no@", DID_No.Text);
                        strURL = strURL.Replace("@crm_unique_id@", lblCRM_Unique_ID.Text);
                        strURL = strURL.Replace("@campaign_id@", lblCampaignId.Text);
                        strURL = strURL.Replace("@master_id@", Master_Id.Text);
                        // Session["Agent_Name"] must be set, or this field is skipped through the
                        // catch.
                        strURL = strURL.Replace("@agent_name@", Session["Agent_Name"].ToString());
                        if (dataTableMaster.Rows.Count > 0)
                        {
                            // Every column of the record can be used as a token. A column
                            // Customer_Code with value A7 replaces @customer_code@. Tokens already
                            // replaced above, such as @master_id@, are gone by now, so a column of
                            // the same name does not override them.
                            for (int intColumnCount = 0; intColumnCount < dataTableMaster.Columns.Count; intColumnCount++)
                            {
                                strURL = strURL.Replace("@" + dataTableMaster.Columns[intColumnCount].ColumnName.ToLower() + "@", dataTableMaster.Rows[0][dataTableMaster.Columns[intColumnCount]].ToString());
                            }
                        }
                        // The old src is removed before the new one is added, so the frame keeps a
                        // single src attribute.
                        myFrame.Attributes.Remove("src");
                        myFrame.Attributes.Add("src", strURL);
                        UpdatePanelIframe.Update();
                    }
                    else
                    {
                        String tempField = dtProcessMaster.Rows[intRowCount]["Field_Name"].ToString();
                        // The value is read from row 0 by Field_Name. If the record has no such
                        // column, an exception is raised and the catch skips this field.
                        string tempValue = dataTableMaster.Rows[0][tempField].ToString();
                        if (controlType == "Text Box")
                        {
                            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(tempField);
                            if (TextBox1 != null)
                            {
                                TextBox1.Text = tempValue;
                            }
                        }
                        else if (controlType == "Combo Box")
                        {
                            // For a combo box, the stored value is used. If it is empty, the
                            // field's Default_Value is used instead, and the result is trimmed.
                            DropDownList1 = (DropDownList)PlaceHolder_Master.FindControl(tempField);
                            string selectedValue = dataTableMaster.Rows[0][tempField].ToString();
                            if (string.IsNullOrEmpty(selectedValue))
                            {
                                selectedValue = dtProcessMaster.Rows[intRowCount]["Default_Value"].ToString();
                            }
                            selectedValue = selectedValue.Trim();
                            bool selectedValueFound = false;
                            string strCV = dtProcessMaster.Rows[intRowCount]["Combo_Value"].ToString();

                            // With By_Other_DB set, Combo_Value is a query that BindDropDown runs
                            // to fill the list, after placeholders are substituted.
                            if (FunctionClassObj.StringToBoolean(dtProcessMaster.Rows[intRowCount]["By_Other_DB"].ToString()))
                            {
                                if (strCV.Contains("@@"))
                                {
                                    // The lazy pattern matches each @@Name@@ token, needing at
                                    // least one character between the markers. For example, WHERE
                                    // Region=@@Region@@ becomes WHERE Region='X' once the value X
                                    // is found.
                                    string P = "@@.*?.@@";
                                    MatchCollection VMC = System.Text.RegularExpressions.Regex.Matches(strCV, P);
                                    foreach (System.Text.RegularExpressions.Match m in VMC)
                                    {
                                        try
                                        {
                                            string VRS = m.Value.Replace("@@", "");
                                            // When dtProcessMaster_Act has rows, the token's value
                                            // comes from the record's column. Otherwise it comes
                                            // from the live page control of that name.
                                            if (dtProcessMaster_Act.Rows.Count > 0)
                                            {
                                                strCV = strCV.Replace(m.Value, "'" + dataTableMaster.Rows[0][VRS].ToString().Replace("'", "''") + "'");
                                            }
                                            else
                                            {
                                                // The control is identified by its full type name.
                                                // Anything that is not a TextBox is treated as a
                                                // DropDownList, and its selected text is used.
                                                string VRT = Page.FindControl(VRS).GetType().ToString();
                                                if (VRT == "System.Web.UI.WebControls.TextBox")
                                                {
                                                    TextBox TB_Val = (TextBox)Page.FindControl(VRS);
                                                    if (TB_Val != null)
                                                    {
                                                        strCV = strCV.Replace(m.Value, "'" + TB_Val.Text.Replace("'", "''") + "'");
                                                    }
                                                }
                                                else
                                                {
                                                    DropDownList DD_VList = (DropDownList)Page.FindControl(VRS);
                                                    strCV = strCV.Replace(m.Value, "'" + DD_VList.SelectedItem.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                                // In the form Field#query, the part before '#' names the field the
                                // list depends on, and [Condition] in the query receives that
                                // field's value as an N'…' literal. For example, Zone#SELECT Code
                                // FROM T WHERE Zone=[Condition] with zone Z1 becomes SELECT Code
                                // FROM T WHERE Zone=N'Z1'.
                                if (strCV.Contains("#"))
                                {
                                    char[] spearator = { '#' };
                                    string[] strlist = strCV.Split(spearator);
                                    string Q1_Val = "";
                                    if (dataTableMaster.Rows.Count > 0 && dataTableMaster.Columns.Contains(strlist[0]))
                                    {
                                        Q1_Val = dataTableMaster.Rows[0][strlist[0]].ToString();
                                    }
                                    // If the record has no value for the parent field, the value
                                    // saved in Session["Field_<name>"] is used.
                                    if (Session["Field_" + strlist[0].ToString()] != null && Q1_Val == "")
                                    {
                                        Q1_Val = Session["Field_" + strlist[0].ToString()].ToString();
                                    }
                                    // Only the text between the first and second '#' is kept as
                                    // the query.
                                    strCV = strlist[1].Replace("[Condition]", "N'" + Q1_Val.Replace("'", "''") + "'");
                                }
                                // An empty selection falls back to the value kept in Session for
                                // this field.
                                if (Session["Field_" + tempField] != null && selectedValue == "")
                                {
                                    selectedValue = Session["Field_" + tempField].ToString();
                                }
                                BindDropDown(ref DropDownList1, strCV);

                                // The stored value is selected only if the bound list contains it
                                // as a value.
                                if (selectedValue != "" && DropDownList1.Items.FindByValue(selectedValue) != null)
                                {
                                    DropDownList1.SelectedValue = selectedValue;
                                }
                                if (DropDownList1.SelectedValue == selectedValue)
                                {
                                    selectedValueFound = true;
                                }
                                else if (selectedValue != "" && !selectedValueFound)
                                {
                                    DropDownList1.Items.Add(selectedValue.Trim());
                                    selectedValueFound = true;
                                    DropDownList1.SelectedValue = selectedValue.Trim();
                                }
                            }
                            else
                            {
                                // Without By_Other_DB, Combo_Value is a comma-separated list. A
                                // "--Select--" item with an empty value always comes first.
                                char[] spearator = { ',' };
                                string[] strlist = strCV.Split(spearator);
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (string ssplit in strlist)
                                {
                                    DropDownList1.Items.Add(ssplit.Trim());
                                }
                                foreach (string ssplit in strlist)
                                {
                                    if (selectedValue == ssplit)
                                    {
                                        DropDownList1.SelectedValue = selectedValue;
                                        selectedValueFound = true;
                                        break;
                                    }
                                }
                                // A stored value that matches none of the listed items is appended
                                // and selected, as in the query-bound case.
                                if (selectedValue != "" && !selectedValueFound)
                                {
                                    DropDownList1.Items.Add(selectedValue.Trim());
                                    selectedValueFound = true;
                                    DropDownList1.SelectedValue = selectedValue.Trim();
                                }
                            }
                        }
                        else if (controlType == "List Box")
                        {
                            ListBox1 = (ListBox)PlaceHolder_Master.FindControl(tempField);
                            if (ListBox1 != null)
                            {
                                // List boxes and radio lists get their selection through
                                // FunctionClassObj.SelectValue with the raw stored value.
                                FunctionClassObj.SelectValue(ref ListBox1, tempValue);
                            }
                        }
                        else if (controlType == "Radio Button")
                        {
                            RadioButtonList1 = (RadioButtonList)PlaceHolder_Master.FindControl(tempField);
                            if (RadioButtonList1 != null)
                            {
                                FunctionClassObj.SelectValue(ref RadioButtonList1, tempValue);
                            }
                        }
                        else if (controlType == "Check Box")
                        {
                            CheckBox1 = (CheckBox)PlaceHolder_Master.FindControl(tempField);
                            if (CheckBox1 != null)
                            {
                                // The box is ticked only when StringToBool returns the string "1"
                                // for the stored value.
                                CheckBox1.Checked = FunctionClassObj.StringToBool(tempValue) == "1";
                            }
                        }
                        else if (controlType == "Date Time Picker")
                        {
                            TextBox1 = (TextBox)PlaceHolder_Master.FindControl(tempField);
                            if (TextBox1 != null)
                            {
                                if (tempValue.Trim() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    // Takes the first ten characters of the stored value, cuts
                                    // them at a space if there is one, and splits the rest on '/'.
                                    // A value shorter than ten characters raises an exception, and
                                    // the field is skipped.
                                    string dates = tempValue.ToString().Substring(0, 10);
                                    if (dates.IndexOf(' ') > 0)
                                    {
                                        dates = dates.Substring(0, dates.IndexOf(' '));
                                    }
                                    string[] arrdate = new string[3];
                                    arrdate = dates.Split('/');
                                    // Swaps the first two date parts, so aa/bb/cccc is shown as
                                    // bb/aa/cccc.
                                    TextBox1.Text = arrdate[1] + "/" + arrdate[0] + "/" + arrdate[2];
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    
                }
            }

            // The log trail procedure receives the process id, campaign id and Master_Id as
            // integers. The same three values are stored in a GetLogTrail attribute on pnlLog.
            dtProcessLogTemp = FunctionClassObj.GetData("EXEC GetLogTrail " + FunctionClassObj.StringToInt(lblprocessid.Text) 
                + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text));
            gvLogTable.DataSource = dtProcessLogTemp;
            gvLogTable.DataBind();
            pnlLog.Attributes.Add("GetLogTrail", FunctionClassObj.StringToInt(lblprocessid.Text) + "," + FunctionClassObj.StringToInt(lblCampaignId.Text) + "," + FunctionClassObj.StringToInt(Master_Id.Text));
            
            // The log panel is visible only when the trail returned at least one row.
            if (dtProcessLogTemp.Rows.Count > 0)
            {
                pnlLog.Visible = true;
            }
            else
            {
                pnlLog.Visible = false;
            }
        }
    }


    /// <summary>
    /// Reads Master_Id from the second cell of the selected grid row, so it depends on the grid's
    /// column order. That cell's Text is the HTML-encoded display text.
    /// </summary>
    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        string argument = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString().Replace("'", "''");
        if (this.ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (DataTable)this.ViewState["dtProcessMaster"];
        }
        else
        {
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 ORDER BY Order_No");
        }

        // If no record matches, DisplayData leaves the form unchanged, but the iframe loop below
        // still runs using the other token values.
        DataTable dt = FunctionClassObj.GetData("SELECT * FROM Process_" + lblprocessid.Text + "_Master WHERE Master_Id = '" + argument + "'");
        DisplayData(dt);
        // After this line, dtProcessMaster holds only the I-Frame definitions. The iframe sources
        // are then rebuilt with the same substitutions DisplayData uses.
        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Control_Type='I-Frame' ORDER BY Order_No");
        for (int intRowCount = 0; intRowCount < dtProcessMaster.Rows.Count; intRowCount++)
        {
            myFrame = (HtmlGenericControl)Page.FindControl(dtProcessMaster.Rows[intRowCount]["Field_Description"].ToString());
            string strURL = dtProcessMaster.Rows[intRowCount]["Remarks"].ToString();
            strURL = strURL.ToLower().Replace("@file_name@", FunctionClassObj.ExecuteScalarString("SELECT File_Name FROM Campaign_" + lblprocessid.Text + "_Mapping c1 JOIN File_" + lblprocessid.Text
                + "_Master on File_" + lblprocessid.Text + "_Master.File_Id = c1.File_Id WHERE SrNo = "
                + FunctionClassObj.StringToInt(lblSrNo.Text)));
            DID_No.Text = FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            strURL = strURL.Replace("@did_no@", DID_No.Text);
            strURL = strURL.Replace("@crm_unique_id@", lblCRM_Unique_ID.Text);
            strURL = strURL.Replace("@campaign_id@", lblCampaignId.Text);
            strURL = strURL.Replace("@master_id@", Master_Id.Text);
            strURL = strURL.Replace("@agent_name@", Session["Agent_Name"].ToString());
            if (dt.Rows.Count > 0)
            {
                for (int intColumnCount = 0; intColumnCount < dt.Columns.Count; intColumnCount++)
                {
                    // Column tokens are applied after the fixed tokens, so they can fill only the
                    // @name@ tokens still left in the URL.
                    strURL = strURL.Replace("@" + dt.Columns[intColumnCount].ColumnName.ToLower() + "@", dt.Rows[0][dt.Columns[intColumnCount]].ToString());
                }
            }
            myFrame.Attributes.Remove("src");
            myFrame.Attributes.Add("src", strURL);
            UpdatePanelIframe.Update();
        }
        // Keeps the search popup open after the selection postback.
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Opens the branch detail page in a new window for the selected branch. A selected value of
    /// "0" opens nothing.
    /// </summary>
    protected void lnkShowCenterDetails_Click(object sender, EventArgs e)
    {
        if (SANBranch_Master.SelectedValue != "0")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('BranchDetail.aspx?BranchId=" + SANBranch_Master.SelectedValue + "','BranchDetails','height=400,width=500,resizable=yes')", true);
        }
    }

    /// <summary>
    /// Loads every template linked to the current call status for this process. SendSMS then keeps
    /// only the templates whose condition matches the form.
    /// </summary>
    protected void SendSMS()
    {
        DataTable dtTemplate = FunctionClassObj.GetData("SELECT Template_Master.Template_Text,Template_Master.Max_Length,SMS_Disposition.Other_No,SMS_Disposition.Send_To_Client,SMS_Disposition.Send_To_Branch,SMS_Disposition.Default_No_Field,Other_Field,Other_Field_Value FROM Template_Master JOIN SMS_Disposition ON SMS_Disposition.Template_ID = Template_Master.Template_ID WHERE Call_Status = '" + ddlCallStatus.SelectedItem.Text.Replace("'", "''") + "' AND Pid = " + lblprocessid.Text);
        // Clone copies only the schema, so dtTemp starts empty with the same columns.
        dtTemp = dtTemplate.Clone();
        for (int dtCount = 0; dtCount < dtTemplate.Rows.Count; dtCount++)
        {
            try
            {
                string tempField = dtTemplate.Rows[dtCount]["Other_Field"].ToString();
                if (!string.IsNullOrEmpty(tempField))
                {
                    string tempValue = dtTemplate.Rows[dtCount]["Other_Field_Value"].ToString();
                    // A conditional template applies when its Other_Field_Value equals the named
                    // control's current text, compared trimmed, case-insensitively and without
                    // quotes.
                    string tempControlType = Page.FindControl(tempField).GetType().ToString();
                    if (tempControlType == "System.Web.UI.WebControls.TextBox")
                    {
                        TextBox TB_Val = (TextBox)Page.FindControl(tempField);
                        if (TB_Val != null && (tempValue.ToLower().Trim().Replace("'", "") == TB_Val.Text.ToLower().Trim().Replace("'", "")))
                        {
                            // Merges every template row sharing that condition value. Several
                            // matching rows therefore merge the same set more than once, which the
                            // distinct step below removes.
                            dtTemp.Merge(FunctionClassObj.FilterRecords(dtTemplate, "Other_Field_Value='" + tempValue + "'"));
                        }
                    }
                    else
                    {
                        DropDownList DD_VList = (DropDownList)Page.FindControl(tempField);
                        if (DD_VList != null && (tempValue.ToLower().Trim().Replace("'", "") == DD_VList.SelectedItem.Text.ToLower().Trim().Replace("'", "")))
                        {
                            dtTemp.Merge(FunctionClassObj.FilterRecords(dtTemplate, "Other_Field_Value='" + tempValue + "'"));
                        }
                    }
                }
                // Unconditional templates, with an empty or null Other_Field_Value, are merged
                // once, on the last iteration. Because this sits inside the same try, an exception
                // on the last row also skips this merge.
                if (dtTemplate.Rows.Count == (dtCount + 1))
                {
                    dtTemp.Merge(FunctionClassObj.FilterRecords(dtTemplate, "Other_Field_Value='' OR Other_Field_Value IS NULL"));
                }
            }
            catch (Exception)
            {
            }
        }
        // ToTable(true) keeps only distinct rows, so each template is sent once.
        dtTemp = dtTemp.DefaultView.ToTable(true);
        if (dtTemp.Rows.Count > 0 && dtTemp.Columns.Contains("Template_Text"))
        {
            for (int i = 0; dtTemp.Rows.Count > i; i++)
            {
                string strMessage = FillSMSTemplateWithData(dtTemp.Rows[i]["Template_Text"].ToString());
                // A Max_Length of 0 means no limit. Otherwise the text is cut, so a 200-character
                // message with a limit of 160 keeps its first 160 characters.
                if (strMessage.Length > Convert.ToInt32(dtTemp.Rows[i]["Max_Length"]) && Convert.ToInt32(dtTemp.Rows[i]["Max_Length"]) != 0)
                {
                    strMessage = strMessage.Substring(0, Convert.ToInt32(dtTemp.Rows[i]["Max_Length"]));
                }
                string strSendTo = "";
                // For client messages, the dialed number is used if it is a mobile number.
                // Otherwise Phone_No is used if it is one, and if neither is, no client number is
                // added.
                if (Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Client"]))
                {
                    if ((FunctionClassObj.IsMobileNo(Phone_No.Text.Trim())) || FunctionClassObj.IsMobileNo(lblDialedPhone_No.Text.Trim()))
                    {
                        strSendTo = (FunctionClassObj.IsMobileNo(lblDialedPhone_No.Text.Trim())) ? lblDialedPhone_No.Text.Trim() : ((FunctionClassObj.IsMobileNo(Phone_No.Text.Trim()) ? Phone_No.Text.Trim() : ""));
                    }
                }

                // Recipients are joined with commas. For example, the client number, Other_No, a
                // field number and the branch number give "c,o,f,b".
                if (dtTemp.Rows[i]["Other_No"].ToString() != "" && dtTemp.Rows[i]["Other_No"] != DBNull.Value)
                {
                    if (strSendTo != "")
                    {
                        strSendTo += ",";
                    }
                    strSendTo += dtTemp.Rows[i]["Other_No"].ToString();
                }

                if (dtTemp.Rows[i]["Default_No_Field"].ToString() != "" && dtTemp.Rows[i]["Default_No_Field"].ToString() != "--Select--")
                {
                    // Default_No_Field names a text box in PlaceHolder_Master whose content is
                    // added only if it is a mobile number.
                    TextBox1 = (TextBox)PlaceHolder_Master.FindControl(dtTemp.Rows[i]["Default_No_Field"].ToString());
                    if (TextBox1 != null && (FunctionClassObj.IsMobileNo(TextBox1.Text.Trim())))
                    {
                        if (strSendTo != "")
                        {
                            strSendTo += ",";
                        }
                        strSendTo += TextBox1.Text.Trim();
                    }
                }
                // The branch phone is added only when a real branch is selected (index above 0)
                // and the template has Send_To_Branch set.
                if (SANBranch_Master.SelectedIndex > 0 && Convert.ToBoolean(dtTemp.Rows[i]["Send_To_Branch"]))
                {
                    string strBranchNo = FunctionClassObj.ExecuteScalarString("SELECT Branch_PhoneNo FROM Branch_Master WHERE Branch_Id = '" + FunctionClassObj.StringToInt(SANBranch_Master.SelectedValue) + "'");
                    if (strBranchNo != "")
                    {
                        if (strSendTo != "")
                        {
                            strSendTo += ",";
                        }
                        strSendTo += strBranchNo;
                    }
                }
                // The message is sent only when at least one recipient was collected. The
                // process's Authentication_String is passed to FunctionClassObj.SendSMS, and the
                // recipients, text and result are logged with quotes doubled.
                if (strSendTo != "")
                {
                    string strResult = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunctionClassObj.StringToInt(lblprocessid.Text) + "'"), strSendTo, strMessage);
                    FunctionClassObj.generateSMSLog(strSendTo, strMessage.Replace("'", "''"), strResult.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
                }
            }
        }
    }

    /// <summary>
    /// Sends the template chosen by DIDTemplate_Id to lblDIDMobile_No after filling it with form
    /// data. No length limit is applied here, and nothing is sent when no DID mobile number is set.
    /// </summary>
    protected void SendDIDSMS()
    {
        dtTemp = FunctionClassObj.GetData("SELECT Template_Text FROM Template_Master WHERE Template_Id = '" + DIDTemplate_Id.Text.Replace("'", "''") + "'");
        if (dtTemp.Rows.Count > 0)
        {
            string strMessage = FillSMSTemplateWithData(dtTemp.Rows[0]["Template_Text"].ToString());
            if (lblDIDMobile_No.Text != "")
            {
                string strResult = FunctionClassObj.SendSMS(FunctionClassObj.ExecuteScalarString("SELECT Authentication_String FROM Process WHERE Pid = '" + FunctionClassObj.StringToInt(lblprocessid.Text) + "'"), lblDIDMobile_No.Text, strMessage);
                FunctionClassObj.generateSMSLog(lblDIDMobile_No.Text, strMessage.Replace("'", "''"), strResult.Replace("'", "''"), lblagentName.Text.Replace("'", "''"), lblprocessid.Text, FunctionClassObj.StringToInt(lblCampaignId.Text));
            }
        }
    }
}
