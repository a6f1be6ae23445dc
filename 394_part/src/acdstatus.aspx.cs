/*
 * Shows live per-campaign agent and queue counts in a grid grouped under process headers. Each
 * request registers the grouping helper and then rebinds through BindData, postbacks included.
 * BindData stores the query result in dtTemp before binding, and the row-bound handler reads that
 * table by row index to blank out zero counts. On first load, a process flag in the database
 * decides whether the page closes itself instead of showing data.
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
using System.Data.SqlClient;
using System.Drawing;

public partial class ACDStatus : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Filled by BindData and read by GVACD_Status_RowDataBound, so it must be assigned before
    /// DataBind runs.
    /// </summary>
    DataTable dtTemp = new DataTable();
    DataTable dtTemp1 = new DataTable();
    DataTable dtTemp2 = new DataTable();
    DataTable dtACDName = new DataTable();
    string ACDCode = "";
    
    protected void Page_Load(object sender, EventArgs e)
    {
        lblMessage.Text = "";
        
        GridViewHelper helper = new GridViewHelper(this.GVACD_Status);
        
        // Registered on every request, postbacks included, so group headers are rebuilt on each
        // rebind.
        helper.RegisterGroup("Process_Name", true, true);
        helper.GroupHeader += new GroupEvent(helper_GroupHeader);

        if (!IsPostBack)
        {
            // ISNULL turns a missing flag into 'False', so the page closes unless the process sets
            // it; single quotes in the session pid are doubled.
            if (!Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT ISNULL(Allow_Agent_View_Queue_Status,'False') FROM Process WHERE Pid = '" + Convert.ToString(Session["pid"]).Replace("'", "''") + "'")))
            {
                // The return skips BindData, so no data is queried for a page that is closing.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
                return;
            }

            if (Request.QueryString["Process"] != null)
            {
                this.Title = Request.QueryString["Process"].ToString() + " : ACD Status";
            }
            
        }
        // Runs on every request, postbacks included, so each postback reloads fresh counts.
        BindData();
        
    }

    private string GetStatusQuery()
    {
        // Campaign ids are spliced in as a comma list from the session. Busy counts any state
        // outside idle, break, ringing and calls, so an agent ON HOLD counts in both HOLD and
        // busy. queue_time turns seconds since queue_wait into minutes, e.g. 90 seconds gives
        // 1.50.
        return "SELECT Extention_ACD.ACD_CODE ACDCode,Process_Name,Campaign_Name ACDName,Count(Agent_Name) Agents,SUM(CASE WHEN State = 'Idle' AND Crm_State = 'IDLE' THEN 1 ELSE 0 END) Idle,SUM(CASE WHEN CRM_State = 'Break' THEN 1 ELSE 0 END) [Break],SUM(CASE WHEN State = 'RINGING' OR State = 'RING' THEN 1 ELSE 0 END) ringing,SUM(CASE WHEN State = 'INCOMING' OR State = 'OUTGOING' THEN 1 ELSE 0 END) OnCall,SUM(CASE WHEN State = 'ON HOLD' THEN 1 ELSE 0 END) HOLD,SUM(CASE WHEN State != 'Idle' AND CRM_State != 'Break' AND State != 'RINGING' AND State != 'RING' AND State != 'INCOMING' AND State != 'OUTGOING' THEN 1 ELSE 0 END) busy,Pacing,SUM(CASE WHEN State = 'Idle' AND CRM_State = 'wrapup' THEN 1 ELSE 0 END) Wrapup,ISNULL(queue_call,0) queue,CONVERT(DECIMAL(5,2),ISNULL(DATEDIFF(SS,queue_wait,GETDATE())/60.00,0)) queue_time  FROM Admin_Extention_Master with (nolock) JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No  JOIN Campaign_Master with (nolock) ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id JOIN Process with (nolock) ON Process.Pid = Campaign_Master.Process_Id WHERE Agent_Name IS NOT NULL AND  Campaign_Master.Campaign_Id IN (" + Convert.ToString(Session["lstCamapignId"]) + ") GROUP BY Extention_ACD.ACD_Code,Process_Name,Campaign_Name,Pacing,queue_call,queue_wait order BY Extention_ACD.ACD_Code";
    }
    
    private void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        if (groupName == "Process_Name")
        {
            row.BackColor = System.Drawing.Color.FromArgb(60, 0, 9);
            row.Cells[0].ForeColor = Color.White;
            row.Cells[0].Font.Size = 12;
            row.Cells[0].Font.Name = "Verdana";
            // The timestamp uses hh, a 12-hour clock with no AM/PM marker.
            row.Cells[0].Text = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Process : " + row.Cells[0].Text + "<div style='float:right;margin-right:5px'>" + DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "</div>";
        }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }
    
    protected void GVACD_Status_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Grid row index is used directly as the dtTemp row index. Cells 2 to 10 line up with
            // the count columns. Column lookups such as "Ringing" still match the query's
            // "ringing" because DataTable falls back to a case-insensitive name match.
            if (dtTemp.Rows[e.Row.RowIndex]["Agents"].ToString().Trim() == "0")
                e.Row.Cells[2].Text = "";

            if (dtTemp.Rows[e.Row.RowIndex]["Idle"].ToString().Trim() == "0")
                e.Row.Cells[3].Text = "";
            if (dtTemp.Rows[e.Row.RowIndex]["Break"].ToString().Trim() == "0")
                e.Row.Cells[4].Text = "";
            if (dtTemp.Rows[e.Row.RowIndex]["Ringing"].ToString().Trim() == "0")
                e.Row.Cells[5].Text = "";
            if (dtTemp.Rows[e.Row.RowIndex]["OnCall"].ToString().Trim() == "0")
                e.Row.Cells[6].Text = "";
            if (dtTemp.Rows[e.Row.RowIndex]["Busy"].ToString().Trim() == "0")
                e.Row.Cells[7].Text = "";
            if (dtTemp.Rows[e.Row.RowIndex]["wrapup"].ToString().Trim() == "0")
                e.Row.Cells[8].Text = "";
            if (dtTemp.Rows[e.Row.RowIndex]["Queue"].ToString().Trim() == "0")
                e.Row.Cells[9].Text = "";
            // Compared as a number because the decimal value renders as "0.00", which the string
            // test would miss.
            if (FunctionClassObj.StringToDecimal(dtTemp.Rows[e.Row.RowIndex]["Queue_Time"].ToString().Trim()) == 0)
                e.Row.Cells[10].Text = "";
        }
    }
    protected void GVACD_Status_Sorting(object sender, GridViewSortEventArgs e)
    {
        // The sort expression is kept in the session, then the grid is rebound.
        Session["OrderBy"] = e.SortExpression;
        BindData();
    }

    public void BindData()
    {
        try
        {
            dtTemp = FunctionClassObj.GetData(GetStatusQuery());
            if (dtTemp.Rows.Count > 0)
            {
                GVACD_Status.DataSource = dtTemp;
                GVACD_Status.DataBind();
            }
            else
            {
                // The grid is not bound on this request, so no rows are shown beside the message.
                lblMessage.Text = "No ACD Found!!";
            }
        }
        catch (Exception ex)
        {
            // Any failure in querying or binding is reported in the label instead of raising an
            // error page.
            lblMessage.Text = ex.Message;
        }
    }
}
