/*
 * Shows an admin grid of PRI numbers and their status, read from the PRI_Status table, with each
 * row coloured by its status. The first load, the refresh button, the timer tick and the
 * auto-refresh checkbox all call GetPRIStatus. GetPRIStatus re-queries the table, rebinds the
 * grid, sets the timer to match the checkbox and stamps the time. Row colouring reads dtTemp, so
 * the grid must be bound from that same table.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.DataVisualization.Charting;
using System.Drawing;


public partial class PRIStatus : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Holds the last query result; RowDataBound indexes it by grid row index.
    /// </summary>
    DataTable dtTemp = new DataTable();
    DataTable dtTemp1 = new DataTable();

    protected void Page_Load(object sender, EventArgs e)
    {
        // A request with no UserId in session is redirected before any data loads.
        if (Session["UserId"] == null)
        {
            Response.Redirect("~/Admin/LoginMessage.aspx", true);
            return;
        }
        lblMessage.Text = "";
        if (!IsPostBack)
        {

            GetPRIStatus();

        }


    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
        GetPRIStatus();
    }
    protected void GetPRIStatus()
    {

        try
        {
            dtTemp = FunctionClassObj.GetData("SELECT PRI_No,[Status] FROM PRI_Status");

            // An empty result skips binding and shows a message instead.
            if (dtTemp.Rows.Count > 0)
            {
                GVPRI_Status.DataSource = dtTemp;
                GVPRI_Status.DataBind();
            }
            else
            {
                lblMessage.Text = "Currently no PRI found.";
            }
            // Setting the timer here too means a tick stops further ticks once the checkbox is
            // unchecked.
            if (IsAutoRefresh.Checked)
            {
                Timer1.Enabled = true;
            }
            else
            {
                Timer1.Enabled = false;
            }

            // "hh" is a 12-hour clock with no AM/PM marker.
            lblTime.Text = DateTime.Now.ToString("hh:mm:ss");

        }
        catch (Exception Ex)
        {

            lblMessage.Text = Ex.Message;
        }
    }
    protected void GVTrunk_Status_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Status is trimmed and lower-cased first, so "  Alarm " matches "alarm"; any other
            // value falls through to the amber colour below.
            if (dtTemp.Rows[e.Row.RowIndex]["Status"].ToString().ToLower().Trim() == "no more alarm")
            {
                e.Row.BackColor = Color.LightGreen;
                return;
            }
            if (dtTemp.Rows[e.Row.RowIndex]["Status"].ToString().ToLower().Trim() == "alarm")
            {
                e.Row.BackColor = Color.Red;
                e.Row.ForeColor = Color.White;
                e.Row.Cells[1].Style.Add("text-decoration", "blink");
                return;
            }
            e.Row.BackColor = Color.FromArgb(213, 180, 49);
        }
    }
    protected void btnReferesh_Click(object sender, EventArgs e)
    {
        GetPRIStatus();
    }
    protected void IsAutoRefresh_CheckedChanged(object sender, EventArgs e)
    {
        if (IsAutoRefresh.Checked)
        {
            Timer1.Enabled = true;
        }
        else
        {
            Timer1.Enabled = false;
        }
        GetPRIStatus();
    }
}
