/*
 * Builds a call screen's data-entry form in code from field-definition rows. GetTableFields reads
 * one heading row per group, from Process_Master (cached in ViewState) or Process_Log joined to
 * GroupName, and picks that group's field rows out of paraDT in Order_No order. It lays each group
 * out as a section holding row divs of up to l fields. Each field's Field_Type or Control_Type
 * chooses the control to build. The value comes from dtProcessMaster_Act for "Master",
 * dtProcessLogTemp for "Log", or else Default_Value. Controls reuse shared page fields (TextBox1,
 * DropDownList1, LabelSAN and others) and wire page event handlers, so this must run on each
 * request whose postbacks they serve.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Web.Mail;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

public partial class CallTransfer : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// tableName picks the heading query, paraDT holds the field definitions, and tableType
    /// ("Master" or "Log") picks the record that prefills values. CallStatusType turns on
    /// Call_Status filtering for log fields, and Heading_Text_Align "Left" versus any other value
    /// changes how captions are placed. The incoming l is overwritten for every group, so its value
    /// at the call is not used. Every section is appended to paraPlaceHolder in the order of the
    /// heading rows.
    /// </summary>
    public void GetTableFields(String tableName, PlaceHolder paraPlaceHolder, DataTable paraDT, string tableType, int l, Boolean CallStatusType, int Font_Size, String Heading_Text_Align)
    {
        // The iframe update panel is hidden only for a master build whose definitions contain no
        // I-Frame row. Nothing in this method sets it visible again, so an earlier hide stays in
        // effect for this request.
        if (FunctionClassObj.FilterRecords(paraDT, "Control_Type='I-Frame'").Rows.Count <= 0 && tableType == "Master")
        {
            UpdatePanelIframe.Visible = false;
        }
        int row, strComboValue_Count;
        //Create inner DIV
        HtmlGenericControl htmlGenericControlSAN_Title, htmlGenericControlSAN, htmlGenericControlSAN_Cols, htmlGenericControlSAN_GroupTitleDiv;
        // Starts empty so that a tableName other than the two handled below yields no heading
        // rows, and the group loop then adds nothing to the placeholder.
        DataTable dt_SAN_Grp_Title = new DataTable();
        if (tableName == "Process_Master")
        {
            // Master headings are queried once and then read back from ViewState on later
            // postbacks of the same page. Changes to GroupName or Process_Master made after the
            // first load are not seen until that ViewState entry is cleared.
            if (ViewState["Process_Master"] != null)
            {
                dt_SAN_Grp_Title = (DataTable)ViewState["Process_Master"];
            }
            else
            {
                // DISTINCT turns the many field rows of a group into heading rows, and
                // Default_Open is renamed G_Open. Group_Name is the first column, which the code
                // below reads by index 0. The process id is passed through StringToInt before it
                // is put into the query text.
                dt_SAN_Grp_Title = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,Combobox_Values,Validation_Value,Default_Open G_Open,GroupName.Field_Name,No_Of_Column,Show_heading FROM " + tableName + " WITH(NOLOCK) LEFT JOIN GroupName WITH(NOLOCK) ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE " + tableName + ".Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text));
                ViewState["Process_Master"] = dt_SAN_Grp_Title;
            }
        }
        else if (tableName == "Process_Log")
        {
            // Log headings are queried on every call and get G_Open forced to 'Yes' and an empty
            // Field_Name. This keeps log groups always open and means they never get the group
            // dropdown that master groups can have.
            dt_SAN_Grp_Title = FunctionClassObj.GetData("SELECT DISTINCT " + tableName + ".Group_Name,No_Of_Column,Show_heading ,'Yes' G_Open,'' Field_Name FROM " + tableName + " WITH(NOLOCK) LEFT JOIN GroupName WITH(NOLOCK) ON GroupName.Group_Name =  " + tableName + ".Group_Name AND GroupName.Pid = " + tableName + ".Pid WHERE " + tableName + ".Pid = " + FunctionClassObj.StringToInt(lblprocessid.Text));
            ViewState["Process_Log"] = dt_SAN_Grp_Title;
        }
        //Loop for Group Name
        for (int a = 0; a < dt_SAN_Grp_Title.Rows.Count; a++)
        {
            // Column count per group: it defaults to 1 and takes No_Of_Column only when that
            // parses to a positive number. For example, No_Of_Column 3 gives l = 3, while 0 or a
            // negative value keeps 1, which also keeps the divisions below away from zero.
            l = 1;
            if (FunctionClassObj.StringToInt(dt_SAN_Grp_Title.Rows[a]["No_Of_Column"].ToString()) > 0)
            {
                l = FunctionClassObj.StringToInt(dt_SAN_Grp_Title.Rows[a]["No_Of_Column"].ToString());
            }

            htmlGenericControlSAN_Title = new HtmlGenericControl("section");
            htmlGenericControlSAN_Title.Attributes.Add("class", GetControlCss("MainDivCss"));
            // The section ID is built from the group name with spaces and dots removed, plus the
            // table name. For example, "Customer Info." on Process_Master gives
            // "SANTableCustomerInfo_Process_Master".
            if (dt_SAN_Grp_Title.Rows[a]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") != "")
            {
                htmlGenericControlSAN_Title.ID = "SANTable" + dt_SAN_Grp_Title.Rows[a]["Group_Name"].ToString().Replace(" ", "").Replace(".", "") + "_" + tableName;
            }
            else
            {
                // A name made only of spaces and dots strips to nothing. That case falls back to
                // the table name plus RandomNo(), so the section ID need not be the same from one
                // request to the next.
                htmlGenericControlSAN_Title.ID = "SANTable" + tableName + RandomNo();
            }
            DataTable dt_SAN_Grp = new DataTable();

            // Four filter cases, checked in order. (1) Log build with call-status filtering and no
            // status picked: only fields with Call_Status '0'. (2) Status picked and group "0":
            // every group "0" field. (3) Status picked: fields with Call_Status '0' or the picked
            // value, e.g. IN('0','Busy'). (4) Otherwise: all fields of the group. The group name
            // is placed inside quotes in the filter text.
            if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue == "--Select--")
            {
                dt_SAN_Grp = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt_SAN_Grp_Title.Rows[a][0].ToString() + "' AND Call_Status = '0'", "Order_No");
            }
            else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--" && dt_SAN_Grp_Title.Rows[a][0].ToString() == "0")
            {
                dt_SAN_Grp = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '0'", "Order_No");
            }
            else if (tableName == "Process_Log" && CallStatusType != false && ddlCallStatus.SelectedValue != "--Select--")
            {
                dt_SAN_Grp = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt_SAN_Grp_Title.Rows[a][0].ToString() + "' AND Call_Status IN('0', '" + ddlCallStatus.SelectedValue + "')", "Order_No");
            }
            else
            {
                dt_SAN_Grp = FunctionClassObj.FilterRecords(paraDT, "Group_Name = '" + dt_SAN_Grp_Title.Rows[a][0].ToString() + "'", "Order_No");
            }

            // A group with no matching fields skips all building below, but its empty section is
            // still added to the placeholder after this block.
            if (dt_SAN_Grp.Rows.Count > 0)
            {
                htmlGenericControlSAN_GroupTitleDiv = new HtmlGenericControl("div");
                htmlGenericControlSAN_GroupTitleDiv.Attributes.Add("class", "row");
                htmlGenericControlSAN_GroupTitleDiv.Style["BORDER-BOTTOM"] = "#006699 1px solid";
                htmlGenericControlSAN_GroupTitleDiv.Style["WIDTH"] = "100%";
                HtmlGenericControl htmlGenericControlSAN_Grp = new HtmlGenericControl("div");

                // A heading bar is drawn only for a real group (not the "0" group) whose
                // Show_heading converts to true. The "0" group and hidden headings take the blank
                // branch further down.
                if (dt_SAN_Grp_Title.Rows[a][0].ToString() != "0" && FunctionClassObj.StringToBoolean(dt_SAN_Grp_Title.Rows[a]["Show_heading"].ToString()))
                {
                    if (tableName == "Process_Master")
                    {
                        // Master groups get a toggle button whose ID is the group name without
                        // spaces and whose tooltip is the full name. It shows "-" when the group
                        // is open (G_Open "Yes") and "+" when closed, and a click posts back to
                        // ButtonGroup_Click.
                        Button1 = new Button();
                        Button1.Attributes.Add("class", GetControlCss("GroupBtn"));
                        Button1.ID = dt_SAN_Grp_Title.Rows[a]["Group_Name"].ToString().Replace(" ", "");
                        Button1.ToolTip = dt_SAN_Grp_Title.Rows[a][0].ToString();
                        if (dt_SAN_Grp_Title.Rows[a]["G_Open"].ToString() == "Yes")
                        {
                            Button1.Text = "-";
                        }
                        else
                        {
                            Button1.Text = "+";
                        }
                        Button1.Click += (ButtonGroup_Click);
                        htmlGenericControlSAN_Grp.Controls.Add(Button1);
                    }

                    //Creating Title for each Group Name
                    LabelSAN = new HtmlGenericControl("label");
                    if (FunctionClassObj.StringToBoolean(dt_SAN_Grp_Title.Rows[a]["Show_heading"].ToString()))
                    {
                        // The caption's ID keeps the group name exactly as stored. Its text is the
                        // group name wrapped in red bold markup and padded with non-breaking
                        // spaces.
                        LabelSAN.ID = "SAN_GP_lbl" + dt_SAN_Grp_Title.Rows[a]["Group_Name"].ToString();
                        LabelSAN.InnerHtml = "&nbsp;&nbsp;<font color=red class='font-weight-bold'>" + dt_SAN_Grp_Title.Rows[a][0].ToString() + "</font>&nbsp;&nbsp;&nbsp;&nbsp;";
                    }
                    htmlGenericControlSAN_Grp.Attributes.Add("class", GetControlCss("GroupDivCss"));
                    htmlGenericControlSAN_Grp.Controls.Add(LabelSAN);
                    // A group-level dropdown is built only for master headings that carry both a
                    // Field_Name and Combobox_Values. Its tooltip holds Validation_Value, which
                    // the same heading values use later to decide whether the group's fields are
                    // shown.
                    if (tableName == "Process_Master" && !string.IsNullOrEmpty(dt_SAN_Grp_Title.Rows[a]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dt_SAN_Grp_Title.Rows[a]["Combobox_Values"].ToString()))
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = "ddl" + dt_SAN_Grp_Title.Rows[a]["Group_Name"].ToString().Replace(" ", "");
                        DropDownList1.CssClass = GetControlCss("GroupDropDown");
                        DropDownList1.ToolTip = dt_SAN_Grp_Title.Rows[a]["Validation_Value"].ToString();
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Enabled = true;
                        DropDownList1.Font.Size = Font_Size;
                        //Combobox_Values
                        string[] strComboValue = dt_SAN_Grp_Title.Rows[a]["Combobox_Values"].ToString().Split(',');
                        // The first item reads "Select" and has an empty value, followed by each
                        // comma-separated choice trimmed. For example, "Yes, No" gives the items
                        // Select(""), Yes, No.
                        DropDownList1.Items.Add("Select");
                        DropDownList1.Items[0].Value = "";

                        foreach (string strValue in strComboValue)
                        {
                            DropDownList1.Items.Add(strValue.Trim());
                        }
                        // The current choice comes from the master record's column "SAN_" plus the
                        // heading's Field_Name. This column must exist in dtProcessMaster_Act
                        // whenever a record row is loaded. Changing the choice posts back at once
                        // to Combobox_Values_SelectedIndexChanged.
                        if (dtProcessMaster_Act.Rows.Count > 0)
                        {
                            FunctionClassObj.SelectValue(ref DropDownList1, dtProcessMaster_Act.Rows[0]["SAN_" + dt_SAN_Grp_Title.Rows[a]["Field_Name"].ToString()].ToString());
                        }

                        DropDownList1.SelectedIndexChanged += (Combobox_Values_SelectedIndexChanged);
                        DropDownList1.AutoPostBack = true;
                        htmlGenericControlSAN_Grp.Controls.Add(DropDownList1);
                    }
                }
                else
                {
                    // Groups without a heading get a group div holding only an empty red font tag,
                    // so the section still starts with a first child.
                    htmlGenericControlSAN_Grp.InnerHtml = "<font color=red> </font>";
                    htmlGenericControlSAN_Grp.Attributes.Add("Style", "font-style:true;text-align:left");
                }

                //Creating related fields under Group Name as per No. of Columns
                htmlGenericControlSAN_Title.Controls.Add(htmlGenericControlSAN_Grp);

                // Number of row divs is the ceiling of fields / l. For example, 7 fields with l =
                // 3 gives 7/3 = 2 with remainder 1, so 3 rows.
                strComboValue_Count = dt_SAN_Grp.Rows.Count / l;
                if (dt_SAN_Grp.Rows.Count % l != 0)
                {
                    strComboValue_Count = strComboValue_Count + 1;
                }

                int Start = 0;
                int End;

                // The first window covers fields [0, End), where End is the smaller of l and the
                // field count. With 2 fields and l = 3, End is 2.
                if (dt_SAN_Grp.Rows.Count < l)
                {
                    End = dt_SAN_Grp.Rows.Count;
                }
                else
                {
                    End = l;
                }

                // Each pass builds one row div and fills it with the fields from Start up to End.
                // The window is moved forward at the end of the pass.
                for (int R = 0; R < strComboValue_Count; R++)
                {
                    htmlGenericControlSAN_Cols = new HtmlGenericControl("div");
                    for (row = Start; row < End; row++)
                    {
                        // The row's class is computed from the group name with fixed size
                        // arguments 14 and 14, so every field in the row asks for the same value.
                        htmlGenericControlSAN_Cols.Attributes.Add("class", getCssForControlDiv(14, 14, dt_SAN_Grp.Rows[row]["Group_Name"].ToString(), "GroupDiv"));

                        string strControlHelp = string.Empty;
                        // Remarks does several jobs: caption text when present, the URL template
                        // for I-Frame fields, and the command argument for Hyper Link fields.
                        strControlHelp = dt_SAN_Grp.Rows[row]["Remarks"].ToString();
                        String strHeaderText = dt_SAN_Grp.Rows[row]["Field_Description"].ToString();
                        String strVarType = dt_SAN_Grp.Rows[row]["Field_Type"].ToString();
                        String strFieldName = dt_SAN_Grp.Rows[row]["Field_Name"].ToString();
                        String strControlType = dt_SAN_Grp.Rows[row]["Control_Type"].ToString();
                        if (CallStatusType)
                        {
                            dt_SAN_Grp.Rows[row]["Call_Status"].ToString();
                        }
                        string strCallFollowUp = string.Empty;
                        if (tableType == "Log")
                        {
                            dt_SAN_Grp.Rows[row]["Java_Script"].ToString();
                        }
                        // Control_Width is a pixel width (and the iframe height). Control_Lines
                        // works as a mode number that the branches read differently. Field_Length
                        // becomes the text box MaxLength. Each passes through StringToInt.
                        int strControlWidth = FunctionClassObj.StringToInt(dt_SAN_Grp.Rows[row]["Control_Width"].ToString());
                        int strNoofLines = FunctionClassObj.StringToInt(dt_SAN_Grp.Rows[row]["Control_Lines"].ToString());
                        int strColSpan = FunctionClassObj.StringToInt(dt_SAN_Grp.Rows[row]["Field_Length"].ToString());
                        // Convert.ToBoolean accepts only "True" or "False" text, ignoring case and
                        // surrounding spaces. An empty or other value in Agent_Editable throws a
                        // FormatException and stops the build.
                        bool D_Enabled = System.Convert.ToBoolean(dt_SAN_Grp.Rows[row]["Agent_Editable"].ToString());
                        if (tableName == "Process_Master")
                        {
                            // With edit-once turned on, a master record already marked IsEdited
                            // "True" makes every master field read-only, whatever Agent_Editable
                            // says.
                            if (Allow_Edit_Once_Only.Checked && dtProcessMaster_Act.Rows.Count > 0 && dtProcessMaster_Act.Rows[0]["IsEdited"].ToString() == "True")
                            {
                                D_Enabled = false;
                            }
                        }
                        // Allow_Null false marks the field as required. That adds the red asterisk
                        // to the caption and a required-field validator after the control.
                        bool Allow_Null = System.Convert.ToBoolean(dt_SAN_Grp.Rows[row]["Allow_Null"].ToString());
                        String D_Value = dt_SAN_Grp.Rows[row]["Default_Value"].ToString();
                        String strComboValue = dt_SAN_Grp.Rows[row]["Combo_Value"].ToString();
                        // By_Other_DB decides how Combo_Value is read. True treats it as a query
                        // or formula for combo and list boxes. False treats it as a
                        // comma-separated list of choices.
                        Boolean blnByOtherDB = System.Convert.ToBoolean(dt_SAN_Grp.Rows[row]["By_Other_DB"]);
                        string D_Show = string.Empty;
                        if (tableName == "Process_Master")
                        {
                            // Group_Value applies only to master fields. It names the
                            // group-dropdown choice that a field belongs to, and the visibility
                            // checks below compare against it.
                            D_Show = dt_SAN_Grp.Rows[row]["Group_Value"].ToString();
                        }
                        Boolean blnShow = true;
                        if (D_Show == "Yes")
                        {
                            blnShow = true;
                        }
                        // Every field of a named group that is not open starts hidden. Open groups
                        // and the "0" group skip this and go on to the group-dropdown rules.
                        if (dt_SAN_Grp_Title.Rows[a]["Group_Name"].ToString() != "0" && dt_SAN_Grp_Title.Rows[a]["G_Open"].ToString() != "Yes")
                        {
                            blnShow = false;
                        }
                        else if (tableName == "Process_Master" && !string.IsNullOrEmpty(dt_SAN_Grp_Title.Rows[a]["Field_Name"].ToString()) && !string.IsNullOrEmpty(dt_SAN_Grp_Title.Rows[a]["Combobox_Values"].ToString()))
                        {
                            // Fields of a master group that has a dropdown start visible. They are
                            // hidden when Validation_Value (spaces removed) is not found inside
                            // Combobox_Values, so a Validation_Value that is not a listed choice
                            // hides the whole group.
                            blnShow = true;
                            if (!dt_SAN_Grp_Title.Rows[a]["Combobox_Values"].ToString().Replace(" ", "").Trim().Contains(dt_SAN_Grp_Title.Rows[a]["Validation_Value"].ToString().Replace(" ", "").Trim()))
                            {
                                blnShow = false;
                            }
                            // When the field has a Group_Value and a record exists, the field
                            // shows only if the record's group choice occurs inside
                            // Validation_Value and also equals Group_Value exactly. For example,
                            // with Group_Value "Yes", a record choice "Yes" shows the field and
                            // "No" hides it.
                            if (!string.IsNullOrEmpty(D_Show) && dtProcessMaster_Act.Rows.Count > 0)
                            {
                                if (!dt_SAN_Grp_Title.Rows[a]["Validation_Value"].ToString().Replace(" ", "").Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dt_SAN_Grp_Title.Rows[a]["Field_Name"].ToString()].ToString().Replace(" ", "")) || dtProcessMaster_Act.Rows[0]["SAN_" + dt_SAN_Grp_Title.Rows[a]["Field_Name"].ToString()].ToString() != D_Show)
                                {
                                    blnShow = false;
                                }

                            }
                            else if (string.IsNullOrEmpty(D_Show) && dtProcessMaster_Act.Rows.Count > 0 && !dt_SAN_Grp_Title.Rows[a]["Validation_Value"].ToString().Replace(" ", "").Trim().Contains(dtProcessMaster_Act.Rows[0]["SAN_" + dt_SAN_Grp_Title.Rows[a]["Field_Name"].ToString()].ToString()))
                            {
                                // Without a Group_Value, the field is hidden when the record's
                                // choice is not found in Validation_Value. An empty stored choice
                                // is found in any string, so it leaves the field shown.
                                blnShow = false;
                            }

                        }
                        htmlGenericControlSAN = new HtmlGenericControl("div");
                        LabelSAN = new HtmlGenericControl("label");
                        if (Heading_Text_Align == "Left")
                        {
                            HtmlGenericControl div = new HtmlGenericControl("div");
                            div.Attributes.Add("class", "md-form md-outline form-sm");
                            // Left mode builds the caption inside its own form div. The caption
                            // label is placed into the field's container by the control branch
                            // below.
                            LabelSAN.ID = "lblSAN" + strFieldName;
                            // Caption text prefers Remarks over Field_Description, except for
                            // I-Frame, which uses the description. Hyper Link gets no caption
                            // text, because its description becomes the link text.
                            if (strControlHelp != "" && strControlType != "I-Frame" && strControlType != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = strControlHelp;
                            }
                            else
                                if (strControlType != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = strHeaderText;
                            }

                            // Required fields get a red asterisk and a separator. For example,
                            // "Name" becomes "Name <font color=red>*</font>  :  ". Optional fields
                            // get only the separator, and an empty caption stays empty.
                            if (!Allow_Null)
                            {
                                LabelSAN.InnerHtml = LabelSAN.InnerHtml + " <font color=red>*</font>  :  ";
                            }
                            else if (LabelSAN.InnerHtml != "")
                            {
                                LabelSAN.InnerHtml = LabelSAN.InnerHtml + "  :  ";
                            }
                            LabelSAN.Visible = blnShow;
                            div.Controls.Add(LabelSAN);
                        }
                        else
                        {
                            // Top mode builds a fresh caption label, repeats the same caption
                            // rules, and follows it with a line break so the caption sits above
                            // the input.
                            LabelSAN = new HtmlGenericControl("label");
                            LabelSAN.ID = "lblSAN" + strFieldName;
                            if (strControlHelp != "" && strControlType != "I-Frame" && strControlType != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = strControlHelp;
                            }
                            else
                                if (strControlType != "Hyper Link")
                            {
                                LabelSAN.InnerHtml = strHeaderText;
                            }

                            if (!Allow_Null)
                            {
                                LabelSAN.InnerHtml = LabelSAN.InnerHtml + " <font color=red>*</font>  :  ";
                            }
                            else if (LabelSAN.InnerHtml != "")
                            {
                                LabelSAN.InnerHtml = LabelSAN.InnerHtml + "  :  ";
                            }

                            // For I-Frame, Html Editor and Label controls, the container's class
                            // attribute is set to the Control_Lines number as text.
                            if (strControlType == "I-Frame" || strControlType == "Html Editor" || strControlType == "Label")
                            {
                                htmlGenericControlSAN.Attributes.Add("class", strNoofLines.ToString());
                            }
                            LabelSAN.Visible = blnShow;
                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            Literal literal = new Literal();
                            literal.Text = "<br>";
                            htmlGenericControlSAN.Controls.Add(literal);
                        }

                        // Phone and email branches are chosen on Field_Type before any
                        // Control_Type check. A "Phone No" field always becomes a text box, even
                        // when its Control_Type names another control.
                        if (strVarType == "Phone No")
                        {
                            // In Top mode each branch replaces the container built above with an
                            // empty div. The caption label is then added again next to the input.
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            // The container class is worked out from the control width, the
                            // caption's markup length and the field name and type. A longer
                            // caption therefore feeds a larger number into the layout helper.
                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(strControlWidth, LabelSAN.InnerHtml.Length, strFieldName, strVarType));
                            TextBox1 = new TextBox();
                            TextBox1.ID = strFieldName;
                            TextBox1.CssClass = GetControlCss(strVarType);
                            // Hidden phone numbers use password mode. An ASP.NET password box does
                            // not render its Text, so the value is written to the value attribute
                            // further down instead.
                            if (Hide_Phone_No.Checked)
                            {
                                TextBox1.TextMode = TextBoxMode.Password;
                            }

                            TextBox1.Enabled = D_Enabled;
                            if (strControlWidth != 0)
                            {
                                TextBox1.Style.Add("width", strControlWidth + "px !important");
                            }
                            // Input is capped at 16 characters, and the keypress handler calls
                            // isNumber to accept numeric keys only. Autocomplete is switched off
                            // so the browser does not offer earlier entries.
                            TextBox1.MaxLength = 16;
                            TextBox1.Font.Size = Font_Size;
                            String strStr = D_Value;

                            // Value order used by most branches: the master record's column for
                            // "Master" when a row is loaded, then the log row for "Log" when a row
                            // is loaded and the query string carries Log_Id, and otherwise
                            // Default_Value.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                strStr = dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                strStr = dtProcessLogTemp.Rows[0][strFieldName].ToString();
                            }
                            // When the number is hidden, the value goes into the raw attribute.
                            // The text box's own Text stays empty on the server for this build.
                            if (Hide_Phone_No.Checked)
                            {
                                TextBox1.Attributes.Add("value", strStr);
                            }
                            else
                            {
                                TextBox1.Text = strStr;
                            }
                            TextBox1.Visible = blnShow;
                            TextBox1.Attributes.Add("onkeypress", "javascript:return isNumber(event)");
                            TextBox1.Attributes.Add("autocomplete", "off");
                            LabelSAN.Attributes.Add("for", strFieldName);

                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            htmlGenericControlSAN.Controls.Add(TextBox1);
                            // Dialing adds a 23×23 image button with ID "Dial" plus the field
                            // name. Its client script comes from GetDialRequiredscript for the
                            // field and caption, and its server click goes to
                            // ImageButtonDial_Click. It follows the field's visibility.
                            if (Enable_Dial)
                            {
                                ImageButtonDial = new ImageButton();
                                ImageButtonDial.ID = "Dial" + strFieldName;
                                ImageButtonDial.EnableTheming = false;
                                ImageButtonDial.AlternateText = "Dial";
                                ImageButtonDial.CssClass = GetControlCss("PhoneButton");
                                ImageButtonDial.Width = 23;
                                ImageButtonDial.Height = 23;
                                ImageButtonDial.ImageUrl = "~/Images/dialerIcon.png";
                                ImageButtonDial.Click += (ImageButtonDial_Click);
                                ImageButtonDial.OnClientClick = GetDialRequiredscript(strFieldName, strHeaderText);
                                ImageButtonDial.Visible = blnShow;
                                htmlGenericControlSAN.Controls.Add(ImageButtonDial);
                            }
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        else if (strVarType.ToLower() == "email")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(strControlWidth, LabelSAN.InnerHtml.Length, strFieldName, strVarType));
                            // Email is matched on Field_Type ignoring case, so "Email" and "EMAIL"
                            // both land here. The value follows the usual order.
                            TextBox1 = new TextBox();
                            TextBox1.ID = strFieldName;
                            TextBox1.CssClass = GetControlCss(strVarType);
                            TextBox1.Enabled = D_Enabled;
                            TextBox1.Font.Size = Font_Size;
                            TextBox1.Style.Add("float", "left");
                            if (strControlWidth != 0)
                            {
                                TextBox1.Style.Add("width", strControlWidth + "px !important");
                            }
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][strFieldName].ToString();
                            }
                            else
                            {
                                TextBox1.Text = D_Value;
                            }
                            TextBox1.Visible = blnShow;
                            // When masking is on and there is an address, a separate label shows
                            // the masked form and the text box is set invisible. ASP.NET does not
                            // render invisible controls, so only the masked text reaches the page.
                            if (TextBox1.Text != "" && Mask_Email_Id.Checked)
                            {
                                LabelSAN = new HtmlGenericControl("label");
                                LabelSAN.ID = "lblSANMask" + strFieldName;
                                LabelSAN.Style["Position"] = "Static";
                                if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                {
                                    LabelSAN.InnerText = dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                }
                                else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                                {
                                    LabelSAN.InnerText = Server.HtmlDecode(dtProcessLogTemp.Rows[0][strFieldName].ToString());
                                }
                                else
                                {
                                    LabelSAN.InnerText = Server.HtmlDecode(D_Value);
                                }
                                // Whatever the preceding branches wrote, the label ends up showing
                                // Emailmasking applied to the text box's value.
                                LabelSAN.InnerText = FunctionClassObj.Emailmasking(TextBox1.Text);
                                LabelSAN.Visible = blnShow;
                                htmlGenericControlSAN.Controls.Add(LabelSAN);
                                htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                                htmlGenericControlSAN.Controls.Add(LabelSAN);
                                TextBox1.Visible = false;
                            }
                            LabelSAN.Attributes.Add("for", strFieldName);
                            TextBox1.Attributes.Add("autocomplete", "off");
                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            htmlGenericControlSAN.Controls.Add(TextBox1);
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        else if (strControlType == "Html Editor")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            // The HTML editor is always 250 pixels high, and its width is
                            // Control_Width. A width of 0 passes straight to the Width unit.
                            AjaxControlToolkit.HTMLEditor.Editor TextBoxHtml = new AjaxControlToolkit.HTMLEditor.Editor();
                            TextBoxHtml.ID = strFieldName;
                            if (D_Enabled)
                            {
                                TextBoxHtml.Enabled = true;
                            }
                            else
                            {
                                TextBoxHtml.Enabled = false;
                            }
                            TextBoxHtml.Width = strControlWidth;
                            TextBoxHtml.Height = 250;

                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // Stored content is HTML-decoded before it is loaded, so markup
                                // kept in encoded form shows up as formatted content in the
                                // editor.
                                TextBoxHtml.Content = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][strFieldName].ToString()); ;
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                TextBoxHtml.Content = Server.HtmlDecode(dtProcessLogTemp.Rows[0][strFieldName].ToString());
                            }
                            else
                            {
                                TextBoxHtml.Content = Server.HtmlDecode(D_Value);
                            }
                            TextBoxHtml.Visible = blnShow;

                            // The editor always gets its own new div with no caption label in it.
                            // The container prepared above is dropped for this field.
                            htmlGenericControlSAN = new HtmlGenericControl("div");
                            htmlGenericControlSAN.Controls.Add(TextBoxHtml);
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        else if (strControlType == "Hyper Link")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(14, 14, strFieldName, "HyperLinkDiv"));
                            // The link's ID is the field name and its text is Field_Description.
                            // It is enabled only when the field is editable.
                            LinkButton1 = new LinkButton();
                            LinkButton1.ID = strFieldName;
                            LinkButton1.Text = strHeaderText;
                            LinkButton1.Style["Position"] = "static";
                            if (D_Enabled)
                            {
                                LinkButton1.Enabled = true;
                            }
                            else
                            {
                                LinkButton1.Enabled = false;
                            }
                            LinkButton1.Font.Size = Font_Size;
                            LinkButton1.CssClass = GetControlCss(strControlType);
                            LinkButton1.Style.Add("margin-top", "20px");
                            LinkButton1.Click += (NewLinkButton1_Click);
                            // Remarks rides along as the command argument, so NewLinkButton1_Click
                            // can read the link's target from the sender.
                            LinkButton1.CommandArgument = strControlHelp;
                            htmlGenericControlSAN.Controls.Add(LinkButton1);
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        else if (strControlType == "Label")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            htmlGenericControlSAN.Attributes.Add("class", "col-lg-2 form-group");
                            // A Label field shows the value read-only, and the label's ID is the
                            // field name itself. It uses a fixed column class instead of the
                            // layout helper.
                            LabelSAN = new HtmlGenericControl("label");
                            LabelSAN.ID = strFieldName;
                            LabelSAN.Style["Position"] = "Static";
                            LabelSAN.Style.Add("margin-top", "20px");
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // The stored value is decoded and then set as InnerText, which
                                // ASP.NET encodes once when rendering. Encoded text is therefore
                                // shown as the literal characters it stands for.
                                LabelSAN.InnerText = Server.HtmlDecode(dtProcessMaster_Act.Rows[0][strFieldName].ToString());
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                LabelSAN.InnerText = Server.HtmlDecode(dtProcessLogTemp.Rows[0][strFieldName].ToString());
                            }
                            else
                            {
                                LabelSAN.InnerText = Server.HtmlDecode(D_Value);
                            }
                            LabelSAN.Visible = blnShow;
                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        else if (strControlType == "Text Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(strControlWidth, LabelSAN.InnerHtml.Length, strFieldName, strControlType));
                            TextBox1 = new TextBox();
                            TextBox1.ID = strFieldName;
                            TextBox1.Enabled = D_Enabled;

                            // MaxLength comes from Field_Length. A value of 0 means no limit for
                            // an ASP.NET text box.
                            TextBox1.MaxLength = strColSpan;
                            TextBox1.Font.Size = Font_Size;
                            TextBox1.Style.Add("float", "left");
                            if (strControlWidth != 0)
                            {
                                TextBox1.Style.Add("width", strControlWidth + "px !important");
                            }

                            // Control_Lines above 1 gives a multi-line box with that many rows,
                            // except 2 and 7, which mean a single-line box with script hooks. For
                            // example, 4 gives a four-row text area and 1 gives a plain text box.
                            if (strNoofLines > 1 && strNoofLines != 2 && strNoofLines != 7)
                            {
                                TextBox1.TextMode = TextBoxMode.MultiLine;
                                TextBox1.Rows = strNoofLines;
                                TextBox1.CssClass = GetControlCss("TextArea");
                            }
                            else
                            {
                                TextBox1.CssClass = GetControlCss("TextBox");
                            }
                            // Mode 2 attaches the field's Java_Script text as the client onchange
                            // handler.
                            if (strNoofLines == 2)
                            {
                                TextBox1.Attributes.Add("onchange", dt_SAN_Grp.Rows[row]["Java_Script"].ToString());
                            }
                            else if (strNoofLines == 7) // For Autocomplete
                            {
                                // Mode 7 is autocomplete: keypress calls AutoComplete(this) unless
                                // Java_Script supplies another handler.
                                if (dt_SAN_Grp.Rows[row]["Java_Script"].ToString() == "")
                                {
                                    TextBox1.Attributes.Add("onkeypress", "AutoComplete(this)");
                                }
                                else
                                {
                                    TextBox1.Attributes.Add("onkeypress", dt_SAN_Grp.Rows[row]["Java_Script"].ToString());
                                }
                                // In autocomplete mode, a Combo_Value such as "City#..." puts the
                                // text before the first '#' into a parentControl attribute
                                // ("City"), and the text after it is not used here.
                                if (strComboValue.Contains("#"))
                                {
                                    string[] Drp_SPAN_ComboValue = strComboValue.Split('#');
                                    TextBox1.Attributes.Add("parentControl", Drp_SPAN_ComboValue[0]);
                                }

                            }
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                TextBox1.Text = dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                TextBox1.Text = dtProcessLogTemp.Rows[0][strFieldName].ToString();
                            }
                            else
                            {
                                TextBox1.Text = D_Value;
                            }
                            TextBox1.Visible = blnShow;
                            LabelSAN.Attributes.Add("for", strFieldName);
                            TextBox1.Attributes.Add("autocomplete", "off");

                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            htmlGenericControlSAN.Controls.Add(TextBox1);
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        else if (strControlType == "Combo Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(strControlWidth, LabelSAN.InnerHtml.Length, strFieldName, strControlType));
                            DropDownList1 = new DropDownList();
                            DropDownList1.CssClass = GetControlCss(strControlType);

                            DropDownList1.ID = strFieldName;
                            // The combo's tooltip carries tableType ("Master" or "Log"), so client
                            // or server code can tell which table the box belongs to.
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.AppendDataBoundItems = true;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;

                            DropDownList1.Style.Add("float", "left");
                            if (strControlWidth != 0)
                            {
                                DropDownList1.Style.Add("width", strControlWidth + "px !important");
                            }
                            DropDownList1.Enabled = D_Enabled;
                            DropDownList1.Font.Size = Font_Size;
                            // Mode 2 makes the combo post back to
                            // DropDownList1_SelectedIndexChanged whenever the selection changes.
                            // Mode 3 runs the field's Java_Script on the client instead.
                            if (strNoofLines == 2)
                            {
                                DropDownList1.SelectedIndexChanged += (DropDownList1_SelectedIndexChanged);
                                DropDownList1.AutoPostBack = true;
                            }
                            if (strNoofLines == 3)
                            {
                                DropDownList1.Attributes.Add("onchange", dt_SAN_Grp.Rows[row]["Java_Script"].ToString());
                            }
                            string D_Value_strd = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                D_Value_strd = dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                D_Value_strd = dtProcessLogTemp.Rows[0][strFieldName].ToString();
                            }
                            else
                            {
                                D_Value_strd = D_Value;
                            }
                            // An empty stored value falls back to Default_Value, and the result is
                            // trimmed before it is matched against the items.
                            if (string.IsNullOrEmpty(D_Value_strd))
                            {
                                D_Value_strd = D_Value;
                            }
                            D_Value_strd = D_Value_strd.Trim();
                            Boolean blnValueFound = false;
                            if (blnByOtherDB)
                            {
                                //If By Formula Instead of Query
                                if (strComboValue.Contains("@@"))
                                {
                                    // Formula tokens are "@@name@@". The lazy pattern takes the
                                    // shortest span with at least one character between the
                                    // markers, so "@@A@@ and @@B@@" yields two matches.
                                    string pattern = @"@@.*?.@@";
                                    MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(strComboValue, pattern);

                                    foreach (Match m in matches)
                                    {
                                        // Each token is replaced by the named column's value in
                                        // single quotes, with inner quotes doubled. For example,
                                        // O'Neil becomes 'O''Neil'. Any exception, such as a
                                        // missing column or control, is swallowed and leaves that
                                        // token unchanged.
                                        try
                                        {
                                            string fieldValue = m.Value.Replace("@@", "");
                                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                                            {
                                                strComboValue = strComboValue.Replace(m.Value, "'" + dtProcessMaster_Act.Rows[0][fieldValue].ToString().Replace("'", "''") + "'");
                                            }
                                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                                            {
                                                strComboValue = strComboValue.Replace(m.Value, "'" + dtProcessLogTemp.Rows[0][fieldValue].ToString().Replace("'", "''") + "'");
                                            }
                                            else
                                            {
                                                // With no record loaded, the token names a page
                                                // control. A TextBox supplies its Text, and anything
                                                // else is treated as a DropDownList and supplies its
                                                // selected item's text. A missing control throws
                                                // here and is caught below.
                                                string strtypecheck = Page.FindControl(fieldValue).GetType().ToString();
                                                if (strtypecheck == "System.Web.UI.WebControls.TextBox")
                                                {
                                                    TextBox SAN_txt_cmbcld = (TextBox)Page.FindControl(fieldValue);
                                                    if (SAN_txt_cmbcld != null)
                                                    {
                                                        strComboValue = strComboValue.Replace(m.Value, "'" + SAN_txt_cmbcld.Text.Replace("'", "''") + "'");
                                                    }
                                                }
                                                else
                                                {
                                                    DropDownList SAN_txt_cmbcld = (DropDownList)Page.FindControl(fieldValue);
                                                    strComboValue = strComboValue.Replace(m.Value, "'" + SAN_txt_cmbcld.SelectedItem.Text.Replace("'", "''") + "'");
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                }
                                if (strComboValue.Contains("#"))
                                {
                                    // The form "Field#query" takes Field's value and puts it where
                                    // "[Condition]" appears in the query, as N'value'. For
                                    // example, "State#SELECT City FROM C WHERE State=[Condition]"
                                    // with State "North" gives "...WHERE State=N'North'". Text
                                    // after a second '#' is dropped.
                                    String[] ComboValue_SplitChars = strComboValue.Split('#');
                                    String From_Where = "";
                                    if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master" && dtProcessMaster_Act.Columns.Contains(ComboValue_SplitChars[0]))
                                    {
                                        From_Where = dtProcessMaster_Act.Rows[0][ComboValue_SplitChars[0]].ToString();
                                    }
                                    else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && dtProcessLogTemp.Columns.Contains(ComboValue_SplitChars[0]))
                                    {
                                        From_Where = dtProcessLogTemp.Rows[0][ComboValue_SplitChars[0]].ToString();
                                    }
                                    // When the record has no such column or an empty value, the
                                    // session entry "Field_" plus the field name is used if
                                    // present. This lets a value chosen earlier in the session
                                    // drive this query.
                                    if (Session["Field_" + ComboValue_SplitChars[0].ToString()] != null && From_Where == "")
                                    {
                                        From_Where = Session["Field_" + ComboValue_SplitChars[0].ToString()].ToString();
                                    }
                                    strComboValue = ComboValue_SplitChars[1].Replace("[Condition]", "N'" + From_Where.Replace("'", "''") + "'");
                                }
                                // The same session key pattern also supplies the combo's own
                                // selection when no stored or default value exists.
                                if (Session["Field_" + strFieldName] != null && D_Value_strd == "")
                                {
                                    D_Value_strd = Session["Field_" + strFieldName].ToString();
                                }
                                // BindDropDown fills the items from the finished query. With
                                // AppendDataBoundItems on, bound rows are added after any items
                                // already in the list.
                                BindDropDown(ref DropDownList1, strComboValue);
                                if (D_Value_strd != "")
                                {
                                    DropDownList1.SelectedValue = D_Value_strd;
                                }
                                if (DropDownList1.SelectedValue == D_Value_strd)
                                {
                                    blnValueFound = true;
                                }

                                else
                                {
                                    // When the stored value is not among the bound items, it is
                                    // appended as an extra item and selected, so the saved answer
                                    // still shows.
                                    if (D_Value_strd != "" && !blnValueFound)
                                    {
                                        DropDownList1.Items.Add(D_Value_strd.Trim());
                                        blnValueFound = true;
                                        DropDownList1.SelectedValue = D_Value_strd.Trim();
                                    }
                                }
                            }


                            else
                            {

                                //DropDown Normal Splited By comma
                                string[] strComboValue_SplitChar = strComboValue.Split(',');

                                // Plain combos start with "--Select--" carrying an empty value,
                                // then each comma-separated choice trimmed. For example, "A,B"
                                // gives --Select--(""), A, B.
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";


                                foreach (string ComboValue in strComboValue_SplitChar)
                                {
                                    DropDownList1.Items.Add(ComboValue.Trim());
                                }
                                // The stored value is compared with each choice as split, before
                                // trimming, and the first exact match is selected. Without a
                                // match, the non-empty stored value is appended and selected
                                // below.
                                foreach (string ComboValue in strComboValue_SplitChar)
                                {
                                    if (D_Value_strd == ComboValue)
                                    {
                                        DropDownList1.SelectedValue = D_Value_strd;
                                        blnValueFound = true;
                                        break;
                                    }
                                }
                                if (D_Value_strd != "" && !blnValueFound)
                                {
                                    DropDownList1.Items.Add(D_Value_strd.Trim());
                                    blnValueFound = true;
                                    DropDownList1.SelectedValue = D_Value_strd.Trim();
                                }

                            }
                            DropDownList1.Visible = blnShow;
                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            htmlGenericControlSAN.Controls.Add(DropDownList1);
                            if (!blnValueFound)
                            {
                                LabelSAN = new HtmlGenericControl("label");
                                LabelSAN.ID = "lblstrSelectedValue" + strFieldName;
                                LabelSAN.InnerText = D_Value_strd;
                                htmlGenericControlSAN.Controls.Add(LabelSAN);
                            }
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);

                        }
                        else if (strControlType == "List Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(strControlWidth, LabelSAN.InnerHtml.Length, strFieldName, strControlType));

                            // List boxes allow several selections, and the field's Java_Script
                            // always becomes the onchange handler. Stored values are
                            // comma-separated.
                            ListBox1 = new ListBox();
                            ListBox1.CssClass = GetControlCss(strControlType);
                            ListBox1.ID = strFieldName;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.Enabled = D_Enabled;
                            ListBox1.Font.Size = Font_Size;
                            ListBox1.SelectionMode = ListSelectionMode.Multiple;
                            ListBox1.Attributes.Add("onchange", dt_SAN_Grp.Rows[row]["Java_Script"].ToString());
                            string D_Value_strd = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                D_Value_strd = dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                D_Value_strd = dtProcessLogTemp.Rows[0][strFieldName].ToString();
                            }
                            else
                            {
                                D_Value_strd = D_Value;
                            }
                            // By_Other_DB list boxes are filled by BindListBox from the query text
                            // as written, without the @@ or # processing combos get. Both paths
                            // then select items from the comma-separated stored value.
                            if (blnByOtherDB)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, strComboValue);
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, D_Value_strd);
                            }

                            else
                            {
                                string[] strComboValue_SplitChar = strComboValue.Split(',');
                                foreach (string ComboValue in strComboValue_SplitChar)
                                {
                                    ListBox1.Items.Add(ComboValue);
                                }
                                FunctionClassObj.SelectListBoxWithCommaSeperated(ref ListBox1, D_Value_strd);
                            }

                            ListBox1.Style.Add("float", "left");
                            if (strControlWidth != 0)
                            {
                                ListBox1.Style.Add("width", strControlWidth + "px !important");
                            }
                            ListBox1.Visible = blnShow;
                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            htmlGenericControlSAN.Controls.Add(ListBox1);
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);

                        }
                        else if (strControlType == "Radio Button")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(strControlWidth, LabelSAN.InnerHtml.Length, strFieldName, strControlType));

                            // Radio choices come from the comma list without trimming, and
                            // Control_Lines 2 lays them out horizontally.
                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = strFieldName;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.Enabled = D_Enabled;
                            RadioButtonList1.Font.Size = Font_Size;
                            RadioButtonList1.Attributes.Add("class", GetControlCss(strControlType));
                            if (strNoofLines == 2)
                            {
                                RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            }
                            string[] strComboValue_SplitChar = strComboValue.Split(',');
                            foreach (string ComboValue in strComboValue_SplitChar)
                            {
                                RadioButtonList1.Items.Add(ComboValue);
                            }
                            string D_Value_strd = "";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                D_Value_strd = dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && Request.QueryString["Log_Id"] != null)
                            {
                                D_Value_strd = dtProcessLogTemp.Rows[0][strFieldName].ToString();
                            }
                            else
                            {
                                D_Value_strd = D_Value;
                            }
                            // A choice is selected only when the stored value equals one of the
                            // untrimmed choices exactly. Otherwise nothing is selected.
                            foreach (string ComboValue in strComboValue_SplitChar)
                            {
                                if (D_Value_strd == ComboValue)
                                {
                                    RadioButtonList1.SelectedValue = D_Value_strd;
                                    break;
                                }
                            }
                            RadioButtonList1.Visible = blnShow;
                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            htmlGenericControlSAN.Controls.Add(RadioButtonList1);
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        else if (strControlType == "Check Box")
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }

                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(strControlWidth, LabelSAN.InnerHtml.Length, strFieldName, strControlType));

                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = strFieldName;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Enabled = D_Enabled;
                            CheckBox1.Font.Size = Font_Size;
                            // The checked state comes from StringToBoolean of a non-empty stored
                            // value. The log branch here does not require Log_Id, so any loaded
                            // log row is used.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (!string.IsNullOrEmpty(dtProcessMaster_Act.Rows[0][strFieldName].ToString()))
                                {
                                    CheckBox1.Checked = FunctionClassObj.StringToBoolean(dtProcessMaster_Act.Rows[0][strFieldName].ToString());
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (!string.IsNullOrEmpty(dtProcessLogTemp.Rows[0][strFieldName].ToString()))
                                {
                                    CheckBox1.Checked = FunctionClassObj.StringToBoolean(dtProcessLogTemp.Rows[0][strFieldName].ToString());
                                }
                            }
                            else
                            if (D_Value == "0")
                            {
                                // Without a record, Default_Value "0" unchecks and "1" checks, and
                                // any other default leaves the box unchecked.
                                CheckBox1.Checked = false;
                            }
                            else
                            if (D_Value == "1")
                            {
                                CheckBox1.Checked = true;
                            }
                            CheckBox1.Visible = blnShow;
                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            htmlGenericControlSAN.Controls.Add(CheckBox1);
                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        else if (strControlType == "I-Frame")
                        {
                            // The extension row is fetched from txtExtensionNo with single quotes
                            // doubled. It supplies the DID number, last IVR digit, recording file
                            // name and a CallFrom value derived from trunk_no.
                            DataTable dt = FunctionClassObj.GetData("SELECT crm_State,CASE WHEN trunk_no LIKE'Dadhi%' THEN 'PRI' ELSE 'GSM' END CallFrom,DID_No,CASE WHEN rec_file_name IS NOT NULL AND rec_file_name != '' THEN rec_file_name END rec_file_name,LastIVRDigit,State FROM Admin_Extention_Master WITH(NOLOCK) WHERE Extention_No='" + txtExtensionNo.Text.Replace("'", "''") + "'");

                            myFrame = new HtmlGenericControl("iframe");
                            myFrame.ID = strHeaderText;
                            // The I-Frame's address is built from the Remarks template by
                            // replacing @token@ markers. Matching is case-sensitive, so a marker
                            // with different casing stays unchanged. @file_name@ is read from the
                            // campaign mapping and file tables for this process and the current
                            // SrNo.
                            strControlHelp = strControlHelp.Replace("@file_name@", FunctionClassObj.ExecuteScalarString("SELECT File_Name FROM Campaign_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Mapping c1 JOIN File_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master on File_" + FunctionClassObj.StringToInt(lblprocessid.Text) + "_Master.File_Id = c1.File_Id WHERE SrNo = " +
                                FunctionClassObj.StringToInt(lblSrNo.Text) + ""));
                            strControlHelp = strControlHelp.Replace("@crm_unique_id@", lblCRM_Unique_ID.Text);
                            strControlHelp = strControlHelp.Replace("@campaign_id@", lblCampaignId.Text);
                            strControlHelp = strControlHelp.Replace("@master_id@", Master_Id.Text);
                            // Session["Agent_Name"] must be set, because calling ToString on a
                            // missing entry throws and stops the build. The same name, joined
                            // after the session id, fills @session_id@.
                            strControlHelp = strControlHelp.Replace("@agent_name@", Session["Agent_Name"].ToString());
                            strControlHelp = strControlHelp.Replace("@extno@", txtExtensionNo.Text);
                            // @calltype@ becomes "IB" only when lblCallBack reads "Incoming". Any
                            // other text, including empty, gives "OB".
                            strControlHelp = strControlHelp.Replace("@calltype@", (lblCallBack.Text == "Incoming" ? "IB" : "OB"));
                            strControlHelp = strControlHelp.Replace("@campaign_name@", lblCampaignName.Text);
                            strControlHelp = strControlHelp.Replace("@Agent_Phone_No@", FunctionClassObj.ExecuteScalarString("select Contact_No from Admin_Agent_Master WHERE Agent_Name='" + lblagentName.Text.Replace("'", "").Trim() + "'"));
                            strControlHelp = strControlHelp.Replace("@session_id@", Session.SessionID + "_" + Convert.ToString(Session["Agent_Name"]));

                            // Extension-based markers are replaced only when the extension row
                            // exists. Otherwise @did_no@ and the others stay in the address as
                            // written.
                            if (dt.Rows.Count > 0)
                            {
                                DID_No.Text = dt.Rows[0]["DID_No"].ToString();
                                strControlHelp = strControlHelp.Replace("@did_no@", DID_No.Text);
                                strControlHelp = strControlHelp.Replace("@lastivrdigit@", dt.Rows[0]["LastIVRDigit"].ToString());
                                strControlHelp = strControlHelp.Replace("@rec_file_name@", dt.Rows[0]["rec_file_name"].ToString());
                                strControlHelp = strControlHelp.Replace("@callfrom@", dt.Rows[0]["CallFrom"].ToString());
                            }

                            // Any remaining @Column@ marker matching a master record column is
                            // replaced with that column's value. The frame is created only for a
                            // master build with a loaded record, so log builds and new records get
                            // no iframe.
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                for (int e = 0; e < dtProcessMaster_Act.Columns.Count; e++)
                                {
                                    strControlHelp = strControlHelp.Replace("@" + dtProcessMaster_Act.Columns[e].ColumnName + "@", dtProcessMaster_Act.Rows[0][dtProcessMaster_Act.Columns[e]].ToString());
                                }
                                myFrame.Attributes.Add("src", strControlHelp);
                                myFrame.Style.Add("Width", "100%");
                                myFrame.Style.Add("float", "left");
                                myFrame.Style.Add("border-radius", "10px");
                                myFrame.Style.Add("border", "1px solid #ccc");
                                myFrame.Style.Add("scrollbar-width", "thin");
                                myFrame.Style.Add("overflow", "scroll");
                                // Control_Width is reused as the frame height in pixels, and 0
                                // gives 500px. The width is always 100%.
                                if (strControlWidth == 0)
                                {
                                    myFrame.Style.Add("Height", "500px");
                                }
                                else
                                {
                                    myFrame.Style.Add("Height", strControlWidth.ToString() + "px");
                                }
                                if (Heading_Text_Align == "Top")
                                {
                                    htmlGenericControlSAN = new HtmlGenericControl("div");
                                }
                                UpdatePanel1.Attributes.Add("class", GetControlCss("Iframe"));
                                htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                                // The frame goes into PlaceHolderIframe, outside the group grid,
                                // and the cell added to the row holds no frame.
                                PlaceHolderIframe.Controls.Add(myFrame);
                            }
                        }
                        else if (strControlType == "Date Time Picker")//To Calendar
                        {
                            if (Heading_Text_Align == "Top")
                            {
                                htmlGenericControlSAN = new HtmlGenericControl("div");
                            }
                            // A flex div keeps the date text box and the hour and minute lists on
                            // one line.
                            HtmlGenericControl dateControl = new HtmlGenericControl("div");
                            dateControl.Attributes.CssStyle.Add("display", "flex");
                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(strControlWidth, LabelSAN.InnerHtml.Length, strFieldName, strControlType));
                            TextBox1 = new TextBox();
                            TextBox1.ID = strFieldName;
                            TextBox1.Attributes.CssStyle.Add("width", "50%!important");
                            TextBox1.CssClass = GetControlCss(strControlType);
                            TextBox1.Enabled = D_Enabled;
                            if (strVarType == "Date Time")
                            {
                                TextBox1.Width = 80;
                            }
                            if (strNoofLines == 2)
                            {
                                TextBox1.Attributes.Add("onchange", dt_SAN_Grp.Rows[row]["Java_Script"].ToString());
                            }
                            TextBox1.Font.Size = Font_Size;

                            //IF MASTER
                            string hh = "00";
                            string mm = "00";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                if (dtProcessMaster_Act.Rows[0][strFieldName].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    string[] strSplitChars;
                                    // Only the first ten characters are used as the date, so a
                                    // stored value shorter than ten characters makes Substring
                                    // throw. A space found inside that span cuts the date there.
                                    string strdtval = dtProcessMaster_Act.Rows[0][strFieldName].ToString().Substring(0, 10);
                                    if (strdtval.IndexOf(' ') > 0)
                                    {
                                        strdtval = strdtval.Substring(0, strdtval.IndexOf(' '));
                                    }
                                    strSplitChars = new string[3];
                                    strSplitChars = strdtval.Split('/');
                                    // The date is split on '/' and its first two parts are
                                    // swapped, so parts A/B/C become B/A/C. This matches the
                                    // dd/MM/yyyy format the calendar uses, and the date needs at
                                    // least three parts.
                                    TextBox1.Text = strSplitChars[1] + "/" + strSplitChars[0] + "/" + strSplitChars[2];
                                    if (strVarType == "Date Time")
                                    {
                                        strdtval = dtProcessMaster_Act.Rows[0][strFieldName].ToString();
                                        if (strdtval.IndexOf(' ') > 0)
                                        {
                                            string[] strDateSplitChars;
                                            string[] strTimeSplitChars;
                                            strDateSplitChars = strdtval.Split(' ');
                                            if (strDateSplitChars.Length > 1)
                                            {
                                                strTimeSplitChars = strDateSplitChars[1].Split(':');
                                                if (strTimeSplitChars.Length > 1)
                                                {
                                                    // A 12-hour time from the master record is turned
                                                    // into 24-hour form. For example, "2:30:00 PM" gives
                                                    // 2 % 12 + 12 = 14, "12:05:00 PM" gives 12, and
                                                    // "12:05:00 AM" gives "00". The minutes are taken as
                                                    // written.
                                                    if (strDateSplitChars.Length == 3)
                                                    {
                                                        if (strDateSplitChars[2] == "PM")
                                                        {
                                                            strTimeSplitChars[0] = (FunctionClassObj.StringToInt(strTimeSplitChars[0]) % 12 + 12).ToString();
                                                        }
                                                        else
                                                        {
                                                            strTimeSplitChars[0] = (FunctionClassObj.StringToInt(strTimeSplitChars[0]) % 12).ToString("00");
                                                        }
                                                    }
                                                    hh = strTimeSplitChars[0];
                                                    mm = strTimeSplitChars[1];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log")
                            {
                                if (dtProcessLogTemp.Rows[0][strFieldName].ToString() == "")
                                {
                                    TextBox1.Text = "";
                                }
                                else
                                {
                                    string[] strSplitChars;
                                    string strdtval = dtProcessLogTemp.Rows[0][strFieldName].ToString().Substring(0, 10);
                                    if (strdtval.IndexOf(' ') > 0)
                                    {
                                        strdtval = strdtval.Substring(0, strdtval.IndexOf(' '));
                                    }
                                    strSplitChars = new string[3];
                                    strSplitChars = strdtval.Split('/');
                                    TextBox1.Text = strSplitChars[1] + "/" + strSplitChars[0] + "/" + strSplitChars[2];
                                    if (strVarType == "Date Time")
                                    {
                                        strdtval = dtProcessLogTemp.Rows[0][strFieldName].ToString();
                                        if (strdtval.IndexOf(' ') > 0)
                                        {
                                            string[] strDateSplitChars;
                                            string[] strTimeSplitChars;
                                            strDateSplitChars = strdtval.Split(' ');
                                            if (strDateSplitChars.Length > 1)
                                            {
                                                strTimeSplitChars = strDateSplitChars[1].Split(':');
                                                if (strTimeSplitChars.Length > 1)
                                                {
                                                    int intHour = FunctionClassObj.StringToInt(strTimeSplitChars[0]);
                                                    if (strDateSplitChars.Length == 3)
                                                    {
                                                        // Log times use the same rule in one step and always
                                                        // format the hour with two digits. For example,
                                                        // "9:15:00 AM" gives hh "09" and mm "15".
                                                        intHour = intHour % 12 + (strDateSplitChars[2] == "PM" ? 12 : 0);
                                                    }
                                                    hh = intHour.ToString("00");
                                                    mm = strTimeSplitChars[1];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (D_Value != "")
                            {
                                string[] strSplitChars;
                                strSplitChars = new string[3];
                                // A default date swaps its first two '/' parts the same way and
                                // must contain at least three parts. A default time part is not
                                // read.
                                strSplitChars = D_Value.Split('/');
                                TextBox1.Text = strSplitChars[1] + "/" + strSplitChars[0] + "/" + strSplitChars[2];
                            }
                            TextBox1.Visible = blnShow;
                            htmlGenericControlSAN.Controls.Add(LabelSAN);
                            htmlGenericControlSAN.Controls.Add(new LiteralControl("<br />"));
                            dateControl.Controls.Add(TextBox1);
                            if (strVarType == "Date Time")
                            {
                                // The hour list holds "00" to "23" and has ID "HH_" plus the field
                                // name. SelectValue picks the parsed hour, or "00" when none was
                                // found.
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "HH_" + strFieldName;

                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                                DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                                DropDownList1.Width = 60;
                                DropDownList1.Enabled = D_Enabled;
                                DropDownList1.Font.Size = Font_Size;
                                for (int hrs = 0; hrs < 24; hrs++)
                                {
                                    if (hrs < 10)
                                    {
                                        DropDownList1.Items.Add("0" + hrs.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(hrs.ToString());
                                    }
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, hh);
                                DropDownList1.Visible = blnShow;
                                dateControl.Controls.Add(DropDownList1);

                                // The minute list holds "00" to "59" and has ID "MM_" plus the
                                // field name. It is paired with the hour list above.
                                DropDownList1 = new DropDownList();
                                DropDownList1.ID = "MM_" + strFieldName;

                                DropDownList1.ToolTip = tableType;
                                DropDownList1.Style["Position"] = "Static";
                                DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                                DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                                DropDownList1.Width = 60;
                                DropDownList1.Enabled = D_Enabled;
                                DropDownList1.Font.Size = Font_Size;
                                for (int minutes = 0; minutes < 60; minutes++)
                                {
                                    if (minutes < 10)
                                    {
                                        DropDownList1.Items.Add("0" + minutes.ToString());
                                    }
                                    else
                                    {
                                        DropDownList1.Items.Add(minutes.ToString());
                                    }
                                }
                                FunctionClassObj.SelectValue(ref DropDownList1, mm);
                                DropDownList1.Visible = blnShow;
                                dateControl.Controls.Add(DropDownList1);
                            }
                            htmlGenericControlSAN.Controls.Add(dateControl);
                            if (D_Enabled)
                            {
                                // The calendar is attached only to editable fields. It targets the
                                // text box by field name, writes dd/MM/yyyy, and lives in
                                // UpdatePanel1's content.
                                CalendarExtender1 = new AjaxControlToolkit.CalendarExtender();

                                CalendarExtender1.ID = "Calender_" + strFieldName;
                                CalendarExtender1.Enabled = true;
                                CalendarExtender1.Format = "dd/MM/yyyy";
                                CalendarExtender1.TargetControlID = strFieldName;
                                UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender1);

                            }

                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        else if (strControlType == "Time")
                        {
                            // Time fields have no text box, only hour and minute lists, and their
                            // container is styled as a combo box. In Top mode this branch keeps
                            // the container built above.
                            HtmlGenericControl dateControl = new HtmlGenericControl("div");
                            dateControl.Attributes.CssStyle.Add("display", "flex");
                            htmlGenericControlSAN.Attributes.Add("class", getCssForControlDiv(strControlWidth, LabelSAN.InnerHtml.Length, strFieldName, "Combo Box"));
                            string hh = "00";
                            string mm = "00";
                            if (dtProcessMaster_Act.Rows.Count > 0 && tableType == "Master")
                            {
                                // A stored "hh:mm" value is split on ':' into hour and minute. A
                                // value without ':' leaves both at "00".
                                if (dtProcessMaster_Act.Rows[0][strFieldName].ToString() != "" && dtProcessMaster_Act.Rows[0][strFieldName].ToString().Contains(":"))
                                {
                                    hh = dtProcessMaster_Act.Rows[0][strFieldName].ToString().Split(':')[0];
                                    mm = dtProcessMaster_Act.Rows[0][strFieldName].ToString().Split(':')[1];
                                }
                            }
                            else if (dtProcessLogTemp.Rows.Count > 0 && tableType == "Log" && dtProcessLogTemp.Rows[0][strFieldName].ToString() != "" && dtProcessLogTemp.Rows[0][strFieldName].ToString().Contains(":"))
                            {
                                hh = dtProcessLogTemp.Rows[0][strFieldName].ToString().Split(':')[0];
                                mm = dtProcessLogTemp.Rows[0][strFieldName].ToString().Split(':')[1];
                            }

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "HH_" + strFieldName;

                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                            DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                            DropDownList1.Width = 60;
                            DropDownList1.Enabled = D_Enabled;
                            DropDownList1.Font.Size = Font_Size;
                            for (int hrs = 0; hrs < 24; hrs++)
                            {
                                if (hrs < 10)
                                {
                                    DropDownList1.Items.Add("0" + hrs.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(hrs.ToString());
                                }
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, hh);
                            DropDownList1.Visible = blnShow;
                            dateControl.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "MM_" + strFieldName;

                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.Attributes.CssStyle.Add("width", "25%!important");
                            DropDownList1.Attributes.Add("class", GetControlCss("Combo Box"));
                            DropDownList1.Width = 60;
                            DropDownList1.Enabled = D_Enabled;
                            DropDownList1.Font.Size = Font_Size;
                            for (int minutes = 0; minutes < 60; minutes++)
                            {
                                if (minutes < 10)
                                {
                                    DropDownList1.Items.Add("0" + minutes.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(minutes.ToString());
                                }
                            }
                            FunctionClassObj.SelectValue(ref DropDownList1, mm);
                            DropDownList1.Visible = blnShow;
                            dateControl.Controls.Add(DropDownList1);

                            htmlGenericControlSAN.Controls.Add(dateControl);
                        }
                        htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        if (!Allow_Null)
                        {
                            // Required fields get a validator with ID "rfv_" plus the field name
                            // in the "save" group. It shows a red "*" and an error reading the
                            // caption followed by "required !".
                            RequiredFieldValidator Validaotr = new RequiredFieldValidator();
                            AjaxControlToolkit.ValidatorCalloutExtender vce = new AjaxControlToolkit.ValidatorCalloutExtender();
                            Validaotr.ID = "rfv_" + strFieldName;

                            // Time fields have no control named after the field, so the validator
                            // checks the minute list instead.
                            if (strControlType == "Time")
                            {
                                Validaotr.ControlToValidate = "MM_" + strFieldName;
                            }
                            else
                            {
                                Validaotr.ControlToValidate = strFieldName;
                            }
                            Validaotr.ErrorMessage = strHeaderText + " required !";
                            Validaotr.Style.Add("color", "red");
                            Validaotr.Text = "*";
                            Validaotr.ValidationGroup = "save";
                            Validaotr.SetFocusOnError = true;

                            vce.ID = "vce_" + strFieldName;
                            // The callout extender targets the validator by its ID, so the two IDs
                            // must stay in step.
                            vce.TargetControlID = "rfv_" + strFieldName;
                            htmlGenericControlSAN.Controls.Add(Validaotr);
                            htmlGenericControlSAN.Controls.Add(vce);

                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);

                            htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN);
                        }
                        if (row > 0)
                        {
                            // After every l-th field, counted by its position in the group, a
                            // full-width div forces a line break. For example, with l = 3 the
                            // breaks follow rows 2 and 5. Row 0 is skipped, so with l = 1 the
                            // first break follows row 1.
                            if (((row + 1) % l) == 0)
                            {
                                HtmlGenericControl htmlGenericControlSAN1 = new HtmlGenericControl();
                                htmlGenericControlSAN1 = new HtmlGenericControl("div");
                                htmlGenericControlSAN1.Attributes.Add("style", "width:100%");
                                htmlGenericControlSAN_Cols.Controls.Add(htmlGenericControlSAN1);
                            }
                        }
                    }
                    htmlGenericControlSAN_Title.Controls.Add(htmlGenericControlSAN_Cols);
                    // The window moves forward by l and End is capped at the field count. For
                    // example, 7 fields with l = 3 give windows [0,3), [3,6), [6,7).
                    Start = Start + l;
                    if (End + l <= dt_SAN_Grp.Rows.Count)
                    {
                        End = End + l;
                    }
                    else
                    {
                        End = dt_SAN_Grp.Rows.Count;
                    }

                }

            }
            // Each group's section is added to the placeholder here, so groups with no matching
            // fields still leave an empty section in the output.
            paraPlaceHolder.Controls.Add(htmlGenericControlSAN_Title);
        } //End Loop
    }
}
