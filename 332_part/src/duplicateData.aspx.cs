/*
 * Shows a table stored in session under "duplicateData" in GridView1 on the first request. It also
 * appends a company name from Company_Setup to the page title. The grid can then be exported to
 * Excel or Word through the inherited ExportData.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;

public partial class duplicateData : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Empty body skips the base check that a control renders inside a runat=server form, so
    /// rendering the grid outside one throws no exception.
    /// </summary>
    public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // With no table in session, the grid stays unbound and empty.
            if (Session["duplicateData"] != null)
            {
                GridView1.DataSource = (System.Data.DataTable)Session["duplicateData"];
                GridView1.DataBind();
            }
        }

        // Runs on postbacks too, so export requests also query the company name.
        this.Title = this.Title + ' ' + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }
    protected void printExcel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ExportData(GridView1, "duplicateData.xls", "Excel");
    }

    protected void printWord_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ExportData(GridView1, "duplicateData.doc", "Word");
    }

}
