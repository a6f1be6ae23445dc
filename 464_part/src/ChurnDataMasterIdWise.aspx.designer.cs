public partial class Admin_ChurnDataMasterIdWise
{
    protected global::System.Web.UI.WebControls.DropDownList ddlProcess;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator1_ValidatorCalloutExtender;
    protected global::System.Web.UI.WebControls.DropDownList ddlCampaign;
    protected global::System.Web.UI.WebControls.TextBox MasterIds;
    protected global::System.Web.UI.WebControls.Button btnCallAgain;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblRowId;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;

    public new Administrator_MasterPage Master
    {
        get
        {
            return (Administrator_MasterPage)base.Master;
        }
    }
}
