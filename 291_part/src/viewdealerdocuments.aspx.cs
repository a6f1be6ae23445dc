/*
 * On first load, when both MasterId and TableName query values are present, binds a grid to the
 * named table's rows for that master id and shows a message when nothing is listed.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Drabetix_ViewDealerDocuments : System.Web.UI.Page
{
    protected GridView gvDocs;
    protected HtmlForm form1;
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack && Request.QueryString["MasterId"]!=null && Request.QueryString["TableName"]!=null)
        {
            string tableName = Request.QueryString["TableName"].ToString();
            // Accepts one identifier or a two-part dotted name of letters, digits and underscores,
            // not starting with a digit, such as "dbo.Docs"; anything else writes the message and
            // runs no query.
            if (!Regex.IsMatch(tableName, @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$"))
            {
                Response.Write("No documents found !!");
                return;
            }
            // Each file path is prefixed with a fixed address, and MasterId passes through
            // StringToInt before being appended.
            gvDocs.DataSource = FunctionClassObj.GetData("SELECT 'http://documents.example/'+File_Path File_Path,Attachment_type FROM " + tableName + " WHERE Master_Id="+ FunctionClassObj.StringToInt(Request.QueryString["MasterId"].ToString()));
            gvDocs.DataBind();
            if (gvDocs.Rows.Count <= 0)
                Response.Write("No documents found !!");
        }
    }
}
