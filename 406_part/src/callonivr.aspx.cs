/*
 * Shows, for each DID number and process, how many trunks are busy but not yet at an ACD. The SQL
 * is built once on the first request and kept in a label, and every load then re-runs it and
 * rebinds the grid. Errors and the empty case are reported through lblMessage.
 */
using System;
using System.Data;

public partial class CallOnIVR : System.Web.UI.Page
{
    private FunciotnClass FunctionClassObj = new FunciotnClass();

    DataTable dtTemp = new DataTable();
    DataTable dtTemp1 = new DataTable();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The query-string value is HTML-encoded before going into the title, so markup in it is
        // not rendered.
        if (Request.QueryString["Process"] != null)
        {
            this.Title = System.Web.HttpUtility.HtmlEncode(Request.QueryString["Process"].ToString()) + " : Call On IVR";
        }
        // Cleared first so an earlier error or empty notice does not linger after a postback.
        lblMessage.Text = "";
        try
        {
            if (!IsPostBack)
            {

                // A trunk counts when Acd_Code is empty and its status is not IDLE. A missing
                // process name becomes '', so the trunk still groups by DID.
                lblQuery.Text = "SELECT ISNULL(Process_Name,'') ProcessName,trunk_status.Did_No,Count(Trunk_No) CallOnIVR FROM trunk_status " +
                                " LEFT JOIN Campaign_Master ON Campaign_Master.Campaign_Id = trunk_status.campaign_id " +
                                "LEFT JOIN Process ON Process.pid = Campaign_Master.Process_Id " +
                                "WHERE trunk_status.Acd_Code = '' AND trunk_status.status != 'IDLE' " +
                                "GROUP BY trunk_status.DID_No,Process_Name ORDER BY DID_No";
            }

            // This runs on postbacks too, reading the SQL back from the label's persisted text, so
            // each load refreshes the counts.
            dtTemp = FunctionClassObj.GetData(lblQuery.Text);
            // On zero rows the grid is bound to the empty result, so it shows no rows.
            if (dtTemp.Rows.Count > 0)
            {
                GVTrunk_Status.DataSource = dtTemp;
                GVTrunk_Status.DataBind();
            }
            else
            {
                GVTrunk_Status.DataSource = dtTemp;
                GVTrunk_Status.DataBind();
                lblMessage.Text = "Currently no call on IVR.";
            }
        }
        catch (Exception ex)
        {
            // Only the message is shown, and the grid keeps whatever it last displayed.
            lblMessage.Text = ex.Message;
        }
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {

    }

    protected void GVTrunk_Status_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        
    }
}
