/*
 * Shows a live dialing-status grid for the campaigns whose ids are held in session. Page_Load
 * rebuilds the SQL text on every request while Session["CampaignId"] is set, and Timer1_Tick runs
 * it through FunctionClassObj.GetData and binds the result to gvCampaign. When the session value
 * is missing, a first load registers a script that closes the window, and ticks do nothing because
 * campaignQuery stays null.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Net.NetworkInformation;

public partial class CampaignLogStatus : System.Web.UI.Page
{
    #region Variable Decalaration

    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();
    Random rnd = new Random();
    /// <summary>
    /// Set only inside Page_Load, so it is null on any request where Session["CampaignId"] is
    /// missing.
    /// </summary>
    string campaignQuery;
    #endregion

    #region Page_Load
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["CampaignId"] != null)
        {
            // The title is set only on first load and the Process value is HTML-encoded before
            // use.
            if (!IsPostBack && Request.QueryString["Process"] != null)
            {
                this.Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Campaign Status";
            }

            // Page fields do not carry over between requests, so the query is rebuilt on postbacks
            // too, including the timer's.
            campaignQuery = BuildCampaignQuery();
        }
        else if (!IsPostBack)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "this.close();", true);
        }
    }
    #endregion

    private string BuildCampaignQuery()
    {
        // Keeps only letters, digits and underscores, so "12-A;x" becomes "12Ax"; the result is
        // spliced into the table names Campaign_<id>_Mapping and File_<id>_Master.
        string processId = new string(Request.QueryString["ProcessId"].ToString().Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());

        // Connectivity is TotalAgentDisposed over DialedNumber as a whole-number percentage, and 0
        // when either count is zero; for example, 30 of 120 gives 25. Agents counts
        // Admin_Extention_Master rows that have an agent name for each campaign.
        string query = "SELECT Campaign_Name,Total,DialedNumber,TotalAgentDisposed,AgentDisposed,SystemDisposed,NotDialed,FreshNumber,Resheduled,CallAgain  ,CASE WHEN (DialedNumber > 0 AND TotalAgentDisposed > 0) THEN Convert(DECIMAL(6,0),(Convert(DECIMAL,TotalAgentDisposed)/Convert(DECIMAL,DialedNumber)) * 100) ELSE 0 END Connectivity  ,Agents FROM (SELECT Campaign_Master.Campaign_Id,Campaign_Name,Agents,Count(Campaign_"
                                     + processId + "_Mapping.SrNo) Total,  SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber,   SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed,   SUM(CASE WHEN ((Dialed = 1  OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) TotalAgentDisposed,  SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed,   SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed,   SUM(CASE WHEN (Dialed = 0 AND (No_OF_Attempts is null or No_OF_Attempts=0) AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber,   SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled,   SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain  FROM Campaign_"
                                     + processId + "_Mapping   RIGHT OUTER JOIN Campaign_Master ON Campaign_Master.Campaign_id = Campaign_"
                                     + processId + "_Mapping.Campaign_Id   JOIN File_"
                                     + processId + "_Master ON File_"
                                     + processId + "_Master.File_Id = Campaign_"
                                     + processId + "_Mapping.File_Id    LEFT JOIN (SELECT Campaign_Id,COUNT(Campaign_Id) Agents FROM Admin_Extention_Master "
                                     + " WHERE Agent_Name IS NOT NULL "
                                     + " GROUP BY Campaign_Id ) AS T1 ON T1.Campaign_Id = Campaign_"
                                     + processId + "_Mapping.Campaign_Id  WHERE isActive = 1 AND Status = 1 AND Campaign_"
                                     + processId + "_Mapping.File_Id <> 1 AND Campaign_"
                                     + processId + "_Mapping.Campaign_Id IN(" + Convert.ToString(Session["CampaignId"]) + ")";

        // Agents is in the grouping so the outer select can return it next to the sums.
        query = query + " GROUP BY Campaign_Master.Campaign_Id,Campaign_Name,Agents   ) AS t2  ORDER BY Campaign_Name ";
        return query;
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // Skips ticks on requests where Page_Load built no query.
        if (campaignQuery == null)
        {
            return;
        }
        dtTemp = FunctionClassObj.GetData(campaignQuery);
        if (dtTemp.Rows.Count > 0)
        {
            gvCampaign.DataSource = dtTemp;
            gvCampaign.DataBind();
        }
        else
        {
            // A blank row is added so the grid renders one row with its full column set. That
            // row's cells are then swapped for a single cell spanning them all; with 12 columns,
            // ColumnSpan becomes 12.
            dtTemp.Rows.Add(dtTemp.NewRow());
            gvCampaign.DataSource = dtTemp;
            gvCampaign.DataBind();
            int TotalColumns = gvCampaign.Rows[0].Cells.Count;
            gvCampaign.Rows[0].Cells.Clear();
            gvCampaign.Rows[0].Cells.Add(new TableCell());
            gvCampaign.Rows[0].Cells[0].ColumnSpan = TotalColumns;
            gvCampaign.Rows[0].Cells[0].Text = "Currently No Active Campaign found.";
        }
    }
}
