/*
 * Shows, for each campaign id held in the session, how that campaign's agents are split across CRM
 * states. For each id it runs one grouped SQL query and hands the rows to PieGraph, which builds a
 * chart using the page's type, 3D, legend, size and label options and adds it to PlaceHolder1.
 * drawPieChart is a hand-drawn GDI+ alternative: it saves a JPEG under TempImages for the session
 * and adds an Image control pointing at it. Both colour each slice by matching keywords in the
 * state name. With no campaign id in the session, the page only sends script that closes the
 * browser window.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing;

public partial class CRMStatusPieChart : System.Web.UI.Page
{
    /// <summary>
    /// Helper used for the SQL queries and for the text-to-number conversions below.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds only the latest query result; it is overwritten for every campaign in the loop.
    /// </summary>
    DataTable dtTemp = new DataTable();
    private Random rnd = new Random();
    private System.Web.UI.WebControls.Image Image1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["CampaignId"] != null)
        {
            // The chart-type list is filled only on the first request, so the user's choice
            // survives postbacks; Pie is the starting choice.
            if (!IsPostBack)
            {
                ddlChartType.DataSource = Enum.GetNames(typeof(SeriesChartType));
                ddlChartType.SelectedValue = "Pie";
                ddlChartType.DataBind();
            }

         
            string strCampaignId = Convert.ToString(Session["CampaignId"]);
            // The session value is a comma list; for "12, x,7" charts are built for 12 and 7, and
            // "x" is skipped by the TryParse below.
            string[] campaignArray = strCampaignId.Split(',');
            for (int i = 0; i < campaignArray.Length; i++)
            {
                long campaignId;
                // Only values that parse as a long go on, so the text joined into the SQL is
                // always a plain number.
                if (!long.TryParse(campaignArray[i].Trim(), out campaignId))
                    continue;

                // Each row is labelled with its CRM_State when the extension's ACD code equals
                // ACD_Code_Ext, otherwise 'Idle'; rows are then counted per state, process label
                // and campaign. PieGraph reads the State and Campaign columns by name, while
                // drawPieChart reads the count as column index 1.
                dtTemp = FunctionClassObj.GetData("SELECT State,Count(State) StateCount,Process_Name,Campaign " +
                 " FROM (" +
                 " SELECT CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN CRM_State ELSE 'Idle' END State, Process_Name + ' - ' + Campaign_Name + '(' + CONVERT(VARCHAR,Extention_ACD.Acd_Code) + ')' Process_Name,Campaign_Name Campaign " +
                 " FROM Admin_Extention_Master " +
                 " JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No " +
                 " JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id " +
                 " JOIN Process ON Process.Pid = Campaign_Master.Process_Id " +
                 " WHERE Crm_State IS NOT NULL AND Agent_Name IS NOT NULL AND Campaign_Master.Campaign_Id  = " + campaignId.ToString() + " ) as t1 " +
                 " GROUP BY State,Process_Name,Campaign ORDER BY Process_Name");

                // One chart is appended per campaign, in the order the ids appear in the session.
                PieGraph(dtTemp);
            }
        }
        else
        {
            // The return stops the title being set for a page that is closing.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            return;
        }

        if (Request.QueryString["Process"] != null)
        {
            this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString() + " : CRM Status");
        }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Expects rows with the state count at column index 1 and a State column, the shape the
    /// Page_Load query returns.
    /// </summary>
    public void drawPieChart(DataTable dtTable, string sCampaignId)
    {
        long campaignId;
        if (!long.TryParse(sCampaignId, out campaignId))
            return;

        int total = 0;
        for (int j = 0; j < dtTable.Rows.Count; j++)
        {
            total += FunctionClassObj.StringToInt(dtTable.Rows[j][1].ToString());
        }

        float[] angleArr = new float[dtTable.Rows.Count];
        float[] locationArr = new float[dtTable.Rows.Count + 1];
        string[] stateArr = new string[dtTable.Rows.Count];
        locationArr[0] = 0;
        for (int m = 0; m < dtTable.Rows.Count; m++)
        {
            float tangle;
            // Each slice's sweep is its share of 360 degrees and its start is the running sum;
            // counts 3 and 1 give total 4, sweeps 270 and 90, and starts 0 and 270.
            tangle = (float)((FunctionClassObj.StringToDecimal(dtTable.Rows[m][1].ToString()) / total) * 360);
            angleArr[m] = tangle;
            locationArr[m + 1] = locationArr[m] + tangle;
            // The legend text carries the rounded percentage, so those counts give "Idle(75%)" and
            // "Break(25%)".
            stateArr[m] = dtTable.Rows[m]["State"].ToString() + "(" + Convert.ToInt32((FunctionClassObj.StringToDecimal(dtTable.Rows[m][1].ToString()) / total) * 100) + "%)";
        }
        // On the 200x120 canvas the pie takes the 100x100 square at the left, the legend starts at
        // x=110 and the campaign caption sits at y=105.
        Bitmap newBitmap = new Bitmap(200, 120);
        Graphics atGraphics = Graphics.FromImage(newBitmap);
        atGraphics.Clear(System.Drawing.Color.White);
        Pen atPen = new Pen(System.Drawing.Color.Yellow, 0);
        Rectangle atRectangle = new Rectangle(0, 0, 100, 100);
        atGraphics.DrawEllipse(atPen, atRectangle);
        Brush btBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);
        FontFamily ftFont = new FontFamily(System.Drawing.Text.GenericFontFamilies.SansSerif);
        Font drawFont = new Font(ftFont, 8);
        SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.Blue);
        int listPosition = 20;
        for (int k = 0; k < dtTable.Rows.Count; k++)
        {
            // The first keyword found wins, so a label holding both IDLE and BREAK is green;
            // RINGING and RING give the same colour, and any label with no keyword is filled
            // white.
            if (stateArr[k].ToUpper().Contains("IDLE"))
            {
                btBrush = new System.Drawing.SolidBrush(System.Drawing.Color.ForestGreen);
            }
            else if (stateArr[k].ToUpper().Contains("RINGING"))
            {
                btBrush = new System.Drawing.SolidBrush(System.Drawing.Color.OrangeRed);
            }
            else if (stateArr[k].ToUpper().Contains("RING"))
            {
                btBrush = new System.Drawing.SolidBrush(System.Drawing.Color.OrangeRed);
            }
            else if (stateArr[k].ToUpper().Contains("INCOMING"))
            {
                btBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Wheat);
            }
            else if (stateArr[k].ToUpper().Contains("OUTGOING"))
            {
                btBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Goldenrod);
            }
            else if (stateArr[k].ToUpper().Contains("MANUAL"))
            {
                btBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Crimson);
            }
            else if (stateArr[k].ToUpper().Contains("BREAK"))
            {
                btBrush = new System.Drawing.SolidBrush(System.Drawing.Color.YellowGreen);
            }
            else
            {
                btBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            }
            // GDI+ measures the start angle and sweep clockwise from the positive x-axis.
            atGraphics.FillPie(btBrush, atRectangle, locationArr[k], angleArr[k]);
            atGraphics.FillRectangle(btBrush, 110, listPosition, 10, 10);
            atGraphics.DrawString(stateArr[k].ToString(), drawFont, drawBrush, 120, listPosition);
            // Legend entries are 12 pixels apart, so about eight fit below y=20 before the canvas
            // ends.
            listPosition += 12;

        }
        // The caption is the campaign name with its ACD code, looked up again by id.
        atGraphics.DrawString(FunctionClassObj.ExecuteScalarString("SELECT Campaign_Name + '(' + Convert(Varchar,ACD_Code) + ')' FROM Campaign_Master WHERE Campaign_Id = " + campaignId.ToString()), new Font(ftFont, 10), new SolidBrush(System.Drawing.Color.Black), 1, 105);

        // The file name uses the session id and campaign id so users and campaigns do not
        // overwrite each other's images; the session folder is not created here.
        newBitmap.Save(Server.MapPath("~//TempImages//" + Session.SessionID.ToString() + "//CRM" + sCampaignId + ".jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);


        Image1 = new System.Web.UI.WebControls.Image();
        // The campaign id in the control ID keeps each image's ID distinct on the page.
        Image1.ID = "pie" + sCampaignId;
        Image1.ImageUrl = ("~//TempImages//" + Session.SessionID.ToString() + "//CRM" + sCampaignId + ".jpg");
        PlaceHolder1.Controls.Add(Image1);

        newBitmap.Dispose();
        atGraphics.Dispose();
    }

    /// <summary>
    /// Builds one chart from the grouped state counts; the rows must have State and Campaign
    /// columns.
    /// </summary>
    public void PieGraph(DataTable dtTemp)
    {
        Chart Chart1 = new Chart();
        if (dtTemp.Rows.Count > 0)
        {
            // An empty result gets no title, but a chart is still added.
            Chart1.Titles.Add(dtTemp.Rows[0]["Campaign"].ToString());
        }
        Chart1.ChartAreas.Add("ChartArea1");
        Chart1.Legends.Add("Legend1");
        // Using State as the X field makes each point's AxisLabel the state name, which the colour
        // loop below reads.
        Chart1.DataBindTable(dtTemp.DefaultView, "State");

        //Setting titles
        Chart1.ChartAreas[0].AxisX.Title = "State";
        Chart1.ChartAreas[0].AxisY.Title = "Count";

        Chart1.ChartAreas["ChartArea1"].AxisX.Interval = 1;
        Chart1.ChartAreas["ChartArea1"].AxisX.LabelAutoFitMinFontSize = 10;

        Chart1.ChartAreas[0].Area3DStyle.Enable3D = cbUse3D.Checked;

        Chart1.ChartAreas[0].Area3DStyle.Inclination = Convert.ToInt32(rblInclinationAngle.SelectedValue);

        // Show or hide legend
        Chart1.Legends[0].Enabled = ShowLegend.Checked;

        // Set width 
        if (FunctionClassObj.StringToInt(chartWidth.Text) > 99)
            Chart1.Width = FunctionClassObj.StringToInt(chartWidth.Text);

        // Set height 
        if (FunctionClassObj.StringToInt(chartHeight.Text) > 99)
            Chart1.Height = FunctionClassObj.StringToInt(chartHeight.Text);


        // Percent labels, with axis labels as legend text, are set only for types where each point
        // is a slice.
        if (ddlChartType.SelectedValue == "Pie" ||
            ddlChartType.SelectedValue == "Funnel" ||
            ddlChartType.SelectedValue == "Pyramid")
        {

            Chart1.Series[0].Label = "#PERCENT";
            Chart1.Series[0].LegendText = "#AXISLABEL";
        }


        foreach (System.Web.UI.DataVisualization.Charting.Series charts in Chart1.Series)
        {
            // A type name the chart rejects is ignored, and the series keeps its current type.
            try
            {
                charts.ChartTypeName = ddlChartType.SelectedValue;
            }
            catch
            {
            }
            charts.IsValueShownAsLabel = ShowValue.Checked;

        }
        // Only the first series is coloured, with the same keyword order as drawPieChart but
        // matched on the plain state name.
        for (int n = 0; Chart1.Series[0].Points.Count > n; n++)
        {
            if (Chart1.Series[0].Points[n].AxisLabel.ToUpper().Contains("IDLE"))
            {
                Chart1.Series[0].Points[n].Color = System.Drawing.Color.ForestGreen;
            }
            else if (Chart1.Series[0].Points[n].AxisLabel.ToUpper().Contains("RINGING"))
            {
                Chart1.Series[0].Points[n].Color = System.Drawing.Color.OrangeRed;
            }
            else if (Chart1.Series[0].Points[n].AxisLabel.ToUpper().Contains("RING"))
            {
                Chart1.Series[0].Points[n].Color = System.Drawing.Color.OrangeRed;
            }
            else if (Chart1.Series[0].Points[n].AxisLabel.ToUpper().Contains("INCOMING"))
            {
                Chart1.Series[0].Points[n].Color = System.Drawing.Color.Wheat;
            }
            else if (Chart1.Series[0].Points[n].AxisLabel.ToUpper().Contains("OUTGOING"))
            {
                Chart1.Series[0].Points[n].Color = System.Drawing.Color.Goldenrod;
            }
            else if (Chart1.Series[0].Points[n].AxisLabel.ToUpper().Contains("MANUAL"))
            {
                Chart1.Series[0].Points[n].Color = System.Drawing.Color.Crimson;
            }
            else if (Chart1.Series[0].Points[n].AxisLabel.ToUpper().Contains("BREAK"))
            {
                Chart1.Series[0].Points[n].Color = System.Drawing.Color.YellowGreen;
            }
            else
            {
                Chart1.Series[0].Points[n].Color = System.Drawing.Color.White;
            }
        }

        // Added to the same placeholder on each pass, so several campaigns give stacked charts.
        PlaceHolder1.Controls.Add(Chart1);
    }
}
