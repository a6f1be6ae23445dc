/*
 * Fills three grids with the results of report queries stored as SQL text in Custom_Report_Master.
 * The PID query-string value picks which report ids each grid uses. Page_Load does not check
 * IsPostBack, so every request, postbacks included, reruns getdata and rebinds all three grids.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.SessionState;
public partial class Radiate_RadiateLiveReport : MyDataPage, IRequiresSessionState
{

    private string PID = "1";
    protected void Page_Load(object sender, EventArgs e)
    {
        getdata();
    }

    public void getdata()
    {

        // Exact match, so only PID "1" takes this branch and only PID "2" takes the next.
        // Missing or other PIDs bind nothing and leave the grids empty.
        if (Request.QueryString["PID"] == "1")
        {
            // Two steps: read the stored Report_Query text for the id, then run that text through
            // GetData and bind its result.
            gvReport.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=9"));
            gvReport.DataBind();

            // GridView1 and GridView2 both use report 5 here, so that stored query runs twice per
            // load.
            GridView1.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=5"));
            GridView1.DataBind();


            GridView2.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=5"));
            GridView2.DataBind();
        }
        else if (Request.QueryString["PID"] == "2")
        {
            gvReport.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=6"));
            gvReport.DataBind();

            GridView1.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=6"));
            GridView1.DataBind();


            // GridView2 shows report 5 for both PID values; with PID 2, gvReport and GridView1
            // both show report 6.
            GridView2.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=5"));
            GridView2.DataBind();
        }
    }

    protected void Timer1_Tick1(object sender, EventArgs e)
    {

    }
}
