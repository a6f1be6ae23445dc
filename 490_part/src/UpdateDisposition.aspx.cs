/*
 * Lets a user pick a process, filter its customer records, select some of them and set one
 * disposition on all of them, writing a log row for each. Page_Load rebuilds the filter panels on
 * every request through GetTableFields, because ASP.NET only restores the posted values of
 * dynamically added controls if they are recreated before the event handlers run.
 * imgBtnSearch_Click builds a query from those controls and stores the full result in session
 * under "dtSearch" and an empty copy of its columns under "datatable". The checkbox handlers then
 * add and remove rows in "datatable", and btnUpdate_Click reads it to emit one UPDATE and one
 * INSERT per selected record. The steps must run in that order: process, search, select, update.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using AjaxControlToolkit;
public partial class UpdateDisposition : MyDataPage
{
    /// <summary>
    /// dtProcess holds the Process row for the selected pid. dtProcessMaster and dtProcessLog hold
    /// the field definitions that drive the Master and Log panels. dtProcessMaster is reloaded by
    /// the search handler.
    /// </summary>
    public DataTable dtProcess, dtProcessMaster, dtProcessLog, dtSearch;
    /// <summary>
    /// Scratch references shared by GetTableFields and btnUpdate_Click; each holds only the control
    /// most recently created or found, so no value here survives past the statement that set it.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label lbl1;
    /// <summary>
    /// Set in Page_Load on every request where a positive process id is selected, so the search
    /// handler, which runs later in the same request, sees the current selection; otherwise it
    /// stays 0.
    /// </summary>
    private int pid;
    /// <summary>
    /// Holds "Process_&lt;pid&gt;_Master", the same text written to the processname label, which
    /// the search reads as the master table name.
    /// </summary>
    private string tableMaster;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Resets the message panel each request so a message from an earlier postback is not shown
        // again.
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty;
        // Attaches a client-side calendar popup to both call-date boxes; the search expects their
        // text as three '/'-separated parts.
        calldateFrom.Attributes.Add("onClick", "showCalendarControl(this)");
        calldateTo.Attributes.Add("onClick", "showCalendarControl(this)");
        try
        {
            if (!IsPostBack)
            {
                // The rights check runs only when a user id is in session; it receives the page
                // file name with and without extension and fills the add, edit and delete right
                // labels by reference.
                if (Session["UserID"] != null)
                {
                    IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Session["UserId"].ToString(), ref lblAddRight, ref lblEditRight, ref lblDelRight);
                }
                // Lists only processes the current user may view and that are not closed; bound on
                // first load only, since view state keeps the items on postbacks.
                FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Session["UserID"].ToString() + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            }
            // Appends the first Company_Setup name to the page title on every request, postbacks
            // included.
            Title += " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
            // Only a selected value that converts to a positive integer goes on to build the
            // panels, so a placeholder entry leaves both panels empty.
            if (FunctionClassObj.StringToInt(ddlProcessName.SelectedValue.ToString()) > 0)
            {
                Session["Process_Name"] = ddlProcessName.SelectedItem.Text;
                pid = FunctionClassObj.StringToInt(ddlProcessName.SelectedValue.ToString());
                // For pid 7 this gives "Process_7_Master"; the label copy is what later handlers
                // use as the table name.
                tableMaster = "Process_" + pid + "_Master";
                processname.Text = "Process_" + pid + "_Master";
                dtProcess = FunctionClassObj.GetData("SELECT * FROM Process WHERE Pid = " + pid);
                // Process_Code and Process_Name are kept in session for other pages or handlers
                // that read them.
                Session["Process_Code"] = dtProcess.Rows[0]["process_code"];
                if (dtProcess.Rows.Count > 0)
                {
                    // Master definitions are all loaded, but log definitions only where
                    // Show_In_Disposition is set, so only those fields get input controls in the
                    // Log panel.
                    dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid=" + pid);
                    dtProcessLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + pid + " AND Show_In_Disposition = 'True'");
                    // The Process row gives the number of fields per row for each panel, and 9 is
                    // the font size. Rebuilding here on postbacks is what lets the handlers'
                    // FindControl calls find these controls with their posted values.
                    GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), 9);
                    GetTableFields(dtProcessLog, PlaceHolder_Log, "Log", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_Log_column"].ToString()), 9);
                }
                else
                {
                    DisplayMessage("Process Not Found !! ");
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure while loading is shown in the message panel instead of ending the
            // request.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Fills the campaign filter, the disposition to set and the last-disposition filter for the
    /// chosen process. Both disposition lists use Call_Status as value and text, so the selected
    /// value is the status text itself.
    /// </summary>
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Skips repopulating when the placeholder entry is selected.
        if (ddlProcessName.SelectedValue != "--Select--")
        {
            FunctionClassObj.BindDropDown(ref ddlCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id = " + ddlProcessName.SelectedValue + " ORDER BY Campaign_Name");
            FunctionClassObj.BindDropDown(ref ddlDisposition, "SELECT Call_Status,Call_Status Callstatus1 From callstatus WHERE Pid = " + ddlProcessName.SelectedValue + " ORDER BY Call_Status");
            FunctionClassObj.BindDropDown(ref ddlLastDisposition, "SELECT Call_Status,Call_Status Callstatus1 From callstatus WHERE Pid = " + ddlProcessName.SelectedValue + " ORDER BY Call_Status");
        }
    }
    /// <summary>
    /// No work happens here; the campaign selection is only read when the search runs.
    /// </summary>
    protected void ddlCampaign_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Builds one SELECT from the fixed filters and every master field definition, runs it, binds
    /// the grid and resets the selection kept in session.
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Uses pid set by Page_Load earlier in this same request; the field list drives the
        // per-field filters below.
        dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid=" + pid);
        string qry = "SELECT ";
        // A record limit becomes a TOP clause, e.g. "50" gives "SELECT TOP 50 row_number() ...".
        if (txtNoofRecords.Text.Trim() != string.Empty)
        {
            qry = qry + "TOP " + FunctionClassObj.StringToInt(txtNoofRecords.Text.Trim());
        }
        // The result's SrNo is a 1-based position within this result, and the table's own SrNo is
        // kept as RecordId. The checkbox handlers rely on that position, and the update relies on
        // RecordId.
        qry = qry + " row_number() OVER (ORDER BY SrNo) AS SrNo,SrNo RecordId,Campaign_Id,";
        // With "display all" every master column is returned; otherwise only Master_Id and
        // Phone_No, which the update needs in either case.
        if (chkDisplayAll.Checked)
        {
            qry = qry + processname.Text + ".*,";
        }
        else
        {
            qry = qry + "Master_Id,Phone_No,";
        }
        // Joins the master table to Campaign_<pid>_Mapping on Master_Id = Customer_Id. "WHERE 1 =
        // 1" lets every later filter be appended as " AND ..." without tracking whether it is the
        // first.
        qry = qry + " Agent_Id Agent_Name,Convert(varchar,Last_Call_Time,13) DispositionDateTime,Disposition Last_Disposition,(Select Campaign_Name FROM Campaign_Master WHERE Campaign_Id = Campaign.Campaign_Id) CampaignName FROM " + processname.Text + " JOIN Campaign_" + ddlProcessName.SelectedValue + "_Mapping Campaign ON " + processname.Text + ".Master_Id = Campaign.Customer_Id WHERE 1 = 1 ";
        if (ddlCampaign.SelectedValue != "--Select--")
        {
            qry = qry + " AND Campaign_Id = '" + ddlCampaign.SelectedValue + "'";
        }
        if (No_of_Attempts.Text != "")
        {
            // The operator comes from Attempts_Operator and the count is parsed as a decimal, e.g.
            // ">" and "3" give " AND No_Of_Attempts >3".
            qry = qry + " AND No_Of_Attempts " + Attempts_Operator.SelectedValue + FunctionClassObj.StringToDecimal(No_of_Attempts.Text);
        }
        // The Phone_No box exists only in the Master panel, created in the extra first slot by
        // GetTableFields.
        if (((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim() != "")
        {
            qry = qry + " AND Phone_No = '" + ((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim().Replace("'", "") + "' ";
        }
        if (ddlLastDisposition.SelectedValue != "--Select--")
        {
            // ddlSign supplies the comparison operator applied to the mapping row's current
            // disposition.
            qry = qry + " AND Campaign.Disposition " + ddlSign.SelectedValue + " '" + ddlLastDisposition.SelectedValue + "' ";
        }
        if (calldateFrom.Text != string.Empty || calldateTo.Text != string.Empty)
        {
            if (calldateFrom.Text != string.Empty)
            {
                // Call dates are entered as day/month/year and reordered to year-month-day
                // followed by the chosen hour and minute with ":00" seconds.
                string[] formatter = calldateFrom.Text.Replace("'", "").Split('/');
                // Text that does not split into exactly three parts adds no bound. Both bounds are
                // exclusive, using > and <.
                if (formatter.Length == 3)
                {
                    qry = qry + " AND Last_Call_Time > '" + formatter[2] + "-" + formatter[1] + "-" + formatter[0] + " " + fromHr.SelectedValue + ":" + fromMm.SelectedValue + ":00 '";
                }
            }
            if (calldateTo.Text != string.Empty)
            {
                string[] toFormatter = calldateTo.Text.Replace("'", "").Split('/');
                if (toFormatter.Length == 3)
                {
                    qry = qry + " AND Last_Call_Time < '" + toFormatter[2] + "-" + toFormatter[1] + "-" + toFormatter[0] + " " + toHr.SelectedValue + ":" + toMm.SelectedValue + ":00 '";
                }
            }
        }
        // Adds one filter per master field; empty inputs and placeholder selections add nothing,
        // except radio buttons and checkboxes, which always add one.
        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
        {
            string fieldName = dtProcessMaster.Rows[i]["Field_Name"].ToString();
            string ControlType = dtProcessMaster.Rows[i]["Control_Type"].ToString();
            string FieldType = dtProcessMaster.Rows[i]["Field_Type"].ToString();
            // Decimal fields are matched by type before control type, because GetTableFields gives
            // them a from/to box pair whatever their control type.
            if (FieldType == "Decimal")
            {
                string From = ((TextBox)PlaceHolder_Master.FindControl("from_" + fieldName)).Text.Trim().Replace("'", "");
                string To = ((TextBox)PlaceHolder_Master.FindControl("to_" + fieldName)).Text.Trim().Replace("'", "");
                // Both bounds give an inclusive BETWEEN, e.g. 10 and 20 give " AND <field> BETWEEN
                // 10 AND 20"; a single bound gives >= or <=.
                if (From != "" && To != "")
                {
                    qry = qry + " AND " + fieldName + " BETWEEN " + FunctionClassObj.StringToDecimal(From) + " AND " + FunctionClassObj.StringToDecimal(To);
                }
                else if (From != "")
                {
                    qry = qry + " AND " + fieldName + " >= " + FunctionClassObj.StringToDecimal(From);
                }
                else if (To != "")
                {
                    qry = qry + " AND " + fieldName + " <= " + FunctionClassObj.StringToDecimal(To);
                }
            }
            else
            {
                if (ControlType == "Text Box")
                {
                    if (((TextBox)PlaceHolder_Master.FindControl(fieldName)).Text.Trim() != string.Empty)
                    {
                        // Text box values match anywhere in the column through LIKE '%...%'.
                        qry = qry + " AND " + fieldName + " LIKE '%" + ((TextBox)PlaceHolder_Master.FindControl(fieldName)).Text.Trim().Replace("'", "") + "%' ";
                    }
                }
                else if (ControlType == "Combo Box")
                {
                    // Compares the item text, not its value, so the "--Select--" placeholder
                    // (value "") is recognised by its text.
                    string ComboValue = ((DropDownList)PlaceHolder_Master.FindControl(fieldName)).SelectedItem.Text;
                    if (ComboValue != "--Select--")
                    {
                        qry = qry + " AND " + fieldName + " = '" + ComboValue + "' ";
                    }
                }
                else if (ControlType == "List Box")
                {
                    // A list box with nothing selected is treated like the placeholder and adds no
                    // filter.
                    string ListValue = ((ListBox)PlaceHolder_Master.FindControl(fieldName)).SelectedItem == null ? "--Select--" : ((ListBox)PlaceHolder_Master.FindControl(fieldName)).SelectedItem.Text;
                    if (ListValue != "--Select--")
                    {
                        qry = qry + " AND " + fieldName + " = '" + ListValue + "' ";
                    }
                }
                else if (ControlType == "Radio Button")
                {
                    // Always filters, since GetTableFields preselects the first radio item.
                    qry = qry + " AND " + fieldName + " = '" + ((RadioButtonList)PlaceHolder_Master.FindControl(fieldName)).SelectedValue + "' ";
                }
                else if (ControlType == "Check Box")
                {
                    // Always filters. Checked is written as "True" or "False", so an unticked box
                    // restricts the search to "False".
                    qry = qry + " AND " + fieldName + " = '" + ((CheckBox)PlaceHolder_Master.FindControl(fieldName)).Checked + "' ";
                }
                else if (ControlType == "Date Time Picker")
                {
                    if (((TextBox)PlaceHolder_Master.FindControl(fieldName)).Text.Trim() != string.Empty)
                    {
                        // Date fields must match exactly after conversion by DateToMDY.
                        qry = qry + " AND " + fieldName + " = '" + FunctionClassObj.DateToMDY(((TextBox)PlaceHolder_Master.FindControl(fieldName)).Text.Trim().Replace("'", "")) + "' ";
                    }
                }
            }
        }
        // The text from BranchCondition is appended to the end of the WHERE clause.
        dtTemp = FunctionClassObj.GetData(qry + BranchCondition());
        // Clone copies only the columns, so the selection starts empty on every search. The full
        // result stays in "dtSearch" for the checkbox handlers to copy from.
        dtMain = dtTemp.Clone();
        Session["datatable"] = dtMain;
        GridView1.DataSource = dtTemp;
        GridView1.DataBind();
        Session["dtSearch"] = dtTemp;
    }
    /// <summary>
    /// Lays out one panel as an HTML table of paired rows, a label row above an input row, with l
    /// fields per pair, and adds it to the given placeholder. Control IDs are the field names, or
    /// From_/To_ for decimals and chk_ for the Log panel's extra checkboxes.
    /// </summary>
    public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        int k = 0;
        int j = l;
        Table myTable = new Table();
        myTable.HorizontalAlign = HorizontalAlign.Left;
        myTable.CellPadding = 1;
        myTable.CellSpacing = 0;
        myTable.BorderWidth = 0;
        TableRow tr2;
        TableRow tr1;
        TableCell tc1;
        // Pair count is the field count divided by l, rounded up, e.g. 10 fields with l = 4 give
        // 3.
        int x = paraDt.Rows.Count / l;
        if (paraDt.Rows.Count % l != 0)
        {
            x++;
        }
        // The Master panel starts at index -1 so its first slot is the Phone No box, leaving l - 1
        // fields in the first pair, and gets one more pair for the shifted fields. With 10 fields
        // and l = 4 the pairs hold phone plus 0–2, then 3–6, then 7–9, and a fourth, empty pair.
        if (tableType == "Master")
        {
            k = -1;
            j--;
            x++;
        }
        for (int i1 = 0; i1 < x; i1++)
        {
            tr1 = new TableRow();
            tr2 = new TableRow();
            for (int n = k; n < j; n++)
            {
                // The -1 slot is only reached in the Master panel and creates the box the search
                // reads as "Phone_No".
                if (n == -1)
                {
                    tc1 = new TableCell();
                    tc1.Text = "Phone No :";
                    tc1.Font.Bold = true;
                    tc1.Font.Size = Font_Size;
                    tc1.HorizontalAlign = HorizontalAlign.Left;
                    tr2.Cells.Add(tc1);
                    tc1 = new TableCell();
                    tc1.HorizontalAlign = HorizontalAlign.Left;
                    tc1.VerticalAlign = VerticalAlign.Top;
                    TextBox1 = new TextBox();
                    TextBox1.ID = "Phone_No";
                    TextBox1.Style.Add("Position", "Static");
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    tr1.Cells.Add(tc1);
                    tc1.Controls.Add(TextBox1);
                }
                else
                {
                    string fieldDescription = paraDt.Rows[n]["Field_Description"].ToString();
                    string fieldName = paraDt.Rows[n]["Field_Name"].ToString();
                    string ControlType = paraDt.Rows[n]["Control_Type"].ToString();
                    int ControlWidth = FunctionClassObj.StringToInt(paraDt.Rows[n]["Control_Width"].ToString());
                    int ControlLines = FunctionClassObj.StringToInt(paraDt.Rows[n]["Control_Lines"].ToString());
                    string DefaultValue = paraDt.Rows[n]["Default_Value"].ToString();
                    string ComboValue = paraDt.Rows[n]["Combo_Value"].ToString();
                    string FieldType = paraDt.Rows[n]["Field_Type"].ToString();
                    // When By_Other_DB is true, Combo_Value is handed to BindDropDown or
                    // BindListBox as a query. Otherwise it is a comma-separated list of literal
                    // items.
                    bool Database = Convert.ToBoolean(paraDt.Rows[n]["By_Other_DB"]);
                    tc1 = new TableCell();
                    tc1.Text = fieldDescription + ":";
                    tc1.Font.Bold = true;
                    tc1.Font.Size = Font_Size;
                    tc1.HorizontalAlign = HorizontalAlign.Left;
                    tc1.VerticalAlign = VerticalAlign.Top;
                    tr2.Cells.Add(tc1);
                    tc1 = new TableCell();
                    tc1.HorizontalAlign = HorizontalAlign.Left;
                    tc1.VerticalAlign = VerticalAlign.Top;
                    // Decimal fields take this branch whatever their control type and get From_
                    // and To_ boxes; the tooltips label them in the browser.
                    if (FieldType == "Decimal")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + fieldName;
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.ToolTip = "From";
                        TextBox1.Font.Size = Font_Size;
                        tc1.Controls.Add(TextBox1);
                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + fieldName;
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.ToolTip = "To";
                        tc1.Controls.Add(TextBox1);
                        // In the Log panel, each input gets a companion chk_ checkbox next to it.
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + fieldName;
                            CheckBox1.Style.Add("Position", "Static");
                            tc1.Controls.Add(CheckBox1);
                        }
                    }
                    else if (ControlType == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = fieldName;
                        TextBox1.Style.Add("Position", "Static");
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        tc1.Controls.Add(TextBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + fieldName;
                            CheckBox1.Style.Add("Position", "Static");
                            tc1.Controls.Add(CheckBox1);
                        }
                    }
                    else if (ControlType == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = fieldName;
                        DropDownList1.Style.Add("Position", "Static");
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = Font_Size;
                        if (Database == true)
                        {
                            FunctionClassObj.BindDropDown(ref DropDownList1, ComboValue);
                        }
                        else
                        {
                            string[] ddlnew;
                            // E.g. "A,B" gives items "--Select--" (value ""), "A" and "B"; the
                            // placeholder's empty value is what the update writes when it stays
                            // selected.
                            ddlnew = ComboValue.Split(',');
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string s in ddlnew)
                            {
                                DropDownList1.Items.Add(s);
                            }
                        }
                        tc1.Controls.Add(DropDownList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + fieldName;
                            CheckBox1.Style.Add("Position", "Static");
                            tc1.Controls.Add(CheckBox1);
                        }
                    }
                    else if (ControlType == "List Box")
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = fieldName;
                        ListBox1.Style.Add("Position", "Static");
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = Font_Size;
                        if (Database == true)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, ComboValue);
                        }
                        else
                        {
                            string[] ddlnew;
                            ddlnew = ComboValue.Split(',');
                            // List boxes get no placeholder, so the search treats "no selection"
                            // as unfiltered instead.
                            foreach (string s in ddlnew)
                            {
                                ListBox1.Items.Add(s);

                            }
                        }
                        tc1.Controls.Add(ListBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + fieldName;
                            CheckBox1.Style.Add("Position", "Static");
                            tc1.Controls.Add(CheckBox1);
                        }
                    }


                    else if (ControlType == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = fieldName;
                        RadioButtonList1.Style.Add("Position", "Static");
                        RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = Font_Size;
                        string[] ddlnew;
                        ddlnew = ComboValue.Split(',');
                        foreach (string s in ddlnew)
                        {
                            RadioButtonList1.Items.Add(s);
                        }
                        // The first option is preselected, so the list always posts a value; an
                        // empty Combo_Value still yields one empty item from Split.
                        RadioButtonList1.Items[0].Selected = true;
                        tc1.Controls.Add(RadioButtonList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + fieldName;
                            CheckBox1.Style.Add("Position", "Static");
                            tc1.Controls.Add(CheckBox1);
                        }
                    }
                    else if (ControlType == "Check Box")
                    {
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = fieldName;
                        CheckBox1.Style.Add("Position", "Static");
                        CheckBox1.Font.Size = Font_Size;
                        tc1.Controls.Add(CheckBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + fieldName;
                            CheckBox1.Style.Add("Position", "Static");
                            tc1.Controls.Add(CheckBox1);
                        }
                    }
                    else if (ControlType == "Date Time Picker")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = fieldName;
                        TextBox1.Style.Add("Position", "Static");
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        tc1.Controls.Add(TextBox1);
                        // The extender goes into UpdatePanel1 rather than the cell and finds its
                        // box by the field-name ID. Its dd/MM/yyyy format is the order the
                        // update's date handling assumes.
                        CalendarExtender Calender1 = new CalendarExtender();
                        Calender1.ID = "Calender_" + fieldName;
                        Calender1.Enabled = true;
                        Calender1.Format = "dd/MM/yyyy";
                        Calender1.TargetControlID = fieldName;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(Calender1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + fieldName;
                            CheckBox1.Style.Add("Position", "Static");
                            tc1.Controls.Add(CheckBox1);
                        }
                    }
                    tr1.Cells.Add(tc1);
                }
            }
            // The label row is added before the input row so each caption sits above its control.
            myTable.Rows.Add(tr2);
            myTable.Rows.Add(tr1);
            // Moves the window to the next l definitions; j is clamped to the row count so the
            // last pair stops at the final definition.
            k = k + l;
            if ((j + l) <= paraDt.Rows.Count)
            {
                j = j + l;
            }
            else
            {
                j = paraDt.Rows.Count;
            }
        }
        // The table is added to the placeholder once all rows are built.
        paraPlaceHolder.Controls.Add(myTable);
    }
    /// <summary>
    /// Handles a grid row checkbox. The code treats its ToolTip as that row's 1-based SrNo, so
    /// ToolTip - 1 is the row's index in "dtSearch". Checking copies the row into the selection,
    /// and unchecking removes it.
    /// </summary>
    protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            dtMain = ((DataTable)Session["datatable"]);
            dtTemp = ((DataTable)Session["dtSearch"]);
            CheckBox chkbox = ((CheckBox)sender);
            if (chkbox.Checked)
            {
                // Values are copied as strings by column index, which assumes the selection has
                // the same column order as the search result; empty strings become DBNull.
                DataRow dr = (DataRow)dtMain.NewRow();
                for (int i = 0; i < dtTemp.Columns.Count; i++)
                {
                    if (dtTemp.Rows[FunctionClassObj.StringToInt(chkbox.ToolTip) - 1][i].ToString() != string.Empty)
                    {
                        dr[i] = dtTemp.Rows[FunctionClassObj.StringToInt(chkbox.ToolTip) - 1][i].ToString();
                    }
                    else
                    {
                        dr[i] = DBNull.Value;
                    }
                }
                dtMain.Rows.Add(dr);
            }
            else
            {
                // Finds the selected rows whose SrNo equals the tooltip. AcceptChanges after
                // Delete removes each one from the table so it is not counted later.
                string expr = "SrNo = " + chkbox.ToolTip;
                DataRow[] dr = dtMain.Select(expr);
                foreach (DataRow dr1 in dr)
                {
                    dr1.Delete();
                    dtMain.AcceptChanges();
                }
            }
            // Writes the selection back so the update handler sees it.
            Session["datatable"] = dtMain;
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Sets every grid row checkbox to the header checkbox's state, then makes the selection either
    /// empty or a full copy of the search result.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            dtMain = ((DataTable)Session["datatable"]);
            dtTemp = ((DataTable)Session["dtSearch"]);
            // Clearing first means unchecking the header leaves nothing selected, however rows
            // were picked one by one before.
            dtMain.Rows.Clear();
            foreach (GridViewRow row in GridView1.Rows)
            {
                CheckBox chkRow = (row.Cells[0].FindControl("CheckBox1") as CheckBox);
                chkRow.Checked = ((CheckBox)sender).Checked;
            }
            CheckBox chkbox = ((CheckBox)GridView1.HeaderRow.FindControl("chkSelectAll"));
            if (chkbox.Checked)
            {
                // Copy replaces the selection with every row of the stored search result, not just
                // the checkboxes changed above.
                dtMain = dtTemp.Copy();
            }
            Session["datatable"] = dtMain;
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Sets the chosen disposition on every selected record. All statements are built into one
    /// batch and sent in a single command.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            string qry = string.Empty, fieldName = string.Empty, fieldType = string.Empty;
            if (ddlDisposition.SelectedValue != "--Select--")
            {
                // Reads every log field for the process in Order_No order, not only those shown in
                // the panel. A field with no control in PlaceHolder_Log gets NULL through the null
                // branches below.
                DataTable dtLog = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + ddlProcessName.SelectedValue + " ORDER BY Order_No");
                dtTemp = ((DataTable)Session["datatable"]);
                if (dtTemp != null)
                {
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // RecordId is the mapping table's real SrNo carried from the search, not
                        // the row_number position.
                        qry = qry + " UPDATE Campaign_" + ddlProcessName.SelectedValue + "_Mapping SET Disposition = '" + ddlDisposition.SelectedValue + "' WHERE SrNo = '" + dtTemp.Rows[i]["RecordId"].ToString() + "';";
                        qry = qry + " INSERT INTO Process_" + ddlProcessName.SelectedValue + "_Log (Master_Id,Phone_No,Extention_No,Agent_Name,Start_Time,Pick_Time,End_Time,CallType,CallStatus,Campaign_Id,Unique_Id,Call_Connected,Call_Count";
                        // Fixed log values: agent name from session, GETDATE() for start and end
                        // time, the new disposition as CallStatus, Call_Connected '0' and
                        // Call_Count 0. Master_Id and Campaign_Id go in unquoted.
                        string qry1 = " Values(" + dtTemp.Rows[i]["Master_Id"].ToString() + ",'" + dtTemp.Rows[i]["Phone_No"].ToString() + "',NULL,'" + Session["UserName"].ToString() + "',GETDATE(),NULL,GETDATE(),NULL,'" + ddlDisposition.SelectedValue + "'," + dtTemp.Rows[i]["Campaign_Id"].ToString() + ",NULL,'0'," + 0;
                        for (int j = 0; j < dtLog.Rows.Count; j++)
                        {
                            fieldName = dtLog.Rows[j]["Field_Name"].ToString();
                            fieldType = dtLog.Rows[j]["Field_Type"].ToString();
                            string ControlType = dtLog.Rows[j]["Control_Type"].ToString();
                            // I-Frame fields get no column or value; every other field adds a
                            // column name and a leading comma for its value.
                            if (ControlType != "I-Frame")
                            {
                                qry = qry + "," + fieldName;
                                qry1 = qry1 + ",";
                            }
                            if (ControlType == "Text Box")
                            {
                                TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(fieldName));
                                if (TextBox1 != null)
                                {
                                    // Varchar and Phone No are quoted, and Decimal goes in
                                    // unquoted only when IsDecimal accepts it; any other type or
                                    // value becomes NULL.
                                    if (fieldType == "Varchar" || fieldType == "Phone No")
                                    {
                                        qry1 = qry1 + "'" + TextBox1.Text.Replace("'", "") + "'";
                                    }
                                    else if (fieldType == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                                    {
                                        qry1 = qry1 + TextBox1.Text.Replace("'", "");
                                    }
                                    else
                                    {
                                        qry1 = qry1 + "NULL";
                                    }
                                    // The box is cleared only after the last record, so every
                                    // record's INSERT gets the same entered text first.
                                    if (i == dtTemp.Rows.Count - 1)
                                    {
                                        TextBox1.Text = string.Empty;
                                    }
                                }
                                else
                                {
                                    qry1 = qry1 + "NULL";
                                }
                            }
                            else if (ControlType == "Combo Box")
                            {
                                DropDownList1 = ((DropDownList)PlaceHolder_Log.FindControl(fieldName));
                                if (DropDownList1 != null)
                                {
                                    // The selected value is quoted; the placeholder's value is "",
                                    // so an untouched list writes an empty string, not NULL.
                                    qry1 = qry1 + "'" + DropDownList1.SelectedValue + "'";
                                }
                                else
                                {
                                    qry1 = qry1 + "NULL";
                                }
                            }

                            else if (ControlType == "List Box")
                            {
                                ListBox1 = ((ListBox)PlaceHolder_Log.FindControl(fieldName));
                                if (ListBox1 != null)
                                {
                                    qry1 = qry1 + "'" + ListBox1.SelectedValue + "'";
                                }
                                else
                                {
                                    qry1 = qry1 + "NULL";
                                }
                            }
                            else if (ControlType == "Radio Button")
                            {
                                RadioButtonList1 = ((RadioButtonList)PlaceHolder_Log.FindControl(fieldName));
                                if (RadioButtonList1 != null)
                                {
                                    qry1 = qry1 + "'" + RadioButtonList1.SelectedValue + "'";
                                }
                                else
                                {
                                    qry1 = qry1 + "NULL";
                                }
                            }
                            else if (ControlType == "Check Box")
                            {
                                CheckBox1 = ((CheckBox)PlaceHolder_Log.FindControl(fieldName));
                                if (CheckBox1 != null)
                                {
                                    // Written as 'True' or 'False'.
                                    qry1 = qry1 + "'" + CheckBox1.Checked + "'";
                                }
                                else
                                {
                                    qry1 = qry1 + "NULL";
                                }
                            }
                            else if (ControlType == "Date Time Picker")
                            {
                                TextBox1 = ((TextBox)PlaceHolder_Log.FindControl(fieldName));
                                if (TextBox1 != null)
                                {
                                    if (TextBox1.Text.Trim() != "")
                                    {
                                        // A day/month/year entry is reordered to month/day/year,
                                        // but only if IsDate accepts the text as typed; otherwise
                                        // the value is NULL.
                                        string[] str = TextBox1.Text.Split('/');
                                        if (str.GetLength(0) == 3)
                                        {
                                            string d = str[1] + "/" + str[0] + "/" + str[2];
                                            if (FunctionClassObj.IsDate(TextBox1.Text))
                                            {
                                                qry1 = qry1 + "'" + d + "'";
                                            }
                                            else
                                            {
                                                qry1 = qry1 + "NULL";
                                            }
                                        }
                                        else
                                        {
                                            qry1 = qry1 + "NULL";
                                        }
                                    }
                                    else
                                    {
                                        qry1 = qry1 + "NULL";
                                    }
                                    if (i == dtTemp.Rows.Count - 1)
                                    {
                                        TextBox1.Text = string.Empty;
                                    }
                                }
                                else
                                {
                                    qry1 = qry1 + "NULL";
                                }
                            }
                        }
                        // Closes the column list and the VALUES list, ending the record's INSERT
                        // with a semicolon.
                        qry = qry + ") " + qry1 + ");";
                    }
                    // Runs once, after all records are built: a batch longer than 1000 characters
                    // is sent here and cleared, and a shorter one is sent just below, so the whole
                    // batch goes out in one command either way.
                    if (qry.Length > 1000)
                    {
                        FunctionClassObj.ExecuteCommand(qry);
                        qry = "";
                    }
                }
                if (qry != string.Empty && qry.Length <= 1000)
                {
                    FunctionClassObj.ExecuteCommand(qry);
                }
                ShowError.Visible = true;
                // The count is the number of selected rows, not a count returned by the database.
                ErrorMessage.Text = dtTemp.Rows.Count + " Record(s) Affected Disposition set to " + ddlDisposition.SelectedValue;
                // The same summary text is passed to AddUserLog.
                AddUserLog(dtTemp.Rows.Count + " Record(s) Affected Disposition set to " + ddlDisposition.SelectedValue);
            }
            else
            {
                // Without a disposition to set, nothing is built or sent.
                ShowError.Visible = true;
                ErrorMessage.Text = "Please select Disposition to be set.";
            }
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
    }
    protected void btnInsert_Click(object sender, EventArgs e)
    {
    }
}
