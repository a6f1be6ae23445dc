/*
 * Shows one email conversation from a per-process table whose name is built from Session["Pid"],
 * marks it read, lists its attachments and the other conversations with the same Ticket_Id, and
 * lets the user link it to a master record or set a follow-up. Page_Load runs on every request and
 * calls getDetails, which fills the labels and then calls loadInboxEmails and
 * getAssignDialogFields. getAssignDialogFields rebuilds the search form in PlaceHolder1 from
 * Process_Master rows, so the dynamic controls exist again before click handlers such as
 * btnSearch_Click look them up by ID. The field definitions and the related-email table are kept
 * in ViewState between requests.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

public partial class Admin_FullEmail : System.Web.UI.Page
{
    MyDataPage MyDataPageObj = new MyDataPage();
    /// <summary>
    /// Every query, update, filter, sort and number conversion on this page goes through this one
    /// helper instance.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    DataTable dtProcessMaster_Act = new DataTable();
    public DataTable dtSubDDLDetails = new DataTable();
    public DataTable dtMailDetail = new DataTable();
    public String sqlString = "";
    public DataTable dtProcess;
    /// <summary>
    /// Search field definitions, set by getAssignDialogFields from ViewState or the database;
    /// btnSearch_Click reads it again and relies on Page_Load having filled it earlier in the same
    /// request.
    /// </summary>
    public DataTable dtProcessMaster;
    public DataTable dtProcessLog;
    public DataTable dtProcessLogTemp;
    public DataTable dtProgressivedialing;
    /// <summary>
    /// Subset of dtProcessMaster with Allow_Filter = 1, built in btnSearch_Click to decide which
    /// dynamic controls to read.
    /// </summary>
    public DataTable dtProcessMasterUnique;
    public DataTable dtAlternateFields;

    /// <summary>
    /// Used in SQL text and in the ID query string value of every statement that targets the
    /// current conversation.
    /// </summary>
    private String ConversationId
    {
        get
        {
            long id;
            // Returns the ID only when it parses as a long, written back in invariant culture; a
            // missing or non-numeric ID gives "0". For example ?ID=00042 gives "42" and ?ID=abc
            // gives "0".
            return long.TryParse(Request.QueryString["ID"], out id) ? id.ToString(CultureInfo.InvariantCulture) : "0";
        }
    }

    /// <summary>
    /// Runs on the first load and on every postback, so the read update and getDetails repeat each
    /// time; that repetition is what recreates the dynamic search controls the postback handlers
    /// need.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        lblMsg.Text = "";
        if (Session["Pid"] == null)
        {
            // Passing true ends the response here, so nothing below runs without a Pid in the
            // session.
            Response.Redirect("~/Login.aspx", true);
        }
        // Without an ID in the query string neither the update nor getDetails runs, so no labels,
        // lists or search form are filled.
        if (Request.QueryString["ID"] != null)
        {
            // Marks the conversation as read by setting rFlag; gvOutboxEmail_RowDataBound later
            // shows such rows in normal weight instead of bold.
            FunciotnClassObj.ExecuteCommand("UPDATE Email_" + Session["Pid"].ToString() + "_Master SET rFlag=1 WHERE Conversation_Id=" + ConversationId);
            getDetails();
        }
    }

    public void getDetails()
    {
        // SQL Server styles 103 and 108 give a dd/mm/yyyy date followed by an hh:mi:ss time; the
        // follow-up date uses only style 103. The left join keeps the conversation even when its
        // Account_Id has no Email_Accounts row.
        DataTable dt = FunciotnClassObj.GetData("SELECT Ticket_Id,Conversation_Id,CONVERT(Varchar,Conversation_Date,103)+' '+CONVERT(Varchar,Conversation_Date,108) [Date],Display_Name Inbox_Name,Master_Id,[From],[To],[Cc],[Bcc],[Subject],Conversation," +
                                "CONVERT(VARCHAR,Follow_Up_Date,103)Follow_Up_Date FROM Email_" + Session["Pid"].ToString() + "_Master LEFT JOIN Email_Accounts ON Email_Accounts.Account_Id=Email_" + Session["Pid"].ToString() + "_Master.Account_Id WHERE Conversation_Id = " + ConversationId);
        // When no conversation matches, the labels keep their markup values and none of the
        // dependent lists or the search form is built.
        if (dt.Rows.Count > 0)
        {
            lblSrNo.Text = dt.Rows[0]["Conversation_Id"].ToString();
            // Set only on the first load, so a date the user typed before clicking btnFollowup is
            // not overwritten by the stored value when getDetails runs again during that postback.
            if (!IsPostBack)
            {
                FollowupDate.Text = dt.Rows[0]["Follow_Up_Date"].ToString();
            }
            // Header values are HTML-encoded because Label text is written into the page as
            // markup.
            lblToEMail.Text = HttpUtility.HtmlEncode(dt.Rows[0]["To"].ToString());
            lblFromEMail.Text = HttpUtility.HtmlEncode(dt.Rows[0]["From"].ToString());
            this.Title = lblSubject.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Subject"].ToString());
            lblEmailCc.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Cc"].ToString());
            lblBcc.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Bcc"].ToString());
            lblDate.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Date"].ToString());
            // Kept in a label because the link, unlink and search handlers read the current
            // Master_Id from here.
            lblMasterId.Text = dt.Rows[0]["Master_Id"].ToString();
            // A Master_Id above zero means the email is already linked, so ImgBtnSearch1 (which
            // unlinks) is shown in place of ImgBtnSearch.
            if (FunciotnClassObj.StringToInt(lblMasterId.Text) > 0)
            {
                ImgBtnSearch1.Visible = true;
                ImgBtnSearch.Visible = false;
            }
            else
            {
                ImgBtnSearch1.Visible = false;
                ImgBtnSearch.Visible = true;
            }
            // Must be set before loadInboxEmails runs, because that method reads the Ticket_Id
            // back from this label.
            lblTicketId.Text = dt.Rows[0]["Ticket_Id"].ToString();
            // The message body is not written into this page; the element's src points to
            // EmailContent.aspx with the same ID.
            EmailContent.Attributes["src"] = "EmailContent.aspx?ID=" + Request.QueryString["ID"].ToString();
            // dt is reused here for the attachment rows of the same conversation.
            dt = FunciotnClassObj.GetData("SELECT Attachement_Id,Attachement_Name,Attachement_FilePath FROM Email_" + Session["Pid"].ToString() + "_Attachements WHERE Conversation_Id=" + ConversationId);
            gvDocument.DataSource = dt;
            gvDocument.DataBind();
            // The three links post back to the compose page with a Mode that names the action and
            // the raw ID of this conversation.
            lnkReply.PostBackUrl = "~/EmailModule/ComposeEMail.aspx?Mode=Reply&ID=" + Request.QueryString["ID"].ToString();
            lnkReplyAll.PostBackUrl = "~/EmailModule/ComposeEMail.aspx?Mode=ReplyAll&ID=" + Request.QueryString["ID"].ToString();
            lnkForward.PostBackUrl = "~/EmailModule/ComposeEMail.aspx?Mode=Forward&ID=" + Request.QueryString["ID"].ToString();
            // Order matters: loadInboxEmails depends on lblTicketId set above, and
            // getAssignDialogFields builds the search form the later handlers read.
            loadInboxEmails();
            getAssignDialogFields();
        }
    }

    /// <summary>
    /// Lists the other conversations sharing this Ticket_Id, excluding the one on screen, numbered
    /// by ROW_NUMBER from the highest Conversation_Id down.
    /// </summary>
    protected void loadInboxEmails()
    {
        // Conversation_Sub_Type 'In' is shown as Inbox and every other value as Outbox; the
        // Ticket_Id label goes through StringToInt so it enters the SQL as a number.
        String str = "SELECT ROW_NUMBER() OVER (ORDER BY Conversation_Id DESC) SrNo,CASE WHEN Conversation_Sub_Type='In' THEN 'Inbox' ELSE 'Outbox' END Conversation_Sub_Type,Conversation_Id,Master_Id,Ticket_Id,CONVERT(Varchar,Conversation_Date) [Date],Display_Name Inbox_Name,[From],[To],[Subject],'FullEmail.aspx?ID=' + Convert(Varchar,Conversation_Id) NURL,rFlag FROM Email_" + Session["Pid"].ToString() + "_Master LEFT JOIN Email_Accounts ON Email_Accounts.Account_Id=Email_" + Session["Pid"].ToString() + "_Master.Account_Id WHERE  Ticket_Id=" + FunciotnClassObj.StringToInt(lblTicketId.Text) + " AND Conversation_Id!=" + ConversationId;
        DataTable dt = FunciotnClassObj.GetData(str);
        // Saved so gvOutboxEmail_Sorting can re-sort the same rows on a later postback without
        // querying again.
        this.ViewState["gvOutboxEmail"] = dt;
        gvOutboxEmail.DataSource = dt;
        gvOutboxEmail.DataBind();
    }

    protected void gvOutboxEmail_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DataRowView row = (DataRowView)e.Row.DataItem;
            // rFlag arrives as text; a bit value of 0 prints as "False" and its row is bolded as
            // unread, while a null prints as an empty string and stays normal weight.
            if (row["rFlag"].ToString() == "False")
            {
                e.Row.Font.Bold = true;
            }
            // Clicking a row opens that conversation in a window named after its id, so clicking
            // the same row again reuses that window while different conversations open separate
            // ones.
            e.Row.Attributes["onclick"] = "javascript:window.open('FullEmail.aspx?ID="
                + row["Conversation_Id"].ToString()
                + "','ShowEmail" + row["Conversation_Id"].ToString() + "','');";
            e.Row.Attributes["style"] = "cursor:pointer";
            e.Row.ToolTip = row["Subject"].ToString();
            // The current background colour is saved on the row element so mouseout can restore it
            // after the highlight.
            e.Row.Attributes.Add("onmouseover", "this.originalstyle=this.style.backgroundColor;this.style.backgroundColor='LightBlue'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.originalstyle;");
        }
    }
    /// <summary>
    /// Toggles direction per column: the first click sorts ascending and remembers the column, a
    /// second click on the same column (compared case-insensitively) sorts descending and forgets
    /// it, so a third click is ascending again. Page_Load has already bound the unsorted list in
    /// this request, and this binding replaces it.
    /// </summary>
    protected void gvOutboxEmail_Sorting(object sender, GridViewSortEventArgs e)
    {
        if (this.ViewState["OutSortColumn"] != null && this.ViewState["OutSortColumn"].ToString().ToLower() == e.SortExpression.ToLower())
        {
            // Sorts the copy held in ViewState, so it depends on loadInboxEmails having stored it.
            gvOutboxEmail.DataSource = FunciotnClassObj.SortDataTable((DataTable)this.ViewState["gvOutboxEmail"], e.SortExpression + " DESC");
            gvOutboxEmail.DataBind();
            this.ViewState["OutSortColumn"] = null;
        }
        else
        {
            this.ViewState["OutSortColumn"] = e.SortExpression;
            gvOutboxEmail.DataSource = FunciotnClassObj.SortDataTable((DataTable)this.ViewState["gvOutboxEmail"], e.SortExpression);
            gvOutboxEmail.DataBind();
        }
    }

    /// <summary>
    /// Process_Master rows visible to agents are read once per page and then taken from ViewState;
    /// the Process row is read on every request for the column count and font size.
    /// </summary>
    protected void getAssignDialogFields()
    {
        if (this.ViewState["dtProcessMaster"] != null)
        {
            dtProcessMaster = (DataTable)this.ViewState["dtProcessMaster"];
        }
        else
        {
            dtProcessMaster = FunciotnClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + Session["Pid"].ToString() + " AND Agent_Visible = 1 ORDER BY Order_No");
            this.ViewState["dtProcessMaster"] = dtProcessMaster;
        }
        dtProcess = FunciotnClassObj.GetData("SELECT no_of_master_column,Font_Size FROM Process WHERE Pid=" + Session["Pid"].ToString());
        // Only fields with Allow_Filter = 1 become search inputs; Rows[0] requires a Process row
        // to exist for this Pid.
        GetSearchFields(FunciotnClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1", "Order_No"), FunciotnClassObj.StringToInt(dtProcess.Rows[0]["no_of_master_column"].ToString()), FunciotnClassObj.StringToInt(dtProcess.Rows[0]["Font_Size"].ToString()));
    }
    /// <summary>
    /// Builds the search form as a table of label rows above input rows: two fixed inputs (Master
    /// ID and Phone No) and then one input per paraDt row, at most l per row, all sized with
    /// Font_Size.
    /// </summary>
    public void GetSearchFields(DataTable paraDt, int l, int Font_Size)
    {
        int a = 0, b, c;
        Table dynamictable1 = new Table();
        dynamictable1.Style["class"] = "border";
        dynamictable1.CellPadding = 1;
        dynamictable1.CellSpacing = 0;
        dynamictable1.BorderWidth = 0;
        TableRow newRow = new TableRow();
        TableRow fieldNameRow = new TableRow();
        TableCell newCell = new TableCell();
        newCell.Text = "Master ID :";
        newCell.Font.Bold = true;
        newCell.HorizontalAlign = HorizontalAlign.Left;
        newCell.Font.Size = Font_Size;
        fieldNameRow.Cells.Add(newCell);
        newCell = new TableCell();
        newCell.HorizontalAlign = HorizontalAlign.Left;
        newCell.VerticalAlign = VerticalAlign.Top;
        this.TextBox1 = new TextBox();
        this.TextBox1.ID = "Search_Master_Id";
        this.TextBox1.Style["Position"] = "Static";
        this.TextBox1.BorderColor = Color.SteelBlue;
        this.TextBox1.BorderStyle = BorderStyle.Solid;
        this.TextBox1.Font.Size = Font_Size;
        this.TextBox1.BorderWidth = 1;
        newRow.Cells.Add(newCell);
        // Adding textbox to the cell
        newCell.Controls.Add(this.TextBox1);
        dynamictable1.Rows.Add(fieldNameRow);
        dynamictable1.Rows.Add(newRow);
        // Phone No is added to the same two rows as Master ID, so the two fixed fields sit side by
        // side.
        newCell = new TableCell();
        newCell.Text = "Phone No :";
        newCell.Font.Bold = true;
        newCell.HorizontalAlign = HorizontalAlign.Left;
        newCell.Font.Size = Font_Size;
        fieldNameRow.Cells.Add(newCell);
        newCell = new TableCell();
        newCell.HorizontalAlign = HorizontalAlign.Left;
        newCell.VerticalAlign = VerticalAlign.Top;
        this.TextBox1 = new TextBox();
        this.TextBox1.ID = "Search_Phone_No";
        this.TextBox1.Style["Position"] = "Static";
        this.TextBox1.BorderColor = Color.SteelBlue;
        this.TextBox1.BorderStyle = BorderStyle.Solid;
        this.TextBox1.Font.Size = Font_Size;
        this.TextBox1.BorderWidth = 1;
        newRow.Cells.Add(newCell);
        // Adding textbox to the cell
        newCell.Controls.Add(this.TextBox1);
        dynamictable1.Rows.Add(fieldNameRow);
        dynamictable1.Rows.Add(newRow);
        // b is the exclusive end index of the first row of fields and c the number of rows. With 7
        // fields and l = 3: b = 3, c = 7 / 3 = 2, remainder 1 makes c = 3.
        if (paraDt.Rows.Count < l)
        {
            b = c = paraDt.Rows.Count;
        }
        else
        {
            b = l;
            c = paraDt.Rows.Count / l;
            if (paraDt.Rows.Count % l != 0)
                c++;

        }
        // Each pass builds one label row and one input row for indexes a to b - 1.
        for (int k = 0; k < c; k++)
        {
            newRow = new TableRow();
            fieldNameRow = new TableRow();
            for (int i = a; i < b; i++)
            {
                string Field_Description = paraDt.Rows[i]["Field_Description"].ToString();
                // The "Search_" prefix is what btnSearch_Click adds back when it looks each
                // control up.
                string Field_Name = "Search_" + paraDt.Rows[i]["Field_Name"].ToString();
                string Control_Type = paraDt.Rows[i]["Control_Type"].ToString();
                int width = FunciotnClassObj.StringToInt(paraDt.Rows[i]["Control_Width"].ToString());

                int lines = FunciotnClassObj.StringToInt(paraDt.Rows[i]["Control_Lines"].ToString());

                bool blnAgentEditable = Convert.ToBoolean(paraDt.Rows[i]["Agent_Editable"].ToString());

                string defaultValue = paraDt.Rows[i]["Default_Value"].ToString();
                string comboValue = paraDt.Rows[i]["Combo_Value"].ToString();
                string dbType = paraDt.Rows[i]["Field_Type"].ToString();
                bool otherTbl = Convert.ToBoolean(paraDt.Rows[i]["By_Other_DB"]);
                //Adding field name dynamically
                newCell = new TableCell();
                newCell.Text = Field_Description + ":";
                newCell.Font.Bold = true;
                newCell.Font.Size = Font_Size;
                newCell.HorizontalAlign = HorizontalAlign.Left;
                //Adding cell to the temprow
                fieldNameRow.Cells.Add(newCell);

                newCell = new TableCell();
                newCell.HorizontalAlign = HorizontalAlign.Left;
                newCell.VerticalAlign = VerticalAlign.Top;
                // Field_Type Decimal is tested before Control_Type, so any decimal field becomes a
                // From/To pair of text boxes with IDs From_Search_ and To_Search_ plus the field
                // name, whatever its control type.
                if (dbType == "Decimal")
                {
                    this.TextBox1 = new TextBox();
                    this.TextBox1.ID = "From_" + Field_Name;
                    this.TextBox1.BorderColor = Color.SteelBlue;
                    this.TextBox1.BorderStyle = BorderStyle.Solid;
                    this.TextBox1.BorderWidth = 1;
                    this.TextBox1.Width = 50;
                    this.TextBox1.ToolTip = "From";
                    this.TextBox1.Font.Size = Font_Size;
                    newCell.Controls.Add(this.TextBox1);


                    this.TextBox1 = new TextBox();
                    this.TextBox1.ID = "To_" + Field_Name;
                    this.TextBox1.BorderColor = Color.SteelBlue;
                    this.TextBox1.BorderStyle = BorderStyle.Solid;
                    this.TextBox1.BorderWidth = 1;
                    this.TextBox1.Width = 50;
                    this.TextBox1.ToolTip = "To";
                    this.TextBox1.Font.Size = Font_Size;
                    newCell.Controls.Add(this.TextBox1);
                    newRow.Cells.Add(newCell);
                }
                else if (Control_Type == "Text Box")
                {
                    this.TextBox1 = new TextBox();
                    this.TextBox1.ID = Field_Name;
                    this.TextBox1.Style["Position"] = "Static";
                    this.TextBox1.BorderColor = Color.SteelBlue;
                    this.TextBox1.BorderStyle = BorderStyle.Solid;
                    this.TextBox1.BorderWidth = 1;
                    this.TextBox1.Font.Size = Font_Size;
                    newCell.Controls.Add(this.TextBox1);

                }
                else if (Control_Type == "Combo Box")
                {
                    this.DropDownList1 = new DropDownList();
                    this.DropDownList1.ID = Field_Name;
                    this.DropDownList1.Style["Position"] = "Static";
                    this.DropDownList1.BorderColor = Color.SteelBlue;
                    this.DropDownList1.BorderStyle = BorderStyle.Solid;
                    this.DropDownList1.BorderWidth = 1;
                    this.DropDownList1.Font.Size = Font_Size;
                    // With By_Other_DB set, the items come from BindDropDown using Combo_Value;
                    // otherwise Combo_Value is a comma-separated list, preceded by a "--Select--"
                    // item with an empty value that btnSearch_Click treats as no filter.
                    if (otherTbl)
                    {
                        FunciotnClassObj.BindDropDown(ref this.DropDownList1, comboValue);
                    }
                    else
                    {
                        String[] cmbVal = comboValue.Split(',');
                        this.DropDownList1.Items.Add("--Select--");
                        this.DropDownList1.Items[0].Value = "";
                        foreach (String value in cmbVal)
                        {
                            this.DropDownList1.Items.Add(value);
                        }
                    }
                    newCell.Controls.Add(this.DropDownList1);

                }
                else if (Control_Type == "List Box")
                {
                    this.ListBox1 = new ListBox();
                    this.ListBox1.ID = Field_Name;
                    this.ListBox1.Style["Position"] = "Static";
                    this.ListBox1.BorderColor = Color.SteelBlue;
                    this.ListBox1.BorderStyle = BorderStyle.Solid;
                    this.ListBox1.BorderWidth = 1;

                    this.ListBox1.Font.Size = Font_Size;
                    if (otherTbl)
                    {
                        FunciotnClassObj.BindListBox(ref this.ListBox1, comboValue);
                    }
                    else
                    {
                        // The list box gets no placeholder item; with nothing selected
                        // btnSearch_Click adds no condition for it.
                        String[] cmbVal = comboValue.Split(',');

                        foreach (String value in cmbVal)
                        {
                            this.ListBox1.Items.Add(value);
                        }
                    }
                    newCell.Controls.Add(this.ListBox1);
                }
                else if (Control_Type == "Radio Button")
                {
                    this.RadioButtonList1 = new RadioButtonList();
                    this.RadioButtonList1.ID = Field_Name;
                    this.RadioButtonList1.Style["Position"] = "Static";
                    this.RadioButtonList1.BorderColor = Color.SteelBlue;
                    this.RadioButtonList1.BorderStyle = BorderStyle.Solid;
                    this.RadioButtonList1.BorderWidth = 1;
                    this.RadioButtonList1.Font.Size = Font_Size;
                    String[] cmbVal = comboValue.Split(',');

                    foreach (String value in cmbVal)
                    {
                        this.RadioButtonList1.Items.Add(value);
                    }
                    // The first option is preselected, so a radio field always adds a condition to
                    // the search.
                    this.RadioButtonList1.Items[0].Selected = true;
                    newCell.Controls.Add(this.RadioButtonList1);
                }
                else if (Control_Type == "Check Box")
                {
                    this.CheckBox1 = new CheckBox();
                    this.CheckBox1.ID = Field_Name;
                    this.CheckBox1.Style["Position"] = "Static";
                    this.CheckBox1.Font.Size = Font_Size;
                    newCell.Controls.Add(this.CheckBox1);
                }
                else if (Control_Type == "Date Time Picker")
                {
                    this.TextBox1 = new TextBox();
                    this.TextBox1.ID = Field_Name;
                    this.TextBox1.Style["Position"] = "Static";
                    this.TextBox1.BorderColor = Color.SteelBlue;
                    this.TextBox1.BorderStyle = BorderStyle.Solid;
                    this.TextBox1.BorderWidth = 1;
                    this.TextBox1.Font.Size = Font_Size;
                    newCell.Controls.Add(this.TextBox1);

                    // The calendar attaches to the text box by its ID and fills it as dd/MM/yyyy,
                    // the text btnSearch_Click passes to ConvertMdy.
                    AjaxControlToolkit.CalendarExtender calendertestFromDate = new AjaxControlToolkit.CalendarExtender();
                    calendertestFromDate.ID = "Calender_" + Field_Name;
                    calendertestFromDate.Enabled = true;
                    calendertestFromDate.Format = "dd/MM/yyyy";
                    calendertestFromDate.TargetControlID = Field_Name;
                    newCell.Controls.Add(calendertestFromDate);
                }
                newRow.Cells.Add(newCell);
            }
            dynamictable1.Rows.Add(fieldNameRow);
            dynamictable1.Rows.Add(newRow);
            // Moves the window on by l and caps the end at the row count. With 7 fields and l = 3:
            // after the first row a = 3 and b = 6; after the second a = 6 and 9 > 7 gives b = 7,
            // so the last row holds index 6 only.
            a += l;
            if (b + l <= paraDt.Rows.Count)
                b += l;
            else
                b = paraDt.Rows.Count;
        }
        // Rebuilt with the same IDs on each request so that btnSearch_Click, which runs after
        // Page_Load, can find the controls and read what the user entered.
        this.PlaceHolder1.Controls.Add(dynamictable1);
    }
    /// <summary>
    /// Scratch references reused while building the form; after GetSearchFields each holds only the
    /// last control of its kind that was created.
    /// </summary>
    public TextBox TextBox1;
    public ListBox ListBox1;
    public DropDownList DropDownList1;
    public CheckBox CheckBox1;
    public Label LabelSAN;
    public RadioButtonList RadioButtonList1;
    public Button Button1;
    public HyperLink HyperLink1;
    public FileUpload FileUpload1;

    /// <summary>
    /// Builds sb as a series of AND conditions from the search inputs and runs it against the
    /// process master table, then keeps the popup open to show the results.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        String sqlSearchStr = "SELECT * FROM Process_" + Session["Pid"].ToString() + "_Master WHERE 1 = 1 ";
        String sb = String.Empty;
        // dtProcessMaster was set by getAssignDialogFields during Page_Load of this same request.
        dtProcessMasterUnique = FunciotnClassObj.FilterRecords(dtProcessMaster, "Allow_Filter = 1");
        if (((TextBox)PlaceHolder1.FindControl("Search_Phone_No")).Text.Trim() != "")
        {
            // Single quotes are doubled so the typed text stays inside the SQL string literal.
            sb = " AND Phone_No = '" + ((TextBox)(PlaceHolder1.FindControl("Search_Phone_No"))).Text.Trim().Replace("'", "''") + "'";
        }
        if (((TextBox)PlaceHolder1.FindControl("Search_Master_Id")).Text.Trim() != "")
        {
            // This assigns rather than appends, so when both fixed inputs are filled only the
            // Master_Id condition remains.
            sb = " AND Master_Id = '" + ((TextBox)(PlaceHolder1.FindControl("Search_Master_Id"))).Text.Trim().Replace("'", "''") + "'";
        }
        for (int i = 0; i < dtProcessMasterUnique.Rows.Count; i++)
        {
            String FieldName = dtProcessMasterUnique.Rows[i]["Field_Name"].ToString();
            String ControlType = dtProcessMasterUnique.Rows[i]["Control_Type"].ToString();
            String dbType = dtProcessMasterUnique.Rows[i]["Field_Type"].ToString();
            // Both bounds must parse as invariant-culture numbers, otherwise the field is skipped.
            // From 10 and To 20.5 add "AND <field> BETWEEN 10 AND 20.5"; NumberStyles.Number also
            // accepts "1,000", written back as 1000.
            if (dbType == "Decimal")
            {
                String fromVal = ((TextBox)this.Page.FindControl("From_Search_" + FieldName)).Text.Trim().Replace("'", "");
                String toVal = ((TextBox)this.Page.FindControl("To_Search_" + FieldName)).Text.Trim().Replace("'", "");
                decimal fromNum, toNum;
                if (decimal.TryParse(fromVal, NumberStyles.Number, CultureInfo.InvariantCulture, out fromNum) && decimal.TryParse(toVal, NumberStyles.Number, CultureInfo.InvariantCulture, out toNum))
                {
                    sb = sb + " AND " + FieldName + " BETWEEN " + fromNum.ToString(CultureInfo.InvariantCulture) + " AND " + toNum.ToString(CultureInfo.InvariantCulture);
                }
            }
            else
            {
                if (ControlType == "Text Box")
                {
                    if (((TextBox)PlaceHolder1.FindControl("Search_" + FieldName)).Text.Trim() != "")
                    {
                        // The %...% pattern matches the text anywhere in the column; quotes are
                        // removed here rather than doubled.
                        sb = sb + " AND " + FieldName + " LIKE '%" + ((TextBox)(PlaceHolder1.FindControl("Search_" + FieldName))).Text.Trim().Replace("'", "") + "%'";
                    }
                }
                else if (ControlType == "Combo Box")
                {
                    // The "--Select--" placeholder text means no filter for this field.
                    String d = ((DropDownList)PlaceHolder1.FindControl("Search_" + FieldName)).SelectedItem.Text;
                    if (d != "--Select--")
                    {
                        sb = sb + " AND " + FieldName + " = '" + d.Replace("'", "''") + "'";
                    }
                }
                else if (ControlType == "List Box")
                {
                    ListItem selectedItem = ((ListBox)PlaceHolder1.FindControl("Search_" + FieldName)).SelectedItem;
                    // A list box with nothing selected has a null SelectedItem, which is treated
                    // like the placeholder.
                    String d = selectedItem == null ? "--Select--" : selectedItem.Text;
                    if (d != "--Select--")
                    {
                        sb = sb + " AND " + FieldName + " = '" + d.Replace("'", "''") + "'";
                    }
                }
                else if (ControlType == "Radio Button")
                {
                    sb = sb + " AND " + FieldName + " = '" + ((RadioButtonList)PlaceHolder1.FindControl("Search_" + FieldName)).SelectedItem.Text.Replace("'", "''") + "'";
                }
                else if (ControlType == "Check Box")
                {
                    // Checked is written as True or False inside the literal, so an unchecked box
                    // still filters on 'False' instead of being skipped.
                    sb = sb + " AND " + FieldName + "='" + ((CheckBox)PlaceHolder1.FindControl("Search_" + FieldName)).Checked + "'";
                }
                else if (ControlType == "Date Time Picker")
                {
                    if (((TextBox)PlaceHolder1.FindControl("Search_" + FieldName)).Text.Trim() != string.Empty)
                    {
                        // The dd/MM/yyyy text from the calendar is passed through ConvertMdy and
                        // compared for equality.
                        sb = sb + " AND " + FieldName + "='" + FunciotnClassObj.ConvertMdy((((TextBox)PlaceHolder1.FindControl("Search_" + FieldName)).Text.Trim()).Replace("'", "")) + "'";
                    }
                }
            }
        }
        if (!String.IsNullOrEmpty(sb))
        {
            DataTable dt = FunciotnClassObj.GetData("SELECT * FROM Process_" + Session["Pid"].ToString() + "_Master WHERE 1 = 1 " + sb);
            gvSearchResult.DataSource = dt;
            gvSearchResult.DataBind();

        }
        else
        {
            // WHERE 1 = 2 returns no rows but still gives the grid the table's columns.
            DataTable dt = FunciotnClassObj.GetData("SELECT * FROM Process_" + Session["Pid"].ToString() + "_Master WHERE 1 = 2");
            gvSearchResult.DataSource = dt;
            gvSearchResult.DataBind();
        }
        // Called again because the postback closed the popup; without it the results would not be
        // visible.
        ModalPopupExtender1.Show();
    }

    /// <summary>
    /// Only changes the label; the stored Master_Id is written by
    /// gvSearchResult_SelectedIndexChanging.
    /// </summary>
    protected void lnkSelect_Click(object sender, EventArgs e)
    {
        LinkButton lnksearch = ((LinkButton)(sender));
        if (lnksearch != null)
        {
            lblMasterId.Text = lnksearch.CommandArgument.ToString();
        }
    }
    /// <summary>
    /// Takes the master id from the second cell of the selected result row, writes it to this
    /// conversation, and closes the popup only when the id is above zero.
    /// </summary>
    protected void gvSearchResult_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
    {
        lblMasterId.Text = gvSearchResult.Rows[e.NewSelectedIndex].Cells[1].Text.ToString();
        FunciotnClassObj.ExecuteCommand("UPDATE Email_" + Session["Pid"].ToString() + "_Master SET Master_Id=" + lblMasterId.Text + " WHERE Conversation_Id=" + ConversationId);
        if (FunciotnClassObj.StringToInt(lblMasterId.Text) > 0)
        {
            ImgBtnSearch1.Visible = true;
            ImgBtnSearch.Visible = false;
            ModalPopupExtender1.Hide();
        }
        else
        {
            ImgBtnSearch1.Visible = false;
            ImgBtnSearch.Visible = true;
        }
    }
    /// <summary>
    /// The database row is cleared only when a positive id is shown; the label and buttons are
    /// reset in every case, so the search button reappears.
    /// </summary>
    protected void ImgBtnSearch1_Click(object sender, EventArgs e)
    {
        if (FunciotnClassObj.StringToInt(lblMasterId.Text) > 0)
        {
            FunciotnClassObj.ExecuteCommand("UPDATE Email_" + Session["Pid"].ToString() + "_Master SET Master_Id=NULL WHERE Conversation_Id=" + ConversationId);
        }
        lblMasterId.Text = "";
        ImgBtnSearch1.Visible = false;
        ImgBtnSearch.Visible = true;
    }

    /// <summary>
    /// Writes the follow-up date and Assign_To_Br in one statement; DateToMDYWithNull receives the
    /// text as typed. An empty date box produces the remove message, any other text the add
    /// message.
    /// </summary>
    protected void btnFollowup_Click(object sender, EventArgs e)
    {
        FunciotnClassObj.ExecuteCommand("UPDATE Email_" + Session["Pid"].ToString() + "_Master SET Follow_Up_Date=" + FunciotnClassObj.DateToMDYWithNull(FollowupDate.Text) + ",Assign_To_Br='" + Assign_To_Br.Text.Trim().Replace("'", "''") + "' WHERE Conversation_Id=" + ConversationId);
        if (FollowupDate.Text == "")
        {
            lblMsg.Text = "Followup remove successfully";
        }
        else
        {
            lblMsg.Text = "Followup add successfully";
        }
    }
    /// <summary>
    /// Clears the stored date and the text box together so the page matches the row; Assign_To_Br
    /// is left unchanged.
    /// </summary>
    protected void btnremoveFollowup_Click(object sender, EventArgs e)
    {
        FunciotnClassObj.ExecuteCommand("UPDATE Email_" + Session["Pid"].ToString() + "_Master SET Follow_Up_Date=null WHERE Conversation_Id=" + ConversationId);
        FollowupDate.Text = "";
        lblMsg.Text = "Followup remove successfully";
    }
}
