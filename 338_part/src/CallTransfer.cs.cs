/*
 * Drives a call-handling page whose input fields are described by rows of Process_Master and
 * per-process tables instead of fixed markup. GetSearchFields builds a search form from field
 * rows. The group button and group selector handlers show or hide a group's controls, finding each
 * one by its Field_Name, and record whether the group is open in the G_Open column of the table
 * cached in ViewState under "Process_Master". DropDownList1_SelectedIndexChanged refills dependent
 * text boxes and dropdowns from per-field rules when a parent dropdown changes. btnStop_Click
 * clears call state and returns the agent to the waiting page. Quoted SQL values are escaped by
 * doubling single quotes, mostly through SqlText, and per-process table names are built by
 * ProcessTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Data.SqlClient;
using AjaxControlToolkit;
public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Holds the agent's extension number; btnStop_Click uses it to pick the Admin_Extention_Master
    /// row to reset.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox txtExtensionNo;
    /// <summary>
    /// Container searched for the dependent dropdowns refilled in
    /// DropDownList1_SelectedIndexChanged; text-box targets are looked up from the page instead.
    /// </summary>
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder_Log;
    /// <summary>
    /// When its text is "alternateno", btnStop_Click resets the call even while a phone number is
    /// still in session.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblCallMode;
    /// <summary>
    /// Its text is the process id (pid) that scopes every Process_Master and per-process table
    /// query in this class.
    /// </summary>
    protected System.Web.UI.WebControls.Label lblprocessid;
    protected System.Web.UI.WebControls.TextBox Phone_No;
    protected System.Web.UI.WebControls.Label DID_No;
    /// <summary>
    /// Receives the search table built by GetSearchFields.
    /// </summary>
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
    /// <summary>
    /// Field rows of the group being shown or hidden; each group query overwrites it, so it only
    /// reflects the most recent one.
    /// </summary>
    public DataTable dtProcessMaster;
    /// <summary>
    /// Scratch control references shared by the handlers below; each handler assigns them before
    /// use, so their values carry no meaning from one method to the next.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public Label LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    /// <summary>
    /// Runs when a group's selector dropdown changes. The dropdown's ID minus its first three
    /// characters names the group button, e.g. "ddlGroup1" gives "Group1", the reverse of the "ddl"
    /// + button ID lookup in ButtonGroup_Click. Fields of that group are shown when their
    /// Group_Value is blank or equals the new selection and hidden otherwise, and a closed group
    /// ("+") is switched to open.
    /// </summary>
    public void Combobox_Values_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The sender goes into the shared DropDownList1 field, which the loop below reassigns
        // while finding field controls, so TempValue keeps the selection.
        DropDownList1 = ((DropDownList)sender);

        string TempValue = DropDownList1.SelectedValue;
        // Only values listed in the dropdown's ToolTip trigger the update; an empty selection
        // passes because every string contains the empty string.
        if (DropDownList1.ToolTip.Contains(TempValue))
        {
            Button1 = ((Button)Page.FindControl(DropDownList1.ID.Substring(3)));
            if (Button1 != null)
            {
                // Cached group list: column 0 holds the group name matched against the button's
                // ToolTip, and G_Open records whether the group is expanded.
                dtTemp = ((DataTable)(ViewState["Process_Master"]));
                for (int iRow = 0; iRow < dtTemp.Rows.Count; iRow++)
                {
                    if (dtTemp.Rows[iRow][0].ToString() == Button1.ToolTip)
                    {
                        // Re-reads the group's agent-visible fields in Order_No order on every
                        // change rather than caching them.
                        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = '" + SqlText(this.lblprocessid.Text) + "' AND Agent_Visible = 1 AND Group_Name = '" + SqlText(Button1.ToolTip) + "' ORDER BY Order_No");

                        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                        {
                            string Field_Description = dtProcessMaster.Rows[i]["Field_Description"].ToString();
                            string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                            string Field_Type = dtProcessMaster.Rows[i]["Field_Type"].ToString();
                            string Control_Type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                            string Group_Value = dtProcessMaster.Rows[i]["Group_Value"].ToString();
                            bool Visible = false;
                            // Example: with selection "Yes", a field whose Group_Value is "Yes" or
                            // blank is shown and one with "No" is hidden.
                            if (TempValue == Group_Value || String.IsNullOrEmpty(Group_Value))
                            {
                                Visible = true;
                            }
                            // A field may have a caption label named "lblSAN" plus its Field_Name;
                            // it follows the field's visibility.
                            LabelSAN = ((Label)Page.FindControl("lblSAN" + Field_Name));
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = Visible;
                            }
                            // Control types not tested below, such as "Check Box", keep their
                            // current visibility.
                            if (Control_Type == "Text Box")
                            {
                                TextBox1 = ((TextBox)Page.FindControl(Field_Name));
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = Visible;
                                }
                            }
                            else if (Control_Type == "Combo Box")
                            {
                                DropDownList1 = ((DropDownList)Page.FindControl(Field_Name));
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = Visible;
                                }
                            }
                            else if (Control_Type == "List Box")
                            {
                                ListBox1 = ((ListBox)Page.FindControl(Field_Name));
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = Visible;
                                }
                            }
                            else if (Control_Type == "Radio Button")
                            {
                                RadioButtonList1 = ((RadioButtonList)Page.FindControl(Field_Name));
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = Visible;
                                }
                            }
                            else if (Control_Type == "Date Time Picker")
                            {
                                TextBox1 = ((TextBox)Page.FindControl(Field_Name));
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = Visible;
                                }
                                // Only Date Time fields have the hour and minute dropdowns named
                                // "HH_" and "MM_" plus the field name; for other field types only
                                // the picker's text box is handled.
                                if (Field_Type == "Date Time") //date time
                                {
                                    DropDownList1 = ((DropDownList)Page.FindControl("HH_" + Field_Name));
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = Visible;
                                    }
                                    DropDownList1 = ((DropDownList)Page.FindControl("MM_" + Field_Name));
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = Visible;
                                    }
                                }
                            }
                            else if (Control_Type == "Label")
                            {
                                LabelSAN = ((Label)Page.FindControl(Field_Name));
                                if (LabelSAN != null)
                                {
                                    LabelSAN.Visible = Visible;
                                }
                            }
                        }
                        // An already open group ("-") keeps its state and the loop goes on to
                        // later rows; a closed one is marked open and the method stops at the
                        // first match.
                        if (Button1.Text == "+")
                        {
                            Button1.Text = "-";
                            dtTemp.Rows[iRow]["G_Open"] = "Yes";
                            // The row belongs to the same DataTable object held in ViewState, so
                            // the new G_Open value is saved with the page state; AcceptChanges
                            // marks the edit as committed.
                            dtTemp.AcceptChanges();
                            return;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Toggles a field group: the button's Text is "-" while the group is open and "+" while
    /// closed, and its ToolTip holds the group name. Closing hides every field of the group;
    /// opening shows fields filtered by the companion dropdown "ddl" + button ID, in the same way
    /// as Combobox_Values_SelectedIndexChanged.
    /// </summary>
    private void ButtonGroup_Click(object sender, EventArgs e)
    {
        Button1 = ((Button)sender);
        if (Button1 != null)
        {
            string TempValue = string.Empty;
            DropDownList ddlTemp = ((DropDownList)Page.FindControl("ddl" + Button1.ID));
            if (ddlTemp != null)
            {
                // Without a companion dropdown the selection stays empty, so on opening only
                // fields with a blank Group_Value are shown.
                TempValue = ddlTemp.SelectedValue;
            }
            dtTemp = ((DataTable)(ViewState["Process_Master"]));
            for (int iRow = 0; iRow < dtTemp.Rows.Count; iRow++)
            {
                if (dtTemp.Rows[iRow][0].ToString() == Button1.ToolTip)
                {
                    // Same agent-visible, Order_No-ordered field query as the selector handler,
                    // run for both opening and closing.
                    dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = '" + SqlText(this.lblprocessid.Text) + "' AND Agent_Visible = 1 AND Group_Name = '" + SqlText(Button1.ToolTip) + "' ORDER BY Order_No");

                    // Collapse path: hides fields without checking Group_Value, sets the button to
                    // "+", stores G_Open "No" and returns.
                    if (Button1.Text == "-")
                    {
                        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                        {
                            string Field_Description = dtProcessMaster.Rows[i]["Field_Description"].ToString();
                            string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                            string Field_Type = dtProcessMaster.Rows[i]["Field_Type"].ToString();
                            string Control_Type = dtProcessMaster.Rows[i]["Control_Type"].ToString();



                            LabelSAN = ((Label)Page.FindControl("lblSAN" + Field_Name));
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = false;
                            }
                            if (Control_Type == "Text Box")
                            {
                                TextBox1 = ((TextBox)Page.FindControl(Field_Name));
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = false;
                                }
                            }
                            else if (Control_Type == "Combo Box")
                            {
                                DropDownList1 = ((DropDownList)Page.FindControl(Field_Name));
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = false;
                                }
                            }
                            else if (Control_Type == "List Box")
                            {
                                ListBox1 = ((ListBox)Page.FindControl(Field_Name));
                                if (ListBox1 != null)
                                {
                                    ListBox1.Visible = false;
                                }
                            }
                            else if (Control_Type == "Radio Button")
                            {
                                RadioButtonList1 = ((RadioButtonList)Page.FindControl(Field_Name));
                                if (RadioButtonList1 != null)
                                {
                                    RadioButtonList1.Visible = false;
                                }
                            }
                            else if (Control_Type == "Date Time Picker")
                            {
                                TextBox1 = ((TextBox)Page.FindControl(Field_Name));
                                if (TextBox1 != null)
                                {
                                    TextBox1.Visible = false;
                                }
                                if (Field_Type == "Date Time") //date time
                                {
                                    DropDownList1 = ((DropDownList)Page.FindControl("HH_" + Field_Name));
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = false;
                                    }
                                    DropDownList1 = ((DropDownList)Page.FindControl("MM_" + Field_Name));
                                    if (DropDownList1 != null)
                                    {
                                        DropDownList1.Visible = false;
                                    }
                                }
                            }
                        }
                        Button1.Text = "+";
                        dtTemp.Rows[iRow]["G_Open"] = "No";
                        dtTemp.AcceptChanges();
                        return;
                    }
                    // Expand path, reached when the button's text is anything other than "-".
                    for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                    {
                        string Field_Description = dtProcessMaster.Rows[i]["Field_Description"].ToString();
                        string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                        string Field_Type = dtProcessMaster.Rows[i]["Field_Type"].ToString();
                        string Control_Type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                        string Group_Value = dtProcessMaster.Rows[i]["Group_Value"].ToString();
                        bool Visible = false;
                        if (TempValue == Group_Value || String.IsNullOrEmpty(Group_Value))
                        {
                            Visible = true;
                        }
                        LabelSAN = ((Label)Page.FindControl("lblSAN" + Field_Name));
                        if (LabelSAN != null)
                        {
                            LabelSAN.Visible = Visible;
                        }
                        if (Control_Type == "Text Box")
                        {
                            TextBox1 = ((TextBox)Page.FindControl(Field_Name));
                            if (TextBox1 != null)
                            {
                                TextBox1.Visible = Visible;
                            }
                        }
                        else if (Control_Type == "Combo Box")
                        {
                            DropDownList1 = ((DropDownList)Page.FindControl(Field_Name));
                            if (DropDownList1 != null)
                            {
                                DropDownList1.Visible = Visible;
                            }
                        }
                        else if (Control_Type == "List Box")
                        {
                            ListBox1 = ((ListBox)Page.FindControl(Field_Name));
                            if (ListBox1 != null)
                            {
                                ListBox1.Visible = Visible;
                            }
                        }
                        else if (Control_Type == "Radio Button")
                        {
                            RadioButtonList1 = ((RadioButtonList)Page.FindControl(Field_Name));
                            if (RadioButtonList1 != null)
                            {
                                RadioButtonList1.Visible = Visible;
                            }
                        }
                        else if (Control_Type == "Date Time Picker")
                        {
                            TextBox1 = ((TextBox)Page.FindControl(Field_Name));
                            if (TextBox1 != null)
                            {
                                TextBox1.Visible = Visible;
                            }
                            if (Field_Type == "Date Time") //date time
                            {
                                DropDownList1 = ((DropDownList)Page.FindControl("HH_" + Field_Name));
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = Visible;
                                }
                                DropDownList1 = ((DropDownList)Page.FindControl("MM_" + Field_Name));
                                if (DropDownList1 != null)
                                {
                                    DropDownList1.Visible = Visible;
                                }
                            }
                        }
                        else if (Control_Type == "Label")
                        {
                            LabelSAN = ((Label)Page.FindControl(Field_Name));
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = Visible;
                            }
                        }
                    }
                    // Marks the group open and stops at the first row whose name matches.
                    Button1.Text = "-";
                    dtTemp.Rows[iRow]["G_Open"] = "Yes";
                    dtTemp.AcceptChanges();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Handles a change of a dropdown whose ToolTip names the per-process table suffix and whose ID
    /// is a Field_Name in that table. The field's Java_Script column holds dependency rules, one
    /// per line, each "TargetField#Query", and every target is refilled from the new selection. The
    /// new modifier hides an inherited member of the same name.
    /// </summary>
    public new void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList ddlTemp = ((DropDownList)sender);
        // By_Other_DB is read for the parent field, not the target; for dropdown targets it picks
        // between the target's Combo_Value list (false) and running the rule's query (true).
        string tempo = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM " + ProcessTable(ddlTemp.ToolTip.ToString()) + " Where Pid = '" + SqlText(lblprocessid.Text) + "' AND Field_Name = '" + SqlText(ddlTemp.ID) + "'");
        string JS = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM " + ProcessTable(ddlTemp.ToolTip.ToString()) + " WHERE Pid = '" + SqlText(lblprocessid.Text) + "' AND Field_Name = '" + SqlText(ddlTemp.ID) + "'");
        // Splitting on the characters of Environment.NewLine breaks on CR and LF separately, so a
        // CRLF pair yields an empty entry, which the blank check below skips.
        string[] arr = (JS.Split(System.Environment.NewLine.ToCharArray()));
        foreach (string jz in arr)
        {
            if (jz.Trim() == "")
            {
                continue;
            }
            // arrJs[0] is the target control ID and arrJs[1] the SQL text used to fill it.
            string[] arrJs = jz.Split('#');

            // The target's own Combo_Value, used only by the list branch below when By_Other_DB is
            // false.
            string ComboValue = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM " + ProcessTable(ddlTemp.ToolTip.ToString()) + " WHERE Pid = '" + SqlText(lblprocessid.Text) + "' AND Field_Name = '" + SqlText(arrJs[0].ToString()) + "'");
            string FName = arrJs[0].ToString();
            // The target is identified by its runtime type name; anything other than a TextBox is
            // treated as a DropDownList.
            string FType = Page.FindControl(FName).GetType().ToString();
            if (FType == "System.Web.UI.WebControls.TextBox")
            {
                TextBox TextBoxTarget = ((TextBox)Page.FindControl(FName));
                if (TextBoxTarget != null)
                {
                    // Doubled quotes in the stored query collapse to single quotes, and the
                    // [Condition] token becomes the escaped selection as an N'' Unicode literal;
                    // e.g. selection A'B gives N'A''B'.
                    string q = arrJs[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + SqlText(ddlTemp.SelectedValue) + "'"); ;
                    if (q.Contains("@@"))
                    {
                        // The lazy pattern matches each @@name@@ token with at least one character
                        // between the markers; e.g. "WHERE City = @@ddlCity@@" yields Par1
                        // "ddlCity", and the token is replaced by that control's quoted value.
                        string exExpression = "@@.*?.@@";
                        foreach (Match par in Regex.Matches(q, exExpression))
                        {
                            string Par1 = par.Value.Replace("@@", "");
                            string FType1 = Page.FindControl(Par1).GetType().ToString();
                            if (FType1 == "System.Web.UI.WebControls.TextBox")
                            {
                                TextBox TextBox1 = ((TextBox)Page.FindControl(Par1));
                                if (TextBox1 != null)
                                {
                                    // Text-box values are quoted with single quotes doubled
                                    // inline; dropdown values use their selected item's text,
                                    // escaped through SqlText.
                                    q = q.Replace(par.Value, "'" + TextBox1.Text.Replace("'", "''") + "'");
                                }
                            }
                            else
                            {
                                DropDownList DropDownList1 = ((DropDownList)Page.FindControl(Par1));
                                q = q.Replace(par.Value, "'" + SqlText(DropDownList1.SelectedItem.Text) + "'");
                            }
                        }
                    }
                    // The scalar result of the finished query becomes the text box's text.
                    TextBoxTarget.Text = FunctionClassObj.ExecuteScalarString(q);
                }
            }
            else
            {
                // Dropdown targets are looked up inside PlaceHolder_Log, unlike text-box targets,
                // which come from the page.
                DropDownList1 = ((DropDownList)(PlaceHolder_Log.FindControl(arrJs[0].ToString())));
                // Convert.ToBoolean accepts "True" or "False" in any case, and a null string gives
                // false.
                if (!Convert.ToBoolean(tempo))
                {
                    // Combo_Value holds comma-separated "parent-child" pairs; only children whose
                    // parent equals the selection, ignoring case and surrounding spaces, are kept.
                    // Example: "A-1,A-2,B-3" with "a" selected gives --Select--, 1, 2.
                    string[] arrCV = ComboValue.Split(',');
                    while (DropDownList1.Items.Count > 0)
                    {
                        DropDownList1.Items.RemoveAt(0);
                    }
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items[0].Value = "";
                    foreach (string h1 in arrCV)
                    {
                        string[] arrDynamicJS = h1.Split('-');
                        if (arrDynamicJS[0].ToLower().Trim() == ddlTemp.SelectedValue.ToLower().Trim())
                        {
                            DropDownList1.Items.Add(arrDynamicJS[1].Trim());
                        }
                    }
                }
                else
                {
                    // Index 0 is treated as the placeholder, so choosing it resets the target to a
                    // lone --Select-- item instead of running the query.
                    if (ddlTemp.SelectedIndex != 0)
                    {
                        // The placeholder built here is removed by the Items.Clear before binding;
                        // what stays is AppendDataBoundItems = true, which keeps the --Select--
                        // item inserted at index 0 when DataBind adds the query rows.
                        string selValue = DropDownList1.SelectedValue;
                        DropDownList1.Items.Clear();
                        DropDownList1.AppendDataBoundItems = true;
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = selValue;

                        string q = arrJs[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + SqlText(ddlTemp.SelectedValue) + "'"); ;
                        if (q.Contains("@@"))
                        {
                            string exExpression = "@@.*?.@@";
                            foreach (Match par in Regex.Matches(q, exExpression))
                            {
                                string Par1 = par.Value.Replace("@@", "");
                                string FType1 = Page.FindControl(Par1).GetType().ToString();
                                if (FType1 == "System.Web.UI.WebControls.TextBox")
                                {
                                    TextBox TextBox1 = ((TextBox)Page.FindControl(Par1));
                                    if (TextBox1 != null)
                                    {
                                        q = q.Replace(par.Value, "'" + TextBox1.Text.Replace("'", "''") + "'");
                                    }
                                }
                                else
                                {
                                    DropDownList DropDownList1 = ((DropDownList)Page.FindControl(Par1));
                                    q = q.Replace(par.Value, "'" + SqlText(DropDownList1.SelectedItem.Text) + "'");
                                }
                            }
                        }
                        // Runs the query with every placeholder filled; its rows become the
                        // dropdown items.
                        dtTemp = FunctionClassObj.GetData(q);
                        DropDownList1.Items.Clear();
                        DropDownList1.DataSource = dtTemp;
                        // The query must return at least two columns: column 0 becomes each item's
                        // value and column 1 its text.
                        DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
                        DropDownList1.DataValueField = dtTemp.Columns[0].ToString();
                        // Exceptions raised while binding are caught and ignored, leaving whatever
                        // items the list holds; this placeholder's value is "--Select--" rather
                        // than the empty value used in the other branches.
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
                        DropDownList1.Items.Clear();
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                    }
                }
            }
        }
        // Queues a call to the client-side ShowHide function, registered with the ScriptManager
        // under key "ddl" so it also runs after a partial postback.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "ddl", "ShowHide();", true);
    }
    /// <summary>
    /// Builds the search form into PlaceHolder1: fixed Master ID and Phone No boxes, then one
    /// caption and one input per row of paraDt, laid out l fields per band. Each generated input ID
    /// is "Search_" plus the Field_Name, with "From_" or "To_" in front for decimal ranges, so
    /// entered values can be found again by ID. Font_Size is applied to every caption and input.
    /// </summary>
    public void GetSearchFields(DataTable paraDt, int l, int Font_Size)
    {
        // jM and kN are the start and exclusive end row indexes of the current band of fields, and
        // lO is the number of bands.
        int jM, kN, lO;

        Table tb2 = new Table();
        tb2.Style.Add("class", "border");
        tb2.CellPadding = 1;
        tb2.CellSpacing = 0;
        tb2.BorderWidth = 0;

        // tr1 carries captions and tr the inputs; the two fixed fields share this one pair of
        // rows.
        TableRow tr = new TableRow();
        TableRow tr1 = new TableRow();
        TableCell tc = new TableCell();

        tc.Text = "Master ID :";
        tc.Font.Bold = true;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.Font.Size = FontUnit.Parse(Font_Size.ToString());

        tr1.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Master_Id";
        TextBox1.Style.Add("Position", "Static");
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = FontUnit.Parse(Font_Size.ToString());
        TextBox1.BorderWidth = 1;
        tr.Cells.Add(tc);
        tc.Controls.Add(TextBox1);



        tb2.Rows.Add(tr1);
        tb2.Rows.Add(tr);


        tc = new TableCell();
        tc.Text = "Phone No :";
        tc.Font.Bold = true;
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.Font.Size = FontUnit.Parse(Font_Size.ToString());

        tr1.Cells.Add(tc);

        tc = new TableCell();
        tc.HorizontalAlign = HorizontalAlign.Left;
        tc.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style.Add("Position", "Static");
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = FontUnit.Parse(Font_Size.ToString());
        TextBox1.BorderWidth = 1;
        tr.Cells.Add(tc);
        tc.Controls.Add(TextBox1);

        tb2.Rows.Add(tr1);
        tb2.Rows.Add(tr);

        jM = 0;

        // The band count is the ceiling of fields / l. Example: 7 fields with l = 3 gives lO = 3
        // and bands 0-2, 3-5 and 6. Fewer fields than l give one band holding all of them, and no
        // fields give none. l must be positive, since l = 0 reaches the division and divides by
        // zero.
        if (paraDt.Rows.Count < l)
        {
            lO = kN = paraDt.Rows.Count;
        }
        else
        {
            kN = l;
            lO = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0)
                lO = lO + 1;
        }

        for (int rowCount = 0; rowCount < lO; rowCount++)
        {
            tr = new TableRow();
            tr1 = new TableRow();

            for (int i = jM; i < kN; i++)
            {
                string Field_Description = paraDt.Rows[i]["Field_Description"].ToString();
                // The prefix makes these IDs differ from the bare Field_Name IDs that the group
                // handlers look up.
                string Field_Name = "Search_" + paraDt.Rows[i]["Field_Name"].ToString();
                string Control_Type = paraDt.Rows[i]["Control_Type"].ToString();
                int Control_Width = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Width"].ToString());
                int Control_Lines = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Lines"].ToString());
                // Agent_Editable and By_Other_DB go through Convert.ToBoolean, so those columns
                // must hold booleans or the strings True and False.
                bool Agent_Editable = Convert.ToBoolean(paraDt.Rows[i]["Agent_Editable"].ToString());
                string Default_Value = paraDt.Rows[i]["Default_Value"].ToString();
                string Combo_Value = paraDt.Rows[i]["Combo_Value"].ToString();
                string Field_Type = paraDt.Rows[i]["Field_Type"].ToString();
                bool By_Other_DB = Convert.ToBoolean(paraDt.Rows[i]["By_Other_DB"]);
                tc = new TableCell();
                tc.Text = Field_Description + ":";
                tc.Font.Bold = true;
                tc.Font.Size = FontUnit.Parse(Font_Size.ToString());
                tc.HorizontalAlign = HorizontalAlign.Left;
                tr1.Cells.Add(tc);


                tc = new TableCell();
                tc.HorizontalAlign = HorizontalAlign.Left;
                tc.VerticalAlign = VerticalAlign.Top;
                // A Decimal field becomes a From/To pair of 50-unit text boxes whatever its
                // Control_Type, so it can be searched as a range; its cell is added here rather
                // than at the end of the else branch.
                if (Field_Type == "Decimal")
                {

                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + Field_Name;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = Unit.Parse("50");
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = FontUnit.Parse(Font_Size.ToString());
                    tc.Controls.Add(TextBox1);
                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + Field_Name;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = Unit.Parse("50");
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = FontUnit.Parse(Font_Size.ToString());
                    tc.Controls.Add(TextBox1);
                    tr.Cells.Add(tc);

                }
                else
                {

                    if (Control_Type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = Field_Name;
                        TextBox1.Style.Add("Position", "Static");
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = FontUnit.Parse(Font_Size.ToString());
                        tc.Controls.Add(TextBox1);

                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = Field_Name;
                        DropDownList1.Style.Add("Position", "Static");
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = FontUnit.Parse(Font_Size.ToString());
                        // A Combo_Value containing '#' leaves the dropdown empty; otherwise
                        // By_Other_DB picks BindDropDown with Combo_Value over a comma list under
                        // a --Select-- item whose value is empty.
                        if (!Combo_Value.Contains("#"))
                        {
                            if (By_Other_DB)
                            {
                                BindDropDown(ref DropDownList1, Combo_Value);
                            }
                            else
                            {
                                string[] arrcombo = Combo_Value.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (string s in arrcombo)
                                {
                                    DropDownList1.Items.Add(s);
                                }
                            }
                        }
                        tc.Controls.Add(DropDownList1);
                    }
                    else if (Control_Type == "List Box")
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = Field_Name;
                        ListBox1.Style.Add("Position", "Static");
                        ListBox1.BorderColor = Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = FontUnit.Parse(Font_Size.ToString());
                        // List boxes get no placeholder item; By_Other_DB picks
                        // FunctionClassObj.BindListBox over the comma list.
                        if (By_Other_DB)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                        }
                        else
                        {
                            string[] arrcombo = Combo_Value.Split(',');
                            foreach (string s in arrcombo)
                            {
                                ListBox1.Items.Add(s);
                            }
                        }

                        tc.Controls.Add(ListBox1);
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = Field_Name;
                        RadioButtonList1.Style.Add("Position", "Static");
                        RadioButtonList1.BorderColor = Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = FontUnit.Parse(Font_Size.ToString());
                        string[] arrcombo = Combo_Value.Split(',');
                        foreach (string s in arrcombo)
                        {
                            RadioButtonList1.Items.Add(s);
                        }
                        // Split always returns at least one element, so Items[0] exists and the
                        // first option starts selected.
                        RadioButtonList1.Items[0].Selected = true;
                        tc.Controls.Add(RadioButtonList1);

                    }
                    else if (Control_Type == "Check Box")
                    {
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = Field_Name;
                        CheckBox1.Style.Add("Position", "Static");
                        CheckBox1.Font.Size = FontUnit.Parse(Font_Size.ToString());

                        tc.Controls.Add(CheckBox1);

                    }
                    else if (Control_Type == "Date Time Picker")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = Field_Name;
                        TextBox1.Style.Add("Position", "Static");
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = FontUnit.Parse(Font_Size.ToString());
                        tc.Controls.Add(TextBox1);

                        // The CalendarExtender attaches a dd/MM/yyyy date picker to the text box
                        // through its ID, so TargetControlID must match that ID.
                        CalendarExtender C1 = new CalendarExtender();
                        C1.ID = "Calender_" + Field_Name;
                        C1.Enabled = true;
                        C1.Format = "dd/MM/yyyy";
                        C1.TargetControlID = Field_Name;
                        tc.Controls.Add(C1);
                    }
                    // Any other Control_Type still gets its caption and an empty input cell.
                    tr.Cells.Add(tc);
                }
            }
            // In these bands the input row is added before the caption row, the reverse of the
            // fixed fields above.
            tb2.Rows.Add(tr);
            tb2.Rows.Add(tr1);
            // Moves to the next band and caps its end at the field count, so the last band may be
            // shorter.
            jM = jM + l;
            if ((kN + l) <= paraDt.Rows.Count)
            {
                kN = kN + l;
            }
            else
            {
                kN = paraDt.Rows.Count;
            }
        }
        PlaceHolder1.Controls.Add(tb2);

    }

    /// <summary>
    /// Ends the current call when no phone number is in session or the call mode is "alternateno",
    /// and otherwise does nothing. It clears the call-related session keys, resets this extension's
    /// row in Admin_Extention_Master, then redirects to CallWaiting.aspx.
    /// </summary>
    protected void btnStop_Click(object sender, EventArgs e)
    {
        if (Session["Phone_No"] == null || lblCallMode.Text == "alternateno")
        {
            // The chained assignment sets all eight session keys to null.
            Session["FromCAllWaiting"] = Session["CRM_UNIQUE_ID"] = Session["Phone_No"] = Session["SrNo"] = Session["CallBackPhoneNo"] = Session["CallBackTime"] = Session["CallAgainType"] = Session["dialerincoming"] = null;
            // Only the row for this agent's extension is reset; its quotes are doubled inline,
            // matching what SqlText does.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Unique_Id = NULL,SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL WHERE Extention_No = '" + txtExtensionNo.Text.Replace("'", "''") + "'");
            // Passing true ends the response here, so nothing after the redirect runs.
            Response.Redirect("~/CallWaiting.aspx", true);
        }
    }

    /// <summary>
    /// Prepares text for a single-quoted SQL literal: null becomes empty and each quote is doubled,
    /// e.g. O'Neil becomes O''Neil. It does not add the surrounding quotes; callers add them.
    /// </summary>
    private static string SqlText(string value)
    {
        return (value ?? string.Empty).Replace("'", "''");
    }

    /// <summary>
    /// Builds the bracketed name of a per-process table from a suffix, doubling any ']' so the name
    /// stays one identifier; e.g. "Sales" gives [Process_Sales] and "a]b" gives [Process_a]]b].
    /// Null is treated as empty.
    /// </summary>
    private static string ProcessTable(string suffix)
    {
        return "[Process_" + (suffix ?? string.Empty).Replace("]", "]]") + "]";
    }
}
