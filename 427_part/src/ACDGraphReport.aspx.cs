/*
 * Draws chart reports on this page. The ReportType query-string value picks a stored-procedure
 * query, and the resulting rows pass through GraphData, which drops the columns the session's
 * field selection does not list. Date, extension and group reports bind the page's Chart1, then
 * fall through to the shared styling at the end of Page_Load. The two agent summary reports hide
 * Chart1 and instead build one new Chart per distinct agent name, styling each one inline, adding
 * it to PlaceHolder1 and returning early. Every path reads the same controls for chart type, 3D,
 * inclination, legend placement, size and value labels.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Web.Caching;
using System.Web.UI.DataVisualization.Charting;
using System.Collections.Generic;

public partial class Admin_ACDGraphReport : MyDataPage
{
    public string search = string.Empty;
    protected void Page_Load(object sender, EventArgs e)
    {
        // The chart-type list is filled only on the first load, so a postback keeps the user's
        // choice. Its items are the SeriesChartType names, with Column preselected.
        if (!IsPostBack)
        {
            ddlChartType.DataSource = Enum.GetNames(typeof(SeriesChartType));
            ddlChartType.SelectedValue = "Column";
            ddlChartType.DataBind();
        }
        // When ReportType is absent, nothing is bound, and only the shared styling at the end of
        // the method runs on Chart1.
        if (Request.QueryString["ReportType"] != null)
        {
            if (Request.QueryString["ReportType"].ToString() == "Date Wise")
            {
                // The session condition must already be set, because ToString is called on it
                // directly. It is sent as one quoted argument, and doubling single quotes keeps an
                // embedded quote inside the literal, so a'b is sent as a''b.
                dtTemp = FunctionClassObj.GetData("GetAcdReportDateWise '" + Session["ACDGRaphCondition"].ToString().Replace("'", "''") + "'");
                // DataBindTable uses StartTime as the X value and makes one series for each
                // remaining column, so GraphData's column filtering decides which series appear.
                Chart1.DataBindTable(GraphData(dtTemp, "StartTime").DefaultView, "StartTime");
                Chart1.ChartAreas[0].AxisX.Title = "Date";
                Chart1.ChartAreas[0].AxisY.Title = "Count";
            }
            else if (Request.QueryString["ReportType"].ToString() == "Extension Wise")
            {
                dtTemp = FunctionClassObj.GetData("getACDReportExtentionWise '" + Session["ACDGRaphCondition"].ToString().Replace("'", "''") + "'");
                Chart1.DataBindTable(GraphData(dtTemp, "Phone_No").DefaultView, "Phone_No");
                Chart1.ChartAreas[0].AxisX.Title = "Extention No";
                Chart1.ChartAreas[0].AxisY.Title = "Count";
            }
            else if (Request.QueryString["ReportType"].ToString() == "Group Wise")
            {
                dtTemp = FunctionClassObj.GetData("getACDReportGroupWise '" + Session["ACDGRaphCondition"].ToString().Replace("'", "''") + "'");
                Chart1.DataBindTable(GraphData(dtTemp, "ACD_Code").DefaultView, "ACD_Code");
                Chart1.ChartAreas[0].AxisX.Title = "Group";
                Chart1.ChartAreas[0].AxisY.Title = "Count";

            }
            else if (Request.QueryString["ReportType"].ToString() == "AgentTimeWiseSummary")
            {
                // The page chart is hidden here because separate per-agent charts take its place
                // below.
                Chart1.Visible = false;
                dtTemp = FunctionClassObj.GetData("getAMSAgentSummaryTimeWise '" + Session["AMSsearchQuery"].ToString().Replace("'", "''") + "'");
                if (dtTemp.Rows.Count > 0)
                {
                    dtMain = FunctionClassObj.SortDataTable(dtTemp, "Agent_Name");
                    // Passing true to ToTable gives distinct rows, so this table has one row per
                    // agent name, and the loop runs once per agent.
                    dtTemp = dtMain.DefaultView.ToTable(true, "Agent_Name");
                    for (int i = 0; dtTemp.Rows.Count > i; i++)
                    {
                        // DataTable filter syntax also needs doubled quotes, so a name containing
                        // an apostrophe still matches its own rows.
                        DataTable dt = FunctionClassObj.FilterRecords(dtMain, "Agent_Name ='" + dtTemp.Rows[i][0].ToString().Replace("'", "''") + "'");
                        if (dt.Rows.Count > 0)
                        {
                            // This local Chart1 hides the page field inside this block. A new
                            // Chart starts empty, so the area and legend are added under the names
                            // ChartArea1 and Legend1, which the lines below look up.
                            Chart Chart1 = new Chart();
                            Chart1.Titles.Add(dtTemp.Rows[i][0].ToString());
                            Chart1.ChartAreas.Add("ChartArea1");
                            Chart1.Legends.Add("Legend1");
                            Chart1.DataBindTable(GraphData(dt, "Hours").DefaultView, "Hours");
                            Chart1.ChartAreas[0].AxisX.Title = "Hours";
                            Chart1.ChartAreas[0].AxisY.Title = "Count";
                            // An interval of 1 draws a label for every hour instead of letting the
                            // axis skip some.
                            Chart1.ChartAreas["ChartArea1"].AxisX.Interval = 1;
                            Chart1.ChartAreas["ChartArea1"].AxisX.LabelAutoFitMinFontSize = 10;
                            Chart1.ChartAreas[0].Area3DStyle.Enable3D = cbUse3D.Checked;
                            // The inclination list must hold a numeric selection, because
                            // Convert.ToInt32 parses it directly.
                            Chart1.ChartAreas[0].Area3DStyle.Inclination = Convert.ToInt32(rblInclinationAngle.SelectedValue);

                            if (UseLegendOutSide.Checked)
                            {
                                // NotSet undocks the legend from the chart area, so it is drawn
                                // outside the plot rather than over it.
                                Chart1.Legends["Legend1"].DockedToChartArea = "NotSet";
                            }
                            else
                            {
                                Chart1.Legends["Legend1"].DockedToChartArea = "ChartArea1";
                            }


                            // A size is applied only when it is above 100; otherwise the chart
                            // keeps its default. For example, 80 changes nothing, while 600 sets
                            // the size to 600.
                            if (FunctionClassObj.StringToInt(chartWidth.Text) > 100)
                            {
                                Chart1.Width = FunctionClassObj.StringToInt(chartWidth.Text);
                            }
                            if (FunctionClassObj.StringToInt(chartHeight.Text) > 100)
                            {
                                Chart1.Height = FunctionClassObj.StringToInt(chartHeight.Text);
                            }
                            // This loop must come after DataBindTable, because the series only
                            // exist once binding has created them.
                            foreach (System.Web.UI.DataVisualization.Charting.Series s in Chart1.Series)
                            {

                                // Any exception from setting the type name is swallowed, which
                                // leaves the series at its bound type while still applying the
                                // label setting.
                                try
                                {
                                    s.ChartTypeName = ddlChartType.SelectedValue;
                                }
                                catch
                                {
                                }
                                s.IsValueShownAsLabel = ShowValue.Checked;

                            }
                            PlaceHolder1.Controls.Add(Chart1);

                        }
                    }
                }
                // The early return skips the shared styling at the end of the method, which
                // targets the hidden page chart rather than these per-agent charts.
                return;
            }
            else if (Request.QueryString["ReportType"].ToString() == "AgentDateWiseSummary")
            {
                // This follows the same per-agent flow as the time-wise summary, but with Log_Date
                // as the X column.
                Chart1.Visible = false;
                dtTemp = FunctionClassObj.GetData("getAMSAgentSummaryDateWise '" + Session["AMSsearchQuery"].ToString().Replace("'", "''") + "'");
                if (dtTemp.Rows.Count > 0)
                {
                    dtMain = FunctionClassObj.SortDataTable(dtTemp, "Agent_Name");
                    dtTemp = dtMain.DefaultView.ToTable(true, "Agent_Name");
                    for (int i = 0; dtTemp.Rows.Count > i; i++)
                    {
                        DataTable dt = FunctionClassObj.FilterRecords(dtMain, "Agent_Name ='" + dtTemp.Rows[i][0].ToString().Replace("'", "''") + "'");
                        if (dt.Rows.Count > 0)
                        {
                            Chart Chart1 = new Chart();
                            Chart1.Titles.Add(dtTemp.Rows[i][0].ToString());
                            Chart1.ChartAreas.Add("ChartArea1");
                            Chart1.Legends.Add("Legend1");
                            // Log_Date is kept by GraphData even when it is not in the selected
                            // fields, so the X values survive the filtering.
                            Chart1.DataBindTable(GraphData(dt, "Log_Date").DefaultView, "Log_Date");
                            Chart1.ChartAreas[0].AxisX.Title = "Date";
                            Chart1.ChartAreas[0].AxisY.Title = "Count";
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

                            if (FunctionClassObj.StringToInt(chartWidth.Text) > 100)
                            {
                                Chart1.Width = FunctionClassObj.StringToInt(chartWidth.Text);
                            }
                            if (FunctionClassObj.StringToInt(chartHeight.Text) > 100)
                            {
                                Chart1.Height = FunctionClassObj.StringToInt(chartHeight.Text);
                            }

                            foreach (System.Web.UI.DataVisualization.Charting.Series s in Chart1.Series)
                            {
                                try
                                {
                                    s.ChartTypeName = ddlChartType.SelectedValue;
                                }
                                catch
                                {
                                }
                                s.IsValueShownAsLabel = ShowValue.Checked;

                            }
                            PlaceHolder1.Controls.Add(Chart1);

                        }
                    }
                }
                // The return again keeps the shared styling off the hidden page chart.
                return;
            }
        }

        // This shared styling is reached only by the date, extension and group reports, and when
        // ReportType is missing.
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

        if (FunctionClassObj.StringToInt(chartWidth.Text) > 100)
        {
            Chart1.Width = FunctionClassObj.StringToInt(chartWidth.Text);
        }
        if (FunctionClassObj.StringToInt(chartHeight.Text) > 100)
        {
            Chart1.Height = FunctionClassObj.StringToInt(chartHeight.Text);
        }

        foreach (System.Web.UI.DataVisualization.Charting.Series s in Chart1.Series)
        {
            try
            {
                s.ChartTypeName = ddlChartType.SelectedValue;
            }
            catch
            {
            }
            s.IsValueShownAsLabel = ShowValue.Checked;
            // DataBindTable names each series after its source column, so the tooltip shows which
            // field a bar or point represents.
            s.ToolTip = s.Name;
        }
    }

    /// <summary>
    /// Removes columns from the passed table itself and returns that same table. A column stays if
    /// its lower-cased name is in the comma-separated session list, or if it is the X column. For
    /// example, with the list "inbound,abandoned" and columns StartTime, Inbound and Outbound, only
    /// Outbound is removed. List entries are not trimmed, so "inbound, abandoned" would not match
    /// Abandoned.
    /// </summary>
    public DataTable GraphData(DataTable dt, string XAxisColumn)
    {
        // Without a session field selection, the table is returned unchanged and every column
        // becomes a series.
        if (Session["SelectACDFields"] != null)
        {
            string fields = Session["SelectACDFields"].ToString().ToLower();
            string[] arrField = fields.Split(',');
            if (arrField.Length > 0)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (Array.IndexOf(arrField, dt.Columns[i].ColumnName.ToLower()) == -1 && dt.Columns[i].ColumnName.ToLower() != XAxisColumn.ToLower())
                    {
                        dt.Columns.Remove(dt.Columns[i].ColumnName);
                        dt.AcceptChanges();
                        // Removing a column shifts the later ones down by one. Stepping i back
                        // re-checks the same position, which would otherwise skip the column that
                        // moved into it.
                        i--;
                    }
                }
            }
        }

        return dt;
    }
}
