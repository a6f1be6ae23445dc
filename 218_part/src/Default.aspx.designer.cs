public partial class TMS_Default
{
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.GridView gvSearchResult;
    protected global::System.Web.UI.WebControls.Label lblStatus;
    protected global::System.Web.UI.WebControls.DropDownList ddlStatus;
    protected global::System.Web.UI.WebControls.Button btnupdateStatus;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.DropDownList ddlAssignTo;
    protected global::System.Web.UI.WebControls.DropDownList ddlTMSGroupId;
    protected global::System.Web.UI.WebControls.Button btnAssign;
    protected global::System.Web.UI.WebControls.Label lblSoftwareVersion;
    protected global::System.Web.UI.WebControls.Image Company_Logo;
    protected global::System.Web.UI.WebControls.LoginStatus LoginStatus2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl InitialStatus;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl FinalStatus;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl NonFinalStatus;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl InitialStatusUser;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl NonFinalStatusUser;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl FinalStatusUser;
    protected global::System.Web.UI.WebControls.RadioButton RadioButton1;
    protected global::System.Web.UI.WebControls.RadioButton RadioButton2;
}
