/*
 * Runs an agent's preview-dialing page for the session's process and campaign. It lists records
 * still to call and callbacks that are due, builds a search form, runs searches and marks records
 * for a calling batch. Page_Load rejects sessions with no agent name, fills the two lists only on
 * the first request, and rebuilds the search controls on every request from Process_Master and
 * Process_Log rows. btnSearch_Click reads those controls back by the IDs the builders gave them
 * and turns each filled one into an AND clause. Session["Pid"] is spliced into table names such as
 * Process_{Pid}_Master and Campaign_{Pid}_Mapping.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Globalization;

public partial class previewdialing1 : MyDataPage
{
    /// <summary>
    /// Scratch references that both builder methods reassign for every control they create. After a
    /// build they point at whichever control was made last, so nothing can rely on them meaning a
    /// particular field. The search handler finds controls with FindControl by ID instead.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public Label LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing agent name means there is no logged-in session. Redirect with endResponse
        // false does not stop the page, so the return is what keeps the rest of Page_Load from
        // running. The later queries read Session["Agent_Name"].
        if (Session["Agent_Name"] == null)
        {
            Response.Redirect("login.aspx?Status=Logout", false);
            return;
        }
        if (!IsPostBack)
        {
            if (ViewState["SoftwareBackColor"] != null)
            {
                SoftwareBackColor.BgColor = ViewState["SoftwareBackColor"].ToString();
            }
            else
            {
                // The colour is cached in ViewState so that it survives postbacks. The stored
                // value gets a "#" prefix, so a column value of FFFFFF becomes "#FFFFFF" for both
                // the cell and the cache.
                ViewState["SoftwareBackColor"] = SoftwareBackColor.BgColor = "#" + FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Process WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));
            }
            // Both lists are loaded only on the first request. On postbacks, gvSearchResults is
            // refreshed only by btnSearch_Click.
            getNeedToCall();
            getFollowUp();
        }
        // The search controls are rebuilt on every request, postbacks included. Dynamically added
        // controls must exist again before the click handlers run, so that FindControl can locate
        // them and their posted values are restored. Both builders get 1 as the per-row count, so
        // every field gets its own label row and input row.
        if (Session["Pid"] != null)
        {
            bindLatestView();
            // Master fields appear only when both Agent_Visible and Allow_Filter are 1, while log
            // fields need only Allow_Filter. The process's Font_Size sizes every label and input.
            GetSearchFields(FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No"), 1, FunctionClassObj.ExecuteScalar("SELECT Font_Size FROM Process WHERE pid = " + Session["Pid"].ToString()));
            GetSearchFieldsLogFields(FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + Session["Pid"].ToString() + " AND Allow_Filter = 1 ORDER BY Order_No"), 1, FunctionClassObj.ExecuteScalar("SELECT Font_Size FROM Process WHERE pid = " + Session["Pid"].ToString()));
        }
        Title = Title + " " + System.Convert.ToString(Session["CompanyName"]);
    }

    /// <summary>
    /// Lists the records not yet worked for the current campaign: those never dialed and with no
    /// callback time, or those with neither a disposition nor a hangup cause. Rows flagged
    /// Do_Not_Call, SAN_DNC or Stop_Calling are left out, and NULL counts as not flagged.
    /// </summary>
    protected void getNeedToCall()
    {
        // TOP takes its count from Preview_Max_Record. getAllowFilterFields returns a list that
        // already starts with a comma, which is why it is spliced straight after SrNo. With fields
        // Name and City, the select list reads "Phone_No
        // PhoneNo,SrNo,Name,City,Disposition,Last_Call_Time".
        string SQL = "SELECT TOP " + FunctionClassObj.ExecuteScalarString("SELECT Preview_Max_Record FROM Process WHERE Pid=" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) + " Phone_No PhoneNo,SrNo" + getAllowFilterFields() + ",Disposition,Last_Call_Time FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master " +
            " JOIN Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id  = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.Customer_Id " +
            " JOIN File_Master ON File_Master.File_Id = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.File_Id " +
            " WHERE isActive = 1 " +
            " AND ((Dialed = 0 AND  Call_Again_Time IS NULL) OR (Disposition IS NULL AND Hangup_Cause IS NULL)) " +
            " AND (Do_Not_Call = 0 OR Do_Not_Call IS NULL) " +
            " AND (SAN_DNC = 0 OR SAN_DNC IS NULL) ";
        // IsDNC is checked only when the process row has Allow_Set_DNC = 1. ExecuteScalar returns
        // 1 exactly when such a Process row exists.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
        {
            SQL += " AND (IsDNC IS NULL OR IsDNC = 0) ";
        }
        // A record is offered if it is unassigned or assigned to this agent, and the agent name's
        // quotes are doubled to fit inside the SQL string literal. The trailing ORDER BY comes
        // from the process's Calling_Order_By, or is ORDER BY MASTER_ID when that column is NULL
        // or empty.
        SQL += " AND (Stop_Calling = 0 OR Stop_Calling IS NULL) " +
            " AND (Agent_Id IS NULL OR Agent_Id LIKE '" + Session["Agent_Name"].ToString().Replace("'", "''") + "') " +
            " AND Campaign_Id = " + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])) + FunctionClassObj.ExecuteScalarString("select CASE WHEN Calling_Order_By IS NULL OR Calling_Order_By='' THEN ' ORDER BY MASTER_ID' ELSE ' ORDER BY '+ Calling_Order_By END from Process WHERE pid=" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])));

        DataTable dtRecords = FunctionClassObj.GetData(SQL);
        BoundField boundField;
        // PhoneNo and SrNo stay in the table but get no bound column. Every other result column
        // becomes a BoundField headed by its column name, so the grid's columns follow whatever
        // fields the process currently allows filtering on.
        foreach (DataColumn dc in dtRecords.Columns)
        {
            if (dc.ColumnName != "PhoneNo" && dc.ColumnName != "SrNo")
            {
                boundField = new BoundField();
                boundField.DataField = dc.ColumnName;
                boundField.HeaderText = dc.ColumnName;
                gvSearchResults.Columns.Add(boundField);
            }
        }

        gvSearchResults.DataSource = dtRecords;
        gvSearchResults.DataBind();
    }

    protected void getFollowUp()
    {
        // Selects callbacks that have come due: not yet dialed, with Call_Again_Time at or before
        // the database server's current time. The times are converted to varchar so the grid shows
        // SQL Server's text form. CallBackPhoneNo comes from the mapping row rather than the
        // master phone number.
        String SQL = "SELECT Phone_No PhoneNo" + getAllowFilterFields() + ",Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo],Convert(Varchar,Last_Call_Time) LastCallTime,Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime],Call_Again_Type,SrNo FROM Process_" + Session["Pid"].ToString() + "_Master " +
                        " JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id " +
                        " JOIN File_Master ON File_Master.File_Id = Campaign_Mapping.File_Id " +
                        " WHERE isActive = 1 " +
                        " AND Dialed = 'False' " +
                        " AND Call_Again_Time <= GETDATE() " +
                        " AND (Do_Not_Call = 0 OR Do_Not_Call IS NULL) " +
                        " AND (SAN_DNC = 0 OR SAN_DNC IS NULL)";
        // This uses the same DNC rule as the call list: IsDNC is honoured only for processes with
        // Allow_Set_DNC = 1.
        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Allow_Set_DNC = 1 AND pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
        {
            SQL += " AND (IsDNC IS NULL OR IsDNC = 0) ";
        }
        // The agent and campaign rules match getNeedToCall. Ordering by Call_Again_Time puts the
        // longest-overdue callback first.
        SQL += " AND (Stop_Calling = 0 OR Stop_Calling IS NULL) " +
            " AND (Agent_Id IS NULL OR Agent_Id LIKE '" + Session["Agent_Name"].ToString().Replace("'", "''") + "') " +
            " AND Campaign_Id = " + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])) + " ORDER BY Call_Again_Time";

        // dtTemp is a page field that btnSearch_Click also assigns, so it holds whichever result
        // was loaded last in the current request.
        dtTemp = FunctionClassObj.GetData(SQL);

        BoundField boundField;
        foreach (DataColumn dc in dtTemp.Columns)
        {
            if (dc.ColumnName != "PhoneNo" && dc.ColumnName != "SrNo")
            {
                boundField = new BoundField();
                boundField.DataField = dc.ColumnName;
                boundField.HeaderText = dc.ColumnName;
                gvFollowUp.Columns.Add(boundField);
            }
        }

        gvFollowUp.DataSource = dtTemp;
        gvFollowUp.DataBind();
    }

    /// <summary>
    /// FOR XML PATH('') concatenates ",Field_Name" for every allow-filter field of the process in
    /// Order_No order, giving one string such as ",Name,City". SUBSTRING from position 1 keeps the
    /// leading comma and caps the length at 200000 characters. Callers depend on that comma,
    /// because they append the result directly after another column name.
    /// </summary>
    protected String getAllowFilterFields()
    {
        string SQL = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        return SQL;
    }

    /// <summary>
    /// Builds the same comma list for Process_Master, then the same list for Process_Log, each with
    /// its own leading comma. Name and City from the master plus Remark from the log give
    /// ",Name,City,Remark". Only the search queries use it, because only they join the log table
    /// and can select log columns.
    /// </summary>
    protected String getAllowFilterFieldsWithLog()
    {
        string SQL = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Master WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV") + FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Log WHERE pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV");
        return SQL;
    }

    /// <summary>
    /// Puts Message into ErrorMessage and sets ShowError.Visible to false.
    /// btnCreateCallingBatch_Click writes its own message with ShowError made visible.
    /// </summary>
    protected void DisplayError(string Message)
    {
        ShowError.Visible = false;
        ErrorMessage.Text = Message;
    }

    /// <summary>
    /// Data rows get a right-aligned, 100-pixel first cell and a client-side mouse-over highlight.
    /// Only non-alternate rows also get a mouse-out handler that resets to white.
    /// </summary>
    protected void gvNeedToCall_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            TableCell tcEmptyRow = e.Row.Cells[0];
            tcEmptyRow.HorizontalAlign = HorizontalAlign.Right;
            tcEmptyRow.Width = Unit.Pixel(100);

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

        // The header row must contain a control with ID SelectAll. Its onclick calls a client-side
        // SelectAll script with the checkbox's client ID and gvSearchResults' client ID, so it
        // always targets that grid.
        if (e.Row.RowType == DataControlRowType.Header)
        {
            CheckBox chkAll = (CheckBox)e.Row.FindControl("SelectAll");
            chkAll.Attributes.Add("onclick", "javascript:SelectAll('" + chkAll.ClientID + "','" + gvSearchResults.ClientID + "')");
        }
    }

    // l - no of records per row
    public void GetSearchFields(System.Data.DataTable paraDt, int l, int Font_Size)
    {
        // Builds the master-field search form into PlaceHolder1. Four fixed entries come first
        // (Master ID, Phone No, Last Disposition, Order By), then one entry per Process_Master
        // row. Each entry is a pair of rows: the label row trControlDetail is added before the
        // input row trHeading, so each label sits above its input. The IDs set here must match the
        // strings btnSearch_Click passes to FindControl.
        Table tblMain = new Table();
        tblMain.Style["class"] = "Search_Class";
        tblMain.CellPadding = 1;
        tblMain.CellSpacing = 0;
        tblMain.BorderWidth = 0;

        TableRow trHeading = new TableRow();
        TableRow trControlDetail = new TableRow();

        TableCell tblCell = new TableCell();
        tblCell.Text = "Master ID :";
        tblCell.HorizontalAlign = HorizontalAlign.Left;
        tblCell.Font.Size = Font_Size;
        trControlDetail.Cells.Add(tblCell);

        tblCell = new TableCell();
        tblCell.HorizontalAlign = HorizontalAlign.Left;
        tblCell.VerticalAlign = VerticalAlign.Top;

        // btnSearch_Click reads "Search_Master_Id" and the following "Search_Phone_No" as
        // exact-match filters on the master table.
        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Master_Id";
        TextBox1.CssClass = "Control_Round";
        TextBox1.Style["Position"] = "Static";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;

        trHeading.Cells.Add(tblCell);
        tblCell.Controls.Add(TextBox1);

        tblMain.Rows.Add(trControlDetail);
        tblMain.Rows.Add(trHeading);


        trHeading = new TableRow();
        trControlDetail = new TableRow();

        tblCell = new TableCell();
        tblCell.Text = "Phone No :";
        tblCell.HorizontalAlign = HorizontalAlign.Left;
        tblCell.Font.Size = Font_Size;
        trControlDetail.Cells.Add(tblCell);

        tblCell = new TableCell();
        tblCell.HorizontalAlign = HorizontalAlign.Left;
        tblCell.VerticalAlign = VerticalAlign.Top;

        TextBox1 = new TextBox();
        TextBox1.ID = "Search_Phone_No";
        TextBox1.Style["Position"] = "Static";
        TextBox1.CssClass = "Control_Round";
        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
        TextBox1.BorderStyle = BorderStyle.Solid;
        TextBox1.Font.Size = Font_Size;
        TextBox1.BorderWidth = 1;

        trHeading.Cells.Add(tblCell);
        tblCell.Controls.Add(TextBox1);

        tblMain.Rows.Add(trControlDetail);
        tblMain.Rows.Add(trHeading);

        trHeading = new TableRow();
        trControlDetail = new TableRow();

        tblCell = new TableCell();
        tblCell.Text = "Last Disposition :";
        tblCell.HorizontalAlign = HorizontalAlign.Left;
        tblCell.Font.Size = Font_Size;
        trControlDetail.Cells.Add(tblCell);

        tblCell = new TableCell();
        tblCell.HorizontalAlign = HorizontalAlign.Left;
        tblCell.VerticalAlign = VerticalAlign.Top;
        DropDownList1 = new DropDownList();
        DropDownList1.ID = "Search_Disposition";
        DropDownList1.Style["Position"] = "Static";
        DropDownList1.CssClass = "Control_Round";
        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
        DropDownList1.BorderStyle = BorderStyle.Solid;
        DropDownList1.BorderWidth = 1;
        DropDownList1.Width = 140;
        DropDownList1.Font.Size = Font_Size;
        // The list is filled from the process's CallStatus rows, with Call_Status as both text and
        // value. btnSearch_Click treats index 0 as no filter and ignores this list entirely when
        // chkMasterDataOnly is checked.
        FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Call_Status,Call_Status FROM CallStatus WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " ORDER BY 1");



        trHeading.Cells.Add(tblCell);
        tblCell.Controls.Add(DropDownList1);

        tblMain.Rows.Add(trControlDetail);
        tblMain.Rows.Add(trHeading);

        trHeading = new TableRow();
        trControlDetail = new TableRow();

        tblCell = new TableCell();
        tblCell.Text = "Order By :";
        tblCell.HorizontalAlign = HorizontalAlign.Left;
        tblCell.Font.Size = Font_Size;
        trControlDetail.Cells.Add(tblCell);

        tblCell = new TableCell();
        tblCell.HorizontalAlign = HorizontalAlign.Left;
        tblCell.VerticalAlign = VerticalAlign.Top;
        DropDownList1 = new DropDownList();
        DropDownList1.ID = "Order_By";
        DropDownList1.Style["Position"] = "Static";
        DropDownList1.CssClass = "Control_Round";
        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
        DropDownList1.BorderStyle = BorderStyle.Solid;
        DropDownList1.BorderWidth = 1;
        DropDownList1.Width = 140;
        DropDownList1.Font.Size = Font_Size;

        // The Order By choices are the master fields that are agent-visible and filterable plus
        // the filterable log fields, sorted by name. The selected value goes after ORDER BY as it
        // stands, and index 0 means no ordering clause.
        FunctionClassObj.BindDropDown(ref DropDownList1, "SELECT Field_Name,Field_Name FROM Process_Master WHERE Pid = " + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Agent_Visible = 1 AND Allow_Filter = 1 UNION ALL SELECT Field_Name,Field_Name FROM Process_Log WHERE pid =" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + " AND Allow_Filter = 1 ORDER BY 1");

        // btnSearch_Click sorts DESC when this box is checked and ASC otherwise.
        CheckBox1 = new CheckBox();
        CheckBox1.ID = "OrderByAscDsc";
        CheckBox1.Text = "Asc/Desc";
        CheckBox1.ToolTip = "if checked then DESC else Desc ASC";

        trHeading.Cells.Add(tblCell);
        tblCell.Controls.Add(DropDownList1);
        tblCell.Controls.Add(CheckBox1);





        // chkMasterDataOnly moves into the same cell as the ordering controls. In btnSearch_Click
        // it chooses between the newest-log query and the query that keeps master rows without any
        // log entry, and it also turns off the disposition filter.
        tblCell.Controls.Add(chkMasterDataOnly);



        tblMain.Rows.Add(trControlDetail);
        tblMain.Rows.Add(trHeading);


        // Splits the field rows into groups of l, one group per pair of table rows. Cnt is the
        // number of groups rounded up, and Limit is the exclusive end of the current group. With 7
        // rows and l = 3, Cnt is 3 and the groups cover rows 0-2, 3-5 and 6. With no rows, Cnt is
        // 0 and only the fixed entries appear.
        int i, j;
        int n, Cnt, Limit;
        n = 0;
        if (paraDt.Rows.Count < l)
        {
            Limit = Cnt = paraDt.Rows.Count;
        }
        else
        {
            Limit = l;
            Cnt = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0)
            {
                Cnt++;
            }
        }


        for (i = 0; i < Cnt; i++)
        {
            trHeading = new TableRow();
            trControlDetail = new TableRow();

            for (j = n; j < Limit; j++)
            {
                string Label_Text, ControlID, Control_Type;
                int Width, Lines;
                bool Editable;
                string Default_Value;
                string Combo_Values, Field_Type;
                bool By_Other_DB;

                // Each metadata row must supply all of these columns. Agent_Editable must read as
                // True or False in any letter case, and By_Other_DB must convert to bool;
                // otherwise Convert.ToBoolean throws and the form cannot be built. Each control's
                // ID is "Search_" plus Field_Name.
                Label_Text = paraDt.Rows[j]["Field_Description"].ToString();
                ControlID = "Search_" + paraDt.Rows[j]["Field_Name"].ToString();
                Control_Type = paraDt.Rows[j]["Control_Type"].ToString();
                Width = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Width"].ToString());
                Lines = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Lines"].ToString());
                Editable = Convert.ToBoolean(paraDt.Rows[j]["Agent_Editable"].ToString());
                Default_Value = paraDt.Rows[j]["Default_Value"].ToString();
                Combo_Values = paraDt.Rows[j]["Combo_Value"].ToString();
                Field_Type = paraDt.Rows[j]["Field_Type"].ToString();
                By_Other_DB = Convert.ToBoolean(paraDt.Rows[j]["By_Other_DB"]);

                tblCell = new TableCell();
                tblCell.Text = Label_Text + ":";
                tblCell.Font.Size = Font_Size;
                tblCell.HorizontalAlign = HorizontalAlign.Left;
                trControlDetail.Cells.Add(tblCell);


                tblCell = new TableCell();
                tblCell.HorizontalAlign = HorizontalAlign.Left;
                tblCell.VerticalAlign = VerticalAlign.Top;

                // A Decimal field always gets a From/To pair of 50-pixel text boxes whatever its
                // Control_Type, with IDs "From_Search_<field>" and "To_Search_<field>".
                // btnSearch_Click turns the pair into a range, equality or upper-bound filter.
                if (Field_Type == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + ControlID;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    tblCell.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + ControlID;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    tblCell.Controls.Add(TextBox1);

                    trHeading.Cells.Add(tblCell);
                }
                else
                {
                    // An unrecognised Control_Type creates no input, but the empty cell is still
                    // added at the end, so the input row keeps one cell per label.
                    if (Control_Type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = ControlID;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.CssClass = "Control_Round";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Width = Width;
                        TextBox1.Font.Size = Font_Size;
                        tblCell.Controls.Add(TextBox1);
                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = ControlID;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.CssClass = "Control_Round";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Width = Width;
                        DropDownList1.Font.Size = Font_Size;
                        // With By_Other_DB, Combo_Value is handed to BindDropDown as its query
                        // text, the way the fixed lists pass SELECT statements. Otherwise
                        // Combo_Value is a comma list.
                        if (By_Other_DB)
                        {
                            FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Values);
                        }
                        else
                        {
                            // The inline list gets a "--Select--" item with an empty value at
                            // index 0, then one item per comma piece, untrimmed. "Hot,Warm,Cold"
                            // gives four items. btnSearch_Click treats the "--Select--" text as no
                            // filter.
                            string[] Str = Combo_Values.Split(',');
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string ss in Str)
                            {
                                DropDownList1.Items.Add(ss);
                            }
                        }

                        tblCell.Controls.Add(DropDownList1);
                    }
                    else if (Control_Type == "List Box")
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = ControlID;
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.CssClass = "Control_Round";
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = Font_Size;
                        ListBox1.Width = Width;
                        if (By_Other_DB)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, Combo_Values);
                        }
                        else
                        {
                            // List boxes get no placeholder item, and with nothing selected the
                            // search adds no clause for the field.
                            string[] Str = Combo_Values.Split(',');
                            foreach (string ss in Str)
                            {
                                ListBox1.Items.Add(ss);
                            }
                        }

                        tblCell.Controls.Add(ListBox1);
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = ControlID;
                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = Font_Size;
                        RadioButtonList1.Width = Width;
                        // Split always returns at least one piece, so Items[0] exists even for an
                        // empty Combo_Value, which yields one blank item. Because the first item
                        // is preselected, a radio field always adds a filter when searching.
                        string[] Str = Combo_Values.Split(',');
                        foreach (string ss in Str)
                        {
                            RadioButtonList1.Items.Add(ss);
                        }
                        RadioButtonList1.Items[0].Selected = true;
                        tblCell.Controls.Add(RadioButtonList1);
                    }
                    else if (Control_Type == "Check Box")
                    {
                        // A check box field always filters in the search, as Field='True' or
                        // Field='False'. Leaving it unchecked still restricts results to False.
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = ControlID;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        CheckBox1.Width = Width;
                        tblCell.Controls.Add(CheckBox1);
                    }
                    else if (Control_Type == "Date Time Picker")
                    {
                        // Date fields get From and To text boxes, each with a calendar extender
                        // whose TargetControlID matches the box's ID and whose format is
                        // dd/MM/yyyy. btnSearch_Click passes the typed text through ConvertMdy
                        // before quoting it.
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + ControlID;
                        TextBox1.CssClass = "Control_Round";
                        TextBox1.ToolTip = "From " + Label_Text;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.Width = Width;
                        tblCell.Controls.Add(TextBox1);

                        AjaxControlToolkit.CalendarExtender CalendarEx = new
                                    AjaxControlToolkit.CalendarExtender();
                        CalendarEx.ID = "From_Calender_" + ControlID;
                        CalendarEx.Enabled = true;
                        CalendarEx.Format = "dd/MM/yyyy";
                        CalendarEx.TargetControlID = "From_" + ControlID;
                        tblCell.Controls.Add(CalendarEx);

                        // A label holding a single space separates the two date boxes in the cell.
                        Label Label1 = new Label();
                        Label1.Text = " ";
                        tblCell.Controls.Add(Label1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + ControlID;
                        TextBox1.CssClass = "Control_Round";
                        TextBox1.ToolTip = "To " + Label_Text;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.Width = Width;
                        tblCell.Controls.Add(TextBox1);

                        AjaxControlToolkit.CalendarExtender CalendarEx1 = new
                                    AjaxControlToolkit.CalendarExtender();
                        CalendarEx1.ID = "To_Calender_" + ControlID;
                        CalendarEx1.Enabled = true;
                        CalendarEx1.Format = "dd/MM/yyyy";
                        CalendarEx1.TargetControlID = "To_" + ControlID;
                        tblCell.Controls.Add(CalendarEx1);
                    }




                    trHeading.Cells.Add(tblCell);
                }


            }
            // After each group, n moves to the start of the next group and Limit to its end. Limit
            // is clamped to the row count, so the last group can be shorter: with 7 rows and l =
            // 3, Limit goes 3, 6, 7.
            tblMain.Rows.Add(trControlDetail);
            tblMain.Rows.Add(trHeading);

            n = n + l;
            if ((Limit + l) <= paraDt.Rows.Count)
            {
                Limit = Limit + l;
            }
            else
            {
                Limit = paraDt.Rows.Count;
            }
        }
        PlaceHolder1.Controls.Add(tblMain);
    }

    // l - no of records per row
    public void GetSearchFieldsLogFields(System.Data.DataTable paraDt, int l, int Font_Size)
    {
        // Builds the log-field search form into PlaceHolder2. It uses the same row grouping,
        // control types and "Search_<field>" ID scheme as the master form, but has no fixed
        // entries. Page_Load feeds it Process_Log rows with Allow_Filter = 1, and btnSearch_Click
        // reads these controls from PlaceHolder2 under the same rules.
        Table tblMain = new Table();
        tblMain.Style["class"] = "border";
        tblMain.CellPadding = 1;
        tblMain.CellSpacing = 0;
        tblMain.BorderWidth = 0;

        TableRow trHeading = new TableRow();
        TableRow trControlDetail = new TableRow();
        TableCell tblCell;

        int i, j;
        int n, Cnt, Limit;
        n = 0;
        // The grouping arithmetic is the same as in the master form: with 4 rows and l = 1, Cnt is
        // 4 and each group holds one field.
        if (paraDt.Rows.Count < l)
        {
            Limit = Cnt = paraDt.Rows.Count;
        }
        else
        {
            Limit = l;
            Cnt = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0)
            {
                Cnt++;
            }
        }


        for (i = 0; i < Cnt; i++)
        {
            trHeading = new TableRow();
            trControlDetail = new TableRow();

            for (j = n; j < Limit; j++)
            {
                string Label_Text, ControlID, Control_Type;
                int Width, Lines;
                bool Editable;
                string Default_Value;
                string Combo_Values, Field_Type;
                bool By_Other_DB;

                // Each log metadata row needs the same columns as a master row, with the same
                // boolean conversions, which throw on values that are not booleans.
                Label_Text = paraDt.Rows[j]["Field_Description"].ToString();
                ControlID = "Search_" + paraDt.Rows[j]["Field_Name"].ToString();
                Control_Type = paraDt.Rows[j]["Control_Type"].ToString();
                Width = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Width"].ToString());
                Lines = FunctionClassObj.StringToInt(paraDt.Rows[j]["Control_Lines"].ToString());
                Editable = Convert.ToBoolean(paraDt.Rows[j]["Agent_Editable"].ToString());
                Default_Value = paraDt.Rows[j]["Default_Value"].ToString();
                Combo_Values = paraDt.Rows[j]["Combo_Value"].ToString();
                Field_Type = paraDt.Rows[j]["Field_Type"].ToString();
                By_Other_DB = Convert.ToBoolean(paraDt.Rows[j]["By_Other_DB"]);

                tblCell = new TableCell();
                tblCell.Text = Label_Text + ":";
                tblCell.Font.Size = Font_Size;
                tblCell.HorizontalAlign = HorizontalAlign.Left;
                trControlDetail.Cells.Add(tblCell);

                tblCell = new TableCell();
                tblCell.HorizontalAlign = HorizontalAlign.Left;
                tblCell.VerticalAlign = VerticalAlign.Top;

                // Decimal log fields likewise get a From/To pair whatever their Control_Type.
                if (Field_Type == "Decimal")
                {
                    TextBox1 = new TextBox();
                    TextBox1.ID = "From_" + ControlID;
                    TextBox1.CssClass = "Control_Round";
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "From";
                    TextBox1.Font.Size = Font_Size;
                    tblCell.Controls.Add(TextBox1);

                    TextBox1 = new TextBox();
                    TextBox1.ID = "To_" + ControlID;
                    TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                    TextBox1.BorderStyle = BorderStyle.Solid;
                    TextBox1.BorderWidth = 1;
                    TextBox1.Width = 50;
                    TextBox1.ToolTip = "To";
                    TextBox1.Font.Size = Font_Size;
                    tblCell.Controls.Add(TextBox1);

                    trHeading.Cells.Add(tblCell);
                }
                else
                {
                    if (Control_Type == "Text Box")
                    {
                        TextBox1 = new TextBox();
                        TextBox1.ID = ControlID;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.CssClass = "Control_Round";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.Width = Width;
                        tblCell.Controls.Add(TextBox1);
                    }
                    else if (Control_Type == "Combo Box")
                    {
                        DropDownList1 = new DropDownList();
                        DropDownList1.ID = ControlID;
                        DropDownList1.Style["Position"] = "Static";
                        DropDownList1.CssClass = "Control_Round";
                        DropDownList1.BorderColor = System.Drawing.Color.SteelBlue;
                        DropDownList1.BorderStyle = BorderStyle.Solid;
                        DropDownList1.BorderWidth = 1;
                        DropDownList1.Font.Size = Font_Size;
                        DropDownList1.Width = Width;
                        if (By_Other_DB)
                        {
                            FunctionClassObj.BindDropDown(ref DropDownList1, Combo_Values);
                        }
                        else
                        {
                            // The inline combo list starts with the "--Select--" placeholder,
                            // which btnSearch_Click reads as no filter.
                            string[] Str = Combo_Values.Split(',');
                            DropDownList1.Items.Add("--Select--");
                            DropDownList1.Items[0].Value = "";
                            foreach (string ss in Str)
                            {
                                DropDownList1.Items.Add(ss);
                            }
                        }

                        tblCell.Controls.Add(DropDownList1);
                    }
                    else if (Control_Type == "List Box")
                    {
                        ListBox1 = new ListBox();
                        ListBox1.ID = ControlID;
                        ListBox1.Style["Position"] = "Static";
                        ListBox1.CssClass = "Control_Round";
                        ListBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        ListBox1.BorderStyle = BorderStyle.Solid;
                        ListBox1.BorderWidth = 1;
                        ListBox1.Font.Size = Font_Size;
                        ListBox1.Width = Width;
                        if (By_Other_DB)
                        {
                            FunctionClassObj.BindListBox(ref ListBox1, Combo_Values);
                        }
                        else
                        {
                            string[] Str = Combo_Values.Split(',');
                            foreach (string ss in Str)
                            {
                                ListBox1.Items.Add(ss);
                            }
                        }

                        tblCell.Controls.Add(ListBox1);
                    }
                    else if (Control_Type == "Radio Button")
                    {
                        RadioButtonList1 = new RadioButtonList();
                        RadioButtonList1.ID = ControlID;
                        RadioButtonList1.Style["Position"] = "Static";
                        RadioButtonList1.BorderColor = System.Drawing.Color.SteelBlue;
                        RadioButtonList1.BorderStyle = BorderStyle.Solid;
                        RadioButtonList1.BorderWidth = 1;
                        RadioButtonList1.Font.Size = Font_Size;
                        RadioButtonList1.Width = Width;
                        string[] Str = Combo_Values.Split(',');
                        foreach (string ss in Str)
                        {
                            RadioButtonList1.Items.Add(ss);
                        }
                        // The first radio item is preselected, so this field always adds a clause
                        // on search.
                        RadioButtonList1.Items[0].Selected = true;
                        tblCell.Controls.Add(RadioButtonList1);
                    }
                    else if (Control_Type == "Check Box")
                    {
                        CheckBox1 = new CheckBox();
                        CheckBox1.ID = ControlID;
                        CheckBox1.Style["Position"] = "Static";
                        CheckBox1.Font.Size = Font_Size;
                        CheckBox1.Width = Width;
                        tblCell.Controls.Add(CheckBox1);
                    }
                    else if (Control_Type == "Date Time Picker")
                    {
                        // Date log fields use the same From/To boxes and dd/MM/yyyy calendar
                        // extenders as master date fields.
                        TextBox1 = new TextBox();
                        TextBox1.ID = "From_" + ControlID;
                        TextBox1.CssClass = "Control_Round";
                        TextBox1.ToolTip = "From " + Label_Text;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.Width = Width;
                        tblCell.Controls.Add(TextBox1);

                        AjaxControlToolkit.CalendarExtender CalendarEx = new
                                    AjaxControlToolkit.CalendarExtender();
                        CalendarEx.ID = "From_Calender_" + ControlID;
                        CalendarEx.Enabled = true;
                        CalendarEx.Format = "dd/MM/yyyy";
                        CalendarEx.TargetControlID = "From_" + ControlID;
                        tblCell.Controls.Add(CalendarEx);

                        Label Label1 = new Label();
                        Label1.Text = " ";
                        tblCell.Controls.Add(Label1);

                        TextBox1 = new TextBox();
                        TextBox1.ID = "To_" + ControlID;
                        TextBox1.CssClass = "Control_Round";
                        TextBox1.ToolTip = "To " + Label_Text;
                        TextBox1.Style["Position"] = "Static";
                        TextBox1.BorderColor = System.Drawing.Color.SteelBlue;
                        TextBox1.BorderStyle = BorderStyle.Solid;
                        TextBox1.BorderWidth = 1;
                        TextBox1.Font.Size = Font_Size;
                        TextBox1.Width = Width;
                        tblCell.Controls.Add(TextBox1);

                        AjaxControlToolkit.CalendarExtender CalendarEx1 = new
                                    AjaxControlToolkit.CalendarExtender();
                        CalendarEx1.ID = "To_Calender_" + ControlID;
                        CalendarEx1.Enabled = true;
                        CalendarEx1.Format = "dd/MM/yyyy";
                        CalendarEx1.TargetControlID = "To_" + ControlID;
                        tblCell.Controls.Add(CalendarEx1);
                    }




                    trHeading.Cells.Add(tblCell);
                }


            }
            tblMain.Rows.Add(trControlDetail);
            tblMain.Rows.Add(trHeading);

            n = n + l;
            if ((Limit + l) <= paraDt.Rows.Count)
            {
                Limit = Limit + l;
            }
            else
            {
                Limit = paraDt.Rows.Count;
            }
        }
        PlaceHolder2.Controls.Add(tblMain);
    }

    /// <summary>
    /// Collects every filled search control into a string of " AND ..." clauses, then appends that
    /// string after "WHERE File_Master.isActive = 1" in one of two queries. An empty string means
    /// nothing was entered, and the results grid is hidden. Fields are read under the same filters
    /// the builders used, so each metadata row here has a matching control.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string SQL = string.Empty;
        string OrderBySQL = string.Empty;

        DataTable dtMplFields = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 AND Allow_Filter = 1 ORDER BY Order_No");

        if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            // Phone number and Master ID are exact matches, qualified with Process_{Pid}_Master
            // because the log and mapping tables are also joined. Quotes in the input are doubled.
            SQL = " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Phone_No = '" + ((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim().Replace("'", "''") + "'";
        }

        if (((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
        {
            SQL = SQL + " AND Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = '" + ((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim().Replace("'", "''") + "'";
        }

        if (!chkMasterDataOnly.Checked && ((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedIndex > 0)
        {
            SQL = SQL + " AND Disposition = '" + ((DropDownList)PlaceHolder1.FindControl("Search_Disposition")).SelectedValue.Replace("'", "''") + "'";
        }

        if (((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedIndex > 0)
        {
            // The chosen field name goes into the clause as it stands. A checked OrderByAscDsc box
            // gives, for example, " ORDER BY City DESC".
            OrderBySQL = " ORDER BY " + ((DropDownList)PlaceHolder1.FindControl("Order_By")).SelectedValue + (((CheckBox)PlaceHolder1.FindControl("OrderByAscDsc")).Checked ? " DESC" : " ASC");
        }

        for (int i = 0; i < dtMplFields.Rows.Count; i++)
        {
            string fieldName = dtMplFields.Rows[i]["Field_Name"].ToString();
            string controlType = dtMplFields.Rows[i]["Control_Type"].ToString();
            string fieldType = dtMplFields.Rows[i]["Field_Type"].ToString();

            // Decimal and date fields come in From/To pairs with quotes stripped. Decimals are
            // normalised through ToDecimalLiteral; dates are converted by ConvertMdy and quoted.
            // Both filled gives BETWEEN, only From gives equality, only To gives <=. An Amount
            // field from 10 to 20 becomes " AND [Amount] BETWEEN 10 AND 20".
            if (fieldType == "Decimal" || controlType == "Date Time Picker")
            {
                string fromValue = ((TextBox)PlaceHolder1.FindControl("From_Search_" + fieldName)).Text.Trim().Replace("'", "");
                string toValue = ((TextBox)PlaceHolder1.FindControl("To_Search_" + fieldName)).Text.Trim().Replace("'", "");

                if (controlType != "Date Time Picker" && !string.IsNullOrEmpty(fromValue))
                {
                    // A non-numeric entry makes decimal.Parse throw a FormatException, which is
                    // not caught here.
                    fromValue = ToDecimalLiteral(fromValue);
                }

                if (controlType != "Date Time Picker" && !string.IsNullOrEmpty(toValue))
                {
                    toValue = ToDecimalLiteral(toValue);
                }

                if (controlType == "Date Time Picker" && !string.IsNullOrEmpty(fromValue))
                {
                    fromValue = "'" + FunctionClassObj.ConvertMdy(fromValue) + "'";
                }

                if (controlType == "Date Time Picker" && !string.IsNullOrEmpty(toValue))
                {
                    toValue = "'" + FunctionClassObj.ConvertMdy(toValue) + "'";
                }

                if (!string.IsNullOrEmpty(fromValue) && !string.IsNullOrEmpty(toValue))
                {
                    SQL += " AND [" + fieldName + "] BETWEEN " + fromValue + " AND " + toValue;

                }
                else if (!string.IsNullOrEmpty(fromValue))
                {
                    SQL += " AND [" + fieldName + "] = " + fromValue;

                }
                else if (!string.IsNullOrEmpty(toValue))
                {
                    SQL += " AND [" + fieldName + "] <= " + toValue;

                }
            }
            else if (controlType == "Text Box")
            {
                // Text boxes filter with LIKE '%text%'. Quotes are removed rather than doubled, so
                // typing O'Neil searches for ONeil.
                if (((TextBox)PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim() != "")
                {
                    SQL += " AND " + fieldName + " LIKE '%" + ((TextBox)PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim().Replace("'", "") + "%'";

                }

            }
            else if (controlType == "Combo Box")
            {
                // Combo boxes are compared by item text, and the "--Select--" placeholder adds
                // nothing. When nothing was chosen, SelectedItem is the first item.
                string selectedValue = ((DropDownList)PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem.Text;
                if (selectedValue != "--Select--")
                {
                    SQL += " AND " + fieldName + " = '" + selectedValue.Replace("'", "''") + "'";
                }

            }
            else if (controlType == "List Box")
            {
                // A list box with no selection is treated like the placeholder and adds no clause.
                string selectedValue = ((ListBox)PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem != null ? ((ListBox)PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem.Text : "--Select--";
                if (selectedValue != "--Select--")
                {
                    SQL += " AND " + fieldName + " = '" + selectedValue.Replace("'", "''") + "'";

                }

            }
            else if (controlType == "Radio Button")
            {
                // This always adds a clause, because the builder preselects the first radio item.
                SQL += " AND " + fieldName + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + fieldName)).SelectedItem.Text.Replace("'", "''") + "'";

            }
            else if (controlType == "Check Box")
            {
                // Checked is a bool, so the clause reads Field='True' or Field='False'. An
                // unchecked box therefore still filters.
                SQL += " AND " + fieldName + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + fieldName)).Checked + "'";

            } // Date Time Picker
            else if (controlType == "Date Time Picker")
            {
                if (((TextBox)PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim() != string.Empty)
                {
                    SQL += " AND " + fieldName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder1.FindControl("Search_" + fieldName)).Text.Trim().Replace("'", "")) + "'";
                }

            }
        }


        // Log fields follow the same rules but are read from PlaceHolder2. Their clauses go onto
        // the same string, so master and log filters combine with AND.
        dtMplFields = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + Session["Pid"].ToString() + " AND Allow_Filter = 1 ORDER BY Order_No");

        for (int i = 0; i < dtMplFields.Rows.Count; i++)
        {
            string fieldName = dtMplFields.Rows[i]["Field_Name"].ToString();
            string controlType = dtMplFields.Rows[i]["Control_Type"].ToString();
            string fieldType = dtMplFields.Rows[i]["Field_Type"].ToString();

            if (fieldType == "Decimal" || controlType == "Date Time Picker")
            {
                string fromValue = ((TextBox)PlaceHolder2.FindControl("From_Search_" + fieldName)).Text.Trim().Replace("'", "");
                string toValue = ((TextBox)PlaceHolder2.FindControl("To_Search_" + fieldName)).Text.Trim().Replace("'", "");

                if (controlType != "Date Time Picker" && !string.IsNullOrEmpty(fromValue))
                {
                    fromValue = ToDecimalLiteral(fromValue);
                }

                if (controlType != "Date Time Picker" && !string.IsNullOrEmpty(toValue))
                {
                    toValue = ToDecimalLiteral(toValue);
                }

                if (controlType == "Date Time Picker" && !string.IsNullOrEmpty(fromValue))
                {
                    fromValue = "'" + FunctionClassObj.ConvertMdy(fromValue) + "'";
                }

                if (controlType == "Date Time Picker" && !string.IsNullOrEmpty(toValue))
                {
                    toValue = "'" + FunctionClassObj.ConvertMdy(toValue) + "'";
                }

                if (!string.IsNullOrEmpty(fromValue) && !string.IsNullOrEmpty(toValue))
                {
                    SQL += " AND [" + fieldName + "] BETWEEN " + fromValue + " AND " + toValue;

                }
                else if (!string.IsNullOrEmpty(fromValue))
                {
                    SQL += " AND [" + fieldName + "] = " + fromValue;

                }
                else if (!string.IsNullOrEmpty(toValue))
                {
                    SQL += " AND [" + fieldName + "] <= " + toValue;

                }
            }
            else if (controlType == "Text Box")
            {
                if (((TextBox)PlaceHolder2.FindControl("Search_" + fieldName)).Text.Trim() != "")
                {
                    SQL += " AND " + fieldName + " LIKE '%" + ((TextBox)PlaceHolder2.FindControl("Search_" + fieldName)).Text.Trim().Replace("'", "") + "%'";

                }

            }
            else if (controlType == "Combo Box")
            {
                string selectedValue = ((DropDownList)PlaceHolder2.FindControl("Search_" + fieldName)).SelectedItem.Text;
                if (selectedValue != "--Select--")
                {
                    SQL += " AND " + fieldName + " = '" + selectedValue.Replace("'", "''") + "'";
                }

            }
            else if (controlType == "List Box")
            {
                string selectedValue = ((ListBox)PlaceHolder2.FindControl("Search_" + fieldName)).SelectedItem != null ? ((ListBox)PlaceHolder2.FindControl("Search_" + fieldName)).SelectedItem.Text : "--Select--";
                if (selectedValue != "--Select--")
                {
                    SQL += " AND " + fieldName + " = '" + selectedValue.Replace("'", "''") + "'";

                }

            }
            else if (controlType == "Radio Button")
            {
                SQL += " AND " + fieldName + " = '" + ((RadioButtonList)PlaceHolder2.FindControl("Search_" + fieldName)).SelectedItem.Text.Replace("'", "''") + "'";

            }
            else if (controlType == "Check Box")
            {
                SQL += " AND " + fieldName + "='" + ((CheckBox)PlaceHolder2.FindControl("Search_" + fieldName)).Checked + "'";

            } // Date Time Picker
            else if (controlType == "Date Time Picker")
            {
                if (((TextBox)PlaceHolder2.FindControl("Search_" + fieldName)).Text.Trim() != string.Empty)
                {
                    SQL += " AND " + fieldName + "='" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder2.FindControl("Search_" + fieldName)).Text.Trim().Replace("'", "")) + "'";
                }

            }
        }



        if (!string.IsNullOrEmpty(SQL))
        {

            // When unchecked, each master row is joined to its newest log row for the current
            // campaign (highest Log_Id per Master_Id), and the inner join drops customers with no
            // log entry. When checked, mapping is joined by Customer_Id and the log by SrNo with a
            // LEFT JOIN, so uncalled customers appear, once per matching log row.
            if (!chkMasterDataOnly.Checked)
            {
                dtTemp = FunctionClassObj.GetData(
                  "SELECT Agent_Id," +
                  "Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) +
                  "_Master.Phone_No " +
                  "PhoneNo," +
                  "Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.SrNo" +
                  getAllowFilterFieldsWithLog() +
                  ",Disposition,Convert(Varchar,Last_Call_Time) Last_Call_Time,Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime] FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master " +
                  " LEFT JOIN (SELECT Master_Id,MAX(Log_Id) Max_Log_Id FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log WHERE Campaign_Id = " + Session["CampaignId"].ToString() + " GROUP BY Master_Id) CTE ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = CTE.Master_Id " +
                  " JOIN Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log.Log_Id = CTE.Max_Log_Id " +
                  " JOIN Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log.SrNo = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.SrNo" +
                  " JOIN File_Master ON File_Master.File_Id = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.File_Id" +
                  " WHERE File_Master.isActive = 1 " +
                  SQL +
                  OrderBySQL);
            }
            else
            {
                dtTemp = FunctionClassObj.GetData(
                   "SELECT Agent_Id," +
                   "Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) +
                   "_Master.Phone_No " +
                   "PhoneNo," +
                   "Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.SrNo" +
                   getAllowFilterFieldsWithLog() +
                   ",Disposition,Convert(Varchar,Last_Call_Time) Last_Call_Time,Convert(Varchar,Call_Again_Time) [ScheduledCallBackTime] FROM Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master " +
                   " JOIN Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Master.Master_Id = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.Customer_Id " +
                   " LEFT JOIN Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log ON Process_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Log.SrNo = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.SrNo" +
                   " JOIN File_Master ON File_Master.File_Id = Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping.File_Id" +
                   " WHERE File_Master.isActive = 1 " +
                   SQL +
                   OrderBySQL);
            }

            // For campaigns with Agent_Mapping = 1, the rows are narrowed through FilterRecords to
            // those whose AGENT_ID equals the session's agent name.
            if (FunctionClassObj.ExecuteScalar("SELECT Agent_Mapping FROM Campaign_Master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"]))) == 1)
            {
                dtTemp = FunctionClassObj.FilterRecords(dtTemp, "AGENT_ID='" + Session["Agent_Name"].ToString().Replace("'", "''") + "'");

            }

            // Columns are rebuilt only when the grid's column count differs from the result's
            // count minus PhoneNo and SrNo. Bound columns are removed from the end backwards, so
            // RemoveAt indices stay valid, and columns of other kinds are kept. The bound set is
            // then recreated in result order.
            if (gvSearchResults.Columns.Count != dtTemp.Columns.Count - 2)
            {
                BoundField boundField;
                for (int c = gvSearchResults.Columns.Count - 1; c >= 0; c--)
                {
                    if (gvSearchResults.Columns[c] is BoundField)
                    {
                        gvSearchResults.Columns.RemoveAt(c);
                    }
                }
                foreach (DataColumn dc in dtTemp.Columns)
                {
                    if (dc.ColumnName != "PhoneNo" && dc.ColumnName != "SrNo")
                    {
                        boundField = new BoundField();
                        boundField.DataField = dc.ColumnName;
                        boundField.HeaderText = dc.ColumnName;
                        gvSearchResults.Columns.Add(boundField);
                    }
                }
            }
            // An empty result gets one blank row, so the GridView still renders its columns
            // instead of nothing.
            if (dtTemp.Rows.Count == 0)
            {
                DataRow newRow = dtTemp.NewRow();
                dtTemp.Rows.Add(newRow);
            }
            gvSearchResults.DataSource = dtTemp;
            gvSearchResults.DataBind();

            gvSearchResults.Visible = true;
        }
        else
        {
            gvSearchResults.Visible = false;
        }
    }
    /// <summary>
    /// Parses with the invariant culture and NumberStyles.Float, then prints invariant, so the
    /// value enters SQL as a plain number with a dot separator. "1e3" becomes "1000" and "-0.5"
    /// stays "-0.5". A thousands separator such as "1,000" is not allowed by Float and throws.
    /// </summary>
    private static string ToDecimalLiteral(string value)
    {
        return decimal.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Shows up to ten of this agent's recent records from the process log, one row per SrNo, phone
    /// number and call day; style 103 prints dd/mm/yyyy. Groups are ordered by their latest
    /// Start_Time, so a record worked on two different days appears twice. This runs on every
    /// request that has a Pid.
    /// </summary>
    private void bindLatestView()
    {
        dgvLatestViewed.DataSource = FunctionClassObj.GetData("select TOP 10  SrNo,Phone_No ,Convert(varchar,Start_Time ,103) from Process_" + Session["Pid"].ToString() + "_log WHERE Agent_Name ='" + Session["Agent_Name"].ToString().Replace("'", "''") + "' group by SrNo,Phone_No ,Convert(varchar,Start_Time ,103) order by MAX(Start_Time) desc");
        dgvLatestViewed.DataBind();
    }





    /// <summary>
    /// Writes the grid's checkbox states back to Campaign_{Pid}_Mapping. Checked rows get
    /// APEX_Calling_Batch = 1 and unchecked rows get 0, so clearing a box takes a record out of the
    /// batch. The checkbox's ToolTip supplies the Customer_Id. Only rows in gvSearchResults.Rows,
    /// the page currently rendered, are written.
    /// </summary>
    protected void btnCreateCallingBatch_Click(object sender, EventArgs e)
    {
        string SQL = "";
        for (int i = 0; i < gvSearchResults.Rows.Count; i++)
        {
            // Every row's checkbox uses the ID "SelectAll", like the header's. FindControl inside
            // the row's own cell returns that row's instance.
            CheckBox Chk = (CheckBox)gvSearchResults.Rows[i].Cells[0].FindControl("SelectAll");
            bool isCheckd = (Chk != null) && (Chk.Checked);
            if (isCheckd)
            {
                SQL = SQL + " UPDATE Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping SET APEX_Calling_Batch = 1 WHERE Customer_Id = '" + Chk.ToolTip + "';";
            }
            else
            {
                SQL = SQL + " UPDATE Campaign_" + FunctionClassObj.StringToInt(Convert.ToString(Session["Pid"])) + "_Mapping SET APEX_Calling_Batch = 0 WHERE Customer_Id = '" + Chk.ToolTip + "';";
            }

            // Statements are sent in batches once the text passes 10000 characters. At about 85
            // characters per statement that is roughly every 118 rows, and the check after the
            // loop sends whatever remains.
            if (SQL.Length > 10000)
            {
                FunctionClassObj.ExecuteCommand(SQL);
                SQL = "";
            }
        }
        if (SQL.Length > 1)
        {
            FunctionClassObj.ExecuteCommand(SQL);
        }

        // The confirmation reuses the ShowError and ErrorMessage pair, made visible here.
        ShowError.Visible = true;
        ErrorMessage.Text = "Updated successfully!!";
    }
}
