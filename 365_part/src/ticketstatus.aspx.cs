/*
 * Lists unchecked tickets for one or more processes in a grid and lets a user assign agents to
 * them or delete them. The first load builds a filtered SELECT from the ProcessId query string,
 * keeps it in a hidden field and in ViewState, and binds it with the current sort. The timer,
 * refresh and delete handlers rebind only while those two copies match. Each bind stores the
 * result in dtTemp, which row binding and the update handler read by row index, so grid rows and
 * table rows must stay aligned.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class TicketStatus : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    /// <summary>
    /// Sort clause appended to every bind; it defaults to process name ascending, then newest
    /// ticket id first.
    /// </summary>
    public string OrderBy
    {
        set { ViewState["OrderBy"] = value; }
        get
        {
            if (ViewState["OrderBy"] == null)
                return "Process_Name ASC,Ticket_Id DESC";
            else
                return ViewState["OrderBy"].ToString();
        }
    }
    /// <summary>
    /// Last bound result, kept in ViewState across postbacks; an empty table is returned when
    /// nothing is stored yet.
    /// </summary>
    public DataTable dtTemp
    {
        set { ViewState["dtTemp"] = value; }
        get
        {
            if (ViewState["dtTemp"] == null)
                return new DataTable();
            else
                return (DataTable)ViewState["dtTemp"];
        }
    }
    ////----------------------------------------------Events-------------------------------

    protected void Page_Load(object sender, EventArgs e)
    {
        lblMsg.Text = "";

        if (!(IsPostBack))
        {
            if (Request.QueryString["ProcessId"] != null)
            {
                // Only tickets whose isChecked is 0 or NULL are listed.
                sqlQuery.Value = "SELECT Ticket_Id,Process_Name,[From],Subject,Convert(Varchar,Start_Date,103) + ' ' + Convert(Varchar,Start_Date,108) Received_On,Assigned_To,Assigned_On FROM TMS_Ticket_Master Ticket_Master JOIN Process ON process.Pid = Ticket_Master.Process_Id WHERE (isChecked = 0 OR isChecked IS NULL)";

                string processId = Request.QueryString["ProcessId"].ToString();
                // The ids are dash-separated, so "3-7" yields " AND Process.PId IN (3,7)". Each
                // part goes through int.TryParse, so a non-numeric part adds 0 instead of its
                // text.
                string[] array = processId.Split('-');
                if (array.Length > 0)
                {
                    int id;
                    int.TryParse(array[0], out id);
                    sqlQuery.Value += " AND Process.PId IN (" + id;
                    for (int i = 1; i < array.Length; i++)
                    {
                        int.TryParse(array[i], out id);
                        sqlQuery.Value += "," + id;
                    }
                    sqlQuery.Value += ")";
                }
                else
                {
                    sqlQuery.Value += " AND Process.PId = 0";
                }
                // Saved so that later postbacks can compare it with the hidden field before
                // running it again.
                ViewState["SqlQuery"] = sqlQuery.Value;
                BindDataGrid(sqlQuery.Value + " ORDER BY " + OrderBy);
            }
        }

        // Runs on every request, not just the first, and the query string value is HTML-encoded
        // before it goes into the title.
        if (Request.QueryString["Process"] != null)
        {
            this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " :Ticket Status ";
        }
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Rebinds only when the hidden field still holds exactly the query saved in ViewState at
        // first load.
        if (!string.IsNullOrEmpty(sqlQuery.Value) && sqlQuery.Value == (ViewState["SqlQuery"] as string))
        {
            BindDataGrid(sqlQuery.Value + " ORDER BY " + OrderBy);
        }
    }
    protected void GVEmailInbox_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList dd = (DropDownList)e.Row.Cells[0].FindControl("Assigned_To");
            FunctionClassObj.BindDropDown(ref dd, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable = 0 AND Answer_Email = 1 ORDER BY Agent_Name");

            // Reads the dtTemp row at the grid row's index, so this relies on grid rows lining up
            // one-to-one with dtTemp rows.
            if (!string.IsNullOrEmpty(dtTemp.Rows[e.Row.RowIndex]["Assigned_To"].ToString()))
            {
                dd.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Assigned_To"].ToString();
            }
        }
        if (e.Row.RowType == DataControlRowType.Header)
        {
            // The header list offers the same agents and feeds
            // Assigned_To_All_SelectedIndexChanged.
            DropDownList dd = (DropDownList)e.Row.Cells[0].FindControl("Assigned_To_All");
            FunctionClassObj.BindDropDown(ref dd, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable = 0 AND Answer_Email = 1 ORDER BY Agent_Name");

        }
    }
    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Only stores the new clause; the grid picks up the new order on the next timer tick,
        // refresh or delete.
        OrderBy = e.SortExpression;
    }
    ////----------------------------------------------User Defined-------------------------------

    public void BindDataGrid(string sqlString)
    {
        dtTemp = FunctionClassObj.GetData(sqlString);

        if (dtTemp.Rows.Count > 0)
        {
            GVEmailInbox.DataSource = dtTemp;
            GVEmailInbox.DataBind();
        }
        else
        {
            // With no rows, one blank row is bound and its cells are merged into a single cell
            // spanning all columns to show a message, so the grid keeps its layout; dtTemp then
            // holds that blank row too.
            dtTemp.Rows.Add(dtTemp.NewRow());
            GVEmailInbox.DataSource = dtTemp;
            GVEmailInbox.DataBind();
            int TotalColumns = GVEmailInbox.Rows[0].Cells.Count;
            GVEmailInbox.Rows[0].Cells.Clear();
            GVEmailInbox.Rows[0].Cells.Add(new TableCell());
            GVEmailInbox.Rows[0].Cells[0].ColumnSpan = TotalColumns;
            GVEmailInbox.Rows[0].Cells[0].Text = "Currently no new email found in inbox.";
        }
    }
    protected void Assigned_To_All_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList toplevelDD = (DropDownList)sender;

        foreach (GridViewRow gr in GVEmailInbox.Rows)
        {
            DropDownList dd = (DropDownList)gr.FindControl("Assigned_To");
            CheckBox chk = (CheckBox)gr.FindControl("select");

            // Copies the header choice only into rows whose select box is ticked; nothing is saved
            // until Update is clicked.
            if (chk != null && chk.Checked)
            {
                dd.SelectedValue = toplevelDD.SelectedValue;
            }

        }
    }
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(sqlQuery.Value) && sqlQuery.Value == (ViewState["SqlQuery"] as string))
        {
            BindDataGrid(sqlQuery.Value + " ORDER BY " + OrderBy);
        }
    }
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        int updatedRows = 0;
        // Walks the dtTemp rows and reads the agent list from the grid row at the same index.
        for (int i = 0; i < dtTemp.Rows.Count; i++)
        {
            DropDownList dd = (DropDownList)GVEmailInbox.Rows[i].FindControl("Assigned_To");
            // Index 0 is skipped, so a row counts only when an item after the first is chosen.
            if (dd != null && dd.SelectedIndex > 0)
            {
                // Single quotes are doubled because the name is placed inside a quoted SQL string.
                string agentName = dd.SelectedValue.Replace("'", "''");
                // Two statements run together: the ticket gets its assignee, assigner and time,
                // and only those messages of that ticket with no agent name get the new agent.
                FunctionClassObj.ExecuteCommand("UPDATE TMS_Ticket_Master SET isAssigned = 1,Assigned_To = '" + agentName + "',Assigned_By = '" + Session["UserName"].ToString().Replace("'", "''") + "',Assigned_On = GETDATE() WHERE Ticket_Id = " + dtTemp.Rows[i]["Ticket_Id"].ToString() + ";UPDATE Message_Master SET Agent_Name = '" + agentName + "' WHERE (Agent_Name IS NULL OR Agent_Name LIKE '') AND Ticket_Id = " + dtTemp.Rows[i]["Ticket_Id"].ToString());
                updatedRows += 1;
            }
        }
        lblMsg.Text = updatedRows + " Record(s) update sucessfully";
    }

    protected void Select_All_CheckedChanged(object sender, EventArgs e)
    {
        // The header checkbox state is copied to every row checkbox.
        CheckBox chk = (CheckBox)sender;

        foreach (GridViewRow gr in GVEmailInbox.Rows)
        {
            CheckBox chkr = (CheckBox)gr.FindControl("select");
            if (chkr != null)
            {
                chkr.Checked = chk.Checked;
            }
        }
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        foreach (GridViewRow gr in GVEmailInbox.Rows)
        {
            CheckBox chk = (CheckBox)gr.FindControl("select");

            if (chk != null)
            {
                // The ticket id is taken from the checkbox ToolTip.
                if (chk.Checked) { FunctionClassObj.ExecuteCommand("DELETE TMS_Ticket_Master WHERE Ticket_Id = " + chk.ToolTip.ToString()); }

            }
        }

        // Rebinds after deleting so removed tickets leave the grid, under the same match check as
        // the timer.
        if (!string.IsNullOrEmpty(sqlQuery.Value) && sqlQuery.Value == (ViewState["SqlQuery"] as string))
        {
            BindDataGrid(sqlQuery.Value + " ORDER BY " + OrderBy);
        }
    }
}
