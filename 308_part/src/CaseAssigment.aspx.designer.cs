public partial class CaseAssigment : System.Web.SessionState.IRequiresSessionState
{
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator1_ValidatorCalloutExtender;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcess_Id;
    protected global::System.Web.UI.WebControls.TextBox Master_Id;
    protected global::System.Web.UI.WebControls.TextBox Phone_No;
    protected global::System.Web.UI.WebControls.TextBox Assigned_On_Date;
    protected global::AjaxControlToolkit.CalendarExtender Assigned_On_Date_CalendarExtender;
    protected global::System.Web.UI.WebControls.TextBox Assigned_To_Date;
    protected global::AjaxControlToolkit.CalendarExtender Assigned_To_Date_CalendarExtender;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoClosed;
    protected global::System.Web.UI.WebControls.DropDownList ddlUsers;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoAssigned;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_Master;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Button btnReset;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.GridView gvSearchResult;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblRowId;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;

    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
