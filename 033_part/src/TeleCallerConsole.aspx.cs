/*
 * Sends any request whose session holds no Agent_Name value to Login.aspx on each page load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class TeleCallerConsole : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["Agent_Name"] == null)
        {
            // This Redirect overload ends the response, so the page stops processing here.
            Response.Redirect("Login.aspx");
        }
    }
}
