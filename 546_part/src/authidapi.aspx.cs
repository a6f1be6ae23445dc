/*
 * On the first, non-postback request, the page writes the string from the helper's
 * ExecuteScalarString call directly into the response body.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Radiate_AuthIdApi : System.Web.UI.Page
{
    public Radiate_AuthIdApi()
    {
        // ASP.NET builds a new page object for each request, so every request gets its own helper.
        FunctionClassObj = new FunciotnClass();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip the write and produce no output.
        if (!IsPostBack)
        {
            Response.Write(FunctionClassObj.ExecuteScalarString(""));
        }

    }
}
