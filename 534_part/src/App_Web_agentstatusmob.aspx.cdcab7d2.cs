/*
 * Shows a live grid of logged-in call-centre agents grouped by process, with row controls to log
 * out or pause agents. On first load it caches the active campaign ids in session. Each load then
 * builds a query body into the sqlQuery hidden field, narrows it to a team leader's agents when
 * needed, and binds the grid through BindDataGrid. BindDataGrid stores the result in dtTemp, which
 * GVAgent_RowDataBound reads by row index to colour rows and number them within each process
 * group. Button handlers and the timer tick write agent state back to Admin_Extention_Master, and
 * the grid shows those changes on the next Page_Load.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class Admin_AgentStatusProcessWise : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected GridView GVAgent;
    protected HiddenField sqlQuery;
    protected Timer Timer1;
    protected HiddenField HiddenField1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    /// <summary>
    /// Serial counter for the current process group. It starts at 0 on each request because the
    /// page instance is new, and only GVAgent_RowDataBound changes it.
    /// </summary>
    private int count;

    private FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the rows from the last BindDataGrid call. GVAgent_RowDataBound indexes it by grid row
    /// index, so it must be filled before DataBind runs.
    /// </summary>
    private DataTable dtTemp = new DataTable();
    /// <summary>
    /// Read when the page object is constructed. If the appSettings key is absent, ToString on null
    /// throws before any handler runs.
    /// </summary>
    private string IsAgentAutoLogOut = ConfigurationManager.AppSettings["IsAgentAutoLogOut"].ToString();
    private GetIPAddress GetIPAddress_Obj = new GetIPAddress();
    private MyDataPage objMyDataPage = new MyDataPage();

    new protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    new protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Builds a comma list of active campaign ids, for example 3,7,9, that is later spliced
            // into IN(...). When no campaign has Status=1 the result is null.
            Session["CampaignId"] = FunctionClassObj.GetData("SELECT campaign_id From Campaign_Master WHERE Status=1")
                .AsEnumerable()
                .Select(row => row["campaign_id"].ToString())
                .DefaultIfEmpty()
                .Aggregate((s1, s2) => s1 + "," + s2);
        }

        GridViewHelper helper = new GridViewHelper(GVAgent);
        helper.RegisterGroup("Process_Name", true, true);
        helper.GroupHeader += new GroupEvent(helper_GroupHeader);

        // DefaultIfEmpty makes Aggregate return null when there are no active campaigns, so this
        // path also covers that case as well as an expired session. The page asks the browser to
        // close its window and stops before any query runs.
        if (Session["CampaignId"] == null)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            return;
        }

        string serverIp = FunctionClassObj.ExecuteScalarString("SELECT Ip_Address FROM Company_Setup");
        // Finds the admin's own extension by matching the client's remote address against
        // Computer_Name. That extension is placed in the dial links built below.
        string adminExtension = FunctionClassObj.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Computer_Name = '" + Request.ServerVariables["remote_addr"].ToString() + "'");
        // The masking choice comes from the Hide_Caller_Id flag of the user row with User_Id '1'.
        bool hideCallerId = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT Hide_Caller_Id FROM User_Master WHERE User_Id = '1'"));

        // When masking is on, a non-empty number becomes asterisks. An empty one becomes NULL,
        // because the CASE has no ELSE branch.
        string callerIdColumn = hideCallerId
            ? "(CASE WHEN Admin_Extention_Master.Caller_Id <>'' THEN '**********' END)"
            : " Admin_Extention_Master.Caller_Id ";
        string calledNoColumn = hideCallerId
            ? "(CASE WHEN Admin_Extention_Master.Called_No <>'' THEN '**********' END)"
            : " Admin_Extention_Master.Called_No  ";
        string dialUrl = "'''http://" + serverIp + "/dial.php?command=dial&ext=" + adminExtension + "&number=";

        // The SELECT keyword, the Process_Name column and ORDER BY are added later at bind time,
        // so this value must stay a column list plus FROM and WHERE. For campaigns that are not
        // Outbound and not Progressive, an agent whose ACD_Code differs from ACD_Code_Ext shows
        // Idle with blank numbers, unless CRM_State is Break. Duration and LoginHrs add elapsed
        // seconds to midnight and keep only the time part, so 25 hours displays as 01:00:00. Xlite
        // is Red only when Computer_Name is an empty string.
        sqlQuery.Value = "Agent_Name AgentName,TL_Name,Extention_ACD.Extention_No ExtNo,Campaign_Name Campaign,Dial_Mode DialMode,"
            + "CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN " + callerIdColumn + " ELSE '' END ELSE " + callerIdColumn + " END CallerId,"
            + "CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN " + calledNoColumn + " ELSE '' END ELSE " + calledNoColumn + " END CalledNo,"
            + "CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN CASE WHEN CRM_State = 'Break' THEN 'Break' ELSE CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN CASE WHEN State = 'INCOMING' Or State = 'OUTGOING' THEN State ELSE CRM_State END ELSE 'Idle' END END ELSE CASE WHEN State = 'INCOMING' Or State = 'OUTGOING' THEN State ELSE CRM_State END END State,"
            + "CASE WHEN Type != 'Outbound' AND Dial_Mode != 'Progressive' THEN CASE WHEN Extention_ACD.ACD_Code = ACD_Code_Ext THEN State ELSE 'Idle' END ELSE State END PBXState,"
            + "Break_Name,CONVERT(char(10),DateAdd(ss,DateDiff(ss,State_Time,Getdate()),'00:00:00'),108) Duration,"
            + "CASE WHEN (Computer_Name IS NULL or Computer_Name <> '') THEN 'Green' ELSE 'Red' END Xlite,"
            + "Convert(CHAR(10),DateAdd(ss,DateDiff(ss,Log_In_Time,Getdate()),'00:00:00'),108) LoginHrs ,"
            + "CASE WHEN (Manual_On IS NULL or Manual_On = '' OR Manual_On = 0) THEN 'Off' ELSE 'ON' END Manual_On,"
            + "CASE WHEN (Manual_On IS NULL or Manual_On = '' OR Manual_On = 0) THEN 'Red' ELSE 'Green' END Manual_Color,"
            + dialUrl + "555' + Extention_ACD.Extention_No + '''' Barge_Url,"
            + dialUrl + "556' + Extention_ACD.Extention_No + '''' Whisper_Url,"
            + dialUrl + "557' + Extention_ACD.Extention_No + '''' Conference_Url,"
            + "CONVERT(Varchar,Log_In_Time,108) LogInTime,CASE WHEN Pause_Ext=1 THEN 'U' ELSE 'P' END Pause_Ext "
            + "FROM Admin_Extention_Master JOIN Extention_ACD ON Admin_Extention_Master.Extention_No = Extention_ACD.Extention_No  "
            + "JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Extention_ACD.Campaign_Id "
            + "Join Process ON Process.pid = Campaign_Master.Process_Id "
            + "WHERE Agent_Name IS NOT NULL AND Extention_ACD.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ")";

        if (Convert.ToString(Session["IsTeamLeader"]) == "True")
        {
            // FOR XML PATH builds a string such as ,'Ann','Raj'. SUBSTRING from position 2 drops
            // the leading comma, leaving a list ready for IN(...).
            string teamAgents = FunctionClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',''' +  Agent_Name + '''' FROM Admin_Agent_Master WHERE Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + " FOR XML PATH('')),2,200000) AS CSV");
            if (!string.IsNullOrEmpty(teamAgents))
            {
                sqlQuery.Value += " AND Admin_Extention_Master.Agent_Name IN(" + teamAgents + ")";
            }
            else
            {
                // A leader with no agents gets a condition that contradicts Agent_Name IS NOT
                // NULL. The result is empty and the grid shows its no-agents message.
                sqlQuery.Value += " AND Admin_Extention_Master.Agent_Name IS NULL";
            }
        }

        // The stored order is checked against the grid's sort expressions again before being
        // spliced into SQL. Process_Name always sorts first, so each group stays in one contiguous
        // run for GridViewHelper and for the serial numbering.
        if (ViewState["OrderBy"] == null || !IsColumnSortExpression(Convert.ToString(ViewState["OrderBy"])))
        {
            BindDataGrid("SELECT Process_Name ," + sqlQuery.Value + " ORDER BY Process_Name,Campaign_Name,Admin_Extention_Master.Extention_No");
        }
        else
        {
            BindDataGrid("SELECT Process_Name ," + sqlQuery.Value + " ORDER BY Process_Name," + Convert.ToString(ViewState["OrderBy"]));
        }

        if (Request.QueryString["Process"] != null)
        {
            Title = Request.QueryString["Process"].ToString() + " : Agent Status";
        }
    }

    /// <summary>
    /// GridViewHelper raises this once per group header row. Only the Process_Name group is styled,
    /// with a blue band and white Verdana text in the first cell.
    /// </summary>
    private void helper_GroupHeader(string groupName, object[] values, GridViewRow row)
    {
        if (groupName == "Process_Name")
        {
            row.BackColor = System.Drawing.Color.FromArgb(65, 145, 169);
            row.Cells[0].ForeColor = System.Drawing.Color.White;
            row.Cells[0].Font.Size = 12;
            row.Cells[0].Font.Name = "Verdana";
            row.Cells[0].Text = row.Cells[0].Text;
        }
    }

    /// <summary>
    /// Page_Load runs and binds the grid before this handler, so agents cleared here disappear on
    /// the following refresh. Clearing Agent_Name removes an agent from the grid, because the query
    /// requires Agent_Name IS NOT NULL. With auto logout on, agents whose Last_Time is older than
    /// 180 seconds are cleared as well as those flagged AdminLogout.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        if (IsAgentAutoLogOut.ToLower() == "true")
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Agent_Name IS NOT NULL AND (datediff(ss,Last_Time,Getdate()) > 180 OR CRM_State = 'AdminLogout')");
        }
        else
        {
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Agent_Name IS NOT NULL AND CRM_State = 'AdminLogout'");
        }
    }

    protected void GVAgent_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType != DataControlRowType.DataRow)
        {
            return;
        }

        // The comparisons below are case-sensitive. Any other State value keeps the grid's default
        // row colour.
        string state = dtTemp.Rows[e.Row.RowIndex]["State"].ToString();
        if (state == "Idle")
        {
            e.Row.BackColor = System.Drawing.Color.PaleGreen;
        }
        else if (state == "Ringing")
        {
            e.Row.BackColor = System.Drawing.Color.OrangeRed;
        }
        else if (state == "Incoming")
        {
            e.Row.BackColor = System.Drawing.Color.Wheat;
        }
        else if (state == "Outgoing")
        {
            e.Row.BackColor = System.Drawing.Color.Goldenrod;
        }
        else if (state == "Manual")
        {
            e.Row.BackColor = System.Drawing.Color.Crimson;
        }

        Label lblXlite = (Label)e.Row.Cells[2].FindControl("lblXlite");
        if (lblXlite != null)
        {
            // Xlite holds a colour name, Green or Red, that Color.FromName turns into the label's
            // text colour.
            lblXlite.ForeColor = System.Drawing.Color.FromName(dtTemp.Rows[e.Row.RowIndex]["xlite"].ToString());
            e.Row.Cells[2].BackColor = System.Drawing.Color.White;
        }

        Label lblSerial = (Label)e.Row.Cells[1].FindControl("Label1");
        // The first data row always gets 1. It returns here, so the Manual On styling further down
        // is not applied to row 0.
        if (e.Row.RowIndex == 0)
        {
            lblSerial.Text = Convert.ToString(count + 1);
            count = 1;
            return;
        }

        // Numbering restarts when Process_Name changes from the previous row. For example, rows
        // P1, P1, P2 get 1, 2, 1.
        if (dtTemp.Rows[e.Row.RowIndex]["Process_Name"].ToString() == dtTemp.Rows[e.Row.RowIndex - 1]["Process_Name"].ToString())
        {
            lblSerial.Text = Convert.ToString(count + 1);
            count++;
        }
        else
        {
            count = 0;
            lblSerial.Text = Convert.ToString(count + 1);
            count = 1;
        }

        // The label text comes from the Manual_On column, which the query sets to 'ON' or 'Off'.
        Label lblManualOn = (Label)e.Row.Cells[15].FindControl("lblManualOn");
        if (lblManualOn != null && lblManualOn.Text == "ON")
        {
            lblManualOn.ForeColor = System.Drawing.Color.Green;
            e.Row.Cells[15].BackColor = System.Drawing.Color.White;
        }
        else if (lblManualOn != null && lblManualOn.Text == "Off")
        {
            lblManualOn.ForeColor = System.Drawing.Color.Red;
            e.Row.Cells[15].BackColor = System.Drawing.Color.White;
        }
    }

    protected void GVAgent_RowCreated(object sender, GridViewRowEventArgs e)
    {
    }

    /// <summary>
    /// Column 1 of dtTable holds a count per state, and each slice's angle is its share of 360. For
    /// example, counts 1 and 3 give a total of 4, sweeps of 90 and 270, and start angles of 0, 90
    /// and 360. If the total is zero, the decimal division throws.
    /// </summary>
    public void drawPieChart(DataTable dtTable)
    {
        int total = 0;
        int sliceCount = 0;
        for (; sliceCount < dtTable.Rows.Count; sliceCount++)
        {
            total += FunctionClassObj.StringToInt(dtTable.Rows[sliceCount][1].ToString());
        }

        float[] sweepAngles = new float[sliceCount];
        // This has one more entry than there are slices, because each slice writes the start angle
        // of the next one.
        float[] startAngles = new float[sliceCount + 1];
        string[] states = new string[sliceCount];
        startAngles[0] = 0f;

        for (int index = 0; index < dtTable.Rows.Count; index++)
        {
            float angle = (float)(FunctionClassObj.StringToDecimal(dtTable.Rows[index][1].ToString()) / total * 360m);
            sweepAngles[index] = angle;
            startAngles[index + 1] = startAngles[index] + angle;
            states[index] = dtTable.Rows[index]["State"].ToString();
        }

        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(250, 180);
        System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
        graphics.Clear(System.Drawing.Color.White);
        System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Yellow, 0f);
        System.Drawing.Rectangle pieBounds = new System.Drawing.Rectangle(0, 0, 180, 180);
        graphics.DrawEllipse(pen, pieBounds);
        System.Drawing.Brush sliceBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);
        System.Drawing.FontFamily fontFamily = new System.Drawing.FontFamily(System.Drawing.Text.GenericFontFamilies.Serif);
        System.Drawing.Font font = new System.Drawing.Font(fontFamily, 7f);
        System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Blue);
        int legendTop = 20;

        for (int index = 0; index < sliceCount; index++)
        {
            // These keys are upper case, such as IDLE or RING. Any other state is drawn in
            // Crimson.
            if (states[index] == "IDLE")
            {
                sliceBrush = new System.Drawing.SolidBrush(System.Drawing.Color.ForestGreen);
            }
            else if (states[index] == "RING")
            {
                sliceBrush = new System.Drawing.SolidBrush(System.Drawing.Color.OrangeRed);
            }
            else if (states[index] == "INCOMING")
            {
                sliceBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Wheat);
            }
            else if (states[index] == "OUTGOING")
            {
                sliceBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Goldenrod);
            }
            else
            {
                sliceBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Crimson);
            }
            graphics.FillPie(sliceBrush, pieBounds, startAngles[index], sweepAngles[index]);
            // The legend sits to the right of the 180-pixel pie, with one 10-pixel swatch and its
            // label every 30 pixels down from y=20.
            graphics.FillRectangle(sliceBrush, 200, legendTop, 10, 10);
            graphics.DrawString(states[index], font, textBrush, 220f, legendTop);
            legendTop += 30;
        }

        // Writes z.gif into the page's own folder, replacing any earlier image.
        bitmap.Save(Server.MapPath("z.gif"), System.Drawing.Imaging.ImageFormat.Gif);
        bitmap.Dispose();
        graphics.Dispose();
    }

    /// <summary>
    /// Only flags the row's agent as AdminLogout. Timer1_Tick later clears Agent_Name for flagged
    /// agents. The row is found through the button's NamingContainer, with the agent name from cell
    /// 2 and the extension from cell 3. Any exception is swallowed.
    /// </summary>
    protected void btnLogout_Click(object sender, EventArgs e)
    {
        try
        {
            Button button = (Button)sender;
            GridViewRow row = (GridViewRow)button.NamingContainer;
            string agentName = ((Label)row.Cells[2].FindControl("Label2")).Text.ToString();
            string extensionNo = ((Label)row.Cells[3].FindControl("Label3")).Text.ToString();
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' WHERE Agent_Name = '" + agentName.Replace("'", "''") + "' AND Extention_No = '" + extensionNo.Replace("'", "''") + "'");
        }
        catch
        {
        }
    }

    /// <summary>
    /// Control events run after Page_Load, so a new order takes effect on the next request.
    /// Extention_No is qualified because both joined tables have that column and an unqualified
    /// name would be ambiguous.
    /// </summary>
    protected void GVAgent_Sorting(object sender, GridViewSortEventArgs e)
    {
        if (!IsColumnSortExpression(e.SortExpression))
        {
            return;
        }

        if (e.SortExpression != "Extention_No")
        {
            ViewState["OrderBy"] = e.SortExpression;
        }
        else
        {
            ViewState["OrderBy"] = "Extention_ACD." + e.SortExpression;
        }
    }

    /// <summary>
    /// Accepts only sort expressions declared on the grid's columns. The qualified
    /// Extention_ACD.Extention_No stored by GVAgent_Sorting is mapped back so that it matches.
    /// </summary>
    private bool IsColumnSortExpression(string expression)
    {
        if (expression == "Extention_ACD.Extention_No")
        {
            expression = "Extention_No";
        }

        foreach (DataControlField field in GVAgent.Columns)
        {
            if (!string.IsNullOrEmpty(field.SortExpression) && field.SortExpression == expression)
            {
                return true;
            }
        }
        return false;
    }

    public void BindDataGrid(string sqlString)
    {
        dtTemp = FunctionClassObj.GetData(sqlString);
        if (dtTemp.Rows.Count > 0)
        {
            GVAgent.DataSource = dtTemp;
            GVAgent.DataBind();
            return;
        }

        // With no rows, one blank row is added so the grid still renders. Its cells are then
        // merged into a single cell spanning every column to hold the message.
        // GVAgent_RowDataBound still runs for this blank row.
        dtTemp.Rows.Add(dtTemp.NewRow());
        GVAgent.DataSource = dtTemp;
        GVAgent.DataBind();
        int columnCount = GVAgent.Rows[0].Cells.Count;
        GVAgent.Rows[0].Cells.Clear();
        GVAgent.Rows[0].Cells.Add(new TableCell());
        GVAgent.Rows[0].Cells[0].ColumnSpan = columnCount;
        GVAgent.Rows[0].Cells[0].Text = "Currently No Logged in Agents found.";
    }

    protected void btnLogoutAll_Click(object sender, EventArgs e)
    {
        // Flags every logged-in agent regardless of campaign. Agents are cleared at the next timer
        // tick.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET CRM_State = 'AdminLogout' Where Agent_Name IS NOT NULL");
    }

    protected void btnOK_Click(object sender, EventArgs e)
    {
        Timer1.Enabled = true;
    }

    protected void btnPause_Click(object sender, EventArgs e)
    {
        try
        {
            Button button = (Button)sender;
            GridViewRow row = (GridViewRow)button.NamingContainer;
            string agentName = ((Label)row.Cells[2].FindControl("Label2")).Text.ToString();
            string extensionNo = ((Label)row.Cells[3].FindControl("Label3")).Text.ToString();
            // The Pause_Ext column renders 'P' when the agent is not paused and 'U' when paused.
            // The button text therefore names the action to take, and it is flipped here after the
            // update. The action is written to the user log.
            if (button.Text == "P")
            {
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 WHERE Agent_Name = '" + agentName.Replace("'", "''") + "' AND Extention_No = '" + extensionNo.Replace("'", "''") + "'");
                objMyDataPage.AddUserLog("Agent : " + agentName + " Pause");
                button.Text = "U";
            }
            else
            {
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=0 WHERE Agent_Name = '" + agentName.Replace("'", "''") + "' AND Extention_No = '" + extensionNo.Replace("'", "''") + "'");
                objMyDataPage.AddUserLog("Agent : " + agentName + " Un Pause");
                button.Text = "P";
            }
        }
        catch
        {
        }
    }

    protected void btnPauseAll_Click(object sender, EventArgs e)
    {
        // Limited to the active campaign ids cached in session, matched on
        // Admin_Extention_Master.Campaign_Id. Agents are unpaused one row at a time through
        // btnPause_Click.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Pause_Ext=1 Where Agent_Name IS NOT NULL AND Campaign_Id IN (" + Convert.ToString(Session["CampaignId"]) + ")");
        objMyDataPage.AddUserLog("Pause All Agent");
    }
}
