/*
 * Shows the logged-in agents of the campaigns listed in Session["CampaignId"] in a GridView
 * grouped by process, and rebuilds the query and rebinds the grid on every load, first request or
 * postback. BindDataGrid stores the result in dtTemp. GVAgent_RowDataBound reads that same table
 * by row index to colour rows by CRM state and to number rows within each process, keeping its
 * running number in the count field. The sort, timer and logout handlers run after Page_Load has
 * already bound the grid, so their changes show on the next postback. drawPieChart draws a table
 * of per-state counts to a GIF file.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


public partial class Admin_TestAgentStatus : System.Web.UI.Page
{
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Filled by BindDataGrid and read by GVAgent_RowDataBound during the same bind, so it must be
    /// set before any row is bound.
    /// </summary>
    DataTable dtTemp = new DataTable();
    DataTable dtMain = new DataTable();



    protected void Page_Load(object sender, EventArgs e)
    {
        // The helper is wired before BindDataGrid runs, so grouping and the GroupHeader handler
        // are in place when the rows are created.
        GridViewHelper helper = new GridViewHelper(this.GVAgent);
        helper.RegisterGroup("Process_Name", true, true);
        helper.GroupHeader += new GroupEvent(helper_GroupHeader);
        helper.ApplyGroupSort();
        
        if(Session["CampaignId"] != null)
        { 
            // Duration adds the seconds since State_Time to midnight and formats the result with
            // style 108 as hh:mm:ss, so 3725 seconds gives 01:02:05. Xlite is 'Red' only when
            // Computer_Name is an empty string; otherwise it is 'Green'.
            string getString = "Agent_Name AgentName,Extention_No ExtNo,Campaign_Name Campaign,Dial_Mode DialMode, Caller_Id CallerId,Called_No CalledNo,CRM_State State,State PBXState,Break_Name,CONVERT(char(10),DateAdd(ss,DateDiff(ss,State_Time,Getdate()),'00:00:00'),108) Duration,CASE WHEN (Computer_Name IS NULL or Computer_Name <> '') THEN 'Green' ELSE 'Red' END Xlite " +
                "FROM Admin_Extention_Master JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Admin_Extention_Master.Campaign_Id Join Process ON Process.pid=Campaign_Master.Process_id " +
                "WHERE Agent_Name IS NOT NULL AND Admin_Extention_Master.Campaign_Id IN(" + Session["CampaignId"] + ")";
        
            if (!IsPostBack)
            {
                // Only the shared tail of the query is kept in the hidden field, without the
                // "SELECT Process_Name," prefix.
                sqlQuery.Value = getString;
            }

            // ViewState["OrderBy"] is set by GVAgent_Sorting, so a chosen column replaces the
            // default ordering by process from the postback after the click.
            if (ViewState["OrderBy"] == null)
                BindDataGrid("SELECT Process_Name,"+ getString + " ORDER BY Process_Name");
            else
                BindDataGrid("SELECT Process_Name," + getString + " ORDER BY " + ViewState["OrderBy"].ToString());

        }
        else
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
   
    }

   
    void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        if (groupName == "Process_Name")
        {
            // Only the Process_Name group gets this styling; the six non-breaking spaces indent
            // the group title.
            row.BackColor = System.Drawing.Color.FromArgb(60, 0, 9);
            row.Cells[0].ForeColor = System.Drawing.Color.White;
            row.Cells[0].Text = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Process : " + row.Cells[0].Text;
        }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Agents whose Last_Time is more than 180 seconds old lose their Agent_Name, and
        // Page_Load's Agent_Name IS NOT NULL filter then drops them from the grid.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Agent_Name IS NOT NULL and datediff(ss,Last_Time,Getdate()) > 180");
    }

    protected void GVAgent_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            // Matching is exact and case-sensitive; any other State, including the blank
            // placeholder row, keeps the default row colour.
            if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Idle")
            {
                e.Row.BackColor = System.Drawing.Color.ForestGreen;
            }

            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Ringing")
            {
                e.Row.BackColor = System.Drawing.Color.OrangeRed;
            }

            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Incoming")
            {
                e.Row.BackColor = System.Drawing.Color.Wheat;

            }

            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Outgoing")
            {
                e.Row.BackColor = System.Drawing.Color.Goldenrod;
               
            }

            else if (dtTemp.Rows[e.Row.RowIndex]["State"].ToString() == "Manual")
            {

                e.Row.BackColor = System.Drawing.Color.Crimson;
                
            }

           Label lblXlite = (Label)e.Row.Cells[1].FindControl("lblXlite");
           if (lblXlite != null)
           {
               // The colour name comes from the query's Xlite column, which is either 'Green' or
               // 'Red'.
               lblXlite.ForeColor = System.Drawing.Color.FromName(dtTemp.Rows[e.Row.RowIndex]["xlite"].ToString());
               e.Row.Cells[1].BackColor = System.Drawing.Color.White;
           }
           
            Label lbl = (Label)e.Row.Cells[0].FindControl("Label1");

            // Numbers restart at 1 for each process group. For processes A, A, B, the labels are
            // 1, 2, 1, and count ends each row one above the label just written.
            if (e.Row.RowIndex == 0)
            {
                lbl.Text = (count + 1).ToString();
                count = 1;
            }
            else if (dtTemp.Rows[e.Row.RowIndex]["Process_Name"].ToString() == dtTemp.Rows[e.Row.RowIndex - 1]["Process_Name"].ToString())
            {
                lbl.Text = (count + 1).ToString();
                count++;
            }
            else
            {
                count = 0;
                lbl.Text = (count+1).ToString();
                count = 1;
            }
        }
    }

    /// <summary>
    /// Carries the running number between RowDataBound calls. It starts at 0 on each request, so
    /// the first row is labelled 1.
    /// </summary>
    int count = 0;

    public void drawPieChart(DataTable dtTable)
    {
        int total = 0;
        int i = 0;
        for (i = 0; i < dtTable.Rows.Count; i++)
        {
            // Column 1 of each row is taken as that slice's count.
            total = total + FunctionClassObj.StringToInt(dtTable.Rows[i][1].ToString());
        }
        float[] pieData = new float[i];
        float[] beginAngle = new float[i + 1];
        string[] legend = new string[i];
        beginAngle[0] = 0;
        for (int r = 0; r < dtTable.Rows.Count; r++)
        {
            float a = 0;
            // Each slice's share of 360 degrees: counts 3 and 1 give a total of 4, slices of 270
            // and 90, and start angles of 0 and 270. A total of zero makes the decimal division
            // throw.
            a = (float)(((decimal)FunctionClassObj.StringToDecimal(dtTable.Rows[r][1].ToString()) / total) * 360);
            pieData[r] = a;

            // beginAngle has one more entry than there are rows because each slice starts where
            // the previous one ended.
            beginAngle[r + 1] = beginAngle[r] + a;
            legend[r] = dtTable.Rows[r]["State"].ToString();
        }

        System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(250, 180);
        System.Drawing.Graphics gPaint = System.Drawing.Graphics.FromImage(bmp);
        gPaint.Clear(System.Drawing.Color.White);

        System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Yellow, 0);
        System.Drawing.Rectangle imgRectangle = new System.Drawing.Rectangle(0, 0, 180, 180);
        gPaint.DrawEllipse(pen, imgRectangle);

        System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Red); ;


        System.Drawing.FontFamily fontfam = new System.Drawing.FontFamily(System.Drawing.Text.GenericFontFamilies.Serif);
        System.Drawing.Font font = new System.Drawing.Font(fontfam, 7);
        System.Drawing.SolidBrush text = new System.Drawing.SolidBrush(System.Drawing.Color.Blue);

        int legend_y = 20;
        for (int index = 0; index < i; index++)
        {
            // Legend labels are matched in upper case, and any label that is not IDLE, RING,
            // INCOMING or OUTGOING is drawn in Crimson.
            if (legend[index].ToString() == "IDLE")
            {
                brush = new System.Drawing.SolidBrush(System.Drawing.Color.ForestGreen);
            }
            else
                if (legend[index].ToString() == "RING")
                {
                    brush = new System.Drawing.SolidBrush(System.Drawing.Color.OrangeRed);
                }
                else
                    if (legend[index].ToString() == "INCOMING")
                    {
                        brush = new System.Drawing.SolidBrush(System.Drawing.Color.Wheat);
                    }
                    else
                        if (legend[index].ToString() == "OUTGOING")
                        {
                            brush = new System.Drawing.SolidBrush(System.Drawing.Color.Goldenrod);
                        }

                        else
                        {
                            brush = new System.Drawing.SolidBrush(System.Drawing.Color.Crimson);
                        }

            gPaint.FillPie(brush, imgRectangle, beginAngle[index], pieData[index]);
            // The pie fills the left 180-pixel square, and the legend swatch and text sit to its
            // right, 30 pixels apart per entry.
            gPaint.FillRectangle(brush, 200, legend_y, 10, 10);
            gPaint.DrawString(legend[index].ToString(), font, text, 220, legend_y);
            legend_y = legend_y + 30;

        }

        // Written to z.gif beside the page, replacing the file on every call.
        bmp.Save(Server.MapPath("z.gif"), System.Drawing.Imaging.ImageFormat.Gif);

        bmp.Dispose();
        gPaint.Dispose();
    }

    protected void btnLogout_Click(object sender, EventArgs e)
    {
        Button btnUpdate = (Button)sender;
        // The button's ToolTip carries the agent name and its CommandArgument the extension, and
        // single quotes are doubled before each value is placed in the SQL text.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' WHERE Agent_Name = '" + btnUpdate.ToolTip.ToString().Replace("'", "''") + "' AND Extention_No = '" + btnUpdate.CommandArgument.ToString().Replace("'", "''") + "'");
    }

    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
    {
        // Only the expression is stored, so no sort direction is kept.
        ViewState["OrderBy"] = e.SortExpression;
    }
  
    public void BindDataGrid(string sqlString)
    {
        dtTemp = FunctionClassObj.GetData(sqlString);
        if (dtTemp.Rows.Count > 0)
        {
            GVAgent.DataSource = dtTemp;
            GVAgent.DataBind();
        }
        else
        {
            // An empty result gets one blank row so the grid still renders. That row's cells are
            // then replaced by a single cell spanning every column that holds the message.
            dtTemp.Rows.Add(dtTemp.NewRow());
            GVAgent.DataSource = dtTemp;
            GVAgent.DataBind();
            int columnsCount = GVAgent.Rows[0].Cells.Count;
            GVAgent.Rows[0].Cells.Clear();
            GVAgent.Rows[0].Cells.Add(new TableCell());
            GVAgent.Rows[0].Cells[0].ColumnSpan = columnsCount;
            GVAgent.Rows[0].Cells[0].Text = "Currently No Logged in Agents found.";
        }
    }
}
