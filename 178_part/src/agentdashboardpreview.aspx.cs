/*
 * Renders a configurable dashboard grid whose columns, criteria, joins and search form all come
 * from the Dashboard_Master, Dashboard_Details and Dashboard_SearchFields rows of the dashboard id
 * given in the query string. Page_Load rebuilds the search form on every request that carries that
 * id. btnFilter_Click later finds those same controls by id and turns their values into an SQL
 * condition, so the id scheme in both methods has to stay identical. The condition is kept in
 * Session["searchCondition"] and reused by the timer, the refresh button and paging, each of which
 * calls GetDashBoard to assemble and run the SELECT and bind dgvDashboard. The last result table
 * is kept in ViewState so grid row commands and the Excel export can read it without querying
 * again.
 */
using System;
using System.Data;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

public partial class AgentDashBoardPreview : System.Web.UI.Page
{
    #region Variable Declaration

    /// <summary>
    /// Scratch references reused for every dynamically built control. Each new control replaces the
    /// previous reference, while the control itself stays in the table cell it was added to. After
    /// Page_Load these fields therefore point only at the last control of each type that was
    /// created.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RequiredFieldValidator RequiredFieldValidator1;
    public RadioButtonList RadioButtonList1;
    public CompareValidator CompareValidator1;

    /// <summary>
    /// Helper used for every database read, list binding and value conversion on this page. The
    /// queries passed to it are plain SQL strings built by concatenation.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtDashBoardList = new DataTable();

    /// <summary>
    /// Shared scratch table. Page_Load reuses it for the dashboard row and for each lookup list,
    /// and GetDashBoard leaves the final grid data in it. printExcel_Click reloads it from
    /// ViewState.
    /// </summary>
    DataTable dtTemp = new DataTable();

    /// <summary>
    /// Select list that GetDashBoard builds from the visible Dashboard_Details rows. It is reset at
    /// the start of each call.
    /// </summary>
    String fieldsNames = "";
    
    /// <summary>
    /// Full SQL text assembled by GetDashBoard. It is shown in lblQueryTxt and run through GetData.
    /// </summary>
    String search = "";
    /// <summary>
    /// WHERE text built from the Criteria column of Dashboard_Details. It always starts with "1 = 1
    /// " before the per-field groups are appended.
    /// </summary>
    String criteriaCondition = "";
    #endregion

    #region Page Events
    /// <summary>
    /// Runs on every request, including postbacks and timer ticks. The dynamic search controls must
    /// be created again each time so that ASP.NET can restore their posted values before
    /// btnFilter_Click and the other event handlers, which run after Page_Load, read them through
    /// FindControl.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a DashboardId in the query string nothing is built, and the placeholder and grid
        // stay empty.
        if (Request.QueryString["DashboardId"] != null)
        {
            // The id is passed through StringToInt and back to invariant-culture text. Only that
            // integer text is concatenated into the queries below.
            string sDashboardId = FunctionClassObj.StringToInt(Request.QueryString["DashboardId"].ToString()).ToString(CultureInfo.InvariantCulture);

            #region Setting DashBoard

            // The dashboard list is rebound and reselected on every load. This is why the
            // one-argument GetDashBoard and btnFilter_Click can read DashBoardList.SelectedValue
            // and get the query-string id back.
            FunctionClassObj.BindDropDown(ref DashBoardList, "SELECT Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master ORDER BY Dashboard_Name");
            DashBoardList.SelectedValue = sDashboardId;

            // Copies the dashboard's stored flags into the IsEditable, Only_Last_Call_Log and
            // Show_In_New_Window controls through SelectValue. Process_Id and Input_Id go into
            // text controls whose text later names the Process_{id} tables in the grid command
            // handlers. An unknown id returns no row, and these controls keep their markup values.
            dtTemp = FunctionClassObj.GetData("SELECT Process_Id,IsEditable,Input_Id,Only_Last_Call_Log,Show_In_New_Window FROM Dashboard_Master WHERE Dashboard_Id =" + sDashboardId);

            if (dtTemp.Rows.Count > 0)
            {
                FunctionClassObj.SelectValue(ref IsEditable, dtTemp.Rows[0]["IsEditable"].ToString());
                FunctionClassObj.SelectValue(ref Only_Last_Call_Log, dtTemp.Rows[0]["Only_Last_Call_Log"].ToString());
                FunctionClassObj.SelectValue(ref Show_In_New_Window, dtTemp.Rows[0]["Show_In_New_Window"].ToString());
                Process_Id.Text = dtTemp.Rows[0]["Process_Id"].ToString();
                Input_Id.Text = dtTemp.Rows[0]["Input_Id"].ToString();
            }

            // lblpid has to be filled before the search controls are built, because the
            // Campaign_Name and callstatus lookups below put its text into their WHERE clauses.
            lblpid.Text = FunctionClassObj.ExecuteScalarString("SELECT Distinct Process_Id FROM Dashboard_Master WHERE Dashboard_Id =" + DashBoardList.SelectedValue + "");


            // Reads the same dashboard row again, keyed on the list's selected value set just
            // above, and sets IsEditable, Process_Id and Input_Id once more.
            dtTemp = FunctionClassObj.GetData("SELECT Process_Id,IsEditable,Input_Id FROM Dashboard_Master WHERE Dashboard_Id =" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue));

            if (dtTemp.Rows.Count > 0)
            {
                FunctionClassObj.SelectValue(ref IsEditable, dtTemp.Rows[0]["IsEditable"].ToString());
                Process_Id.Text = dtTemp.Rows[0]["Process_Id"].ToString();
                Input_Id.Text = dtTemp.Rows[0]["Input_Id"].ToString();
            }

            #endregion
            
            #region Creating Search Controls

            // Table that holds the whole search form. It is added to PlaceHolder_DashBoard, and
            // btnFilter_Click looks up every control inside it with
            // PlaceHolder_DashBoard.FindControl.
            Table objTable = new Table();
            objTable.HorizontalAlign = HorizontalAlign.Center;
            objTable.CellPadding = 0;
            objTable.CellSpacing = 1;
            objTable.BorderWidth = 0;
            objTable.CssClass = "Mybackground";

            TableRow objTableRow1, objTableRow2;
            TableCell objTableCell;

            // One row per search field. The row order decides where each field sits in the form
            // and the order of its condition in btnFilter_Click.
            DataTable dtSearch = FunctionClassObj.GetData("SELECT * FROM Dashboard_SearchFields WHERE Dashboard_Id = '" + DashBoardList.SelectedValue + "'");

            btnFilter.Visible = true;

            // Each table row takes up to iCellCounter (4) search fields, each as a label cell
            // followed by a control cell. The range iFrom up to but not including iTo is the slice
            // of search rows placed in the current table row.
            int iCellCounter = 4;
            int iFrom = 0;
            int iTo = 4;

            // With fewer than four search fields, the first slice is cut to the field count. For
            // example, 2 fields give iTo = 2, and both land in the first row.
            if (iTo > dtSearch.Rows.Count)
            {
                iTo = dtSearch.Rows.Count;
            }

            // The number of passes is the field count divided by 3, rounded up, while each pass
            // places up to 4 fields. With 7 fields there are 3 passes: fields 0-3, then 4-6, then
            // none, because iFrom (8) is already past iTo (7) and the inner loop does not run.
            int iRowCounter = dtSearch.Rows.Count / 3;
            if (dtSearch.Rows.Count % 3 != 0) iRowCounter++;

