/*
 * Answers a request with the caller ID stored for the extension given in the ext query value,
 * writing the bare value, "Not Found" or "Extention Required" as the response body.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


public partial class GeCallerId : System.Web.UI.Page
{
    FunciotnClass FunciotnClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        if(Request.QueryString["ext"] != null && Request.QueryString["ext"].ToString() != "")
        {
            // Single quotes in ext are doubled before the value goes inside the quoted SQL
            // literal.
            string Caller_Id = FunciotnClassObj.ExecuteScalarString("Select Caller_Id FROM ADMIN_EXTENTION_MASTER WHERE Extention_No='" + Request.QueryString["ext"].ToString().Replace("'", "''") + "'");
            // An empty string result is reported as Not Found.
            if(Caller_Id != "")
            {
                Response.Write(Caller_Id);
            }
            else
            {
                Response.Write("Not Found");
            }
        }
        else
        {
            Response.Write("Extention Required");
        }
    }
}
