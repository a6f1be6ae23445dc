/*
 * Admin page that, on first load, fills three grids from one database utilization procedure and a
 * fourth with today's trunk calling status. It redirects some non-super-admin users away. The
 * trunk table is kept in ViewState so the sort handler can re-sort and rebind it on postback
 * without querying again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_QuickLinks : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The redirect needs both session values to be exactly "False" and "True". A missing value
        // converts to an empty string, so it does not redirect.
        if (Convert.ToString(Session["isSuperAdmin"]) == "False" && (Convert.ToString(Session["AmcExpire"]) == "True"))
        {
            Response.Redirect("AboutUs.aspx", true);
            return;
        }

        if (!IsPostBack)
        {
            // The procedure must return at least three result sets, read in order by index; fewer
            // makes a Tables lookup throw.
            DataSet ds = FunctionClassObj.GetDataSet("exec getDatabaseUtilization");
            gvdbStatus.DataSource = ds.Tables[0];
            gvdbStatus.DataBind();

            gvtablewise.DataSource = ds.Tables[1];
            gvtablewise.DataBind();

            gvindexstatus.DataSource = ds.Tables[2];
            gvindexstatus.DataBind();


            DataTable dt = FunctionClassObj.GetData("exec sp_Trunk_Todays_Calling_Status");
            // This is saved only on the first load, and is the only data the sort handler reads.
            ViewState["dtt"] = dt;
            gvTrunkTodayDayCalling.DataSource = dt;
            gvTrunkTodayDayCalling.DataBind();
            // Starting at "Asc" makes the first sort click sort descending.
            ViewState["sortdr"] = "Asc";

        }
    }

    public static string GetCpuAndRam()
    {
        var computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
        string cpuUsage = string.Empty;
        System.Data.DataTable dt = new System.Data.DataTable();
        dt.Columns.Add("ProcessName", typeof(string));
        dt.Columns.Add("CPU", typeof(string));
        dt.Columns.Add("RAM", typeof(string));
        System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();

        return "";
    }


    protected void gvTrunkTodayDayCalling_Sorting(object sender, GridViewSortEventArgs e)
    {

            DataTable dt = (DataTable)ViewState["dtt"];

            if (dt.Rows.Count > 0)
            {
                // One direction flag is shared by all columns. For example, with "Asc" stored,
                // clicking any column sorts "Column Desc" and stores "Desc", so the next click,
                // even on another column, sorts ascending.
                if (Convert.ToString(ViewState["sortdr"]) == "Asc")
                {
                    dt.DefaultView.Sort = e.SortExpression + " Desc";
                    ViewState["sortdr"] = "Desc";
                }
                else
                {
                    dt.DefaultView.Sort = e.SortExpression + " Asc";
                    ViewState["sortdr"] = "Asc";
                }
                gvTrunkTodayDayCalling.DataSource = dt;
                gvTrunkTodayDayCalling.DataBind();

            }
       
    }
}
