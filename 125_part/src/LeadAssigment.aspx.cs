/*
 * Lists call-log rows for one process, joined to that process's campaign mapping, and lets the
 * user choose an agent for each row and save the choices. On the first request it builds a SELECT
 * from the ProcessId query value, the process's filter columns and a condition string from
 * session, keeps it in view state and binds the grid. Sorting and refresh rerun the stored query
 * with a new ORDER BY. Grid rows and dtTemp rows are matched by index, so both must come from the
 * same bind.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class LeadAssigment : System.Web.UI.Page
{
    /// <summary>
    /// Helper used for every database call on this page: filling drop-downs, reading tables,
    /// running updates and scalar queries.
    /// </summary>
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Sort column kept across postbacks; defaults to Start_Time until GVAgent_Sorting accepts
    /// another column.
    /// </summary>
    public string OrderBy
    {
        get
        {
            if (ViewState["OrderBy"] == null)
            {
                return "Start_Time";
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
    /// Base query without ORDER BY. It stays empty when the first request lacked a numeric
    /// ProcessId or the session condition, and then btnRefresh_Click does nothing.
    /// </summary>
    private string SelectQuery
    {
        get
        {
            return ViewState["SelectQuery"] as string ?? string.Empty;
        }
        set
        {
            ViewState["SelectQuery"] = value;
        }
    }
    /// <summary>
    /// Last bound result, kept in view state so postback handlers can read Agent_Id and SrNo by row
    /// index. Returns a new empty table when nothing is stored.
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

    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on each request so an earlier update result does not stay on screen.
        lblMessage.Text = "";
        int processId;
        // Only the first non-postback request builds the query; later postbacks reuse SelectQuery.
        if (!IsPostBack && Request.QueryString["ProcessId"] != null && int.TryParse(Request.QueryString["ProcessId"], out processId) && Session["sqlQuery"] != null)
        {
            // Table names embed the process id, so ProcessId=5 joins Process_5_Log to
            // Campaign_5_Mapping on SrNo. getAllowFilterFields supplies a comma-led column list
            // after Agent_Id, and WHERE 1=1 gives the session text a clause to extend.
            sqlQuery.Value = "SELECT " + Request.QueryString["ProcessId"].ToString() + " Pid,Log_Id,Master_Id,Phone_No,Agent_Name,Campaign_Name,Campaign_" + Request.QueryString["ProcessId"].ToString() + "_Mapping.SrNo,Convert(Varchar,Start_Time,103) + ' ' + Convert(Varchar,Start_Time,108) CallDate,Agent_Id" + getAllowFilterFields(Request.QueryString["ProcessId"].ToString()) + " FROM Process_" + Request.QueryString["ProcessId"].ToString() + "_Log " + " JOIN Campaign_" + Request.QueryString["ProcessId"].ToString() + "_Mapping ON Campaign_" + Request.QueryString["ProcessId"].ToString() + "_Mapping.SrNo = Process_" + Request.QueryString["ProcessId"].ToString() + "_Log.SrNo " + " LEFT JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Campaign_" + Request.QueryString["ProcessId"].ToString() + "_Mapping.Campaign_Id WHERE 1=1";
            sqlQuery.Value += Session["sqlQuery"].ToString();
            SelectQuery = sqlQuery.Value;
            BindDataGrid(SelectQuery + " ORDER BY " + OrderBy);

        }
        if (Request.QueryString["Process"] != null)
        {
            this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Lead Assingment ";
        }
    }


    protected void GVEmailInbox_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            DropDownList dds = (DropDownList)e.Row.Cells[0].FindControl("Assigned_To");
            FunctionClassObj.BindDropDown(ref dds, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable = 0 ORDER BY Agent_Name");
            // Agent_Id holds an agent name, matched against the list values. A stored name missing
            // from the active agents is added so setting SelectedValue does not throw.
            if (!string.IsNullOrEmpty(dtTemp.Rows[e.Row.RowIndex]["Agent_Id"].ToString()))
            {
                if (dds.Items.FindByValue(dtTemp.Rows[e.Row.RowIndex]["Agent_Id"].ToString()) == null)
                {
                    dds.Items.Add(dtTemp.Rows[e.Row.RowIndex]["Agent_Id"].ToString());
                }
                dds.SelectedValue = dtTemp.Rows[e.Row.RowIndex]["Agent_Id"].ToString();
            }
        }
        else if (e.Row.RowType == DataControlRowType.Header)
        {
            // Header list drives Assigned_To_All_SelectedIndexChanged.
            DropDownList dds = (DropDownList)e.Row.Cells[0].FindControl("Assigned_To_All");
            FunctionClassObj.BindDropDown(ref dds, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable = 0 ORDER BY Agent_Name");
        }
    }
    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Only Start_Time or a column in the current result is accepted; any other expression
        // keeps the previous order, but the grid still rebinds.
        if (e.SortExpression == "Start_Time" || (!string.IsNullOrEmpty(e.SortExpression) && dtTemp.Columns.Contains(e.SortExpression)))
        {
            OrderBy = e.SortExpression;
        }
        BindDataGrid(SelectQuery + " ORDER BY " + OrderBy);
    }
    /* Bind the datagrid */
    public void BindDataGrid(string sqlString)
    {
        dtTemp = FunctionClassObj.GetData(sqlString);
        if (dtTemp.Rows.Count > 0)
        {
            // Adds a bound field for each column outside the eight fixed ones, but only on the
            // first request. With two filter fields, the result has 11 columns (Pid, the eight
            // fixed ones and the two fields). The check then expects 3 grid columns, and the loop
            // adds Pid and both fields.
            if (!IsPostBack && GVEmailInbox.Columns.Count != (dtTemp.Columns.Count - 8))
            {
                foreach (DataColumn dc in dtTemp.Columns)
                {
                    if (dc.ColumnName.ToLower() != "log_id" && dc.ColumnName.ToLower() != "master_id" && dc.ColumnName.ToLower() != "phone_no" && dc.ColumnName.ToLower() != "agent_name" && dc.ColumnName.ToLower() != "campaign_name" && dc.ColumnName.ToLower() != "srno" && dc.ColumnName.ToLower() != "calldate" && dc.ColumnName.ToLower() != "agent_id")
                    {
                        var bfield = new BoundField();
                        bfield.DataField = dc.ColumnName;
                        bfield.HeaderText = dc.ColumnName;
                        GVEmailInbox.Columns.Add(bfield);
                    }
                }
            }
            GVEmailInbox.DataSource = dtTemp;
            GVEmailInbox.DataBind();
        }
        else
        {
            // An empty result still renders one row: a blank row is bound, then its cells are
            // merged into one cell spanning every column. That blank row stays in dtTemp.
            dtTemp.Rows.Add(dtTemp.NewRow());
            GVEmailInbox.DataSource = dtTemp;
            GVEmailInbox.DataBind();
            int columnsCount = GVEmailInbox.Rows[0].Cells.Count;
            GVEmailInbox.Rows[0].Cells.Clear();
            GVEmailInbox.Rows[0].Cells.Add(new TableCell());
            GVEmailInbox.Rows[0].Cells[0].ColumnSpan = columnsCount;
            GVEmailInbox.Rows[0].Cells[0].Text = "Currently no new email found in inbox.";
        }

    }

    protected void Assigned_To_All_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList dds = (DropDownList)sender;
        // Only checked rows take the header choice; nothing is saved until btnUpdate_Click.
        foreach (GridViewRow row in GVEmailInbox.Rows)
        {
            DropDownList ddlSource = (DropDownList)row.FindControl("Assigned_To");
            CheckBox chkSelect = (CheckBox)row.FindControl("select");
            if (chkSelect.Checked)
            {
                ddlSource.SelectedValue = dds.SelectedValue;
            }
        }
    }

    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(SelectQuery))
        {
            BindDataGrid(SelectQuery + " ORDER BY " + OrderBy);
        }
    }

    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            // Walks dtTemp and reads the grid row at the same index, skipping rows with no
            // selection. A non-numeric ProcessId makes int.Parse throw into the catch. Any failure
            // stops the loop, and this code issues no rollback for rows already updated.
            for (int j = 0; j < dtTemp.Rows.Count; j++)
            {
                DropDownList dds = (DropDownList)GVEmailInbox.Rows[j].FindControl("Assigned_To");
                if (!string.IsNullOrEmpty(dds.SelectedValue))
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + int.Parse(Request.QueryString["ProcessId"]).ToString() + "_Mapping SET Agent_Id = '" + dds.SelectedValue.ToString().Replace("'", "''") + "' WHERE SrNo = " + dtTemp.Rows[j]["SrNo"].ToString());
                }
            }
            lblMessage.Text = "Updated successfully!!";
        }
        catch (Exception ex)
        {
            lblMessage.Text = "Error : " + ex.Message;
        }
    }

    protected void Select_All_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox chkSelectAll = (CheckBox)sender;
        // Rows without a select checkbox are skipped.
        foreach (GridViewRow row in GVEmailInbox.Rows)
        {
            CheckBox chkSelect = (CheckBox)row.FindControl("select");
            if (chkSelect != null)
            {
                chkSelect.Checked = chkSelectAll.Checked;
            }
        }
    }

    protected string getAllowFilterFields(string sPid)
    {
        // FOR XML PATH('') joins each Field_Name with Allow_Filter = 1 in Order_No order, each
        // prefixed by a comma. For example, fields Region and Score give ",Region,Score", which
        // appends directly after Agent_Id in the SELECT.
        string sSQL = "SELECT SUBSTRING((SELECT ',' + Field_Name FROM Process_Log WHERE pid = " + sPid + " AND Allow_Filter = 1 ORDER BY Order_No FOR XML PATH('')),1,200000) AS CSV";
        string sQuery = FunctionClassObj.ExecuteScalarString(sSQL);
        return sQuery;
    }
}
