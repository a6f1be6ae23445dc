/*
 * Page subclass returning the current request's client address from the REMOTE_ADDR server
 * variable.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class GetIPAddress : System.Web.UI.Page
{
    public string MyIPAddress()
    {
        return (Request.ServerVariables["remote_addr"].ToString());
    }
}
