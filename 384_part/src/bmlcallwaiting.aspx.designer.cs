#pragma warning disable 1591

/// <summary>
/// GALSALIXCallWaiting class.
/// </summary>
/// <remarks>
/// Auto-generated class.
/// </remarks>
public partial class GALSALIXCallWaiting : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {

    /// <summary>
    /// Controls declared in markup; the page framework assigns these fields during page
    /// initialisation.
    /// </summary>
    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.Button btnTime;

    protected global::System.Web.UI.WebControls.Button btnIdle;

    protected global::System.Web.UI.Timer Timer1;

    protected global::System.Web.UI.UpdatePanel UpdatePanel;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Profile property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            // Casts the profile of the current request to the default profile type configured for
            // the site.
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            // Casts the running application instance to the type generated from the site's global
            // application file.
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}

#pragma warning restore 1591
