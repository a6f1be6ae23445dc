/*
 * Builds a dynamic sub-record entry form on the call transfer page and saves, edits and deletes
 * its records. WriteMasterSubControl turns rows of field definitions into labels, inputs,
 * validators and a Save button inside PlaceHolder_Master_Sub. The handlers later find those inputs
 * again by the Field_Name used as their ID. Button1_Click reads the field definitions from
 * Process_MASTER_SUB and turns the typed values into SQL text. It inserts a new sub-record, or
 * updates the one whose id lnkBtnedit_Click left in lblSubMasterId. Saving and deleting end by
 * rebinding gvmasterSub through BindmasterSub, and a separate task posts a push notification for
 * the current agent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;
using WebControls = System.Web.UI.WebControls;

public partial class CallTransfer : MyDataPage
{

    /// <summary>
    /// Lays out one label and one input per definition row in a grid Column_In_Row fields wide.
    /// Each screen line is a pair of table rows, with labels in the first and inputs in the second.
    /// Column_In_Row must be above zero because it divides the row count. Each definition's
    /// Field_Name becomes its input's ID, which the save and edit handlers rely on to find it
    /// again. The table is added to PlaceHolder_Master_Sub even when paraDt has no rows.
    /// </summary>
    public void WriteMasterSubControl(System.Data.DataTable paraDt, int font_size, int Column_In_Row)
    {
        TableRow tr2;
        TableRow tr1;
        WebControls.TableCell tc;

        WebControls.Table table;
        table = new WebControls.Table();

        int aFont = font_size;
        // condition stays true throughout, so every input below is editable and date fields get a
        // calendar.
        bool condition = true;

        // nxtcol is also advanced inside the innermost loop, once per field. After all lines are
        // laid out it equals the row count, so the increment here ends this loop after a single
        // pass.
        for (int nxtcol = 0; nxtcol <= paraDt.Rows.Count - 1; nxtcol++)
        {
            // Number of screen lines, rounded up: 5 fields at 2 per line give 5 / 2 = 2, plus 1
            // for the remainder, so 3.
            int TotRows = paraDt.Rows.Count / Column_In_Row;
            if (paraDt.Rows.Count % Column_In_Row != 0)
                TotRows += 1;
            // startcolIndex and arrIndex bound the slice of fields for the current screen line.
            // The first line ends at the smaller of the row count and Column_In_Row.
            int startcolIndex = 0;
            int arrIndex = 0;

            if (paraDt.Rows.Count < Column_In_Row)
                arrIndex = paraDt.Rows.Count;
            else
                arrIndex = Column_In_Row;

            for (int TotRow = 0; TotRow < TotRows; TotRow++)
            {
                tr1 = new WebControls.TableRow();
                tr2 = new WebControls.TableRow();

                // i only counts positions within the line; the definition actually read is
                // paraDt.Rows[nxtcol], which advances in step with it.
                for (int i = startcolIndex; i < arrIndex; i++)
                {
                    tc = new WebControls.TableCell();

                    string Field_Description = paraDt.Rows[nxtcol]["Field_Description"].ToString();
                    string Field_Type = paraDt.Rows[nxtcol]["Field_Type"].ToString();
                    string Field_Name = paraDt.Rows[nxtcol]["Field_Name"].ToString();
                    string Control_Type = paraDt.Rows[nxtcol]["Control_Type"].ToString();
                    string Java_Script = paraDt.Rows[nxtcol]["Java_Script"].ToString();
                    int Control_Width = FunctionClassObj.StringToInt(paraDt.Rows[nxtcol]["Control_Width"].ToString());
                    int Control_Lines = FunctionClassObj.StringToInt(paraDt.Rows[nxtcol]["Control_Lines"].ToString());
                    int Field_Length = FunctionClassObj.StringToInt(paraDt.Rows[nxtcol]["Field_Length"].ToString());
                    // Allow_Null is parsed from its text, so it has to read as a boolean word such
                    // as True or False. By_Other_DB is converted directly from the cell value.
                    bool Allow_Null = Convert.ToBoolean(paraDt.Rows[nxtcol]["Allow_Null"].ToString());
                    string Combo_Value = paraDt.Rows[nxtcol]["Combo_Value"].ToString();
                    bool By_Other_DB = Convert.ToBoolean(paraDt.Rows[nxtcol]["By_Other_DB"]);

                    // The label ID is prefixed so it cannot clash with the input, which takes the
                    // bare Field_Name.
                    LabelSAN = new WebControls.Label();
                    LabelSAN.ID = "lblSAN" + Field_Name;
                    LabelSAN.Text = Field_Description;

                    LabelSAN.Font.Bold = true;
                    LabelSAN.Font.Size = font_size;

                    // Required fields get a red asterisk in the label text; the matching validator
                    // is added once the input cell is built.
                    if (!Allow_Null)
                    {
                        LabelSAN.Text += " <font color=red>*</font> ";
                    }


                    tc.Controls.Add(LabelSAN);
                    tr1.Cells.Add(tc);



                    if (Control_Type == "Text Box")
                    {
                        tc = new WebControls.TableCell();
                        tc.HorizontalAlign = WebControls.HorizontalAlign.Left;
                        tc.VerticalAlign = VerticalAlign.Top;
                        TextBox1 = new WebControls.TextBox();
                        TextBox1.ID = Field_Name;
                        TextBox1.CssClass = "text_for_textbox";
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.ValidationGroup = "savemaster";
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;

                        if (condition == false)
                        {
                            TextBox1.ReadOnly = true;
                        }
                        else
                        {
                            TextBox1.ReadOnly = false;
                        }

                        // MaxLength comes from Field_Length, and a length of 0 leaves the box
                        // without a limit.
                        TextBox1.MaxLength = Field_Length;
                        TextBox1.Font.Size = aFont;
                        if (Control_Width != 0)
                            TextBox1.Width = Control_Width;

                        // Control_Lines doubles as a mode switch. Any count above 1 except 2 and 7
                        // makes a multi-line box of that many rows, so 4 gives four rows. The
                        // values 2 and 7 keep a single line and attach script instead.
                        if (Control_Lines > 1 && Control_Lines != 2 && Control_Lines != 7)
                        {
                            TextBox1.TextMode = TextBoxMode.MultiLine;
                            TextBox1.Rows = Control_Lines;

                        }
                        // Mode 2 wires the row's Java_Script to onchange. Mode 7 wires it to
                        // onkeypress, falling back to AutoComplete(this) when the script is empty,
                        // and records the text before the first # of Combo_Value as a
                        // parentControl attribute.
                        if (Control_Lines == 2)
                        {
                            TextBox1.Attributes.Add("onchange", paraDt.Rows[nxtcol]["Java_Script"].ToString());
                        }
                        else if (Control_Lines == 7)
                        {
                            if (paraDt.Rows[nxtcol]["Java_Script"].ToString() == "")
                            {
                                TextBox1.Attributes.Add("onkeypress", "AutoComplete(this)");
                            }
                            else
                            {
                                TextBox1.Attributes.Add("onkeypress", paraDt.Rows[nxtcol]["Java_Script"].ToString());
                            }
                            if (Combo_Value.Contains("#"))
                            {
                                string[] strOne = Combo_Value.Split('#');
                                TextBox1.Attributes.Add("parentControl", strOne[0]);
                            }
                        }

                        tc.Controls.Add(TextBox1);
                        tr2.Cells.Add(tc);
                    }



                    if (Control_Type == "Combo Box")
                    {
                        tc = new WebControls.TableCell();
                        tc.HorizontalAlign = WebControls.HorizontalAlign.Left;
                        tc.VerticalAlign = VerticalAlign.Top;
                        DropDownList1 = new WebControls.DropDownList();
                        DropDownList1.ID = Field_Name;
                        DropDownList1.CssClass = "text_for_dropdown";
                        DropDownList1.ToolTip = "MASTER_SUB";
                        DropDownList1.Style["Position"] = "Static";
                        // Items bound later by BindDropDown are appended to any already in the
                        // list rather than replacing them.
                        DropDownList1.AppendDataBoundItems = true;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.ValidationGroup = "savemaster";
                        DropDownList1.BorderWidth = 1;
                        if (Control_Width != 0)
                            DropDownList1.Width = Control_Width;
                        DropDownList1.Enabled = condition;
                        DropDownList1.Font.Size = aFont;
                        // For drop-downs, Control_Lines 2 means a server postback on selection
                        // change, handled by DropDownList1_SelectedIndexChanged. Control_Lines 3
                        // means the row's script runs client-side on change.
                        if (Control_Lines == 2)
                        {
                            DropDownList1.SelectedIndexChanged += DropDownList1_SelectedIndexChanged;
                            DropDownList1.AutoPostBack = true;
                        }
                        if (Control_Lines == 3)
                        {
                            DropDownList1.Attributes.Add("onchange", paraDt.Rows[nxtcol]["Java_Script"].ToString());
                        }
                        // When By_Other_DB is set, Combo_Value holds query text for BindDropDown
                        // rather than a literal item list.
                        if (By_Other_DB)
                        {
                            // Each @@name@@ token is replaced by the current value of the page
                            // control with that ID. The value is wrapped in single quotes, with
                            // any embedded quotes doubled. A text box supplies its Text; any other
                            // control is treated as a drop-down and supplies its selected item's
                            // text. The lazy pattern needs at least one character between the
                            // markers.
                            if (Combo_Value.Contains("@@"))
                            {
                                string pattern = "@@.*?.@@";
                                System.Text.RegularExpressions.MatchCollection matches;
                                matches = System.Text.RegularExpressions.Regex.Matches(Combo_Value, pattern);
                                foreach (System.Text.RegularExpressions.Match mat in matches)
                                {
                                    // A failed lookup or cast for one token is swallowed and
                                    // leaves that token in the text, while later tokens are still
                                    // processed.
                                    try
                                    {
                                        string m = mat.Value.Replace("@@", "");
                                        string cc = this.Page.FindControl(m).GetType().ToString();
                                        if (cc == "System.Web.UI.WebControls.TextBox")
                                        {
                                            var tb = (WebControls.TextBox)Page.FindControl(m);
                                            if (tb != null)
                                            {
                                                Combo_Value = Combo_Value.Replace(mat.Value, "'" + tb.Text.Replace("'", "''") + "'");
                                            }
                                        }
                                        else
                                        {
                                            var ddl1 = (WebControls.DropDownList)Page.FindControl(m);
                                            Combo_Value = Combo_Value.Replace(mat.Value, "'" + (ddl1.SelectedItem.Text.Replace("'", "''")) + "'");
                                        }

                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            // With a #, only the part after the first # is kept as the query. Its
                            // [Condition] placeholder is filled with strTwo as an N-prefixed
                            // string literal.
                            if (Combo_Value.Contains("#"))
                            {
                                string[] strOne = Combo_Value.Split('#');
                                string strTwo = "";
                                Combo_Value = strOne[1].Replace("[Condition]", "N'" + strTwo + "'");
                            }

                            BindDropDown(ref DropDownList1, Combo_Value);
                        }
                        else
                        {
                            // Without By_Other_DB, Combo_Value is a comma list. A --Select-- entry
                            // with an empty value comes first, then each trimmed item, so "A, B"
                            // yields --Select--, A, B.
                            string[] Combo_Value_Split = Combo_Value.Split(',');
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string strC in Combo_Value_Split)
                            {
                                DropDownList1.Items.Add(strC.Trim());
                            }
                        }
                        tc.Controls.Add(DropDownList1);
                        tr2.Cells.Add(tc);
                    }


                    if (Control_Type == "List Box")
                    {
                        tc = new WebControls.TableCell();
                        tc.HorizontalAlign = WebControls.HorizontalAlign.Left;
                        tc.VerticalAlign = VerticalAlign.Top;
                        ListBox1 = new WebControls.ListBox();
                        ListBox1.ID = Field_Name;
                        ListBox1.CssClass = "Control_Round";
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Enabled = condition;
                        ListBox1.Font.Size = aFont;
                        ListBox1.SelectionMode = ListSelectionMode.Multiple;
                        ListBox1.ToolTip = "MASTER_SUB";
                        ListBox1.ValidationGroup = "savemaster";

                        if (By_Other_DB)
                        {
                            // The list box is filled by FunctionClassObj.BindListBox, which is
                            // given the Combo_Value text.
                            FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                        }
                        else
                        {

                            // Literal items are split on commas without trimming, unlike the
                            // drop-down, so a space after a comma stays in the item text.
                            string[] Combo_Value_Split = Combo_Value.Split(',');
                            foreach (string strSplit in Combo_Value_Split)
                            {
                                ListBox1.Items.Add(strSplit);
                            }
                        }
                        tc.Controls.Add(ListBox1);
                        tr2.Cells.Add(tc);
                    }


                    if (Control_Type == "Date Time Picker")
                    {
                        tc = new WebControls.TableCell();
                        tc.HorizontalAlign = WebControls.HorizontalAlign.Left;
                        tc.VerticalAlign = VerticalAlign.Top;
                        TextBox1 = new WebControls.TextBox();
                        TextBox1.ID = Field_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.ReadOnly = !condition;
                        TextBox1.ValidationGroup = "savemaster";
                        // Only a Date Time field is narrowed to 80 and gets separate hour and
                        // minute lists after its text box.
                        if (Field_Type == "Date Time")
                            TextBox1.Width = 80;
                        if (Control_Lines == 2)
                            TextBox1.Attributes.Add("onchange", paraDt.Rows[nxtcol]["Java_Script"].ToString());

                        TextBox1.Font.Size = aFont;

                        // Both time lists start on 00. Saving reads them back, and editing
                        // reselects them from the stored time.
                        string addHH = "00", addMM = "00";

                        tc.Controls.Add(TextBox1);

                        // The hour list, HH_ plus the field name, holds 00 to 23, and the minute
                        // list, MM_ plus the field name, holds 00 to 59. Both are zero-padded to
                        // two digits, matching the HH and MM text the save and edit handlers use.
                        if (Field_Type == "Date Time")
                        {
                            DropDownList1 = new WebControls.DropDownList();
                            DropDownList1.ID = "HH_" + Field_Name;
                            DropDownList1.ToolTip = "MASTER_SUB";
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Enabled = condition;
                            DropDownList1.Font.Size = aFont;
                            for (int hour = 0; hour < 24; hour++)
                            {
                                if (hour < 10)
                                    DropDownList1.Items.Add("0" + hour.ToString());
                                else
                                {
                                    DropDownList1.Items.Add(hour.ToString());
                                }
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, addHH);
                            tc.Controls.Add(DropDownList1);

                            DropDownList1 = new WebControls.DropDownList();
                            DropDownList1.ID = "MM_" + Field_Name;

                            DropDownList1.ToolTip = "MASTER_SUB";
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Enabled = condition;
                            DropDownList1.Font.Size = aFont;
                            for (int minute = 0; minute < 60; minute++)
                            {
                                if (minute < 10)
                                    DropDownList1.Items.Add("0" + minute.ToString());
                                else
                                {
                                    DropDownList1.Items.Add(minute.ToString());
                                }
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, addMM);
                            tc.Controls.Add(DropDownList1);
                        }



                        // The calendar writes dates as dd/MM/yyyy, the order the save handler
                        // expects before swapping day and month. It is added to UpdatePanel1's
                        // template rather than the cell and reaches its text box through
                        // TargetControlID.
                        if (condition)
                        {
                            CalendarExtender CalendarExtender1 = new CalendarExtender();
                            CalendarExtender1.ID = "Calender_" + Field_Name;
                            CalendarExtender1.Enabled = true;
                            CalendarExtender1.Format = "dd/MM/yyyy";
                            CalendarExtender1.TargetControlID = Field_Name;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender1);
                        }
                        tr2.Cells.Add(tc);

                    }
                    {
                        // At this point tc is the cell last built for this field, so the validator
                        // and its callout land next to the input. The callout targets the
                        // validator by its rfv_ ID, and both share the savemaster group with the
                        // inputs and the Save button.
                        if (!Allow_Null)
                        {
                            RequiredFieldValidator rfv = new RequiredFieldValidator();
                            ValidatorCalloutExtender vce = new ValidatorCalloutExtender();

                            rfv.ID = "rfv_" + Field_Name;
                            rfv.ControlToValidate = Field_Name;
                            rfv.ErrorMessage = Field_Description + " required !";
                            rfv.Style.Add("color", "red");
                            rfv.Text = "*";
                            rfv.ValidationGroup = "savemaster";
                            rfv.SetFocusOnError = true;
                            vce.ID = "vce_" + Field_Name;
                            vce.TargetControlID = "rfv_" + Field_Name;

                            tc.Controls.Add(rfv);
                            tc.Controls.Add(vce);
                            tr2.Cells.Add(tc);
                            tr2.Controls.Add(tc);

                        }

                        // Only the final definition gets the Save button, placed in an extra cell
                        // at the end of the last input row.
                        if (paraDt.Rows.Count == nxtcol + 1)
                        {
                            tc = new WebControls.TableCell();

                            Button1 = new WebControls.Button();
                            Button1.Text = "Save";
                            Button1.ID = "btnsaveSubmaster";
                            Button1.ValidationGroup = "savemaster";
                            Button1.EnableTheming = false;
                            Button1.CssClass = "btn btn-success btn - xs";
                            // The Click handler is attached in code, so it only fires on a
                            // postback where this method has rebuilt the button with the same ID.
                            Button1.Click += new System.EventHandler(this.Button1_Click);

                            tc.Controls.Add(Button1);
                            tr2.Cells.Add(tc);
                            tr2.Controls.Add(tc);
                        }


                        // Moves to the next definition in step with i.
                        nxtcol += 1;
                    }
                }
                table.Rows.Add(tr1);
                table.Rows.Add(tr2);
                // The next line starts where this one ended and stops Column_In_Row fields later,
                // clipped to the row count. With 5 fields at 2 per line, the bounds go 0 to 2, 2
                // to 4, then 4 to 5.
                startcolIndex += Column_In_Row;
                if (arrIndex + Column_In_Row <= paraDt.Rows.Count)
                    arrIndex += Column_In_Row;
                else
                    arrIndex = paraDt.Rows.Count;
            }

        }
        PlaceHolder_Master_Sub.Controls.Add(table);
    }
    /// <summary>
    /// Saves one sub-record from the generated inputs and does nothing until Phone_No is filled in.
    /// It re-reads the field definitions for the session PID and builds three comma-led strings in
    /// step: a bracketed column list and a value list for an insert, and column=value pairs for an
    /// update. Each input is cleared or reset once it has been read.
    /// </summary>
    private void Button1_Click(object sender, EventArgs e)
    {
        if (Phone_No.Text == "")
        {
            DisplayMessage("Please enter phone no");
            return;
        }
        string strField = "";
        string strFieldValue = "";
        string strOldField = "";
        var DtSub = FunctionClassObj.GetData("SELECT * FROM Process_MASTER_SUB WHERE PID=" + Session["PID"].ToString() + "");
        for (int i = 0; i < DtSub.Rows.Count; i++)
        {
            var FieldName = DtSub.Rows[i]["Field_Name"].ToString();
            var FieldType = DtSub.Rows[i]["Field_Type"].ToString();
            var controlType = DtSub.Rows[i]["Control_Type"].ToString();
            // Every definition adds one column and one value slot, so the two insert lists keep
            // the same count. A missing control or an unusable value fills its slot with NULL.
            strField += ",[" + FieldName + "]";
            strFieldValue += ",";
            if (controlType == "Text Box")
            {
                TextBox1 = (WebControls.TextBox)PlaceHolder_Master_Sub.FindControl(FieldName);
                if (TextBox1 != null)
                {
                    // Text values drop single quotes entirely rather than doubling them. Decimal
                    // text goes in unquoted only when IsDecimal accepts it; otherwise, like any
                    // unlisted type, it becomes NULL.
                    if (FieldType == "Varchar" || FieldType == "EMail" || FieldType == "Text")
                    {
                        strFieldValue += "'" + TextBox1.Text.Replace("'", "") + "'";
                    }
                    else if (FieldType.ToLower() == "nvarchar")
                    {
                        strFieldValue += "N'" + TextBox1.Text.Replace("'", "") + "'";
                    }
                    else if (FieldType == "Phone No")
                    {
                        strFieldValue += "'" + FunctionClassObj.StringToPhoneNo(TextBox1.Text.Trim()) + "'";
                    }
                    else if (FieldType == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                    {
                        strFieldValue += TextBox1.Text.Replace("'", "");
                    }
                    else
                    {
                        strFieldValue += "NULL";
                    }

                    // The update pair quotes the raw text whatever the type, adding N only for
                    // nvarchar.
                    strOldField += ",[" + FieldName + "]=" + (FieldType.ToLower() == "nvarchar" ? "N" : "") + "'" + TextBox1.Text.Replace("'", "") + "'";

                    TextBox1.Text = "";
                }
                else
                {
                    strFieldValue += "NULL";
                }
            }
            else if (controlType == "Combo Box")
            {
                DropDownList1 = (WebControls.DropDownList)PlaceHolder_Master_Sub.FindControl(FieldName);
                if (DropDownList1 != null)
                {
                    if (FieldType.ToLower() == "nvarchar")
                    {
                        // Drop-down values keep their quotes by doubling them, unlike the text box
                        // branch.
                        strFieldValue += "N'" + DropDownList1.SelectedValue.Replace("'", "''") + "'";
                    }
                    else
                    {
                        strFieldValue += "'" + DropDownList1.SelectedValue.Replace("'", "''") + "'";
                    }

                    strOldField += ",[" + FieldName + "]='" + DropDownList1.SelectedValue.Replace("'", "''") + "'";

                    // Clearing the selection readies the form for the next record.
                    DropDownList1.SelectedIndex = -1;
                }
                else
                {
                    strFieldValue += "NULL";
                }
            }
            else if (controlType == "List Box")
            {
                ListBox1 = (WebControls.ListBox)PlaceHolder_Master_Sub.FindControl(FieldName);
                if (ListBox1 != null)
                {
                    if (FieldType.ToLower() == "nvarchar")
                    {
                        // The selected items come from GetSelectedFromList, which is called again
                        // for the update pair below.
                        strFieldValue += "N'" + Convert.ToString(FunctionClassObj.GetSelectedFromList(ref ListBox1)).Replace("'", "''") + "'";
                    }
                    else
                    {
                        strFieldValue += "'" + Convert.ToString(FunctionClassObj.GetSelectedFromList(ref ListBox1)).Replace("'", "''") + "'";
                    }


                    strOldField += ",[" + FieldName + "]='" + Convert.ToString(FunctionClassObj.GetSelectedFromList(ref ListBox1)).Replace("'", "''") + "'";

                    ListBox1.SelectedIndex = -1;
                }
                else
                {
                    strFieldValue += "NULL";
                }
            }
            else if (controlType == "Date Time Picker")
            {
                TextBox1 = (WebControls.TextBox)PlaceHolder_Master_Sub.FindControl(FieldName);
                if (TextBox1 != null)
                {
                    // A date is stored only when its text has exactly three slash-separated parts
                    // and IsDate accepts it. Anything else becomes NULL in the insert and is left
                    // out of the update pairs.
                    if (TextBox1.Text.Trim() != "")
                    {
                        string[] strSplit = TextBox1.Text.Split('/');
                        string strDateTime;
                        if (strSplit.GetLength(0) == 3)
                        {
                            // Day and month swap places, turning dd/MM/yyyy text into MM/dd/yyyy.
                            strDateTime = strSplit[1] + "/" + strSplit[0] + "/" + strSplit[2];
                            if (FunctionClassObj.IsDate(TextBox1.Text))
                            {
                                if (FieldType == "Date Time")
                                {
                                    // A Date Time field appends the chosen hour and minute,
                                    // defaulting to 00 when a list is missing, so HH 09 and MM 30
                                    // append " 09:30". Both lists are then reset to their first
                                    // item.
                                    string HH = "00", MM = "00";
                                    DropDownList1 = (WebControls.DropDownList)PlaceHolder_Master_Sub.FindControl("HH_" + FieldName);
                                    if (DropDownList1 != null)
                                    {
                                        HH = DropDownList1.SelectedValue;
                                        DropDownList1.SelectedIndex = 0;
                                    }
                                    DropDownList1 = (WebControls.DropDownList)PlaceHolder_Master_Sub.FindControl("MM_" + FieldName);
                                    if (DropDownList1 != null)
                                    {
                                        MM = DropDownList1.SelectedValue;
                                        DropDownList1.SelectedIndex = 0;
                                    }

                                    strFieldValue += "'" + strDateTime + " " + HH + ":" + MM + "'";

                                    strOldField += ",[" + FieldName + "]='" + strDateTime + " " + HH + ":" + MM + "'";
                                }
                                else
                                {
                                    strFieldValue += "'" + strDateTime + "'";

                                    strOldField += ",[" + FieldName + "]='" + strDateTime + "'";
                                }
                            }
                            else
                            {
                                strFieldValue += "NULL";
                            }
                        }
                        else
                        {
                            strFieldValue += "NULL";
                        }
                        // The date box is cleared only when it held text; an empty box is left as
                        // it is.
                        TextBox1.Text = "";
                    }
                    else
                    {
                        strFieldValue += "NULL";
                    }
                }
                else
                {
                    strFieldValue += "NULL";
                }
            }
        }

        // A positive id in lblSubMasterId, left there by lnkBtnedit_Click, makes this save update
        // that sub-record, and the label is then cleared so the next save inserts. Otherwise a new
        // row is inserted with Master_Id and the agent name ahead of the generated columns, which
        // is why strField and strFieldValue begin with a comma. The table name is built from the
        // session Pid.
        if (FunctionClassObj.StringToInt(lblSubMasterId.Text) > 0)
        {
            FunctionClassObj.ExecuteCommand("UPDATE Process_" + Session["Pid"].ToString() + "_master_Sub SET Agent_name='" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "', Master_Id=" + FunctionClassObj.StringToInt(Master_Id.Text) + strOldField + " WHERE SUB_master_Id=" + FunctionClassObj.StringToInt(lblSubMasterId.Text));
            lblSubMasterId.Text = "";
        }
        else
        {
            FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Session["Pid"].ToString() + "_master_Sub " + "(master_id,Agent_name " + strField + ") values(" + FunctionClassObj.StringToInt(Master_Id.Text) + ",'" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "'" + strFieldValue + ")");
        }
        // Refreshes the grid so the saved or updated row shows.
        BindmasterSub();
    }

    /// <summary>
    /// The clicked link carries the Sub_Master_Id in its ToolTip; the row is deleted from the
    /// per-process table and the grid is reloaded.
    /// </summary>
    protected void lnkBtnDelete_Click(object sender, EventArgs e)
    {
        var lb = (LinkButton)sender;
        FunctionClassObj.ExecuteCommand("DELETE FROM Process_" + Session["Pid"].ToString() + "_master_Sub WHERE Sub_Master_Id=" + FunctionClassObj.StringToInt(lb.ToolTip));
        BindmasterSub();
    }
    /// <summary>
    /// Loads one sub-record into dtTemp and copies each field back into the generated inputs by
    /// Field_Name. It keeps the record's id in lblSubMasterId so the next Save updates instead of
    /// inserting. The code assumes the query returns a row and that each input exists in
    /// PlaceHolder_Master_Sub.
    /// </summary>
    protected void lnkBtnedit_Click(object sender, EventArgs e)
    {
        var lb = (LinkButton)sender;
        dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + Session["Pid"].ToString() + "_master_Sub WHERE Sub_Master_Id=" + FunctionClassObj.StringToInt(lb.ToolTip));
        lblSubMasterId.Text = lb.ToolTip;
        var DtSub = FunctionClassObj.GetData("SELECT Field_Name,Control_Type,Field_Type FROM Process_MASTER_SUB WHERE PID=" + Session["PID"].ToString() + "");
        for (int i = 0; i < DtSub.Rows.Count; i++)
        {
            var Control_Type = DtSub.Rows[i]["Control_Type"].ToString();
            string FieldName = DtSub.Rows[i]["Field_Name"].ToString();
            string FieldType = DtSub.Rows[i]["Field_Type"].ToString();
            string HH = "00", MM = "00";
            if (Control_Type == "Text Box")
            {
                ((WebControls.TextBox)PlaceHolder_Master_Sub.FindControl(FieldName)).Text = dtTemp.Rows[0][FieldName].ToString();
            }
            else if (Control_Type == "Date Time Picker")
            {
                TextBox1 = (WebControls.TextBox)PlaceHolder_Master_Sub.FindControl(FieldName);
                if (dtTemp.Rows[0][FieldName].ToString() == "")
                {
                    TextBox1.Text = "";
                }
                else
                {
                    // Only the first 10 characters, cut at the first space, are taken as the date.
                    // Its first two slash parts then swap to put the day first, as the dd/MM/yyyy
                    // box expects. The stored text therefore needs at least 10 characters and
                    // three slash parts.
                    string strDat = dtTemp.Rows[0][FieldName].ToString().Substring(0, 10);
                    if (strDat.IndexOf(' ') > 0)
                    {
                        strDat = strDat.Substring(0, strDat.IndexOf(' '));
                    }
                    var DayMonthYear = new string[3];
                    DayMonthYear = strDat.Split('/');
                    TextBox1.Text = DayMonthYear[1] + "/" + DayMonthYear[0] + "/" + DayMonthYear[2];
                    if (FieldType == "Date Time")
                    {
                        // The time is taken from the second space-separated part of the full text.
                        // When there is a third part, the hour is turned into 24-hour form: 2 PM
                        // gives 2 % 12 + 12 = 14, 12 PM gives 12, 12 AM gives 00 and 9 AM gives
                        // 09.
                        strDat = dtTemp.Rows[0][FieldName].ToString();
                        if (strDat.IndexOf(' ') > 0)
                        {
                            var HHMM = strDat.Split(' ');
                            if (HHMM.Length > 1)
                            {
                                var TimeSplit = HHMM[1].Split(':');
                                if (TimeSplit.Length > 1)
                                {
                                    if (HHMM.Length == 3)
                                    {
                                        if (HHMM[2] == "PM")
                                        {
                                            TimeSplit[0] = (FunctionClassObj.StringToInt(TimeSplit[0]) % 12 + 12).ToString();
                                        }
                                        else
                                        {
                                            TimeSplit[0] = (FunctionClassObj.StringToInt(TimeSplit[0]) % 12).ToString("00");
                                        }
                                    }
                                    HH = TimeSplit[0];
                                    MM = TimeSplit[1];
                                }
                            }
                        }
                        // The hour and minute lists are reselected from the parsed values, or from
                        // 00 when no time was found.
                        DropDownList1 = (WebControls.DropDownList)PlaceHolder_Master_Sub.FindControl("HH_" + FieldName);
                        FunctionClassObj.SelectValue(ref DropDownList1, HH);
                        DropDownList1 = (WebControls.DropDownList)PlaceHolder_Master_Sub.FindControl("MM_" + FieldName);
                        FunctionClassObj.SelectValue(ref DropDownList1, MM);
                    }
                }
            }
            else if (Control_Type == "Combo Box")
            {
                DropDownList1 = (WebControls.DropDownList)PlaceHolder_Master_Sub.FindControl(FieldName);
                // SelectDdl matches the stored value, adding it to the list when it is missing.
                SelectDdl(ref DropDownList1, dtTemp.Rows[0][FieldName].ToString());
            }
            else if (Control_Type == "List Box")
            {
                ListBox1 = (WebControls.ListBox)PlaceHolder_Master_Sub.FindControl(FieldName);
                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, dtTemp.Rows[0][FieldName].ToString());
            }
        }
    }
    /// <summary>
    /// Reloads the sub-record grid by calling the GetMasterSub procedure with the session PID and
    /// the numeric Master_Id.
    /// </summary>
    public void BindmasterSub()
    {
        this.gvmasterSub.DataSource = FunctionClassObj.GetData("GetMasterSub " + Session["PID"].ToString() + "," + FunctionClassObj.StringToInt(Master_Id.Text));
        this.gvmasterSub.DataBind();
    }
    /// <summary>
    /// Hides the cell at index 1 in every row the grid creates, so that column stays bound but out
    /// of view.
    /// </summary>
    protected void gvmasterSub_RowCreated(object sender, GridViewRowEventArgs e)
    {
        e.Row.Cells[1].Visible = false;
    }
    /// <summary>
    /// Selects the first item whose value matches, ignoring case. An unmatched non-empty value is
    /// inserted at position 1, just after the placeholder at 0, and selected, so a stored value
    /// missing from the list still shows. An unmatched empty value clears the selection. The list
    /// needs at least one item for that insert.
    /// </summary>
    public void SelectDdl(ref WebControls.DropDownList ddlSelectDropDown, string value)
    {
        for (int i = 0; i < ddlSelectDropDown.Items.Count; i++)
        {
            if (ddlSelectDropDown.Items[i].Value.ToLower().ToString() == value.ToLower().ToString())
            {
                ddlSelectDropDown.SelectedIndex = i;
                return;
            }
        }
        if (value != "")
        {
            ddlSelectDropDown.Items.Insert(1, value);
            ddlSelectDropDown.SelectedIndex = 1;
        }
        else
        {
            ddlSelectDropDown.SelectedIndex = -1;
        }
    }

    /// <summary>
    /// Posts a push message to Firebase Cloud Messaging for the current agent's device on a
    /// thread-pool task. The server key and sender id come from the first Company_Setup row, and
    /// the device id from Admin_Agent_master. The message body is Phone_No, and its data payload
    /// carries the master id, CRM id and phone number. Any exception is caught, so the returned
    /// task completes without fault.
    /// </summary>
    public System.Threading.Tasks.Task SendNotificationFromFirebaseCloud()
    {
        return System.Threading.Tasks.Task.Run(() =>
        {
            try
            {
                var Dt_comp = FunctionClassObj.GetData("SELECT Auth_Key,Sender_Id FROM Company_Setup");
                System.Net.WebRequest request = System.Net.WebRequest.Create("https://fcm.googleapis.com/fcm/send") as System.Net.HttpWebRequest;
                request.ContentType = "application/json";
                // The key goes in the Authorization header as key=... The sender id is added
                // through the string overload, which takes a whole name: value line.
                request.Headers.Add(System.Net.HttpRequestHeader.Authorization, string.Format("key={0}", Dt_comp.Rows[0]["Auth_Key"].ToString()));
                request.Headers.Add(string.Format("Sender: id={0}", Dt_comp.Rows[0]["Sender_Id"].ToString()));
                request.Method = "POST";
                var obj = new
                {
                    registration_ids = FunctionClassObj.ExecuteScalarString("SELECT Device_Id from Admin_Agent_master WHERE Agent_Name='" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "'"),
                    priority = "high",
                    content_available = true,
                    notification = new
                    {
                        body = Phone_No.Text,
                        title = "SAN Call"
                    },
                    data = new
                    {
                        payload = new
                        {
                            Master_id = Master_Id.Text,
                            CRM_Unique_ID = lblCRM_Unique_ID.Text,
                            sender = Phone_No.Text,
                            from = "SAN VELRANEX",
                            notification_type = "Call"
                        }
                    }
                };
                // The anonymous object's property names become the JSON keys, nested as
                // notification and data.payload.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
                using (var streamWriter = new System.IO.StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(json);
                }
                // The response body is read to the end once the request stream has been written
                // and closed.
                System.Net.WebResponse response = request.GetResponse();
                string sResponseFromServer;
                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    sResponseFromServer = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                string e = ex.Message;
            }
        });
    }
}
