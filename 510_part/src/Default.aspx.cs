/*
 * Lists email conversations for the process whose id is held in Session["Pid"], reading from
 * per-process tables whose names are built from that id, such as Email_{Pid}_Master. One grid
 * shows incoming mail narrowed by the search fields, and a second grid on another tab shows only
 * mail with sub-type 'Out'. Each load method runs one SQL string and binds the result. It also
 * keeps the table in ViewState, so the sort and print handlers can reuse it without querying
 * again. Page_Load fills both grids on the first request, and later postbacks reload through the
 * event that fired.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Drawing;

public partial class EmailModule_Default : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance per request, used by every handler for queries, number and date
    /// conversion, and sorting.
    /// </summary>
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    public String sqlString = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Every table name is built from Session["Pid"], so no query can be formed without it. The
        // redirect ends the response, so nothing below runs.
        if (Session["Pid"] == null)
            Response.Redirect("~/Login.aspx?Status=Logout", true);

        // Logo, version and both grids load only on the first request. On postbacks the grids keep
        // their view state until an event handler reloads them.
        if (!IsPostBack)
        {
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Company_Logo FROM Company_Setup");
            lblSoftwareVersion.Text = FunciotnClassObj.SoftwareVersion();

            if (Request.QueryString["MasterId"] != null)
            {
                // A MasterId in the query string passes through StringToInt and lands in the
                // search box, so the first inbox load filters on it. For example, ?MasterId=42
                // gives the filter EM.Master_Id=42 when Master_Id_To holds no positive number.
                Master_Id.Text = FunciotnClassObj.StringToInt(Request.QueryString["MasterId"].ToString()).ToString();
            }

            loadInboxEmails();
            loadoutboxEmails();
        }
        // Runs on every request, postbacks included, and appends the company name to the page
        // title.
        this.Title = this.Title + " " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
    }

    private string EscapeSql(string value)
    {
        // Doubles each single quote so the value stays inside a T-SQL string literal; for example,
        // O'Brien becomes O''Brien. A null value is returned as null.
        return value == null ? null : value.Replace("'", "''");
    }

    protected void loadInboxEmails()
    {
        string str;

        // SrNo numbers the rows newest conversation first. From is cut to 19 characters plus '...'
        // when longer than 20, and Subject to 59 when longer than 60. Attachment is 1 when the
        // left join to distinct attachment ids finds a match; DISTINCT keeps one row per
        // conversation. WHERE 1=1 lets every filter below begin with AND.
        str = "SELECT ROW_NUMBER() OVER (ORDER BY EM.Conversation_Id DESC) SrNo,EM.Conversation_Id,EM.Master_Id,Ticket_Id,CONVERT(Varchar,Conversation_Date) [Date],Display_Name Inbox_Name,CASE WHEN LEN([From]) > 20 THEN SUBSTRING([From],1,19) + '...' ELSE [From] END [From],CASE WHEN LEN([Subject]) > 60 THEN SUBSTRING([Subject],1,59) + '...' ELSE [Subject] END [Subject],'FullEmail.aspx?ID=' + Convert(Varchar,EM.Conversation_Id) NURL,rFlag, Process_" + Session["Pid"].ToString() + "_Master.Phone_No ,Follow_Up_Date,Assign_To_Br AssignTo,CASE WHEN Email_attach.Conversation_Id IS NULL THEN CONVERT(BIT,0) ELSE CONVERT(BIT,1) END Attachment FROM Email_" + Session["Pid"].ToString() + "_Master   EM LEFT JOIN Process_" + Session["Pid"].ToString() + "_Master ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id=EM.Master_Id LEFT JOIN (SELECT DISTINCT Conversation_Id FROM  Email_" + Session["Pid"].ToString() + "_Attachements) AS Email_attach ON Email_attach.Conversation_Id=EM.Conversation_Id " +
            "LEFT JOIN Email_Accounts ON Email_Accounts.Account_Id=EM.Account_Id WHERE 1=1 ";

        // With both bounds the match is an inclusive range, with only the lower bound an exact
        // match, and with only the upper bound "at most". For example, 10 and 20 give Master_Id
        // >=10 AND <=20, while 10 alone gives =10.
        if (FunciotnClassObj.StringToInt(Master_Id.Text) > 0 && FunciotnClassObj.StringToInt(Master_Id_To.Text) > 0)
        {
            str = str + " AND EM.Master_Id >=" + FunciotnClassObj.StringToInt(Master_Id.Text) + " AND EM.Master_Id <=" + FunciotnClassObj.StringToInt(Master_Id_To.Text);
        }
        else if (FunciotnClassObj.StringToInt(Master_Id.Text) > 0)
            str = str + " AND EM.Master_Id=" + FunciotnClassObj.StringToInt(Master_Id.Text);
        else if (FunciotnClassObj.StringToDecimal(Master_Id_To.Text) > 0)
            str = str + " AND EM.Master_Id<=" + FunciotnClassObj.StringToDecimal(Master_Id_To.Text).ToString(System.Globalization.CultureInfo.InvariantCulture);

        // The filter is added only when the phone text converts to a positive int, but the value
        // compared is the typed text with its quotes doubled.
        if (FunciotnClassObj.StringToInt(txtPhone_No.Text) > 0)
        {
            str = str + " AND Process_" + Session["Pid"].ToString() + "_Master.Phone_No='" + EscapeSql(txtPhone_No.Text) + "'";
        }

        if (FunciotnClassObj.StringToInt(Ticket_Id.Text) > 0 && FunciotnClassObj.StringToInt(Ticket_Id_To.Text) > 0)
            str = str + " AND Ticket_Id >=" + FunciotnClassObj.StringToInt(Ticket_Id.Text) + " AND Ticket_Id <=" + FunciotnClassObj.StringToInt(Ticket_Id_To.Text);
        else if (FunciotnClassObj.StringToInt(Ticket_Id.Text) > 0)
            str = str + " AND Ticket_Id=" + FunciotnClassObj.StringToInt(Ticket_Id.Text);
        else if (FunciotnClassObj.StringToInt(Ticket_Id_To.Text) > 0)
            str = str + " AND Ticket_Id<=" + FunciotnClassObj.StringToInt(Ticket_Id_To.Text);

        // Dates pass through ConvertMdy before quoting. With only a start date, the filter covers
        // that whole day: from the date up to, but not including, midnight of the next day.
        if (Convert.ToString(Conversation_Date.Text) != "" && Convert.ToString(Conversation_Date_to.Text) != "")
            str = str + " AND Conversation_Date>='" + EscapeSql(FunciotnClassObj.ConvertMdy(Conversation_Date.Text)) + "' AND Conversation_Date<='" + EscapeSql(FunciotnClassObj.ConvertMdy(Conversation_Date_to.Text)) + "'";
        else if (Convert.ToString(Conversation_Date.Text) != "")
            str = str + " AND Conversation_Date>='" + EscapeSql(FunciotnClassObj.ConvertMdy(Conversation_Date.Text)) + "' AND Conversation_Date<DATEADD(DAY,1,'" + EscapeSql(FunciotnClassObj.ConvertMdy(Conversation_Date.Text)) + "')";
        else if (Convert.ToString(Conversation_Date_to.Text) != "")
            str = str + " AND Conversation_Date<='" + EscapeSql(FunciotnClassObj.ConvertMdy(Conversation_Date_to.Text)) + "'";


        // Unlike the conversation date, a reminder start date given alone matches Follow_Up_Date
        // by equality, not by a day range.
        if (Convert.ToString(Reminder_From.Text) != "" && Convert.ToString(Reminder_To.Text) != "")
            str = str + " AND Follow_Up_Date>='" + EscapeSql(FunciotnClassObj.ConvertMdy(Reminder_From.Text)) + "' AND Follow_Up_Date<='" + EscapeSql(FunciotnClassObj.ConvertMdy(Reminder_To.Text)) + "'";
        else if (Convert.ToString(Reminder_From.Text) != "")
            str = str + " AND Follow_Up_Date='" + EscapeSql(FunciotnClassObj.ConvertMdy(Reminder_From.Text)) + "'";
        else if (Convert.ToString(Reminder_To.Text) != "")
            str = str + " AND Follow_Up_Date<='" + EscapeSql(FunciotnClassObj.ConvertMdy(Reminder_To.Text)) + "'";

        if (Convert.ToString(From.Text) != "")
            str = str + " AND [From] LIKE '%" + From.Text.Replace("'", "") + "%'";

        if (Convert.ToString(Subject.Text) != "")
            str = str + " AND [Subject] LIKE '%" + Subject.Text.Replace("'", "") + "%'";

        // Index 0 adds no sub-type filter, and value "1" is handled by the junk test below. Any
        // other selection filters on Conversation_Sub_Type.
        if (rdoSubType.SelectedIndex > 0 && rdoSubType.SelectedValue!="1")
            str = str + " AND Conversation_Sub_Type='" + EscapeSql(rdoSubType.SelectedValue) + "'";

         // Value "1" lists only rows flagged IsJunk=1. Every other selection treats a null IsJunk
         // the same as 0.
         if (rdoSubType.SelectedValue== "1")            
            str = str +" AND IsJunk=1";         
         else
            str = str + " AND (IsJunk IS NULL OR isJunk=0)";

        DataTable dt = FunciotnClassObj.GetData(str);
        // The page size comes from ddlList. A value that does not convert to a positive number
        // turns paging off, so all rows show at once.
        if (FunciotnClassObj.StringToInt(ddlList.SelectedValue) > 0)
        {
            gvOutboxEmail.AllowPaging = true;
            gvOutboxEmail.PageSize = FunciotnClassObj.StringToInt(ddlList.SelectedValue);
        }
        else
        {
            gvOutboxEmail.AllowPaging = false;
        }
        // The count is of every row the query returned, not of the current page.
        lblMessage.Text = "Total " + dt.Rows.Count.ToString() + " email(s) found.";
        // The table is kept in ViewState because the sort handler re-sorts this copy without going
        // back to the database.
        this.ViewState["gvOutboxEmail"] = dt;
        gvOutboxEmail.DataSource = dt;
        gvOutboxEmail.DataBind();
    }
    protected void gvOutboxEmail_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The values are read from the row's own data item, so they match the row as bound,
            // whatever the page or sort order.
            DataRowView drv = (DataRowView)e.Row.DataItem;
            // Rows whose rFlag column renders as the text "False" are shown in bold.
            if (drv["rFlag"].ToString() == "False")
            {
                e.Row.Font.Bold = true;
            }
            // DataKeys is indexed by RowIndex, which counts within the current page. The window
            // name includes the conversation id, so each conversation opens in its own window and
            // clicking the same one again reuses that window.
            e.Row.Attributes["onclick"] = "ChangeBG(this);javascript:window.open('FullEmail.aspx?ID=" + gvOutboxEmail.DataKeys[e.Row.RowIndex].Value + "','ShowEmail" + gvOutboxEmail.DataKeys[e.Row.RowIndex].Value + "','');";
            e.Row.Attributes["style"] = "cursor:pointer";
            // The element keeps its previous background colour, so mouseout restores it, including
            // the follow-up colour set below.
            e.Row.Attributes.Add("onmouseover", "this.originalstyle=this.style.backgroundColor;this.style.backgroundColor='LightBlue'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.originalstyle;");
            // Rows with any follow-up date get a yellow background and red text.
            if (drv["Follow_Up_Date"].ToString() != "")
            {
                e.Row.BackColor = Color.FromName("#f9f091");
                e.Row.ForeColor = Color.Red;
            }
        }
    }
    protected void gvOutboxEmail_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The index is set before the reload so the bind shows the requested page. It is also
        // saved in ViewState for btnReadUnread_Click to restore.
        gvOutboxEmail.PageIndex = e.NewPageIndex;                
        this.ViewState["PageIndex"] = e.NewPageIndex;
        // Paging reruns the query with the current search fields instead of reusing the ViewState
        // table.
        loadInboxEmails();
    }
    protected void gvOutboxEmail_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Clicking a column sorts it ascending and remembers it; clicking the same column again
        // sorts descending and forgets it. So Subject, Subject, Subject gives ascending,
        // descending, ascending. The names are compared case-insensitively.
        if (this.ViewState["OutSortColumn"] != null)
        {
            String s = this.ViewState["OutSortColumn"].ToString();
            if (s.ToLower() == e.SortExpression.ToLower())
            {
                // The sort works on the ViewState copy, so rows reflect the last load, not the
                // current database.
                DataTable dtE = FunciotnClassObj.SortDataTable((DataTable)this.ViewState["gvOutboxEmail"], e.SortExpression + " DESC");
                gvOutboxEmail.DataSource = dtE;
                gvOutboxEmail.DataBind();
                this.ViewState["OutSortColumn"] = null;
            }
            else
            {
                DataTable dtE = FunciotnClassObj.SortDataTable((DataTable)this.ViewState["gvOutboxEmail"], e.SortExpression);
                gvOutboxEmail.DataSource = dtE;
                gvOutboxEmail.DataBind();
                this.ViewState["OutSortColumn"] = e.SortExpression;
            }
        }
        else
        {
            DataTable dtE = FunciotnClassObj.SortDataTable((DataTable)this.ViewState["gvOutboxEmail"], e.SortExpression);
            gvOutboxEmail.DataSource = dtE;
            gvOutboxEmail.DataBind();
            this.ViewState["OutSortColumn"] = e.SortExpression;
        }
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        loadInboxEmails();
        // The grid goes back to the first page so the new result is not shown at an old page
        // number.
        gvOutboxEmail.PageIndex = 0;
    }
    protected void btnReadUnread_Click(object sender, EventArgs e)
    {
        loadInboxEmails();
        // Restores the page index last saved by the inbox paging handler, or the first page if
        // none was saved, and clears the count message.
        if (this.ViewState["PageIndex"] != null)
        {
            gvOutboxEmail.PageIndex = FunciotnClassObj.StringToInt(this.ViewState["PageIndex"].ToString());
        }
        else
        {
            gvOutboxEmail.PageIndex = 0;
        }
        lblMessage.Text = "";
    }

    protected void printButton_Click(object sender, ImageClickEventArgs e)
    {
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

        // Paging is turned off so the rendered HTML holds every row of the ViewState table. That
        // HTML goes to Session["PrintMe"], and a call to PrintOpen() is registered for the
        // browser.
        gvOutboxEmail.AllowPaging = false;
        gvOutboxEmail.DataSource = (DataTable)this.ViewState["gvOutboxEmail"];
        gvOutboxEmail.DataBind();
        gvOutboxEmail.RenderControl(htmlWrite);
        gvOutboxEmail.AllowPaging = false;
        Session["PrintMe"] = stringWrite.ToString();
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "PrintOpen()", true);
    }
    protected void printExcel_Click(object sender, ImageClickEventArgs e)
    {
        // Paging is turned off before the export so the grid as passed is not limited to one page.
        MyDataPage pageObj = new MyDataPage();
        gvOutboxEmail.AllowPaging = false;
        pageObj.ExportData(gvOutboxEmail, "EmailInbox.xls", "Excel");
        gvOutboxEmail.AllowPaging = false;
    }
    protected void printWord_Click(object sender, ImageClickEventArgs e)
    {
        MyDataPage pageObj = new MyDataPage();
        gvOutboxEmail.AllowPaging = false;
        pageObj.ExportData(gvOutboxEmail, "EmailInbox.doc", "Word");
        gvOutboxEmail.AllowPaging = false;
    }
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Reset();
    }

    protected void Reset()
    {
        // Clears the Master, conversation date, From and Subject fields. Phone, ticket and
        // reminder fields keep their values.
        Master_Id.Text = Master_Id_To.Text = Conversation_Date.Text = Conversation_Date_to.Text = From.Text = Subject.Text = String.Empty;
        // The sub-type list is set to its second item before the reload, so the reload applies
        // that item's filter.
        rdoSubType.SelectedIndex = 1;
        loadInboxEmails();
        // The page-size list is moved to its last item after the reload.
        ddlList.SelectedIndex = ddlList.Items.Count - 1;
        gvOutboxEmail.PageIndex = 0;
    }

    protected void lnkRefresh_Click(object sender, EventArgs e)
    {
        Reset();
    }

    protected void imgBtnList_Click(object sender, EventArgs e)
    {
        loadInboxEmails();
    }

    #region Task Manager
    /// <summary>
    /// Builds the outbox query in the same shape as the inbox one, but with no attachment or
    /// process join and no search filters. It adds a To column cut the same way as From and keeps
    /// only sub-type 'Out'.
    /// </summary>
    protected void loadoutboxEmails()
    {
        string str;
        str = "SELECT ROW_NUMBER() OVER (ORDER BY Conversation_Id DESC) SrNo,Conversation_Id,Master_Id,Ticket_Id,CONVERT(Varchar,Conversation_Date) [Date],Display_Name Inbox_Name,CASE WHEN LEN([From]) > 20 THEN SUBSTRING([From],1,19) + '...' ELSE [From] END [From],CASE WHEN LEN([To]) > 20 THEN SUBSTRING([To],1,19) + '...' ELSE [To] END [To],CASE WHEN LEN([Subject]) > 60 THEN SUBSTRING([Subject],1,59) + '...' ELSE [Subject] END [Subject],'FullEmail.aspx?ID=' + Convert(Varchar,Conversation_Id) NURL FROM Email_" + Session["Pid"].ToString() + "_Master LEFT JOIN Email_Accounts ON Email_Accounts.Account_Id=Email_" + Session["Pid"].ToString() + "_Master.Account_Id WHERE 1=1 ";
        str = str + " AND Conversation_Sub_Type='Out'";

        DataTable dt = FunciotnClassObj.GetData(str);
        // The page size comes from ddlListOut, with the same rule as the inbox: a non-positive
        // value shows every row.
        if (FunciotnClassObj.StringToInt(ddlListOut.SelectedValue) > 0)
        {
            gvOutboxSentEmail.AllowPaging = true;
            gvOutboxSentEmail.PageSize = FunciotnClassObj.StringToInt(ddlListOut.SelectedValue);
        }
        else
        {
            gvOutboxSentEmail.AllowPaging = false;
        }

        // Kept in ViewState for the outbox sort handler, which re-sorts this copy.
        this.ViewState["gvOutboxSentEmail"] = dt;
        gvOutboxSentEmail.DataSource = dt;
        gvOutboxSentEmail.DataBind();
    }
    protected void gvOutboxSentEmail_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DataTable dt = (DataTable)ViewState["gvOutboxSentEmail"];

            // The window name uses the prefix ShowEmailOut, so an outbox conversation does not
            // reuse a window opened from the inbox.
            e.Row.Attributes["onclick"] = "javascript:window.open('FullEmail.aspx?ID=" + gvOutboxSentEmail.DataKeys[e.Row.RowIndex].Value + "','ShowEmailOut" + gvOutboxSentEmail.DataKeys[e.Row.RowIndex].Value + "','')";
            e.Row.Attributes["style"] = "cursor:pointer";
            e.Row.Attributes.Add("onmouseover", "this.originalstyle=this.style.backgroundColor;this.style.backgroundColor='LightBlue'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.originalstyle;");
        }
    }

    protected void gvOutboxSentEmail_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Paging reruns the outbox query rather than reusing the ViewState copy.
        gvOutboxSentEmail.PageIndex = e.NewPageIndex;
        loadoutboxEmails();
    }
    protected void gvOutboxSentEmail_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Uses the same toggle as the inbox sort, but under its own ViewState key, so the two
        // grids keep separate sort states.
        if (this.ViewState["OutSentSortColumn"] != null)
        {
            String s = this.ViewState["OutSentSortColumn"].ToString();
            if (s.ToLower() == e.SortExpression.ToLower())
            {
                DataTable dtE = FunciotnClassObj.SortDataTable((DataTable)this.ViewState["gvOutboxSentEmail"], e.SortExpression + " DESC");
                gvOutboxSentEmail.DataSource = dtE;
                gvOutboxSentEmail.DataBind();
                this.ViewState["OutSentSortColumn"] = null;
            }
            else
            {
                DataTable dtE = FunciotnClassObj.SortDataTable((DataTable)this.ViewState["gvOutboxSentEmail"], e.SortExpression);
                gvOutboxSentEmail.DataSource = dtE;
                gvOutboxSentEmail.DataBind();
                this.ViewState["OutSentSortColumn"] = e.SortExpression;
            }
        }
        else
        {
            DataTable dtE = FunciotnClassObj.SortDataTable((DataTable)this.ViewState["gvOutboxSentEmail"], e.SortExpression);
            gvOutboxSentEmail.DataSource = dtE;
            gvOutboxSentEmail.DataBind();
            this.ViewState["OutSentSortColumn"] = e.SortExpression;
        }
    }
    protected void lnkRefreshOutbox_Click(object sender, EventArgs e)
    {
        loadoutboxEmails();
        // Selects the second tab (index 1) so the postback returns the user to the outbox.
        TabContainer1.ActiveTabIndex = 1;
    }
    protected void ddlListOut_Click(object sender, EventArgs e)
    {
        loadoutboxEmails();
        TabContainer1.ActiveTabIndex = 1;
    }
    #endregion

    protected void lnkCompose_Click(object sender, EventArgs e)
    {
        // Opens the compose page in a resizable 700 by 500 window and passes the process id in the
        // query string. Registering under the fixed key ComposeEMail adds the script only once per
        // response.
        String scriptText = "window.open('ComposeEMail.aspx?ProcessId=" + Session["Pid"].ToString() + "','ComposeEMail','height=500,width=700,resizable=yes')";
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "ComposeEMail", scriptText, true);
    }
}
