/*
 * Loads a remote Home.aspx into the page's embedded frame on each page load, passing the session
 * user name in the query string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class Bihartms : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlGenericControl iframeTMS;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
       
        // UrlEncode escapes characters such as & or spaces, so the user name stays one query
        // parameter.
        this.iframeTMS.Attributes.Add("src", "http://203.0.113.10:81/Home.aspx?iframeopen=iframe&username=" + HttpUtility.UrlEncode(Convert.ToString(Session["UserName"])));

    }


}
