/*
 * Shows the results of a saved search as an AMS log report in a DataGrid, optionally paged and
 * optionally sent with an Excel content type. On first load it runs the query text stored in
 * session under "searchQuery" through FunctionClassObj.GetData. It keeps the resulting table in
 * ViewState and binds it. Later page changes rebind from that ViewState copy instead of running
 * the query again. Both the session query and the reportTypeQ query-string value must be present,
 * otherwise the grid is hidden.
 */
using System;
using System.Data;

public class Admin_PreviewAMSReport : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Label lblMessage;
    protected System.Web.UI.WebControls.DataGrid gvAMSLogTable;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.UpdateProgress UpdateProgress1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// Lives only for one request; ViewState["dtsearch"] is the copy that survives postbacks.
    /// </summary>
    private DataTable dtSearch;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                if ((Session["searchQuery"] != null) && Request.QueryString["reportTypeQ"] != null)
                {
                    // Paging is switched on only for a positive recordPerPageQ, e.g. "25" gives 25
                    // rows per page; a missing, zero or negative value leaves the grid's own
                    // settings.
                    if (Request.QueryString["recordPerPageQ"] != null && FunctionClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString()) > 0)
                    {
                        gvAMSLogTable.PageSize = FunctionClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString());
                        gvAMSLogTable.AllowPaging = true;
                    }

                    string strQuery = Session["searchQuery"].ToString();
                    ViewState["dtsearch"] = dtSearch = FunctionClassObj.GetData(strQuery);
                    if (dtSearch.Rows.Count > 0)
                    {
                        this.lblMessage.Text = "<b>AMS LOG Report</b></br>";
                        bool isAssociatedWithSubSection = Request.QueryString["reportTypeQ"].ToString() == "Extention No Wise";

                        gvAMSLogTable.DataSource = dtSearch;
                        gvAMSLogTable.DataBind();
                        gvAMSLogTable.Visible = true;
                        if (Request.QueryString["contentTypeQ"] != null && Request.QueryString["contentTypeQ"].ToString() == "Excel")
                        {
                            // Only the response content type changes; the same rendered page
                            // markup is sent.
                            Response.ContentType = "Application/vnd.ms-excel";
                        }
                    }
                    else
                    {
                        gvAMSLogTable.Visible = false;
                        this.lblMessage.Text = "No record found";
                    }
                }
                else
                {
                    gvAMSLogTable.Visible = false;
                    this.lblMessage.Text = "No record found";
                }
            }
        }
        catch (Exception Ex)
        {
            // Any failure, including a failed query, shows the exception message in the label.
            this.lblMessage.Text = Ex.Message;
        }

    }

    protected void gvAMSLogTable_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
    {
        // The new index is set before rebinding from the full stored table, so the grid shows that
        // page's slice.
        gvAMSLogTable.CurrentPageIndex = e.NewPageIndex;
        gvAMSLogTable.DataSource = (DataTable)ViewState["dtsearch"];
        gvAMSLogTable.DataBind();
    }

    protected void gvAMSLogTable_ItemDataBound(Object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
    {

    }
}
