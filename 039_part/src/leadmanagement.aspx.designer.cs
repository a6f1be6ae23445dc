public partial class leadmanagement
{
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList Process_Name;
    protected global::System.Web.UI.WebControls.DropDownList sCampaign_Name;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSearch;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;
    protected global::System.Web.UI.WebControls.GridView gvAgent;
}
