/*
 * Shows, hides and fills the controls of a dynamic form, driven by the field rows of
 * Process_Master. ButtonGroup_Click and Combobox_Values_SelectedIndexChanged look up a group's
 * fields. They show only those whose Group_Value matches the group's selector dropdown or is
 * empty, set the group button to "+" or "-", and record G_Open in the Process_Master table kept in
 * ViewState. DropDownList1_SelectedIndexChanged refills dependent text boxes and dropdowns from
 * per-field rules when a dropdown changes, then has the browser run ShowHide(). GetSearchFields
 * builds a separate table of Search_-prefixed inputs into PlaceHolder1. The handlers find controls
 * by ID through FindControl, so they depend on IDs equal to Field_Name, "lblSAN" + Field_Name and
 * "ddl" + button ID, and they share the page fields Button1, DropDownList1, TextBox1 and dtTemp as
 * scratch variables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls.Expressions;
using Newtonsoft.Json;
using System.Collections.Generic;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Handles a group selector dropdown changing: it reapplies the visibility rule to the group
    /// tied to the selector and opens that group. Selector and button are paired by ID, e.g.
    /// dropdown "ddlGroup1" goes with button "Group1", and the button's ToolTip holds the group
    /// name.
    /// </summary>
    public void Combobox_Values_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The sender goes into the shared DropDownList1 field, which the loop below overwrites
        // when it looks up combo fields, so the selected value has to be read before the loop.
        DropDownList1 = (DropDownList)sender;
        string OldValue = DropDownList1.SelectedValue;

        // String.Contains is a substring test against the ToolTip text, so an empty selected value
        // always passes and "A" passes against a ToolTip of "ABC".
        if (DropDownList1.ToolTip.Contains(OldValue))
        {
            // Substring(3) drops the three-character prefix of the dropdown ID to get the button
            // ID; an ID shorter than three characters throws.
            Button1 = (Button)Page.FindControl(DropDownList1.ID.Substring(3));
            if (Button1 != null)
            {
                // The ViewState table lists groups with the group name in column 0 and the open
                // flag in G_Open; if it was never stored, dtTemp is null and reading Rows throws.
                dtTemp = (DataTable)ViewState["Process_Master"];
                for (int j = 0; j < dtTemp.Rows.Count; j++)
                {
                    if (dtTemp.Rows[j][0].ToString() == Button1.ToolTip)
                    {
                        // Fetches the group's agent-visible fields for the process in
                        // lblprocessid, in Order_No order; the process id and group name are
                        // spliced straight into the SQL text.
                        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 AND Group_Name = '" + Button1.ToolTip + "' ORDER BY Order_No");

                        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                        {
                            string Field_Desc = dtProcessMaster.Rows[i]["Field_Description"].ToString();
                            string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                            string Field_Type = dtProcessMaster.Rows[i]["Field_Type"].ToString();
                            string Control_Type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                            string Group_Value = dtProcessMaster.Rows[i]["Group_Value"].ToString();

                            bool Visible = false;

                            // A field shows when it belongs to the selected value or to no value;
                            // e.g. with "Home" selected, fields with Group_Value "Home" or empty
                            // show and one with "Office" is hidden.
                            if (OldValue == Group_Value || string.IsNullOrEmpty(Group_Value))
                            {
                                Visible = true;
                            }

                            // A field's optional caption label has ID "lblSAN" + Field_Name and
                            // follows the field's visibility.
                            LabelSAN = (Label)Page.FindControl("lblSAN" + Field_Name);
                            if (LabelSAN != null)
                            {
                                LabelSAN.Visible = Visible;
                            }
                           
                            // Controls are found by the bare Field_Name and cast to the type
                            // Control_Type names; a missing control is skipped, but a control of
                            // another type under that ID makes the cast throw.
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
                                // Date Time fields also have hour and minute dropdowns with IDs
                                // prefixed HH_ and MM_, which toggle together with the date box.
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

                        // Only a closed group ("+") is switched to "-" and marked open before
                        // returning; for a group already showing "-", visibility is still
                        // reapplied and the scan goes on through the remaining rows.
                        if (Button1.Text == "+")
                        {
                            Button1.Text = "-";
                            // dtTemp is the DataTable object held in ViewState, so this edit is
                            // what the page carries to the next postback; AcceptChanges only marks
                            // the row unchanged.
                            dtTemp.Rows[j]["G_Open"] = "Yes";
                            dtTemp.AcceptChanges();
                            return;
                        }
                    }
                }
            }
        }
    }

    #region Group Button Click 
    /// <summary>
    /// Toggles a group when its "+"/"-" button is clicked. The button Text is the state: "-" means
    /// open, so a click hides every field of the group; "+" means closed, so a click shows the
    /// fields that match the group's selector dropdown.
    /// </summary>
    private void ButtonGroup_Click(Object sender, EventArgs e)
    {
        Button1 = (Button)sender;
        if (Button1 != null)
        {
            string OldValue = string.Empty;
            // The selector dropdown is optional; without one, OldValue stays empty, so opening
            // shows only fields whose Group_Value is empty.
            DropDownList ddl = (DropDownList)Page.FindControl("ddl" + Button1.ID);
            if (ddl != null)
            {
                OldValue = ddl.SelectedValue;
            }

            dtTemp = (DataTable)ViewState["Process_Master"];
            for (int j = 0; j < dtTemp.Rows.Count; j++)
            {
                // Only the ViewState row whose column 0 equals the group name in the button
                // ToolTip is acted on, and both branches return after handling it.
                if (dtTemp.Rows[j][0].ToString() == Button1.ToolTip)
                { 
                    dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + lblprocessid.Text + " AND Agent_Visible = 1 AND Group_Name = '" + Button1.ToolTip + "' ORDER BY Order_No");
                    // Closing ignores Group_Value and hides every field of the group.
                    if (Button1.Text == "-")
                    {
                        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                        {
                            string Field_Desc = dtProcessMaster.Rows[i]["Field_Description"].ToString();
                            string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                            string Field_Type = dtProcessMaster.Rows[i]["Field_Type"].ToString();
                            string Control_Type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                          
                            // This branch hides the caption label and the Text Box, Combo Box,
                            // List Box, Radio Button and Date Time Picker types; it has no Label
                            // case, so a field of type "Label" has only its lblSAN caption hidden.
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
                        // Records the closed state both on the button and in the ViewState table,
                        // which is how the state reaches the next postback.
                        Button1.Text = "+";
                        dtTemp.Rows[j]["G_Open"] = "No";
                        dtTemp.AcceptChanges();
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                        {
                            string Field_Desc = dtProcessMaster.Rows[i]["Field_Description"].ToString();
                            string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                            string Field_Type = dtProcessMaster.Rows[i]["Field_Type"].ToString();
                            string Control_Type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                            string Group_Value = dtProcessMaster.Rows[i]["Group_Value"].ToString();

                            bool Visible = false;
                            
                            // Same rule as the selector handler: show when Group_Value equals the
                            // selector's value or is empty.
                            if (OldValue == Group_Value || string.IsNullOrEmpty(Group_Value))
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

                        // Marks the group open on the button and in the ViewState table.
                        Button1.Text = "-";
                        dtTemp.Rows[j]["G_Open"] = "Yes";
                        dtTemp.AcceptChanges();
                        return;
                    }
                }
            }
        }
    }

    #endregion

    #region DropDownList1_SelectedIndexChanged
    /// <summary>
    /// Cascades a dropdown change to dependent controls. Rules come from table "Process_" + the
    /// sender's ToolTip, in the row whose Field_Name is the sender's ID. Java_Script holds one rule
    /// per line in the form TargetField#SQL, and By_Other_DB chooses how dependent dropdowns are
    /// refilled.
    /// </summary>
    public void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList ddlSender = (DropDownList)sender;

        // By_Other_DB is read from the sender's row, not the target's, and this one value governs
        // every rule below; Convert.ToBoolean needs text such as "True" or "False".
        string ByOtherDB = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + ddlSender.ToolTip.ToString() + " Where Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + ddlSender.ID + "'");
        string Java_Script = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + ddlSender.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + ddlSender.ID + "'");
        // Splitting on each character of NewLine with RemoveEmptyEntries treats \r, \n and \r\n
        // alike and drops blank lines.
        string[] strValues = Java_Script.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        foreach (string strValuesnew in strValues)
        {
            if (strValuesnew.Trim() == "")
            {
                continue;
            }

            // Element 0 is the target control ID and element 1 is the SQL; Split cuts at every
            // '#', so the SQL itself must not contain '#', since text after a second '#' is
            // dropped.
            string[] Field_Name = strValuesnew.Split('#');

            // The target's Combo_Value holds the key-item pairs used when By_Other_DB is false.
            string Combo_Values = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + ddlSender.ToolTip.ToString() + " WHERE Pid = '" + lblprocessid.Text + "' AND Field_Name = '" + Field_Name[0].ToString() + "'");

            string PrevField = Field_Name[0].ToString();

            // The target must exist on the page, because a null from FindControl makes GetType
            // throw. The full type name decides between filling a text box and refilling a list,
            // and any other type takes the dropdown path.
            string Controltype = Page.FindControl(PrevField).GetType().ToString();

            if (Controltype == "System.Web.UI.WebControls.TextBox")
            {
                TextBox txtTarget = (TextBox)Page.FindControl(PrevField);
                if (txtTarget != null)
                {
                    // Doubled quotes stored in the rule are collapsed, then [Condition] becomes
                    // the sender's value as an N'...' literal with its own quotes doubled; e.g.
                    // "SELECT Name FROM Area WHERE Zone=[Condition]" with "North" selected becomes
                    // "...WHERE Zone=N'North'".
                    string strSQLquery = Field_Name[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + ddlSender.SelectedValue.Replace("'", "''") + "'");

                    if (strSQLquery.Contains("@@"))
                    {
                        // The lazy pattern matches each @@Name@@ token with at least one character
                        // between the markers; each token is replaced by the quoted current value
                        // of the control with that ID, e.g. @@City@@ with City text Pune becomes
                        // 'Pune'.
                        string regularExpression = "@@.*?.@@";
                        MatchCollection matchExpressions = Regex.Matches(strSQLquery, regularExpression);

                        foreach (Match matchExpressionnew in matchExpressions)
                        {
                            string temp1 = matchExpressionnew.Value.Replace("@@", "");

                            // Text boxes supply their Text. Any other control is cast to
                            // DropDownList and supplies its selected item's text rather than its
                            // value, so it must have a selected item.
                            string ControltypeNew = Page.FindControl(temp1).GetType().ToString();
                            if (ControltypeNew == "System.Web.UI.WebControls.TextBox")
                            {
                                TextBox txtValue = (TextBox)Page.FindControl(temp1);
                                if (txtValue != null)
                                {
                                    strSQLquery = strSQLquery.Replace(matchExpressionnew.Value, "'" + txtValue.Text.Replace("'", "''") + "'");
                                }
                            }
                            else
                            {
                                DropDownList ddlValue = (DropDownList)Page.FindControl(temp1);
                                strSQLquery = strSQLquery.Replace(matchExpressionnew.Value, "'" + ddlValue.SelectedItem.Text.Replace("'", "''") + "'");
                            }
                        }
                    }
                    // The scalar result of the built query replaces the target's text.
                    txtTarget.Text = FunctionClassObj.ExecuteScalarString(strSQLquery);
                }
            }
            else
            {
                // Dependent dropdowns are looked up inside PlaceHolder_Log, not on the whole page
                // as in the type check, so the target must sit in that placeholder or the next use
                // of DropDownList1 throws.
                DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(Field_Name[0].ToString());
                if (!(Convert.ToBoolean(ByOtherDB)))
                {
                    // Combo_Value here is a comma list of Key-Item pairs, and items whose key
                    // matches the sender's value, ignoring case and outer spaces, are kept; e.g.
                    // "North-Pune,South-Chennai,North-Nagpur" with "north" gives --Select--, Pune,
                    // Nagpur. A matching pair with no '-' throws at index 1.
                    string[] strPairValues = Combo_Values.Split(',');
                    while (DropDownList1.Items.Count > 0)
                    {
                        DropDownList1.Items.RemoveAt(0);
                    }
                    // The placeholder gets an empty value, so a list with nothing chosen posts
                    // back empty.
                    DropDownList1.Items.Add("--Select--");
                    DropDownList1.Items[0].Value = "";
                    foreach (string strKeyValuesnew in strPairValues)
                    {
                        string[] strKeyValues = strKeyValuesnew.Split('-');
                        if (((strKeyValues[0].ToLower()).Trim()) == ((ddlSender.SelectedValue.ToLower()).Trim()))
                        {
                            DropDownList1.Items.Add(strKeyValues[1].Trim());
                        }
                    }
                }
                else
                {
                    // Index 0 is the --Select-- item, so choosing it resets the dependent list
                    // instead of running the query.
                    if (ddlSender.SelectedIndex != 0)
                    {
                        string CurrentItem = DropDownList1.SelectedValue;
                        DropDownList1.Items.Clear();

                        // AppendDataBoundItems keeps the --Select-- item inserted before DataBind;
                        // without it, binding would replace the whole list.
                        DropDownList1.AppendDataBoundItems = true;

                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = CurrentItem;

                        // Built the same way as in the text-box branch: [Condition] first, then
                        // the @@Name@@ tokens.
                        string strSQLquery = Field_Name[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + ddlSender.SelectedValue.Replace("'", "''") + "'");

                        if (strSQLquery.Contains("@@"))
                        {
                            string regularExpression = "@@.*?.@@";
                            MatchCollection matchExpressions = Regex.Matches(strSQLquery, regularExpression);

                            foreach (Match matchExpressionnew in matchExpressions)
                            {
                                string temp1 = matchExpressionnew.Value.Replace("@@", "");

                                string ControltypeNew = Page.FindControl(temp1).GetType().ToString();

                                if (ControltypeNew == "System.Web.UI.WebControls.TextBox")
                                {
                                    TextBox txtValue = (TextBox)Page.FindControl(temp1);
                                    if (txtValue != null)
                                    {
                                        strSQLquery = strSQLquery.Replace(matchExpressionnew.Value, "'" + txtValue.Text.Replace("'", "''") + "'");
                                    }

                                 }
                                else
                                {
                                    DropDownList ddlValue = (DropDownList)Page.FindControl(temp1);
                                    strSQLquery = strSQLquery.Replace(matchExpressionnew.Value, "'" + ddlValue.SelectedItem.Text.Replace("'", "''") + "'");
                                }
                               
                            }
                        }

                        // The query must return at least two columns: column 0 becomes each item's
                        // value and column 1 its text.
                        dtTemp = FunctionClassObj.GetData(strSQLquery);
                        DropDownList1.Items.Clear();

                        DropDownList1.DataSource = dtTemp;
                        DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
                        DropDownList1.DataValueField = dtTemp.Columns[0].ToString();

                        // This placeholder, unlike the others, takes the value "--Select--". Any
                        // exception from binding is swallowed, and the list keeps whatever items
                        // it holds at that point.
                        try
                        {
                            DropDownList1.Items.Insert(0, "--Select--");
                            DropDownList1.Items[0].Value = "--Select--";
                            DropDownList1.DataBind();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Resets the dependent list to the single empty-valued placeholder.
                        DropDownList1.Items.Clear();
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                    }
                }
            }
        }
        // Registering through ScriptManager lets ShowHide() run in the browser after a partial
        // postback too; the fixed key "ddl" registers the block once per response.
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "ddl", "ShowHide();", true);
    }
    #endregion

    #region Field Search
    /// <summary>
    /// Builds the search panel as a table: the fixed Master ID and Phone No inputs come first, then
    /// one input per row of paraDt, FieldPerRow to a line, each line a caption row over an input
    /// row. The table goes into PlaceHolder1. Because these controls are created in code, their
    /// posted values can be read only if this method runs again on each postback before they are
    /// used.
    /// </summary>
    public void GetSearchFields(DataTable paraDt, int FieldPerRow, int Font_Size)
    {
        int j = 0;
        int noOfRow;
        int TempRow;

        Table TempTable = new Table();
        TempTable.Style["class"] = "border";
        TempTable.CellPadding = 1;
        TempTable.CellSpacing = 0;
        TempTable.BorderWidth = 0;

        // SubRow holds caption cells and Row holds input cells; each field adds one cell to each,
        // so captions line up over their inputs.
        TableRow Row = new TableRow();
        TableRow SubRow = new TableRow();

        TableCell Cell = new TableCell();
        Cell.Text = "Master ID :";
        Cell.Font.Bold = true;
        Cell.HorizontalAlign = HorizontalAlign.Left;
        Cell.Font.Size = Font_Size;

        SubRow.Cells.Add(Cell);
        Cell = new TableCell();
        Cell.HorizontalAlign = HorizontalAlign.Left;
        Cell.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        // Search controls take a Search_ prefix so they do not share IDs with the entry controls
        // that the handlers above find by bare Field_Name.
        TextBox1.ID = "Search_Master_Id";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;
        Row.Cells.Add(Cell);
        Cell.Controls.Add(TextBox1);

        TempTable.Rows.Add(SubRow);
        TempTable.Rows.Add(Row);


        Cell = new TableCell();
        Cell.Text = "Phone No :";
        Cell.Font.Bold = true;
        Cell.HorizontalAlign = HorizontalAlign.Left;
        Cell.Font.Size = Font_Size;

        SubRow.Cells.Add(Cell);
        Cell = new TableCell();
        Cell.HorizontalAlign = HorizontalAlign.Left;
        Cell.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;
        Row.Cells.Add(Cell);
        Cell.Controls.Add(TextBox1);

        TempTable.Rows.Add(SubRow);
        TempTable.Rows.Add(Row);


        j = 0;

        // noOfRow is the exclusive end index of the current line and TempRow the number of lines,
        // the field count divided by FieldPerRow and rounded up; e.g. 10 fields at 4 per line give
        // noOfRow 4 and TempRow 3. FieldPerRow must be positive, since zero makes the division
        // throw.
        if (paraDt.Rows.Count < FieldPerRow)
        {
            TempRow = noOfRow = paraDt.Rows.Count;
        }
        else
        {
            noOfRow = FieldPerRow;
            TempRow = paraDt.Rows.Count / FieldPerRow;
            if ((paraDt.Rows.Count % FieldPerRow) != 0)
            {
                TempRow++;
            }
        }
        for (int i = 0; i < TempRow; i++)
        {
            Row = new TableRow();
            SubRow = new TableRow();

            // j is the first field of the line, so one pass emits fields j to noOfRow - 1; in the
            // example above the passes cover fields 0-3, 4-7 and 8-9.
            for (int k = j; k < noOfRow; k++)
            {
                string Field_Desc = paraDt.Rows[k]["Field_Description"].ToString();
                string Control_Name ="Search_" + paraDt.Rows[k]["Field_Name"].ToString();
                string Control_Type = paraDt.Rows[k]["Control_Type"].ToString();
                int Control_Width = FunctionClassObj.StringToInt(paraDt.Rows[k]["Control_Width"].ToString());
                int Control_Lines = FunctionClassObj.StringToInt(paraDt.Rows[k]["Control_Lines"].ToString());
                // Agent_Editable and By_Other_DB must hold convertible boolean values, or these
                // conversions throw for the row.
                bool Editable = Convert.ToBoolean(paraDt.Rows[k]["Agent_Editable"].ToString());
                string default_value = paraDt.Rows[k]["Default_Value"].ToString();
                string Combo_Value = paraDt.Rows[k]["Combo_Value"].ToString();
                string Field_Type = paraDt.Rows[k]["Field_Type"].ToString();
                bool ByOtherDB = Convert.ToBoolean(paraDt.Rows[k]["By_Other_DB"]);

                Cell = new TableCell();
                Cell.Text = Field_Desc + ":";
                Cell.Font.Bold = true;
                Cell.Font.Size = Font_Size;
                Cell.HorizontalAlign = HorizontalAlign.Left;
                SubRow.Cells.Add(Cell);

                Cell = new TableCell();
                Cell.HorizontalAlign = HorizontalAlign.Left;
                Cell.VerticalAlign = VerticalAlign.Top;

                // Decimal fields get a From/To pair of 50-pixel boxes with IDs From_Search_... and
                // To_Search_... for a range search, whatever their Control_Type.
                if (Field_Type == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID ="From_"+ Control_Name;
                    TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    Cell.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID ="To_"+ Control_Name;
                    TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    Cell.Controls.Add(TextBox1);

                    // The Decimal branch adds its cell here and every other branch adds it after
                    // the if chain, so each field yields exactly one input cell.
                    Row.Cells.Add(Cell);
                }
                else
                {
                    if (Control_Type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = Control_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        Cell.Controls.Add(TextBox1);
                    }
                    else if (Control_Type == "Combo Box") //Combo Box
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = Control_Name;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = Font_Size;

                        // A Combo_Value containing '#' leaves the dropdown without items here.
                        // Otherwise Combo_Value goes to BindDropDown when By_Other_DB is set, or
                        // is read as a comma list after an empty-valued --Select-- item.
                        if (!Combo_Value.Contains("#"))
                        {
                            if (ByOtherDB)
                            {
                                BindDropDown(ref DropDownList1, Combo_Value);
                            }
                            else
                            {

                                string[] strValues = Combo_Value.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";


                                foreach (string strValuesnew in strValues)
                                {
                                    DropDownList1.Items.Add(strValuesnew);
                                }
                            }
                        }
                        Cell.Controls.Add(DropDownList1);
                    }
                    else if (Control_Type == "List Box") //List Box
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = Control_Name;
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = Font_Size;


                        // List boxes get no placeholder item; with By_Other_DB set, Combo_Value
                        // goes to FunctionClassObj.BindListBox, and otherwise it is read as a
                        // comma list.
                        if (ByOtherDB)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                        }
                        else
                        {
                            string[] strValues = Combo_Value.Split(',');
                            foreach (string strValuesnew in strValues)
                            {
                                ListBox1.Items.Add(strValuesnew);
                            }

                        }
                        Cell.Controls.Add(ListBox1);
                    }
                    else if (Control_Type == "Radio Button") //Radio Button
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = Control_Name;
                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                        RadioButtonList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = Font_Size;

                        // Splitting an empty Combo_Value still yields one empty item, so Items[0]
                        // exists for the default selection.
                        string[] strValues = Combo_Value.Split(',');
                        foreach (string strValuesnew in strValues)
                        {
                            RadioButtonList1.Items.Add(strValuesnew);
                        }
                        RadioButtonList1.Items[0].Selected = true;
                        Cell.Controls.Add(RadioButtonList1);
                    }
                    else if (Control_Type == "Check Box")
                    {
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = Control_Name;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        Cell.Controls.Add(CheckBox1);
                    }
                    else if (Control_Type == "Date Time Picker") //Calander Control 
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = Control_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        Cell.Controls.Add(TextBox1);


                        // The extender attaches to the text box by its ID, so both share
                        // Control_Name and sit in the same cell; dates are entered as dd/MM/yyyy.
                        AjaxControlToolkit.CalendarExtender CalendarControlNew = new AjaxControlToolkit.CalendarExtender();
                        CalendarControlNew.ID = "Calender_" + Control_Name;
                        CalendarControlNew.Enabled = true;
                        CalendarControlNew.Format = "dd/MM/yyyy";
                        CalendarControlNew.TargetControlID = Control_Name;
                        Cell.Controls.Add(CalendarControlNew);
                    }

                    // A Control_Type not matched above still adds an empty input cell, which keeps
                    // the columns aligned.
                    Row.Cells.Add(Cell);
                }

            }
            TempTable.Rows.Add(SubRow);
            TempTable.Rows.Add(Row);
            // Moves to the next line: noOfRow grows by FieldPerRow but is capped at the field
            // count, so the last line stops at the final field.
            j = j + FieldPerRow;
            if (noOfRow + FieldPerRow <= paraDt.Rows.Count)
            {
                noOfRow = noOfRow + FieldPerRow;
            }
            else
            {
                noOfRow = paraDt.Rows.Count;
            }

        }
        PlaceHolder1.Controls.Add(TempTable);

    }
    #endregion
}
