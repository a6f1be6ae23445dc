/*
 * Renders a campaign dashboard page with three charts (disposition counts, agent states and calls
 * per hour) plus queue and call-summary labels. On the first request it builds each SQL query from
 * the CampaignId and ProcessId query-string values, keeps it in a field's Value and in ViewState,
 * and draws the charts. Later Timer1 postbacks call the same three chart methods, which read the
 * stored queries back from ViewState instead of rebuilding them. Each query is built before the
 * method that reads it, and getPerformanceChart needs both the performance and queue queries. If
 * either id fails to parse, the browser window is told to close.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;
using System.Data.SqlClient;

public partial class Admin_CampaignDashBoard :System.Web.UI.Page
{
   
    /// <summary>
    /// Shared helper that every query, conversion and data fetch on this page goes through.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    
    protected void Page_Load(object sender, EventArgs e)
     {
        int campaignId, processId;
        // Both ids must parse as integers; otherwise the else branch closes the window and nothing
        // is queried or drawn.
        if (int.TryParse(Request.QueryString["CampaignId"], out campaignId) && int.TryParse(Request.QueryString["ProcessId"], out processId))
        {
            // Queries are built only on the first request, so timer postbacks reuse the text saved
            // in ViewState, including the month start it held then.
            if (!IsPostBack)
            {
               // The stored interval is in seconds and is scaled to milliseconds, with 5 seconds
               // used when it is null or not positive; a stored 10 gives 10000.
               Timer1.Interval = FunctionClassObj.ExecuteScalar("SELECT CASE WHEN ISNULL(Campaign_Dashboard_Refresh_Interval,0)>0 THEN  Campaign_Dashboard_Refresh_Interval*1000 ELSE 5*1000 END FROM Process WHERE Pid=" + processId.ToString());

                // Mapping rows sit in a separate table per process, named
                // Campaign_<processId>_Mapping, and only calls whose Last_Call_Time falls from the
                // first of the current month onward are counted.
                SQLQueryDispositionStatus.Value = "SELECT Disposition,Count(Disposition) DispositionCount FROM Campaign_" + processId.ToString() + "_Mapping " +
                                                  "JOIN Campaign_Master ON Campaign_" + processId.ToString() + "_Mapping.Campaign_Id = Campaign_Master.Campaign_Id " +
                                                  "JOIN Process ON Campaign_Master.Process_Id = Process.Pid " +
                                                  "WHERE Disposition IS NOT NULL AND Disposition <> '' " +
                                                  "AND Last_Call_Time >= '" + DateTime.Today.ToString("MM/01/yyyy") + " 00:00' " +
                                                  "AND Campaign_" + processId.ToString() + "_Mapping.Campaign_Id = " + campaignId.ToString() + " " +
                                                  "GROUP BY Disposition ORDER BY Disposition ";
                ViewState["SQLQueryDispositionStatus"] = SQLQueryDispositionStatus.Value;

                // Must run after the ViewState entry above is set, because the method reads its
                // query from ViewState.
                getDispositionChart();
                // An agent counts under its CRM_State only when the extension's ACD code equals
                // ACD_Code_Ext; any other agent is counted as 'Idle'.
                SQLQueryAgentStatus.Value = "SELECT State,COUNT(State) StateCount " +
                                            "FROM (SELECT CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN CRM_State ELSE 'Idle' END State " +
                                            " FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No " +
                                            " JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id JOIN Process ON Process.Pid = Campaign_Master.Process_Id " +
                                            " WHERE Crm_State IS NOT NULL AND Agent_Name IS NOT NULL " +
                                            " AND Campaign_Master.Campaign_Id  = " + campaignId.ToString() + " )as t1 group by State";
                ViewState["SQLQueryAgentStatus"] = SQLQueryAgentStatus.Value;
                getAgentChart();
                // Hours is integer division of minutes since midnight by 60, so a call starting at
                // 14:45 gives (840 + 45) / 60 = 14.
                SQLQueryPerformance.Value = "SELECT ((DATEPART(HH,start_Time) * 60) + DATEPART(MI,start_Time))/60 Hours,"+ 
                                            "SUM(CASE WHEN CDR.out_in = 'In' THEN 1 ELSE 0 END) Incoming," +
                                            "SUM(CASE WHEN CDR.out_in = 'Out' THEN 1 ELSE 0 END) Outgoing, "+
                                            "SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NOT NULL AND out_in != 'acd' THEN 1 ELSE 0 END) [Call Answered] ," +
                                            "SUM(CASE WHEN Acd_Time IS NOT NULL and agent_time IS NULL AND out_in != 'acd' THEN 1 ELSE 0 END) [Call Abandan] "+
                                            "FROM CDR JOIN Campaign_Master ON CDR.Acd_Code = Campaign_Master.Acd_Code WHERE Start_Time >= '" + DateTime.Today.ToString("MM/01/yyyy") + " 00:00' AND Campaign_Master.Campaign_Id  = " + campaignId.ToString() + 
                                            "GROUP BY ((DATEPART(HH,start_Time) * 60) + DATEPART(MI,start_Time))/60 ORDER BY 1";
                ViewState["SQLQueryPerformance"] = SQLQueryPerformance.Value;
                // The inner scalar query returns the campaign's ACD code wrapped in double quotes,
                // which becomes the string literal in this xBase-style query; DELETED() = .f.
                // keeps only records not marked deleted.
                SQLQueryQueue.Value = "SELECT queue,queue_t FROM AMS_ACD WHERE ACD_Code =  " + FunctionClassObj.ExecuteScalarString("SELECT '\"' + Convert(Varchar,ACD_Code) + '\"'  FROM Campaign_Master WHERE Campaign_Id =" + campaignId.ToString()) + " AND DELETED() = .f. ";
                ViewState["SQLQueryQueue"] = SQLQueryQueue.Value;
                // Runs last because it reads both the performance and queue queries from
                // ViewState.
                getPerformanceChart();
            }
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
        }
    }

    /// <summary>
    /// Draws the disposition pie from the query in ViewState, labelling each slice with its name
    /// and count.
    /// </summary>
    protected void getDispositionChart()
    {
        DataTable dt = new DataTable();
        dt = FunctionClassObj.GetData(Convert.ToString(ViewState["SQLQueryDispositionStatus"]));
        
        // With no rows the chart would have no point to draw, so one row with a blank label and a
        // count of 0 is added; columns are set by position, Disposition first and DispositionCount
        // second.
        if (dt.Rows.Count == 0)
        {
            DataRow dr = dt.NewRow();
            dr[0] = " ";
            dr[1] = 0;
            dt.Rows.Add(dr);
        }
        chartDispositionStatus.ChartAreas[0].Area3DStyle.Enable3D = true;
        chartDispositionStatus.ChartAreas[0].Area3DStyle.Inclination = 50;
        // Using Disposition as the X field, the remaining DispositionCount column becomes
        // Series[0], with one point per row in table order.
        chartDispositionStatus.DataBindTable(dt.DefaultView, "Disposition");
        ((Legend)chartDispositionStatus.Legends["Legend1"]).DockedToChartArea = "NotSet";

        chartDispositionStatus.Series[0].ChartTypeName = "Pie";
        // Points and dt.Rows share an index because binding creates one point per row in order.
        for (int count = 0; count < chartDispositionStatus.Series[0].Points.Count; count++)
        {
            chartDispositionStatus.Series[0].Points[count].Label = dt.Rows[count]["Disposition"].ToString() + " (" + dt.Rows[count]["DispositionCount"].ToString() + ")";
            chartDispositionStatus.Series[0].Points[count].ToolTip = dt.Rows[count]["Disposition"].ToString() + " - " + dt.Rows[count]["DispositionCount"].ToString();
        }
        
    }
  
    /// <summary>
    /// Draws the agent-state pie and colours each slice from keywords in its state name.
    /// </summary>
    protected void getAgentChart()
    {
        DataTable dt = new DataTable();
        dt = FunctionClassObj.GetData(Convert.ToString(ViewState["SQLQueryAgentStatus"]));

        // A placeholder count of 1 (not 0) makes the single message slice fill the pie when no
        // agent rows come back.
        if (dt.Rows.Count == 0)
        {
            DataRow dr = dt.NewRow();
            dr[0] = "Currently no agent login found.";
            dr[1] = 1;
            dt.Rows.Add(dr);
            
        }
        chartAgentStatus.ChartAreas[0].Area3DStyle.Enable3D = true;
        chartAgentStatus.ChartAreas[0].Area3DStyle.Inclination = 50;
        chartAgentStatus.DataBindTable(dt.DefaultView, "State");
        chartAgentStatus.Series[0].ChartTypeName = "Pie";
        for (int count = 0; count < chartAgentStatus.Series[0].Points.Count; count++)
        {
            chartAgentStatus.Series[0].Points[count].Label = dt.Rows[count]["State"].ToString() ;
            chartAgentStatus.Series[0].Points[count].ToolTip = dt.Rows[count]["State"].ToString() + " - " + dt.Rows[count]["StateCount"].ToString();
           
            // Matching is a case-insensitive substring test and the first match wins, so the order
            // of these tests decides the colour; for example a "Break" state gets YellowGreen and
            // any unmatched state gets White.
            if (chartAgentStatus.Series[0].Points[count].AxisLabel.ToUpper().Contains("IDLE"))
            {
                chartAgentStatus.Series[0].Points[count].Color = System.Drawing.Color.ForestGreen;
            }
            else if (chartAgentStatus.Series[0].Points[count].AxisLabel.ToUpper().Contains("RINGING"))
            {
                chartAgentStatus.Series[0].Points[count].Color = System.Drawing.Color.OrangeRed;
            }
            else if (chartAgentStatus.Series[0].Points[count].AxisLabel.ToUpper().Contains("RING"))
            {
                chartAgentStatus.Series[0].Points[count].Color = System.Drawing.Color.OrangeRed;
            }
            else if (chartAgentStatus.Series[0].Points[count].AxisLabel.ToUpper().Contains("INCOMING"))
            {
                chartAgentStatus.Series[0].Points[count].Color = System.Drawing.Color.Wheat;
            }
            else if (chartAgentStatus.Series[0].Points[count].AxisLabel.ToUpper().Contains("OUTGOING"))
            {
                chartAgentStatus.Series[0].Points[count].Color = System.Drawing.Color.Goldenrod;
            }
            else if (chartAgentStatus.Series[0].Points[count].AxisLabel.ToUpper().Contains("MANUAL"))
            {
                chartAgentStatus.Series[0].Points[count].Color = System.Drawing.Color.Crimson;
            }
            else if (chartAgentStatus.Series[0].Points[count].AxisLabel.ToUpper().Contains("BREAK"))
            {
                chartAgentStatus.Series[0].Points[count].Color = System.Drawing.Color.YellowGreen;
            }
            else
            {
                chartAgentStatus.Series[0].Points[count].Color = System.Drawing.Color.White;
            }
           
        }
    }

    /// <summary>
    /// Plots hourly call counts as lines, then fills the monthly summary labels and the queue
    /// labels.
    /// </summary>
    protected void getPerformanceChart()
    {
        DataTable dt = new DataTable();
        dt = FunctionClassObj.GetData(Convert.ToString(ViewState["SQLQueryPerformance"]));

        chartPerformanceReport.ChartAreas[0].Area3DStyle.Inclination = 0;
        // With Hours as the X field, each other column (Incoming, Outgoing, Call Answered, Call
        // Abandan) becomes its own series, so a series name is its column name.
        chartPerformanceReport.DataBindTable(dt.DefaultView, "Hours");
        chartPerformanceReport.ChartAreas[0].AxisX.Title = "Hour of the day";
        chartPerformanceReport.ChartAreas[0].AxisY.Title = "No. of calls";
        //Bind tooltip with series name
        foreach (Series series in chartPerformanceReport.Series)
        {
            // A failure setting the chart type is swallowed, so the series keeps its current type
            // and the loop goes on.
            try
            {
                series.ChartTypeName = "Line";
            }
            catch {}
            series.ToolTip = series.Name;            
        }
        int campaignId;
        // Read again here because this method also runs on timer postbacks; a failed parse leaves
        // campaignId at 0.
        int.TryParse(Request.QueryString["CampaignId"], out campaignId);
        // The stored procedure receives a filter string; the doubled single quotes put a quoted
        // month-start date inside that string literal.
        dt = FunctionClassObj.GetData("getACDReport ' AND Campaign_Id=" + campaignId.ToString() + " AND Start_Time >= ''" + DateTime.Today.ToString("MM/01/yyyy") + " 00:00'''");
        if (dt.Rows.Count > 0)
        {
            // Only the first result row is read.
            lblCallOffered.Text = dt.Rows[0]["Call_Offred"].ToString();
            lblOutgoing.Text = dt.Rows[0]["Outgoing"].ToString();
            lblCallAnswered.Text = dt.Rows[0]["Call_Ansd"].ToString();
            lblCallAbandan.Text = dt.Rows[0]["Call_Abnd"].ToString();
            lblRingTime.Text =  FunctionClassObj.SecToHHMMSS(dt.Rows[0]["Ring_Time"].ToString());
            lblWaitBeroreRing.Text = FunctionClassObj.SecToHHMMSS(dt.Rows[0]["Wait_Before_Ring"].ToString());
            lblWaitBeforeAnswer.Text =  FunctionClassObj.SecToHHMMSS(dt.Rows[0]["Wait_Before_Ans"].ToString());
            lblAvgrageTalkTime.Text = FunctionClassObj.SecToHHMMSS(dt.Rows[0]["Avg_Talk_Time"].ToString());
            lblAvgNoOfAgents.Text = dt.Rows[0]["Avg_No_Of_Agent"].ToString();
            
        }
        else
        {
             lblCallOffered.Text  = lblCallAnswered.Text  = lblCallAbandan.Text  = lblRingTime.Text  = lblWaitBeroreRing.Text  = lblWaitBeforeAnswer.Text  = lblAvgrageTalkTime.Text =  lblAvgNoOfAgents.Text = "0";
        }
        
        try
        {

            // Queue figures come through ODBCGetData, not GetData, and any exception is written
            // into the response rather than ending the request.
            dt = FunctionClassObj.ODBCGetData(Convert.ToString(ViewState["SQLQueryQueue"]));
            // With no rows the labels keep their earlier text, and that text still decides the
            // visibility below.
            if (dt.Rows.Count > 0)
            {
                lblQueueValue.Text = dt.Rows[0]["queue"].ToString();
                lblQueueTimeValue.Text = dt.Rows[0]["queue_t"].ToString();
            }
            // The four queue labels are shown only when the queue count converts to a number above
            // zero.
            if (FunctionClassObj.StringToInt(lblQueueValue.Text) > 0)
            {
                lblQueueValue.Visible = lblQueue.Visible = lblQueueTime.Visible = lblQueueTimeValue.Visible = true;
            }
            else
            {
                lblQueueValue.Visible = lblQueue.Visible = lblQueueTime.Visible = lblQueueTimeValue.Visible = false;
            }
        }
        catch(Exception ex) 
        {
            Response.Write("Error : " + ex.Message);
        }
        
    }

    /// <summary>
    /// Runs on each timer interval, redrawing all three charts from the queries saved in ViewState.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        getDispositionChart();
        getAgentChart();
        getPerformanceChart();
    }
}
