/*
 * Turns away visitors with no UserId in session, or who ask to log out, by sending them to
 * Login.aspx, then sets the page name from the PageName query value (default QuickLinks.aspx) and
 * builds the title.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class _Default : System.Web.UI.Page
{
    #region"Object of class"
    FunciotnClass FunciotnClassObj = new FunciotnClass();
    #endregion

    #region"Variables"
    public string sPageName = string.Empty;
    #endregion

    #region"Page Event"
    protected void Page_Load(object sender, EventArgs e)
    {
        // Passing true ends the response, so the code below never runs for redirected users.
        if ((Session["UserId"] == null) || (Convert.ToString(Request.QueryString["Status"]) == "Logout"))
            Response.Redirect("~/Login.aspx",true);

        // Any PageName value is taken as given, with no check.
        if (Request.QueryString["PageName"] != null)
            sPageName = Request.QueryString["PageName"].ToString();
        else
            sPageName = "QuickLinks.aspx";

        this.Title = FunciotnClassObj.SoftwareVersion() + " : Customer Support System : By " + FunciotnClassObj.DevelopedBy();
    }
    #endregion
   
    
 
}
