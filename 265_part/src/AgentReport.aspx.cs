/*
 * Builds a search form for an agent's call-log reports and turns the form's state into one SQL
 * string, which a separate preview page runs. Page_Load reads the process id from session, derives
 * the per-process table names and rebuilds the dynamic filter controls through GetTableFields on
 * every request. It binds the fixed dropdowns and the field checklist only on the first load.
 * DropDownList1_SelectedIndexChanged refills dependent controls when a cascading combo changes,
 * and it leaves the chosen value in ViewState for the next rebuild. imgBtnSearch_Click assembles
 * the SELECT list, joins and WHERE fragments, stores the text in Session["searchQuery"] and
 * registers a script that opens the preview window. The handlers use the fields Page_Load fills
 * (pid, table names, dtProcessMaster, dtProcessLog), so they depend on it having run earlier in
 * the same request with an agent in session.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Drawing;
using System.Data.OleDb;
using AjaxControlToolkit;
using System.Text.RegularExpressions;
/// <summary>
/// Code-behind for the agent report page. All per-request state sits in the fields below and is
/// rebuilt from session and database in Page_Load, because instance fields of a page do not survive
/// between requests.
/// </summary>
public class AgentReport : System.Web.UI.Page
{
    /// <summary>
    /// Database name from the sDatabaseName app setting, already wrapped in square brackets so it
    /// can go straight into three-part names such as [name].dbo.Campaign_Master in the joins built
    /// by imgBtnSearch_Click. The initializer runs when the page object is created, so if the
    /// setting is missing, ToString throws before Page_Load is reached.
    /// </summary>
    private string sDatabaseName = "[" + System.Configuration.ConfigurationManager.AppSettings["sDatabaseName"].ToString() + "]";

    /// <summary>
    /// Helper instance that runs every query, scalar lookup and list binding in this page.
    /// </summary>
    public FunciotnClass FunciotnClassObj = new FunciotnClass();

    /// <summary>
    /// Controls declared in the page markup; each field name must match a markup ID for ASP.NET to
    /// connect the field to its control.
    /// </summary>
    protected Label lblProcessName;
    protected DropDownList Report_Name;
    protected DropDownList Campaign_Name;
    protected DropDownList Agent_Name;
    protected DropDownList Disposition;
    protected TextBox Start_Time;
    protected DropDownList start_timeHr;
    protected DropDownList starttimeMm;
    protected TextBox End_Time;
    protected CalendarExtender End_Time_CalendarExtender;
    protected DropDownList end_timeHr;
    protected DropDownList end_timeMm;
    protected TextBox Extention_No;
    protected DropDownList Sub_Disposition;
    protected RadioButtonList RbtCallType;
    protected RadioButtonList rbDisposed;
    protected Label lbghtest;
    /// <summary>
    /// Holds the text "True" or "False", which Report_Name_SelectedIndexChanged copies from the
    /// report's By_Master_Fields flag. imgBtnSearch_Click compares this text to choose between
    /// master-driven and log-driven joins.
    /// </summary>
    protected Label lblByMasterField;
    protected PlaceHolder PlaceHolder_Master;
    protected PlaceHolder PlaceHolder_Log;
    /// <summary>
    /// Its text is the process's Hide_Phone_No flag as "True" or "False". GetTableFields and
    /// imgBtnSearch_Click parse it with Convert.ToBoolean to switch between the Master_ID input and
    /// the Phone_No input.
    /// </summary>
    protected Label Hide_Phone_No;
    /// <summary>
    /// Checked from the process's Mask_email_Id flag. When it is checked, fields whose Field_Type
    /// is email are left out of the All, Master and Log column lists.
    /// </summary>
    protected CheckBox Mask_Email_Id;
    protected CheckBoxList rdoReportFields;
    protected RadioButtonList rdoReportOption;
    protected RadioButtonList RdBtnSearchType;
    protected TextBox txtRecordPerPage;
    protected ImageButton imgBtnSearch;
    /// <summary>
    /// Carries the process's Agent_CallLog_Report_Days value. A positive number limits searches to
    /// calls whose Start_Time falls within that many days of the server date.
    /// </summary>
    protected Label Agent_CallLog_Report_Days;
    protected Label lblMessage;
    protected CalendarExtender CalendarExtender1;
    protected UpdatePanel UpdatePanel1;
    protected ScriptManagerProxy ScriptManagerProxy1;

    /// <summary>
    /// The process row, its master-field and log-field definitions, the report-detail rows of a
    /// search, and a scratch table; all are refilled on each request.
    /// </summary>
    public DataTable dtProcess;
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtSearch;
    public DataTable dtTemp;
    /// <summary>
    /// Scratch references that GetTableFields reassigns for each control it creates, so after a
    /// build each one points at the last control of its kind. The cascade handler also reassigns
    /// DropDownList1.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label label1;

    /// <summary>
    /// Set in Page_Load only when an agent name is in session. The four table names follow the
    /// pattern Process_{pid}_Master and the like, and all SQL built later uses them.
    /// </summary>
    int pid;
    string AgentName, tableMaster, tableLog, tableCampaign, tableFileMaster;

    /// <summary>
    /// Runs on every request, including postbacks, because the dynamic filter controls must be
    /// created again each time for their posted values and events to be restored. Only the dropdown
    /// and checklist binding is limited to the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Label text is kept in view state, so a message from an earlier postback is cleared at
        // the start of each request.
        lblMessage.Text = "";
        // All process-dependent setup is skipped when no agent is in session. The first-load block
        // below still runs in that case.
        if (Session["Agent_Name"] != null)
        {
            // Row 0 is read without a count check, so a process row must exist for the session
            // pid. ISNULL makes the two flags default to 0 when they are unset.
            DataTable dtHide = FunciotnClassObj.GetData("SELECT ISNULL(Hide_Phone_No,0)Hide_Phone_No,ISNULL(Mask_email_Id,0)Mask_email_Id,Agent_Play_Recording,Agent_CallLog_Report_Days FROM Process WHERE Pid=" + Session["pid"].ToString());
            // ToString turns a bit column into "True" or "False", so the test compares text. When
            // recording playback is off, the third report option is hidden with CSS but stays in
            // the list.
            if (dtHide.Rows[0]["Agent_Play_Recording"].ToString() == "False")
            {
                rdoReportOption.Items[2].Attributes.Add("style", "display:none");
            }
            Agent_CallLog_Report_Days.Text = dtHide.Rows[0]["Agent_CallLog_Report_Days"].ToString();

            Hide_Phone_No.Text = dtHide.Rows[0]["Hide_Phone_No"].ToString();
            Mask_Email_Id.Checked = Convert.ToBoolean(dtHide.Rows[0]["Mask_email_id"].ToString());
            AgentName = Session["Agent_Name"].ToString();
            pid = FunciotnClassObj.StringToInt(Session["pid"].ToString());
            // For example, a pid of 12 gives Process_12_Master, Process_12_Log,
            // Campaign_12_Mapping and File_12_Master.
            tableMaster = "Process_" + pid + "_Master";
            tableLog = "Process_" + pid + "_Log";
            tableCampaign = "Campaign_" + pid + "_Mapping";
            tableFileMaster = "File_" + pid + "_Master";

            dtProcess = FunciotnClassObj.GetData("SELECT * FROM PROCESS WHERE Pid = " + pid);
            if (dtProcess.Rows.Count > 0)
            {
                Session["Process_Name"] = dtProcess.Rows[0]["Process_Name"].ToString();
                // Only definitions usable as filters are loaded: I-Frame and Html Editor field
                // types are excluded, as are label, radio, check-box and hyperlink controls. The
                // same two tables later drive both the filter grid and the column lists of the
                // search.
                dtProcessMaster = FunciotnClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + pid + " AND  Field_Type NOT IN('I-Frame','Html Editor') AND Control_Type NOT IN('Label','Radio Button','Check Box','Hyper Link')");
                dtProcessLog = FunciotnClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + pid + " AND Field_Type NOT IN('I-Frame','Html Editor') AND Control_Type NOT IN('Label','Radio Button','Check Box','Hyper Link')");

                // no_of_master_column and no_of_log_column set how many fields sit side by side in
                // each grid row. The master grid also gets the phone or master-id input as its
                // first cell.
                GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunciotnClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunciotnClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
                GetTableFields(dtProcessLog, PlaceHolder_Log, "Log", FunciotnClassObj.StringToInt(dtProcess.Rows[0]["no_of_log_column"].ToString()), FunciotnClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
            }
            else
            {
                // Returning here skips the first-load binding, so the dropdowns stay empty when
                // the process row is missing.
                lblMessage.Text = "Process Not Found !! ";
                return;
            }
        }
        // First load only: later postbacks keep these items through view state, and binding them
        // again would discard the user's selections.
        if (!IsPostBack)
        {
            // Sets the start date to today as dd/MM/yyyy. imgBtnSearch_Click splits this
            // day/month/year order on '/' when it builds the time filter.
            Start_Time.Text = System.DateTime.Now.ToString("dd/MM/yyyy");
            // Lists only the agent reports granted to this agent for this process, ordered by
            // name.
            FunciotnClassObj.BindDropDown(ref Report_Name, "SELECT Report_Master.Report_Id,Report_Name FROM Report_Master JOIN Report_Rights_Agent ON Report_Rights_Agent.Report_Id = Report_Master.Report_Id WHERE isAgentReport = 1 AND Pid = " + Session["pid"].ToString() + " AND Agent_Name = '" + AgentName + "' ORDER BY Report_Name");
            FunciotnClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master ORDER BY Agent_Name");

            FunciotnClassObj.BindDropDown(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master ORDER BY Campaign_Name");

            // Preselects the campaign stored in session. Session["CampaignId"] must be set,
            // because ToString is called on it directly.
            FunciotnClassObj.SelectValue(ref Campaign_Name, Session["CampaignId"].ToString());

            // Agents whose Show_All_Process_Call is false are fixed to their own name in the agent
            // filter and cannot change it. The scalar text must parse as a Boolean.
            if (!Convert.ToBoolean(FunciotnClassObj.ExecuteScalarString("SELECT Show_All_Process_Call FROM Admin_Agent_Master WHERE Agent_Name = '" + AgentName + "'")))
            {
                Agent_Name.SelectedValue = AgentName;
                Agent_Name.Enabled = false;
            }
            FunciotnClassObj.BindDropDown(ref Disposition, "SELECT Call_Status,Call_Status CallStatus FROM CallStatus WHERE pid = " + Session["pid"].ToString());
            // Trims the field checklist back to 13 items by removing the item at index 12 again
            // and again, so the first twelve items and the last item remain. With 15 items, the
            // items at 12 and 13 are removed and the old 15th moves to index 12. Process fields
            // are appended after this.
            while (rdoReportFields.Items.Count > 13)
            {
                rdoReportFields.Items.Remove(rdoReportFields.Items[12]);
            }
            // Each master field becomes a checklist item whose value is a ready SQL select
            // fragment. Date Time fields are wrapped in CONVERT style 13 with the field name as
            // alias; other fields are just the bracketed name. imgBtnSearch_Click pastes these
            // values into the SELECT list unchanged.
            for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
            {
                ListItem li;
                if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date Time")
                {
                    li = new ListItem(dtProcessMaster.Rows[i]["Field_Description"].ToString(), " CONVERT(Varchar,[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],13) AS " + dtProcessMaster.Rows[i]["Field_Name"].ToString());
                }
                else
                {
                    li = new ListItem(dtProcessMaster.Rows[i]["Field_Description"].ToString(), "[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]");
                }
                rdoReportFields.Items.Add(li);
            }
            // Log fields are appended after the master fields in the same form, so the item order
            // is fixed items, then master fields, then log fields.
            for (int i = 0; i < dtProcessLog.Rows.Count; i++)
            {
                ListItem li;
                if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Date Time")
                {
                    li = new ListItem(dtProcessLog.Rows[i]["Field_Description"].ToString(), " CONVERT(Varchar,[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "],13) AS " + dtProcessLog.Rows[i]["Field_Name"].ToString());
                }
                else
                {
                    li = new ListItem(dtProcessLog.Rows[i]["Field_Description"].ToString(), "[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]");
                }
                rdoReportFields.Items.Add(li);
            }
        }
        // Appends the company name from the first Company_Setup row to the page title on every
        // request.
        this.Title += " " + FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }
    // Method to create Dynamic Table from Database table details

    public void GetTableFields( DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l,int Font_Size)
    {
        // Lays out the fields of paraDt as a table with l field cells per row, each row preceded
        // by a caption row of field descriptions. MasterColStart and MasterColEnd form a sliding
        // window of row indexes in paraDt. Index -1 stands for the extra phone or master-id cell
        // that only the master grid has. l must be positive, because the method divides by it.
        int MasterColStart = 0;
        int MasterColEnd = l;
        Table MyTable = new Table();
        MyTable.HorizontalAlign = HorizontalAlign.Left;
        MyTable.CellPadding = 1;
        MyTable.CellSpacing = 0;
        MyTable.BorderWidth = 0;
        TableRow MyTableRow;
        TableRow MyTableCaptionRow;
        TableCell MyTableCell;
        // The row count is the field count divided by l, rounded up: 7 fields with l = 3 give 2
        // remainder 1, so 3 rows.
        int rows = paraDt.Rows.Count / l;
        if (paraDt.Rows.Count % l != 0) //Number of Fields for Tables in Dynamic generation
        {
            rows++;
        }
        // The master grid starts its window at -1 and ends it one short, which leaves room for the
        // phone cell in the first row, and it adds one row for the shifted fields. With 7 fields
        // and l = 3 the rows hold phone,0,1 then 2,3,4 then 5,6. The fourth row stays empty
        // because the end index is clamped to the field count.
        if (tableType == "Master")
        {
            MasterColStart = -1;
            MasterColEnd--;
            rows++;
        }
        // Each pass fills one caption row and one control row, then slides the window forward by
        // l.
        for (int j = 0; j < rows; j++)
        {
            MyTableRow = new TableRow();
            MyTableCaptionRow = new TableRow();
            // Now Create Dynanmically Cells 
            for (int i = MasterColStart; i < MasterColEnd; i++)
            {
                // Index -1 is the phone or master-id cell. Its caption and textbox ID follow
                // Hide_Phone_No, and imgBtnSearch_Click finds the box by that ID to add an
                // exact-match filter.
                if (i == -1)
                {
                    MyTableCell = new TableCell();
                    if (Convert.ToBoolean(Hide_Phone_No.Text))
                        MyTableCell.Text = "Master Id :";
                    else
                        MyTableCell.Text = "Phone No :";

                    MyTableCell.Font.Bold = true;
                    MyTableCell.Font.Size = (FontUnit)Font_Size;
                    MyTableCell.HorizontalAlign = HorizontalAlign.Left;
                    MyTableCaptionRow.Cells.Add(MyTableCell);
                    MyTableCell = new TableCell();
                    MyTableCell.HorizontalAlign = HorizontalAlign.Left;
                    MyTableCell.VerticalAlign = VerticalAlign.Top;

                    TextBox1 = new TextBox();
                    if (Convert.ToBoolean(Hide_Phone_No.Text))
                        TextBox1.ID = "Master_ID";
                    else
                        TextBox1.ID = "Phone_No";

                    TextBox1.Style["Position"] = "Static";//Added as it is not working in Chrome
                    TextBox1.BorderColor = Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = (FontUnit)Font_Size;
                    MyTableRow.Cells.Add(MyTableCell);
                    MyTableCell.Controls.Add(TextBox1);
                }
                else
                {
                    // Per-field settings from the definition row. Width and line count go through
                    // StringToInt. By_Other_DB goes through Convert.ToBoolean, so it must hold a
                    // Boolean value and not DBNull.
                    string descrption = paraDt.Rows[i]["Field_Description"].ToString();
                    string name = paraDt.Rows[i]["Field_Name"].ToString();
                    string type = paraDt.Rows[i]["Control_Type"].ToString();
                    int width = FunciotnClassObj.StringToInt(paraDt.Rows[i]["Control_Width"].ToString());
                    int rows1 = FunciotnClassObj.StringToInt(paraDt.Rows[i]["Control_Lines"].ToString());
                    string defalut = paraDt.Rows[i]["Default_Value"].ToString();
                    string comboVal = paraDt.Rows[i]["Combo_Value"].ToString();
                    string Field_Type = paraDt.Rows[i]["Field_Type"].ToString();
                    bool By_Other_DB = Convert.ToBoolean(paraDt.Rows[i]["By_Other_DB"]);

                    MyTableCell = new TableCell();
                    // The caption cell goes into the caption row; the input cell built next goes
                    // into the control row at the same column.
                    MyTableCell.Text = descrption + ":";
                    MyTableCell.Font.Bold = true;
                    MyTableCell.Font.Size = (FontUnit)Font_Size;
                    MyTableCell.HorizontalAlign = HorizontalAlign.Left;
                    MyTableCell.VerticalAlign = VerticalAlign.Top;
                    MyTableCaptionRow.Cells.Add(MyTableCell);
                    MyTableCell = new TableCell();
                    MyTableCell.HorizontalAlign = HorizontalAlign.Left;
                    MyTableCell.VerticalAlign = VerticalAlign.Top;
                    // Field_Type is tested before Control_Type, so a Decimal field always gets a
                    // From/To pair, whatever control it is configured with. The search reads the
                    // pair as a numeric range.
                    if (Field_Type == "Decimal")
                    {
                        TextBox1 = new TextBox();
                        // The IDs From_<name> and To_<name> are the keys the search handler uses
                        // to find the range bounds.
                        TextBox1.ID = "From_" + name;
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.ToolTip = "From";
                        TextBox1.Font.Size = (FontUnit)Font_Size;
                        MyTableCell.Controls.Add(TextBox1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + name;
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.Font.Size = (FontUnit)Font_Size;
                        TextBox1.ToolTip = "To";
                        MyTableCell.Controls.Add(TextBox1);
                        // Fields in the log grid get an extra chk_<name> checkbox. The search
                        // applies a log-field filter only when this box is ticked, while master
                        // filters apply whenever their control holds a value.
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + name;
                            CheckBox1.Style["Position"] = "Static";
                            MyTableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Text Box")
                    {
                        // Text fields get an Operator_<name> list. Its value, = or LIKE, decides
                        // whether the search matches the text exactly or wraps it in % wildcards.
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = "Operator_" + name;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = (FontUnit)Font_Size;
                        DropDownList1.Items.Add("=");
                        DropDownList1.Items.Add("LIKE");
                        MyTableCell.Controls.Add(DropDownList1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = name;
                        TextBox1.Style["Position"] = "Static";//Added as it is not working in Chrome
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = (FontUnit)Font_Size;
                        MyTableCell.Controls.Add(TextBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + name;
                            CheckBox1.Style["Position"] = "Static";
                            MyTableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Combo Box")
                    {
                        // Combo boxes take their items from Combo_Value. That value is either a
                        // comma list or, when By_Other_DB is set, SQL text passed to BindDropDown.
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = name;
                        DropDownList1.Style["Position"] = "Static";//Added as it is not working in Chrome
                        DropDownList1.BorderColor = Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = (FontUnit)Font_Size;
                        // ToolTip stores Master or Log. DropDownList1_SelectedIndexChanged uses it
                        // to pick the Process_Master or Process_Log definition table and to choose
                        // the placeholder it searches.
                        DropDownList1.ToolTip = tableType;
                        // A Control_Lines value of 2 marks the combo as a parent in a cascade: it
                        // posts back when changed, and its handler refills the dependent controls.
                        if (rows1 == 2)
                        {
                            DropDownList1.SelectedIndexChanged += new EventHandler(DropDownList1_SelectedIndexChanged);
                            DropDownList1.AutoPostBack = true;
                        }

                        if (By_Other_DB)
                        {
                            if (comboVal.Contains("@@"))   //To Replace TextBox and Other control Value in Combo_Value
                            {
                                // Tokens look like @@ControlId@@. The lazy pattern needs at least
                                // one character between the markers, and each token is replaced by
                                // the value of that control at build time, in quotes with its own
                                // quotes doubled.
                                string pattern = @"@@.*?.@@";
                                MatchCollection criteriaMatches = Regex.Matches(comboVal, pattern);
                                foreach (Match match in criteriaMatches)
                                {
                                    {
                                        try{
                                        string internControl = match.Value.Replace("@@", "");
                                        // If no control with that ID is found, GetType throws and
                                        // the empty catch leaves the token in the text.
                                        string typeControl = this.Page.FindControl(internControl).GetType().ToString();
                                        if (typeControl == "System.Web.UI.WebControls.TextBox")
                                        {
                                            TextBox tb1 = (TextBox)this.Page.FindControl(internControl);
                                            if (tb1 != null)
                                            {
                                                comboVal = comboVal.Replace(match.Value, "'" + tb1.Text.Replace("'", "''") + "'");
                                            }
                                        }
                                        else
                                        {
                                            DropDownList ddl1 = (DropDownList)this.Page.FindControl(internControl);
                                            // Any control other than a TextBox is treated as a
                                            // DropDownList and contributes the text of its
                                            // selected item.
                                            comboVal = comboVal.Replace(match.Value, "'" + ddl1.SelectedItem.Text.Replace("'", "''") + "'");
                                        }
                                       }
                                        catch(Exception ex)
                                        {
                                        }
                                    }
                                }

                            }

                        // When Combo_Value contains '#', only the part after the first '#' is kept
                        // as the query. [Condition] in it becomes an N-prefixed literal of the
                        // parent value saved in ViewState["ddlSender"], or an empty literal before
                        // any parent has changed. For example, x#SELECT Id,Name FROM T WHERE
                        // P=[Condition] with saved value A becomes SELECT Id,Name FROM T WHERE
                        // P=N'A'.
                        if (comboVal.Contains("#"))
                        {
                            var subString = comboVal.Split('#');

                            
                            var where = "";
                            if(this.ViewState["ddlSender"]!=null)
                                where = this.ViewState["ddlSender"].ToString();
                            comboVal = subString[1].Replace("[Condition]", "N'" + where.Replace("'", "''") + "'");
                        }

                        // Tokens still present mean a referenced control was not found. Every
                        // WHERE is rewritten to WHERE 1=2--, which turns the rest of the line into
                        // a comment and makes the query return no rows: ... WHERE x=@@C@@ becomes
                        // ... WHERE 1=2-- x=@@C@@.
                        if (comboVal.Contains("@@"))
                        {
                            FunciotnClassObj.BindDropDown(ref DropDownList1, comboVal.Replace("WHERE", "WHERE 1=2--"));
                        }
                        else
                        {
                            FunciotnClassObj.BindDropDown(ref DropDownList1, comboVal);
                        }              
                        }
                        else
                        {
                            // Without By_Other_DB, Combo_Value is a plain comma list. The leading
                            // --Select-- item has an empty value, and the search skips a combo
                            // whose selected text is --Select--.
                            string[] splitComboVal = comboVal.Split(',');
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (var split in splitComboVal)
                            {
                                DropDownList1.Items.Add(split);
                            }
                        }
                        MyTableCell.Controls.Add(DropDownList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + name;
                            CheckBox1.Style["Position"] = "Static";
                            MyTableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "List Box")
                    {
                        // List boxes follow the same Combo_Value rules as combos but never post
                        // back.
                        ListBox1 = new ListBox();
                        ListBox1.ID = name;
                        ListBox1.Style["Position"] = "Static";//Added as it is not working in Chrome
                        ListBox1.BorderColor = Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = (FontUnit)Font_Size;
                        if (By_Other_DB)
                        {
                            // Tokens in a list-box query are replaced with the LIKE pattern '%_%',
                            // which matches any value of at least one character. The list is
                            // therefore filled without depending on another control.
                            if (comboVal.Contains("@@"))
                            {
                                string pattern = @"@@.*?.@@";
                                MatchCollection criteriaMatches = Regex.Matches(comboVal, pattern);
                                foreach (Match match in criteriaMatches)
                                {
                                    {
                                        comboVal = comboVal.Replace(match.Value, "'%_%'");
                                    }
                                }
                            }

                            FunciotnClassObj.BindListBox(ref ListBox1, comboVal);
                        }
                        else
                        {
                            // A plain comma list with no placeholder item; in the log grid, a list
                            // box with nothing selected adds no filter.
                            string[] CheckComboVal = comboVal.Split(',');
                            foreach (var ct in CheckComboVal)
                            {
                                ListBox1.Items.Add(ct);
                            }
                        }
                        MyTableCell.Controls.Add(ListBox1);

                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + name;
                            CheckBox1.Style["Position"] = "Static";
                            MyTableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Radio Button")
                    {
                        // The first option is preselected, so the search always finds a
                        // SelectedItem and always adds an equality filter for radio fields.
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = name;
                        RadioButtonList1.Style["Position"] = "Static";//Added as it is not working in Chrome
                        RadioButtonList1.BorderColor = Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = (FontUnit)Font_Size;
                        string[] Checkstring = comboVal.Split(',');
                        foreach (var ct in Checkstring)
                        {
                            RadioButtonList1.Items.Add(ct);
                        }
                        RadioButtonList1.Items[0].Selected = true;
                        

                        MyTableCell.Controls.Add(RadioButtonList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + name;
                            CheckBox1.Style["Position"] = "Static";
                            MyTableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Check Box")
                    {
                        // The field's own checkbox takes the field name as its ID. The search
                        // turns its Checked value into a comparison with True or False.
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = name;
                        CheckBox1.Style["Position"] = "Static";//Added as it is not working in Chrome
                        CheckBox1.Font.Size = (FontUnit)Font_Size;
                        MyTableCell.Controls.Add(CheckBox1);

                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + name;
                            CheckBox1.Style["Position"] = "Static";
                            MyTableCell.Controls.Add(CheckBox1);
                        }

                    }
                    else if (type == "Date Time Picker")
                    {
                        // Date pickers get From_ and To_ boxes with calendar popups. Date Time
                        // fields also get hour and minute lists, and the master search appends
                        // HH:MM from them to the date.
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + name;
                        TextBox1.ToolTip = "From " + descrption;
                        TextBox1.Style["Position"] = "Static";//Added as it is not working in Chrome
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = (FontUnit)Font_Size;
                        if (Field_Type == "Date Time")
                            TextBox1.Width = 100;
                        else
                            TextBox1.Width = 80;
                        MyTableCell.Controls.Add(TextBox1);
                        if (Field_Type == "Date Time")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "From_HH_" + name;
                            DropDownList1.Style["Position"] = "Static";//Added as it is not working in Chrome
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = (FontUnit)Font_Size;
                            // Hours are zero-padded to two digits, 00 through 23, and minutes
                            // likewise to 00 through 59, so the texts join directly into a time
                            // such as 09:05.
                            for (int intHour = 0; intHour < 24; intHour++)
                            {
                                if (intHour < 10)
                                    DropDownList1.Items.Add("0" + intHour.ToString());
                                else
                                    DropDownList1.Items.Add(intHour.ToString());
                            }
                            MyTableCell.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "From_MM_" + name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";//Added as it is not working in Chrome
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = (FontUnit)Font_Size;
                            for (int intMin = 0; intMin < 60; intMin++)
                            {
                                if (intMin < 10)
                                    DropDownList1.Items.Add("0" + intMin.ToString());
                                else
                                    DropDownList1.Items.Add(intMin.ToString());
                            }
                            MyTableCell.Controls.Add(DropDownList1);
                        }
                        // The calendar extenders go into the UpdatePanel's content, not the cell,
                        // and reach the From_ or To_ box through TargetControlID. The box text, in
                        // dd/MM/yyyy, is what the search later hands to ConvertMdy.
                        CalendarExtender CalendarExtender1;
                        CalendarExtender1 = new CalendarExtender();
                        CalendarExtender1.ID = "From_Calender_" + name;
                        CalendarExtender1.Enabled = true;
                        CalendarExtender1.Format = "dd/MM/yyyy";
                        CalendarExtender1.TargetControlID = "From_" + name;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender1);
                        // A one-space label separates the From group from the To group.
                        Label txtsep = new Label();
                        txtsep.Text = " ";
                        MyTableCell.Controls.Add(txtsep);
                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + name;
                        TextBox1.ToolTip = "To " + descrption;
                        TextBox1.Style["Position"] = "Static";//Added as it is not working in Chrome
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = (FontUnit)Font_Size;
                        // The To box is 100 wide even for date-only fields, whose From box is 80.
                        TextBox1.Width = 100;
                        MyTableCell.Controls.Add(TextBox1);
                        if (Field_Type == "Date Time")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "To_HH_" + name;
                            DropDownList1.Style["Position"] = "Static";//Added as it is not working in Chrome
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = (FontUnit)Font_Size;
                            for (int intHour = 0; intHour < 24; intHour++)
                            {
                                if (intHour < 10)
                                    DropDownList1.Items.Add("0" + intHour.ToString());
                                else
                                    DropDownList1.Items.Add(intHour.ToString());
                            }
                            MyTableCell.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "To_MM_" + name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";//Added as it is not working in Chrome
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = (FontUnit)Font_Size;
                            for (int intMin = 0; intMin < 60; intMin++)
                            {
                                if (intMin < 10)
                                    DropDownList1.Items.Add("0" + intMin.ToString());
                                else
                                    DropDownList1.Items.Add(intMin.ToString());
                            }
                            MyTableCell.Controls.Add(DropDownList1);
                        }
                        CalendarExtender CalendarExtender2;
                        CalendarExtender2 = new CalendarExtender();
                        CalendarExtender2.ID = "To_Calender_" + name;
                        CalendarExtender2.Enabled = true;
                        CalendarExtender2.Format = "dd/MM/yyyy";
                        CalendarExtender2.TargetControlID = "To_" + name;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender2);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + name;
                            CheckBox1.Style["Position"] = "Static";
                            MyTableCell.Controls.Add(CheckBox1);
                        }

                    }
                    MyTableRow.Cells.Add(MyTableCell);
                }
            }
            // The caption row is added before its control row, so each description sits above its
            // input.
            MyTable.Rows.Add(MyTableCaptionRow);
            MyTable.Rows.Add(MyTableRow);
            // Slides the window forward by l and clamps its end to the field count, so the last
            // row may be short or, in the master grid, empty.
            MasterColStart = MasterColStart + l;
            if ((MasterColEnd + l) <= paraDt.Rows.Count)
                MasterColEnd = MasterColEnd + l;
            else
            {
                MasterColEnd = paraDt.Rows.Count;
            }

        }
        paraPlaceHolder.Controls.Add(MyTable);
    }



    /// <summary>
    /// Handles a change in a parent combo, one with Control_Lines 2. The chosen value goes to
    /// ViewState so that the next rebuild in GetTableFields fills '#'-style queries with it.
    /// Page_Load has already built this request's controls, so the handler refills each dependent
    /// control itself. The parent's Java_Script column lists the dependents one per line as
    /// TargetField#query.
    /// </summary>
    private void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList Senders = (DropDownList)sender;
        this.ViewState["ddlSender"] = Senders.SelectedValue;
        // The parent's By_Other_DB decides how dependent dropdowns are refilled: from the target's
        // comma pairs when false, from the line's query when true. The ToolTip text Master or Log
        // completes the table name Process_Master or Process_Log.
        string skipSelectedText = FunciotnClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_" + Senders.ToolTip.ToString() + " Where Pid = '" + Session["pid"].ToString() + "' AND Field_Name = '" + Senders.ID + "'");
        string comboVal = FunciotnClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_" + Senders.ToolTip.ToString() + " WHERE Pid = '" + Session["pid"].ToString() + "' AND Field_Name = '" + Senders.ID + "'");
        // Splitting on both CR and LF and removing empty entries gives one entry per line, whether
        // lines end in CRLF or LF alone.
        var subStrings = comboVal.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        foreach (var subString in subStrings)
        {
            // Each entry names the dependent field before the '#' and holds its query after it.
            var splitSub = subString.Split('#');
            // The dependent field's Combo_Value, used only by the comma-pair refill.
            string combo = FunciotnClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_" + Senders.ToolTip.ToString() + " WHERE Pid = '" + Session["pid"].ToString() + "' AND Field_Name = '" + splitSub[0].ToString() + "'");
            string id = splitSub[0].ToString();
            string type = "";
            // The dependent's control type is looked up in the placeholder that matches the
            // parent's grid. The lookup must find a control, otherwise GetType throws.
            if (Senders.ToolTip.ToLower() == "master")
            {
                type = PlaceHolder_Master.FindControl(id).GetType().ToString();
            }
            else
            {
                type = PlaceHolder_Log.FindControl(id).GetType().ToString();
            }
            

                // A TextBox dependent receives the single value returned by the line's query.
                if (type == "System.Web.UI.WebControls.TextBox")
                {
                    TextBox tb = (TextBox)this.Page.FindControl(id);
                    if (tb != null)
                    {
                        // Doubled quotes stored in the definition are collapsed first. [Condition]
                        // then becomes an N-quoted literal of the parent's value, and
                        // @@ControlId@@ tokens are replaced as in GetTableFields. There is no
                        // catch around these lookups, so every token must name an existing
                        // control.
                        string query = splitSub[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + Senders.SelectedValue.Replace("'", "''") + "'");
                        if (query.Contains("@@"))
                        {
                            string pattern = @"@@.*?.@@";
                            MatchCollection criteriaMatches = Regex.Matches(query, pattern);
                            foreach (Match match in criteriaMatches)
                            {
                                {
                                    string internControl = match.Value.Replace("@@", "");
                                    string typeControl = this.Page.FindControl(internControl).GetType().ToString();
                                    if (typeControl == "System.Web.UI.WebControls.TextBox")
                                    {
                                        TextBox tb1 = (TextBox)this.Page.FindControl(internControl);
                                        if (tb1 != null)
                                        {
                                            query = query.Replace(match.Value, "'" + tb1.Text.Replace("'", "''") + "'");
                                        }
                                    }
                                    else
                                    {
                                        DropDownList ddl1 = (DropDownList)this.Page.FindControl(internControl);
                                        query = query.Replace(match.Value, "'" + ddl1.SelectedItem.Text.Replace("'", "''") + "'");
                                    }
                                }
                            }
                            
                        }
                        tb.Text = FunciotnClassObj.ExecuteScalarString(query);
                    }
                }
                else
                {
                    // Dropdown dependents are looked up in the log placeholder whatever grid the
                    // parent is in, and the reference is also kept in the DropDownList1 field.
                    DropDownList ddl = DropDownList1 = (DropDownList)PlaceHolder_Log.FindControl(splitSub[0].ToString());
                    // For a parent without By_Other_DB, the dependent's Combo_Value holds
                    // parent-child pairs separated by commas. Only children whose parent matches
                    // the selected value are listed, ignoring case and outer spaces. With
                    // A-x,A-y,B-z and A chosen, the list becomes --Select--, x, y. The part after
                    // the dash is read by index, so each pair needs a dash.
                    if (!Convert.ToBoolean(skipSelectedText))
                    {
                        string[] splitComboVal = combo.Split(',');
                        while (ddl.Items.Count > 0)
                        {
                            ddl.Items.RemoveAt(0);
                        }
                        ddl.Items.Add("--Select--");
                        ddl.Items[0].Value = "";
                        foreach (var split in splitComboVal)
                        {
                            string[] splitValue = split.Split('-');
                            if (splitValue[0].ToLower().Trim() == Senders.SelectedValue.ToLower().Trim())
                            {
                                ddl.Items.Add(splitValue[1].Trim());
                            }
                        }
                    }
                    else
                    {
                        // Index 0 is the --Select-- entry; choosing it resets the dependent
                        // instead of running the query.
                        if (Senders.SelectedIndex != 0)
                        {
                            string Value = ddl.SelectedValue;
                            ddl.Items.Clear();
                            // AppendDataBoundItems keeps the --Select-- item inserted before
                            // DataBind, so the data rows are added after it instead of replacing
                            // it. The items set just above are cleared again before the bind.
                            ddl.AppendDataBoundItems = true;
                            ddl.Items.Add("--Select--");
                            ddl.Items[0].Value = Value;

                            string query = splitSub[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + Senders.SelectedValue.Replace("'", "''") + "'");
                            if (query.Contains("@@"))
                            {
                                string pattern = @"@@.*?.@@";
                                MatchCollection criteriaMatches = Regex.Matches(query, pattern);
                                foreach (Match match in criteriaMatches)
                                {
                                    {
                                        string internControl = match.Value.Replace("@@", "");
                                        string typeControl = this.Page.FindControl(internControl).GetType().ToString();
                                        if (typeControl == "System.Web.UI.WebControls.TextBox")
                                        {
                                            TextBox tb1 = (TextBox)this.Page.FindControl(internControl);
                                            if (tb1 != null)
                                            {
                                                query = query.Replace(match.Value, "'" + tb1.Text.Replace("'", "''") + "'");
                                            }
                                        }
                                        else
                                        {
                                            DropDownList ddl1 = (DropDownList)this.Page.FindControl(internControl);
                                            query = query.Replace(match.Value, "'" + ddl1.SelectedItem.Text.Replace("'", "''") + "'");
                                        }
                                    }
                                }

                            }

                            // The query runs after [Condition] and the tokens have been
                            // substituted; its rows become the dependent's items.
                            dtTemp = FunciotnClassObj.GetData(query);
                            
                            ddl.Items.Clear();
                            ddl.DataSource = dtTemp;
                            // Both columns are read by index before the bind, so the query must
                            // return at least two: the first becomes the item value, the second
                            // the text. Errors raised by DataBind itself are swallowed by the
                            // empty catch.
                            ddl.DataTextField = dtTemp.Columns[1].ToString();
                            ddl.DataValueField = dtTemp.Columns[0].ToString();
                            try
                            {
                                ddl.Items.Insert(0, "--Select--");
                                ddl.Items[0].Value = "--Select--";
                                ddl.DataBind();
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        else
                        {
                            // Resetting puts back a single --Select-- item with an empty value,
                            // the same first item GetTableFields builds.
                            ddl.Items.Clear();
                            ddl.Items.Add("--Select--");
                            ddl.Items[0].Value = "";
                        }
                    }
                }
            }

    }   
    /// <summary>
    /// Builds the report SQL in three stages. First comes the SELECT list in Fields. Next come
    /// filter fragments that each start with AND: MasCondition for master fields and the phone box,
    /// LogCondition for call-log filters. Last comes one of three query shapes: a saved report
    /// query, a report built from Report_Details, or an ad-hoc call log. The result is handed to
    /// the preview page through Session and is not run here.
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Agents with View_Custom_Report set cannot search with the first Report_Name entry
        // selected, which the rest of this handler treats as no report.
        if (FunciotnClassObj.ExecuteScalar("SELECT 1 FROM Admin_Agent_Master WHERE Agent_Name = '" + Session["Agent_Name"].ToString() + "' AND View_Custom_Report = 1") == 1 && Report_Name.SelectedIndex == 0)
        {
            lblMessage.Text = "You are not authorize to view full call log.Please select a report from the list of Report(s) you are authorize.";
            return;
        }
        // Html and Value collect the grand-total column positions and functions for the preview
        // page. CriteriaCondition holds a report's field criteria as one bracketed group.
        string searchQuery = "";
        string Fields = "";
        string MasCondition = "";
        string LogCondition = "";
        string Criteria = "";
        string CriteriaCondition = "";
        string Html = "";
        string Value = "";
        dtSearch = new DataTable();
        DataTable dt1;
        // A chosen report takes its columns from Report_Details in Field_Serial_No order. Only
        // visible rows become columns, while criteria, grouping and ordering read all rows.
        if (Report_Name.SelectedIndex > 0)
        {
            dtSearch = FunciotnClassObj.GetData("SELECT Field_Name,Field_Type,Field_Formula,Display_Name,Function_Name,Order_By,Group_By,Criteria,Visible_Field,Grand_Total FROM Report_Details WHERE Report_Id = " + FunciotnClassObj.StringToInt(Report_Name.SelectedValue) + " Order By Field_Serial_No");
            dt1 = FunciotnClassObj.FilterRecords(dtSearch, "Visible_Field = 1");
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                // Each branch writes an expression and, when Display_Name is empty, the raw field
                // name as its alias. Start_Time, Pick_Time and End_Time use style 13 and Date
                // fields style 101. Date Time fields join 101 and 108 with a space, and Bool
                // fields map 1 to Yes and anything else to No.
                if (dt1.Rows[i]["Field_Name"].ToString() == "--Formula")
                {
                    Fields = Fields + " " + dt1.Rows[i]["Field_Formula"].ToString();
                }
                else if (dt1.Rows[i]["Field_Name"].ToString() == "Start_Time" || dt1.Rows[i]["Field_Name"].ToString() == "Pick_Time" || dt1.Rows[i]["Field_Name"].ToString() == "End_Time")
                {
                    Fields = Fields + "Convert(varchar," + dt1.Rows[i]["Field_Name"].ToString() + ",13) ";
                    if (string.IsNullOrEmpty(dt1.Rows[i]["Display_Name"].ToString()))
                        Fields += dt1.Rows[i]["Field_Name"].ToString();
                }
                else if (dt1.Rows[i]["Field_Type"].ToString() == "Date")
                {
                    Fields = Fields + "Convert(varchar," + dt1.Rows[i]["Field_Name"].ToString() + ",101) ";
                    if (string.IsNullOrEmpty(dt1.Rows[i]["Display_Name"].ToString()))
                        Fields += dt1.Rows[i]["Field_Name"].ToString();
                }
                else if (dt1.Rows[i]["Field_Type"].ToString() == "Date Time")
                {
                    Fields = Fields + "Convert(varchar," + dt1.Rows[i]["Field_Name"].ToString() + ",101) + ' ' + CONVERT(Varchar," + dt1.Rows[i]["Field_Name"].ToString() + ",108) ";
                    if (string.IsNullOrEmpty(dt1.Rows[i]["Display_Name"].ToString()))
                        Fields += dt1.Rows[i]["Field_Name"].ToString();
                }
                else if (dt1.Rows[i]["Field_Type"].ToString() == "Bool")
                {
                    Fields = Fields + "CASE WHEN " + dt1.Rows[i]["Field_Name"].ToString() + " = 1  THEN 'Yes' ELSE 'No' END ";
                    if (string.IsNullOrEmpty(dt1.Rows[i]["Display_Name"].ToString()))
                        Fields += dt1.Rows[i]["Field_Name"].ToString();
                }
                else if (dt1.Rows[i]["Function_Name"].ToString() != "--Select--")
                {
                    // Aggregated fields are written as Function(Field). Without a Display_Name,
                    // the alias is the field name with dots and brackets removed, then _ and the
                    // function name, so SUM over [T].[Amount] gets the alias TAmount_SUM.
                    Fields = Fields + dt1.Rows[i]["Function_Name"].ToString() + "(" + dt1.Rows[i]["Field_Name"].ToString() + ") ";
                    if (string.IsNullOrEmpty(dt1.Rows[i]["Display_Name"].ToString()))
                        Fields = Fields + dt1.Rows[i]["Field_Name"].ToString().Replace(".", "").Replace("[", "").Replace("]", "") + "_" + dt1.Rows[i]["Function_Name"].ToString();
                }
                else
                {
                    Fields += dt1.Rows[i]["Field_Name"].ToString();
                }

                // A Display_Name becomes a bracketed alias after the expression, and commas go
                // only between items. This list therefore has no leading comma, unlike the Fields
                // built by the other branches.
                if (!string.IsNullOrEmpty(dt1.Rows[i]["Display_Name"].ToString().Trim()))
                {
                    Fields = Fields + " [" + dt1.Rows[i]["Display_Name"].ToString() + "]";
                }

                if (i < dt1.Rows.Count - 1)
                {
                    Fields += ",";
                }

                // Grand totals record each column's position among the visible fields, and its
                // function, as space-separated lists such as 0 3 and SUM AVG, which the preview
                // page reads from Session.
                if (dt1.Rows[i]["Grand_Total"].ToString() != "--Select--")
                {
                    Html = Html + i + " ";
                    Value = Value + dt1.Rows[i]["Grand_Total"].ToString() + " ";
                }
            }
            // Criteria are upper-cased, SESSION[KEY] placeholders are replaced by matching session
            // values, and the text is split at OR and AND. A part with a comparison sign gets the
            // field name in front, and a bare value gets = as well. Amount with >100 OR <5 becomes
            // ( Amount >100 OR Amount <5 ). CriteriaCondition is reset for each row, so only the
            // last row with criteria remains in it.
            for (int i = 0; i < dtSearch.Rows.Count; i++)
            {
                if (!string.IsNullOrEmpty(dtSearch.Rows[i]["Criteria"].ToString().Trim()) && dtSearch.Rows[i]["Field_Name"].ToString() != "--Formula")
                {
                    Criteria = dtSearch.Rows[i]["Criteria"].ToString().ToUpper();
                    foreach (string strKey in Session.Keys)
                    {
                        if (Session[strKey] != null)
                        {
                            Criteria = Criteria.Replace("SESSION[" + strKey.ToUpper() + "]", Session[strKey].ToString());
                        }
                    }
                    Criteria = Criteria.Replace(" OR ", "#OR#").Replace(" AND ", "#AND#");
                    string[] arrCriteria = Criteria.Split('#');
                    CriteriaCondition = " ( ";
                    for (int j = 0; j < arrCriteria.Length; j++)
                    {
                        if (arrCriteria[j].ToLower().Trim() != "or" && arrCriteria[j].ToLower().Trim() != "and")
                        {
                            if (arrCriteria[j].Contains(">") || arrCriteria[j].Contains("<") || arrCriteria[j].Contains("="))
                            {
                                CriteriaCondition = CriteriaCondition + " " + dtSearch.Rows[i]["Field_Name"].ToString() + " " + arrCriteria[j];
                            }
                            else
                            {
                                CriteriaCondition = CriteriaCondition + " " + dtSearch.Rows[i]["Field_Name"].ToString() + " = " + arrCriteria[j];
                            }
                        }
                        else
                        {
                            CriteriaCondition = CriteriaCondition + " " + arrCriteria[j].ToString();
                        }
                    }
                    CriteriaCondition += " )";
                }
            }
            Session["GrandFields"] = Html;
            Session["GrandFunction"] = Value;
        }
        else if (rdoReportFields.SelectedValue == "All")
        {
            // rdoReportFields is a checkbox list, so SelectedValue is the value of its first
            // ticked item. In these branches Fields starts with a comma, because the ad-hoc query
            // places it after the SrNo and phone columns.
            Fields += ",Agent_Name AS AgentName,Campaign_Name CampaignName";
            for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
            {
                if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date Time")
                {
                    // Master Date Time fields show only the date here (style 101), unlike the
                    // Master branch, which appends the time with style 108.
                    Fields = Fields + ",CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],101) AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                }
                else if (dtProcessMaster.Rows[i]["Field_Type"].ToString().ToLower() == "email")
                {
                    // When masking is on, email fields are dropped from the column list rather
                    // than shown masked.
                    if (!Mask_Email_Id.Checked)
                        Fields = Fields + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                }
                else
                {
                    Fields = Fields + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";

                }
            }

            // Fixed call-log columns follow the master fields. Missed calls leave out the
            // call-back time.
            Fields += ",Extention_No AS ExtentionNo,CONVERT(varchar,start_time,13) AS StartTime,CONVERT(varchar,pick_time,13) AS PickTime,CONVERT(varchar,end_time,13) AS EndTime , CallType,CallStatus Disposition,san_sub_disposition SubDisposition";

            if(RbtCallType.SelectedValue!="Missed")
                Fields += ",CONVERT(Varchar,Call_Again_Time,13) CallBackTime";
            for (int i = 0; i < dtProcessLog.Rows.Count; i++)
            {
                if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Date")
                {
                    Fields = Fields + ",CONVERT(Varchar," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "],101) AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                }
                else if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Date Time")
                {

                    Fields = Fields + ",CONVERT(Varchar," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "],101) + ' ' + CONVERT(Varchar," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "],108) AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                }
                else if (dtProcessLog.Rows[i]["Field_Type"].ToString().ToLower() == "email")
                {
                    if (!Mask_Email_Id.Checked)
                        Fields = Fields + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                }
                else
                {
                    Fields = Fields + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                }
            }
        }
        else if (rdoReportFields.SelectedValue == "Master")
        {
            // The Master group lists master fields only, with the same date, date-time and email
            // rules.
            for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
            {
                if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date")
                {
                    Fields = Fields + ",CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],101) AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                }
                else if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date Time")
                {
                    Fields = Fields + ",CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],101) + ' ' + CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],108) AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                }
                else if (dtProcessMaster.Rows[i]["Field_Type"].ToString().ToLower() == "email")
                {
                    if (!Mask_Email_Id.Checked)
                        Fields = Fields + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                }
                else
                {
                    Fields = Fields + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                }
            }
        }
        else if (rdoReportFields.SelectedValue == "Log")
        {
            // The Log group lists fixed call columns and the log fields; its Date Time fields use
            // style 13.
            Fields += ",Agent_Name AS AgentName,Extention_No AS ExtentionNo,CONVERT(varchar,start_time,13) AS StartTime,CONVERT(varchar,pick_time,13) AS PickTime,CONVERT(varchar,end_time,13) AS EndTime , CallType,CallStatus Disposition";

            if (RbtCallType.SelectedValue != "Missed")
                Fields += ",CONVERT(Varchar,Call_Again_Time,13) CallBackTime";
            for (int i = 0; i < dtProcessLog.Rows.Count; i++)
            {
                if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Date Time")
                {
                    Fields = Fields + ",CONVERT(Varchar," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "],13) AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                }
                else if (dtProcessLog.Rows[i]["Field_Type"].ToString().ToLower() == "email")
                {
                    if (!Mask_Email_Id.Checked)
                        Fields = Fields + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                }
                else
                {
                    Fields = Fields + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                }
            }
        }
        else
        {
            // Custom choice: every ticked item from index 2 on contributes its value as a select
            // fragment, and Page_Load built those values for the process fields. A CallStatus item
            // is aliased Disposition.
            for (int i = 2; i < rdoReportFields.Items.Count; i++)
            {
                if (rdoReportFields.Items[i].Selected)
                {
                    if (rdoReportFields.Items[i].Value.ToString().ToLower() == "callstatus")
                    {
                        Fields = Fields + "," + rdoReportFields.Items[i].Value.ToString() + " Disposition";
                    }
                    else
                    {
                        Fields = Fields + "," + rdoReportFields.Items[i].Value.ToString();
                    }
                }
            }
        }
        // The phone or master-id box becomes an exact match on the master table, with single
        // quotes stripped from the typed text.
        if (Convert.ToBoolean(Hide_Phone_No.Text))
        {
            if (((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim() != "")
            {
                MasCondition = MasCondition + " AND " + tableMaster + ".Master_Id = '" + ((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim().Replace("'", "") + "'";
            }
        }
        else
        {
            if (((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim() != "")
            {
                MasCondition = MasCondition + " AND " + tableMaster + ".Phone_No ='" + ((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim().Replace("'", "") + "'";
            }
        }
        // Master-field filters apply whenever a control holds a value, and each one adds an AND
        // fragment to MasCondition.
        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
        {
            string name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
            string type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
            string fieldType = dtProcessMaster.Rows[i]["Field_Type"].ToString();
            if (fieldType == "Decimal" || type == "Date Time Picker")
            {
                // For Date Time fields, the chosen hour and minute are appended, giving text like
                // dd/MM/yyyy HH:MM before ConvertMdy reformats it.
                string tempfrom = ((TextBox)PlaceHolder_Master.FindControl("from_" + name)).Text.Trim().Replace("'", "");
                if(!string.IsNullOrEmpty(tempfrom) && fieldType=="Date Time")
                tempfrom=tempfrom+" "+ ((DropDownList)PlaceHolder_Master.FindControl("From_HH_" + name)).SelectedItem.Text+":"+ ((DropDownList)PlaceHolder_Master.FindControl("From_MM_" + name)).SelectedItem.Text;
                string tempto = ((TextBox)PlaceHolder_Master.FindControl("to_" + name)).Text.Trim().Replace("'", "");
                if (!string.IsNullOrEmpty(tempto) && fieldType == "Date Time")
                    tempto = tempto + " " + ((DropDownList)PlaceHolder_Master.FindControl("To_HH_" + name)).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_Master.FindControl("To_MM_" + name)).SelectedItem.Text;
                // Decimal bounds must be an optional minus sign, digits and an optional decimal
                // point with at least one digit after it. -12.5 and .5 pass; 1e3 and 5. fail and
                // are treated as empty.
                if (fieldType == "Decimal" && !Regex.IsMatch(tempfrom, @"^-?\d*\.?\d+$"))
                    tempfrom = "";
                if (fieldType == "Decimal" && !Regex.IsMatch(tempto, @"^-?\d*\.?\d+$"))
                    tempto = "";
                if (type == "Date Time Picker" && !string.IsNullOrEmpty(tempfrom))
                {
                    tempfrom = "'" + FunciotnClassObj.ConvertMdy(tempfrom) + "'";
                }
                if (type == "Date Time Picker" && !string.IsNullOrEmpty(tempto))
                {
                    tempto = "'" + FunciotnClassObj.ConvertMdy(tempto) + "'";
                }
                // Two bounds give BETWEEN; a lone from value gives equality, not a lower bound; a
                // lone to value gives <=. A Decimal range of 10 to 20 adds AND [Amount] BETWEEN 10
                // AND 20.
                if (!string.IsNullOrEmpty(tempfrom) && !string.IsNullOrEmpty(tempto))
                {
                    MasCondition = MasCondition + " AND [" + name + "] BETWEEN " + tempfrom + " AND " + tempto;
                }
                else if (!string.IsNullOrEmpty(tempfrom))
                {
                    MasCondition = MasCondition + " AND [" + name + "] = " + tempfrom;
                }
                else if (!string.IsNullOrEmpty(tempto))
                {
                    MasCondition = MasCondition + " AND [" + name + "] <= " + tempto;
                }
            }
            else if (type == "Text Box")
            {
                // Text filters follow the field's operator list: LIKE wraps the trimmed text in %
                // on both sides, and = compares it exactly. Single quotes are removed from the
                // text.
                if (((TextBox)PlaceHolder_Master.FindControl(name)).Text.Trim() != "")
                {
                    if (((DropDownList)PlaceHolder_Master.FindControl("Operator_" + name)).SelectedValue == "LIKE")
                    {
                        MasCondition = MasCondition + " AND " + name + " LIKE '%" + ((TextBox)PlaceHolder_Master.FindControl(name)).Text.Trim().Replace("'", "") + "%'";

                    }
                    else
                    {
                        MasCondition = MasCondition + " AND " + name + "= '" + ((TextBox)PlaceHolder_Master.FindControl(name)).Text.Trim().Replace("'", "") + "'";
                    }
                }
            }
            else if (type == "Combo Box")
            {
                // Combos are compared on the selected item's text, not its value, and the text
                // --Select-- means no filter.
                string ddlMas = ((DropDownList)PlaceHolder_Master.FindControl(name)).SelectedItem.Text.Replace("'", "''");
                if (ddlMas != "--Select--")
                {
                    MasCondition = MasCondition + " AND " + name + " = '" + ddlMas + "'";
                }
            }
            else if (type == "List Box")
            {
                // A list box's selection, as returned by GetSelectedFromList, is matched as a
                // substring with LIKE.
                ListBox ddlMas = (ListBox)PlaceHolder_Master.FindControl(name);
                string selectedlist = FunciotnClassObj.GetSelectedFromList(ref ddlMas);
                if (selectedlist != "--Select--" && selectedlist.Trim() != "")
                {
                    MasCondition = MasCondition + " AND [" + name + "] LIKE '%" + selectedlist.Replace("'", "''") + "%'";
                }
            }
            else if (type == "Radio Button")
            {
                // Radio and check-box fields always add a condition. A checkbox compares the
                // column with the text True or False in quotes.
                MasCondition = MasCondition + " AND " + name + " = '" + ((RadioButtonList)PlaceHolder_Master.FindControl(name)).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else if (type == "Check Box")
            {
                MasCondition = MasCondition + " AND " + name + "='" + ((CheckBox)PlaceHolder_Master.FindControl(name)).Checked + "'";
            }
        }


        // Fixed log filters apply when something past the first entry is chosen. Campaign ids go
        // through StringToInt and are not quoted.
        if (Disposition.SelectedIndex > 0)
        {
            LogCondition = LogCondition + " AND CallStatus = '" + Disposition.SelectedValue.Replace("'", "''") + "'";
        }
        if (Sub_Disposition.SelectedIndex > 0)
        {
            LogCondition = LogCondition + " AND san_sub_disposition = '" + Sub_Disposition.SelectedValue.Replace("'", "''") + "'";
        }
        if (Agent_Name.SelectedIndex > 0)
        {
            LogCondition = LogCondition + " AND " + tableLog + ".Agent_Name='" + Agent_Name.SelectedValue.Replace("'", "''") + "' ";

        }
        if (Campaign_Name.SelectedIndex > 0)
        {
            LogCondition = LogCondition + " AND " + tableLog + ".Campaign_Id = " + FunciotnClassObj.StringToInt(Campaign_Name.SelectedValue);
        }
        // Called matches any CallType ending in Dialed, plus Received; Dialed matches only the
        // former; Call Back matches any row with a call-again time. Any other choice compares
        // CallType with the option's text.
        if (RbtCallType.SelectedValue != "All")
        {
            if (RbtCallType.SelectedValue == "Call Back")
            {
                LogCondition += " AND Call_Again_Time IS NOT NULL ";
            }
            else if (RbtCallType.SelectedValue == "Called")
            {
                LogCondition += " AND (CallType LIKE '%Dialed' OR CallType = 'Received') ";
            }
            else if (RbtCallType.SelectedValue == "Dialed")
            {
                LogCondition += " AND CallType LIKE '%Dialed' ";
            }
            else
            {
                LogCondition = LogCondition + " AND CallType = '" + RbtCallType.SelectedValue.Replace("'", "''") + "' ";
            }
        }
        if (Extention_No.Text != "")
        {
            LogCondition = LogCondition + " AND Extention_No='" + Extention_No.Text.Replace("'", "''") + "'";

        }
        // In SQL Server, subtracting a number from getdate() subtracts days, so a value of 30
        // keeps calls from the last 30 days.
        if (FunciotnClassObj.StringToInt(Agent_CallLog_Report_Days.Text) > 0)
        {
            LogCondition = LogCondition + " AND Start_Time >= getdate() - " + Agent_CallLog_Report_Days.Text;
        }
        // Dates typed as dd/MM/yyyy are split on '/' and rebuilt as yyyy-MM-dd HH:mm:00 with the
        // hour and minute lists. Input without exactly three parts is ignored. Both bounds are
        // exclusive: > on Start_Time and < on End_Time.
        if (Start_Time.Text != "" || End_Time.Text != "")
        {
            string desDates;
            if (Start_Time.Text != "")
            {
                string[] StartDate = Start_Time.Text.Split('/');
                if (StartDate.Length == 3)
                {
                    desDates = StartDate[2] + "-" + StartDate[1] + "-" + StartDate[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                    LogCondition = LogCondition + " AND Start_Time>'" + desDates.Replace("'", "''") + "'";
                }
            }
            if (End_Time.Text != "")
            {
                string[] EndDate = End_Time.Text.Split('/');
                if (EndDate.Length == 3)
                {
                    desDates = EndDate[2] + "-" + EndDate[1] + "-" + EndDate[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                    LogCondition = LogCondition + "AND End_Time<'" + desDates.Replace("'", "''") + "'";
                }
            }
        }

        // Log-field filters apply only when the field's chk_ box is ticked; a field without such a
        // box is skipped.
        for (int i = 0; i < dtProcessLog.Rows.Count; i++)
        {
            string name = dtProcessLog.Rows[i]["Field_Name"].ToString();
            string type = dtProcessLog.Rows[i]["Control_Type"].ToString();
            string fieldType = dtProcessLog.Rows[i]["Field_Type"].ToString();
            CheckBox chkBox = (CheckBox)PlaceHolder_Log.FindControl("chk_" + name);
            if (chkBox != null && chkBox.Checked)
            {
                if (fieldType == "Decimal" || type == "Date Time Picker")
                {
                    // Unlike the master loop, no hour or minute is appended here, so only the
                    // typed date text reaches ConvertMdy.
                    string tempfrom = ((TextBox)PlaceHolder_Log.FindControl("from_" + name)).Text.Trim().Replace("'", "");
                    string tempto = ((TextBox)PlaceHolder_Log.FindControl("to_" + name)).Text.Trim().Replace("'", "");
                    if (fieldType == "Decimal" && !Regex.IsMatch(tempfrom, @"^-?\d*\.?\d+$"))
                        tempfrom = "";
                    if (fieldType == "Decimal" && !Regex.IsMatch(tempto, @"^-?\d*\.?\d+$"))
                        tempto = "";
                    if (type == "Date Time Picker" && !string.IsNullOrEmpty(tempfrom))
                    {
                        tempfrom = "'" + FunciotnClassObj.ConvertMdy(tempfrom) + "'";
                    }
                    if (type == "Date Time Picker" && !string.IsNullOrEmpty(tempto))
                    {
                        tempto = "'" + FunciotnClassObj.ConvertMdy(tempto) + "'";
                    }
                    if (!string.IsNullOrEmpty(tempfrom) && !string.IsNullOrEmpty(tempto))
                    {
                        // Range conditions for log fields go into MasCondition. They still reach
                        // the WHERE clause, and they also reach Not Dialed queries, which use
                        // MasCondition without LogCondition.
                        MasCondition = MasCondition + " AND [" + name + "] BETWEEN " + tempfrom + " AND " + tempto;
                    }
                    else if (!string.IsNullOrEmpty(tempfrom))
                    {
                        MasCondition = MasCondition + " AND [" + name + "] = " + tempfrom;
                    }
                    else if (!string.IsNullOrEmpty(tempto))
                    {
                        MasCondition = MasCondition + " AND [" + name + "] <= " + tempto;
                    }
                }
                else if (type == "Text Box")
                {
                    if (((TextBox)PlaceHolder_Log.FindControl(name)).Text.Trim() != "")
                    {
                        if (((DropDownList)PlaceHolder_Log.FindControl("Operator_" + name)).SelectedValue == "LIKE")
                        {
                            LogCondition = LogCondition + " AND " + name + " LIKE '%" + ((TextBox)PlaceHolder_Log.FindControl(name)).Text.Trim().Replace("'", "") + "%'";
                        }
                        else
                        {
                            LogCondition = LogCondition + " AND " + name + " ='" + ((TextBox)PlaceHolder_Log.FindControl(name)).Text.Trim().Replace("'", "") + "'";
                        }
                    }
                }
                else if (type == "Combo Box")
                {
                    string ddlLog = ((DropDownList)PlaceHolder_Log.FindControl(name)).SelectedItem.Text.Replace("'", "''");
                    if (ddlLog != "--Select--")
                    {
                        LogCondition = LogCondition + " AND " + name + " = '" + ddlLog + "'";
                    }
                }
                else if (type == "List Box")
                {
                    ListBox lbLog = (ListBox)PlaceHolder_Log.FindControl(name);
                    // Only the first selected item of a log list box is used, and it is compared
                    // by equality.
                    string ddlLog = lbLog.SelectedItem == null ? "--Select--" : lbLog.SelectedItem.Text.Replace("'", "''");
                    if (ddlLog != "--Select--")
                    {
                        LogCondition = LogCondition + " AND " + name + " = '" + ddlLog + "'";
                    }
                }
                else if (type == "Radio Button")
                {
                    LogCondition = LogCondition + " AND [" + name + "] = '" + ((RadioButtonList)PlaceHolder_Log.FindControl(name)).SelectedItem.Text.Replace("'", "''") + "'";
                }
                else if (type == "Check Box")
                {
                    // Check-box values go in unquoted, as True or False.
                    LogCondition = LogCondition + " AND [" + name + "] =" + ((CheckBox)PlaceHolder_Log.FindControl(name)).Checked + "";
                }
                else if (type == "Date Time Picker" && FunciotnClassObj.ConvertMdy(((TextBox)PlaceHolder_Log.FindControl(name)).Text.Trim().Replace("'", "")) != string.Empty)
                {
                    LogCondition = LogCondition + " AND [" + name + "] ='" + FunciotnClassObj.ConvertMdy(((TextBox)PlaceHolder_Log.FindControl(name)).Text.Trim().Replace("'", "")) + "'";
                }
            }
        }
        // A report with a stored Report_Query uses that text as the whole SELECT and FROM,
        // followed by WHERE 1 = 1 and the filter fragments. Column choices, criteria, grouping and
        // ordering from Report_Details are not applied in this shape.
        if (Report_Name.SelectedIndex > 0 && FunciotnClassObj.ExecuteScalar("SELECT Count(Report_Id) FROM Report_Master WHERE Report_Query IS NOT NULL AND Report_Query <> '' AND Report_Id = " + FunciotnClassObj.StringToInt(Report_Name.SelectedValue)) > 0)
        {
            searchQuery = FunciotnClassObj.ExecuteScalarString("SELECT Report_Query FROM Report_Master WHERE Report_Id = " + FunciotnClassObj.StringToInt(Report_Name.SelectedValue));
            if (lblByMasterField.Text == "True")
            {
                // For master-driven reports, the campaign filter is rewritten to the campaign
                // mapping table's Campaign_Id, as in the built-report path.
                LogCondition = LogCondition.Replace(tableLog + ".Campaign_Id", tableCampaign + ".Campaign_Id");
            }
            searchQuery = searchQuery + " WHERE 1 = 1 " + MasCondition + LogCondition;
            if (rbDisposed.SelectedValue == "System Disposed")
            {
                // System Disposed means no agent disposition but a recorded hangup cause, and
                // Agent Disposed means a disposition exists. Any other choice adds nothing.
                searchQuery = searchQuery + " AND CallStatus IS NULL AND " + tableCampaign + ".Hangup_Cause IS NOT NULL";
            }
            if (rbDisposed.SelectedValue == "Agent Disposed")
            {
                searchQuery += " AND CallStatus IS NOT NULL ";
            }
        }
        else if (Report_Name.SelectedIndex > 0)
        {
            // A report without a stored query is assembled from Fields on the master table, which
            // is always left-joined to Branch_Master.
            searchQuery = "SELECT " + Fields + " FROM " + tableMaster;
            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Branch_Master ON " + tableMaster + ".Branch_Id = " + sDatabaseName + ".dbo.Branch_Master.Branch_Id ";

            // Not Dialed uses inner joins to the campaign mapping, file master and campaign
            // master, so only master records mapped into a campaign appear. Log conditions are not
            // applied in this shape.
            if (RbtCallType.SelectedValue == "Not Dialed")
            {
                searchQuery = searchQuery + " JOIN " + sDatabaseName + ".dbo." + tableCampaign + " ON " + tableMaster + ".Master_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".Customer_Id ";
                searchQuery = searchQuery + " JOIN " + sDatabaseName + ".dbo." + tableFileMaster + " ON " + tableFileMaster + ".File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                searchQuery = searchQuery + "JOIN " + sDatabaseName + ".dbo.Campaign_Master ON " + sDatabaseName + ".dbo." + tableCampaign + ".Campaign_Id = " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id";
                searchQuery = searchQuery + " WHERE 1 = 1 " + MasCondition;
                if (CriteriaCondition != "")
                {
                    searchQuery = searchQuery + " AND " + CriteriaCondition;
                }
            }
            else
            {
                // Options other than All join a per-customer subquery, Last_Call_Log, which holds
                // the highest Log_Id and two attempt counts: all attempts, and those with a
                // disposition. The date range and report criteria are applied inside it, so both
                // the counts and the latest call cover that window.
                if (rdoReportOption.SelectedValue != "All")
                {
                    if (lblByMasterField.Text == "True")
                    {
                        // Master-driven: every master row stays, joined to its latest log row when
                        // one falls in the window.
                        searchQuery = searchQuery + " LEFT OUTER JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id,COUNT(*) SAN_No_Of_Attempts,SUM(CASE WHEN CallStatus IS NOT NULL THEN 1 ELSE 0 END) SAN_No_Of_Attempts_Agent FROM " + tableLog + " WHERE 1 = 1 ";

                        if (Start_Time.Text != "" || End_Time.Text != "")
                        {
                            if (Start_Time.Text != string.Empty)
                            {
                                string[] StartDate = Start_Time.Text.Split('/');
                                if (StartDate.Length == 3)
                                {
                                    string desDate = StartDate[2] + "-" + StartDate[1] + "-" + StartDate[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                                    searchQuery = searchQuery + " AND Start_Time > '" + desDate.Replace("'", "''") + "' ";
                                }
                            }
                            if (End_Time.Text != string.Empty)
                            {
                                string[] EndDate = End_Time.Text.Split('/');
                                if (EndDate.Length == 3)
                                {
                                    string desDate = EndDate[2] + "-" + EndDate[1] + "-" + EndDate[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                                    searchQuery = searchQuery + " AND End_Time < '" + desDate.Replace("'", "''") + "' ";
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(CriteriaCondition))
                        {
                            searchQuery = searchQuery + " AND " + CriteriaCondition;
                        }
                        // The campaign filter in LogCondition is moved to the mapping table's
                        // Campaign_Id, and the subquery gets its own Campaign_Id filter just
                        // below.
                        LogCondition = LogCondition.Replace(tableLog + ".Campaign_Id", tableCampaign + ".Campaign_Id");
                        if (Campaign_Name.SelectedIndex > 0)
                        {
                            searchQuery = searchQuery + " AND Campaign_Id = " + FunciotnClassObj.StringToInt(Campaign_Name.SelectedValue);
                        }
                        searchQuery = searchQuery + " GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = " + tableMaster + ".Master_Id ";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + tableLog + " ON Last_Call_Log.Log_Id = " + tableLog + ".Log_Id ";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableCampaign + " ON " + tableMaster + ".Master_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".Customer_Id ";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableFileMaster + " ON " + tableFileMaster + ".File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                    }
                    else
                    {
                        // Log-driven: the right join keeps every log row, and the inner join to
                        // Last_Call_Log on Log_Id then narrows them to each customer's latest call
                        // in the window.
                        searchQuery = searchQuery + " RIGHT OUTER JOIN " + tableLog + " ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id ";
                        searchQuery = searchQuery + " JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id,COUNT(*) SAN_No_Of_Attempts,SUM(CASE WHEN CallStatus IS NOT NULL THEN 1 ELSE 0 END) SAN_No_Of_Attempts_Agent FROM " + tableLog + " WHERE 1 = 1 ";

                        if (Start_Time.Text != "" || End_Time.Text != "")
                        {
                            if (Start_Time.Text != string.Empty)
                            {
                                string[] StartDate = Start_Time.Text.Split('/');
                                if (StartDate.Length == 3)
                                {
                                    string desDate = StartDate[2] + "-" + StartDate[1] + "-" + StartDate[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                                    searchQuery = searchQuery + " AND Start_Time > '" + desDate.Replace("'", "''") + "' ";
                                }
                            }
                            if (End_Time.Text != string.Empty)
                            {
                                string[] EndDate = End_Time.Text.Split('/');
                                if (EndDate.Length == 3)
                                {
                                    string desDate = EndDate[2] + "-" + EndDate[1] + "-" + EndDate[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                                    searchQuery = searchQuery + " AND End_Time < '" + desDate.Replace("'", "''") + "' ";
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(CriteriaCondition))
                        {
                            searchQuery = searchQuery + " AND " + CriteriaCondition;
                        }
                        searchQuery = searchQuery + " GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Log_Id = " + tableLog + ".Log_Id ";
                        // In the log-driven shape, mapping rows are matched on SrNo; in the
                        // master-driven shape, on Customer_Id.
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableCampaign + " ON " + tableLog + ".SrNo = " + sDatabaseName + ".dbo." + tableCampaign + ".SrNo ";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableFileMaster + " ON " + tableFileMaster + ".File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                    }
                }
                else if (lblByMasterField.Text == "True")
                {
                    // With the All option, every log row is joined. The master-driven shape keeps
                    // masters without calls through left joins and moves its campaign filter to
                    // the mapping table.
                    searchQuery = searchQuery + " LEFT OUTER JOIN " + tableLog + " ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id ";
                    searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableCampaign + " ON " + tableMaster + ".Master_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".Customer_Id ";
                    searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableFileMaster + " ON " + tableFileMaster + ".File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                    LogCondition = LogCondition.Replace(tableLog + ".Campaign_Id", sDatabaseName + ".dbo." + tableCampaign + ".Campaign_Id");
                }
                else
                {
                    // Log-driven All: every log row appears, with its master row and mapping row
                    // where they exist.
                    searchQuery = searchQuery + " RIGHT OUTER JOIN " + tableLog + " ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id ";
                    searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableCampaign + " ON " + tableLog + ".SrNo = " + sDatabaseName + ".dbo." + tableCampaign + ".SrNo ";
                    searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableFileMaster + " ON " + tableFileMaster + ".File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                }
                // Campaign names come from the log's Campaign_Id, and hangup descriptions come
                // from the mapping's Hangup_Cause.
                searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Campaign_Master ON " + tableLog + ".Campaign_Id = " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id";
                searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.HangupCause_Master ON " + tableCampaign + ".Hangup_Cause = " + sDatabaseName + ".dbo.HangupCause_Master.HangupCause_Code";

                // Criteria appear in the outer WHERE as well as in the subquery when one was
                // built. With By_Master_Fields False, the criteria group takes the place of the 1
                // = 1 anchor, which works because every other fragment starts with AND.
                if (!string.IsNullOrEmpty(CriteriaCondition) && lblByMasterField.Text == "True")
                {
                    searchQuery = searchQuery + " WHERE 1 = 1 AND " + CriteriaCondition + MasCondition + LogCondition;
                }
                else if (string.IsNullOrEmpty(CriteriaCondition) && lblByMasterField.Text == "True")
                {
                    searchQuery = searchQuery + " WHERE 1 = 1 " + MasCondition + LogCondition;
                }
                else if (!string.IsNullOrEmpty(CriteriaCondition) && lblByMasterField.Text == "False")
                {
                    searchQuery = searchQuery + " WHERE " + CriteriaCondition + MasCondition + LogCondition;
                }
                else
                {
                    searchQuery = searchQuery + " WHERE  1 = 1 " + MasCondition + LogCondition;
                }

                if (rbDisposed.SelectedValue == "System Disposed")
                {
                    searchQuery = searchQuery + " AND CallStatus IS NULL AND " + tableCampaign + ".Hangup_Cause IS NOT NULL";
                }
                if (rbDisposed.SelectedValue == "Agent Disposed")
                {
                    searchQuery = searchQuery + " AND CallStatus IS NOT NULL ";
                }
                // Last Call keeps only the log rows equal to the mapping's Last_Log_Id.
                if (rdoReportOption.SelectedValue == "Last Call")
                {
                    searchQuery = searchQuery + " AND " + tableLog + ".Log_Id = " + tableCampaign + ".Last_Log_Id ";
                }
            }
            string grpCondition = string.Empty;
            string orderCondition = string.Empty;
            bool isOrderBy = false;
            bool isGroupBy = false;
            string fieldValue = "";
            // The ORDER BY and GROUP BY lists come from rows flagged Order_By or Group_By that
            // have no aggregate function, and formula rows contribute their formula text. With
            // rows A and B both flagged for ordering, the query ends in ORDER BY A, B.
            for (int i = 0; i < dtSearch.Rows.Count; i++)
            {
                if (dtSearch.Rows[i]["Order_By"].ToString() == "True" && dtSearch.Rows[i]["Function_Name"].ToString() == "--Select--")
                {
                    if (dtSearch.Rows[i]["Field_Name"].ToString() == "--Formula")
                    {
                        fieldValue = dtSearch.Rows[i]["Field_Formula"].ToString();
                    }
                    else
                    {
                        fieldValue = dtSearch.Rows[i]["Field_Name"].ToString();
                    }
                    if (orderCondition == string.Empty)
                    {
                        orderCondition = fieldValue;
                    }
                    else
                    {
                        orderCondition = orderCondition + ", " + fieldValue;
                    }
                    isOrderBy = true;
                }

                if (dtSearch.Rows[i]["Group_By"].ToString() == "True" && dtSearch.Rows[i]["Function_Name"].ToString() == "--Select--")
                {
                    if (dtSearch.Rows[i]["Field_Name"].ToString() == "--Formula")
                    {
                        fieldValue = dtSearch.Rows[i]["Field_Formula"].ToString();
                    }
                    else
                    {
                        fieldValue = dtSearch.Rows[i]["Field_Name"].ToString();
                    }
                    if (grpCondition == string.Empty)
                    {
                        grpCondition = fieldValue;
                    }
                    else
                    {
                        grpCondition = grpCondition + ", " + fieldValue;
                    }
                    isGroupBy = true;
                }
            }
            if (isGroupBy)
                searchQuery = searchQuery + " GROUP BY " + grpCondition;
            if (isOrderBy)
                searchQuery = searchQuery + " ORDER BY " + orderCondition;
        }
        else
        {
            // Ad-hoc call log: rows are numbered with row_number as SrNo, and identity columns
            // come before Fields, whose leading comma joins onto them.
            searchQuery = "SELECT ";
            if (RbtCallType.SelectedValue == "Not Dialed")
            {
                // Not Dialed rows are numbered by Master_Id because no log row is joined. The
                // master table supplies Master_ID or Phone_No, depending on Hide_Phone_No.
                searchQuery += "row_number() OVER (ORDER BY Master_Id ) AS SrNo ";
                if (Convert.ToBoolean(Hide_Phone_No.Text))
                {
                    searchQuery = searchQuery + "," + tableMaster + ".Master_ID";
                }
                else
                {
                    searchQuery = searchQuery + "," + tableMaster + ".Phone_No";
                }
            }
            else
            {
                // Call rows are numbered by Log_Id. When phone numbers are shown, the master's
                // number appears as Primary_Phone_no next to the number stored on the log row.
                searchQuery = searchQuery + "row_number() OVER (ORDER BY " + tableLog + ".Log_Id) AS SrNo," + tableLog + ".Log_Id ";
                if (Convert.ToBoolean(Hide_Phone_No.Text))
                {
                    searchQuery = searchQuery + "," + tableLog + ".Master_ID";
                }
                else
                {
                    searchQuery = searchQuery + "," + tableMaster + ".Phone_No Primary_Phone_no" + "," + tableLog + ".Phone_No";
                }
            }
            //if agent check to play recording
            if (rdoReportOption.SelectedValue == "Call Log With Recording")
            {
                // Recording mode adds CRM_UNIQUE_ID and Call_Connected, and it adds Log_Id only
                // when the text so far lacks it.
                if (searchQuery.Contains("Log_Id"))
                {
                    searchQuery = searchQuery + Fields + ",CRM_UNIQUE_ID," + tableLog + ".Call_Connected FROM " + tableMaster;
                }
                else
                {
                    searchQuery = searchQuery + Fields + ",CRM_UNIQUE_ID," + tableLog + ".Log_Id," + tableLog + ".Call_Connected FROM " + tableMaster;
                }
            }
            else
            {
                searchQuery = searchQuery + Fields + "  FROM " + tableMaster;
            }

            // Branch_Master is always left-joined, so master rows without a branch still appear.
            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Branch_Master ON " + sDatabaseName + ".dbo.Branch_Master.Branch_Id = " + tableMaster + ".Branch_Id ";
            // Not Dialed joins the campaign mapping and the campaign master with inner joins and
            // filters on MasCondition alone.
            if (RbtCallType.SelectedValue == "Not Dialed")
            {
                searchQuery = searchQuery + " JOIN " + sDatabaseName + ".dbo." + tableCampaign + " ON " + tableMaster + ".Master_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".Customer_Id " +
                    " JOIN " + sDatabaseName + ".dbo.Campaign_Master ON " + sDatabaseName + ".dbo." + tableCampaign + ".Campaign_Id = " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id ";
                searchQuery = searchQuery + " WHERE 1 = 1 " + MasCondition;
            }
            else
            {
                // Options other than All and recording join a latest-call subquery that holds only
                // the highest Log_Id per customer within the date range and campaign.
                if (rdoReportOption.SelectedValue != "All" && rdoReportOption.SelectedValue != "Call Log With Recording")
                {
                    searchQuery = searchQuery + " LEFT OUTER JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id FROM " + tableLog + " WHERE 1 = 1 ";

                    if (Start_Time.Text != "" || End_Time.Text != "")
                    {
                        if (Start_Time.Text != string.Empty)
                        {

                            string[] StartDate = Start_Time.Text.Split('/');
                            if (StartDate.Length == 3)
                            {

                                string desDate = StartDate[2] + "-" + StartDate[1] + "-" + StartDate[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                                searchQuery = searchQuery + " AND Start_Time > '" + desDate.Replace("'", "''") + "' ";
                            }
                        }
                        if (End_Time.Text != string.Empty)
                        {
                            string[] EndDate = End_Time.Text.Split('/');
                            if (EndDate.Length == 3)
                            {
                                string desDate = EndDate[2] + "-" + EndDate[1] + "-" + EndDate[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                                searchQuery = searchQuery + " AND End_Time < '" + desDate.Replace("'", "''") + "' ";
                            }
                        }
                    }
                    if (Campaign_Name.SelectedIndex > 0)
                    {
                        searchQuery = searchQuery + " AND Campaign_Id = " + FunciotnClassObj.StringToInt(Campaign_Name.SelectedValue);
                    }
                    searchQuery = searchQuery + " GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = " + tableMaster + ".Master_Id ";

                    // The Master field group left-joins the log on that latest Log_Id. Other
                    // groups right-join the log on it, which keeps every log row.
                    if (rdoReportFields.SelectedValue == "Master")
                    {
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + tableLog + " ON Last_Call_Log.Log_Id = " + tableLog + ".Log_Id ";
                    }
                    else
                    {
                        searchQuery = searchQuery + " RIGHT OUTER JOIN " + tableLog + " ON Last_Call_Log.Log_Id = " + tableLog + ".Log_Id ";
                    }
                }
                else if (rdoReportFields.SelectedValue == "Master")
                {
                    searchQuery = searchQuery + " LEFT OUTER JOIN " + tableLog + " ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id ";
                }
                else
                {
                    searchQuery = searchQuery + " RIGHT OUTER JOIN " + tableLog + " ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id ";
                }
                // Shared joins: the campaign mapping by SrNo, the campaign master, the team
                // leader's User_Master row through the log's Team_Leader_Id, that user's group
                // rights, and the hangup descriptions.
                searchQuery = searchQuery + " LEFT JOIN " + sDatabaseName + ".dbo." + tableCampaign + " ON " + tableLog + ".SrNo = " + sDatabaseName + ".dbo." + tableCampaign + ".SrNo " +
                    " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Campaign_Master ON " + tableLog + ".Campaign_Id = " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id " +
                " LEFT OUTER JOIN " + sDatabaseName + ".dbo.User_Master on " + tableLog + ".Team_Leader_Id = " + sDatabaseName + ".dbo.User_Master.User_Id " +
                " LEFT OUTER JOIN " + sDatabaseName + ".dbo.User_Mastre_Group_Rights on " + sDatabaseName + ".dbo.User_Master.User_Group_Id = " + sDatabaseName + ".dbo.User_Mastre_Group_Rights.Group_Id " +
                " LEFT OUTER JOIN " + sDatabaseName + ".dbo.HangupCause_Master on " + sDatabaseName + ".dbo." + tableCampaign + ".Hangup_Cause = " + sDatabaseName + ".dbo.HangupCause_Master.HangupCause_Code";
                // The Master group anchors the WHERE with 1 = 1. Other groups require Log_Id != 0,
                // which also excludes rows whose Log_Id is NULL.
                if (rdoReportFields.SelectedValue == "Master")
                {
                    searchQuery = searchQuery + " WHERE 1 = 1 " + MasCondition + LogCondition;
                }
                else
                {
                    searchQuery = searchQuery + " WHERE " + tableLog + ".Log_Id != 0 " + MasCondition + LogCondition;
                }
                // Disposition and last-call restrictions are appended after the filters, in the
                // same way as in the report path.
                if (rbDisposed.SelectedValue == "System Disposed")
                {
                    searchQuery = searchQuery + " AND CallStatus IS NULL AND " + tableCampaign + ".Hangup_Cause IS NOT NULL";
                }
                if (rbDisposed.SelectedValue == "Agent Disposed")
                {
                    searchQuery = searchQuery + " AND CallStatus IS NOT NULL ";
                }
                if (rdoReportOption.SelectedValue == "Last Call")
                {
                    searchQuery = searchQuery + " AND " + tableLog + ".Log_Id = " + tableCampaign + ".Last_Log_Id ";
                }
            }
        }
        // The finished text reaches the preview pages through Session["searchQuery"]; nothing is
        // run here.
        Session["searchQuery"] = searchQuery;
        string RepName = "";
        // The selected report's name, or Call Log when no report is chosen, is passed to the
        // preview page as its title.
        if (Report_Name.SelectedIndex > 0)
        {
            RepName = Report_Name.SelectedItem.Text;
        }
        else
        {
            RepName = "Call Log";
        }

        //call log with recording
        if (rdoReportOption.SelectedValue == "Call Log With Recording")
        {
            // Recording mode opens PreviewRecReport.aspx, passing the records-per-page text as
            // parsed by StringToDecimal.
            RepName = "Call Log With Recording";
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Report", "window.open('PreviewRecReport.aspx?recordPerPageQ=" + FunciotnClassObj.StringToDecimal(txtRecordPerPage.Text.Trim()) + "&ReportName=" + RepName + "')", true);
        }


        // Preview opens PreviewReport.aspx for on-screen viewing; any other search type adds
        // contentTypeQ=Excel to the same page. Both registrations use the script key Report.
        if (RdBtnSearchType.SelectedValue == "Preview")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Report", "window.open('PreviewReport.aspx?recordPerPageQ=" + FunciotnClassObj.StringToDecimal(txtRecordPerPage.Text.Trim()) + "&ReportName=" + RepName + "')", true);
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Report", "window.open('PreviewReport.aspx?recordPerPageQ=" + FunciotnClassObj.StringToDecimal(txtRecordPerPage.Text.Trim()) + "&ReportName=" + RepName + "&contentTypeQ=Excel')", true);
        }
    }
    /// <summary>
    /// Choosing a report locks the field checklist and copies the report's defaults into the option
    /// controls. Clearing it unlocks the checklist and resets the master-field flag to False.
    /// </summary>
    protected void Report_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Report_Name.SelectedIndex > 0)
        {
            rdoReportFields.Enabled = false;
            // ISNULL defaults Disposed_By to index 2 and Last_Call_Log to index 0. isReportQuery
            // is True when the report has no stored query, and only then is the report option list
            // enabled.
            dtTemp = FunciotnClassObj.GetData("SELECT ISNULL(Disposed_By,2) Disposed_By,ISNULL(Last_Call_Log,0) Last_Call_Log,CASE WHEN Report_Query IS NULL OR Report_Query = '' THEN 'True' ELSE 'False' END isReportQuery,CASE WHEN By_Master_Fields IS NULL OR By_Master_Fields = 0 THEN 'False' ELSE 'True' END By_Master_Fields FROM Report_Master WHERE Report_Id =" + FunciotnClassObj.StringToInt(Report_Name.SelectedValue));
            if (dtTemp.Rows.Count > 0)
            {
                // The stored numbers are used directly as list indexes, so they must be valid
                // positions in rdoReportOption and rbDisposed.
                rdoReportOption.SelectedIndex = FunciotnClassObj.StringToInt(dtTemp.Rows[0]["Last_Call_Log"].ToString());
                rbDisposed.SelectedIndex = FunciotnClassObj.StringToInt(dtTemp.Rows[0]["Disposed_By"].ToString());
                rdoReportOption.Enabled = Convert.ToBoolean(dtTemp.Rows[0]["isReportQuery"].ToString());
                lblByMasterField.Text = dtTemp.Rows[0]["By_Master_Fields"].ToString();
            }
        }
        else
        {
            rdoReportFields.Enabled = true;
            lblByMasterField.Text = "False";
        }
    }

    protected void Disposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Refills Sub_Disposition from the chosen disposition's comma-separated Sub_Dispositions,
        // making one item per entry: a row holding a,b,c gives three items.
        DataTable dt = FunciotnClassObj.GetData("SELECT Sub_Dispositions,Sub_Dispositions Sub_Dispositions1 FROM CallStatus WHERE Call_Status ='" + Disposition.SelectedValue.Replace("'", "''") + "' AND Sub_Dispositions IS NOT NULL AND Sub_Dispositions!='' AND PID=" + Session["PId"].ToString());
        // Clone copies the two columns without any rows. Each split entry becomes one row with the
        // same text in both columns, which serve as value and text.
        DataTable dt1 = dt.Clone();
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            string[] arrSubDispositions = dt.Rows[i][0].ToString().Split(',');
            for (int j = 0; j < arrSubDispositions.Length; j++)
            {
                DataRow dtTemprow = dt1.NewRow();
                dtTemprow["Sub_Dispositions"] = arrSubDispositions[j];
                dtTemprow["Sub_Dispositions1"] = arrSubDispositions[j];
                dt1.Rows.Add(dtTemprow);
                dt1.AcceptChanges();
            }
        }
        Sub_Disposition.Items.Clear();
        Sub_Disposition.DataSource = dt1;
        // A --Select-- entry with the value --Select-- is placed first either way. The search
        // filters on sub-disposition only when the selected index is above 0.
        if (dt.Rows.Count > 0)
        {
            Sub_Disposition.DataValueField = dt1.Columns[0].ToString();
            Sub_Disposition.DataTextField = dt1.Columns[1].ToString();
            Sub_Disposition.DataBind();
            Sub_Disposition.Items.Insert(0, "--Select--");
            Sub_Disposition.Items[0].Value = "--Select--";
        }
        else
        {
            Sub_Disposition.Items.Clear();
            Sub_Disposition.Items.Insert(0, "--Select--");
            Sub_Disposition.Items[0].Value = "--Select--";
        }

    }
}
