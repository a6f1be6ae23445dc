/*
 * Fills two grids on each page load by reading stored SQL text from Custom_Report_Master for
 * reports 7 and 5 and then running each query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Radiate_RadiateLiveReport : MyDataPage
{
  public Radiate_RadiateLiveReport()
  {
    // Set in the constructor, so it is in place before any page event runs.
    PID = "1";
  }

  protected void Page_Load(object sender, EventArgs e)
  {

    // This has no IsPostBack check, so postbacks also re-run both reports.
    getdata();

  }
  public void getdata()
  {
    // The SQL text comes from the table, so this grid's columns follow whatever that stored query
    // returns.
    string qry = FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=7");
    gvReport.DataSource = FunctionClassObj.GetData(qry);
    gvReport.DataBind();

    string qry1 = FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Custom_Report_Master where Report_Id=5");
    GridView1.DataSource = FunctionClassObj.GetData(qry1);
    GridView1.DataBind();

  }
  protected void Timer1_Tick(object sender, EventArgs e)
  {
  }
}
