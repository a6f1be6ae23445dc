/*
 * Agent preview-dialing page. On the first load it lists the campaign records still to call and
 * the callbacks now due. On every request it rebuilds search filter controls from the
 * Process_Master and Process_Log configuration rows. All queries are built as SQL text from the
 * session values Pid, CampaignId and Agent_Name, and table names carry the process number, as in
 * Process_7_Master. GetSearchFields and GetSearchFieldsLogFields must run before any click
 * handler, because SearchData and imgBtnNewLead_Click find the posted controls by the IDs those
 * builders assign. Cascading combo boxes post back to DropDownList1_SelectedIndexChanged, and a
 * timer can rerun SearchData.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using OctopusCCMS;
using System.Collections.Generic;


public partial class PreviewDialing : MyDataPage
{
    /// <summary>
    /// Scratch references reused by the builder methods and the cascade handler. Each new control
    /// of that type is assigned here before it is placed in a cell, so after a build these fields
    /// point at the last control created, not at any particular filter.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public Label LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;

    /// <summary>
    /// Runs on every request. The background colour and both grids are filled only on the first
    /// GET. The search tables are rebuilt on every request, because dynamically created controls
    /// must exist again on each postback for ASP.NET to restore their posted values and raise their
    /// events. Any exception is shown in the ShowError area instead of escaping.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (Session["Agent_Name"] == null)
            {

                // Passing false keeps Response.Redirect from ending the request with a thread
                // abort. The rest of Page_Load therefore still runs after the redirect is queued,
                // and failures from the session-dependent code below land in the catch.
                Response.Redirect("login.aspx?Status=Logout", false);
            }
            if (!IsPostBack)
            {
                if (ViewState["SoftwareBackColor"] != null)
                {
                    SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
                }
                else
                {
                    // The stored colour has no leading '#', so one is added: a stored 336699
                    // becomes #336699. The chained assignment sets the page element and caches the
                    // same string in ViewState.
                    ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
                }
                // Neither grid loader runs again on postbacks. From then on gvSearchResults is
                // rebound only through SearchData.
                getNeedToCall();
                getFollowUp();
            }
            // Without a Pid no search controls exist, and SearchData and imgBtnNewLead_Click would
            // not find them. The layout value 1 puts each field in its own caption/input row pair,
            // and both tables use the process's Font_Size.
            if (Session["Pid"] != null)
            {
                bindLatestView();
                GetSearchFields(FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No"), 1, FunctionClassObj.ExecuteScalar("SELECT Font_Size FROM Process WHERE pid = " + Session["Pid"].ToString()));
                // Log fields go into PlaceHolder2. Unlike the master query, this one does not test
                // Agent_Visible, so every filterable log field gets a control.
                GetSearchFieldsLogFields(FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + Session["Pid"].ToString() + " AND Allow_Filter = 1 ORDER BY Order_No"), 1, FunctionClassObj.ExecuteScalar("SELECT Font_Size FROM Process WHERE pid = " + Session["Pid"].ToString()));
            }
            // Appends the company name from session. Convert.ToString turns a missing value into
            // an empty string, which leaves only a trailing space.
            Title = Title + " " + Convert.ToString(Session["CompanyName"]);
        }
        catch (Exception exp)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = exp.Message;
        }
    }
    /// <summary>
    /// Fills gvSearchResults with the records the agent may call next. These are rows of the
    /// per-process master table joined to the campaign mapping and its file, limited to active
    /// files and to records either never dialed and without a callback time, or left without both
    /// disposition and hangup cause. Records flagged do-not-call or stop-calling are excluded. The
    /// row count comes from Process.Preview_Max_Record and the sort from Process.Calling_Order_By.
    /// </summary>
    protected void getNeedToCall()
    {
        try
        {
            // getAllowFilterFields returns a list that already starts with a comma, so it is
            // appended straight after SrNo. For example, with Pid 7 and fields City and Age the
            // query reads Phone_No PhoneNo,SrNo,City,Age,Disposition,Last_Call_Time FROM
            // Process_7_Master. StringToInt turns the session Pid into the number used in every
            // table name.
            string strSql = "SELECT TOP " + FunctionClassObj.ExecuteScalarString("SELECT Preview_Max_Record FROM Process WHERE Pid=" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) + " "
                + "Phone_No PhoneNo,SrNo" + getAllowFilterFields() + ",Disposition,Last_Call_Time "
                + "FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master  "
                + "JOIN Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id  = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.Customer_Id "
                + "JOIN File_Master ON File_Master.File_Id = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.File_Id  "
                + "WHERE isActive = 1 AND ((Dialed = 0 AND "
                + " Call_Again_Time IS NULL) OR (Disposition IS NULL AND Hangup_Cause IS NULL))  "
                + "AND (Do_Not_Call = 0 OR Do_Not_Call IS NULL) AND (SAN_DNC = 0 OR SAN_DNC IS NULL) ";
            // ExecuteScalar yields 1 only when this process has Allow_Set_DNC set. Only then is
            // the IsDNC column added to the conditions.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
            {
                strSql = strSql + " AND (IsDNC IS NULL OR IsDNC = 0) ";
            }
            // A record is offered when it is unassigned or assigned to this agent. The agent name
            // has its quotes doubled and is used with LIKE without any wildcard added, so the name
            // itself is the pattern. SQL builds the trailing ORDER BY: an empty Calling_Order_By
            // gives ' ORDER BY MASTER_ID', otherwise ' ORDER BY ' plus the stored text.
            strSql = strSql + " AND (Stop_Calling = 0 OR Stop_Calling IS NULL) "
                + "AND (Agent_Id IS NULL OR Agent_Id LIKE '" + Session["Agent_Name"].ToString().Replace("'", "''") + "') AND Campaign_Id = " + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"]))
                + FunctionClassObj.ExecuteScalarString("select CASE WHEN Calling_Order_By IS NULL OR Calling_Order_By='' THEN ' ORDER BY MASTER_ID' ELSE ' ORDER BY '+ Calling_Order_By END from Process WHERE pid=" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));

            DataTable dtNeedToCall = FunctionClassObj.GetData(strSql);
            // Adds one BoundField per result column, headed by the column name, except PhoneNo and
            // SrNo. The select list depends on configuration, so the grid's columns are created
            // here rather than fixed in advance.
            foreach (DataColumn column in dtNeedToCall.Columns)
            {
                if ((column.ColumnName != "PhoneNo") && (column.ColumnName != "SrNo"))
                {
                    BoundField field = new BoundField();
                    field.DataField = column.ColumnName;
                    field.HeaderText = column.ColumnName;
                    gvSearchResults.Columns.Add(field);
                }
            }

            // gvSearchResults is shared with SearchData, which later adds any further columns its
            // own query returns.
            gvSearchResults.DataSource = dtNeedToCall;
            gvSearchResults.DataBind();
        }
        catch (Exception exp)
        {
            DisplayError("Error : " + exp.Message);
        }
    }
    /// <summary>
    /// Fills gvFollowUp with callbacks that are due: records not yet dialed whose Call_Again_Time
    /// has passed by the database clock. It applies the same active-file, do-not-call,
    /// stop-calling, agent and campaign conditions as getNeedToCall and lists the oldest callback
    /// first. Times are returned as varchar text, and the callback number comes from the mapping
    /// row's Call_Again_PhoneNo.
    /// </summary>
    protected void getFollowUp()
    {
        try
        {
            // The mapping table is aliased Campaign_Mapping, so the join and select clauses can
            // refer to it without repeating the process number.
            string strSql = "SELECT Phone_No PhoneNo" + getAllowFilterFields() + ",Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],"
                 + "Convert(Varchar,Last_Call_Time) LastCallTime,"
                 + "Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],"
                 + "Call_Again_Type,SrNo "
                + "FROM Process_" + Session["Pid"].ToString() + "_Master "
                + "JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping "
                + "ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id "
                + " JOIN File_Master ON File_Master.File_Id = Campaign_Mapping.File_Id "
                + " WHERE isActive = 1 AND Dialed = 'False' AND Call_Again_Time <= GETDATE() "
                + " AND (Do_Not_Call = 0 OR Do_Not_Call IS NULL) AND (SAN_DNC = 0 OR SAN_DNC IS NULL)";
            // Same Allow_Set_DNC test as in getNeedToCall, deciding whether IsDNC is checked.
            if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
            {
                strSql = strSql + " AND (IsDNC IS NULL OR IsDNC = 0) ";
            }
            // ORDER BY Call_Again_Time puts the longest-waiting callback at the top. Unlike
            // getNeedToCall, this query has no TOP limit.
            strSql = strSql + " AND (Stop_Calling = 0 OR Stop_Calling IS NULL) "
                + "AND (Agent_Id IS NULL OR Agent_Id LIKE '" + Session["Agent_Name"].ToString().Replace("'", "''") + "') AND Campaign_Id = " + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])) + " ORDER BY Call_Again_Time";
            // dtTemp is a page-level table that SearchData and DropDownList1_SelectedIndexChanged
            // also overwrite, so its contents only hold right after each assignment.
            dtTemp = FunctionClassObj.GetData(strSql);
            foreach (DataColumn column in dtTemp.Columns)
            {
                if ((column.ColumnName != "PhoneNo") && (column.ColumnName != "SrNo"))
                {
                    BoundField field = new BoundField();
                    field.DataField = column.ColumnName;
                    field.HeaderText = column.ColumnName;
                    gvFollowUp.Columns.Add(field);
                }
            }

            gvFollowUp.DataSource = dtTemp;
            gvFollowUp.DataBind();
        }
        catch (Exception exp)
        {
            DisplayError("Error : " + exp.Message);
        }
    }
    /// <summary>
    /// Builds the comma-prefixed list of filterable master fields in one query. The inner SELECT
    /// with FOR XML PATH('') joins ',' + Field_Name in Order_No order into a single string, and
    /// SUBSTRING from position 1 with length 200000 returns it whole, leading comma included. For
    /// example, fields City then Age give ",City,Age". Agent_Visible is not tested here. FOR XML
    /// PATH escapes XML characters, so a name containing &amp; would come back as &amp;amp;.
    /// </summary>
    protected string getAllowFilterFields()
    {
        string allowFilterFields = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        return allowFilterFields;
    }
    /// <summary>
    /// Runs the same concatenation for Process_Master and then Process_Log and joins the two as
    /// text: ",City,Age" followed by ",Remarks" gives ",City,Age,Remarks". SearchData uses it in
    /// queries that join the log table, so every log field name must resolve against that join.
    /// </summary>
    protected string getAllowFilterFieldsWithLog()
    {
        string allowFilterFields = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV") + FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Log WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        return allowFilterFields;
    }
    /// <summary>
    /// Used by the grid loaders and SearchData. Only SearchData hides the error area again, and
    /// only when its search returns rows.
    /// </summary>
    protected void DisplayError(string Message)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = Message;
    }
    /// <summary>
    /// Wraps a name in square brackets and doubles any closing bracket inside it: Order Date
    /// becomes [Order Date] and a]b becomes [a]]b]. SearchData applies it to the Order By choice.
    /// </summary>
    private static string QuoteIdentifier(string name)
    {
        return "[" + name.Replace("]", "]]") + "]";
    }
    /// <summary>
    /// Formats the data rows of the grid it is attached to. The first cell is right-aligned at 100
    /// pixels and the row turns LightBlue under the pointer. Rows whose state equals Alternate get
    /// only the hover handler; every other data row also gets an onmouseout that sets the
    /// background back to white.
    /// </summary>
    protected void gvNeedToCall_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            TableCell cell = e.Row.Cells[0];
            cell.HorizontalAlign = HorizontalAlign.Right;
            cell.Width = Unit.Pixel(100);

            if (e.Row.RowState == DataControlRowState.Alternate)
            {
                e.Row.Attributes.Add("onmouseover", "this.style.backgroundColor='LightBlue';");
            }
            else
            {
                e.Row.Attributes.Add("onmouseover", "this.style.backgroundColor='LightBlue';");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor='#FFFFFF';");
            }
        }
    }

    /// <summary>
    /// Builds the master-field filter table into PlaceHolder1. Fixed filters come first: Master ID,
    /// Phone No, Branch Name unless the process hides it, Last Disposition, and Order By with its
    /// Asc/Desc box and chkMasterDataOnly. Each filter is a caption row followed by an input row.
    /// Then each paraDt row becomes a caption and an input, l per row pair, with the ID Search_
    /// plus Field_Name, or that ID prefixed with From_ and To_ for ranges. SearchData depends on
    /// exactly these IDs. l must be at least 1.
    /// </summary>
    public void GetSearchFields(DataTable paraDt, int l, int Font_Size)
    {
        int i;
        Table tbSearchFields = new Table();
        TableRow trSearchFields_1 = new TableRow();
        TableRow trSearchFields_2 = new TableRow();
        tbSearchFields.Style["class"] = "Search_Class";
        tbSearchFields.CellPadding = 1;
        tbSearchFields.CellSpacing = 0;
        tbSearchFields.BorderWidth = 0;
        // v1 holds the caption cell and tr the input cell. v1 is added to the table first, so each
        // caption renders above its input.
        TableRow tr = new TableRow();
        TableRow v1 = new TableRow();
        TableCell cell = new TableCell();
        cell.Text = "Master ID :";
        cell.HorizontalAlign = HorizontalAlign.Left;
        cell.Font.Size = Font_Size;
        v1.Cells.Add(cell);
        cell = new TableCell();
        cell.HorizontalAlign = HorizontalAlign.Left;
        cell.VerticalAlign = VerticalAlign.Top;
        // Search_Master_Id and Search_Phone_No are looked up by these exact IDs in SearchData and
        // imgBtnNewLead_Click, which cast the results without a null check.
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Master_Id";
        TextBox1.CssClass = "Control_Round";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;
        tr.Cells.Add(cell);
        cell.Controls.Add(TextBox1);
        tbSearchFields.Rows.Add(v1);
        tbSearchFields.Rows.Add(tr);

        tr = new TableRow();
        v1 = new TableRow();
        cell = new TableCell();
        cell.Text = "Phone No :";
        cell.HorizontalAlign = HorizontalAlign.Left;
        cell.Font.Size = Font_Size;
        v1.Cells.Add(cell);
        cell = new TableCell();
        cell.HorizontalAlign = HorizontalAlign.Left;
        cell.VerticalAlign = VerticalAlign.Top;
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style["Position"] = "Static";
        TextBox1.CssClass = "Control_Round";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;
        tr.Cells.Add(cell);
        cell.Controls.Add(TextBox1);
        tbSearchFields.Rows.Add(v1);
        tbSearchFields.Rows.Add(tr);
        // ExecuteScalar returns 1 when Hide_Branch_At_Agent is 0 or NULL for this process. When
        // the branch is hidden, no Search_Branch_Id control exists, which is why SearchData tests
        // that lookup for null.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE (Hide_Branch_At_Agent = 0 OR Hide_Branch_At_Agent IS NULL) AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
        {
            tr = new TableRow();
            v1 = new TableRow();
            cell = new TableCell();
            cell.Text = "Branch Name :";
            cell.HorizontalAlign = HorizontalAlign.Left;
            cell.Font.Size = Font_Size;
            v1.Cells.Add(cell);
            cell = new TableCell();
            cell.HorizontalAlign = HorizontalAlign.Left;
            cell.VerticalAlign = VerticalAlign.Top;
            DropDownList1 = new DropDownList();
            DropDownList1.ID = "Search_Branch_Id";
            DropDownList1.Style["Position"] = "Static";
            DropDownList1.CssClass = "Control_Round";
            DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
            DropDownList1.BorderStyle = BorderStyle.Solid;
            DropDownList1.BorderWidth = 1;
            DropDownList1.Width = 140;
            DropDownList1.Font.Size = Font_Size;
            // BindDropDown fills the list from this query, and ORDER BY 1 sorts the branches by
            // Branch_Id.
            FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Branch_Id,Branch_Name FROM Branch_Master ORDER BY 1");
            tr.Cells.Add(cell);
            cell.Controls.Add(DropDownList1);
            tbSearchFields.Rows.Add(v1);
            tbSearchFields.Rows.Add(tr);
        }
        tr = new TableRow();
        v1 = new TableRow();

        cell = new TableCell();
        cell.Text = "Last Disposition :";
        cell.HorizontalAlign = HorizontalAlign.Left;
        cell.Font.Size = Font_Size;
        v1.Cells.Add(cell);
        cell = new TableCell();
        cell.HorizontalAlign = HorizontalAlign.Left;
        cell.VerticalAlign = VerticalAlign.Top;
        DropDownList1 = new DropDownList();
        DropDownList1.ID = "Search_Disposition";
        DropDownList1.Style["Position"] = "Static";
        DropDownList1.CssClass = "Control_Round";
        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
        DropDownList1.BorderStyle = BorderStyle.Solid;
        DropDownList1.BorderWidth = 1;
        DropDownList1.Width = 140;
        DropDownList1.Font.Size = Font_Size;
        // Value and text are both Call_Status, so SearchData's SelectedValue is the status text
        // itself. SearchData filters only when SelectedIndex is above 0, so the first entry never
        // adds a condition.
        FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Call_Status,Call_Status FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " ORDER BY 1");
        tr.Cells.Add(cell);
        cell.Controls.Add(DropDownList1);
        tbSearchFields.Rows.Add(v1);
        tbSearchFields.Rows.Add(tr);
        tr = new TableRow();
        v1 = new TableRow();
        cell = new TableCell();
        cell.Text = "Order By :";
        cell.HorizontalAlign = HorizontalAlign.Left;
        cell.Font.Size = Font_Size;
        v1.Cells.Add(cell);
        cell = new TableCell();
        cell.HorizontalAlign = HorizontalAlign.Left;
        cell.VerticalAlign = VerticalAlign.Top;
        DropDownList1 = new DropDownList();
        DropDownList1.ID = "Order_By";
        DropDownList1.Style["Position"] = "Static";
        DropDownList1.CssClass = "Control_Round";
        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
        DropDownList1.BorderStyle = BorderStyle.Solid;
        DropDownList1.BorderWidth = 1;
        DropDownList1.Width = 140;
        DropDownList1.Font.Size = Font_Size;

        // The Order By list offers the filterable fields of both tables. UNION ALL keeps
        // duplicates, so a name present in both tables appears twice, and ORDER BY 1 sorts the
        // combined list by name. SearchData skips index 0 and brackets the chosen name with
        // QuoteIdentifier.
        FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Field_Name,Field_Name FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Agent_Visible = 1 AND Allow_Filter = 1 "
            + " UNION ALL "
            + " SELECT Field_Name,Field_Name FROM Process_Log WHERE pid =" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY 1");

        // When this box is checked SearchData appends DESC, otherwise ASC.
        CheckBox1 = new CheckBox();
        CheckBox1.ID = "OrderByAscDsc";
        CheckBox1.Text = "Asc/Desc";
        CheckBox1.ToolTip = "if checked then DESC else Desc ASC";
        tr.Cells.Add(cell);
        cell.Controls.Add(DropDownList1);
        cell.Controls.Add(CheckBox1);
        // chkMasterDataOnly is a page control moved into this cell; adding a control to a new
        // Controls collection takes it out of its previous parent. SearchData reads it through the
        // field rather than by FindControl. When checked, the search switches to the latest-log
        // join and the disposition filter is skipped.
        cell.Controls.Add(chkMasterDataOnly);
        tbSearchFields.Rows.Add(v1);
        tbSearchFields.Rows.Add(tr);



        DataTable dtSearchFields = paraDt;
        int rowIndex = 0;
        int startIndex = 0;
        int maxRows;



        // The total number of rows is the length of the DataTable... 
        if (dtSearchFields.Rows.Count < l)
        {
            maxRows = rowIndex = dtSearchFields.Rows.Count;
        }
        else
        {
            // rowIndex is the number of row pairs, the field count divided by l and rounded up,
            // and maxRows is the end of the first window. For example, l = 2 with 5 fields gives
            // rowIndex = 2 + 1 = 3 and windows [0,2), [2,4), [4,5). With the l = 1 that Page_Load
            // passes, each field gets its own pair. An empty paraDt takes the branch above, and no
            // field rows are built.
            maxRows = (l);
            rowIndex = dtSearchFields.Rows.Count / l;
            if (dtSearchFields.Rows.Count % l != 0)
                rowIndex = rowIndex + 1;
        }
        // Each pass builds two rows: trSearchFields_2 for captions and trSearchFields_1 for
        // inputs.
        for (i = 0; i < rowIndex; i++)
        {
            trSearchFields_1 = new TableRow();
            trSearchFields_2 = new TableRow();

            for (int j = startIndex; j < maxRows; j++)
            {
                // Each config row must supply every column read here. Agent_Editable and
                // By_Other_DB go through Convert.ToBoolean, so a NULL in either one throws (as an
                // empty string for the first, as DBNull for the second), and Page_Load's catch
                // reports it.
                string field_Description = dtSearchFields.Rows[j]["Field_Description"].ToString();
                string field_Name = "Search_" + dtSearchFields.Rows[j]["Field_Name"].ToString();
                string CtlType = dtSearchFields.Rows[j]["Control_Type"].ToString();
                // StringToInt turns Control_Width into the pixel width and Control_Lines into a
                // number. For combo boxes, Control_Lines = 2 marks a parent list in a cascade.
                int width = FunctionClassObj.StringToInt(dtSearchFields.Rows[j]["Control_Width"].ToString());
                int lines = FunctionClassObj.StringToInt(dtSearchFields.Rows[j]["Control_Lines"].ToString());
                bool Agent_Editable = Convert.ToBoolean(dtSearchFields.Rows[j]["Agent_Editable"].ToString());
                string Default = dtSearchFields.Rows[j]["Default_Value"].ToString();
                string Combo_Value = dtSearchFields.Rows[j]["Combo_Value"].ToString();
                string Data_Type = dtSearchFields.Rows[j]["Field_Type"].ToString();
                bool By_Other_DB = Convert.ToBoolean(dtSearchFields.Rows[j]["By_Other_DB"]);
                TableCell tbCell = new TableCell();
                tbCell.Text = field_Description + ":";
                tbCell.Font.Size = Font_Size;
                tbCell.HorizontalAlign = HorizontalAlign.Left;
                trSearchFields_2.Cells.Add(tbCell);
                tbCell = new TableCell();
                tbCell.HorizontalAlign = HorizontalAlign.Left;
                tbCell.VerticalAlign = VerticalAlign.Top;
                // Field_Type is tested before Control_Type, so every Decimal field gets a From/To
                // pair of 50-pixel boxes, whatever its control type. SearchData turns the pair
                // into BETWEEN, = or <= conditions.
                if (Data_Type == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + field_Name;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    tbCell.Controls.Add(TextBox1);
                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + field_Name;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    tbCell.Controls.Add(TextBox1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Text Box")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = field_Name;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = width;
                    TextBox1.Font.Size = Font_Size;
                    tbCell.Controls.Add(TextBox1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Combo Box")
                {
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = field_Name;
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.CssClass = "Control_Round";
                    DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.Solid;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Width = 150;
                    DropDownList1.Font.Size = Font_Size;
                    if (lines == 2)
                    {
                        // The handler is attached on every rebuild. This runs in Page_Load, before
                        // postback events are raised, so a change to this list reaches
                        // DropDownList1_SelectedIndexChanged, which refills the fields named in
                        // its Java_Script configuration.
                        DropDownList1.SelectedIndexChanged += new System.EventHandler(DropDownList1_SelectedIndexChanged);
                        DropDownList1.AutoPostBack = true;
                    }
                    if (By_Other_DB)
                    {
                        // Here Combo_Value holds SQL. Each @@ID@@ token is replaced by the quoted
                        // current value of the page control with that ID, with quotes doubled. A
                        // TextBox gives its Text; any other control is treated as a DropDownList
                        // and gives its selected item's text. For example, WHERE Zone =
                        // @@Search_Zone@@ with North selected becomes WHERE Zone = 'North'. The
                        // pattern needs at least one character between the markers.
                        if (Combo_Value.Contains("@@"))
                        {
                            string pattern = @"@@.*?.@@";
                            MatchCollection matches = Regex.Matches(Combo_Value, pattern);
                            foreach (Match match in matches)
                            {
                                // A failure for one token, such as no control with that ID or
                                // nothing selected, is swallowed, and that token stays in the
                                // text.
                                try
                                {
                                    string textboxName = match.Value.Replace("@@", "");
                                    string strType = this.Page.FindControl(textboxName).GetType().ToString();
                                    if (strType == "System.Web.UI.WebControls.TextBox")
                                    {
                                        TextBox tb = (TextBox)this.Page.FindControl(textboxName);
                                        if (tb != null)
                                        {
                                            Combo_Value = Combo_Value.Replace(match.Value, "'" + tb.Text.Replace("'", "''") + "'");
                                        }
                                    }
                                    else
                                    {
                                        DropDownList ddl = (DropDownList)this.Page.FindControl(textboxName);
                                        Combo_Value = Combo_Value.Replace(match.Value, "'" + ddl.SelectedItem.Text.Replace("'", "''") + "'");
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                        // When the text contains '#', only the second '#'-separated part is kept,
                        // and [Condition] becomes N'' because str is empty. For example,
                        // Zone#SELECT Id,Name FROM Area WHERE Zone = [Condition] becomes SELECT
                        // Id,Name FROM Area WHERE Zone = N''. The list therefore starts out
                        // filtered by an empty parent value.
                        if (Combo_Value.Contains("#"))
                        {
                            string[] strCondition = Combo_Value.Split('#');
                            string str = "";
                            Combo_Value = strCondition[1].Replace("[Condition]", "N'" + str + "'");
                        }
                        FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Value);
                    }
                    else
                    {
                        // Fills a plain list: first a "--Select--" entry with an empty value, then
                        // each comma-separated item, trimmed. For example, "Hot, Warm" yields
                        // --Select--, Hot, Warm. SearchData ignores both the empty value and the
                        // --Select-- text.
                        string[] strArr = Combo_Value.Split(',');
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                        foreach (string str in strArr)
                        {
                            DropDownList1.Items.Add(str.Trim());
                        }
                    }
                    tbCell.Controls.Add(DropDownList1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "List Box")
                {
                    // List boxes get no placeholder entry, and their items are not trimmed.
                    // SearchData treats no selection as --Select--.
                    ListBox1 = new ListBox();
                    ListBox1.ID = field_Name;
                    ListBox1.Style["Position"] = "Static";
                    ListBox1.CssClass = "Control_Round";
                    ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    ListBox1.BorderStyle = BorderStyle.Solid;
                    ListBox1.BorderWidth = 1;
                    ListBox1.Font.Size = Font_Size;
                    ListBox1.Width = width;
                    if (By_Other_DB)
                    {
                        FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                    }
                    else
                    {
                        string[] strArr = Combo_Value.Split(',');
                        foreach (string str in strArr)
                        {
                            ListBox1.Items.Add(str);
                        }
                    }
                    tbCell.Controls.Add(ListBox1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Radio Button")
                {
                    // Split returns at least one element, so Items[0] exists even for an empty
                    // Combo_Value, which yields one blank item. With that first item preselected,
                    // SearchData always adds an equality condition for each radio field.
                    RadioButtonList1 = new RadioButtonList();
                    RadioButtonList1.ID = field_Name;
                    RadioButtonList1.Style["Position"] = "Static";
                    RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                    RadioButtonList1.BorderStyle = BorderStyle.Solid;
                    RadioButtonList1.BorderWidth = 1;
                    RadioButtonList1.Font.Size = Font_Size;
                    RadioButtonList1.Width = width;
                    string[] strArr = Combo_Value.Split(',');
                    foreach (string str in strArr)
                    {
                        RadioButtonList1.Items.Add(str);
                    }
                    RadioButtonList1.Items[0].Selected = true;
                    tbCell.Controls.Add(RadioButtonList1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Check Box")
                {
                    // SearchData always adds a condition for a check box, comparing the column
                    // with 'True' or 'False'. An unticked box therefore filters for false rather
                    // than being ignored.
                    CheckBox1 = new CheckBox();
                    CheckBox1.ID = field_Name;
                    CheckBox1.Style["Position"] = "Static";
                    CheckBox1.Font.Size = Font_Size;
                    CheckBox1.Width = width;
                    tbCell.Controls.Add(CheckBox1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Date Time Picker")
                {
                    // Date fields get a From_ box and a To_ box, each with a calendar extender
                    // formatted dd/MM/yyyy. SearchData passes the typed text through ConvertMdy
                    // before quoting it. The blank label only spaces the two boxes.
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + field_Name;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.ToolTip = "From " + field_Description;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Width = width;
                    tbCell.Controls.Add(TextBox1);
                    AjaxControlToolkit.CalendarExtender calendarExtender1 = new AjaxControlToolkit.CalendarExtender();
                    calendarExtender1.ID = "From_Calender_" + field_Name;
                    calendarExtender1.Enabled = true;
                    calendarExtender1.Format = "dd/MM/yyyy";
                    calendarExtender1.TargetControlID = "From_" + field_Name;
                    tbCell.Controls.Add(calendarExtender1);
                    Label label = new Label();
                    label.Text = " ";
                    tbCell.Controls.Add(label);
                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + field_Name;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.ToolTip = "To " + field_Description;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Width = width;
                    tbCell.Controls.Add(TextBox1);
                    calendarExtender1 = new AjaxControlToolkit.CalendarExtender();
                    calendarExtender1.ID = "To_Calender_" + field_Name;
                    calendarExtender1.Enabled = true;
                    calendarExtender1.Format = "dd/MM/yyyy";
                    calendarExtender1.TargetControlID = "To_" + field_Name;
                    tbCell.Controls.Add(calendarExtender1);
                    trSearchFields_2.Cells.Add(tbCell);
                }

                // tbCell already sits in trSearchFields_2 from the branch above. Adding it here
                // moves it, because a control added to another Controls collection leaves its old
                // parent. The caption stays in trSearchFields_2 and the input cell ends up in
                // trSearchFields_1. An unrecognised control type leaves an empty cell here.
                trSearchFields_1.Cells.Add(tbCell);

            }
            // The caption row goes in first, then the input row, so captions render above their
            // inputs.
            tbSearchFields.Rows.Add(trSearchFields_2);
            tbSearchFields.Rows.Add(trSearchFields_1);
            // Slides the window l fields forward and caps its end at the field count; with 5
            // fields and l = 2, the third window ends at 5, not 6.
            startIndex = startIndex + l;
            if (maxRows + l <= dtSearchFields.Rows.Count)
            {
                maxRows = maxRows + l;
            }
            else
            {
                maxRows = dtSearchFields.Rows.Count;
            }
        }
        // The table joins the page only here, after all its rows are built.
        PlaceHolder1.Controls.Add(tbSearchFields);
    }

    /// <summary>
    /// Cascade handler for combo boxes marked with Control_Lines = 2. It looks up the changed
    /// list's field, its ID without Search_, in Process_Master. By_Other_DB decides how dependent
    /// lists are filled, and Java_Script holds one Field#SQL line per dependent control. Text boxes
    /// receive the scalar result of the SQL; lists are refilled either from the dependent's
    /// Parent-Child Combo_Value pairs or from the SQL. Every exception is swallowed, so a failing
    /// line silently stops the lines after it.
    /// </summary>
    public void DropDownList1_SelectedIndexChanged(Object sender, EventArgs e)
    {
        try
        {
            DropDownList ddlSource = (DropDownList)sender;
            string Master = FunctionClassObj.ExecuteScalarString("Select By_Other_DB FROM Process_Master Where Pid = '" + Session["Pid"].ToString() + "' AND Field_Name = '" + ddlSource.ID.Replace("Search_", "") + "'");
            string JavaScript = FunctionClassObj.ExecuteScalarString("SELECT Java_Script FROM Process_Master WHERE Pid = '" + Session["Pid"].ToString() + "' AND Field_Name = '" + ddlSource.ID.Replace("Search_", "") + "'");
            // Splitting on both \r and \n and removing empty entries gives one entry per
            // configured line, whatever the line ending. For example, "City#SELECT
            // ...\r\nZone#SELECT ..." gives two entries.
            string[] StrArr = JavaScript.Split(System.Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string Str in StrArr)
            {
                // Each line must contain '#': fieldScript[0] is the dependent field name and
                // fieldScript[1] its SQL. For a line without '#', the first use of fieldScript[1]
                // throws, and the outer catch ends the loop.
                string[] fieldScript = Str.Split('#');
                string comboValue = FunctionClassObj.ExecuteScalarString("SELECT Combo_Value FROM Process_Master WHERE Pid = '" + Session["Pid"].ToString() + "' AND Field_Name = '" + fieldScript[0].ToString() + "'");
                string controlName = "Search_" + fieldScript[0].ToString();

                // The control type is read from PlaceHolder1 only, so dependents must be
                // master-table filters. A name not found there yields an empty type and falls to
                // the list branch.
                string sqlType = PlaceHolder1.FindControl(controlName) != null ? PlaceHolder1.FindControl(controlName).GetType().ToString() : "";
                if (sqlType == "System.Web.UI.WebControls.TextBox")
                {
                    TextBox txtBox = (TextBox)PlaceHolder1.FindControl(controlName);
                    if (txtBox != null)
                    {
                        // Doubled quotes stored in the config are collapsed first. Only then is
                        // [Condition] replaced by the selected value as N'...', with the value's
                        // own quotes doubled; reversing the two steps would collapse the doubling
                        // just added to the value. For example, WHERE State = [Condition] with
                        // North selected becomes WHERE State = N'North'.
                        string SQL = fieldScript[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + ddlSource.SelectedValue.Replace("'", "''") + "'");
                        // Same @@ID@@ substitution as in GetSearchFields, but without a per-token
                        // try. A missing control here ends the whole handler through the outer
                        // catch.
                        if (SQL.Contains("@@"))
                        {
                            string pattern = @"@@.*?.@@";
                            MatchCollection matches = Regex.Matches(SQL, pattern);
                            foreach (Match match in matches)
                            {
                                string textboxName = match.Value.Replace("@@", "");
                                string strType = this.Page.FindControl(textboxName).GetType().ToString();
                                if (strType == "System.Web.UI.WebControls.TextBox")
                                {
                                    TextBox tb = (TextBox)this.Page.FindControl(textboxName);
                                    if (tb != null)
                                    {
                                        SQL = SQL.Replace(match.Value, "'" + tb.Text.Replace("'", "''") + "'");
                                    }
                                }
                                else
                                {
                                    DropDownList ddl = (DropDownList)this.Page.FindControl(textboxName);
                                    SQL = SQL.Replace(match.Value, "'" + ddl.SelectedItem.Text.Replace("'", "''") + "'");
                                }
                            }
                        }
                        // The dependent text box receives the first value the query returns, as
                        // text.
                        txtBox.Text = FunctionClassObj.ExecuteScalarString(SQL);
                    }
                }
                else
                {
                    // Any dependent that is not a TextBox is treated as a DropDownList.
                    DropDownList1 = (DropDownList)PlaceHolder1.FindControl("Search_" + fieldScript[0].ToString());
                    // Master is the changed list's By_Other_DB flag, while comboValue belongs to
                    // the dependent. When the flag is false, the dependent is filled from its own
                    // Parent-Child list.
                    if (!Convert.ToBoolean(Master))
                    {
                        string[] arrStr = comboValue.Split(',');
                        // Removes every existing item before the placeholder is added again.
                        while (DropDownList1.Items.Count > 0)
                        {
                            DropDownList1.Items.RemoveAt(0);
                        }
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";

                        foreach (string str in arrStr)
                        {
                            // Each entry is split on '-'. The part before the dash is compared
                            // with the selected value, ignoring case and surrounding spaces, and
                            // on a match the part after it is added. For example, "A-One, B-Two"
                            // with a selected leaves --Select-- and One.
                            string[] strdata = str.Split('-');
                            if (strdata[0].ToLower().Trim() == ddlSource.SelectedValue.ToLower().Trim())
                            {
                                DropDownList1.Items.Add(strdata[1].Trim());
                            }
                        }
                    }
                    else
                    {
                        // Index 0 is the source's placeholder. Choosing it resets the dependent to
                        // a single --Select-- entry with an empty value instead of running SQL.
                        if (ddlSource.SelectedIndex != 0)
                        {
                            string preSelected = DropDownList1.SelectedValue;
                            DropDownList1.Items.Clear();
                            // AppendDataBoundItems stays true for the DataBind below. The
                            // --Select-- entry inserted at position 0 is therefore kept, and the
                            // query rows are appended after it.
                            DropDownList1.AppendDataBoundItems = true;
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = preSelected;


                            string SQL = fieldScript[1].ToString().Replace("''", "'").Replace("[Condition]", "N'" + ddlSource.SelectedValue.Replace("'", "''") + "'");
                            if (SQL.Contains("@@"))
                            {
                                string pattern = @"@@.*?.@@";
                                MatchCollection matches = Regex.Matches(SQL, pattern);
                                foreach (Match match in matches)
                                {
                                    string textboxName = match.Value.Replace("@@", "");
                                    string strType = this.Page.FindControl(textboxName).GetType().ToString();
                                    if (strType == "System.Web.UI.WebControls.TextBox")
                                    {
                                        TextBox tb = (TextBox)this.Page.FindControl(textboxName);
                                        if (tb != null)
                                        {
                                            SQL = SQL.Replace(match.Value, "'" + tb.Text.Replace("'", "''") + "'");
                                        }
                                    }
                                    else
                                    {
                                        DropDownList ddl = (DropDownList)this.Page.FindControl(textboxName);
                                        SQL = SQL.Replace(match.Value, "'" + ddl.SelectedItem.Text.Replace("'", "''") + "'");
                                    }
                                }
                            }

                            dtTemp = FunctionClassObj.GetData(SQL);
                            DropDownList1.Items.Clear();
                            DropDownList1.DataSource = dtTemp;
                            // The query must return at least two columns: the second becomes each
                            // item's text and the first its value.
                            DropDownList1.DataTextField = dtTemp.Columns[1].ToString();
                            DropDownList1.DataValueField = dtTemp.Columns[0].ToString();
                            // A binding failure is swallowed, leaving only the --Select-- entry.
                            try
                            {
                                DropDownList1.Items.Insert(0, "--Select--");
                                // This placeholder carries --Select-- as its value, which
                                // SearchData's combo check also ignores.
                                DropDownList1.Items[0].Value = "--Select--";
                                DropDownList1.DataBind();
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        else
                        {
                            DropDownList1.Items.Clear();
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Builds the Process_Log filter table into PlaceHolder2 with the same row-pair layout, window
    /// arithmetic and ID scheme as GetSearchFields, but with no fixed filters. Combo boxes here
    /// have no cascade handler and no @@ token or '#' handling, take their width from
    /// Control_Width, and keep their items untrimmed. SearchData and imgBtnNewLead_Click look these
    /// controls up in PlaceHolder2 by the same Search_, From_Search_ and To_Search_ IDs.
    /// </summary>
    public void GetSearchFieldsLogFields(DataTable paraDt, int l, int Font_Size)
    {
        int i;
        Table tbSearchFields = new Table();
        TableRow trSearchFields_1 = new TableRow();
        TableRow trSearchFields_2 = new TableRow();
        tbSearchFields.Style["class"] = "border";
        tbSearchFields.CellPadding = 1;
        tbSearchFields.CellSpacing = 0;
        tbSearchFields.BorderWidth = 0;
        DataTable dtSearchFields = paraDt;
        int rowIndex = 0;
        int startIndex = 0;
        int maxRows;
        // The total number of rows is the length of the DataTable... 
        if (dtSearchFields.Rows.Count < l)
        {
            maxRows = rowIndex = dtSearchFields.Rows.Count;
        }
        else
        {
            // Row-pair count and first window as in GetSearchFields: the field count divided by l,
            // rounded up.
            maxRows = (l);
            rowIndex = dtSearchFields.Rows.Count / l;
            if (dtSearchFields.Rows.Count % l != 0)
                rowIndex = rowIndex + 1;
        }
        for (i = 0; i < rowIndex; i++)
        {
            trSearchFields_1 = new TableRow();
            trSearchFields_2 = new TableRow();

            for (int j = startIndex; j < maxRows; j++)
            {
                string field_Description = dtSearchFields.Rows[j]["Field_Description"].ToString();
                string field_Name = "Search_" + dtSearchFields.Rows[j]["Field_Name"].ToString();
                string CtlType = dtSearchFields.Rows[j]["Control_Type"].ToString();
                int width = FunctionClassObj.StringToInt(dtSearchFields.Rows[j]["Control_Width"].ToString());
                int lines = FunctionClassObj.StringToInt(dtSearchFields.Rows[j]["Control_Lines"].ToString());
                // A NULL in Agent_Editable or By_Other_DB makes these conversions throw, and
                // Page_Load's catch reports the error.
                bool Agent_Editable = Convert.ToBoolean(dtSearchFields.Rows[j]["Agent_Editable"].ToString());
                string Default = dtSearchFields.Rows[j]["Default_Value"].ToString();
                string Combo_Value = dtSearchFields.Rows[j]["Combo_Value"].ToString();
                string Data_Type = dtSearchFields.Rows[j]["Field_Type"].ToString();
                bool By_Other_DB = Convert.ToBoolean(dtSearchFields.Rows[j]["By_Other_DB"]);
                TableCell tbCell = new TableCell();
                tbCell.Text = field_Description + ":";
                tbCell.Font.Size = Font_Size;
                tbCell.HorizontalAlign = HorizontalAlign.Left;
                trSearchFields_2.Cells.Add(tbCell);
                tbCell = new TableCell();
                tbCell.HorizontalAlign = HorizontalAlign.Left;
                tbCell.VerticalAlign = VerticalAlign.Top;
                // Decimal fields take precedence over Control_Type and become a From/To pair of
                // boxes.
                if (Data_Type == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + field_Name;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    tbCell.Controls.Add(TextBox1);
                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + field_Name;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    tbCell.Controls.Add(TextBox1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Text Box")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = field_Name;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Width = width;
                    tbCell.Controls.Add(TextBox1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Combo Box")
                {
                    DropDownList1 = new DropDownList();
                    DropDownList1.ID = field_Name;
                    DropDownList1.Style["Position"] = "Static";
                    DropDownList1.CssClass = "Control_Round";
                    DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                    DropDownList1.BorderStyle = BorderStyle.Solid;
                    DropDownList1.BorderWidth = 1;
                    DropDownList1.Font.Size = Font_Size;
                    DropDownList1.Width = width;

                    if (By_Other_DB)
                    {
                        FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Value);
                    }
                    else
                    {
                        // Items are added as split, without trimming, after a --Select-- entry
                        // with an empty value. For these lists SearchData reads the selected text.
                        string[] strArr = Combo_Value.Split(',');
                        DropDownList1.Items.Add("--Select--");
                        DropDownList1.Items[0].Value = "";
                        foreach (string str in strArr)
                        {
                            DropDownList1.Items.Add(str);
                        }
                    }
                    tbCell.Controls.Add(DropDownList1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "List Box")
                {
                    ListBox1 = new ListBox();
                    ListBox1.ID = field_Name;
                    ListBox1.Style["Position"] = "Static";
                    ListBox1.CssClass = "Control_Round";
                    ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    ListBox1.BorderStyle = BorderStyle.Solid;
                    ListBox1.BorderWidth = 1;
                    ListBox1.Font.Size = Font_Size;
                    ListBox1.Width = width;
                    if (By_Other_DB)
                    {
                        FunctionClassObj.BindListBox(ref ListBox1, Combo_Value);
                    }
                    else
                    {
                        string[] strArr = Combo_Value.Split(',');
                        foreach (string str in strArr)
                        {
                            ListBox1.Items.Add(str);
                        }
                    }
                    tbCell.Controls.Add(ListBox1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Radio Button")
                {
                    RadioButtonList1 = new RadioButtonList();
                    RadioButtonList1.ID = field_Name;
                    RadioButtonList1.Style["Position"] = "Static";
                    RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                    RadioButtonList1.BorderStyle = BorderStyle.Solid;
                    RadioButtonList1.BorderWidth = 1;
                    RadioButtonList1.Font.Size = Font_Size;
                    RadioButtonList1.Width = width;
                    string[] strArr = Combo_Value.Split(',');
                    foreach (string str in strArr)
                    {
                        RadioButtonList1.Items.Add(str);
                    }
                    // The first radio item is preselected, so SearchData always filters on this
                    // field.
                    RadioButtonList1.Items[0].Selected = true;
                    tbCell.Controls.Add(RadioButtonList1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Check Box")
                {
                    CheckBox1 = new CheckBox();
                    CheckBox1.ID = field_Name;
                    CheckBox1.Style["Position"] = "Static";
                    CheckBox1.Font.Size = Font_Size;
                    CheckBox1.Width = width;
                    tbCell.Controls.Add(CheckBox1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                else if (CtlType == "Date Time Picker")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + field_Name;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.ToolTip = "From " + field_Description;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Width = width;
                    tbCell.Controls.Add(TextBox1);
                    AjaxControlToolkit.CalendarExtender calendarExtender1 = new AjaxControlToolkit.CalendarExtender();
                    calendarExtender1.ID = "From_Calender_" + field_Name;
                    calendarExtender1.Enabled = true;
                    calendarExtender1.Format = "dd/MM/yyyy";
                    calendarExtender1.TargetControlID = "From_" + field_Name;
                    tbCell.Controls.Add(calendarExtender1);
                    Label label = new Label();
                    label.Text = " ";
                    tbCell.Controls.Add(label);
                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + field_Name;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.ToolTip = "To " + field_Description;
                    TextBox1.Style["Position"] = "Static";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Font.Size = Font_Size;
                    TextBox1.Width = width;
                    tbCell.Controls.Add(TextBox1);
                    calendarExtender1 = new AjaxControlToolkit.CalendarExtender();
                    calendarExtender1.ID = "To_Calender_" + field_Name;
                    calendarExtender1.Enabled = true;
                    calendarExtender1.Format = "dd/MM/yyyy";
                    calendarExtender1.TargetControlID = "To_" + field_Name;
                    tbCell.Controls.Add(calendarExtender1);
                    trSearchFields_2.Cells.Add(tbCell);
                }
                // Moves the input cell from the caption row to the input row, as in
                // GetSearchFields.
                trSearchFields_1.Cells.Add(tbCell);

            }
            tbSearchFields.Rows.Add(trSearchFields_2);
            tbSearchFields.Rows.Add(trSearchFields_1);
            startIndex = startIndex + l;
            if (maxRows + l <= dtSearchFields.Rows.Count)
            {
                maxRows = maxRows + l;
            }
            else
            {
                maxRows = dtSearchFields.Rows.Count;
            }
        }
        PlaceHolder2.Controls.Add(tbSearchFields);
    }
    /// <summary>
    /// Runs the search built from the current state of the filter controls.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        SearchData();
    }

    private void bindLatestView()
    {
        // Lists up to ten entries from the per-process log for this agent: SrNo, phone and the
        // call start date as dd/mm/yyyy text (style 103). DISTINCT works on those three values, so
        // several calls to one record on the same day show once. Runs on every request that has a
        // Pid.
        dgvLatestViewed.DataSource = FunctionClassObj.GetData("select distinct TOP 10  SrNo,Phone_No ,Convert(varchar,Start_Time ,103) from Process_" + Session["Pid"].ToString() + "_log WHERE Agent_Name ='" + Session["Agent_Name"].ToString().Replace("'", "''") + "' order by Convert(varchar,Start_Time ,103) desc");
        dgvLatestViewed.DataBind();
    }
    /// <summary>
    /// Reads the same filter controls as SearchData to assemble WHR and ORD. It then registers
    /// script that opens CallTransfer.aspx in a window named Call Transfer, with callmode=new,
    /// MasterId=0 and the session campaign. Except for Search_Branch_Id, the control lookups cast
    /// without null checks, so they rely on Page_Load having rebuilt the filter tables on this
    /// postback.
    /// </summary>
    protected void imgBtnNewLead_Click(object sender, EventArgs e)
    {
        string WHR = string.Empty;
        string ORD = string.Empty;

        DataTable dtSearchFields = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No");
        if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            WHR = " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Phone_No = '" + ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() + "'";
        }

        if (((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
        {
            WHR = " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = '" + ((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() + "'";
        }

        if (!chkMasterDataOnly.Checked && ((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedIndex > 0)
        {
            WHR = " AND Disposition = '" + ((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedValue + "'";
        }

        DropDownList ddl_Branch_Id = (DropDownList)PlaceHolder1.FindControl("Search_Branch_Id");
        if ((ddl_Branch_Id != null) && ddl_Branch_Id.SelectedIndex > 0)
        {
            WHR = " AND Branch_Master.Branch_Id = '" + ddl_Branch_Id.SelectedValue + "'";
        }


        if (((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedIndex > 0)
        {
            ORD = " ORDER BY " + ((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedValue + (((CheckBox)PlaceHolder1.FindControl("OrderByAscDsc")).Checked ? " DESC" : " ASC");
        }

        // Loops over the master filter fields in the order the builder used, turning each
        // control's state into an AND condition. The rules match SearchData's loop, except that
        // Decimal bounds are inserted without quotes.
        for (int i = 0; i < dtSearchFields.Rows.Count; i++)
        {
            string colName = dtSearchFields.Rows[i]["Field_Name"].ToString();
            string colCtlType = dtSearchFields.Rows[i]["Control_Type"].ToString();
            string colDataType = dtSearchFields.Rows[i]["Field_Type"].ToString();
            if (colDataType == "Decimal" || colCtlType == "Date Time Picker")
            {
                string strValFrom = ((TextBox)PlaceHolder1.FindControl("From_Search_" + colName)).Text.Trim().Replace("'", "");
                string strValTo = ((TextBox)PlaceHolder1.FindControl("To_Search_" + colName)).Text.Trim().Replace("'", "");
                if (colCtlType == "Date Time Picker" && !string.IsNullOrEmpty(strValFrom))
                {
                    strValFrom = "'" + FunctionClassObj.ConvertMdy(strValFrom) + "'";
                }
                if (colCtlType == "Date Time Picker" && !string.IsNullOrEmpty(strValTo))
                {
                    strValTo = "'" + FunctionClassObj.ConvertMdy(strValTo) + "'";
                }
                if (!string.IsNullOrEmpty(strValFrom) && !string.IsNullOrEmpty(strValTo))
                {
                    WHR = WHR + " AND [" + colName + "] BETWEEN " + strValFrom + " AND " + strValTo;
                }
                else if (!string.IsNullOrEmpty(strValFrom))
                {
                    WHR = WHR + " AND [" + colName + "] = " + strValFrom;
                }
                else if (!string.IsNullOrEmpty(strValTo))
                {
                    WHR = WHR + " AND [" + colName + "] <= " + strValTo;
                }
            }
            else if (colCtlType == "Text Box")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + colName)).Text.Trim() != "")
                {
                    WHR = WHR + " AND " + colName + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + colName)).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (colCtlType == "Combo Box")
            {
                string ddlVal = ((DropDownList)PlaceHolder1.FindControl("Search_" + colName)).SelectedValue;
                if (ddlVal != "--Select--" && ddlVal != "")
                {
                    WHR = WHR + " AND " + colName + " = '" + ddlVal + "'";
                    Session["Field_" + colName] = ddlVal;
                }
            }
            else if (colCtlType == "List Box")
            {
                string lstVal = ((ListBox)PlaceHolder1.FindControl("Search_" + colName)).SelectedItem.Text;
                if (lstVal != "--Select--")
                {
                    WHR = WHR + " AND " + colName + " = '" + lstVal + "'";
                }
            }
            else if (colCtlType == "Radio Button")
            {
                WHR = WHR + " AND " + colName + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + colName)).SelectedItem.Text + "'";
            }
            else if (colCtlType == "Check Box")
            {
                WHR = WHR + " AND " + colName + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + colName)).Checked + "'";
            }
            else if (colCtlType == "Date Time Picker" && ((TextBox)PlaceHolder1.FindControl("Search_" + colName)).Text.Trim() != String.Empty)
            {
                WHR = WHR + " AND " + colName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + colName)).Text.Trim().Replace("'", "")) + "'";
            }
        }
        // Log filter fields are read from PlaceHolder2.
        dtSearchFields = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + Session["Pid"].ToString() + " AND Allow_Filter = 1 ORDER BY Order_No");
        for (int i = 0; i < dtSearchFields.Rows.Count; i++)
        {
            string colName = dtSearchFields.Rows[i]["Field_Name"].ToString();
            string colCtlType = dtSearchFields.Rows[i]["Control_Type"].ToString();
            string colDataType = dtSearchFields.Rows[i]["Field_Type"].ToString();
            if (colDataType == "Decimal" || colCtlType == "Date Time Picker")
            {
                string strValFrom = ((TextBox)PlaceHolder2.FindControl("From_Search_" + colName)).Text.Trim().Replace("'", "");
                string strValTo = ((TextBox)PlaceHolder2.FindControl("To_Search_" + colName)).Text.Trim().Replace("'", "");
                if (colCtlType == "Date Time Picker" && !string.IsNullOrEmpty(strValFrom))
                {
                    strValFrom = "'" + FunctionClassObj.ConvertMdy(strValFrom) + "'";
                }
                if (colCtlType == "Date Time Picker" && !string.IsNullOrEmpty(strValTo))
                {
                    strValTo = "'" + FunctionClassObj.ConvertMdy(strValTo) + "'";
                }
                if (!string.IsNullOrEmpty(strValFrom) && !string.IsNullOrEmpty(strValTo))
                {
                    WHR = WHR + " AND [" + colName + "] BETWEEN " + strValFrom + " AND " + strValTo;
                }
                else if (!string.IsNullOrEmpty(strValFrom))
                {
                    WHR = WHR + " AND [" + colName + "] = " + strValFrom;
                }
                else if (!string.IsNullOrEmpty(strValTo))
                {
                    WHR = WHR + " AND [" + colName + "] <= " + strValTo;
                }
            }
            else if (colCtlType == "Text Box")
            {
                if (((TextBox)PlaceHolder2.FindControl("Search_" + colName)).Text.Trim() != "")
                {
                    WHR = WHR + " AND " + colName + " LIKE '%" + ((TextBox)PlaceHolder2.FindControl("Search_" + colName)).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (colCtlType == "Combo Box")
            {
                string ddlVal = ((DropDownList)PlaceHolder2.FindControl("Search_" + colName)).SelectedItem.Text;
                if (ddlVal != "--Select--" && ddlVal != "")
                {
                    WHR = WHR + " AND " + colName + " = '" + ddlVal + "'";
                }
            }
            else if (colCtlType == "List Box")
            {
                string lstVal = ((ListBox)PlaceHolder2.FindControl("Search_" + colName)).SelectedItem.Text;
                if (lstVal != "--Select--")
                {
                    WHR = WHR + " AND " + colName + " = '" + lstVal + "'";
                }
            }
            else if (colCtlType == "Radio Button")
            {
                WHR = WHR + " AND " + colName + " = '" + ((RadioButtonList)PlaceHolder2.FindControl("Search_" + colName)).SelectedItem.Text + "'";
            }
            else if (colCtlType == "Check Box")
            {
                WHR = WHR + " AND " + colName + "='" + ((CheckBox)PlaceHolder2.FindControl("Search_" + colName)).Checked + "'";
            }
            else if (colCtlType == "Date Time Picker" && ((TextBox)PlaceHolder2.FindControl("Search_" + colName)).Text.Trim() != String.Empty)
            {
                WHR = WHR + " AND " + colName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder2.FindControl("Search_" + colName)).Text.Trim().Replace("'", "")) + "'";
            }
        }

        // The campaign id goes into the query string as stored in session. The true flag makes
        // ScriptManager wrap the script in script tags.
        string WinOpenScript = "window.open('CallTransfer.aspx?callmode=new&MasterId=0&Campaign_Id=" + Session["CampaignId"].ToString() + "','Call Transfer')";
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", WinOpenScript, true);

    }

    /// <summary>
    /// Turns the state of every filter control into an AND-joined condition string WHR and an
    /// optional ORDER BY. If any condition exists, it runs one of two joins over the per-process
    /// master, branch, mapping, log and file tables and binds the result to gvSearchResults; with
    /// no condition at all the grid is hidden. Empty text inputs, placeholder list entries and
    /// unfilled ranges add nothing, while radio and check box fields always add a condition.
    /// </summary>
    private void SearchData()
    {
        string WHR = string.Empty;
        string ORD = string.Empty;

        // Same query Page_Load uses for PlaceHolder1, so every field here has a control with the
        // expected ID.
        DataTable dtSearchFields = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No");
        if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            // Phone and master ID are exact string matches with quotes doubled. For example, phone
            // 98765 with Pid 7 adds AND Process_7_Master.Phone_No = '98765'.
            WHR = " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Phone_No = '" + ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim().Replace("'", "''") + "'";
        }

        if (((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
        {
            WHR = WHR + " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = '" + ((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim().Replace("'", "''") + "'";
        }

        // The disposition filter is skipped in master-data-only mode.
        if (!chkMasterDataOnly.Checked && ((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedIndex > 0)
        {
            WHR = WHR + " AND Disposition = '" + ((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedValue.Replace("'", "''") + "'";
        }

        DropDownList ddl_Branch_Id = (DropDownList)PlaceHolder1.FindControl("Search_Branch_Id");
        // Search_Branch_Id exists only when the process shows branches, hence the null test.
        if ((ddl_Branch_Id != null) && ddl_Branch_Id.SelectedIndex > 0)
        {
            WHR = WHR + " AND Branch_Master.Branch_Id = '" + ddl_Branch_Id.SelectedValue.Replace("'", "''") + "'";
        }


        if (((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedIndex > 0)
        {
            // For example, Age chosen with the box ticked gives ORDER BY [Age] DESC; left unticked
            // it gives ASC.
            ORD = " ORDER BY " + QuoteIdentifier(((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedValue) + (((CheckBox)PlaceHolder1.FindControl("OrderByAscDsc")).Checked ? " DESC" : " ASC");
        }

        for (int i = 0; i < dtSearchFields.Rows.Count; i++)
        {
            string colName = dtSearchFields.Rows[i]["Field_Name"].ToString();
            string colCtlType = dtSearchFields.Rows[i]["Control_Type"].ToString();
            string colDataType = dtSearchFields.Rows[i]["Field_Type"].ToString();
            // Range filter. Quotes are stripped from both bounds; date bounds go through
            // ConvertMdy and are quoted, and decimal bounds are quoted below. Both bounds give
            // BETWEEN, only From gives equality, only To gives <=. For example, Amount From 10 To
            // 20 adds AND [Amount] BETWEEN '10' AND '20', and From 10 alone adds AND [Amount] =
            // '10'.
            if (colDataType == "Decimal" || colCtlType == "Date Time Picker")
            {
                string strValFrom = ((TextBox)PlaceHolder1.FindControl("From_Search_" + colName)).Text.Trim().Replace("'", "");
                string strValTo = ((TextBox)PlaceHolder1.FindControl("To_Search_" + colName)).Text.Trim().Replace("'", "");
                if (colCtlType == "Date Time Picker" && !string.IsNullOrEmpty(strValFrom))
                {
                    strValFrom = "'" + FunctionClassObj.ConvertMdy(strValFrom) + "'";
                }
                if (colCtlType == "Date Time Picker" && !string.IsNullOrEmpty(strValTo))
                {
                    strValTo = "'" + FunctionClassObj.ConvertMdy(strValTo) + "'";
                }
                // Date bounds were already quoted above, so only decimal bounds are wrapped here.
                // Empty bounds stay empty, so the checks below still treat them as missing.
                if (colCtlType != "Date Time Picker")
                {
                    strValFrom = string.IsNullOrEmpty(strValFrom) ? strValFrom : "'" + strValFrom + "'";
                    strValTo = string.IsNullOrEmpty(strValTo) ? strValTo : "'" + strValTo + "'";
                }
                if (!string.IsNullOrEmpty(strValFrom) && !string.IsNullOrEmpty(strValTo))
                {
                    WHR = WHR + " AND [" + colName + "] BETWEEN " + strValFrom + " AND " + strValTo;
                }
                else if (!string.IsNullOrEmpty(strValFrom))
                {
                    WHR = WHR + " AND [" + colName + "] = " + strValFrom;
                }
                else if (!string.IsNullOrEmpty(strValTo))
                {
                    WHR = WHR + " AND [" + colName + "] <= " + strValTo;
                }
            }
            else if (colCtlType == "Text Box")
            {
                // Text filters match anywhere in the column with LIKE '%text%' after quotes are
                // removed; the column name goes in without brackets.
                if (((TextBox)PlaceHolder1.FindControl("Search_" + colName)).Text.Trim() != "")
                {
                    WHR = WHR + " AND " + colName + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + colName)).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (colCtlType == "Combo Box")
            {
                // Master combos compare on SelectedValue, ignoring both the empty placeholder
                // value and the --Select-- value of a cascade-filled list. A chosen value is also
                // kept in Session under Field_ plus the column name.
                string ddlVal = ((DropDownList)PlaceHolder1.FindControl("Search_" + colName)).SelectedValue;
                if (ddlVal != "--Select--" && ddlVal != "")
                {
                    WHR = WHR + " AND " + colName + " = '" + ddlVal.Replace("'", "''") + "'";
                    Session["Field_" + colName] = ddlVal;
                }
            }
            else if (colCtlType == "List Box")
            {
                // No selection counts as --Select-- and adds nothing.
                string lstVal = ((ListBox)PlaceHolder1.FindControl("Search_" + colName)).SelectedItem != null ? ((ListBox)PlaceHolder1.FindControl("Search_" + colName)).SelectedItem.Text : "--Select--";
                if (lstVal != "--Select--")
                {
                    WHR = WHR + " AND " + colName + " = '" + lstVal.Replace("'", "''") + "'";
                }
            }
            else if (colCtlType == "Radio Button")
            {
                // Radio lists always have a selection from the builder, so this always adds an
                // equality on the selected text.
                WHR = WHR + " AND " + colName + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + colName)).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else if (colCtlType == "Check Box")
            {
                // bool.ToString gives True or False, which is quoted into the condition, so every
                // check box field filters.
                WHR = WHR + " AND " + colName + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + colName)).Checked + "'";
            }
            else if (colCtlType == "Date Time Picker" && ((TextBox)PlaceHolder1.FindControl("Search_" + colName)).Text.Trim() != String.Empty)
            {
                WHR = WHR + " AND " + colName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + colName)).Text.Trim().Replace("'", "")) + "'";
            }
        }
        // Log fields come from PlaceHolder2, and their combo boxes are compared on the selected
        // text rather than the value.
        dtSearchFields = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + Session["Pid"].ToString() + " AND Allow_Filter = 1 ORDER BY Order_No");
        for (int i = 0; i < dtSearchFields.Rows.Count; i++)
        {
            string colName = dtSearchFields.Rows[i]["Field_Name"].ToString();
            string colCtlType = dtSearchFields.Rows[i]["Control_Type"].ToString();
            string colDataType = dtSearchFields.Rows[i]["Field_Type"].ToString();
            if (colDataType == "Decimal" || colCtlType == "Date Time Picker")
            {
                string strValFrom = ((TextBox)PlaceHolder2.FindControl("From_Search_" + colName)).Text.Trim().Replace("'", "");
                string strValTo = ((TextBox)PlaceHolder2.FindControl("To_Search_" + colName)).Text.Trim().Replace("'", "");
                if (colCtlType == "Date Time Picker" && !string.IsNullOrEmpty(strValFrom))
                {
                    strValFrom = "'" + FunctionClassObj.ConvertMdy(strValFrom) + "'";
                }
                if (colCtlType == "Date Time Picker" && !string.IsNullOrEmpty(strValTo))
                {
                    strValTo = "'" + FunctionClassObj.ConvertMdy(strValTo) + "'";
                }
                if (colCtlType != "Date Time Picker")
                {
                    strValFrom = string.IsNullOrEmpty(strValFrom) ? strValFrom : "'" + strValFrom + "'";
                    strValTo = string.IsNullOrEmpty(strValTo) ? strValTo : "'" + strValTo + "'";
                }
                if (!string.IsNullOrEmpty(strValFrom) && !string.IsNullOrEmpty(strValTo))
                {
                    WHR = WHR + " AND [" + colName + "] BETWEEN " + strValFrom + " AND " + strValTo;
                }
                else if (!string.IsNullOrEmpty(strValFrom))
                {
                    WHR = WHR + " AND [" + colName + "] = " + strValFrom;
                }
                else if (!string.IsNullOrEmpty(strValTo))
                {
                    WHR = WHR + " AND [" + colName + "] <= " + strValTo;
                }
            }
            else if (colCtlType == "Text Box")
            {
                if (((TextBox)PlaceHolder2.FindControl("Search_" + colName)).Text.Trim() != "")
                {
                    WHR = WHR + " AND " + colName + " LIKE '%" + ((TextBox)PlaceHolder2.FindControl("Search_" + colName)).Text.Trim().Replace("'", "") + "%'";
                }
            }
            else if (colCtlType == "Combo Box")
            {
                string ddlVal = ((DropDownList)PlaceHolder2.FindControl("Search_" + colName)).SelectedItem.Text;
                if (ddlVal != "--Select--" && ddlVal != "")
                {
                    WHR = WHR + " AND " + colName + " = '" + ddlVal.Replace("'", "''") + "'";
                }
            }
            else if (colCtlType == "List Box")
            {
                string lstVal = ((ListBox)PlaceHolder2.FindControl("Search_" + colName)).SelectedItem != null ? ((ListBox)PlaceHolder2.FindControl("Search_" + colName)).SelectedItem.Text : "--Select--";
                if (lstVal != "--Select--")
                {
                    WHR = WHR + " AND " + colName + " = '" + lstVal.Replace("'", "''") + "'";
                }
            }
            else if (colCtlType == "Radio Button")
            {
                WHR = WHR + " AND " + colName + " = '" + ((RadioButtonList)PlaceHolder2.FindControl("Search_" + colName)).SelectedItem.Text.Replace("'", "''") + "'";
            }
            else if (colCtlType == "Check Box")
            {
                WHR = WHR + " AND " + colName + "='" + ((CheckBox)PlaceHolder2.FindControl("Search_" + colName)).Checked + "'";
            }
            else if (colCtlType == "Date Time Picker" && ((TextBox)PlaceHolder2.FindControl("Search_" + colName)).Text.Trim() != String.Empty)
            {
                WHR = WHR + " AND " + colName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder2.FindControl("Search_" + colName)).Text.Trim().Replace("'", "")) + "'";
            }
        }
        // A query runs only when WHR is not empty; choosing only an Order By leaves the grid
        // hidden.
        if (!string.IsNullOrEmpty(WHR))
        {
            string strSql = "";
            // Master-data-only mode. The derived table picks the highest Log_Id per Master_Id in
            // this campaign, and the inner join to the log keeps only that latest row. Each record
            // therefore appears once, and records with no log in the campaign drop out. The
            // mapping row is then found through the log's SrNo.
            if (chkMasterDataOnly.Checked)
            {
                strSql = "SELECT Agent_Id,Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Phone_No PhoneNo,Branch_Name BranchName,Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.SrNo" + getAllowFilterFieldsWithLog() + ",Disposition,Convert(Varchar,Last_Call_Time) Last_Call_Time,Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime] FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master JOIN Branch_Master ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Branch_Id = Branch_Master.Branch_Id LEFT JOIN (SELECT Master_Id,MAX(Log_Id) Max_Log_Id FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log WHERE Campaign_Id = " + Session["CampaignId"].ToString() + " GROUP BY Master_Id) CTE ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = CTE.Master_Id  JOIN Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log.Log_Id = CTE.Max_Log_Id  JOIN Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log.SrNo = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.SrNo JOIN File_Master ON File_Master.File_Id = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.File_Id WHERE File_Master.isActive = 1 " + WHR + ORD;
                dtTemp = FunctionClassObj.GetData(strSql);
            }
            else
            {
                // Default mode: master rows are joined to their mapping rows by Customer_Id, with
                // the log left-joined on SrNo. A mapping row appears once per log row, or once
                // with empty log columns when it has none.
                strSql = "SELECT Agent_Id,Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Phone_No PhoneNo,Branch_Name BranchName,Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.SrNo" + getAllowFilterFieldsWithLog() + ",Disposition,Convert(Varchar,Last_Call_Time) Last_Call_Time,Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime] FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master  JOIN Branch_Master ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Branch_Id = Branch_Master.Branch_Id  JOIN Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.Customer_Id  LEFT JOIN Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log.SrNo = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.SrNo  JOIN File_Master ON File_Master.File_Id = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.File_Id WHERE File_Master.isActive = 1 " + WHR + ORD;

                dtTemp = FunctionClassObj.GetData(strSql);
            }

            // When the campaign's Agent_Mapping is 1, FilterRecords narrows the results to rows
            // whose AGENT_ID equals this agent's name.
            if (FunctionClassObj.ExecuteScalar("SELECT Agent_Mapping FROM Campaign_Master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"]))) == 1)
            {
                dtTemp = FunctionClassObj.FilterRecords(dtTemp, "AGENT_ID='" + Session["Agent_Name"].ToString().Replace("'", "''") + "'");
            }

            gvSearchResults.Visible = true;
            // PhoneNo and SrNo get no BoundField, so a grid column count that differs from the
            // table's column count minus 2 triggers adding fields. Each field is added only if no
            // BoundField already binds that DataField, so repeated searches and the columns added
            // by getNeedToCall are not duplicated.
            if (gvSearchResults.Columns.Count != (dtTemp.Columns.Count - (2)))
            {
                foreach (DataColumn column in dtTemp.Columns)
                {
                    if ((column.ColumnName != "PhoneNo") && (column.ColumnName != "SrNo"))
                    {
                        BoundField bField = new BoundField();
                        bField.DataField = column.ColumnName;
                        bField.HeaderText = column.ColumnName;
                        var bfieldList = gvSearchResults.Columns.OfType<BoundField>();
                        bool chk = bfieldList.Any(bf => bf.DataField.Equals(bField.DataField));
                        if (!chk)
                            gvSearchResults.Columns.Add(bField);
                    }
                }
            }
            // An empty result gets one blank row so the grid still renders its header, and No
            // Records Found is shown; otherwise the error area is hidden.
            if (dtTemp.Rows.Count == 0)
            {
                DataRow dr = dtTemp.NewRow();
                dtTemp.Rows.Add(dr);
                DisplayError("No Records Found");
            }
            else
            {
                ShowError.Visible = false;
            }
            gvSearchResults.DataSource = dtTemp;
            gvSearchResults.DataBind();
        }
        else
        {
            gvSearchResults.Visible = false;
        }
    }
    /// <summary>
    /// Timer postbacks rerun the same search with the current filters; Page_Load has already
    /// rebuilt the filter controls by then.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        SearchData();
    }
    protected void AutoRefresh_CheckedChanged(object sender, EventArgs e)
    {
        // Turns the auto-refresh timer on or off to match the checkbox.
        Timer1.Enabled = AutoRefresh.Checked;
    }
}
