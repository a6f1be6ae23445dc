using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Mail;
using System.Web.SessionState;
using Newtonsoft.Json;

public partial class DynamicAppAPI : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Casts the untyped Context.Profile; throws InvalidCastException if the configured profile
    /// type is not DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)Context.Profile;
    /// <summary>
    /// Cast fails unless the application class compiled from Global.asax is in use.
    /// </summary>
    protected ASP.global_asax ApplicationInstance => (ASP.global_asax)Context.ApplicationInstance;
}
