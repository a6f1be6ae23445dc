/*
 * A web page that lets a signed-in user look up a phone number within a chosen process and entry,
 * show that number's newest Master row and one of its Log rows as generated form controls, and
 * save edits back. Page_Load rebuilds those controls on every request once a process, an entry and
 * a phone number are set, so btnUpdate_Click, which runs later in the same request, can find the
 * posted controls by their field names. getFields loads the rows and binds the log history grid,
 * and getTableFields lays out one label and control per field, four to a row, from per-field
 * metadata. updateTableFields reads the same controls back into one UPDATE for the process's
 * Master or Log table. Errors in each step go to ShowError and ErrorMessage instead of
 * propagating.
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
using System.Xml.Linq;
using System.Data.OleDb;

public partial class DataManagement3 : MyDataPage
{
    public DataTable dtProcess;
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtSearch;
    /// <summary>
    /// Holds every Log row for the phone number, newest first, and has four columns removed before
    /// it becomes the grid's data source.
    /// </summary>
    public DataTable logDataTemp;
   
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a UserID in session the handler returns at once, so the error panel reset, the
        // rights check and the field rebuild do not run.
        if (Session["UserID"] == null)
        {
            return;
        }

        // The error panel is hidden and emptied at the start of each request; later steps and
        // handlers in the same request turn it back on.
        ShowError.Visible = false;
        ErrorMessage.Text = String.Empty;


        try
        {
            if (!IsPostBack)
            {
                // Only on the first load: the base page's IsAuthenticatedUser gets the page file
                // name with and without extension and the user id, and receives lblAddRight,
                // lblEditRight and lblDelRight by reference.
                IsAuthenticatedUser(System.IO.Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), System.IO.Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Session["UserId"].ToString(),ref lblAddRight,ref lblEditRight,ref lblDelRight ); 
                // The process list holds only processes the user has View_Process rights for and
                // that are not closed, and it is filled only on the first load.
                FunctionClassObj.BindDropDown(ref ddlProcessName, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Session["UserID"].ToString() + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");
            }
            // The company name is appended to the page title on every request, postbacks included.
            Title = this.Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");

            // The generated field controls are rebuilt on every request whenever both ids convert
            // to a number above zero and a phone number is entered. ASP.NET restores posted values
            // only into dynamic controls that exist again with the same IDs, and Page_Load runs
            // before btnUpdate_Click, so without this rebuild updateTableFields would find no
            // controls and write NULL for each field.
            if(FunctionClassObj.StringToInt(ddlProcessName.SelectedValue.ToString()) > 0 && FunctionClassObj.StringToInt(ddlEntryName.SelectedValue.ToString()) > 0 && txtPhoneNo.Text != string.Empty)
            {

                getFields();
            }
        }

        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }

    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The placeholder item is skipped, so choosing it leaves ddlEntryName as it was.
        if (ddlProcessName.SelectedValue != "--Select--")
        {
            // Entries are listed for the selected process only.
            FunctionClassObj.BindDropDown(ref ddlEntryName, "SELECT Entry_Id,Entry_Name FROM Entry_Master WHERE Pid = " + SelectedProcessId() + " ORDER BY Entry_Name");
        }
    }

    /// <summary>
    /// The process id also names the per-process tables; for example, id 7 gives Process_7_Master
    /// and Process_7_Log.
    /// </summary>
    private int SelectedProcessId()
    {
        return FunctionClassObj.StringToInt(ddlProcessName.SelectedValue.ToString());
    }

    private int SelectedEntryId()
    {
        return FunctionClassObj.StringToInt(ddlEntryName.SelectedValue.ToString());
    }
    /// <summary>
    /// logData and masterData carry the single Log and Master rows of the current request from
    /// getFields to getTableFields. Each request is served by a new page object, so both start out
    /// null.
    /// </summary>
    private DataTable logData;
    private DataTable masterData;
    /// <summary>
    /// Set by a failed updateTableFields call, so a later call in the same request keeps the error
    /// text instead of the success message.
    /// </summary>
    private bool updateFailed;
    /// <summary>
    /// Scratch references reused for each control getTableFields creates and each lookup in
    /// updateTableFields; after a call they point only at the last such control.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;

    //$$$$$Search Panel$$$$$
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {

    }
    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {


    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {

    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {

    }
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
    }
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        // Master fields are saved first, then Log fields. Each query joins Entry_Details to the
        // field metadata on Field_Name, so updateTableFields gets Field_Name, Field_Type and
        // Control_Type for each field of the chosen entry. The last argument picks the target
        // table.
        updateTableFields(PlaceHolder_MasterEntry, FunctionClassObj.GetData("SELECT * FROM Entry_Details JOIN Process_Master ON Process_Master.Field_Name = Entry_Details.Field_Name WHERE Pid = " + SelectedProcessId() + " AND Entry_Id = " + SelectedEntryId() + " AND Entry_Type = 'Master'"), "master");
        updateTableFields(PlaceHolder_MasterEntry, FunctionClassObj.GetData("SELECT * FROM Entry_Details JOIN Process_Log ON Process_Log.Field_Name = Entry_Details.Field_Name WHERE Pid = " + SelectedProcessId() + " AND Entry_Id = " + SelectedEntryId() + " AND Entry_Type = 'Log'"), "log");
    }

    /// <summary>
    /// Loads the rows for the phone number and rebuilds both field tables and the history grid. Any
    /// exception, including one thrown inside getTableFields, ends up as the error message.
    /// </summary>
    public void getFields()
    {
        try
        {
            // Both placeholders are cleared and hidden. getTableFields shows each one again only
            // after adding its table, so an early return leaves them hidden.
            PlaceHolder_MasterEntry.Controls.Clear();
            PlaceHolder_MasterEntry.Visible = false;
            PlaceHolder_LogEntry.Controls.Clear();
            PlaceHolder_LogEntry.Visible = false;

            // Single quotes are doubled because the phone number is placed inside quoted SQL
            // literals below, so 12'3 becomes 12''3.
            string phoneNo = txtPhoneNo.Text.Replace("'", "''");

            // Only the newest Master row (highest Master_Id) for the phone number is used.
            // BranchCondition() adds its text to the WHERE clause before the ORDER BY.
            masterData = FunctionClassObj.GetData("SELECT TOP 1 * FROM Process_" + SelectedProcessId() + "_Master WHERE Phone_No = '" + phoneNo + "'" + BranchCondition() + " ORDER BY Master_Id Desc");
            if (masterData.Rows.Count > 0)
            {

                // The id is kept in a label so the Master UPDATE in updateTableFields can use it
                // on the next postback.
                lblMaster_Id.Text = masterData.Rows[0]["Master_Id"].ToString();
           
                // When the history grid has rows from an earlier lookup, the first row whose
                // SelectAll checkbox is ticked chooses the Log row to edit. Its ToolTip must hold
                // a Log_Id that long.Parse accepts.
                if(GVDetails.Rows .Count  > 0)
                { 
                for (int x = 0; x < GVDetails.Rows.Count; x++)
                {
                    CheckBox chk = (CheckBox)GVDetails.Rows[x].Cells[0].FindControl("SelectAll");

					bool Issettled = chk != null ? chk.Checked : false;
                    if (Issettled)
                    {
                        logData = FunctionClassObj.GetData("SELECT * FROM Process_" + SelectedProcessId() + "_Log WHERE Log_Id = " + long.Parse(chk.ToolTip));
						break ;
                    }
                   
                }
                // If no row was ticked, logData is still null, so the newest Log row for the phone
                // number is used instead.
                if (logData == null)
                {
                    logData = FunctionClassObj.GetData("SELECT TOP 1 * FROM Process_" + SelectedProcessId() + "_Log WHERE Phone_No = '" + phoneNo + "' ORDER BY Log_Id Desc");
                }
                }
                else
                  {
                    logData = FunctionClassObj.GetData("SELECT TOP 1 * FROM Process_" + SelectedProcessId() + "_Log WHERE Phone_No = '" + phoneNo + "' ORDER BY Log_Id Desc");
                }

                //Bind GV 
                logDataTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + SelectedProcessId() + "_Log WHERE Phone_No = '" + phoneNo + "' ORDER BY Log_Id Desc");

                // A Master row with no Log row stops here: the message is shown, the grid is not
                // rebound and neither field table is built.
                if (logData.Rows.Count > 0)
                {
                    lblLog_Id.Text = logData.Rows[0]["Log_Id"].ToString();
                } else {ErrorMessage.Text = "  No Record Found : Invalid Phone No"; ShowError.Visible = true; return;}


                // The four columns are dropped from the grid's copy only;
                // DataColumnCollection.Remove throws if any of them is missing.
                logDataTemp.Columns.Remove("Master_Id");
                logDataTemp.Columns.Remove("Extention_No");
                logDataTemp.Columns.Remove("Unique_Id");
                logDataTemp.Columns.Remove("Campaign_Id");
                GVDetails.DataSource = logDataTemp;
                GVDetails.DataBind();

                // Master fields use Process_Master metadata and masterData's row, and Log fields
                // use Process_Log metadata and logData's row; both rows are known to exist at this
                // point.
                getTableFields(PlaceHolder_MasterEntry, FunctionClassObj.GetData("SELECT * FROM Entry_Details WHERE Entry_Id = " + SelectedEntryId() + " AND Entry_Type = 'Master'"), "Process_Master", masterData);
                getTableFields(PlaceHolder_LogEntry, FunctionClassObj.GetData("SELECT * FROM Entry_Details WHERE Entry_Id = " + SelectedEntryId() + " AND Entry_Type = 'Log'"), "Process_Log", logData);

            }
            else
            {
                // With no Master row, the grid shows the Log rows whose Master_Id is 0 and the
                // message is set, while the placeholders stay hidden.
                logDataTemp = FunctionClassObj.GetData("SELECT * FROM Process_" + SelectedProcessId() + "_Log WHERE Master_Id = 0 ORDER BY Log_Id Desc");
                GVDetails.DataSource = logDataTemp;
                GVDetails.DataBind();

                ErrorMessage.Text = " : No Log Found :"; ShowError.Visible = true; return;
                
            }
        }
        catch (Exception ex)
        {   

            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;

        }
    }

    /// <summary>
    /// Builds a Table of label rows and control rows, four fields per pair, with one control per
    /// row of paraDt1. Each control takes the field name as its ID so updateTableFields can find it
    /// again, and its value comes from row 0 of data.
    /// </summary>
    public void getTableFields(PlaceHolder paraPlaceholder, DataTable paraDt1, string tableName, DataTable data)
    {
        DataTable paraDt = new DataTable();

        int NumberOfColumns = 4;
        int RowsStart = 0;
        int RowsEnds = 4;

        Table NameValueTable = new Table();
        NameValueTable.HorizontalAlign = HorizontalAlign.Center;
        NameValueTable.CellPadding = 1;
        NameValueTable.CellSpacing = 0;
        NameValueTable.BorderWidth = 0;

        TableRow tableRow;
        TableRow tableRow1;
        TableCell tableCell;

        // loopTill is the number of row pairs: quotient plus remainder. For 5 fields it is 5/4 +
        // 5%4 = 2; the first pass covers fields 0 to 3, RowsEnds is then clamped to 5, and the
        // second pass shows field 4.
        int loopTill = (paraDt1.Rows.Count / NumberOfColumns) + (paraDt1.Rows.Count % NumberOfColumns);

        // With three or fewer fields, the first pass ends at the field count instead of 4.
        if (paraDt1.Rows.Count <= 3) { RowsEnds = paraDt1.Rows.Count; }

        for (int i = 0; i < loopTill; i++)
        {

            // tableRow1 holds the labels and tableRow the controls; tableRow1 is added first so
            // each label sits above its control.
            tableRow = new TableRow();
            tableRow1 = new TableRow();

            for (int j = RowsStart; j < RowsEnds; j++)
            {

                // Field metadata is read from the table named by tableName, matched on process id
                // and field name. Rows[0] below throws if nothing matches, and the exception
                // reaches the catch in getFields.
                paraDt = FunctionClassObj.GetData("SELECT * FROM " + tableName + " WHERE PId = " + SelectedProcessId() + " AND Field_Name = '" + paraDt1.Rows[j]["Field_Name"].ToString().Replace("'", "''") + "'");


                string label_Name = paraDt.Rows[0]["Field_Description"].ToString();
                string ControlName = paraDt.Rows[0]["Field_Name"].ToString();
                string ControlType = paraDt.Rows[0]["Control_Type"].ToString();
                int Width = FunctionClassObj.StringToInt(paraDt.Rows[0]["Control_Width"].ToString());
                int Lines = FunctionClassObj.StringToInt(paraDt.Rows[0]["Control_Lines"].ToString());
                // Convert.ToBoolean on a string accepts only True or False in any case, so any
                // other stored text throws here.
                bool User_Editable = System.Convert.ToBoolean(paraDt.Rows[0]["User_Editable"].ToString());
                string Default_Value = paraDt.Rows[0]["Default_Value"].ToString();
                string Combo_Value = paraDt.Rows[0]["Combo_Value"].ToString();
                string field_Type = paraDt.Rows[0]["Field_Type"].ToString();
                int field_Length = FunctionClassObj.StringToInt(paraDt.Rows[0]["Field_Length"].ToString());
                bool ByOtherDb = System.Convert.ToBoolean(paraDt.Rows[0]["By_Other_DB"]);

                //Control_Type, varchar, tinyint, smallint, int, date, datetime, decimal

                tableCell = new TableCell();
                tableCell.Text = label_Name + "   :";
                tableCell.Font.Bold = true;
                tableCell.HorizontalAlign = HorizontalAlign.Left ;
                tableRow1.Cells.Add(tableCell);
                tableCell = new TableCell();
                tableCell.HorizontalAlign = HorizontalAlign.Left;


                // Control_Type decides which control is built; a type that matches no branch
                // leaves an empty cell under its label.
                if (ControlType == "Text Box")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = ControlName;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    // MaxLength is the Field_Length from metadata and limits how much text the
                    // browser accepts.
                    TextBox1.MaxLength = field_Length;

                    if (data.Rows.Count > 0)
                    {
                        // The stored value is read from the column named like the field, so the
                        // data row must have such a column.
                        TextBox1.Text = data.Rows[0][ControlName].ToString();
                    }
                    tableCell.Controls.Add(TextBox1);

                }
                else if (ControlType == "Combo Box")
                {
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = ControlName;
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.Solid;
                    DropDownList1.BorderWidth = 1;
                    // Combo and list boxes read data.Rows[0] without a count check; getFields
                    // calls here only after confirming the row exists.
                    string CompareValue = data.Rows[0][ControlName].ToString().Trim();
                    bool available = false;



                    // With By_Other_DB set, Combo_Value is a query handed to BindDropDown rather
                    // than a list of values.
                    if (ByOtherDb)
                    {

                        FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Value);
                        DropDownList1.SelectedValue = CompareValue;
                        // If the bound list does not report the stored value as selected, a
                        // non-empty value is appended as an extra item and selected, so a value
                        // missing from the lookup still shows.
                        if (DropDownList1.SelectedValue == CompareValue)
                        {
                            available = true;
                        }
                        else
                        {
                            if (CompareValue != "" && available != true)
                            {
                                DropDownList1.Items.Add(CompareValue.Trim());
                                available = true;
                                DropDownList1.SelectedValue = CompareValue.Trim();
                            }
                        }
                    }

                    else
                    {
                        // Otherwise Combo_Value is a comma-separated list. Items are added trimmed
                        // after a --Select-- item with an empty value, so "A, B" gives --Select--,
                        // A, B.
                        string[] ComboValue = Combo_Value.Split(',');
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";

                        foreach (string cb in ComboValue)
                            DropDownList1.Items.Add(cb.Trim());

                        // The stored value is compared with the untrimmed pieces, and a match
                        // selects it.
                        foreach (string cb in ComboValue)
                            if (CompareValue == cb)
                            {
                                DropDownList1.SelectedValue = CompareValue;
                                available = true;
                                break;

                            }
                        if (CompareValue != "" && available != true)
                        {
                            DropDownList1.Items.Add(CompareValue.Trim());
                            available = true;
                            DropDownList1.SelectedValue = CompareValue.Trim();
                        }
                    }

                    // available stays false only when the stored value is empty, because every
                    // non-empty value is either matched or appended above.
                    if (!available)
                    {
                        tableCell.Text = CompareValue;
                    }
                    tableCell.Controls.Add(DropDownList1);
                }
                else if (ControlType == "List Box")
                {
                    ListBox1 = new ListBox();
                    ListBox1.ID = ControlName;
                    ListBox1.Style["Position"] = "Static";
                    ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    ListBox1.BorderStyle = BorderStyle.Solid;
                    ListBox1.BorderWidth = 1;
                    string CompareValue = data.Rows[0][ControlName].ToString().Trim();

                    bool available = false;

                    if (ByOtherDb)
                    {

                        FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                        ListBox1.SelectedValue = CompareValue;
                        if (ListBox1.SelectedValue == CompareValue)
                        {
                            available = true;
                        }
                        else
                        {
                            if (CompareValue != "" && available != true)
                            {
                                ListBox1.Items.Add(CompareValue.Trim());
                                available = true;
                                ListBox1.SelectedValue = CompareValue.Trim();
                            }
                        }
                    }

                    else
                    {
                        // Unlike the combo box, list items are not trimmed and get no --Select--
                        // item in front.
                        string[] ComboValue = Combo_Value.Split(',');

                        foreach (string cb in ComboValue)
                            ListBox1.Items.Add(cb);

                        foreach (string cb in ComboValue)
                            if (CompareValue == cb)
                            {
                                ListBox1.SelectedValue = CompareValue;
                                available = true;
                                break;

                            }
                        if (CompareValue != "" && available != true)
                        {
                            ListBox1.Items.Add(CompareValue.Trim());
                            available = true;
                            ListBox1.SelectedValue = CompareValue.Trim();
                        }
                    }



                    tableCell.Controls.Add(ListBox1);
                }
                else if (ControlType == "Radio Button")
                {
                    RadioButtonList1 = new RadioButtonList();
                    RadioButtonList1.ID = ControlName;
                    RadioButtonList1.Style["Position"] = "Static";
                    RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                    RadioButtonList1.BorderStyle = BorderStyle.Solid;
                    RadioButtonList1.BorderWidth = 1;
                    string[] ComboValue = Combo_Value.Split(',');

                    foreach (string rb in ComboValue)
                        RadioButtonList1.Items.Add(rb);

                    // The first option is preselected so the list always has a selection; Split
                    // returns at least one piece, so Items[0] exists. A stored value equal to one
                    // of the pieces then takes its place.
                    RadioButtonList1.Items[0].Selected = true;
                    string CompareValue = "";

                    if (data.Rows.Count > 0)
                    {
                        CompareValue = data.Rows[0][ControlName].ToString();
                    }

                    foreach (string cb in ComboValue)
                        if (CompareValue == cb)
                        {
                            RadioButtonList1.SelectedValue = CompareValue;
                            break;

                        }
                    tableCell.Controls.Add(RadioButtonList1);


                }
                else if (ControlType == "Check Box")
                {
                    CheckBox1 = new CheckBox();
                    CheckBox1.ID = ControlName;
                    CheckBox1.Style["Position"] = "Static";
                    if (data.Rows.Count > 0)
                    {
                        // The stored text must be True or False; an empty value throws, and
                        // getFields shows the error.
                        CheckBox1.Checked = System.Convert.ToBoolean(data.Rows[0][ControlName].ToString());
                    }
                    tableCell.Controls.Add(CheckBox1);

                }
                else if (ControlType == "Date Time Picker")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = ControlName;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    // Ten characters fit a two-digit day, a two-digit month, a four-digit year and
                    // two slashes.
                    TextBox1.MaxLength = 10;
                    string tempDate = "";
                    string[] tempDate1 = new string[3];
                    if (data.Rows.Count > 0)
                    {
                        if (data.Rows[0][ControlName].ToString() == "")
                        {
                            TextBox1.Text = "";
                        }
                        else
                        {
                            // The stored value's text is cut to its first 10 characters, so
                            // shorter text makes Substring throw, and then cut at the first space.
                            // The first two slash-separated parts are swapped and the third kept,
                            // so text ordered m/d/y is shown as d/m/y, matching the extender's
                            // dd/MM/yyyy format.
                            tempDate = data.Rows[0][ControlName].ToString().Substring(0, 10);
                            if (tempDate.IndexOf(' ') > 0)
                            {
                                tempDate = tempDate.Substring(0, tempDate.IndexOf(' '));
                            }
                            tempDate1 = tempDate.Split('/');
                            TextBox1.Text = tempDate1[1] + "/" + tempDate1[0] + "/" + tempDate1[2];
                        }
                    }
                    tableCell.Controls.Add(TextBox1);

                    // Calender Extender 

                    AjaxControlToolkit.CalendarExtender CalendarExtender;
                    CalendarExtender = new AjaxControlToolkit.CalendarExtender();
                    CalendarExtender.ID = "Calender_" + ControlName;
                    // The extender targets the text box by its ID. It is switched on and then off
                    // again, so it ends up disabled, and it is added to UpdatePanel1 rather than
                    // to the cell.
                    CalendarExtender.Enabled = true;
                    CalendarExtender.Enabled = false; ;
                    CalendarExtender.Format = "dd/MM/yyyy";
                    CalendarExtender.TargetControlID = ControlName;
                    UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender);

                }
                tableRow.Cells.Add(tableCell);
            }
            NameValueTable.Rows.Add(tableRow1);
            NameValueTable.Rows.Add(tableRow);

            // The window moves on by four fields, and RowsEnds is clamped to the field count so
            // the last pass stops at the final field.
            RowsStart = RowsStart + NumberOfColumns;

            if (RowsEnds + NumberOfColumns <= paraDt1.Rows.Count)
            { RowsEnds = RowsEnds + NumberOfColumns; }
            else
            { RowsEnds = paraDt1.Rows.Count; }

        }
        // The finished table is added in one step and the placeholder shown again.
        paraPlaceholder.Controls.Add(NameValueTable);
        paraPlaceholder.Visible = true;
    }

    /// <summary>
    /// Finds each field's control in paraPlaceholder by Field_Name, builds a comma-separated SET
    /// list from their values, and then runs one UPDATE against the Master or Log table of the
    /// selected process.
    /// </summary>
    public void updateTableFields(PlaceHolder paraPlaceholder, DataTable paraDt, string tableName)
    {
        try
        {
            string mystr = "";
            for (int fp = 0; fp < paraDt.Rows.Count; fp++)
            {
                string ControlName = paraDt.Rows[fp]["Field_Name"].ToString();
                string ControlType = paraDt.Rows[fp]["Field_Type"].ToString();
                string ctrltype = paraDt.Rows[fp]["Control_Type"].ToString();

                // A comma goes before each field after the first, except before I-Frame fields,
                // which add no assignment of their own.
                if (mystr != "") { if(ctrltype !="I-Frame"){ mystr = mystr + ","; }}

                if (ctrltype == "Text Box")
                {
                    TextBox1 = paraPlaceholder.FindControl(ControlName) as TextBox;

                    if (TextBox1 != null)
                    {
                        
                        // Varchar and Phone No values are quoted with single quotes removed.
                        // Decimal values that IsDecimal accepts go in unquoted, other non-empty
                        // types are quoted with quotes doubled, and everything else becomes NULL.
                        // For example, a Decimal box holding 12.5 gives Field = 12.5, and an empty
                        // one gives Field = NULL.
                        if (ControlType == "Varchar" || ControlType == "Phone No" )
                        {  
                            mystr = mystr + ControlName + " = '" + TextBox1.Text.Replace("'", "") + "'";
                        }
                        else if (ControlType == "Decimal" && FunctionClassObj.IsDecimal(TextBox1.Text.Replace("'", "")))
                        {
                            mystr = mystr + ControlName + " = " + TextBox1.Text.Replace("'", "");
                        }
                        else if (ControlType != "Decimal" && TextBox1.Text.Trim() != "") { mystr = mystr + ControlName + " = '" + TextBox1.Text.Replace("'", "''") + "'"; }
                        else {mystr = mystr + ControlName + " = NULL";}
                        // Each box is emptied after its value is taken.
                        TextBox1.Text = String.Empty;
                    }else { mystr = mystr + ControlName + " = NULL"; }
                }
                else if (ctrltype == "Combo Box")
                {
                    DropDownList1 = paraPlaceholder.FindControl(ControlName) as DropDownList;
                    if (DropDownList1 != null)
                    {
                        // Combo and list boxes store SelectedValue with quotes doubled, then clear
                        // their selection.
                        mystr = mystr + ControlName + " = '" + DropDownList1.SelectedValue.Replace("'", "''") + "'";
                        DropDownList1.ClearSelection();
                    }else { mystr = mystr + ControlName + " = NULL"; }
                }
                else if (ctrltype == "List Box")
                {
                    ListBox1 = paraPlaceholder.FindControl(ControlName) as ListBox;
                    if (ListBox1 != null)
                    {
                        mystr = mystr + ControlName + " = '" + ListBox1.SelectedValue.Replace("'", "''") + "'";
                        ListBox1.ClearSelection();
                    }else { mystr = mystr + ControlName + " = NULL"; }
                }
                else if (ctrltype == "Radio Button")
                {
                    RadioButtonList1 = paraPlaceholder.FindControl(ControlName) as RadioButtonList;
                    if (RadioButtonList1 != null)
                    {
                        mystr = mystr + ControlName + " = '" + RadioButtonList1.SelectedValue.Replace("'", "''") + "'";
                    }else  { mystr = mystr + ControlName + " = NULL"; }
                }
                else if (ctrltype == "Check Box")
                {
                    CheckBox1 = paraPlaceholder.FindControl(ControlName) as CheckBox;
                    if (CheckBox1 != null)
                    {
                        // Checked is written as its string form, True or False, inside quotes.
                        mystr = mystr + ControlName + " = '" + CheckBox1.Checked + "'";
                    }else  { mystr = mystr + ControlName + " = NULL"; }
                }
                else if (ctrltype == "Date Time Picker")
                {
                    TextBox1 = paraPlaceholder.FindControl(ControlName) as TextBox;
                    if (TextBox1 != null)
                    {
                        if (TextBox1.Text.Trim() != "")
                        {
                            string[] tempDate;
                            tempDate = TextBox1.Text.Split('/');
                            // Only text with exactly three slash-separated parts that IsDate
                            // accepts is written, after ConvertMdy; anything else becomes NULL.
                            // The box is cleared whenever it held text.
                            if (tempDate.GetLength(0) == 3)
                            {
                                if (FunctionClassObj.IsDate(TextBox1.Text))
                                {
                                    mystr = mystr + ControlName + " = '" + FunctionClassObj.ConvertMdy(TextBox1.Text) + "'";
                                }else { mystr = mystr + ControlName + " = NULL"; }
                            }else { mystr = mystr + ControlName + " = NULL"; }
                            TextBox1.Text = String.Empty;
                        }else { mystr = mystr + ControlName + " = NULL"; }
                    }else { mystr = mystr + ControlName + " = NULL"; }
                }
            }
            // If no field produced an assignment, no UPDATE runs.
            if (mystr != "")
            {
                // Any tag other than master targets the Log table by lblLog_Id. long.Parse throws
                // on an empty or non-numeric label, and the catch reports it.
                if (tableName != "master")
                {
                    mystr = "UPDATE Process_" + SelectedProcessId() + "_Log SET " + mystr + " WHERE Log_Id = " + long.Parse(lblLog_Id.Text);
                }
                else
                {
                    mystr = "UPDATE Process_" + SelectedProcessId() + "_Master SET " + mystr + " WHERE Master_Id = " + long.Parse(lblMaster_Id.Text);
                }
                FunctionClassObj.ExecuteCommand(mystr);

            }
			DataTable dtSearch;
			// WHERE 1 = 0 returns the columns with no rows, so binding the result empties the
			// history grid.
			dtSearch = FunctionClassObj.GetData("SELECT * FROM Campaign_"+SelectedProcessId()+"_Mapping WHERE 1 = 0 ");
            GVDetails.DataSource = dtSearch;
            GVDetails.DataBind();

            // The phone number is cleared, so the next Page_Load skips getFields until a new
            // number is entered.
            this.txtPhoneNo.Text = String.Empty;
            txtPhoneNo.Focus();
            ShowError.Visible = true;
            // updateFailed keeps an earlier pass's error visible; the panel is shown either way.
            if (!updateFailed) ErrorMessage.Text = " Records Updated Sucessfully !!";
        }
        catch (Exception ex)
        {
            // The failure is flagged so the other pass in btnUpdate_Click does not overwrite this
            // error with the success text.
            updateFailed = true;
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
}
