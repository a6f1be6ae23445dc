/*
 * Renders a live queue-size chart for the campaign IDs held in session. Page_Load builds a SQL
 * query from those IDs, loads the result into dtTemp, binds it to Chart1 and colours each bar and
 * legend entry with its campaign colour. DrawTable builds an HTML-table alternative from the same
 * dtTemp, so it needs Page_Load to have filled dtTemp earlier in the request. It sets its bar
 * row's background to the per-session JPEG that drawBackImage writes under ~/ImagesGraph, the
 * folder Page_Load creates.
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
using System.IO;
using System.Drawing;
using System.Web.UI.DataVisualization.Charting;

public class PBXStatus : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected DropDownList ddlChartType;
    protected RadioButtonList rblInclinationAngle;
    protected CheckBox UseLegendOutSide;
    protected CheckBox cbUse3D;
    protected TextBox chartWidth;
    protected TextBox chartHeight;
    protected CheckBox ShowValue;
    protected Label Label1;
    protected Chart Chart1;
    protected UpdatePanel UpdatePanel2;
    protected System.Web.UI.Timer Timer1;
    protected PlaceHolder PlaceHolder1;
    protected HiddenField sqlQuery;
    protected Label lblMessage;
    protected Label lblMaxCallInQueue;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Query result shared by Page_Load, which fills it on every request, and DrawTable, which only
    /// reads it.
    /// </summary>
    DataTable dtTemp = new DataTable();
    DataTable dtACDName = new DataTable();
    private int maxHeight;
    private int total;

    string ACDCode = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // A request with no logged-in user gets a script that closes the browser window, and
            // nothing else runs.
            if (Session["UserId"] == null)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
                return;
            }

            // Created before any image is saved there, because drawBackImage writes into this
            // folder without checking that it exists.
            if (!Directory.Exists(Server.MapPath("~//ImagesGraph")))
                Directory.CreateDirectory(Server.MapPath("~//ImagesGraph"));

            lblMessage.Text = "";

            if (!IsPostBack)
            {
                // Setting SelectedValue before DataBind is accepted, and the value is applied once
                // the enum names are bound. "Column" must match a SeriesChartType name.
                ddlChartType.DataSource = Enum.GetNames(typeof(SeriesChartType));
                ddlChartType.SelectedValue = "Column";
                ddlChartType.DataBind();

                // The query-string value is HTML-encoded before it goes into the page title.
                if (Request.QueryString["Process"] != null) this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Queue Status";
                lblMaxCallInQueue.Text = FunctionClassObj.ExecuteScalarString("Select Top 1 Max_Call_In_Queue FROM Company_Setup");
                sqlQuery.Value = BuildQueueQuery();
            }

            // Runs on every postback, including timer ticks, so each refresh shows current queue
            // sizes.
            dtTemp = FunctionClassObj.GetData(BuildQueueQuery());

            Chart1.Legends.Add("Legend1");
            // The Y axis is fixed at a maximum of 20 with gridlines every 2 calls, whatever the
            // data holds.
            Chart1.ChartAreas[0].AxisY.Maximum = 20;
            Chart1.ChartAreas[0].AxisY.Interval = 2;

            Chart1.Legends[0].BackColor = System.Drawing.Color.FromName("Snow");
            Chart1.Legends[0].BorderColor = System.Drawing.Color.FromName("HotPink");
            Chart1.Legends[0].ForeColor = System.Drawing.Color.FromName("Green");

            // Uses AcdName as the X value, giving one point per row in dtTemp order. The legend
            // loop below relies on that order.
            Chart1.DataBindTable(dtTemp.DefaultView, "AcdName");

            Chart1.ChartAreas[0].AxisX.Title = "Campaign";
            Chart1.ChartAreas[0].AxisY.Title = "No of Calls in Queue";

            this.Chart1.ChartAreas["ChartArea1"].AxisX.Interval = 1;
            this.Chart1.ChartAreas["ChartArea1"].AxisX.LabelAutoFitMinFontSize = 10;

            Chart1.ChartAreas[0].Area3DStyle.Enable3D = cbUse3D.Checked;
            // A non-numeric selected value throws here and ends up in lblMessage.
            Chart1.ChartAreas[0].Area3DStyle.Inclination =
                Convert.ToInt32(rblInclinationAngle.SelectedValue);

            if (UseLegendOutSide.Checked)
            {
                // "NotSet" undocks the legend from the chart area, so it is drawn outside the
                // plot.
                Chart1.Legends["Legend1"].DockedToChartArea = "NotSet";
            }
            else
            {
                Chart1.Legends["Legend1"].DockedToChartArea = "ChartArea1";
            }

            // Only sizes above 300 pixels are applied. Smaller values keep the chart's existing
            // width and height.
            if (FunctionClassObj.StringToInt(chartWidth.Text) > 300)
            {
                Chart1.Width = (Unit)FunctionClassObj.StringToInt(chartWidth.Text);
            }
            if (FunctionClassObj.StringToInt(chartHeight.Text) > 300)
            {
                Chart1.Height = (Unit)FunctionClassObj.StringToInt(chartHeight.Text);
            }

            int i = 0;

            // Each series is updated in its own try, so a chart type one series rejects leaves
            // that series unchanged and the loop continues.
            foreach (Series s in Chart1.Series)
            {
                try
                {
                    s.ChartTypeName = ddlChartType.SelectedValue;
                    s.IsValueShownAsLabel = ShowValue.Checked;
                }
                catch
                {
                }
            }

            // i indexes the dtTemp row for each point. The legend item and the bar for one
            // campaign both take that row's Campaign_Color, prefixed with "#".
            foreach (DataPoint bar in Chart1.Series[0].Points)
            {
                System.Web.UI.DataVisualization.Charting.LegendItem myLegendItem;
                myLegendItem = new System.Web.UI.DataVisualization.Charting.LegendItem();
                myLegendItem.MarkerStyle = System.Web.UI.DataVisualization.Charting.MarkerStyle.Square;
                myLegendItem.Color = FunctionClassObj.HexToColor("#" + dtTemp.Rows[i]["Campaign_Color"].ToString().Trim());
                myLegendItem.Name = dtTemp.Rows[i]["AcdName"].ToString();
                Chart1.Legends[0].CustomItems.Add(myLegendItem);

                Chart1.Legends["Legend1"].CustomItems[i].Name = dtTemp.Rows[i]["AcdName"].ToString();
                Chart1.Legends["Legend1"].CustomItems[i].Color = FunctionClassObj.HexToColor("#" + dtTemp.Rows[i]["Campaign_Color"].ToString().Trim());

                bar.Color = FunctionClassObj.HexToColor("#" + dtTemp.Rows[i]["Campaign_Color"].ToString().Trim());
                i++;
            }
        }
        catch (Exception ex)
        {
            // Any failure is shown on the page instead of being thrown, so the chart may be left
            // partly configured.
            lblMessage.Text = ex.Message;
        }
    }

    private string BuildQueueQuery()
    {
        string campaignIds = "";
        // Takes the comma-separated session value, strips spaces and single quotes from each part
        // and keeps only parts that parse as a long. For example, "'12', 7,abc" becomes "12,7".
        // Only digit strings are pasted into the IN list.
        foreach (string part in Convert.ToString(Session["CampaignId"]).Split(','))
        {
            long id;
            if (long.TryParse(part.Trim().Trim('\''), out id))
                campaignIds += (campaignIds.Length > 0 ? "," : "") + id.ToString();
        }

        // Sums queue per ACD code, campaign name and colour. The name is aliased ACDName, which
        // Page_Load and DrawTable read.
        return "SELECT Trunk_Status.ACD_Code,Campaign_Name ACDName,Campaign_Color,SUM(CONVERT(SMALLINT,queue))queue FROM Trunk_Status JOIN Campaign_Master ON Campaign_Master.Campaign_Id=Trunk_Status.campaign_id " +
            "WHERE Campaign_Master.Campaign_Id IN (" + campaignIds
            + ") GROUP BY Trunk_Status.ACD_Code,Campaign_Name ,Campaign_Color";
    }

    /// <summary>
    /// Builds a three-row table: bars, counts and vertical names. Each dtTemp row adds a data cell
    /// and a narrow spacer cell to every one of the three rows.
    /// </summary>
    public void DrawTable()
    {
        Label QueueColor, QueueCount, QueueText;
        Table theTable = new Table();
        theTable.CellPadding = 0;
        theTable.CellSpacing = 0;

        TableRow TR1 = new TableRow();
        // The background is the grid image that drawBackImage saves under the session ID.
        TR1.Style.Value = "BACKGROUND-IMAGE: url(../ImagesGraph/" + Session.SessionID.ToString() + ".jpg);";
        TableRow TR2 = new TableRow();
        TableRow TR3 = new TableRow();

        // The scale comes from the label text that Page_Load fills from Company_Setup.
        maxHeight = FunctionClassObj.StringToInt(lblMaxCallInQueue.Text);

        for (int r = 0; r < dtTemp.Rows.Count; r++)
        {
            {
                //TABLE - ROW 1
                TableCell TC21 = new TableCell();
                TC21.VerticalAlign = VerticalAlign.Bottom;
                QueueColor = new Label();
                QueueColor.Width = 25;
                int i = FunctionClassObj.StringToInt(dtTemp.Rows[r]["queue"].ToString());
                // Clamps the value so that a queue larger than the configured maximum draws a
                // full-height bar.
                if (i > maxHeight)
                {
                    i = maxHeight;
                }

                // Bars scale linearly to 200 pixels, so a queue of 5 with a maxHeight of 20 gives
                // 50. Values above maxHeight are clamped first, so no bar grows past 200. When
                // maxHeight is zero every bar gets zero height.
                int ApplyHeight = maxHeight > 0 ? Convert.ToInt32((Convert.ToDecimal(i) / maxHeight) * 200) : 0;

                // The first data row is drawn as a transparent 205-pixel spacer with no tooltip.
                // Its count and name still appear in rows 2 and 3.
                if (r != 0)
                {
                    TC21.Style.Value = "BORDER-BOTTOM: #000000 1px solid";
                    QueueColor.Height = ApplyHeight;
                    QueueColor.BackColor = QueueColor.ForeColor = FunctionClassObj.HexToColor("#" + dtTemp.Rows[r]["Campaign_Color"].ToString());
                }
                else
                {
                    QueueColor.Height = 205;
                    QueueColor.BackColor = System.Drawing.Color.Transparent;
                }

                TC21.Controls.Add(QueueColor);
                TR1.Cells.Add(TC21);

                // A one-pixel cell with the same bottom border carries the baseline between bars.
                TC21 = new TableCell();
                TC21.Width = 1;
                TC21.Style.Value = "BORDER-BOTTOM: #000000 1px solid";
                TR1.Cells.Add(TC21);

                //TABLE - ROW 2
                TableCell TC31 = new TableCell();
                TC31.VerticalAlign = VerticalAlign.Bottom;
                TC31.HorizontalAlign = HorizontalAlign.Center;
                QueueCount = new Label();

                // Tooltips combine the trimmed ACD code and the campaign name, and they are set
                // only on real bars.
                if (r != 0)
                {
                    QueueColor.ToolTip = dtTemp.Rows[r]["ACD_Code"].ToString().Trim() + "-" + dtTemp.Rows[r]["ACDName"].ToString();
                    QueueCount.ToolTip = dtTemp.Rows[r]["ACD_Code"].ToString().Trim() + "-" + dtTemp.Rows[r]["ACDName"].ToString();
                }

                QueueCount.Font.Bold = true;
                QueueCount.Font.Name = "Verdana";
                QueueCount.Font.Size = 9;
                QueueCount.ForeColor = FunctionClassObj.HexToColor("#" + dtTemp.Rows[r]["Campaign_Color"].ToString());
                QueueCount.Text = dtTemp.Rows[r]["QUEUE"].ToString();
                QueueCount.Width = 25;

                TC31.Controls.Add(QueueCount);
                TR2.Cells.Add(TC31);

                TC31 = new TableCell();
                TC31.Width = 2;
                TR2.Cells.Add(TC31);

                //TABLE - ROW 3
                TableCell TC41 = new TableCell();
                // Row 3 cells match the 205-pixel bar row height so the vertical names line up
                // beneath it.
                TC41.Height = 205;
                QueueText = new Label();
                TC41.VerticalAlign = VerticalAlign.Middle;
                TC41.HorizontalAlign = HorizontalAlign.Center;
                QueueText.Width = 25;
                QueueText.CssClass = "verticaltext";
                QueueText.Font.Bold = true;
                QueueText.Font.Name = "Verdana";
                QueueText.Font.Size = 8;
                QueueText.ForeColor = FunctionClassObj.HexToColor("#" + dtTemp.Rows[r]["Campaign_Color"].ToString());
                QueueText.Text = dtTemp.Rows[r]["ACDName"].ToString();

                TC41.Controls.Add(QueueText);
                TR3.Cells.Add(TC41);

                TC41 = new TableCell();
                TC41.Width = 1;
                TR3.Cells.Add(TC41);

            }
        }

        // Rows must be added in this order so the counts sit under the bars and the names under
        // the counts.
        theTable.Rows.Add(TR1);
        theTable.Rows.Add(TR2);
        theTable.Rows.Add(TR3);

        PlaceHolder1.Controls.Add(theTable);
    }

    /// <summary>
    /// Draws a white grid image with one horizontal line per iBarHeight pixels, numbered upward
    /// from the bottom. iBarHeight must be positive or the loop never ends.
    /// </summary>
    public void drawBackImage(int iHeight, int iWidth, int iBarHeight)
    {
        // Adds a 5-pixel margin. With iHeight 200 the image is 205 pixels tall, the same as the
        // spacer cell in DrawTable.
        iHeight = iHeight + 5;

        Bitmap B = new Bitmap(iWidth, iHeight);
        Graphics g = Graphics.FromImage(B);
        g.Clear(Color.White);
        Pen p = new Pen(Color.Black, 0);
        Brush b = new SolidBrush(Color.Black);
        FontFamily family = new FontFamily(System.Drawing.Text.GenericFontFamilies.SansSerif);
        System.Drawing.Font font = new System.Drawing.Font(family, 7);
        Brush bBlack = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

        // Vertical axis at x = 25, starting 5 pixels from the top.
        g.DrawLine(p, new Point(25, 5), new Point(25, iHeight));

        int mtx = 0;
        // With height 205 and step 10, lines fall at y = 205, 195, … 5, which is 21 lines. The
        // bottom line is unlabelled and the others read 1 to 20.
        for (int y = iHeight; y >= 0; y = y - iBarHeight)
        {
            g.DrawLine(p, new Point(20, y), new Point(iWidth, y));
            if (mtx > 0)
                g.DrawString(mtx.ToString(), font, b, 0, y - 6);
            mtx++;
        }
        // Saved as <SessionID>.jpg, the file name DrawTable uses for its background.
        B.Save(Server.MapPath(@"~//ImagesGraph//" + Session.SessionID.ToString() + ".jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
        B.Dispose();
        g.Dispose();
    }

    /// <summary>
    /// The body is empty because the tick's postback alone makes Page_Load reload the data and
    /// rebuild the chart.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }
}
