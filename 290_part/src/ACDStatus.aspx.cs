/*
 * Shows a live ACD status page for the campaigns listed in Session["CampaignId"]. On the first
 * load it builds two SQL templates and keeps them in ViewState: one counts agent states per ACD,
 * and one gives call statistics per ACD from CDR. Every request, including sort postbacks, then
 * calls BindData to rebuild three grids from those templates. Each query runs against webcrm and
 * against webcrm_new, with the results joined by UNION ALL. The agent table dtTemp is shared
 * state: it must be filled before the main grid binds, because RowDataBound reads it row by row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;

public partial class ACDStatus : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Filled by BindData and also used as the grid's data source, so grid row i and table row i
    /// refer to the same record.
    /// </summary>
    DataTable dtTemp = new DataTable();
    DataTable dtTemp1 = new DataTable();
    DataTable dtTemp2 = new DataTable();
    DataTable dtACDName = new DataTable();
    /// <summary>
    /// Holds the ACD codes from dtTemp, each quoted and all joined so they fit inside an IN('...')
    /// list.
    /// </summary>
    String ACDCode = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request so an earlier error or "No ACD Found!!" message does not stay
        // on screen.
        lblMessage.Text = "";
        // The grouping helper is registered on every request, before BindData, so rows are grouped
        // under Process_Name headers that helper_GroupHeader styles.
        GridViewHelper helper = new GridViewHelper(this.GVACD_Status);
        helper.RegisterGroup("Process_Name", true, true);
        helper.GroupHeader += new GroupEvent(helper_GroupHeader);
        if (!IsPostBack)
        {
            if (Request.QueryString["Process"] != null)
            {
                Title = Server.HtmlEncode(Request.QueryString["Process"].ToString()) + " : ACD Status";
            }
            // ConnectPer is OutCall*100/CallDialed, using integer division. For example, 40
            // dialled calls with 10 where Call_Type <> -1 gives 25. NULLIF turns a zero
            // denominator into NULL, so the result is NULL instead of a divide error. ChannelReq
            // starts at 0 and is filled in BindData. WHERE 1=1 lets later conditions be appended
            // without a WHERE check.
            sqlQuery2.Value = @"SELECT ACD_Code,ISNULL(SUM(CASE WHEN out_in = 'in' AND ACD_CODE!='' AND Acd_Time IS NOT NULL THEN 1 ELSE 0 END),0) Call_Offred,
                        ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NOT NULL AND out_in = 'in' THEN 1 ELSE 0 END), 0) Call_Ansd_in, 
                         ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NULL AND out_in = 'in' THEN 1 ELSE 0 END), 0) Call_Abnd,
                         ISNULL(SUM(CASE WHEN Out_In = 'Out' THEN 1 ELSE 0 END), 0) CallDialed,
                         ISNULL(SUM(CASE WHEN Out_In = 'Out' AND Call_Type <> -1 THEN 1 ELSE 0 END), 0) OutCall,
                         ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NOT NULL AND out_in = 'out' THEN 1 ELSE 0 END), 0) Call_Ansd_out, 
                         ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NULL AND out_in = 'out' THEN 1 ELSE 0 END), 0) Call_drop_out, (ISNULL(SUM(CASE WHEN Out_In = 'Out' AND Call_Type <> -1 THEN 1 ELSE 0 END), 0) * 100) / NULLIF((ISNULL(SUM(CASE WHEN Out_In = 'Out' THEN 1 ELSE 0 END), 0)), 0)  ConnectPer,
						 (ISNULL(SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NULL AND out_in = 'out' THEN 1 ELSE 0 END), 0) * 100) / NULLIF((ISNULL(SUM(CASE WHEN Out_In = 'Out' AND Call_Type <> -1 THEN 1 ELSE 0 END), 0)), 0) CallDropPer, 0 ChannelReq
                         FROM webcrm.dbo.CDR WHERE 1=1 ";
            if (Session["StartDate"] != null && !String.IsNullOrEmpty(Session["StartDate"].ToString()))
            {
                // The session date condition names Last_Call_Time, so the column is renamed to
                // match Start_Time in CDR.
                sqlQuery2.Value += Session["StartDate"].ToString().Replace("Last_Call_Time", "Start_Time");
            }
            if (Session["EndDate"] != null && !String.IsNullOrEmpty(Session["EndDate"].ToString()))
            {
                sqlQuery2.Value += Session["EndDate"].ToString().Replace("Last_Call_Time", "Start_Time");
            }
            // Saved so that postbacks reuse the same statement; BindData reads it only from
            // ViewState.
            ViewState["sqlQuery2"] = sqlQuery2.Value;


            // Makes one row per ACD code, process, campaign, pacing and queue. The Campaign_Id IN
            // list takes the session value as a comma-separated list. queue_time is the minutes
            // since queue_wait, rounded to two decimals; for example, 150 seconds gives 2.50.
            sqlQuery1.Value = "SELECT Extention_ACD.ACD_CODE ACDCode,Process_Name,Campaign_Name ACDName,Count(Agent_Name) Agents,SUM(CASE WHEN State = 'Idle' AND Crm_State = 'IDLE' THEN 1 ELSE 0 END) Idle,SUM(CASE WHEN CRM_State = 'Break' THEN 1 ELSE 0 END) [Break],SUM(CASE WHEN State = 'RINGING' OR State = 'RING' THEN 1 ELSE 0 END) ringing,SUM(CASE WHEN State = 'INCOMING' OR State = 'OUTGOING' THEN 1 ELSE 0 END) OnCall,SUM(CASE WHEN State = 'ON HOLD' THEN 1 ELSE 0 END) HOLD,SUM(CASE WHEN State != 'Idle' AND CRM_State != 'Break' AND State != 'RINGING' AND State != 'RING' AND State != 'INCOMING' AND State != 'OUTGOING' THEN 1 ELSE 0 END) busy,Pacing,SUM(CASE WHEN State = 'Idle' AND CRM_State = 'wrapup' THEN 1 ELSE 0 END) Wrapup,ISNULL(queue_call,0) queue,CONVERT(DECIMAL(5,2),ISNULL(DATEDIFF(SS,queue_wait,GETDATE())/60.00,0)) queue_time  FROM webcrm.dbo.Admin_Extention_Master JOIN webcrm.dbo.Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No  JOIN webcrm.dbo.Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id JOIN webcrm.dbo.Process ON Process.Pid = Campaign_Master.Process_Id WHERE Agent_Name IS NOT NULL AND  Campaign_Master.Campaign_Id IN (" + Convert.ToString(Session["CampaignId"]) + ") GROUP BY Extention_ACD.ACD_Code,Process_Name,Campaign_Name,Pacing,queue_call,queue_wait ";
            ViewState["sqlQuery1"] = sqlQuery1.Value;
        }
        // Runs on both the first load and postbacks, so each request reloads the data.
        BindData();
    }
    private void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        // Only header rows for the Process_Name group are restyled, and the group value gets a
        // "Process : " prefix.
        if (groupName == "Process_Name")
        {
            row.BackColor = Color.FromArgb(60, 0, 9);
            row.Cells[0].ForeColor = Color.White;
            row.Cells[0].Font.Size = 12;
            row.Cells[0].Font.Name = "Verdana";
            row.Cells[0].Text = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" + "Process : " + row.Cells[0].Text;
        }
    }
    /// <summary>
    /// The handler does nothing itself; the refresh comes from Page_Load calling BindData during
    /// the postback.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }
    protected void GVACD_Status_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Cells 2 to 10 are matched to the columns named here, so changing the grid's column
            // order needs the same change in this method. A count of zero is shown as an empty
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
            if (dtTemp.Rows[e.Row.RowIndex]["wrapup"].ToString().Trim() == "0")
            {
                e.Row.Cells[8].Text = "";
            }
            if (dtTemp.Rows[e.Row.RowIndex]["Queue"].ToString().Trim() == "0")
            {
                e.Row.Cells[9].Text = "";
            }
            // Queue_Time is a decimal such as "0.00", so it is compared as a number rather than
            // against the text "0".
            if (FunctionClassObj.StringToDecimal(dtTemp.Rows[e.Row.RowIndex]["Queue_Time"].ToString().Trim()) == 0)
            {
                e.Row.Cells[10].Text = "";
            }

        }
    }

    protected void GVACD_Status_Sorting(object sender, GridViewSortEventArgs e)
    {
        Session["OrderBy"] = e.SortExpression;
        // Rebuilds all grids from the stored templates.
        BindData();
    }
    public void BindData()
    {
        try
        {
            string sqlQuery1Value = "";
            sqlQuery1Value = Convert.ToString(ViewState["sqlQuery1"]);
            // Replace changes every "webcrm" in the statement, so the second half reads the same
            // tables from webcrm_new. The ORDER BY sorts the combined result.
            sqlQuery1Value = sqlQuery1Value + " UNION ALL " + sqlQuery1Value.Replace("webcrm", "webcrm_new") + " ORDER BY Acdcode";
            dtTemp = FunctionClassObj.GetData(sqlQuery1Value);
            // With no agent rows, the trunk and call-analysis grids are not rebound, and only the
            // message appears.
            if (dtTemp.Rows.Count > 0)
            {
                GVACD_Status.DataSource = dtTemp;
                GVACD_Status.DataBind();
                // Counts trunk channels per ACD by status for the same campaigns, from both
                // databases.
                string trunkquery = "select acd_code[ACD],SUM(CASE WHEN status = 'INCOMING' THEN 1 ELSE 0 END)INCOMING,SUM(CASE WHEN status = 'OUTGOING' THEN 1 ELSE 0 END)OUTGOING,SUM(CASE WHEN status IN('RINGING', 'RING') THEN 1 ELSE 0 END)RINGING,SUM(CASE WHEN status = 'DIALING' THEN 1 ELSE 0 END)DIALING,COUNT(Status) Total from webcrm.dbo.Trunk_Status where campaign_id IN (" + Convert.ToString(Session["CampaignId"]) + ")  group by acd_code";
                trunkquery = trunkquery + " UNION ALL " + trunkquery.Replace("webcrm", "webcrm_new");
                DataTable dtTem3 = FunctionClassObj.GetData(trunkquery);
                gvTrunckStatus.DataSource = dtTem3;
                gvTrunckStatus.DataBind();
                // Single quotes are doubled and codes joined with "','". For example, A1 and B'2
                // become A1','B''2, which the next line turns into IN('A1','B''2'). Aggregate
                // needs at least one row, and the Count check above ensures that.
                ACDCode = dtTemp.AsEnumerable().Select(row => row["ACDCode"].ToString().Replace("'", "''")).Aggregate((s1, s2) => s1 + "','" + s2);
                string sqlQuery2Value = Convert.ToString(ViewState["sqlQuery2"]) + " AND ACD_Code IN('" + ACDCode + "') group by ACD_Code";
                // Each half is grouped separately, so an ACD code found in both databases produces
                // two rows.
                sqlQuery2Value = sqlQuery2Value + " UNION ALL " + sqlQuery2Value.Replace("webcrm", "webcrm_new") + " order by ACD_Code";
                DataTable dtTemp6 = FunctionClassObj.GetData(sqlQuery2Value);
                if (dtTemp6.Rows.Count > 0)
                {
                    for (int i = 0; i < dtTemp6.Rows.Count; i++)
                    {
                        // Only a positive connect percentage is used, which keeps the division
                        // below from dividing by zero.
                        if (FunctionClassObj.StringToInt(dtTemp6.Rows[i]["ConnectPer"].ToString()) > 0)
                        {
                            string acd = dtTemp6.Rows[i]["ACD_Code"].ToString().Trim();
                            // Free agents are Agents minus Wrapup, summed over every dtTemp row
                            // whose trimmed code matches, ignoring case and covering both
                            // databases.
                            int freeAgents = dtTemp.AsEnumerable().Where(r => string.Equals(r["ACDCode"].ToString().Trim(), acd, StringComparison.OrdinalIgnoreCase))
                                .Sum(r => FunctionClassObj.StringToInt(r["Agents"].ToString()) - FunctionClassObj.StringToInt(r["Wrapup"].ToString()));
                            // For example, 12 agents with 2 in wrap-up gives 10 free agents; at
                            // ConnectPer 25 that is 10*100/25 = 40 channels. Integer division
                            // drops any fraction.
                            dtTemp6.Rows[i]["ChannelReq"] = freeAgents * 100 / FunctionClassObj.StringToInt(dtTemp6.Rows[i]["ConnectPer"].ToString());
                        }
                    }
                }
                gvcallana.DataSource = dtTemp6;
                gvcallana.DataBind();
            }
            else
            {
                lblMessage.Text = "No ACD Found!!";
            }
        }
        catch (Exception ex)
        {
            // Any error from the queries or binding is shown in the label instead of being raised.
            lblMessage.Text = ex.Message;
        }
    }
}
