/*
 * Fills report grids on every request, postbacks included, choosing their queries from the PID
 * query-string value. Each query's SQL text is read from a Custom_Report_Master row, then run
 * through GetData and bound. Timer and button handlers have empty bodies.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public class Radiate_RadiateLiveReport : MyDataPage
{
    protected ScriptManager ScriptManager1;
    protected Button Button1;
    protected GridView gvReport;
    protected GridView GridView1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;

    string PID = "1";

    protected void Page_Load(object sender, EventArgs e)
    {
        // With no IsPostBack check, every request, including postbacks, re-reads the stored SQL
        // and rebinds the grids.
        getdata();
    }

    public void getdata()
    {
        string pid = Request.QueryString["PID"] ?? string.Empty;

        // Exact match, so only PID "1" takes this branch and only PID "3" takes the next.
        // A missing PID becomes empty and binds neither grid.
        if (pid == "1")
        {

            // Two round trips: ExecuteScalarString returns the stored SQL text for report 10, and
            // GetData then runs that text.
            gvReport.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=10"));
            gvReport.DataBind();

            // GridView1 is bound only on this branch, so for PID 3 it gets no data.
            GridView1.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=11"));
            GridView1.DataBind();
        }

        else if (pid == "3")
        {
            gvReport.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=12"));
            gvReport.DataBind();
        }

    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
    }
}
