/*
 * Shows a search form built from the process's filterable field definitions, turns what the user
 * enters into a SQL filter, and binds the matching customer records to a grid. Page_Load rebuilds
 * the whole form on every request, so on a postback the posted values land in controls that
 * getSearchCondition can find again by ID. getSearchedData calls getSearchCondition, which writes
 * its " AND ..." fragment to ViewState["searchQuery"]; getSearchedData then appends that fragment
 * after "WHERE 1=1". The row link buttons only write to Session and to the agent's extension row.
 * They do not redirect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using AjaxControlToolkit;


public partial class SearchRecords : MyDataPage
{
    /// <summary>
    /// The single Process row for the session's pid. Its no_of_master_column and Font_Size values
    /// set the form layout.
    /// </summary>
    public DataTable dtProcess;
    /// <summary>
    /// Filterable field definitions (Allow_Filter = 1, I-Frame rows excluded). The same table
    /// drives both the controls GetTableFields creates and the loop in getSearchCondition that
    /// reads them, so both walk the same field list.
    /// </summary>
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtSearch;
    /// <summary>
    /// TextBox1 through label1 are scratch references. GetTableFields points each one at the newest
    /// control it creates, so after it runs they hold only the last control of each kind.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label label1;

    int pid;

    /// <summary>
    /// Runs on every request, in this order: session check, phone-masking flag, first-load
    /// query-string values, then the dynamic form. Any exception is shown in the ShowError panel
    /// rather than propagated.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;

            if (Session["Agent_Name"] == null)
            {
                // With endResponse false the response is not ended, so the rest of Page_Load still
                // runs on this request.
                Response.Redirect("login.aspx?Status=Logout", false);
            }

            // The flag is kept in a label because both GetTableFields and getSearchedData read it
            // with Convert.ToBoolean. It has to be set before GetTableFields runs, because that
            // method uses it to hide the phone box.
            Hide_Phone_No.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid=" + Session["pid"].ToString());

            if (!Page.IsPostBack)
            {
                if (Request.QueryString["Caller_Id"] != null)
                    lblPhoneNo.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString());

                if (Request.QueryString["callmode"] != null)
                    lblcallmode.Text = Request.QueryString["callmode"].ToString();

                // The colour is read from the database once and then taken from ViewState on later
                // loads.
                if (ViewState["SoftwareBackColor"] != null)
                {
                    SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
                }
                else
                {
                    ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                }
            }

            // These loads and GetTableFields run on postbacks as well. Dynamically created
            // controls must be recreated on each request, otherwise FindControl in
            // getSearchCondition would return null and the cast would throw.
            dtProcess = FunctionClassObj.GetData("SELECT * FROM Process WHERE Pid = " + Session["pid"].ToString());
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + Session["pid"].ToString() + " AND Field_Type NOT IN ('I-Frame')");

            // Rows[0] throws when no Process row exists for the pid. The catch below then shows
            // that message.
            GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));

            // Only the first load searches on its own; later searches come from
            // imgBtnSearch_Click.
            if (!Page.IsPostBack)
                getSearchedData();

            Title = Title + " " + Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Builds the result query from the filter fragment and binds it to gvIntermediateData.
    /// getSearchCondition runs first so that ViewState["searchQuery"] reflects the controls'
    /// current values.
    /// </summary>
    protected void getSearchedData()
    {
        getSearchCondition();

        bool EnableDial = false;

        // Enable_Dial for the session's campaign decides below whether the grid's first column is
        // shown.
        EnableDial = Convert.ToBoolean(FunctionClassObj.ExecuteScalar("Select Enable_Dial From Campaign_Master Where Process_Id=" + Session["pid"].ToString() + " AND Campaign_Id =" + Session["CampaignId"]));

        // FOR XML PATH('') joins ',' + Field_Name for every filterable field in Order_No order,
        // for example ",City,Age". SUBSTRING from position 1 keeps the leading comma, so the list
        // can be appended straight after [File_Name] in the select list.
        string Display_List = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + Session["pid"].ToString() + " ORDER BY Order_No FOR XML PATH('')),1,200000)");

        // Table names are built from the pid; pid 7 gives Process_7_Master, Campaign_7_Mapping and
        // File_7_Master. When phone masking is on, "'**********' Phone_No" selects the constant
        // under the Phone_No alias. Otherwise the empty string leaves the real column. "WHERE 1=1"
        // lets every stored fragment begin with " AND ".
        string strSql = "SELECT ROW_NUMBER() OVER (ORDER BY SrNo) SN,SrNo,Master_Id," + (Convert.ToBoolean(Hide_Phone_No.Text) ? "'**********'" : "") + " Phone_No,Campaign_Name,[File_Name]" + Display_List + " FROM Process_" + Session["pid"].ToString() + "_Master LEFT JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id  LEFT JOIN Campaign_Master ON Campaign_" + Session["pid"].ToString() + "_Mapping.Campaign_Id = Campaign_master.Campaign_Id LEFT JOIN File_" + Session["pid"].ToString() + "_Master ON Campaign_" + Session["pid"].ToString() + "_Mapping.File_Id = File_" + Session["pid"].ToString() + "_Master.File_Id WHERE 1=1 " + Convert.ToString(ViewState["searchQuery"]);
        // When the campaign's Agent_Mapping value equals 1, results are limited to rows whose
        // Agent_Id is the logged-in agent. Quotes in the name are doubled so the literal stays
        // intact.
        if (FunctionClassObj.ExecuteScalar("SELECT Agent_Mapping FROM Campaign_Master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])))==1)
            strSql = strSql + " AND Agent_Id='" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "'";

        gvIntermediateData.Columns[0].Visible = EnableDial;

        // The session's EnableEncryption setting is passed along to GetData with the query.
        DataTable dt = FunctionClassObj.GetData(strSql, FunctionClassObj.StringToBoolean(Session["EnableEncryption"]));
        gvIntermediateData.DataSource = dt;
        gvIntermediateData.DataBind();
    }

    /// <summary>
    /// Keeps only the characters '0' to '9' in their original order; for example "+91 (98) 765-4"
    /// gives "91987654". An empty string gives an empty result, and a null argument throws when the
    /// foreach starts.
    /// </summary>
    public string StringToPhoneNo(string Value)
    {
        string ReturnValue = string.Empty;
        char c;
        foreach (char s in Value)
        {
            c = s;
            if (c >= '0' && c <= '9') ReturnValue = ReturnValue + c.ToString();
        }
        return ReturnValue;
    }

    /// <summary>
    /// Handles a row's link button. Its ToolTip carries the SrNo and its CommandArgument the
    /// Master_Id, which is turned into an integer before the phone-number lookup. The number and
    /// SrNo go into Session and any previous LogId is cleared.
    /// </summary>
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lnk = (LinkButton)sender;
            Session["SrNo"] = lnk.ToolTip;
            Session["Phone_No"] = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["pid"].ToString() + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(lnk.CommandArgument));
            Session["LogId"] = null;

            // Only a number that the DNC check does not flag is written to the agent's extension
            // row. That row gets Called_No, a cleared Dial_Time, a timestamp Unique_Id in
            // yyyyMMdd-HHmmss form (a local time of 9:05:03 ends in "-090503") and CRM_State
            // 'Manual'.
            if (!FunctionClassObj.IsDNCNumber(Session["Phone_No"].ToString(), FunctionClassObj.StringToInt(Convert.ToString(Session["pid"]))))
            {
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Called_No = '" + Session["Phone_No"].ToString().Replace("'", "''") + "',Dial_Time = NULL,Unique_Id = '" + System.DateTime.Now.ToString("yyyyMMdd-HHmmss") + "',CRM_State = 'Manual' WHERE Extention_No = '" + Session["Extention_No"].ToString().Replace("'", "''") + "'");
            }
            else
            {
                // The text is appended rather than assigned, so repeated clicks on flagged numbers
                // add the notice again.
                lblMessage.Text += "Please check Phone No. is an DNC Number.";
            }
        }
        catch (Exception ex)
        {
            // A missing Session["Extention_No"] or Session["Phone_No"] throws here and the message
            // is shown in lblMessage.
            lblMessage.Text = "Error : " + ex.Message;
        }
    }

    /// <summary>
    /// Lays out paraDt's fields as a table with l label/input pairs per line. Each loop pass adds
    /// one label row (tr1) and one input row (tr2). For "Master", the indexes -3, -2 and -1 add the
    /// fixed Master Id, Phone No and Email Id boxes before the data rows, and l must not be zero
    /// because it is a divisor. Trace with l = 4 and 6 rows: count = 1 + 1 = 2, plus 1 for Master =
    /// 3, and high starts at 1. Pass 1 covers j = -3..0, pass 2 covers 1..4 and pass 3 covers 5.
    /// </summary>
    public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        int hap = 0;
        int high = l;
        Table table = new Table();
        table.HorizontalAlign = HorizontalAlign.Left;
        table.CellPadding = 1;
        table.CellSpacing = 0;
        table.BorderWidth = 0;
        TableRow tr2, tr1;
        TableCell tc;
        int count = paraDt.Rows.Count / l;
        if (paraDt.Rows.Count % l != 0) count = count + 1;
        if (tableType == "Master")
        {
            hap = -3;
            high = high - 3;
            // With few rows, high is capped so the first pass stops at the last field. With 0 rows
            // it covers only the three fixed boxes.
            if (high > paraDt.Rows.Count)
                high = paraDt.Rows.Count;
            count = count + 1;
        }
        for (int k = 0; k < count; k++)
        {
            tr2 = new TableRow();
            tr1 = new TableRow();
            for (int j = hap; j < high; j++)
            {
                if (j == -3)
                {
                    tc = new TableCell();
                    tc.Text = "Master Id :";
                    tc.Font.Bold = true;
                    tc.Font.Size = Font_Size;
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tr1.Cells.Add(tc);

                    tc = new TableCell();
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tc.VerticalAlign = VerticalAlign.Top;
                    TextBox1 = new TextBox();
                    // The IDs "Master_ID", "Phone_No" and "SAN_EMAIL_ID" are the names
                    // getSearchCondition passes to FindControl.
                    TextBox1.ID = "Master_ID";
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    tr2.Cells.Add(tc);
                    tc.Controls.Add(TextBox1);
                }
                else if (j == -2)
                {
                    tc = new TableCell();
                    tc.Text = "Phone No :";
                    tc.Font.Bold = true;
                    tc.Font.Size = Font_Size;
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tr1.Cells.Add(tc);

                    tc = new TableCell();
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tc.VerticalAlign = VerticalAlign.Top;
                    // When masking is on, both the cell and the box are hidden. The box still
                    // exists, and its Text still holds lblPhoneNo's value.
                    tc.Visible = !Convert.ToBoolean(Hide_Phone_No.Text);
                    TextBox1 = new TextBox();
                    TextBox1.ID = "Phone_No";
                    TextBox1.Text = lblPhoneNo.Text;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Visible = !Convert.ToBoolean(Hide_Phone_No.Text);
                    tr2.Cells.Add(tc);
                    tc.Controls.Add(TextBox1);
                }
                else if (j == -1)
                {
                    tc = new TableCell();
                    tc.Text = "Email Id :";
                    tc.Font.Bold = true;
                    tc.Font.Size = Font_Size;
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tr1.Cells.Add(tc);

                    tc = new TableCell();
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tc.VerticalAlign = VerticalAlign.Top;
                    TextBox1 = new TextBox();
                    TextBox1.ID = "SAN_EMAIL_ID";
                    TextBox1.Text = string.Empty;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    tr2.Cells.Add(tc);
                    tc.Controls.Add(TextBox1);
                }
                else
                {
                    // Each data field's settings come from its Process_Master row. By_Other_DB
                    // chooses between binding combo and list values through FunctionClassObj and
                    // splitting Combo_Value on commas.
                    string desc = paraDt.Rows[j]["Field_Description"].ToString();
                    string field = paraDt.Rows[j]["Field_Name"].ToString();
                    string type = paraDt.Rows[j]["Control_Type"].ToString();
                    int width = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Width"].ToString());
                    int lines = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Lines"].ToString());
                    string value = paraDt.Rows[j]["Default_Value"].ToString();
                    string comboValue = paraDt.Rows[j]["Combo_Value"].ToString();
                    string fieldType = paraDt.Rows[j]["Field_Type"].ToString();
                    bool Other_DB = Convert.ToBoolean(paraDt.Rows[j]["By_Other_DB"]);

                    tc = new TableCell();
                    tc.Text = desc + ":";
                    tc.Font.Bold = true;
                    tc.Font.Size = Font_Size;
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tc.VerticalAlign = VerticalAlign.Top;
                    tr1.Cells.Add(tc);

                    tc = new TableCell();
                    tc.HorizontalAlign = HorizontalAlign.Left;
                    tc.VerticalAlign = VerticalAlign.Top;

                    // Field_Type "Decimal" is tested before Control_Type, so such a field always
                    // gets a From_/To_ pair of 50-pixel boxes whatever its control type.
                    // getSearchCondition reads it as a range.
                    if (fieldType == "Decimal")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + field;
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.ToolTip = "From";
                        TextBox1.Font.Size = Font_Size;
                        tc.Controls.Add(TextBox1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + field;
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.ToolTip = "To";
                        tc.Controls.Add(TextBox1);
                        // The chk_ check boxes are added only when tableType is "Log". Page_Load
                        // calls this method with "Master".
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field;
                            CheckBox1.Style["Position"] = "Static";
                            tc.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = field;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        tc.Controls.Add(TextBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field;
                            CheckBox1.Style["Position"] = "Static";
                            tc.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = field;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = Font_Size;
                        if (Other_DB)
                        {
                            // Each "@@...@@" span (with at least one character between the
                            // markers) is replaced by '%_%' before binding. For example "x =
                            // @@Name@@" becomes "x = '%_%'".
                            if (comboValue.Contains("@@"))
                            {
                                string pattern = "@@.*?.@@";
                                MatchCollection macthed_items = Regex.Matches(comboValue, pattern);
                                foreach (Match match in macthed_items)
                                {
                                    comboValue = comboValue.Replace(match.Value, "'%_%'");
                                }
                            }
                            FunctionClassObj.BindDropDown(ref DropDownList1, comboValue);
                        }
                        else
                        {
                            // The first item has the text "--Select--" and an empty value.
                            // getSearchCondition skips the field while that text is selected.
                            string[] strCollection = comboValue.Split(',');
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string s in strCollection)
                            {
                                DropDownList1.Items.Add(s);
                            }
                        }

                        tc.Controls.Add(DropDownList1);

                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field;
                            CheckBox1.Style["Position"] = "Static";
                            tc.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "List Box")
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = field;
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.BorderColor = Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        // Multiple selection is allowed. getSearchCondition hands the list to
                        // GetSelectedFromList to get one string for the filter.
                        ListBox1.SelectionMode = ListSelectionMode.Multiple;
                        ListBox1.Font.Size = Font_Size;
                        if (Other_DB)
                        {
                            if (comboValue.Contains("@@"))
                            {
                                string pattern = "@@.*?.@@";
                                MatchCollection macthed_items = Regex.Matches(comboValue, pattern);
                                foreach (Match match in macthed_items)
                                {
                                    comboValue = comboValue.Replace(match.Value, "'%_%'");
                                }
                            }
                            FunctionClassObj.BindListBox(ref ListBox1, comboValue);
                        }
                        else
                        {
                            string[] strCollection = comboValue.Split(',');
                            foreach (string s in strCollection)
                            {
                                ListBox1.Items.Add(s);
                            }
                        }

                        tc.Controls.Add(ListBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field;
                            CheckBox1.Style["Position"] = "Static";
                            tc.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = field;
                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = Font_Size;
                        // Splitting an empty Combo_Value still yields one empty item, so Items[0]
                        // exists. Selecting it means the field always posts a value, and
                        // getSearchCondition always adds a condition for radio fields.
                        string[] strCollection = comboValue.Split(',');
                        foreach (string s in strCollection)
                        {
                            RadioButtonList1.Items.Add(s);
                        }
                        RadioButtonList1.Items[0].Selected = true;
                        tc.Controls.Add(RadioButtonList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field;
                            CheckBox1.Style["Position"] = "Static";
                            tc.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Check Box")
                    {
                        // A check box field always posts a value. getSearchCondition always adds a
                        // condition with its Checked value as "True" or "False".
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = field;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        tc.Controls.Add(CheckBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field;
                            CheckBox1.Style["Position"] = "Static";
                            tc.Controls.Add(CheckBox1);
                        }
                    }
                    else if (type == "Date Time Picker")
                    {
                        // A date field gets a From_ box (100 pixels wide for "Date Time", 80
                        // otherwise) and a To_ box. For "Date Time" each box is also followed by
                        // an hour and a minute list. getSearchCondition appends those to the date
                        // text.
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + field;
                        TextBox1.ToolTip = "From " + desc;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        if (fieldType == "Date Time")
                        {
                            TextBox1.Width = 100;
                        }
                        else
                        {
                            TextBox1.Width = 80;
                        }
                        tc.Controls.Add(TextBox1);
                        if (fieldType == "Date Time")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "From_HH_" + field;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            // Hours 0 to 23 are zero-padded to two digits (7 becomes "07"), so the
                            // text joins directly into "HH:MM".
                            for (int i = 0; i < 24; i++)
                            {
                                if (i < 10)
                                {
                                    DropDownList1.Items.Add("0" + i.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(i.ToString());
                                }
                            }
                            tc.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "From_MM_" + field;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            for (int i = 0; i < 60; i++)
                            {
                                if (i < 10)
                                {
                                    DropDownList1.Items.Add("0" + i.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(i.ToString());
                                }
                            }
                            tc.Controls.Add(DropDownList1);
                        }
                        // The calendar is added to UpdatePanel1's content rather than to the cell.
                        // It targets the From_ box by ID and fills it in dd/MM/yyyy form, which
                        // getSearchCondition passes to ConvertMdy.
                        CalendarExtender CalendarExtender1 = new CalendarExtender();
                        CalendarExtender1.ID = "From_Calender_" + field;
                        CalendarExtender1.Enabled = true;
                        CalendarExtender1.Format = "dd/MM/yyyy";
                        CalendarExtender1.TargetControlID = "From_" + field;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender1);

                        label1 = new Label();
                        // A one-space label separates the From and To parts within the cell.
                        label1.Text = " ";
                        tc.Controls.Add(label1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + field;
                        TextBox1.ToolTip = "To " + desc;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.Width = 100;
                        tc.Controls.Add(TextBox1);
                        if (fieldType == "Date Time")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "To_HH_" + field;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            for (int i = 0; i < 24; i++)
                            {
                                if (i < 10)
                                {
                                    DropDownList1.Items.Add("0" + i.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(i.ToString());
                                }
                            }
                            tc.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "To_MM_" + field;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            for (int i = 0; i < 60; i++)
                            {
                                if (i < 10)
                                {
                                    DropDownList1.Items.Add("0" + i.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(i.ToString());
                                }
                            }
                            tc.Controls.Add(DropDownList1);
                        }
                        CalendarExtender CalendarExtender2 = new CalendarExtender();
                        CalendarExtender2.ID = "To_Calender_" + field;
                        CalendarExtender2.Enabled = true;
                        CalendarExtender2.Format = "dd/MM/yyyy";
                        CalendarExtender2.TargetControlID = "To_" + field;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(CalendarExtender2);

                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + field;
                            CheckBox1.Style["Position"] = "Static";
                            tc.Controls.Add(CheckBox1);
                        }
                    }
                    // Data-field cells join the input row only here. The fixed-field cells above
                    // were added to tr2 inside their own branches.
                    tr2.Cells.Add(tc);
                }
            }

            table.Rows.Add(tr1);
            table.Rows.Add(tr2);
            // Moves the window on by l fields and caps its end at the row count. In the 6-row
            // trace, high goes 1, then 5, then 6.
            hap = l + hap;
            if (high + l <= paraDt.Rows.Count)
                high = high + l;
            else
                high = paraDt.Rows.Count;
        }
        paraPlaceHolder.Controls.Add(table);
    }

    /// <summary>
    /// Runs the search again using the values just posted into the controls that Page_Load
    /// recreated. Errors, including unparsable numbers, go to lblMessage.
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            getSearchedData();
        }
        catch (Exception ex)
        {
            lblMessage.Text = "Error : " + ex.Message;
        }
    }

    /// <summary>
    /// Turns each filled-in control into an " AND ..." condition on Process_&lt;pid&gt;_Master
    /// columns and stores the joined string in ViewState. Free-text values have their single quotes
    /// removed. Values chosen from lists have their quotes doubled instead.
    /// </summary>
    protected void getSearchCondition()
    {
        string Query = "";
        string MasterTbl = "Process_" + Session["pid"].ToString() + "_Master";
        DataTable tempDt = new DataTable();

        if (((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim() != "")
            Query = Query + " AND " + MasterTbl + ".Master_Id = '" + ((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim().Replace("'", "") + "'";

        if (((TextBox)PlaceHolder_Master.FindControl("SAN_EMAIL_ID")).Text.Trim() != "")
            Query = Query + " AND " + MasterTbl + ".SAN_EMAIL_ID = '" + ((TextBox)PlaceHolder_Master.FindControl("SAN_EMAIL_ID")).Text.Trim().Replace("'", "") + "'";

        if (((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim() != "")
            Query = Query + " AND " + MasterTbl + ".Phone_No= '" + ((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim().Replace("'", "") + "'";

        for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
        {
            string field = dtProcessMaster.Rows[i]["Field_Name"].ToString();
            string type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
            string fieldType = dtProcessMaster.Rows[i]["Field_Type"].ToString();

            // Decimal fields and date pickers are read as From/To ranges. With both values the
            // filter is BETWEEN, with only From it is equality, and with only To it is "<=".
            if (fieldType == "Decimal" || type == "Date Time Picker")
            {
                string From_Value = ((TextBox)PlaceHolder_Master.FindControl("from_" + field)).Text.Trim().Replace("'", "");
                // For "Date Time" fields the selected hour and minute are appended. A date text D
                // with 14 and 05 selected becomes "D 14:05" before ConvertMdy rewrites it.
                if (!string.IsNullOrEmpty(From_Value) && fieldType == "Date Time")
                    From_Value = From_Value + " " + ((DropDownList)PlaceHolder_Master.FindControl("From_HH_" + field)).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_Master.FindControl("From_MM_" + field)).SelectedItem.Text;

                string To_Value = ((TextBox)PlaceHolder_Master.FindControl("to_" + field)).Text.Trim().Replace("'", "");
                if (!string.IsNullOrEmpty(To_Value) && fieldType == "Date Time")
                    To_Value = To_Value + " " + ((DropDownList)PlaceHolder_Master.FindControl("To_HH_" + field)).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_Master.FindControl("To_MM_" + field)).SelectedItem.Text;

                if (type == "Date Time Picker" && !string.IsNullOrEmpty(From_Value))
                    From_Value = "'" + FunctionClassObj.ConvertMdy(From_Value) + "'";

                if (type == "Date Time Picker" && !string.IsNullOrEmpty(To_Value))
                    To_Value = "'" + FunctionClassObj.ConvertMdy(To_Value) + "'";

                // Decimal values are re-rendered in invariant culture, so the text placed in the
                // SQL is a decimal number. Text that does not parse throws FormatException to the
                // caller.
                if (type != "Date Time Picker")
                {
                    From_Value = ToDecimalLiteral(From_Value);
                    To_Value = ToDecimalLiteral(To_Value);
                }

                if (!string.IsNullOrEmpty(From_Value) && !string.IsNullOrEmpty(To_Value))
                {
                    Query = Query + " AND [" + field + "] BETWEEN " + From_Value + " AND " + To_Value;
                }
                else if (!string.IsNullOrEmpty(From_Value))
                {
                    Query = Query + " AND [" + field + "] = " + From_Value;
                }
                else if (!string.IsNullOrEmpty(To_Value))
                {
                    Query = Query + " AND [" + field + "] <= " + To_Value;
                }
            }
                else if (type == "Text Box")
            {
                // Text box fields are compared for equality with the trimmed text, with quotes
                // removed.
                if (((TextBox)PlaceHolder_Master.FindControl(field)).Text.Trim() != "")
                    Query = Query + " AND " + field + "= '" + ((TextBox)PlaceHolder_Master.FindControl(field)).Text.Trim().Replace("'", "") + "'";
            }
            else if (type == "Combo Box")
            {
                string selected = ((DropDownList)PlaceHolder_Master.FindControl(field)).SelectedItem.Text;
                if (selected != "--Select--")
                    Query = Query + " AND " + field + " = '" + selected.Replace("'", "''") + "'";
            }
            else if (type == "List Box")
            {
                ListBox ListBox1;
                ListBox1 = (ListBox)PlaceHolder_Master.FindControl(field);

                // Combined selection text from the list box; nothing selected or the "--Select--"
                // text adds no condition.
                string selected = FunctionClassObj.GetSelectedFromList(ref ListBox1);
                if (selected != "--Select--" && selected.Trim() != "")
                    Query = Query + " AND [" + field + "] = '" + selected.Replace("'", "''") + "'";
            }
            else if (type == "Radio Button")
            {
                Query = Query + " AND " + field + " = '" + ((RadioButtonList)PlaceHolder_Master.FindControl(field)).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else if (type == "Check Box")
            {
                Query = Query + " AND " + field + "='" + ((CheckBox)PlaceHolder_Master.FindControl(field)).Checked + "'";
            }
        }

        // This fallback applies only when no condition at all was built. Any radio or check box
        // field always adds one, so with such fields the fallback never applies.
        if (Query == "")
            Query = " AND Phone_No='" + lblPhoneNo.Text.Replace("'", "''") + "'";

        // getSearchedData reads this value right after this method returns, and it is kept across
        // postbacks in ViewState.
        ViewState["searchQuery"] = Query;
    }

    /// <summary>
    /// Parses with NumberStyles.Float in invariant culture and prints the decimal back in invariant
    /// form. For example "1e3" gives "1000" and "12.50" stays "12.50". Null or empty is returned
    /// unchanged so the caller's emptiness checks still work.
    /// </summary>
    private static string ToDecimalLiteral(string value)
    {
        if (string.IsNullOrEmpty(value))
            return value;
        return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Saves in Session a CallTransfer URL in editlog mode for the row's Master_Id (from
    /// CommandArgument), with Log_Id 0 and the session's process and campaign. It does not
    /// navigate.
    /// </summary>
    protected void lnkView_Click(object sender, EventArgs e)
    {
        LinkButton lnk = (LinkButton)sender;
        Session["callmodeurl"] = "CallTransfer.aspx?callmode=editlog&ProcessId=" + Session["Pid"] + "&Campaign_Id=" + Session["CampaignId"] + "&Log_Id=0&MasterId=" + lnk.CommandArgument + "";
    }
}
