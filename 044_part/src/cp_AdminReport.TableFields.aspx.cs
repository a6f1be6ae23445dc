/*
 * Builds a dynamic filter form from a DataTable of field definitions, and refreshes dependent
 * inputs when a linked dropdown changes. GetTableFields lays the fields out in pairs of table
 * rows, a label row above a control row, l fields to a pair. The "Master" and "Log" layouts put
 * fixed Phone No (and, for Master, Master Id) cells in front, and the finished table goes into the
 * given placeholder. A combo box configured with two lines posts back to
 * DropDownList1_SelectedIndexChanged. That handler stores the chosen value in
 * ViewState["ddlSender"] and runs the field's Java_Script lines to refill target controls;
 * GetTableFields reads the stored value back when it builds a '#'-split list query. The page-level
 * fields TextBox1, DropDownList1 and their kin are reused as scratch references, so each ends up
 * pointing at the last control of its kind that was created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using AjaxControlToolkit;

public partial class cp_AdminReport : MyDataPage
{
    /// <summary>
    /// Builds the field grid for one process table and appends it to paraPlaceHolder. Each row of
    /// paraDt is read for Field_Description, Field_Name, Control_Type, Control_Width,
    /// Control_Lines, Default_Value, Combo_Value, Field_Type and By_Other_DB, so all of these
    /// columns must exist. l is the number of fields per row pair, and Font_Size is applied to
    /// labels and inputs. Control IDs are built from Field_Name, which lets the change handler and
    /// later reads find inputs with FindControl.
    /// </summary>
    public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        try
        {
            // The Master layout puts two fixed cells, Master Id and Phone No, before the first
            // field. Raising l from 1 to 2 lets both fit in the first pair; with l of 1 the first
            // pass would run i from -2 to -1 exclusive and draw only Master Id.
            if (tableType == "Master" && l == 1) l = 2;
            // start and j bound the half-open range of paraDt row indexes drawn in the current row
            // pair. Negative indexes stand for the fixed cells: -2 is Master Id and -1 is Phone
            // No.
            int start = 0;
            int j = l;

            Table t = new Table();
            t.HorizontalAlign = HorizontalAlign.Left;
            t.CellPadding = 1;
            t.CellSpacing = 0;
            t.BorderWidth = 0;
            TableRow tr1, tr2;
            TableCell tc;

            // The number of row pairs is the ceiling of field count over l. For example, 7 fields
            // with l of 3 give 7 / 3 = 2, plus 1 for the remainder, so 3 pairs.
            int no_of_rows = (paraDt.Rows.Count / l);
            if ((paraDt.Rows.Count % l) != 0)
                ++no_of_rows;
            // The two fixed cells take slots in the first pair, so the range starts at -2, ends
            // two fields earlier, and one more pair is allowed for the fields pushed forward. With
            // 7 fields and l of 3, the first pair draws -2, -1 and 0.
            if (tableType == "Master")
            {
                start = -2;
                j -= 2;
                ++no_of_rows;
            }
            // The Log layout has only the Phone No cell in front, so the range starts at -1 and
            // the first pair holds l - 1 fields.
            if (tableType == "Log")
            {
                start = -1;
                --j;
                ++no_of_rows;
            }
            // Clamps j so a first pair wider than the field list never indexes past the last row.
            // With 2 fields and l of 5 in the Log layout, j drops from 4 to 2.
            if (j > paraDt.Rows.Count)
                j = paraDt.Rows.Count;
            for (int cntr = 0; cntr < no_of_rows; cntr++)
            {
                // tr2 collects the bold labels and tr1 the matching inputs. tr2 is added to the
                // table first, so each label sits directly above its control in the same column.
                tr1 = new TableRow();
                tr2 = new TableRow();
                for (int i = start; i < j; ++i)
                {
                    // The Master Id cell is reachable only in the Master layout, because only that
                    // layout starts the range at -2.
                    if (i == -2)
                    {
                        tc = new TableCell();
                        tc.Text = "Master Id :";
                        tc.Font.Bold = true;
                        tc.Font.Size = Font_Size;
                        tc.HorizontalAlign = HorizontalAlign.Left;
                        tr2.Cells.Add(tc);

                        tc = new TableCell();
                        tc.HorizontalAlign = HorizontalAlign.Left;
                        tc.VerticalAlign = VerticalAlign.Top;
                        // TextBox1 is a page-level field reused as a scratch reference. Each
                        // assignment creates a new control, and the previous one stays in the cell
                        // it was added to.
                        TextBox1 = new TextBox();
                        TextBox1.ID = "Master_Id";
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        tr1.Cells.Add(tc);
                        tc.Controls.Add(TextBox1);
                    }
                    else if (i == -1)
                    {
                        // The Phone No cell is shared by both fixed layouts. Its ID gets a Log_
                        // prefix in the Log layout, so the Master box is Phone_No and the two
                        // layouts produce different IDs.
                        tc = new TableCell();
                        tc.Text = "Phone No :";
                        tc.Font.Bold = true;
                        tc.Font.Size = Font_Size;
                        tc.HorizontalAlign = HorizontalAlign.Left;
                        tr2.Cells.Add(tc);
                        tc = new TableCell();
                        tc.HorizontalAlign = HorizontalAlign.Left;
                        tc.VerticalAlign = VerticalAlign.Top;
                        TextBox1 = new TextBox();
                        TextBox1.ID = (tableType == "Log" ? "Log_" : "") + "Phone_No";
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        // The box is editable when the session UserID is "1" or when
                        // Hide_Caller_Id is unchecked. A missing session value converts to an
                        // empty string, so in that case only the checkbox decides.
                        TextBox1.Enabled = Convert.ToString(Session["UserID"]) == "1" || !Hide_Caller_Id.Checked;
                        tr1.Cells.Add(tc);
                        tc.Controls.Add(TextBox1);
                    }
                    else
                    {
                        // This is a configured field. i lies in 0..Count-1 here because start is
                        // at least 0 past the fixed cells and j is never allowed above the row
                        // count.
                        string field_desc = paraDt.Rows[i]["Field_Description"].ToString();
                        string field_name = paraDt.Rows[i]["Field_Name"].ToString();
                        string control_name = paraDt.Rows[i]["Control_Type"].ToString();
                        int width = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Width"].ToString().Trim());
                        // A Control_Lines value of 2 makes combo boxes post back on change and
                        // lays radio lists out horizontally.
                        int line = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Lines"].ToString().Trim());
                        string default_value = paraDt.Rows[i]["Default_Value"].ToString().Trim();
                        string combo_value = paraDt.Rows[i]["Combo_Value"].ToString().Trim();
                        string field_type = paraDt.Rows[i]["Field_Type"].ToString().Trim();
                        // A DBNull By_Other_DB value makes Convert.ToBoolean throw, which ends the
                        // whole build in the catch at the bottom.
                        bool byOtherDB = Convert.ToBoolean(paraDt.Rows[i]["By_Other_DB"]);

                        bool dateVisible = (field_name == "Feedback_Disposition");

                        tc = new TableCell();
                        tc.Text = field_desc + ":";
                        tc.Font.Bold = true;
                        tc.Font.Size = Font_Size;
                        tc.HorizontalAlign = HorizontalAlign.Left;
                        tc.VerticalAlign = VerticalAlign.Top;
                        tr2.Cells.Add(tc);

                        tc = new TableCell();
                        tc.HorizontalAlign = HorizontalAlign.Left;
                        tc.VerticalAlign = VerticalAlign.Top;
                        // Field_Type Decimal is tested before Control_Type. A Decimal field
                        // therefore always renders as a From_/To_ range pair of 50-wide text
                        // boxes, whatever control it is configured as.
                        if (field_type == "Decimal")
                        {
                            TextBox1 = new TextBox();
                            TextBox1.ID = "From_" + field_name;
                            TextBox1.ToolTip = "From " + field_desc;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Width = 50;
                            TextBox1.ToolTip = "From";
                            TextBox1.Font.Size = Font_Size;
                            tc.Controls.Add(TextBox1);

                            TextBox1 = new TextBox();
                            TextBox1.ID = "To_" + field_name;
                            TextBox1.ToolTip = "From " + field_desc;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Width = 50;
                            TextBox1.Font.Size = Font_Size;
                            TextBox1.ToolTip = "To";
                            tc.Controls.Add(TextBox1);

                            // In the Log layout, each input is followed by a companion checkbox
                            // whose ID is chk_ plus the field name.
                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + field_name;
                                CheckBox1.Style["Position"] = "Static";
                                tc.Controls.Add(CheckBox1);
                            }
                        }
                        else if (control_name == "Text Box")
                        {
                            // This text box's ID is the bare field name, which is what @@name@@
                            // tokens and Java_Script targets look up.
                            TextBox1 = new TextBox();
                            TextBox1.ID = field_name;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            tc.Controls.Add(TextBox1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + field_name;
                                CheckBox1.Style["Position"] = "Static";
                                tc.Controls.Add(CheckBox1);
                            }
                        }
                        else if (control_name == "Combo Box")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = field_name;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            // The ToolTip carries the table type. The change handler uses it to
                            // choose the Process_ table to query and the placeholder to search.
                            DropDownList1.ToolTip = tableType;

                            // Marks this list as a parent. It posts back on change, and
                            // DropDownList1_SelectedIndexChanged then refills the dependent fields
                            // named in its Java_Script.
                            if (line == 2)
                            {
                                DropDownList1.SelectedIndexChanged += new System.EventHandler(DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }
                            // When By_Other_DB is set, Combo_Value holds query text rather than a
                            // literal list, and its tokens are filled from the current page state
                            // before binding.
                            if (byOtherDB)
                            {
                                if (combo_value.Contains("@@"))
                                {
                                    // The lazy pattern takes the shortest run between two @@ marks
                                    // with at least one character inside, so "a=@@City@@ and
                                    // b=@@Zone@@" gives two matches. Each token is replaced by the
                                    // quoted current text of the control with that ID, with single
                                    // quotes doubled; text reading it's becomes 'it''s'.
                                    string pattern = @"@@.*?.@@";
                                    MatchCollection matches = Regex.Matches(combo_value, pattern);
                                    foreach (Match match in matches)
                                    {
                                        try
                                        {
                                            string conName = match.Value.Replace("@@", "");
                                            // GetType().ToString() yields the full type name. Any
                                            // control that is not a TextBox is cast as a
                                            // DropDownList, and its selected item's text is used.
                                            string type = Page.FindControl(conName).GetType().ToString();

                                            if (type == "System.Web.UI.WebControls.TextBox")
                                            {
                                                TextBox tb = (TextBox)Page.FindControl(conName);
                                                if (tb != null)
                                                {
                                                    combo_value = combo_value.Replace(match.Value, "'" + tb.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                            else
                                            {
                                                DropDownList ddl = (DropDownList)Page.FindControl(conName);
                                                combo_value = combo_value.Replace(match.Value, "'" + ddl.SelectedItem.Text.Replace("'", "''") + "'");
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Any failure empties combo_value: a control that is
                                            // not found, a control of another type, or a list with
                                            // nothing selected. Later replacements act on the
                                            // empty string, so the list is left unbound.
                                            combo_value = "";
                                        }
                                    }
                                }
                                // Only the second '#'-separated section is used. Its [Condition]
                                // is replaced by an N'' literal of the value the change handler
                                // last stored, or N'' when none is stored. For example, "x#SELECT
                                // Id, Name FROM T WHERE P=[Condition]" with a stored value of 5
                                // becomes "SELECT Id, Name FROM T WHERE P=N'5'".
                                if (combo_value.Contains("#"))
                                {
                                    string[] abc = combo_value.Split('#');
                                    string ddlValue = "";
                                    if (ViewState["ddlSender"] != null)
                                    {
                                        ddlValue = ViewState["ddlSender"].ToString();
                                    }
                                    combo_value = abc[1].Replace("[Condition]", "N'" + ddlValue.Replace("'", "''") + "'");
                                    
                                }
                                // Binding is skipped when token filling failed and emptied the
                                // text, so the list then has no items at all.
                                if (combo_value != "")
                                {
                                    FunctionClassObj.BindDropDown(ref DropDownList1, combo_value);
                                }
                            }
                            else
                            {
                                // For a plain list, the items come from the comma-separated text
                                // after a "--Select--" entry whose value is empty, so an untouched
                                // list posts an empty value. Items are not trimmed, so any spaces
                                // after a comma stay in the item text.
                                string[] _values = combo_value.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (string str in _values)
                                {
                                    DropDownList1.Items.Add(str);
                                }
                            }
                            tc.Controls.Add(DropDownList1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + field_name;
                                CheckBox1.Style["Position"] = "Static";
                                tc.Controls.Add(CheckBox1);
                            }
                        }
                        else if (control_name == "List Box")
                        {
                            // List box. Unlike the combo box, it never reads other controls when
                            // filling tokens and has no '#' handling.
                            ListBox1 = new ListBox();
                            ListBox1.ID = field_name;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Font.Size = Font_Size;

                            if (byOtherDB)
                            {
                                if (combo_value.Contains("@@"))
                                {
                                    string pattern = @"@@.*?.@@";
                                    MatchCollection matches = Regex.Matches(combo_value, pattern);
                                    foreach (Match match in matches)
                                    {
                                        // Every @@name@@ token becomes the literal '%_%', so the
                                        // query text does not depend on what other inputs hold. In
                                        // a LIKE comparison, that pattern matches any non-empty
                                        // text.
                                        combo_value = combo_value.Replace(match.Value, "'%_%'");
                                    }
                                }

                                FunctionClassObj.BindListBox(ref ListBox1, combo_value);
                            }
                            else
                            {
                                string[] _values = combo_value.Split(',');
                                ListBox1.Items.Add("--Select--");
                                ListBox1.Items[0].Value = "";
                                foreach (string str in _values)
                                {
                                    ListBox1.Items.Add(str);
                                }
                            }
                            tc.Controls.Add(ListBox1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + field_name;
                                CheckBox1.Style["Position"] = "Static";
                                tc.Controls.Add(CheckBox1);
                            }
                        }
                        else if (control_name == "Radio Button")
                        {
                            // The radio list always uses the literal comma list, even when
                            // By_Other_DB is set. It has no "--Select--" entry, so no option is
                            // selected until the user picks one.
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = field_name;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Font.Size = Font_Size;
                            if (line == 2)
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            string[] _values = combo_value.Split(',');
                            foreach (string str in _values)
                            {
                                RadioButtonList1.Items.Add(str);
                            }
                            tc.Controls.Add(RadioButtonList1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + field_name;
                                CheckBox1.Style["Position"] = "Static";
                                tc.Controls.Add(CheckBox1);
                            }
                        }
                        else if (control_name == "Check Box")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = field_name;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Font.Size = Font_Size;
                            tc.Controls.Add(CheckBox1);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + field_name;
                                CheckBox1.Style["Position"] = "Static";
                                tc.Controls.Add(CheckBox1);
                            }
                        }
                        else if (control_name == "Date Time Picker")
                        {
                            // Builds a date range: a From_ box (100 wide for "Date Time", 80 for a
                            // plain date) with optional hour and minute lists, then a To_ box with
                            // its own lists. Each box gets its own calendar popup.
                            TextBox1 = new TextBox();
                            TextBox1.ID = "From_" + field_name;
                            TextBox1.ToolTip = "From " + field_desc;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            if (field_type == "Date Time")
                            {
                                TextBox1.Width = 100;
                            }
                            else
                            {
                                TextBox1.Width = 80;
                            }
                            tc.Controls.Add(TextBox1);
                            if (field_type == "Date Time")
                            {
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "From_HH_" + field_name;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Font.Size = Font_Size;
                                // Hours run from 00 to 23 and are zero-padded so every item has
                                // two digits; 7 becomes 07. The minute lists pad 0 to 59 the same
                                // way.
                                for (int cnt = 0; cnt < 24; cnt++)
                                {
                                    if (cnt < 10)
                                    {
                                        DropDownList1.Items.Add("0" + cnt.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(cnt.ToString());
                                    }
                                }
                                tc.Controls.Add(DropDownList1);

                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "From_MM_" + field_name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Font.Size = Font_Size;
                                for (int cnt = 0; cnt < 60; cnt++)
                                {
                                    if (cnt < 10)
                                    {
                                        DropDownList1.Items.Add("0" + cnt.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(cnt.ToString());
                                    }
                                }
                                tc.Controls.Add(DropDownList1);
                            }
                            // The CalendarExtender goes into UpdatePanel1's content container
                            // rather than the cell. Its TargetControlID names the From_ box by ID,
                            // so the two strings must stay in step. Dates are entered in
                            // dd/MM/yyyy order.
                            CalendarExtender CalendarFrom = new CalendarExtender();
                            CalendarFrom.ID = "From_Calender_" + field_name;
                            CalendarFrom.Enabled = true;
                            CalendarFrom.Format = "dd/MM/yyyy";
                            CalendarFrom.TargetControlID = "From_" + field_name;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarFrom);

                            // A label holding a single space separates the From and To groups
                            // inside the cell.
                            Label l3 = new Label();
                            l3.Text = " ";
                            tc.Controls.Add(l3);

                            TextBox1 = new TextBox();
                            TextBox1.ID = "To_" + field_name;
                            TextBox1.ToolTip = "To " + field_desc;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Font.Size = Font_Size;
                            // The To_ box is 100 wide for both date kinds.
                            TextBox1.Width = 100;
                            tc.Controls.Add(TextBox1);

                            if (field_type == "Date Time")
                            {
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "To_HH_" + field_name;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Font.Size = Font_Size;
                                for (int cnt = 0; cnt < 24; cnt++)
                                {
                                    if (cnt < 10)
                                    {
                                        DropDownList1.Items.Add("0" + cnt.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(cnt.ToString());
                                    }
                                }
                                tc.Controls.Add(DropDownList1);

                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "To_MM_" + field_name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Font.Size = Font_Size;
                                for (int cnt = 0; cnt < 60; cnt++)
                                {
                                    if (cnt < 10)
                                    {
                                        DropDownList1.Items.Add("0" + cnt.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(cnt.ToString());
                                    }
                                }
                                tc.Controls.Add(DropDownList1);
                            }
                            // The To calendar mirrors the From calendar and targets the To_ box by
                            // ID.
                            CalendarExtender CalendarTo = new CalendarExtender();
                            CalendarTo.ID = "To_Calender_" + field_name;
                            CalendarTo.Enabled = true;
                            CalendarTo.Format = "dd/MM/yyyy";
                            CalendarTo.TargetControlID = "To_" + field_name;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarTo);

                            if (tableType == "Log")
                            {
                                CheckBox1 = new CheckBox();
                                CheckBox1.ID = "chk_" + field_name;
                                CheckBox1.Style["Position"] = "Static";
                                tc.Controls.Add(CheckBox1);
                            }
                        }
                        // The control cell is added even when Control_Type matches none of the
                        // known kinds. The label above it then still gets a cell below, keeping
                        // the columns aligned.
                        tr1.Cells.Add(tc);
                    }
                }
                t.Rows.Add(tr2);
                t.Rows.Add(tr1);

                // Advances the range by l fields, capping j at the row count so the last pair may
                // be narrower. With 8 fields and l of 3 in the Master layout, the pairs after the
                // first draw 1..3, then 4..6, then only 7.
                start += l;
                if (j+l <= paraDt.Rows.Count)
                {
                    j += l;
                }
                else
                {
                    j = paraDt.Rows.Count;
                }
            }
            // The table reaches the placeholder only after every row is built. An exception leaves
            // the placeholder without it, while calendar extenders already added to UpdatePanel1
            // stay there.
            paraPlaceHolder.Controls.Add(t);
        }
        catch (Exception ex)
        {
            // Errors are shown in lblMessage instead of propagating, so the rest of the page still
            // renders.
            lblMessage.Text = ex.Message;
            lblMessage.Visible = true;
        }
    }

    /// <summary>
    /// Handles changes on parent dropdowns. It reads the sender's Java_Script from Process_ plus
    /// the ToolTip for the selected process, and each non-empty line names a dependent field with
    /// the text "Target#query". Text box targets receive a single query result. Dropdown targets
    /// are refilled from the target's literal parent-child list or from a query, depending on the
    /// sender's By_Other_DB flag.
    /// </summary>
    private void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList a = (DropDownList)sender;
        // Stores the selection so GetTableFields can substitute it for [Condition] when the form
        // is rebuilt on later requests.
        ViewState["ddlSender"] = a.SelectedValue;
        // The Pid filter comes from the selected process, with quotes doubled. A ToolTip of
        // "Master" or "Log" picks the Process_Master or Process_Log table.
        string processId = Process_Name.SelectedValue.Replace("'", "''");
        // qry2 holds the sender's By_Other_DB as text. Converted to a boolean, it later decides
        // how dropdown targets are refilled.
        string qry2 = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + a.ToolTip.ToString() + " Where Pid = '" + processId + "' AND Field_Name = '" + a.ID + "'");
        string qry = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + a.ToolTip.ToString() + " WHERE Pid = '" + processId + "' AND Field_Name = '" + a.ID + "'");
        // Splitting on both CR and LF and dropping empty entries turns CRLF or LF breaks into one
        // entry per line.
        string[] lines = qry.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        foreach (string item in lines)
        {
            // statements[0] names the target field and statements[1] holds its query. Only the
            // text box branch and the query branch read statements[1].
            string[] statements = item.Split('#');
            string combo_value = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + a.ToolTip.ToString() + " WHERE Pid = '" + processId + "' AND Field_Name = '" + statements[0].ToString() + "'");
            string target = statements[0].ToString();
            string targetType = "";
            // The target is looked up in the placeholder that matches the sender's table type,
            // compared without regard to case.
            if (a.ToolTip.ToLower() == "master")
                targetType = PlaceHolder_Master.FindControl(target).GetType().ToString();
            else
                targetType = PlaceHolder_Log.FindControl(target).GetType().ToString();
            if (targetType == "System.Web.UI.WebControls.TextBox")
            {
                TextBox tb = (TextBox)Page.FindControl(target);
                if (tb != null)
                {
                    // Stored queries keep their quotes doubled, so '' is first turned back into '.
                    // [Condition] then receives the sender's value as an N'' literal with its own
                    // quotes doubled. For example, "WHERE Code=''A'' AND P=[Condition]" with
                    // selection 7 becomes "WHERE Code='A' AND P=N'7'".
                    String qry3 = statements[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + a.SelectedValue.Replace("'", "''") + "'");
                    // Tokens are filled as in GetTableFields, but without a catch, so a missing
                    // control or an empty selection throws out of the handler.
                    if (qry3.Contains("@@"))
                    {
                        string pattern = @"@@.*?.@@";
                        MatchCollection matches = Regex.Matches(qry3, pattern);
                        foreach (Match match in matches)
                        {
                            string conName = match.Value.Replace("@@", "");
                            string type = Page.FindControl(conName).GetType().ToString();

                            if (type == "System.Web.UI.WebControls.TextBox")
                            {
                                TextBox tbx = (TextBox)Page.FindControl(conName);
                                if (tbx != null)
                                {
                                    qry3 = qry3.Replace(match.Value, "'" + tbx.Text.Replace("'", "''") + "'");
                                }
                            }
                            else
                            {
                                DropDownList ddl = (DropDownList)Page.FindControl(conName);
                                qry3 = qry3.Replace(match.Value, "'" + ddl.SelectedItem.Text.Replace("'", "''") + "'");
                            }
                        }
                    }
                    // The text box shows the single value returned by the filled-in query.
                    tb.Text = FunctionClassObj.ExecuteScalarString(qry3);
                }
            }
            else//DropDownList
            {
                // The dropdown target is also left in the page-level DropDownList1 field.
                DropDownList ddl = DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(statements[0].ToString());
                // When the sender's By_Other_DB is false, the target's Combo_Value is a comma list
                // of parent-child pairs. Only children whose parent part equals the selection,
                // trimmed and compared without case, are kept. For example, "A-x, B-y, a-z" with
                // selection "A" gives --Select--, x and z.
                if (!Convert.ToBoolean(qry2))
                {
                    string[] _values = combo_value.Split(',');

                    // Empties the list item by item so the placeholder can go in at index 0.
                    while (ddl.Items.Count > 0)
                    {
                        ddl.Items.RemoveAt(0);
                    }

                    ddl.Items.Add("--Select--");
                    ddl.Items[0].Value = "";

                    foreach (string str in _values)
                    {
                        string[] _strings = str.Split('-');
                        if (_strings[0].ToLower().Trim() == a.SelectedValue.ToLower().Trim())
                        {
                            ddl.Items.Add(_strings[1].Trim());
                        }
                    }
                }
                else if (a.SelectedIndex != 0)
                {
                    // Query mode with a real selection, since index 0 is the placeholder. The
                    // target is rebuilt from the query result.
                    String selected_Value = ddl.SelectedValue;
                    ddl.Items.Clear();
                    // AppendDataBoundItems makes DataBind add rows after existing items instead of
                    // replacing them, which keeps the placeholder inserted below.
                    ddl.AppendDataBoundItems = true;
                    ddl.Items.Add("--Select--");
                    ddl.Items[0].Value = selected_Value;
                    // Applies the same quote unescaping and [Condition] substitution as for text
                    // box targets.
                    String qry4 = statements[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + a.SelectedValue.Replace("'", "''") + "'");
                    if (qry4.Contains("@@"))
                    {
                        string pattern = @"@@.*?.@@";
                        MatchCollection matches = Regex.Matches(qry4, pattern);
                        foreach (Match match in matches)
                        {
                            string conName = match.Value.Replace("@@", "");
                            string type = Page.FindControl(conName).GetType().ToString();

                            if (type == "System.Web.UI.WebControls.TextBox")
                            {
                                TextBox tb = (TextBox)Page.FindControl(conName);
                                if (tb != null)
                                {
                                    qry4 = qry4.Replace(match.Value, "'" + tb.Text.Replace("'", "''") + "'");
                                }
                            }
                            else
                            {
                                DropDownList ddlx = (DropDownList)Page.FindControl(conName);
                                qry4 = qry4.Replace(match.Value, "'" + ddlx.SelectedItem.Text.Replace("'", "''") + "'");
                            }
                        }
                    }
                    // The first column of the result becomes the item values and the second the
                    // displayed text, so the query must return at least two columns.
                    dtTemp = FunctionClassObj.GetData(qry4);
                    ddl.Items.Clear();
                    ddl.DataSource = dtTemp;
                    ddl.DataTextField = dtTemp.Columns[1].ToString();
                    ddl.DataValueField = dtTemp.Columns[0].ToString();
                    try
                    {
                        // The placeholder carries "--Select--" as its value here, unlike the empty
                        // value in the other branches. Binding errors are swallowed, leaving
                        // whatever items were added before the failure.
                        ddl.Items.Insert(0, "--Select--");
                        ddl.Items[0].Value = "--Select--";
                        ddl.DataBind();
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // When the sender is back on its placeholder, the dependent list is reset to
                    // just "--Select--" with an empty value.
                    ddl.Items.Clear();
                    ddl.Items.Add("--Select--");
                    ddl.Items[0].Value = "";
                }
            }
        }
    }
}
