/*
 * Shows a Crystal Reports printout of confirmed package orders, picked by master and order id
 * lists kept in session. Page_Load queries the joined customer and order rows, binds them to a
 * report loaded from PostOrder2.rpt and hands that report to the viewer. Page_Unload then closes
 * and disposes the report and the viewer.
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
using System.Data.SqlClient;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
public class Admin_ViewPrint : MyDataPage
{
    protected CrystalReportViewer CrystalReportViewer1;
    protected HtmlForm form1;
    /// <summary>
    /// One report document per page instance, shared by Page_Load, which fills it, and Page_Unload,
    /// which releases it.
    /// </summary>
    ReportDocument myReport = new ReportDocument();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both session keys must be set. Otherwise no query runs and the viewer gets no report
        // source.
        if (Session["str_masterid"] != null && Session["str_orderid"] != null)
        {
            DataTable dtlist = new DataTable();
            // Returns only rows with status 'Confirm order' whose master id and order id both
            // appear in the session lists. The join gives one row per matching order.
            dtlist = FunctionClassObj.GetData("select process_2_master.master_id [masterid],thane,Address,Name,CO_SO_Ms[C/O or S/O]," +
                "House_No_Ward_No_Gali_No_Mohalla[House No:]," +
                "  Landmark_Near[Landmark],Village,Post,District,state,pincode," +
                "Process_2_Master.Phone_No,package_order.package_name,package_order.amount,package_order.status,order_dt [Booking Date],order_id Orderid from process_2_master " +
                "join package_order on process_2_master.Master_Id = package_order.master_id  Where status='Confirm order' and process_2_master.master_id in (" + Session["str_masterid"] + ") and " +
                "order_id in (" + Session["str_orderid"] + ")");

            myReport.Load(Server.MapPath("~/CDRReports/PostOrder2.rpt"));
            // The report takes this table as its data source, so it shows just the rows the query
            // returned.
            myReport.SetDataSource(dtlist);
            CrystalReportViewer1.ReuseParameterValuesOnRefresh = true;
            CrystalReportViewer1.HasExportButton = false;
            CrystalReportViewer1.ReportSource = myReport;
            CrystalReportViewer1.Width = 1000;
        }
    }
    protected void Page_Unload(object sender, EventArgs e)
    {
        // Runs on every request, including when Page_Load skipped loading, so the report is closed
        // and disposed either way.
        myReport.Close();
        myReport.Dispose();
        myReport = null;
        CrystalReportViewer1.Dispose();
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
    protected void CrystalReportViewer1_Unload(object sender, EventArgs e)
    {
        CrystalReportViewer1.Dispose();
    }
}
