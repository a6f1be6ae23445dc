/// <summary>
/// ASP.NET page with session state whose Profile and ApplicationInstance properties cast the
/// current Context's members, and whose Page_Load reads the phoneNo query-string value into a
/// discard.
/// </summary>
public class Evladex_dordevosmsapi : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState { protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } } protected ASP.global_asax ApplicationInstance { get { return (ASP.global_asax)this.Context.ApplicationInstance; } } protected void Page_Load(object sender, System.EventArgs e) { _ = Request.QueryString["phoneNo"]; } }
