public partial class QA_Agent
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowMessage;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.DropDownList ddlprocess;
    protected global::System.Web.UI.WebControls.DropDownList ddlDisposition;
    protected global::System.Web.UI.WebControls.DropDownList ddlSubDisposition;
    protected global::System.Web.UI.WebControls.TextBox txtfromdate;
    protected global::System.Web.UI.WebControls.TextBox txtTodate;
    protected global::System.Web.UI.WebControls.HiddenField RType;
    protected global::System.Web.UI.WebControls.LinkButton total;
    protected global::System.Web.UI.WebControls.LinkButton notasign;
    protected global::System.Web.UI.WebControls.LinkButton QualityApprove;
    protected global::System.Web.UI.WebControls.LinkButton QualityRework;
    protected global::System.Web.UI.WebControls.LinkButton QualityHold;
    protected global::System.Web.UI.WebControls.LinkButton reject;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liTLApprove;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liTLHold;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liTLCall;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl liTLReject;
    protected global::System.Web.UI.WebControls.LinkButton TLApprove;
    protected global::System.Web.UI.WebControls.LinkButton TLHold;
    protected global::System.Web.UI.WebControls.LinkButton TLCall;
    protected global::System.Web.UI.WebControls.LinkButton ReworkDone;
    protected global::System.Web.UI.WebControls.LinkButton TLReject;
    protected global::System.Web.UI.WebControls.GridView grdFarmDetails;
    protected global::System.Web.UI.WebControls.Label lbl1;
    protected global::System.Web.UI.WebControls.Label lbl3;
    protected global::System.Web.UI.WebControls.Label lbl4;
    protected global::System.Web.UI.WebControls.DropDownList ddlpaging;
    protected global::System.Web.UI.WebControls.Repeater rptPager;
}
