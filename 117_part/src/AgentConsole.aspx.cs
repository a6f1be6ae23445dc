/*
 * Runs the agent console page of a call-centre web app. OnInit and Page_Load need session values
 * for the agent, process and campaign, and log the agent out when the session or the stored CRM
 * state says so. On first load they fill the status labels, permissions, briefings, TMS iframe and
 * dial-mode link. Dashboard tabs are built as dynamic controls on every request, and the static
 * tabs are filled by DisplayDashBoard when a tab is chosen or a refresh button is clicked.
 * Callback rows flow from getCallBack into gvCallBack, and DialPhone_No_Click copies a chosen row
 * into session. Static WebMethods return JSON read with the same session keys.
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
using Newtonsoft.Json;

public partial class AgentConsole : MyDataPage
{
    /// <summary>
    /// Page-level row holder used only by DisplayDashBoard case 2 to build its extra summary rows.
    /// The foreach loops in the tab builders declare their own local dr, which hides this field.
    /// </summary>
    private DataRow dr;

    /// <summary>
    /// Runs before Page_Load. It checks that the session is alive and copies the agent name,
    /// process id and campaign id list into fields the client script can read.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        // The base OnInit runs first so that MyDataPage's setup is done before the session check
        // redirects or the hidden fields are set.
        base.OnInit(e);
        // The check needs both the process id and the agent name. Redirect with endResponse true
        // ends the request, so the three assignments below run only when both values exist.
        if (Session["pid"] == null || Session["Agent_Name"] == null)
        {
            Response.Redirect("Login.aspx", true);
        }

        AgentName.Value = Session["Agent_Name"].ToString();
        PID.Value = Session["PID"].ToString();
        // CID takes the campaign list stored under lstCamapignId, the same key that
        // DisplayDashBoard uses in its IN (...) filters.
        CID.Value = Session["lstCamapignId"].ToString();
    }

    /// <summary>
    /// Adds one AjaxControlToolkit tab per dashboard granted to the current agent in the current
    /// process. Each tab holds an iframe that loads AgentDashBoardPreview.aspx for that dashboard.
    /// Page_Load calls it on every request, first load and postback alike, because dynamically
    /// added tabs must be created again each time to exist on the page.
    /// </summary>
    public void AddTabbedDashboardiFrame()
    {
        // The row_number column SrNo numbers the dashboards by name. The WHERE clause filters on
        // Dashboard_Rights_Agent.Agent_Name, so only dashboards that have a rights row for this
        // agent come back, despite the LEFT JOIN.
        DataTable dtDashboard = FunctionClassObj.GetData("SELECT row_number() OVER (ORDER BY Dashboard_Name) SrNo,Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master LEFT JOIN Dashboard_Rights_Agent ON Dashboard_Rights_Agent.Dashboard_Id = Dashboard_Master.Dashboard_Id WHERE Agent_Name='" + Convert.ToString(Session["Agent_Name"]) + "' AND Dashboard_Master.Process_Id=" + FunctionClassObj.StringToInt(Session["Pid"].ToString()) + "");

        foreach (DataRow dr in dtDashboard.Rows)
        {
            Control tabCont = new Control();
            // Every control ID includes Dashboard_Id, so two dashboards never share an ID inside
            // TabContainer1. For example, dashboard 12 gets tabContent12, tabPanel12 and
            // DashBoardiFrame12.
            tabCont.ID = "tabContent" + dr["Dashboard_Id"].ToString();
            tabCont.Visible = true;

            AjaxControlToolkit.TabPanel tabPanel = new AjaxControlToolkit.TabPanel();
            tabPanel.ID = "tabPanel" + dr["Dashboard_Id"].ToString();
            tabPanel.HeaderText = dr["Dashboard_Name"].ToString();
            tabPanel.Visible = true;
            HtmlGenericControl Dashboard = new HtmlGenericControl("iframe");
            Dashboard.ID = "DashBoardiFrame" + dr["Dashboard_Id"].ToString();
            // The iframe source carries only the dashboard id in the query string. The preview
            // page has to find everything else from its own session.
            Dashboard.Attributes.Add("src", "AgentDashBoardPreview.aspx?DashboardId=" + dr["Dashboard_Id"].ToString());
            Dashboard.Attributes.Add("Width", "100%");
            Dashboard.Attributes.Add("Height", "400");
            Dashboard.Attributes.Add("frameborder", "0");
            // Nesting order: the iframe goes into a plain Control, that goes into the TabPanel,
            // and the panel is appended to TabContainer1 after any tabs already there.
            tabCont.Controls.Add(Dashboard);
            tabPanel.Controls.Add(tabCont);
            TabContainer1.Tabs.Add(tabPanel);
        }
    }

    /// <summary>
    /// Builds one search-form tab per row of Dashboard_Master. Each tab is a table of input
    /// controls whose type comes from that dashboard's Dashboard_SearchFields rows: Decimal fields,
    /// text boxes, lookup drop-downs, combo boxes, list boxes, radio lists, check boxes and
    /// date-time pickers. Required fields get a validator plus a callout extender in validation
    /// group "s".
    /// </summary>
    public void AddTabbedDashboard()
    {
        // This query has no agent or process filter, so one tab is made for every dashboard row
        // the join returns.
        DataTable dtDashboard = FunctionClassObj.GetData("SELECT row_number() OVER (ORDER BY Dashboard_Name) SrNo,Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master LEFT JOIN Dashboard_User ON Dashboard_User.Dashboard_Id = Dashboard_Master.Dashboard_Id");
        foreach (DataRow dr in dtDashboard.Rows)
        {
            Control tabCont = new Control();
            tabCont.ID = "tabContent" + dr["Dashboard_Id"].ToString();
            tabCont.Visible = true;

            AjaxControlToolkit.TabPanel tabPanel = new AjaxControlToolkit.TabPanel();
            tabPanel.ID = "tabPanel" + dr["Dashboard_Id"].ToString();
            tabPanel.HeaderText = dr["Dashboard_Name"].ToString();
            tabPanel.Visible = true;

            int DashId = FunctionClassObj.StringToInt(dr["Dashboard_Id"].ToString());
            // ProcessID is later used to filter the Campaign_Name and callstatus lookups, so those
            // lists belong to the dashboard's process.
            int ProcessID = FunctionClassObj.ExecuteScalar("SELECT Distinct Process_Id FROM Dashboard_Master WHERE Dashboard_Id =" + DashId);
            // dtTemp is a shared page field. This load is replaced by the lookup query whenever a
            // Branch_Name, Agent_Name, Campaign_Name or callstatus field is built below.
            dtTemp = FunctionClassObj.GetData("SELECT Process_Id,IsEditable,Input_Id FROM Dashboard_Master WHERE Dashboard_Id =" + DashId);

            PlaceHolder phDashBoard = new PlaceHolder();

            Table tblTable = new Table();
            tblTable.HorizontalAlign = HorizontalAlign.Center;
            tblTable.CellPadding = 0;
            tblTable.CellSpacing = 1;
            tblTable.BorderWidth = 0;
            tblTable.CssClass = "Mybackground";

            // Each row here is one search field of the dashboard. The columns read below, such as
            // Field_Name, Display_Field, Control_Type and Allow_Null, decide which controls are
            // made.
            DataTable dtFields = FunctionClassObj.GetData("SELECT * FROM Dashboard_SearchFields WHERE Dashboard_Id = '" + DashId + "'");
            // The fields are laid out in slices of up to columnToDisplay (4) per table row.
            // FromRow and ToRow are the start and end field indexes of the current slice, and
            // ToRow is cut to the field count when fewer than four fields exist.
            int columnToDisplay = 4;
            int FromRow = 0;
            int ToRow = 4;
            if (ToRow > dtFields.Rows.Count)
            {
                ToRow = dtFields.Rows.Count;
            }

            // rowsCount is the field count divided by 3, rounded up. For example, 7 fields give
            // 7/3 = 2, plus 1 for the remainder, so 3.
            int rowsCount = dtFields.Rows.Count / 3;
            if ((dtFields.Rows.Count % 3) != 0)
            {
                rowsCount += 1;
            }

            // With 6 fields, rowsCount is 2. The first pass takes fields 0 to 3 (FromRow 0, ToRow
            // 4), and the second takes fields 4 and 5 (FromRow 4, ToRow cut from 8 to 6).
            for (int row = 0; row < rowsCount; row++)
            {
                TableRow tblRow = new TableRow();
                TableRow tblRowDisplayField = new TableRow();

                for (int column = FromRow; column < ToRow; column++)
                {
                    string DisplayField = "";
                    string UniqueFieldID = "";
                    // A field with no Display_Field uses its Field_Name as the label. With a
                    // Display_Field, the ID joins both names, so the same column can appear twice
                    // with different labels and not clash. For example, Call_Date with "Start
                    // Date" becomes Call_Date_Start_Date.
                    if (dtFields.Rows[column]["Display_Field"].ToString() == "")
                    {
                        DisplayField = FunctionClassObj.FirstLetterToUpper(dtFields.Rows[column]["Field_Name"].ToString().Replace("_", " "));
                        UniqueFieldID = dtFields.Rows[column]["Field_Name"].ToString();
                    }
                    else
                    {
                        DisplayField = FunctionClassObj.FirstLetterToUpper(dtFields.Rows[column]["Display_Field"].ToString().Replace("_", " "));
                        UniqueFieldID = dtFields.Rows[column]["Field_Name"].ToString() + "_" + dtFields.Rows[column]["Display_Field"].ToString().Replace(" ", "_");
                    }
                    // Removing the "--Select--" placeholder leaves an empty operator, and the
                    // SelectValue calls below then skip any preselection.
                    string Operator = dtFields.Rows[column]["Default_Operator"].ToString().Replace("--Select--", "");
                    string FieldName = dtFields.Rows[column]["Field_Name"].ToString();
                    string FieldValue = dtFields.Rows[column]["Default_Value"].ToString();
                    string FieldType = dtFields.Rows[column]["Field_Type"].ToString();
                    string ControlType = dtFields.Rows[column]["Control_Type"].ToString();
                    string ComboValue = dtFields.Rows[column]["Combo_Value"].ToString();
                    // Convert.ToBoolean throws if By_Other_DB is DBNull or not a boolean string,
                    // so every search field row needs a value in this column.
                    bool BindFieldFromOtherDB = Convert.ToBoolean(dtFields.Rows[column]["By_Other_DB"]);

                    int fontSize = 7;

                    TableCell tblCell = new TableCell();
                    // Each field takes two cells in the row: a bold label cell ending in a colon,
                    // then a cell that holds its input controls.
                    tblCell.Text = DisplayField + ":";
                    tblCell.Font.Bold = true;
                    tblCell.Font.Size = fontSize;
                    tblCell.HorizontalAlign = HorizontalAlign.Left;
                    tblCell.VerticalAlign = VerticalAlign.Middle;
                    tblRow.Cells.Add(tblCell);

                    tblCell = new TableCell();
                    tblCell.HorizontalAlign = HorizontalAlign.Left;
                    tblCell.VerticalAlign = VerticalAlign.Top;

                    // Decimal fields are checked before the control type, so a Decimal field
                    // always gets an operator list plus From and To boxes, whatever its
                    // Control_Type says.
                    if (FieldType == "Decimal")
                    {

                        // The operator list has the four choices =, <=, >= and !=. Its ID is "ddl"
                        // plus the field ID, so it does not collide with the field's own control
                        // ID.
                        DropDownList ddlOptions = new DropDownList();
                        ddlOptions.ID = "ddl" + UniqueFieldID;
                        ddlOptions.Style["Position"] = "Static";
                        ddlOptions.BorderColor = System.Drawing.Color.SteelBlue;
                        ddlOptions.BorderStyle = BorderStyle.None;
                        ddlOptions.BorderWidth = 1;
                        ddlOptions.Width = Unit.Pixel(40);
                        ddlOptions.Font.Size = fontSize;
                        ddlOptions.Items.Insert(0, "=");
                        ddlOptions.Items.Insert(1, "<=");
                        ddlOptions.Items.Insert(2, ">=");
                        ddlOptions.Items.Insert(3, "!=");
                        if (string.IsNullOrEmpty(Operator) == false)
                            FunctionClassObj.SelectValue(ref ddlOptions, Operator);
                        tblCell.Controls.Add(ddlOptions);

                        TextBox txtBox = new TextBox();
                        // Only the From box gets Default_Value. The To box starts empty and is set
                        // apart by its "To_" ID prefix and tooltip.
                        txtBox.ID = "From_" + UniqueFieldID;
                        txtBox.Text = FieldValue;
                        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
                        txtBox.BorderStyle = BorderStyle.Solid;
                        txtBox.BorderWidth = 1;
                        txtBox.Width = Unit.Pixel(50);
                        txtBox.Height = Unit.Pixel(17);
                        txtBox.ToolTip = "From";
                        txtBox.Font.Size = fontSize;
                        tblCell.Controls.Add(txtBox);

                        txtBox = new TextBox();
                        txtBox.ID = "To_" + UniqueFieldID;
                        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
                        txtBox.BorderStyle = BorderStyle.Solid;
                        txtBox.BorderWidth = 1;
                        txtBox.Width = Unit.Pixel(50);
                        txtBox.Height = Unit.Pixel(17);
                        txtBox.Font.Size = fontSize;
                        txtBox.ToolTip = "To";
                        tblCell.Controls.Add(txtBox);


                    }
                    else if (ControlType == "Text Box" && FieldName != "Branch_Name" && FieldName != "Agent_Name" && FieldName != "Campaign_Name" && FieldName != "callstatus")
                    {
                        // Phone and extension text boxes also get an operator drop-down, so they
                        // can be compared with =, <=, >= or != like numbers.
                        if (FieldName == "Phone_No" || FieldName == "Extention_No")
                        {
                            DropDownList ddlOptions = new DropDownList();
                            ddlOptions.ID = "ddl" + UniqueFieldID;
                            ddlOptions.Style["Position"] = "Static";
                            ddlOptions.BorderColor = System.Drawing.Color.SteelBlue;
                            ddlOptions.BorderStyle = BorderStyle.None;
                            ddlOptions.BorderWidth = 1;
                            ddlOptions.Width = Unit.Pixel(40);
                            ddlOptions.Font.Size = fontSize;
                            ddlOptions.Items.Insert(0, "=");
                            ddlOptions.Items.Insert(1, "<=");
                            ddlOptions.Items.Insert(2, ">=");
                            ddlOptions.Items.Insert(3, "!=");
                            if (string.IsNullOrEmpty(Operator) == false)
                                FunctionClassObj.SelectValue(ref ddlOptions, Operator);
                            tblCell.Controls.Add(ddlOptions);
                        }

                        TextBox txtBox = new TextBox();
                        // The text box takes the bare field ID. The validator below points at this
                        // ID through ControlToValidate.
                        txtBox.ID = UniqueFieldID;
                        txtBox.Style["Position"] = "Static";
                        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
                        txtBox.BorderStyle = BorderStyle.Solid;
                        txtBox.BorderWidth = 1;
                        txtBox.Height = Unit.Pixel(17);
                        txtBox.Font.Size = fontSize;
                        tblCell.Controls.Add(txtBox);

                        // Allow_Null is compared with the string "False", so only that exact value
                        // makes the field required. Any other value, such as "0" or an empty
                        // string, leaves it optional.
                        if (dtFields.Rows[column]["Allow_Null"].ToString() == "False")
                        {
                            RequiredFieldValidator rfv = new RequiredFieldValidator();
                            rfv.ID = UniqueFieldID + "RequiredFieldValidator1";
                            rfv.ErrorMessage = UniqueFieldID + " Required.";
                            rfv.ControlToValidate = UniqueFieldID;
                            rfv.Text = "*";
                            // Every required-field validator on these tabs shares validation group
                            // "s", so one button in that group validates all of them together.
                            rfv.ValidationGroup = "s";
                            tblCell.Controls.Add(rfv);

                            AjaxControlToolkit.ValidatorCalloutExtender vce = new AjaxControlToolkit.ValidatorCalloutExtender();
                            vce.TargetControlID = UniqueFieldID + "RequiredFieldValidator1";
                            vce.Enabled = true;
                            vce.ID = UniqueFieldID + "ValidatorCalloutExtender1";
                            vce.EnableViewState = true;
                            // The callout extender is added to the tab content control rather than
                            // the cell. Its TargetControlID is the validator ID built two lines
                            // above.
                            tabCont.Controls.Add(vce);
                        }
                    }
                    else if (FieldName == "Branch_Name" || FieldName == "Agent_Name" || FieldName == "Campaign_Name" || FieldName == "callstatus")
                    {
                        // Only user "1" sees every branch in order of name. Every other user sees
                        // only the branches linked to them in Branch_User.
                        if (Convert.ToString(Session["UserId"]) != "1")
                        {
                            if (FieldName == "Branch_Name")
                                dtTemp = FunctionClassObj.GetData("select Branch_name TextField ,Branch_Master.Branch_Id ValueField From Branch_Master join Branch_User on Branch_User.Branch_Id=Branch_Master.Branch_Id where User_Id =" + Session["UserId"].ToString());
                        }
                        else if (FieldName == "Branch_Name")
                            dtTemp = FunctionClassObj.GetData("select Branch_Id ValueField, Branch_name TextField  From Branch_Master order By Branch_Name ");

                        // The agent, campaign and status lookups do not depend on the user.
                        // Campaigns and statuses are limited to the dashboard's ProcessID.
                        if (FieldName == "Agent_Name")
                            dtTemp = FunctionClassObj.GetData("Select Agent_Name ValueField,Agent_Name TextField from Admin_Agent_Master ORDER BY Agent_Name");
                        if (FieldName == "Campaign_Name")
                            dtTemp = FunctionClassObj.GetData("Select Campaign_Name TextField,Campaign_Id ValueField from Campaign_Master where Process_Id =" + ProcessID);
                        if (FieldName == "callstatus")
                            dtTemp = FunctionClassObj.GetData(" select Call_Status TextField,Call_Status ValueField from callStatus where Pid=" + ProcessID);

                        DropDownList ddlOptions = new DropDownList();
                        ddlOptions.ID = UniqueFieldID;
                        ddlOptions.Style["Position"] = "Static";
                        ddlOptions.BorderColor = System.Drawing.Color.SteelBlue;
                        ddlOptions.BorderStyle = BorderStyle.None;
                        ddlOptions.BorderWidth = 1;
                        ddlOptions.Font.Size = fontSize;
                        // dtTemp must hold TextField and ValueField columns at this point. Each of
                        // the four lookup queries above names its columns that way.
                        ddlOptions.DataSource = dtTemp;
                        ddlOptions.DataTextField = "TextField";
                        ddlOptions.DataValueField = "ValueField";
                        ddlOptions.DataBind();
                        // The placeholder is inserted after DataBind so it becomes the first item.
                        // Its value equals its text, so the CompareValidator below rejects it as a
                        // choice.
                        ddlOptions.Items.Insert(0, "--Select--");

                        tblCell.Controls.Add(ddlOptions);

                        if (dtFields.Rows[column]["Allow_Null"].ToString() == "False")
                        {
                            CompareValidator cv = new CompareValidator();
                            cv.ID = UniqueFieldID + "CompareValidator1";
                            cv.ErrorMessage = UniqueFieldID + " Required.";
                            cv.ControlToValidate = UniqueFieldID;
                            cv.Text = "*";
                            // The NotEqual comparison against "--Select--" is what makes this
                            // drop-down required, because a RequiredFieldValidator would accept
                            // the placeholder.
                            cv.Operator = ValidationCompareOperator.NotEqual;
                            cv.ValueToCompare = "--Select--";
                            cv.ValidationGroup = "s";
                            tblCell.Controls.Add(cv);

                            AjaxControlToolkit.ValidatorCalloutExtender vce = new AjaxControlToolkit.ValidatorCalloutExtender();
                            vce.TargetControlID = UniqueFieldID + "CompareValidator1";
                            vce.Enabled = true;
                            vce.ID = UniqueFieldID + "ValidatorCalloutExtender1";
                            vce.EnableViewState = true;
                            tabCont.Controls.Add(vce);
                        }
                    }
                    else if (ControlType == "Combo Box")
                    {
                        DropDownList ddlOptions = new DropDownList();
                        ddlOptions.ID = UniqueFieldID;
                        ddlOptions.Style["Position"] = "Static";
                        ddlOptions.BorderColor = System.Drawing.Color.SteelBlue;
                        ddlOptions.BorderStyle = BorderStyle.None;
                        ddlOptions.BorderWidth = 1;
                        ddlOptions.Font.Size = fontSize;
                        // When By_Other_DB is true, Combo_Value is passed to BindDropDown as its
                        // source. Otherwise it is read as a comma-separated list of item texts.
                        if (BindFieldFromOtherDB)
                        {
                            FunctionClassObj.BindDropDown(ref ddlOptions, ComboValue);
                        }
                        else
                        {
                            string[] ComboField = ComboValue.Split(',');
                            ddlOptions.Items.Add("--Select--");
                            // The placeholder item's value is set to an empty string, while its
                            // text stays "--Select--".
                            ddlOptions.Items[0].Value = "";
                            foreach (string Cmbfield in ComboField)
                            {
                                ddlOptions.Items.Add(Cmbfield);
                            }
                        }
                        tblCell.Controls.Add(ddlOptions);

                        if (dtFields.Rows[column]["Allow_Null"].ToString() == "False")
                        {
                            CompareValidator cv = new CompareValidator();
                            cv.ID = UniqueFieldID + "CompareValidator1";
                            cv.ErrorMessage = UniqueFieldID + " Required.";
                            cv.ControlToValidate = UniqueFieldID;
                            cv.Text = "*";
                            cv.Operator = ValidationCompareOperator.NotEqual;
                            cv.ValueToCompare = "--Select--";
                            cv.ValidationGroup = "s";
                            tblCell.Controls.Add(cv);

                            AjaxControlToolkit.ValidatorCalloutExtender vce = new AjaxControlToolkit.ValidatorCalloutExtender();
                            vce.TargetControlID = UniqueFieldID + "CompareValidator1";
                            vce.Enabled = true;
                            vce.ID = UniqueFieldID + "ValidatorCalloutExtender1";
                            vce.EnableViewState = true;
                            tabCont.Controls.Add(vce);
                        }

                    }
                    else if (ControlType == "List Box")
                    {
                        ListBox lstBox = new ListBox();
                        lstBox.ID = UniqueFieldID;
                        lstBox.Style["Position"] = "Static";
                        lstBox.BorderColor = System.Drawing.Color.SteelBlue;
                        lstBox.BorderStyle = BorderStyle.Solid;
                        lstBox.BorderWidth = 1;
                        lstBox.Font.Size = fontSize;
                        if (BindFieldFromOtherDB)
                        {
                            // List boxes follow the same By_Other_DB rule as combo boxes, but get
                            // no placeholder and no validator.
                            FunctionClassObj.BindListBox(ref lstBox, ComboValue);
                        }
                        else
                        {
                            string[] ComboField = ComboValue.Split(',');
                            foreach (string Cmbfield in ComboField)
                            {
                                lstBox.Items.Add(Cmbfield);
                            }
                        }
                        tblCell.Controls.Add(lstBox);
                    }
                    else if (ControlType == "Radio Button")
                    {
                        RadioButtonList rdoBtn = new RadioButtonList();
                        rdoBtn.ID = UniqueFieldID;
                        rdoBtn.Style["Position"] = "Static";
                        rdoBtn.BorderColor = System.Drawing.Color.SteelBlue;
                        rdoBtn.BorderStyle = BorderStyle.Solid;
                        rdoBtn.BorderWidth = 1;
                        rdoBtn.Font.Size = fontSize;
                        // Radio items always come from the comma list. String.Split always returns
                        // at least one element, even for an empty Combo_Value, so Items[0] exists
                        // when it is selected below.
                        string[] ComboField = ComboValue.Split(',');
                        foreach (string Cmbfield in ComboField)
                        {
                            rdoBtn.Items.Add(Cmbfield);
                        }
                        // The first option is preselected, so the radio list always posts a value.
                        rdoBtn.Items[0].Selected = true;
                        tblCell.Controls.Add(rdoBtn);
                    }
                    else if (ControlType == "Check Box")
                    {
                        CheckBox myChkBox = new CheckBox();
                        myChkBox.ID = UniqueFieldID;
                        myChkBox.Style["Position"] = "Static";
                        myChkBox.Font.Size = fontSize;
                        tblCell.Controls.Add(myChkBox);
                    }
                    else if (ControlType == "Date Time Picker")
                    {
                        // A date-time field is made of four controls: an operator list, a date
                        // text box, an hour list and a minute list. The last two take IDs ending
                        // in HH and Min.
                        DropDownList ddlOptions = new DropDownList();
                        ddlOptions.ID = "ddl" + UniqueFieldID;
                        ddlOptions.Style["Position"] = "Static";
                        ddlOptions.BorderColor = System.Drawing.Color.SteelBlue;
                        ddlOptions.BorderStyle = BorderStyle.None;
                        ddlOptions.BorderWidth = 1;
                        ddlOptions.Width = Unit.Pixel(40);
                        ddlOptions.Font.Size = fontSize;
                        ddlOptions.Items.Insert(0, "=");
                        ddlOptions.Items.Insert(1, "<=");
                        ddlOptions.Items.Insert(2, ">=");
                        ddlOptions.Items.Insert(3, "!=");
                        if (string.IsNullOrEmpty(Operator) == false)
                            FunctionClassObj.SelectValue(ref ddlOptions, Operator);
                        tblCell.Controls.Add(ddlOptions);

                        TextBox txtBox = new TextBox();
                        txtBox.ID = UniqueFieldID;
                        txtBox.Style["Position"] = "Static";
                        txtBox.BorderColor = System.Drawing.Color.SteelBlue;
                        txtBox.BorderStyle = BorderStyle.Solid;
                        txtBox.BorderWidth = 1;
                        txtBox.Height = Unit.Pixel(17);
                        txtBox.Width = Unit.Pixel(70);
                        txtBox.Font.Size = fontSize;
                        // A default of getdate(), in any letter case, fills today's server date in
                        // dd/MM/yyyy form. Any other default value is ignored for date fields.
                        if (FieldValue.ToLower() == "getdate()")
                            txtBox.Text = DateTime.Now.ToString("dd/MM/yyyy");
                        tblCell.Controls.Add(txtBox);

                        ddlOptions = new DropDownList();
                        ddlOptions.ID = UniqueFieldID + "HH";
                        ddlOptions.Style["Position"] = "Static";
                        ddlOptions.BorderColor = System.Drawing.Color.SteelBlue;
                        ddlOptions.BorderStyle = BorderStyle.None;
                        ddlOptions.BorderWidth = 1;
                        ddlOptions.Width = Unit.Pixel(40);
                        ddlOptions.Font.Size = fontSize;
                        // The hour list holds 00 to 23 with zero padding. For example, i = 7 gives
                        // "07". The minute list below holds 00 to 59 in the same way.
                        for (int i = 0; i < 24; i++)
                        {
                            ddlOptions.Items.Insert(i, i < 10 ? "0" + i.ToString() : i.ToString());
                        }
                        tblCell.Controls.Add(ddlOptions);

                        ddlOptions = new DropDownList();
                        ddlOptions.ID = UniqueFieldID + "Min";
                        ddlOptions.Style["Position"] = "Static";
                        ddlOptions.BorderColor = System.Drawing.Color.SteelBlue;
                        ddlOptions.BorderStyle = BorderStyle.None;
                        ddlOptions.BorderWidth = 1;
                        ddlOptions.Width = Unit.Pixel(40);
                        ddlOptions.Font.Size = fontSize;
                        for (int i = 0; i < 60; i++)
                        {
                            ddlOptions.Items.Insert(i, i < 10 ? "0" + i.ToString() : i.ToString());
                        }
                        tblCell.Controls.Add(ddlOptions);

                        // Only the date text box is validated. The hour and minute lists always
                        // have a value selected.
                        if (dtFields.Rows[column]["Allow_Null"].ToString() == "False")
                        {
                            RequiredFieldValidator rfv = new RequiredFieldValidator();
                            rfv.ID = UniqueFieldID + "RequiredFieldValidator1";
                            rfv.ErrorMessage = UniqueFieldID + " Required.";
                            rfv.ControlToValidate = UniqueFieldID;
                            rfv.Text = "*";
                            rfv.ValidationGroup = "s";
                            tblCell.Controls.Add(rfv);

                            AjaxControlToolkit.ValidatorCalloutExtender vce = new AjaxControlToolkit.ValidatorCalloutExtender();
                            vce.TargetControlID = UniqueFieldID + "RequiredFieldValidator1";
                            vce.Enabled = true;
                            vce.ID = UniqueFieldID + "ValidatorCalloutExtender1";
                            vce.EnableViewState = true;
                            tabCont.Controls.Add(vce);
                        }
                    }

                    tblRow.Cells.Add(tblCell);
                }
                // tblRowDisplayField gets no cells, so each pass adds an empty row before the row
                // of labels and inputs.
                tblTable.Rows.Add(tblRowDisplayField);
                tblTable.Rows.Add(tblRow);
                // The next slice starts four fields later, and ToRow moves by four but is cut to
                // the field count, so the last slice may be shorter.
                FromRow = FromRow + columnToDisplay;
                if ((ToRow + columnToDisplay) <= dtFields.Rows.Count)
                {
                    ToRow = ToRow + columnToDisplay;
                }
                else
                {
                    ToRow = dtFields.Rows.Count;
                }
            }

            tabCont.Controls.Add(tblTable);
            tabPanel.Controls.Add(tabCont);
            TabContainer1.Tabs.Add(tabPanel);
        }
    }

    /// <summary>
    /// Runs on every request after OnInit. It forces a logout when the session has lost the agent
    /// name or when the extension row is marked AdminLogout. On the first request only, it fills
    /// the header, permissions and dashboards, and on every request it rebuilds the iframe tabs and
    /// sets the title.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["Agent_Name"] == null)
        {
            // Log_Out runs before the redirect so that the CRM state and the extension row are
            // cleared while Extention_No is still in session.
            Log_Out();
            Response.Redirect("Login.aspx");
        }
        else
        {


            // Server time in a long display format, refreshed again by Timer1_Tick.
            btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
            // CRM_State 'AdminLogout' on this agent's extension row makes the page log the agent
            // out.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE CRM_State = 'AdminLogout' AND Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") > 0)
            {
                Log_Out();
                Response.Redirect("Login.aspx");
            }
            // The error panel is hidden on every request, so a message shown by DisplayMessage
            // lasts only for the response it was set in.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;

            if (!IsPostBack)
            {
                // When OMNI_Setup has an agent_url for this process and campaign, that script is
                // added to the page under the key "chat".
                string AgentURL = FunctionClassObj.ExecuteScalarString("SELECT agent_url FROM OMNI_Setup WHERE PID=" + Session["Pid"].ToString() + " AND CID=" + Session["CampaignId"].ToString() + "");
                if (AgentURL != "")
                {
                    Page.ClientScript.RegisterClientScriptInclude("chat", AgentURL);
                }
                // Hide_Phone_No keeps the process flag as label text. DisplayDashBoard case 3 and
                // getCallBack read it with Convert.ToBoolean, so it must read as "True" or
                // "False".
                Hide_Phone_No.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid=" + Session["Pid"].ToString() + "");
                lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // Style 111 turns getdate() into a yyyy/mm/dd string, so the filter starts at
                // today's midnight. Break and wrap-up totals are therefore summed over today only.
                lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
                // Login time counts from the earliest Login entry in the last 11 hours up to now.
                // If none exists, DATEDIFF returns NULL and the value handed to SecToHour depends
                // on ExecuteScalar.
                lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT Datediff(ss,MIN(Log_Date),GETDATE()) FROM AMS_Log WHERE State = 'Login'  AND Log_Date >=  DATEADD(hh,- 11,GETDATE()) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
                lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));

                // Company_Setup is read through Rows[0], so it must hold at least one row. The
                // same dtTemp supplies SW_Modules and TMS_IP further down, so no query may
                // reassign dtTemp in between.
                dtTemp = FunctionClassObj.GetData("SELECT Company_Logo,Software_BackColor,SW_Modules,TMS_IP FROM Company_Setup");
                Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();
                lblLoinId.Text = Convert.ToString(Session["Agent_Name"]);
                lblExtentionNo.Text = Convert.ToString(Session["Extention_No"]);
                lblCampaign.Text = Convert.ToString(Session["CampaignName"]);
                lblTerminal.Text = Convert.ToString(Session["ComputerName"]);

                DataTable dtBreif = FunctionClassObj.GetData("sp_Briefing 'GetBriefing','','" + Session["Agent_Name"] + "',0," + Session["pid"].ToString() + "");
                if (dtBreif.Rows.Count > 0)
                {
                    Briefing_Agent.DataSource = dtBreif;
                    Briefing_Agent.DataBind();
                    // The second column of the first briefing row is checked for "NEW", which
                    // turns on the blinking style for the briefing link.
                    if (dtBreif.Rows[0][1].ToString() == "NEW")
                    {
                        SpanAgentBriefing.Attributes.Add("class", "blinking");
                    }
                }
                //Fetch permission from Database
                dtMain = FunctionClassObj.GetData("SELECT Change_Pasw,View_Report,View_Custom_Report,Answer_Email FROM Admin_Agent_Master WHERE Agent_Name='" + Session["Agent_Name"] + "'");
                if (dtMain.Rows.Count > 0)
                {
                    if (FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Change_Pasw"].ToString()) == false)
                    {
                        chngpwd.Attributes.Add("style", "display:none");
                    }
                    if (FunctionClassObj.StringToBoolean(dtMain.Rows[0]["View_Report"].ToString()) == false)
                    {
                        Searchrecord.Attributes.Add("style", "display:none");
                        calLogReport.Attributes.Add("style", "display:none");
                    }
                    if (FunctionClassObj.StringToBoolean(dtMain.Rows[0]["View_Custom_Report"].ToString()) == false)
                    {
                        customreport.Attributes.Add("style", "display:none");
                    }
                    if (FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Answer_Email"].ToString()) == false)
                    {
                        ViewEmail.Attributes.Add("style", "display:none");
                    }
                }

                // SW_Modules is passed through EncryptString and then StringToInt. A result of 1
                // or less shows the TMS-not-active page instead of the TMS home page.
                if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(dtTemp.Rows[0]["SW_Modules"].ToString())) <= 1)
                {
                    iframeTMS.Attributes.Add("src", "tmsnotactive.aspx");
                }
                else
                {
                    // Process 53 uses a fixed TMS address. Every other process builds the address
                    // from Company_Setup.TMS_IP, and both pass the agent name as username.
                    if (Session["pid"].ToString() == "53")
                    {
                        iframeTMS.Attributes.Add("src", "http://192.168.1.14:100/Home.aspx?iframeopen=iframe&username=" + Convert.ToString(Session["Agent_Name"]) + "");
                    }
                    else
                    {
                        iframeTMS.Attributes.Add("src", "http://" + dtTemp.Rows[0]["TMS_IP"].ToString() + "/Home.aspx?iframeopen=iframe&username=" + Convert.ToString(Session["Agent_Name"]) + "");
                    }
                }
                // Tab 5's script dashboard is loaded on the first request. The other static
                // dashboards load when their tab is chosen.
                DisplayDashBoard(5);
                string dialMode = FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = '" + Session["CampaignId"].ToString() + "'");
                // HyperLink2.ToolTip keeps the dialing page that HyperLink2_Click later loads into
                // the callWaiting iframe. Any dial mode other than Progressive or Preview disables
                // the link.
                if (dialMode == "Progressive")
                {
                    HyperLink2.Enabled = true;
                    // Progressive dialing goes to ProgressiveDialing.aspx only when the process
                    // has Maintain_Calling_Batch set. Otherwise it goes to MultiProcess.aspx.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(PID) FROM Process WHERE Maintain_Calling_Batch=1 AND pid='" + Session["pid"].ToString() + '\'') > 0)
                        HyperLink2.ToolTip = "ProgressiveDialing.aspx";
                    else
                        HyperLink2.ToolTip = "MultiProcess.aspx";
                }
                else if (dialMode == "Preview")
                {
                    HyperLink2.Enabled = true;
                    HyperLink2.ToolTip = "PreviewDialing.aspx";
                }
                else
                {
                    HyperLink2.Enabled = false;
                }
            }

            // This runs outside the !IsPostBack block because dynamic tabs must be recreated on
            // every postback.
            AddTabbedDashboardiFrame();
        }
        // The title is set on every request, including after a forced logout, using whatever
        // CompanyName is then left in session.
        Title = FunctionClassObj.SoftwareVersion() + " : Agent Console : " + Convert.ToString(Session["CompanyName"]);
    }

    /// <summary>
    /// Timer heartbeat: refreshes the clock and stamps Last_Time on this agent's extension row. If
    /// the extension row no longer holds an agent name, the agent is logged out, with no redirect
    /// from this handler.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
        if (Session["Extention_No"] != null)
        {
            // The agent name comes from the label set on first load, passed through SqlEscape, so
            // a name that contains a quote still matches its row.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE() WHERE Agent_Name = '" + SqlEscape(lblLoinId.Text) + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "' AND (Agent_Name IS NULL OR Agent_Name = '')") > 0)
            {
                Log_Out();
            }
        }
    }

    /// <summary>
    /// Marks the callback of the deleted grid row as dialed and clears its Call_Again_Time. The
    /// timer is paused during the update.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        Timer1.Enabled = false;
        // Session["Callback"] must hold a DataTable whose rows are in the same order as the grid
        // rows, because e.RowIndex picks the row whose Master_Id is updated.
        dtTemp = (DataTable)Session["Callback"];

        // The mapping table name is built from the process id, for example Campaign_7_Mapping when
        // Pid is 7. The update is limited to the current campaign.
        FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Session["Pid"].ToString() + "_Mapping SET Dialed = 'True', Call_Again_Time = NULL WHERE Customer_Id = " + dtTemp.Rows[e.RowIndex]["Master_Id"].ToString() + " AND Campaign_Id =" + Session["CampaignId"].ToString());
        Timer1.Enabled = true;
    }

    protected void LoginStatus1_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        Log_Out();
    }

    protected void LoginStatus2_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        Log_Out();
    }

    /// <summary>
    /// Ends the agent's session in a fixed order. The CRM state is set to Logout, the agent name is
    /// cleared, the extension row is reset by extension number, forms authentication is signed out,
    /// and the session is abandoned. Extention_No stays in session until the last step, because the
    /// reset query needs it.
    /// </summary>
    public void Log_Out()
    {
        base.UpdateCRMState("Logout");
        Session["Agent_Name"] = null;
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Extention_No ='" + Convert.ToString(Session["Extention_No"]) + "'");
        FormsAuthentication.SignOut();
        Session.Abandon();
        Session.RemoveAll();
    }

    /// <summary>
    /// Tab indexes 0 to 5 are passed straight to DisplayDashBoard, where 1 to 5 load data and 0
    /// matches no case. Choosing any such tab also resets the callWaiting iframe to
    /// CallWaiting.aspx.
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        Timer1.Enabled = false;
        int iDashboard = TabContainer1.ActiveTabIndex;

        if (iDashboard <= 5)
        {
            DisplayDashBoard(iDashboard);
            callWaiting.Attributes.Add("src", "CallWaiting.aspx");
        }

        // The active tab index is kept in session. The timer is paused only while this handler
        // runs.
        Session["ActiveTabIndex"] = TabContainer1.ActiveTabIndex;
        Timer1.Enabled = true;
    }

    // Method to display Dashboards conditionally
    public void DisplayDashBoard(int dashBoardId)
    {
        // Each case number is also the static tab index that shows that dashboard, as
        // TabContainer1_ActiveTabChanged passes the index straight through.
        switch (dashBoardId)
        {
            case 1:
                dtTemp = FunctionClassObj.GetData("EXEC GetAgentAPROnApp '" + Convert.ToString(Session["Agent_Name"]) + "'");
                gvDispositionCampaign.Caption = "<center><b>Agent APR(Today)</b></center>";
                gvDispositionCampaign.DataSource = dtTemp;
                gvDispositionCampaign.DataBind();
                break;
            case 2:
                // Counts today's calls per disposition for this agent in the campaigns listed in
                // lstCamapignId. The log table name carries the process id.
                dtTemp = FunctionClassObj.GetData("SELECT CallStatus Disposition,COUNT(Agent_Name) AS Call FROM Process_" + Session["Pid"].ToString() + "_Log WHERE Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id IN(" + Convert.ToString(Session["lstCamapignId"]) + ") AND CONVERT(DATE,Start_time) = convert(DATE, GETDATE()) GROUP BY callstatus ORDER BY callstatus ");
                dr = dtTemp.NewRow();
                dr = dtTemp.NewRow();
                // Two extra rows are added under the grouped counts. "Total" holds the count of
                // all today's calls, and "Callback" holds the count of callbacks whose last call
                // was today.
                dr[0] = "Total";
                dr[1] = FunctionClassObj.ExecuteScalarString("SELECT COUNT(*) TotalCall FROM Process_" + Session["Pid"].ToString() + "_Log WHERE Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ") AND CONVERT(DATE,Start_time) = convert(DATE, GETDATE()) ");

                dtTemp.Rows.Add(dr);
                dr = dtTemp.NewRow();
                dr[0] = "Callback";
                // Session["CallBack_Condition"] is pasted in as a SQL fragment after "IS NOT NULL
                // ", so it must be empty or start with a connector such as AND.
                dr[1] = FunctionClassObj.ExecuteScalarString("SELECT Count(Agent_Id) FROM Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Call_Again_Time IS NOT NULL " + Session["CallBack_Condition"].ToString() + " AND Last_Call_Time >= convert(varchar, GETDATE(),111)");
                dtTemp.Rows.Add(dr);

                gvDispositionToday.Caption = "<center><b>Disposition Summary Today</b></center>";
                gvDispositionToday.DataSource = dtTemp;
                gvDispositionToday.DataBind();

                // The procedure gets its filter as one quoted string, so the doubled quotes around
                // the agent name become single quotes inside that filter.
                gvAgentStatus.DataSource = FunctionClassObj.GetData("EXEC GetAgentStateTotalTime ' and agent_name=''" + System.Convert.ToString(System.Web.HttpContext.Current.Session["Agent_Name"]) + "'' and log_date >= getdate()'");
                gvAgentStatus.DataBind();
                gvAgentStatus.Caption = "<center><b>Agent Status</b></center>";
                break;
            case 3:
                string strSelect = "";
                // When phone numbers are hidden, missed calls are grouped by Master_ID only.
                // Otherwise the phone number is shown and grouped as well.
                if (Convert.ToBoolean(Hide_Phone_No.Text))
                    strSelect = "SELECT Master_ID [Master ID],Count(Phone_No) Missed_Call FROM Process_" + Session["pid"].ToString() + "_Log WHERE CallType = 'Missed' AND Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ") AND CONVERT(DATE,End_Time )= CONVERT(DATE,GETDATE()) GROUP BY Master_Id";
                else
                    strSelect = "SELECT Phone_No [Phone No],Master_ID [Master ID],Count(Phone_No) Missed_Call FROM Process_" + Session["pid"].ToString() + "_Log WHERE CallType = 'Missed' AND Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ") AND CONVERT(DATE,End_Time )= CONVERT(DATE,GETDATE()) GROUP BY Phone_No,Master_Id";

                dtTemp = FunctionClassObj.GetData(strSelect);
                gvMissedCall.Caption = "<center><b>Missed Call Details</b></center>";
                gvMissedCall.DataSource = dtTemp;
                gvMissedCall.DataBind();
                break;
            case 4:
                // The callback tab shows only callbacks that are already due, meaning
                // Call_Again_Time is at or before now.
                getCallBack(" AND Call_Again_Time <= GETDATE()");
                break;
            case 5:
                // The process's agent dashboard script is stored HTML-encoded and is decoded into
                // the literal as markup.
                LiteralScript.Text = Server.HtmlDecode(FunctionClassObj.ExecuteScalarString("SELECT Script FROM Script_Master,Process WHERE Script_Master.Script_Id = Process.Agent_Dashboard_Script AND Pid = " + Convert.ToString(Session["pid"]) + ""));
                break;
        }

    }

    /// <summary>
    /// One handler serves three refresh buttons and finds which one was clicked by control ID.
    /// Whichever button it is, the extension status and the break, login and wrap-up times are
    /// refreshed with the same queries as the first page load.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        Button btn = (Button)sender;
        if (btnRefresh.ID == btn.ID)
        {
            DisplayDashBoard(2);
        }

        if (btnRefreshDisp.ID == btn.ID)
        {
            DisplayDashBoard(1);
        }

        if (btnRefreshMiss.ID == btn.ID)
        {
            DisplayDashBoard(3);
        }
        lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
        lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
        lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT Datediff(ss,MIN(Log_Date),GETDATE()) FROM AMS_Log WHERE State = 'Login'  AND Log_Date >=  DATEADD(hh,- 11,GETDATE()) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
        lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
    }

    /// <summary>
    /// Doubles every single quote so a value can sit inside a SQL string literal, and turns null
    /// into an empty string. For example, O'Neil becomes O''Neil.
    /// </summary>
    private static string SqlEscape(string value)
    {
        return (value ?? string.Empty).Replace("'", "''");
    }

    /// <summary>
    /// Builds the callback filter from the search fields and reloads gvCallBack. With a start and
    /// an end date it filters a range, with only a start date it matches that exact date and time,
    /// and with no dates it shows callbacks due now.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string condition = "";
        if (!string.IsNullOrEmpty(Callback_Date.Text) && !string.IsNullOrEmpty(Callback_DateFrom.Text))
        {
            // Each end of the range is the date converted by DateToMDY, a space, then the hour and
            // minute lists joined by a colon. The end date takes its time from the "From" hour and
            // minute lists.
            condition = " AND Call_Again_Time >= '" + SqlEscape(FunctionClassObj.DateToMDY(Callback_Date.Text)) + " " + SqlEscape(Callback_DateHr.SelectedValue) + ":" + SqlEscape(Callback_DateMM.SelectedValue) + @"' AND Call_Again_Time <= '" + SqlEscape(FunctionClassObj.DateToMDY(Callback_DateFrom.Text)) + " " + SqlEscape(Callback_DateFromHr.SelectedValue) + ":" + SqlEscape(Callback_DateFromMm.SelectedValue) + @"'";
        }
        else if (!string.IsNullOrEmpty(Callback_Date.Text))
        {
            condition = " AND Call_Again_Time = '" + SqlEscape(FunctionClassObj.DateToMDY(Callback_Date.Text)) + " " + SqlEscape(Callback_DateHr.SelectedValue) + ":" + SqlEscape(Callback_DateMM.SelectedValue) + "'";
        }

        int ValidateDNCSetting = FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
        if (ValidateDNCSetting == 1)
        {
            // When the process allows setting DNC, records flagged IsDNC are left out. This also
            // makes the condition non-empty, so the "due now" default below is then not applied.
            condition += " AND (IsDNC IS NULL OR IsDNC = 0) ";
        }
        if (string.IsNullOrEmpty(condition))
        {
            getCallBack(" AND Call_Again_Time <= GETDATE()");
        }
        else
        {
            getCallBack(condition);
        }
    }

    /// <summary>
    /// Starts a callback dial for the grid row whose SrNo is in the clicked button's
    /// CommandArgument. The dial proceeds only inside campaign hours, only when the agent is IDLE,
    /// only when the row is still undialed, and only when no extension is already calling that
    /// number. The callback grid is reloaded afterwards with the current search filter.
    /// </summary>
    protected void DialPhone_No_Click(object sender, EventArgs e)
    {
        // The campaign's From_Hrs and To_Hrs are compared as times of day with the current server
        // time. If the query returns no row, the dial is refused.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_Master WHERE CONVERT(time, From_Hrs) <= CONVERT(time, GETDATE()) AND CONVERT(time, GETDATE()) <= CONVERT(time, To_Hrs) AND CAMPAIGN_ID = " + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"]))) <= 0)
        {
            DisplayMessage("Campaign Time over");
            return;
        }

        //check the agent is not on call
        if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'").ToUpper() != "IDLE")
        {
            return;
        }
        Button btn = (Button)sender;
        if (btn != null)
        {
            // Call_Again_PhoneNo falls back to the master Phone_No when the mapping has no
            // separate callback number. DIALED=0 drops rows that were already dialed.
            dtTemp = FunctionClassObj.GetData("SELECT proposalNo,Phone_No,Call_Again_Time,Call_Again_Type,CASE WHEN Campaign_Mapping.Call_Again_PhoneNo IS NULL THEN Phone_No ELSE Campaign_Mapping.Call_Again_PhoneNo END Call_Again_PhoneNo FROM Process_" + Session["Pid"].ToString() + "_Master t1 JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON T1.Master_Id = Campaign_Mapping.Customer_Id WHERE DIALED=0 AND SrNo =" + FunctionClassObj.StringToInt(btn.CommandArgument.ToString()));

            // A row counts as taken when any extension's Called_No already equals the callback
            // number.
            if ((dtTemp.Rows.Count > 0) && (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Called_No='" + SqlEscape(dtTemp.Rows[0]["Call_Again_PhoneNo"].ToString()) + "'") <= 0))
            {
                 // The external check gets the master phone number and proposal number. Only when
                 // it passes are the callback details saved in session and tab 0 shown.
                 if (ChecknoFromDolphinApi(dtTemp.Rows[0]["Phone_No"].ToString(), dtTemp.Rows[0]["proposalNo"].ToString()))
                 {
                     Session["CallBackPhoneNo"] = dtTemp.Rows[0]["Call_Again_PhoneNo"].ToString();
                     Session["CallBackTime"] = dtTemp.Rows[0]["Call_Again_Time"].ToString();
                     Session["Phone_No"] = dtTemp.Rows[0]["Phone_No"].ToString();
                     Session["SrNo"] = btn.CommandArgument.ToString();
                     Session["CallAgainType"] = dtTemp.Rows[0]["Call_Again_Type"].ToString();
                     TabContainer1.ActiveTabIndex = 0;
                 }
            }
            else
            {
                DisplayMessage("No already dialed by someone else !!");
            }

            // The filter here is built the same way as in btnSubmit_Click but without the DNC
            // clause, so the refreshed grid can differ from a submitted search.
            string CallBack = "";

            if (!string.IsNullOrEmpty(Callback_Date.Text) && !string.IsNullOrEmpty(Callback_DateFrom.Text))
            {
                CallBack = " AND Call_Again_Time >= '" + SqlEscape(FunctionClassObj.DateToMDY(Callback_Date.Text)) + " " + SqlEscape(Callback_DateHr.SelectedValue) + ":" + SqlEscape(Callback_DateMM.SelectedValue) + @"' AND Call_Again_Time <= '" + SqlEscape(FunctionClassObj.DateToMDY(Callback_DateFrom.Text)) + " " + SqlEscape(Callback_DateFromHr.SelectedValue) + ":" + SqlEscape(Callback_DateFromMm.SelectedValue) + @"'";
            }
            else if (!string.IsNullOrEmpty(Callback_Date.Text))
            {
                CallBack = " AND Call_Again_Time = '" + SqlEscape(FunctionClassObj.DateToMDY(Callback_Date.Text)) + " " + SqlEscape(Callback_DateHr.SelectedValue) + ":" + SqlEscape(Callback_DateMM.SelectedValue) + "'";
            }

            if (string.IsNullOrEmpty(CallBack))
            {
                getCallBack(" AND Call_Again_Time <= GETDATE()");
            }
            else
            {
                getCallBack(CallBack);
            }
        }
    }
    /// <summary>
    /// Calls dolphinapi.aspx on the same scheme and host as the current request. A response
    /// containing "SANfailed" is read as JSON, its message is shown, and false is returned. Any
    /// other response text returns true.
    /// </summary>
    public Boolean ChecknoFromDolphinApi(String PhoneNo,String PropsalNo)
    {
    String apiurl = FunctionClassObj.ExecuteURLInBackground(Request.Url.Scheme + "://" + Request.Url.Authority + "/Evladex/Taltatra/dolphinapi.aspx?PhoneNo=" + PhoneNo +"&proposalNumber="+PropsalNo+"");

    if (apiurl.Contains("SANfailed"))
    {
        dynamic apiresponse = JsonConvert.DeserializeObject(apiurl);
        // The failure JSON has two shapes: with a payload, the message is at
        // payload.response.msgInfo.msgDescription, and without one it is at apiresponse.msg.
        if (apiresponse.apiresponse.payload != null)
        {
            DisplayMessage(apiresponse.apiresponse.payload.response.msgInfo.msgDescription.ToString());
        }
        else
        {
            DisplayMessage(apiresponse.apiresponse.msg.ToString());
        }
        return false;
    }
    else
    {
        return true;
    }
    }
    /// <summary>
    /// Loads callbacks for this process and agent through sp_getAgentSearchCallback and binds them
    /// to gvCallBack. SQLCondition must be empty or a SQL fragment starting with AND, and it is
    /// joined after Session["CallBack_Condition"].
    /// </summary>
    public void getCallBack(string SQLCondition)
    {
        // The session condition and SQLCondition are joined into one quoted procedure argument,
        // with quotes doubled. For example, Call_Again_Time <= '10:00' arrives at the procedure as
        // Call_Again_Time <= '10:00'.
        dtTemp = FunctionClassObj.GetData("EXEC sp_getAgentSearchCallback " + Session["Pid"].ToString() + ",'" + Convert.ToString(Session["Agent_Name"]) + "','" + Session["CallBack_Condition"].ToString().Replace("'", "''") + SQLCondition.Replace("'", "''") + "'");
        // The ViewState flag makes sure the extra BoundFields are added only once for this page's
        // view state, so later reloads and postbacks do not add the columns again.
        if (ViewState["iscolumnbounded"] == null)
        {
            foreach (DataColumn column in dtTemp.Columns)
            {
                // Key and contact columns such as srno, master_id, phoneno and
                // scheduledcallbacktime are skipped. Every other result column becomes a
                // BoundField headed by its own name.
                if ((column.ColumnName.ToLower() != "srno") && (column.ColumnName.ToLower() != "master_id") && (column.ColumnName.ToLower() != "phoneno") && (column.ColumnName.ToLower() != "agentname") && (column.ColumnName.ToLower() != "campaignname") && (column.ColumnName.ToLower() != "callbackphoneno") && (column.ColumnName.ToLower() != "scheduledcallbacktime"))
                {
                    if (column.ColumnName.ToLower() != "srno1")
                    {
                        BoundField bfield = new BoundField();
                        bfield.DataField = column.ColumnName;
                        bfield.HeaderText = column.ColumnName;
                        gvCallBack.Columns.Add(bfield);
                    }

                }
            }
            ViewState["iscolumnbounded"] = "true";
        }

        gvCallBack.Caption = "<center><b>CallBack Details</b></center>";
        gvCallBack.DataSource = dtTemp;
        gvCallBack.DataBind();
        // The hide-by-index rules assume the grid's columns are in a fixed order, with at least
        // six columns. When phone numbers are hidden, columns 2 and 5 go, and otherwise column 1
        // goes.
        if (Convert.ToBoolean(Hide_Phone_No.Text))
        {
            gvCallBack.Columns[2].Visible = false;
            gvCallBack.Columns[5].Visible = false;
        }
        else
        {
            gvCallBack.Columns[1].Visible = false;
        }

    }

    /// <summary>
    /// Returns an agent on Break to Idle before opening the dialing page that Page_Load stored in
    /// HyperLink2.ToolTip, shown in the callWaiting iframe on tab 0.
    /// </summary>
    protected void HyperLink2_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") == "Break")
        {
            base.UpdateCRMState("Idle");
        }
        callWaiting.Attributes.Add("src", HyperLink2.ToolTip);
        TabContainer1.ActiveTabIndex = 0;
    }

    protected void lnkHome_Click(object sender, EventArgs e)
    {
        callWaiting.Attributes.Add("src", "CallWaiting.aspx");
        TabContainer1.ActiveTabIndex = 0;
    }

    /// <summary>
    /// Needs TabContainer1 to have at least seven tabs. Tab 6 is made visible and selected, and the
    /// callWaiting iframe is reset.
    /// </summary>
    protected void HyperLink5_Click(object sender, EventArgs e)
    {
        callWaiting.Attributes.Add("src", "CallWaiting.aspx");
        TabContainer1.ActiveTabIndex = 6;
        TabContainer1.Tabs[6].Visible = true;
    }

    /// <summary>
    /// Page method for client script. EnableSession lets the static method read
    /// HttpContext.Current.Session, and a new FunciotnClass is made because a static method cannot
    /// reach the page's FunctionClassObj.
    /// </summary>
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string GetDispositionStatus()
    {
        DataTable dt = new DataTable();
        FunciotnClass objFun = new FunciotnClass();
        // Unlike DisplayDashBoard case 2, this query filters on the single CampaignId and returns
        // only the grouped counts, with no Total or Callback rows. Merging into an empty DataTable
        // takes over the result's columns and rows.
        dt.Merge(objFun.GetData("SELECT CallStatus Disposition,COUNT(Agent_Name) AS Call FROM Process_" + System.Web.HttpContext.Current.Session["Pid"].ToString() + "_Log WHERE Agent_Name = '" + Convert.ToString(System.Web.HttpContext.Current.Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(System.Web.HttpContext.Current.Session["CampaignId"]) + " AND CONVERT(DATE,Start_time) = convert(DATE, GETDATE()) GROUP BY callstatus ORDER BY callstatus"));

        return JsonConvert.SerializeObject(dt);
    }
    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string GetAgentStatus()
    {
        DataTable dt = new DataTable();
        FunciotnClass objFun = new FunciotnClass();
        // Same procedure as the Agent Status grid, but the filter matches log dates on today's
        // yyyy/mm/dd string rather than log_date >= getdate().
        dt.Merge(objFun.GetData("GetAgentStateTotalTime ' and agent_name=''" + System.Convert.ToString(System.Web.HttpContext.Current.Session["Agent_Name"]) + "'' and convert(varchar,log_date,111)=convert(varchar, getdate(),111)'"));

        return JsonConvert.SerializeObject(dt);
    }

    [System.Web.Services.WebMethod(EnableSession = true)]
    public static string UpdateLastSeen()
    {
        FunciotnClass objFun = new FunciotnClass();
        objFun.ExecuteCommand("Update Briefing_Agent_Log Set Seen_Time=GETDATE() WHERE Seen_Time IS NULL AND Agent_Name='" + System.Web.HttpContext.Current.Session["Agent_Name"].ToString() + "'");
        DataTable dt = objFun.GetData("sp_Briefing 'GetBriefing','','" + System.Web.HttpContext.Current.Session["Agent_Name"] + "',0," + System.Web.HttpContext.Current.Session["pid"].ToString() + "");
        for (int i = 0; dt.Rows.Count > i; i++)
        {
            // The stored scripts are HTML-encoded, so they are decoded before going to JSON.
            // AcceptChanges then marks the edited rows as unchanged.
            dt.Rows[i]["B_Script"] = System.Web.HttpContext.Current.Server.HtmlDecode(dt.Rows[i]["B_Script"].ToString());
        }
        dt.AcceptChanges();
        return JsonConvert.SerializeObject(dt);
    }
    /// <summary>
    /// Nested type with two string properties, Briefing and success, which JsonConvert can
    /// serialize as a JSON object.
    /// </summary>
    public class BRF
    {
        public string Briefing { get; set; }
        public string success { get; set; }
    }


    /// <summary>
    /// Reloads the briefing list with the 20 newest Briefing_User_Log entries for the process. A
    /// From date limits it from the start of that day, and a To date up to 23:59 of that day.
    /// </summary>
    protected void BTNSEARCH_Click(object sender, EventArgs e)
    {
        string q = "";
        if (txtBFrom.Text != "")
        {
            q = "AND Log_Date>='" + SqlEscape(FunctionClassObj.DateToMDYDate(txtBFrom.Text)) + " 00:00'";
        }
        if (txtBTo.Text != "")
        {
            q = q + "AND Log_Date<='" + SqlEscape(FunctionClassObj.DateToMDYDate(txtBTo.Text)) + " 23:59'";
        }
        // The subject column joins the briefing name with the log date in dd/mm/yyyy and hh:mm:ss
        // forms.
        Briefing_Agent.DataSource = FunctionClassObj.GetData("SELECT top 20 Briefing_User_Log.B_Script,Briefing_User_Log.Briefing_Name +' | '+ CONVERT(VARCHAR,Log_Date,103)+' '+CONVERT(VARCHAR,Log_Date,108) b_Subject FROM Briefing_User_Log JOIN Briefing_Master ON Briefing_Master.Briefing_Id = Briefing_User_Log.Briefing_Id WHERE PID =  " + Session["pid"] + "" + q + " ORDER BY Log_Date DESC");
        Briefing_Agent.DataBind();
    }

   


}
