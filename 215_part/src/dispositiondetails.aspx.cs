/*
 * Shows how often each disposition was recorded for the campaigns held in session, grouped by
 * process, both as a configurable chart and as percentage bars in a grid. Page_Load closes the
 * window if no campaign is in session and fills the chart-type list on the first load. It then
 * queries grouped counts for the process named in the query string, keeps the table in dtTemp and
 * passes it to PieGraph. GVDisposition_RowDataBound reads the same dtTemp by row index, so grid
 * rows are assumed to line up with the query's rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing;
using System.Resources;
using System.Web.Profile;
public partial class cp_DispositionDetails : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();
    Random rnd = new Random();
    /// <summary>
    /// sProcessName and total carry the process whose sum is cached, and that sum, across
    /// RowDataBound calls.
    /// </summary>
    string sProcessName = "";
    int total;
    protected void Page_Load(object sender, EventArgs e)
    {
        // No query can be built without campaign ids, so the script closes the browser window and
        // processing stops.
        if (Session["CampaignId"] == null)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            return;
        }

        if (!IsPostBack)
        {
            // Lists every SeriesChartType name so the chosen value can be assigned straight to
            // ChartTypeName in PieGraph; filling it only on first load keeps the user's choice on
            // postback.
            ddlChartType.DataSource = System.Enum.GetNames(typeof(System.Web.UI.DataVisualization.Charting.SeriesChartType));
            ddlChartType.SelectedValue = "Pie";
            ddlChartType.DataBind();
        }

        int processId;
        // Nothing is queried or drawn without a numeric ProcessId; for example ProcessId=7 reads
        // Campaign_7_Mapping.
        if (!int.TryParse(Request.QueryString["ProcessId"], out processId))
        {
            return;
        }

        // StartDate and EndDate are appended as raw text just before GROUP BY; the ORDER BY on
        // Process_Name is what RowDataBound's per-process totals rely on.
        string Query = "SELECT Process_Name,Disposition,Count(Disposition) DispositionCount FROM Campaign_" + processId.ToString() + "_Mapping JOIN Campaign_Master ON Campaign_" + processId.ToString() + "_Mapping.Campaign_Id = Campaign_Master.Campaign_Id JOIN Process ON Campaign_Master.Process_Id = Process.Pid  WHERE Disposition IS NOT NULL AND Disposition <> '' AND Campaign_" + processId.ToString() + "_Mapping.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ")"; Query = Query + Session["StartDate"].ToString() + Session["EndDate"].ToString() + " GROUP BY Process_Name,Disposition ORDER BY Process_Name,Disposition ";

        dtTemp = FunctionClassObj.GetData(Query);
        PieGraph(dtTemp);
        if (Request.QueryString["Process"] != null)
        {
            this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Disposition Status";
        }
    }
    private void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        // Only group headers for Process_Name get the coloured header style.
        if (groupName == "Process_Name")
        {
            row.BackColor = Color.FromArgb(65, 145, 169);
            row.Cells[0].ForeColor = Color.White;
            row.Cells[0].Font.Size = 10;
            row.Cells[0].Font.Name = "Verdana";
            row.Cells[0].Text = row.Cells[0].Text;
        }
    }
    protected void btnRefresh_Click(object sender, EventArgs e)
    {

    }
    protected void GVDisposition_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
           
            Label lblProcessName = (Label)e.Row.Cells[2].FindControl("Process_Name");

            // The sum is recomputed only when the process changes, which works because rows arrive
            // sorted by process.
            if (lblProcessName != null && sProcessName != lblProcessName.Text)
            {
                // Apostrophes are doubled so process names containing quotes still match in the
                // Compute filter.
                total = FunctionClassObj.StringToInt(dtTemp.Compute("Sum(DispositionCount)", "Process_Name='" + lblProcessName.Text.Replace("'", "''") + "'").ToString());
                sProcessName = lblProcessName.Text;
            }

            // Column 2 is DispositionCount; for example 30 out of a process total of 120 gives 25.
            decimal total1 = (FunctionClassObj.StringToDecimal(dtTemp.Rows[e.Row.RowIndex][2].ToString()) / total) * 100;

            Label lblBar = (Label)e.Row.Cells[2].FindControl("lblGraph");
            Label lblBarValue = (Label)e.Row.Cells[2].FindControl("lblGraphValue");

            if (lblBar != null)
            {
                // Width is the rounded percentage in pixels, so a bar spans at most 100 pixels.
                lblBar.Width = Convert.ToInt32(total1);
                lblBar.ForeColor = lblBar.BackColor = Color.FromArgb(rnd.Next(0, 255), rnd.Next(0, 255), rnd.Next(0, 255));

                if (lblBarValue != null)
                {
                    // Pads the value to ten characters with two decimals, e.g. "     25.00%".
                    lblBarValue.Text = String.Format("{0,10:0.00}", total1) + "%";
                }
            }
        }
    }
    protected void AutoRefresh_CheckedChanged(object sender, EventArgs e)
    {
        if (Timer1.Enabled == false)
        {
            Timer1.Enabled = true;
        }
        else
            Timer1.Enabled = false;
    }

    public void PieGraph(DataTable dtTemp)
    {
        // A new chart is built on every request and added to PlaceHolder1 at the end, so options
        // apply on each postback.
        Chart Chart1 = new Chart();

        if (dtTemp.Rows.Count > 0)
        {
            Chart1.Titles.Add(dtTemp.Rows[0]["Process_Name"].ToString());
        }
        Chart1.ChartAreas.Add("ChartArea1");
        Chart1.Legends.Add("Legend1");

        Chart1.DataBindTable(dtTemp.DefaultView, "Disposition");

        Chart1.ChartAreas[0].AxisX.Title = "Disposition";
        Chart1.ChartAreas[0].AxisY.Title = "Count";
        Chart1.ChartAreas["ChartArea1"].AxisX.Interval = 1;
        Chart1.ChartAreas["ChartArea1"].AxisX.LabelAutoFitMinFontSize = 10;


        Chart1.ChartAreas[0].Area3DStyle.Enable3D = cbUse3D.Checked;
        Chart1.ChartAreas[0].Area3DStyle.Inclination = Convert.ToInt32(rblInclinationAngle.SelectedValue);

        Chart1.Legends[0].Enabled = ShowLegend.Checked;


        // Values of 99 or below leave the chart's default size in place.
        if (FunctionClassObj.StringToInt(chartWidth.Text) > 99)
        {
            Chart1.Width = FunctionClassObj.StringToInt(chartWidth.Text);
        }

        if (FunctionClassObj.StringToInt(chartHeight.Text) > 99)
        {
            Chart1.Height = FunctionClassObj.StringToInt(chartHeight.Text);
        }

        // For these proportional types, labels show percentage and count, and the legend names
        // each disposition.
        if (ddlChartType.SelectedValue == "Pie" || ddlChartType.SelectedValue == "Funnel" || ddlChartType.SelectedValue == "Pyramid")
        {
            Chart1.Series[0].Label = "#PERCENT ( #VALY )";
            Chart1.Series[0].LegendText = "#AXISLABEL";
        }

        foreach (System.Web.UI.DataVisualization.Charting.Series charts in Chart1.Series)
        {
            // Any exception from setting the type name is swallowed, leaving that series with its
            // earlier type.
            try
            {
                charts.ChartTypeName = ddlChartType.SelectedValue;
            }
            catch
            {
            }

            charts.IsValueShownAsLabel = ShowValue.Checked;
        }

        PlaceHolder1.Controls.Add(Chart1);
    }
}
