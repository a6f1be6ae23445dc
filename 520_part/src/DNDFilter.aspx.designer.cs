public partial class DNDFilter
{
    protected global::System.Web.UI.WebControls.Label lblAddRight, lblEditRight, lblDelRight, SAN_API_EMAIL_ID, SAN_API_KEY, SAN_DND_API;
    protected global::System.Web.UI.WebControls.DropDownList Process_Name, sCampaign_Name, File_Status;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSearch, imgBtnCancel, imgBtnCampaign;
    protected global::System.Web.UI.WebControls.GridView gvFileName;
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }
}