            for (int i = 0; i < iRowCounter; i++)
            {
                objTableRow1 = new TableRow();
                objTableRow2 = new TableRow();

                // Places the fields of the current slice. Every field adds two cells to
                // objTableRow1: its label and its input controls.
                for (int j = iFrom; j < iTo; j++)
                {
                    String sFieldName, sFieldId;

                    // sFieldName is the label text, with underscores shown as spaces. sFieldId is
                    // the control id: Field_Name alone, or Field_Name + "_" + Display_Field with
                    // spaces turned into underscores. For example, "Agent_Name" with display
                    // "Agent Code" gives "Agent_Name_Agent_Code". btnFilter_Click derives the id
                    // the same way.
                    if (dtSearch.Rows[j]["Display_Field"].ToString() == "")
                    {
                        sFieldName = FunctionClassObj.FirstLetterToUpper(dtSearch.Rows[j]["Field_Name"].ToString().Replace("_", " "));
                        sFieldId = dtSearch.Rows[j]["Field_Name"].ToString();
                    }
                    else
                    {
                        sFieldName = FunctionClassObj.FirstLetterToUpper(dtSearch.Rows[j]["Display_Field"].ToString().Replace("_", " "));
                        sFieldId = dtSearch.Rows[j]["Field_Name"].ToString() + "_" + dtSearch.Rows[j]["Display_Field"].ToString().Replace(" ", "_");
                    }

                    // A stored "--Select--" operator means no default. It becomes empty,
                    // SelectValue is skipped, and each operator list keeps its first item "=".
                    String sDefaultOperator = dtSearch.Rows[j]["Default_Operator"].ToString().Replace("--Select--", "");

                    String sFieldNameOrg = dtSearch.Rows[j]["Field_Name"].ToString();
                    String sDefaultValue = dtSearch.Rows[j]["Default_Value"].ToString();
                    String sFieldType = dtSearch.Rows[j]["Field_Type"].ToString();
                    String sControlType = dtSearch.Rows[j]["Control_Type"].ToString();
                    String sComboValue = dtSearch.Rows[j]["Combo_Value"].ToString();
                    // By_Other_DB decides whether Combo_Value goes to BindDropDown or BindListBox,
                    // the same call that takes SQL text for the dashboard list, or is split as a
                    // comma list. A NULL here makes Convert.ToBoolean throw an
                    // InvalidCastException.
                    Boolean bByOtherDB = Convert.ToBoolean(dtSearch.Rows[j]["By_Other_DB"]);

                    int iFontSize = 7;

                    // Cell For Label

                    objTableCell = new TableCell();
                    // Label cell. The colon is appended here, so stored display names should not
                    // carry one.
                    objTableCell.Text = sFieldName + ":";
                    objTableCell.Font.Bold = true;
                    objTableCell.Font.Size = iFontSize;
                    objTableCell.HorizontalAlign = HorizontalAlign.Left;
                    objTableCell.VerticalAlign = VerticalAlign.Middle;
                    objTableRow1.Cells.Add(objTableCell);

                    // Cell For Controls                                               

                    objTableCell = new TableCell();
                    // Control cell. Each branch below adds its controls to this one cell, and the
                    // cell is added to the row after the branches.
                    objTableCell.HorizontalAlign = HorizontalAlign.Left;
                    objTableCell.VerticalAlign = VerticalAlign.Top;

                    // The Decimal check comes first, so a Decimal field gets the
                    // operator-and-range controls whatever its Control_Type, including a Decimal
                    // Phone_No.
                    if (sFieldType == "Decimal")
                    {
                        #region Creating controls   

                        // The operator list id is "ddl" + sFieldId. btnFilter_Click reads it for a
                        // Decimal field only when the To box is empty, and for Phone_No always.
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = "ddl" + sFieldId;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.None;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Width = 40;
                        DropDownList1.Font.Size = iFontSize;

                        // The four operators are inserted with equal text and value.
                        // btnFilter_Click copies the selected text straight into the SQL
                        // condition.
                        DropDownList1.Items.Insert(0, "=");
                        DropDownList1.Items.Insert(1, "<=");
                        DropDownList1.Items.Insert(2, ">=");
                        DropDownList1.Items.Insert(3, "!=");

                        if (!String.IsNullOrEmpty(sDefaultOperator))
                        {
                            FunctionClassObj.SelectValue(ref DropDownList1, sDefaultOperator);
                        }

                        // The "From_" box takes Default_Value as its starting text, while the
                        // "To_" box starts empty. Filling both makes btnFilter_Click use BETWEEN.
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + sFieldId;
                        TextBox1.Text = sDefaultValue;
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.Height = 17;
                        TextBox1.ToolTip = "From";
                        TextBox1.Font.Size = iFontSize;

                        objTableCell.Controls.Add(DropDownList1);
                        objTableCell.Controls.Add(TextBox1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + sFieldId;
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.Height = 17;
                        TextBox1.Font.Size = iFontSize;
                        TextBox1.ToolTip = "To";

                        objTableCell.Controls.Add(TextBox1);

                        #endregion
                    }
                    else if (sControlType == "Text Box" && sFieldNameOrg != "Branch_Name" && sFieldNameOrg != "Agent_Name" && sFieldNameOrg != "Campaign_Name" && sFieldNameOrg != "callstatus")
                    {
                        #region Creating controls 

                        // In the Text Box branch only Phone_No and Extention_No get an operator
                        // list in front of the text box. The four lookup field names are excluded
                        // from this branch and become drop-down lists in the next one.
                        if (sFieldNameOrg == "Phone_No" || sFieldNameOrg == "Extention_No")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "ddl" + sFieldId;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.None;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Width = 40;
                            DropDownList1.Font.Size = iFontSize;

                            DropDownList1.Items.Insert(0, "=");
                            DropDownList1.Items.Insert(1, "<=");
                            DropDownList1.Items.Insert(2, ">=");
                            DropDownList1.Items.Insert(3, "!=");

                            if (!String.IsNullOrEmpty(sDefaultOperator))
                            {
                                FunctionClassObj.SelectValue(ref DropDownList1, sDefaultOperator);
                            }

                            objTableCell.Controls.Add(DropDownList1);
                        }

                        TextBox1 = new TextBox();
                        // The text box id is exactly sFieldId, with no prefix. The validator's
                        // ControlToValidate and btnFilter_Click both depend on that.
                        TextBox1.ID = sFieldId;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Height = 17;
                        TextBox1.Font.Size = iFontSize;

                        objTableCell.Controls.Add(TextBox1);

                        // A field is mandatory only when Allow_Null reads exactly "False". Any
                        // other text, including an empty value, adds no validator.
                        if (dtSearch.Rows[j]["Allow_Null"].ToString() == "False")
                        {
                            // The validator id is sFieldId + "RequiredFieldValidator1", and the
                            // callout extender below targets it by that id. Its group "s" ties it
                            // to buttons in the same validation group.
                            RequiredFieldValidator1 = new RequiredFieldValidator();
                            RequiredFieldValidator1.ID = sFieldId + "RequiredFieldValidator1";
                            RequiredFieldValidator1.ErrorMessage = sFieldId + " Required.";
                            RequiredFieldValidator1.ControlToValidate = sFieldId;
                            RequiredFieldValidator1.Text = "*";
                            RequiredFieldValidator1.ValidationGroup = "s";
                            objTableCell.Controls.Add(RequiredFieldValidator1);

                            // The callout extender goes into UpdatePanel1's content template
                            // rather than the table cell. It finds its validator by
                            // TargetControlID, which must equal the validator id set above.
                            AjaxControlToolkit.ValidatorCalloutExtender objVCE = new AjaxControlToolkit.ValidatorCalloutExtender();
                            objVCE.TargetControlID = sFieldId + "RequiredFieldValidator1";
                            objVCE.Enabled = true;
                            objVCE.ID = sFieldId + "ValidatorCalloutExtender1";
                            objVCE.EnableViewState = true;

                            UpdatePanel1.ContentTemplateContainer.Controls.Add(objVCE);
                        }

                        #endregion

                    }
                    else if (sFieldNameOrg == "Branch_Name" || sFieldNameOrg == "Agent_Name" || sFieldNameOrg == "Campaign_Name" || sFieldNameOrg == "callstatus")
                    {
                        #region Creating controls 

                        // Each lookup query aliases its columns as ValueField and TextField, so
                        // the single binding below fits all four lists.
                        if (sFieldNameOrg == "Branch_Name")
                        {
                            dtTemp = FunctionClassObj.GetData("select Branch_Id ValueField, Branch_name TextField  From Branch_Master order By Branch_Name ");
                        }

                        if (sFieldNameOrg == "Agent_Name")
                        {
                            dtTemp = FunctionClassObj.GetData("Select Agent_Name ValueField,Agent_Name TextField from Admin_Agent_Master ORDER BY Agent_Name");
                        }

                        if (sFieldNameOrg == "Campaign_Name")
                        {
                            // Campaign and call-status options are limited to the dashboard's
                            // process through the id stored in lblpid.
                            dtTemp = FunctionClassObj.GetData("Select Campaign_Name TextField,Campaign_Id ValueField from Campaign_Master where Process_Id =" + lblpid.Text);
                        }

                        if (sFieldNameOrg == "callstatus")
                        {
                            dtTemp = FunctionClassObj.GetData(" select Call_Status TextField,Call_Status ValueField from callStatus where Pid=" + lblpid.Text);
                        }

                        // Lookup lists use sFieldId without a prefix. btnFilter_Click reads the
                        // selected item's text, not its value.
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = sFieldId;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.None;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = iFontSize;

                        DropDownList1.DataSource = dtTemp;
                        DropDownList1.DataTextField = "TextField";
                        DropDownList1.DataValueField = "ValueField";
                        DropDownList1.DataBind();

                        // The placeholder is inserted after DataBind so it stays first. Its value
                        // equals its text, "--Select--", which is what the CompareValidator and
                        // btnFilter_Click compare against.
                        DropDownList1.Items.Insert(0, "--Select--");

                        objTableCell.Controls.Add(DropDownList1);

                        if (dtSearch.Rows[j]["Allow_Null"].ToString() == "False")
                        {
                            // A NotEqual comparison against "--Select--" makes the placeholder
                            // fail validation, so a mandatory lookup needs a real choice.
                            CompareValidator1 = new CompareValidator();
                            CompareValidator1.ID = sFieldId + "CompareValidator1";
                            CompareValidator1.ErrorMessage = sFieldId + " Required.";
                            CompareValidator1.ControlToValidate = sFieldId;
                            CompareValidator1.Text = "*";
                            CompareValidator1.Operator = ValidationCompareOperator.NotEqual;
                            CompareValidator1.ValueToCompare = "--Select--";
                            CompareValidator1.ValidationGroup = "s";
                            objTableCell.Controls.Add(CompareValidator1);

                            AjaxControlToolkit.ValidatorCalloutExtender objVCE = new AjaxControlToolkit.ValidatorCalloutExtender();
                            objVCE.TargetControlID = sFieldId + "CompareValidator1";
                            objVCE.Enabled = true;
                            objVCE.ID = sFieldId + "ValidatorCalloutExtender1";
                            objVCE.EnableViewState = true;

                            UpdatePanel1.ContentTemplateContainer.Controls.Add(objVCE);
                        }

                        #endregion
                    }
                    else
                    {
                        // The remaining fields are chosen by Control_Type. A type that matches
                        // none of the cases below gets a label and an empty control cell, and
                        // btnFilter_Click adds no condition for it.
                        if (sControlType == "Combo Box")
                        {
                            #region Creating controls

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = sFieldId;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.None;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = iFontSize;

                            // With By_Other_DB set, Combo_Value is handed to BindDropDown, and the
                            // list gets whatever items that call produces.
                            if (bByOtherDB == true)
                            {
                                FunctionClassObj.BindDropDown(ref DropDownList1, sComboValue);

                            }
                            else
                            {
                                // Split always returns at least one element, so an empty
                                // Combo_Value yields one blank option after the placeholder.
                                String[] sComboValues = sComboValue.Split(',');
                                // Here the placeholder's value is "" while its text is
                                // "--Select--". btnFilter_Click tests the text, so the placeholder
                                // still adds no condition.
                                DropDownList1.Items.Add("--Select--");
                                DropDownList1.Items[0].Value = "";

                                foreach (String sValue in sComboValues)
                                {
                                    DropDownList1.Items.Add(sValue);
                                }
                            }

                            objTableCell.Controls.Add(DropDownList1);

                            if (dtSearch.Rows[j]["Allow_Null"].ToString() == "False")
                            {
                                CompareValidator1 = new CompareValidator();
                                CompareValidator1.ID = sFieldId + "CompareValidator1";
                                CompareValidator1.ErrorMessage = sFieldId + " Required.";
                                CompareValidator1.ControlToValidate = sFieldId;
                                CompareValidator1.Text = "*";
                                CompareValidator1.Operator = ValidationCompareOperator.NotEqual;
                                CompareValidator1.ValueToCompare = "--Select--";
                                CompareValidator1.ValidationGroup = "s";
                                objTableCell.Controls.Add(CompareValidator1);

                                AjaxControlToolkit.ValidatorCalloutExtender objVCE = new AjaxControlToolkit.ValidatorCalloutExtender();
                                objVCE.TargetControlID = sFieldId + "CompareValidator1";
                                objVCE.Enabled = true;
                                objVCE.ID = sFieldId + "ValidatorCalloutExtender1";
                                objVCE.EnableViewState = true;

                                UpdatePanel1.ContentTemplateContainer.Controls.Add(objVCE);
                            }
                            #endregion

                        }
                        else if (sControlType == "List Box")
                        {
                            #region Creating controls

                            // A list box has no placeholder and no validator. In btnFilter_Click
                            // no selection counts as "--Select--" and adds no condition.
                            ListBox1 = new ListBox();
                            ListBox1.ID = sFieldId;
                            ListBox1.Style["Position"] = "Static";
                            ListBox1.BorderColor = Color.SteelBlue;
                            ListBox1.BorderStyle = BorderStyle.Solid;
                            ListBox1.BorderWidth = 1;
                            ListBox1.Font.Size = iFontSize;

                            if (bByOtherDB == true)
                            {
                                FunctionClassObj.BindListBox(ref ListBox1, sComboValue);
                            }
                            else
                            {
                                String[] sComboValues = sComboValue.Split(',');

                                foreach (String sValue in sComboValues)
                                {
                                    ListBox1.Items.Add(sValue);
                                }
                            }

                            objTableCell.Controls.Add(ListBox1);

                            #endregion
                        }
                        else if (sControlType == "Radio Button")
                        {
                            #region Creating controls

                            RadioButtonList1 = new RadioButtonList();
                            RadioButtonList1.ID = sFieldId;
                            RadioButtonList1.Style["Position"] = "Static";
                            RadioButtonList1.BorderColor = Color.SteelBlue;
                            RadioButtonList1.BorderStyle = BorderStyle.Solid;
                            RadioButtonList1.BorderWidth = 1;
                            RadioButtonList1.Font.Size = iFontSize;

                            // The options come from the comma list even when By_Other_DB is set.
                            // Split gives at least one element, so Items[0] below always exists.
                            String[] sComboValues = sComboValue.Split(',');

                            foreach (String sValue in sComboValues)
                            {
                                RadioButtonList1.Items.Add(sValue);
                            }

                            // Preselecting the first option means SelectedItem is never null, so
                            // btnFilter_Click always adds an equality condition for a radio field.
                            RadioButtonList1.Items[0].Selected = true;

                            objTableCell.Controls.Add(RadioButtonList1);

                            #endregion
                        }
                        else if (sControlType == "Check Box")
                        {
                            #region Creating controls

                            // A check box always contributes a condition in btnFilter_Click,
                            // comparing the field with 'True' or 'False' from its Checked state.
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = sFieldId;
                            CheckBox1.Style["Position"] = "Static";
                            CheckBox1.Font.Size = iFontSize;

                            objTableCell.Controls.Add(CheckBox1);

                            #endregion
                        }
                        else if (sControlType == "Date Time Picker")
                        {
                            #region Creating controls

                            // A date field gets four controls: an operator list "ddl" + id, a date
                            // box with id sFieldId, an hour list id + "HH" and a minute list id +
                            // "Min". btnFilter_Click joins them into one quoted date-time literal.
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "ddl" + sFieldId;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.None;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Width = 40;
                            DropDownList1.Font.Size = iFontSize;

                            DropDownList1.Items.Insert(0, "=");
                            DropDownList1.Items.Insert(1, "<=");
                            DropDownList1.Items.Insert(2, ">=");
                            DropDownList1.Items.Insert(3, "!=");

                            if (!String.IsNullOrEmpty(sDefaultOperator))
                            {
                                FunctionClassObj.SelectValue(ref DropDownList1, sDefaultOperator);
                            }

                            objTableCell.Controls.Add(DropDownList1);

                            TextBox1 = new TextBox();
                            TextBox1.ID = sFieldId;
                            TextBox1.Style["Position"] = "Static";
                            TextBox1.BorderColor = Color.SteelBlue;
                            TextBox1.BorderStyle = BorderStyle.Solid;
                            TextBox1.BorderWidth = 1;
                            TextBox1.Height = 17;
                            TextBox1.Width = 70;
                            TextBox1.Font.Size = iFontSize;

                            // Only the default getdate(), in any letter case, is honoured. It
                            // fills today's date in the dd/MM/yyyy form that the calendar extender
                            // uses. Any other Default_Value leaves the box empty.
                            if (sDefaultValue.ToLower() == "getdate()") TextBox1.Text = DateTime.Now.ToString("dd/MM/yyyy");

                            objTableCell.Controls.Add(TextBox1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = sFieldId + "HH";
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.None;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Width = 40;
                            DropDownList1.Font.Size = iFontSize;

                            for (int iHour = 0; iHour < 24; iHour++)
                            {
                                // Inserting at index iHour appends in order and pads to two
                                // digits, giving "00" to "23". The minute list below gives "00" to
                                // "59" the same way, so both always have a selection.
                                DropDownList1.Items.Insert(iHour, iHour < 10 ? "0" + iHour.ToString() : iHour.ToString());
                            }

                            objTableCell.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = sFieldId + "Min";
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.None;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Width = 40;
                            DropDownList1.Font.Size = iFontSize;

                            for (int iMinute = 0; iMinute < 60; iMinute++)
                            {
                                DropDownList1.Items.Insert(iMinute, iMinute < 10 ? "0" + iMinute.ToString() : iMinute.ToString());
                            }

                            objTableCell.Controls.Add(DropDownList1);

                            // The calendar popup attaches to the date box through TargetControlID
                            // and writes dates as dd/MM/yyyy, which btnFilter_Click passes through
                            // ConvertMdy.
                            AjaxControlToolkit.CalendarExtender objCalenderExtender = new AjaxControlToolkit.CalendarExtender();
                            objCalenderExtender.ID = "Calender_" + sFieldId;
                            objCalenderExtender.Enabled = true;
                            objCalenderExtender.Format = "dd/MM/yyyy";
                            objCalenderExtender.TargetControlID = sFieldId;

                            UpdatePanel1.ContentTemplateContainer.Controls.Add(objCalenderExtender);

                            if (dtSearch.Rows[j]["Allow_Null"].ToString() == "False")
                            {
                                RequiredFieldValidator1 = new RequiredFieldValidator();
                                RequiredFieldValidator1.ID = sFieldId + "RequiredFieldValidator1";
                                RequiredFieldValidator1.ErrorMessage = sFieldId + " Required.";
                                RequiredFieldValidator1.ControlToValidate = sFieldId;
                                RequiredFieldValidator1.Text = "*";
                                RequiredFieldValidator1.ValidationGroup = "s";
                                objTableCell.Controls.Add(RequiredFieldValidator1);

                                AjaxControlToolkit.ValidatorCalloutExtender objVCE = new AjaxControlToolkit.ValidatorCalloutExtender();
                                objVCE.TargetControlID = sFieldId + "RequiredFieldValidator1";
                                objVCE.Enabled = true;
                                objVCE.ID = sFieldId + "ValidatorCalloutExtender1";
                                objVCE.EnableViewState = true;

                                UpdatePanel1.ContentTemplateContainer.Controls.Add(objVCE);
                            }
                            #endregion

                        }

                    }

                    // Add Cell To Row

                    objTableRow1.Cells.Add(objTableCell);
                }

                // Add Row To Table

                objTable.Rows.Add(objTableRow2);
                // Both rows are added on each pass, with objTableRow2 placed above objTableRow1.
                // Only objTableRow1 receives the label and control cells.
                objTable.Rows.Add(objTableRow1);

                // The next slice starts four fields on, and its end is capped at the field count.
                // For example, with 6 fields the first pass covers 0-3, then iFrom = 4 and iTo =
                // 6.
                iFrom += iCellCounter;

                if (iTo + iCellCounter <= dtSearch.Rows.Count)
                {
                    iTo += iCellCounter;
                }
                else
                {
                    iTo = dtSearch.Rows.Count;
                }
            }

            // Add Table To PlaceHolder

            PlaceHolder_DashBoard.Controls.Add(objTable);

            #endregion

            // Only the first GET runs the dashboard automatically, and only when Auto_Popup is
            // set. Postbacks are served by the event handlers, which run after this rebuild.
            if (!IsPostBack)
            {
                // The CASE maps NULL or 0 to 0 and any other value to 1, so check_popup is 0 or 1
                // whenever the row exists.
                int check_popup = FunctionClassObj.ExecuteScalar("SELECT CASE WHEN Auto_Popup IS NULL OR Auto_Popup = 0 THEN 0 ELSE 1 END FROM Dashboard_Master WHERE Dashboard_Id=" + sDashboardId + "");
                if (check_popup > 0)
                {
                    GetDashBoard(sDashboardId,"");
                }
            }
        }
    }  

    #endregion

    #region Private Events


    protected void DashBoardList_SelectedIndexChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Builds and runs the dashboard query for an explicit id. It takes Only_Last_Call_Log from the
    /// database row, passes the EnableEncryption session flag to GetData and saves the query text
    /// in Session["Search"]. Its only caller is Page_Load's auto-popup path, with an empty
    /// searchCondition.
    /// </summary>
    public void GetDashBoard(String sDashboardId,String searchCondition)
    {
        #region Field Collection

        // Rows[0] is read without a row check, so an id with no Dashboard_Master row throws an
        // IndexOutOfRangeException on the next line.
        DataTable dtDashboardMaster = FunctionClassObj.GetData("SELECT Dashboard_Id,Dashboard_Name,Process_Id,Refresh_Interval,Only_Last_Call_Log FROM Dashboard_Master WHERE Dashboard_Id = '" + sDashboardId + "'");
        // The heading is the process name, a colon, and the dashboard name, found through the
        // dashboard's Process_Id.
        lblDashboardHeading.Text = FunctionClassObj.ExecuteScalarString("SELECT Process_Name FROM Process WHERE PId = '" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "'") + " : " + dtDashboardMaster.Rows[0]["Dashboard_Name"].ToString();

        // Refresh_Interval is stored in seconds and Timer1.Interval is in milliseconds, so 30
        // becomes 30000. A value that StringToInt turns into 0 leaves Timer1 as it was.
        if (FunctionClassObj.StringToInt(dtDashboardMaster.Rows[0]["Refresh_Interval"].ToString()) != 0)
        {
            Timer1.Interval = FunctionClassObj.StringToInt(dtDashboardMaster.Rows[0]["Refresh_Interval"].ToString()) * 1000;
            Timer1.Enabled = true;
        }

        // All detail rows feed the criteria and the ORDER BY. Only rows with Visible_Field = 1
        // become select columns and GROUP BY members.
        DataTable dtDashboardDetails = FunctionClassObj.GetData("SELECT Field_Name,Field_Type,Field_Formula,Display_Name,Function_Name,Order_By,Criteria,Visible_Field FROM Dashboard_Details WHERE Dashboard_Id = '" + sDashboardId + "'");
        DataTable dtfiltered_by_vCol = FunctionClassObj.FilterRecords(dtDashboardDetails, "Visible_Field = 1");
        #endregion

        // The field is reset because it would otherwise still hold the select list from an earlier
        // build on the same page instance.
        fieldsNames = "";

        #region creating fields according to dataset

        // Each visible row adds one item to the select list, chosen by Field_Name, then
        // Field_Type, then Function_Name.
        for (int i = 0; i < dtfiltered_by_vCol.Rows.Count; i++)
        {
            // A formula row adds its Field_Formula text as is, followed by the bracketed
            // Display_Name alias when one is set.
            if (dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() == "--Formula")
            {
                fieldsNames = fieldsNames + " " + dtfiltered_by_vCol.Rows[i]["Field_Formula"].ToString();
            }
            else if (dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() == "Start_Time" || dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() == "Pick_Time" || dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() == "End_Time")
            {
                // The three time columns use SQL Server CONVERT style 13. The raw column name is
                // added as alias only when no Display_Name exists, because otherwise the bracketed
                // display name is added below.
                fieldsNames = fieldsNames + "Convert(varchar," + dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() + ",13) ";
                if (String.IsNullOrEmpty(dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString()))
                {
                    fieldsNames += dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString();
                }

            }
            else if (dtfiltered_by_vCol.Rows[i]["Field_Type"].ToString() == "Date Time")
            {

                // Other "Date Time" fields use CONVERT style 101, so they show the date without a
                // time. The alias follows the same rule as above.
                fieldsNames = fieldsNames + "Convert(varchar," + dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() + ",101) ";
                if (String.IsNullOrEmpty(dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString()))
                {
                    fieldsNames += dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString();
                }
            }
            else if (dtfiltered_by_vCol.Rows[i]["Function_Name"].ToString() != "--Select--")
            {

                // An aggregate column's default alias drops dots and brackets and adds the
                // function name. For example, "Log.[Duration]" with SUM gives "SUM(Log.[Duration])
                // LogDuration_SUM". In this overload only the exact text "--Select--" counts as no
                // function.
                fieldsNames = fieldsNames + " " + dtfiltered_by_vCol.Rows[i]["Function_Name"].ToString() + "(" + dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() + ") ";

                if (String.IsNullOrEmpty(dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString()))
                {
                    fieldsNames = fieldsNames + dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString().Replace(".", "").Replace("[", "").Replace("]", "") + "_" + dtfiltered_by_vCol.Rows[i]["Function_Name"].ToString();
                }
            }
            else
            {
                // Plain columns are added by name, and a Display_Name becomes their alias just
                // below.
                fieldsNames += dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString();
            }

            // A non-blank Display_Name becomes a bracketed alias, so it may contain spaces, e.g.
            // "Agent_Name [Agent Name]".
            if (!String.IsNullOrEmpty(dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString().Trim()))
            {
                fieldsNames = fieldsNames + " [" + dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString() + "]";
            }

            // Commas separate items, with none after the last. For example, plain A shown as
            // "Agent" and SUM over B with no display name give "A [Agent], SUM(B) B_SUM".
            if (i < dtfiltered_by_vCol.Rows.Count - 1)
            {
                fieldsNames += ",";
            }
        }
        #endregion

        #region Creating criteria

        // Starting with "1 = 1 " lets every criterion group be appended with " and ", and it means
        // the WHERE clause below always has a condition.
        criteriaCondition = "1 = 1 ";

        // Criteria come from every detail row, visible or not. Formula rows are skipped because
        // they have no single field name to put in front of the operands.
        for (int i = 0; i < dtDashboardDetails.Rows.Count; i++)
        {
            if (!String.IsNullOrEmpty(dtDashboardDetails.Rows[i]["Criteria"].ToString().Trim()) && dtDashboardDetails.Rows[i]["Field_Name"].ToString() != "--Formula")
            {
                // The whole criterion is uppercased, including any quoted values, before it is
                // split around OR and AND.
                String strCriteria = dtDashboardDetails.Rows[i]["Criteria"].ToString().ToUpper();

                // '#' marks the split points around the OR and AND connectors. For example,
                // "'busy' or 'nr'" becomes "'BUSY'#OR#'NR'", which splits into "'BUSY'", "OR" and
                // "'NR'".
                strCriteria = strCriteria.Replace(" OR ", "#OR#").Replace(" AND ", "#AND#").Replace(" AND", "#AND").Replace("AND ", "AND#").Replace(" OR", "#OR").Replace("OR ", "#OR");

                String[] criteriaArr = strCriteria.Split('#');
                strCriteria = "(";

                for (int j = 0; j < criteriaArr.Length; j++)
                {
                    // Connectors pass through unchanged, and each operand gets the field name in
                    // front. With a comparison sign only the name is added (">5" gives "Field
                    // >5"). Otherwise " = " is inserted, so the example above becomes "(
                    // Call_Status = 'BUSY' OR Call_Status = 'NR')".
                    if (criteriaArr[j].ToLower().Trim() != "or" && criteriaArr[j].ToLower().Trim() != "and")
                    {
                        if (criteriaArr[j].Contains(">") || criteriaArr[j].Contains("<") || criteriaArr[j].Contains("="))
                        {
                            strCriteria = strCriteria + " " + dtDashboardDetails.Rows[i]["Field_Name"].ToString() + " " + criteriaArr[j];
                        }
                        else
                        {
                            strCriteria = strCriteria + " " + dtDashboardDetails.Rows[i]["Field_Name"].ToString() + " = " + criteriaArr[j];
                        }
                    }
                    else
                    {
                        strCriteria = strCriteria + " " + criteriaArr[j].ToString();
                    }
                }
                strCriteria += ")";

                // Each field's parenthesised group is ANDed onto the running condition, so
                // separate rows narrow the result together.
                criteriaCondition = criteriaCondition + " and " + strCriteria;
            }
        }

        #endregion

        #region Final Query

        // Table names are built from the process id: Process_{id}_Master, Process_{id}_Log and
        // Campaign_{id}_Mapping. A process id of 5 gives "FROM Process_5_Master".
        search = "SELECT " + fieldsNames + " FROM Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Master";

        search = search + " LEFT OUTER JOIN Branch_Master ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id = Branch_Master.Branch_Id ";

        // With Only_Last_Call_Log, a derived table picks the highest Log_Id per Master_Id, so each
        // master row joins at most its latest log row. Masters with no log still appear, with null
        // log columns.
        if (Convert.ToBoolean(dtDashboardMaster.Rows[0]["Only_Last_Call_Log"].ToString()))
        {
            // Get Only Last Call Log

            search = search + " LEFT OUTER JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id FROM Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log WHERE 1 = 1 GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id ";
            search = search + " LEFT OUTER JOIN Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log ON Last_Call_Log.Log_Id = Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Log_Id ";
           search = search + " LEFT JOIN Campaign_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.SrNo = Campaign_Mapping.SrNo AND Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id ";
        }
        else
        {
            // Without it, the RIGHT OUTER JOIN returns one row per log entry, including log rows
            // whose Master_Id matches no master row.
            search = search + " RIGHT OUTER JOIN Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id = Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Master_Id ";
            search = search + " LEFT OUTER JOIN Campaign_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.SrNo = Campaign_Mapping.SrNo AND Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id";
        }

        // Campaign_Master is joined through the log's Campaign_Id in both join shapes, so campaign
        // columns are null when there is no log row.
        search = search + " LEFT OUTER JOIN Campaign_Master ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Master.Campaign_Id";

        if (!String.IsNullOrEmpty(criteriaCondition))
        {
            // The $$SESSION_USER_NAME$$ placeholder in stored criteria becomes
            // Session["Agent_Name"]. If that session value is missing, ToString throws a
            // NullReferenceException.
            search = search + " WHERE  " + criteriaCondition.Replace("$$SESSION_USER_NAME$$", Session["Agent_Name"].ToString());
        }
        else
        {
            search += " WHERE  Log_Id != 0 ";
        }

        // searchCondition from btnFilter_Click begins with " AND", so it extends the WHERE clause.
        // The placeholder is replaced again because the filter text and Dashboard_Remarks may
        // carry it too.
        search = search + " " + searchCondition;
        search = search.Replace("$$SESSION_USER_NAME$$", Session["Agent_Name"].ToString());


        // A GROUP BY is added once, at the first visible row with an aggregate. It lists every
        // visible, non-formula column without a function, and the loop then breaks.
        for (int i = 0; i < dtfiltered_by_vCol.Rows.Count; i++)
        {
            if (dtfiltered_by_vCol.Rows[i]["Function_Name"].ToString() != "--Select--")
            {
                search += " GROUP BY ";
                for (int j = 0; j < dtfiltered_by_vCol.Rows.Count; j++)
                {
                    if (dtfiltered_by_vCol.Rows[j]["Function_Name"].ToString() == "--Select--" && dtfiltered_by_vCol.Rows[j]["Field_Name"].ToString() != "--Formula")
                    {
                        search = search + dtfiltered_by_vCol.Rows[j]["Field_Name"].ToString() + ",";
                    }
                }

                // Removes the comma left after the last grouped column, e.g. "GROUP BY A,B,"
                // becomes "GROUP BY A,B".
                if (search.Substring(search.Length - 1, 1) == ",")
                {
                    search = search.Substring(0, search.Length - 1);
                }

                break;
            }
            else
            {
                continue;
            }
        }

        String sOrderByField = String.Empty;

        #region Order By
        // Every detail row flagged Order_By "True" is sorted on, visible or not, in row order.
        // Flagged rows A then B give " ORDER BY A, B".
        for (int i = 0; i < dtDashboardDetails.Rows.Count; i++)
        {
            if (dtDashboardDetails.Rows[i]["Order_By"].ToString() == "True")
            {
                if (sOrderByField == String.Empty)
                {
                    sOrderByField = " ORDER BY " + dtDashboardDetails.Rows[i]["Field_Name"].ToString();
                }
                else
                {
                    sOrderByField = sOrderByField + ", " + dtDashboardDetails.Rows[i]["Field_Name"].ToString();
                }
            }
        }
        search += sOrderByField;
        #endregion

        #endregion

        #region Resetting user settings on the basis of searchCondition

        // A non-empty Dashboard_Query replaces everything built above. Only $$Condition$$ and
        // $$SESSION_USER_NAME$$ are substituted, so the criteria, GROUP BY and ORDER BY from
        // Dashboard_Details do not apply to it.
        String sDashboardQuery = FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Query FROM Dashboard_Master WHERE Dashboard_Id = " + sDashboardId);
        if (!String.IsNullOrEmpty(sDashboardQuery))
            search = sDashboardQuery.Replace("$$Condition$$", searchCondition).Replace("$$SESSION_USER_NAME$$", Session["Agent_Name"].ToString());

        #endregion

        // The final SQL is shown in lblQueryTxt, whichever way it was produced.
        lblQueryTxt.Text = search;
        Session["Search"] = search;
        // The result is kept in ViewState so dgvDashboard_ItemCommand and printExcel_Click can
        // read the same rows the grid was bound to.
        dtTemp = FunctionClassObj.GetData(search, FunctionClassObj.StringToBoolean(Session["EnableEncryption"]));
        ViewState["dtTemp"] = dtTemp;
        dgvDashboard.DataSource = dtTemp;
        dgvDashboard.DataBind();

        // The refresh and pause buttons and the grid appear only after a first load.
        refreshButton.Visible = pauseButton.Visible = true;
        dgvDashboard.Visible = lblDashboardHeading.Visible = true;
        // Column 0 of the grid is shown only when IsEditable is checked.
        dgvDashboard.Columns[0].Visible = IsEditable.Checked;
    }

    /// <summary>
    /// Overload used by the filter, the timer, refresh and paging. It reads the id from
    /// DashBoardList and the join shape from the Only_Last_Call_Log control. It runs GetData
    /// without the encryption flag, does not set Session["Search"], and appends the record count to
    /// the heading.
    /// </summary>
    public void GetDashBoard(String searchCondition)
    {
        #region Field Collection

        // DashBoardList.SelectedValue is reset from the query string in every Page_Load, which
        // runs before any handler that calls this overload.
        DataTable dtDashboardMaster = FunctionClassObj.GetData("SELECT Dashboard_Id,Dashboard_Name,Process_Id,Refresh_Interval FROM Dashboard_Master WHERE Dashboard_Id = '" + DashBoardList.SelectedValue + "'");
        lblDashboardHeading.Text = FunctionClassObj.ExecuteScalarString("SELECT Process_Name FROM Process WHERE PId = '" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "'") + " : " + dtDashboardMaster.Rows[0]["Dashboard_Name"].ToString();


        // Seconds are converted to milliseconds as in the other overload, and every tick runs the
        // query again with the saved condition.
        if (FunctionClassObj.StringToInt(dtDashboardMaster.Rows[0]["Refresh_Interval"].ToString()) != 0)
        {
            Timer1.Interval = FunctionClassObj.StringToInt(dtDashboardMaster.Rows[0]["Refresh_Interval"].ToString()) * 1000;
            Timer1.Enabled = true;
        }

        // Detail rows are read the same way as in the other overload: all of them feed the
        // criteria and ordering, and the visible ones feed the select list.
        DataTable dtDashboardDetails = FunctionClassObj.GetData("SELECT Field_Name,Field_Type,Field_Formula,Display_Name,Function_Name,Order_By,Criteria,Visible_Field FROM Dashboard_Details WHERE Dashboard_Id = '" + DashBoardList.SelectedValue + "'");
        DataTable dtfiltered_by_vCol = FunctionClassObj.FilterRecords(dtDashboardDetails, "Visible_Field = 1");
        #endregion

        fieldsNames = "";


        #region creating fields according to dataset

        // Builds the select list with the same per-row rules as the other overload.
        for (int i = 0; i < dtfiltered_by_vCol.Rows.Count; i++)
        {
            if (dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() == "--Formula")
            {
                fieldsNames = fieldsNames + " " + dtfiltered_by_vCol.Rows[i]["Field_Formula"].ToString();
            }
            else if (dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() == "Start_Time" || dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() == "Pick_Time" || dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() == "End_Time")
            {
                fieldsNames = fieldsNames + "Convert(varchar," + dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() + ",13) ";
                if (String.IsNullOrEmpty(dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString()))
                {
                    fieldsNames += dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString();
                }

            }
            else if (dtfiltered_by_vCol.Rows[i]["Field_Type"].ToString() == "Date Time")
            {

                fieldsNames = fieldsNames + "Convert(varchar," + dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() + ",101) ";
                if (String.IsNullOrEmpty(dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString()))
                {
                    fieldsNames += dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString();
                }
            }
            else if (dtfiltered_by_vCol.Rows[i]["Function_Name"].ToString() != "--Select--")
            {

                fieldsNames = fieldsNames + " " + dtfiltered_by_vCol.Rows[i]["Function_Name"].ToString() + "(" + dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString() + ") ";

                if (String.IsNullOrEmpty(dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString()))
                {
                    fieldsNames = fieldsNames + dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString().Replace(".", "").Replace("[", "").Replace("]", "") + "_" + dtfiltered_by_vCol.Rows[i]["Function_Name"].ToString();
                }
            }
            else
            {
                fieldsNames += dtfiltered_by_vCol.Rows[i]["Field_Name"].ToString();
            }

            if (!String.IsNullOrEmpty(dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString().Trim()))
            {
                fieldsNames = fieldsNames + " [" + dtfiltered_by_vCol.Rows[i]["Display_Name"].ToString() + "]";
            }

            if (i < dtfiltered_by_vCol.Rows.Count - 1)
            {
                fieldsNames += ",";
            }
        }
        #endregion

        #region Creating criteria

        // Builds the criteria with the same OR/AND splitting as the other overload.
        criteriaCondition = "1 = 1 ";

        for (int i = 0; i < dtDashboardDetails.Rows.Count; i++)
        {
            if (!String.IsNullOrEmpty(dtDashboardDetails.Rows[i]["Criteria"].ToString().Trim()) && dtDashboardDetails.Rows[i]["Field_Name"].ToString() != "--Formula")
            {
                String strCriteria = dtDashboardDetails.Rows[i]["Criteria"].ToString().ToUpper();

                strCriteria = strCriteria.Replace(" OR ", "#OR#").Replace(" AND ", "#AND#").Replace(" AND", "#AND").Replace("AND ", "AND#").Replace(" OR", "#OR").Replace("OR ", "#OR");

                String[] criteriaArr = strCriteria.Split('#');
                strCriteria = "(";

                for (int j = 0; j < criteriaArr.Length; j++)
                {
                    if (criteriaArr[j].ToLower().Trim() != "or" && criteriaArr[j].ToLower().Trim() != "and")
                    {
                        if (criteriaArr[j].Contains(">") || criteriaArr[j].Contains("<") || criteriaArr[j].Contains("="))
                        {
                            strCriteria = strCriteria + " " + dtDashboardDetails.Rows[i]["Field_Name"].ToString() + " " + criteriaArr[j];
                        }
                        else
                        {
                            strCriteria = strCriteria + " " + dtDashboardDetails.Rows[i]["Field_Name"].ToString() + " = " + criteriaArr[j];
                        }
                    }
                    else
                    {
                        strCriteria = strCriteria + " " + criteriaArr[j].ToString();
                    }
                }
                strCriteria += ")";

                criteriaCondition = criteriaCondition + " and " + strCriteria;
            }
        }

        #endregion

        #region Final Query

        search = "SELECT " + fieldsNames + " FROM Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Master";

        search = search + " LEFT OUTER JOIN Branch_Master ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id = Branch_Master.Branch_Id ";

        // The join shape follows the Only_Last_Call_Log control, which Page_Load sets from
        // Dashboard_Master on each request, instead of the database row itself.
        if (Only_Last_Call_Log.Checked)
        {
            // Get Only Last Call Log

            search = search + " LEFT OUTER JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id FROM Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log WHERE 1 = 1 GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id ";
            search = search + " LEFT OUTER JOIN Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log ON Last_Call_Log.Log_Id = Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Log_Id ";
            search = search + " LEFT JOIN Campaign_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.SrNo = Campaign_Mapping.SrNo AND Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id ";

        }
        else
        {
            search = search + " RIGHT OUTER JOIN Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id = Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Master_Id ";
            search = search + " LEFT OUTER JOIN Campaign_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.SrNo = Campaign_Mapping.SrNo AND Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id";
        }

        search = search + " LEFT OUTER JOIN Campaign_Master ON Process_" + dtDashboardMaster.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Master.Campaign_Id";

        if (!String.IsNullOrEmpty(criteriaCondition))
        {
            search = search + " WHERE  " + criteriaCondition.Replace("$$SESSION_USER_NAME$$", Session["Agent_Name"].ToString());
        }
        else
        {
            search += " WHERE  Log_Id != 0 ";
        }

        search = search + " " + searchCondition;
        search = search.Replace("$$SESSION_USER_NAME$$", Session["Agent_Name"].ToString());


        for (int i = 0; i < dtfiltered_by_vCol.Rows.Count; i++)
        {
            // Here an empty Function_Name also counts as no aggregate when deciding whether to add
            // a GROUP BY.
            if (dtfiltered_by_vCol.Rows[i]["Function_Name"].ToString() != "--Select--" && dtfiltered_by_vCol.Rows[i]["Function_Name"].ToString() != "")
            {
                search += " GROUP BY ";
                for (int j = 0; j < dtfiltered_by_vCol.Rows.Count; j++)
                {
                    if (dtfiltered_by_vCol.Rows[j]["Function_Name"].ToString() == "--Select--" && dtfiltered_by_vCol.Rows[j]["Field_Name"].ToString() != "--Formula")
                    {
                        search = search + dtfiltered_by_vCol.Rows[j]["Field_Name"].ToString() + ",";
                    }
                }

                if (search.Substring(search.Length - 1, 1) == ",")
                {
                    search = search.Substring(0, search.Length - 1);
                }

                break;
            }
            else
            {
                continue;
            }
        }

        String sOrderByField = String.Empty;

        #region Order By
        for (int i = 0; i < dtDashboardDetails.Rows.Count; i++)
        {
            if (dtDashboardDetails.Rows[i]["Order_By"].ToString() == "True")
            {
                if (sOrderByField == String.Empty)
                {
                    sOrderByField = " ORDER BY " + dtDashboardDetails.Rows[i]["Field_Name"].ToString();
                }
                else
                {
                    sOrderByField = sOrderByField + ", " + dtDashboardDetails.Rows[i]["Field_Name"].ToString();
                }
            }
        }
        search += sOrderByField;
        #endregion

        #endregion

        #region Resetting user settings on the basis of searchCondition

        // A stored Dashboard_Query overrides the built query here as well, with the same two
        // placeholders substituted.
        String sDashboardQuery = FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Query FROM Dashboard_Master WHERE Dashboard_Id = " + DashBoardList.SelectedValue);
        if (!String.IsNullOrEmpty(sDashboardQuery))
            search = sDashboardQuery.Replace("$$Condition$$", searchCondition).Replace("$$SESSION_USER_NAME$$", Session["Agent_Name"].ToString());

        #endregion

        lblQueryTxt.Text = search;

        // Runs without the EnableEncryption flag, unlike the two-argument overload.
        dtTemp = FunctionClassObj.GetData(search);
        ViewState["dtTemp"] = dtTemp;
        dgvDashboard.DataSource = dtTemp;
        dgvDashboard.DataBind();

        // The count covers every row returned, not just the current grid page, e.g. "Sales : Daily
        // Total Records : 42".
        lblDashboardHeading.Text = lblDashboardHeading.Text + " Total Records : " + dtTemp.Rows.Count;

        refreshButton.Visible = pauseButton.Visible = true;
        dgvDashboard.Visible = lblDashboardHeading.Visible = true;
        dgvDashboard.Columns[0].Visible = IsEditable.Checked;
    }


    /// <summary>
    /// Re-runs the dashboard with the last saved condition. Before any filter,
    /// Convert.ToString(null) gives "" and the dashboard runs unfiltered.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        GetDashBoard(Convert.ToString(Session["searchCondition"]));
    }

    /// <summary>
    /// Reads each search control that Page_Load rebuilt and appends one " AND ..." clause per
    /// filled field. It then adds Dashboard_Remarks, saves the result for the timer, refresh and
    /// paging, and runs the dashboard.
    /// </summary>
    protected void btnFilter_Click(object sender, EventArgs e)
    {
        String sSearchCondition = "";

        #region Search Condition

        // Reads the same search rows in the same order as Page_Load. The id must match the one
        // used there: if FindControl returns null, the next property access throws a
        // NullReferenceException.
        DataTable dtSearch = FunctionClassObj.GetData("SELECT * FROM Dashboard_SearchFields WHERE Dashboard_Id = '" + DashBoardList.SelectedValue + "'");

        for (int i = 0; i < dtSearch.Rows.Count; i++)
        {
            String sFieldId;

            if (dtSearch.Rows[i]["Display_Field"].ToString() == "")
            {
                sFieldId = dtSearch.Rows[i]["Field_Name"].ToString();
            }
            else
            {
                sFieldId = dtSearch.Rows[i]["Field_Name"].ToString() + "_" + dtSearch.Rows[i]["Display_Field"].ToString().Replace(" ", "_");
            }

            String sFieldName;
            String sFieldNameOrg = dtSearch.Rows[i]["Field_Name"].ToString();

            // A formula field uses its Formula column as the left-hand side only when
            // Display_Field is also set. Otherwise Field_Name is used.
            if (dtSearch.Rows[i]["Display_Field"].ToString() != "" && dtSearch.Rows[i]["Field_Name"].ToString().ToLower() == "--formula")
            {
                sFieldName = dtSearch.Rows[i]["Formula"].ToString();
            }
            else
            {
                sFieldName = dtSearch.Rows[i]["Field_Name"].ToString();
            }

            String sFieldType = dtSearch.Rows[i]["Field_Type"].ToString();
            String sControlType = dtSearch.Rows[i]["Control_Type"].ToString();

            // Phone_No is handled first, whatever its type. A Decimal phone field reads the
            // "From_" box that the Decimal branch created. With "=" and 9876 on process 5, the
            // clause is " AND Process_5_Master.Phone_No ='9876'".
            if (sFieldNameOrg.ToLower() == "phone_no")
            {
                String sPhoneId = sFieldType == "Decimal" ? "From_" + sFieldId : sFieldId;
                if (((TextBox)PlaceHolder_DashBoard.FindControl(sPhoneId)).Text.Trim() != "")
                {
                    sSearchCondition = sSearchCondition + " AND Process_" + FunctionClassObj.ExecuteScalar("SELECT Process_Id FROM Dashboard_Master WHERE Dashboard_Id = '" + DashBoardList.SelectedValue + "'") + "_Master.Phone_No " + ((DropDownList)PlaceHolder_DashBoard.FindControl("ddl" + sFieldId)).SelectedItem.Text + "'" + ((TextBox)PlaceHolder_DashBoard.FindControl(sPhoneId)).Text.Trim().Replace("'", "") + "'";
                }

            }
            else if (sFieldType == "Decimal")
            {
                // Single quotes are stripped before parsing. Invariant parsing with
                // NumberStyles.Number accepts "1,000.5" as 1000.5.
                String sNumberFrom = ((TextBox)PlaceHolder_DashBoard.FindControl("from_" + sFieldId)).Text.Trim().Replace("'", "");
                String sNumberTo = ((TextBox)PlaceHolder_DashBoard.FindControl("to_" + sFieldId)).Text.Trim().Replace("'", "");
                Decimal dNumberFrom, dNumberTo;

                // With both bounds parsed, BETWEEN is used, e.g. 10 and 20.5 give " AND [Amount]
                // BETWEEN 10 AND 20.5". With only From, the operator list is used. A To value
                // alone or unparsable text adds nothing.
                if (sNumberFrom != "" && sNumberTo != "" && Decimal.TryParse(sNumberFrom, NumberStyles.Number, CultureInfo.InvariantCulture, out dNumberFrom) && Decimal.TryParse(sNumberTo, NumberStyles.Number, CultureInfo.InvariantCulture, out dNumberTo))
                {
                    sSearchCondition = sSearchCondition + " AND [" + sFieldName + "] BETWEEN " + dNumberFrom.ToString(CultureInfo.InvariantCulture) + " AND " + dNumberTo.ToString(CultureInfo.InvariantCulture);
                }
                else if (sNumberFrom != "" && sNumberTo == "" && Decimal.TryParse(sNumberFrom, NumberStyles.Number, CultureInfo.InvariantCulture, out dNumberFrom))
                {
                    sSearchCondition = sSearchCondition + " AND [" + sFieldName + "] " + ((DropDownList)PlaceHolder_DashBoard.FindControl("ddl" + sFieldId)).SelectedItem.Text + " " + dNumberFrom.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (sControlType == "Text Box" && sFieldNameOrg != "Branch_Name" && sFieldNameOrg != "Agent_Name" && sFieldNameOrg != "Campaign_Name" && sFieldNameOrg != "callstatus")
            {
                // An empty or blank text box adds no condition.
                if (((TextBox)PlaceHolder_DashBoard.FindControl(sFieldId)).Text.Trim() != "")
                {
                    // Text boxes give exact equality on the typed text, with single quotes
                    // removed.
                    sSearchCondition = sSearchCondition + " AND [" + sFieldName + "]  ='" + ((TextBox)PlaceHolder_DashBoard.FindControl(sFieldId)).Text.Trim().Replace("'", "") + "'";
                }
            }
            else if (sFieldNameOrg == "Branch_Name" || sFieldNameOrg == "Agent_Name" || sFieldNameOrg == "Campaign_Name" || sFieldNameOrg == "callstatus")
            {
                // The selected item's text is compared, not its value, so Branch_Name and
                // Campaign_Name match names rather than ids. The placeholder adds nothing.
                String sCriteria = ((DropDownList)PlaceHolder_DashBoard.FindControl(sFieldId)).SelectedItem.Text;

                if (sCriteria != "--Select--")
                {
                    sSearchCondition = sSearchCondition + " AND [" + sFieldName + "] = '" + sCriteria + "'";
                }
            }
            else if (sControlType == "Combo Box")
            {
                // A combo box also compares the visible text. Its placeholder text "--Select--" is
                // skipped even though its value is "".
                String sCriteria = ((DropDownList)PlaceHolder_DashBoard.FindControl(sFieldId)).SelectedItem.Text;

                if (sCriteria != "--Select--")
                {
                    sSearchCondition = sSearchCondition + " AND [" + sFieldName + "] = '" + sCriteria + "'";
                }
            }
            else if (sControlType == "List Box")
            {
                ListBox lbCriteria = (ListBox)PlaceHolder_DashBoard.FindControl(sFieldId);
                // No selection counts as the placeholder. Only the first selected item is used,
                // even when several are selected.
                String sCriteria = lbCriteria.SelectedItem == null ? "--Select--" : lbCriteria.SelectedItem.Text;

                if (sCriteria != "--Select--")
                {
                    sSearchCondition = sSearchCondition + " AND [" + sFieldName + "] = '" + sCriteria + "'";
                }
            }
            else if (sControlType == "Radio Button")
            {
                // A radio field always adds an equality on its selected option, because Page_Load
                // preselects the first one.
                sSearchCondition = sSearchCondition + " AND [" + sFieldName + "] = '" + ((RadioButtonList)PlaceHolder_DashBoard.FindControl(sFieldId)).SelectedItem.Text + "' ";
            }
            else if (sControlType == "Check Box")
            {
                // A check box always adds a condition. The field name is not bracketed here, and
                // the value is 'True' or 'False'.
                sSearchCondition = sSearchCondition + " AND " + sFieldName + " = '" + ((CheckBox)PlaceHolder_DashBoard.FindControl(sFieldId)).Checked + "' ";
            }
            else if (sControlType == "Date Time Picker")
            {
                // A date field adds nothing when its date box is blank.
                if (((TextBox)PlaceHolder_DashBoard.FindControl(sFieldId)).Text.Trim() != String.Empty)
                {
                    // The date text goes through ConvertMdy, then the hour and minute are
                    // appended. For example, ">=" with 09 and 30 gives " AND Start_Time >=
                    // '<converted date> 09:30'".
                    sSearchCondition = sSearchCondition + " AND " + sFieldName + " " + ((DropDownList)PlaceHolder_DashBoard.FindControl("ddl" + sFieldId)).SelectedItem.Text + " '" + (FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder_DashBoard.FindControl(sFieldId)).Text.Trim().Replace("'",""))) + " " + ((DropDownList)PlaceHolder_DashBoard.FindControl(sFieldId + "HH")).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_DashBoard.FindControl(sFieldId + "Min")).SelectedItem.Text + "'";
                }
            }
        }

        #endregion

        // Dashboard_Remarks is appended verbatim after the field clauses. To extend the WHERE
        // clause it has to begin with a connector such as " AND".
        sSearchCondition = sSearchCondition + FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Remarks FROM Dashboard_Master WHERE Dashboard_Id = '" + DashBoardList.SelectedValue + "'");
        // Saved so the timer, refresh and paging reuse the same filter on later requests.
        Session["searchCondition"] = sSearchCondition;

        // Runs the one-argument overload, which may replace the whole query if Dashboard_Query is
        // set, keeping only this condition.
        GetDashBoard(sSearchCondition);
    }

    protected void refreshButton_Click(object sender, ImageClickEventArgs e)
    {
        // Refresh re-runs with the saved condition, or with none if no filter was applied.
        GetDashBoard(Convert.ToString(Session["searchCondition"]));
    }

    /// <summary>
    /// Toggles automatic refresh. The button image reflects whether Timer1 is now running.
    /// </summary>
    protected void pauseButton_Click(object sender, ImageClickEventArgs e)
    {
        if (Timer1.Enabled)
        {
            Timer1.Enabled = false;
            pauseButton.ImageUrl = "~/images/timer.bmp";
        }
        else
        {
            Timer1.Enabled = true;
            pauseButton.ImageUrl = "~/images/timer1.bmp";
        }
    }

    /// <summary>
    /// Builds the edit-log URL for a grid row and shows it in Label1. Cell 3 of the row supplies
    /// the phone number, or the master id when the process hides phone numbers.
    /// </summary>
    protected void dgvDashboard_EditCommand(object source, DataGridCommandEventArgs e)
    {
        try
        {
            String strphone = e.Item.Cells[3].Text.ToString();
            String strmasterId = "0";

            // When Hide_Phone_No is positive, cell 3 is taken as the Master_Id directly. Otherwise
            // the master row is looked up by phone number.
            if (FunctionClassObj.ExecuteScalar("Select Hide_Phone_No FROM PROCESS WHERE Pid=" + Process_Id.Text + "") > 0)
            {
                strmasterId = strphone;
            }
            else
            {
                strmasterId = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + Process_Id.Text + "_Master WHERE Phone_No = '" + strphone + "'");
    
            }

            // Takes the newest log entry for that master, then that log's campaign.
            String sLogId = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Log_Id FROM Process_" + Process_Id.Text + "_Log WHERE Master_Id = " + strmasterId + " ORDER BY Log_Id DESC");
            String sCampaignId = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + Process_Id.Text + "_Log WHERE Log_Id = " + sLogId);

            // The URL is kept in Session["callmodeurl"]. Log_Id passes through StringToInt, so an
            // empty lookup result becomes 0.
            Session["callmodeurl"] = "CallTransfer.aspx?callmode=editlog&ProcessId=" + Process_Id.Text  +"&Campaign_Id="+ sCampaignId +"&Log_Id=" + FunctionClassObj.StringToInt(sLogId) + "&MasterId=" + strmasterId;
            Label1.Text = Session["callmodeurl"].ToString();
            Label1.Visible = true;
        }
        catch (Exception ex)
        {
            // Any failure in the lookups shows only the exception message in Label1.
            Label1.Text = ex.Message;
            Label1.Visible = true;
        }
    }

    /// <summary>
    /// For a "Call" command, collects phone number, master id, log id and campaign id from the
    /// clicked row's data. It fills the gaps from the process tables and stores Phone_No and SrNo
    /// in session unless the number is marked DNC.
    /// </summary>
    protected void dgvDashboard_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Call")
        {
            Int32 iLogId = 0;
            Int32 iMasterId = 0;
            Int32 iCampaignId = 0;

            String sPhoneNo = "0";
            Boolean bLogIdColumn = false;
            Boolean bPhoneColumn = false;
            Boolean bMasterIdColumn = false;

            // Get DataTable From ViewState

            DataTable dtSearch = new DataTable();

            // Without a stored table the DataTable has no columns, every id keeps its default, and
            // nothing further happens.
            if (ViewState["dtTemp"] != null)
            {
                dtSearch = (DataTable)ViewState["dtTemp"];
            }

            // Column names are matched in lower case, so "Log_Id" and "LOGID" both count.
            foreach (DataColumn dc in dtSearch.Columns)
            {
                // The stop test runs at the top of each pass, so columns after the one that
                // completed the set are not read.
                if (bLogIdColumn == true && bPhoneColumn == true && bMasterIdColumn == true)
                {
                    break;
                }
                else
                {

                    if (dc.ColumnName.ToLower() == "csrno")
                    {
                        // DataSetIndex is the row's position in the bound data source, so it
                        // indexes the ViewState table correctly on any grid page.
                        Session["SrNo"] = FunctionClassObj.StringToInt(dtSearch.Rows[e.Item.DataSetIndex][dc.Ordinal].ToString());
                    }

                    if (dc.ColumnName.ToLower() == "log_id" || dc.ColumnName.ToLower() == "logid")
                    {
                        iLogId = FunctionClassObj.StringToInt(dtSearch.Rows[e.Item.DataSetIndex][dc.Ordinal].ToString());
                        bLogIdColumn = true;
                    }

                    // A "Primary No" column counts as both the phone number and the master id.
                    if (dc.ColumnName.ToLower() == "phoneno" || dc.ColumnName.ToLower() == "phone_no" || dc.ColumnName.ToLower() == "primary no")
                    {
                        sPhoneNo = dtSearch.Rows[e.Item.DataSetIndex][dc.Ordinal].ToString();
                        bPhoneColumn = true;
                    }


                    if (dc.ColumnName.ToLower() == "master_id" || dc.ColumnName.ToLower() == "masterid" || dc.ColumnName.ToLower() == "primary no")
                    {
                        iMasterId = FunctionClassObj.StringToInt(dtSearch.Rows[e.Item.DataSetIndex][dc.Ordinal].ToString());
                        bMasterIdColumn = true;
                    }
                    
                }

            }


            // No phone but a master id: phone number from the master row, latest log if none was
            // given, and that log's campaign.
            if (FunctionClassObj.StringToDecimal(sPhoneNo) == 0 && iMasterId != 0)
            {
                // Get Phone Number From Master_Id

                sPhoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Process_Id.Text + "_Master WHERE Master_Id = " + iMasterId);

                // Get Log_Id and Campaign_Id

                if (iLogId == 0 || !bLogIdColumn)
                {
                    iLogId = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + Process_Id.Text + "_Log WHERE Master_Id = " + iMasterId + " ORDER BY Log_Id DESC");
                }

                iCampaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Process_" + Process_Id.Text + "_Log WHERE Log_Id = " + iLogId);

            }

            // Still no phone but a log id: phone number, master id and campaign are all read from
            // that log row.
            if (FunctionClassObj.StringToDecimal(sPhoneNo) == 0 && iLogId != 0)
            {
                // Get Phone No From Log_Id

                sPhoneNo = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Phone_No FROM Process_" + Process_Id.Text + "_Log WHERE Log_Id = " + iLogId + " ORDER BY Log_Id DESC");

                // Get Master_Id From Log_Id

                iMasterId = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Master_Id FROM Process_" + Process_Id.Text + "_Log WHERE Log_Id = " + iLogId + " ORDER BY Log_Id DESC");

                // Get iCampaignId From Log_Id

                iCampaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Process_" + Process_Id.Text + "_Log WHERE Log_Id = " + iLogId);

            }

            // Only a non-zero phone number goes on, and the DNC check uses the process id held in
            // Session["pid"].
            if (FunctionClassObj.StringToDecimal(sPhoneNo) != 0)
            {
                Boolean dcn_flag= FunctionClassObj.IsDNCNumber(sPhoneNo, FunctionClassObj.StringToInt(Convert.ToString(Session["pid"])));
                if (!dcn_flag)
                {
                    // Phone No Exists

                    Session["Phone_No"] = sPhoneNo;

                    // Get Master_Id From Phone No
                    if (iMasterId == 0)
                    {
                        // The master id is looked up by phone only when no earlier step found it.
                        iMasterId = FunctionClassObj.ExecuteScalar("SELECT Master_Id FROM Process_" + Process_Id.Text + "_Master WHERE Phone_No  = '" + sPhoneNo + "'");
                    }

                    // Get Log_Id and Campaign_Id

                    if (iLogId == 0 || !bLogIdColumn)
                    {
                        // The log and campaign are refetched only when the row had no log column
                        // or a zero log id. If the log id came from the row, iCampaignId stays as
                        // the earlier fallbacks left it, possibly 0.
                        iLogId = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + Process_Id.Text + "_Log WHERE Master_Id = " + iMasterId + " ORDER BY Log_Id DESC");
                        // SrNo is then taken from the mapping row for this customer and campaign
                        // when the campaign is known, otherwise from the customer's first mapping
                        // row. A value already in Session["SrNo"] is kept.
                        iCampaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Process_" + Process_Id.Text + "_Log WHERE Log_Id = " + iLogId);
                    }

                    // Get SrNo
                    if (iCampaignId > 0 && Session["SrNo"] == null)
                        Session["SrNo"] = FunctionClassObj.ExecuteScalar("SELECT SrNo FROM Campaign_" + Process_Id.Text + "_Mapping WHERE Customer_Id = " + iMasterId + " AND Campaign_Id=" + iCampaignId);
                    else if (Session["SrNo"] == null)
                        Session["SrNo"] = FunctionClassObj.ExecuteScalar("SELECT TOP 1 SrNo FROM Campaign_" + Process_Id.Text + "_Mapping WHERE Customer_Id = " + iMasterId);
                }
            }
        }
    }

    #endregion

    #region Export To Excel

    /// <summary>
    /// Hands the last result table to ExportToExcel.aspx through Session["dtSearch"].
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        if (ViewState["dtTemp"] != null)
        {
            dtTemp = (DataTable)ViewState["dtTemp"];
            Session["dtSearch"] = dtTemp;
            // Response.Redirect ends the current response, so nothing after it in this request
            // runs.
            Response.Redirect("ExportToExcel.aspx");
        }
        else
        {
            // Without stored data only the heading is cleared.
            lblDashboardHeading.Text = "";
        }
    }
    #endregion

    #region Paging

    /// <summary>
    /// Moves the grid to the requested page and runs the query again with the saved condition.
    /// </summary>
    protected void dgvDashboard_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
    {
        // The page index must be set before rebinding, because DataBind shows the page that is
        // current at that moment.
        dgvDashboard.CurrentPageIndex = e.NewPageIndex;
        GetDashBoard(Convert.ToString(Session["searchCondition"]));
    }

    #endregion
}
