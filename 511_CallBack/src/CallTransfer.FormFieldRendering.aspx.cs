/*
 * Builds the dynamic data-entry form of a call screen by turning field-definition rows into
 * ASP.NET tables of labels and input controls. GetTableFields first gets the list of groups for
 * the process, either from a ViewState copy or from a query joining the field table with
 * GroupName. It then picks each group's field rows from paraDT and lays them out in a grid of l
 * columns. Each field becomes a label plus a control chosen by its field type and control type,
 * prefilled from the current master record, the log record or the field's default value.
 * Page-level fields such as TextBox1, DropDownList1 and LabelSAN are reused as scratch references
 * for each control as it is built. Control IDs come from field names, so the same definitions give
 * the same IDs on every request.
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
using System.Web.UI.WebControls.Expressions;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using AjaxControlToolkit;
using System.Net.Mail;
using System.Management;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Management;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls.Expressions;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using AjaxControlToolkit;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

public partial class CallTransfer : MyDataPage
{

        #region [GetTableFields]
        /// <summary>
        /// Renders every group of fields for one table into paraPlaceHolder, one Table per group.
        /// tableName must be "Process_Master" or "Process_Log"; with any other value the group list
        /// stays empty and nothing is added. tableType ("Master" or "Log") selects which loaded
        /// record supplies the field values. The incoming l is replaced for each group by that
        /// group's No_Of_Column. Heading_Text_Align "Left" puts each label in its own cell beside
        /// its control. "Top" puts labels in a separate row above the controls.
        /// </summary>
        public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int l, bool CallStatusType, int Font_Size, string Heading_Text_Align)
        {
            // For purpose of Iframe
            if (FunctionClassObj.FilterRecords(paraDT, "Control_Type='I-Frame'").Rows.Count <= 0 && tableType == "Master")
            {
                UpdatePanelIframe.Visible = false;
            }

            // ulCounter and LastUlCounter bound the half-open range [ulCounter, LastUlCounter) of
            // field rows that fill the current visual row of a group.
            int ulCounter;
            int LastUlCounter;
            Table tlpControlTable;
            TableRow tlpControlTableRow, tlpFieldTableRow;
            TableCell tlpControlTableCell;
            
            DataTable dtProcessMaster_Group = new DataTable();
            int i;
            DataTable dtGroubViewOrder;
            string[] ddlArr;
            int gColIndex, gRowCounter, gTotalRows;
            string strRemarks, strFieldDescription, strFieldType, strFieldName, strControlType, strCallStatus, strJavaScript;
            int intWidth, intLines, intFieldLength;
            bool blnAgentEditable, ControlTrue;
            string strAllowNull, strDefaultValue, strCombovalue;
            bool blnByOtherDB;
            string strGroupValue;
            bool groupControlVisible;
            string tempStrDefaultValue;
            bool DropDownLoaded;
            TableCell NewTableCell;
            string tempTextBoxValue;
            AjaxControlToolkit.HTMLEditor.Editor tempHTMLEditor;
            string[] strPopupValue;
            // Master group definitions are cached in ViewState after the first query, so postbacks
            // reuse the stored DataTable instead of querying again. The query returns Group_Name,
            // the selector settings (Combobox_Values, Validation_Value, Field_Name), G_Open,
            // No_Of_Column and Show_heading.
            if (tableName == "Process_Master")
            {
                // A ViewState entry left by an earlier request wins here, so changes made to
                // GroupName after it was stored are not picked up while it exists.
                if (this.ViewState["Process_Master"] != null)
                {
                    dtProcessMaster_Group = (DataTable)this.ViewState["Process_Master"];
                }
                else
                {
                    this.ViewState["Process_Master"] = dtProcessMaster_Group = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name,No_Of_Column,Show_heading FROM " + tableName + " LEFT JOIN GroupName ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE " + tableName + ".Pid = " + lblprocessid.Text + "");
                }
            }
            else if (tableName == "Process_Log")
            {
                // The log query is run on every call. It returns a constant 'Yes' for G_Open and
                // an empty Field_Name, so log groups always render open and never get a selector
                // dropdown. It has no Combobox_Values or Validation_Value columns, which is why
                // every later read of those columns is guarded by a tableName == "Process_Master"
                // test placed first in the condition.
                this.ViewState["Process_Log"] = dtProcessMaster_Group = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,No_Of_Column,Show_heading ,'Yes' G_Open,'' Field_Name FROM " + tableName + " LEFT JOIN GroupName ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE " + tableName + ".Pid = " + lblprocessid.Text + "");
            }
            // One pass per group, each producing one Table with a heading row followed by pairs of
            // label and control rows.
            for (i = 0; i < dtProcessMaster_Group.Rows.Count; i++)
            {
                // Column count defaults to 1 and is only replaced when No_Of_Column converts to a
                // positive number. This keeps the division and modulo below away from zero; for
                // example, "3" gives three columns, and 0 or an empty value leaves one.
                l = 1;
                if (FunctionClassObj.StringToInt(dtProcessMaster_Group.Rows[i]["No_Of_Column"].ToString()) > 0)
                {
                    l = FunctionClassObj.StringToInt(dtProcessMaster_Group.Rows[i]["No_Of_Column"].ToString());
                }
                tlpControlTable = new Table();
                tlpControlTable.CssClass = "Search_Class";
                tlpControlTable.CellPadding = 3;
                tlpControlTable.CellSpacing = 1;

                // Spaces and dots are removed from the group name to form the table ID. For
                // example, group "Customer Info." gives "SANTableCustomerInfo_Process_Master". A
                // name that becomes empty falls back to the table name plus the value of
                // RandomNo().
                if (dtProcessMaster_Group.Rows[i]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") != "")
                    tlpControlTable.ID = "SANTable" + dtProcessMaster_Group.Rows[i]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") + "_" + tableName;
                else
                    tlpControlTable.ID = "SANTable" + tableName + RandomNo();

                // Chooses which field rows of paraDT belong in this group, ordered by Order_No.
                // For log tables with call-status filtering on, the current ddlCallStatus choice
                // narrows the rows; every other case takes all rows of the group.
                dtGroubViewOrder = new DataTable();
                // With call-status filtering on and no status chosen ("--Select--"), only fields
                // whose Call_Status is '0' are shown.
                if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue == "--Select--")
                {
                    dtGroubViewOrder = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtProcessMaster_Group.Rows[i][0].ToString() + "' AND Call_Status = '0'", "Order_No");
                }
                else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--" && dtProcessMaster_Group.Rows[i][0].ToString() == "0")
                {
                    dtGroubViewOrder = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '0'", "Order_No");
                }
                else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--")
                {
                    dtGroubViewOrder = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtProcessMaster_Group.Rows[i][0].ToString() + "' AND Call_Status IN('0', '" + ddlCallStatus.SelectedValue + "')", "Order_No");
                }
                else
                {
                    dtGroubViewOrder = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtProcessMaster_Group.Rows[i][0].ToString() + "'", "Order_No");
                }

                // A group that yields no field rows still gets its empty table added at the end of
                // the loop, but no heading or field rows.
                if (dtGroubViewOrder.Rows.Count > 0)
                {
                    // Heading row of the group: a thin row with a bottom border that holds the
                    // collapse button, the group title and, when set up, the group selector
                    // dropdown.
                    tlpControlTableRow = new TableRow();
                    tlpControlTableRow.Style["HEIGHT"] = "5px";
                    tlpControlTableRow.Style["BORDER-BOTTOM"] = "#006699 1px solid";
                    tlpControlTableCell = new TableCell();
                    // Group "0" is the ungrouped section and never gets a heading. Other groups
                    // get one only when Show_heading converts to true.
                    if (dtProcessMaster_Group.Rows[i][0].ToString() != "0" && FunctionClassObj.StringToBoolean(dtProcessMaster_Group.Rows[i]["Show_heading"].ToString()))
                    {
                        // Only master groups get a collapse button. Its text shows the current
                        // state: "-" when G_Open is "Yes" and "+" otherwise. A click posts back to
                        // ButtonGroup_Click, and the tooltip carries the full group name while the
                        // ID drops its spaces.
                        if (tableName == "Process_Master")
                        {
                            this.Button1 = new System.Web.UI.WebControls.Button();
                            this.Button1.ID = dtProcessMaster_Group.Rows[i]["Group_Name"].ToString().Replace(" ", "");
                            this.Button1.ToolTip = dtProcessMaster_Group.Rows[i][0].ToString();
                            if (dtProcessMaster_Group.Rows[i]["G_Open"].ToString() == "Yes")
                            {
                                this.Button1.Text = "-";
                            }
                            else
                            {
                                this.Button1.Text = "+";
                            };
                            this.Button1.Click += new System.EventHandler(this.ButtonGroup_Click);
                            tlpControlTableCell.Controls.Add(this.Button1);
                        }

                        // The group title label is created fresh for each group and assigned to
                        // the shared LabelSAN field. Its ID uses the raw group name, spaces
                        // included, and the title is rendered in red bold text.
                        this.LabelSAN = new System.Web.UI.WebControls.Label();
                        if (FunctionClassObj.StringToBoolean(dtProcessMaster_Group.Rows[i]["Show_heading"].ToString()))
                        {
                            this.LabelSAN.ID = "SAN_GP_lbl" + dtProcessMaster_Group.Rows[i]["Group_Name"].ToString();
                            this.LabelSAN.Text = "&nbsp;&nbsp;<font color=red>" + dtProcessMaster_Group.Rows[i][0].ToString() + "</font>&nbsp;&nbsp;&nbsp;&nbsp;";
                            this.LabelSAN.Font.Bold = true;
                        }
                        // The heading cell spans l columns so the title stretches across the
                        // group's grid.
                        tlpControlTableCell.ColumnSpan = l;
                        tlpControlTableCell.Controls.Add(this.LabelSAN);
                        // The heading row's CSS class is the group name. Field rows get the same
                        // class below, so every row of one group can be addressed together.
                        tlpControlTableRow.CssClass = dtProcessMaster_Group.Rows[i][0].ToString();
                        // A master group whose definition names a Field_Name and lists
                        // Combobox_Values gets a selector dropdown in its heading. The value
                        // chosen there drives which of the group's fields are visible (see the
                        // visibility checks further down).
                        if (tableName == "Process_Master" && ((dtProcessMaster_Group.Rows[i]["Field_Name"].ToString() != "") && (dtProcessMaster_Group.Rows[i]["Combobox_Values"].ToString() != "")))
                        {
                            this.DropDownList1 = new System.Web.UI.WebControls.DropDownList();
                            this.DropDownList1.ID = "ddl" + dtProcessMaster_Group.Rows[i]["Group_Name"].ToString().Replace(" ", "");
                            this.DropDownList1.CssClass = "text_for_dropdown";
                            this.DropDownList1.ToolTip = dtProcessMaster_Group.Rows[i]["Validation_Value"].ToString();
                            this.DropDownList1.Style["Position"] = "Static";
                            this.DropDownList1.BorderStyle = BorderStyle.Solid;
                            this.DropDownList1.BorderWidth = 1;
                            this.DropDownList1.Enabled = true;
                            this.DropDownList1.Font.Size = Font_Size;
                            // Options come from the comma-separated Combobox_Values, trimmed,
                            // after a leading "Select" item with an empty value. For example,
                            // "Yes, No" gives the items Select, Yes and No. The tooltip holds
                            // Validation_Value.
                            ddlArr = dtProcessMaster_Group.Rows[i]["Combobox_Values"].ToString().Split(',');
                            this.DropDownList1.Items.Add("Select");
                            this.DropDownList1.Items[0].Value = "";
                            foreach (string ddlValue in ddlArr)
                            {
                                this.DropDownList1.Items.Add(ddlValue.Trim());
                            }
                            // When a master record is loaded, the dropdown is preset from its
                            // column "SAN_" plus the group's Field_Name. The record's table must
                            // contain that column, or the DataRow indexer throws.
                            if (this.dtProcessMaster_Act.Rows.Count > 0)
                            {
                                FunctionClassObj.SelectValue(ref DropDownList1, this.dtProcessMaster_Act.Rows[0]["SAN_" + dtProcessMaster_Group.Rows[i]["Field_Name"].ToString()].ToString());
                            }
                            // AutoPostBack makes every change of the selector post back to
                            // Combobox_Values_SelectedIndexChanged.
                            DropDownList1.SelectedIndexChanged += new System.EventHandler(this.Combobox_Values_SelectedIndexChanged);
                            DropDownList1.AutoPostBack = true;
                            tlpControlTableCell.Controls.Add(this.DropDownList1);
                        }
                    }
                    else
                    {
                        // Groups without a visible heading still get a heading row, holding only
                        // an empty bold placeholder cell.
                        tlpControlTableCell.Text = "<font color=red> </font>";
                        tlpControlTableCell.Font.Bold = true;
                        tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                    }
                    tlpControlTableRow.Cells.Add(tlpControlTableCell);
                    tlpControlTable.Rows.Add(tlpControlTableRow);
                    // Rows needed for the group use ceiling division. For example, 7 fields in 3
                    // columns gives 7 / 3 = 2 with remainder 1, so 3 rows.
                    gTotalRows = (dtGroubViewOrder.Rows.Count / l);

                    if (dtGroubViewOrder.Rows.Count % l != 0)
                    {
                        gTotalRows = gTotalRows + 1;
                    }

                    ulCounter = 0;

                    // The first window covers at most l fields. With 2 fields and l = 3,
                    // LastUlCounter is 2, so the window stops at the last field.
                    if (dtGroubViewOrder.Rows.Count < l)
                    {
                        LastUlCounter = dtGroubViewOrder.Rows.Count;
                    }
                    else
                    {
                        LastUlCounter = l;
                    }

                    // Each visual row builds two table rows: tlpFieldTableRow receives labels in
                    // "Top" mode, and tlpControlTableRow receives the controls and, in "Left"
                    // mode, their labels as well.
                    for (gRowCounter = 0; gRowCounter < gTotalRows; gRowCounter++)
                    {
                        tlpControlTableRow = new TableRow();
                        tlpFieldTableRow = new TableRow();

                        // Walks the fields of the current window. Each field becomes one label and
                        // one control.
                        for (gColIndex = ulCounter; gColIndex < LastUlCounter; gColIndex++)
                        {
                            // Both rows take the field's group name as CSS class, matching the
                            // heading row of the group.
                            tlpFieldTableRow.CssClass = tlpControlTableRow.CssClass = dtGroubViewOrder.Rows[gColIndex]["Group_Name"].ToString();
                            strRemarks = string.Empty;
                            strRemarks = dtGroubViewOrder.Rows[gColIndex]["Remarks"].ToString();
                            strFieldDescription = dtGroubViewOrder.Rows[gColIndex]["Field_Description"].ToString();
                            strFieldType = dtGroubViewOrder.Rows[gColIndex]["Field_Type"].ToString();
                            strFieldName = dtGroubViewOrder.Rows[gColIndex]["Field_Name"].ToString();
                            strControlType = dtGroubViewOrder.Rows[gColIndex]["Control_Type"].ToString();
                            // Call_Status is read only when call-status filtering is on, so paraDT
                            // needs that column only in that case.
                            if (CallStatusType)
                            {
                                strCallStatus = dtGroubViewOrder.Rows[gColIndex]["Call_Status"].ToString();
                            }
                            strJavaScript = string.Empty;
                            // Java_Script is read here only for log definitions. The Text Box,
                            // Combo Box, List Box and Date Time Picker branches read the column
                            // directly for some Control_Lines values, so paraDT must have it
                            // whenever those are used.
                            if (tableType == "Log")
                            {
                                strJavaScript = dtGroubViewOrder.Rows[gColIndex]["Java_Script"].ToString();
                            }
                            intWidth = FunctionClassObj.StringToInt(dtGroubViewOrder.Rows[gColIndex]["Control_Width"].ToString());
                            intLines = FunctionClassObj.StringToInt(dtGroubViewOrder.Rows[gColIndex]["Control_Lines"].ToString());
                            intFieldLength = FunctionClassObj.StringToInt(dtGroubViewOrder.Rows[gColIndex]["Field_Length"].ToString());
                            // Agent_Editable and Allow_Null go through Convert.ToBoolean on their
                            // text, which accepts only "True" or "False" in any letter case. Any
                            // other text, including an empty string, throws a FormatException.
                            blnAgentEditable = Convert.ToBoolean(dtGroubViewOrder.Rows[gColIndex]["Agent_Editable"].ToString());
                            // Edit-once lock: when Allow_Edit_Once_Only is checked and the loaded
                            // master record is already marked IsEdited "True", every master field
                            // is rendered read-only whatever its own Agent_Editable says.
                            if (tableName == "Process_Master" && Allow_Edit_Once_Only.Checked && dtProcessMaster_Act.Rows.Count > 0 && dtProcessMaster_Act.Rows[0]["IsEdited"].ToString() == "True")
                            {
                                blnAgentEditable = false;
                            }

                            // Allow_Null false marks a required field. It adds the red asterisk to
                            // the label and a RequiredFieldValidator after the control.
                            ControlTrue = Convert.ToBoolean(dtGroubViewOrder.Rows[gColIndex]["Allow_Null"].ToString());
                            // strAllowNull holds the Default_Value column, not a null flag. It is
                            // the fallback value each control uses when no record supplies one.
                            strAllowNull = dtGroubViewOrder.Rows[gColIndex]["Default_Value"].ToString();
                            // Combo_Value is either a plain comma-separated list of options or,
                            // when By_Other_DB is true, a query with optional placeholders used to
                            // fill the control.
                            strCombovalue = dtGroubViewOrder.Rows[gColIndex]["Combo_Value"].ToString();
                            blnByOtherDB = Convert.ToBoolean(dtGroubViewOrder.Rows[gColIndex]["By_Other_DB"]);
                            strGroupValue = string.Empty;
                            // Group_Value is read only for master definitions. It names the
                            // selector value under which this field should be shown.
                            if (tableName == "Process_Master")
                            {
                                strGroupValue = dtGroubViewOrder.Rows[gColIndex]["Group_Value"].ToString();
                            }
                            groupControlVisible = true;
                            if (strGroupValue == "Yes")
                            {
                                groupControlVisible = true;
                            }
                            // A closed group (G_Open other than "Yes") hides all of its field
                            // labels and controls. Group "0" is never hidden by this test.
                            if ((dtProcessMaster_Group.Rows[i]["Group_Name"].ToString() != "0") && dtProcessMaster_Group.Rows[i]["G_Open"].ToString() != "Yes")
                            {
                                groupControlVisible = false;
                            }
                            else
                            {
                                // Selector-driven visibility applies only to master groups that
                                // have a selector dropdown. The field starts visible and is hidden
                                // by any of the following failed checks.
                                if (tableName == "Process_Master" && ((dtProcessMaster_Group.Rows[i]["Field_Name"].ToString() != "") && (dtProcessMaster_Group.Rows[i]["Combobox_Values"].ToString() != "")))
                                {
                                    groupControlVisible = true;
                                    // Spaces are removed before comparing. If the selector's
                                    // Combobox_Values does not contain Validation_Value, the field
                                    // is hidden. An empty Validation_Value is contained in any
                                    // string, so it passes.
                                    if (!dtProcessMaster_Group.Rows[i]["Combobox_Values"].ToString().Replace(" ", "").Trim().Contains(dtProcessMaster_Group.Rows[i]["Validation_Value"].ToString().Replace(" ", "").Trim()))
                                    {
                                        groupControlVisible = false;
                                    }
                                    // For a field with a Group_Value and a loaded record, the
                                    // saved selector value must appear in Validation_Value and
                                    // also equal Group_Value exactly. For example, with
                                    // Validation_Value "Yes" and Group_Value "Yes", a saved "Yes"
                                    // shows the field and a saved "No" hides it.
                                    if (!string.IsNullOrEmpty(strGroupValue) && dtProcessMaster_Act.Rows.Count > 0)
                                    {
                                        if (!dtProcessMaster_Group.Rows[i]["Validation_Value"].ToString().Replace(" ", "").Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dtProcessMaster_Group.Rows[i]["Field_Name"].ToString()].ToString().Replace(" ", "")) || dtProcessMaster_Act.Rows[0]["SAN_" + dtProcessMaster_Group.Rows[i]["Field_Name"].ToString()].ToString() != strGroupValue)
                                        {
                                            groupControlVisible = false;
                                        }
                                    }
                                    else if (string.IsNullOrEmpty(strGroupValue) && dtProcessMaster_Act.Rows.Count > 0)
                                    {
                                        if (!dtProcessMaster_Group.Rows[i]["Validation_Value"].ToString().Replace(" ", "").Trim().Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dtProcessMaster_Group.Rows[i]["Field_Name"].ToString()].ToString()))
                                        {
                                            groupControlVisible = false;
                                        }
                                    }
                                }
                            }

                            // Fresh cell for this field. In "Left" mode it later receives the
                            // control; in "Top" mode it receives the label and each control branch
                            // creates another cell.
                            tlpControlTableCell = new TableCell();
                            // "Left" layout: the label gets its own cell in the control row, so
                            // each field takes two cells side by side, label then control.
                            if (Heading_Text_Align == "Left")
                            {
                                NewTableCell = new TableCell();
                                LabelSAN = new Label();
                                LabelSAN.ID = "lblSAN" + strFieldName;
                                // The label shows Remarks when set, except for I-Frame and Hyper
                                // Link, whose Remarks hold a URL template or command argument.
                                // Otherwise it shows Field_Description. Hyper Link gets no text
                                // here because the link itself displays the description.
                                if (strRemarks != "" && strControlType != "I-Frame" && strControlType != "Hyper Link") { LabelSAN.Text = strRemarks; }
                                else if (strControlType != "Hyper Link") { LabelSAN.Text = strFieldDescription; }
                                // Required fields end with a red asterisk before the colon.
                                // Optional fields get only the colon, and only when the label has
                                // text.
                                if (ControlTrue == false)
                                {
                                    LabelSAN.Text += " <font color=red>*</font>  :  ";
                                }
                                else if (LabelSAN.Text != "")
                                {
                                    LabelSAN.Text += "  :  ";
                                }
                                LabelSAN.Font.Bold = true;
                                LabelSAN.Font.Size = Font_Size;
                                LabelSAN.Visible = groupControlVisible;
                                NewTableCell.Controls.Add(LabelSAN);
                                tlpControlTableRow.Controls.Add(NewTableCell);
                            }
                            else
                            {
                                // "Top" layout: the label cell goes into the field row, which is
                                // added above the control row.
                                LabelSAN = new Label();
                                LabelSAN.ID = "lblSAN" + strFieldName;
                                if (strRemarks != "" && strControlType != "I-Frame" && strControlType != "Hyper Link") { LabelSAN.Text = strRemarks; }
                                else if (strControlType != "Hyper Link") { LabelSAN.Text = strFieldDescription; }
                                if (ControlTrue == false)
                                {
                                    LabelSAN.Text += " <font color=red>*</font>  :  ";
                                }
                                else if (LabelSAN.Text != "")
                                {
                                    LabelSAN.Text += "  :  ";
                                }

                                // For I-Frame, Html Editor and Label fields the label cell spans
                                // Control_Lines columns, so Control_Lines doubles as a column span
                                // for these wide controls.
                                if (strControlType == "I-Frame" || strControlType == "Html Editor" || strControlType == "Label")
                                {
                                    tlpControlTableCell.ColumnSpan = intLines;
                                }
                                LabelSAN.Font.Bold = true;
                                LabelSAN.Font.Size = Font_Size;
                                LabelSAN.Visible = groupControlVisible;
                                tlpControlTableCell.Controls.Add(LabelSAN);
                                tlpFieldTableRow.Cells.Add(tlpControlTableCell);
                            }
                            // Field_Type is tested before Control_Type, so a "Phone No" field
                            // always becomes a phone text box, and an email field a plain text
                            // box, whatever control type the definition names.
                            if (strFieldType == "Phone No")
                            {
                                // In "Top" mode the current cell already holds the label in the
                                // field row, so the control needs a new cell. In "Left" mode the
                                // empty cell from above is reused.
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                // The control ID is the bare field name. The validator's
                                // ControlToValidate and the Page.FindControl lookups in the Combo
                                // Box branch rely on this same ID.
                                this.TextBox1 = new System.Web.UI.WebControls.TextBox();
                                this.TextBox1.ID = strFieldName;
                                this.TextBox1.EnableTheming = false;
                                this.TextBox1.CssClass = "text_for_textbox spPhoneText";
                                this.TextBox1.BorderStyle = BorderStyle.Solid;
                                // Hide_Phone_No renders the number as a password box so it shows
                                // masked characters.
                                if (Hide_Phone_No.Checked)
                                {
                                    TextBox1.TextMode = TextBoxMode.Password;
                                }
                                this.TextBox1.BorderWidth = 1;
                                if (!blnAgentEditable)
                                {
                                    this.TextBox1.ReadOnly = true;
                                }
                                else
                                {
                                    this.TextBox1.ReadOnly = false;
                                }
                                if (intWidth != 0)
                                {
                                    this.TextBox1.Width = Unit.Pixel(intWidth);
                                }
                                // Phone boxes always allow 16 characters, whatever Field_Length
                                // says.
                                TextBox1.MaxLength = 16;
                                TextBox1.Font.Size = Font_Size;
                                // Value priority used by most branches: the loaded master record
                                // for master fields, then the log record for log fields (only when
                                // the request carries a Log_Id query string value), and otherwise
                                // the definition's default value.
                                tempStrDefaultValue = strAllowNull;
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    tempStrDefaultValue = this.dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    tempStrDefaultValue = this.dtProcessLogTemp.Rows[0][strFieldName].ToString();
                                }
                                // An ASP.NET TextBox in Password mode does not write its Text into
                                // the rendered value attribute, so the number is placed in the
                                // attribute directly to keep it in the box.
                                if (Hide_Phone_No.Checked)
                                {
                                    TextBox1.Attributes.Add("value", tempStrDefaultValue);
                                }
                                else
                                {
                                    TextBox1.Text = tempStrDefaultValue;
                                }

                                this.TextBox1.Visible = groupControlVisible;
                                tlpControlTableCell.Controls.Add(this.TextBox1);

                                // When dialling is enabled, a 20x20 dial image button with ID
                                // "Dial" plus the field name sits beside the number and posts to
                                // ImageButtonDial_Click. The cell is then centred vertically so
                                // the box and icon line up.
                                if (Enable_Dial)
                                {
                                    ImageButtonDial = new System.Web.UI.WebControls.ImageButton();
                                    ImageButtonDial.ID = "Dial" + strFieldName;
                                    ImageButtonDial.EnableTheming = false;
                                    ImageButtonDial.AlternateText = "Dial";
                                    ImageButtonDial.CssClass = "ImageButtonRound spDialBtn";
                                    ImageButtonDial.Width = 20;
                                    ImageButtonDial.Height = 20;
                                    ImageButtonDial.ImageUrl = "~/Images/dialerIcon.png";
                                    ImageButtonDial.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButtonDial_Click);
                                    ImageButtonDial.Visible = groupControlVisible;
                                    tlpControlTableCell.VerticalAlign = VerticalAlign.Middle;
                                    tlpControlTableCell.Controls.Add(ImageButtonDial);
                                }

                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }
                            else if (strFieldType.ToLower() == "email")
                            {
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                this.TextBox1 = new System.Web.UI.WebControls.TextBox();
                                this.TextBox1.ID = strFieldName;
                                this.TextBox1.CssClass = "text_for_textbox";
                                this.TextBox1.Style["Position"] = "Static";
                                this.TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                this.TextBox1.BorderWidth = 1;
                                if (!blnAgentEditable)
                                {
                                    this.TextBox1.ReadOnly = true;
                                }
                                else
                                {
                                    this.TextBox1.ReadOnly = false;
                                }
                                TextBox1.Font.Size = Font_Size;
                                if (intWidth != 0)
                                {
                                    this.TextBox1.Width = Unit.Pixel(intWidth);
                                }
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    this.TextBox1.Text = this.dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    this.TextBox1.Text = this.dtProcessLogTemp.Rows[0][strFieldName].ToString();
                                }
                                else
                                {
                                    this.TextBox1.Text = strAllowNull;
                                }
                                this.TextBox1.Visible = groupControlVisible;
                                // With Mask_Email_Id checked and a non-empty address, a label with
                                // ID "lblSANMask" plus the field name shows the masked text. It is
                                // HTML-encoded after FunctionClassObj.Emailmasking has processed
                                // the box value. The box is then set to Visible = false, so
                                // ASP.NET does not render it whatever the group visibility was.
                                if (this.TextBox1.Text != "" && Mask_Email_Id.Checked == true)
                                {
                                    this.LabelSAN = new System.Web.UI.WebControls.Label();
                                    this.LabelSAN.ID = "lblSANMask" + strFieldName;
                                    this.LabelSAN.Style["Position"] = "Static";
                                    this.LabelSAN.Font.Size = Font_Size;
                                    if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                    {
                                        this.LabelSAN.Text = this.dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                    }
                                    else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                    {
                                        this.LabelSAN.Text = Server.HtmlDecode(this.dtProcessLogTemp.Rows[0][strFieldName].ToString());
                                    }
                                    else
                                    {
                                        this.LabelSAN.Text = Server.HtmlDecode(strAllowNull);
                                    }
                                    this.LabelSAN.Text = HttpUtility.HtmlEncode(FunctionClassObj.Emailmasking(this.TextBox1.Text));
                                    this.LabelSAN.Visible = groupControlVisible;
                                    tlpControlTableCell.Controls.Add(this.LabelSAN);
                                    // The masked label's cell spans Control_Lines columns.
                                    tlpControlTableCell.ColumnSpan = intLines;
                                    tlpControlTableRow.Cells.Add(tlpControlTableCell);
                                    tlpControlTableCell.Controls.Add(this.LabelSAN);
                                    this.TextBox1.Visible = false;
                                }
                                tlpControlTableCell.Controls.Add(this.TextBox1);
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }
                            else if (strControlType == "Html Editor")
                            {
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;

                                // The HTML editor is disabled rather than made read-only when the
                                // agent may not edit. Its width comes straight from Control_Width,
                                // so a width of 0 gives Unit.Pixel(0), and its height is fixed at
                                // 250 pixels.
                                tempHTMLEditor = new AjaxControlToolkit.HTMLEditor.Editor();
                                tempHTMLEditor.ID = strFieldName;
                                if (!blnAgentEditable)
                                {
                                    tempHTMLEditor.Enabled = false;
                                }
                                else
                                {
                                    tempHTMLEditor.Enabled = true;
                                }
                                tempHTMLEditor.Width = Unit.Pixel(intWidth);
                                tempHTMLEditor.Height = Unit.Pixel(250);
                                // Stored content is HTML-decoded before being loaded, so markup
                                // saved in encoded form comes back as live markup in the editor.
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    tempHTMLEditor.Content = Server.HtmlDecode(this.dtProcessMaster_Act.Rows[0][strFieldName].ToString());
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    tempHTMLEditor.Content = Server.HtmlDecode(this.dtProcessLogTemp.Rows[0][strFieldName].ToString());
                                }
                                else
                                {
                                    tempHTMLEditor.Content = Server.HtmlDecode(strAllowNull);
                                }
                                tempHTMLEditor.Visible = groupControlVisible;

                                // The editor always goes into a newly created cell spanning
                                // Control_Lines columns. The cell prepared above is not added to
                                // any row, so in "Left" mode only the label cell and this one
                                // appear.
                                tlpControlTableCell = new TableCell();
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                tlpControlTableCell.Controls.Add(tempHTMLEditor);
                                tlpControlTableCell.ColumnSpan = intLines;
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);

                            }
                            else if (strControlType == "Hyper Link")
                            {
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                // The link button shows Field_Description and carries Remarks as
                                // its CommandArgument for NewLinkButton1_Click. Its ID is the bare
                                // field name, and Enabled follows Agent_Editable.
                                LinkButton1 = new LinkButton();
                                LinkButton1.ID = strFieldName;
                                LinkButton1.Text = strFieldDescription;
                                LinkButton1.Style["Position"] = "static";
                                if (blnAgentEditable)
                                {
                                    LinkButton1.Enabled = true;
                                }
                                else
                                {
                                    LinkButton1.Enabled = false;
                                }
                                LinkButton1.Font.Size = Font_Size;
                                LinkButton1.CssClass = "btn btn-success btn - xs";
                                LinkButton1.Click += new EventHandler(NewLinkButton1_Click);
                                LinkButton1.CommandArgument = strRemarks;
                                tlpControlTableCell.Controls.Add(LinkButton1);
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }
                            else if (strControlType == "Label")
                            {
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                this.LabelSAN = new Label();
                                this.LabelSAN.ID = strFieldName;
                                this.LabelSAN.Style["Position"] = "Static";
                                LabelSAN.Font.Size = Font_Size;

                                // Decoding and then encoding makes stored text display literally
                                // while avoiding double encoding. For example, a stored "a &amp;
                                // b" decodes to "a & b" and is re-encoded once, so the page shows
                                // "a & b".
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    this.LabelSAN.Text = HttpUtility.HtmlEncode(Server.HtmlDecode(this.dtProcessMaster_Act.Rows[0][strFieldName].ToString()));
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    this.LabelSAN.Text = HttpUtility.HtmlEncode(Server.HtmlDecode(this.dtProcessLogTemp.Rows[0][strFieldName].ToString()));
                                }
                                else
                                {
                                    this.LabelSAN.Text = HttpUtility.HtmlEncode(Server.HtmlDecode(strAllowNull));
                                }
                                LabelSAN.Visible = groupControlVisible;
                                tlpControlTableCell.Controls.Add(LabelSAN);
                                tlpControlTableCell.ColumnSpan = intLines;
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }
                            else if (strControlType == "Text Box")
                            {
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                // General text box. MaxLength comes from Field_Length; an ASP.NET
                                // MaxLength of 0 means no limit.
                                TextBox1 = new System.Web.UI.WebControls.TextBox();
                                TextBox1.ID = strFieldName;
                                TextBox1.CssClass = "text_for_textbox";
                                TextBox1.Style["Position"] = "Static";
                                TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                TextBox1.BorderWidth = 1;
                                if (!blnAgentEditable)
                                {
                                    TextBox1.ReadOnly = true;
                                }
                                else
                                {
                                    TextBox1.ReadOnly = false;
                                }
                                TextBox1.MaxLength = intFieldLength;
                                TextBox1.Font.Size = Font_Size;

                                if (intWidth != 0)
                                {
                                    TextBox1.Width = Unit.Pixel(intWidth);
                                }
                                // Control_Lines selects the text box's behaviour. Values above 1
                                // other than 2 and 7 give a multi-line box with that many rows (4
                                // gives four rows). A value of 2 gives a single line that runs
                                // Java_Script on change, and 7 gives a single line with a keypress
                                // handler. A value of 0 or 1 gives a plain single line.
                                if (intLines > 1 && intLines != 2 && intLines != 7)
                                {
                                    TextBox1.TextMode = TextBoxMode.MultiLine;
                                    TextBox1.Rows = intLines;
                                }
                                if (intLines == 2)
                                {
                                    TextBox1.Attributes.Add("onchange", dtGroubViewOrder.Rows[gColIndex]["Java_Script"].ToString());
                                }
                                else if (intLines == 7)
                                {
                                    if (dtGroubViewOrder.Rows[gColIndex]["Java_Script"].ToString() == "")
                                    {
                                        TextBox1.Attributes.Add("onkeypress", "AutoComplete(this)");
                                    }
                                    else
                                    {
                                        TextBox1.Attributes.Add("onkeypress", dtGroubViewOrder.Rows[gColIndex]["Java_Script"].ToString());
                                    }
                                    if (strCombovalue.Contains("#"))
                                    {
                                        strPopupValue = strCombovalue.Split('#');
                                        TextBox1.Attributes.Add("parentControl", strPopupValue[0]);
                                    }
                                }

                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    TextBox1.Text = this.dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    TextBox1.Text = this.dtProcessLogTemp.Rows[0][strFieldName].ToString();
                                }
                                else
                                {
                                    TextBox1.Text = strAllowNull;
                                }
                                TextBox1.Visible = groupControlVisible;
                                tlpControlTableCell.Controls.Add(this.TextBox1);
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }
                            else if (strControlType == "Combo Box")
                            {
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                // Combo box. Its tooltip holds tableType, and Enabled follows
                                // Agent_Editable. Control_Lines 2 posts back on change to
                                // DropDownList1_SelectedIndexChanged, and Control_Lines 3 runs
                                // Java_Script on change in the browser instead.
                                this.DropDownList1 = new System.Web.UI.WebControls.DropDownList();
                                this.DropDownList1.ID = strFieldName;
                                this.DropDownList1.CssClass = "text_for_dropdown";
                                this.DropDownList1.ToolTip = tableType;
                                this.DropDownList1.Style["Position"] = "Static";
                                this.DropDownList1.AppendDataBoundItems = true;
                                this.DropDownList1.BorderStyle = BorderStyle.Solid;
                                this.DropDownList1.BorderWidth = 1;
                                if (intWidth != 0)
                                {
                                    DropDownList1.Width = Unit.Pixel(intWidth);
                                }
                                this.DropDownList1.Enabled = blnAgentEditable;
                                this.DropDownList1.Font.Size = Font_Size;
                                if (intLines == 2)
                                {
                                    this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
                                    this.DropDownList1.AutoPostBack = true;
                                }
                                if (intLines == 3)
                                {
                                    this.DropDownList1.Attributes.Add("onchange", dtGroubViewOrder.Rows[gColIndex]["Java_Script"].ToString());
                                }

                                // The wanted value follows the usual priority and falls back to
                                // the default when the record value is empty. It is then trimmed
                                // before any comparison.
                                tempTextBoxValue = "";
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    tempTextBoxValue = this.dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    tempTextBoxValue = this.dtProcessLogTemp.Rows[0][strFieldName].ToString();
                                }
                                else
                                {
                                    tempTextBoxValue = strAllowNull;
                                }
                                if (string.IsNullOrEmpty(tempTextBoxValue))
                                {
                                    tempTextBoxValue = strAllowNull;
                                }
                                tempTextBoxValue = tempTextBoxValue.Trim();
                                DropDownLoaded = false;

                                // By_Other_DB means Combo_Value is a query for the option list.
                                // Placeholders are filled in first, then the parent#query form is
                                // resolved, and the result is bound through BindDropDown.
                                if (blnByOtherDB)
                                {
                                    // Each @@Name@@ placeholder (the lazy pattern needs at least
                                    // one character between the markers) is replaced by a quoted
                                    // value with single quotes doubled. For example, "WHERE
                                    // State=@@State@@" with a record State of O'Hara becomes
                                    // "WHERE State='O''Hara'". The value comes from the record
                                    // column Name, or, with no record, from the page control whose
                                    // ID is Name.
                                    if (strCombovalue.Contains("@@"))
                                    {
                                        string pattern = @"@@.*?.@@";
                                        MatchCollection matchList = Regex.Matches(strCombovalue, pattern);
                                        foreach (Match match in matchList)
                                        {
                                            try
                                            {
                                                string Val_String = match.Value.Replace("@@", "");
                                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                                {
                                                    // Master lookups read the loaded master record.
                                                    // Unlike the value lookups above, the log lookup
                                                    // here does not require a Log_Id in the query
                                                    // string.
                                                    strCombovalue = strCombovalue.Replace(match.Value, "'" + this.dtProcessMaster_Act.Rows[0][Val_String].ToString().Replace("'", "''") + "'");
                                                }
                                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                                {
                                                    strCombovalue = strCombovalue.Replace(match.Value, "'" + this.dtProcessLogTemp.Rows[0][Val_String].ToString().Replace("'", "''") + "'");
                                                }
                                                else
                                                {
                                                    // With no record, the value comes from a control
                                                    // already on the page: a TextBox gives its Text, and
                                                    // anything else is cast to DropDownList and gives
                                                    // its selected item's text. Fields defined earlier
                                                    // in Order_No have already been created by this
                                                    // method, so they can be found.
                                                    string tempControlType = Page.FindControl(Val_String).GetType().ToString();
                                                    if (tempControlType == "System.Web.UI.WebControls.TextBox")
                                                    {
                                                        TextBox tmpTextBox = (TextBox)Page.FindControl(Val_String);
                                                        if (tmpTextBox != null)
                                                        {
                                                            strCombovalue = strCombovalue.Replace(match.Value, "'" + tmpTextBox.Text.Replace("'", "''") + "'");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        DropDownList tempDropDownlist = (DropDownList)Page.FindControl(Val_String);
                                                        strCombovalue = strCombovalue.Replace(match.Value, "'" + tempDropDownlist.SelectedItem.Text.Replace("'", "''") + "'");
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }

                                    // Cascading list: Combo_Value "Parent#query" takes Parent's
                                    // value from the record column when it exists. If that gives
                                    // nothing, it uses Session["Field_Parent"], and substitutes
                                    // the value as N'...' for [Condition]. For example,
                                    // "State#SELECT City FROM T WHERE State=[Condition]" with a
                                    // session value of Kerala becomes "SELECT City FROM T WHERE
                                    // State=N'Kerala'". Only the text after the first '#' is kept
                                    // as the query.
                                    if (strCombovalue.Contains("#"))
                                    {
                                        strPopupValue = strCombovalue.Split('#');
                                        string tempParentControlValue = "";
                                        if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master" && this.dtProcessMaster_Act.Columns.Contains(strPopupValue[0]))
                                        {
                                            tempParentControlValue = this.dtProcessMaster_Act.Rows[0][strPopupValue[0]].ToString();
                                        }
                                        else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && this.dtProcessLogTemp.Columns.Contains(strPopupValue[0]))
                                        {
                                            tempParentControlValue = this.dtProcessLogTemp.Rows[0][strPopupValue[0]].ToString();
                                        }
                                        if (Session["Field_" + strPopupValue[0].ToString()] != null && tempParentControlValue == "")
                                        {
                                            tempParentControlValue = Session["Field_" + strPopupValue[0].ToString()].ToString();
                                        }
                                        strCombovalue = strPopupValue[1].Replace("[Condition]", "N'" + tempParentControlValue.Replace("'", "''") + "'");
                                    }

                                    // A value stored in Session under "Field_" plus the field name
                                    // is used only when neither the record nor the default
                                    // supplied one.
                                    if (Session["Field_" + strFieldName] != null && tempTextBoxValue == "")
                                    {
                                        tempTextBoxValue = Session["Field_" + strFieldName].ToString();
                                    }
                                    BindDropDown(ref DropDownList1, strCombovalue);
                                    // The wanted value is selected when the bound list has it. If
                                    // the list does not contain it and it is not empty, it is
                                    // appended as an extra item and selected, so a saved value
                                    // missing from the query results still shows. For example, a
                                    // saved "Pune" absent from the results is appended and
                                    // selected.
                                    if (tempTextBoxValue != "" && DropDownList1.Items.FindByValue(tempTextBoxValue) != null)
                                    {
                                        DropDownList1.SelectedValue = tempTextBoxValue;
                                    }

                                    if (DropDownList1.SelectedValue == tempTextBoxValue)
                                    {
                                        DropDownLoaded = true;
                                    }
                                    else
                                    {
                                        if (tempTextBoxValue != "" && DropDownLoaded == false)
                                        {
                                            DropDownList1.Items.Add(tempTextBoxValue.Trim());
                                            DropDownLoaded = true;
                                            DropDownList1.SelectedValue = tempTextBoxValue.Trim();
                                        }
                                    }
                                }
                                else
                                {
                                    // Static list: a "--Select--" item with an empty value comes
                                    // first, then the trimmed comma-separated options.
                                    string[] cmbValue = strCombovalue.Split(',');
                                    this.DropDownList1.Items.Add("--Select--");
                                    this.DropDownList1.Items[0].Value = "";
                                    foreach (string strValue in cmbValue)
                                    {
                                        DropDownList1.Items.Add(strValue.Trim());
                                    }

                                    // The wanted value is compared with the options as written in
                                    // Combo_Value, before trimming. When none matches and the
                                    // value is not empty, it is appended as an extra item and
                                    // selected.
                                    foreach (string strValue in cmbValue)
                                    {
                                        if (tempTextBoxValue == strValue)
                                        {
                                            DropDownList1.SelectedValue = tempTextBoxValue;
                                            DropDownLoaded = true;
                                            break;
                                        }
                                    }

                                    if (tempTextBoxValue != "" && DropDownLoaded == false)
                                    {
                                        DropDownList1.Items.Add(tempTextBoxValue.Trim());
                                        DropDownLoaded = true;
                                        DropDownList1.SelectedValue = tempTextBoxValue.Trim();
                                    }
                                }

                                DropDownList1.Visible = groupControlVisible;
                                tlpControlTableCell.Controls.Add(this.DropDownList1);
                                // DropDownLoaded stays false only when the wanted value was empty.
                                // In the query branch this also requires the current selection to
                                // differ from it. In that case an extra label with ID
                                // "lblstrSelectedValue" plus the field name, holding the encoded
                                // value, is added after the list.
                                if (DropDownLoaded == false)
                                {
                                    LabelSAN = new Label();
                                    LabelSAN.ID = "lblstrSelectedValue" + strFieldName;
                                    LabelSAN.Text = HttpUtility.HtmlEncode(tempTextBoxValue);
                                    tlpControlTableCell.Controls.Add(LabelSAN);
                                }
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }

                            else if (strControlType == "List Box")
                            {
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                // Multi-select list box that always runs the field's Java_Script
                                // on change. Its stored value is applied through
                                // SelectListBoxWithCommaSeperated after the items are filled.
                                this.ListBox1 = new System.Web.UI.WebControls.ListBox();
                                this.ListBox1.ID = strFieldName;
                                this.ListBox1.CssClass = "Control_Round";
                                this.ListBox1.Style["Position"] = "Static";
                                this.ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                                this.ListBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                this.ListBox1.BorderWidth = 1;
                                this.ListBox1.Enabled = blnAgentEditable;
                                this.ListBox1.Font.Size = Font_Size;
                                this.ListBox1.SelectionMode = ListSelectionMode.Multiple;
                                ListBox1.Attributes.Add("onchange", dtGroubViewOrder.Rows[gColIndex]["Java_Script"].ToString());

                                tempTextBoxValue = "";
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    tempTextBoxValue = this.dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    tempTextBoxValue = this.dtProcessLogTemp.Rows[0][strFieldName].ToString();
                                }
                                else
                                {
                                    tempTextBoxValue = strAllowNull;
                                }

                                // By_Other_DB fills the list from the Combo_Value query via
                                // BindListBox. Otherwise each comma-separated piece is added
                                // exactly as written, without trimming, so "Red,Green,Blue" gives
                                // three items.
                                if (blnByOtherDB)
                                {
                                    FunctionClassObj.BindListBox(ref this.ListBox1, strCombovalue);
                                    FunctionClassObj.SelectListBoxWithCommaSeperated(ref this.ListBox1, tempTextBoxValue);
                                }
                                else
                                {
                                    string[] cmbValue = strCombovalue.Split(',');
                                    foreach (string strValue in cmbValue)
                                    {
                                        ListBox1.Items.Add(strValue);
                                    }
                                    FunctionClassObj.SelectListBoxWithCommaSeperated(ref this.ListBox1, tempTextBoxValue);
                                }
                                this.ListBox1.Visible = groupControlVisible;
                                tlpControlTableCell.Controls.Add(this.ListBox1);
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }
                            else if (strControlType == "Radio Button")
                            {
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                this.RadioButtonList1 = new System.Web.UI.WebControls.RadioButtonList();
                                this.RadioButtonList1.ID = strFieldName;
                                this.RadioButtonList1.Style["Position"] = "Static";
                                this.RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                                this.RadioButtonList1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                this.RadioButtonList1.BorderWidth = 1;
                                this.RadioButtonList1.Enabled = blnAgentEditable;
                                this.RadioButtonList1.Font.Size = Font_Size;
                                // Control_Lines 2 lays the radio items out horizontally; any other
                                // value keeps the default vertical layout.
                                if (intLines == 2)
                                {
                                    this.RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                                }
                                string[] rblValue = strCombovalue.Split(',');
                                foreach (string strValue in rblValue)
                                {
                                    RadioButtonList1.Items.Add(strValue);
                                }

                                string tempDefaultValue = "";
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    tempDefaultValue = this.dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    tempDefaultValue = this.dtProcessLogTemp.Rows[0][strFieldName].ToString();
                                }
                                else
                                {
                                    tempDefaultValue = strAllowNull;
                                }
                                // The stored value is selected only when it equals one of the
                                // comma-separated pieces exactly. With options "Male,Female", a
                                // stored "Female" is selected and a stored "F" leaves nothing
                                // selected.
                                foreach (string strValue in rblValue)
                                {
                                    if (tempDefaultValue == strValue)
                                    {
                                        this.RadioButtonList1.SelectedValue = tempDefaultValue;
                                        break;
                                    }
                                }
                                this.RadioButtonList1.Visible = groupControlVisible;
                                tlpControlTableCell.Controls.Add(this.RadioButtonList1);
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }
                            else if (strControlType == "Check Box")
                            {
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                this.CheckBox1 = new System.Web.UI.WebControls.CheckBox();
                                this.CheckBox1.ID = strFieldName;
                                this.CheckBox1.Style["Position"] = "Static";
                                this.CheckBox1.Enabled = blnAgentEditable;
                                this.CheckBox1.Font.Size = Font_Size;
                                // A record value is applied only when non-empty and is converted
                                // by StringToBoolean. The log branch here does not require a
                                // Log_Id in the query string.
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    if (!string.IsNullOrEmpty(this.dtProcessMaster_Act.Rows[0][strFieldName].ToString()))
                                    {
                                        this.CheckBox1.Checked = FunctionClassObj.StringToBoolean(this.dtProcessMaster_Act.Rows[0][strFieldName].ToString());
                                    }
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                {
                                    if (!string.IsNullOrEmpty(this.dtProcessLogTemp.Rows[0][strFieldName].ToString()))
                                    {
                                        this.CheckBox1.Checked = FunctionClassObj.StringToBoolean(this.dtProcessLogTemp.Rows[0][strFieldName].ToString());
                                    }
                                }
                                else
                                {
                                    // With no record, only a default of "0" or "1" sets the check
                                    // state. Any other default leaves the box unchecked.
                                    if (strAllowNull == "0")
                                    {
                                        CheckBox1.Checked = false;
                                    }
                                    else if (strAllowNull == "1")
                                    {
                                        CheckBox1.Checked = true;
                                    }
                                }

                                this.CheckBox1.Visible = groupControlVisible;
                                tlpControlTableCell.Controls.Add(this.CheckBox1);
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }
                            else if (strControlType == "I-Frame")
                            {
                                // Extension details are looked up by the agent's extension number.
                                // CallFrom is 'PRI' when trunk_no starts with 'Dadhi' and 'GSM'
                                // otherwise, and rec_file_name is NULL when empty.
                                DataTable dtGetCampaignDetail = FunctionClassObj.GetData("SELECT crm_State,CASE WHEN trunk_no LIKE'Dadhi%' THEN 'PRI' ELSE 'GSM' END CallFrom,DID_No,CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN rec_file_name END rec_file_name,LastIVRDigit,State FROM Admin_Extention_Master WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'");

                                // The iframe's ID is Field_Description, and its URL is the Remarks
                                // template with @token@ placeholders replaced. @file_name@ comes
                                // from the process's Campaign_<pid>_Mapping joined to
                                // File_<pid>_Master for the current SrNo.
                                myFrame = new HtmlGenericControl("iframe");
                                myFrame.ID = strFieldDescription;
                                strRemarks = strRemarks.Replace("@file_name@", FunctionClassObj.ExecuteScalarString("SELECT File_Name FROM Campaign_" + lblprocessid.Text + "_Mapping c1 JOIN File_" + lblprocessid.Text + "_Master on File_" + lblprocessid.Text + "_Master.File_Id = c1.File_Id WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text) + ""));

                                strRemarks = strRemarks.Replace("@crm_unique_id@", lblCRM_Unique_ID.Text);
                                strRemarks = strRemarks.Replace("@campaign_id@", lblCampaignId.Text);
                                strRemarks = strRemarks.Replace("@master_id@", Master_Id.Text);
                                strRemarks = strRemarks.Replace("@agent_name@", Session["Agent_Name"].ToString());
                                strRemarks = strRemarks.Replace("@extno@", txtExtensionNo.Text);
                                // @calltype@ becomes "IB" when lblCallBack reads "Incoming" and
                                // "OB" otherwise. @session_id@ becomes the session ID, an
                                // underscore and the agent name.
                                strRemarks = strRemarks.Replace("@calltype@", ((lblCallBack.Text == "Incoming") ? "IB" : "OB"));
                                strRemarks = strRemarks.Replace("@campaign_name@", lblCampaignName.Text);
                                strRemarks = strRemarks.Replace("@Agent_Phone_No@", FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master WHERE Agent_Name='" + lblagentName.Text.Replace("'", "").Trim() + "'"));
                                strRemarks = strRemarks.Replace("@session_id@", Session.SessionID + "_" + Convert.ToString(Session["Agent_Name"]));
                                // Tokens taken from the extension row are replaced only when that
                                // row exists; otherwise they stay in the URL as literal text.
                                // DID_No is also updated for the page as a side effect.
                                if (dtGetCampaignDetail.Rows.Count > 0)
                                {
                                    DID_No.Text = dtGetCampaignDetail.Rows[0]["DID_No"].ToString();
                                    strRemarks = strRemarks.Replace("@did_no@", DID_No.Text);
                                    strRemarks = strRemarks.Replace("@lastivrdigit@", dtGetCampaignDetail.Rows[0]["LastIVRDigit"].ToString());
                                    strRemarks = strRemarks.Replace("@rec_file_name@", dtGetCampaignDetail.Rows[0]["rec_file_name"].ToString());
                                    strRemarks = strRemarks.Replace("@callfrom@", dtGetCampaignDetail.Rows[0]["CallFrom"].ToString());
                                }

                                // Every column of the master record can then be used as
                                // @ColumnName@. The fixed tokens are replaced first, so a column
                                // whose name matches one of them has nothing left to replace.
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    for (int k = 0; k < this.dtProcessMaster_Act.Columns.Count; k++)
                                    {
                                        strRemarks = strRemarks.Replace("@" + this.dtProcessMaster_Act.Columns[k].ColumnName + "@", this.dtProcessMaster_Act.Rows[0][this.dtProcessMaster_Act.Columns[k]].ToString());
                                    }
                                }

                                this.myFrame.Attributes.Add("src", strRemarks);
                                myFrame.Style.Add("Width", "99%");
                                myFrame.Style.Add("frameborder", "0.5");
                                myFrame.Style.Add("float", "left");
                                // The iframe height comes from Control_Width, defaulting to 500
                                // when it is 0. A Control_Width of 700 gives Height="700", while
                                // the width is always 99%.
                                if (intWidth == 0)
                                {
                                    this.myFrame.Attributes.Add("Height", "500");
                                }
                                else
                                {
                                    this.myFrame.Attributes.Add("Height", intWidth.ToString());
                                }
                                // The iframe itself goes into PlaceHolderIframe, not into the
                                // table. The table cell stays empty but spans Control_Lines
                                // columns to keep the grid aligned, and UpdatePanel1 is given the
                                // iframeVisible class.
                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                UpdatePanel1.Attributes.Add("class", "iframeVisible");
                                tlpControlTableCell.ColumnSpan = intLines;
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                                this.PlaceHolderIframe.Controls.Add(this.myFrame);

                            }
                            else if (strControlType == "Date Time Picker")
                            {

                                if (Heading_Text_Align == "Top")
                                {
                                    tlpControlTableCell = new TableCell();
                                }
                                tlpControlTableCell.HorizontalAlign = HorizontalAlign.Left;
                                tlpControlTableCell.VerticalAlign = VerticalAlign.Top;
                                // Date text box, read-only unless the agent may edit. It is 80
                                // pixels wide for "Date Time" fields, and Control_Lines 2 adds the
                                // Java_Script onchange handler.
                                TextBox1 = new System.Web.UI.WebControls.TextBox();
                                TextBox1.ID = strFieldName;
                                TextBox1.Style["Position"] = "Static";
                                TextBox1.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                                TextBox1.BorderWidth = 1;
                                TextBox1.ReadOnly = !blnAgentEditable;
                                if (strFieldType == "Date Time")
                                {
                                    TextBox1.Width = Unit.Pixel(80);
                                }
                                if (intLines == 2)
                                {
                                    TextBox1.Attributes.Add("onchange", dtGroubViewOrder.Rows[gColIndex]["Java_Script"].ToString());
                                }
                                TextBox1.Font.Size = Font_Size;
                                // Hour and minute default to "00" and are only replaced when a
                                // "Date Time" value with a time part is parsed.
                                string tempHour = "00";
                                string tempMin = "00";
                                if (this.dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    if (this.dtProcessMaster_Act.Rows[0][strFieldName].ToString() == "")
                                    {
                                        TextBox1.Text = "";
                                    }
                                    else
                                    {
                                        // The stored text must be at least 10 characters long. A
                                        // short date leaves part of the time in the first ten
                                        // characters, so the text is cut at the first space. The
                                        // first two '/'-separated parts are then swapped, turning
                                        // aa/bb/cccc into bb/aa/cccc to match the calendar's
                                        // dd/MM/yyyy display.
                                        tempTextBoxValue = this.dtProcessMaster_Act.Rows[0][strFieldName].ToString().Substring(0, 10);
                                        if (tempTextBoxValue.IndexOf(' ') > 0)
                                        {
                                            tempTextBoxValue = tempTextBoxValue.Substring(0, tempTextBoxValue.IndexOf(' '));
                                        }
                                        string[] dumDate = new string[3];
                                        dumDate = tempTextBoxValue.Split('/');
                                        TextBox1.Text = dumDate[1] + "/" + dumDate[0] + "/" + dumDate[2];
                                        // The time is the second space-separated piece, split on
                                        // ':'. When a third piece exists it is treated as AM/PM.
                                        // PM gives hour % 12 + 12, so 1 PM gives 13, and AM gives
                                        // hour % 12 padded to two digits, so 12 AM gives "00".
                                        // Without an AM/PM piece the hour text is used as stored.
                                        if (strFieldType == "Date Time")
                                        {
                                            tempTextBoxValue = this.dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                            if (tempTextBoxValue.IndexOf(' ') > 0)
                                            {
                                                string[] timeArray = tempTextBoxValue.Split(' ');
                                                if (timeArray.Length > 1)
                                                {
                                                    string[] time = timeArray[1].Split(':');
                                                    if (time.Length > 1)
                                                    {
                                                        if (timeArray.Length == 3)
                                                        {
                                                            if (timeArray[2] == "PM")
                                                            {
                                                                time[0] = (FunctionClassObj.StringToInt(time[0]) % 12 + 12).ToString();
                                                            }
                                                            else
                                                            {
                                                                time[0] = (FunctionClassObj.StringToInt(time[0]) % 12).ToString("00");
                                                            }
                                                        }
                                                        tempHour = time[0];
                                                        tempMin = time[1];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (this.dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                {
                                    if (this.dtProcessLogTemp.Rows[0][strFieldName].ToString() == "")
                                    {
                                        TextBox1.Text = "";
                                    }
                                    else
                                    {
                                        tempTextBoxValue = this.dtProcessLogTemp.Rows[0][strFieldName].ToString().Substring(0, 10);
                                        if (tempTextBoxValue.IndexOf(' ') > 0)
                                        {
                                            tempTextBoxValue = tempTextBoxValue.Substring(0, tempTextBoxValue.IndexOf(' '));
                                        }
                                        string[] dumDate = new string[3];
                                        dumDate = tempTextBoxValue.Split('/');
                                        TextBox1.Text = dumDate[1] + "/" + dumDate[0] + "/" + dumDate[2];
                                        if (strFieldType == "Date Time")
                                        {
                                            tempTextBoxValue = this.dtProcessLogTemp.Rows[0][strFieldName].ToString();
                                            if (tempTextBoxValue.IndexOf(' ') > 0)
                                            {
                                                string[] timeArray = tempTextBoxValue.Split(' ');
                                                if (timeArray.Length > 1)
                                                {
                                                    string[] time = timeArray[1].Split(':');
                                                    if (time.Length > 1)
                                                    {
                                                        // The log branch applies the same AM/PM rule in one
                                                        // expression and always pads the hour to two digits.
                                                        // For example, 9 PM gives 21 and 9 AM gives "09".
                                                        int intHour = FunctionClassObj.StringToInt(time[0]);
                                                        if (timeArray.Length == 3)
                                                        {
                                                            intHour = intHour % 12 + (timeArray[2] == "PM" ? 12 : 0);
                                                        }
                                                        tempHour = intHour.ToString("00");
                                                        tempMin = time[1];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (strAllowNull != "")
                                {
                                    string[] dumDate = new string[3];
                                    dumDate = strAllowNull.Split('/');
                                    TextBox1.Text = dumDate[1] + "/" + dumDate[0] + "/" + dumDate[2];
                                }
                                TextBox1.Visible = groupControlVisible;
                                tlpControlTableCell.Controls.Add(this.TextBox1);
                                // "Date Time" fields add hour and minute dropdowns with IDs "HH_"
                                // and "MM_" plus the field name. They hold two-digit items, 00–23
                                // and 00–59, and are preset from the parsed hour and minute. After
                                // this block DropDownList1 refers to the minute list.
                                if (strFieldType == "Date Time")
                                {


                                    DropDownList1 = new System.Web.UI.WebControls.DropDownList();
                                    DropDownList1.ID = "HH_" + strFieldName;
                                    DropDownList1.ToolTip = tableType;
                                    DropDownList1.Style["Position"] = "Static";
                                    DropDownList1.BorderStyle = BorderStyle.Solid;
                                    DropDownList1.BorderWidth = 1;
                                    DropDownList1.Enabled = blnAgentEditable;
                                    DropDownList1.Font.Size = Font_Size;

                                    for (int k = 0; k < 24; k++)
                                    {
                                        if (k < 10)
                                        {
                                            DropDownList1.Items.Add("0" + k);
                                        }
                                        else
                                        {
                                            DropDownList1.Items.Add(k.ToString());
                                        }
                                    }
                                    FunctionClassObj.SelectValue(ref DropDownList1, tempHour);
                                    DropDownList1.Visible = groupControlVisible;
                                    tlpControlTableCell.Controls.Add(this.DropDownList1);

                                    DropDownList1 = new System.Web.UI.WebControls.DropDownList();
                                    DropDownList1.ID = "MM_" + strFieldName;
                                    DropDownList1.ToolTip = tableType;
                                    DropDownList1.Style["Position"] = "Static";
                                    DropDownList1.BorderStyle = BorderStyle.Solid;
                                    DropDownList1.BorderWidth = 1;
                                    DropDownList1.Enabled = blnAgentEditable;
                                    DropDownList1.Font.Size = Font_Size;

                                    for (int k = 0; k < 60; k++)
                                    {
                                        if (k < 10)
                                        {
                                            DropDownList1.Items.Add("0" + k);
                                        }
                                        else
                                        {
                                            DropDownList1.Items.Add(k.ToString());
                                        }
                                    }
                                    FunctionClassObj.SelectValue(ref DropDownList1, tempMin);
                                    DropDownList1.Visible = groupControlVisible;
                                    tlpControlTableCell.Controls.Add(this.DropDownList1);
                                }

                                // The calendar popup is attached only to editable date fields. Its
                                // format is dd/MM/yyyy and it targets the text box by field name.
                                // It is added to UpdatePanel1's content container rather than to
                                // the cell.
                                if (blnAgentEditable)
                                {
                                    CalendarExtender1 = new CalendarExtender();
                                    CalendarExtender1.ID = "Calender_" + strFieldName;
                                    CalendarExtender1.Enabled = true;
                                    CalendarExtender1.Format = "dd/MM/yyyy";
                                    CalendarExtender1.TargetControlID = strFieldName;
                                    UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender1);
                                }

                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                            }
                            // Required fields get a RequiredFieldValidator in the "save"
                            // validation group, pointing at the control by its field-name ID. A
                            // callout extender shows the "<description> required !" message.
                            // Label, Hyper Link and I-Frame fields are excluded because they have
                            // no input to check.
                            if (ControlTrue == false && strControlType != "Label" && strControlType != "Hyper Link" && strControlType != "I-Frame")
                            {
                                RequiredFieldValidator1 = new RequiredFieldValidator();
                                ValidatorCalloutExtender1 = new ValidatorCalloutExtender();

                                RequiredFieldValidator1.ID = "rfv_" + strFieldName;
                                RequiredFieldValidator1.ControlToValidate = strFieldName;
                                RequiredFieldValidator1.ErrorMessage = strFieldDescription + " required !";
                                RequiredFieldValidator1.Style.Add("color", "red");
                                RequiredFieldValidator1.Text = "*";
                                RequiredFieldValidator1.ValidationGroup = "save";
                                RequiredFieldValidator1.SetFocusOnError = true;
                                ValidatorCalloutExtender1.ID = "vce_" + strFieldName;
                                ValidatorCalloutExtender1.TargetControlID = "rfv_" + strFieldName;

                                // The validator and callout go into the current cell. For most
                                // controls that is the control's own cell; for an HTML editor it
                                // is the editor's new cell.
                                tlpControlTableCell.Controls.Add(RequiredFieldValidator1);
                                tlpControlTableCell.Controls.Add(ValidatorCalloutExtender1);
                                tlpControlTableRow.Cells.Add(tlpControlTableCell);
                                tlpControlTableRow.Controls.Add(tlpControlTableCell);
                            }
                        }
                        // The field row is added before the control row, so in "Top" mode labels
                        // appear directly above their controls. In "Left" mode the field row has
                        // no cells.
                        tlpControlTable.Rows.Add(tlpFieldTableRow);
                        tlpControlTable.Rows.Add(tlpControlTableRow);
                        // The window moves forward by l fields and is clipped to the field count.
                        // For 7 fields and l = 3 the windows are [0,3), [3,6), then [6,7), because
                        // 6 + 3 = 9 exceeds 7.
                        ulCounter = ulCounter + l;

                        if (LastUlCounter + l <= dtGroubViewOrder.Rows.Count)
                        {
                            LastUlCounter = LastUlCounter + l;
                        }
                        else
                        {
                            LastUlCounter = dtGroubViewOrder.Rows.Count;
                        }
                    }
                }
                // Every group's table is added to the placeholder in group order, including groups
                // that produced no field rows.
                paraPlaceHolder.Controls.Add(tlpControlTable);
            }
        }
        #endregion

}
