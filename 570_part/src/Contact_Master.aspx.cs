/*
 * Builds a data-entry form at run time from field-definition rows. For each field group of the
 * process whose id is in lblProcessId, it adds an HTML table to the given placeholder, lays the
 * group's fields out in rows of a configured column count, and renders each field as a caption
 * plus a control chosen from its Control_Type, or from its Field_Type for phone numbers. Control
 * values come from dtProcessMaster_Act for "Master" tables, from dtProcessLogTemp for "Log"
 * tables, or otherwise from the field's Default_Value, so those page tables must be loaded before
 * the call. Every control's ID is its Field_Name, which lets the combo-box queries find controls
 * built earlier through Page.FindControl. Handlers for dial buttons, links and auto-postback lists
 * are attached only when the controls are created here, so those events can fire only on a request
 * where this method has rebuilt the controls.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Web.Mail;
using System.Text.RegularExpressions;
using System.Drawing;

public partial class ContactMaster : MyDataPage
{
    /// <summary>
    /// Renders the fields in paraDT for one table into paraPlaceHolder. tableName drives the group
    /// query, and "Process_Log" gets call-status filtering. tableType ("Master" or "Log") picks
    /// where values come from. l is reassigned from No_Of_Column at the start of every group before
    /// it is read. CallStatusType turns on Call_Status filtering, and Font_Size sizes every caption
    /// and control. Heading_Text_Align "Left" puts each caption beside its control, while "Top"
    /// puts captions in a row above the controls.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int l, bool CallStatusType, int Font_Size, string Heading_Text_Align)
    {
        // DLObj refers to the same helper object as FunctionClassObj and is used only for the
        // group query below.
        FunciotnClass DLObj = FunctionClassObj;
        // i and k bound the slice of dtMain rows placed in the current visual row (i inclusive, k
        // exclusive), and j is the number of visual rows the group needs.
        int i, j, k;
        Table T1;
        TableRow TR1, TR2;
        TableCell TC1;
        // Returns one row per distinct Group_Name used by this process's fields in tableName,
        // together with that group's No_Of_Column and Show_heading from GroupName. The LEFT JOIN
        // keeps groups that have no GroupName entry, and for those No_Of_Column comes back empty.
        DataTable dtGroupColumn = DLObj.GetData(@"SELECT DISTINCT " + tableName + ".Group_Name,No_Of_Column,Show_heading FROM " + tableName + " LEFT JOIN GroupName ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE " + tableName + ".Pid = " + lblProcessId.Text);
        // Each group becomes its own HTML table appended to paraPlaceHolder, in the order the
        // query returns the groups.
        for (int a = 0; a < dtGroupColumn.Rows.Count; a++)
        {
            // Column count defaults to 1, so a No_Of_Column that StringToInt turns into 0 or less
            // still lays fields out one per row and keeps the division and modulo below away from
            // zero.
            l = 1;
            if (FunctionClassObj.StringToInt(dtGroupColumn.Rows[a]["No_Of_Column"].ToString()) > 0)
            {
                l = FunctionClassObj.StringToInt(dtGroupColumn.Rows[a]["No_Of_Column"].ToString());
            }
            T1 = new Table();
            T1.Style["class"] = "border";
            T1.BorderWidth = 0;
            // The side-by-side layout gets more room between cells (padding 2, spacing 2) than the
            // stacked layout (padding 1, spacing 0).
            if (Heading_Text_Align == "Left")
            {
                T1.CellPadding = 2;
            }
            else
            {
                T1.CellPadding = 1;
            }
            if (Heading_Text_Align == "Left")
            {
                T1.CellSpacing = 2;
            }
            else
            {
                T1.CellSpacing = 0;
            }
            T1.BorderWidth = 0;
            DataTable dtMain;
            // For Process_Log with call-status filtering on and nothing chosen in ddlCallStatus,
            // only fields whose Call_Status is '0' are shown, so status-specific fields stay
            // hidden until a status is picked.
            if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue == "--Select--")
            {
                dtMain = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroupColumn.Rows[a][0].ToString() + "' AND Call_Status = '0'", "Order_No");
            }
            else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--" && dtGroupColumn.Rows[a][0].ToString() == "0")
            {
                dtMain = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '0'", "Order_No");
            }
            else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--")
            {
                dtMain = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroupColumn.Rows[a][0].ToString() + "' AND Call_Status IN('0', '" + ddlCallStatus.SelectedValue + "')", "Order_No");                
            }
            else
            {
                dtMain = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroupColumn.Rows[a][0].ToString() + "'", "Order_No");
            }
            // A group with no fields left after filtering gets no heading or rows, but its empty
            // table is still appended to the placeholder below.
            if (dtMain.Rows.Count > 0)
            {
                // The heading row is a single bold cell with the group name in red. Group "0"
                // holds fields with no group and gets an empty heading.
                TR1 = new TableRow();
                // The heading row has a fixed 5px height and a 1px bottom rule that separates it
                // from the fields.
                TR1.Style["HEIGHT"] = "5px";
                TR1.Style["BORDER-BOTTOM"] = "#006699 1px solid";
                TC1 = new TableCell();
                if (dtGroupColumn.Rows[a][0].ToString() != "0")
                {
                    TC1.Text = "<font color=red>" + dtGroupColumn.Rows[a][0].ToString() + "</font>";
                }
                else
                {
                    TC1.Text = "<font color=red></font>";
                }
                TC1.Font.Bold = true;
                TC1.HorizontalAlign = HorizontalAlign.Left;
                TR1.Cells.Add(TC1);
                T1.Rows.Add(TR1);
                // j is the field count divided by the column count, rounded up. With 7 fields and
                // l = 3, 7 / 3 = 2 and 7 % 3 = 1, so j becomes 3.
                j = dtMain.Rows.Count / l;
                if ((dtMain.Rows.Count % l) != 0)
                {
                    j = j + 1;
                }
                i = 0;
                // k is the end of the first slice. With fewer fields than columns (2 fields, l =
                // 3) the only row stops at 2, so the loop never indexes past the last row.
                if (dtMain.Rows.Count < l)
                {
                    k = dtMain.Rows.Count;
                }
                else
                {
                    k = l;
                }
                // Each pass builds TR2 for captions (filled only in the stacked layout) and TR1
                // for controls from dtMain rows i through k-1.
                for (int rowIndex = 0; rowIndex < j; rowIndex++)
                {
                    TR1 = new TableRow();
                    TR2 = new TableRow();
                    for (int n = i; n < k; n++)
                    {
                        // These are per-field definition values. Every column read here must exist
                        // in paraDT, or the DataRow indexer throws.
                        string Remarks = string.Empty, Field_Description = String.Empty, Field_Type = String.Empty, Field_Name = String.Empty,
                            Control_Type = String.Empty, Java_Script = String.Empty;
                        Remarks = dtMain.Rows[n]["Remarks"].ToString();
                        Field_Description = dtMain.Rows[n]["Field_Description"].ToString();
                        Field_Type = dtMain.Rows[n]["Field_Type"].ToString();
                        Field_Name = dtMain.Rows[n]["Field_Name"].ToString();
                        Control_Type = dtMain.Rows[n]["Control_Type"].ToString();
                        if (CallStatusType == true)
                        {
                            String Call_Status = dtMain.Rows[n]["Call_Status"].ToString();
                        }
                        string Value = string.Empty;
                        // Java_Script is read into this variable only for Log tables. The
                        // combo-box branch reads the column directly when Control_Lines is 3.
                        if (tableType == "Log")
                        {
                            Java_Script = dtMain.Rows[n]["Java_Script"].ToString();
                        }

                        // These numbers mean different things per control type. Control_Lines is
                        // the row count of a multi-line text box, the column span of editors,
                        // labels and frames, and a mode switch for combo boxes and radio lists.
                        // Field_Length is a text box's maximum length and an iframe's height.
                        int Control_Width = FunctionClassObj.StringToInt(dtMain.Rows[n]["Control_Width"].ToString());
                        int Control_Lines = FunctionClassObj.StringToInt(dtMain.Rows[n]["Control_Lines"].ToString());
                        int Field_Length = FunctionClassObj.StringToInt(dtMain.Rows[n]["Field_Length"].ToString());
                        // Convert.ToBoolean on a string accepts only "True" or "False" in any
                        // letter case, so these columns must hold one of those; an empty value
                        // throws FormatException.
                        bool User_Editable = Convert.ToBoolean(dtMain.Rows[n]["User_Editable"].ToString());
                        bool Allow_Null = Convert.ToBoolean(dtMain.Rows[n]["Allow_Null"].ToString());
                        string Default_Value = dtMain.Rows[n]["Default_Value"].ToString();
                        string Combo_Value = dtMain.Rows[n]["Combo_Value"].ToString();
                        // By_Other_DB decides whether Combo_Value is passed to BindDropDown or
                        // BindListBox (after SQL-style quoted values are substituted into it for
                        // combo boxes) or is split as a comma-separated list of literal options.
                        bool externalDB = Convert.ToBoolean(dtMain.Rows[n]["By_Other_DB"]);

                        // In the "Left" layout this cell ends up holding the control. In the
                        // stacked layout it first holds the caption, and each control branch then
                        // replaces it with a fresh cell.
                        TC1 = new TableCell();
                        if (Heading_Text_Align == "Left")
                        {
                            TableCell LabelCell = new TableCell();
                            LabelSAN = new Label();

                            // I-Frame and Hyper Link fields use Remarks for their URL and command
                            // argument, so they always show Field_Description. Other fields use
                            // Remarks as the caption when it is set.
                            if (Remarks != "" && Control_Type != "I-Frame" && Control_Type != "Hyper Link")
                            {
                                LabelSAN.Text = Remarks;
                            }
                            else
                            {
                                LabelSAN.Text = Field_Description;
                            }
                            // Required fields (Allow_Null false) get a red asterisk before the
                            // colon.
                            if (!Allow_Null)
                            {
                                LabelSAN.Text += " <font color=red>*</font>  :  ";
                            }
                            else
                            {
                                LabelSAN.Text += "  :  ";
                            }
                            LabelSAN.Font.Bold = true;
                            LabelSAN.Font.Size = Font_Size;
                            LabelCell.Controls.Add(LabelSAN);
                            TR1.Controls.Add(LabelCell);
                        }
                        else
                        {
                            // The caption rule is the same as in the "Left" layout, but the text
                            // goes into TC1, which is added to TR2 so it sits above its control.
                            if (Remarks != "" && Control_Type != "I-Frame" && Control_Type != "Hyper Link")
                            {
                                TC1.Text = Remarks;
                            }
                            else
                            {
                                TC1.Text = Field_Description;
                            }

                            if (!Allow_Null)
                            {
                                TC1.Text += "<font color=red>*</font>  :";
                            }
                            else
                            {
                                TC1.Text += "  :";
                            }
                            TC1.Font.Bold = true;
                            TC1.Font.Size = Font_Size;
                            TC1.HorizontalAlign = HorizontalAlign.Left;

                            // Wide controls make their caption span Control_Lines columns,
                            // matching the span of the control cell below it.
                            if (Control_Type == "I-Frame" || Control_Type == "Html Editor" || Control_Type == "Label")
                            {
                                TC1.ColumnSpan = Control_Lines;
                            }
                            TR2.Cells.Add(TC1);
                        }
                        // Field_Type is tested before Control_Type, so a "Phone No" field is
                        // always rendered as a text box whatever its Control_Type says.
                        if (Field_Type == "Phone No")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                // The stacked layout needs a new cell here because TC1 still holds
                                // the caption already placed in TR2.
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            // When Hide_Phone_No is checked, the number is masked as a password
                            // box.
                            if (Hide_Phone_No.Checked == true)
                            {
                                TextBox1.TextMode = TextBoxMode.Password;
                            }
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (User_Editable == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            // A width of 0 means no width is set and the control keeps its default
                            // size.
                            if (Control_Width != 0)
                            {
                                TextBox1.Width = Control_Width;
                            }
                            // Phone numbers are capped at 16 characters regardless of
                            // Field_Length.
                            TextBox1.MaxLength = 16;

                            TextBox1.Font.Size = Font_Size;
                            string TextBoxValue = Default_Value;
                            // Most branches repeat this value precedence: the loaded master row
                            // for "Master" tables, then the loaded log row for "Log" tables only
                            // when the request has a LogId query value, and otherwise the field's
                            // Default_Value.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBoxValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                TextBoxValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                TextBoxValue = Default_Value;
                            }
                            // A password-mode TextBox does not render its Text, so the masked
                            // number is written through the HTML value attribute instead.
                            if (Hide_Phone_No.Checked == true)
                            {
                                TextBox1.Attributes.Add("value", TextBoxValue);
                            }
                            else
                            {
                                TextBox1.Text = TextBoxValue;
                            }
                            TC1.Controls.Add(TextBox1);

                            // Dial buttons appear only when the session has no LogId and
                            // Enable_Dial is on. Each button is named "Dial" plus the field name
                            // and raises Dial_Click on postback.
                            if (Session["LogId"] == null)
                            {
                                if (Enable_Dial == true)
                                {
                                    Button1 = new Button();
                                    Button1.ID = "Dial" + Field_Name;
                                    Button1.Text = "Dial";
                                    Button1.Style["Position"] = "Static";
                                    Button1.Click += new EventHandler(Dial_Click);
                                    TC1.Controls.Add(Button1);
                                }
                            }
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "Html Editor")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            // A non-editable editor is disabled rather than made read-only. It
                            // gets a fixed height of 250 and uses Control_Width as its width, even
                            // when that width is 0.
                            AjaxControlToolkit.HTMLEditor.Editor Editor = new AjaxControlToolkit.HTMLEditor.Editor();
                            Editor.ID = Field_Name;
                            if (User_Editable == false)
                            {
                                Editor.Enabled = false;
                            }
                            else
                            {
                                Editor.Enabled = true;
                            }
                            Editor.Width = Control_Width;
                            Editor.Height = 250;

                            // Stored editor content is HTML-decoded before loading, so the editor
                            // shows markup for values that were saved in encoded form.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                Editor.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                Editor.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                            }
                            else
                            {
                                Editor.Content = Server.HtmlDecode(Default_Value);
                            }

                            // In both layouts the editor goes into a newly created cell that spans
                            // Control_Lines columns.
                            TC1 = new TableCell();
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            TC1.Controls.Add(Editor);
                            TC1.ColumnSpan = Control_Lines;
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "Hyper Link")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            // The link shows Field_Description and carries Remarks as its
                            // CommandArgument, which NewLinkButton1_Click receives on postback.
                            LinkButton1 = new LinkButton();
                            LinkButton1.ID = Field_Name;
                            LinkButton1.Text = Field_Description;
                            LinkButton1.Style["Position"] = "static";
                            if (User_Editable == true)
                            {
                                LinkButton1.Enabled = true;
                            }
                            else
                            {
                                LinkButton1.Enabled = false;
                            }
                            LinkButton1.Font.Size = Font_Size;
                            LinkButton1.Click += new EventHandler(NewLinkButton1_Click);
                            LinkButton1.CommandArgument = Remarks;
                            TC1.Controls.Add(LinkButton1);
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "Text Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (User_Editable == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            // MaxLength comes from Field_Length. A value of 0 leaves the length
                            // unlimited.
                            TextBox1.MaxLength = Field_Length;

                            TextBox1.Font.Size = Font_Size;
                            if (Control_Width != 0)
                            {
                                TextBox1.Width = Control_Width;
                            }
                            // Control_Lines switches the box to multi-line mode with that many
                            // rows, except for 2 and 7, which stay single-line. For example, 3
                            // gives a three-row text area and 1 gives a normal box.
                            if (Control_Lines > 1 && Control_Lines != 2 && Control_Lines != 7)
                            {
                                TextBox1.TextMode = TextBoxMode.MultiLine;
                                TextBox1.Rows = Control_Lines;
                            }

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                TextBox1.Text = Default_Value;
                            }

                            TC1.Controls.Add(TextBox1);
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "Label")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            LabelSAN = new Label();
                            LabelSAN.ID = Field_Name;
                            LabelSAN.Style["Position"] = "Static";

                            LabelSAN.Font.Size = Font_Size;
                            // Stored values are decoded and then re-encoded, so text saved in
                            // encoded form is not encoded twice: "&amp;" becomes "&" and then
                            // "&amp;" again, and "<b>" is shown as literal text. The default value
                            // is only decoded, so any markup in it goes into the label as markup.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString()));
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString()));
                            }
                            else
                            {
                                LabelSAN.Text = Server.HtmlDecode(Default_Value);
                            }
                            TC1.Controls.Add(LabelSAN);
                            // A label cell spans Control_Lines columns, like the editor and frame
                            // cells.
                            TC1.ColumnSpan = Control_Lines;
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "Combo Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = Field_Name;
                            // ToolTip holds tableType ("Master" or "Log"). The hour and minute
                            // lists built further down set it the same way.
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            if (User_Editable == false)
                            {
                                DropDownList1.Enabled = false;
                            }
                            else
                            {
                                DropDownList1.Enabled = true;
                            }
                            DropDownList1.Font.Size = Font_Size;

                            // Control_Lines 2 makes the list post back on change, handled by
                            // DropDownList1_SelectedIndexChanged. Control_Lines 3 instead puts the
                            // field's Java_Script text verbatim into the onchange attribute.
                            if (Control_Lines == 2)
                            {
                                DropDownList1.SelectedIndexChanged += new EventHandler(DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }
                            if (Control_Lines == 3)
                            {
                                DropDownList1.Attributes.Add("onchange", dtMain.Rows[n]["Java_Script"].ToString());
                            }
                            string DroppDownValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                DroppDownValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                DroppDownValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                DroppDownValue = Default_Value;
                            }
                            // The value is trimmed so stored padding does not stop it from
                            // matching an option.
                            DroppDownValue = DroppDownValue.Trim();
                            bool exists = false;
                            if (externalDB == true)
                            {
                                // Placeholders of the form @@Name@@ are replaced by values of
                                // other fields. The pattern lazily takes at least one character
                                // between the markers, so "WHERE City = @@City@@ AND Zip =
                                // @@Zip@@" yields two matches, "@@City@@" and "@@Zip@@". Each
                                // becomes a single-quoted literal with embedded single quotes
                                // doubled.
                                if (Combo_Value.Contains("@@"))
                                {
                                    string sp = @"@@.*?.@@";
                                    MatchCollection mc = Regex.Matches(Combo_Value, sp);

                                    foreach (Match m in mc)
                                    {
                                        try
                                        {
                                            // FieldName is the placeholder without its markers,
                                            // for example "City". It names both a column of the
                                            // loaded row and a control ID on the page.
                                            string FieldName = m.Value.Replace("@@", "");
                                            // The loaded record's value is substituted first.
                                            // Unlike the value lookups above, this Log case does
                                            // not check for a LogId query value.
                                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                            {
                                                Combo_Value = Combo_Value.Replace(m.Value, "'" + dtProcessMaster_Act.Rows[0][FieldName].ToString().Replace("'", "''") + "'");
                                            }
                                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                            {
                                                Combo_Value = Combo_Value.Replace(m.Value, "'" + dtProcessLogTemp.Rows[0][FieldName].ToString().Replace("'", "''") + "'");
                                            }

                                            // Once a record value has been substituted, the
                                            // placeholder text no longer occurs, so the control
                                            // lookup below changes Combo_Value only when no record
                                            // value was applied. Any control that is not a TextBox
                                            // is cast to DropDownList and contributes its selected
                                            // item's text.
                                            string FieldType = this.Page.FindControl(FieldName).GetType().ToString();
                                            if (FieldType == "System.Web.UI.WebControls.TextBox")
                                            {
                                                TextBox TextBox = (TextBox)this.Page.FindControl(FieldName);
                                                if (TextBox != null)
                                                {
                                                    Combo_Value = Combo_Value.Replace(m.Value, "'" + TextBox.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                            else
                                            {
                                                DropDownList DropDownList = (DropDownList)this.Page.FindControl(FieldName);
                                                Combo_Value = Combo_Value.Replace(m.Value, "'" + DropDownList.SelectedItem.Text.Replace("'", "''") + "'");
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Any failure here, such as FindControl returning
                                            // null, a control of another type, or a missing
                                            // column, turns a placeholder that is still present
                                            // into the empty literal ''.
                                            Combo_Value = Combo_Value.Replace(m.Value, "''");
                                        }
                                    }
                                }

                                // This handles the "Column#query" form. The part before the first
                                // # names a column of the loaded row, and every [Condition] in the
                                // second part becomes that column's value as an N-prefixed
                                // literal. For example, "State#... WHERE State = [Condition]" with
                                // State "North" gives "... WHERE State = N'North'". Text after a
                                // second # is dropped, and a column that is absent gives N''.
                                if (Combo_Value.Contains("#"))
                                {
                                    String[] ComboValues;
                                    ComboValues = Combo_Value.Split('#');
                                    String ColumnValue = "";
                                    if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master" && dtProcessMaster_Act.Columns.Contains(ComboValues[0]))
                                    {
                                        ColumnValue = dtProcessMaster_Act.Rows[0][ComboValues[0]].ToString();
                                    }
                                    else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && dtProcessLogTemp.Columns.Contains(ComboValues[0]))
                                    {
                                        ColumnValue = dtProcessLogTemp.Rows[0][ComboValues[0]].ToString();
                                    }
                                    Combo_Value = ComboValues[1].Replace("[Condition]", "N'" + ColumnValue.Replace("'", "''") + "'");
                                }
                                // With placeholders resolved, the whole Combo_Value string is
                                // passed to BindDropDown, which fills the list.
                                FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Value);
                                if (DroppDownValue != "")
                                {
                                    DropDownList1.SelectedValue = DroppDownValue;
                                }
                                DropDownList1.SelectedValue = DroppDownValue;
                                // If the stored value is not among the bound items, it is appended
                                // as an extra item and selected, so a record keeps showing its
                                // saved value even when the option source no longer returns it.
                                if (DropDownList1.SelectedValue == DroppDownValue)
                                {
                                    exists = true;
                                }
                                else if (DroppDownValue != "" && exists == false)
                                {
                                    DropDownList1.Items.Add(DroppDownValue.Trim());
                                    exists = true;
                                    DropDownList1.SelectedValue = DroppDownValue.Trim();
                                }
                            }
                            else
                            {
                                // Literal options start with a "--Select--" item whose value is
                                // empty, followed by each comma-separated word trimmed. For
                                // example, "Yes, No" gives "--Select--", "Yes", "No".
                                String[] words = Combo_Value.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (string word in words)
                                {
                                    DropDownList1.Items.Add(word.Trim());
                                }
                                // The match compares the value with the split words as written,
                                // before trimming.
                                foreach (string word in words)
                                {
                                    if (DroppDownValue == word)
                                    {
                                        DropDownList1.SelectedValue = DroppDownValue;
                                        exists = true;
                                        break;
                                    }
                                }
                                // As in the bound case, a stored value outside the list is added
                                // as its own item and selected.
                                if (DroppDownValue != "" && exists == false)
                                {
                                    DropDownList1.Items.Add(DroppDownValue.Trim());
                                    exists = true;
                                    DropDownList1.SelectedValue = DroppDownValue.Trim();
                                }
                            }
                            if (exists == false && !string.IsNullOrEmpty(DroppDownValue))
                            {
                                TC1.Text += DroppDownValue;
                            }
                            TC1.Controls.Add(DropDownList1);
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "List Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            ListBox1 = new ListBox();
                            ListBox1.ID = Field_Name;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            if (User_Editable == false)
                            {
                                ListBox1.Enabled = false;
                            }
                            else
                            {
                                ListBox1.Enabled = true;
                            }
                            ListBox1.Font.Size = Font_Size;
                            // Multiple selection lets a comma-separated stored value mark several
                            // items. SelectListBoxWithCommaSeperated receives that value only
                            // after the items have been added.
                            ListBox1.SelectionMode = ListSelectionMode.Multiple;
                            string ListBoxValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                ListBoxValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                ListBoxValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                ListBoxValue = Default_Value;
                            }
                            if (externalDB == true)
                            {
                                // For By_Other_DB list boxes, Combo_Value goes straight to
                                // BindListBox, without the @@ and # substitution that combo boxes
                                // get.
                                FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, ListBoxValue);
                            }
                            else
                            {
                                // Literal list-box options are added untrimmed, unlike the
                                // combo-box options.
                                string[] words = Combo_Value.Split(',');
                                foreach (string word in words)
                                {
                                    ListBox1.Items.Add(word);
                                }
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, ListBoxValue);
                            }

                            TC1.Controls.Add(ListBox1);
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "Radio Button")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = Field_Name;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            if ( User_Editable == false)
                            {
                                RadioButtonList1.Enabled = false;
                            }
                            else
                            {
                                RadioButtonList1.Enabled = true;
                            }
                            RadioButtonList1.Font.Size = Font_Size;
                            String[] words = Combo_Value.Split(',');

                            // Control_Lines 2 lays the radio options out horizontally. Any other
                            // value keeps the control's default direction.
                            if (Control_Lines == 2)
                            {
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            }

                            foreach (string word in words)
                            {
                                RadioButtonList1.Items.Add(word);
                            }
                            string RadioButtonListValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                RadioButtonListValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                RadioButtonListValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                RadioButtonListValue = Default_Value;
                            }
                            // Only an exact match with one of the options selects it. Any other
                            // value leaves no option selected.
                            foreach (string word in words)
                            {
                                if (RadioButtonListValue == word)
                                {
                                    RadioButtonList1.SelectedValue = RadioButtonListValue;
                                    break;
                                }
                            }
                            TC1.Controls.Add(RadioButtonList1);
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "Check Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            if (User_Editable == false)
                            {
                                CheckBox1.Enabled = false;
                            }
                            else
                            {
                                CheckBox1.Enabled = true;
                            }

                            CheckBox1.Font.Size = Font_Size;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // Stored values go through StringToBoolean. Defaults recognise
                                // only "0" and "1", and any other default leaves the box
                                // unchecked.
                                CheckBox1.Checked = FunctionClassObj.StringToBoolean(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["LogId"] != null)
                            {
                                CheckBox1.Checked = FunctionClassObj.StringToBoolean(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                            }
                            else
                            {
                                if (Default_Value == "0")
                                {
                                    CheckBox1.Checked = false;
                                }
                                else if (Default_Value == "1")
                                {
                                    CheckBox1.Checked = true;
                                }
                            }
                            TC1.Controls.Add(CheckBox1);
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "I-Frame")
                        {
                            // The frame's ID is Field_Description rather than Field_Name, and its
                            // URL comes from Remarks.
                            myFrame = new HtmlGenericControl("iframe");
                            myFrame.ID = Field_Description;
                            // For master records the URL is a template: "@master_id@" takes
                            // Master_Id.Text, and each "@column@" takes that column's value.
                            // Remarks is lower-cased on every pass, so the whole URL ends
                            // lower-case, including values substituted earlier. Log tables and
                            // empty master tables use Remarks unchanged.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                Remarks = Remarks.ToLower().Replace("@master_id@", Master_Id.Text);
                                for (int x = 0; x < dtProcessMaster_Act.Columns.Count; x++)
                                {
                                    Remarks = Remarks.ToLower().Replace("@" + dtProcessMaster_Act.Columns[x].ColumnName.ToLower() + "@", dtProcessMaster_Act.Rows[0][dtProcessMaster_Act.Columns[x]].ToString());
                                }
                            }
                            myFrame.Attributes.Add("src", Remarks);

                            // Unset sizes fall back to 200 wide and 400 high, and the height is
                            // read from Field_Length.
                            if (Control_Width == 0)
                            {
                                myFrame.Attributes.Add("Width", "200");
                            }
                            else
                            {
                                myFrame.Attributes.Add("Width", Control_Width.ToString());
                            }
                            if (Field_Length == 0)
                            {
                                myFrame.Attributes.Add("Height", "400");
                            }
                            else
                            {
                                myFrame.Attributes.Add("Height", Field_Length.ToString());
                            }
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            // The frame cell spans Control_Lines columns.
                            TC1.Controls.Add(myFrame);
                            TC1.ColumnSpan = Control_Lines;
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "Date Time Picker")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (User_Editable == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            // Date-and-time fields get an 80-pixel date box because the hour and
                            // minute lists follow it in the same cell.
                            if (Field_Type == "Date Time")
                            {
                                TextBox1.Width = 80;
                            }
                            TextBox1.Font.Size = Font_Size;
                            // Hour and minute default to "00" when nothing is parsed.
                            string DropDownList1Value = "00";
                            string DropDownList2Value = "00";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][Field_Name].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    // The first ten characters are cut at the first space, split
                                    // on '/', and their first two parts swapped. A stored
                                    // month/day/year value such as "3/14/yyyy 10:05:00 PM" gives
                                    // "3/14/yyyy", then "14/3/yyyy", which matches the calendar's
                                    // dd/MM/yyyy format.
                                    String DateTextBox = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Substring(0, 10);
                                    if (DateTextBox.IndexOf(' ') > 0)
                                    {
                                        DateTextBox = DateTextBox.Substring(0, DateTextBox.IndexOf(' '));
                                    }
                                    string[] strArr2 = new string[3]; strArr2 = DateTextBox.Split('/');
                                    TextBox1.Text = strArr2[1] + "/" + strArr2[0] + "/" + strArr2[2];
                                    if (Field_Type == "Date Time")
                                    {
                                        // The time comes from the full string. "3/14/yyyy 10:05:00
                                        // PM" splits on spaces into three parts, "10:05:00" gives
                                        // hour "10" and minute "05", and "PM" turns the hour into
                                        // 22. With "AM", a one-digit hour such as "9" is padded to
                                        // "09" so it matches the list items.
                                        DateTextBox = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                                        if (DateTextBox.IndexOf(' ') > 0)
                                        {
                                            String[] strArr11 = DateTextBox.Split(' ');
                                            if (strArr11.Length > 1)
                                            {
                                                string[] strArr1 = strArr11[1].Split(':');
                                                if (strArr1.Length > 1)
                                                {
                                                    if (strArr11.Length == 3)
                                                    {
                                                        if (strArr11[2] == "PM")
                                                        {
                                                            strArr1[0] = (FunctionClassObj.StringToInt(strArr1[0]) + 12).ToString();
                                                        }
                                                        else if (strArr1[0].Length == 1)
                                                        {
                                                            strArr1[0] = "0" + strArr1[0];
                                                        }
                                                    }
                                                    DropDownList1Value = strArr1[0];
                                                    DropDownList2Value = strArr1[1];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (dtProcessLogTemp.Rows[0][Field_Name].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    // Log rows are reformatted the same way as master rows, by
                                    // cutting at the space and swapping the first two
                                    // '/'-separated parts.
                                    String DateTextBox = dtProcessLogTemp.Rows[0][Field_Name].ToString().Substring(0, 10);
                                    if (DateTextBox.IndexOf(' ') > 0)
                                    {
                                        DateTextBox = DateTextBox.Substring(0, DateTextBox.IndexOf(' '));
                                    }
                                    string[] strArr2 = new string[3]; strArr2 = DateTextBox.Split('/');
                                    TextBox1.Text = strArr2[1] + "/" + strArr2[0] + "/" + strArr2[2];
                                    if (Field_Type == "Date Time")
                                    {
                                        // Log values use the hour and minute exactly as they
                                        // appear after the first space, with no AM/PM adjustment.
                                        DateTextBox = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                        if (DateTextBox.IndexOf(' ') > 0)
                                        {
                                            String[] strArr11 = DateTextBox.Split(' ');
                                            if (strArr11.Length > 1)
                                            {
                                                string[] strArr1 = strArr11[1].Split(':');
                                                if (strArr1.Length > 1)
                                                {
                                                    DropDownList1Value = strArr1[0];
                                                    DropDownList2Value = strArr1[1];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (Default_Value != "")
                            {
                                // With no loaded row, the default value is split on '/' and its
                                // first two parts swapped, as for stored dates, so it needs at
                                // least two slashes.
                                string[] strArr2 = new string[3]; strArr2 = Default_Value.Split('/');
                                TextBox1.Text = strArr2[1] + "/" + strArr2[0] + "/" + strArr2[2];
                            }
                            TC1.Controls.Add(TextBox1);
                            if (Field_Type == "Date Time")
                            {
                                // The hour list's ID is "HH_" plus the field name, with items "00"
                                // to "23". The minute list below uses "MM_" and "00" to "59".
                                // SelectValue selects the parsed hour and minute in each list.
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "HH_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                if (User_Editable == false)
                                {
                                    DropDownList1.Enabled = false;
                                }
                                else
                                {
                                    DropDownList1.Enabled = true;
                                }
                                DropDownList1.Font.Size = Font_Size;
                                for (int h = 0; h < 24; h++)
                                {
                                    if (h < 10)
                                    {
                                        DropDownList1.Items.Add("0" + h.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(h.ToString());
                                    }
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, DropDownList1Value);
                                TC1.Controls.Add(DropDownList1);
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "MM_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                if (User_Editable == false)
                                {
                                    DropDownList1.Enabled = false;
                                }
                                else
                                {
                                    DropDownList1.Enabled = true;
                                }
                                DropDownList1.Font.Size = Font_Size;
                                for (int h = 0; h < 60; h++)
                                {
                                    if (h < 10)
                                    {
                                        DropDownList1.Items.Add("0" + h.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(h.ToString());
                                    }
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, DropDownList2Value);
                                TC1.Controls.Add(DropDownList1);
                            }
                            // The calendar pop-up is attached only to editable fields, picks dates
                            // in dd/MM/yyyy format, and is placed in UpdatePanel1 rather than in
                            // the table cell.
                            if (User_Editable == true)
                            {
                                AjaxControlToolkit.CalendarExtender CalendarExtender1 = new AjaxControlToolkit.CalendarExtender();
                                CalendarExtender1.ID = "Calender_" + Field_Name;
                                CalendarExtender1.Enabled = true;
                                CalendarExtender1.Format = "dd/MM/yyyy";
                                // TargetControlID must equal the date box's ID, which is
                                // Field_Name.
                                CalendarExtender1.TargetControlID = Field_Name;
                                UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender1);
                            }
                            TR1.Cells.Add(TC1);
                        }
                        else if (Control_Type == "Time")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                TC1 = new TableCell();
                            }
                            TC1.HorizontalAlign = HorizontalAlign.Left;
                            TC1.VerticalAlign = VerticalAlign.Top;
                            string DropDownList1Value = "00";
                            string DropDownList2Value = "00";
                            // A stored time such as "14:30" splits on ':' into hour "14" and
                            // minute "30". Only the first two parts are used, so "14:30:00" gives
                            // the same result, and a value without a colon keeps "00" for both.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][Field_Name].ToString() != "" && dtProcessMaster_Act.Rows[0][Field_Name].ToString().Contains(":"))
                                {
                                    DropDownList1Value = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Split(':')[0];
                                    DropDownList2Value = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Split(':')[1];
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (dtProcessLogTemp.Rows[0][Field_Name].ToString() != "" && dtProcessLogTemp.Rows[0][Field_Name].ToString().Contains(":"))
                                {
                                    DropDownList1Value = dtProcessLogTemp.Rows[0][Field_Name].ToString().Split(':')[0];
                                    DropDownList2Value = dtProcessLogTemp.Rows[0][Field_Name].ToString().Split(':')[1];
                                }
                            }

                            // These are the same hour and minute lists as in the date-time case,
                            // but 60 pixels wide and without borders. There is no text box, so
                            // Field_Name itself is not used as a control ID for Time fields.
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "HH_" + Field_Name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.Width = 60;
                            if (User_Editable == false)
                            {
                                DropDownList1.Enabled = false;
                            }
                            else
                            {
                                DropDownList1.Enabled = true;
                            }
                            DropDownList1.Font.Size = Font_Size;
                            for (int h = 0; h < 24; h++)
                            {
                                if (h < 10)
                                {
                                    DropDownList1.Items.Add("0" + h.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(h.ToString());
                                }
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, DropDownList1Value);
                            TC1.Controls.Add(DropDownList1);
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "MM_" + Field_Name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.Width = 60;
                            if (User_Editable == false)
                            {
                                DropDownList1.Enabled = false;
                            }
                            else
                            {
                                DropDownList1.Enabled = true;
                            }
                            DropDownList1.Font.Size = Font_Size;
                            for (int h = 0; h < 60; h++)
                            {
                                if (h < 10)
                                {
                                    DropDownList1.Items.Add("0" + h.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(h.ToString());
                                }
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, DropDownList2Value);
                            TC1.Controls.Add(DropDownList1);
                            TR1.Controls.Add(TC1);
                        }
                        // After every branch, TC1 is appended to TR1. When no branch matched, TC1
                        // is still the cell prepared before the branches: the caption cell in the
                        // stacked layout, or an empty cell in the "Left" layout.
                        TR1.Controls.Add(TC1);
                    }
                    // The caption row is added before the control row, so in the stacked layout
                    // each caption sits directly above its control. In the "Left" layout TR2 stays
                    // empty.
                    T1.Rows.Add(TR2);
                    T1.Rows.Add(TR1);
                    // The window then moves forward. Continuing with 7 fields and l = 3, the
                    // second row covers rows 3 to 5 (k = 6), and the third covers only row 6,
                    // because k + l = 9 exceeds 7 and k is clamped to 7.
                    i = i + l;
                    if (k + l <= dtMain.Rows.Count)
                    {
                        k = k + l;
                    }
                    else
                    {
                        k = dtMain.Rows.Count;
                    }
                }
            }
            // Each group's table is appended even when filtering left it without field rows.
            paraPlaceHolder.Controls.Add(T1);
        }
    }
}
