/*
 * Shows in a grid the rows of the table named by the "Value" query string that match the session's
 * phone number, then adds the company name to the page title.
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
using System.Data.OleDb;
public class Details : System.Web.UI.Page
{
    protected GridView gvDetails;
    protected HtmlForm form1;
    DataTable dtTemp = new DataTable();
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a session phone number or a "Value" parameter, the grid stays unbound.
        if (Session["Phone_No"] != null)
        {
            if(Request.QueryString["Value"] !=null)
            {
                // Doubling ] keeps the name inside the brackets: "a]b" becomes [a]]b].
                string tableName = "[" + Request.QueryString["Value"].ToString().Replace("]", "]]") + "]";
                string phoneNo = Session["Phone_No"].ToString().Replace("'", "''");
                dtTemp = FunctionClassObj.GetData(@"SELECT * FROM " + tableName + " WHERE Phone_No = '" + phoneNo + @"'");
                gvDetails.DataSource = dtTemp;
                gvDetails.DataBind();
            }
        }
        // This runs whether or not any rows were loaded.
        Title = Title + " " +  FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }
}
