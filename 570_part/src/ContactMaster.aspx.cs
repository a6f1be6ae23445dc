/*
 * Code-behind for a contact page that drives data-defined forms for a process and saves a call
 * against that process's per-process tables. A dropdown change handler reads per-field rules from
 * a Process_ table chosen by the sender's ToolTip and refills dependent text boxes or dropdowns,
 * either from a query or from a static "parent-child" list. GetSearchFields builds a search grid
 * of dynamic controls from field-definition rows and adds it to PlaceHolder1. savemycall runs
 * SaveCheck first and then writes in order: master data, the campaign mapping row, callback or
 * dialed state, the log, log links, SMS and e-mail. Page-level controls such as DropDownList1,
 * TextBox1 and dtTemp are reused as scratch across these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using AjaxControlToolkit;

public partial class ContactMaster : MyDataPage
{

    /// <summary>
    /// Returns null for null; otherwise doubles every apostrophe so the value can be placed between
    /// single quotes in the concatenated SQL text. For example, O'Neil becomes O''Neil.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Cascading-field handler. The sender's ToolTip holds the suffix of the Process_ table that
    /// has its rules, and its ID is the Field_Name row. Each line of that row's Java_Script text
    /// has the form "TargetField#QueryText". For every line, the target control is refilled from
    /// the sender's current selection.
    /// </summary>
    private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        DropDownList ddlField = (DropDownList)sender;
        string combo;
        string strComboValue, strJavaScript, strCondition;
        string[] strJavaScriptArr, strComboValues;
        string strFieldName, strControl, strNoOfFields;
        TextBox txtChild;
        string strRetrievedValue, strControlValue;
        string strCombo;
        string[] strCombos;

        // By_Other_DB decides how dropdown targets are filled: from a query when true, from the
        // static Combo_Value list when false. It is read once for the sender and applies to every
        // target line.
        combo = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + ddlField.ToolTip.ToString() + " Where Pid = '" + lblProcessId.Text + "' AND Field_Name = '" + ddlField.ID + "'");
        strComboValue = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + ddlField.ToolTip.ToString() + " WHERE Pid = '" + lblProcessId.Text + "' AND Field_Name = '" + ddlField.ID + "'");
        // The NewLine characters are split on one at a time, so "\r\n" leaves an empty piece
        // between them. RemoveEmptyEntries drops it, as well as any blank lines.
        strJavaScriptArr = strComboValue.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        // foreach evaluates the array once, so reassigning strJavaScriptArr inside the loop does
        // not change which lines are visited.
        foreach (string strJavaScript_Loopvariable in strJavaScriptArr)
        {
            strJavaScript = strJavaScript_Loopvariable;
            // After this split, element 0 is the target field name and element 1 is the query text
            // for that target.
            strJavaScriptArr = strJavaScript.Split('#');
            // Combo_Value is read for the target field, not the sender. Only the static dropdown
            // branch uses it.
            strComboValue = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + ddlField.ToolTip.ToString() + " WHERE Pid = '" + lblProcessId.Text + "' AND Field_Name = '" + strJavaScriptArr[0].ToString() + "'");
            strFieldName = strJavaScriptArr[0].ToString();
            // The type is found with Page.FindControl. The target has to exist under that ID,
            // because a null result makes GetType throw.
            strControl = Page.FindControl(strFieldName).GetType().ToString();
            if (strControl == "System.Web.UI.WebControls.TextBox")
            {
                TextBox txtMain = (TextBox)Page.FindControl(strFieldName);
                if (txtMain != null)
                {
                    // Stored text keeps apostrophes doubled, so they are turned back into single
                    // ones first. Then [Condition] becomes a Unicode literal of the selected
                    // value. For example, "SELECT Rate FROM Plan WHERE Code = [Condition]" with
                    // selection A1 becomes "... WHERE Code = N'A1'".
                    strCondition = strJavaScriptArr[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + EscapeSql(ddlField.SelectedValue) + "'");

                    if (strCondition.Contains("@@"))
                    {
                        // The lazy pattern matches "@@", at least one character, then "@@". For
                        // example, "@@Zone_Id@@" yields the control name Zone_Id, and the whole
                        // token is replaced by that control's quoted value.
                        strNoOfFields = "@@.*?.@@";
                        MatchCollection Matches = Regex.Matches(strCondition, strNoOfFields);
                        foreach (Match m in Matches)
                        {
                            strControlValue = m.Value.Replace("@@", "");
                            // Text boxes supply their Text. Any other control is cast to
                            // DropDownList and supplies SelectedItem.Text, which is the displayed
                            // text rather than the value.
                            strControl = Page.FindControl(strControlValue).GetType().ToString();
                            if (strControl == "System.Web.UI.WebControls.TextBox")
                            {
                                txtChild = (TextBox)Page.FindControl(strControlValue);
                                if (txtChild != null)
                                {
                                    strCondition = strCondition.Replace(m.Value, "'" + EscapeSql(txtChild.Text) + "'");
                                }
                            }
                            else
                            {
                                DropDownList dllChild = (DropDownList)Page.FindControl(strControlValue);
                                strCondition = strCondition.Replace(m.Value, "'" + EscapeSql(dllChild.SelectedItem.Text) + "'");
                            }
                        }
                    }
                    // The first column of the first row returned by the finished query becomes the
                    // target text box's value.
                    txtMain.Text = FunctionClassObj.ExecuteScalarString(strCondition);
                }
            }
            else
            {
                // Non-text targets are looked up only inside PlaceHolder_Log and stored in the
                // page field DropDownList1, replacing whatever it referred to before.
                DropDownList1 = (DropDownList)(PlaceHolder_Log.FindControl(strJavaScriptArr[0].ToString()));


                if (!(Convert.ToBoolean(combo)))
                {
                    // Static mode: Combo_Value is a comma list of "parent-child" pairs. A child is
                    // kept when its parent part equals the selection, ignoring case and
                    // surrounding spaces. For example, "A-Apple,A-Avocado,B-Banana" with selection
                    // "a" gives --Select--, Apple, Avocado. Only the text after the first hyphen
                    // is kept.
                    strComboValues = strComboValue.Split(',');
                    while (DropDownList1.Items.Count > 0)
                    {
                        DropDownList1.Items.RemoveAt(0);
                    }
                    // The placeholder carries an empty value so a saved selection of it stores an
                    // empty string.
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items[0].Value = "";
                    foreach (string strCombo_Loopvariable in strComboValues)
                    {
                        strCombo = strCombo_Loopvariable;
                        strCombos = strCombo.Split('-');
                        if ((strCombos[0].ToLower().Trim() == ddlField.SelectedValue.ToLower().Trim()))
                        {
                            DropDownList1.Items.Add(strCombos[1].Trim());
                        }

                    }
                }
                else
                {
                    // Query mode runs only when the sender is past its first item, which is
                    // treated as the placeholder.
                    if (ddlField.SelectedIndex != 0)
                    {
                        string tempLoopValue = DropDownList1.SelectedValue;
                        DropDownList1.Items.Clear();
                        // AppendDataBoundItems keeps items added before DataBind, so the
                        // "--Select--" inserted just before binding stays ahead of the bound rows.
                        DropDownList1.AppendDataBoundItems = true;
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = tempLoopValue;

                        strCondition = strJavaScriptArr[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + EscapeSql(ddlField.SelectedValue) + "'");

                        if (strCondition.Contains("@@"))
                        {
                            strNoOfFields = "@@.*?.@@";
                            MatchCollection Matches = Regex.Matches(strCondition, strNoOfFields);
                            foreach (Match m in Matches)
                            {
                                strControlValue = m.Value.Replace("@@", "");
                                strControl = Page.FindControl(strControlValue).GetType().ToString();
                                if (strControl == "System.Web.UI.WebControls.TextBox")
                                {
                                    txtChild = (TextBox)Page.FindControl(strControlValue);
                                    if (txtChild != null)
                                    {
                                        strCondition = strCondition.Replace(m.Value, "'" + EscapeSql(txtChild.Text) + "'");
                                    }
                                }
                                else
                                {
                                    DropDownList dllChild = (DropDownList)Page.FindControl(strControlValue);
                                    strCondition = strCondition.Replace(m.Value, "'" + EscapeSql(dllChild.SelectedItem.Text) + "'");
                                }
                            }
                        }

                        // The query must return at least two columns. Column 0 becomes each item's
                        // value and column 1 its displayed text.
                        dtTemp = FunctionClassObj.GetData(strCondition);
                        DropDownList1.Items.Clear();
                        DropDownList1.DataSource = dtTemp;
                        DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
                        DropDownList1.DataValueField = dtTemp.Columns[0].ToString();
                        // Any exception from inserting the placeholder or binding is discarded, so
                        // the list keeps whatever items it had at that moment.
                        try
                        {
                            DropDownList1.Items.Insert(0, "--Select--");
                            // In this branch the placeholder's value is the text "--Select--",
                            // while the other branches give it an empty value.
                            DropDownList1.Items[0].Value = "--Select--";
                            DropDownList1.DataBind();
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else
                    {
                        // When the sender is back on its placeholder, the dependent list is
                        // reduced to a single empty-valued placeholder.
                        DropDownList1.Items.Clear();
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                    }
                }
            }
        }

    }
    #region "Search Function"

    /// <summary>
    /// Builds the search grid as pairs of rows, with labels in the upper row and controls in the
    /// lower row. It starts with fixed Master ID, Phone No and Last Disposition inputs, then adds
    /// up to l data-defined fields per pair. Font_Size applies to every label and control.
    /// </summary>
    public void GetSearchFields(DataTable paraDt, int l, int Font_Size)
    {
        int i, j, n;
        Table t_Master = new Table();
        t_Master.Style["class"] = "border";

        t_Master.CellPadding = 1;
        t_Master.CellSpacing = 0;
        t_Master.BorderWidth = 0;

        TableRow tr1 = new TableRow();
        TableRow tr2 = new TableRow();
        TableCell tc = new TableCell();


        tc.Text = "Master ID :";
        tc.Font.Bold = true;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.Font.Size = Font_Size;
        tr2.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        // Fixed search controls use the IDs Search_Master_ID and Search_Phone_No, while
        // data-defined fields get "Search_" plus their Field_Name.
        TextBox1.ID = "Search_Master_ID";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;

        tr1.Cells.Add(tc);
        tc.Controls.Add(TextBox1);


        tc = new TableCell();
        tc.Text = "Phone No :";
        tc.Font.Bold = true;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.Font.Size = Font_Size;
        tr2.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;

        tr1.Cells.Add(tc);
        tc.Controls.Add(TextBox1);



        tc = new TableCell();
        tc.Text = "Last Disposition :";
        tc.Font.Bold = true;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.Font.Size = Font_Size;
        tr2.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;
        DropDownList1 = new DropDownList();
        DropDownList1.ID = "Last_Disposition";
        // Disposition choices are this process's CallStatus rows in alphabetical order. The
        // process id is taken from ddlProcess after StringToInt conversion.
        FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " ORDER BY Call_Status");
        DropDownList1.Style["Position"] = "Static";
        DropDownList1.BorderStyle = BorderStyle.Solid;
        DropDownList1.Font.Size = Font_Size;
        DropDownList1.BorderWidth = 1;

        tr1.Cells.Add(tc);
        tc.Controls.Add(DropDownList1);



        // The label row is added before the control row, so each caption sits above its input.
        t_Master.Rows.Add(tr2);
        t_Master.Rows.Add(tr1);




        // i and j bound the current slice of field rows as [i, j), and n counts the row pairs. l
        // must be positive; with l = 0 the else branch divides by zero.
        i = 0;
        if (paraDt.Rows.Count < l)
        {
            // With fewer fields than l, j equals the field count, so the first pass lays out every
            // field.
            n = j = paraDt.Rows.Count;
        }
        else
        {
            j = l;
            // n is the ceiling of count / l. For example, 10 fields with l = 4 gives 2, plus 1 for
            // the remainder, so 3 passes, covering rows 0–3, 4–7 and 8–9.
            n = paraDt.Rows.Count / l;
            if ((paraDt.Rows.Count % l) != 0)
                n++;
        }


        for (int rowCount = 0; rowCount < n; rowCount++)
        {
            tr1 = new TableRow();
            tr2 = new TableRow();
            for (int dataCount = i; dataCount < j; dataCount++)
            {
                string strField_Description, strField_Name, strControl_Type, strControl_Values, strField_Type;
                bool combo;
                int Control_Width, Control_Lines;
                bool flag;
                string[] strComboValues;
                string strCombo;

                strField_Description = paraDt.Rows[dataCount]["Field_Description"].ToString();
                // The Search_ prefix keeps these IDs apart from same-named data-entry controls
                // elsewhere on the page.
                strField_Name = "Search_" + paraDt.Rows[dataCount]["Field_Name"].ToString();
                strControl_Type = paraDt.Rows[dataCount]["Control_Type"].ToString();
                Control_Width = FunctionClassObj.StringToInt(paraDt.Rows[dataCount]["Control_Width"].ToString());
                Control_Lines = FunctionClassObj.StringToInt(paraDt.Rows[dataCount]["Control_Lines"].ToString());
                flag = Convert.ToBoolean(paraDt.Rows[dataCount]["User_Editable"].ToString());
                paraDt.Rows[dataCount]["Default_Value"].ToString();
                strControl_Values = paraDt.Rows[dataCount]["Combo_Value"].ToString();
                strField_Type = paraDt.Rows[dataCount]["Field_Type"].ToString();
                // By_Other_DB decides whether Combo_Value is a SQL query to bind or a plain comma
                // list.
                combo = Convert.ToBoolean(paraDt.Rows[dataCount]["By_Other_DB"]);

                tc = new TableCell();
                tc.Text = strField_Description + ":";
                tc.Font.Bold = true;
                tc.Font.Size = Font_Size;
                tc.HorizontalAlign = HorizontalAlign.Left;
                tr2.Cells.Add(tc);

                tc = new TableCell();
                tc.HorizontalAlign = HorizontalAlign.Left;
                tc.VerticalAlign = VerticalAlign.Top;

                // Decimal fields ignore Control_Type and always get a From_/To_ pair of 50-pixel
                // text boxes for a range.
                if (strField_Type == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + strField_Name;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    tc.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + strField_Name;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    tc.Controls.Add(TextBox1);
                    tr1.Cells.Add(tc);
                }
                else
                {
                    switch (strControl_Type)
                    {
                        case "Text Box":
                            TextBox1 = new TextBox();
                            TextBox1.ID = strField_Name;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            tc.Controls.Add(TextBox1);
                            break;

                        case "Combo Box":
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = strField_Name;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            // A Control_Width of zero or less falls back to 200.
                            DropDownList1.Width = (Control_Width > 0.0) ? Control_Width : 200;
                            DropDownList1.Font.Size = Font_Size;
                            // Combo_Value text containing "#" leaves the dropdown with no items at
                            // this point.
                            if (!strControl_Values.Contains("#"))
                            {
                                if (combo)
                                {
                                    FunctionClassObj.BindDropDown(ref DropDownList1, strControl_Values);

                                }
                                else
                                {
                                    // Static lists get an empty-valued "--Select--" first. List
                                    // boxes below get no placeholder.
                                    strComboValues = strControl_Values.Split(',');
                                    DropDownList1.Items.Add("--Select--");
                                    DropDownList1.Items[0].Value = "";
                                    foreach (string strCombo_Loopvariable in strComboValues)
                                    {
                                        strCombo = strCombo_Loopvariable;
                                        DropDownList1.Items.Add(strCombo);
                                    }
                                }
                            }
                            tc.Controls.Add(DropDownList1);
                            break;

                        case "List Box":
                            ListBox1 = new ListBox();
                            ListBox1.ID = strField_Name;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Font.Size = Font_Size;
                            if (combo)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, strControl_Values);
                            }
                            else
                            {
                                strComboValues = strControl_Values.Split(',');
                                foreach (string strCombo_Loopvariable in strComboValues)
                                {
                                    strCombo = strCombo_Loopvariable;
                                    ListBox1.Items.Add(strCombo);
                                }

                            }
                            tc.Controls.Add(ListBox1);
                            break;

                        case "Radio Button":
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = strField_Name;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Font.Size = Font_Size;
                            // Splitting even an empty string yields one element, so Items[0]
                            // always exists and becomes the default choice.
                            strComboValues = strControl_Values.Split(',');
                            foreach (string strCombo_Loopvariable in strComboValues)
                            {
                                strCombo = strCombo_Loopvariable;
                                RadioButtonList1.Items.Add(strCombo);
                            }

                            RadioButtonList1.Items[0].Selected = true;
                            tc.Controls.Add(RadioButtonList1);
                            break;

                        case "Check Box":
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = strField_Name;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Font.Size = Font_Size;
                            tc.Controls.Add(CheckBox1);
                            break;

                        case "Date Time Picker":
                            TextBox1 = new TextBox();
                            TextBox1.ID = strField_Name;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            tc.Controls.Add(TextBox1);
                            // The calendar extender attaches by TargetControlID to the text box
                            // created just above and writes dates as dd/MM/yyyy.
                            CalendarExtender calendar = new CalendarExtender();
                            calendar.ID = "Calender_" + strField_Name;
                            calendar.Enabled = true;
                            calendar.Format = "dd/MM/yyyy";
                            calendar.TargetControlID = strField_Name;
                            tc.Controls.Add(calendar);
                            break;
                    }
                    tr1.Cells.Add(tc);
                }
            }

            t_Master.Rows.Add(tr2);
            t_Master.Rows.Add(tr1);
            // The window moves by l fields. j is capped at the row count, so the last pass may
            // take fewer than l fields; in the 10/4 example, j goes 4, 8, 10.
            i = i + l;
            if ((j + l) <= (paraDt.Rows.Count))
            {
                j = j + l;
            }
            else
            {
                j = paraDt.Rows.Count;
            }
        }
        // These controls are created in code, so their posted values can only be read back when
        // the same IDs are recreated on the request that reads them.
        PlaceHolder1.Controls.Add(t_Master);
    }

    #endregion

    #region "save Function"
    /// <summary>
    /// Returns false at the first failed check, with nothing written. Otherwise it saves master
    /// fields, ensures a campaign mapping row, records dialed or callback state and disposition,
    /// saves log fields, links the latest log, and returns true.
    /// </summary>
    public bool savemycall()
    {
        GetProcessMasterProcessLogFields();
        // To get process master fields from the database.
        if (SaveCheck())
        {
            // The branch requirement is a per-process flag stored in the Process table.
            if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("Select IsBranch_Mandatory From Process Where PId='" + lblProcessId.Text + "'")))
            {
                if (SANBranch_Master.SelectedIndex == 0)
                {
                    DisplayMessage("Branch Name Required.");
                    SANBranch_Master.Focus();
                    return false;
                }
            }

            // To check for validations.
            SaveUpadteData(dtProcessMaster, PlaceHolder_Master, "Master");
            // File_Id defaults to 1 unless the file dropdown is visible and holds a positive id.
            string FILEID = "1";
            if (File_NameDropDown.Visible == true && FunctionClassObj.StringToInt(File_NameDropDown.SelectedValue) > 0)
                FILEID = FunctionClassObj.StringToInt(File_NameDropDown.SelectedValue).ToString();
            // For a new record, the id is the highest Master_Id stored with this phone number,
            // read after the master save. That id is then mapped to the chosen campaign as not yet
            // dialed.
            if (string.IsNullOrEmpty(Master_Id.Text) || Master_Id.Text == "0")
            {
                Master_Id.Text = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Master_Id FROM Process_" + lblProcessId.Text + "_Master WHERE Phone_No = '" + EscapeSql(Phone_No.Text) + "' ORDER BY Master_Id DESC");
                FunctionClassObj.ExecuteCommand("INSERT INTO Campaign_" + lblProcessId.Text + "_Mapping (Campaign_Id,Customer_Id,Dialed,File_Id) VALUES('" + EscapeSql(ddlCampaign.SelectedValue) + "','" + EscapeSql(Master_Id.Text) + "',0," + FILEID + ")");
            }
            else
            {
                // For an existing record, this T-SQL does nothing if the customer is already
                // mapped to the chosen campaign. If the customer is mapped to the previous
                // campaign, that row is moved to the new campaign; otherwise a new not-dialed row
                // is inserted.
                sqlQuery = "IF NOT Exists (SELECT Customer_Id FROM Campaign_" + lblProcessId.Text + "_Mapping WHERE Customer_Id = '" + EscapeSql(Master_Id.Text) + "' AND Campaign_Id = '" + EscapeSql(ddlCampaign.SelectedValue) + "' ) " + " BEGIN IF Exists (SELECT Customer_Id FROM Campaign_" + lblProcessId.Text + "_Mapping WHERE Customer_Id = '" + EscapeSql(Master_Id.Text) + "' AND Campaign_Id = '" + EscapeSql(lblOldCampaignId.Text) + "') " + "UPDATE Campaign_" + lblProcessId.Text + "_Mapping SET Campaign_Id = '" + EscapeSql(ddlCampaign.SelectedValue) + "' WHERE Customer_Id = '" + EscapeSql(Master_Id.Text) + "' AND Campaign_Id = '" + EscapeSql(lblOldCampaignId.Text) + "' ELSE INSERT INTO Campaign_" + lblProcessId.Text + "_Mapping (Campaign_Id,Customer_Id,Dialed,File_Id) VALUES('" + EscapeSql(ddlCampaign.SelectedValue) + "','" + EscapeSql(Master_Id.Text) + "',0," + FILEID + ") END";
                FunctionClassObj.ExecuteCommand(sqlQuery);
                // Recording the campaign now makes the next save compare against this one as the
                // "old" campaign.
                lblOldCampaignId.Text = ddlCampaign.SelectedValue;
            }


            // A callback date marks the row as not dialed and stores the date from ConvertMdy plus
            // the chosen hour and minute. For example, hour 14 and minute 30 give "<date> 14:30".
            // The callback number defaults to the main phone number.
            if (txtCallBackDate.Text != string.Empty)
            {
                if (string.IsNullOrEmpty(Call_Again_PhoneNo.Text))
                {
                    Call_Again_PhoneNo.Text = Phone_No.Text.Trim();
                }
                // ddlCampaign.Text on a DropDownList returns its SelectedValue, so the WHERE
                // clause matches the same campaign id as above.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblProcessId.Text + "_Mapping SET Dialed = 'False',Call_Again_Time = '" + EscapeSql(FunctionClassObj.ConvertMdy(txtCallBackDate.Text.Trim()) + " " + callbacktimeHr.SelectedValue + ":" + callbacktimeMm.SelectedValue) + "',Last_Call_Time = GETDATE(),Disposition = '" + EscapeSql(ddlCallStatus.SelectedValue) + "',Call_Again_PhoneNo = '" + EscapeSql(Call_Again_PhoneNo.Text) + "' WHERE Customer_Id = '" + EscapeSql(Master_Id.Text) + "' AND Campaign_Id = '" + EscapeSql(ddlCampaign.Text) + "'");
            }
            else
            {
                // Without a callback date, the row is marked dialed and any earlier callback time
                // is cleared.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblProcessId.Text + "_Mapping SET Dialed = 'True',Call_Again_Time = NULL,Last_Call_Time = GETDATE(),Disposition = '" + EscapeSql(ddlCallStatus.SelectedValue) + "' WHERE Customer_Id = '" + EscapeSql(Master_Id.Text) + "' AND Campaign_Id = '" + EscapeSql(ddlCampaign.Text) + "'");
            }
            // This runs across the whole mapping table, not only this customer, and turns any
            // placeholder disposition into NULL.
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblProcessId.Text + "_Mapping SET Disposition = NULL WHERE Disposition = '--Select--'");
            if (ddlCallStatus.SelectedValue != "--Select--")
            {
                // Dynamic log fields are saved only when a real disposition was chosen.
                SaveUpadteData(dtProcessLog, PlaceHolder_Log, "Log");
            }
            // Last_Log_Id is set to this customer's newest Process_ log row, ranked by Log_Id.
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + lblProcessId.Text + "_Mapping SET Last_Log_Id = (SELECT TOP 1 Log_Id FROM Process_" + lblProcessId.Text + "_Log t1 WHERE t1.Master_Id = Campaign_" + lblProcessId.Text + "_Mapping.Customer_Id ORDER BY Log_Id DESC) WHERE Customer_Id = '" + EscapeSql(Master_Id.Text) + "' AND Campaign_Id = '" + EscapeSql(ddlCampaign.Text) + "'");
            // Copies the mapping row's non-null SrNo onto this customer's log rows for the current
            // campaign.
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + lblProcessId.Text + "_Log SET SrNo = (SELECT TOP 1 SrNo FROM Campaign_" + lblProcessId.Text + "_Mapping t1 WHERE t1.Customer_Id = Process_" + lblProcessId.Text + "_Log.Master_Id AND SrNo IS NOT NULL) WHERE Master_Id = '" + EscapeSql(Master_Id.Text) + "' AND Campaign_Id = '" + EscapeSql(ddlCampaign.Text) + "'");
            // SMS and e-mail go out only after every database write above has run.
            SendSMS();
            SendEmail();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks run in a fixed order, and the first failure shows a message and returns false. The
    /// fixed checks come first: closed case, phone, campaign, disposition, duplicate phone,
    /// callback date and branch. Then the data-defined master fields are checked, and then the log
    /// fields.
    /// </summary>
    public bool SaveCheck()
    {
        // A case counts as closed when an existing record (id above zero) has no master row whose
        // SANClose_Date is NULL or not yet past. The count query runs before the id test.
        if (FunctionClassObj.ExecuteScalar("select Count(*) from process_" + lblProcessId.Text + "_master where master_id='" + EscapeSql(Master_Id.Text) + "' AND (SANClose_Date>=getdate() OR SANCLOSE_Date IS NULL)") < 1 && FunctionClassObj.StringToInt(Master_Id.Text) > 0)
        {
            DisplayError("Can't Edit,Case is Closed !");
            return false;
        }
        // The phone must be present and convert to a non-zero decimal, so text that
        // StringToDecimal turns into zero is rejected.
        if (string.IsNullOrEmpty(Phone_No.Text) || FunctionClassObj.StringToDecimal(Phone_No.Text) == 0M)
        {
            DisplayError("Phone No. required to save the record.");
            ddlCallStatus.Focus();
            return false;
        }
        ddlCampaign.Visible = (ddlCampaign.SelectedValue == "--Select--");
        if (ddlCampaign.SelectedValue == "--Select--")
        {
            DisplayError("Campaign name required.");
            ddlCampaign.Focus();
            return false;
        }
        ddlCallStatus.Visible = (ddlCallStatus.SelectedValue == "--Select--");
        if (ddlCallStatus.SelectedValue == "--Select--")
        {
            DisplayError("Disposition required to save the record.");
            ddlCallStatus.Focus();
            return false;
        }
        // Duplicate phone numbers are blocked only when the process row has
        // Duplicate_No_In_Process = 0.
        if (FunctionClassObj.ExecuteScalar("SELECT Count(Duplicate_No_In_Process) FROM Process WHERE Duplicate_No_In_Process = 0 AND pid =" + lblProcessId.Text) > 0)
        {
            if (Master_Id.Text == "" || Master_Id.Text == "0")
            {
                // For a new record, the phone is compared after StringToDecimal conversion. The
                // next check compares the text as typed against every other Master_Id.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Phone_No) FROM Process_" + lblProcessId.Text + "_Master WHERE Phone_No = '" + FunctionClassObj.StringToDecimal(Phone_No.Text) + "' ") > 0)
                {
                    DisplayError("Phone No already Exists.");
                    Phone_No.Focus();
                    return false;
                }
            }
        }
        if (FunctionClassObj.ExecuteScalar("SELECT Count(Duplicate_No_In_Process) FROM Process WHERE Duplicate_No_In_Process = 0 AND pid = " + lblProcessId.Text) > 0)
        {
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Master_Id) FROM Process_" + lblProcessId.Text + "_Master WHERE Phone_No = '" + EscapeSql(Phone_No.Text) + "' AND Master_Id != '" + EscapeSql(Master_Id.Text) + "'") > 0)
            {
                DisplayMessage("Phone No already Exists.");
                Phone_No.Focus();
                return false;
            }
        }
        // A callback date is optional, but when given it has to pass IsDate.
        if (txtCallBackDate.Text != string.Empty && !FunctionClassObj.IsDate(txtCallBackDate.Text))
        {
            DisplayError("Call Back Date is not in valid format.");
            txtCallBackDate.Focus();
            return false;
        }
        if (Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("Select IsBranch_Mandatory From Process Where PId ='" + lblProcessId.Text + "'")))
        {
            if (SANBranch_Master.SelectedIndex == 0)
            {
                DisplayError("Branch Name Required.");
                SANBranch_Master.Focus();
                return false;
            }
        }
        // The overload taking a DataTable and placeholder validates the dynamic fields. Master
        // fields are checked before log fields, so a master error is reported first.
        if (!SaveCheck(dtProcessMaster, PlaceHolder_Master))
        {
            return false;
        }
        if (!SaveCheck(dtProcessLog, PlaceHolder_Log))
        {
            return false;
        }
        return true;
    }
    #endregion
}
