/*
 * Shows a live breakdown of agent states for the campaigns stored in session as a grouped grid
 * with a percentage bar per row. Page_Load runs a grouped count query into dtTemp and binds it to
 * GVState, and GVState_RowDataBound reads dtTemp back row by row to size and colour each bar.
 * Group header rows per Process_Name are styled by helper_GroupHeader. drawPieChart takes a table
 * with the same State and count columns and writes a GIF pie chart with a legend straight into the
 * response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using GridViewHelperNameSpace;
using System.Drawing;
using System.Drawing.Imaging;

public class CRMStatus : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected GridView GVState;
    protected Timer Timer1;
    protected UpdatePanel UpdatePanel1;
    protected Label lblState;
    protected Label Process_Code;
    protected HtmlForm form1;

    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the query result so GVState_RowDataBound can read each row's State, StateCount and
    /// Campaign by grid row index during the bind.
    /// </summary>
    DataTable dtTemp = new System.Data.DataTable();
    System.Random rnd = new Random();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a campaign list in session the page registers a script that closes the window
        // and returns before any query runs and before the title is set.
        if (Session["CampaignId"] != null)
        {

            GridViewHelper helper = new GridViewHelper(this.GVState);
            // Groups the grid rows under a header row for each distinct Process_Name value, and
            // helper_GroupHeader styles those headers.
            helper.RegisterGroup("Process_Name", true, true);
            helper.GroupHeader += new GroupEvent(helper_GroupHeader);

                // For rows that are not Outbound and not Progressive, a Break CRM state wins;
                // otherwise a matching ACD code keeps INCOMING or OUTGOING and falls back to
                // CRM_State, and a non-matching code gives Idle. All other rows take INCOMING or
                // OUTGOING, else CRM_State. Rows are then counted per state, process label and
                // campaign, ordered by the label.
                dtTemp = FunctionClassObj.GetData("SELECT  State,Count(State) StateCount,Process_Name,Campaign  FROM (  SELECT CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN CASE WHEN CRM_State = 'Break' THEN 'Break' ELSE CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN CASE WHEN State = 'INCOMING' Or State = 'OUTGOING' THEN State ELSE CRM_State END ELSE 'Idle' END END ELSE CASE WHEN State = 'INCOMING' Or State = 'OUTGOING' THEN State ELSE CRM_State END END State, Process_Name + ' - ' + Campaign_Name + '(' + CONVERT(VARCHAR,Extention_ACD.Acd_Code) + ')' Process_Name,Campaign_Name Campaign  FROM Admin_Extention_Master  JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No  JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id  JOIN Process ON Process.Pid = Campaign_Master.Process_Id  WHERE Crm_State IS NOT NULL AND Agent_Name IS NOT NULL AND Campaign_Master.Campaign_Id IN(" + (Session["CampaignId"]) + ")) as t1 GROUP BY State,Process_Name,Campaign ORDER BY Process_Name");
                this.GVState.DataSource = dtTemp;
                // DataBind raises GVState_RowDataBound for each row, so dtTemp must already hold
                // this result.
                this.GVState.DataBind();
        }
        else
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            return;
        }
        if (Request.QueryString["Process"]!= null)
        {
            // The Process query value is HTML-encoded before it goes into the page title.
            this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : CRM Status";
        }
    }

    /// <summary>
    /// Only headers of the Process_Name group get the teal background and white Verdana text.
    /// </summary>
    void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
            if (groupName == "Process_Name")
            {
                row.BackColor = Color.FromArgb(65, 145, 169);
                row.Cells[0].ForeColor = Color.White;
                row.Cells[0].Font.Size = FontUnit.Parse("10");
                row.Cells[0].Font.Name = "Verdana";
                row.Cells[0].Text = row.Cells[0].Text;
            }
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Assumes grid rows and dtTemp rows line up by RowIndex.
    /// </summary>
    protected void GVState_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Sums StateCount over every row of the same campaign, doubling single quotes so the
            // name fits the Compute filter string.
            int CampaignTotal = FunctionClassObj.StringToInt((dtTemp.Compute("SUM(StateCount)", "Campaign='" + dtTemp.Rows[e.Row.RowIndex]["Campaign"].ToString().Replace("'", "''") + "'")).ToString());
            // The row's count over its campaign total, times 100, becomes the bar width in pixels;
            // a count of 3 in a campaign total of 12 gives 0.25 * 100 = 25.
            int per = Convert.ToInt32(FunctionClassObj.StringToDecimal(dtTemp.Rows[e.Row.RowIndex][1].ToString()) / CampaignTotal * 100);
            Label lblGraph = (e.Row.Cells[2].FindControl("lblGraph") as Label);
            Label lblGraphValue = (e.Row.Cells[2].FindControl("lblGraphValue") as Label);
            if (lblGraph != null)
            {
                lblGraph.Width = per;
                // State names are compared exactly and case-sensitively; any state not listed
                // falls through to white.
                if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Idle")
                {
                    lblGraph.BackColor = lblGraph.BackColor = Color.ForestGreen;
                    lblGraph.ForeColor = lblGraph.BackColor = Color.ForestGreen;
                }
                else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Ringing")
                {
                    lblGraph.BackColor = lblGraph.BackColor = Color.OrangeRed;
                    lblGraph.ForeColor = lblGraph.BackColor = Color.OrangeRed;
                }
                else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Incoming")
                {
                    lblGraph.BackColor = lblGraph.BackColor = Color.Wheat;
                    lblGraph.ForeColor = lblGraph.BackColor = Color.Wheat;
                }
                else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Outgoing")
                {
                    lblGraph.BackColor = lblGraph.BackColor = Color.Goldenrod;
                    lblGraph.ForeColor = lblGraph.BackColor = Color.Goldenrod;
                }
                else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Manual")
                {
                    lblGraph.BackColor = lblGraph.BackColor = Color.Crimson;
                    lblGraph.ForeColor = lblGraph.BackColor = Color.Crimson;
                }
                else
                {
                        lblGraph.BackColor = lblGraph.BackColor = Color.White;
                        lblGraph.ForeColor = lblGraph.BackColor = Color.White;
                }
                if (lblGraphValue != null)
                {
                    lblGraphValue.Text = per.ToString() + "%";
                }
            }
        }
    }
    /// <summary>
    /// Column 1 of each row must hold the count and the State column the label.
    /// </summary>
    public void drawPieChart(DataTable dtTable)
    {
        int total = 0;
        int i = 0;
        // After this loop i equals the row count and sizes the arrays below.
        for (i = 0; i < dtTable.Rows.Count; i++)
        {
            total += FunctionClassObj.StringToInt(dtTable.Rows[i][1].ToString());

        }

        float[] values = new float[i];
        // sub_total has one extra slot because each entry is the start angle of the next slice.
        float[] sub_total = new float[i + 1];
        string[] header_values = new string[i];
        sub_total[0] = 0;

        for (int j = 0; j < dtTable.Rows.Count; j++)
        {
            // Each count's share of the total is turned into degrees; counts 1 and 3 give 90 and
            // 270 degrees, starting at 0 and 90.
            float value = (float)((FunctionClassObj.StringToDecimal(dtTable.Rows[j][1].ToString()) / total) * 360);
            values[j] = value;
            sub_total[j + 1] = sub_total[j] + value;
            header_values[j] = dtTable.Rows[j]["State"].ToString();
        }
        Bitmap memoryImage = new Bitmap(250, 180);
        Graphics graph = Graphics.FromImage(memoryImage);
        graph.Clear(Color.White);
        Pen pen = new Pen(Color.Yellow, 0);
        // The pie fills the left 180 by 180 pixels, leaving the strip from x = 200 for the legend.
        Rectangle rectangle = new Rectangle(0, 0, 180, 180);
        graph.DrawEllipse(pen, rectangle);
        SolidBrush brush = new SolidBrush(Color.Red);
        FontFamily fontFamily = new FontFamily(System.Drawing.Text.GenericFontFamilies.Serif);
        Font fontText = new Font(fontFamily, 7);
        SolidBrush blueB = new SolidBrush(Color.Blue);
        int k = 20;
        for (int j = 0; j < i; j++)
        {
            // Labels are upper-cased here, so colour matching ignores case, and any other label is
            // drawn in crimson.
            if (header_values[j].ToString().ToUpper() == "IDLE")
            {
                brush = new SolidBrush(Color.ForestGreen);
            }
            else if (header_values[j].ToString().ToUpper() == "RING")
            {
                brush = new SolidBrush(Color.OrangeRed);
            }
            else if (header_values[j].ToString().ToUpper() == "INCOMING")
            {
                brush = new SolidBrush(Color.Wheat);
            }
            else if (header_values[j].ToString().ToUpper() == "OUTGOING")
            {
                brush = new SolidBrush(Color.Goldenrod);
            }
            else
            {
                brush = new SolidBrush(Color.Crimson);
            }
            graph.FillPie(brush, rectangle, sub_total[j], values[j]);
            graph.FillRectangle(brush, 200, k, 10, 10);
            graph.DrawString(header_values[j].ToString(), fontText, blueB, 220, k);
            // Each legend entry sits 30 pixels below the previous one, starting at y = 20.
            k += 30;
        }
        // The GIF bytes go straight to the response stream.
        memoryImage.Save(Response.OutputStream, ImageFormat.Gif);
        memoryImage.Dispose();
        graph.Dispose();
    }
}
