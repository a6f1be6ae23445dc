/*
 * Runs the agent console page: it turns away requests that have no agent session, fills the header
 * with the agent's login, break and wrap-up times, shows or hides menu links by the agent's
 * rights, and builds one iframe tab per dashboard the agent may see. DisplayDashBoard is keyed by
 * tab index and fills the disposition, missed-call, callback and script panels. getCallBack builds
 * the callback grid, and btnSubmit_Click, DialPhone_No_Click and the dashboard switch all reuse
 * it. A timer keeps the extension row's Last_Time current and logs the agent out once that row has
 * lost its agent. State moves between handlers through Session keys and the shared dtTemp and dr
 * fields, so each handler depends on those Session keys being present.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Drawing;
using System.Globalization;


public partial class AgentConsole : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Row reused by DisplayDashBoard to build the extra summary rows it inserts into dtTemp. The
    /// foreach loops below declare their own local dr, which hides this field inside those loops.
    /// </summary>
    DataRow dr;

    protected override void OnInit(EventArgs e)
    {
        // The base init runs first, so that anything MyDataPage sets up during init exists before
        // the session check below can redirect.
        base.OnInit(e);

        // Ensure Session exists on every request for this page:
        if (Session["pid"] == null || Session["Agent_Name"] == null)
        {
            // Passing true ends the response right away, so no later page event runs for a request
            // that lacks "pid" or "Agent_Name".
            Response.Redirect("Login.aspx", true);
        }
    }

    /// <summary>
    /// Adds one tab per dashboard granted to the session's agent in Dashboard_Rights_Agent. Each
    /// tab holds only an iframe that loads AgentDashBoardPreview.aspx for that dashboard. Page_Load
    /// calls this on every request, postbacks included, because tabs added in code must be rebuilt
    /// each time for TabContainer1 to keep its tabs and active-tab state.
    /// </summary>
    public void AddTabbedDashboardiFrame()
    {
        // SrNo numbers the rows in Dashboard_Name order but is never read here. The agent filter
        // uses the name held in Session["Agent_Name"], so only dashboards with a matching rights
        // row come back.
        String cmd="SELECT row_number() OVER (ORDER BY Dashboard_Name) SrNo,Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master LEFT JOIN Dashboard_Rights_Agent ON Dashboard_Rights_Agent.Dashboard_Id = Dashboard_Master.Dashboard_Id WHERE Agent_Name='" + Convert.ToString(Session["Agent_Name"]) + "'";
        DataTable tempDT = FunctionClassObj.GetData(cmd);

        // One pass per granted dashboard. If the query returns no rows, no tabs are added, and
        // TabContainer1 keeps only the tabs it already had.
        foreach (DataRow dr in tempDT.Rows)
        {
            Control upContent = new Control();
            // Every control ID ends with Dashboard_Id, which keeps IDs unique across tabs. For
            // example, dashboard 12 gets tabContent12, tabPanel12 and DashBoardiFrame12.
            upContent.ID = "tabContent" + dr["Dashboard_Id"].ToString();
            upContent.Visible = true;


            AjaxControlToolkit.TabPanel tabPage = new AjaxControlToolkit.TabPanel();
            tabPage.ID = "tabPanel" + dr["Dashboard_Id"].ToString();
            tabPage.HeaderText = dr["Dashboard_Name"].ToString();
            tabPage.Visible = true;



            HtmlGenericControl tabContentWrapper = new HtmlGenericControl("iframe");
            tabContentWrapper.ID = "DashBoardiFrame" + dr["Dashboard_Id"].ToString();
            // The preview page receives the dashboard through the DashboardId query string, for
            // example AgentDashBoardPreview.aspx?DashboardId=12.
            tabContentWrapper.Attributes.Add("src", "AgentDashBoardPreview.aspx?DashboardId=" + dr["Dashboard_Id"].ToString());
            tabContentWrapper.Attributes.Add("Width", "100%");
            tabContentWrapper.Attributes.Add("Height", "400");
            tabContentWrapper.Attributes.Add("frameborder", "0");



            // The nesting is iframe inside a plain Control, inside the TabPanel, inside
            // TabContainer1. The tab is added to the container only after its content is complete.
            upContent.Controls.Add(tabContentWrapper);
            tabPage.Controls.Add(upContent);
            TabContainer1.Tabs.Add(tabPage);
        }
    }

    /// <summary>
    /// Builds one tab per dashboard listed in Dashboard_Master, each holding a search form
    /// generated from the rows of Dashboard_SearchFields. Each search-field row becomes a bold
    /// label cell followed by an input cell. Which input is built depends on Field_Type,
    /// Control_Type and Field_Name, tested in a fixed order. Lookups reuse the shared dtTemp field,
    /// so its content after this method belongs to whichever query ran last.
    /// </summary>
    public void AddTabbedDashboard()
    {
        String cmd = "SELECT row_number() OVER (ORDER BY Dashboard_Name) SrNo,Dashboard_Master.Dashboard_Id,Dashboard_Name FROM Dashboard_Master LEFT JOIN Dashboard_User ON Dashboard_User.Dashboard_Id = Dashboard_Master.Dashboard_Id";
        DataTable tempDT = FunctionClassObj.GetData(cmd);

        foreach (DataRow dr in tempDT.Rows)
        {
            Control upContent = new Control();
            upContent.ID = "tabContent" + dr["Dashboard_Id"].ToString();
            upContent.Visible = true;


            AjaxControlToolkit.TabPanel tabPage = new AjaxControlToolkit.TabPanel();
            tabPage.ID = "tabPanel" + dr["Dashboard_Id"].ToString();
            tabPage.HeaderText = dr["Dashboard_Name"].ToString();
            tabPage.Visible = true;

            // StringToInt turns the Dashboard_Id text into the integer that the queries below
            // concatenate directly into their SQL.
            int DashBoardId = FunctionClassObj.StringToInt(dr["Dashboard_Id"].ToString());

            // Pid is the dashboard's Process_Id. It scopes the Campaign_Name and callstatus
            // dropdown queries further down.
            int Pid = FunctionClassObj.ExecuteScalar("SELECT Distinct Process_Id FROM Dashboard_Master WHERE Dashboard_Id =" + DashBoardId);

            // This loads dtTemp, but Branch_Name, Agent_Name, Campaign_Name and callstatus fields
            // each replace dtTemp with their own lookup before binding.
            dtTemp = FunctionClassObj.GetData("SELECT Process_Id,IsEditable,Input_Id FROM Dashboard_Master WHERE Dashboard_Id =" + DashBoardId);

            PlaceHolder ph = new PlaceHolder();
            Table tbl = new Table();
            tbl.HorizontalAlign = HorizontalAlign.Center;
            tbl.CellPadding = 0;
            tbl.CellSpacing = 1;
            tbl.BorderWidth = 0;
            tbl.CssClass = "Mybackground";
            DataTable dt1 = FunctionClassObj.GetData("SELECT * FROM Dashboard_SearchFields WHERE Dashboard_Id = '" + DashBoardId + "'");
            // Process_Browse_Column_Count and Y both start at 4, so each table row is meant to
            // hold up to four search fields.
            int Process_Browse_Column_Count = 4;
            int counter = 0, Y = 4;
            // Y is the exclusive end index of the current row's fields. It is clamped so that
            // fewer than four fields never index past dt1. For example, 2 fields give Y = 2.
            if (Y > dt1.Rows.Count)
                Y = dt1.Rows.Count;
            // The row count is the ceiling of Rows.Count / 3. For 7 fields this gives 7/3 = 2, and
            // the remainder 1 raises it to 3.
            int TotalRows = dt1.Rows.Count / 3;

            if (dt1.Rows.Count % 3 != 0)
            {
                TotalRows++;
            }
            // Trace with 7 fields. Row 0 takes j = 0..3. Then counter becomes 4, and because 4+4 =
            // 8 exceeds 7, Y becomes 7, so row 1 takes j = 4..6. Row 2 then starts at counter 8
            // with Y still 7, so its inner loop adds no cells.
            for (int i = 0; i < TotalRows; i++)
            {
                TableRow Filter_Row = new TableRow();
                TableRow Control_Row = new TableRow();

                // The window moves forward by counter and Y after each table row, so each dt1 row
                // is visited at most once.
                for (int j = counter; j < Y; j++)
                {
                    String DispField, QryFld, DefaultOperator, FieldName, Value, Field_Type, Control_Type, Combo_Value;
                    bool IsByDB;
                    int FontSize = 7;

                    // An empty Display_Field falls back to Field_Name with underscores shown as
                    // spaces. Otherwise the display name replaces it for the label, and the
                    // control ID also takes on the display name.
                    if (dt1.Rows[j]["Display_Field"].ToString() == "")
                    {
                        DispField = FunctionClassObj.FirstLetterToUpper(dt1.Rows[j]["Field_Name"].ToString().Replace("_", " "));
                        QryFld = dt1.Rows[j]["Field_Name"].ToString();
                    }
                    else
                    {
                        DispField = FunctionClassObj.FirstLetterToUpper(dt1.Rows[j]["Display_Field"].ToString().Replace("_", " "));
                        // Example: Field_Name "Call_Date" with Display_Field "Next Call" gives
                        // QryFld "Call_Date_Next_Call". Every control and validator ID below is
                        // derived from QryFld.
                        QryFld = dt1.Rows[j]["Field_Name"].ToString() + "_" + dt1.Rows[j]["Display_Field"].ToString().Replace(" ", "_");
                    }

                    // The "--Select--" placeholder is stripped, so a default operator saved as the
                    // placeholder counts as none and the operator dropdown keeps its first item,
                    // "=".
                    DefaultOperator = dt1.Rows[j]["Default_Operator"].ToString().Replace("--Select--", "");

                    FieldName = dt1.Rows[j]["Field_Name"].ToString(); ;

                    Value = dt1.Rows[j]["Default_Value"].ToString();

                    Field_Type = dt1.Rows[j]["Field_Type"].ToString();

                    Control_Type = dt1.Rows[j]["Control_Type"].ToString();

                    Combo_Value = dt1.Rows[j]["Combo_Value"].ToString();
                    // Convert.ToBoolean throws if By_Other_DB holds DBNull or text other than
                    // "True" or "False", so each search-field row needs a value here.
                    IsByDB = Convert.ToBoolean(dt1.Rows[j]["By_Other_DB"]);

                    TableCell NewCell = new TableCell();
                    NewCell.Text = DispField + ":";
                    NewCell.Font.Bold = true;
                    NewCell.Font.Size = FontSize;
                    NewCell.HorizontalAlign = HorizontalAlign.Left;
                    NewCell.VerticalAlign = VerticalAlign.Middle;
                    Filter_Row.Cells.Add(NewCell);

                    NewCell = new TableCell();
                    NewCell.HorizontalAlign = HorizontalAlign.Left;
                    NewCell.VerticalAlign = VerticalAlign.Top;

                    // Decimal is tested before Control_Type, so a decimal field always gets an
                    // operator dropdown and a From/To pair, whatever control type is configured
                    // for it.
                    if (Field_Type == "Decimal")
                    {
                        DropDownList ddl = new DropDownList();

                        ddl.ID = "ddl" + QryFld;
                        ddl.Style["Position"] = "Static";
                        ddl.BorderColor = System.Drawing.Color.SteelBlue;
                        ddl.BorderStyle = BorderStyle.None;
                        ddl.BorderWidth = 1;
                        ddl.Width = 40;
                        ddl.Font.Size = FontSize;
                        // Insert at indexes 0 to 3 in order, which is the same as appending. The
                        // four operators appear as =, <=, >=, !=.
                        ddl.Items.Insert(0, "=");
                        ddl.Items.Insert(1, "<=");
                        ddl.Items.Insert(2, ">=");
                        ddl.Items.Insert(3, "!=");
                        if (!String.IsNullOrEmpty(DefaultOperator))
                        {
                            FunctionClassObj.SelectValue(ref ddl, DefaultOperator);
                        }
                        NewCell.Controls.Add(ddl);

                        TextBox txt = new TextBox();
                        txt.ID = "From_" + QryFld;
                        // Only the From box takes Default_Value. The To box starts empty.
                        txt.Text = Value;
                        txt.BorderColor = System.Drawing.Color.SteelBlue;
                        txt.BorderStyle = BorderStyle.Solid;
                        txt.BorderWidth = 1;
                        txt.Width = 50;
                        txt.Height = 17;
                        txt.ToolTip = "From";
                        txt.Font.Size = FontSize;
                        NewCell.Controls.Add(txt);

                        txt = new TextBox();
                        txt.ID = "To_" + QryFld;
                        txt.BorderColor = System.Drawing.Color.SteelBlue;
                        txt.BorderStyle = BorderStyle.Solid;
                        txt.BorderWidth = 1;
                        txt.Width = 50;
                        txt.Height = 17;
                        txt.Font.Size = FontSize;
                        txt.ToolTip = "To";
                        NewCell.Controls.Add(txt);

                    }
                    else if (Control_Type == "Text Box" && FieldName != "Branch_Name" && FieldName != "Agent_Name" && FieldName != "Campaign_Name" && FieldName != "callstatus")
                    {
                        // Phone and extension text fields also get an operator dropdown before the
                        // text box, with the same four operators as the decimal case.
                        if (FieldName == "Phone_No" || FieldName == "Extention_No")
                        {
                            DropDownList ddl = new DropDownList();

                            ddl.ID = "ddl" + QryFld;
                            ddl.Style["Position"] = "Static";
                            ddl.BorderColor = System.Drawing.Color.SteelBlue;
                            ddl.BorderStyle = BorderStyle.None;
                            ddl.BorderWidth = 1;
                            ddl.Width = 40;
                            ddl.Font.Size = FontSize;
                            ddl.Items.Insert(0, "=");
                            ddl.Items.Insert(1, "<=");
                            ddl.Items.Insert(2, ">=");
                            ddl.Items.Insert(3, "!=");
                            if (!String.IsNullOrEmpty(DefaultOperator))
                            {
                                FunctionClassObj.SelectValue(ref ddl, DefaultOperator);
                            }
                            NewCell.Controls.Add(ddl);
                        }
                        TextBox txt = new TextBox();
                        txt.ID = QryFld;
                        txt.Style["Position"] = "Static";
                        txt.BorderColor = System.Drawing.Color.SteelBlue;
                        txt.BorderStyle = BorderStyle.Solid;
                        txt.BorderWidth = 1;
                        txt.Height = 17;
                        txt.Font.Size = FontSize;
                        NewCell.Controls.Add(txt);

                        // Allow_Null is compared as the text "False". Any other text, including an
                        // empty value, adds no validator.
                        if (dt1.Rows[j]["Allow_Null"].ToString() == "False")
                        {
                            RequiredFieldValidator rfv = new RequiredFieldValidator();
                            rfv.ID = QryFld + "RequiredFieldValidator1";
                            rfv.ErrorMessage = QryFld + " Required.";
                            rfv.ControlToValidate = QryFld;
                            rfv.Text = "*";
                            // All generated validators share group "s", so only a control that
                            // validates that group triggers them.
                            rfv.ValidationGroup = "s";
                            NewCell.Controls.Add(rfv);

                            AjaxControlToolkit.ValidatorCalloutExtender ValCallOutExt = new AjaxControlToolkit.ValidatorCalloutExtender();
                            ValCallOutExt.TargetControlID = QryFld + "RequiredFieldValidator1";
                            ValCallOutExt.Enabled = true;
                            ValCallOutExt.ID = QryFld + "ValidatorCalloutExtender1";
                            ValCallOutExt.EnableViewState = true;
                            // The callout extender goes into the tab content, not the cell. It
                            // finds its validator through TargetControlID, which uses the same
                            // QryFld-based ID given to the validator above.
                            upContent.Controls.Add(ValCallOutExt);
                        }

                    }
                    else if (FieldName == "Branch_Name" || FieldName == "Agent_Name" || FieldName == "Campaign_Name" || FieldName == "callstatus")
                    {
                        // When Session["UserId"] is anything other than "1", branches are limited
                        // to those linked to that user in Branch_User. For "1", every branch is
                        // listed by name.
                        if (Convert.ToString(Session["UserId"]) != "1")
                        {
                            if (FieldName == "Branch_Name")
                            {
                                dtTemp = FunctionClassObj.GetData("select Branch_name TextField ,Branch_Master.Branch_Id ValueField From Branch_Master join Branch_User on Branch_User.Branch_Id=Branch_Master.Branch_Id where User_Id =" + Session["UserId"].ToString());
                            }
                        }
                        else
                        {
                            if (FieldName == "Branch_Name")
                            {
                                dtTemp = FunctionClassObj.GetData("select Branch_Id ValueField, Branch_name TextField  From Branch_Master order By Branch_Name ");
                            }
                        }

                        if (FieldName == "Agent_Name")
                        {
                            dtTemp = FunctionClassObj.GetData("Select Agent_Name ValueField,Agent_Name TextField from Admin_Agent_Master ORDER BY Agent_Name");
                        }

                        if (FieldName == "Campaign_Name")
                        {
                            // Campaigns and call statuses are filtered by the dashboard's Pid from
                            // the scalar query above, not by the session's process.
                            dtTemp = FunctionClassObj.GetData("Select Campaign_Name TextField,Campaign_Id ValueField from Campaign_Master where Process_Id =" + Pid);
                        }

                        if (FieldName == "callstatus")
                        {
                            dtTemp = FunctionClassObj.GetData(" select Call_Status TextField,Call_Status ValueField from callStatus where Pid=" + Pid + "");
                        }

                        DropDownList ddl = new DropDownList();

                        ddl.ID = QryFld;
                        ddl.Style["Position"] = "Static";
                        ddl.BorderColor = System.Drawing.Color.SteelBlue;
                        ddl.BorderStyle = BorderStyle.None;
                        ddl.BorderWidth = 1;
                        ddl.Font.Size = FontSize;

                        // The lookup queries alias their columns as TextField and ValueField,
                        // which are the names bound here.
                        ddl.DataSource = dtTemp;
                        ddl.DataTextField = "TextField";
                        ddl.DataValueField = "ValueField";
                        ddl.DataBind();
                        // The placeholder is inserted after DataBind, so it sits above the bound
                        // items. Its text and value are both "--Select--", which is what the
                        // CompareValidator below rejects.
                        ddl.Items.Insert(0, "--Select--");
                        NewCell.Controls.Add(ddl);

                        if (dt1.Rows[j]["Allow_Null"].ToString() == "False")
                        {
                            CompareValidator rfv = new CompareValidator();
                            rfv.ID = QryFld + "CompareValidator1";
                            rfv.ErrorMessage = QryFld + " Required.";
                            rfv.ControlToValidate = QryFld;
                            rfv.Text = "*";
                            // A CompareValidator with NotEqual against "--Select--" makes a choice
                            // required; a RequiredFieldValidator would accept the placeholder.
                            rfv.Operator = ValidationCompareOperator.NotEqual;
                            rfv.ValueToCompare = "--Select--";
                            rfv.ValidationGroup = "s";
                            NewCell.Controls.Add(rfv);

                            AjaxControlToolkit.ValidatorCalloutExtender ValCallOutExt = new AjaxControlToolkit.ValidatorCalloutExtender();
                            ValCallOutExt.TargetControlID = QryFld + "CompareValidator1";
                            ValCallOutExt.Enabled = true;
                            ValCallOutExt.ID = QryFld + "ValidatorCalloutExtender1";
                            ValCallOutExt.EnableViewState = true;
                            upContent.Controls.Add(ValCallOutExt);
                        }
                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList ddl = new DropDownList();

                        ddl.ID = QryFld;
                        ddl.Style["Position"] = "Static";
                        ddl.BorderColor = System.Drawing.Color.SteelBlue;
                        ddl.BorderStyle = BorderStyle.None;
                        ddl.BorderWidth = 1;
                        ddl.Font.Size = FontSize;

                        if (IsByDB)
                        {
                            // With By_Other_DB set, Combo_Value is passed to BindDropDown.
                            // Otherwise it is read as a comma-separated list of the items.
                            FunctionClassObj.BindDropDown(ref ddl, Combo_Value);
                        }
                        else
                        {
                            // Example: Combo_Value "Hot,Warm,Cold" gives the items --Select--,
                            // Hot, Warm and Cold. Items added by text get the same text as their
                            // value.
                            String[] ComboValue = Combo_Value.Split(',');
                            ddl.Items.Add("--Select--");
                            // The placeholder's value is set to an empty string.
                            ddl.Items[0].Value = "";
                            foreach (String str in ComboValue)
                            {
                                ddl.Items.Add(str);
                            }
                        }

                        NewCell.Controls.Add(ddl);

                        if (dt1.Rows[j]["Allow_Null"].ToString() == "False")
                        {
                            CompareValidator rfv = new CompareValidator();
                            rfv.ID = QryFld + "CompareValidator1";
                            rfv.ErrorMessage = QryFld + " Required.";
                            rfv.ControlToValidate = QryFld;
                            rfv.Text = "*";
                            rfv.Operator = ValidationCompareOperator.NotEqual;
                            rfv.ValueToCompare = "--Select--";
                            rfv.ValidationGroup = "s";
                            NewCell.Controls.Add(rfv);

                            AjaxControlToolkit.ValidatorCalloutExtender ValCallOutExt = new AjaxControlToolkit.ValidatorCalloutExtender();
                            ValCallOutExt.TargetControlID = QryFld + "CompareValidator1";
                            ValCallOutExt.Enabled = true;
                            ValCallOutExt.ID = QryFld + "ValidatorCalloutExtender1";
                            ValCallOutExt.EnableViewState = true;
                            upContent.Controls.Add(ValCallOutExt);
                        }

                    }
                    else if (Control_Type == "List Box")
                    {

                        ListBox lst = new ListBox();
                        lst.ID = QryFld;
                        lst.Style["Position"] = "Static";
                        lst.BorderColor = System.Drawing.Color.SteelBlue;
                        lst.BorderStyle = BorderStyle.Solid;
                        lst.BorderWidth = 1;
                        lst.Font.Size = FontSize;

                        // The list box follows the same rule as the combo box: database-bound when
                        // By_Other_DB is set, otherwise a comma-split list. It has no placeholder
                        // and no validator.
                        if (IsByDB)
                        {
                            FunctionClassObj.BindListBox(ref lst, Combo_Value);
                        }
                        else
                        {
                            String[] ComboValue = Combo_Value.Split(',');
                            foreach (String str in ComboValue)
                            {
                                lst.Items.Add(str);
                            }
                        }
                        NewCell.Controls.Add(lst);
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList rdb = new RadioButtonList();

                        rdb.ID = QryFld;
                        rdb.Style["Position"] = "Static";
                        rdb.BorderColor = System.Drawing.Color.SteelBlue;
                        rdb.BorderStyle = BorderStyle.Solid;
                        rdb.BorderWidth = 1;
                        rdb.Font.Size = FontSize;

                        // Split always returns at least one element, even for an empty
                        // Combo_Value, so Items[0] exists and the first option starts selected.
                        String[] ComboValue = Combo_Value.Split(',');
                        foreach (String str in ComboValue)
                        {
                            rdb.Items.Add(str);
                        }
                        rdb.Items[0].Selected = true;
                        NewCell.Controls.Add(rdb);
                    }
                    else if (Control_Type == "Check Box")
                    {
                        CheckBox chk = new CheckBox();

                        chk.ID = QryFld;
                        chk.Style["Position"] = "Static";
                        chk.Font.Size = FontSize;

                        NewCell.Controls.Add(chk);
                    }
                    else if (Control_Type == "Date Time Picker")
                    {
                        DropDownList ddl = new DropDownList();

                        ddl.ID = "ddl" + QryFld;
                        ddl.Style["Position"] = "Static";
                        ddl.BorderColor = System.Drawing.Color.SteelBlue;
                        ddl.BorderStyle = BorderStyle.None;
                        ddl.BorderWidth = 1;
                        ddl.Width = 40;
                        ddl.Font.Size = FontSize;
                        ddl.Items.Insert(0, "=");
                        ddl.Items.Insert(1, "<=");
                        ddl.Items.Insert(2, ">=");
                        ddl.Items.Insert(3, "!=");
                        if (!String.IsNullOrEmpty(DefaultOperator))
                        {
                            FunctionClassObj.SelectValue(ref ddl, DefaultOperator);
                        }
                        NewCell.Controls.Add(ddl);

                        TextBox txt = new TextBox();
                        txt.ID = QryFld;
                        txt.Style["Position"] = "Static";
                        txt.BorderColor = System.Drawing.Color.SteelBlue;
                        txt.BorderStyle = BorderStyle.Solid;
                        txt.BorderWidth = 1;
                        txt.Height = 17;
                        txt.Width = 70;
                        txt.Font.Size = FontSize;
                        // A Default_Value of getdate() in any letter case pre-fills today's date
                        // as dd/MM/yyyy. Any other default value leaves the box empty.
                        if (Value.ToLower() == "getdate()")
                        {
                            txt.Text = DateTime.Now.ToString("dd/MM/yyyy");
                        }
                        NewCell.Controls.Add(txt);

                        ddl = new DropDownList();

                        ddl.ID = QryFld + "HH";
                        ddl.Style["Position"] = "Static";
                        ddl.BorderColor = System.Drawing.Color.SteelBlue;
                        ddl.BorderStyle = BorderStyle.None;
                        ddl.BorderWidth = 1;
                        ddl.Width = 40;
                        ddl.Font.Size = FontSize;
                        // The hours run 00 to 23, zero-padded to two digits. For example, k = 7
                        // gives "07" and k = 15 gives "15". The minute loop below does the same
                        // for 00 to 59.
                        for (int k = 0; k < 24; k++)
                        {
                            ddl.Items.Insert(k, ((k < 10) ? "0" + k.ToString() : k.ToString()));
                        }
                        NewCell.Controls.Add(ddl);

                        ddl = new DropDownList();

                        ddl.ID = QryFld + "Min";
                        ddl.Style["Position"] = "Static";
                        ddl.BorderColor = System.Drawing.Color.SteelBlue;
                        ddl.BorderStyle = BorderStyle.None;
                        ddl.BorderWidth = 1;
                        ddl.Width = 40;
                        ddl.Font.Size = FontSize;
                        for (int k = 0; k < 60; k++)
                        {
                            ddl.Items.Insert(k, ((k < 10) ? "0" + k.ToString() : k.ToString()));
                        }
                        NewCell.Controls.Add(ddl);

                        if (dt1.Rows[j]["Allow_Null"].ToString() == "False")
                        {
                            RequiredFieldValidator rfv = new RequiredFieldValidator();
                            rfv.ID = QryFld + "RequiredFieldValidator1";
                            rfv.ErrorMessage = QryFld + " Required.";
                            rfv.ControlToValidate = QryFld;
                            rfv.Text = "*";
                            rfv.ValidationGroup = "s";
                            NewCell.Controls.Add(rfv);

                            AjaxControlToolkit.ValidatorCalloutExtender ValCallOutExt = new AjaxControlToolkit.ValidatorCalloutExtender();
                            ValCallOutExt.TargetControlID = QryFld + "RequiredFieldValidator1";
                            ValCallOutExt.Enabled = true;
                            ValCallOutExt.ID = QryFld + "ValidatorCalloutExtender1";
                            ValCallOutExt.EnableViewState = true;
                            upContent.Controls.Add(ValCallOutExt);
                        }

                    }

                    // The input cell joins Filter_Row right after its label cell, so each field
                    // takes two adjacent cells.
                    Filter_Row.Cells.Add(NewCell);
                }
                // Control_Row is added before Filter_Row, but it never receives any cells.
                tbl.Rows.Add(Control_Row);

                tbl.Rows.Add(Filter_Row);

                // counter moves four fields forward each pass. Y moves four forward too, or is
                // clamped to Rows.Count when fewer than four fields remain.
                counter = counter + Process_Browse_Column_Count;

                if (Y + Process_Browse_Column_Count <= dt1.Rows.Count)
                {
                    Y = Y + Process_Browse_Column_Count;
                }
                else
                {
                    Y = dt1.Rows.Count;
                }
            }

            // The table is added after the loop, so it follows any ValidatorCalloutExtender
            // controls already placed in upContent.
            upContent.Controls.Add(tbl);

            tabPage.Controls.Add(upContent);
            TabContainer1.Tabs.Add(tabPage);
        }
    }
    /// <summary>
    /// Runs on every request. When Agent_Name is present, it first checks whether the agent was
    /// logged out administratively. On the first load it fills the labels, permissions and dial
    /// link. On every request it rebuilds the dashboard tabs.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["Agent_Name"] == null)
        {
            Response.Redirect("Login.aspx");
        }
        else
        {
            // The clock text uses a 12-hour format with an AM/PM marker. Timer1_Tick refreshes it.
            btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");

            // A row in Admin_Extention_Master marked CRM_State 'AdminLogout' for this agent and
            // extension ends the session here. The match uses both Agent_Name and Extention_No.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE CRM_State = 'AdminLogout' AND Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'") > 0)
            {
                // Log_Out clears the session before the redirect, so the login page sees no agent.
                Log_Out();
                Response.Redirect("Login.aspx");
            }

            // The error panel is hidden again on every request, so a message stays visible only
            // for the request that set it.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;

            if (!IsPostBack)
            {
                // The Hide_Phone_No label works as page state. DisplayDashBoard and getCallBack
                // pass its text to Convert.ToBoolean, which accepts only "True" or "False" and
                // throws on anything else.
                Hide_Phone_No.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid=" + Session["Pid"].ToString());
                lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
                // Break seconds are summed from the start of today, because date style 111 turns
                // getdate() into a date-only text. ISNULL makes the sum 0 when no breaks are
                // logged.
                lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
                // Login time is the number of seconds since the earliest 'Login' entry logged
                // within the last 11 hours.
                lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT Datediff(ss,MIN(Log_Date),GETDATE()) FROM AMS_Log WHERE State = 'Login'  AND Log_Date >=  DATEADD(hh,- 11,GETDATE()) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
                lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));

                dtTemp = FunctionClassObj.GetData("SELECT Company_Logo,Software_BackColor FROM Company_Setup");
                // Rows[0] assumes Company_Setup holds at least one row. An empty table throws
                // here.
                Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();

                lblLoinId.Text = Convert.ToString(Session["Agent_Name"]);
                lblExtentionNo.Text = Convert.ToString(Session["Extention_No"]);
                lblCampaign.Text = Convert.ToString(Session["CampaignName"]);
                lblTerminal.Text = Convert.ToString(Session["ComputerName"]);
                dtMain = FunctionClassObj.GetData("SELECT Change_Pasw,View_Report,View_Custom_Report,Answer_Email FROM Admin_Agent_Master WHERE Agent_Name='" + Session["Agent_Name"] + "'");
                // When the agent has no Admin_Agent_Master row, every menu link keeps its default
                // visibility.
                if (dtMain.Rows.Count > 0)
                {
                    // Each right that is false hides its link through an inline display:none
                    // style, so the link still renders but is not shown. View_Report controls two
                    // links.
                    if (!FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Change_Pasw"].ToString()))
                    {
                        chngpwd.Attributes.Add("style", "display:none");
                    }
                    if (!FunctionClassObj.StringToBoolean(dtMain.Rows[0]["View_Report"].ToString()))
                    {
                        Searchrecord.Attributes.Add("style", "display:none");
                        calLogReport.Attributes.Add("style", "display:none");
                    }
                    if (!FunctionClassObj.StringToBoolean(dtMain.Rows[0]["View_Custom_Report"].ToString()))
                    {
                        customreport.Attributes.Add("style", "display:none");
                    }
                    if (!FunctionClassObj.StringToBoolean(dtMain.Rows[0]["Answer_Email"].ToString()))
                    {
                        ViewEmail.Attributes.Add("style", "display:none");
                    }
                }
                // Dashboard 5 loads the process's agent script into LiteralScript on the first
                // load.
                DisplayDashBoard(5);

                // Dial_Mode decides the target page for HyperLink2. The URL is stored in its
                // ToolTip, and HyperLink2_Click later loads it into the callWaiting iframe.
                String Dial_Mode = FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = '" + Session["CampaignId"].ToString() + "'");

                if (Dial_Mode == "Progressive")
                {
                    HyperLink2.Enabled = true;

                    // In progressive mode, a process with Maintain_Calling_Batch = 1 goes to
                    // ProgressiveDialing.aspx. Any other process goes to calltransfer.aspx.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(PID) FROM Process WHERE Maintain_Calling_Batch=1 AND pid='" + Session["pid"].ToString() + "'") > 0)
                    {
                        HyperLink2.ToolTip = "ProgressiveDialing.aspx";
                    }
                    else
                    {
                        HyperLink2.ToolTip = "calltransfer.aspx";
                    }
                }
                else if (Dial_Mode == "Preview")
                {
                    HyperLink2.Enabled = true;
                    HyperLink2.ToolTip = "PreviewDialing.aspx";
                }
                else
                {
                    HyperLink2.Enabled = false;
                }
            }
            // This sits outside the IsPostBack test because tabs added in code must be re-created
            // on every postback.
            AddTabbedDashboardiFrame();
        }
        Title = FunctionClassObj.SoftwareVersion() + " : Agent Console : " + Convert.ToString(Session["CompanyName"]);
    }
    /// <summary>
    /// Periodic heartbeat. It updates the clock, stamps Last_Time on the agent's extension row, and
    /// logs out once that extension has no agent assigned.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        btnTime.Text = DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");

        if (Session["Extention_No"] != null)
        {
            // The agent name comes from lblLoinId, which Page_Load filled on the first load and
            // which keeps its text across postbacks.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Last_Time = GETDATE() WHERE Agent_Name = '" + lblLoinId.Text + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'");

            // An extension row whose Agent_Name is NULL or empty means the agent was detached from
            // it elsewhere, so this session is ended too.
            if (FunctionClassObj.ExecuteScalar("SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "' AND (Agent_Name IS NULL OR Agent_Name = '')") > 0)
            {
                Log_Out();
            }
        }
    }
    /// <summary>
    /// Removes a callback from the list. The row index picks a Master_Id from the DataTable held in
    /// Session["Callback"], and that customer's mapping row is marked Dialed with its
    /// Call_Again_Time cleared. Because getCallBack selects only Dialed = 'False' rows, the entry
    /// drops out of later listings.
    /// </summary>
    protected void gvCallBack_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // The timer is paused for the update and enabled again afterwards.
        Timer1.Enabled = false;
        dtTemp = (DataTable)Session["Callback"];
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
    /// Ends the agent's session. The CRM state is set to Logout while the session still holds its
    /// data. The extension row is then freed using the Extention_No that is still in the session,
    /// and only after that are the forms ticket and the session cleared.
    /// </summary>
    public void Log_Out()
    {
        UpdateCRMState("Logout");
        // Agent_Name is nulled straight away, so any later check in this request sees the agent as
        // logged out.
        Session["Agent_Name"] = null;
        // This frees the extension for another agent by clearing its agent, campaign, caller,
        // called number, login time and break fields. The Timer1_Tick check treats an extension
        // row with no agent in the same way.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Extention_No ='" + Convert.ToString(Session["Extention_No"]) + "'");
        System.Web.Security.FormsAuthentication.SignOut();
        // Abandon only takes effect at the end of the request. RemoveAll empties the values right
        // now, so any code that runs afterwards in this request finds no session data.
        Session.Abandon();
        Session.RemoveAll();
    }

    #region TabContainerDashboard
    /// <summary>
    /// Tab indexes 0 to 5 map directly onto DisplayDashBoard cases. Index 0 matches no case and
    /// loads nothing. Higher indexes skip the refresh, but the active index is still stored in
    /// Session["ActiveTabIndex"].
    /// </summary>
    protected void TabContainer1_ActiveTabChanged(object sender, EventArgs e)
    {
        Timer1.Enabled = false;
        int idx = TabContainer1.ActiveTabIndex;
        if (idx <= 5)
        {
            DisplayDashBoard(idx);
            // Switching tabs also resets the callWaiting iframe to CallWaiting.aspx.
            // UpdatePanel2.Update then sends that panel's new content in the partial postback.
            callWaiting.Attributes.Add("src", "CallWaiting.aspx");
            UpdatePanel2.Update();
        }
        Session["ActiveTabIndex"] = TabContainer1.ActiveTabIndex;
        Timer1.Enabled = true;
    }
    /// <summary>
    /// Fills one dashboard panel, chosen by number: 1 campaign disposition summary, 2 today's
    /// dispositions, 3 today's missed calls, 4 due callbacks, 5 the process's agent script. Cases 1
    /// and 2 add summary rows to dtTemp by position, column 0 for the label and column 1 for the
    /// count.
    /// </summary>
    public void DisplayDashBoard(Int32 dashBoardId)
    {
        switch (dashBoardId)
        {
            case 1:
                dtTemp = FunctionClassObj.GetData("SELECT Disposition,COUNT(Campaign_Id) AS Call FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(Session["CampaignId"]) + " GROUP BY Disposition ORDER BY Disposition ");
                String AllotedCount = FunctionClassObj.ExecuteScalarString("SELECT COUNT(Agent_Id) TotalCall FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE Agent_Id = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(Session["CampaignId"]));
                // Allocated is inserted at index 0 and Total is appended at the end, both holding
                // the same allotted count. Example: with dispositions Busy 3 and Sale 2 out of 9
                // allotted, the rows read Allocated 9, Busy 3, Sale 2, Total 9, Callback n.
                dr = dtTemp.NewRow();
                dr[0] = "Allocated";
                dr[1] = AllotedCount;
                dtTemp.Rows.InsertAt(dr, 0);

                dr = dtTemp.NewRow();
                dr[0] = "Total";
                dr[1] = AllotedCount;
                dtTemp.Rows.Add(dr);

                dr = dtTemp.NewRow();
                dr[0] = "Callback";
                // The callback count takes Session["CallBack_Condition"] as literal SQL after the
                // IS NOT NULL test, so that value must be empty or start with AND.
                dr[1] = FunctionClassObj.ExecuteScalarString("SELECT Count(Agent_Id) FROM Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Call_Again_Time IS NOT NULL " + Session["CallBack_Condition"].ToString());
                dtTemp.Rows.Add(dr);

                gvDispositionCampaign.Caption = "<center><b>Disposition Summary (Campaign)</b></center>";
                gvDispositionCampaign.DataSource = dtTemp;
                gvDispositionCampaign.DataBind();
                break;
            case 2:
                // Today's counts come from the process log, grouped by call status and limited to
                // rows whose Start_time falls on the current date.
                dtTemp = FunctionClassObj.GetData("SELECT CallStatus Disposition,COUNT(Agent_Name) AS Call FROM Process_" + Session["Pid"].ToString() + "_Log WHERE Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(Session["CampaignId"]) + " AND CONVERT(DATE,Start_time) = convert(DATE, GETDATE()) GROUP BY callstatus ORDER BY callstatus ");
                dr = dtTemp.NewRow();

                // The row from the line above is replaced before use. Only the Total and Callback
                // rows are added to the table.
                dr = dtTemp.NewRow();
                dr[0] = "Total";
                dr[1] = FunctionClassObj.ExecuteScalarString("SELECT COUNT(*) TotalCall FROM Process_" + Session["Pid"].ToString() + "_Log WHERE Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Campaign_Id = " + Convert.ToString(Session["CampaignId"]) + " AND CONVERT(DATE,Start_time) = convert(DATE, GETDATE()) ");
                dtTemp.Rows.Add(dr);

                dr = dtTemp.NewRow();
                dr[0] = "Callback";
                // Today's callback count adds Last_Call_Time from the start of today on top of the
                // shared callback condition.
                dr[1] = FunctionClassObj.ExecuteScalarString("SELECT Count(Agent_Id) FROM Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping WHERE Call_Again_Time IS NOT NULL " + Session["CallBack_Condition"].ToString() + " AND Last_Call_Time >= convert(varchar, GETDATE(),111)");
                dtTemp.Rows.Add(dr);

                gvDispositionToday.Caption = "<center><b>Disposition Summary Today</b></center>";
                gvDispositionToday.DataSource = dtTemp;
                gvDispositionToday.DataBind();
                break;
            case 3:
                String Qry = "";
                // When phone numbers are hidden, missed calls are grouped by Master_ID alone and
                // the Phone No column is left out. Otherwise they are grouped by number and
                // Master_ID.
                if (Convert.ToBoolean(Hide_Phone_No.Text))
                {
                    // Session["lstCamapignId"] is placed inside IN (...) as-is, so it must be a
                    // comma-separated list of campaign ids.
                    Qry = "SELECT Master_ID [Master ID],Count(Phone_No) Missed_Call FROM Process_" + Session["pid"].ToString() + "_Log WHERE CallType = 'Missed' AND Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ") AND CONVERT(DATE,End_Time )= CONVERT(DATE,GETDATE()) GROUP BY Master_Id";
                }
                else
                {
                    Qry = "SELECT Phone_No [Phone No],Master_ID [Master ID],Count(Phone_No) Missed_Call FROM Process_" + Session["pid"].ToString() + "_Log WHERE CallType = 'Missed' AND Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND Campaign_Id IN (" + Session["lstCamapignId"].ToString() + ") AND CONVERT(DATE,End_Time )= CONVERT(DATE,GETDATE()) GROUP BY Phone_No,Master_Id";
                }
                dtTemp = FunctionClassObj.GetData(Qry);
                gvMissedCall.Caption = "<center><b>Missed Call Details</b></center>";
                gvMissedCall.DataSource = dtTemp;
                gvMissedCall.DataBind();
                break;
            case 4:
                // The default callback view lists callbacks whose Call_Again_Time is already due.
                getCallBack(" AND Call_Again_Time <= GETDATE()");
                break;
            case 5:
                // The script text is HTML-decoded before being placed in the literal, so markup
                // stored encoded in Script_Master renders as HTML.
                LiteralScript.Text = Server.HtmlDecode(FunctionClassObj.ExecuteScalarString("SELECT Script FROM Script_Master,Process WHERE Script_Master.Script_Id = Process.Agent_Dashboard_Script AND Pid = " + Convert.ToString(Session["pid"])));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// One handler is shared by three refresh buttons. It picks the dashboard by comparing the
    /// sender's ID: btnRefresh gives 2, btnRefreshDisp gives 1 and btnRefreshMiss gives 3.
    /// Whichever button fired, the header's extension status and time labels are refreshed with the
    /// same queries Page_Load uses.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {

        Button btnCommand = (Button)sender;

        if (btnRefresh.ID == btnCommand.ID)
        {
            DisplayDashBoard(2);
        }

        if (btnRefreshDisp.ID == btnCommand.ID)
        {
            DisplayDashBoard(1);
        }
        if (btnRefreshMiss.ID == btnCommand.ID)
        {
            DisplayDashBoard(3);
        }
        lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + Session["Extention_No"].ToString() + "'");
        lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
        lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT Datediff(ss,MIN(Log_Date),GETDATE()) FROM AMS_Log WHERE State = 'Login'  AND Log_Date >=  DATEADD(hh,- 11,GETDATE()) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
        lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "'"));
    }
    /// <summary>
    /// Combines the entered date, hour and minute into one timestamp. The date is passed through
    /// DateToMDY, the hour and minute are appended as " HH:mm", and the result is parsed with the
    /// invariant culture. Text that cannot be parsed throws FormatException. On success the value
    /// comes back as yyyy-MM-ddTHH:mm:ss, so a 09 hour and 30 minute end the string with T09:30:00.
    /// </summary>
    private String CallbackDateTime(String date, String hour, String minute)
    {
        DateTime value;
        if (!DateTime.TryParse(FunctionClassObj.DateToMDY(date) + " " + hour + ":" + minute, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
        {
            throw new FormatException("Invalid callback date.");
        }
        return value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Builds the callback filter from the search box. Two dates give a from/to range, a single
    /// first date matches that exact minute, and no first date gives no date filter. When the
    /// process has Allow_Set_DNC = 1, a clause excluding DNC records is added. A filter that is
    /// still empty falls back to callbacks already due.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        String str = "";
        if (!String.IsNullOrEmpty(Callback_Date.Text) && !String.IsNullOrEmpty(Callback_DateFrom.Text))
        {
            // The inclusive range runs from the Callback_Date hour and minute to the
            // Callback_DateFrom hour and minute.
            str = " AND Call_Again_Time >= '" + CallbackDateTime(Callback_Date.Text, Callback_DateHr.SelectedValue, Callback_DateMM.SelectedValue) + "' AND Call_Again_Time <= '" + CallbackDateTime(Callback_DateFrom.Text, Callback_DateFromHr.SelectedValue, Callback_DateFromMm.SelectedValue) + "'";
        }
        else if (!String.IsNullOrEmpty(Callback_Date.Text))
        {
            str = " AND Call_Again_Time = '" + CallbackDateTime(Callback_Date.Text, Callback_DateHr.SelectedValue, Callback_DateMM.SelectedValue) + "'";
        }
        // Because the DNC clause is appended to str, a DNC-enabled process with no dates entered
        // gets only the DNC filter and not the due-time default.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
        {
            str += " AND (IsDNC IS NULL OR IsDNC = 0) ";
        }

        if (String.IsNullOrEmpty(str))
        {
            getCallBack(" AND Call_Again_Time <= GETDATE()");
        }
        else
        {
            getCallBack(str);
        }
    }
    /// <summary>
    /// Starts a callback from the grid. It does nothing unless the agent's CRM_State reads IDLE in
    /// any letter case. It then claims the chosen number into Session for the call page and
    /// switches to tab 0. Whether or not the claim succeeds, the callback grid is rebuilt with the
    /// search box's date filter.
    /// </summary>
    protected void DialPhone_No_Click(object sender, EventArgs e)
    {
        if (FunctionClassObj.ExecuteScalarString("SELECT CRM_State FROM Admin_Extention_Master WHERE Agent_Name = '" + Convert.ToString(Session["Agent_Name"]) + "' AND Extention_No = '" + Convert.ToString(Session["Extention_No"]) + "'").ToUpper() != "IDLE")
        {
            return;
        }

        Button btn = (Button)sender;
        // The sender is cast with a direct cast, which throws for a non-Button before this null
        // test is reached.
        if (btn != null)
        {
            // CommandArgument carries the mapping SrNo of the chosen callback. Only mapping rows
            // not yet dialed are returned. The dial number is Call_Again_PhoneNo, or Phone_No when
            // that is NULL.
            DataTable dt = FunctionClassObj.GetData("SELECT Phone_No,Call_Again_Time,Call_Again_Type,CASE WHEN Campaign_Mapping.Call_Again_PhoneNo IS NULL THEN Phone_No ELSE Campaign_Mapping.Call_Again_PhoneNo END Call_Again_PhoneNo FROM Process_" + Session["Pid"].ToString() + "_Master t1 JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON T1.Master_Id = Campaign_Mapping.Customer_Id WHERE DIALED=0 AND SrNo =" + btn.CommandArgument.ToString());
            // The number is taken only when no extension currently has it as Called_No. Otherwise
            // the agent sees the 'already dialed' message.
            if (dt.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master WHERE Called_No='" + dt.Rows[0]["Call_Again_PhoneNo"].ToString() + "'") <= 0)
            {
                // These Session keys pass the callback's number, time, original phone, SrNo and
                // type to whichever page handles the call once tab 0 is active.
                Session["CallBackPhoneNo"] = dt.Rows[0]["Call_Again_PhoneNo"].ToString();
                Session["CallBackTime"] = dt.Rows[0]["Call_Again_Time"].ToString();
                Session["Phone_No"] = dt.Rows[0]["Phone_No"].ToString();
                Session["SrNo"] = btn.CommandArgument.ToString();
                Session["CallAgainType"] = dt.Rows[0]["Call_Again_Type"].ToString();
                TabContainer1.ActiveTabIndex = 0;
            }
            else
            {
                DisplayMessage("No already dialed by someone else !!");
            }

            // This rebuild repeats the btnSubmit_Click date filter without its DNC clause.
            String str = "";
            if (!String.IsNullOrEmpty(Callback_Date.Text) && !String.IsNullOrEmpty(Callback_DateFrom.Text))
            {
                str = " AND Call_Again_Time >= '" + CallbackDateTime(Callback_Date.Text, Callback_DateHr.SelectedValue, Callback_DateMM.SelectedValue) + "' AND Call_Again_Time <= '" + CallbackDateTime(Callback_DateFrom.Text, Callback_DateFromHr.SelectedValue, Callback_DateFromMm.SelectedValue) + "'";
            }
            else if (!String.IsNullOrEmpty(Callback_Date.Text))
            {
                str = " AND Call_Again_Time = '" + CallbackDateTime(Callback_Date.Text, Callback_DateHr.SelectedValue, Callback_DateMM.SelectedValue) + "'";
            }
            if (String.IsNullOrEmpty(str))
            {
                getCallBack(" AND Call_Again_Time <= GETDATE()");
            }
            else
            {
                getCallBack(str);
            }
        }
    }
    /// <summary>
    /// Lists undialed callbacks for the session's process. SQLCondition and
    /// Session["CallBack_Condition"] are both appended after WHERE Dialed = 'False', so each must
    /// be empty or begin with AND. Each record is joined to its latest log row, found by
    /// MAX(Log_Id) per Master_Id, so extra columns can come from either the master table or the
    /// log.
    /// </summary>
    public void getCallBack(String SQLCondition)
    {
        // getCallbackFieldsWithLog inserts its comma-led field list right after SrNo1 in the
        // select list.
        String Qry = "SELECT row_number() over (Order By Call_Again_Time) SrNo,p1.Master_ID,p1.Phone_No PhoneNo,Campaign_Mapping.Agent_Id AgentName,Campaign_Master.Campaign_Name [CampaignName],CASE WHEN Campaign_Mapping.Call_Again_PhoneNo IS NULL THEN p1.Phone_No ELSE Campaign_Mapping.Call_Again_PhoneNo END [CallBackPhoneNo],Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Campaign_Mapping.SrNo SrNo1 " + getCallbackFieldsWithLog() + " FROM Process_" + Session["Pid"].ToString() + "_Master p1 LEFT JOIN Branch_Master ON Branch_Master.Branch_Id = p1.Branch_Id  LEFT JOIN  (SELECT Master_Id,MAX(Log_Id) Max_Log_Id FROM Process_" + Session["Pid"].ToString() + "_Log GROUP BY Master_Id) Max_Process_Log  ON Max_Process_Log.Master_Id = p1.Master_Id  LEFT JOIN Process_" + Session["Pid"].ToString() + "_Log ON Max_Process_Log.Max_Log_Id = Process_" + Session["Pid"].ToString() + "_Log.Log_Id  JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON p1.Master_Id = Campaign_Mapping.Customer_Id  JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id  WHERE Dialed = 'False' " + Session["CallBack_Condition"].ToString() + SQLCondition + " ORDER BY Call_Again_Time";
        dtTemp = FunctionClassObj.GetData(Qry);

        // The ViewState flag makes the extra columns get added to the grid only once across
        // postbacks. Any column other than the eight fixed ones becomes a BoundField headed by its
        // column name.
        if (ViewState["iscolumnbounded"] == null)
        {
            foreach (DataColumn dc in dtTemp.Columns)
            {
                if (dc.ColumnName.ToLower() != "srno" && dc.ColumnName.ToLower() != "master_id" && dc.ColumnName.ToLower() != "phoneno" && dc.ColumnName.ToLower() != "agentname" && dc.ColumnName.ToLower() != "campaignname" && dc.ColumnName.ToLower() != "callbackphoneno" && dc.ColumnName.ToLower() != "scheduledcallbacktime" && dc.ColumnName.ToLower() != "srno1")
                {
                    BoundField bf = new BoundField();
                    bf.DataField = dc.ColumnName;
                    bf.HeaderText = dc.ColumnName;
                    gvCallBack.Columns.Add(bf);
                }
            }
            ViewState["iscolumnbounded"] = "true";
        }

        gvCallBack.Caption = "<center><b>CallBack Details</b></center>";
        gvCallBack.DataSource = dtTemp;
        gvCallBack.DataBind();
        // Columns are hidden by position. Which ones are hidden depends on the Hide_Phone_No flag.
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
    /// Returns the callback field names configured for the process in Process_Master and then in
    /// Process_Log, in Order_No order. FOR XML PATH('') joins them with a comma before each name.
    /// For example, Name and City give ",Name,City", which fits straight after a preceding select
    /// column.
    /// </summary>
    protected String getCallbackFieldsWithLog()
    {
        String strMaster = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Show_in_Callback = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        String strLog = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Log WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Show_in_Callback = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");

        return strMaster + strLog;
    }
    #endregion

    protected void HyperLink2_Click(object sender, EventArgs e)
    {
        // The ToolTip holds the dial page URL that Page_Load chose from the campaign's Dial_Mode.
        callWaiting.Attributes.Add("src", HyperLink2.ToolTip);
        TabContainer1.ActiveTabIndex = 0;
    }

    protected void lnkHome_Click(object sender, EventArgs e)
    {
        callWaiting.Attributes.Add("src", "CallWaiting.aspx");
        TabContainer1.ActiveTabIndex = 0;
    }
    protected void HyperLink5_Click(object sender, EventArgs e)
    {
        callWaiting.Attributes.Add("src", "CallWaiting.aspx");
        // Tab 6 is made visible and set as the active tab.
        TabContainer1.ActiveTabIndex = 6;
        TabContainer1.Tabs[6].Visible = true;
    }

    protected void Logout_Click(object sender, EventArgs e)
    {
        // Logging out through this button is handed to LogOut.aspx, which is told through Reqfrom
        // that the request came from the agent page.
        Response.Redirect("LogOut.aspx?Reqfrom=agent");
    }
}
