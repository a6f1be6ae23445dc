/*
 * Builds a data-driven entry form as one ASP.NET Table inside the given PlaceHolder, from the
 * field-definition rows in paraDT, for the process whose id is in lblprocessid. Groups come from a
 * query on the named table, which is cached in ViewState for Process_Master. Each group that has
 * matching rows gets a header row, then its fields laid out l per table row. Each field becomes a
 * control chosen by Field_Type and then Control_Type, prefilled from dtProcessMaster_Act,
 * dtProcessLogTemp or Default_Value, and shown or hidden by the group rules. The page fields
 * Button1, TextBox1, DropDownList1 and the like are reused as scratch references while building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using BelnoRel;
using NotifyMessage;

public partial class CallTransferLanromex : MyDataPage
{

    /// <summary>
    /// tableName picks the group query; any value other than "Process_Master" or "Process_Log"
    /// yields no groups and an empty table. tableType ("Master" or "Log") picks the prefill row. l
    /// is the number of fields per table row. CallStatusType turns on the Call_Status filter for
    /// Process_Log. Heading_Text_Align "Left" puts each caption beside its control, and "Top" puts
    /// captions in a row of their own above the controls.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int l, bool CallStatusType, int Font_Size, string Heading_Text_Align)
    {
        // LInsert and HInsert bound the window [LInsert, HInsert) of dtM rows placed in the
        // current table row; GroupRows is the number of table rows a group needs.
        int LInsert, HInsert, GroupRows;

        Table MasterTable = new Table();
        MasterTable.Style["class"] = "Search_Class";
        MasterTable.CellPadding = 1;
        MasterTable.CellSpacing = 0;
        MasterTable.BorderWidth = 0;
        TableRow HDR1, FLD;
        TableCell tMF;

        // Column 0 of both queries is Group_Name, so later code reads the group name both as
        // Rows[n][0] and as Rows[n]["Group_Name"]. The Process_Log query supplies G_Open as 'Yes'
        // and an empty Field_Name, and it has no Combobox_Values or Validation_Value columns. Code
        // that reads those columns tests tableName == "Process_Master" first, so the &&
        // short-circuit keeps it from touching the missing columns.
        DataTable dtGroup = new DataTable();
        if (tableName == "Process_Master")
        {
             // The master group list is read once and kept in ViewState, so later postbacks reuse
             // it without querying again. The log group list is re-queried and overwritten on
             // every call.
             if (this.ViewState["Process_Master"] != null)
                dtGroup = (DataTable)this.ViewState["Process_Master"];
            else
                this.ViewState["Process_Master"] = dtGroup = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name FROM " + tableName + " LEFT JOIN GroupName ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName +".Pid WHERE " + tableName + ".Pid = " + lblprocessid.Text);
        }
        else if (tableName == "Process_Log")
            this.ViewState["Process_Log"] = dtGroup = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name, 'Yes' G_Open,'' Field_Name FROM " + tableName + " WHERE " + tableName + ".Pid = " + lblprocessid.Text);

        // Each group, in dtGroup order, becomes one header row plus its field rows. paraDT is
        // narrowed per group through FilterRecords with a Group_Name condition and Order_No as the
        // sort.
        for (int n = 0; n < dtGroup.Rows.Count; n++)
        {
            DataTable dtM = new DataTable();
            // For Process_Log with CallStatusType on, the ddlCallStatus choice narrows each group.
            // With "--Select--", only rows with Call_Status '0' are kept. With a status chosen,
            // group "0" keeps all its rows, and other groups keep rows whose Call_Status is '0' or
            // the chosen value; choosing "2" keeps a group's rows with status '0' or '2'. With
            // CallStatusType off, every row of the group is kept.
            if (tableName == "Process_Log")
            {
                if (CallStatusType != false && ddlCallStatus.SelectedValue == "--Select--")
                    dtM = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroup.Rows[n][0].ToString() + "' AND Call_Status = '0'", "Order_No");
                else if (CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--" && dtGroup.Rows[n][0].ToString() == "0")
                    dtM = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '0'", "Order_No");
                else if (CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--")
                    dtM = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroup.Rows[n][0].ToString() + "' AND Call_Status IN('0', '" + ddlCallStatus.SelectedValue + "')", "Order_No");
                else
                    dtM = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroup.Rows[n][0].ToString() + "'", "Order_No");
            }
            else
                dtM = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroup.Rows[n][0].ToString() + "'", "Order_No");

            // A group with no remaining rows produces neither a header nor field rows.
            if (dtM.Rows.Count > 0)
            {
                // The header row is 5px high with a blue bottom border, separating one group from
                // the next.
                HDR1 = new TableRow();
                HDR1.Style["HEIGHT"] = "5px";
                HDR1.Style["BORDER-BOTTOM"] = "#006699 1px solid";
                tMF = new TableCell();

                // Group "0" gets a blank header cell instead of a button and caption. Its fields
                // are also never hidden by the group-open rule below.
                if (dtGroup.Rows[n][0].ToString() != "0")
                {
                    // Only master groups get the toggle button. Its text shows the starting state
                    // from Default_Open: "-" when open and "+" when closed. Its ID is the group
                    // name without spaces, since control IDs cannot hold spaces, while the tooltip
                    // keeps the full name. Clicks go to ButtonGroup_Click.
                    if (tableName == "Process_Master")
                    {
                        Button1 = new Button();
                        Button1.ID = dtGroup.Rows[n]["Group_Name"].ToString().Replace(" ", "");
                        Button1.ToolTip = dtGroup.Rows[n][0].ToString();
                        if (dtGroup.Rows[n]["G_Open"].ToString() == "Yes")
                            Button1.Text = "-";
                         else
                            Button1.Text = "+";
                         Button1.Click += new EventHandler(ButtonGroup_Click);
                         tMF.Controls.Add(Button1);
                     }

                    // The group caption label is named "lbl" plus the group name and shows the
                    // name in red between non-breaking spaces.
                    LabelSAN = new Label();
                    LabelSAN.ID = "lbl" + dtGroup.Rows[n]["Group_Name"].ToString();
                    LabelSAN.Text = "&nbsp;&nbsp;<font color=red>" + dtGroup.Rows[n][0].ToString() + "</font>&nbsp;&nbsp;&nbsp;&nbsp;"; 
                    LabelSAN.Font.Bold = true;
                    tMF.Controls.Add(LabelSAN);

                    // A master group that names a Field_Name and has Combobox_Values gets a
                    // selector drop-down beside its caption. Its tooltip carries Validation_Value
                    // with spaces removed, and a change posts back to
                    // Combobox_Values_SelectedIndexChanged. The same condition decides, further
                    // down, whether the group's field visibility depends on this selector.
                    if (tableName == "Process_Master" && !string.IsNullOrEmpty(dtGroup.Rows[n]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dtGroup.Rows[n]["Combobox_Values"].ToString()))
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = "ddl" + dtGroup.Rows[n]["Group_Name"].ToString().Replace(" ", "");
                        DropDownList1.CssClass = "text_for_dropdown";
                        DropDownList1.ToolTip = dtGroup.Rows[n]["Validation_Value"].ToString().Replace(" ", "");
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Enabled = true;
                        DropDownList1.Font.Size = Font_Size;

                        // The items are a leading "Select" with value "", then each
                        // comma-separated piece trimmed; "Yes, No" gives Select, Yes, No.
                        String[] ddlV = dtGroup.Rows[n]["Combobox_Values"].ToString().Split(',');

                        DropDownList1.Items.Add("Select");
                        DropDownList1.Items[0].Value = "";

                        foreach (string s1 in ddlV)
                        {
                            DropDownList1.Items.Add(s1.Trim());
                        }

                        // When a master row is loaded, the current value in its SAN_<Field_Name>
                        // column is handed to SelectValue to preselect the selector.
                        if (dtProcessMaster_Act.Rows.Count > 0)
                        {
                            FunctionClassObj.SelectValue(ref DropDownList1, dtProcessMaster_Act.Rows[0]["SAN_" + dtGroup.Rows[n]["Field_Name"].ToString()].ToString());
                        }

                        DropDownList1.SelectedIndexChanged += new EventHandler(Combobox_Values_SelectedIndexChanged);
                        DropDownList1.AutoPostBack = true;
                        tMF.Controls.Add(DropDownList1);
                    }
                 }
                 else
                 {
                      // The group "0" header cell holds only a red-font space, so the header row
                      // is still emitted but shows nothing.
                      tMF.Text = "<font color=red> </font>";
                      tMF.Font.Bold = true;
                      tMF.HorizontalAlign = HorizontalAlign.Left;
                 }


                HDR1.Cells.Add(tMF);
                MasterTable.Rows.Add(HDR1);

                // The number of table rows for the group is the ceiling of rows / l. For 7 rows
                // with l = 3, 7 / 3 gives 2, and the remainder of 1 adds one more, so 3 rows.
                GroupRows = dtM.Rows.Count / l;
                if (dtM.Rows.Count % l != 0)
                    GroupRows++; // if result is in decimal need to increase records due to integer

                // The first window ends at l, or at the row count when the group has fewer than l
                // rows. For 2 rows with l = 3, one table row covers rows 0 to 1.
                LInsert = 0;
                if (dtM.Rows.Count < l)
                    HInsert = dtM.Rows.Count;
                else
                    HInsert = l;

                // Each pass builds a caption row FLD, which is filled only in "Top" mode, and a
                // control row HDR1 for one window of up to l fields.
                for (int i = 0; i < GroupRows; i++)
                {
                    HDR1 = new TableRow();
                    FLD = new TableRow();
                    for (int j = LInsert; j < HInsert; j++)
                    {
                        string remarks = string.Empty;
                        remarks = dtM.Rows[j]["Remarks"].ToString();

                        string FieldDesc = dtM.Rows[j]["Field_Description"].ToString();
                        string FieldType = dtM.Rows[j]["Field_Type"].ToString();
                        string FieldName = dtM.Rows[j]["Field_Name"].ToString();
                        string ControlType = dtM.Rows[j]["Control_Type"].ToString();

                        string CallStatus = string.Empty;
                        if (CallStatusType == true)
                            CallStatus = dtM.Rows[j]["Call_Status"].ToString();

                        string JSPages = string.Empty;
                        if (tableType == "Log")
                            JSPages = dtM.Rows[j]["Java_Script"].ToString();

                        // Width, lines and length are parsed through StringToInt. Agent_Editable,
                        // Allow_Null and By_Other_DB go through Convert.ToBoolean, so those
                        // columns must hold values that convert to bool.
                        int ControlWidth = FunctionClassObj.StringToInt(dtM.Rows[j]["Control_Width"].ToString());
                        int ControlLines = FunctionClassObj.StringToInt(dtM.Rows[j]["Control_Lines"].ToString());
                        int FieldLength = FunctionClassObj.StringToInt(dtM.Rows[j]["Field_Length"].ToString());
                        Boolean IsEnableField = Convert.ToBoolean(dtM.Rows[j]["Agent_Editable"].ToString());
                        Boolean IsNullField = Convert.ToBoolean(dtM.Rows[j]["Allow_Null"].ToString());
                        string DefaultValue = dtM.Rows[j]["Default_Value"].ToString();
                        string ComboValue = dtM.Rows[j]["Combo_Value"].ToString();
                        Boolean IsFromOtherDB = Convert.ToBoolean(dtM.Rows[j]["By_Other_DB"]);
                        string GroupValue = string.Empty;
                        // Group_Value is read only for master rows. Below, it ties a field to one
                        // particular value of its group's selector.
                        if (tableName == "Process_Master")
                            GroupValue = dtM.Rows[j]["Group_Value"].ToString();

                        // A closed group other than "0" hides all its fields. In a master group
                        // with a selector, fields start visible but are hidden when
                        // Combobox_Values (spaces removed) does not contain Validation_Value. With
                        // a loaded master row, a field that has a Group_Value shows only when the
                        // current SAN_<Field_Name> value is contained in Validation_Value and
                        // equals Group_Value. A field without a Group_Value shows when that value
                        // is contained in Validation_Value. For example, with Validation_Value
                        // "Yes" and current value "Yes", a field with Group_Value "Yes" shows and
                        // one with "No" hides.
                        Boolean Visible = true;
                        if (dtGroup.Rows[n]["Group_Name"].ToString() != "0" && dtGroup.Rows[n]["G_Open"].ToString() != "Yes")
                            Visible = false;
                        else if (tableName == "Process_Master" && !string.IsNullOrEmpty(dtGroup.Rows[n]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dtGroup.Rows[n]["Combobox_Values"].ToString()))
                        {
                            Visible = true;
                            // These tests use String.Contains, so they match substrings; an empty
                            // current value is contained in any string and passes the
                            // Validation_Value test.
                            if (!dtGroup.Rows[n]["Combobox_Values"].ToString().Replace(" ", "").Trim().Contains(dtGroup.Rows[n]["Validation_Value"].ToString().Replace(" ", "").Trim()))
                            {
                                Visible = false;
                            }
                            
                            if (!string.IsNullOrEmpty(GroupValue) && dtProcessMaster_Act.Rows.Count > 0)
                            {
                                if (!dtGroup.Rows[n]["Validation_Value"].ToString().Replace(" ", "").Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dtGroup.Rows[n]["Field_Name"].ToString()].ToString()) || (dtProcessMaster_Act.Rows[0]["SAN_" + dtGroup.Rows[n]["Field_Name"].ToString()].ToString() != GroupValue))
                                    Visible = false;
                            }
                            else if (string.IsNullOrEmpty(GroupValue) && dtProcessMaster_Act.Rows.Count > 0 && !dtGroup.Rows[n]["Validation_Value"].ToString().Replace(" ", "").Trim().Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dtGroup.Rows[n]["Field_Name"].ToString()].ToString()))
                                Visible = false;
                        }

                        // With "Left", the caption label goes into a cell that the control is then
                        // added to, so caption and control share one cell in HDR1. With "Top", the
                        // caption cell goes into FLD and each control branch starts a new cell.
                        tMF = new TableCell();
                        if (Heading_Text_Align == "Left")
                        {
                            LabelSAN = new Label();
                            LabelSAN.ID = "lblSAN" + FieldName;

                            // Remarks wins over Field_Description as the caption, except for
                            // I-Frame fields, whose Remarks hold the frame address template. Both
                            // fallbacks give Field_Description.
                            if (remarks != "" && ControlType != "I-Frame")
                                LabelSAN.Text = remarks;
                            else if (FieldDesc != "" && ControlType != "I-Frame")
                                LabelSAN.Text = FieldDesc;
                            else
                                LabelSAN.Text = FieldDesc;

                            // When Allow_Null is false, the field is marked as required with a red
                            // asterisk after the caption.
                            if (IsNullField == false)
                                LabelSAN.Text += " <font color=red>*</font>  :  ";
                             else
                                LabelSAN.Text += "  :  ";

                            LabelSAN.Font.Bold = true;
                            LabelSAN.Font.Size = Font_Size;
                            LabelSAN.Visible = Visible;
                            tMF.Controls.Add(LabelSAN);
                         }
                        else
                        {
                            // In "Top" mode a hidden field still gets its caption cell, only
                            // without text. This keeps one caption cell per field, so the caption
                            // row stays aligned with the control row.
                            if (Visible == true)
                            {
                                if (remarks != "" && ControlType != "I-Frame")
                                    tMF.Text = remarks;
                                else if (FieldDesc != "" && ControlType != "I-Frame")
                                    tMF.Text = FieldDesc;
                                else
                                    tMF.Text = FieldDesc;

                                if (IsNullField == false)
                                    tMF.Text += "<font color=red>*</font>  :";
                                 else
                                    tMF.Text += "  :";
                            }

                            tMF.Font.Bold = true;
                            tMF.Font.Size = Font_Size;
                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            // These control types give their own cells ColumnSpan = Control_Lines,
                            // so the caption cell spans the same number of columns.
                            if (ControlType == "I-Frame" || ControlType == "Html Editor" || ControlType == "Label")
                                tMF.ColumnSpan = ControlLines;
                            FLD.Cells.Add(tMF);
                        }

                        // Field_Type is tested before Control_Type, so a "Phone No" or "EMail"
                        // field always becomes a plain text box, whatever its Control_Type says.
                        if (FieldType == "Phone No")
                        {
                            // In "Top" mode each control gets a fresh cell; in "Left" mode it
                            // reuses tMF, the cell that already holds the caption label.
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            // Every field control takes Field_Name as its ID. Posted values and
                            // events are matched to dynamically created controls by that ID, and
                            // the prefill lookups below use the same name as a column.
                            TextBox1.ID = FieldName;
                            TextBox1.CssClass = "text_for_textbox";
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (IsEnableField == false)
                                TextBox1.ReadOnly = true;
                             else
                                TextBox1.ReadOnly = false;
                            if (ControlWidth != 0)
                                TextBox1.Width = ControlWidth;
                            // Phone boxes are capped at 16 characters and are checked in the
                            // browser by checkPhoneNo on change; Field_Length is not used for
                            // them.
                            TextBox1.MaxLength = 16;
                            TextBox1.Font.Size = Font_Size;

                            // The prefill order, repeated in the branches below, is: the loaded
                            // master row when tableType is "Master"; otherwise the log row when
                            // tableType is "Log" and a Log_Id query parameter is present;
                            // otherwise Default_Value. The value is read from the column named by
                            // Field_Name, so each field name must match a column of the prefill
                            // table.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][FieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                TextBox1.Text = dtProcessLogTemp.Rows[0][FieldName].ToString();
                            else
                                TextBox1.Text = DefaultValue;

                            TextBox1.Visible = Visible;
                            TextBox1.Attributes.Add("onchange", "checkPhoneNo(this)");
                            tMF.Controls.Add(TextBox1);

                            // The Dial button appears only when no LogId is held in Session and
                            // Enable_Dial is set. It is named "Dial" plus Field_Name and is
                            // handled by Dial_Click.
                            if (Session["LogId"] == null)
                            {
                                if (Enable_Dial == true)
                                {
                                    Button1 = new Button();
                                    Button1.ID = "Dial" + FieldName;
                                    Button1.Text = "Dial";
                                    Button1.Style["Position"] = "Static";
                                    Button1.CssClass = "Control_Round";
                                    Button1.Font.Bold = true;
                                    Button1.BackColor = Color.RoyalBlue;
                                    Button1.BorderStyle = BorderStyle.None;
                                    Button1.ForeColor = Color.White;
                                    Button1.Width = 35;
                                    Button1.Click += new EventHandler(Dial_Click);
                                    Button1.Visible = Visible;
                                    tMF.Controls.Add(Button1);
                                }
                            }
                            HDR1.Cells.Add(tMF);
                        }
                        else if (FieldType == "EMail")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = FieldName;
                            TextBox1.CssClass = "text_for_textbox";
                            TextBox1.Style["Position"] = "Static";
                            // E-mail boxes are checked in the browser by checkEmail on change.
                            // Unlike phone boxes, they set no MaxLength.
                            TextBox1.Attributes.Add("onchange", "checkEmail(this)");
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (IsEnableField == false)
                                TextBox1.ReadOnly = true;
                             else
                                TextBox1.ReadOnly = false;
                            if (ControlWidth > 0)
                                TextBox1.Width = ControlWidth;
                            TextBox1.Font.Size = Font_Size;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][FieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                TextBox1.Text = dtProcessLogTemp.Rows[0][FieldName].ToString();
                            else
                                TextBox1.Text = DefaultValue;

                            TextBox1.Visible = Visible;
                            tMF.Controls.Add(TextBox1);
                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "Html Editor")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            // The stored value passes through HtmlDecode before it goes into the
                            // editor, so entity-encoded markup reaches the editor as markup.
                            // Height is fixed at 250, and Width comes straight from Control_Width,
                            // including 0.
                            AjaxControlToolkit.HTMLEditor.Editor ae = new AjaxControlToolkit.HTMLEditor.Editor();
                            ae.ID = FieldName;
                            if (IsEnableField == false)
                                ae.Enabled = false;
                             else
                                ae.Enabled = true;

                            ae.Width = ControlWidth;
                            ae.Height = 250;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                ae.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][FieldName].ToString());
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                ae.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][FieldName].ToString());
                            else
                                ae.Content = Server.HtmlDecode(DefaultValue);

                            ae.Visible = Visible;

                            // The editor always goes into a new cell spanning Control_Lines
                            // columns, whatever Heading_Text_Align is.
                            tMF = new TableCell();
                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            tMF.Controls.Add(ae);
                            tMF.ColumnSpan = ControlLines;
                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "Hyper Link")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            // Hyperlink fields are editable text boxes whose MaxLength comes from
                            // Field_Length. An "Open" button, handled by Open_Click, is added only
                            // when no LogId is held in Session.
                            TextBox1 = new TextBox();
                            TextBox1.ID = FieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (IsEnableField == false)
                                TextBox1.ReadOnly = true;
                             else
                                TextBox1.ReadOnly = false;
                            TextBox1.Width = ControlWidth;
                            TextBox1.MaxLength = FieldLength;
                            TextBox1.Font.Size = Font_Size;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][FieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                TextBox1.Text = dtProcessLogTemp.Rows[0][FieldName].ToString();
                            else
                                TextBox1.Text = DefaultValue;

                            TextBox1.Visible = Visible;
                            tMF.Controls.Add(TextBox1);

                            if (Session["LogId"] == null)
                            {
                                Button1 = new Button();
                                Button1.ID = "Open" + FieldName;
                                Button1.Text = "Open";
                                Button1.Style["Position"] = "Static";
                                Button1.Font.Bold = true;
                                Button1.BackColor = Color.RoyalBlue;
                                Button1.BorderStyle = BorderStyle.None;
                                Button1.ForeColor = Color.White;
                                Button1.Width = 40;
                                Button1.Click += new EventHandler(Open_Click);
                                Button1.Visible = Visible;
                                tMF.Controls.Add(Button1);
                            }
                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "Label")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            LabelSAN = new Label();
                            LabelSAN.ID = FieldName;
                            LabelSAN.Style["Position"] = "Static";
                            LabelSAN.Font.Size = Font_Size;

                            // Master values are decoded and then encoded again, so their markup
                            // shows as literal text: "&lt;b&gt;" decodes to "<b>" and is encoded
                            // back, which displays "<b>". Log and default values are only decoded,
                            // so their markup renders.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessMaster_Act.Rows[0][FieldName].ToString()));
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                LabelSAN.Text = Server.HtmlDecode(dtProcessLogTemp.Rows[0][FieldName].ToString());
                            else
                                LabelSAN.Text = Server.HtmlDecode(DefaultValue);

                            LabelSAN.Visible = Visible;
                            tMF.Controls.Add(LabelSAN);
                            tMF.ColumnSpan = ControlLines;
                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "Text Box")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = FieldName;
                            TextBox1.CssClass = "text_for_textbox";
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (IsEnableField == false)
                                TextBox1.ReadOnly = true;
                             else
                                TextBox1.ReadOnly = false;
                            TextBox1.MaxLength = FieldLength;
                            TextBox1.Font.Size = Font_Size;
                            if (ControlWidth != 0)
                                TextBox1.Width = ControlWidth;
                            // A Control_Lines above 1 turns the box into a multi-line text area
                            // with that many rows; 0 or 1 leaves it single-line.
                            if (ControlLines > 1)
                            {
                                TextBox1.TextMode = TextBoxMode.MultiLine;
                                TextBox1.Rows = ControlLines;
                            }

                            // The field's Java_Script text is attached as a client handler: on key
                            // press for Decimal fields, and on change for all others.
                            if (FieldType == "Decimal")
                                TextBox1.Attributes.Add("onkeypress", dtM.Rows[j]["Java_Script"].ToString());
                            else
                                TextBox1.Attributes.Add("onchange", dtM.Rows[j]["Java_Script"].ToString());

                            if (FieldType == "EMail")
                                TextBox1.Attributes.Add("type", "email");

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][FieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                TextBox1.Text = dtProcessLogTemp.Rows[0][FieldName].ToString();
                            else
                                TextBox1.Text = DefaultValue;

                            TextBox1.Visible = Visible;
                            tMF.Controls.Add(TextBox1);
                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "Combo Box")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = FieldName;
                            DropDownList1.CssClass = "text_for_dropdown";
                            // The drop-down's ToolTip carries tableType, "Master" or "Log".
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            if (ControlWidth != 0)
                                DropDownList1.Width = ControlWidth;
                            DropDownList1.Enabled = IsEnableField;
                            DropDownList1.Font.Size = Font_Size;
                            // Control_Lines doubles as a behaviour switch here. A value of 2 makes
                            // the list post back to DropDownList1_SelectedIndexChanged, and 3
                            // attaches the field's Java_Script as a client onchange handler. A
                            // field named "Car" always posts back to that same handler.
                            if (ControlLines == 2)
                            {
                                DropDownList1.SelectedIndexChanged += new EventHandler(DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }
                            if (ControlLines == 3)
                                DropDownList1.Attributes.Add("onchange", dtM.Rows[j]["Java_Script"].ToString());

                            if (FieldName == "Car")
                            {
                                DropDownList1.SelectedIndexChanged += new EventHandler(DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }

                            string strSelectedValue = "";

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                strSelectedValue = dtProcessMaster_Act.Rows[0][FieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                strSelectedValue = dtProcessLogTemp.Rows[0][FieldName].ToString();
                            else
                                strSelectedValue = DefaultValue;

                            // An empty stored value falls back to Default_Value, and the result is
                            // trimmed before it is matched against list items.
                            if (string.IsNullOrEmpty(strSelectedValue))
                                strSelectedValue = DefaultValue;

                            strSelectedValue = strSelectedValue.Trim();
                            Boolean TrueCond = false;

                            // For By_Other_DB fields, Combo_Value is text handed to BindDropDown,
                            // and it may hold placeholders written as @@ID@@.
                            if (IsFromOtherDB)
                            {
                                if (ComboValue.Contains("@@"))
                                {
                                    // The lazy pattern takes the shortest @@…@@ run with at least
                                    // one character between the markers. Each placeholder is
                                    // replaced by the current text of the page control with that
                                    // ID: a TextBox's Text, or otherwise a DropDownList's selected
                                    // item text. The text is wrapped in single quotes with inner
                                    // quotes doubled, so a TextBox "Make" holding it's turns
                                    // "@@Make@@" into 'it''s'.
                                    string strId = "@@.*?.@@";
                                    MatchCollection mc = Regex.Matches(ComboValue, strId);
                                    foreach (System.Text.RegularExpressions.Match ma in mc)
                                    {
                                        // The exception is swallowed, and the placeholder stays
                                        // unchanged, in three cases: the control is not found, it
                                        // is neither a TextBox nor a DropDownList, or the list has
                                        // no selected item.
                                        try
                                        {
                                            string strId1 = ma.Value.Replace("@@", "");
                                            string strType = Page.FindControl(strId1).GetType().ToString();

                                            if (strType == "System.Web.UI.WebControls.TextBox")
                                            {

                                                TextBox strText = (TextBox)Page.FindControl(strId1);
                                                if (strText != null)
                                                    ComboValue = ComboValue.Replace(ma.Value, "'" + strText.Text.Replace("'", "''") + "'");
                                            }
                                            else
                                            {
                                                DropDownList strCombo = (DropDownList)Page.FindControl(strId1);
                                                ComboValue = ComboValue.Replace(ma.Value, "'" + strCombo.SelectedItem.Text.Replace("'", "''") + "'");
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }

    
                                FunctionClassObj.BindDropDown(ref DropDownList1, ComboValue);
                                // The stored value is selected if the bound list has it. Otherwise
                                // a non-empty stored value is appended as an extra item and
                                // selected, so a value the source no longer offers is still shown.
                                // TrueCond records whether the list ended up showing the stored
                                // value.
                                if (DropDownList1.Items.FindByValue(strSelectedValue) != null)
                                    DropDownList1.SelectedValue = strSelectedValue;

                                if (DropDownList1.SelectedValue == strSelectedValue)
                                    TrueCond = true;
                                else if (strSelectedValue != "" && TrueCond == false)
                                {
                                    DropDownList1.Items.Add(strSelectedValue.Trim());
                                    TrueCond = true;
                                    DropDownList1.SelectedValue = strSelectedValue.Trim();
                                }

                            }
                            else
                            {
                                // Static lists start with "--Select--" (value ""), followed by
                                // each comma-separated piece trimmed. The stored value is selected
                                // when it equals a piece; otherwise it is appended and selected.
                                // With "A,B", a stored "B" selects B, and a stored "C" adds C and
                                // selects it.
                                String[] s = ComboValue.Split(',');

                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";

                                foreach (string s1 in s)
                                {
                                    DropDownList1.Items.Add(s1.Trim());
                                }

                                foreach (string s2 in s)
                                {
                                    if (strSelectedValue == s2)
                                    {
                                        DropDownList1.SelectedValue = strSelectedValue;
                                        TrueCond = true;
                                        break;
                                    }
                                }

                                if (strSelectedValue != "" && TrueCond == false)
                                {
                                    DropDownList1.Items.Add(strSelectedValue.Trim());
                                    TrueCond = true;
                                    DropDownList1.SelectedValue = strSelectedValue.Trim();
                                }
                            }

                            DropDownList1.Visible = Visible;
                            tMF.Controls.Add(DropDownList1);

                            // TrueCond stays false only when the stored value is empty and no
                            // entry matched it. A label lblstrSelectedValue<FieldName> carrying
                            // that empty value then follows the list.
                            if (TrueCond == false)
                            {
                                LabelSAN = new Label();
                                LabelSAN.ID = "lblstrSelectedValue" + FieldName;
                                LabelSAN.Text = strSelectedValue;
                                tMF.Controls.Add(LabelSAN);
                            }
                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "List Box")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            ListBox1 = new ListBox();
                            ListBox1.ID = FieldName;
                            ListBox1.CssClass = "Control_Round";
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Enabled = IsEnableField;
                            ListBox1.Font.Size = Font_Size;
                            string strSelectedValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                strSelectedValue = dtProcessMaster_Act.Rows[0][FieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                strSelectedValue = dtProcessLogTemp.Rows[0][FieldName].ToString();
                            else
                                strSelectedValue = DefaultValue;

                            Boolean TrueCond = false;

                            // This follows the drop-down pattern: the stored value is selected, or
                            // appended and selected when it is non-empty and absent. Static
                            // list-box items are not trimmed, and there is no leading empty entry.
                            if (IsFromOtherDB)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, ComboValue);
                                ListBox1.SelectedValue = strSelectedValue;

                                if (ListBox1.SelectedValue == strSelectedValue)
                                    TrueCond = true;
                                else if (strSelectedValue != "" && TrueCond == false)
                                {
                                    ListBox1.Items.Add(strSelectedValue.Trim());
                                    TrueCond = true;
                                    ListBox1.SelectedValue = strSelectedValue.Trim();
                                }

                            }
                            else
                            {
                                String[] s = ComboValue.Split(',');

                                foreach (string s1 in s)
                                {
                                    ListBox1.Items.Add(s1);
                                }

                                foreach (string s2 in s)
                                {
                                    if (strSelectedValue == s2)
                                    {
                                        ListBox1.SelectedValue = strSelectedValue;
                                        TrueCond = true;
                                        break;
                                    }
                                }

                                if (strSelectedValue != "" && TrueCond == false)
                                {
                                    ListBox1.Items.Add(strSelectedValue.Trim());
                                    TrueCond = true;
                                    ListBox1.SelectedValue = strSelectedValue.Trim();
                                }
                            }

                            ListBox1.Visible = Visible;
                            tMF.Controls.Add(ListBox1);
                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "Radio Button")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = FieldName;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Enabled = IsEnableField;
                            RadioButtonList1.Font.Size = Font_Size;
                            // A Control_Lines of 2 lays the options out horizontally. A stored
                            // value is selected only on an exact match with one of the pieces.
                            // Unlike the lists, an unknown value is not added, so nothing ends up
                            // selected.
                            if (ControlLines == 2)
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;

                            String[] s = ComboValue.Split(',');

                            foreach (string s1 in s)
                            {
                                RadioButtonList1.Items.Add(s1);
                            }

                            string strSelectedValue = "";

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                strSelectedValue = dtProcessMaster_Act.Rows[0][FieldName].ToString();
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                strSelectedValue = dtProcessLogTemp.Rows[0][FieldName].ToString();
                            else
                                strSelectedValue = DefaultValue;

                            foreach (string s2 in s)
                            {
                                if (strSelectedValue == s2)
                                {
                                    RadioButtonList1.SelectedValue = strSelectedValue;
                                    break;
                                }
                            }

                            RadioButtonList1.Visible = Visible;
                            tMF.Controls.Add(RadioButtonList1);

                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "Check Box")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = FieldName;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Enabled = IsEnableField;
                            CheckBox1.Font.Size = Font_Size;

                            // Stored check-box values go through Convert.ToBoolean, so they must
                            // read as true or false. The log row is used whenever it has rows,
                            // without the Log_Id check. A Default_Value of "1" checks the box, "0"
                            // clears it, and anything else leaves it unchecked.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                CheckBox1.Checked = Convert.ToBoolean(dtProcessMaster_Act.Rows[0][FieldName].ToString());
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                CheckBox1.Checked = Convert.ToBoolean(dtProcessLogTemp.Rows[0][FieldName].ToString());
                            else
                            {
                                if (DefaultValue == "0")
                                    CheckBox1.Checked = false;
                                else if (DefaultValue == "1")
                                    CheckBox1.Checked = true;
                            }

                            CheckBox1.Visible = Visible;
                            tMF.Controls.Add(CheckBox1);
                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "I-Frame")
                        {
                            // The frame's ID is the Field_Description, not the Field_Name. Its src
                            // comes from Remarks used as a template: the whole string is
                            // lowercased, and @file_name@ is replaced with the File_Name found for
                            // the current SrNo through Campaign_<process id>_Mapping and
                            // File_Master.
                            myFrame = new HtmlGenericControl("iframe");
                            myFrame.ID = FieldDesc;

                            remarks = remarks.ToLower().Replace("@file_name@", FunctionClassObj.ExecuteScalarString("SELECT File_Name FROM Campaign_" + lblprocessid.Text + "_Mapping c1 JOIN File_Master on File_Master.File_Id = c1.File_Id WHERE SrNo = " + lblSrNo.Text));

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // With a loaded master row, @master_id@ takes Master_Id's text,
                                // and each @<column name>@ takes that column's value. Every step
                                // lowercases the whole string again, so each inserted value is
                                // lowercased by the next step. In this case only the value
                                // inserted on the last column pass keeps its case.
                                remarks = remarks.ToLower().Replace("@master_id@", Master_Id.Text);
                                for (int pi = 0; pi < dtProcessMaster_Act.Columns.Count; pi++)
                                    remarks = remarks.ToLower().Replace("@" + dtProcessMaster_Act.Columns[pi].ColumnName.ToLower() + "@", dtProcessMaster_Act.Rows[0][dtProcessMaster_Act.Columns[pi]].ToString());
                            }
                            
                            myFrame.Attributes.Add("src", remarks);

                            // A Control_Width of 0 falls back to a width of 200. Field_Length,
                            // used here as the height, falls back to 500.
                            if (ControlWidth == 0)
                                myFrame.Attributes.Add("Width", "200");
                            else
                                myFrame.Attributes.Add("Width", ControlWidth.ToString());

                            if (FieldLength == 0)
                                myFrame.Attributes.Add("Height", "500");
                            else
                                myFrame.Attributes.Add("Height", FieldLength.ToString());

                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            tMF.Controls.Add(myFrame);
                            tMF.ColumnSpan = ControlLines;
                            HDR1.Cells.Add(tMF);
                        }
                        else if (ControlType == "Date Time Picker")
                        {
                            if (Heading_Text_Align == "Top")
                                tMF = new TableCell();

                            tMF.HorizontalAlign = HorizontalAlign.Left;
                            tMF.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = FieldName;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (IsEnableField == false)
                                TextBox1.ReadOnly = true;
                             else
                                TextBox1.ReadOnly = false;
                            TextBox1.Font.Size = Font_Size;

                            // A stored date keeps its first ten characters, cut at the first space
                            // when one appears after position 0. It is then split on '/', and the
                            // first two parts are swapped: "1/2/yyyy 10:00" becomes "2/1/yyyy".
                            // For a month-first stored value, this gives the dd/MM/yyyy order the
                            // calendar below uses. Default_Value is swapped the same way, without
                            // the cut.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][FieldName].ToString() == "")
                                    TextBox1.Text = "";
                                else
                                {
                                    string[] sDate;
                                    string strMasterDate;
                                    strMasterDate = dtProcessMaster_Act.Rows[0][FieldName].ToString().Substring(0, 10);
                                    if (strMasterDate.IndexOf(' ') > 0)
                                        strMasterDate = strMasterDate.Substring(0, strMasterDate.IndexOf(' '));

                                    sDate = new string[3];
                                    sDate = strMasterDate.Split('/');
                                    TextBox1.Text = sDate[1] + "/" + sDate[0] + "/" + sDate[2];
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (dtProcessLogTemp.Rows[0][FieldName].ToString() == "")
                                    TextBox1.Text = "";
                                else
                                {
                                    string[] sDate;
                                    string strMasterDate;
                                    strMasterDate = dtProcessLogTemp.Rows[0][FieldName].ToString().Substring(0, 10);
                                    if (strMasterDate.IndexOf(' ') > 0)
                                        strMasterDate = strMasterDate.Substring(0, strMasterDate.IndexOf(' '));

                                    sDate = new string[3];
                                    sDate = strMasterDate.Split('/');
                                    TextBox1.Text = sDate[1] + "/" + sDate[0] + "/" + sDate[2];
                                }
                            }
                            else if (DefaultValue != "")
                            {
                                string[] sDate;
                                sDate = new string[3];
                                sDate = DefaultValue.Split('/');
                                TextBox1.Text = sDate[1] + "/" + sDate[0] + "/" + sDate[2];
                            }

                            TextBox1.Visible = Visible;
                            tMF.Controls.Add(TextBox1);

                            // Only editable dates get a calendar popup. The extender goes into
                            // UpdatePanel1 rather than the table, and it finds its text box
                            // through TargetControlID = Field_Name, so that value must match the
                            // text box ID set above.
                            if (IsEnableField == true)
                            {
                                AjaxControlToolkit.CalendarExtender CalendarExtende = new AjaxControlToolkit.CalendarExtender();
                                CalendarExtende.ID = "Calender_" + FieldName;
                                CalendarExtende.Enabled = true;
                                CalendarExtende.CssClass = "cal_Theme1";
                                CalendarExtende.Format = "dd/MM/yyyy";
                                CalendarExtende.TargetControlID = FieldName;
                                UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtende);
                            }
                            HDR1.Cells.Add(tMF);
                        }
                    }

                    // The caption row goes in before the control row, so in "Top" mode each
                    // caption sits directly above its control. In "Left" mode FLD stays empty but
                    // is still added.
                    MasterTable.Rows.Add(FLD);
                    MasterTable.Rows.Add(HDR1);

                    // The window advances by l, with its end clamped to the row count. With 7 rows
                    // and l = 3, the windows are 0–3, 3–6 and 6–7, and the loop stops after
                    // GroupRows passes.
                    LInsert = LInsert + l;
                    if ((HInsert + l) <= dtM.Rows.Count)
                        HInsert = HInsert + l;
                    else
                        HInsert = dtM.Rows.Count;
                }
            }
        }

        // The field controls live in MasterTable, which joins the page only here, after every
        // group is built. The calendar extenders were already placed in UpdatePanel1.
        paraPlaceHolder.Controls.Add(MasterTable);
    }



}
