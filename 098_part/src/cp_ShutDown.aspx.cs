/*
 * Admin page that checks the caller's rights for this page, appends the company name to the title
 * and picks a shutdown target. If the configured SAN IP answers a ping, the target is its
 * shutdown.php URL. Otherwise the target is a local shutdown.htm and an error is shown.
 */
using System;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Net.Sockets;
using System.Security.Principal;


public partial class cp_ShutDown : MyDataPage, System.Web.SessionState.IRequiresSessionState
{

    #region WebControlsDeclarations

    /// <summary>
    /// The cast throws InvalidCastException if the page's master is not an
    /// Administrator_MasterPage.
    /// </summary>
    public new Administrator_MasterPage Master {

        get {

            return (Administrator_MasterPage)base.Master;

        }
    }

    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;

    #endregion

    /// <summary>
    /// Briefly holds the raw IP from Company_Setup, then is replaced by the chosen URL or the
    /// fallback page.
    /// </summary>
    public string ip_address = "";

    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
        {
            string strFN, strFNWOE;

            // For a request to /cp_ShutDown.aspx these give cp_ShutDown.aspx and cp_ShutDown.
            strFN = Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath);
            strFNWOE = Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath);

            IsAuthenticatedUser(strFN, strFNWOE, Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);


            Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");

            //checking if the SAN-ip is reachable
            ip_address = FunctionClassObj.ExecuteScalarString("SELECT Ip_Address FROM Company_Setup");
            if (FunctionClassObj.isPing(ip_address))
                ip_address = "http://" + ip_address + "/shutdown.php";
            else
            {
                // The session flag is set before the error text is handed to the master page.
                Session["showErrorVisible"] = true;
                Master.DisplayError("<center> Not Able to Communicate to the SAN IP PBX at " + ip_address + ".</center>");
                ip_address = "shutdown.htm";
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a failed query, is reported here, and ip_address keeps
            // whatever it last held.
            Master.DisplayError(ex.Message);
        }

    }

    protected new System.Web.Profile.DefaultProfile Profile {

        get {

            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));

        }
    }

    protected new ASP.global_asax ApplicationInstance {

        get {

            return ((ASP.global_asax)(this.Context.ApplicationInstance));

        }
    }
}
