/*
 * Writes the msg query-string value to the page as large, bold, red text whenever the page loads.
 */
using System;
using System.Data.SqlClient;
using System.Xml.XPath;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public partial class Admin_ThresholdMessageBox : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // HtmlEncode makes any markup inside msg display as literal text instead of being parsed.
        Response.Write("<div style=\"font-family: Arial, Helvetica, sans-serif; font-size: x-large; color: #FF0000;\"><strong>" + Server.HtmlEncode(Request.QueryString["msg"]) + "</strong> </div>");
    }
}
