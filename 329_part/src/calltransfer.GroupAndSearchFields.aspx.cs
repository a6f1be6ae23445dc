/*
 * Shows, hides and builds field controls on a call-handling page whose fields come from
 * Process_Master configuration rows. Group buttons, and the "ddl"-prefixed dropdowns paired with
 * them, expand or collapse every field of one group. A field shows only when its Group_Value
 * matches the dropdown's selection or is empty, and the open state is written to the G_Open column
 * of the group table held in ViewState["Process_Master"]. A cascading dropdown handler reads
 * per-field script lines and either fills a target text box from a query or refills a target
 * dropdown. GetSearchFields lays out a search grid in PlaceHolder1, and btnStop_Click clears call
 * state before leaving the page. All handlers share the members Button1, DropDownList1, TextBox1,
 * dtTemp and dtProcessMaster, so each handler overwrites what the previous one left in them.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public partial class Calltransfer1 : MyDataPage
{
    /// <summary>
    /// Handles a change in a group's value dropdown. The button for that group is found by dropping
    /// the first three characters of the dropdown ID (for example ddlGrp1 gives Grp1), which
    /// mirrors the "ddl" + Button1.ID lookup in ButtonGroup_Click. If the group is collapsed, this
    /// expands it; otherwise it refreshes which fields are visible.
    /// </summary>
    public void Combobox_Values_SelectedIndexChanged(Object sender, EventArgs e)
    {
        // The shared DropDownList1 is reassigned to field dropdowns inside the loop, so after that
        // loop it no longer refers to the sender; MenuValue is captured first for this reason.
        DropDownList1 = (DropDownList)sender;
        string MenuValue = DropDownList1.SelectedValue;
        // This is a substring test on the ToolTip, not a list lookup. A selection of "A" passes
        // when the ToolTip is "AB,C", and an empty selected value always passes, because
        // Contains("") is true.
        if (DropDownList1.ToolTip.Contains(MenuValue))
        {
            // An ID shorter than three characters makes Substring throw
            // ArgumentOutOfRangeException. If the control found is not a Button, the cast throws;
            // if nothing is found, Button1 is null and the block is skipped.
            Button1 = (Button)Page.FindControl(DropDownList1.ID.Substring(3));
            if (Button1 != null)
            {
                // Holds one row per group, and column 0 holds the group name. It must already be
                // in ViewState, otherwise dtTemp is null and the loop throws.
                dtTemp = (DataTable)ViewState["Process_Master"];

                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // The button's ToolTip carries the group name. The same text filters the
                    // Group_Name in the query below.
                    if (dtTemp.Rows[i][0].ToString() == Button1.ToolTip)
                    {
                        // The group's fields are read again from the database on every event. Only
                        // rows with Agent_Visible = 1 are returned, in Order_No order, and the
                        // loop below walks them in that order.
                        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 AND Group_Name = '" + Button1.ToolTip + "' ORDER BY Order_No");
                        for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                        {
                            string Field_Description = dtProcessMaster.Rows[j]["Field_Description"].ToString();
                            string Field_Name = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                            string Field_Type = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                            string Control_Type = dtProcessMaster.Rows[j]["Control_Type"].ToString();
                            string Group_Value = dtProcessMaster.Rows[j]["Group_Value"].ToString();

                            // Visibility rule: with selection "Home", fields whose Group_Value is
                            // "Home" or empty are shown, and a field with Group_Value "Office" is
                            // hidden.
                            Boolean Visible = false;
                            if (MenuValue == Group_Value || string.IsNullOrEmpty(Group_Value))
                            {
                                Visible = true;
                            }

                            // The lblSAN label of each field is toggled whatever the field's
                            // Control_Type is, including types the chain below does not handle.
                            LabelSAN = (Label)Page.FindControl("lblSAN" + Field_Name);
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = Visible;
                            }

                            // Control_Type is compared as an exact string. A type not listed, such
                            // as "Check Box", keeps its current visibility here; only its lblSAN
                            // label changes.
                            if (Control_Type == "Text Box")
                            {
                                TextBox1 = (TextBox)Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = Visible;
                                }
                            }
                            else if (Control_Type == "Combo Box")
                            {
                                DropDownList1 = (DropDownList)Page.FindControl(Field_Name);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = Visible;
                                }
                            }
                            else if (Control_Type == "List Box")
                            {
                                ListBox1 = (ListBox)Page.FindControl(Field_Name);
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = Visible;
                                }
                            }
                            else if (Control_Type == "Radio Button")
                            {
                                RadioButtonList1 = (RadioButtonList)Page.FindControl(Field_Name);
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = Visible;
                                }
                            }
                            else if (Control_Type == "Date Time Picker")
                            {
                                // A date picker field is a plain text box. For Field_Type "Date
                                // Time", the hour (HH_) and minute (MM_) dropdowns are toggled
                                // with it.
                                TextBox1 = (TextBox)Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = Visible;
                                }
                                if (Field_Type == "Date Time")
                                {
                                    DropDownList1 = (DropDownList)Page.FindControl("HH_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = Visible;
                                    }
                                    DropDownList1 = (DropDownList)Page.FindControl("MM_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = Visible;
                                    }
                                }
                            }
                            else if (Control_Type == "Label")
                            {
                                // For a Label-type field, the field itself is a Label found by the
                                // bare Field_Name, separate from its lblSAN caption.
                                LabelSAN = (Label)Page.FindControl(Field_Name);
                                if (LabelSAN != null)
                                {
                                    LabelSAN.Visible = Visible;
                                }
                            }
                        }
                        // A collapsed group ("+") is expanded and recorded as G_Open "Yes", and
                        // the return ends the scan at that row. When the button already shows "-",
                        // nothing is recorded and the scan goes on to any later rows with the same
                        // group name.
                        if (Button1.Text == "+")
                        {
                            Button1.Text = "-";
                            dtTemp.Rows[i]["G_Open"] = "Yes";
                            // AcceptChanges commits the G_Open edit, so the row's state goes back
                            // to Unchanged.
                            dtTemp.AcceptChanges();
                            return;
                        }
                    }
                }
            }
        }
    }





    /// <summary>
    /// Toggles a group open or closed. When no "ddl" + ID dropdown exists, MenuValue stays empty.
    /// An empty MenuValue equals an empty Group_Value, so expanding then shows only the fields with
    /// an empty Group_Value and hides every field tied to a value.
    /// </summary>
    private void ButtonGroup_Click(Object sender, EventArgs e)
    {
        Button1 = (Button)sender;
        if (Button1 != null)
        {
            string MenuValue = string.Empty;
            DropDownList ddl = (DropDownList)Page.FindControl("ddl" + Button1.ID);
            if (ddl != null)
            {
                MenuValue = ddl.SelectedValue;
            }
            // This is the same group table used by Combobox_Values_SelectedIndexChanged. G_Open
            // written here is what that handler and later requests read.
            dtTemp = (DataTable)ViewState["Process_Master"];

            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {

                if (dtTemp.Rows[i][0].ToString() == Button1.ToolTip)
                {
                    dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 AND Group_Name = '" + Button1.ToolTip + "' ORDER BY Order_No");
                    // "-" marks an open group. The collapse path hides each field without checking
                    // Group_Value, then flips the button to "+".
                    if (Button1.Text == "-")
                    {
                        for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                        {
                            string Field_Description = dtProcessMaster.Rows[j]["Field_Description"].ToString();
                            string Field_Name = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                            string Field_Type = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                            string Control_Type = dtProcessMaster.Rows[j]["Control_Type"].ToString();



                            // This collapse loop has no "Label" branch. For a Label-type field,
                            // only its lblSAN caption is hidden here; the field's own Label keeps
                            // its visibility.
                            LabelSAN = (Label)Page.FindControl("lblSAN" + Field_Name);
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = false;
                            }

                            if (Control_Type == "Text Box")
                            {
                                TextBox1 = (TextBox)Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = false;
                                }
                            }
                            else if (Control_Type == "Combo Box")
                            {
                                DropDownList1 = (DropDownList)Page.FindControl(Field_Name);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = false;
                                }
                            }
                            else if (Control_Type == "List Box")
                            {
                                ListBox1 = (ListBox)Page.FindControl(Field_Name);
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = false;
                                }
                            }
                            else if (Control_Type == "Radio Button")
                            {
                                RadioButtonList1 = (RadioButtonList)Page.FindControl(Field_Name);
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = false;
                                }
                            }
                            else if (Control_Type == "Date Time Picker")
                            {
                                TextBox1 = (TextBox)Page.FindControl(Field_Name);
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = false;
                                }
                                if (Field_Type == "Date Time")
                                {
                                    DropDownList1 = (DropDownList)Page.FindControl("HH_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = false;
                                    }
                                    DropDownList1 = (DropDownList)Page.FindControl("MM_" + Field_Name);
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = false;
                                    }
                                }
                            }
                        }
                        Button1.Text = "+";
                        dtTemp.Rows[i]["G_Open"] = "No";
                        dtTemp.AcceptChanges();
                        // The break stops at the first matching group row, so any later rows with
                        // the same name are not touched.
                        break;
                    }

                    // Reached whenever the button text is not "-", which is normally "+". This
                    // path expands the group using the same Group_Value rule as the dropdown
                    // handler.
                    for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
                    {
                        string Field_Description = dtProcessMaster.Rows[j]["Field_Description"].ToString();
                        string Field_Name = dtProcessMaster.Rows[j]["Field_Name"].ToString();
                        string Field_Type = dtProcessMaster.Rows[j]["Field_Type"].ToString();
                        string Control_Type = dtProcessMaster.Rows[j]["Control_Type"].ToString();
                        string Group_Value = dtProcessMaster.Rows[j]["Group_Value"].ToString();

                        Boolean Visible = false;
                        if (MenuValue == Group_Value || string.IsNullOrEmpty(Group_Value))
                        {
                            Visible = true;
                        }


                        LabelSAN = (Label)Page.FindControl("lblSAN" + Field_Name);
                        if (LabelSAN != null)
                        {
                            LabelSAN.Visible = Visible;
                        }

                        if (Control_Type == "Text Box")
                        {
                            TextBox1 = (TextBox)Page.FindControl(Field_Name);
                            if (TextBox1 != null)
                            {
                                TextBox1.Visible = Visible;
                            }
                        }
                        else if (Control_Type == "Combo Box")
                        {
                            DropDownList1 = (DropDownList)Page.FindControl(Field_Name);
                            if (DropDownList1 != null)
                            {
                                DropDownList1.Visible = Visible;
                            }
                        }
                        else if (Control_Type == "List Box")
                        {
                            ListBox1 = (ListBox)Page.FindControl(Field_Name);
                            if (ListBox1 != null)
                            {
                                ListBox1.Visible = Visible;
                            }
                        }
                        else if (Control_Type == "Radio Button")
                        {
                            RadioButtonList1 = (RadioButtonList)Page.FindControl(Field_Name);
                            if (RadioButtonList1 != null)
                            {
                                RadioButtonList1.Visible = Visible;
                            }
                        }
                        else if (Control_Type == "Date Time Picker")
                        {
                            TextBox1 = (TextBox)Page.FindControl(Field_Name);
                            if (TextBox1 != null)
                            {
                                TextBox1.Visible = Visible;
                            }
                            if (Field_Type == "Date Time")
                            {
                                DropDownList1 = (DropDownList)Page.FindControl("HH_" + Field_Name);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = Visible;
                                }
                                DropDownList1 = (DropDownList)Page.FindControl("MM_" + Field_Name);
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = Visible;
                                }
                            }
                        }
                        else if (Control_Type == "Label")
                        {
                            LabelSAN = (Label)Page.FindControl(Field_Name);
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = Visible;
                            }
                        }
                    }
                    // The button text and G_Open are set after every field has been processed. If
                    // a cast above throws, neither is changed.
                    Button1.Text = "-";
                    dtTemp.Rows[i]["G_Open"] = "Yes";
                    dtTemp.AcceptChanges();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Drives dependent fields from a source dropdown. The source ToolTip gives the table name
    /// suffix (Process_&lt;ToolTip&gt;), and the source ID gives the Field_Name whose By_Other_DB
    /// and Java_Script columns are read. Each script line names a target field and how to refill
    /// it.
    /// </summary>
    public void DropDownList1_SelectedIndexChanged(Object sender, EventArgs e)
    {
        DropDownList SourceDropDown = (DropDownList)sender;

        string ByOtherDB = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + SourceDropDown.ToolTip.ToString() + " Where Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + SourceDropDown.ID + "'");

        string Java_Script = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + SourceDropDown.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + SourceDropDown.ID + "'");
        // The split uses each character of Environment.NewLine. With "\r\n", the text "A#x\r\nB#y"
        // gives "A#x", "", "B#y", and the blank entry is skipped below.
        string[] Lines = Java_Script.Split(Environment.NewLine.ToCharArray());
        foreach (string Line in Lines)
        {
            if (Line.Trim() == "")
            {
                continue;
            }
            string[] JavaScriptLine;
            // Each line has the form "<TargetField>#<query>". Only element 1 is used, so text
            // after a second '#' is dropped. A line with no '#' throws IndexOutOfRangeException
            // when element 1 is read.
            JavaScriptLine = Line.Split('#');
            // The target field's own Combo_Value is read here. It is used only by the static-list
            // branch, where each entry is a "parent-child" pair.
            string Combo_Value = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + SourceDropDown.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + JavaScriptLine[0].ToString() + "'");
            string TargetField = JavaScriptLine[0].ToString();
            // If the target control is missing, GetType is called on null and throws. Only the
            // exact TextBox type name counts as a text box; every other control type goes to the
            // dropdown branch.
            string PageControlTypeCheck = Page.FindControl(TargetField).GetType().ToString();
            if (PageControlTypeCheck == "System.Web.UI.WebControls.TextBox")
            {
                TextBox TargetControl1 = (TextBox)Page.FindControl(TargetField);
                if (TargetControl1 != null)
                {
                    // Doubled quotes stored in the query become single quotes. [Condition] becomes
                    // N'<selected value>' with quotes doubled, so a selection of O'Neil is
                    // inserted as N'O''Neil'.
                    string SelectSQL = JavaScriptLine[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + SourceDropDown.SelectedValue.Replace("'", "''") + "'");
                    if (SelectSQL.Contains("@@"))
                    {
                        // The lazy pattern matches each @@name@@ token that has at least one
                        // character between the markers. For "a=@@City@@ AND b=@@Zip@@", it yields
                        // @@City@@ and @@Zip@@, and each is replaced by the quoted value of that
                        // control.
                        string patternfrom = "@@.*?.@@";
                        MatchCollection matchesfrom = Regex.Matches(SelectSQL, patternfrom);
                        foreach (Match matchfrom in matchesfrom)
                        {
                            string str = matchfrom.Value.Replace("@@", "");
                            // A token naming a control that is not a TextBox is cast to
                            // DropDownList, and its selected item text is used. Any other control
                            // type throws InvalidCastException.
                            string PageControlType = Page.FindControl(str).GetType().ToString();
                            if (PageControlType == "System.Web.UI.WebControls.TextBox")
                            {
                                TextBox textBoxC = (TextBox)Page.FindControl(str);
                                if (textBoxC != null)
                                {
                                    // Replace swaps every copy of the token at once. A repeated
                                    // token found later in the match list then has nothing left to
                                    // replace.
                                    SelectSQL = SelectSQL.Replace(matchfrom.Value, "'" + textBoxC.Text.Replace("'", "''") + "'");
                                }
                            }
                            else
                            {
                                DropDownList ddl = (DropDownList)Page.FindControl(str);
                                SelectSQL = SelectSQL.Replace(matchfrom.Value, "'" + ddl.SelectedItem.Text.Replace("'", "''") + "'");
                            }
                        }
                    }
                    TargetControl1.Text = FunctionClassObj.ExecuteScalarString(SelectSQL);
                }
            }
            else
            {
                // Dropdown targets are looked up inside PlaceHolder_Log, while the type check
                // above searched the whole Page.
                DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(JavaScriptLine[0].ToString());
                // Static-list mode keeps only the Combo_Value pairs whose parent matches the
                // selection, ignoring case and outer spaces. With "A-x,B-y,a-z" and selection "A",
                // the result is "--Select--", "x", "z". An entry with no '-' throws when Temp[1]
                // is read.
                if (!Convert.ToBoolean(ByOtherDB))
                {
                    string[] Items = Combo_Value.Split(',');
                    while (DropDownList1.Items.Count > 0)
                    {
                        DropDownList1.Items.RemoveAt(0);
                    }
                    // The placeholder gets an empty value, so a submitted form can tell that no
                    // choice was made.
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items[0].Value = "";
                    foreach (String Item in Items)
                    {
                        string[] Temp = Item.Split('-');
                        if (Temp[0].ToLower().Trim() == SourceDropDown.SelectedValue.ToLower().Trim())
                        {
                            DropDownList1.Items.Add(Temp[1].Trim());
                        }
                    }
                }
                else
                {
                    // Index 0 is the source's "--Select--" placeholder. Choosing it resets the
                    // target to a bare placeholder instead of running the query.
                    if (SourceDropDown.SelectedIndex != 0)
                    {
                        string ClickedValue = DropDownList1.SelectedValue;
                        DropDownList1.Items.Clear();
                        DropDownList1.AppendDataBoundItems = true;
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = ClickedValue;
                        // The query text is prepared exactly as in the text box branch above:
                        // quotes restored, [Condition] filled in, and @@ tokens replaced.
                        string SelectSql = JavaScriptLine[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + SourceDropDown.SelectedValue.Replace("'", "''") + "'");
                        if (SelectSql.Contains("@@"))
                        {
                            string patternfrom = "@@.*?.@@";
                            MatchCollection matchesfrom = Regex.Matches(SelectSql, patternfrom);
                            foreach (Match matchfrom in matchesfrom)
                            {
                                string str = matchfrom.Value.Replace("@@", "");
                                string PageControlType = Page.FindControl(str).GetType().ToString();
                                if (PageControlType == "System.Web.UI.WebControls.TextBox")
                                {
                                    TextBox textBoxC = (TextBox)Page.FindControl(str);
                                    if (textBoxC != null)
                                    {
                                        SelectSql = SelectSql.Replace(matchfrom.Value, "'" + textBoxC.Text.Replace("'", "''") + "'");
                                    }
                                }
                                else
                                {
                                    DropDownList ddl = (DropDownList)Page.FindControl(str);
                                    SelectSql = SelectSql.Replace(matchfrom.Value, "'" + ddl.SelectedItem.Text.Replace("'", "''") + "'");
                                }
                            }
                        }

                        // The query result must have at least two columns. Column 0 becomes each
                        // item's value and column 1 its text; with fewer columns, Columns[1]
                        // throws.
                        dtTemp = FunctionClassObj.GetData(SelectSql);
                        DropDownList1.Items.Clear();
                        DropDownList1.DataSource = dtTemp;
                        DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
                        DropDownList1.DataValueField = dtTemp.Columns[0].ToString();
                        // AppendDataBoundItems was set to true above, so DataBind adds the query
                        // rows after the inserted "--Select--" item instead of replacing it. Any
                        // exception during the insert or the bind is discarded, and the list keeps
                        // whatever items it already had.
                        try
                        {
                            DropDownList1.Items.Insert(0, "--Select--");
                            DropDownList1.Items[0].Value = "--Select--";
                            DropDownList1.DataBind();
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else
                    {
                        // The empty placeholder value matches the one used in static-list mode.
                        DropDownList1.Items.Clear();

                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                    }
                }
            }
        }
    }
    // Search Panel
    public void GetSearchFields(DataTable paraDt, int l, int Font_Size)
    {
        // Builds the search grid from paraDt, placing l fields per grid row, each as a caption row
        // above an input row. k is the first field index of the current batch, iRowsToProcess is
        // its end (exclusive), and q is the number of batches. For 7 fields and l = 3, q is 3 and
        // the batches are [0,3), [3,6) and [6,7). An l of 0 reaches the division and throws
        // DivideByZeroException.
        int q, k, iRowsToProcess;
        Table table1 = new Table();

        table1.Style["class"] = "border";
        table1.CellPadding = 1;
        table1.CellSpacing = 0;
        table1.BorderWidth = 0;

        // r1 holds the captions and r holds the inputs. The fixed Master ID and Phone No search
        // boxes come first, ahead of the configured fields.
        TableRow r = new TableRow();
        TableRow r1 = new TableRow();
        TableCell c = new TableCell();
        c.Text = "Master ID :";
        c.Font.Bold = true;
        c.HorizontalAlign = HorizontalAlign.Left;
        c.Font.Size = Font_Size;
        r1.Cells.Add(c);


        c = new TableCell();
        c.HorizontalAlign = HorizontalAlign.Left;
        c.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Master_Id";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;


        r.Cells.Add(c);
        c.Controls.Add(TextBox1);
        table1.Rows.Add(r1);
        table1.Rows.Add(r);

        c = new TableCell();
        c.Text = "Phone No :";
        c.Font.Bold = true;
        c.HorizontalAlign = HorizontalAlign.Left;
        c.Font.Size = Font_Size;
        r1.Cells.Add(c);


        c = new TableCell();
        c.HorizontalAlign = HorizontalAlign.Left;
        c.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;


        r.Cells.Add(c);
        c.Controls.Add(TextBox1);
        table1.Rows.Add(r1);
        table1.Rows.Add(r);

        k = 0;
        if (paraDt.Rows.Count < l)
        {
            q = iRowsToProcess = paraDt.Rows.Count;
        }
        else
        {
            iRowsToProcess = l;
            q = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0)
            {
                q++;
            }

        }
        // Each pass adds one caption row and one input row for the fields from k up to
        // iRowsToProcess.
        for (int i = 0; i < q; i++)
        {
            r = new TableRow();
            r1 = new TableRow();
            for (int j = k; j < iRowsToProcess; j++)
            {

                string Field_Description = paraDt.Rows[j]["Field_Description"].ToString();
                // The "Search_" prefix keeps these IDs apart from the data-entry controls that the
                // group handlers find by the bare Field_Name.
                string Field_Name = "Search_" + paraDt.Rows[j]["Field_Name"].ToString();
                string Control_Type = paraDt.Rows[j]["Control_Type"].ToString();
                int Control_Width = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Width"].ToString());
                int Control_Lines = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Lines"].ToString());
                // These conversions run for every row. Agent_Editable text other than "True" or
                // "False" throws FormatException, and a DBNull By_Other_DB throws
                // InvalidCastException.
                Boolean Agent_Editable = Convert.ToBoolean(paraDt.Rows[j]["Agent_Editable"].ToString());
                string Default_Value = paraDt.Rows[j]["Default_Value"].ToString();
                string Combo_Value = paraDt.Rows[j]["Combo_Value"].ToString();

                string Field_Type = paraDt.Rows[j]["Field_Type"].ToString();
                Boolean ByOtherDB = Convert.ToBoolean(paraDt.Rows[j]["By_Other_DB"]);

                c = new TableCell();
                c.Text = Field_Description + ":";
                c.Font.Bold = true;
                c.Font.Size = Font_Size;
                c.HorizontalAlign = HorizontalAlign.Left;

                r1.Cells.Add(c);

                c = new TableCell();
                c.HorizontalAlign = HorizontalAlign.Left;
                c.VerticalAlign = VerticalAlign.Top;

                // A Decimal field becomes a From_/To_ pair of 50-pixel text boxes for a range
                // search, whatever its Control_Type is.
                if (Field_Type == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + Field_Name;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    c.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + Field_Name;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    c.Controls.Add(TextBox1);

                    r.Cells.Add(c);
                }
                else
                {

                    if (Control_Type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = Field_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        c.Controls.Add(TextBox1);
                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = Field_Name;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = Font_Size;

                        // A Combo_Value that contains '#' adds no items here, and the dropdown is
                        // left empty.
                        if (!Combo_Value.Contains("#"))
                        {
                            if (ByOtherDB)
                            {
                                BindDropDown(ref DropDownList1, Combo_Value);
                            }
                            else
                            {
                                // Entries are not trimmed, so "A, B" adds "A" and " B" after the
                                // empty-valued placeholder.
                                string[] Items = Combo_Value.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (String Item in Items)
                                {
                                    DropDownList1.Items.Add(Item);
                                }
                            }
                        }
                        c.Controls.Add(DropDownList1);
                    }
                    else if (Control_Type == "List Box")
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = Field_Name;
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = Font_Size;
                        if (ByOtherDB)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                        }
                        else
                        {
                            // A list box gets no placeholder; only the comma entries are added.
                            string[] Items = Combo_Value.Split(',');
                            foreach (String Item in Items)
                            {
                                ListBox1.Items.Add(Item);
                            }
                        }
                        c.Controls.Add(ListBox1);
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = Field_Name;
                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = Font_Size;
                        string[] Items = Combo_Value.Split(',');
                        foreach (String Item in Items)
                        {
                            RadioButtonList1.Items.Add(Item);
                        }
                        // Split always returns at least one element, so Items[0] exists even when
                        // Combo_Value is empty (a single blank item). The first option therefore
                        // starts selected.
                        RadioButtonList1.Items[0].Selected = true;

                        c.Controls.Add(RadioButtonList1);
                    }
                    else if (Control_Type == "Check Box")
                    {
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = Field_Name;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        c.Controls.Add(CheckBox1);
                    }
                    else if (Control_Type == "Date Time Picker")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = Field_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        c.Controls.Add(TextBox1);

                        // The calendar extender targets the text box through its ID, Field_Name,
                        // which is why it is placed in the same cell. Dates are entered in
                        // dd/MM/yyyy format.
                        AjaxControlToolkit.CalendarExtender cal1 = new AjaxControlToolkit.CalendarExtender();
                        cal1.ID = "Calender_" + Field_Name;
                        cal1.Enabled = true;
                        cal1.Format = "dd/MM/yyyy";
                        cal1.TargetControlID = Field_Name;
                        c.Controls.Add(cal1);
                    }
                    // For non-Decimal fields, the cell is added even when Control_Type is not
                    // recognized. The empty cell keeps captions and inputs in matching columns.
                    r.Cells.Add(c);
                }
            }

            table1.Rows.Add(r1);
            table1.Rows.Add(r);
            // Move to the next batch, capping the end at the row count. In the 7-field example,
            // the end moves 3, then 6, then 7.
            k = k + l;
            if (iRowsToProcess + l <= paraDt.Rows.Count)
            {
                iRowsToProcess = iRowsToProcess + l;
            }
            else
            {
                iRowsToProcess = paraDt.Rows.Count;
            }
        }
        // The finished table is added to PlaceHolder1.
        PlaceHolder1.Controls.Add(table1);
    }



    /// <summary>
    /// Acts only when no Phone_No is in session or the call mode label reads "alternateno";
    /// otherwise the click does nothing. The chained assignment sets every listed session key to
    /// null.
    /// </summary>
    protected void btnStop_Click(object sender, EventArgs e)
    {
        if (Session["Phone_No"] == null || lblCallMode.Text == "alternateno")
        {
            Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
            // Resets the call columns of this extension's row, with SrNo set to 0. Quotes in the
            // extension number are doubled before it is placed in the statement.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Unique_Id = NULL,SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            // Passing true ends the current response after the redirect header is written, so no
            // code after this line runs.
            Response.Redirect("CallWaiting.aspx", true);
        }
    }
}
