/*
 * Shows the document files recorded for one complaint log master record in a grid on first load,
 * when a MasterId query value is given.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class Drabetix_ViewDealerDocuments1 : System.Web.UI.Page
{
    protected GridView gvDocs;
    protected HtmlForm form1;

    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["MasterId"] != null)
            {
                // File_Path joins a fixed base address to each stored file name, and null or empty
                // names are filtered out.
                gvDocs.DataSource = FunctionClassObj.GetData("SELECT 'http://cms.dealerportal.example/'+Dealer_Doc_File File_Path FROM ESCORT_COMPLAINT_LOG WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()) + " AND Dealer_Doc_File IS NOT NULL AND Dealer_Doc_File!=''");
                gvDocs.DataBind();
                // An empty result writes a text notice.
                if (gvDocs.Rows.Count <= 0)
                {
                    Response.Write("No documents found !!");
                }
            }
        }
    }
}
