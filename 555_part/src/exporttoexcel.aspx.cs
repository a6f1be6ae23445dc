/*
 * Serves search results left in session under "dtSearch" once, binding them to the grid and
 * marking the response as an Excel file download.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class ExportToExcel : System.Web.UI.Page
{
    protected GridView gvExcel;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["dtSearch"] != null)
        {
            // The cast throws if something other than a DataTable was stored under this key.
            gvExcel.DataSource = (DataTable)Session["dtSearch"];
            gvExcel.DataBind();
            // Clearing the entry makes a refresh or repeat request get the invalid-request text
            // instead.
            Session["dtSearch"] = null;
            // Export the GridView content to Excel
            Response.AddHeader("content-disposition", "attachment;filename=AgentReport.xls");
            Response.ContentType = "application/vnd.xls";
        }
        else
        {
            Response.Write("Invalid Request!!");
        }
    }
}
