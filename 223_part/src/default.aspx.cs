/*
 * Sends requests with no UserId in the session, or with Status=Logout, to the login page;
 * otherwise it builds the relative URL of the page to show from the query string and sets the
 * browser title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// Relative URL built in Page_Load; it stays empty until Page_Load runs.
    /// </summary>
    public string sPageName = string.Empty;
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserId"] == null || Convert.ToString(Request.QueryString["Status"]) == "Logout")
        {
            // Passing true ends the response, so the URL building below never runs for these
            // requests.
            Response.Redirect("~/Login.aspx", true);
        }
        if (Request.QueryString["PageName"] != null)
        {
            sPageName = Request.QueryString["PageName"].ToString();
            if (Request.QueryString["PId"] != null)
            {
                // Appended values begin with '&', so PageName should already hold a '?'; for
                // example, PageName=Report.aspx?x=1 with PId=5 gives Report.aspx?x=1&Pid=5.
                sPageName = sPageName + "&Pid=" + Request.QueryString["PId"];
            }
            if (Request.QueryString["Type"] != null)
            {
                sPageName = sPageName + "&Type=" + Request.QueryString["Type"];
            }

            if (Request.QueryString["UAG"] != null)
            {
                sPageName = sPageName + "&UAG=" + Request.QueryString["UAG"];
            }
            if (Request.QueryString["QID"] != null)
            {
                sPageName = sPageName + "&QID=" + Request.QueryString["QID"];
            }

        }
        else
        {
            // Used when no PageName is given; the extra parameters are ignored in that case.
            sPageName = "QuickLinks.aspx";
        }

        this.Title = FunciotnClassObj.SoftwareVersion() + " : Customer Support System : By " + FunciotnClassObj.DevelopedBy();
    }
}
