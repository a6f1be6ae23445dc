/*
 * Shows per-file dialing status for the campaigns stored in session, refreshed on each timer tick.
 * On first load it fills the file list box, selects its entries and keeps an unfinished SQL query
 * in a label. Each tick adds a filter for the selected file names, closes the query, and binds the
 * result to the grid, with a spanning message row when nothing comes back.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class Admin_ListLogStatus : System.Web.UI.Page
{
    /// <summary>
    /// Helper used to fill the list box and to run the status query.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the rows returned by the most recent tick.
    /// </summary>
    DataTable dtTemp = new DataTable();
    Random rnd = new Random();

    #region Page Load
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so later ticks depend on the list selections and
        // lblQuery.Text being kept across postbacks.
        if (!IsPostBack)
        {
            if ((Session["CampaignId"] != null))
            {
                if ((Convert.ToString(Request.QueryString["Process"]) != null))
                {
                    Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) +" : List Log Status";
                }

                // The process id becomes part of table names such as File_X_Master; SafeIdentifier
                // removes every character except letters, digits and underscores.
                string processId = SafeIdentifier(Request.QueryString["ProcessId"].ToString());

                FunctionClassObj.BindListBox(ref San_FileName, "SELECT DISTINCT t1.File_Id,File_Name FROM File_" + processId + "_Master t1 JOIN Campaign_" + processId + "_Mapping C1 ON t1.File_id = c1.File_Id WHERE File_Name IS NOT NULL AND Mark_For_Deletion = 0 AND C1.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ") ORDER BY File_Name ");

                // The loop starts at index 1, so the first item is never selected here.
                for (int i = 1; i < San_FileName.Items.Count; i++) { San_FileName.Items[i].Selected = true; }

                // The inner SELECT stops after its WHERE clause and is stored in the label;
                // Timer1_Tick appends the file filter, GROUP BY and the closing alias.
                // Connectivity example: DialedNumber 40 and TotalAgentDisposed 10 give 10/40*100 =
                // 25, while a zero in either gives 0.
                lblQuery.Text = "SELECT File_Name,Total,DialedNumber,TotalAgentDisposed,AgentDisposed,SystemDisposed,NotDialed,FreshNumber,Resheduled,CallAgain " +

                ",CASE WHEN (DialedNumber > 0 AND TotalAgentDisposed > 0) THEN Convert(DECIMAL(6,0),(Convert(DECIMAL,TotalAgentDisposed)/Convert(DECIMAL,DialedNumber)) * 100) ELSE 0 END Connectivity" +

                " FROM " +
                "(SELECT File_Name" +
                ",COUNT(SrNo) Total" +
                ",SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber" +
                ",SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed" +
                ",SUM(CASE WHEN ((Dialed = 1  OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) TotalAgentDisposed" +
                ",SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed" +
                ",SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed" +
                ",SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber" +
                ",SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled" +
                ",SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain" +
                " FROM File_" + processId + "_Master JOIN Campaign_" + processId + "_Mapping C1 ON C1.File_id = File_" + processId + "_Master.File_Id JOIN Campaign_Master ON Campaign_Master.Campaign_Id = C1.Campaign_Id WHERE File_" + processId + "_Master.isActive = 1 AND Status = 1 AND Mark_For_Deletion = 0 AND C1.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ")";
            }
            else
            {
                // Without a campaign id in session, the page asks the browser to close its window
                // and stops loading.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
                return;
            }
        }
    }
    #endregion

    private static string SafeIdentifier(string value)
    {
        // Null becomes empty, and for example "12-ab" becomes "12ab".
        return Regex.Replace(value ?? string.Empty, "[^A-Za-z0-9_]", string.Empty);
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // With files A and B selected this becomes " AND (File_Name ='A' OR File_Name ='B' )";
        // with none selected it stays empty and all files are counted.
        string temporarySelectedFile = string.Empty;
        for (int i = 0; San_FileName.Items.Count > i; i++)
        {
            if (San_FileName.Items[i].Selected)
            {
                // Single quotes are doubled so the name stays a complete SQL string literal.
                string fileName = (San_FileName.Items[i].Text ?? string.Empty).Replace("'", "''");
                if (string.IsNullOrEmpty(temporarySelectedFile))
                    temporarySelectedFile = temporarySelectedFile + " AND (File_Name ='" + fileName + "'";
                else
                    temporarySelectedFile = temporarySelectedFile + " OR File_Name ='" + fileName + "'";
            }
        }

        if (!string.IsNullOrEmpty(temporarySelectedFile))
            temporarySelectedFile = temporarySelectedFile + " )";

        // WITH CUBE on File_Name adds a grand-total row whose File_Name is NULL; mapping NULL to
        // 'zzzzzzzzzz' sorts that row after ordinary names.
        dtTemp = FunctionClassObj.GetData(lblQuery.Text+ temporarySelectedFile + " GROUP BY File_Name WITH CUBE) AS t1 ORDER BY CASE WHEN File_Name IS NULL THEN 'zzzzzzzzzz' ELSE File_Name END");
        if (dtTemp.Rows.Count > 0)
        {
            gvCampaign.DataSource = dtTemp;
            gvCampaign.DataBind();
        }
        else
        {
            // A blank row makes the grid render one row, whose cells are replaced by a single cell
            // spanning all columns with the message.
            dtTemp.Rows.Add(dtTemp.NewRow());
            gvCampaign.DataSource = dtTemp;
            gvCampaign.DataBind();
            int Columncount = gvCampaign.Rows[0].Cells.Count;
            gvCampaign.Rows[0].Cells.Clear();
            gvCampaign.Rows[0].Cells.Add(new TableCell());
            gvCampaign.Rows[0].Cells[0].ColumnSpan = Columncount;
            gvCampaign.Rows[0].Cells[0].Text = "Currently No file found.";
        }
    }
}
