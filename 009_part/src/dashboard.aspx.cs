/*
 * Shows a QA dashboard for the agent named in session. On first load, and again on refresh, it
 * runs four stored procedures keyed by the session's Agent_Name (and PID) and binds each result to
 * its own grid. A ViewLogs row command fetches a multi-table result through GetDataSet, binds the
 * five log grids and asks the browser to open the Logs modal. Saving walks the main grid, batches
 * one update per row and runs it, then rebinds so RowDataBound can lock dropdowns that already
 * hold a value.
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
using System.Security.Cryptography;
using System.Net.Mail;

public partial class Dashboard : MyDataPage
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Button btnRefresh;
    protected global::System.Web.UI.WebControls.GridView gvAgentDial;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.GridView grdDashboard;
    protected global::System.Web.UI.WebControls.GridView grdDashboard1;
    protected global::System.Web.UI.WebControls.GridView grdDashboard2;
    protected global::System.Web.UI.WebControls.GridView grdLogDetailsData;
    protected global::System.Web.UI.WebControls.GridView grdLogDetailsData2;
    protected global::System.Web.UI.WebControls.GridView grdLogDetailsData3;
    protected global::System.Web.UI.WebControls.GridView grdLogDetailsData4;
    protected global::System.Web.UI.WebControls.GridView grdTLViwsDetails;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Typed views of the context's profile and application object; `new` hides the base members of
    /// the same name.
    /// </summary>
    new protected global::System.Web.Profile.DefaultProfile Profile => (global::System.Web.Profile.DefaultProfile)Context.Profile;
    new protected global::ASP.global_asax ApplicationInstance => (global::ASP.global_asax)Context.ApplicationInstance;

    private static string SqlText(string value)
    {
        // Doubles each single quote so the value stays inside a quoted SQL literal, e.g. O'Neil
        // becomes O''Neil; null stays null, which concatenates as an empty string.
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding happens only on the first request, so postbacks keep the grids' view state
        // instead of querying again.
        if (!Page.IsPostBack)
        {
            if (Session["Agent_Name"] != null)
            {
                DataTable dt = FunctionClassObj.GetData("exec GET_QA_DASHBOARD '" + SqlText(Session["Agent_Name"].ToString()) + "' ");
                grdDashboard.DataSource = dt;
                grdDashboard.DataBind();

                DataTable dt1 = FunctionClassObj.GetData("exec get_QA_Dashboard_Month '" + SqlText(Session["Agent_Name"].ToString()) + "' ");
                grdDashboard1.DataSource = dt1;
                grdDashboard1.DataBind();

                DataTable dt2 = FunctionClassObj.GetData("exec get_QA_Dashboard_week '" + SqlText(Session["Agent_Name"].ToString()) + "' ");
                grdDashboard2.DataSource = dt2;
                grdDashboard2.DataBind();

                // Session["PID"] is read with ToString, so it must be set whenever Agent_Name is,
                // or this line throws.
                gvAgentDial.DataSource = FunctionClassObj.GetData("exec QA_AgentDashboard '" + SqlText(Session["PID"].ToString()) + "','" + SqlText(Session["Agent_Name"].ToString()) + "'");
                gvAgentDial.DataBind();
            }

        }
    }
    protected void lnkAudio_Click(object sender, EventArgs e)
    {
        Button btn = (Button)sender;
        // The tooltip and command argument are parked in session for later requests to read;
        // nothing is rebound here.
        Session["Phone_No"] = btn.ToolTip;
        Session["SrNo"] = btn.CommandArgument.ToString();
    }
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        // Unlike Page_Load, there is no check that Agent_Name is in session, so a missing value
        // throws here.
        DataTable dt = FunctionClassObj.GetData("exec GET_QA_DASHBOARD '" + SqlText(Session["Agent_Name"].ToString()) + "' ");
        grdDashboard.DataSource = dt;
        grdDashboard.DataBind();

        DataTable dt1 = FunctionClassObj.GetData("exec get_QA_Dashboard_Month '" + SqlText(Session["Agent_Name"].ToString()) + "' ");
        grdDashboard1.DataSource = dt1;
        grdDashboard1.DataBind();

        DataTable dt2 = FunctionClassObj.GetData("exec get_QA_Dashboard_week '" + SqlText(Session["Agent_Name"].ToString()) + "' ");
        grdDashboard2.DataSource = dt2;
        grdDashboard2.DataBind();

        gvAgentDial.DataSource = FunctionClassObj.GetData("exec QA_AgentDashboard '" + SqlText(Session["PID"].ToString()) + "','" + SqlText(Session["Agent_Name"].ToString()) + "'");
        gvAgentDial.DataBind();
    }

    public void BindDataLogDetails(string QID)
    {
        DataSet ds = new DataSet();
        string sqlsrt = "QA_LogDetailsWithQ_ID '" + SqlText(QID) + "'";

        // The caller passes a bare procedure name with its argument; the adapter runs it as
        // command text.
        ds = GetDataSet(sqlsrt);
        // Indexes 0 to 4 are read below, so the result must hold at least five tables for this
        // branch to bind.
        if (ds.Tables.Count > 0)
        {
            string script = "Logs";
            // Every grid is bound, to an empty table too, so none keeps what it showed before.
            grdLogDetailsData.DataSource = ds.Tables[0];
            grdLogDetailsData.DataBind();
            grdLogDetailsData2.DataSource = ds.Tables[1];
            grdLogDetailsData2.DataBind();
            grdLogDetailsData3.DataSource = ds.Tables[2];
            grdLogDetailsData3.DataBind();
            grdLogDetailsData4.DataSource = ds.Tables[3];
            grdLogDetailsData4.DataBind();
            grdTLViwsDetails.DataSource = ds.Tables[4];
            grdTLViwsDetails.DataBind();
            // A fresh GUID key keeps each call from being treated as an already-registered block,
            // so the modal opens after every ViewLogs command.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), Guid.NewGuid().ToString("N"), "openModal('" + script + "','');", true);
        }
    }
    public DataSet GetDataSet(string sqlString)
    {
        string ConnString;
        ConnString = FunctionClassObj.GetConnectionString();
        SqlConnection conn = new SqlConnection(ConnString);
        // The connection opens before the try, so an open failure escapes without the wrapping
        // below; the finally closes it on every later path.
        conn.Open();
        SqlDataAdapter Adapter = new SqlDataAdapter(sqlString, conn);
        // Allows the fill up to 300 seconds.
        Adapter.SelectCommand.CommandTimeout = 300;
        DataSet ds = new DataSet();

        try
        {
            Adapter.Fill(ds);
        }
        catch (SqlException e)
        {
            // Number and Message are joined with no separator between them.
            throw new Exception("Database Error: "
                + e.Number + e.Message,
                e);
        }
        catch (Exception e)
        {
            throw new Exception("Application Error: "
                + e.Message,
                e);
        }
        finally
        {
            Adapter.Dispose();
            conn.Close();
        }
        return ds;
    }
    protected void grdDashboard_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Any other command name is ignored.
        if (e.CommandName == "ViewLogs")
        {
            string _QId = e.CommandArgument.ToString();
            BindDataLogDetails(_QId);
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            string _sSQL = string.Empty;
            for (int i = 0; i < grdDashboard.Rows.Count; i++)
            {
                // Each row's label and dropdown come from the grid's template, so both ids must
                // exist in every data row or the cast result is null.
                string _sQid = ((Label)grdDashboard.Rows[i].FindControl("lblQ_id")).Text;
                string _sFlag = ((DropDownList)grdDashboard.Rows[i].FindControl("ddSearch")).SelectedValue;

                // Each statement is prefixed with ";", so two rows build ";update … ;update …" as
                // one batch sent in a single call.
                _sSQL = _sSQL + ";update QA_AgentDetails set FeedbackDone='" + FunctionClassObj.StringToInt(_sFlag.Replace("'", "")) + "' where q_id='" + SqlText(_sQid) + "'";
            }
            FunctionClassObj.ExecuteScalar(_sSQL);

            // Bind agent dashboard.
            DataTable dt = FunctionClassObj.GetData("exec GET_QA_DASHBOARD '" + SqlText(Session["Agent_Name"].ToString()) + "' ");
            grdDashboard.DataSource = dt;
            grdDashboard.DataBind();
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
    protected void grdDashboard_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DropDownList _ddSearch = e.Row.FindControl("ddSearch") as DropDownList;
                // Any selection past the first item, as the row is bound, locks the dropdown so
                // that choice can't be changed from this grid.
                if (_ddSearch.SelectedIndex > 0)
                {
                    _ddSearch.Enabled = false;
                }
            }
        }
        catch (Exception ex)
        {
            throw (ex);
        }
    }
}
