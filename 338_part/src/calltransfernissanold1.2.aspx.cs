/*
 * Builds the dynamic data-entry form of the call transfer page from field-definition rows. For
 * each field group of the process it creates a web Table with an optional collapsible heading,
 * then lays the group's fields out in rows of a configured column count. Each field gets a control
 * chosen by its Field_Type or Control_Type and filled from the loaded master record
 * (dtProcessMaster_Act), the loaded log row (dtProcessLogTemp) or the field default. Visibility
 * follows the group's open state and an optional driving dropdown. Required fields get validators
 * in the "save" group, and I-Frame fields go to a separate placeholder with a URL built from
 * tokens.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlTypes;
using System.Text.RegularExpressions;
using System.Net.Mime;
using System.Net.Sockets;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography;
using System.Drawing;

using System.Web.Mail;
using AjaxControlToolkit;
using AjaxControlToolkit.HTMLEditor;
using System.Collections.Generic;
using System.Net.Mail;

using System.Web.Configuration;
public partial class CallTransfer : MyDataPage
{
    /// <summary>
    /// Renders one table per field group of tableName into paraPlaceHolder, using the field rows in
    /// paraDT. tableName must be "Process_Master" or "Process_Log"; any other value leaves the
    /// group list empty, so nothing is built. tableType ("Master" or "Log") picks where saved
    /// values come from, and CallStatusType turns on call-status filtering for log fields.
    /// Heading_Text_Align "Left" puts each caption beside its control, while any other value puts
    /// captions in a row above. The incoming l is overwritten for each group. Because every control
    /// is created at run time, the same IDs must be rebuilt on each postback for ASP.NET to restore
    /// posted values and raise their events.
    /// </summary>
    public void GetTableFields(string tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int l, bool CallStatusType,int Font_Size, string Heading_Text_Align)
    {
        // The iframe panel is hidden only while building master fields, and only when no master
        // field row has Control_Type I-Frame; log builds leave the panel as it is.
        if (FunctionClassObj.FilterRecords(paraDT, "Control_Type='I-Frame'").Rows.Count <= 0 && tableType == "Master")
        {
            UpdatePanelIframe.Visible = false;
        }

        // Start_Row and End_Row form a sliding window of indexes into the current group's fields;
        // each pass of the row loop takes the fields from Start_Row up to, but not including,
        // End_Row.
        int j, k, Start_Row = 0, End_Row;

        Table T1 = new Table();

        TableRow R1;
        TableRow R2;
        TableCell C1;

        // dtGroupName ends up holding one row per distinct group, with its column count, heading
        // flag and open state; it stays empty when tableName matches neither branch below.
        DataTable dtGroupName = new DataTable();
        if (tableName == "Process_Master")
        {
            // The master group list is read from the database once and then kept in ViewState, so
            // later postbacks reuse it. The log group list below is queried every time and only
            // written to ViewState.
            if (ViewState["Process_Master"] != null)
            {
                dtGroupName = (DataTable)ViewState["Process_Master"];
            }
            else
            {
                
                // Groups are the distinct Group_Name values of the process's fields, left-joined
                // to GroupName on the same name and Pid. The join adds the column count, heading
                // flag, default open state (aliased G_Open) and an optional driving field with its
                // combobox and validation values. Groups with no GroupName row still appear, with
                // those columns null.
                ViewState["Process_Master"] = dtGroupName = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name,No_Of_Column,Show_heading FROM " + tableName + " LEFT JOIN GroupName ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid " + "WHERE " + tableName + ".Pid = " + lblprocessid.Text);
            }
        }
        else if (tableName == "Process_Log")
        {
            // Log groups carry no driving dropdown, so the query supplies a constant 'Yes' for
            // G_Open and an empty Field_Name. Every log group therefore starts open and never gets
            // the master-only dropdown and visibility rules.
            ViewState["Process_Log"] = dtGroupName = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,No_Of_Column,Show_heading ,'Yes' G_Open,'' Field_Name FROM " + tableName + " LEFT JOIN GroupName ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid " + "WHERE " + tableName + ".Pid = " + lblprocessid.Text);
        }


        // Each group produces its own Table. That table is appended to paraPlaceHolder at the end
        // of the iteration even when no field of the group passes the filter, in which case it has
        // no rows.
        for (int x = 0; x < dtGroupName.Rows.Count; x++)
        {

            // Column count per group is 1 unless No_Of_Column parses to a positive number, so a
            // null, blank or zero value keeps one field per row; for example, No_Of_Column "3"
            // gives l = 3.
            l = 1;
            if (FunctionClassObj.StringToInt(dtGroupName.Rows[x]["No_Of_Column"].ToString()) > 0)
            {
                l = FunctionClassObj.StringToInt(dtGroupName.Rows[x]["No_Of_Column"].ToString());
            }


            T1 = new Table();
            T1.CssClass = "Search_Class";
            T1.CellPadding = 3;
            T1.CellSpacing = 1;
            // The table ID is built from the group name with spaces and dots removed: group "Cust.
            // Info" in Process_Master gives SANTableCustInfo_Process_Master. When nothing remains
            // of the name, a RandomNo suffix is used instead.
            if (dtGroupName.Rows[x]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") != "")
            {
                T1.ID = "SANTable" + dtGroupName.Rows[x]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") + "_" + tableName;
            }
            else
            {
                T1.ID = "SANTable" + tableName + RandomNo();
            }
            DataTable dtLogArr = new DataTable();
            // Field selection for the group depends on the call-status filter of a log build. With
            // nothing chosen in ddlCallStatus, only fields whose Call_Status is '0' are taken.
            // Once a status is chosen, the group named "0" takes all its fields, and other groups
            // take status '0' fields plus those of the chosen status. Every other case takes all
            // fields of the group. Each result is sorted by Order_No.
            if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue == "--Select--")
            {
                dtLogArr = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroupName.Rows[x][0].ToString() + "' AND Call_Status = '0'", "Order_No");
            }
            else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--" && dtGroupName.Rows[x][0].ToString() == "0")
            {
                dtLogArr = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + "0" + "'", "Order_No");
            }
            else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--")
            {
                // For example, with value 4 selected in ddlCallStatus, this filter becomes
                // Group_Name = '<group>' AND Call_Status IN('0', '4').
                dtLogArr = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroupName.Rows[x][0].ToString() + "' AND Call_Status IN('0', '" + ddlCallStatus.SelectedValue + "')", "Order_No");
            }
            else
            {
                dtLogArr = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dtGroupName.Rows[x][0].ToString() + "'", "Order_No");
            }
            // Nothing, not even the heading row, is added for a group with no selected fields.
            if (dtLogArr.Rows.Count > 0)
            {


                // R1 is the group heading row here; further down it receives the group name as its
                // CSS class, the same class given to the group's field rows, so heading and fields
                // of one group share a class.
                R1 = new TableRow();
                R1.Style["HEIGHT"] = "5px";
                R1.Style["BORDER-BOTTOM"] = "#006699 1px solid";

                C1 = new TableCell();
                // A heading is drawn only for groups other than "0" whose Show_heading parses
                // true; other groups get a blank bold cell instead.
                if (dtGroupName.Rows[x][0].ToString() != "0" && FunctionClassObj.StringToBoolean(dtGroupName.Rows[x]["Show_heading"].ToString()))
                {

                    //Add Group Heading
                    if (tableName == "Process_Master")
                    {
                        // Only master groups get a toggle button. Its ID is the group name without
                        // spaces and its ToolTip carries the full name. "-" marks a group that
                        // opens by default and "+" a group that starts closed, and clicks go to
                        // ButtonGroup_Click.
                        Button1 = new Button();
                        Button1.ID = dtGroupName.Rows[x]["Group_Name"].ToString().Replace(" ", "");
                        Button1.ToolTip = dtGroupName.Rows[x][0].ToString();


                        if (dtGroupName.Rows[x]["G_Open"].ToString() == "Yes")
                        {
                            Button1.Text = "-";

                        }
                        else
                        {
                            Button1.Text = "+";
                        }

                        Button1.Click += new EventHandler(ButtonGroup_Click);
                        C1.Controls.Add(Button1);

                    }

                    // LabelSAN is a page-level field reused for every label this method creates,
                    // so after the method returns it refers to the last label built.
                    LabelSAN = new Label();


                    if (FunctionClassObj.StringToBoolean(dtGroupName.Rows[x]["Show_heading"].ToString()))
                    {
                        LabelSAN.ID = "SAN_GP_lbl" + dtGroupName.Rows[x]["Group_Name"].ToString();
                       
                        LabelSAN.Text = "&nbsp;&nbsp;<font color=red>" + dtGroupName.Rows[x][0].ToString() + "</font>&nbsp;&nbsp;&nbsp;&nbsp;";                        
                        LabelSAN.Font.Bold = true;
                    }
                    // The heading cell spans l columns, one per field column of the group.
                    C1.ColumnSpan = l;
                    C1.Controls.Add(LabelSAN);
                    R1.CssClass = dtGroupName.Rows[x][0].ToString();

                    // A master group whose GroupName row names a Field_Name and lists
                    // Combobox_Values also gets a driving dropdown in its heading. Its saved
                    // choice decides which of the group's fields are visible; see the visibility
                    // checks further down.
                    if (tableName == "Process_Master" && !string.IsNullOrEmpty(dtGroupName.Rows[x]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dtGroupName.Rows[x]["Combobox_Values"].ToString()))
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = "ddl" + dtGroupName.Rows[x]["Group_Name"].ToString().Replace(" ", "");
                        DropDownList1.CssClass = "text_for_dropdown";
                        DropDownList1.ToolTip = dtGroupName.Rows[x]["Validation_Value"].ToString();
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Enabled = true;
                        DropDownList1.Font.Size = Font_Size;


                        

                        // The options come from splitting Combobox_Values on commas and trimming
                        // each part, after a leading "Select" item with an empty value; for
                        // example, "Yes, No" yields Select, Yes, No.
                        string[] strComboValue = dtGroupName.Rows[x]["Combobox_Values"].ToString().Split(',');
                        DropDownList1.Items.Add("Select");
                        DropDownList1.Items[0].Value = "";
                        foreach (string strCombo in strComboValue)
                        {
                            DropDownList1.Items.Add(strCombo.Trim());
                        }
                        // When a master record is loaded, the dropdown is preset from its column
                        // named SAN_ plus the group's Field_Name. For example, Field_Name Status
                        // reads column SAN_Status, and that column must exist in
                        // dtProcessMaster_Act.
                        if (dtProcessMaster_Act.Rows.Count > 0)
                        {
                            FunctionClassObj.SelectValue(ref DropDownList1, dtProcessMaster_Act.Rows[0]["SAN_" + dtGroupName.Rows[x]["Field_Name"].ToString()].ToString());
                        }

                        // AutoPostBack sends every change straight to the server, where
                        // Combobox_Values_SelectedIndexChanged handles it.
                        DropDownList1.SelectedIndexChanged += new EventHandler(Combobox_Values_SelectedIndexChanged);
                        DropDownList1.AutoPostBack = true;

                        C1.Controls.Add(DropDownList1);
                    }
                }
                else
                {
                    // Groups without a visible heading still get this row, holding only a bold
                    // left-aligned cell with an empty red font element.
                    C1.Text = "<font color=red> </font>";
                    C1.Font.Bold = true;              
                    C1.HorizontalAlign = HorizontalAlign.Left;
                }


                R1.Cells.Add(C1);
                T1.Rows.Add(R1);




                // The number of table rows for the group is rounded up: the integer division
                // truncates and the remainder test adds one. For 7 fields and l = 3, 7 / 3 = 2 and
                // 7 % 3 = 1, so Rows = 3.
                double Rows = dtLogArr.Rows.Count / l;
                if ((dtLogArr.Rows.Count % l) != 0)
                {
                    Rows++;
                }

                Start_Row = 0;

                // The first window ends at l, or at the field count when the group has fewer
                // fields than columns; with 2 fields and l = 3, End_Row = 2 and a single row is
                // built.
                if (dtLogArr.Rows.Count < l)
                {
                    End_Row = dtLogArr.Rows.Count;
                }
                else
                {
                    End_Row = l;
                }

                // Each pass builds two rows. R2 receives caption cells when captions sit on top,
                // and R1 receives the control cells, plus the caption cells too when captions are
                // left-aligned.
                for (k = 0; k < Rows; k++)
                {
                    R1 = new TableRow();
                    R2 = new TableRow();

                    // Continuing the 7-field, 3-column example, the passes cover indexes 0 to 2,
                    // then 3 to 5, then 6 alone.
                    for (j = Start_Row; j < End_Row; j++)
                    {
                        R2.CssClass = R1.CssClass = dtLogArr.Rows[j]["Group_Name"].ToString();

                        string Remarks = string.Empty;
                        Remarks = dtLogArr.Rows[j]["Remarks"].ToString();
                        string Field_Description = dtLogArr.Rows[j]["Field_Description"].ToString();
                        string Field_Type = dtLogArr.Rows[j]["Field_Type"].ToString();

                        string Field_Name = dtLogArr.Rows[j]["Field_Name"].ToString();
                        string Control_Type = dtLogArr.Rows[j]["Control_Type"].ToString();
                        if (CallStatusType == true)
                        {
                            string Call_Status = dtLogArr.Rows[j]["Call_Status"].ToString();
                        }
                        string LOG_ID = string.Empty;
                        if (tableType == "Log")
                        {
                            string Java_Script = dtLogArr.Rows[j]["Java_Script"].ToString();
                        }

                        // Control_Width, Control_Lines and Field_Length fall to 0 when they do not
                        // parse. Control_Lines is reused below as a per-control option code, not
                        // only as a line count.
                        int Control_Width = FunctionClassObj.StringToInt(dtLogArr.Rows[j]["Control_Width"].ToString());
                        int Control_Lines = FunctionClassObj.StringToInt(dtLogArr.Rows[j]["Control_Lines"].ToString());
                        int Field_Length = FunctionClassObj.StringToInt(dtLogArr.Rows[j]["Field_Length"].ToString());

                        // Agent_Editable and Allow_Null are parsed with Convert.ToBoolean on their
                        // text, which accepts only true or false in any letter case and throws
                        // FormatException on other text such as 1.
                        bool Agent_Editable = System.Convert.ToBoolean(dtLogArr.Rows[j]["Agent_Editable"].ToString());


                        // Edit-once rule: on a master build, when Allow_Edit_Once_Only is checked
                        // and the loaded record's IsEdited column reads "True", every field of the
                        // form becomes read-only, whatever its Agent_Editable setting.
                        if (tableName == "Process_Master" && Allow_Edit_Once_Only.Checked && dtProcessMaster_Act.Rows.Count > 0 && dtProcessMaster_Act.Rows[0]["IsEdited"].ToString() == "True")
                        {
                            Agent_Editable = false;
                        }
                        bool Allow_NULL = System.Convert.ToBoolean(dtLogArr.Rows[j]["Allow_Null"].ToString());
                        string Default_Value = dtLogArr.Rows[j]["Default_Value"].ToString();
                        string Combo_Value = dtLogArr.Rows[j]["Combo_Value"].ToString();
                        // By_Other_DB switches Combo Box and List Box fields from a
                        // comma-separated item list to binding from Combo_Value through
                        // BindDropDown or BindListBox.
                        bool By_Other_DB = System.Convert.ToBoolean(dtLogArr.Rows[j]["By_Other_DB"]);

                        string strGroupHeadingValue = string.Empty;
                        // Group_Value is read only for master fields; it is the driving-dropdown
                        // value that this field is shown for.
                        if (tableName == "Process_Master")
                        {
                            strGroupHeadingValue = dtLogArr.Rows[j]["Group_Value"].ToString();
                        }

                        bool objVisibility = true;
                        if (strGroupHeadingValue == "Yes")
                        {
                            objVisibility = true;
                        }

                        // Visibility rules, in order. Any field in a group other than "0" whose
                        // G_Open is not "Yes" is hidden; log groups always have G_Open "Yes" from
                        // their query. Otherwise only master groups with a driving dropdown are
                        // checked further, and all other fields stay visible.
                        if (dtGroupName.Rows[x]["Group_Name"].ToString() != "0" && dtGroupName.Rows[x]["G_Open"].ToString() != "Yes")
                        {
                            objVisibility = false;
                        }
                        else if (tableName == "Process_Master" && !string.IsNullOrEmpty(dtGroupName.Rows[x]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dtGroupName.Rows[x]["Combobox_Values"].ToString()))
                        {
                            objVisibility = true;
                            // The group's fields are hidden when its Validation_Value, with spaces
                            // removed, is not a substring of its space-free Combobox_Values. For
                            // example, values "Yes, No" with validation "Maybe" hide them.
                            if (!dtGroupName.Rows[x]["Combobox_Values"].ToString().Replace(" ", "").Trim().Contains(dtGroupName.Rows[x]["Validation_Value"].ToString().Replace(" ", "").Trim()))
                            {
                                objVisibility = false;
                            }
                            // With a Group_Value on the field and a loaded record, the field shows
                            // only when the record's driving value (the SAN_ column) is contained
                            // in Validation_Value and also equals Group_Value exactly. For
                            // example, Validation_Value "Yes" and Group_Value "Yes" hide the field
                            // for a saved "No" and show it for a saved "Yes".
                            if (!string.IsNullOrEmpty(strGroupHeadingValue) && dtProcessMaster_Act.Rows.Count > 0)
                            {
                                if (!dtGroupName.Rows[x]["Validation_Value"].ToString().Replace(" ", "").Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dtGroupName.Rows[x]["Field_Name"].ToString()].ToString().Replace(" ", "")) || dtProcessMaster_Act.Rows[0][("SAN_" + dtGroupName.Rows[x]["Field_Name"].ToString())].ToString() != strGroupHeadingValue)
                                {
                                    objVisibility = false;
                                }
                            }
                            else if (string.IsNullOrEmpty(strGroupHeadingValue) && dtProcessMaster_Act.Rows.Count > 0)
                            {
                                // Without a Group_Value, the saved driving value only has to be a
                                // substring of Validation_Value. String.Contains returns true for
                                // an empty string, so an unset driving value does not hide the
                                // field here.
                                if (!dtGroupName.Rows[x]["Validation_Value"].ToString().Replace(" ", "").Trim().Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dtGroupName.Rows[x]["Field_Name"].ToString()].ToString()))
                                {
                                    objVisibility = false;

                                }
                            }
                            
                        }

                        // For top captions, C1 created here is the caption cell. For left captions
                        // it is the control cell, because most control branches below replace C1
                        // only when Heading_Text_Align is "Top".
                        C1 = new TableCell();
                        #region
                        #region                 
                        // Left captions: the caption label goes into its own cell, cl, added to R1
                        // just before the control cell, so each field uses two cells of the same
                        // row.
                        if (Heading_Text_Align == "Left")
                        {
                            TableCell cl = new TableCell();
                            LabelSAN = new Label();
                            LabelSAN.ID = "lblSAN" + Field_Name;
                            // Caption text is the Remarks when present, otherwise
                            // Field_Description. I-Frame fields always use Field_Description, and
                            // Hyper Link fields get no caption text because the link itself shows
                            // the description.
                            if (Remarks != "" && Control_Type != "I-Frame" && Control_Type != "Hyper Link")
                            {
                                LabelSAN.Text = Remarks;
                            }
                            else if (Control_Type != "Hyper Link")
                            {
                                LabelSAN.Text = Field_Description;
                            }

                            // A required field's caption ends with a red asterisk and a colon
                            // separator. An optional field gets just the colon, and only when the
                            // caption is not empty, so an optional Hyper Link shows no caption at
                            // all.
                            if (Allow_NULL == false)
                            {
                                LabelSAN.Text += " <font color=red>*</font>  :  ";
                            }
                            else if (LabelSAN.Text != "")
                            {
                                LabelSAN.Text += "  :  ";
                            }
                            LabelSAN.Font.Bold = true;
                            LabelSAN.Font.Size = Font_Size;
                            LabelSAN.Visible = objVisibility;
                            cl.Controls.Add(LabelSAN);

                            R1.Controls.Add(cl);
                        }
                        else
                        {
                            // Top captions: the caption sits in C1 inside R2, which is added to
                            // the table before R1, so captions render as a row above their
                            // controls.
                            LabelSAN = new Label();
                            LabelSAN.ID = "lblSAN" + Field_Name;
                            if (Remarks != "" && Control_Type != "I-Frame" && Control_Type != "Hyper Link")
                            {
                                LabelSAN.Text = Remarks;
                            }
                            else if (Control_Type != "Hyper Link")
                            {
                                LabelSAN.Text = Field_Description;
                            }

                            if (Allow_NULL == false)
                            {
                                LabelSAN.Text += " <font color=red>*</font>  :  ";
                            }
                            else if(LabelSAN.Text!="")
                            {
                                LabelSAN.Text += "  :  ";
                            }
                            // Wide control types (I-Frame, Html Editor, Label) make the caption
                            // cell span Control_Lines columns, the same span their control cell
                            // gets below.
                            if((Control_Type == "I-Frame") || (Control_Type == "Html Editor") || (Control_Type == "Label"))
                            {
                                C1.ColumnSpan = Control_Lines;

                            }
                            LabelSAN.Font.Bold = true;
                            LabelSAN.Font.Size = Font_Size;
                            LabelSAN.Visible = objVisibility;
                            C1.Controls.Add(LabelSAN);
                            R2.Cells.Add(C1);
                        }
                        
                        #endregion
                        #region Phone Text Case
                        // Branch order matters: Field_Type is tested first, so a Phone No or email
                        // field gets its special text box whatever its Control_Type. Only the
                        // remaining fields are dispatched by Control_Type.
                        if (Field_Type == "Phone No")
                        {
                            // In top mode a fresh cell is needed because C1 already holds the
                            // caption in R2. In left mode C1 is still empty and is reused for the
                            // control; the same pattern repeats in the branches below.
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }
                            
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;

                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.EnableTheming = false;
                            TextBox1.CssClass = "text_for_textbox spPhoneText";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            
                            // With Hide_Phone_No checked, the box renders as a password input,
                            // masking the number on screen.
                            if (Hide_Phone_No.Checked)
                            {
                                TextBox1.TextMode = TextBoxMode.Password;
                            }

                            TextBox1.BorderWidth = 1;
                            if (Agent_Editable == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            if (Control_Width != 0)
                            {
                                TextBox1.Width = Control_Width;
                            }
                            // Phone boxes ignore Field_Length and always allow up to 16
                            // characters.
                            TextBox1.MaxLength = 16;
                            TextBox1.Font.Size = Font_Size;


                            // The other control types pick their value the same way. On a master
                            // build it is the loaded master record's column named Field_Name.
                            // Otherwise it is the first log row, when building log fields and a
                            // Log_Id query string is present. Failing both, it is the field's
                            // Default_Value. The chosen column must exist in that table.
                            string Temp_Default_Value = Default_Value;
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                Temp_Default_Value = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                Temp_Default_Value = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }

                            // A password-mode TextBox does not write its Text into the rendered
                            // input, so when masking is on, the number is set through the value
                            // attribute to keep it in the page.
                            if(Hide_Phone_No.Checked)
                            {
                                TextBox1.Attributes.Add("value", Temp_Default_Value);
                            }
                            else
                            {
                                TextBox1.Text = Temp_Default_Value;
                            }
                            TextBox1.Visible = objVisibility;
                            C1.Controls.Add(TextBox1);

                            // Enable_Dial adds a round dial image button after the box.
                            // ImageButtonDial_Click handles its clicks, and the cell switches to
                            // middle vertical alignment for the icon.
                            if (Enable_Dial)
                            {
                                ImageButtonDial = new ImageButton();
                                ImageButtonDial.ID = "Dial" + Field_Name;
                                ImageButtonDial.EnableTheming = false;
                                ImageButtonDial.AlternateText = "Dial";
                                ImageButtonDial.CssClass = "ImageButtonRound spDialBtn";                              
                                ImageButtonDial.Width = 20;
                                ImageButtonDial.Height = 20;
                                ImageButtonDial.ImageUrl = "~/Images/dialerIcon.png";
                                ImageButtonDial.Click += new ImageClickEventHandler(ImageButtonDial_Click);
                                ImageButtonDial.Visible = objVisibility;
                                C1.VerticalAlign = VerticalAlign.Middle;
                                C1.Controls.Add(ImageButtonDial);
                            }
                            R1.Cells.Add(C1);
                        }

                        #endregion

                        #region Email Text Case                        
                        else if (Field_Type.ToString().ToLower() == "email")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.CssClass = "text_for_textbox";
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (Agent_Editable == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            TextBox1.Font.Size = Font_Size;
                            if (Control_Width != 0)
                            {
                                TextBox1.Width = Control_Width;
                            }

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                TextBox1.Text = Default_Value;
                            }
                            TextBox1.Visible = objVisibility;
                            // When Mask_Email_Id is checked and there is an address, a label takes
                            // the box's place on screen and the text box is made invisible. The
                            // label shows the HTML-encoded result of Emailmasking applied to the
                            // box's text. An empty address keeps the normal box.
                            if (TextBox1.Text != "" && Mask_Email_Id.Checked)
                            {
                                LabelSAN = new Label();
                                LabelSAN.ID = "lblSANMask" + Field_Name;
                                LabelSAN.Style["Position"] = "Static";

                                LabelSAN.Font.Size = Font_Size;
                                if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    LabelSAN.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                                }
                                else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    LabelSAN.Text = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                                }
                                else
                                {
                                    LabelSAN.Text = Server.HtmlDecode(Default_Value);
                                }
                                LabelSAN.Text = Server.HtmlEncode(FunctionClassObj.Emailmasking(TextBox1.Text));
                                LabelSAN.Visible = objVisibility;
                                C1.Controls.Add(LabelSAN);
                                C1.ColumnSpan = Control_Lines;
                                R1.Cells.Add(C1);
                                C1.Controls.Add(LabelSAN);
                                TextBox1.Visible = false;
                            }

                            C1.Controls.Add(TextBox1);
                            R1.Cells.Add(C1);


                        }
                        #endregion

                        #region Html Editor Case 
                        else if (Control_Type == "Html Editor")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            // The AjaxControlToolkit Editor is disabled, rather than made
                            // read-only, when the agent may not edit the field.
                            Editor Editor1 = new Editor();
                            Editor1.ID = Field_Name;

                            if (Agent_Editable == false)
                            {
                                Editor1.Enabled = false;
                            }
                            else
                            {
                                Editor1.Enabled = true;
                            }

                            // Editor width is taken as is, including 0 when Control_Width is
                            // blank, and the height is fixed at 250.
                            Editor1.Width = Control_Width;
                            Editor1.Height = 250;

                            // Stored and default content is HTML-decoded before being loaded into
                            // the editor.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                Editor1.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                Editor1.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString());
                            }
                            else
                            {
                                Editor1.Content = Server.HtmlDecode(Default_Value);
                            }
                            Editor1.Visible = objVisibility;

                            // The editor always gets a fresh cell spanning Control_Lines columns,
                            // whatever the caption alignment.
                            C1 = new TableCell();
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            C1.Controls.Add(Editor1);
                            C1.ColumnSpan = Control_Lines;
                            R1.Cells.Add(C1);
                        }
                        #endregion

                        #region Hyper Link Case
                        else if (Control_Type == "Hyper Link")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            // The link shows Field_Description and carries the field's Remarks as
                            // its CommandArgument for NewLinkButton1_Click. It loads no stored
                            // value, and a non-editable field renders a disabled link.
                            LinkButton1 = new LinkButton();
                            LinkButton1.ID = Field_Name;
                            LinkButton1.Text = Field_Description;

                            LinkButton1.Style["Position"] = "static";

                            if (Agent_Editable == true)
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
                            LinkButton1.CommandArgument = Remarks;

                            C1.Controls.Add(LinkButton1);
                            R1.Cells.Add(C1);

                        }
                        #endregion

                        #region Label Case
                        else if (Control_Type == "Label")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }

                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            // Label fields display stored text read-only, with the field name as
                            // ID, and get no validator even when Allow_Null is false.
                            LabelSAN = new Label();

                            LabelSAN.ID = Field_Name;
                            LabelSAN.Style["Position"] = "Static";
                            LabelSAN.Font.Size = Font_Size;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // Decoding before encoding keeps text that was stored already
                                // encoded from being encoded twice: a stored "&amp;" decodes to
                                // "&" and renders as "&amp;", the same as a stored "&".
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessMaster_Act.Rows[0][Field_Name].ToString()));
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(dtProcessLogTemp.Rows[0][Field_Name].ToString()));
                            }
                            else
                            {
                                LabelSAN.Text = Server.HtmlEncode(Server.HtmlDecode(Default_Value));
                            }

                            LabelSAN.Visible = objVisibility;
                            C1.Controls.Add(LabelSAN);
                            C1.ColumnSpan = Control_Lines;
                            R1.Cells.Add(C1);
                        }

                        #endregion

                        #region Text Box Case
                        else if (Control_Type == "Text Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.CssClass = "text_for_textbox";
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            if (Agent_Editable == false)
                            {
                                TextBox1.ReadOnly = true;
                            }
                            else
                            {
                                TextBox1.ReadOnly = false;
                            }
                            // Text boxes use Field_Length as MaxLength; a blank or unparsable
                            // length gives 0, which ASP.NET treats as no limit.
                            TextBox1.MaxLength = Field_Length;
                            TextBox1.Font.Size = Font_Size;
                            if (Control_Width != 0)
                            {
                                TextBox1.Width = Control_Width;
                            }

                            // Control_Lines acts as an option code here. Values 2 and 7 keep a
                            // single line and attach scripts, and any other value above 1 makes a
                            // multi-line box with that many rows; for example, 4 gives a 4-row
                            // text area.
                            if (Control_Lines > 1 && Control_Lines != 2 && Control_Lines != 7)
                            {
                                TextBox1.TextMode = TextBoxMode.MultiLine;
                                TextBox1.Rows = Control_Lines;
                            }
                            // Option 2 attaches the field's Java_Script as the client onchange
                            // handler.
                            if (Control_Lines == 2)
                            {
                                TextBox1.Attributes.Add("onchange", dtLogArr.Rows[j]["Java_Script"].ToString());
                            }
                            else if (Control_Lines == 7)
                            {
                                // Option 7 attaches a keypress handler: AutoComplete(this) when
                                // Java_Script is empty, the field's own script otherwise.
                                if (dtLogArr.Rows[j]["Java_Script"].ToString() == "")
                                {
                                    TextBox1.Attributes.Add("onkeypress", "AutoComplete(this)");
                                }
                                else
                                {
                                    TextBox1.Attributes.Add("onkeypress", dtLogArr.Rows[j]["Java_Script"].ToString());
                                }
                                // For option 7, a Combo_Value of the form Parent#rest puts the
                                // part before the first # into a parentControl attribute, so
                                // "Parent#rest" renders parentControl="Parent".
                                if (Combo_Value.Contains("#"))
                                {
                                    string[] spl_Val = Combo_Value.Split('#');
                                    TextBox1.Attributes.Add("parentControl", spl_Val[0]);
                                }
                            }
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                TextBox1.Text = Default_Value;
                            }
                            TextBox1.Visible = objVisibility;
                            C1.Controls.Add(TextBox1);
                            R1.Cells.Add(C1);

                        }
                        #endregion

                        #region Combo Box Case
                        else if (Control_Type == "Combo Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }

                            
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = Field_Name;
                            DropDownList1.CssClass = "text_for_dropdown";
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.AppendDataBoundItems = true;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            if (Control_Width != 0)
                            {
                                DropDownList1.Width = Control_Width;
                            }
                            DropDownList1.Enabled = Agent_Editable;
                            DropDownList1.Font.Size = Font_Size;


                            // Option codes for dropdowns: 2 posts back on every change to
                            // DropDownList1_SelectedIndexChanged, while 3 runs the field's
                            // Java_Script in the browser instead.
                            if (Control_Lines == 2)
                            {
                                DropDownList1.SelectedIndexChanged += new EventHandler(DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }

                            if (Control_Lines == 3)
                            {
                                DropDownList1.Attributes.Add("onchange", dtLogArr.Rows[j]["Java_Script"].ToString());
                            }

                            // The stored value is picked as for text boxes. An empty result then
                            // falls back to Default_Value, and the value is trimmed before being
                            // matched against the items.
                            string strSelectedValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                strSelectedValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                strSelectedValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                strSelectedValue = Default_Value;
                            }

                            if (string.IsNullOrEmpty(strSelectedValue))
                            {
                                strSelectedValue = Default_Value;
                            }
                            strSelectedValue = strSelectedValue.Trim();

                            bool ItemPositionStatus = false;
                            // Database-bound lists treat Combo_Value as text for BindDropDown. It
                            // is first rewritten in two optional steps: @@Name@@ tokens become
                            // quoted values, then a Parent#text form is reduced to its text part
                            // with [Condition] filled in.
                            if (By_Other_DB)
                            {
                                if (Combo_Value.Contains("@@"))
                                {
                                    // The lazy pattern takes each shortest run from one @@ to the
                                    // next with at least one character between, so "@@City@@ and
                                    // @@Zone@@" yields two separate tokens. Stripping the @@ marks
                                    // leaves the column or control name.
                                    string pattern = @"@@.*?.@@";
                                    MatchCollection matchlist = Regex.Matches(Combo_Value, pattern);
                                    foreach (Match match in matchlist)
                                    {
                                        try
                                        {
                                            string ControlID = match.Value.Replace("@@", "");

                                            // Each token is replaced by a value in single quotes,
                                            // with embedded quotes doubled. The value comes from
                                            // the loaded master or log row's column of that name,
                                            // with no Log_Id check here. With no row loaded, it
                                            // comes from the page control of that ID: a TextBox's
                                            // text, or else a DropDownList's selected item text.
                                            // Any exception inside, such as a missing column or
                                            // control, is swallowed and leaves the token in the
                                            // text.
                                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                            {
                                                Combo_Value = Combo_Value.Replace(match.Value, ("'" + dtProcessMaster_Act.Rows[0][ControlID].ToString().Replace("'", "''") + "'"));
                                            }
                                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                            {
                                                Combo_Value = Combo_Value.Replace(match.Value, ("'" + dtProcessLogTemp.Rows[0][ControlID].ToString().Replace("'", "''") + "'"));
                                            }
                                            else
                                            {
                                                string obtype = this.Page.FindControl(ControlID).GetType().ToString();
                                                if (obtype == "System.Web.UI.WebControls.TextBox")
                                                {
                                                    TextBox objTextBox = (TextBox)this.Page.FindControl(ControlID);

                                                    if (objTextBox != null)
                                                    {
                                                        Combo_Value = Combo_Value.Replace(match.Value, ("'" + objTextBox.Text.Replace("'", "''") + "'"));
                                                    }
                                                }
                                                else
                                                {
                                                    DropDownList objDropDownList = (DropDownList)this.Page.FindControl(ControlID);
                                                    Combo_Value = Combo_Value.Replace(match.Value, ("'" + objDropDownList.SelectedItem.Text.Replace("'", "''") + "'"));
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }

                                }

                                // In the Parent#text form, the part before the first # names the
                                // parent field. Its value comes from the loaded record's column
                                // when that column exists, and otherwise from Session key Field_
                                // plus that name. Only the second part is kept, with [Condition]
                                // replaced by that value as an N'' literal; for example, parent
                                // value a'b gives N'a''b'.
                                if (Combo_Value.Contains("#"))
                                {
                                    
                                    string[] spilt_value = Combo_Value.Split('#');
                                    string selectedValue = "";
                                    
                                    if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master" && dtProcessMaster_Act.Columns.Contains(spilt_value[0]))
                                    {
                                        selectedValue = dtProcessMaster_Act.Rows[0][spilt_value[0]].ToString();
                                    }
                                    else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && dtProcessLogTemp.Columns.Contains(spilt_value[0]))
                                    {
                                        selectedValue = dtProcessLogTemp.Rows[0][spilt_value[0]].ToString();
                                    }

                                    if (Session["Field_" + spilt_value[0].ToString()] != null && selectedValue=="")
                                    {
                                        selectedValue = Session["Field_" + spilt_value[0].ToString()].ToString();
                                    }

                                    Combo_Value = spilt_value[1].Replace("[Condition]", "N'" + selectedValue.Replace("'", "''") + "'");
                                }

                                // An empty stored value falls back to the Session entry Field_
                                // plus this field's name, for example Session["Field_City"] for a
                                // field named City.
                                if (Session["Field_" + Field_Name] != null && strSelectedValue == "")
                                {
                                    strSelectedValue = Session["Field_" + Field_Name].ToString();
                                }

                                // BindDropDown receives the rewritten Combo_Value;
                                // AppendDataBoundItems, set above, keeps any items already in the
                                // list when binding.
                                BindDropDown(ref DropDownList1, Combo_Value);

                                // The stored value is selected only when an item has that exact
                                // value. Otherwise a non-empty value is appended as a new item and
                                // selected, so a saved answer missing from the current list is
                                // still shown and posted back.
                                if (strSelectedValue != "" && DropDownList1.Items.FindByValue(strSelectedValue) != null)
                                {
                                    DropDownList1.SelectedValue = strSelectedValue;
                                }

                                // ItemPositionStatus records whether the dropdown now shows the
                                // stored value. It stays false only when the stored value is empty
                                // and the current selection differs from it.
                                if (DropDownList1.SelectedValue == strSelectedValue)
                                {
                                    ItemPositionStatus = true;
                                }
                                else if (strSelectedValue != "" && ItemPositionStatus == false)
                                {
                                    DropDownList1.Items.Add(strSelectedValue.Trim());
                                    ItemPositionStatus = true;
                                    DropDownList1.SelectedValue = strSelectedValue.Trim();                                    
                                }
                            }
                            else
                            {
                                // Static lists split Combo_Value on commas and trim each item,
                                // behind a leading "--Select--" item with an empty value; for
                                // example, "Hot, Cold" gives --Select--, Hot, Cold.
                                string[] spilt_value = Combo_Value.Split(',');
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";
                                foreach (string item in spilt_value)
                                {
                                    DropDownList1.Items.Add(item.Trim());
                                }                                

                                // A matching item is selected; otherwise a non-empty stored value
                                // is appended and selected, as in the database branch. Matching
                                // here compares against the split parts as they stand, before
                                // trimming.
                                foreach (string item in spilt_value)
                                {
                                    if (strSelectedValue == item)
                                    {
                                        DropDownList1.SelectedValue = strSelectedValue;
                                        ItemPositionStatus = true;
                                        break;
                                    }
                                }
                                if (strSelectedValue != "" && ItemPositionStatus == false)
                                {
                                    DropDownList1.Items.Add(strSelectedValue.Trim());
                                    ItemPositionStatus = true;
                                    DropDownList1.SelectedValue = strSelectedValue.Trim();
                                }
                            }

                            DropDownList1.Visible = objVisibility;
                            C1.Controls.Add(DropDownList1);
                            // When the stored value was neither matched nor appended, a label with
                            // its HTML-encoded text is placed beside the dropdown. In the
                            // static-list branch this happens only for an empty stored value, so
                            // the label is blank there.
                            if (ItemPositionStatus == false)
                            {
                                LabelSAN = new Label();
                                LabelSAN.ID = "lblstrSelectedValue" + Field_Name;
                                LabelSAN.Text = Server.HtmlEncode(strSelectedValue);
                                C1.Controls.Add(LabelSAN);
                            }
                            R1.Cells.Add(C1);
                        }
                        #endregion

                        #region List Box Case
                        else if (Control_Type == "List Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            ListBox1 = new ListBox();
                            ListBox1.ID = Field_Name;
                            ListBox1.CssClass = "Control_Round";
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Enabled = Agent_Editable;
                            ListBox1.Font.Size = Font_Size;
                            // List boxes allow multiple selection and always attach the field's
                            // Java_Script as onchange, with no option code involved.
                            ListBox1.SelectionMode = ListSelectionMode.Multiple;
                            ListBox1.Attributes.Add("onchange", dtLogArr.Rows[j]["Java_Script"].ToString());

                            string strSelectedValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                strSelectedValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                strSelectedValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                strSelectedValue = Default_Value;
                            }

                            // Items come from BindListBox with Combo_Value for database lists, or
                            // from the comma-split Combo_Value, untrimmed, otherwise. In both
                            // cases the stored value is handed to SelectListBoxWithCommaSeperated
                            // to mark the chosen items.
                            if (By_Other_DB)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, strSelectedValue);
                            }
                            else
                            {
                                string[] spilt_value = Combo_Value.Split(',');
                                foreach (string item in spilt_value)
                                {
                                    ListBox1.Items.Add(item);
                                }
                                
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, strSelectedValue);
                            }

                            ListBox1.Visible = objVisibility;
                            C1.Controls.Add(ListBox1);
                            R1.Cells.Add(C1);
                        }
                        #endregion

                        #region Radio Button Case
                        else if (Control_Type == "Radio Button")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = Field_Name;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Enabled = Agent_Editable;
                            RadioButtonList1.Font.Size = Font_Size;
                            // Option code 2 lays the radio items out horizontally; other values
                            // keep the default vertical layout.
                            if (Control_Lines == 2)
                            {
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            }
                            
                            // Items are the comma-split parts of Combo_Value, untrimmed, so "A,B"
                            // gives two buttons, A and B.
                            string[] spilt_value = Combo_Value.Split(',');
                            foreach (string item in spilt_value)
                            {
                                RadioButtonList1.Items.Add(item);
                            }

                            string strSelectedValue = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                strSelectedValue = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                strSelectedValue = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                            }
                            else
                            {
                                strSelectedValue = Default_Value;
                            }

                            // The stored value is selected only on an exact match with one of
                            // those parts; otherwise no button starts selected.
                            foreach (string item in spilt_value)
                            {
                                if (strSelectedValue == item)
                                {
                                    RadioButtonList1.SelectedValue = strSelectedValue;
                                    break;
                                }
                            }

                            RadioButtonList1.Visible = objVisibility;
                            C1.Controls.Add(RadioButtonList1);
                            R1.Cells.Add(C1);
                        }
                        #endregion

                        #region Check Box Case
                        else if (Control_Type == "Check Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }
                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Enabled = Agent_Editable;
                            CheckBox1.Font.Size = Font_Size;

                            // Stored text must read True or False for Convert.ToBoolean, and an
                            // empty value leaves the box unchecked. Log rows are used here without
                            // the Log_Id check the other types make. A Default_Value of "1" or "0"
                            // applies only when no row is loaded, and any other default leaves the
                            // box unchecked.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (!string.IsNullOrEmpty(dtProcessMaster_Act.Rows[0][Field_Name].ToString()))
                                {
                                    CheckBox1.Checked = System.Convert.ToBoolean(dtProcessMaster_Act.Rows[0][Field_Name].ToString());
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (!string.IsNullOrEmpty(dtProcessLogTemp.Rows[0][Field_Name].ToString()))
                                {
                                    CheckBox1.Checked = System.Convert.ToBoolean(dtProcessLogTemp.Rows[0][Field_Name].ToString());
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

                            CheckBox1.Visible = objVisibility;
                            C1.Controls.Add(CheckBox1);
                            R1.Cells.Add(C1);
                        }
                        #endregion

                        #region I-Frame Case
                        else if (Control_Type == "I-Frame")
                        {

                            // The iframe's ID is the field description, and its URL is the Remarks
                            // text with @name@ tokens replaced.
                            myFrame = new HtmlGenericControl("iframe");
                            myFrame.ID = Field_Description;

                            // @file_name@ is looked up through the process's
                            // Campaign_<pid>_Mapping and File_<pid>_Master tables for the current
                            // SrNo; a non-numeric SrNo label becomes 0 through StringToInt.
                            string Url_X = Remarks.Replace("@file_name@", FunctionClassObj.ExecuteScalarString("SELECT File_Name FROM Campaign_" + lblprocessid.Text + "_Mapping c1 JOIN File_" + lblprocessid.Text + "_Master on File_" + lblprocessid.Text + "_Master.File_Id = c1.File_Id WHERE SrNo = " + FunctionClassObj.StringToInt(lblSrNo.Text) + ""));

                            // The DID number for the agent's extension is also written into the
                            // DID_No label, so building an I-Frame field refreshes that label as a
                            // side effect.
                            DID_No.Text=FunctionClassObj.ExecuteScalarString("SELECT DID_No FROM Admin_Extention_Master WHERE Extention_No = '"+txtExtensionNo.Text.Replace("'", "''")+"'");                            

                            Url_X = Url_X.Replace("@did_no@", DID_No.Text);
                            Url_X = Url_X.Replace("@crm_unique_id@", lblCRM_Unique_ID.Text);
                            Url_X = Url_X.Replace("@campaign_id@", lblCampaignId.Text);
                            Url_X = Url_X.Replace("@master_id@", Master_Id.Text);
                            // @agent_name@ reads Session["Agent_Name"], which must be set or the
                            // ToString call throws.
                            Url_X = Url_X.Replace("@agent_name@", Session["Agent_Name"].ToString());
                            Url_X = Url_X.Replace("@extno@", txtExtensionNo.Text);
                            // @lastivdigit@ and @rec_file_name@ come from the same extension row;
                            // the CASE turns an empty recording name into NULL.
                            Url_X = Url_X.Replace("@lastivdigit@", FunctionClassObj.ExecuteScalarString("SELECT LastIVRDigit FROM Admin_Extention_Master WHERE Extention_No = '"+txtExtensionNo.Text.Replace("'", "''")+"'"));
                            Url_X = Url_X.Replace("@rec_file_name@", FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN rec_file_name END FROM Admin_Extention_Master WHERE Extention_No = '"+txtExtensionNo.Text.Replace("'", "''")+"'"));
                            // @calltype@ becomes IB when lblCallBack reads Incoming, and OB for
                            // anything else.
                            Url_X = Url_X.Replace("@calltype@", lblCallBack.Text == "Incoming" ? "IB" : "OB");

                            // On a master build, any remaining @ColumnName@ token is replaced by
                            // that column's value from the loaded record; for example, @Mobile@
                            // takes the Mobile column. These replacements run after the fixed
                            // tokens, so a column named like a fixed token does not override it.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                for (int i = 0; i < dtProcessMaster_Act.Columns.Count; i++)
                                {
                                    

                                    Url_X = Url_X.Replace("@" + dtProcessMaster_Act.Columns[i].ColumnName + "@", dtProcessMaster_Act.Rows[0][dtProcessMaster_Act.Columns[i]].ToString());
                                }
                            }

                            myFrame.Attributes.Add("src", Url_X);
                            myFrame.Attributes.Add("Width", "100%");
                            myFrame.Attributes.Add("frameborder", "0.5");
                            // Control_Width is reused as the frame height in pixels, 500 when it
                            // is 0, while the width is always 100%.
                            if (Control_Width == 0)
                            {
                                myFrame.Attributes.Add("Height", "500");
                            }
                            else
                            {
                                myFrame.Attributes.Add("Height", Control_Width.ToString());
                            }

                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }

                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            // The frame itself goes into PlaceHolderIframe, not into the table,
                            // which only gets an empty cell spanning Control_Lines columns.
                            // UpdatePanel1 is tagged with the iframeVisible class.
                            UpdatePanel1.Attributes.Add("class", "iframeVisible");
                            C1.ColumnSpan = Control_Lines;
                            R1.Cells.Add(C1);
                            PlaceHolderIframe.Controls.Add(myFrame);
                        }
                        #endregion

                        #region Date Picker Case
                        else if (Control_Type == "Date Time Picker")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                C1 = new TableCell();
                            }


                            C1.HorizontalAlign = HorizontalAlign.Left;
                            C1.VerticalAlign = VerticalAlign.Top;
                            TextBox1 = new TextBox();
                            TextBox1.ID = Field_Name;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.ReadOnly = !Agent_Editable;
                            // Date Time fields get a narrow 80-pixel box plus hour and minute
                            // dropdowns; plain date fields get the box alone.
                            if (Field_Type == "Date Time")
                            {
                                TextBox1.Width = 80;
                            }

                            if (Control_Lines == 2)
                            {
                                TextBox1.Attributes.Add("onchange", dtLogArr.Rows[j]["Java_Script"].ToString());
                            }
                            TextBox1.Font.Size = Font_Size;
                            // hh and mm default to 00, so a missing or unreadable time preselects
                            // 00 in both dropdowns.
                            String hh = "00", mm = "00";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][Field_Name].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    // Only the first 10 characters are taken as the date part, cut
                                    // at the first space, which copes with short forms such as
                                    // M/d/yyyy followed by a time. The stored value must be at
                                    // least 10 characters long for Substring.
                                    String _d = dtProcessMaster_Act.Rows[0][Field_Name].ToString().Substring(0, 10);
                                    if (_d.IndexOf(' ') > 0)
                                    {
                                        _d = _d.Substring(0, _d.IndexOf(' '));
                                    }
                                    string[] d = new string[3];
                                    // The first two slash-separated parts are swapped, turning
                                    // MM/dd/yyyy into dd/MM/yyyy, the format the calendar extender
                                    // below uses. The date part must contain at least two slashes.
                                    d = _d.Split('/');
                                    TextBox1.Text = d[1] + "/" + d[0] + "/" + d[2];
                                    // For Date Time fields the full value is split on spaces. The
                                    // second part is the clock time, split on colons, and a third
                                    // part, when present, is AM or PM.
                                    if (Field_Type == "Date Time")
                                    {
                                        _d = dtProcessMaster_Act.Rows[0][Field_Name].ToString();
                                        if (_d.IndexOf(' ') > 0)
                                        {
                                            String[] t1 = _d.Split(' ');
                                            if (t1.Length > 1)
                                            {
                                                String[] t2 = t1[1].Split(':');
                                                if (t2.Length > 1)
                                                {
                                                    // 12-hour times become 24-hour. PM takes the hour
                                                    // modulo 12 plus 12, so 3:05 PM gives 15 and 12:40
                                                    // PM gives 12. AM takes the hour modulo 12, so 12:10
                                                    // AM gives 00 and 9:15 AM gives 09.
                                                    if (t1.Length == 3)
                                                    {
                                                        if (t1[2] == "PM")
                                                        {
                                                            t2[0] = (FunctionClassObj.StringToInt(t2[0]) % 12 + 12).ToString();
                                                        }
                                                        else
                                                        {
                                                            t2[0] = (FunctionClassObj.StringToInt(t2[0]) % 12).ToString("00");
                                                        }
                                                    }
                                                    hh = t2[0];
                                                    mm = t2[1];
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
                                    String _d = dtProcessLogTemp.Rows[0][Field_Name].ToString().Substring(0, 10);
                                    if (_d.IndexOf(' ') > 0)
                                    {
                                        _d = _d.Substring(0, _d.IndexOf(' '));
                                    }
                                    string[] d = new string[3];
                                    d = _d.Split('/');
                                    TextBox1.Text = d[1] + "/" + d[0] + "/" + d[2];
                                    if (Field_Type == "Date Time")
                                    {
                                        _d = dtProcessLogTemp.Rows[0][Field_Name].ToString();
                                        if (_d.IndexOf(' ') > 0)
                                        {
                                            String[] t1 = _d.Split(' ');
                                            if (t1.Length > 1)
                                            {
                                                String[] t2 = t1[1].Split(':');
                                                if (t2.Length > 1)
                                                {
                                                    if (t1.Length == 3)
                                                    {
                                                        // The log branch does the same conversion in one
                                                        // expression, formatted to two digits. It also pads
                                                        // a one-digit hour from a 24-hour value, so 7:30:00
                                                        // gives hour 07.
                                                        t2[0] = (FunctionClassObj.StringToInt(t2[0]) % 12 + (t1[2] == "PM" ? 12 : 0)).ToString("00");
                                                    }
                                                    else if (t2[0].Length == 1)
                                                    {
                                                        t2[0] = "0" + t2[0];
                                                    }
                                                    hh = t2[0];
                                                    mm = t2[1];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (Default_Value != "")
                            {
                                // A default date is swapped the same way, but no time is taken
                                // from it, and it must contain two slashes.
                                string[] d = new string[3];
                                d = Default_Value.Split('/');
                                TextBox1.Text = d[1] + "/" + d[0] + "/" + d[2];
                            }
                            TextBox1.Visible = objVisibility;
                            C1.Controls.Add(TextBox1);
                            if (Field_Type == "Date Time")
                            {
                                DropDownList1 = new DropDownList();

                                DropDownList1.ID = "HH_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Enabled = Agent_Editable;
                                DropDownList1.Font.Size = Font_Size;
                                // Hour items run 00 to 23 and minute items 00 to 59, all
                                // zero-padded to two digits like the hh and mm values they are
                                // matched with.
                                for (int i = 0; i < 24; i++)
                                {
                                    if (i < 10)
                                    {
                                        DropDownList1.Items.Add("0" + i.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(i.ToString());
                                    }
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, hh);
                                DropDownList1.Visible = objVisibility;
                                C1.Controls.Add(DropDownList1);

                                DropDownList1 = new DropDownList();

                                DropDownList1.ID = "MM_" + Field_Name;
                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.BorderStyle = BorderStyle.Solid;
                                DropDownList1.BorderWidth = 1;
                                DropDownList1.Enabled = Agent_Editable;
                                DropDownList1.Font.Size = Font_Size;
                                for (int i = 0; i < 60; i++)
                                {
                                    if (i < 10)
                                    {
                                        DropDownList1.Items.Add("0" + i.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(i.ToString());
                                    }
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, mm);
                                DropDownList1.Visible = objVisibility;
                                C1.Controls.Add(DropDownList1);
                            }
                            // The calendar popup is added only for editable fields. It goes into
                            // UpdatePanel1's content template and finds the text box by its ID,
                            // Field_Name.
                            if (Agent_Editable)
                            {
                                CalendarExtender Calender1 = new CalendarExtender();
                                Calender1.ID = "Calender_" + Field_Name;
                                Calender1.Enabled = true;
                                Calender1.Format = "dd/MM/yyyy";
                                Calender1.TargetControlID = Field_Name;
                                UpdatePanel1.ContentTemplateContainer.Controls.Add(Calender1);
                            }
                            R1.Cells.Add(C1);
                        }
                        #endregion
                        #endregion
                        #region Requried
                        // Required fields get a RequiredFieldValidator on the control with ID
                        // Field_Name, plus a callout extender that shows its message; display-only
                        // Label, Hyper Link and I-Frame types are left out. Both are placed in the
                        // field's control cell C1.
                        if (Allow_NULL == false && Control_Type != "Label" && Control_Type != "Hyper Link" && Control_Type != "I-Frame")
                        {
                            
                            RequiredFieldValidator RequiredFieldValidator1 = new RequiredFieldValidator();
                            ValidatorCalloutExtender ValidatorCalloutExtender1 = new ValidatorCalloutExtender();

                            RequiredFieldValidator1.ID = "rfv_" + Field_Name;
                            RequiredFieldValidator1.ControlToValidate = Field_Name;
                            RequiredFieldValidator1.ErrorMessage = Field_Description + " required !";
                            RequiredFieldValidator1.Style.Add("color", "red");
                            RequiredFieldValidator1.Text = "*";

                            // Only buttons that trigger the "save" validation group enforce these
                            // required fields; postbacks from other groups skip them.
                            RequiredFieldValidator1.ValidationGroup = "save";

                            RequiredFieldValidator1.SetFocusOnError = true;

                            ValidatorCalloutExtender1.ID = "vce_" + Field_Name;
                            ValidatorCalloutExtender1.TargetControlID = "rfv_" + Field_Name;

                            C1.Controls.Add(RequiredFieldValidator1);
                            C1.Controls.Add(ValidatorCalloutExtender1);
                            R1.Cells.Add(C1);
                            R1.Controls.Add(C1);
                        }
                        #endregion
                    }
                    // R2 is added before R1 in every pass, so top captions appear directly above
                    // their controls; with left captions, R2 stays empty.
                    T1.Rows.Add(R2);
                    T1.Rows.Add(R1);
                    
                    // The window moves forward by l, with its end capped at the field count; in
                    // the 7-field, 3-column example, End_Row goes 3, 6, then 7.
                    Start_Row += l;
                    if (End_Row + l <= dtLogArr.Rows.Count)
                    {
                        End_Row += l;
                    }
                    else
                    {
                        End_Row = dtLogArr.Rows.Count;
                    }
                    
                }
            }
            // The group's table is appended whether or not it received any rows.
            paraPlaceHolder.Controls.Add(T1);
        } //End For Loop
    }
}
