/*
 * Shows a grid of agent counts by state for each ACD of the campaigns held in the session, grouped
 * under process header rows, with queue counts and waiting minutes merged in. Page_Load first
 * checks that the session's process lets agents view queue status and sends the user to the login
 * page if not. On first load it also stores the query texts and the campaign ACD list. BindData
 * runs on every request: it fetches agent counts and per-ACD queue totals, copies the queue
 * figures into matching rows, sorts when a sort was chosen, and binds. RowDataBound then blanks
 * zero cells by reading the same table, so the grid must be bound straight from it.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
public partial class AgentACDStatus : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the rows bound to the grid; RowDataBound reads it by row index, so it must stay the
    /// grid's data source.
    /// </summary>
    DataTable dtTemp = new DataTable();//For Reference
    DataTable dtTemp1 = new DataTable();//For Reference
    DataTable dtTemp2 = new DataTable();//For Reference
    DataTable dtACDName = new DataTable();//For Reference
    /// <summary>
    /// Built as a comma-led list of quoted codes, e.g. codes 101 and 102 give ,"101","102".
    /// </summary>
    string ACDCode = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        // ISNULL turns a missing flag into 'False', so a process without the setting is refused.
        if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Allow_Agent_View_Queue_Status,'False') FROM Process WHERE Pid = '" + Convert.ToString(Session["pid"]) + "'")))
        {
            // The return stops the rest of the page from running for a refused user.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            Response.Redirect("Login.aspx");
            return;
        }
        lblMessage.Text = "";
        // Grouping is set up on every request, postbacks included, so it is in place before
        // BindData binds.
        GridViewHelper helper = new GridViewHelper(this.GVACD_Status);
        helper.RegisterGroup("Process_Name", true, true);
        helper.GroupHeader += new GroupEvent(helper_GroupHeader);
        if (!IsPostBack)
        {
            if (Request.QueryString["Process"] != null)
            {
                this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : ACD Status";
            }
            this.sqlQuery1.Value = BuildAgentStatusQuery();
            this.Session["dtACDName"] = this.dtACDName = FunctionClassObj.GetData("SELECT ACD_Code,Process_Name,Campaign_Name FROM Campaign_Master JOIN Process "
                                                                             +"ON Campaign_Master.Process_Id = Process.Pid WHERE Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ") "
                                                                             + "ORDER BY ACD_Code");
            for (int i = 0; i <dtACDName.Rows.Count; i++)
            {
                // Each code is added with its own leading comma, so the list starts with a comma.
                ACDCode += ",\"" + dtACDName.Rows[i]["ACD_Code"].ToString() + "\"";
            }
            this.sqlQuery.Value = BuildQueueQuery();
                
        }
        BindData();
    }
    private string BuildAgentStatusQuery()
    {
        // An agent on hold meets both the HOLD test and the busy test, so it is counted in both
        // columns; queue and Queue_Time are zero placeholders that BindData fills.
        return "SELECT Extention_ACD.ACD_CODE ACDCode,Process_Name,Campaign_Name ACDName,Count(Agent_Name) Agents,"
             + "SUM(CASE WHEN State = 'Idle' AND Crm_State = 'IDLE' THEN 1 ELSE 0 END) Idle,SUM(CASE WHEN CRM_State = 'Break' THEN 1 ELSE 0 END) [Break],"
             + "SUM(CASE WHEN State = 'RINGING' OR State = 'RING' THEN 1 ELSE 0 END) ringing,"
             + "SUM(CASE WHEN State = 'INCOMING' OR State = 'OUTGOING' THEN 1 ELSE 0 END) OnCall,"
             + "SUM(CASE WHEN State = 'ON HOLD' THEN 1 ELSE 0 END) HOLD,"
             + "SUM(CASE WHEN State != 'Idle' AND CRM_State != 'Break' AND State != 'RINGING' AND State != 'RING' AND State != 'INCOMING' AND State != 'OUTGOING' THEN 1 ELSE 0 END) busy,"
             + "0 queue,0.00 Queue_Time FROM Admin_Extention_Master "
             + "JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No  "
             + "JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id "
             + "JOIN Process ON Process.Pid = Campaign_Master.Process_Id "
             + "WHERE Agent_Name IS NOT NULL AND  Campaign_Master.Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ") "
             + "GROUP BY Extention_ACD.ACD_Code,Process_Name,Campaign_Name ";
    }
    private string BuildQueueQuery()
    {
        // Each queued trunk adds its wait in minutes, e.g. waits of 90 and 30 seconds give 1.50 +
        // 0.50 = 2.00; BindData appends the GROUP BY, since this text has none.
        return "SELECT ACD_Code ACDCode,SUM(CONVERT(SMALLINT,queue))queue,"
            + "CONVERT(DECIMAL(6,2),ISNULL(SUM(DATEDIFF(SS,CASE WHEN queue=1 AND ACD_TIME IS NOT NULL THEN ACD_TIME ELSE NULL END,GETDATE())/60.00),0)) queue_t "
            + "FROM TRUNK_STATUS WHERE ACD_CODE !='' AND Campaign_Id IN(" + Convert.ToString(Session["lstCamapignId"]) + ")";
    }
    void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        if (groupName == "Process_Name")
        {
            row.BackColor = Color.FromArgb(60,0,9);
            row.Cells[0].ForeColor = Color.White;
            row.Cells[0].Font.Size = 12;
            row.Cells[0].Font.Name = "Verdana";
            row.Cells[0].Text = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Process : " + row.Cells[0].Text;
        }
    }

    /// <summary>
    /// Page_Load rebinds on every postback, including any this tick raises, so nothing more is
    /// needed here.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }
    protected void GVACD_Status_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Cells 2 to 9 must line up with these columns; a count of zero is shown as an empty
            // cell.
            if (dtTemp.Rows[e.Row.RowIndex]["Agents"].ToString().Trim() == "0")
            {
                e.Row.Cells[2].Text = "";
            }
            if (dtTemp.Rows[e.Row.RowIndex]["Idle"].ToString().Trim() == "0")
            {
                e.Row.Cells[3].Text = "";
            }
            if (dtTemp.Rows[e.Row.RowIndex]["Break"].ToString().Trim() == "0")
            {
                e.Row.Cells[4].Text = "";
            }
            if (dtTemp.Rows[e.Row.RowIndex]["Ringing"].ToString().Trim() == "0")
            {
                e.Row.Cells[5].Text = "";
            }
            if (dtTemp.Rows[e.Row.RowIndex]["OnCall"].ToString().Trim() == "0")
            {
                e.Row.Cells[6].Text = "";
            }
            if (dtTemp.Rows[e.Row.RowIndex]["Busy"].ToString().Trim() == "0")
            {
                e.Row.Cells[7].Text = "";
            }
            if (dtTemp.Rows[e.Row.RowIndex]["Queue"].ToString().Trim() == "0")
            {
                e.Row.Cells[8].Text = "";
            }
            // Queue time can come back as 0.00, so it is compared as a number rather than as text.
            if (FunctionClassObj.StringToDecimal(dtTemp.Rows[e.Row.RowIndex]["Queue_Time"].ToString().Trim()) == 0)
            {
                e.Row.Cells[9].Text = "";
            }
        }
    }
    protected void GVACD_Status_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Kept in ViewState so the chosen sort survives later postbacks and refreshes.
        this.ViewState["OrderBy"] = e.SortExpression;
        BindData();
    }
    public void BindData()
    {
        try
        {
            dtTemp = FunctionClassObj.GetData(BuildAgentStatusQuery());
            this.dtTemp1 = FunctionClassObj.GetData(BuildQueueQuery() + " GROUP BY ACD_Code ORDER BY ACD_Code ");
            if (dtTemp.Rows.Count > 0)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // Queue rows are grouped by ACD code, so at most one row is expected and only
                    // the first is used; ACDs with no queue row keep their zeros.
                    dtTemp2 = FunctionClassObj.FilterRecords(dtTemp1, "ACDCode=" + dtTemp.Rows[i]["ACDCode"].ToString());
                    if (dtTemp2.Rows.Count > 0)
                    {
                        dtTemp.Rows[i]["queue"] = dtTemp2.Rows[0]["queue"].ToString();
                        // Commits each copied value before the next edit.
                        dtTemp.AcceptChanges();
						dtTemp.Rows[i]["queue_time"] = dtTemp2.Rows[0]["queue_t"].ToString();
                        dtTemp.AcceptChanges();
                    }
                }
                if (this.ViewState["OrderBy"] != null) // by process first, as the grid groups its rows by it
                    dtTemp = FunctionClassObj.SortDataTable(dtTemp, "Process_Name," + Convert.ToString(this.ViewState["OrderBy"]));
                GVACD_Status.DataSource = dtTemp;
                GVACD_Status.DataBind();
            }
            else
            {
                // With no rows the grid is not rebound and only this message is shown.
                lblMessage.Text = "No ACD Found!!";
            }
        }
        catch (Exception ex)
        {
            // Any error from the queries or binding is shown in the label instead of the grid.
            lblMessage.Text = ex.Message;
        }
    }
}
