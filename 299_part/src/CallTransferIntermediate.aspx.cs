/*
 * Lists the customer records that match an incoming caller's number and lets the agent narrow that
 * list with filter controls built from the process's field settings. It then sends the agent on to
 * a call screen for the chosen record. Page_Load rebuilds the filter table on every request
 * through GetTableFields, so the controls exist before getSearchCondition looks them up by ID.
 * getSearchCondition turns their values into SQL AND clauses kept in ViewState; getSearchedData
 * appends these to a query over the per-process master, mapping, campaign and file tables and
 * binds the result to the grid. LinkButton2_Click redirects for the clicked row. The process id,
 * agent name and campaign id all come from session state.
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
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Globalization;
using AjaxControlToolkit;

public partial class CallTransferIntermediate : MyDataPage
{
    /// <summary>
    /// The Process row for the session's pid; Page_Load reads the columns-per-row count and the
    /// font size from its first row.
    /// </summary>
    public DataTable dtProcess;
    /// <summary>
    /// Process_Master rows for the fields that allow filtering, excluding I-Frame fields;
    /// GetTableFields builds controls from them and getSearchCondition reads those controls back in
    /// the same order.
    /// </summary>
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtSearch;
    /// <summary>
    /// TextBox1 through RadioButtonList1 are working references that GetTableFields reassigns for
    /// each control it creates, so after a build each one points at the last control of its kind.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public RadioButtonList RadioButtonList1;
    public Label label1;
    private int pid;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Hide the error panel at the start of each request so a message from an earlier
            // request does not linger.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;

            if (Session["Agent_Name"] == null)
            {
                // Passing false means the request is not ended here, so the rest of Page_Load
                // still runs after this call.
                Response.Redirect("login.aspx?Status=Logout", false);
            }
            // Read on every request, postbacks included, because GetTableFields and
            // getSearchCondition both branch on this label to choose between the Master_Id box and
            // the Phone_No box.
            Hide_Phone_No.Text = FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Hide_Phone_No,0) FROM Process WHERE Pid=" + Session["pid"].ToString());

            if (!IsPostBack)
            {
                if (Request.QueryString["Caller_Id"] != null)
                {
                    // The value returned by EncryptString is what the page keeps; it feeds the
                    // header message, the prefilled phone box, the fallback filter and both
                    // redirects in LinkButton2_Click.
                    lblPhoneNo.Text = FunctionClassObj.EncryptString(Request.QueryString["Caller_Id"].ToString());
                }
                else
                {
                    // This overload ends the request, so the code below does not run when there is
                    // no Caller_Id.
                    Response.Redirect("CallWaiting.aspx");

                }
                lblMessage.Text = "Phone No. " + lblPhoneNo.Text + " exists multiple times in database.Please select the appropiate Phone No. from following:-";

                if (Request.QueryString["callmode"] != null)
                {
                    // Stored HTML-encoded; LinkButton2_Click copies it into the next page's query
                    // string.
                    lblcallmode.Text = HttpUtility.HtmlEncode(Request.QueryString["callmode"].ToString());
                }
                if (ViewState["SoftwareBackColor"] != null)
                {
                    SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
                }
                else
                {
                    // The chained assignment stores the colour in ViewState and on the page
                    // element at once, with '#' prefixed to the stored value, e.g. FFFFFF becomes
                    // #FFFFFF.
                    ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                }
            }

            // Everything from here is rebuilt on postbacks too: dynamically added controls are not
            // kept between requests, so the filter table must be recreated before the search
            // button's handler reads posted values from it.
            dtProcess = FunctionClassObj.GetData("SELECT * FROM Process WHERE Pid = " + Session["pid"].ToString());
            dtProcessMaster = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + Session["pid"].ToString() + " AND Field_Type NOT IN ('I-Frame')");
            // no_of_master_column sets how many fields share one table row; the Master layout also
            // gives the first row a leading phone or master id box.
            GetTableFields(dtProcessMaster, PlaceHolder_Master, "Master", FunctionClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunctionClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
            // On the first request the grid is filled once, using the prefilled phone box; later
            // refreshes come from the search button.
            if (!IsPostBack)
                getSearchedData();

            this.Title = this.Title + " " + Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception ex)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// Refreshes the grid: getSearchCondition first writes the filter clauses to ViewState, then
    /// they are appended to a SELECT built for the session's process tables.
    /// </summary>
    protected void getSearchedData()
    {
        getSearchCondition();
        string sql = "";
        // FOR XML PATH('') joins the filter field names into one string with a comma before each,
        // e.g. Name and City give ",Name,City", so the text can follow a preceding column
        // directly; SUBSTRING caps it at 200000 characters.
        string sqlFld = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE Allow_Filter = 1 AND Pid = " + Session["pid"].ToString() + " ORDER BY Order_No FOR XML PATH('')),1,200000)");
        // Process 16 takes a separate query shape; every other process uses the general one below.
        if (Session["pid"].ToString() == "16")
        {
            // The derived table keeps only the highest SrNo per Customer_Id, so each master row
            // joins just its latest campaign mapping and appears at most once; "WHERE 1=1" lets
            // every condition be appended starting with " AND ".
            sql = "SELECT ROW_NUMBER() OVER (ORDER BY MaxCampaign.SrNo)SrNo1, MaxCampaign.SrNo,Phone_No,Disposition" + sqlFld + " FROM Process_" + Session["pid"].ToString() + "_Master LEFT JOIN (SELECT MAX(SRNo) SrNo,Customer_Id FROM Campaign_" + Session["pid"].ToString() + "_Mapping GROUP BY Customer_Id) AS MaxCampaign ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = MaxCampaign.Customer_Id "
          + " LEFT JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON MaxCampaign.SrNo=Campaign_" + Session["pid"].ToString() + "_Mapping.SrNo "
          + " WHERE 1=1 ";
         
            // The clauses saved by getSearchCondition on this same call.
            sql += Convert.ToString(ViewState["searchQuery"]);
        }

        else
        {
            // Here each master row joins every one of its campaign mappings, so a customer mapped
            // to two campaigns yields two grid rows, each carrying its campaign name and file
            // name.
            sql = "SELECT ROW_NUMBER() OVER (ORDER BY SrNo) SN,SrNo,Phone_No,Campaign_Name,[File_Name]" + sqlFld + ",Disposition" +
            " FROM Process_" + Session["pid"].ToString() + "_Master " +
            "LEFT JOIN Campaign_" + Session["pid"].ToString() + "_Mapping ON Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_" + Session["pid"].ToString() + "_Mapping.Customer_Id " +
            "LEFT JOIN Campaign_Master ON Campaign_" + Session["pid"].ToString() + "_Mapping.Campaign_Id = Campaign_master.Campaign_Id " +
            "LEFT JOIN File_" + Session["pid"].ToString() + "_Master ON Campaign_" + Session["pid"].ToString() + "_Mapping.File_Id = file_" + Session["pid"].ToString() + "_master.File_Id" +
            " WHERE 1=1 ";
            sql += Convert.ToString(ViewState["searchQuery"]);
        }
        // When the session's campaign has Agent_Mapping equal to 1, the rows are further limited
        // to those assigned to the logged-in agent; single quotes in the name are doubled before
        // it goes into the literal.
        if (FunctionClassObj.ExecuteScalar("SELECT Agent_Mapping FROM Campaign_Master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"]))) == 1)
            sql = sql + " AND Agent_Id='" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "'";
        DataTable dt = FunctionClassObj.GetData(sql);
        gvIntermediateData.DataSource = dt;
        gvIntermediateData.DataBind();
    }
    /// <summary>
    /// Keeps only the ASCII digits of Value in their order, e.g. "+91 (22) 555-01" gives
    /// "912255501"; an empty string gives an empty string, and a null Value throws when the loop
    /// starts.
    /// </summary>
    public string StringToPhoneNo(string Value)
    {
        string temp = string.Empty;

        char c;
        foreach (char x in Value)
        {
            c = x;
            if ((c >= '0') && (c <= '9'))
            {
                temp = temp + c;
            }
        }
        return temp;
    }
    /// <summary>
    /// Runs when a phone number link in the grid is clicked; the link's CommandArgument is used as
    /// the SrNo of a row in the process's mapping table.
    /// </summary>
    protected void LinkButton2_Click(object sender, EventArgs e)
    {
        try
        {

            LinkButton lnkPhoneNo = (LinkButton)sender;
            // Campaign and customer are read with two separate lookups on the same SrNo.
            int Campaign_Id = FunctionClassObj.ExecuteScalar("SELECT Campaign_Id FROM Campaign_" + Session["pid"].ToString() + "_Mapping  WHERE SrNo=" + lnkPhoneNo.CommandArgument);
            int Customer_Id = FunctionClassObj.ExecuteScalar("SELECT Customer_Id FROM Campaign_" + Session["pid"].ToString() + "_Mapping  WHERE SrNo=" + lnkPhoneNo.CommandArgument);
            string customURL = getCustomURLFromCampaign(Campaign_Id);

            // With a Campaign_Id of 0 neither redirect happens and the agent stays on this page.
            if (Campaign_Id > 0)
            {
                // The custom URL is used only when it is set, the campaign is flagged for it, and
                // it does not point back to this page, which would bring the agent straight back
                // here.
                if (!string.IsNullOrEmpty(customURL) && isOpenCustomizeURLOnly(Campaign_Id) && !customURL.Contains("CallTransferIntermediate"))
                {
                    // The ##Agent_Name## and ##PhoneNo## placeholders are filled in, then the
                    // extra parameters are added with '&', so the custom URL is expected to carry
                    // a query string already.
                    Response.Redirect(customURL.Replace("##Agent_Name##", Session["Agent_Name"].ToString()).Replace("##PhoneNo##", FunctionClassObj.EncryptString(lblPhoneNo.Text)) + "&callmode=" + lblcallmode.Text + "&SrNo=" + lnkPhoneNo.CommandArgument + "&MasterId=" + Customer_Id.ToString());
                }
                else
                    Response.Redirect("CallTransfer.aspx?callmode=" + lblcallmode.Text + "&Caller_Id=" + FunctionClassObj.EncryptString(lblPhoneNo.Text) + "&SrNo=" + lnkPhoneNo.CommandArgument);
            }
        }
        catch (Exception ex)
        {

        }
    }

    /// <summary>
    /// Builds an HTML table of filter controls, one per paraDt row, with l fields per line, each
    /// line made of a label row above a control row. The number of lines is the row count divided
    /// by l, rounded up, so l must be positive; zero throws DivideByZeroException. For "Master" one
    /// more line is added and the first line starts at -1, where the phone or master id box takes
    /// one of the l slots. Example, 6 fields and l = 3: lines are box, f0, f1, then f2, f3, f4,
    /// then f5. Control IDs come from Field_Name and are what getSearchCondition looks up.
    /// </summary>
    public void GetTableFields(DataTable paraDt, PlaceHolder paraPlaceHolder, string tableType, int l, int Font_Size)
    {
        int index = 0;
        int last = l;
        Table tblData = new Table();
        tblData.HorizontalAlign = HorizontalAlign.Left;
        tblData.CellPadding = 1;
        tblData.CellSpacing = 0;
        tblData.BorderWidth = 0;
        TableRow trLabels, trControls;
        TableCell tdTmp;
        int row_count = paraDt.Rows.Count / l;
        if ((paraDt.Rows.Count % l) != 0)
        {
            row_count++;
        }
        if (tableType == "Master")
        {
            // Starting at -1 puts the search box first; reducing last by one keeps that first line
            // at l cells, and the extra pass picks up the field pushed to the end.
            index = -1;
            last -= 1;
            row_count++;
        }
        for (int r = 0; r < row_count; r++)
        {

            trLabels = new TableRow();
            trControls = new TableRow();
            for (int i = index; i < last; i++)
            {
                if (i == -1)
                {
                    tdTmp = new TableCell();
                    // Hide_Phone_No decides whether the agent searches by master id or by phone
                    // number; only the phone box is prefilled, using the value kept in lblPhoneNo.
                    if (Convert.ToBoolean(Hide_Phone_No.Text))
                    {
                        tdTmp.Text = "Master Id :";
                    }
                    else
                    {
                        tdTmp.Text = "Phone No :";
                    }
                    tdTmp.Font.Bold = true;
                    tdTmp.Font.Size = Font_Size;
                    tdTmp.HorizontalAlign = HorizontalAlign.Left;
                    trLabels.Cells.Add(tdTmp);

                    tdTmp = new TableCell();
                    tdTmp.HorizontalAlign = HorizontalAlign.Left;
                    tdTmp.VerticalAlign = VerticalAlign.Top;
                    TextBox1 = new TextBox();
                    if (Convert.ToBoolean(Hide_Phone_No.Text))
                    {
                        TextBox1.ID = "Master_ID";
                    }
                    else
                    {
                        TextBox1.ID = "Phone_No";
                        TextBox1.Text = lblPhoneNo.Text;
                    }
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;

                    trControls.Cells.Add(tdTmp);
                    tdTmp.Controls.Add(TextBox1);
                }
                else
                {

                    // Each setting is read from its Process_Master row; Field_Type is checked
                    // before Control_Type, so a Decimal field always gets a From/To pair whatever
                    // its control type.
                    string Field_Description = paraDt.Rows[i]["Field_Description"].ToString();
                    string Field_Name = paraDt.Rows[i]["Field_Name"].ToString();
                    string Control_Type = paraDt.Rows[i]["Control_Type"].ToString();
                    int Control_Width = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Width"].ToString());
                    int Control_Lines = FunctionClassObj.StringToInt(paraDt.Rows[i]["Control_Lines"].ToString());
                    string Default_Value = paraDt.Rows[i]["Default_Value"].ToString();
                    string Combo_Value = paraDt.Rows[i]["Combo_Value"].ToString();
                    string Field_Type = paraDt.Rows[i]["Field_Type"].ToString();
                    bool Load_From_database = Convert.ToBoolean(paraDt.Rows[i]["By_Other_DB"]);

                    tdTmp = new TableCell();
                    tdTmp.Text = Field_Description + ":";
                    tdTmp.Font.Bold = true;
                    tdTmp.Font.Size = Font_Size;
                    tdTmp.HorizontalAlign = HorizontalAlign.Left;
                    tdTmp.VerticalAlign = VerticalAlign.Top;
                    trLabels.Cells.Add(tdTmp);

                    tdTmp = new TableCell();
                    tdTmp.HorizontalAlign = HorizontalAlign.Left;
                    tdTmp.VerticalAlign = VerticalAlign.Top;

                    if (Field_Type == "Decimal") //decimal field
                    {
                        TextBox1 = new TextBox();
                        // The From_ and To_ prefixes match the IDs getSearchCondition reads to
                        // build a range condition.
                        TextBox1.ID = "From_" + Field_Name;
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.ToolTip = "From";
                        TextBox1.Font.Size = Font_Size;
                        tdTmp.Controls.Add(TextBox1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + Field_Name;
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = 50;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.ToolTip = "To";
                        tdTmp.Controls.Add(TextBox1);
                        // This page builds only the "Master" table, so the chk_ boxes for "Log"
                        // are not created here.
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tdTmp.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = Field_Name;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        tdTmp.Controls.Add(TextBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tdTmp.Controls.Add(CheckBox1);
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
                        // When By_Other_DB is set, Combo_Value is handed to BindDropDown instead
                        // of being split as a list.
                        if (Load_From_database == true)
                        {
                            if (Combo_Value.Contains("@@"))
                            {
                                // The lazy pattern matches @@, at least one character, then @@,
                                // and each match is replaced by '%_%', e.g. "x = @@City@@" becomes
                                // "x = '%_%'".
                                string patternStr = "@@.*?.@@";
                                MatchCollection mc = Regex.Matches(Combo_Value, patternStr);
                                foreach (Match Match1 in mc)
                                {
                                    Combo_Value = Combo_Value.Replace(Match1.Value, "'%_%'");
                                }
                            }
                            FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Value);
                        }
                        else
                        {
                            // Otherwise Combo_Value is a comma-separated list, e.g. "Yes,No" gives
                            // the items --Select--, Yes and No.
                            string[] values2 = Combo_Value.Split(',');
                            // The --Select-- item is first and has an empty value;
                            // getSearchCondition skips the filter while its text is selected.
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string val in values2)
                            {
                                DropDownList1.Items.Add(val);
                            }
                        }
                        tdTmp.Controls.Add(DropDownList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tdTmp.Controls.Add(CheckBox1);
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
                        // Same two ways of filling as the combo box, but the comma list gets no
                        // --Select-- item; getSearchCondition treats no selection as no filter.
                        if (Load_From_database == true)
                        {
                            if (Combo_Value.Contains("@@"))
                            {
                                string patternStr = "@@.*?.@@";
                                MatchCollection mc = Regex.Matches(Combo_Value, patternStr);
                                foreach (Match Match1 in mc)
                                {
                                    Combo_Value = Combo_Value.Replace(Match1.Value, "'%_%'");
                                }
                            }
                            FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                        }
                        else
                        {
                            string[] values2 = Combo_Value.Split(',');
                            foreach (string val in values2)
                            {
                                ListBox1.Items.Add(val);
                            }
                        }
                        tdTmp.Controls.Add(ListBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tdTmp.Controls.Add(CheckBox1);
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
                        // Radio options always come from the comma list, even when By_Other_DB is
                        // set.
                        string[] values2 = Combo_Value.Split(',');
                        foreach (string val in values2)
                        {
                            RadioButtonList1.Items.Add(val);
                        }
                        // The first option starts selected, so getSearchCondition always adds an
                        // equality condition for a radio field.
                        RadioButtonList1.Items[0].Selected = true;
                        tdTmp.Controls.Add(RadioButtonList1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tdTmp.Controls.Add(CheckBox1);
                        }
                    }
                    else if (Control_Type == "Check Box")
                    {
                        // Its Checked state is always turned into a condition by
                        // getSearchCondition, so an unchecked box filters for false rather than
                        // being skipped.
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = Field_Name;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        tdTmp.Controls.Add(CheckBox1);
                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tdTmp.Controls.Add(CheckBox1);
                        }

                    }

                    else if (Control_Type == "Date Time Picker")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + Field_Name;
                        TextBox1.ToolTip = "From " + Field_Description;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        // "Date Time" fields get a wider From box plus hour and minute lists;
                        // plain date fields get the text box and calendar only.
                        if (Field_Type == "Date Time")
                        {
                            TextBox1.Width = 100;
                        }
                        else
                        {
                            TextBox1.Width = 80;

                        }
                        tdTmp.Controls.Add(TextBox1);
                        //Date Time With Date Control
                        if (Field_Type == "Date Time")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "From_HH_" + Field_Name;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            // Hours 00 to 23, two digits each, so getSearchCondition can join them
                            // as HH:MM after the date.
                            for (int Date_Loop = 0; Date_Loop < 24; Date_Loop++)
                            {
                                if (Date_Loop < 10)
                                {
                                    DropDownList1.Items.Add("0" + Date_Loop.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(Date_Loop.ToString());
                                }

                            }
                            tdTmp.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "From_MM_" + Field_Name;
                            // The minute list's tooltip is set to the table type.
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            for (int Min_Loop = 0; Min_Loop < 60; Min_Loop++)
                            {
                                if (Min_Loop < 10)
                                {
                                    DropDownList1.Items.Add("0" + Min_Loop.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(Min_Loop.ToString());
                                }
                            }
                            tdTmp.Controls.Add(DropDownList1);
                        }
                        // The calendar is added to UpdatePanel1's content rather than to the cell
                        // and is tied to its text box through TargetControlID; its dd/MM/yyyy
                        // format is the text that getSearchCondition later passes to ConvertMdy.
                        CalendarExtender Calender = new CalendarExtender();
                        Calender.ID = "From_Calender_" + Field_Name;
                        Calender.Enabled = true;
                        Calender.Format = "dd/MM/yyyy";
                        Calender.TargetControlID = "From_" + Field_Name;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(Calender);

                        Label lblSpace = new Label();
                        lblSpace.Text = " ";
                        tdTmp.Controls.Add(lblSpace);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + Field_Name;
                        TextBox1.ToolTip = "To " + Field_Description;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        // The To box is always 100 wide, whatever the field type.
                        TextBox1.Width = 100;
                        tdTmp.Controls.Add(TextBox1);
                        //Date Time With Date Control
                        if (Field_Type == "Date Time")
                        {
                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "To_HH_" + Field_Name;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            for (int Date_Loop = 0; Date_Loop < 24; Date_Loop++)
                            {
                                if (Date_Loop < 10)
                                {
                                    DropDownList1.Items.Add("0" + Date_Loop.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(Date_Loop.ToString());
                                }

                            }
                            tdTmp.Controls.Add(DropDownList1);

                            DropDownList1 = new DropDownList();
                            DropDownList1.ID = "To_MM_" + Field_Name;
                            DropDownList1.ToolTip = tableType;
                            DropDownList1.Style["Position"] = "Static";
                            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                            DropDownList1.BorderStyle = BorderStyle.Solid;
                            DropDownList1.BorderWidth = 1;
                            DropDownList1.Font.Size = Font_Size;
                            for (int Min_Loop = 0; Min_Loop < 60; Min_Loop++)
                            {
                                if (Min_Loop < 10)
                                {
                                    DropDownList1.Items.Add("0" + Min_Loop.ToString());
                                }
                                else
                                {
                                    DropDownList1.Items.Add(Min_Loop.ToString());
                                }
                            }
                            tdTmp.Controls.Add(DropDownList1);
                        }
                        CalendarExtender Calender1 = new CalendarExtender();
                        Calender1.ID = "To_Calender_" + Field_Name;
                        Calender1.Enabled = true;
                        Calender1.Format = "dd/MM/yyyy";
                        Calender1.TargetControlID = "To_" + Field_Name;
                        UpdatePanel1.ContentTemplateContainer.Controls.Add(Calender1);

                        if (tableType == "Log")
                        {
                            CheckBox1 = new CheckBox();
                            CheckBox1.ID = "chk_" + Field_Name;
                            CheckBox1.Style["Position"] = "Static";
                            tdTmp.Controls.Add(CheckBox1);
                        }
                    }

                    trControls.Cells.Add(tdTmp);
                }
            }
            tblData.Rows.Add(trLabels);
            tblData.Rows.Add(trControls);
            // Moves to the next group of l fields; last grows by l but is capped at the field
            // count, so the final line may hold fewer than l fields.
            index += l;
            if ((last + l) <= paraDt.Rows.Count)
            {
                last = last + l;
            }
            else
            {
                last = paraDt.Rows.Count;
            }
        }
        // The finished table is added to the placeholder, where getSearchCondition's FindControl
        // calls look for the controls.
        paraPlaceHolder.Controls.Add(tblData);
    }
    /// <summary>
    /// By the time this runs Page_Load has rebuilt the filter controls and they hold the posted
    /// values, so a new search only needs to rebuild the query and bind the grid.
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            
            getSearchedData(); 
        }
        catch (Exception ex)
        {
            // Errors such as a number that cannot be parsed go to the header label, replacing its
            // usual text.
            lblMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Turns the current filter control values into a string of " AND ..." SQL clauses and stores
    /// it in ViewState for getSearchedData. Fields are read in dtProcessMaster order by the IDs
    /// GetTableFields gave them; a control that is missing makes the cast or property access throw.
    /// </summary>
    protected void getSearchCondition()
    {
        string sql = "";
        string Master_Table = "Process_" + Session["pid"].ToString() + "_Master";
        DataTable dt = new DataTable();
        if (Convert.ToBoolean(Hide_Phone_No.Text))
        {
            // The master id must match exactly, while the phone number below matches as a
            // substring; single quotes are removed from the typed value.
            if (((TextBox)(PlaceHolder_Master.FindControl("Master_Id"))).Text.Trim() != "")
            {
                sql += " AND " + Master_Table + ".Master_Id = '" + ((TextBox)(PlaceHolder_Master.FindControl("Master_Id"))).Text.Trim().Replace("'", "") + "'";
            }
        }
        else
        {
            if (((TextBox)(PlaceHolder_Master.FindControl("Phone_No"))).Text.Trim() != "")
            {
                sql += " AND " + Master_Table + ".Phone_No LIKE '%" + ((TextBox)(PlaceHolder_Master.FindControl("Phone_No"))).Text.Trim().Replace("'", "") + "%'";
            }
        }
        for (int loop = 0; loop < dtProcessMaster.Rows.Count; loop++)
        {
            string Field_Name = dtProcessMaster.Rows[loop]["Field_Name"].ToString();
            string Control_Type = dtProcessMaster.Rows[loop]["Control_Type"].ToString();
            string Field_Type = dtProcessMaster.Rows[loop]["Field_Type"].ToString();
            string strFrom, strTo;
            //Decimal Types
            if (Field_Type == "Decimal" || Control_Type == "Date Time Picker")
            {
                strFrom = ((TextBox)(PlaceHolder_Master.FindControl("from_" + Field_Name))).Text.Trim().Replace("'", "");
                if (!string.IsNullOrEmpty(strFrom) && Field_Type == "Date Time")
                {
                    // For "Date Time" fields the selected hour and minute are appended to the date
                    // text, giving "date HH:MM".
                    strFrom = strFrom + " " + ((DropDownList)(PlaceHolder_Master.FindControl("From_HH_" + Field_Name))).SelectedItem.Text + ":" + ((DropDownList)(PlaceHolder_Master.FindControl("From_MM_" + Field_Name))).SelectedItem.Text;
                }
                strTo = ((TextBox)(PlaceHolder_Master.FindControl("to_" + Field_Name))).Text.Trim().Replace("'", "");
                if (!string.IsNullOrEmpty(strTo) && Field_Type == "Date Time")
                {
                    strTo = strTo + " " + ((DropDownList)(PlaceHolder_Master.FindControl("To_HH_" + Field_Name))).SelectedItem.Text + ":" + ((DropDownList)(PlaceHolder_Master.FindControl("To_MM_" + Field_Name))).SelectedItem.Text;
                }
                if (Field_Type == "Decimal" && !string.IsNullOrEmpty(strFrom))
                {
                    // Parsing with the invariant culture gives a plain SQL number, e.g. "1,234.50"
                    // becomes "1234.50"; text that is not a number throws FormatException, which
                    // the caller shows.
                    strFrom = decimal.Parse(strFrom, NumberStyles.Number, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                if (Field_Type == "Decimal" && !string.IsNullOrEmpty(strTo))
                {
                    strTo = decimal.Parse(strTo, NumberStyles.Number, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
                if (Control_Type == "Date Time Picker" && !string.IsNullOrEmpty(strFrom))
                {
                    // Dates go through ConvertMdy and are then wrapped in quotes, as they are
                    // compared as SQL strings.
                    strFrom = "'" + FunctionClassObj.ConvertMdy(strFrom) + "'";
                }
                if (Control_Type == "Date Time Picker" && !string.IsNullOrEmpty(strTo))
                {
                    strTo = "'" + FunctionClassObj.ConvertMdy(strTo) + "'";
                }

                if (!string.IsNullOrEmpty(strFrom) && !string.IsNullOrEmpty(strTo))
                {
                    sql += " AND [" + Field_Name + "] BETWEEN " + strFrom + " AND " + strTo + "";
                }
                else if (!string.IsNullOrEmpty(strFrom))
                {
                    sql += " AND [" + Field_Name + "] = " + strFrom + "";
                }
                else if (!string.IsNullOrEmpty(strTo))
                {
                    sql += " AND [" + Field_Name + "] <= " + strTo + "";
                }
            }
            // Text Box
            else if (Control_Type == "Text Box")
            {
                // Text boxes give a substring LIKE match, with single quotes removed from the
                // typed value.
                if (((TextBox)(PlaceHolder_Master.FindControl(Field_Name))).Text.Trim() != "")
                {
                    sql += " AND " + Field_Name + " LIKE '%" + ((TextBox)(PlaceHolder_Master.FindControl(Field_Name))).Text.Trim().Replace("'", "") + "%'";
                }
            }
            //Other Controls
            else if (Control_Type == "Combo Box")
            {
                string comboValue = ((DropDownList)(PlaceHolder_Master.FindControl(Field_Name))).SelectedItem.Text;
                // No condition is added while the --Select-- entry is chosen.
                if (comboValue != "--Select--")
                {
                    sql += " AND " + Field_Name + " = '" + comboValue.Replace("'", "''") + "'";
                }
            }
            else if (Control_Type == "List Box")
            {
                ListItem listItem = ((ListBox)(PlaceHolder_Master.FindControl(Field_Name))).SelectedItem;
                // A list box with no selection counts as --Select--, so it adds no condition.
                string listValue = listItem == null ? "--Select--" : listItem.Text;
                if (listValue != "--Select--")
                {
                    sql += " AND " + Field_Name + " = '" + listValue.Replace("'", "''") + "'";
                }
            }
            else if (Control_Type == "Radio Button")
            {
                sql += " AND " + Field_Name + " = '" + ((RadioButtonList)(PlaceHolder_Master.FindControl(Field_Name))).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else if (Control_Type == "Check Box")
            {
                // Checked turns into the text True or False inside the quoted literal.
                sql += " AND " + Field_Name + "='" + ((CheckBox)(PlaceHolder_Master.FindControl(Field_Name))).Checked + "'";
            }
        }
        // Only when no control gave a condition does the search fall back to an exact match on the
        // stored phone value; radio and check box fields always add one, so with any of them
        // present this fallback is never used.
        if (string.IsNullOrEmpty(sql))
        {
            sql = " AND Phone_No='" + lblPhoneNo.Text.Replace("'", "''") + "'";
        }
        // getSearchedData reads this key right after calling this method.
        ViewState["searchQuery"] = sql;
    }
}
