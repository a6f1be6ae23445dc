/*
 * Builds a case-search page that filters a process's master table and opens a mapping popup for a
 * chosen case. On every request Page_Load reads the selected process and its filterable fields
 * from Process_Master, and GetTableFields turns each field row into a labelled input control
 * inside PlaceHolder_Master. btnSearch_Click later reads those same controls through
 * searchCondition and adds fixed filters for master id, phone, assigned user, open/closed and
 * assigned dates. The combined SQL is run and bound to gvSearchResult. The pid, tableMaster and
 * dtProcessMaster values set in Page_Load are what the search handlers rely on, so the controls
 * must be rebuilt before any click handler runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Data;
using System.Globalization;

public partial class CaseAssigment : MyDataPage
{
    /// <summary>
    /// Only dtProcessMaster is filled here, in Page_Load, and it holds the filterable field
    /// definitions for the selected process.
    /// </summary>
    public DataTable dtProcess, dtProcessMaster, dtProcessLog, dtSearch;
    /// <summary>
    /// Scratch references reused for every dynamic control GetTableFields creates, so each one
    /// points only at the most recently built control of its type.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label lbl1;
    /// <summary>
    /// Reset on every request and set again in Page_Load from the process dropdown; it stays 0 when
    /// no process is selected.
    /// </summary>
    int pid;
    public int i;
    public int gi;
    /// <summary>
    /// Name of the per-process master table, kept in ViewState and rewritten on every load while a
    /// process is selected.
    /// </summary>
    public string tableMaster
    {
        get { return Convert.ToString(ViewState["tableMaster"]); }
        set { ViewState["tableMaster"] = value; }
    }
    /// <summary>
    /// Runs on every request, postbacks included, so the dynamic filter controls exist again before
    /// click handlers use FindControl and before posted values are restored into them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The rights check and the two dropdown bindings run only on the first load; after that
        // the dropdowns keep their items and selection through ViewState.
        if (!IsPostBack)
        {
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Lists only processes the current user may view and that are not closed, sorted by
            // name.
            FunctionClassObj.BindDropDown(ref ddlProcess_Id, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            FunctionClassObj.BindDropDown(ref ddlUsers, "SELECT USER_ID,USER_NAME FROM USER_MASTER WHERE Disable = 0 ORDER BY 1");
        }
        // A selected value of 0 or less means no process is chosen; then no filter controls are
        // built and dtProcessMaster stays null.
        if (FunctionClassObj.StringToInt(ddlProcess_Id.SelectedValue.ToString()) > 0)
        {
            ViewState["Process_Name"] = ddlProcess_Id.SelectedItem.Text;
            pid = FunctionClassObj.StringToInt(ddlProcess_Id.SelectedValue.ToString());
            // For example, pid 12 gives the table name Process_12_Master.
            tableMaster = "Process_" + pid + "_Master";
            // Only fields flagged Allow_Filter = 1 become search controls, and searchCondition
            // walks this same table, so the two stay aligned.
            dtProcessMaster = FunctionClassObj.GetData("SELECT * " + "FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + pid);
            if (dtProcessMaster.Rows.Count > 0)
                GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.ExecuteScalar("SELECT No_Of_Master_Column FROM Process WHERE Pid = " + pid), 9);
        }
        // The company name is appended to the page title on every request.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
        // Hidden on each load; btnSearch_Click shows it again for an empty result or an error.
        ShowError.Visible = false;
    }
    /// <summary>
    /// Lays out one label cell and one input cell per field row, grouping up to l fields per table
    /// row; the ID given to each control is the one searchCondition later looks up.
    /// </summary>
    public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)//l=LINE
    {
        int st = 0;
        int ed = l;

        Table Tb_Container = new Table();
        Tb_Container.HorizontalAlign = HorizontalAlign.Left;
        Tb_Container.CellPadding = 1;
        Tb_Container.CellSpacing = 0;
        Tb_Container.BorderWidth = 0;

        TableRow TbRowTxtBox, TbRowFieldHead;
        TableCell Tb_Cell;
        // Row count is rounded up: 7 fields with l = 3 give 7 / 3 = 2, plus 1 for the remainder,
        // so 3.
        int noOfRow = paraDt.Rows.Count / l;
        if (paraDt.Rows.Count % l != 0) noOfRow++;
        // For Master tables the index starts at -1 and that slot is skipped, so the first table
        // row holds l - 1 fields and one extra row is allowed. With 7 fields and l = 3 the rows
        // hold fields 0-1, 2-4 and 5-6, and the fourth pass has an empty range.
        if (tableType == "Master")
        {
            st = -1; ed--; noOfRow++;
        }
        // Keeps the first window inside the data when there are fewer fields than l.
        if (ed > paraDt.Rows.Count) ed = paraDt.Rows.Count;
        for (int i = st; i < ed; i++)
        {
        }
        for (int j = 0; j < noOfRow; j++)
        {
            TbRowTxtBox = new TableRow();
            TbRowFieldHead = new TableRow();
            for (int i = st; i < ed; i++)
            {
                // Index -1 is the empty slot at the start of a Master table.
                if (i != -1)
                {
                    string Field_Description = paraDt.Rows[i]["Field_Description"].ToString();
                    string Field_Name = paraDt.Rows[i]["Field_Name"].ToString();
                    String Control_Type = paraDt.Rows[i]["Control_Type"].ToString();
                    int Control_Width = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Width"].ToString());
                    int Control_Lines = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Lines"].ToString());
                    string Default_Value = paraDt.Rows[i]["Default_Value"].ToString();
                    string Combo_Value = paraDt.Rows[i]["Combo_Value"].ToString();
                    string Field_Type = paraDt.Rows[i]["Field_Type"].ToString();
                    bool By_Other_Db = Convert.ToBoolean(paraDt.Rows[i]["By_Other_DB"]);

                    Tb_Cell = new TableCell();
                    Tb_Cell.Text = Field_Description + ":";
                    Tb_Cell.Font.Size = Font_Size;
                    Tb_Cell.HorizontalAlign = HorizontalAlign.Left;
                    Tb_Cell.VerticalAlign = VerticalAlign.Middle;
                    TbRowFieldHead.Cells.Add(Tb_Cell);
                    Tb_Cell = new TableCell();
                    Tb_Cell.HorizontalAlign = HorizontalAlign.Left;
                    Tb_Cell.VerticalAlign = VerticalAlign.Top;
                    // The Decimal field type is checked before the control type, so a decimal
                    // field always gets a From/To pair whatever its Control_Type says.
                    if (Field_Type == "Decimal")
                    {

                        TextBox1 = new TextBox();
                        // The From_ and To_ prefixes let searchCondition find both bounds of a
                        // range by field name.
                        TextBox1.ID = "From_" + Field_Name;
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.ToolTip = "From";
                        TextBox1.Font.Size = Font_Size;
                        Tb_Cell.Controls.Add(TextBox1);
                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + Field_Name;
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.ToolTip = "To";
                        Tb_Cell.Controls.Add(TextBox1);
                        // The page only calls this method with "Master", so these chk_ boxes are
                        // not created here.
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            Tb_Cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        // A plain field's control ID is exactly its Field_Name, and
                        // searchCondition looks it up by that name.
                        TextBox1.ID = Field_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        Tb_Cell.Controls.Add(TextBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            Tb_Cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = Field_Name;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = Font_Size;

                        // When By_Other_DB is set, Combo_Value holds a query passed to
                        // BindDropDown; otherwise it is a comma-separated list of item texts.
                        if (By_Other_Db)
                        {
                            FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Value);
                        }
                        else
                        {
                            string[] ComboBox = Combo_Value.Split(',');
                            // The "--Select--" item with an empty value marks no choice, and
                            // searchCondition skips a dropdown showing this text.
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string tt in ComboBox)
                                DropDownList1.Items.Add(tt);

                        }
                        Tb_Cell.Controls.Add(DropDownList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            Tb_Cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "List Box")
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = Field_Name;
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = Font_Size;

                        if (By_Other_Db)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                        }
                        else
                        {
                            // A list box gets no placeholder item, so an unselected list yields a
                            // null SelectedItem, which searchCondition treats as no choice.
                            string[] ListBox = Combo_Value.Split(',');


                            foreach (string tt in ListBox)
                                ListBox1.Items.Add(tt);

                        }
                        Tb_Cell.Controls.Add(ListBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            Tb_Cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = Field_Name;
                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = Font_Size;
                        // With Control_Lines of 2 the buttons flow horizontally in 4 columns.
                        if (Control_Lines > 1)
                        {
                            RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            RadioButtonList1.RepeatColumns = Control_Lines * 2;
                        }
                        // Splitting an empty string still gives one empty item, so Items[0] below
                        // always exists.
                        string[] ComboBox = Combo_Value.Split(',');

                        foreach (string tt in ComboBox)
                            RadioButtonList1.Items.Add(tt);
                        // The first option is preselected, which means radio fields always carry a
                        // value into the search condition.
                        RadioButtonList1.Items[0].Selected = true;
                        Tb_Cell.Controls.Add(RadioButtonList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            Tb_Cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Check Box")
                    {
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = Field_Name;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        Tb_Cell.Controls.Add(CheckBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            Tb_Cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Date Time Picker")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = Field_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        Tb_Cell.Controls.Add(TextBox1);
                        // The calendar fills the text box in dd/MM/yyyy form; it is added to the
                        // update panel rather than to the cell and reaches its text box through
                        // TargetControlID.
                        AjaxControlToolkit.CalendarExtender Calender_Date_Time_Picker = new AjaxControlToolkit.CalendarExtender();
                        Calender_Date_Time_Picker.ID = "Calender_" + Field_Name;
                        Calender_Date_Time_Picker.Enabled = true;
                        Calender_Date_Time_Picker.Format = "dd/MM/yyyy";
                        Calender_Date_Time_Picker.TargetControlID = Field_Name;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(Calender_Date_Time_Picker);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            Tb_Cell.Controls.Add(CheckBox1);
                        }
                    }                  
                    // The input cell goes into the same row as its label, so each field takes two
                    // adjacent cells.
                    TbRowFieldHead.Cells.Add(Tb_Cell);
                }
            }
            Tb_Container.Rows.Add(TbRowTxtBox);
            Tb_Container.Rows.Add(TbRowFieldHead);
            // Moves the window forward by l fields and clamps the end to the row count, so the
            // last window holds only the leftover fields.
            st += l;
            if (ed + l <= paraDt.Rows.Count)
                ed += l;
            else
                ed = paraDt.Rows.Count;
        }
        paraPlaceHolder.Controls.Add(Tb_Container);
    }
    /// <summary>
    /// Builds a SELECT on the process master table from the dynamic and fixed filters, then binds
    /// the result or shows a message; any exception is shown as an error instead of being thrown.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            // FOR XML PATH joins the filterable field names as ",A,B", and SUBSTRING from position
            // 2 drops the leading comma, giving "A,B" to append to the column list.
            string FieldName = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + pid + " AND Allow_Filter = 1 ORDER BY Field_Name FOR XML PATH('')),2,200000) AS CSV");

            // The LEFT JOIN keeps cases that have no Case_Mapping row, and "WHERE 1 = 1" lets
            // every later condition start with AND. Style 103 formats the dates as dd/mm/yyyy.
            string QueryComplete = "SELECT DISTINCT " + tableMaster + ".Master_Id,Phone_No,Convert(Varchar,SANAssigned_Date,103) Assigned_On,Convert(Varchar,SANClose_Date,103) Closed_On" + (FieldName.Length > 0 ? "," + FieldName : "") + " FROM " + tableMaster + " LEFT JOIN Case_Mapping ON " + tableMaster + ".Master_Id = Case_Mapping .Master_Id WHERE 1 = 1 ";
            // Depends on pid, tableMaster and dtProcessMaster set by Page_Load, so a process must
            // be selected for this call to succeed.
            string Condition = searchCondition();

            // The id filter applies only when the entered text parses to a number above zero.
            if (FunctionClassObj.StringToInt(Master_Id.Text.Trim()) > 0)
                Condition = Condition + " AND " + tableMaster + ".Master_Id = '" + FunctionClassObj.StringToInt(Master_Id.Text.Trim()) + "'";
              
            // Single quotes are stripped from the phone number before it is embedded.
            if (!string.IsNullOrEmpty(Phone_No.Text.Trim()))
                Condition = Condition + " AND Phone_No = '" + Phone_No.Text.Trim().Replace("'", "") + "'";

            // Index 0 is the first item of the user list and adds no user filter.
            if (ddlUsers.SelectedIndex > 0)
                Condition = Condition + " AND Case_Mapping.User_Id = '" + SqlLiteral(ddlUsers.SelectedValue) + "'";

            // Index 1 keeps open cases (no close date) and index 2 closed ones; any other index
            // adds no filter. The assigned radio list works the same way with the test reversed.
            if (rdoClosed.SelectedIndex == 1)
                Condition += " AND SANClose_Date IS NULL ";
            if (rdoClosed.SelectedIndex == 2)
                Condition += " AND SANClose_Date IS NOT NULL ";
            if (rdoAssigned.SelectedIndex == 1)
                Condition += " AND SANAssigned_Date IS NOT NULL ";
            if (rdoAssigned.SelectedIndex == 2)
                Condition += " AND SANAssigned_Date IS NULL ";
            // Both date bounds are inclusive, and either bound may be given alone.
            if (!string.IsNullOrEmpty(Assigned_On_Date.Text.Trim()) && !string.IsNullOrEmpty(Assigned_To_Date.Text.Trim()))
                Condition = Condition + " AND SANAssigned_Date >= '" + SqlLiteral(FunctionClassObj.DateToMDYDate(Assigned_On_Date.Text.Trim())) + "' AND SANAssigned_Date <= '" + SqlLiteral(FunctionClassObj.DateToMDYDate(Assigned_To_Date.Text.Trim())) + "'";
            else if (!string.IsNullOrEmpty(Assigned_On_Date.Text.Trim()))
                Condition = Condition + " AND SANAssigned_Date >= '" + SqlLiteral(FunctionClassObj.DateToMDYDate(Assigned_On_Date.Text.Trim())) + "'";
            else if (!string.IsNullOrEmpty(Assigned_To_Date.Text.Trim()))
                Condition = Condition + " AND SANAssigned_Date <= '" + SqlLiteral(FunctionClassObj.DateToMDYDate(Assigned_To_Date.Text.Trim())) + "'";

            // An empty condition means no filter was set, so "AND 1 = 2" returns nothing and the
            // page reports 0 records. Radio and check box fields always add a clause, so this
            // applies only when the process has no such fields.
            if (string.IsNullOrEmpty(Condition))
                Condition += " AND 1 = 2";

            DataTable dt = FunctionClassObj.GetData(QueryComplete + Condition);
            if (dt.Rows.Count > 0)
            {
                gvSearchResult.Visible = true;
                gvSearchResult.DataSource = dt;
                gvSearchResult.DataBind();
            }
            else
            {
                gvSearchResult.Visible = false;
                ShowError.Visible = true;
                ErrorMessage.Text = "0 Record(s) found.";
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Handles a grid link button: the case id comes from its CommandArgument and the phone number
    /// from its ToolTip.
    /// </summary>
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        LinkButton lnkId = (LinkButton)(sender);
        string MasterId = lnkId.CommandArgument;
        string PhoneNo = lnkId.ToolTip;
        // Each value is URL-encoded for the query string and then JavaScript-encoded so it fits
        // inside the single-quoted string. Registering through ScriptManager lets the window.open
        // call run after an update panel postback.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('CaseMapping.aspx?MasterId=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(MasterId)) + "&PhoneNo=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(PhoneNo)) + "&ProcessId=" + ddlProcess_Id.SelectedValue + "','ScriptCaseMapping','height=400,width=350,resizable=yes')", true);
    }
    
    /// <summary>
    /// Rebuilds the filter from the dynamic controls, one AND clause per field that has a value, in
    /// the order of dtProcessMaster. Each lookup uses the same ID rule GetTableFields used when it
    /// built the control.
    /// </summary>
    protected string searchCondition()
    {
        string Condition = "";
        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
        {
            string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
            string Control_Type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
            string Field_Type = dtProcessMaster.Rows[i]["Field_Type"].ToString();
            // Invalid numbers are treated as blank, so only parsed bounds reach the SQL. For
            // example, From "10" and To "20" on field X of process 5 give " AND Process_5_Master.X
            // BETWEEN 10 AND 20"; only From gives ">= 10".
            if (Field_Type == "Decimal")
            {
                string From = ((TextBox)PlaceHolder_Master.FindControl("from_" + Field_Name)).Text.Trim().Replace("'", "");
                string To = ((TextBox)PlaceHolder_Master.FindControl("to_" + Field_Name)).Text.Trim().Replace("'", "");
                decimal Number;
                // InvariantCulture means a dot is the decimal separator whatever the server
                // culture is.
                if (!decimal.TryParse(From, NumberStyles.Float, CultureInfo.InvariantCulture, out Number)) From = "";
                if (!decimal.TryParse(To, NumberStyles.Float, CultureInfo.InvariantCulture, out Number)) To = "";
                if (From != "" && To != "")
                {
                    Condition = Condition + " AND " + tableMaster + "." + Field_Name + " BETWEEN " + From + " AND " + To;
                }
                else if (From != "")
                {
                    Condition = Condition + " AND " + tableMaster + "." + Field_Name + " >= " + From;
                }
                else if (To != "")
                {
                    Condition = Condition + " AND " + tableMaster + "." + Field_Name + " <= " + To;
                }
            }
            else if (Control_Type == "Text Box")
            {
                // A text box filter is a substring match, with single quotes removed from the
                // typed text.
                if (((TextBox)PlaceHolder_Master.FindControl(Field_Name)).Text.Trim() != string.Empty)
                {
                    Condition = Condition + " AND " + tableMaster + "." + Field_Name + " LIKE '%" + ((TextBox)PlaceHolder_Master.FindControl(Field_Name)).Text.Trim().Replace("'", "") + "%' ";
                }
            }
            else if (Control_Type == "Combo Box")
            {
                // The dropdown is compared by its visible text, not its value, and the
                // "--Select--" placeholder adds no clause.
                string DropDownListName = ((DropDownList)PlaceHolder_Master.FindControl(Field_Name)).SelectedItem.Text;
                if (DropDownListName != "--Select--")
                {
                    Condition = Condition + " AND " + tableMaster + "." + Field_Name + " = '" + SqlLiteral(DropDownListName) + "' ";
                }
            }
            else if (Control_Type == "List Box")
            {
                // Only the first selected item is used, even if the list box allows more.
                ListItem SelectedListItem = ((ListBox)PlaceHolder_Master.FindControl(Field_Name)).SelectedItem;
                string ListBoxName = SelectedListItem != null ? SelectedListItem.Text : "--Select--";
                if (ListBoxName != "--Select--")
                {
                    Condition = Condition + " AND " + tableMaster + "." + Field_Name + " = '" + SqlLiteral(ListBoxName) + "' ";
                }
            }
            else if (Control_Type == "Radio Button")
            {
                // This always adds a clause, because a radio list always has a selected item from
                // when GetTableFields built it.
                Condition = Condition + " AND " + tableMaster + "." + Field_Name + " = '" + SqlLiteral(((RadioButtonList)PlaceHolder_Master.FindControl(Field_Name)).SelectedValue) + "' ";
            }
            else if (Control_Type == "Check Box")
            {
                // The bool is written as "True" or "False", and a clause is added even when the
                // box is unchecked.
                Condition = Condition + " AND " + tableMaster + "." + Field_Name + " = '" + ((CheckBox)PlaceHolder_Master.FindControl(Field_Name)).Checked + "' ";
            }
            else if (Control_Type == "Date Time Picker")
            {
                // A date filter matches the whole value exactly, after DateToMDY converts the
                // entered text.
                if (((TextBox)PlaceHolder_Master.FindControl(Field_Name)).Text.Trim() != string.Empty)
                {
                    Condition = Condition + " AND " + tableMaster + "." + Field_Name + " = '" + SqlLiteral(FunctionClassObj.DateToMDY(((TextBox)PlaceHolder_Master.FindControl(Field_Name)).Text.Trim().Replace("'", ""))) + "' ";
                }
            }
        }
        return Condition;
    }
    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL string literal.
    /// </summary>
    private static string SqlLiteral(string value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }
    protected void ddlProcess_Id_SelectedIndexChanged(object sender, EventArgs e)
    {
        
    }
    protected void gvSearchResult_Sorting(object sender, GridViewSortEventArgs e)
    {

    }
}
