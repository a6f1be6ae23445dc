/*
 * Builds the dynamic data-entry form of the call transfer page by adding one Table per field group
 * of a process to a PlaceHolder. The group list is read for Process_Master or Process_Log and kept
 * in ViewState. For each group, the method filters the caller's field rows out of paraDT and lays
 * them out l fields per table row. Each field's Field_Type or Control_Type picks the input
 * control, whose ID is the Field_Name and whose value comes from the active master row, the
 * temporary log row or Default_Value. Controls, helpers and handlers come from the rest of the
 * partial class, and combo boxes can read controls built earlier in the same pass through
 * Page.FindControl.
 */
using System;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Net.Mail;

using AjaxControlToolkit;
using AjaxControlToolkit.HTMLEditor;
using AjaxControlToolkit.Controls.RatingControl;

public partial class Calltransfer1 : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Renders one form section. paraDT holds one row per field with its Group_Name, Order_No and
    /// display settings. tableType chooses where saved values come from ("Master" or "Log"), and
    /// CallStatusType turns on filtering by Call_Status. Heading_Text_Align "Left" puts each
    /// caption in a cell beside its control, and any other value puts captions in a row above the
    /// controls. The l argument is overwritten for every group by that group's No_Of_Column, or by
    /// 1 when that is not positive.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int l, bool CallStatusType, int Font_Size, string Heading_Text_Align)
    {
        // startIndex (inclusive) and endIndex (exclusive) mark the slice of dtSAN placed on the
        // current output row.
        int startIndex, endIndex;
        Table SANTable;
        TableRow SANRow, SANRow1;
        TableCell SANCell;

        // For any tableName other than the two handled below this stays empty, so the group loop
        // does nothing and no tables are added.
        DataTable dtFields = new DataTable();

        int q, w, rowCount;

        if (tableName == "Process_Master")
        {
            // The master group list is queried once and then reused from ViewState on postbacks of
            // the same page. Changes to the groups in the database therefore show only when the
            // page is loaded fresh.
            if (ViewState[tableName] != null)
            {
                dtFields = (DataTable)ViewState[tableName];
            }
            else
            {
                // One row per distinct group of the process, left-joined to GroupName for the
                // column count, heading flag and default open state. Master groups also bring a
                // selector field (Field_Name), its comma-separated options (Combobox_Values) and
                // the Validation_Value that the visibility checks below compare against. The
                // process id is read from lblprocessid through StringToInt.
                ViewState[tableName] = dtFields = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name,No_Of_Column,Show_heading FROM "
                    + tableName + " LEFT JOIN GroupName ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE "
                    + tableName + ".Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + "");
            }

        }
        else if(tableName == "Process_Log")
        {
            // Log groups have no selector, so Field_Name is selected as an empty string and G_Open
            // as 'Yes', which keeps every log group open in the visibility checks below. Unlike
            // the master list, this query runs on every call, and the result is still written to
            // ViewState.
            ViewState[tableName] = dtFields = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,No_Of_Column,Show_heading ,'Yes' G_Open,'' Field_Name FROM "
                    + tableName + " LEFT JOIN GroupName ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE "
                    + tableName + ".Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text) + "");
        }

        for (q = 0; q <= dtFields.Rows.Count - 1; q++)
        {
            // Columns per output row for this group. A No_Of_Column that does not convert to a
            // positive number falls back to 1, which also keeps the division and modulo further
            // down from using zero.
            l = 1;
            if (FunctionClassObj.StringToInt(dtFields.Rows[q]["No_Of_Column"].ToString()) > 0)
                l = FunctionClassObj.StringToInt(dtFields.Rows[q]["No_Of_Column"].ToString());

            SANTable = new Table();
            SANTable.CssClass = "Search_Class";
            SANTable.CellPadding = 3;
            SANTable.CellSpacing = 1;

            // Spaces and dots are removed from the group name to form the table ID, so group
            // "Cust. Info" gives "SANTableCustInfo".
            SANTable.ID = "SANTable" + dtFields.Rows[q]["Group_Name"].ToString().Replace(" ", "").Replace(".", "");

            DataTable dtSAN = new DataTable();

            // Field selection per group, all sorted by Order_No, which sets the layout order. With
            // call status filtering on and the status dropdown still on "--Select--", only fields
            // with Call_Status '0' are taken. Once a status is chosen, the group named "0" takes
            // all its fields, and every other group takes fields with status '0' or the chosen
            // status. Without CallStatusType, every field of the group is used.
            if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue == "--Select--")
            {
                dtSAN = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtFields.Rows[q][0].ToString() + "' AND Call_Status = '0'", "Order_No");
            }
            else if(tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--" && dtFields.Rows[q][0].ToString() == "0")
            {
                // This branch applies no Call_Status condition, so every field of group "0"
                // appears whatever status is selected.
                dtSAN = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '0'", "Order_No");
            }
            else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--")
            {
                // For example, with status "5" chosen, a field with Call_Status '5' or '0' is kept
                // and one with '3' is dropped.
                dtSAN = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtFields.Rows[q][0].ToString() + "' AND Call_Status IN('0', '" + ddlCallStatus.SelectedValue + "')", "Order_No");
            }
            else
            {
                dtSAN = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtFields.Rows[q][0].ToString() + "'", "Order_No");
            }

            // A group with no matching fields gets no rows, but its empty table is still added to
            // the placeholder at the end of the loop.
            if (dtSAN.Rows.Count > 0)
            {
                // Header row of the group. Its CSS class is set to the group name, as for the
                // field rows below, so all rows of one group share a class.
                SANRow = new TableRow();
                SANRow.Style["HEIGHT"] = "5px";
                SANRow.Style["BORDER-BOTTOM"] = "#006699 1px solid";
                SANCell = new TableCell();

                // The group named "0" never gets a heading, and neither does a group whose
                // Show_heading is false; both get a blank bold cell instead.
                if (dtFields.Rows[q][0].ToString() != "0" && FunctionClassObj.StringToBoolean(dtFields.Rows[q]["Show_heading"].ToString()))
                {
                    if (tableName == "Process_Master")
                    {
                        // Master groups get a toggle button whose text reflects the default state:
                        // "-" for an open group and "+" for a closed one. The button's ID is the
                        // group name without spaces, and its ToolTip carries the full name.
                        // ButtonGroup_Click is attached each time the form is built, and a dynamic
                        // control has to be recreated on every postback for its click to be
                        // raised.
                        Button1 = new Button();
                        Button1.ID = dtFields.Rows[q]["Group_Name"].ToString().Replace(" ", "");
                        Button1.ToolTip = dtFields.Rows[q][0].ToString();
                        if (dtFields.Rows[q]["G_Open"].ToString() == "Yes")
                            Button1.Text = "-";
                        else
                            Button1.Text = "+";

                        Button1.Click += ButtonGroup_Click;
                        SANCell.Controls.Add(Button1);
                    }

                    LabelSAN = new Label();
                    if (FunctionClassObj.StringToBoolean(dtFields.Rows[q]["Show_heading"].ToString()))
                    {
                        // Unlike the table and button IDs, the heading label ID keeps any spaces
                        // in the group name.
                        LabelSAN.ID = "SAN_GP_lbl" + dtFields.Rows[q]["Group_Name"].ToString();
                        LabelSAN.Text = "&nbsp;&nbsp;<font color=red>" + dtFields.Rows[q][0].ToString() + "</font>&nbsp;&nbsp;&nbsp;&nbsp;";
                        LabelSAN.Font.Bold = true;
                    }
                    // The heading spans l cells, which is the width of one field row when captions
                    // sit on top; with captions on the left each field uses two cells.
                    SANCell.ColumnSpan = l;
                    SANCell.Controls.Add(LabelSAN);

                    SANRow.CssClass = dtFields.Rows[q][0].ToString();

                    if (tableName == "Process_Master")
                    {
                        // A master group with both a selector field and an option list also gets a
                        // dropdown after its heading. Changing it posts back through
                        // Combobox_Values_SelectedIndexChanged. The dropdown's ToolTip holds the
                        // group's Validation_Value.
                        if (!string.IsNullOrEmpty(dtFields.Rows[q]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dtFields.Rows[q]["Combobox_Values"].ToString()))
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "ddl" + dtFields.Rows[q]["Group_Name"].ToString().Replace(" ", ""); ;
                            DropDownList1.CssClass = "text_for_dropdown";
                            DropDownList1.ToolTip = dtFields.Rows[q]["Validation_Value"].ToString();
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Enabled = true;
                            DropDownList1.Font.Size = Font_Size;

                            string[] arrcomboVals;
                            // The options are the comma-separated Combobox_Values, each trimmed,
                            // after a leading "Select" item with an empty value. For example,
                            // "Yes, No" gives Select, Yes, No.
                            arrcomboVals = dtFields.Rows[q]["Combobox_Values"].ToString().Split(',');

                            DropDownList1.Items.Add("Select");
                            DropDownList1.Items[0].Value = "";

                            foreach (string item in arrcomboVals)
                            {
                                DropDownList1.Items.Add(item.Trim());
                            }

                            // The saved choice is read from the active master row's column named
                            // "SAN_" plus the selector's Field_Name. That column must exist
                            // whenever dtProcessMaster_Act has a row.
                            if (dtProcessMaster_Act.Rows.Count > 0)
                            {
                                FunctionClassObj.SelectValue(ref DropDownList1, dtProcessMaster_Act.Rows[0]["SAN_" + dtFields.Rows[q]["Field_Name"].ToString()].ToString());
                            }

                            DropDownList1.SelectedIndexChanged += Combobox_Values_SelectedIndexChanged;
                            DropDownList1.AutoPostBack = true;

                            SANCell.Controls.Add(DropDownList1);
                        }
                    }
                }
                else
                {
                    SANCell.Text = "<font color=red> </font>";
                    SANCell.Font.Bold = true;
                    SANCell.HorizontalAlign = HorizontalAlign.Left;
                }

                SANRow.Cells.Add(SANCell);
                SANTable.Rows.Add(SANRow);

                // rowCount is the ceiling of fields divided by columns. For example, 7 fields with
                // l = 3 give 7 / 3 = 2 with remainder 1, so 3 rows holding fields 0-2, 3-5 and 6.
                rowCount = dtSAN.Rows.Count / l;
                if (dtSAN.Rows.Count % l != 0)
                    rowCount = rowCount + 1;

                startIndex = 0;
                // The first row ends early when the group has fewer fields than columns; 2 fields
                // with l = 3 give endIndex 2 and a single row.
                if (dtSAN.Rows.Count < l)
                    endIndex = dtSAN.Rows.Count;
                else
                    endIndex = l;
                for (w = 0; w <= rowCount - 1; w++)
                {
                    // Each output row is built as two table rows. SANRow1 holds captions when they
                    // sit on top, and SANRow holds the controls. With "Left" captions, the
                    // captions also go into SANRow and SANRow1 stays without cells.
                    SANRow = new TableRow();
                    SANRow1 = new TableRow();

                    for (int i = startIndex; i <= endIndex - 1; i++)
                    {
                        SANRow.CssClass = SANRow1.CssClass = dtSAN.Rows[i]["Group_Name"].ToString();

                        // Remarks serves as the caption text for ordinary fields, as the
                        // CommandArgument of Hyper Link fields and as the URL template of I-Frame
                        // fields.
                        string Remarks = string.Empty;
                        Remarks = dtSAN.Rows[i]["Remarks"].ToString();

                        string Field_Desc = dtSAN.Rows[i]["Field_Description"].ToString();
                        string Field_Type = dtSAN.Rows[i]["Field_Type"].ToString();
                        string Field_Name = dtSAN.Rows[i]["Field_Name"].ToString();
                        string Control_Type = dtSAN.Rows[i]["Control_Type"].ToString();

                        string CallStatus = string.Empty;
                        if (CallStatusType)
                        {
                            CallStatus = dtSAN.Rows[i]["Call_Status"].ToString();
                        }

                        string Show_Flag_Value_View = string.Empty;
                        if (tableType == "Log")
                        {
                            Show_Flag_Value_View = dtSAN.Rows[i]["Java_Script"].ToString();
                        }

                        // Numeric layout settings. A Control_Width of 0 keeps the default width
                        // for phone fields, text boxes and combo boxes. Control_Lines selects a
                        // variant that differs per control type, as described in each branch.
                        int Control_Width = FunctionClassObj.StringToInt(dtSAN.Rows[i]["Control_Width"].ToString());
                        int Control_Lines = FunctionClassObj.StringToInt(dtSAN.Rows[i]["Control_Lines"].ToString());
                        int Field_Length = FunctionClassObj.StringToInt(dtSAN.Rows[i]["Field_Length"].ToString());

                        // Convert.ToBoolean on a string accepts only "True" or "False" in any
                        // letter case, so Agent_Editable and Allow_Null must hold boolean text or
                        // building the form throws a FormatException.
                        bool Agent_Editable = Convert.ToBoolean(dtSAN.Rows[i]["Agent_Editable"].ToString());

                        // Edit-once rule: when Allow_Edit_Once_Only is checked and the active
                        // master record has IsEdited "True", the master fields are made read-only
                        // or disabled regardless of their own Agent_Editable setting.
                        if (tableName == "Process_Master" && Allow_Edit_Once_Only.Checked == true && dtProcessMaster_Act.Rows.Count > 0 && dtProcessMaster_Act.Rows[0]["IsEdited"].ToString() == "True")
                        {
                            Agent_Editable = false;
                        }

                        bool Allow_Null = Convert.ToBoolean(dtSAN.Rows[i]["Allow_Null"].ToString());

                        string Default_Value = dtSAN.Rows[i]["Default_Value"].ToString();
                        string Combo_Value = dtSAN.Rows[i]["Combo_Value"].ToString();
                        bool By_Other_DB = Convert.ToBoolean(dtSAN.Rows[i]["By_Other_DB"]);

                        string Group_Value = string.Empty;
                        if (tableName == "Process_Master")
                            Group_Value = dtSAN.Rows[i]["Group_Value"].ToString();

                        bool Show_Flag = true;
                        if (Group_Value == "Yes")
                            Show_Flag = true;

                        // Visibility. Fields of any group other than "0" whose G_Open is not "Yes"
                        // are hidden. Fields of group "0" and of open groups stay visible unless
                        // the master selector checks below hide them.
                        if (dtFields.Rows[q]["Group_Name"].ToString() != "0" && dtFields.Rows[q]["G_Open"].ToString() != "Yes")
                        {
                            Show_Flag = false;
                        }
                        else
                        {
                            if (tableName == "Process_Master")
                            {
                                if (!string.IsNullOrEmpty(dtFields.Rows[q]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dtFields.Rows[q]["Combobox_Values"].ToString()))
                                {
                                    Show_Flag = true;

                                    // Spaces are removed from both values before comparing. If the
                                    // option list does not contain Validation_Value, the group's
                                    // fields are hidden; for example, options "Yes, No" with value
                                    // "Yes" pass.
                                    if (!dtFields.Rows[q]["Combobox_Values"].ToString().Replace(" ", "").Trim().Contains(dtFields.Rows[q]["Validation_Value"].ToString().Replace(" ", "").Trim()))
                                    {
                                        Show_Flag = false;
                                    }

                                    // When the field has a Group_Value, it is shown only if the
                                    // saved selector choice (column "SAN_" plus the selector
                                    // field) appears in Validation_Value and also equals
                                    // Group_Value exactly. For example, with Validation_Value
                                    // "A,B" and Group_Value "B", a saved "B" shows the field and a
                                    // saved "A" hides it.
                                    if (!string.IsNullOrEmpty(Group_Value) && dtProcessMaster_Act.Rows.Count > 0)
                                    {
                                        if (!dtFields.Rows[q]["Validation_Value"].ToString().Replace(" ", "").Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dtFields.Rows[q]["Field_Name"].ToString()].ToString().Replace(" ", "")) || dtProcessMaster_Act.Rows[0]["SAN_" + dtFields.Rows[q]["Field_Name"].ToString()].ToString() != Group_Value)
                                            Show_Flag = false;
                                    }
                                    else if (string.IsNullOrEmpty(Group_Value) && dtProcessMaster_Act.Rows.Count > 0)
                                    {
                                        if (!dtFields.Rows[q]["Validation_Value"].ToString().Replace(" ", "").Trim().Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dtFields.Rows[q]["Field_Name"].ToString()].ToString()))
                                            Show_Flag = false;
                                    }
                                }
                            }
                        }

                        // With "Left" captions, SANCell becomes the control cell, and the caption
                        // gets its own SANCell1 placed before it in SANRow. With captions on top,
                        // this cell holds the caption in SANRow1, and each control branch then
                        // starts a fresh cell for SANRow.
                        SANCell = new TableCell();

                        if (Heading_Text_Align == "Left")
                        {
                            TableCell SANCell1 = new TableCell();
                            LabelSAN = new Label();
                            LabelSAN.ID = "lblSAN" + Field_Name;
                            // A non-empty Remarks replaces Field_Desc as the caption, except for
                            // I-Frame and Hyper Link fields, whose Remarks hold a URL or link
                            // argument. Required fields (Allow_Null false) get a red asterisk, for
                            // example "Name *  :  ".
                            if (Remarks != "" && Control_Type != "I-Frame" && Control_Type != "Hyper Link")
                                LabelSAN.Text = Remarks;
                            else
                                LabelSAN.Text = Field_Desc;

                            if (Allow_Null == false)
                                LabelSAN.Text = LabelSAN.Text + " <font color=red>*</font>  :  ";
                            else
                                LabelSAN.Text = LabelSAN.Text + "  :  ";

                            LabelSAN.Font.Bold = true;
                            LabelSAN.Font.Size = Font_Size;
                            LabelSAN.Visible = Show_Flag;
                            SANCell1.Controls.Add(LabelSAN);
                            SANRow.Controls.Add(SANCell1);
                        }
                        else
                        {
                            LabelSAN = new Label();
                            LabelSAN.ID = "lblSAN" + Field_Name;
                            if (Remarks != "" && Control_Type != "I-Frame" && Control_Type != "Hyper Link")
                                LabelSAN.Text = Remarks;
                            else
                                LabelSAN.Text = Field_Desc;

                            if (Allow_Null == false)
                                LabelSAN.Text = LabelSAN.Text + " <font color=red>*</font>  :  ";
                            else
                                LabelSAN.Text = LabelSAN.Text + "  :  ";

                            // For I-Frame, Html Editor and Label fields, the top caption spans
                            // Control_Lines columns to match the control cell, which gets the same
                            // span.
                            if (Control_Type == "I-Frame" || Control_Type == "Html Editor" || Control_Type == "Label")
                            {
                                SANCell.ColumnSpan = Control_Lines;
                            }
                            LabelSAN.Font.Bold = true;
                            LabelSAN.Font.Size = Font_Size;
                            LabelSAN.Visible = Show_Flag;
                            SANCell.Controls.Add(LabelSAN);
                            SANRow1.Cells.Add(SANCell);
                        }

                        // Field_Type is checked before Control_Type, so a "Phone No" or "Email"
                        // field always gets a text box, whatever its Control_Type says.
                        if (Field_Type == "Phone No")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;

                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;

                            TextBox1.CssClass = "text_for_textbox";
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;

                            // With Hide_Phone_No checked, the number is masked. A password-mode
                            // TextBox does not render its Text, so the value is set through the
                            // "value" attribute further down instead.
                            if (Hide_Phone_No.Checked == true)
                            {
                                TextBox1.TextMode = TextBoxMode.Password;
                            }

                            TextBox1.BorderWidth = 1;

                            if (Agent_Editable == false)
                                TextBox1.ReadOnly = true;
                            else
                                TextBox1.ReadOnly = false;

                            if (Control_Width != 0)
                                TextBox1.Width = Control_Width;

                            // Phone numbers are capped at 16 characters; Field_Length is not used
                            // here.
                            TextBox1.MaxLength = 16;
                            TextBox1.Font.Size = Font_Size;

                            // Value source shared by most branches: the active master row on the
                            // master form, the temporary log row on the log form when the request
                            // carries a Log_Id, and otherwise Default_Value. The column read has
                            // the same name as the field.
                            string Text_Value = Default_Value;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                Text_Value = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    Text_Value = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                            }

                            if (Hide_Phone_No.Checked == true)
                                TextBox1.Attributes.Add("value", Text_Value);
                            else
                                TextBox1.Text = Text_Value;

                            TextBox1.Visible = Show_Flag;
                            SANCell.Controls.Add(TextBox1);

                            // The dial button is added only when the session has no LogId and
                            // Enable_Dial is set. Its ID is "Dial" plus Field_Name, so each phone
                            // field has its own button, which shares the field's visibility.
                            if (Session["LogId"] == null)
                            {
                                if (Enable_Dial)
                                {
                                    ImageButtonDial = new ImageButton();
                                    ImageButtonDial.ID = "Dial" + Field_Name;
                                    ImageButtonDial.AlternateText = "Dial";
                                    ImageButtonDial.Width = 20;
                                    ImageButtonDial.Height = 20;
                                    ImageButtonDial.ImageUrl = "~/Images/outgoingcall.png";
                                    ImageButtonDial.Click += ImageButtonDial_Click;
                                    ImageButtonDial.Visible = Show_Flag;
                                    SANCell.VerticalAlign = VerticalAlign.Middle;
                                    SANCell.Controls.Add(ImageButtonDial);
                                }
                            }
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Field_Type == "Email")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;

                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;

                            TextBox1.CssClass = "text_for_textbox";
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (Agent_Editable == false)
                                TextBox1.ReadOnly = true;
                            else
                                TextBox1.ReadOnly = false;

                            // Email boxes take Control_Width and Field_Length as given, without
                            // the zero checks used for phone and text fields.
                            TextBox1.Width = Control_Width;
                            TextBox1.MaxLength = Field_Length;
                            TextBox1.Font.Size = Font_Size;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    TextBox1.Text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                                else
                                    TextBox1.Text = Default_Value;
                            }
                            TextBox1.Visible = Show_Flag;
                            SANCell.Controls.Add(TextBox1);
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Control_Type == "Html Editor")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;
                            // Html Editor fields use the AjaxControlToolkit Editor at a fixed
                            // height of 250. Stored and default content are HTML-decoded before
                            // being shown.
                            Editor Editor1 = new Editor();
                            Editor1.ID = Field_Name;
                            if (Agent_Editable == false)
                                Editor1.Enabled = false;
                            else
                                Editor1.Enabled = true;
                            Editor1.Width = Control_Width;
                            Editor1.Height = 250;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                Editor1.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                            }
                            else
                            {
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    Editor1.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                                }
                                else
                                    Editor1.Content = Server.HtmlDecode(Default_Value);
                            }

                            Editor1.Visible = Show_Flag;

                            // The editor always goes into a new cell spanning Control_Lines
                            // columns, replacing whichever cell was prepared above.
                            SANCell = new TableCell();
                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;
                            SANCell.Controls.Add(Editor1);
                            SANCell.ColumnSpan = Control_Lines;
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Control_Type == "Hyper Link")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;
                            // The link shows Field_Desc and passes Remarks to NewLinkButton1_Click
                            // as its CommandArgument; Agent_Editable decides whether it is
                            // enabled.
                            LinkButton1 = new LinkButton();
                            LinkButton1.ID = Field_Name;
                            LinkButton1.Text = Field_Desc;
                            LinkButton1.Style["Position"] = "static";
                            if (Agent_Editable == true)
                                LinkButton1.Enabled = true;
                            else
                                LinkButton1.Enabled = false;
                            LinkButton1.Font.Size = Font_Size;

                            LinkButton1.Click += NewLinkButton1_Click;
                            LinkButton1.CommandArgument = Remarks;
                            SANCell.Controls.Add(LinkButton1);
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Control_Type == "Label")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;
                            LabelSAN = new Label();
                            LabelSAN.ID = Field_Name;
                            LabelSAN.Style["Position"] = "Static";
                            LabelSAN.Font.Size = Font_Size;

                            // Stored text is decoded and then re-encoded, so an entity such as
                            // "&lt;b&gt;" is shown as the literal text "<b>". The default value is
                            // only decoded, so markup in it renders as HTML.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString()));
                            }
                            else
                            {
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString()));
                                }
                                else
                                    LabelSAN.Text = Server.HtmlDecode(Default_Value);
                            }

                            LabelSAN.Visible = Show_Flag;

                            SANCell.Controls.Add(LabelSAN);
                            SANCell.ColumnSpan = Control_Lines;
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Control_Type == "Text Box")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;

                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.CssClass = "text_for_textbox";
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (Agent_Editable == false)
                                TextBox1.ReadOnly = true;
                            else
                                TextBox1.ReadOnly = false;

                            TextBox1.MaxLength = Field_Length;
                            TextBox1.Font.Size = Font_Size;

                            if (Control_Width != 0)
                                TextBox1.Width = Control_Width;

                            // Control_Lines sets the text box shape. A value of 0 or 1 gives a
                            // single line, and 2 gives a single line that runs the field's
                            // Java_Script on change. A value of 3 or more gives a multiline box
                            // with that many rows, so 5 gives a five-row area.
                            if (Control_Lines > 1)
                            {
                                if (Control_Lines != 2)
                                {
                                    TextBox1.TextMode = TextBoxMode.MultiLine;
                                    TextBox1.Rows = Control_Lines;
                                }
                            }

                            if (Control_Lines == 2)
                                TextBox1.Attributes.Add("onchange", dtSAN.Rows[i]["Java_Script"].ToString());


                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    TextBox1.Text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                                else
                                    TextBox1.Text = Default_Value;
                            }

                            TextBox1.Visible = Show_Flag;
                            SANCell.Controls.Add(TextBox1);
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Control_Type == "Combo Box")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;

                            // In the combo box, the ToolTip carries tableType. Control_Lines 2
                            // posts back on change through DropDownList1_SelectedIndexChanged, and
                            // 3 runs the field's Java_Script on the client; other values add no
                            // change handling.
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = Field_Name;
                            DropDownList1.CssClass = "text_for_dropdown";
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            if (Control_Width != 0)
                                DropDownList1.Width = Control_Width;
                            DropDownList1.Enabled = Agent_Editable;
                            DropDownList1.Font.Size = Font_Size;

                            if (Control_Lines == 2)
                            {
                                DropDownList1.SelectedIndexChanged += DropDownList1_SelectedIndexChanged;
                                DropDownList1.AutoPostBack = true;
                            }

                            if (Control_Lines == 3)
                                DropDownList1.Attributes.Add("onchange", dtSAN.Rows[i]["Java_Script"].ToString());
                            
                            string SelectedValue_Str = "";

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                SelectedValue_Str = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    SelectedValue_Str = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                                else
                                    SelectedValue_Str = Default_Value;
                            }

                            // An empty stored value falls back to Default_Value, and the result is
                            // trimmed before it is matched against the options.
                            if (string.IsNullOrEmpty(SelectedValue_Str))
                                SelectedValue_Str = Default_Value;

                            SelectedValue_Str = SelectedValue_Str.Trim();

                            bool Matched = false;

                            // For By_Other_DB, Combo_Value is not a comma list. It is handed to
                            // BindDropDown after the two substitutions below.
                            if (By_Other_DB)
                            {
                                // Each @@name@@ token is replaced by the current value of the page
                                // control with that ID, in single quotes with any quotes inside
                                // doubled. A TextBox gives its text, and any other control is read
                                // as a DropDownList and gives its selected item's text. For
                                // example, "@@City@@" with City holding O'Hara becomes 'O''Hara'.
                                // The control has to exist already, such as a field built earlier
                                // in this call.
                                if (Combo_Value.Contains("@@"))
                                {
                                    string pattern = @"@@.*?.@@";

                                    MatchCollection matches = Regex.Matches(Combo_Value, pattern);

                                    foreach (Match match in matches)
                                    {
                                        // Any exception while resolving a token, such as a missing
                                        // control or a dropdown with no selected item, is caught
                                        // and leaves that token in Combo_Value.
                                        try
                                        {
                                            string ControlId_Str = match.Value.Replace("@@", "");

                                            string ControlType_Str = Page.FindControl(ControlId_Str).GetType().ToString();

                                            if (ControlType_Str == "System.Web.UI.WebControls.TextBox")
                                            {
                                                TextBox txt = (TextBox)Page.FindControl(ControlId_Str);
                                                if (txt != null)
                                                {
                                                    Combo_Value = Combo_Value.Replace(match.Value, "'" + txt.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                            else
                                            {
                                                DropDownList ddl = (DropDownList)Page.FindControl(ControlId_Str);
                                                Combo_Value = Combo_Value.Replace(match.Value, "'" + ddl.SelectedItem.Text.Replace("'", "''") + "'");
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                }

                                // In the form "Column#text", the value of Column comes from the
                                // active master or log row, or from Session["Field_" + Column]
                                // when that gives nothing. Combo_Value then becomes the text after
                                // the first '#', with each [Condition] replaced by N'value' and
                                // its quotes doubled. For example, "State#...[Condition]..." with
                                // State "NY" yields "...N'NY'...".
                                if (Combo_Value.Contains("#"))
                                {
                                    string[] Cond_Str = Combo_Value.Split('#');

                                    string Con_Val = "";

                                    if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master" && dtProcessMaster_Act.Columns.Contains(Cond_Str[0]))
                                    {
                                        Con_Val = dtProcessMaster_Act.Rows[0][Cond_Str[0]].ToString();
                                    }
                                    else
                                    {
                                        if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && dtProcessLogTemp.Columns.Contains(Cond_Str[0]))
                                        {
                                            Con_Val = dtProcessLogTemp.Rows[0][Cond_Str[0]].ToString();
                                        }
                                    }

                                    if (Session["Field_" + Cond_Str[0].ToString()] != null && Con_Val == "")
                                    {
                                        Con_Val = Session["Field_" + Cond_Str[0].ToString()].ToString();
                                    }

                                    Combo_Value = Cond_Str[1].Replace("[Condition]", "N'" + Con_Val.Replace("'", "''") + "'");
                                }

                                // A value held in Session["Field_" + Field_Name] is used when
                                // neither a stored value nor a default is available.
                                if (Session["Field_" + Field_Name] != null && SelectedValue_Str == "")
                                {
                                    SelectedValue_Str = Session["Field_" + Field_Name].ToString();
                                }

                                // If any @@ token is left unresolved, the list is not bound and
                                // gets no items from Combo_Value.
                                if(Combo_Value.Contains("@@") == false)
                                    BindDropDown(ref DropDownList1, Combo_Value);

                                // A non-empty value that is missing from the bound items is
                                // appended as an extra item and selected, so an old stored value
                                // is still shown and posted back.
                                if (SelectedValue_Str != "" && DropDownList1.Items.FindByValue(SelectedValue_Str) != null)
                                {
                                    DropDownList1.SelectedValue = SelectedValue_Str;
                                }

                                if (DropDownList1.SelectedValue == SelectedValue_Str)
                                {
                                    Matched = true;
                                }
                                else
                                {
                                    if (SelectedValue_Str != "")
                                    {
                                        if (Matched == false)
                                        {
                                            DropDownList1.Items.Add(SelectedValue_Str.Trim());
                                            Matched = true;

                                            DropDownList1.SelectedValue = SelectedValue_Str.Trim();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For a plain list, a "--Select--" item with an empty value comes
                                // first, followed by the trimmed comma-separated Combo_Value
                                // items. The selection check compares against the items as split,
                                // before trimming, and any unmatched non-empty value is appended
                                // and selected.
                                string[] otherdbValArr;

                                otherdbValArr = Combo_Value.Split(',');

                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";

                                foreach (string item in otherdbValArr)
                                {
                                    DropDownList1.Items.Add(item.Trim());
                                }

                                foreach (string item in otherdbValArr)
                                {
                                    if (SelectedValue_Str == item)
                                    {
                                        DropDownList1.SelectedValue = SelectedValue_Str;
                                        Matched = true;
                                        break;
                                    }
                                }

                                if (SelectedValue_Str != "")
                                {
                                    if (Matched == false)
                                    {
                                        DropDownList1.Items.Add(SelectedValue_Str.Trim());
                                        Matched = true;

                                        DropDownList1.SelectedValue = SelectedValue_Str.Trim();
                                    }
                                }
                            }
                            DropDownList1.Visible = Show_Flag;
                            SANCell.Controls.Add(DropDownList1);

                            // Matched stays false only when no value could be selected. In that
                            // case an extra label, "lblstrSelectedValue" plus Field_Name, carries
                            // SelectedValue_Str beside the list.
                            if (Matched == false)
                            {
                                LabelSAN = new Label();
                                LabelSAN.ID = "lblstrSelectedValue" + Field_Name;
                                LabelSAN.Text = SelectedValue_Str;
                                SANCell.Controls.Add(LabelSAN);
                            }
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Control_Type == "List Box")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;

                            // List boxes allow multiple selection and always run the field's
                            // Java_Script on change. The stored value is a comma-separated list
                            // applied through SelectListBoxWithCommaSeperated.
                            ListBox1 = new ListBox();
                            ListBox1.ID = Field_Name;
                            ListBox1.CssClass = "Control_Round";
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Enabled = Agent_Editable;
                            ListBox1.Font.Size = Font_Size;
                            ListBox1.SelectionMode = ListSelectionMode.Multiple;

                            ListBox1.Attributes.Add("onchange", dtSAN.Rows[i]["Java_Script"].ToString());

                            string SelectedValue_list = "";

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                SelectedValue_list = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    SelectedValue_list = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                                else
                                    SelectedValue_list = Default_Value;
                            }

                            // By_Other_DB list boxes are filled by BindListBox from Combo_Value.
                            // Otherwise the items come from the comma list as split, without
                            // trimming.
                            if (By_Other_DB)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);

                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, SelectedValue_list);
                            }
                            else
                            {
                                string[] otherdblbArr;

                                otherdblbArr = Combo_Value.Split(',');

                                foreach (string item in otherdblbArr)
                                {
                                    ListBox1.Items.Add(item);
                                }

                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, SelectedValue_list);
                            }

                            ListBox1.Visible = Show_Flag;
                            SANCell.Controls.Add(ListBox1);
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Control_Type == "Radio Button")
                        {

                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;

                            // Radio options come from the untrimmed comma list, and Control_Lines
                            // 2 lays them out horizontally. A stored value that matches no option
                            // leaves nothing selected.
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = Field_Name;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Enabled = Agent_Editable;
                            RadioButtonList1.Font.Size = Font_Size;

                            if (Control_Lines == 2)
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;

                            string[] arrcomboVals;
                            arrcomboVals = Combo_Value.Split(',');

                            foreach (string item in arrcomboVals)
                            {
                                RadioButtonList1.Items.Add(item);
                            }

                            string SelectedValue_Str = "";

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                SelectedValue_Str = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    SelectedValue_Str = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                }
                                else
                                    SelectedValue_Str = Default_Value;
                            }

                            foreach (string item in arrcomboVals)
                            {
                                if (SelectedValue_Str == item)
                                {
                                    RadioButtonList1.SelectedValue = SelectedValue_Str;
                                    break;
                                }
                            }

                            RadioButtonList1.Visible = Show_Flag;
                            SANCell.Controls.Add(RadioButtonList1);
                            SANRow.Cells.Add(SANCell);

                        }
                        else if (Control_Type == "Check Box")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;

                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Enabled = Agent_Editable;
                            CheckBox1.Font.Size = Font_Size;

                            // Check box values go through Convert.ToBoolean, so stored text must
                            // be True or False, and an empty stored value leaves the box
                            // unchecked. On the log form the log row is used even without a Log_Id
                            // in the query string. Default_Value "0" or "1" applies only when
                            // neither row source applies.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (!string.IsNullOrEmpty(dtProcessMaster_Act.Rows[0][Field_Name].ToString()))
                                {
                                    CheckBox1.Checked = Convert.ToBoolean(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                                }
                            }
                            else
                            {
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                {
                                    if (!string.IsNullOrEmpty(dtProcessLogTemp.Rows[0][Field_Name].ToString()))
                                    {
                                        CheckBox1.Checked = Convert.ToBoolean(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                                    }
                                }
                                else if (Default_Value == "0")
                                {
                                    CheckBox1.Checked = false;
                                }
                                else if (Default_Value == "1")
                                {
                                    CheckBox1.Checked = true;
                                }
                            }

                            CheckBox1.Visible = Show_Flag;
                            SANCell.Controls.Add(CheckBox1);
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Control_Type == "I-Frame")
                        {
                            // The iframe's ID is Field_Desc rather than Field_Name, and its src is
                            // built from Remarks.
                            myFrame = new HtmlGenericControl("iframe");
                            myFrame.ID = Field_Desc;

                            // Remarks is lowercased first, so placeholders match in any letter
                            // case. @file_name@ becomes the File_Name of this record's file,
                            // looked up through the process's Campaign_<id>_Mapping table by the
                            // SrNo in lblSrNo.
                            Remarks = Remarks.ToLower().Replace("@file_name@", FunctionClassObj.ExecuteScalarString("SELECT File_Name FROM Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping c1 JOIN File_Master on File_Master.File_Id = c1.File_Id WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text)));

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // On the master form, @master_id@ becomes Master_Id.Text, and each
                                // @column@ becomes that column's value in the active master row.
                                // Remarks is lowercased again before each replacement, so values
                                // substituted earlier are lowercased too.
                                Remarks = Remarks.ToLower().Replace("@master_id@", Master_Id.Text);
                                for (int n = 0; n < dtProcessMaster_Act.Columns.Count; n++)
                                {
                                    Remarks = Remarks.ToLower().Replace("@" + dtProcessMaster_Act.Columns[n].ColumnName.ToLower() + "@", dtProcessMaster_Act.Rows[0][dtProcessMaster_Act.Columns[n]].ToString());
                                }
                            }

                            myFrame.Attributes.Add("src", Remarks);
                            // The frame defaults to 200 wide and 500 high when Control_Width or
                            // Field_Length is 0; Field_Length serves as the height here.
                            if (Control_Width == 0)
                                myFrame.Attributes.Add("Width", "200");
                            else
                                myFrame.Attributes.Add("Width", Control_Width.ToString());

                            if (Field_Length == 0)
                                myFrame.Attributes.Add("Height", "500");
                            else
                                myFrame.Attributes.Add("Height", Field_Length.ToString());

                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;

                            SANCell.Controls.Add(myFrame);

                            SANCell.ColumnSpan = Control_Lines;
                            SANRow.Cells.Add(SANCell);
                        }
                        else if (Control_Type == "Date Time Picker")
                        {
                            if (Heading_Text_Align == "Top")
                                SANCell = new TableCell();

                            SANCell.HorizontalAlign = HorizontalAlign.Left;
                            SANCell.VerticalAlign = VerticalAlign.Top;

                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (Agent_Editable == false)
                                TextBox1.ReadOnly = true;
                            else
                                TextBox1.ReadOnly = false;

                            // Date Time fields get an 80-pixel date box followed by hour and
                            // minute lists.
                            if (Field_Type == "Date Time")
                                TextBox1.Width = 80;

                            if (Control_Lines == 2)
                                TextBox1.Attributes.Add("onchange", dtSAN.Rows[i]["Java_Script"].ToString());

                            TextBox1.Font.Size = Font_Size;

                            string dhh = "00";
                            string dmm = "00";

                            // Stored dates are read from their first 10 characters, cut at any
                            // space and split on '/'. The first two parts are then swapped to
                            // match the calendar's dd/MM/yyyy, so "03/25/2024 14:05:00" becomes
                            // "25/03/2024".
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][Field_Name].ToString() == "")
                                    TextBox1.Text = "";
                                else
                                {
                                    string sTempDate = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Substring(0, 10);
                                    if (sTempDate.IndexOf(' ') > 0)
                                        sTempDate = sTempDate.Substring(0, sTempDate.IndexOf(' '));
                                    string[] strArr = new string[3];
                                    strArr = sTempDate.Split('/');
                                    TextBox1.Text = strArr[1] + "/" + strArr[0] + "/" + strArr[2];

                                    // For Date Time fields, the hour and minute come from the part
                                    // after the first space, split on ':'. For example, "14:05:00"
                                    // sets dhh to "14" and dmm to "05"; otherwise both stay "00".
                                    if (Field_Type == "Date Time")
                                    {
                                        sTempDate = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                                        if (sTempDate.IndexOf(' ') > 0)
                                        {
                                            string[] timestr = sTempDate.Split(' ');
                                            if (timestr.Length > 1)
                                            {
                                                string[] hhmm = timestr[1].Split(':');

                                                if (hhmm.Length > 1)
                                                {
                                                    dhh = hhmm[0];
                                                    dmm = hhmm[1];
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // The same conversion applies to the log row, which, as for check
                                // boxes, is used without requiring a Log_Id.
                                if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                {
                                    if (dtProcessLogTemp.Rows[0][Field_Name].ToString() == "")
                                        TextBox1.Text = "";
                                    else
                                    {
                                        string sTempDate = dtProcessLogTemp.Rows[0][Field_Name].ToString().Substring(0, 10);
                                        if (sTempDate.IndexOf(' ') > 0)
                                            sTempDate = sTempDate.Substring(0, sTempDate.IndexOf(' '));
                                        string[] strArr = new string[3];
                                        strArr = sTempDate.Split('/');
                                        TextBox1.Text = strArr[1] + "/" + strArr[0] + "/" + strArr[2];

                                        if (Field_Type == "Date Time")
                                        {
                                            sTempDate = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                            if (sTempDate.IndexOf(' ') > 0)
                                            {
                                                string[] timestr = sTempDate.Split(' ');
                                                if (timestr.Length > 1)
                                                {
                                                    string[] hhmm = timestr[1].Split(':');

                                                    if (hhmm.Length > 1)
                                                    {
                                                        dhh = hhmm[0];
                                                        dmm = hhmm[1];
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    // Default_Value is split on '/' and its first two parts are
                                    // swapped like stored dates, so "12/31/2024" shows as
                                    // "31/12/2024".
                                    if (Default_Value != "")
                                    {
                                        string[] strArr = new string[3];
                                        strArr = Default_Value.Split('/');
                                        TextBox1.Text = strArr[1] + "/" + strArr[0] + "/" + strArr[2];
                                    }
                                }
                            }

                            TextBox1.Visible = Show_Flag;
                            SANCell.Controls.Add(TextBox1);


                            if (Field_Type == "Date Time")
                            {
                                // The hour list runs from "00" to "23" and has the ID "HH_" plus
                                // Field_Name. SelectValue picks dhh, and the ToolTip carries
                                // tableType as on combo boxes.
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "HH_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderColor = Color.SteelBlue;
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Enabled = Agent_Editable;
                                DropDownList1.Font.Size = Font_Size;

                                for (int hh = 0; hh < 24; hh++)
                                {
                                    if (hh < 10)
                                        DropDownList1.Items.Add("0" + hh.ToString());
                                    else
                                        DropDownList1.Items.Add(hh.ToString());
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, dhh);
                                DropDownList1.Visible = Show_Flag;
                                SANCell.Controls.Add(DropDownList1);


                                // The minute list runs from "00" to "59" and has the ID "MM_" plus
                                // Field_Name. Both lists reuse the DropDownList1 page field, which
                                // ends up pointing at the minute list.
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "MM_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderColor = Color.SteelBlue;
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Enabled = Agent_Editable;
                                DropDownList1.Font.Size = Font_Size;

                                for (int hh = 0; hh < 60; hh++)
                                {
                                    if (hh < 10)
                                        DropDownList1.Items.Add("0" + hh.ToString());
                                    else
                                        DropDownList1.Items.Add(hh.ToString());
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, dmm);
                                DropDownList1.Visible = Show_Flag;
                                SANCell.Controls.Add(DropDownList1);
                            }


                            // Only editable dates get a calendar popup. The extender finds its
                            // text box through TargetControlID, which is why the box's ID is the
                            // bare Field_Name. The extender is added to UpdatePanel1's content
                            // rather than to the table cell.
                            if (Agent_Editable == true)
                            {
                                CalendarExtender CalendarExtender1 = new CalendarExtender();
                                CalendarExtender1.ID = "Calender_" + Field_Name;
                                CalendarExtender1.Enabled = true;
                                CalendarExtender1.Format = "dd/MM/yyyy";
                                CalendarExtender1.TargetControlID = Field_Name;

                                UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender1);
                            }

                            SANRow.Cells.Add(SANCell);

                        }
                    }

                    // The caption row is added first and then the control row, so captions on top
                    // appear above their controls.
                    SANTable.Rows.Add(SANRow1);
                    SANTable.Rows.Add(SANRow);
                    // The window moves forward by l, and the end is clamped to the field count so
                    // the last row can be shorter.
                    startIndex = startIndex + l;
                    if (endIndex + l <= dtSAN.Rows.Count)
                    {
                        endIndex = endIndex + l;
                    }
                    else
                    {
                        endIndex = dtSAN.Rows.Count;
                    }
                }
            }

            // The table is added even when the group had no fields, so every group in dtFields
            // leaves a table with its ID in the placeholder.
            paraPlaceHolder.Controls.Add(SANTable);
        }
    }
}
