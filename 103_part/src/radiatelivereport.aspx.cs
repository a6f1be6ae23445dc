/*
 * Fills two report grids by reading stored SQL text from Custom_Report_Master and running it,
 * rebinding both on every page load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Radiate_RadiateLiveReport : MyDataPage
{
    public Radiate_RadiateLiveReport()
    {
        PID = "1";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // With no IsPostBack check, both grids are re-queried and rebound on every request,
        // postbacks included.
        getdata();

    }
    public void getdata()
    {
        // Report 9's stored SQL is read as a string, then that text is executed to fill gvReport.
        gvReport.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=9"));
        gvReport.DataBind();

        GridView1.DataSource = FunctionClassObj.GetData(FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=5"));
        GridView1.DataBind();
    }
    protected void Timer1_Tick(object sender, EventArgs e)
    {
    }
}
