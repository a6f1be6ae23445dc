/*
 * Builds the charts for a report page, and holds helpers that turn per-state activity rows into
 * per-group summary tables. Page_Load reads the ReportType query value and runs a stored procedure
 * with the search text kept in session. It trims the result to the chosen fields through
 * GraphData, then binds it to Chart1 or to a new chart per agent; any other report type goes to
 * CrystalReport_Load. Every chart then takes its type, 3D, inclination, legend, size and label
 * settings from the page controls. The four summary methods walk grouped input rows, add up counts
 * and durations per State, and derive integer averages for each group.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

public partial class Admin_Report : MyDataPage
{
    public string search=string.Empty;
    /// <summary>
    /// Runs on every request, postbacks included, because the per-agent charts are created in code
    /// and dynamically added controls must be rebuilt each time. Within each branch, data binding
    /// always comes before display settings: DataBindTable creates the series, and the series loops
    /// need series to exist.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The chart type list is filled only on first load, so on postback the drop-down keeps its
        // items and the user's choice from view state. Setting SelectedValue before DataBind makes
        // Column the initial selection once binding adds the items.
        if (!IsPostBack)
        {
            // Enum.GetNames yields every SeriesChartType name, which are the strings
            // series.ChartTypeName accepts further down.
            ddlChartType.DataSource = Enum.GetNames(typeof(SeriesChartType));
            ddlChartType.SelectedValue = SeriesChartType.Column.ToString();
            ddlChartType.DataBind();
        }
        // With no ReportType the request goes to CrystalReport_Load and then to the Chart1 styling
        // at the end of the method.
        if (Request.QueryString["ReportType"] != null)
        {
            // Comparisons are exact and case-sensitive. A value matching none of the four names is
            // handled by CrystalReport_Load.
            if (Request.QueryString["ReportType"].ToString() == "DateWiseSummary")
            {

                // The saved search text goes to the stored procedure as a quoted literal argument,
                // so its single quotes are doubled: a'b is sent as 'a''b'.
                // Session["AMSsearchQuery"] must be set, since ToString on a missing entry throws.
                dtTemp = FunctionClassObj.GetData("getAMSDateWiseSummary '" + Session["AMSsearchQuery"].ToString().Replace("'", "''") + "'");
                // DataBindTable creates one series for each column other than Log_Date, and
                // Log_Date supplies the X values. The columns GraphData leaves in place therefore
                // decide which series appear.
                Chart1.DataBindTable(GraphData(dtTemp, "Log_Date").DefaultView, "Log_Date");
                Chart1.ChartAreas[0].AxisX.Title = "Date";
                Chart1.ChartAreas[0].AxisY.Title = "Count";
            }
            else if (Request.QueryString["ReportType"].ToString() == "AgentSummary")
            {

                // Same call shape as the date summary, using the agent summary procedure and
                // Agent_Name as the X column.
                dtTemp = FunctionClassObj.GetData("getAMSAgentSummary '" + Session["AMSsearchQuery"].ToString().Replace("'", "''") + "'");
                Chart1.DataBindTable(GraphData(dtTemp, "Agent_Name").DefaultView, "Agent_Name");
                Chart1.ChartAreas[0].AxisX.Title = "Agent Name";
                Chart1.ChartAreas[0].AxisY.Title = "Count";
            }
            else if (Request.QueryString["ReportType"].ToString() == "AgentTimeWiseSummary")
            {
                // Chart1 is hidden because this report draws one separate chart per agent into
                // PlaceHolder1.
                Chart1.Visible = false;

                dtTemp = FunctionClassObj.GetData("getAMSAgentSummaryTimeWise '" + Session["AMSsearchQuery"].ToString().Replace("'", "''") + "'");
                // With no rows, no chart is added and only the hidden Chart1 remains on the page.
                if (dtTemp.Rows.Count > 0)
                {
                    // dtMain keeps every result row for the per-agent filter below, while dtTemp
                    // is reused to hold the agent list.
                    dtMain = FunctionClassObj.SortDataTable(dtTemp, "Agent_Name");
                    // ToTable with distinct set to true returns one row per Agent_Name value, so
                    // the loop makes one pass, and at most one chart, per agent.
                    dtTemp = dtMain.DefaultView.ToTable(true, "Agent_Name");
                    for (int i = 0; dtTemp.Rows.Count > i; i++)
                    {
                        // The agent name is placed inside a quoted filter literal, so single
                        // quotes in it are doubled.
                        DataTable dtAgentGraph=FunctionClassObj.FilterRecords(dtMain, "Agent_Name ='" + dtTemp.Rows[i][0].ToString().Replace("'", "''") + "'");
                        // An agent whose filter returns no rows gets no chart.
                        if (dtAgentGraph.Rows.Count > 0)
                        {
                            // Each chart is a new control configured here, so it needs its own
                            // chart area and legend before binding. The names ChartArea1 and
                            // Legend1 are used below to look them up, and the agent name becomes
                            // the title.
                            Chart Chart2 = new Chart();
                            Chart2.Titles.Add(dtTemp.Rows[i][0].ToString());
                            Chart2.ChartAreas.Add("ChartArea1");
                            Chart2.Legends.Add("Legend1");
                            // Hours is the X column for this report, and the remaining kept
                            // columns become series.
                            Chart2.DataBindTable(GraphData(dtAgentGraph, "Hours").DefaultView, "Hours");
                            Chart2.ChartAreas[0].AxisX.Title = "Hours";
                            Chart2.ChartAreas[0].AxisY.Title = "Count";
                            // An interval of 1 puts a label on every X value instead of letting
                            // the axis skip labels.
                            Chart2.ChartAreas["ChartArea1"].AxisX.Interval = 1;
                            Chart2.ChartAreas["ChartArea1"].AxisX.LabelAutoFitMinFontSize = 10;
                            Chart2.ChartAreas[0].Area3DStyle.Enable3D = cbUse3D.Checked;
                            // Convert.ToInt32 needs the inclination list to have a numeric
                            // selected value; an empty selection throws here.
                            Chart2.ChartAreas[0].Area3DStyle.Inclination = Convert.ToInt32(rblInclinationAngle.SelectedValue);
                            // NotSet undocks the legend from the chart area so it sits outside the
                            // plot. Otherwise it is drawn inside ChartArea1.
                            if (UseLegendOutSide.Checked)
                            {
                                Chart2.Legends["Legend1"].DockedToChartArea = "NotSet";
                            }
                            else
                            {
                                Chart2.Legends["Legend1"].DockedToChartArea = "ChartArea1";
                            }

                            // Width and height from the text boxes are applied only when they are
                            // above 100. A value of 100 or less keeps the chart's default size.
                            if (FunctionClassObj.StringToInt(chartWidth.Text) > 100)
                            {
                                Chart2.Width = FunctionClassObj.StringToInt(chartWidth.Text);
                            }
                            if (FunctionClassObj.StringToInt(chartHeight.Text) > 100)
                            {
                                Chart2.Height = FunctionClassObj.StringToInt(chartHeight.Text);
                            }
                            // Series exist only after DataBindTable, so this loop must stay after
                            // binding.
                            foreach (var series in Chart2.Series)
                            {
                                // An invalid chart type name is swallowed by the empty catch,
                                // which leaves the series type unchanged. The braces after the
                                // catch form a plain block, so value labels are set on every
                                // series whether or not the type assignment failed.
                                try
                                {
                                    series.ChartTypeName = ddlChartType.SelectedValue;
                                }
                                catch { }
                                {
                                    series.IsValueShownAsLabel = ShowValue.Checked;
                                }
                            }

                            // A chart renders only after it is added to the placeholder's control
                            // tree.
                            PlaceHolder1.Controls.Add(Chart2);
                        }
                    }
                }
                // Returning here skips the Chart1 styling at the end of the method, which would
                // otherwise run against the hidden chart.
                return;
            }
            else if (Request.QueryString["ReportType"].ToString() == "AgentDateWiseSummary")
            {
                // Same per-agent flow as the time-wise report, using the date-wise procedure and
                // Log_Date as the X column in place of Hours.
                Chart1.Visible = false;
                dtTemp = FunctionClassObj.GetData("getAMSAgentSummaryDateWise '" + Session["AMSsearchQuery"].ToString().Replace("'", "''") + "'");
                if (dtTemp.Rows.Count > 0)
                {
                    dtMain = FunctionClassObj.SortDataTable(dtTemp, "Agent_Name");
                    dtTemp = dtMain.DefaultView.ToTable(true, "Agent_Name");
                    for (int i = 0; dtTemp.Rows.Count > i; i++)
                    {
                        // Each pass selects one agent's rows from the full result kept in dtMain.
                        DataTable dtAgentGraph = FunctionClassObj.FilterRecords(dtMain, "Agent_Name ='" + dtTemp.Rows[i][0].ToString().Replace("'", "''") + "'");
                        if (dtAgentGraph.Rows.Count > 0)
                        {
                            Chart Chart2 = new Chart();
                            Chart2.Titles.Add(dtTemp.Rows[i][0].ToString());
                            Chart2.ChartAreas.Add("ChartArea1");
                            Chart2.Legends.Add("Legend1");
                            // Log_Date gives the X values, and one series is drawn for each other
                            // column GraphData keeps.
                            Chart2.DataBindTable(GraphData(dtAgentGraph, "Log_Date").DefaultView, "Log_Date");
                            Chart2.ChartAreas[0].AxisX.Title = "Date";
                            Chart2.ChartAreas[0].AxisY.Title = "Count";
                            Chart2.ChartAreas["ChartArea1"].AxisX.Interval = 1;
                            Chart2.ChartAreas["ChartArea1"].AxisX.LabelAutoFitMinFontSize = 10;
                            Chart2.ChartAreas[0].Area3DStyle.Enable3D = cbUse3D.Checked;
                            Chart2.ChartAreas[0].Area3DStyle.Inclination = Convert.ToInt32(rblInclinationAngle.SelectedValue);
                            if (UseLegendOutSide.Checked)
                            {
                                Chart2.Legends["Legend1"].DockedToChartArea = "NotSet";
                            }
                            else
                            {
                                Chart2.Legends["Legend1"].DockedToChartArea = "ChartArea1";
                            }

                            if (FunctionClassObj.StringToInt(chartWidth.Text) > 100)
                            {
                                Chart2.Width = FunctionClassObj.StringToInt(chartWidth.Text);
                            }
                            if (FunctionClassObj.StringToInt(chartHeight.Text) > 100)
                            {
                                Chart2.Height = FunctionClassObj.StringToInt(chartHeight.Text);
                            }
                            // Same series handling as above: a bad chart type is ignored, and
                            // value labels are still set.
                            foreach (var series in Chart2.Series)
                            {
                                try
                                {
                                    series.ChartTypeName = ddlChartType.SelectedValue;
                                }
                                catch { }
                                {
                                    series.IsValueShownAsLabel = ShowValue.Checked;
                                }
                            }

                            PlaceHolder1.Controls.Add(Chart2);
                        }
                    }
                }
                // Returning keeps the shared Chart1 styling below from running for this report.
                return;
            }
            else
            {
                // Any other ReportType goes to CrystalReport_Load, and execution then continues
                // into the Chart1 styling below.
                CrystalReport_Load(sender, e);
            }
        }
        else
        {
            // Requests with no ReportType also reach CrystalReport_Load and then the Chart1
            // styling.
            CrystalReport_Load(sender, e);
        }

        // Reached only by the two single-chart reports and the CrystalReport_Load path. Chart1
        // must have a chart area named ChartArea1 and a legend named Legend1, or these name
        // lookups throw.
        Chart1.ChartAreas["ChartArea1"].AxisX.Interval = 1;
        Chart1.ChartAreas["ChartArea1"].AxisX.LabelAutoFitMinFontSize = 10;
        Chart1.ChartAreas[0].Area3DStyle.Enable3D = cbUse3D.Checked;
        Chart1.ChartAreas[0].Area3DStyle.Inclination = Convert.ToInt32(rblInclinationAngle.SelectedValue);
        if (UseLegendOutSide.Checked)
        {
            Chart1.Legends["Legend1"].DockedToChartArea = "NotSet";
        }
        else
        {
            Chart1.Legends["Legend1"].DockedToChartArea = "ChartArea1";
        }

        // Same size rule as the per-agent charts: only values above 100 replace the default.
        if (FunctionClassObj.StringToInt(chartWidth.Text) > 100)
        {
            Chart1.Width = FunctionClassObj.StringToInt(chartWidth.Text);
        }
        if (FunctionClassObj.StringToInt(chartHeight.Text) > 100)
        {
            Chart1.Height = FunctionClassObj.StringToInt(chartHeight.Text);
        }
        foreach (var series in Chart1.Series)
        {
            // As with the per-agent charts, a failed type assignment is ignored and labels are set
            // on every series.
            try
            {
                series.ChartTypeName = ddlChartType.SelectedValue;
            }
            catch { }
            {
                series.IsValueShownAsLabel = ShowValue.Checked;
            }
        }
    }
    /// <summary>
    /// Builds one summary row per run of equal TimePeriod and Agent_Name. Rows sharing a pair must
    /// be adjacent in the input; a pair split into two separate runs yields two output rows. Each
    /// input row needs Agent_Name, TimePeriod, Log_Date, State, StateCount and Duration, and
    /// Convert.ToInt32 throws on non-numeric or null StateCount or Duration. An empty input returns
    /// an empty table that still has every column.
    /// </summary>
    public DataTable AgentTimeWiseSummary(DataTable dt)
    {
        DataTable dt1 = new DataTable();
        dt1.Columns.Add("TimePeriod", typeof(string));
        dt1.Columns.Add("Agent", typeof(string));
        dt1.Columns.Add("Incomming_offered", typeof(int));
        dt1.Columns.Add("Incomming_Recieved", typeof(int));
        dt1.Columns.Add("Missed_Call", typeof(int));
        dt1.Columns.Add("Outgoing_Call", typeof(int));
        // Idle and Busy have no default, so a group with no Idle or Wrapup row leaves them DBNull.
        // The Busy check near the end depends on this.
        dt1.Columns.Add("Idle", typeof(int));
        dt1.Columns.Add("Busy", typeof(int));
        dt1.Columns.Add("Break", typeof(int));
        dt1.Columns.Add("Break_Time", typeof(int));
        dt1.Columns.Add("Received_Time", typeof(int));
        dt1.Columns.Add("Outgoing_Time", typeof(int));
        dt1.Columns.Add("Total_Abandon", typeof(int));
        dt1.Columns.Add("Abndon_Time", typeof(int));
        dt1.Columns.Add("Ring", typeof(int));
        dt1.Columns.Add("Total_Talk", typeof(int));
        dt1.Columns.Add("Total_Time", typeof(int));
        dt1.Columns.Add("Talk", typeof(int));
        dt1.Columns.Add("Avg_Ring", typeof(int));
        dt1.Columns.Add("Total_Ring", typeof(int));
        dt1.Columns.Add("Avg_Handling_Time", typeof(int));
        dt1.Columns.Add("Log_Date", typeof(string));
        dt1.Columns.Add("Email", typeof(int));
        dt1.Columns.Add("Email_time", typeof(int));
        dt1.AcceptChanges();
        int i = 0;
        while (dt.Rows.Count > i)
        {
            // These totals are reset for each group.
            int Total_Time = 0, Outgoing_Time = 0, Abndon_Time = 0, Received_time = 0;
            int Outging_Duration, Abndon_Duration, Total_Talk, Total_Duration;
            int j;
            Outging_Duration = Abndon_Duration = Total_Talk = Total_Duration = 0;
            // NewRow applies column defaults, but the row joins dt1 only at Rows.Add at the end of
            // the group.
            DataRow nrow = dt1.NewRow();
            nrow["Agent"] = dt.Rows[i]["Agent_Name"].ToString();
            nrow["TimePeriod"] = dt.Rows[i]["TimePeriod"].ToString();
            // A name lookup falls back to a case-insensitive match when no exact match exists.
            // That is how Log_date reaches the Log_Date column here, and Email_Time reaches
            // Email_time below.
            nrow["Log_date"] = dt.Rows[i]["Log_Date"].ToString();
            // These columns have no default, and Convert.ToInt32 throws on DBNull. The counters
            // that are added to must therefore start at 0 before the loop reads them.
            nrow["Incomming_offered"] = nrow["Incomming_Recieved"] = nrow["Missed_Call"] = nrow["Outgoing_Call"] = nrow["Ring"] = nrow["Total_Ring"] = nrow["Email"] = nrow["Email_Time"] = 0;
            // j starts at i, so the first row always matches its own key. Each group has at least
            // one row and i always moves forward.
            for (j = i; dt.Rows.Count > j; j++)
            {
                // The first row with a different TimePeriod or Agent_Name ends the group, and j is
                // left on it so the next group starts there.
                if (dt.Rows[i]["TimePeriod"].ToString() != dt.Rows[j]["TimePeriod"].ToString() || dt.Rows[i]["Agent_Name"].ToString() != dt.Rows[j]["Agent_Name"].ToString())
                {
                    break;
                }
                // Incoming rows count as both offered and received. Received_Time is set to this
                // row's Duration, while Total_Talk adds the Duration to the group total.
                if (dt.Rows[j]["State"].ToString() == "Incoming")
                {
                    nrow["Incomming_offered"] = Convert.ToInt32(nrow["Incomming_offered"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Incomming_Recieved"] = Convert.ToInt32(nrow["Incomming_Recieved"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Received_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Outgoing" || dt.Rows[j]["State"].ToString() == "Manual")
                {
                    // Outgoing and Manual rows share one counter. The running Outging_Duration is
                    // copied into the row each time, so the column ends at the group total.
                    nrow["Outgoing_Call"] = Convert.ToInt32(nrow["Outgoing_Call"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    Outging_Duration = Outging_Duration + Convert.ToInt32(dt.Rows[j]["Duration"]);
                    nrow["Outgoing_Time"] = Outging_Duration;
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Missed")
                {
                    // Missed rows add to offered calls. Missed_Call is set to this row's
                    // StateCount as text, which the int column converts, and the durations add up
                    // in Abndon_Duration.
                    nrow["Incomming_offered"] = Convert.ToInt32(nrow["Incomming_offered"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Missed_Call"] = (dt.Rows[j]["StateCount"]).ToString();
                    Abndon_Duration = Abndon_Duration + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Idle")
                {
                    nrow["Idle"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Ringing")
                {
                    // Ring is set to this row's Duration, while Total_Ring adds the StateCount.
                    // Avg_Ring later divides Ring by received calls.
                    nrow["Ring"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    nrow["Total_Ring"] = Convert.ToInt32(nrow["Total_Ring"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Break")
                {
                    // The break count is written as text and converted by the int column, and
                    // Break_Time takes this row's Duration.
                    nrow["Break"] = dt.Rows[j]["StateCount"].ToString();
                    nrow["Break_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Wrapup")
                {
                    // Wrapup time is stored as Busy and later joins talk time in
                    // Avg_Handling_Time.
                    nrow["Busy"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "EMail")
                {
                    // EMail durations count toward Total_Talk as well as Email_Time.
                    nrow["Email"] = Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Email_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                // Every row in the group adds its Duration here, including rows whose State
                // matched none of the branches above.
                Total_Duration = Total_Duration + Convert.ToInt32(dt.Rows[j]["Duration"]);
            }
            // Setting i to j hands the next group's first row to the outer loop. For five rows in
            // groups of two and three, i goes 0, 2, 5 and the loop ends.
            i = j;
            nrow["Total_Time"] = Total_Duration;
            nrow["Total_Talk"] = Total_Talk;
            nrow["Total_Abandon"] = Abndon_Duration;
            // Averages use integer division and are computed only when both parts are positive;
            // otherwise Avg_Ring stays DBNull. Example: Ring 90 with 4 received calls gives
            // Avg_Ring 22.
            if (FunctionClassObj.StringToInt(nrow["Ring"].ToString()) > 0 && FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) > 0)
            {
                nrow["Avg_Ring"] = FunctionClassObj.StringToInt(nrow["Ring"].ToString()) / FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString());
                nrow["Ring"] = FunctionClassObj.StringToInt(nrow["Ring"].ToString());
            }
            // Convert.ToInt32 on Missed_Call runs only after StringToInt found it positive, so it
            // is set by then. Example: a missed duration of 50 over 3 missed calls gives
            // Abndon_Time 16.
            if (Abndon_Duration > 0 && FunctionClassObj.StringToInt(nrow["Missed_Call"].ToString()) > 0)
            {
                nrow["Abndon_Time"] = Abndon_Duration / Convert.ToInt32(nrow["Missed_Call"]);
            }
            // Talk is talk time averaged over all handled calls. Example: Total_Talk 600 with 4
            // received and 2 outgoing calls gives 100.
            if (Total_Talk > 0)
            {
                if (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) > 0 || FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()) > 0)
                {
                    nrow["Talk"] = Total_Talk / (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) + FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()));
                    // DBNull prints as an empty string, so Avg_Handling_Time is set only when the
                    // group had a Wrapup row. Example: talk 600 plus Busy 120 over 6 calls gives
                    // 120.
                    if (nrow["Busy"].ToString() != "")
                    {
                        nrow["Avg_Handling_Time"] = (Total_Talk + FunctionClassObj.StringToInt(nrow["Busy"].ToString())) / (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) + FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()));
                    }
                }
            }
            dt1.Rows.Add(nrow);
        }
        return dt1;
    }
    /// <summary>
    /// Same grouping and arithmetic as the time-wise summary, but keyed on Log_Date and Agent_Name,
    /// and every column has a default. Busy defaults to 0, so its text is never empty.
    /// Avg_Handling_Time is therefore computed for every group that has talk time, using Busy 0
    /// when there was no Wrapup row.
    /// </summary>
    public DataTable AgentDateWiseSummary(DataTable dt)
    {
        DataTable dt1 = new DataTable();
        // A default given as a string, such as "0", is converted to the column's int type when it
        // is set, so new rows start with numeric zeros.
        DataColumn newCol = new DataColumn("Log_Date", typeof(string));
        newCol.DefaultValue = "";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Agent", typeof(string));
        newCol.DefaultValue = "";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Incomming_offered", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Incomming_Recieved", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Missed_Call", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Outgoing_Call", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Idle", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Busy", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Break", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Break_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Received_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Outgoing_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Abandon", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Abndon_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Ring", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Talk", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Talk", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Avg_Ring", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Ring", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Avg_Handling_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Email", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Email_Time", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        dt1.AcceptChanges();
        int i = 0;
        while (dt.Rows.Count > i)
        {
            // These totals start at zero for each date and agent group.
            int Total_Talk = 0, Outgoing_Time = 0, Abndon_Time = 0, Total_Time = 0, Total_Duration = 0;
            int j;
            int Total_Abandon;
            Total_Abandon = Outgoing_Time = Abndon_Time = Total_Time = 0;

            DataRow nrow = dt1.NewRow();
            nrow["Agent"] = dt.Rows[i]["Agent_Name"].ToString();
            nrow["Log_Date"] = dt.Rows[i]["Log_Date"].ToString();
            nrow["Incomming_offered"] = nrow["Incomming_Recieved"] = nrow["Missed_Call"] = nrow["Outgoing_Call"] = nrow["Ring"] = nrow["Total_Ring"] = nrow["Email"] = nrow["Email_Time"] = 0;
            // As in the other summaries, j starts at i so each group holds at least one row and i
            // advances.
            for (j = i; dt.Rows.Count > j; j++)
            {
                // A new Log_Date or Agent_Name closes the group, so rows must arrive with each
                // pair contiguous.
                if (dt.Rows[i]["Log_Date"].ToString() != dt.Rows[j]["Log_Date"].ToString() || dt.Rows[i]["Agent_Name"].ToString() != dt.Rows[j]["Agent_Name"].ToString())
                {
                    break;
                }
                if (dt.Rows[j]["State"].ToString() == "Incoming")
                {
                    nrow["Incomming_offered"] = Convert.ToInt32(nrow["Incomming_offered"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Incomming_Recieved"] = Convert.ToInt32(nrow["Incomming_Recieved"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Received_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Missed")
                {
                    nrow["Incomming_offered"] = Convert.ToInt32(nrow["Incomming_offered"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Missed_Call"] = (dt.Rows[j]["StateCount"]).ToString();
                    Total_Abandon = Total_Abandon + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Outgoing" || dt.Rows[j]["State"].ToString() == "Manual")
                {
                    nrow["Outgoing_Call"] = Convert.ToInt32(nrow["Outgoing_Call"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    Outgoing_Time = Outgoing_Time + Convert.ToInt32(dt.Rows[j]["Duration"]);
                    nrow["Outgoing_Time"] = Outgoing_Time;
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Idle")
                {
                    nrow["Idle"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Ringing")
                {
                    nrow["Ring"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    nrow["Total_Ring"] = Convert.ToInt32(nrow["Total_Ring"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Break")
                {
                    nrow["Break"] = dt.Rows[j]["StateCount"].ToString();
                    nrow["Break_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Wrapup")
                {
                    nrow["Busy"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "EMail")
                {
                    nrow["Email"] = Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Email_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                // Every state adds to Total_Time here, including any not matched above.
                Total_Duration = Total_Duration + Convert.ToInt32(dt.Rows[j]["Duration"]);
            }
            // The outer loop resumes at the first row of the next group.
            i = j;
            nrow["Total_Time"] = Total_Duration;
            nrow["Total_Talk"] = Total_Talk;
            nrow["Total_Abandon"] = Total_Abandon;
            // Integer division: Ring 90 over 4 received calls gives Avg_Ring 22. Without received
            // calls, Avg_Ring keeps its default of 0.
            if (FunctionClassObj.StringToInt(nrow["Ring"].ToString()) != 0 && FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) > 0)
            {
                nrow["Avg_Ring"] = FunctionClassObj.StringToInt(nrow["Ring"].ToString()) / FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString());
                nrow["Ring"] = FunctionClassObj.StringToInt(nrow["Ring"].ToString());
            }
            // Example: a missed duration of 50 over 3 missed calls gives Abndon_Time 16.
            if (Total_Abandon != 0 && FunctionClassObj.StringToInt(nrow["Missed_Call"].ToString()) > 0)
            {
                nrow["Abndon_Time"] = Total_Abandon / FunctionClassObj.StringToInt(nrow["Missed_Call"].ToString());
            }
            if (Total_Talk > 0)
            {
                if (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) > 0 || FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()) > 0)
                {
                    nrow["Talk"] = Total_Talk / (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) + FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()));
                    // Busy defaults to 0 here, so this check passes for every group with talk time
                    // or calls.
                    if (nrow["Busy"].ToString() != "")
                    {
                        nrow["Avg_Handling_Time"] = (Total_Talk + FunctionClassObj.StringToInt(nrow["Busy"].ToString())) / (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) + FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()));
                    }
                }
            }
            dt1.Rows.Add(nrow);
        }
        return dt1;
    }
    /// <summary>
    /// Builds one summary row per run of equal Agent_Name, with all dates and periods for that
    /// agent merged when they are adjacent. It also counts Hold IN and Hold OUT rows. Hold
    /// durations are left out of Total_Time, and Hold_Time is taken off talk time for Talk but not
    /// for Avg_Handling_Time. Input needs the same columns as the other summaries, minus any use of
    /// Log_Date or TimePeriod.
    /// </summary>
    public DataTable AgentSummary(DataTable dt)
    {
        DataTable dt1 = new DataTable();
        DataColumn newCol = new DataColumn("Agent", typeof(string));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Incomming_offered", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Incomming_Recieved", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Missed_Call", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Outgoing_Call", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Idle", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Busy", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Break", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Hold", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Break_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Received_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Outgoing_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Abandon", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Abndon_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Ring", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Talk", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Talk", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Avg_Ring", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Ring", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Avg_Handling_Time", typeof(int));
        newCol.DefaultValue = "0    ";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Email", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Email_Time", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Hold_Time", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        dt1.AcceptChanges();
        int i = 0;
        while (dt.Rows.Count > i)
        {
            int Total_Talk = 0, Outgoing_Time = 0, Abndon_Time = 0, Total_Time = 0, Total_Duration = 0;
            int j;
            int Total_Abandon;
            Total_Abandon = Outgoing_Time = Abndon_Time = Total_Time = 0;

            DataRow nrow = dt1.NewRow();
            nrow["Agent"] = dt.Rows[i]["Agent_Name"].ToString();
            nrow["Incomming_offered"] = nrow["Incomming_Recieved"] = nrow["Missed_Call"] = nrow["Outgoing_Call"] = nrow["Ring"] = nrow["Total_Ring"] = nrow["Email"] = nrow["Email_Time"] = 0;
            for (j = i; dt.Rows.Count > j; j++)
            {
                // Only a change of Agent_Name closes a group.
                if (dt.Rows[i]["Agent_Name"].ToString() != dt.Rows[j]["Agent_Name"].ToString())
                {
                    break;
                }
                if (dt.Rows[j]["State"].ToString() == "Incoming")
                {
                    nrow["Incomming_offered"] = Convert.ToInt32(nrow["Incomming_offered"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Incomming_Recieved"] = Convert.ToInt32(nrow["Incomming_Recieved"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Received_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Missed")
                {
                    nrow["Incomming_offered"] = Convert.ToInt32(nrow["Incomming_offered"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Missed_Call"] = (dt.Rows[j]["StateCount"]).ToString();
                    Total_Abandon = Total_Abandon + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Outgoing" || dt.Rows[j]["State"].ToString() == "Manual")
                {
                    nrow["Outgoing_Call"] = Convert.ToInt32(nrow["Outgoing_Call"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    Outgoing_Time = Outgoing_Time + Convert.ToInt32(dt.Rows[j]["Duration"]);
                    nrow["Outgoing_Time"] = Outgoing_Time;
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Idle")
                {
                    nrow["Idle"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Ringing")
                {
                    nrow["Ring"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    nrow["Total_Ring"] = Convert.ToInt32(nrow["Total_Ring"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Break")
                {
                    nrow["Break"] = dt.Rows[j]["StateCount"].ToString();
                    nrow["Break_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Wrapup")
                {
                    nrow["Busy"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "EMail")
                {
                    nrow["Email"] = Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Email_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Hold IN" || dt.Rows[j]["State"].ToString() == "Hold OUT")
                {
                    // Hold IN and Hold OUT share one counter, while Hold_Time is set to this row's
                    // Duration.
                    nrow["Hold_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    nrow["Hold"] = Convert.ToInt32(nrow["Hold"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                }
                // Hold rows are the only rows kept out of Total_Time.
                if (dt.Rows[j]["State"].ToString() != "Hold IN" && dt.Rows[j]["State"].ToString() != "Hold OUT")
                {
                    Total_Duration = Total_Duration + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }

            }
            // The next group starts at the first row with a different agent.
            i = j;
            nrow["Total_Time"] = Total_Duration;
            nrow["Total_Talk"] = Total_Talk;
            nrow["Total_Abandon"] = Total_Abandon;
            // Integer division as in the other summaries: Ring 90 over 4 received calls gives 22.
            if (FunctionClassObj.StringToInt(nrow["Ring"].ToString()) > 0 && FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) > 0)
            {
                nrow["Avg_Ring"] = FunctionClassObj.StringToInt(nrow["Ring"].ToString()) / FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString());
                nrow["Ring"] = FunctionClassObj.StringToInt(nrow["Ring"].ToString());
            }
            if (Total_Abandon != 0 && FunctionClassObj.StringToInt(nrow["Missed_Call"].ToString()) > 0)
            {
                // Example: a missed duration of 50 over 3 missed calls gives Abndon_Time 16.
                nrow["Abndon_Time"] = Total_Abandon / FunctionClassObj.StringToInt(nrow["Missed_Call"].ToString());
            }
            if (Total_Talk > 0)
            {
                if (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) > 0 || FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()) > 0)
                {
                    // Example: Total_Talk 600 and Hold_Time 60 with 4 received and 2 outgoing
                    // calls give Talk 90. Avg_Handling_Time below still uses the full 600.
                    nrow["Talk"] = (Total_Talk - Convert.ToInt32(nrow["Hold_Time"])) / (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) + FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()));
                    if (nrow["Busy"].ToString() != "")
                    {
                        nrow["Avg_Handling_Time"] = (Total_Talk + FunctionClassObj.StringToInt(nrow["Busy"].ToString())) / (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) + FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()));
                    }
                }
            }
            dt1.Rows.Add(nrow);
        }
        return dt1;
    }
    /// <summary>
    /// Builds one summary row per run of equal Log_Date across all agents, with the same state
    /// handling as the agent-date summary. Idle and Busy are string columns here, so the ints
    /// written to them are stored as text and read back through StringToInt.
    /// </summary>
    public DataTable DateWiseSummary(DataTable dt)
    {
        DataTable dt1 = new DataTable();
        DataColumn newCol = new DataColumn("Log_Date", typeof(string));
        newCol.DefaultValue = "";
        dt1.Columns.Add(newCol);

        newCol = new DataColumn("Incomming_offered", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Incomming_Recieved", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Missed_Call", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Outgoing_Call", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Idle", typeof(string));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Busy", typeof(string));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Break", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Break_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Received_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Outgoing_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Abandon", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Abndon_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Ring", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Talk", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Talk", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Avg_Ring", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Total_Ring", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Avg_Handling_Time", typeof(int));
        newCol.DefaultValue = "0";
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Email", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        newCol = new DataColumn("Email_Time", typeof(int));
        newCol.DefaultValue = 0;
        dt1.Columns.Add(newCol);
        dt1.AcceptChanges();
        int i = 0;
        while (dt.Rows.Count > i)
        {
            int Total_Talk = 0, Outgoing_Time = 0, Abndon_Time = 0, Total_Time = 0, Total_Duration = 0;
            int j;
            int Total_Abandon;
            Total_Abandon = Outgoing_Time = Abndon_Time = Total_Time = 0;

            DataRow nrow = dt1.NewRow();
            nrow["Log_Date"] = dt.Rows[i]["Log_Date"].ToString();
            nrow["Incomming_offered"] = nrow["Incomming_Recieved"] = nrow["Missed_Call"] = nrow["Outgoing_Call"] = nrow["Ring"] = nrow["Total_Ring"] = nrow["Email"] = nrow["Email_Time"] = 0;
            for (j = i; dt.Rows.Count > j; j++)
            {
                // Only a change of Log_Date closes a group, so rows for one date must be
                // contiguous.
                if (dt.Rows[i]["Log_Date"].ToString() != dt.Rows[j]["Log_Date"].ToString())
                {
                    break;
                }
                if (dt.Rows[j]["State"].ToString() == "Incoming")
                {
                    nrow["Incomming_offered"] = Convert.ToInt32(nrow["Incomming_offered"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Incomming_Recieved"] = Convert.ToInt32(nrow["Incomming_Recieved"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Received_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Missed")
                {
                    nrow["Incomming_offered"] = Convert.ToInt32(nrow["Incomming_offered"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Missed_Call"] = (dt.Rows[j]["StateCount"]).ToString();
                    Total_Abandon = Total_Abandon + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Outgoing" || dt.Rows[j]["State"].ToString() == "Manual")
                {
                    nrow["Outgoing_Call"] = Convert.ToInt32(nrow["Outgoing_Call"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    Outgoing_Time = Outgoing_Time + Convert.ToInt32(dt.Rows[j]["Duration"]);
                    nrow["Outgoing_Time"] = Outgoing_Time;
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Idle")
                {
                    nrow["Idle"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Ringing")
                {
                    nrow["Ring"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    nrow["Total_Ring"] = Convert.ToInt32(nrow["Total_Ring"]) + Convert.ToInt32(dt.Rows[j]["StateCount"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Break")
                {
                    nrow["Break"] = dt.Rows[j]["StateCount"].ToString();
                    nrow["Break_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "Wrapup")
                {
                    nrow["Busy"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                else if (dt.Rows[j]["State"].ToString() == "EMail")
                {
                    nrow["Email"] = Convert.ToInt32(dt.Rows[j]["StateCount"]);
                    nrow["Email_Time"] = Convert.ToInt32(dt.Rows[j]["Duration"]);
                    Total_Talk = Total_Talk + Convert.ToInt32(dt.Rows[j]["Duration"]);
                }
                // All states add to Total_Time.
                Total_Duration = Total_Duration + Convert.ToInt32(dt.Rows[j]["Duration"]);
            }
            // The outer loop resumes at the first row of the next date.
            i = j;
            nrow["Total_Time"] = Total_Duration;
            nrow["Total_Talk"] = Total_Talk;
            nrow["Total_Abandon"] = Total_Abandon;
            if (FunctionClassObj.StringToInt(nrow["Ring"].ToString()) != 0 && FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) > 0)
            {
                nrow["Avg_Ring"] = FunctionClassObj.StringToInt(nrow["Ring"].ToString()) / FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString());
                nrow["Ring"] = FunctionClassObj.StringToInt(nrow["Ring"].ToString());
            }
            // Example: a missed duration of 50 over 3 missed calls gives Abndon_Time 16.
            if (Total_Abandon != 0 && FunctionClassObj.StringToInt(nrow["Missed_Call"].ToString()) > 0)
            {
                nrow["Abndon_Time"] = Total_Abandon / FunctionClassObj.StringToInt(nrow["Missed_Call"].ToString());
            }
            if (Total_Talk > 0)
            {
                if (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) > 0 || FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()) > 0)
                {
                    // Example: Total_Talk 600 over 4 received and 2 outgoing calls gives Talk 100.
                    nrow["Talk"] = Total_Talk / (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) + FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()));
                    if (nrow["Busy"].ToString() != "")
                    {
                        nrow["Avg_Handling_Time"] = (Total_Talk + FunctionClassObj.StringToInt(nrow["Busy"].ToString())) / (FunctionClassObj.StringToInt(nrow["Incomming_Recieved"].ToString()) + FunctionClassObj.StringToInt(nrow["Outgoing_Call"].ToString()));
                    }
                }
            }
            dt1.Rows.Add(nrow);
        }
        return dt1;
    }
    /// <summary>
    /// Removes from dt, in place, every column that is neither named in Session["SelectFields"] nor
    /// the X axis column, and returns the same table. Matching ignores case but not spaces, so a
    /// list written as "a, b" does not match a column named b. Without SelectFields in session the
    /// table comes back unchanged. Page_Load binds the result, so the kept columns decide which
    /// chart series appear.
    /// </summary>
    public DataTable GraphData(DataTable dt, string XAxisColumn)
    {
        if (Session["SelectFields"] != null)
        {
            string[] x = Session["SelectFields"].ToString().ToLower().Split(',');
            // Split returns at least one element, so an empty SelectFields value gives a single
            // empty name and removes every column except the X axis one.
            if (x.Length > 0)
            {
                for (int j = 0; dt.Columns.Count > j; j++)
                {
                    // IndexOf returns -1 for a name absent from the list. The X axis column is
                    // always kept so DataBindTable can find it.
                    if (Array.IndexOf(x, dt.Columns[j].ColumnName.ToLower()) <= -1 && dt.Columns[j].ColumnName.ToLower() != XAxisColumn.ToLower())
                    {
                        dt.Columns.Remove(dt.Columns[j].ColumnName);
                        dt.AcceptChanges();
                        // Stepping j back after a removal makes the loop revisit the index the
                        // next column slid into. Example: columns Log_Date, A and B with
                        // SelectFields "b" and X axis Log_Date. A is removed at j 1, j drops to 0
                        // and rises back to 1, where B now sits and is kept.
                        j--;
                    }
                }
            }
        }
        return dt;
    }
}
