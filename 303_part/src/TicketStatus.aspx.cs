/*
 * Lets a user pick an email process they have report rights on, search that process's incoming,
 * unflagged, non-junk emails, and then assign, unassign or delete them in a grid. The search
 * button builds a SELECT against the process's Email_<pid>_Master table and stores it in ViewState
 * as SearchQuery. The timer, refresh, delete and paging handlers re-run it with OrderBy appended,
 * so they do nothing until a search has run. The last result set is kept in ViewState as dtTemp so
 * that each grid row's agent dropdown can be preset from its AssignTo value while the grid binds.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;

public partial class Admin_TicketStatus : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Sort clause appended after SearchQuery on every rebind; defaults to "Ticket_Id DESC" until a
    /// grid sort stores a sort expression.
    /// </summary>
    public string OrderBy
    {
        get
        {
            if (ViewState["OrderBy"] == null)
            {
                return "Ticket_Id DESC";
            }
            else
            {
                return ViewState["OrderBy"].ToString();
            }
        }
        set
        {
            ViewState["OrderBy"] = value;
        }
    }
    /// <summary>
    /// Last rows fetched by BindDataGrid, held in ViewState so RowDataBound can read AssignTo by
    /// absolute row position; returns an empty table before any search.
    /// </summary>
    public DataTable dtTemp
    {
        get
        {
            if (ViewState["dtTemp"] == null)
            {
                return new DataTable();
            }
            else
            {
                return (DataTable)ViewState["dtTemp"];
            }
        }
        set
        {
            ViewState["dtTemp"] = value;
        }
    }
    /// <summary>
    /// SQL built by btnSearch_Click without its ORDER BY; an empty string means no search has run
    /// yet, and every rebind path checks for that.
    /// </summary>
    private string SearchQuery
    {
        get
        {
            if (ViewState["SearchQuery"] == null)
            {
                return "";
            }
            else
            {
                return ViewState["SearchQuery"].ToString();
            }
        }
        set
        {
            ViewState["SearchQuery"] = value;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request, so the update count only shows on the postback that sets it.
        lblMsg.Text = "";
        if (!IsPostBack)
        {
            // Filled on first load only, and ViewState keeps it across postbacks; it lists
            // processes where the session user has View_Report, the process is not closed and
            // incoming email is enabled.
            FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT DISTINCT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id JOIN Email_Accounts ON Email_Accounts.Process_Id=Process.pid WHERE User_Id = '"+ Convert.ToString(Session["UserID"]).Replace("'", "''") + "' AND View_Report = 'True' AND IsClosed = 0 AND Enable_Incoming_Email=1 ORDER BY Process_Name");
        }
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        if (!String.IsNullOrEmpty(SearchQuery))
        BindDataGrid(SearchQuery + " ORDER BY " + OrderBy);
    }

    protected void GVEmailInbox_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Offset of the current page in dtTemp, because e.Row.RowIndex restarts at 0 on each
            // page; for example PageSize 25, PageIndex 2, RowIndex 3 reads dtTemp row 53.
            Int32 PageIndex = this.GVEmailInbox.PageSize * this.GVEmailInbox.PageIndex;

            DropDownList templist = (DropDownList)e.Row.Cells[0].FindControl("Assigned_To");
            BindDropDown1(ref templist, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable = 0 AND Answer_Email = 1 ORDER BY Agent_Name");

            // For the blank placeholder row added when a search finds nothing, AssignTo is DBNull,
            // which becomes "", so no agent is preselected.
            if (!string.IsNullOrEmpty(dtTemp.Rows[PageIndex + e.Row.RowIndex]["AssignTo"].ToString()))
            {
                templist.SelectedValue = dtTemp.Rows[PageIndex + e.Row.RowIndex]["AssignTo"].ToString();
            }
        }
        else if (e.Row.RowType == DataControlRowType.Header)
        {
            // The header dropdown gets the same agent list as the rows, so a value chosen there
            // can be copied into every row.
            DropDownList templist = (DropDownList)e.Row.Cells[0].FindControl("Assigned_To_All");
            BindDropDown1(ref templist, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable = 0 AND Answer_Email = 1 ORDER BY Agent_Name");
        }
    }
    /// <summary>
    /// Rebuilds the list from the query's first column (value) and second column (text), then puts
    /// "--Select--" at index 0 and, when agents exist, "UnAllocate" with an empty value at index 1.
    /// btnUpdate_Click skips index 0, so choosing UnAllocate writes AssignTo = ''.
    /// </summary>
    public void BindDropDown1(ref DropDownList templist, string sql)
    {
        try
        {
            templist.Items.Clear();
            DataTable rsTemp = null;
            rsTemp = FunctionClassObj.GetData(sql);
            templist.DataSource = rsTemp;
            if (rsTemp.Rows.Count > 0)
            {
                templist.DataValueField = rsTemp.Columns[0].ToString();
                templist.DataTextField = rsTemp.Columns[1].ToString();
                templist.DataBind();
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "--Select--";
                templist.SelectedItem.Text = "--Select--";
                templist.Items.Insert(1, "UnAllocate");
                templist.Items[1].Value = "";
            }
            else
            {
                templist.Items.Insert(0, "--Select--");
                templist.Items[0].Value = "--Select--";
                templist.SelectedItem.Text = "--Select--";
            }
        }
        catch (Exception ex)
        {
            // Any failure is rethrown as a new exception that keeps only the original message.
            Exception AggException = new Exception("Application Error Bind DropDown :" + ex.Message);
            throw AggException;
        }
    }
    private string DateLiteral(string text)
    {
        // Runs the user's date text through ConvertMdy, then doubles single quotes so the result
        // can sit inside a quoted SQL literal.
        return Convert.ToString(FunctionClassObj.ConvertMdy(text)).Replace("'", "''");
    }
    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Only stores the expression; the new order takes effect at the next rebind.
        OrderBy = e.SortExpression;
    }
    public void BindDataGrid(string sqlString)
    {
        dtTemp = FunctionClassObj.GetData(sqlString);

        // Index 0 of ddlList turns paging off; any other choice uses its value as the page size.
        if (ddlList.SelectedIndex > 0)
        {
            GVEmailInbox.AllowPaging = true;
            GVEmailInbox.PageSize = FunctionClassObj.StringToInt(ddlList.SelectedValue);
        }
        else
        {
            GVEmailInbox.AllowPaging = false;
        }

        if (dtTemp.Rows.Count <= 0)
        {
            // With no rows, a blank row is bound so the grid still renders its columns. That row's
            // cells are then merged into one cell spanning them all, which holds the message.
            dtTemp.Rows.Add(dtTemp.NewRow());
            GVEmailInbox.DataSource = dtTemp;
            GVEmailInbox.DataBind();

            int columnCount = GVEmailInbox.Rows[0].Cells.Count;
            GVEmailInbox.Rows[0].Cells.Clear();
            GVEmailInbox.Rows[0].Cells.Add(new TableCell());
            GVEmailInbox.Rows[0].Cells[0].ColumnSpan = columnCount;
            GVEmailInbox.Rows[0].Cells[0].Text = "Currently no new email found in inbox.";
        }
        else
        {
            GVEmailInbox.DataSource = dtTemp;
            GVEmailInbox.DataBind();
        }
    }
    protected void Assigned_To_All_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList templist = (DropDownList)(sender);
        // Copies the header choice to every row on the current page, whatever the state of the row
        // checkboxes.
        foreach (GridViewRow row in GVEmailInbox.Rows)
        {
            DropDownList Assigned_To = (DropDownList)row.FindControl("Assigned_To");
            CheckBox select = (CheckBox)row.FindControl("select");
            Assigned_To.SelectedValue = templist.SelectedValue;
        }

    }
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        if (!String.IsNullOrEmpty(SearchQuery))
        BindDataGrid(SearchQuery + " ORDER BY " + OrderBy);
    }
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        int i = 0;
        for (int j = 0; j < GVEmailInbox.Rows.Count; j++)
        {
            DropDownList Assigned_To = (DropDownList)GVEmailInbox.Rows[j].FindControl("Assigned_To");
            CheckBox select = (CheckBox)GVEmailInbox.Rows[j].FindControl("Select");

            // Every row whose dropdown is past "--Select--" is updated, checked or not. The
            // Conversation_Id comes from the row checkbox's ToolTip, and the grid is not rebound
            // afterwards.
            if (Assigned_To.SelectedIndex>0)
            {
                FunctionClassObj.ExecuteCommand("UPDATE Email_" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "_Master SET AssignTo = '" + Assigned_To.SelectedValue.Replace("'", "''") + "',AssignBy = '" + Session["UserName"].ToString().Replace("'", "''") + "',Assigned_On = GETDATE() WHERE Conversation_Id = " + Convert.ToInt64(select.ToolTip.ToString()));
                i++;
            }          
        }
        // i counts the UPDATE statements issued, not the rows the database reports as changed.
        lblMsg.Text = i + " Record(s) update sucessfully";
    }
    protected void Select_All_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox AllScoods = (CheckBox)(sender);
        foreach (GridViewRow row in GVEmailInbox.Rows)
        {
            CheckBox select = (CheckBox)row.FindControl("select");
            if (select != null)
            {
                // Mirrors the header checkbox onto each row checkbox on the current page only.
                select.Checked = AllScoods.Checked;
            }
        }
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        int i = 0;
        foreach (GridViewRow row in GVEmailInbox.Rows)
        {
            CheckBox select = (CheckBox)row.FindControl("select");
            if (select != null && select.Checked)
            {
                // Each checked row's conversation, identified by its checkbox ToolTip, is deleted
                // from the selected process's table. The grid is then rebound from the saved
                // query.
                FunctionClassObj.ExecuteCommand("DELETE Email_" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "_Master WHERE Conversation_Id = " + Convert.ToInt64(select.ToolTip.ToString()));
                i++;
            }
        }
        if (!String.IsNullOrEmpty(SearchQuery))
        BindDataGrid(SearchQuery + " ORDER BY " + OrderBy);
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Long text is cut for display: a From value over 20 characters shows its first 19
        // characters plus "...", and a Subject over 60 shows 59 plus "...". NURL links each row to
        // FullEmail.aspx by Conversation_Id.
        sqlQuery.Value = "SELECT ROW_NUMBER() OVER (ORDER BY Conversation_Id DESC) SrNo,Conversation_Id,Ticket_Id,AssignTo,CONVERT(Varchar,Conversation_Date,103) +' '+CONVERT(Varchar,Conversation_Date,108) [Date],CASE WHEN LEN([From]) > 20 THEN SUBSTRING([From],1,19) + '...' ELSE [From] END [From],CASE WHEN LEN([Subject]) > 60 THEN SUBSTRING([Subject],1,59) + '...' ELSE [Subject] END [Subject],'FullEmail.aspx?ID=' + Convert(Varchar,Conversation_Id) NURL,rFlag,Follow_Up_Date FROM Email_" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + "_Master Where (rFlag=0 OR rFlag IS NULL) AND Conversation_Sub_Type='In' AND (IsJunk IS NULL OR IsJunk=0)";
        if (Ticket_Id.Text != "")
            sqlQuery.Value = sqlQuery.Value + " AND Ticket_Id=" + FunctionClassObj.StringToInt(Ticket_Id.Text);
        if (!string.IsNullOrEmpty(mailFrom.Text))
            sqlQuery.Value = sqlQuery.Value + " AND [From] LIKE '%" + mailFrom.Text.Replace("'","") + "%'";
        if (!string.IsNullOrEmpty(mailSubject.Text))
            sqlQuery.Value = sqlQuery.Value + " AND [Subject] LIKE '%" + mailSubject.Text.Replace("'", "") + "%'";
        // With both dates the range is inclusive at both ends. A single start date matches that
        // whole day, from the date up to one day later. A single end date matches everything up to
        // it.
        if (!string.IsNullOrEmpty(Conversation_Date.Text) && !string.IsNullOrEmpty(Conversation_Date_to.Text))
            sqlQuery.Value = sqlQuery.Value + " AND Conversation_Date>='" + DateLiteral(Conversation_Date.Text) + "' AND Conversation_Date<='" + DateLiteral(Conversation_Date_to.Text) + "'";
        else if (!string.IsNullOrEmpty(Conversation_Date.Text))
            sqlQuery.Value = sqlQuery.Value + " AND Conversation_Date>='" + DateLiteral(Conversation_Date.Text) + "' AND Conversation_Date<DATEADD(DAY,1,'" + DateLiteral(Conversation_Date.Text) + "')";
        else if (!string.IsNullOrEmpty(Conversation_Date_to.Text))
            sqlQuery.Value = sqlQuery.Value + " AND Conversation_Date<='" + DateLiteral(Conversation_Date_to.Text) + "'";
        // Index 1 keeps only assigned tickets and index 2 only unassigned ones, counting NULL or
        // empty as unassigned; index 0 adds no filter.
        if (ddlAlo.SelectedIndex==1)
        {
            sqlQuery.Value += " AND AssignTo !=''";
        }
        if (ddlAlo.SelectedIndex == 2)
        {
            sqlQuery.Value += " AND (AssignTo IS NULL OR ASSIGNTO='')";
        }
        SearchQuery = sqlQuery.Value;
        BindDataGrid(SearchQuery + " ORDER BY " + OrderBy);
    }

    protected void btnInbox_Click(object sender, EventArgs e)
    {
        // The process id is stored in Session before the popup opens, and the popup URL carries it
        // as ProcessId.
        Session["Pid"] = ddlProcess.SelectedValue;
        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Inbox", "window.open('DefaultAllEmail.aspx?ProcessId=" + Session["Pid"].ToString() + "','ComposeEMail','height=500,width=700,resizable=yes')", true);
    }
    protected void GVEmailInbox_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        GVEmailInbox.PageIndex = e.NewPageIndex;
        // The page index is also saved in ViewState; the grid itself is rebound from SearchQuery,
        // so paging only shows rows after a search.
        this.ViewState["PageIndex"] = e.NewPageIndex;
        if (!String.IsNullOrEmpty(SearchQuery))
        BindDataGrid(SearchQuery + " ORDER BY " + OrderBy);
    }
}
