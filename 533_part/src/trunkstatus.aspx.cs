/*
 * Shows a grid of trunk status rows, limited to the session's campaigns and narrowed by optional
 * query-string filters. On the first load, Page_Load builds a SQL string from those values and
 * stores it in lblQuery.Text, so later postbacks run the same query again. Every request runs that
 * query through FunctionClassObj.GetData into dtTemp and binds the grid.
 * GVTrunk_Status_RowDataBound then reads dtTemp by row index to color each row by its status. The
 * three static helpers clean values before they are joined into the SQL.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public class TrunkStatus : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected GridView GVTrunk_Status;
    protected Label lblMessage;
    protected Timer Timer1;
    protected Label lblQuery;
    protected UpdatePanel UpdatePanel1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the rows bound to the grid, and GVTrunk_Status_RowDataBound looks rows up here by grid
    /// row index, so it must be the same table that was bound.
    /// </summary>
    DataTable dtTemp = new DataTable();
    DataTable dtTemp1 = new DataTable();
   
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["Process"] != null)
            Title = HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Trunk Status";
        lblMessage.Text = "";
        if (!IsPostBack)
        {
            String test = "";
            // With no session campaign list, there is no campaign restriction at all, and a
            // CampaignId in the query string is ignored.
            if (Session["CampaignId"] != null)
            {
                test = Session["CampaignId"].ToString();
                // Narrows the session list to the requested IDs it contains. For example, session
                // "1,2,3" and request "2,5" give "2". If nothing matches, test becomes "" and
                // QuoteList yields "''".
                if (Request.QueryString["CampaignId"] != null)
                { test = RestrictList(Request.QueryString["CampaignId"], test); }
            }
            // CallerId shows the address book contact name when the caller number matches an
            // entry, and Duration is the minutes elapsed since Start_time. The trailing WHERE 1=1
            // lets each filter below simply append " AND ...".
            lblQuery.Text = "SELECT Trunk_No TrunkNo, Trunk_Status.Phone_No ExtNo,Agent_Name,Campaign_name CampaignName, Trunk_Status.ACD_Code ACDCode, Trunk_Status.Status,case when Caller_Id = Address_Book_Detail.Phone_No then Contact_Pers else Caller_Id end CallerId,Trunk_Status.DID_No,Trunk_G,Start_Time StartTime,DATEDIFF(MINUTE,Start_time,Getdate())Duration FROM Trunk_Status " +
            " JOIN Campaign_Master ON Trunk_Status.Campaign_Id = Campaign_Master.Campaign_Id" + (Session["CampaignId"] != null ? " AND Trunk_Status.Campaign_Id IN (" + QuoteList(test) + ") " : "") +
            " LEFT JOIN Address_Book_Detail ON Address_Book_Detail.Phone_No = Trunk_Status.caller_id left join Address_Book_Master ON Address_Book_Detail.AD_ID = Address_Book_Master.AD_ID WHERE 1=1";
            // A range is used only when both ends are present. PRINoTo on its own is ignored.
            if (Request.QueryString["PRINo"] != null && !(String.IsNullOrEmpty(Request.QueryString["PRINo"].ToString()))
                    && Request.QueryString["PRINoTo"] != null && !(String.IsNullOrEmpty(Request.QueryString["PRINoTo"].ToString())))
            {
                // SqlNumber turns non-numeric input into NULL. For example, "12a" gives "Pri_No >=
                // NULL", which matches no rows under SQL's NULL comparison rules.
                lblQuery.Text = lblQuery.Text + " AND Pri_No >= " + SqlNumber(Request.QueryString["PRINo"].ToString().Replace("'", "").Trim()) + " AND Pri_No<=" + SqlNumber(Request.QueryString["PRINoTo"].ToString().Replace("'", "").Trim());

            }
            else if (Request.QueryString["PRINo"] != null && !(String.IsNullOrEmpty(Request.QueryString["PRINo"].ToString())))
            {
                lblQuery.Text = lblQuery.Text + " AND Pri_No = " + SqlNumber(Request.QueryString["PRINo"].ToString().Replace("'", "").Trim());
            }
            if (Request.QueryString["ExtentionNo"] != null && !(String.IsNullOrEmpty(Request.QueryString["ExtentionNo"].ToString()))
                     && Request.QueryString["ExtentionNoTo"] != null && !(String.IsNullOrEmpty(Request.QueryString["ExtentionNoTo"].ToString())))
            {
                // Extensions are compared as quoted text, so ordering goes character by character.
                // For example, '100' falls before '99'.
                lblQuery.Text = lblQuery.Text + " AND Trunk_Status.Phone_No >= '" + Request.QueryString["ExtentionNo"].ToString().Replace("'", "").Trim() + "' AND Trunk_Status.Phone_No <= '" + Request.QueryString["ExtentionNoTo"].ToString().Replace("'", "").Trim() + "'";

            }
            else if (Request.QueryString["ExtentionNo"] != null && !(String.IsNullOrEmpty(Request.QueryString["ExtentionNo"].ToString())))
            {
                lblQuery.Text = lblQuery.Text + " AND Trunk_Status.Phone_No = '" + Request.QueryString["ExtentionNo"].ToString().Replace("'", "").Trim() + "'";
            }
            if (Request.QueryString["Status"] != null && !(String.IsNullOrEmpty(Request.QueryString["Status"].ToString())))
            {
                // The value "All" means no status filter.
                if (Request.QueryString["Status"].ToString() != "All")
                    lblQuery.Text = lblQuery.Text + " AND Trunk_Status.Status = '" + Request.QueryString["Status"].ToString().Replace("'", "").Trim() + "'";
            }
            if (Request.QueryString["TrunkGroup"] != null && !(String.IsNullOrEmpty(Request.QueryString["TrunkGroup"].ToString())))
            {
                // The "--Select--" placeholder means no trunk group filter.
                if (Request.QueryString["TrunkGroup"].ToString() != "--Select--")
                    lblQuery.Text = lblQuery.Text + " AND Trunk_G = '" + Request.QueryString["TrunkGroup"].ToString().Replace("'", "").Trim() + "'";
            }
            if (Request.QueryString["DIDNo"] != null && !(String.IsNullOrEmpty(Request.QueryString["DIDNo"].ToString())))
            {
                lblQuery.Text = lblQuery.Text + " AND Trunk_Status.DID_No = '" + Request.QueryString["DIDNo"].ToString().Replace("'", "").Trim() + "'";
            }
            if (Request.QueryString["CallerID"] != null && !(String.IsNullOrEmpty(Request.QueryString["CallerID"].ToString())))
            {
                lblQuery.Text = lblQuery.Text + " AND Trunk_Status.Caller_Id = '" + Request.QueryString["CallerID"].ToString().Replace("'", "").Trim() + "'";

            }

        }

        // Runs on every request, postbacks included, using the query kept in lblQuery.Text, so the
        // grid shows current rows each time.
        dtTemp = FunctionClassObj.GetData(lblQuery.Text);
        if (dtTemp.Rows.Count > 0)
        {
            GVTrunk_Status.DataSource = dtTemp;
            GVTrunk_Status.DataBind();

        }
        else
        {
            // The empty table is still bound so that rows from an earlier request are cleared.
            GVTrunk_Status.DataSource = dtTemp;
            GVTrunk_Status.DataBind();
            lblMessage.Text = "Currently No Busy Trunk found.";
        }
    }
    /// <summary>
    /// A tick causes a postback, and Page_Load then requeries and rebinds the grid.
    /// </summary>
    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }
    protected void GVTrunk_Status_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Status is compared after lowercasing and trimming, so "IDLE " also matches. Statuses
            // outside these four keep the grid's default row color.
            if (dtTemp.Rows[e.Row.RowIndex]["Status"].ToString().ToLower().Trim() == "idle")
                e.Row.BackColor = System.Drawing.Color.LightGreen;
            if (dtTemp.Rows[e.Row.RowIndex]["Status"].ToString().ToLower().Trim() == "dialing")
                e.Row.BackColor = System.Drawing.Color.OrangeRed;
            if (dtTemp.Rows[e.Row.RowIndex]["Status"].ToString().ToLower().Trim() == "incoming")
                e.Row.BackColor = System.Drawing.Color.White;
            if (dtTemp.Rows[e.Row.RowIndex]["Status"].ToString().ToLower().Trim() == "outgoing")
                e.Row.BackColor = System.Drawing.Color.Goldenrod;
            
        }
    }

    private static string SqlNumber(string value)
    {
        long number;
        // For example, "007" becomes "7" and "abc" becomes "NULL".
        return long.TryParse(value, out number) ? number.ToString() : "NULL";
    }

    private static string QuoteList(string values)
    {
        // Each comma-separated item has its quotes removed, is trimmed and is wrapped in single
        // quotes. For example, "1, 2" gives "'1','2'".
        return String.Join(",", values.Split(',').Select(v => "'" + v.Replace("'", "").Trim() + "'"));
    }

    private static string RestrictList(string requested, string allowed)
    {
        // Requested items are kept in their requested order, duplicates included, when they appear
        // in the allowed list, compared without regard to case.
        var permitted = allowed.Split(',').Select(v => v.Replace("'", "").Trim()).ToList();
        return String.Join(",", requested.Split(',').Select(v => v.Replace("'", "").Trim())
            .Where(v => permitted.Contains(v, StringComparer.OrdinalIgnoreCase)));
    }
}
