/*
 * Builds a dashboard page: the user picks a saved dashboard, fills in a filter form, and sees the
 * results of a generated SQL query. Page_Load fills the dashboard drop-down on first load. On
 * every request it rebuilds the filter form from the Dashboard_SearchFields rows of the selected
 * dashboard. btnFilter_Click finds those controls again by the same IDs and turns their values
 * into a SQL condition string. It saves that string in Session["searchCondition"] and passes it to
 * GetDashBoard, which composes a SELECT over the Process_<id>_Master and Process_<id>_Log tables
 * from the Dashboard_Details rows. The result either opens DashBoard.aspx in a new window, with
 * the query placed in Session["Search"], or is bound to the grid and kept in ViewState["dtTemp"]
 * for the row commands and the Excel export. Session["UserId"] equal to "1" lifts the per-user
 * dashboard and branch restrictions everywhere on the page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.DynamicData;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using System.Web.Profile;
using System.Web.Security;
using System.Web.Routing;
using ASP;
using System.Data;
using AjaxControlToolkit;
using System.Drawing;

public partial class cp_home : System.Web.UI.Page
{
    #region Page Variables
    /// <summary>
    /// Helper object that runs all database reads, drop-down binding and string conversions for
    /// this page; every query below goes through it.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtDashBoardList = new DataTable();
    /// <summary>
    /// Shared scratch table. Page_Load, DashBoardList_SelectedIndexChanged and printExcel_Click
    /// each overwrite it, so its contents only hold until the next assignment in the same request.
    /// </summary>
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Comma-separated SELECT column list that GetDashBoard rebuilds from scratch on each call.
    /// </summary>
    string fieldsNames = "";
    /// <summary>
    /// Full SQL text that GetDashBoard composes and then shows in lblQueryTxt.
    /// </summary>
    string search = "";
    /// <summary>
    /// WHERE-clause body that GetDashBoard rebuilds. It starts as "1 = 1 " so later parts can
    /// always be joined with AND.
    /// </summary>
    string criteriaCondition = "";

    /// <summary>
    /// Builder slots for dynamically created controls. Page_Load assigns a new instance to a slot
    /// for each control it builds, so after the loop a slot refers only to the last control of its
    /// type; the earlier controls stay reachable through the placeholder.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RequiredFieldValidator RequiredFieldValidator1;
    public RadioButtonList RadioButtonList1;
    public CompareValidator CompareValidator1;
    #endregion

    #region Instances
    /// <summary>
    /// Typed view of the request profile; the cast throws if Context.Profile is not a
    /// DefaultProfile.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get
        {
            return ((DefaultProfile)(Context.Profile));
        }
    }
    /// <summary>
    /// Typed view of the running application object, cast from Context.ApplicationInstance.
    /// </summary>
    protected global_asax ApplicationInstance
    {
        get
        {
            return ((global_asax)(Context.ApplicationInstance));
        }
    }
    /// <summary>
    /// Typed master page; the cast throws InvalidCastException if the page runs under a different
    /// master.
    /// </summary>
    public new ReportMasterPage Master
    {
        get
        {
            return (ReportMasterPage)base.Master;
        }
    }
    #endregion

    #region Page Events
    /// <summary>
    /// Runs on every request. Only the first GET fills the dashboard list and handles the
    /// first-login popup. Every request rebuilds the filter table, because dynamically added
    /// controls must be recreated before their posted values can be read in btnFilter_Click.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        
        string dashBoardId = string.Empty;
        DataTable dt = new DataTable();
        if (!this.IsPostBack)
        {
            // Called with table, column and type names before any query here reads
            // Dashboard_Master.Input_Id.
            FunctionClassObj.AddColumn("Dashboard_Master", "Input_Id","Int");

            if (Convert.ToString(Session["UserId"]) != "1")
            {
                FunctionClassObj.BindDropDown(ref DashBoardList, "SELECT Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master JOIN Dashboard_User ON Dashboard_User.Dashboard_Id = Dashboard_Master.Dashboard_Id WHERE User_Id = '" + Convert.ToString(Session["UserId"]) + "' ORDER BY Dashboard_Name");

                // Returns the user's default dashboard from User_Master only when it is also
                // linked to them in Dashboard_User; an empty result means no usable default.
                dashBoardId = FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Id FROM Dashboard_User WHERE User_Id = '" + Convert.ToString(Session["UserId"]) + "' AND Dashboard_Id = (SELECT Dashboard_Id FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserId"]) + "')");
                if (dashBoardId != "")
                {
                    DashBoardList.SelectedValue = dashBoardId;
                    // Process_Id of the preselected dashboard, kept in the hidden label so later
                    // queries (campaign and call status lists) can filter by process.
                    lblpid.Text = FunctionClassObj.ExecuteScalarString("SELECT Distinct Dashboard_Master.Process_Id FROM Dashboard_User JOIN Dashboard_Master ON Dashboard_Master.Dashboard_Id = Dashboard_User.Dashboard_Id WHERE Dashboard_Master.Dashboard_Id = " + dashBoardId);

                }
            }
            else
            {
                FunctionClassObj.BindDropDown(ref DashBoardList, "SELECT Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master ORDER BY Dashboard_Name");
            }
           

            // Runs for every user, including "1". The FindByValue check keeps the SelectedValue
            // assignment from throwing ArgumentOutOfRangeException when the stored default is not
            // among the bound items.
            dashBoardId = FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Id FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserId"]) + "'");
            if (dashBoardId != "" && DashBoardList.Items.FindByValue(dashBoardId) != null)
            {
                DashBoardList.SelectedValue = dashBoardId;
                lblpid.Text = FunctionClassObj.ExecuteScalarString("SELECT DISTINCT Dashboard_Master.Process_Id FROM Dashboard_User JOIN Dashboard_Master ON Dashboard_Master.Dashboard_Id = Dashboard_User.Dashboard_Id WHERE Dashboard_Master.Dashboard_Id = " + dashBoardId);

            }

            // Check If Auto Popup is On then popup the Dashboard
            if (Session["FirstLogin"] != null && Session["FirstLogin"].ToString() == "True")
            {
                // Auto popup on first login: the table is ordered by Dashboard_Id, so only the
                // lowest-numbered dashboard with Auto_Popup = 1 is opened, with an empty filter
                // condition.
                dt = new DataTable();

                if (Convert.ToString(Session["UserId"]) != "1")
                {
                    dt = FunctionClassObj.GetData("SELECT Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master JOIN Dashboard_User ON Dashboard_User.Dashboard_Id = Dashboard_Master.Dashboard_Id WHERE Auto_Popup = 1 AND User_Id = '" + Convert.ToString(Session["UserId"]) + "' ORDER BY Dashboard_Master.Dashboard_Id");
                }
                else
                {
                    dt = FunctionClassObj.GetData("SELECT Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master WHERE Auto_Popup = 1 ORDER BY Dashboard_Id");
                }

                if (dt.Rows.Count > 0)
                {
                    GetDashBoard(dt.Rows[0]["Dashboard_Id"].ToString(), "");
                }
                // Clearing the flag limits the popup to the first request after login that reaches
                // this point.
                Session["FirstLogin"] = null;
            }


        }

        // Any Action parameter disables the refresh timer for this request, whether or not the
        // action is recognised.
        if (Request.QueryString["Action"] != null)
        {
            string Action = Convert.ToString(Request.QueryString["Action"]);

            switch (Action)
            {
                case "OpenPopup":
                    string url = Convert.ToString(Request.QueryString["URL"]);
                    Uri targetUri;
                    if (Uri.TryCreate(Request.Url, url, out targetUri) && (targetUri.Scheme == Uri.UriSchemeHttp || targetUri.Scheme == Uri.UriSchemeHttps) && targetUri.Host == Request.Url.Host)
                    {
                        // The URL is JavaScript-string encoded before it is placed inside the
                        // quoted window.open argument.
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('" + HttpUtility.JavaScriptStringEncode(url) + "','DashboardMaster','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
                    }
                    
                    break;
            }


          
            this.Timer1.Enabled = false;
        }
        // When the placeholder entry is selected, the page shows the company logo from
        // Company_Setup and returns before building any filter controls.
        if (DashBoardList.SelectedValue == "--Select--")
        {
            Home_Page_Logo.ImageUrl = FunctionClassObj.ExecuteScalarString("SELECT Home_Page_Logo FROM Company_Setup");
            Home_Page_Logo.Visible = true;
            return;
        }
        else
        {
            Home_Page_Logo.Visible = false;
        }

        // Reloaded on every request because the campaign and call-status drop-downs below build
        // their queries from lblpid.Text.
        lblpid.Text = FunctionClassObj.ExecuteScalarString("SELECT Distinct Process_Id FROM Dashboard_Master WHERE Dashboard_Id =" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue));

        // Refreshes the editable flag and the hidden process and input ids from the selected
        // dashboard; if no row matches, the previous values stay.
        dtTemp = FunctionClassObj.GetData("SELECT Process_Id,IsEditable,Input_Id FROM Dashboard_Master WHERE Dashboard_Id =" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue));
                 
        if (dtTemp.Rows.Count > 0)
        {
            FunctionClassObj.SelectValue(ref IsEditable, dtTemp.Rows[0]["IsEditable"].ToString());
            Process_Id.Text = dtTemp.Rows[0]["Process_Id"].ToString();
            Input_Id.Text = dtTemp.Rows[0]["Input_Id"].ToString();
        }

        // Filter-form table; its rows alternate label and control cells for each search field.
        Table dashBoardTable = new Table();


        dashBoardTable.HorizontalAlign = HorizontalAlign.Center;
        dashBoardTable.CellPadding = 0;
        dashBoardTable.CellSpacing = 1;
        dashBoardTable.BorderWidth = 0;
        dashBoardTable.CssClass = "Mybackground";

        // One row per filter control to build; btnFilter_Click runs the same query so the control
        // IDs it derives match the ones created here.
        DataTable dashBoardFields = FunctionClassObj.GetData("SELECT * FROM Dashboard_SearchFields WHERE Dashboard_Id = '" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue) + "'");

        btnFilter.Visible = true;

        // columnsCount is how many fields each table row takes; currentColumnsCount is the
        // exclusive upper index for the current row and is capped at the field count.
        int columnsCount = 4;
        int fieldCounter = 0;
        int currentColumnsCount = 4;

        if (currentColumnsCount > dashBoardFields.Rows.Count)
        {
            currentColumnsCount = dashBoardFields.Rows.Count;
        }

        // Row count is the field count divided by 3, rounded up. For 5 fields that gives 2 rows:
        // row 0 handles indexes 0 to 3, then the bound moves to 5, and row 1 handles index 4. With
        // no fields, no rows are built and an empty table is added.
        int currentRowCount = dashBoardFields.Rows.Count / 3;

        if (dashBoardFields.Rows.Count % 3 != 0)
        {
            currentRowCount++;
        }

        for (int rowCounter = 0; rowCounter < currentRowCount; rowCounter++)
        {
            TableRow titleRow = new TableRow();
            TableRow dataRow = new TableRow();

            for (int colCounter = fieldCounter; colCounter < currentColumnsCount; colCounter++)
            {
                string fieldDisPlayName;
                string fieldName;
                string defaultOperator;
                string defaultValue;
                string fieldType;
                string controlType;
                string comboValue;

                bool IsComboFromOtherDatabase;


                // Without a Display_Field, both the label and the control ID come from Field_Name.
                // With one, the ID joins both names: Field_Name "City" with Display_Field "Home
                // City" gives the ID "City_Home_City", and the label is built from "Home City".
                if (dashBoardFields.Rows[colCounter]["Display_Field"].ToString() == "")
                {
                    fieldDisPlayName = (FunctionClassObj.FirstLetterToUpper(dashBoardFields.Rows[colCounter]["Field_Name"].ToString().Replace("_", " ")));
                    fieldName = dashBoardFields.Rows[colCounter]["Field_Name"].ToString();
                }
                else
                {
                    fieldDisPlayName = (FunctionClassObj.FirstLetterToUpper(dashBoardFields.Rows[colCounter]["Display_Field"].ToString().Replace("_", " ")));
                    fieldName = dashBoardFields.Rows[colCounter]["Field_Name"].ToString() + "_" + dashBoardFields.Rows[colCounter]["Display_Field"].ToString().Replace(" ", "_");
                }

                // A stored operator equal to the placeholder text becomes empty, so no operator is
                // preselected below.
                defaultOperator = dashBoardFields.Rows[colCounter]["Default_Operator"].ToString().Replace("--Select--", "");

                string databaseField = dashBoardFields.Rows[colCounter]["Field_Name"].ToString();

                defaultValue = dashBoardFields.Rows[colCounter]["Default_Value"].ToString();
                fieldType = dashBoardFields.Rows[colCounter]["Field_Type"].ToString();
                controlType = dashBoardFields.Rows[colCounter]["Control_Type"].ToString();
                comboValue = dashBoardFields.Rows[colCounter]["Combo_Value"].ToString();
                // Convert.ToBoolean throws InvalidCastException if the column holds DBNull, which
                // stops the page build.
                IsComboFromOtherDatabase = Convert.ToBoolean(dashBoardFields.Rows[colCounter]["By_Other_DB"]);

                int textSize = 7;

                TableCell titleCell = new TableCell();

                #region Title
                titleCell.Text = fieldDisPlayName + ":";
                titleCell.Font.Bold = true;
                titleCell.Font.Size = textSize;
                titleCell.HorizontalAlign = HorizontalAlign.Left;
                titleCell.VerticalAlign = VerticalAlign.Middle;
                titleRow.Cells.Add(titleCell);
                #endregion
                #region Data Row
                TableCell dataCell = new TableCell();
                dataCell.HorizontalAlign = HorizontalAlign.Left;
                dataCell.VerticalAlign = VerticalAlign.Top;

                //Control Value
                if (fieldType == "Decimal")
                {
                    #region Numeric Data
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = "ddl" + fieldName;
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.None;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Width = 40;
                    DropDownList1.Font.Size = textSize;
                    DropDownList1.Items.Insert(0, "=");
                    DropDownList1.Items.Insert(1, "<=");
                    DropDownList1.Items.Insert(2, ">=");
                    DropDownList1.Items.Insert(3, "!=");
                    if (!string.IsNullOrEmpty(defaultOperator))
                    {
                        FunctionClassObj.SelectValue(ref DropDownList1, defaultOperator);
                    }

                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + fieldName;
                    TextBox1.Text = defaultValue;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.Height = 17;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = textSize;

                    dataCell.Controls.Add(DropDownList1);
                    dataCell.Controls.Add(TextBox1);

                    // The slot is reused; the first text box stays in dataCell, which already
                    // holds its reference.
                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + fieldName;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.Height = 17;
                    TextBox1.Font.Size = textSize;
                    TextBox1.ToolTip = "To";

                    dataCell.Controls.Add(TextBox1);
                    #endregion
                }
                else
                {
                    #region Combo and List Box
                    // The four named columns are excluded here because the next branch always
                    // renders them as data-bound drop-downs, whatever their Control_Type.
                    if (controlType == "Text Box" && databaseField != "Branch_Name" && databaseField != "Agent_Name" && databaseField != "Campaign_Name" && databaseField != "callstatus")
                    {
                        #region Normal Text Boxes
                        // Phone and extension boxes also get an operator list with the ID
                        // "ddl<id>". btnFilter_Click reads that list only for the phone column.
                        if (databaseField == "Phone_No" || databaseField == "Extention_No")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "ddl" + fieldName;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.None;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Width = 40;
                            DropDownList1.Font.Size = textSize;
                            DropDownList1.Items.Insert(0, "=");
                            DropDownList1.Items.Insert(1, "<=");
                            DropDownList1.Items.Insert(2, ">=");
                            DropDownList1.Items.Insert(3, "!=");
                            if (!string.IsNullOrEmpty(defaultOperator))
                            {
                                FunctionClassObj.SelectValue(ref DropDownList1, defaultOperator);
                            }
                            dataCell.Controls.Add(DropDownList1);
                        }

                        TextBox1 = new TextBox();
                        TextBox1.ID = fieldName;

                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Height = 17;
                        TextBox1.Font.Size = textSize;

                        dataCell.Controls.Add(TextBox1);

                        // Allow_Null stored as "False" makes the field required in validation
                        // group "s". The callout extender goes into the update panel rather than
                        // the cell and finds its validator through TargetControlID.
                        if (dashBoardFields.Rows[colCounter]["Allow_Null"].ToString() == "False")
                        {
                            RequiredFieldValidator1 = new RequiredFieldValidator();
                            RequiredFieldValidator1.ID = fieldName + "RequiredFieldValidator1";
                            RequiredFieldValidator1.ErrorMessage = fieldName + " Required.";
                            RequiredFieldValidator1.ControlToValidate = fieldName;
                            RequiredFieldValidator1.Text = "*";
                            RequiredFieldValidator1.ValidationGroup = "s";

                            dataCell.Controls.Add(RequiredFieldValidator1);

                            ValidatorCalloutExtender RequiredFieldExender = new ValidatorCalloutExtender();
                            RequiredFieldExender.TargetControlID = fieldName + "RequiredFieldValidator1";
                            RequiredFieldExender.Enabled = true;
                            RequiredFieldExender.ID = fieldName + "ValidatorCalloutExtender1";
                            RequiredFieldExender.EnableViewState = true;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(RequiredFieldExender);
                        }
                        #endregion
                    }
                    else if ((databaseField == "Branch_Name" || databaseField == "Agent_Name" || databaseField == "Campaign_Name" || databaseField == "callstatus"))
                    {
                        #region Combo Box Special
                        // Only the Branch_Name list depends on the user: user "1" gets every
                        // branch, others only the branches linked in Branch_User. The other three
                        // lists are the same for everyone.
                        if (Convert.ToString(Session["UserId"]) != "1")
                        {
                            if (databaseField == "Branch_Name")
                            {
                                dtTemp = FunctionClassObj.GetData("select Branch_name TextField ,Branch_Master.Branch_Id ValueField From Branch_Master join Branch_User on Branch_User.Branch_Id=Branch_Master.Branch_Id where User_Id =" + Session["UserId"].ToString());
                            }
                        }
                        else
                        {
                            if (databaseField == "Branch_Name")
                            {
                                dtTemp = FunctionClassObj.GetData("select Branch_Id ValueField, Branch_name TextField  From Branch_Master order By Branch_Name ");
                            }
                        }
                        if (databaseField == "Agent_Name")
                        {
                            dtTemp = FunctionClassObj.GetData("Select Agent_Name ValueField,Agent_Name TextField from Admin_Agent_Master ORDER BY Agent_Name");
                        }



                        if (databaseField == "Campaign_Name")
                        {
                            // Depends on lblpid.Text having been set earlier in this request. If
                            // it is empty, the SQL ends with "Process_Id =" and the query fails.
                            dtTemp = FunctionClassObj.GetData("Select Campaign_Name TextField,Campaign_Id ValueField from Campaign_Master where Process_Id =" + lblpid.Text);
                        }
                        if (databaseField == "callstatus")
                        {
                            dtTemp = FunctionClassObj.GetData(" select Call_Status TextField,Call_Status ValueField from callStatus where Pid=" + lblpid.Text);
                        }

                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = fieldName;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.None;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = textSize;
                        // Each query above aliases its columns as TextField and ValueField so the
                        // same binding code serves all four lists.
                        DropDownList1.DataSource = dtTemp;
                        DropDownList1.DataTextField = "TextField";
                        DropDownList1.DataValueField = "ValueField";
                        DropDownList1.DataBind();
                        // The placeholder is inserted after DataBind so binding does not remove
                        // it. Its value equals its text, which the NotEqual CompareValidator below
                        // rejects.
                        DropDownList1.Items.Insert(0, "--Select--");
                        dataCell.Controls.Add(DropDownList1);

                        if (dashBoardFields.Rows[colCounter]["Allow_Null"].ToString() == "False")
                        {
                            CompareValidator1 = new CompareValidator();
                            CompareValidator1.ID = fieldName + "CompareValidator1";
                            CompareValidator1.ErrorMessage = fieldName + " Required.";
                            CompareValidator1.ControlToValidate = fieldName;
                            CompareValidator1.Text = "*";
                            CompareValidator1.Operator = ValidationCompareOperator.NotEqual;
                            CompareValidator1.ValueToCompare = "--Select--";
                            CompareValidator1.ValidationGroup = "s";
                            dataCell.Controls.Add(CompareValidator1);

                            ValidatorCalloutExtender CompareValidatorExtender = new ValidatorCalloutExtender();
                            CompareValidatorExtender.TargetControlID = fieldName + "CompareValidator1";
                            CompareValidatorExtender.Enabled = true;
                            CompareValidatorExtender.ID = fieldName + "ValidatorCalloutExtender1";
                            CompareValidatorExtender.EnableViewState = true;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(CompareValidatorExtender);
                        }
                        #endregion
                    }
                    else if (controlType == "Combo Box")
                    {
                        #region Combo Table
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = fieldName;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.None;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = textSize;

                        // With By_Other_DB set, Combo_Value is passed as a query for the helper to
                        // bind. Otherwise it is a comma list, so "Open,Closed" gives "--Select--",
                        // "Open", "Closed"; spaces after commas stay in the item text.
                        if (IsComboFromOtherDatabase)
                        {
                            FunctionClassObj.BindDropDown(ref DropDownList1, comboValue);
                        }
                        else
                        {
                            string[] arrComboList = comboValue.Split(',');
                            DropDownList1.Items.Add("--Select--");
                            // The placeholder gets an empty value while keeping its text, and
                            // btnFilter_Click tests the selected text, so leaving it selected adds
                            // no condition.
                            DropDownList1.Items[0].Value = "";

                            foreach (string s in arrComboList)
                            {
                                DropDownList1.Items.Add(s);
                            }
                        }

                        dataCell.Controls.Add(DropDownList1);

                        if (dashBoardFields.Rows[colCounter]["Allow_Null"].ToString() == "False")
                        {
                            CompareValidator1 = new CompareValidator();
                            CompareValidator1.ID = fieldName + "CompareValidator1";
                            CompareValidator1.ErrorMessage = fieldName + " Required.";
                            CompareValidator1.ControlToValidate = fieldName;
                            CompareValidator1.Text = "*";
                            CompareValidator1.Operator = ValidationCompareOperator.NotEqual;
                            CompareValidator1.ValueToCompare = "--Select--";
                            CompareValidator1.ValidationGroup = "s";
                            dataCell.Controls.Add(CompareValidator1);

                            ValidatorCalloutExtender CompareValidatorExtender = new ValidatorCalloutExtender();
                            CompareValidatorExtender.TargetControlID = fieldName + "CompareValidator1";
                            CompareValidatorExtender.Enabled = true;
                            CompareValidatorExtender.ID = fieldName + "ValidatorCalloutExtender1";
                            CompareValidatorExtender.EnableViewState = true;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(CompareValidatorExtender);
                        }
                        #endregion
                    }
                    else if (controlType == "List Box")
                    {
                        #region List Box
                        // List boxes get no placeholder item; btnFilter_Click treats having
                        // nothing selected the same as the placeholder.
                        ListBox1 = new ListBox();
                        ListBox1.ID = fieldName;
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = textSize;

                        if (IsComboFromOtherDatabase)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, comboValue);
                        }
                        else
                        {
                            string[] arrComboList = comboValue.Split(',');

                            foreach (string s in arrComboList)
                            {
                                ListBox1.Items.Add(s);
                            }
                        }

                        dataCell.Controls.Add(ListBox1);
                        #endregion
                    }
                    else if (controlType == "Radio Button")
                    {
                        #region Radio Button
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = fieldName;
                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = textSize;

                        // Split on an empty Combo_Value yields one empty string, so there is at
                        // least one item and the Items[0] selection below does not throw.
                        string[] arrComboList1 = comboValue.Split(',');

                        foreach (string s in arrComboList1)
                        {
                            RadioButtonList1.Items.Add(s);
                        }
                        // Preselecting the first option means btnFilter_Click always finds a
                        // selected item and always adds this field to the condition.
                        RadioButtonList1.Items[0].Selected = true;

                        dataCell.Controls.Add(RadioButtonList1);
                        #endregion
                    }
                    else if (controlType == "Check Box")
                    {
                        #region Check Box
                        // A check box always contributes to the filter, with its checked state
                        // written as "True" or "False".
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = fieldName;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = textSize;
                        dataCell.Controls.Add(CheckBox1);
                        #endregion
                    }
                    else if (controlType == "Date Time Picker")
                    {
                        #region Date Time
                        // The date filter is made of four controls: operator "ddl<id>", date box
                        // "<id>", hour list "<id>HH" and minute list "<id>Min". btnFilter_Click
                        // rebuilds these same suffixes to read them back.
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = "ddl" + fieldName;

                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.None;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Width = 40;
                        DropDownList1.Font.Size = textSize;
                        DropDownList1.Items.Insert(0, "=");
                        DropDownList1.Items.Insert(1, "<=");
                        DropDownList1.Items.Insert(2, ">=");
                        DropDownList1.Items.Insert(3, "!=");
                        if (!string.IsNullOrEmpty(defaultOperator))
                        {
                            FunctionClassObj.SelectValue(ref DropDownList1, defaultOperator);
                        }
                        dataCell.Controls.Add(DropDownList1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = fieldName;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Height = 17;
                        TextBox1.Width = 70;
                        TextBox1.Font.Size = textSize;

                        // Only the default value "getdate()", in any letter case, prefills the
                        // box, using today's date in dd/MM/yyyy to match the calendar format
                        // below.
                        if (defaultValue.ToLower() == "getdate()")
                        {
                            TextBox1.Text = DateTime.Now.ToString("dd/MM/yyyy");
                        }

                        dataCell.Controls.Add(TextBox1);

                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = fieldName + "HH";

                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.None;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Width = 40;
                        DropDownList1.Font.Size = textSize;

                        // Two-digit hours 00 to 23; for example, item 7 becomes "07", so the
                        // filter can join hour and minute as HH:mm.
                        for (int itemCount = 0; itemCount < 24; itemCount++)
                        {
                            DropDownList1.Items.Insert(itemCount, itemCount < 10 ? "0" + itemCount.ToString() : itemCount.ToString());
                        }

                        dataCell.Controls.Add(DropDownList1);

                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = fieldName + "Min";

                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.None;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Width = 40;
                        DropDownList1.Font.Size = textSize;

                        for (int itemCount = 0; itemCount < 60; itemCount++)
                        {
                            DropDownList1.Items.Insert(itemCount, itemCount < 10 ? "0" + itemCount.ToString() : itemCount.ToString());
                        }

                        dataCell.Controls.Add(DropDownList1);

                        #region Calender Extender
                        // The calendar popup targets the date box by its ID and writes dd/MM/yyyy.
                        // btnFilter_Click passes that text through ConvertMdy before putting it in
                        // SQL.
                        CalendarExtender CalendarExtender1 = new CalendarExtender();
                        CalendarExtender1.ID = "Calender_" + fieldName;
                        CalendarExtender1.Enabled = true;
                        CalendarExtender1.Format = "dd/MM/yyyy";
                        CalendarExtender1.TargetControlID = fieldName;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender1);
                        #endregion

                        if (dashBoardFields.Rows[colCounter]["Allow_Null"].ToString() == "False")
                        {
                            RequiredFieldValidator1 = new RequiredFieldValidator();
                            RequiredFieldValidator1.ID = fieldName + "RequiredFieldValidator1";
                            RequiredFieldValidator1.ErrorMessage = fieldName + " Required.";
                            RequiredFieldValidator1.ControlToValidate = fieldName;
                            RequiredFieldValidator1.Text = "*";
                            RequiredFieldValidator1.ValidationGroup = "s";
                            dataCell.Controls.Add(RequiredFieldValidator1);

                            ValidatorCalloutExtender RequiredFieldExender = new ValidatorCalloutExtender();
                            RequiredFieldExender.TargetControlID = fieldName + "RequiredFieldValidator1";
                            RequiredFieldExender.Enabled = true;
                            RequiredFieldExender.ID = fieldName + "ValidatorCalloutExtender1";
                            RequiredFieldExender.EnableViewState = true;
                            UpdatePanel1.ContentTemplateContainer.Controls.Add(RequiredFieldExender);
                        }

                        #endregion
                    }

                    #endregion
                }

                // Each data cell is appended to titleRow right after its label, so one table row
                // holds label and control pairs; dataRow gets no cells.
                titleRow.Cells.Add(dataCell);

                #endregion
            }

            dashBoardTable.Rows.Add(dataRow);
            dashBoardTable.Rows.Add(titleRow);

            // Moves the start index to the next block of four and widens the upper bound by four,
            // capped at the field count.
            fieldCounter += columnsCount;

            if (currentColumnsCount + (columnsCount) <= dashBoardFields.Rows.Count)
            {
                currentColumnsCount += columnsCount;
            }
            else
            {
                currentColumnsCount = dashBoardFields.Rows.Count;
            }
        }

        // The table is added on every request, including postbacks, so controls with the same IDs
        // exist when btnFilter_Click looks them up and their posted values have been loaded into
        // them.
        PlaceHolder_DashBoard.Controls.Add(dashBoardTable);
    }

    /// <summary>
    /// Runs after Page_Load on the postback, so the filter form for the newly selected dashboard is
    /// already built. Here the page loads that dashboard's settings into the check boxes and hides
    /// the previous result and timer.
    /// </summary>
    protected void DashBoardList_SelectedIndexChanged(object sender, EventArgs e)
    {
        dtTemp = FunctionClassObj.GetData("SELECT Process_Id,IsEditable,Input_Id,Only_Last_Call_Log,Show_In_New_Window FROM Dashboard_Master WHERE Dashboard_Id =" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue));

        if (dtTemp.Rows.Count > 0)
        {
            FunctionClassObj.SelectValue(ref IsEditable, dtTemp.Rows[0]["IsEditable"].ToString());
            FunctionClassObj.SelectValue(ref Only_Last_Call_Log, dtTemp.Rows[0]["Only_Last_Call_Log"].ToString());
            // Show_In_New_Window and Only_Last_Call_Log are set only here; the parameterless-id
            // GetDashBoard reads them to choose the join shape and the output target.
            FunctionClassObj.SelectValue(ref Show_In_New_Window, dtTemp.Rows[0]["Show_In_New_Window"].ToString());

            Process_Id.Text = dtTemp.Rows[0]["Process_Id"].ToString();
            Input_Id.Text = dtTemp.Rows[0]["Input_Id"].ToString();
        }

        this.lblDashboardHeading.Visible = false;
        this.dgvDashboard.Visible = false;
        this.Timer1.Enabled = false;
        // Resets the pause icon to match the timer being turned off on the line above.
        this.pauseButton.ImageUrl = "~/images/timer.bmp";
        this.pauseButton.Visible = false;
        this.refreshButton.Visible = false;

        // With the placeholder selected, the export and filter buttons are hidden so the empty
        // form cannot be submitted.
        if (DashBoardList.SelectedValue == "--Select--")
        {
            this.printExcel.Visible = false;
            this.btnFilter.Visible = false;
            return;
        }

        this.printExcel.Visible = true;
        this.btnFilter.Visible = true;

        this.dgvDashboard.Controls.Clear();
    }
    #endregion

    #region Custom Methods
    /// <summary>
    /// Builds the query for a given dashboard id and always opens it in a new window; Page_Load
    /// uses it for the first-login popup. It reads Only_Last_Call_Log from Dashboard_Master instead
    /// of from the check box.
    /// </summary>
    public void GetDashBoard(string sDashboardId, string searchCondition)
    {
        #region Dashboard

        // Rows[0] throws IndexOutOfRangeException if the id matches no dashboard.
        DataTable dtDashBoardList = FunctionClassObj.GetData("SELECT Dashboard_Id,Dashboard_Name,Process_Id,Refresh_Interval,Only_Last_Call_Log FROM Dashboard_Master WHERE Dashboard_Id = '" + sDashboardId + "'");

        lblDashboardHeading.Text = FunctionClassObj.ExecuteScalarString("SELECT Process_Name FROM Process WHERE PId = '" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "'") + " : " + dtDashBoardList.Rows[0]["Dashboard_Name"].ToString();

        if (FunctionClassObj.StringToInt(dtDashBoardList.Rows[0]["Refresh_Interval"].ToString()) != 0)
        {
            // Refresh_Interval is stored in seconds and the timer takes milliseconds, so 30
            // becomes 30000. A zero or unparsable value leaves the timer interval unchanged.
            this.Timer1.Interval = (FunctionClassObj.StringToInt(dtDashBoardList.Rows[0]["Refresh_Interval"].ToString()) * 1000);
        }

        // dtFields keeps all detail rows and feeds the criteria and ORDER BY loops; dtTemp keeps
        // only rows with Visible_Field = 1 and feeds the SELECT list and GROUP BY.
        DataTable dtFields = FunctionClassObj.GetData("SELECT Field_Name,Field_Type,Field_Formula,Display_Name,Function_Name,Order_By,Criteria,Visible_Field FROM Dashboard_Details WHERE Dashboard_Id = '" + sDashboardId + "'");

        DataTable dtTemp = FunctionClassObj.FilterRecords(dtFields, "Visible_Field = 1");

        #region Generating Fields
        fieldsNames = "";

        // Visible rows Agent_Name (plain), Start_Time (Display_Name "Start") and Talk_Time
        // (function SUM) give "Agent_Name,Convert(varchar,Start_Time,13)  [Start],SUM(Talk_Time)
        // Talk_Time_SUM". Style 13 is SQL Server's dd mon yyyy hh:mi:ss:mmm text, and style 101 is
        // mm/dd/yyyy.
        for (int fieldCounter = 0; fieldCounter < dtTemp.Rows.Count; fieldCounter++)
        {
            if (dtTemp.Rows[fieldCounter]["Field_Name"].ToString() == "--Formula")
            {
                fieldsNames = fieldsNames + " " + dtTemp.Rows[fieldCounter]["Field_Formula"].ToString();
            }
            else if (dtTemp.Rows[fieldCounter]["Field_Name"].ToString() == "Start_Time" || dtTemp.Rows[fieldCounter]["Field_Name"].ToString() == "Pick_Time" || dtTemp.Rows[fieldCounter]["Field_Name"].ToString() == "End_Time")
            {
                fieldsNames = fieldsNames + "Convert(varchar," + dtTemp.Rows[fieldCounter]["Field_Name"].ToString() + ",13) ";
                if (string.IsNullOrEmpty(dtTemp.Rows[fieldCounter]["Display_Name"].ToString()))
                {
                    fieldsNames += (dtTemp.Rows[fieldCounter]["Field_Name"].ToString());
                }
            }
            else if (dtTemp.Rows[fieldCounter]["Field_Type"].ToString() == "Date Time")
            {
                fieldsNames = fieldsNames + "Convert(varchar," + dtTemp.Rows[fieldCounter]["Field_Name"].ToString() + ",101) ";
                if (string.IsNullOrEmpty(dtTemp.Rows[fieldCounter]["Display_Name"].ToString()))
                {
                    fieldsNames += (dtTemp.Rows[fieldCounter]["Field_Name"].ToString());
                }
            }
            else if (dtTemp.Rows[fieldCounter]["Function_Name"].ToString() != "--Select--" && dtTemp.Rows[fieldCounter]["Function_Name"].ToString() != "")
            {
                fieldsNames = fieldsNames + dtTemp.Rows[fieldCounter]["Function_Name"].ToString() + "(" + dtTemp.Rows[fieldCounter]["Field_Name"].ToString() + ") ";
                if (string.IsNullOrEmpty(dtTemp.Rows[fieldCounter]["Display_Name"].ToString()))
                {
                    // Without a display name, an aggregate column is aliased as the field name
                    // with dots and brackets removed plus "_" and the function, so "[Log].Talk"
                    // with SUM becomes "LogTalk_SUM".
                    fieldsNames = fieldsNames + (dtTemp.Rows[fieldCounter]["Field_Name"].ToString().Replace(".", "").Replace("[", "").Replace("]", "")) + "_" + (dtTemp.Rows[fieldCounter]["Function_Name"].ToString());
                }
            }
            else
            {
                fieldsNames += (dtTemp.Rows[fieldCounter]["Field_Name"].ToString());
            }

            // A display name, if given, is added as a bracketed alias after whatever expression
            // the branches above produced.
            if (!string.IsNullOrEmpty(dtTemp.Rows[fieldCounter]["Display_Name"].ToString().Trim()))
            {
                fieldsNames = fieldsNames + " [" + dtTemp.Rows[fieldCounter]["Display_Name"].ToString() + "]";
            }

            if (fieldCounter < dtTemp.Rows.Count - 1)
            {
                fieldsNames += ",";
            }

        }
        #endregion
        #region Generating De-fault Criteria
        criteriaCondition = "1 = 1 ";
        // Users other than "1" are limited to rows whose User_Id column equals their own id.
        if (Session["UserId"].ToString() != "1")
        {
            criteriaCondition = criteriaCondition + " AND User_Id =" + Session["UserId"].ToString();

        }
        // Criteria are taken from every detail row, including hidden ones, except formula rows.
        // Each criteria string is uppercased, so literal values in it are uppercased too.
        for (int fieldCounter = 0; fieldCounter < dtFields.Rows.Count; fieldCounter++)
        {
            if (!string.IsNullOrEmpty(dtFields.Rows[fieldCounter]["Criteria"].ToString().Trim()) && dtFields.Rows[fieldCounter]["Field_Name"].ToString() != "--Formula")
            {
                string criteria = dtFields.Rows[fieldCounter]["Criteria"].ToString().ToUpper();

                // Marks AND and OR with '#' so Split separates operands from connectors. For field
                // Status, "'open' or 'busy'" becomes "'OPEN'#OR#'BUSY'" and ends up as "( Status =
                // 'OPEN' OR Status = 'BUSY')".
                criteria = criteria.Replace(" OR ", "#OR#").Replace(" AND ", "#AND#").Replace(" AND", "#AND").Replace("AND ", "AND#").Replace(" OR", "#OR").Replace("OR ", "#OR");

                string[] arrCriteria = criteria.Split('#');

                criteria = "(";

                for (int arrCounter = 0; arrCounter < arrCriteria.Length; arrCounter++)
                {
                    if (arrCriteria[arrCounter].ToLower().Trim() != "or" && arrCriteria[arrCounter].ToLower().Trim() != "and")
                    {
                        // An operand that already has a comparison sign is appended after the
                        // field name as is, so ">5 and <10" on Amount gives "( Amount >5 AND
                        // Amount <10)"; a bare value gets " = " inserted.
                        if (arrCriteria[arrCounter].Contains(">") || arrCriteria[arrCounter].Contains("<") || arrCriteria[arrCounter].Contains("="))
                        {
                            criteria = criteria + " " + dtFields.Rows[fieldCounter]["Field_Name"].ToString() + " " + arrCriteria[arrCounter];
                        }
                        else
                        {
                            criteria = criteria + " " + dtFields.Rows[fieldCounter]["Field_Name"].ToString() + " = " + arrCriteria[arrCounter];
                        }
                    }
                    else
                    {
                        criteria = criteria + " " + arrCriteria[arrCounter].ToString();
                    }
                }

                criteria += ")";

                criteriaCondition = criteriaCondition + " and " + criteria;
            }
        #endregion
        }
        #region Generating Final Query

        // Process tables are named from the dashboard's Process_Id; for process 7 the base is
        // Process_7_Master with its branch joined.
        search = "SELECT " + fieldsNames + " FROM Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master";
        search = search + " LEFT OUTER JOIN Branch_Master ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id = Branch_Master.Branch_Id ";
        // With Only_Last_Call_Log, a grouped subquery picks the highest Log_Id per Master_Id, so
        // each master row joins at most its newest log. Otherwise the RIGHT JOIN returns one row
        // per log entry.
        if (Convert.ToBoolean(dtDashBoardList.Rows[0]["Only_Last_Call_Log"].ToString()))
        {
            search = search + " LEFT OUTER JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id FROM Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log WHERE 1 = 1 GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id ";
            search = search + " LEFT OUTER JOIN Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log ON Last_Call_Log.Log_Id = Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Log_Id ";
            search = search + " LEFT JOIN Campaign_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.SrNo = Campaign_Mapping.SrNo AND Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id ";
        }
        else
        {
            search = search + " RIGHT OUTER JOIN Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id = Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Master_Id ";
            search = search + " LEFT OUTER JOIN Campaign_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.SrNo = Campaign_Mapping.SrNo AND Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id";
        }

        search = search + " LEFT OUTER JOIN Campaign_Master ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Master.Campaign_Id";

        // Users other than "1" get an inner join to Branch_User on the master's branch, which
        // drops rows whose branch has no Branch_User link.
        if (Session["UserId"].ToString() != "1")
        {
            search = search + " JOIN  Branch_User  on  Branch_User.Branch_ID=Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id";
        }
        if (!(string.IsNullOrEmpty(criteriaCondition)))
        {
            search = search + " WHERE  " + criteriaCondition.Replace("$$SESSION_USER_NAME$$", Session["UserName"].ToString());
        }
        else
        {
            search = search + " WHERE  Log_Id != 0 ";
        }
        // The filter condition from btnFilter_Click begins with " AND", so it extends the WHERE
        // clause directly.
        search = search + " " + searchCondition;

        search = search.Replace("$$SESSION_USER_NAME$$", Session["UserName"].ToString());

        // Once any visible field has an aggregate function, one GROUP BY is added listing the
        // Field_Name of every visible non-aggregate, non-formula field. With Agent_Name and
        // SUM(Talk_Time) it gives " GROUP BY Agent_Name"; the break stops a second GROUP BY from
        // being added.
        for (int fieldCounter = 0; fieldCounter < dtTemp.Rows.Count; fieldCounter++)
        {
            if (dtTemp.Rows[fieldCounter]["Function_Name"].ToString() != "--Select--" && dtTemp.Rows[fieldCounter]["Function_Name"].ToString() != "")
            {
                search = search + " GROUP BY ";
                for (int counter = 0; counter < dtTemp.Rows.Count; counter++)
                {
                    // Group by only for those fields who donot have any function selected
                    if ((dtTemp.Rows[counter]["Function_Name"].ToString() == "--Select--" || dtTemp.Rows[counter]["Function_Name"].ToString() == "") && dtTemp.Rows[counter]["Field_Name"].ToString() != "--Formula")
                    {
                        search = search + dtTemp.Rows[counter]["Field_Name"].ToString() + ",";
                    }
                }

                // Removes the trailing comma left by the listing loop.
                if (search.Substring(search.Length - 1, 1) == ",")
                {
                    search = search.Substring(0, search.Length - 1);
                }

                break;
            }
        }
        #region Restrict By Agent
        // Adds the user's branches as an OR list. With branches 2 and 5 on process 7 this appends
        // " AND ( Process_7_Master.Branch_Id =2 OR  Process_7_Master.Branch_Id =5) ". A user with
        // no Branch_User rows gets no clause here.
        if (Session["UserId"].ToString() != "1")
        {
            DataTable dtBranch = FunctionClassObj.GetData("Select Branch_Id from Branch_User Where User_Id =" + Session["UserId"].ToString());
            if (dtBranch.Rows.Count > 0)
            {
                if (dtBranch.Rows.Count == 1)
                {
                    search = search + " AND Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id =" + dtBranch.Rows[0]["Branch_Id"].ToString() + "";
                }
                else
                {
                    search = search + " AND (";
                    for (int fieldCounter = 0; dtBranch.Rows.Count > fieldCounter; fieldCounter++)
                    {
                        if (fieldCounter != dtBranch.Rows.Count - 1)
                        {
                            search = search + " Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id =" + dtBranch.Rows[fieldCounter]["Branch_Id"].ToString() + " OR ";
                        }
                        else
                        {
                            search = search + " Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id =" + dtBranch.Rows[fieldCounter]["Branch_Id"].ToString() + "";
                        }
                    }
                    search = search + ") ";
                }
            }
        }
        #endregion
        string orderBy = string.Empty;

        // ORDER BY columns come from every detail row flagged True, hidden ones included, in the
        // order the rows were returned.
        for (int fieldCounter = 0; fieldCounter < dtFields.Rows.Count; fieldCounter++)
        {
            if (dtFields.Rows[fieldCounter]["Order_By"].ToString() == "True")
            {
                if (orderBy == string.Empty)
                {
                    orderBy = " ORDER BY " + dtFields.Rows[fieldCounter]["Field_Name"].ToString();
                }
                else
                {
                    orderBy = orderBy + ", " + dtFields.Rows[fieldCounter]["Field_Name"].ToString();
                }
            }
        }
        search = search + orderBy;


        // A non-empty Dashboard_Query replaces the whole generated query. Only its $$Condition$$
        // and user-name placeholders are filled in, so the criteria, branch and ordering built
        // above are dropped.
        string searchQuery = FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Query FROM Dashboard_Master WHERE Dashboard_Id = " + sDashboardId);
        if (!string.IsNullOrEmpty(searchQuery))
        {
            search = searchQuery.Replace("$$Condition$$", searchCondition).Replace("$$SESSION_USER_NAME$$", Session["UserName"].ToString());
        }
        #endregion

        // Shows the final SQL on the page.
        lblQueryTxt.Text = search;

        this.Timer1.Enabled = false;
        // The opened page gets only the id in its URL; the query itself is placed in
        // Session["Search"]. The dashboard name becomes the browser window name, so opening the
        // same dashboard again reuses that window.
        Session["Search"] = search;
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Dashboard", "window.open('DashBoard.aspx?DashboardId=" + sDashboardId + "','" + dtDashBoardList.Rows[0]["Dashboard_Name"].ToString() + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=600,width=800')", true);
        #endregion
    }

    /// <summary>
    /// Same query building as the overload above, but for the dashboard selected in the drop-down.
    /// The Only_Last_Call_Log and Show_In_New_Window check boxes choose the join shape and whether
    /// results open in a window or fill the grid. Called by the filter, timer and refresh handlers.
    /// </summary>
    public void GetDashBoard(string searchCondition)
    {
        #region Dashboard

        DataTable dtDashBoardList = FunctionClassObj.GetData("SELECT Dashboard_Id,Dashboard_Name,Process_Id,Refresh_Interval FROM Dashboard_Master WHERE Dashboard_Id = '" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue) + "'");

        lblDashboardHeading.Text = FunctionClassObj.ExecuteScalarString("SELECT Process_Name FROM Process WHERE PId = '" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "'") + " : " + dtDashBoardList.Rows[0]["Dashboard_Name"].ToString();

        if (FunctionClassObj.StringToInt(dtDashBoardList.Rows[0]["Refresh_Interval"].ToString()) != 0)
        {
            this.Timer1.Interval = (FunctionClassObj.StringToInt(dtDashBoardList.Rows[0]["Refresh_Interval"].ToString()) * 1000);
        }

        DataTable dtFields = FunctionClassObj.GetData("SELECT Field_Name,Field_Type,Field_Formula,Display_Name,Function_Name,Order_By,Criteria,Visible_Field FROM Dashboard_Details WHERE Dashboard_Id = '" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue) + "'");

        DataTable dtTemp = FunctionClassObj.FilterRecords(dtFields, "Visible_Field = 1");

        #region Generating Fields
        fieldsNames = "";

        for (int fieldCounter = 0; fieldCounter < dtTemp.Rows.Count; fieldCounter++)
        {
            if (dtTemp.Rows[fieldCounter]["Field_Name"].ToString() == "--Formula")
            {
                fieldsNames = fieldsNames + " " + dtTemp.Rows[fieldCounter]["Field_Formula"].ToString();
            }
            else if (dtTemp.Rows[fieldCounter]["Field_Name"].ToString() == "Start_Time" || dtTemp.Rows[fieldCounter]["Field_Name"].ToString() == "Pick_Time" || dtTemp.Rows[fieldCounter]["Field_Name"].ToString() == "End_Time")
            {
                fieldsNames = fieldsNames + "Convert(varchar," + dtTemp.Rows[fieldCounter]["Field_Name"].ToString() + ",13) ";
                if (string.IsNullOrEmpty(dtTemp.Rows[fieldCounter]["Display_Name"].ToString()))
                {
                    fieldsNames += (dtTemp.Rows[fieldCounter]["Field_Name"].ToString());
                }
            }
            else if (dtTemp.Rows[fieldCounter]["Field_Type"].ToString() == "Date Time")
            {
                fieldsNames = fieldsNames + "Convert(varchar," + dtTemp.Rows[fieldCounter]["Field_Name"].ToString() + ",101) ";
                if (string.IsNullOrEmpty(dtTemp.Rows[fieldCounter]["Display_Name"].ToString()))
                {
                    fieldsNames += (dtTemp.Rows[fieldCounter]["Field_Name"].ToString());
                }
            }
            else if (dtTemp.Rows[fieldCounter]["Function_Name"].ToString() != "--Select--" && dtTemp.Rows[fieldCounter]["Function_Name"].ToString() != "")
            {
                fieldsNames = fieldsNames + dtTemp.Rows[fieldCounter]["Function_Name"].ToString() + "(" + dtTemp.Rows[fieldCounter]["Field_Name"].ToString() + ") ";
                if (string.IsNullOrEmpty(dtTemp.Rows[fieldCounter]["Display_Name"].ToString()))
                {
                    fieldsNames = fieldsNames + (dtTemp.Rows[fieldCounter]["Field_Name"].ToString().Replace(".", "").Replace("[", "").Replace("]", "")) + "_" + (dtTemp.Rows[fieldCounter]["Function_Name"].ToString());
                }
            }
            else
            {
                fieldsNames += (dtTemp.Rows[fieldCounter]["Field_Name"].ToString());
            }

            if (!string.IsNullOrEmpty(dtTemp.Rows[fieldCounter]["Display_Name"].ToString().Trim()))
            {
                fieldsNames = fieldsNames + " [" + dtTemp.Rows[fieldCounter]["Display_Name"].ToString() + "]";
            }

            if (fieldCounter < dtTemp.Rows.Count - 1)
            {
                fieldsNames += ",";
            }

        }
        #endregion
        #region Generating De-fault Criteria
        criteriaCondition = "1 = 1 ";
        if (Session["UserId"].ToString() != "1")
        {
            criteriaCondition = criteriaCondition + " AND User_Id =" + Session["UserId"].ToString();

        }
        for (int fieldCounter = 0; fieldCounter < dtFields.Rows.Count; fieldCounter++)
        {
            if (!string.IsNullOrEmpty(dtFields.Rows[fieldCounter]["Criteria"].ToString().Trim()) && dtFields.Rows[fieldCounter]["Field_Name"].ToString() != "--Formula")
            {
                string criteria = dtFields.Rows[fieldCounter]["Criteria"].ToString().ToUpper();

                criteria = criteria.Replace(" OR ", "#OR#").Replace(" AND ", "#AND#").Replace(" AND", "#AND").Replace("AND ", "AND#").Replace(" OR", "#OR").Replace("OR ", "#OR");

                string[] arrCriteria = criteria.Split('#');

                criteria = "(";

                for (int arrCounter = 0; arrCounter < arrCriteria.Length; arrCounter++)
                {
                    if (arrCriteria[arrCounter].ToLower().Trim() != "or" && arrCriteria[arrCounter].ToLower().Trim() != "and")
                    {
                        if (arrCriteria[arrCounter].Contains(">") || arrCriteria[arrCounter].Contains("<") || arrCriteria[arrCounter].Contains("="))
                        {
                            criteria = criteria + " " + dtFields.Rows[fieldCounter]["Field_Name"].ToString() + " " + arrCriteria[arrCounter];
                        }
                        else
                        {
                            criteria = criteria + " " + dtFields.Rows[fieldCounter]["Field_Name"].ToString() + " = " + arrCriteria[arrCounter];
                        }
                    }
                    else
                    {
                        criteria = criteria + " " + arrCriteria[arrCounter].ToString();
                    }
                }

                criteria += ")";

                criteriaCondition = criteriaCondition + " and " + criteria;
            }
        #endregion
        }
        #region Generating Final Query

        search = "SELECT " + fieldsNames + " FROM Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master";
        search = search + " LEFT OUTER JOIN Branch_Master ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id = Branch_Master.Branch_Id ";
        if (this.Only_Last_Call_Log.Checked)
        {
            search = search + " LEFT OUTER JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id FROM Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log WHERE 1 = 1 GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id ";
            search = search + " LEFT OUTER JOIN Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log ON Last_Call_Log.Log_Id = Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Log_Id ";
            search = search + " LEFT JOIN Campaign_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.SrNo = Campaign_Mapping.SrNo AND Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id ";
        }
        else
        {
            search = search + " RIGHT OUTER JOIN Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Master_Id = Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Master_Id ";
            // In this overload the campaign mapping is matched on Master_Id = Customer_Id together
            // with the campaign id.
            search = search + " LEFT OUTER JOIN Campaign_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Mapping Campaign_Mapping ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Master_Id = Campaign_Mapping.Customer_Id AND Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Mapping.Campaign_Id";
        }

        search = search + " LEFT OUTER JOIN Campaign_Master ON Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Log.Campaign_Id = Campaign_Master.Campaign_Id";

        if (Session["UserId"].ToString() != "1")
        {
            search = search + " JOIN  Branch_User  on  Branch_User.Branch_ID=Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id";
        }
        if (!(string.IsNullOrEmpty(criteriaCondition)))
        {
            search = search + " WHERE  " + criteriaCondition.Replace("$$SESSION_USER_NAME$$", Session["UserName"].ToString());
        }
        else
        {
            search = search + " WHERE  Log_Id != 0 ";
        }
        search = search + " " + searchCondition;

        search = search.Replace("$$SESSION_USER_NAME$$", Session["UserName"].ToString());

        for (int fieldCounter = 0; fieldCounter < dtTemp.Rows.Count; fieldCounter++)
        {
            if (dtTemp.Rows[fieldCounter]["Function_Name"].ToString() != "--Select--" && dtTemp.Rows[fieldCounter]["Function_Name"].ToString() != "")
            {
                search = search + " GROUP BY ";
                for (int counter = 0; counter < dtTemp.Rows.Count; counter++)
                {
                    // Group by only for those fields who donot have any function selected
                    if ((dtTemp.Rows[counter]["Function_Name"].ToString() == "--Select--" || dtTemp.Rows[counter]["Function_Name"].ToString() == "") && dtTemp.Rows[counter]["Field_Name"].ToString() != "--Formula")
                    {
                        search = search + dtTemp.Rows[counter]["Field_Name"].ToString() + ",";
                    }
                }

                if (search.Substring(search.Length - 1, 1) == ",")
                {
                    search = search.Substring(0, search.Length - 1);
                }

                break;
            }
        }
        #region Restrict By Agent
        if (Session["UserId"].ToString() != "1")
        {
            DataTable dtBranch = FunctionClassObj.GetData("Select Branch_Id from Branch_User Where User_Id =" + Session["UserId"].ToString());
            if (dtBranch.Rows.Count > 0)
            {
                if (dtBranch.Rows.Count == 1)
                {
                    search = search + " AND Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id =" + dtBranch.Rows[0]["Branch_Id"].ToString() + "";
                }
                else
                {
                    search = search + " AND (";
                    for (int fieldCounter = 0; dtBranch.Rows.Count > fieldCounter; fieldCounter++)
                    {
                        if (fieldCounter != dtBranch.Rows.Count - 1)
                        {
                            search = search + " Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id =" + dtBranch.Rows[fieldCounter]["Branch_Id"].ToString() + " OR ";
                        }
                        else
                        {
                            search = search + " Process_" + dtDashBoardList.Rows[0]["Process_Id"].ToString() + "_Master.Branch_Id =" + dtBranch.Rows[fieldCounter]["Branch_Id"].ToString() + "";
                        }
                    }
                    search = search + ") ";
                }
            }
        }
        #endregion
        string orderBy = string.Empty;

        for (int fieldCounter = 0; fieldCounter < dtFields.Rows.Count; fieldCounter++)
        {
            if (dtFields.Rows[fieldCounter]["Order_By"].ToString() == "True")
            {
                if (orderBy == string.Empty)
                {
                    orderBy = " ORDER BY " + dtFields.Rows[fieldCounter]["Field_Name"].ToString();
                }
                else
                {
                    orderBy = orderBy + ", " + dtFields.Rows[fieldCounter]["Field_Name"].ToString();
                }
            }
        }
        search = search + orderBy;


        string searchQuery = FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Query FROM Dashboard_Master WHERE Dashboard_Id = " + FunctionClassObj.StringToInt(DashBoardList.SelectedValue));
        if (!string.IsNullOrEmpty(searchQuery))
        {
            search = searchQuery.Replace("$$Condition$$", searchCondition).Replace("$$SESSION_USER_NAME$$", Session["UserName"].ToString());
        }
        #endregion

        lblQueryTxt.Text = search;

        // Window mode stops the timer and hands the query over through the session. Grid mode runs
        // the query here and enables the pause and refresh buttons.
        if (this.Show_In_New_Window.Checked)
        {
            this.Timer1.Enabled = false;
            Session["Search"] = search;
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Dashboard", "window.open('DashBoard.aspx?DashboardId=" + DashBoardList.SelectedValue + "','" + DashBoardList.SelectedItem.Text + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes,height=600,width=800')", true);
        }
        else
        {
            // Assigns the method's local dtTemp, not the page field.
            dtTemp = FunctionClassObj.GetData(search);
            // The result table is kept in ViewState so dgvDashboard_ItemCommand can read the
            // clicked row and printExcel_Click can export it on later postbacks.
            this.ViewState["dtTemp"] = dtTemp;
            this.dgvDashboard.DataSource = dtTemp;
            this.dgvDashboard.DataBind();

            this.pauseButton.Visible = true;
            this.refreshButton.Visible = true;

            this.lblDashboardHeading.Visible = true;
            this.dgvDashboard.Visible = true;

            // The first grid column is shown only for dashboards marked editable.
            this.dgvDashboard.Columns[0].Visible = this.IsEditable.Checked;
        }
        #endregion
    }
    #endregion

    #region Controls Events
    /// <summary>
    /// Re-runs the last filter on each tick. Session["searchCondition"] is set only in
    /// btnFilter_Click; if it is missing, ToString throws NullReferenceException.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        GetDashBoard(Session["searchCondition"].ToString());
    }

    /// <summary>
    /// Reads the values from the filter controls built in Page_Load and turns them into a string of
    /// " AND ..." clauses. Each cast after FindControl throws if the control is absent, for example
    /// when the field rows have changed since the form was built.
    /// </summary>
    protected void btnFilter_Click(object sender, EventArgs e)
    {
        string searchCondition = "";

        DataTable dtFilter = FunctionClassObj.GetData("SELECT * FROM Dashboard_SearchFields WHERE Dashboard_Id = '" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue) + "'");

        for (int filterCounter = 0; filterCounter < dtFilter.Rows.Count; filterCounter++)
        {
            string fieldName;
            // Rebuilds the control ID exactly as Page_Load did, Field_Name or
            // Field_Name_Display_Field with spaces replaced by underscores, so FindControl locates
            // the same control.
            if (dtFilter.Rows[filterCounter]["Display_Field"].ToString() == "")
            {
                fieldName = dtFilter.Rows[filterCounter]["Field_Name"].ToString();

            }
            else
            {
                fieldName = dtFilter.Rows[filterCounter]["Field_Name"].ToString() + "_" + dtFilter.Rows[filterCounter]["Display_Field"].ToString().Replace(" ", "_");
            }
            string databaseField;
            string columnName = dtFilter.Rows[filterCounter]["Field_Name"].ToString();
            // For a formula field that has a Display_Field, the SQL expression comes from the
            // Formula column; otherwise the column name itself is used.
            if (dtFilter.Rows[filterCounter]["Display_Field"].ToString() != "" && dtFilter.Rows[filterCounter]["Field_Name"].ToString().ToLower() == "--formula")
            {
                databaseField = dtFilter.Rows[filterCounter]["Formula"].ToString();
            }
            else
            {
                databaseField = dtFilter.Rows[filterCounter]["Field_Name"].ToString();
            }

            string fieldType = dtFilter.Rows[filterCounter]["Field_Type"].ToString();
            string controlType = dtFilter.Rows[filterCounter]["Control_Type"].ToString();

            // The phone column is matched case-insensitively and uses its operator list; "=" with
            // "98765" on process 3 gives " AND Process_3_Master.Phone_No ='98765'", with single
            // quotes removed from the input.
            if (columnName.ToLower() == "phone_no")
            {
                if (((TextBox)PlaceHolder_DashBoard.FindControl(fieldName)).Text.Trim() != "")
                {
                    searchCondition = searchCondition + " AND Process_" + FunctionClassObj.ExecuteScalar("SELECT Process_Id FROM Dashboard_Master WHERE Dashboard_Id = '" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue) + "'") + "_Master.Phone_No " + ((DropDownList)PlaceHolder_DashBoard.FindControl("ddl" + fieldName)).SelectedItem.Text + "'" + ((TextBox)PlaceHolder_DashBoard.FindControl(fieldName)).Text.Trim().Replace("'", "") + "'";
                }
            }
            else if (fieldType == "Decimal")
            {
                // These IDs are built with a lowercase "from_" and "to_", while Page_Load created
                // "From_" and "To_".
                string startValue = ((TextBox)PlaceHolder_DashBoard.FindControl("from_" + fieldName)).Text.Trim().Replace("'", "");
                string endValue = ((TextBox)PlaceHolder_DashBoard.FindControl("to_" + fieldName)).Text.Trim().Replace("'", "");

                // A range is added only when both bounds are filled in and both parse in the
                // invariant culture (dot as decimal sign); "10" and "20.5" on Amount give " AND
                // [Amount] BETWEEN 10 AND 20.5".
                if (startValue != "" && endValue != "")
                {
                    decimal startNumber;
                    decimal endNumber;
                    if (decimal.TryParse(startValue, NumberStyles.Number, CultureInfo.InvariantCulture, out startNumber) && decimal.TryParse(endValue, NumberStyles.Number, CultureInfo.InvariantCulture, out endNumber))
                    {
                        searchCondition = searchCondition + " AND [" + databaseField + "] BETWEEN " + startNumber.ToString(CultureInfo.InvariantCulture) + " AND " + endNumber.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            else if (controlType == "Text Box" && columnName != "Branch_Name" && columnName != "Agent_Name" && columnName != "Campaign_Name" && columnName != "callstatus")
            {
                // Plain text boxes become a contains match with single quotes removed, so "o'neil"
                // searches LIKE '%oneil%'.
                if (((TextBox)PlaceHolder_DashBoard.FindControl(fieldName)).Text.Trim() != "")
                {
                    searchCondition = searchCondition + " AND [" + databaseField + "] LIKE '%" + ((TextBox)PlaceHolder_DashBoard.FindControl(fieldName)).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (columnName == "Branch_Name" || columnName == "Agent_Name" || columnName == "Campaign_Name" || columnName == "callstatus")
            {
                // Drop-down filters compare the selected item's text, not its value, with quotes
                // doubled, so the branch, campaign and call-status lists filter by displayed name;
                // the placeholder adds nothing.
                string comboText = ((DropDownList)PlaceHolder_DashBoard.FindControl(fieldName)).SelectedItem.Text;
                if (comboText != "--Select--")
                {
                    searchCondition = searchCondition + " AND [" + databaseField + "] = '" + comboText.Replace("'", "''") + "'";
                }
            }
            else if (controlType == "Combo Box")
            {
                string comboText = ((DropDownList)PlaceHolder_DashBoard.FindControl(fieldName)).SelectedItem.Text;
                if (comboText != "--Select--")
                {
                    searchCondition = searchCondition + " AND [" + databaseField + "] = '" + comboText.Replace("'", "''") + "'";
                }
            }
            else if (controlType == "List Box")
            {
                ListItem selectedListItem = ((ListBox)PlaceHolder_DashBoard.FindControl(fieldName)).SelectedItem;
                // A list box with nothing selected is treated like the placeholder and adds no
                // condition.
                string comboText = selectedListItem != null ? selectedListItem.Text : "--Select--";
                if (comboText != "--Select--")
                {
                    searchCondition = searchCondition + " AND [" + databaseField + "] = '" + comboText.Replace("'", "''") + "'";
                }
            }
            else if (controlType == "Radio Button")
            {
                searchCondition = searchCondition + " AND [" + databaseField + "] = '" + (((RadioButtonList)PlaceHolder_DashBoard.FindControl(fieldName)).SelectedItem.Text.Replace("'", "''") + "' ");
            }
            else if (controlType == "Check Box")
            {
                // The check box state is written as the text 'True' or 'False'; the column name is
                // used without brackets.
                searchCondition = searchCondition + " AND " + databaseField + " = '" + (((CheckBox)PlaceHolder_DashBoard.FindControl(fieldName)).Checked + "' ");
            }
            else if (controlType == "Date Time Picker" && ((TextBox)PlaceHolder_DashBoard.FindControl(fieldName)).Text.Trim() != string.Empty)
            {
                // Builds "<field> <operator> '<date> HH:mm'". ConvertMdy reshapes the dd/MM/yyyy
                // text before the hour and minute picked in the two lists are added.
                searchCondition = searchCondition + " AND " + databaseField + " " + ((DropDownList)PlaceHolder_DashBoard.FindControl("ddl" + fieldName)).SelectedItem.Text + " '" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder_DashBoard.FindControl(fieldName)).Text.Trim().Replace("'", "")) + " " + ((DropDownList)PlaceHolder_DashBoard.FindControl(fieldName + "HH")).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_DashBoard.FindControl(fieldName + "Min")).SelectedItem.Text + "'";
            }
        }

        // The dashboard's Dashboard_Remarks text is appended to the condition as is, so it must
        // start with its own connector such as " AND".
        searchCondition = searchCondition + FunctionClassObj.ExecuteScalarString("SELECT Dashboard_Remarks FROM Dashboard_Master WHERE Dashboard_Id = '" + FunctionClassObj.StringToInt(DashBoardList.SelectedValue) + "'");
        // Saved so that the timer and the refresh button can repeat this filter without reading
        // the form again.
        Session["searchCondition"] = searchCondition;

        GetDashBoard(searchCondition);
    }

    /// <summary>
    /// Repeats the saved filter; it throws like Timer1_Tick if no filter has been run in this
    /// session.
    /// </summary>
    protected void refreshButton_Click(object sender, ImageClickEventArgs e)
    {
        GetDashBoard(Session["searchCondition"].ToString());
    }

    /// <summary>
    /// Toggles the auto-refresh timer; the icon shows the state, timer1.bmp while running and
    /// timer.bmp while stopped.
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
    /// Takes the phone number from grid cell 3 and the log id from cell 4, so it depends on the
    /// column order of the query. When the process has Hide_Phone_No set, cell 3 is used directly
    /// as the master id; otherwise the master id is looked up by phone number.
    /// </summary>
    protected void dgvDashboard_EditCommand(object source, DataGridCommandEventArgs e)
    {
        try
        {
            string logId;
            string campaignId;

            string phoneNo = e.Item.Cells[3].Text.ToString();
            string masterIdtxt = "0";
            int processId = FunctionClassObj.StringToInt(Process_Id.Text);

            if (FunctionClassObj.ExecuteScalar("Select Hide_Phone_No FROM PROCESS WHERE Pid=" + processId) > 0)
            {
                masterIdtxt = phoneNo;
            }
            else
            {
                masterIdtxt = FunctionClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + processId + "_Master WHERE Phone_No = '" + phoneNo.Replace("'", "''") + "'");
            }

            logId = e.Item.Cells[4].Text.ToString();
            campaignId = FunctionClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + processId + "_Log WHERE Log_Id = " + FunctionClassObj.StringToInt(logId));

            // Dashboards with an Input_Id open the input-entry page; the others open the contact
            // page in EditLog mode with the log id.
            if (FunctionClassObj.StringToInt(Input_Id.Text) > 0)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ProcessInputEntry.aspx?InputId=" + FunctionClassObj.StringToInt(Input_Id.Text) + "&ProcessId=" + Process_Id.Text + "&CampaignId=" + campaignId + "&MasterId=" + masterIdtxt + "')", true);
            }
            else
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ContactMaster.aspx?Mode=EditLog&ProcessId=" + Process_Id.Text + "&CampaignId=" + campaignId + "&LogId=" + FunctionClassObj.StringToInt(logId) + "&MasterId=" + masterIdtxt + "')", true);
            }
        }
        catch (Exception ex)
        {
            Label1.Text = ex.Message;
        }
    }

    /// <summary>
    /// Finds master id, log id, phone number and campaign id for the clicked row from the ViewState
    /// result table, then fills missing values through a chain of lookups. For a row with only
    /// Master_Id 42, it reads the phone from the master table, the newest log of 42, and that log's
    /// campaign.
    /// </summary>
    protected void dgvDashboard_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        try
        {
            int logId = 0;
            int masterId = 0;
            int campaignId = 0;
            string phoneNo = "0";
            int processId = FunctionClassObj.StringToInt(Process_Id.Text);

            bool IsLogIdPresent = false;
            bool IsPhoneNoPresent = false;
            bool IsMasterIdPresent = false;

            DataTable dtTemp = new DataTable();

            if (this.ViewState["dtTemp"] != null)
            {
                dtTemp = (DataTable)this.ViewState["dtTemp"];
            }

            // Column names are matched in lower case. A column named "primary no" sets both the
            // phone number and the master id, and the loop stops early once all three values are
            // found.
            foreach (DataColumn col in dtTemp.Columns)
            {
                if (IsLogIdPresent && IsPhoneNoPresent && IsMasterIdPresent)
                {
                    break;
                }

                if (col.ColumnName.ToLower() == "log_id" || col.ColumnName.ToLower() == "logid")
                {
                    // Uses the grid item index as the row index into the stored table, so the grid
                    // rows must line up with the table rows.
                    logId = FunctionClassObj.StringToInt(dtTemp.Rows[e.Item.ItemIndex][col.Ordinal].ToString());
                    IsLogIdPresent = true;
                }

                if (col.ColumnName.ToLower() == "phoneno" || col.ColumnName.ToLower() == "phone_no" || col.ColumnName.ToLower() == "primary no")
                {
                    phoneNo = dtTemp.Rows[e.Item.ItemIndex][col.Ordinal].ToString();
                    IsPhoneNoPresent = true;
                }

                if (col.ColumnName.ToLower() == "master_id" || col.ColumnName.ToLower() == "masterid" || col.ColumnName.ToLower() == "primary no")
                {
                    masterId = FunctionClassObj.StringToInt(dtTemp.Rows[e.Item.ItemIndex][col.Ordinal].ToString());
                    IsMasterIdPresent = true;
                }
            }
            #region Condition (Phone no = 0/null && Master ID > 0)
            if (FunctionClassObj.StringToDecimal(phoneNo) == 0 && masterId != 0)
            {
                phoneNo = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + processId + "_Master WHERE Master_Id = " + masterId);

                if (logId == 0 || !(IsLogIdPresent))
                {
                    logId = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + processId + "_Log WHERE Master_Id = " + masterId + " ORDER BY Log_Id DESC");
                }
                campaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Process_" + processId + "_Log WHERE Log_Id = " + logId);
            }
            #endregion

            #region Condition (Phone no = 0/null && Log ID > 0)
            // A log id without a usable phone number gives phone, master and campaign from that
            // log row.
            if (FunctionClassObj.StringToDecimal(phoneNo) == 0 && logId != 0)
            {
                phoneNo = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Phone_No FROM Process_" + processId + "_Log WHERE Log_Id = " + logId + " ORDER BY Log_Id DESC");
                masterId = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Master_Id FROM Process_" + processId + "_Log WHERE Log_Id = " + logId + " ORDER BY Log_Id DESC");
                campaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Process_" + processId + "_Log WHERE Log_Id = " + logId);
            }
            #endregion

            // The campaign is still missing: it is taken from the log, and after that from the
            // master's newest log.
            if (campaignId == 0 && logId != 0)
                campaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Process_" + processId + "_Log WHERE Log_Id = " + logId);

            if (campaignId == 0 && masterId != 0)
            {
                logId = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + processId + "_Log WHERE Master_Id = " + masterId + " ORDER BY Log_Id DESC");
                campaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Process_" + processId + "_Log WHERE Log_Id = " + logId);
            }

            // With only a phone number known, the master row is found by phone, and the log and
            // campaign are taken from its newest log.
            if (campaignId == 0 && masterId == 0 && logId == 0)
            {
                masterId = FunctionClassObj.ExecuteScalar("SELECT Master_Id FROM Process_" + processId + "_Master WHERE Phone_No  = '" + phoneNo.Replace("'", "''") + "'");
                logId = FunctionClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + processId + "_Log WHERE Master_Id = " + masterId + " ORDER BY Log_Id DESC");
                campaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Process_" + processId + "_Log WHERE Log_Id = " + logId);
            }

            // A master with no logs can still get a campaign through the Campaign_<id>_Mapping
            // table.
            if (campaignId == 0 && logId == 0 && masterId != 0)
                campaignId = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Campaign_" + processId + "_Mapping WHERE Customer_Id = " + masterId);

            // A window opens only once both a phone number that converts to non-zero and a master
            // id are known; otherwise the click does nothing visible.
            if (FunctionClassObj.StringToDecimal(phoneNo) != 0 && masterId != 0)
            {
                if (FunctionClassObj.StringToInt(Input_Id.Text) > 0)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ProcessInputEntry.aspx?InputId=" + FunctionClassObj.StringToInt(Input_Id.Text) + "&ProcessId=" + Process_Id.Text + "&CampaignId=" + campaignId + "&MasterId=" + masterId + "')", true);
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('ContactMaster.aspx?Mode=DialEdit&ProcessId=" + Process_Id.Text + "&CampaignId=" + campaignId + "&LogId=0&MasterId=" + masterId + "')", true);
                }
            }
        }

        catch (Exception x)
        {
            Label1.Text = x.Message;
        }
    }
    #endregion

    /// <summary>
    /// Passes the last grid result to ExportToExcel.aspx through Session["dtSearch"].
    /// Response.Redirect ends the current response, so nothing after it runs on that path.
    /// </summary>
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        if (this.ViewState["dtTemp"] != null)
        {
            dtTemp = (DataTable)this.ViewState["dtTemp"];
            Session["dtSearch"] = dtTemp;
            Response.Redirect("~//ExportToExcel.aspx");
        }
        else
        {
            // No grid result has been stored yet, so there is nothing to export and the heading
            // label is overwritten with a fixed text.
            lblDashboardHeading.Text = "Jordan";
        }

    }
}
