/*
 * Builds a record-search page for the process held in Session["pid"]: filter controls are
 * generated from that process's Process_Master rows, the values entered in them become an SQL
 * condition, and the matching master records are bound to a grid. Page_Load rebuilds the filter
 * controls on every request, because getSearchCondition finds them by ID in PlaceHolder_Master and
 * would fail if they were missing. On first load the search runs at once, and the search button
 * runs it again. The condition is passed from getSearchCondition to getSearchedData through
 * ViewState["searchQuery"]. Picking a record redirects to CallTransfer.aspx with that record's
 * phone number encrypted.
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
using System.Text.RegularExpressions;
using System.Drawing;
using System.Globalization;
using AjaxControlToolkit;

public partial class SearchRecords : MyDataPage
{
    protected Label lblPhoneNo;
    protected Label lblcallmode;
    protected PlaceHolder PlaceHolder_Master;
    protected ImageButton imgBtnSearch;
    protected Label lblMessage;
    protected GridView gvIntermediateData;
    protected UpdatePanel UpdatePanel1;
    protected Label ErrorMessage;
    /// <summary>
    /// Holds the process's phone-masking flag as text, and its text persists across postbacks.
    /// getSearchedData reads it twice: once compared to 'true' inside SQL, and once through
    /// Convert.ToBoolean.
    /// </summary>
    protected Label Hide_Phone_No;
    protected HtmlGenericControl ShowError;
    protected HtmlTable SoftwareBackColor;
    /// <summary>
    /// Process row for the current pid, reloaded on every request. Row 0 supplies the column count
    /// and font size used for the filter layout.
    /// </summary>
    public DataTable dtProcess;
    /// <summary>
    /// Filter-enabled field definitions, excluding I-Frame fields. The same rows drive both
    /// GetTableFields and getSearchCondition, so the controls that are built and the controls that
    /// are read always match.
    /// </summary>
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtSearch;
    /// <summary>
    /// TextBox1 through RadioButtonList1 are reused as scratch references while controls are built.
    /// Each creation overwrites the previous one, so after GetTableFields they point only at the
    /// last control of each type.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label label1;
    private int pid;

    /// <summary>
    /// Typed accessor that casts the request's profile to the default profile type.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get { return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }

    /// <summary>
    /// Typed accessor that casts the current application instance to the global.asax class.
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance
    {
        get { return ((global::ASP.global_asax)(this.Context.ApplicationInstance)); }
    }

    /// <summary>
    /// Runs on every request. It loads process settings, rebuilds the filter form, and searches
    /// only on the first load. Any exception is shown in the ShowError panel.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Clears any error left from an earlier request, so only errors from this request are
            // shown.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            if (Session["Agent_Name"] == null)
            {
                // Passing false does not end the request, so the rest of Page_Load still runs
                // after the redirect is set.
                Response.Redirect("login.aspx?Status=Logout", false);
            }
            // ISNULL turns a NULL flag into 0. The label keeps the result so the search code can
            // decide whether phone columns are masked.
            Hide_Phone_No.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid=" + Session["pid"].ToString() + "");
            if (!IsPostBack)
            {
                // Query values are HTML-encoded before display. lblPhoneNo also seeds the Phone No
                // filter box and the fallback search condition.
                if (Request.QueryString["CallerId"] != null)
                    lblPhoneNo.Text = HttpUtility.HtmlEncode(Request.QueryString["CallerId"].ToString());
                if (Request.QueryString["callmode"] != null)
                    lblcallmode.Text = HttpUtility.HtmlEncode(Request.QueryString["callmode"].ToString());
                if (ViewState["SoftwareBackColor"] != null)
                    SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
                else
                {
                    // Prefixes the stored colour with "#" to make an HTML colour, and keeps it in
                    // ViewState under the same key that is checked above.
                    ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "");
                }
            }
            // Both tables are reloaded on postbacks too, so the dynamically added controls exist
            // again before their posted values are read.
            dtProcess = FunctionClassObj.GetData("SELECT * FROM Process WHERE Pid = " + Session["pid"].ToString() + "");
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + Session["pid"].ToString() + " AND Field_Type NOT IN ('I-Frame')");
            // no_of_master_column sets how many filter fields share one layout row. Font_Size is
            // applied to every generated label and input.
            GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
            if (!IsPostBack)
            {
                // The first search uses only the defaults: the Phone No box preset from CallerId,
                // the pre-selected radio buttons and the unchecked check boxes.
                getSearchedData();
            }
            // Appends the session's company name to the page title on every request.
            this.Title = this.Title + " " + Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// Builds and runs the grid query. getSearchCondition must run first, because the WHERE tail is
    /// read back from ViewState["searchQuery"].
    /// </summary>
    protected void getSearchedData()
    {
        
        getSearchCondition();

        // FOR XML PATH('') joins one item per field, ordered by Order_No, and each item starts
        // with a comma. Starting SUBSTRING at 1 keeps the leading comma, so the result fits
        // straight after Campaign_Name and is cut at 200000 characters. When masking is on, a
        // Phone No field is built as six asterisks plus its last four characters, aliased back to
        // the field name. For example, 9876543210 becomes ******3210, and an empty value is turned
        // into NULL so the column is NULL.
        string Field_Name = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + CASE WHEN Field_Type='Phone No' AND '" + Hide_Phone_No.Text + "'='true' THEN '''******''+RIGHT(CASE WHEN '+Field_Name+'='''' THEN NULL ELSE '+Field_Name+' END ,4) '+ Field_Name ELSE Field_Name END FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + Session["pid"].ToString() + " ORDER BY Order_No FOR XML PATH('')),1,200000)");
        // When masking is on, the literal is placed in front of Phone_No, so Phone_No becomes an
        // alias and the whole column shows asterisks. SN numbers the rows by SrNo. The LEFT JOINs
        // keep master rows that have no campaign mapping, with a NULL Campaign_Name. "WHERE 1=1"
        // lets every stored condition begin with AND. Convert.ToBoolean throws if the label text
        // is not a boolean string, and the caller's catch then reports the error.
        string qry = "SELECT ROW_NUMBER() OVER (ORDER BY SrNo) SN,SrNo,Master_Id," + (Convert.ToBoolean(Hide_Phone_No.Text) ? "'**********'" : "") + " Phone_No,Campaign_Name"+ Field_Name + " FROM Process_" + Session["pid"].ToString() + "_Master LEFT JOIN Campaign_"+ Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_"+ Session["pid"].ToString() + "_Mapping.Customer_Id  LEFT JOIN Campaign_Master ON Campaign_" + Session["pid"].ToString() + "_Mapping.Campaign_Id = Campaign_master.Campaign_Id WHERE 1=1 " + ViewState["searchQuery"];

        // When the session campaign has Agent_Mapping set to 1, only rows assigned to the
        // logged-in agent are shown.
        if (FunctionClassObj.ExecuteScalar("SELECT Agent_Mapping FROM Campaign_Master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])) + "") == 1)
            qry += " AND Agent_Id='" + Session["Agent_Name"] + "'";

        DataTable dt = FunctionClassObj.GetData(qry);
        gvIntermediateData.DataSource = dt;
        gvIntermediateData.DataBind();
        
        // An empty result still binds the grid, which clears any earlier rows, and then shows the
        // no-record message.
        if (dt.Rows.Count > 0)
        {
            lblMessage.Text = "";
        }
        else
        {
            lblMessage.Text = "No record found !!";
        }
    }

    /// <summary>
    /// Keeps only the ASCII digits 0 to 9, in order. For example, "+91 (98) 765-43" becomes
    /// "919876543", and input with no digits gives an empty string.
    /// </summary>
    public string StringToPhoneNo(string Value)
    {
        string retValue=string.Empty;
        foreach (char chTemp in Value)
        {
            if (chTemp >= '0' && chTemp <= '9')
            {
                retValue = retValue + chTemp;
            }
        }
        return retValue;
    }

    /// <summary>
    /// The clicked button's CommandArgument is used as the Master_Id. The page looks up that
    /// record's phone number and opens CallTransfer.aspx in editlog mode with the number encrypted.
    /// </summary>
    protected void LinkButton2_Click(object sender,EventArgs e)
    {
       // Any exception, including a failed lookup, is caught and ignored, so the user stays on the
       // page with no message.
       try
        {
        LinkButton btnSelected = (LinkButton)sender;
        string CustomerPhone = FunctionClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + Session["pid"].ToString() + "_Master WHERE Master_Id=" + btnSelected.CommandArgument);
        Response.Redirect("CallTransfer.aspx?callmode=editlog&Caller_Id=" + FunctionClassObj.EncryptString(CustomerPhone) + "&MasterId=" + btnSelected.CommandArgument);
      
        }
        catch (Exception)
        {

        }
    }
    /// <summary>
    /// Lays out pairs of table rows, a label row above a data row, with up to l fields per pair. k
    /// is the first field index of the current pair and n is the index just past its last field.
    /// For "Master", indexes -2 and -1 are extra Master Id and Phone No cells that take the first
    /// two slots. The IDs given to the controls here are the IDs getSearchCondition looks up later.
    /// </summary>
    public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        int k = 0;
        int n = l;
        Table tableTemp = new Table();
        tableTemp.HorizontalAlign = HorizontalAlign.Left;
        tableTemp.CellPadding = 1;
        tableTemp.CellSpacing = 0;
        tableTemp.BorderWidth = 0;

        TableRow tableRowLabel, tableRowData;
        TableCell tableCell;

        // loop is the number of row pairs, rows / l rounded up. l must not be zero, because it is
        // used as a divisor.
        int loop = paraDt.Rows.Count / l;

        if (paraDt.Rows.Count % l != 0)
            loop++;

        if (tableType == "Master")
        {
            // Worked example with 7 fields and l = 4: loop is 2, and becomes 3 here. The first
            // pair covers -2 to 1, the second covers 2 to 5, and the third covers 6. With 6 fields
            // the third pair has k = n = 6, so an empty row pair is added.
            k = -2;
            n = Math.Min(n - 2, paraDt.Rows.Count);
            loop++;
        }
        for (int iRows = 0; iRows < loop; iRows++)
        {
            tableRowLabel = new TableRow();
            tableRowData = new TableRow();

            for (int iCols = k; iCols < n; iCols++)
            {

                // Master Id cell. The box starts empty on each build, and its posted text is
                // restored later in the page cycle.
                if (iCols == -2)
                {
                    tableCell = new TableCell();
                    tableCell.Text = "Master Id :";
                    tableCell.Font.Bold = true;
                    tableCell.Font.Size = Font_Size;
                    tableCell.HorizontalAlign = HorizontalAlign.Left;
                    tableRowLabel.Cells.Add(tableCell);

                    tableCell = new TableCell();
                    tableCell.HorizontalAlign = HorizontalAlign.Left;
                    tableCell.VerticalAlign = VerticalAlign.Top;
                    TextBox1 = new TextBox();
                    TextBox1.ID = "Master_ID";
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = Unit.Pixel(1);
                    TextBox1.Font.Size = Font_Size;
                    tableRowData.Cells.Add(tableCell);
                    tableCell.Controls.Add(TextBox1);
                }
                else if (iCols == -1)
                {
                    tableCell = new TableCell();
                    tableCell.Text = "Phone No :";
                    tableCell.Font.Bold = true;
                    tableCell.Font.Size = Font_Size;
                    tableCell.HorizontalAlign = HorizontalAlign.Left;
                    tableRowLabel.Cells.Add(tableCell);

                    tableCell = new TableCell();
                    tableCell.HorizontalAlign = HorizontalAlign.Left;
                    tableCell.VerticalAlign = VerticalAlign.Top;
                    TextBox1 = new TextBox();
                    TextBox1.ID = "Phone_No";
                    TextBox1.Text = lblPhoneNo.Text;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = Unit.Pixel(1);
                    TextBox1.Font.Size = Font_Size;
                    tableRowData.Cells.Add(tableCell);
                    tableCell.Controls.Add(TextBox1);
                }
                else
                {
                    string Field_Description = paraDt.Rows[iCols]["Field_Description"].ToString();
                    string Field_Name = paraDt.Rows[iCols]["Field_Name"].ToString();
                    string Control_Type = paraDt.Rows[iCols]["Control_Type"].ToString();
                    int iControl_Width = FunctionClassObj.StringToInt(paraDt.Rows[iCols]["Control_Width"].ToString());
                    int iControl_Lines = FunctionClassObj.StringToInt(paraDt.Rows[iCols]["Control_Lines"].ToString());
                    string sDefault_Value = paraDt.Rows[iCols]["Default_Value"].ToString();
                    string sCombo_Value = paraDt.Rows[iCols]["Combo_Value"].ToString();
                    string Field_Type = paraDt.Rows[iCols]["Field_Type"].ToString();
                    // Convert.ToBoolean throws InvalidCastException when By_Other_DB is NULL,
                    // which stops the whole layout.
                    bool bOther_db = Convert.ToBoolean(paraDt.Rows[iCols]["By_Other_DB"]);

                    // Label
                    tableCell = new TableCell();
                    tableCell.Text = Field_Description + ":";
                    tableCell.Font.Bold = true;
                    tableCell.Font.Size = Font_Size;
                    tableCell.HorizontalAlign = HorizontalAlign.Left;
                    tableCell.VerticalAlign = VerticalAlign.Top;
                    tableRowLabel.Cells.Add(tableCell);

                    // Textbox
                    tableCell = new TableCell();
                    tableCell.HorizontalAlign = HorizontalAlign.Left;
                    tableCell.VerticalAlign = VerticalAlign.Top;
                    // Field_Type "Decimal" is checked before Control_Type, so a Decimal field
                    // always gets From_ and To_ range boxes, whatever control type it is set to.
                    if (Field_Type == "Decimal")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + Field_Name;
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = Unit.Pixel(1);
                        TextBox1.Width = Unit.Pixel(50);
                        TextBox1.ToolTip = "From";
                        TextBox1.Font.Size = Font_Size;
                        tableCell.Controls.Add(TextBox1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + Field_Name;
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = Unit.Pixel(1);
                        TextBox1.Width = Unit.Pixel(50);
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.ToolTip = "To";
                        tableCell.Controls.Add(TextBox1);

                        // chk_ boxes are added only when tableType is "Log". Page_Load passes
                        // "Master", so this page never builds them.
                        if (tableType == "Log")
                        {
                            // Checkbox for update
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        // The control ID is the raw Field_Name, and getSearchCondition finds the
                        // control by that same name.
                        TextBox1.ID = Field_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = Unit.Pixel(1);
                        TextBox1.Font.Size = Font_Size;
                        tableCell.Controls.Add(TextBox1);

                        if (tableType == "Log")
                        {
                            // Checkbox for update
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = Field_Name;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.BorderColor = Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = Unit.Pixel(1);
                        DropDownList1.Font.Size = Font_Size;
                        if (bOther_db == true)
                        {
                            // Each @@...@@ token is replaced with '%_%' before the value is handed
                            // to BindDropDown. The lazy pattern matches the shortest token and
                            // needs at least one character between the markers. For example,
                            // "a@@City@@b" becomes "a'%_%'b".
                            if (sCombo_Value.Contains("@@"))
                            {
                                string pattern = @"@@.*?.@@";
                                MatchCollection matches = Regex.Matches(sCombo_Value, pattern);
                                foreach (Match match in matches)
                                {
                                    sCombo_Value = sCombo_Value.Replace(match.Value, "'%_%'");
                                }
                            }
                            FunctionClassObj.BindDropDown(ref DropDownList1, sCombo_Value);
                        }
                        else
                        {
                            // The comma list is split without trimming, so spaces stay in the item
                            // text. The first item is "--Select--" with an empty value, and
                            // getSearchCondition skips a field whose selected text is still
                            // "--Select--".
                            string[] sItem = sCombo_Value.Split(',');
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string s in sItem)
                            {
                                DropDownList1.Items.Add(s);
                            }
                        }
                        tableCell.Controls.Add(DropDownList1);

                        if (tableType == "Log")
                        {
                            // Checkbox for update
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "List Box")
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = Field_Name;
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.BorderColor = Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = Unit.Pixel(1);
                        ListBox1.Font.Size = Font_Size;
                        if (bOther_db == true)
                        {
                            // Same @@ token replacement as the combo box, before BindListBox fills
                            // the list.
                            if (sCombo_Value.Contains("@@"))
                            {
                                string pattern = @"@@.*?.@@";
                                MatchCollection matches = Regex.Matches(sCombo_Value, pattern);
                                foreach (Match match in matches)
                                {
                                    sCombo_Value = sCombo_Value.Replace(match.Value, "'%_%'");
                                }
                            }
                            FunctionClassObj.BindListBox(ref ListBox1, sCombo_Value);
                        }
                        else
                        {
                            // The list has no placeholder item. If nothing is selected,
                            // SelectedItem is null and the search skips the field.
                            string[] sItem = sCombo_Value.Split(',');
                            foreach (string s in sItem)
                            {
                                ListBox1.Items.Add(s);
                            }
                        }
                        tableCell.Controls.Add(ListBox1);

                        if (tableType == "Log")
                        {
                            // Checkbox for update
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = Field_Name;
                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = Unit.Pixel(1);
                        RadioButtonList1.Font.Size = Font_Size;
                        string[] sItem = sCombo_Value.Split(',');
                        foreach (string s in sItem)
                        {
                            RadioButtonList1.Items.Add(s);
                        }
                        // The first option is pre-selected, so getSearchCondition always adds an
                        // equality condition for every radio field. An empty Combo_Value still
                        // gives one empty item, so Items[0] exists.
                        RadioButtonList1.Items[0].Selected = true;
                        tableCell.Controls.Add(RadioButtonList1);

                        if (tableType == "Log")
                        {
                            // Checkbox for update
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Check Box")
                    {
                        // An unchecked box is still read, so each check box field always adds a
                        // condition for 'True' or 'False'.
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = Field_Name;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        tableCell.Controls.Add(CheckBox1);

                        if (tableType == "Log")
                        {
                            // Checkbox for update
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tableCell.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Date Time Picker")
                    {
                        // The From box is 100 px wide for "Date Time" fields and 80 px otherwise.
                        // The To box below is always 100 px.
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + Field_Name;
                        TextBox1.ToolTip = "From " + Field_Description;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = Unit.Pixel(1);
                        TextBox1.Font.Size = Font_Size;
                        if (Field_Type == "Date Time")
                        {
                            TextBox1.Width = Unit.Pixel(100);
                        }
                        else
                        {
                            TextBox1.Width = Unit.Pixel(80);
                        }
                        tableCell.Controls.Add(TextBox1);

                        if (Field_Type == "Date Time")
                        {
                            // The hour list holds 00 to 23, zero-padded to two digits. Its
                            // selected text is appended to the date in getSearchCondition.
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "From_HH_" + Field_Name;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = Unit.Pixel(1);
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
                            tableCell.Controls.Add(DropDownList1);

                            // The minute list holds 00 to 59. Its ToolTip is set to tableType
                            // rather than to a description.
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "From_MM_" + Field_Name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = Unit.Pixel(1);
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
                            tableCell.Controls.Add(DropDownList1);
                        }

                        // The calendar is added to UpdatePanel1's content container, not to this
                        // cell, and finds its box through TargetControlID. Its dd/MM/yyyy format
                        // is the text that ConvertMdy later receives.
                        CalendarExtender calStartDate = new AjaxControlToolkit.CalendarExtender();
                        calStartDate.ID = "From_Calender_" + Field_Name;
                        calStartDate.Enabled = true;
                        calStartDate.Format = "dd/MM/yyyy";
                        calStartDate.TargetControlID = "From_" + Field_Name;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(calStartDate);


                        // A one-space label separates the From controls from the To controls.
                        Label spacebtn = new Label();
                        spacebtn.Text = " ";
                        tableCell.Controls.Add(spacebtn);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + Field_Name;
                        TextBox1.ToolTip = "To " + Field_Description;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = Unit.Pixel(1);
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.Width = Unit.Pixel(100);
                        tableCell.Controls.Add(TextBox1);

                        if (Field_Type == "Date Time")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "To_HH_" + Field_Name;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = Unit.Pixel(1);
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
                            tableCell.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "To_MM_" + Field_Name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = Unit.Pixel(1);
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
                            tableCell.Controls.Add(DropDownList1);
                        }

                        // Second calendar, targeting the To_ box, with the same format and
                        // placement as the From calendar.
                        CalendarExtender calEndDate = new AjaxControlToolkit.CalendarExtender();
                        calEndDate.ID = "To_Calender_" + Field_Name;
                        calEndDate.Enabled = true;
                        calEndDate.Format = "dd/MM/yyyy";
                        calEndDate.TargetControlID = "To_" + Field_Name;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(calEndDate);

                        if (tableType == "Log")
                        {
                            // Checkbox for update
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tableCell.Controls.Add(CheckBox1);
                        }
                    }
                    tableRowData.Cells.Add(tableCell);
                }
            }
            tableTemp.Rows.Add(tableRowLabel);
            tableTemp.Rows.Add(tableRowData);
            // Moves the window on by l fields. n is capped at the row count, so the last pair
            // holds only the fields that remain.
            k = k + l;
            if (n + l <= paraDt.Rows.Count)
                n = n + l;
            else
                n = paraDt.Rows.Count;
        }
        // The whole table goes into the placeholder in one add, after all rows are built.
        paraPlaceHolder.Controls.Add(tableTemp);
    }

    /// <summary>
    /// Runs the search again with the values posted in the rebuilt filter controls. Errors appear
    /// in lblMessage rather than the ShowError panel.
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
    /// Turns each filled filter into an " AND ..." fragment and stores the joined string in
    /// ViewState for getSearchedData. It depends on GetTableFields having already built the
    /// controls with matching IDs.
    /// </summary>
    protected void getSearchCondition()
    {
        string strsrch = "";
        string tablename = "Process_" + Session["pid"].ToString() + "_Master";

        if (((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim() != "")
        {
            // Single quotes are removed from the typed text, and Master_Id is compared as a quoted
            // string.
            strsrch = strsrch + " AND " + tablename + ".Master_Id = '" + ((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim().Replace("'", "") + "'";
        }
        if (((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim() != "")
        {
            // A LIKE with no added wildcards is an exact match unless the user types % or _
            // themselves.
            strsrch = strsrch + " AND " + tablename + ".Phone_No LIKE '" + ((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim().Replace("'", "") + "'";
        }
        int i;
        for (i = 0; i <= dtProcessMaster.Rows.Count - 1; i++)
        {
            string Field_Name = dtProcessMaster.Rows[i]["Field_Name"].ToString();
            string Control_Type = dtProcessMaster.Rows[i]["Control_Type"].ToString();
            string Field_Type = dtProcessMaster.Rows[i]["Field_Type"].ToString();
            // Decimal fields and date pickers are range filters. Both ends may be empty, in which
            // case no condition is added.
            if (Field_Type == "Decimal" | Control_Type =="Date Time Picker")
            {
                string From_Value = ((TextBox)PlaceHolder_Master.FindControl("from_" + Field_Name)).Text.Trim().Replace("'", "");
                // For "Date Time" fields the chosen hour and minute are appended as " HH:MM", but
                // only when a date was entered.
                if ((!string.IsNullOrEmpty(From_Value) && Field_Type == "Date Time"))
                    From_Value = From_Value + " " + ((DropDownList)PlaceHolder_Master.FindControl("From_HH_" + Field_Name)).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_Master.FindControl("From_MM_" + Field_Name)).SelectedItem.Text;
                string To_Value = ((TextBox)PlaceHolder_Master.FindControl("to_" + Field_Name)).Text.Trim().Replace("'", "");

                if ((!string.IsNullOrEmpty(To_Value) && Field_Type == "Date Time"))
                    To_Value = To_Value + " " + ((DropDownList)PlaceHolder_Master.FindControl("To_HH_" + Field_Name)).SelectedItem.Text + ":" + ((DropDownList)PlaceHolder_Master.FindControl("To_MM_" + Field_Name)).SelectedItem.Text;

                // A Decimal bound is parsed with the invariant culture and written back out, so
                // "1e3" becomes 1000. Text that does not parse throws FormatException, which
                // reaches the caller's catch.
                if (Control_Type != "Date Time Picker" && !string.IsNullOrEmpty(From_Value))
                    From_Value = decimal.Parse(From_Value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

                if (Control_Type != "Date Time Picker" && !string.IsNullOrEmpty(To_Value))
                    To_Value = decimal.Parse(To_Value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

                // Date bounds go through ConvertMdy and are then wrapped in quotes. Numbers stay
                // unquoted.
                if (Control_Type =="Date Time Picker" && !string.IsNullOrEmpty(From_Value))
                    From_Value = "'" + FunctionClassObj.ConvertMdy(From_Value) + "'";

                if (Control_Type == "Date Time Picker" && !string.IsNullOrEmpty(To_Value))
                    To_Value = "'" + FunctionClassObj.ConvertMdy(To_Value) + "'";

                // With both bounds, BETWEEN is used. For example, From 10 and To 20.5 on field F
                // give " AND [F] BETWEEN 10 AND 20.5". With only From, the test is equality, not
                // >=. With only To, it is <=.
                if (!string.IsNullOrEmpty(From_Value) && !string.IsNullOrEmpty(To_Value))
                {
                    strsrch = strsrch + " AND [" + Field_Name + "] BETWEEN " + From_Value + " AND " + To_Value + "";
                }
                else if (!string.IsNullOrEmpty(From_Value))
                {
                    strsrch = strsrch + " AND [" + Field_Name + "] = " + From_Value + "";
                }
                else if (!string.IsNullOrEmpty(To_Value))
                {
                    strsrch = strsrch + " AND [" + Field_Name + "] <= " + To_Value + "";
                }
            }
            else if (Control_Type == "Text Box")
            {
                // Text box fields are matched exactly, with single quotes removed. Unlike the
                // range fields, these field names are not bracketed.
                if (((TextBox)PlaceHolder_Master.FindControl(Field_Name)).Text.Trim() != "")
                {
                    strsrch = strsrch + " AND " + Field_Name + " ='" + ((TextBox)PlaceHolder_Master.FindControl(Field_Name)).Text.Trim().Replace("'", "") + "'";
                }
            }
            else if (Control_Type == "Combo Box")
            {
                // The selected text is inserted into the condition as it is, and "--Select--"
                // means no filter.
                string txt_Value = ((DropDownList)PlaceHolder_Master.FindControl(Field_Name)).SelectedItem.Text;
                if (txt_Value!="--Select--")
                {
                    strsrch = strsrch + " AND " + Field_Name + " = '" + txt_Value + "'";
                }
            }
            else if (Control_Type == "List Box")
            {
                ListItem selectedItem = ((ListBox)PlaceHolder_Master.FindControl(Field_Name)).SelectedItem;
                // A null selection is mapped to "--Select--", so an unselected list adds nothing.
                string txt_Value = selectedItem != null ? selectedItem.Text : "--Select--";
                if (txt_Value != "--Select--")
                {
                    strsrch = strsrch + " AND " + Field_Name + " = '" + txt_Value + "'";
                }
            }
            else if (Control_Type == "Radio Button")
            {
                // A radio selection always exists because the first option is pre-selected, so
                // every radio field always adds a condition.
                strsrch = strsrch + " AND " + Field_Name + " = '" + ((RadioButtonList)PlaceHolder_Master.FindControl(Field_Name)).SelectedItem.Text + "'";
            }
            else if (Control_Type == "Check Box")
            {
                // bool.ToString gives 'True' or 'False', so even an unchecked box filters the
                // results.
                strsrch = strsrch + " AND " + Field_Name + "='" + ((CheckBox)PlaceHolder_Master.FindControl(Field_Name)).Checked + "'";
            }
        }
        // Reached only when no filter was added at all. That needs no radio or check box fields
        // and empty boxes and lists. In that case the search falls back to an exact match on the
        // caller's number, with quotes doubled rather than removed.
        if (string.IsNullOrEmpty(strsrch))
        {
            strsrch = " AND Phone_No='" + lblPhoneNo.Text.Replace("'", "''") + "'";
        }
        // getSearchedData reads this key right after the call, and again on later searches.
        ViewState["searchQuery"] = strsrch;
    }

    
}
