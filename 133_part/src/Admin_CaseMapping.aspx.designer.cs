public partial class Admin_CaseMapping
{
    protected global::System.Web.UI.WebControls.Label lblMasterId;
    protected global::System.Web.UI.WebControls.Label lblPhoneNo;
    protected global::System.Web.UI.WebControls.Label lblProcessId;
    protected global::System.Web.UI.WebControls.Label lblClientName;
    protected global::System.Web.UI.WebControls.Label Show_Error;
    protected global::System.Web.UI.WebControls.TextBox SANAssigned_Date;
    protected global::System.Web.UI.WebControls.TextBox SANClose_Date;
    protected global::System.Web.UI.WebControls.GridView gvDetails;
}
