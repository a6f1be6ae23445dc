/*
 * Shows the details of a single branch, chosen by the BranchId query-string value, in a data list
 * on first load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

public class BranchDetail : System.Web.UI.Page
{
    protected DataList DLCenterDetails;
    protected HtmlForm form1;

    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string BranchId = Convert.ToString(Request.QueryString["BranchId"]);
            long branchIdValue;
            // A missing or non-numeric BranchId fails this parse, so the list is never bound and
            // shows nothing.
            if (long.TryParse(BranchId, out branchIdValue))
            {
                // The parsed long, not the raw query-string text, goes into the query.
                DLCenterDetails.DataSource = FunciotnClassObj.GetData("SELECT * FROM Branch_Master WHERE Branch_Id = " + branchIdValue);
                DLCenterDetails.DataBind();
            }
        }
    }
}
