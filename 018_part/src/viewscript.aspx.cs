/*
 * Looks up an email template's content by the TempName query value and shows it, HTML-decoded, in
 * the page's literal.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class ViewScript : System.Web.UI.Page
{
    protected Literal ltrscript;
    protected HtmlForm form1;

    private FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {

        // A missing TempName becomes an empty name, and each single quote is doubled to stay
        // inside the SQL string literal, so O'Hara is sent as O''Hara.
        ltrscript.Text = Server.HtmlDecode(FunctionClassObj.ExecuteScalarString("SELECT Email_Content FROM Email_Template WHERE Template_Name='" + (Request.QueryString["TempName"] ?? "").Replace("'", "''") + "'"));
    }   
}
