/*
 * Provides a per-user case search page. On first load it checks page rights and fills the process
 * list with processes the user may view. On every request with a process selected, Page_Load reads
 * that process's filterable field definitions and GetTableFields builds matching input controls
 * into PlaceHolder_Master. The search button and the timer both call SearchData, which joins fixed
 * filters with the clauses searchCondition reads back from those controls and binds the grid.
 * GetTableFields and searchCondition must agree on control IDs, and both depend on tableMaster,
 * which is kept in ViewState between postbacks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class CaseDashboard : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    public DataTable dtProcess;
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtSearch;
    /// <summary>
    /// Scratch references reused by GetTableFields: each new control is assigned here before it is
    /// added to its cell, so after a build they point only at the last control of each kind.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label lbl1;

    /// <summary>
    /// Re-exposes the context profile under its concrete type, hiding the base member of the same
    /// name.
    /// </summary>
    new protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    /// <summary>
    /// Re-exposes the running application instance under its concrete global_asax type.
    /// </summary>
    new protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// Name of the per-process master table, kept in ViewState so it survives postbacks. When
    /// nothing has been stored, Convert.ToString(null) yields an empty string.
    /// </summary>
    public string tableMaster
    {
        get { return System.Convert.ToString(ViewState["tableMaster"]).ToString(); }
        set { ViewState["tableMaster"] = value; }
    }

    /// <summary>
    /// Id of the selected process, set only in Page_Load when the dropdown holds a positive value.
    /// </summary>
    int pid;
    public int i, gi;

    /// <summary>
    /// Lazily loads a Case_Mapping query filtered on Master_Id = 0 and caches the table in
    /// ViewState.
    /// </summary>
    public DataTable dtTempData
    {
        get
        {
            if (ViewState["dtTempData"] == null)
            {
                DataTable dtTempData = new DataTable();
                dtTempData = FunctionClassObj.GetData("SELECT Master_Id,User_Id,Input_Id FROM Case_Mapping WHERE Master_Id = 0");
                ViewState["dtTempData"] = dtTempData;
                return dtTempData;
            }
            else
                return (DataTable)ViewState["dtTempData"];
        }
        // If no table is cached yet, the assigned value is not stored and the query result is
        // cached instead; an assigned value replaces the cache only once a table already exists.
        set
        {
            if (ViewState["dtTempData"] != null)
            {
                ViewState["dtTempData"] = value;
            }
            else
            {
                DataTable dtTempData = new DataTable();
                dtTempData = FunctionClassObj.GetData("SELECT Master_Id,User_Id,Input_Id FROM Case_Mapping WHERE Master_Id = 0");
                ViewState["dtTempData"] = dtTempData;
            }
        }
    }

    /// <summary>
    /// Field controls are rebuilt on every request, postbacks included, so posted values can be
    /// restored into them. Page_Load runs before click and tick handlers, so the controls exist by
    /// the time searchCondition looks them up.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Passes the page file name, the name without extension, the session user id and the
            // add, edit and delete right labels by ref.
            this.IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),
                System.IO.Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), System.Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // Fills the process list only on the first request; on postbacks the dropdown keeps
            // its items through view state. Only processes the user may view and that are not
            // closed are listed.
            FunctionClassObj.BindDropDown(ref ddlProcess_Id, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + System.Convert.ToString(Session["UserID"]) + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
        }

        // Builds the filters only when a positive process id is selected, so the initial state
        // with no selection creates no dynamic controls.
        if (FunctionClassObj.StringToInt(ddlProcess_Id.SelectedValue.ToString()) > 0)
        {
            ViewState["Process_Name"] = ddlProcess_Id.SelectedItem.Text;
            pid = FunctionClassObj.StringToInt(ddlProcess_Id.SelectedValue.ToString());

            // For example, pid 7 gives "Process_7_Master". SearchData and searchCondition both use
            // this name to qualify columns.
            tableMaster = "Process_" + pid + "_Master";

            // dtProcessMaster is assigned only here, and searchCondition iterates it, so a search
            // depends on this line having run earlier in the same request.
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + pid);
            if (dtProcessMaster.Rows.Count > 0)
            {
                // No_Of_Master_Column supplies the number of fields per row, and 9 is the font
                // size passed to every label and control.
                GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.ExecuteScalar("SELECT No_Of_Master_Column FROM Process WHERE Pid = " + pid), 9);
            }
        }

        ShowError.Visible = false;
    }

    /// <summary>
    /// Lays out one label cell plus one control cell per field row, l fields per table row, and
    /// adds the table to paraPlaceHolder. Control IDs follow a fixed pattern: From_ and To_
    /// prefixes for Decimal fields, the bare field name for every other type, and chk_ for the
    /// extra checkbox added in "Log" mode. l must be positive because it is used as a divisor.
    /// </summary>
    public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        int j;
        int _from = 0;
        int _to = l;
        Table tbl = new Table();
        tbl.HorizontalAlign = HorizontalAlign.Left;
        tbl.CellPadding = 1;
        tbl.CellSpacing = 0;
        tbl.BorderWidth = 0;

        TableRow row1;
        TableRow row2;
        TableCell cell;

        // Number of table rows, rounded up. Example: 10 fields with l = 4 gives 10 / 4 = 2, and
        // the remainder of 2 raises it to 3.
        int p = paraDt.Rows.Count / l;
        if (paraDt.Rows.Count % l != 0)
            p = p + 1;

        // In Master mode the window starts at -1. Index -1 is skipped, so the first row holds l -
        // 1 fields, and one row is added to hold the spill-over. With 10 fields and l = 4, the
        // rows hold fields 0–2, 3–6 and 7–9, and the fourth row is left empty.
        if (tableType == "Master")
        {
            _from = -1;
            _to = _to - 1;
            p = p + 1;
        }
        // Clamps the first window so a short field list does not index past the last row.
        if (_to > paraDt.Rows.Count)
            _to = paraDt.Rows.Count;

        for (int i = 0; i < p; i++)
        {
            row1 = new TableRow();
            row2 = new TableRow();

            for (j = _from; j < _to; j++)
            {
                // -1 is the placeholder start of the Master layout and produces no cells.
                if (j != -1)
                {
                    string display_name = paraDt.Rows[j]["Field_Description"].ToString();
                    string field_name = paraDt.Rows[j]["Field_Name"].ToString();
                    string type = paraDt.Rows[j]["Control_Type"].ToString();
                    int width = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Width"].ToString());
                    int lines = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Lines"].ToString());
                    string default_value = paraDt.Rows[j]["Default_Value"].ToString();
                    string combo_value = paraDt.Rows[j]["Combo_Value"].ToString();
                    string field_type = paraDt.Rows[j]["Field_Type"].ToString();
                    // By_Other_DB decides whether Combo_Value is handed to the binding helper or
                    // split as a comma list; it is converted directly, so the column must hold a
                    // boolean-compatible value.
                    bool by_other_db = System.Convert.ToBoolean(paraDt.Rows[j]["By_Other_DB"]);
                    cell = new TableCell();
                    cell.Text = display_name + ":";
                    cell.Font.Size = Font_Size;
                    cell.HorizontalAlign = HorizontalAlign.Left;
                    cell.VerticalAlign = VerticalAlign.Middle;
                    row1.Cells.Add(cell);

                    cell = new TableCell();
                    cell.HorizontalAlign = HorizontalAlign.Left;
                    cell.VerticalAlign = VerticalAlign.Top;
                    // Field_Type is tested before Control_Type, so a Decimal field always gets a
                    // From/To range pair, whatever its control type.
                    if (field_type == "Decimal")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + field_name;
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.ToolTip = "From";
                        TextBox1.Font.Size = Font_Size;
                        cell.Controls.Add(TextBox1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + field_name;
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.ToolTip = "To";
                        cell.Controls.Add(TextBox1);

                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field_name;
                            CheckBox1.Style["Position"] = "Static";
                            cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = field_name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        cell.Controls.Add(TextBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field_name;
                            CheckBox1.Style["Position"] = "Static";
                            cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = field_name;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = Font_Size;
                        if (by_other_db)
                        {
                            FunctionClassObj.BindDropDown(ref DropDownList1, combo_value);
                        }
                        else
                        {
                            // Static list: Combo_Value is split on commas, and "--Select--" with
                            // an empty value is inserted first. searchCondition treats that text
                            // as "no filter".
                            string[] items = combo_value.Split(new char[] { ',' });

                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";

                            foreach (string item in items)
                            {
                                DropDownList1.Items.Add(item);
                            }
                        }

                        cell.Controls.Add(DropDownList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field_name;
                            CheckBox1.Style["Position"] = "Static";
                            cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "List Box")
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = field_name;
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = Font_Size;
                        if (by_other_db)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, combo_value);
                        }
                        else
                        {
                            // List boxes get no placeholder item; searchCondition treats having no
                            // selection as "no filter" instead.
                            string[] items = combo_value.Split(new char[] { ',' });

                            foreach (string item in items)
                            {
                                ListBox1.Items.Add(item);
                            }
                        }

                        cell.Controls.Add(ListBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field_name;
                            CheckBox1.Style["Position"] = "Static";
                            cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = field_name;
                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = Font_Size;

                        // When Control_Lines is greater than 1, items flow horizontally in lines *
                        // 2 columns; for example, 2 lines gives 4 columns.
                        if (lines > 1)
                        {
                            RadioButtonList1.RepeatDirection = RepeatDirection.Horizontal;
                            RadioButtonList1.RepeatColumns = lines * 2;
                        }

                        // Splitting an empty Combo_Value still yields one empty item, so the
                        // Items[0] selection below always has an item to select.
                        string[] items = combo_value.Split(new char[] { ',' });

                        foreach (string item in items)
                        {
                            RadioButtonList1.Items.Add(item);
                        }

                        // Preselecting the first item means a radio field always has a value, so
                        // searchCondition always adds an equality clause for it.
                        RadioButtonList1.Items[0].Selected = true;

                        cell.Controls.Add(RadioButtonList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field_name;
                            CheckBox1.Style["Position"] = "Static";
                            cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Check Box")
                    {
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = field_name;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        cell.Controls.Add(CheckBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field_name;
                            CheckBox1.Style["Position"] = "Static";
                            cell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Date Time Picker")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = field_name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        cell.Controls.Add(TextBox1);

                        // The calendar extender targets the textbox by its ID and writes dates as
                        // dd/MM/yyyy, the format later passed to the date conversion helpers. It
                        // is placed in UpdatePanel1 rather than in the cell.
                        AjaxControlToolkit.CalendarExtender CalendarExtender1 = new AjaxControlToolkit.CalendarExtender();
                        CalendarExtender1.ID = "Calender_" + field_name;
                        CalendarExtender1.Enabled = true;
                        CalendarExtender1.Format = "dd/MM/yyyy";
                        CalendarExtender1.TargetControlID = field_name;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender1);

                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field_name;
                            CheckBox1.Style["Position"] = "Static";
                            cell.Controls.Add(CheckBox1);
                        }
                    }
                    row1.Cells.Add(cell);
                }
            }
            // The empty row2 is added before the row of labels and controls, giving a spacer row
            // above each row of fields.
            tbl.Rows.Add(row2);//leave blank row
            tbl.Rows.Add(row1);//show data
            // Slides the window forward by l and clamps its end to the row count, so the last row
            // may hold fewer than l fields.
            _from = _from + l;
            if ((_to + l) <= paraDt.Rows.Count)
                _to = _to + l;
            else
                _to = paraDt.Rows.Count;
        }

        paraPlaceHolder.Controls.Add(tbl);
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        SearchData();
    }

    /// <summary>
    /// The button's ToolTip holds an input name, which is resolved to an Input_Id by a LIKE match.
    /// CommandArgument carries the Master_Id. Both ids are combined with the selected process into
    /// the query string of a popup opened on the client.
    /// </summary>
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        LinkButton btnEdit = (LinkButton)sender;
        string input = btnEdit.ToolTip;
        input = FunctionClassObj.ExecuteScalarString("SELECT Input_Id FROM Input_Master WHERE Input_Name LIKE '%" + input + "%'");
        var id = btnEdit.CommandArgument;
        // The script is registered under the key "Script", so only one such block is emitted per
        // response.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('ProcessInputEntry.aspx?ProcessId=" + ddlProcess_Id.SelectedValue + "&InputId=" + input + "&MasterId=" + id + "','Script123','height=400,width=500,resizable=yes,scrollbars=yes')", true);
    }

    /// <summary>
    /// Returns a string of clauses, each starting with " AND ", so the result can be appended after
    /// "WHERE 1 = 1". It returns an empty string when no control yields a condition. Controls are
    /// looked up by the IDs GetTableFields assigned. If a lookup returns null, the cast and member
    /// access throw, and SearchData's catch shows the message.
    /// </summary>
    protected string searchCondition()
    {
        string cond = "";

        for (int j = 0; j < dtProcessMaster.Rows.Count; j++)
        {
            string field_name = dtProcessMaster.Rows[j]["Field_Name"].ToString();
            string type = dtProcessMaster.Rows[j]["Control_Type"].ToString();
            string field_type = dtProcessMaster.Rows[j]["Field_Type"].ToString();

            if (field_type == "Decimal")
            {
                string _from = ((TextBox)PlaceHolder_Master.FindControl("from_" + field_name)).Text.Trim().Replace("'", "");
                string _to = ((TextBox)PlaceHolder_Master.FindControl("to_" + field_name)).Text.Trim().Replace("'", "");

                decimal number;
                // Accepts only an optional sign and a decimal point, with no thousands separators,
                // parsed in the invariant culture. Input that does not parse is treated as blank,
                // so it adds no bound.
                if (!decimal.TryParse(_from, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                    _from = "";
                if (!decimal.TryParse(_to, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                    _to = "";

                // Both bounds give an inclusive BETWEEN; one bound gives >= or <=. For example,
                // From "10" with an empty To gives "Field >= 10".
                if (_from != "" && _to != "")
                {
                    cond = cond + " AND " + tableMaster + "." + field_name + " BETWEEN " + _from + " AND " + _to;
                }
                else if (_from != "")
                {
                    cond = cond + " AND " + tableMaster + "." + field_name + " >= " + _from;
                }
                else if (_to != "")
                {
                    cond = cond + " AND " + tableMaster + "." + field_name + " <= " + _to;
                }
            }
            else if (type == "Text Box")
            {
                // Non-empty text becomes a "contains" match with quotes stripped out.
                if (((TextBox)PlaceHolder_Master.FindControl(field_name)).Text.Trim() != string.Empty)
                    cond = cond + " AND " + tableMaster + "." + field_name + " LIKE '%" + ((TextBox)PlaceHolder_Master.FindControl(field_name)).Text.Trim().Replace("'", "") + "%' ";
            }
            else if (type == "Combo Box")
            {
                // Compares the displayed item text rather than its value, so it works the same for
                // bound and static lists.
                string thisType = ((DropDownList)PlaceHolder_Master.FindControl(field_name)).SelectedItem.Text;
                if (thisType != "--Select--")
                    cond = cond + " AND " + tableMaster + "." + field_name + " = '" + thisType.Replace("'", "''") + "' ";
            }
            else if (type == "List Box")
            {
                ListItem selectedItem = ((ListBox)PlaceHolder_Master.FindControl(field_name)).SelectedItem;
                string thisType = selectedItem != null ? selectedItem.Text : "--Select--";
                if (thisType != "--Select--")
                    cond = cond + " AND " + tableMaster + "." + field_name + " = '" + thisType.Replace("'", "''") + "' ";
            }
            else if (type == "Radio Button")
            {
                // Always contributes a clause, because GetTableFields preselects the first radio
                // item.
                cond = cond + " AND " + tableMaster + "." + field_name + " = '" + ((RadioButtonList)PlaceHolder_Master.FindControl(field_name)).SelectedValue.Replace("'", "''") + "' ";
            }
            else if (type == "Check Box")
            {
                // Always contributes a clause, comparing against the boolean rendered as "True" or
                // "False".
                cond = cond + " AND " + tableMaster + "." + field_name + " = '" + ((CheckBox)PlaceHolder_Master.FindControl(field_name)).Checked + "' ";
            }
            else if (type == "Date Time Picker")
            {
                // Date fields match a single day exactly, after the entered text is converted by
                // DateToMDY.
                if (((TextBox)PlaceHolder_Master.FindControl(field_name)).Text.Trim() != string.Empty)
                    cond = cond + " AND " + tableMaster + "." + field_name + " = '" + FunctionClassObj.DateToMDY(((TextBox)PlaceHolder_Master.FindControl(field_name)).Text.Trim().Replace("'", "")) + "' ";
            }
        }
        return cond;
    }

    /// <summary>
    /// Left empty: the controls for the newly chosen process are built by Page_Load, which runs
    /// before this handler.
    /// </summary>
    protected void ddlProcess_Id_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Reruns the current search with whatever filter values were posted, so the grid refreshes on
    /// each tick.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        SearchData();
    }

    /// <summary>
    /// Composes the full query from the fixed select, the dynamic field clauses and the fixed
    /// filter controls, then binds the grid or shows a message. Any exception is caught and its
    /// message displayed instead of the grid.
    /// </summary>
    protected void SearchData()
    {
        try
        {
            // Uses FOR XML PATH to join the filterable field names, ordered by name, into ",A,B";
            // SUBSTRING from position 2 drops the leading comma, leaving "A,B" for the select
            // list.
            string pColumns = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + ddlProcess_Id.SelectedValue + " AND Allow_Filter = 1 ORDER BY Field_Name FOR XML PATH('')),2,200000) AS CSV");

            // Case_Mapping is joined on the selected process and the session user, so only the
            // current user's cases are returned. Style 103 formats the dates as dd/mm/yyyy. The
            // WHERE 1 = 1 lets every later clause begin with AND.
            string sql = "SELECT row_Number() OVER (ORDER BY " + tableMaster + ".Master_Id) SrNo, " + tableMaster + ".Master_Id,Phone_No,Input_Name Disposition,Convert(Varchar,SANAssigned_Date,103) Assigned_On,Convert(Varchar,SANClose_Date,103) Closed_On" + (pColumns.Length > 0 ? "," + pColumns : "") +
                         " FROM " + tableMaster + " JOIN Case_Mapping ON " + tableMaster + ".Master_Id = Case_Mapping.Master_Id AND Process_Id = " + ddlProcess_Id.SelectedValue + " AND USER_ID = " + Convert.ToString(Session["UserId"]) + " JOIN Input_Master ON Case_Mapping.Input_Id = Input_Master.Input_Id WHERE 1 = 1 ";

            string searchCond = searchCondition();

            // Non-numeric or non-positive input converts to zero or less and is ignored.
            if (FunctionClassObj.StringToInt(Master_Id.Text.Trim()) > 0)
            {
                searchCond = searchCond + " AND " + tableMaster + ".Master_Id = '" + FunctionClassObj.StringToInt(Master_Id.Text.Trim()) + "'";
            }

            if (!string.IsNullOrEmpty(Phone_No.Text.Trim()))
            {
                searchCond = searchCond + " AND Phone_No = '" + Phone_No.Text.Trim().Replace("'", "") + "'";
            }

            // Index 0 of rdoClosed and rdoAssigned applies no filter; indexes 1 and 2 select the
            // null or non-null state of the date.
            if (rdoClosed.SelectedIndex == 1)
            {
                searchCond = searchCond + " AND SANClose_Date IS NULL ";
            }

            if (rdoClosed.SelectedIndex == 2)
            {
                searchCond = searchCond + " AND SANClose_Date IS NOT NULL ";
            }

            if (rdoAssigned.SelectedIndex == 1)
            {
                searchCond = searchCond + " AND SANAssigned_Date IS NOT NULL ";
            }

            if (rdoAssigned.SelectedIndex == 2)
            {
                searchCond = searchCond + " AND SANAssigned_Date IS NULL ";
            }

            // Both bounds are inclusive, and either one may be given alone.
            if (!string.IsNullOrEmpty(Assigned_On_Date.Text.Trim()) && !string.IsNullOrEmpty(Assigned_To_Date.Text.Trim()))
            {
                searchCond = searchCond + " AND SANAssigned_Date >= '" + FunctionClassObj.DateToMDYDate(Assigned_On_Date.Text.Trim().Replace("'", "")) + "' AND SANAssigned_Date <= '" + FunctionClassObj.DateToMDYDate(Assigned_To_Date.Text.Trim().Replace("'", "")) + "'";
            }
            else if (!string.IsNullOrEmpty(Assigned_On_Date.Text.Trim()))
            {
                searchCond = searchCond + " AND SANAssigned_Date >= '" + FunctionClassObj.DateToMDYDate(Assigned_On_Date.Text.Trim().Replace("'", "")) + "'";
            }
            else if (!string.IsNullOrEmpty(Assigned_To_Date.Text.Trim()))
            {
                searchCond = searchCond + " AND SANAssigned_Date <= '" + FunctionClassObj.DateToMDYDate(Assigned_To_Date.Text.Trim().Replace("'", "")) + "'";
            }

            // With no filter at all, only open cases are shown. Any radio or checkbox field always
            // adds a clause, though, so this default only applies to processes without such
            // fields.
            if (string.IsNullOrEmpty(searchCond))
            {
                searchCond += " AND SANClose_Date IS NULL";
            }

            DataTable dtList = FunctionClassObj.GetData(sql + searchCond);
            // An empty result hides the grid and shows a count message. Page_Load hides ShowError
            // on every request, so the message lasts only for the response that set it.
            if (dtList.Rows.Count > 0)
            {
                gvSearchResult.Visible = true;

                gvSearchResult.DataSource = dtList;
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
}
