public partial class intermidate
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.HiddenField HiddenField1;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton12;
    protected global::System.Web.UI.WebControls.Label Label52;
    protected global::System.Web.UI.WebControls.DropDownList ddlCampaign;
    protected global::System.Web.UI.WebControls.Button btnConfirmOk;
    protected global::System.Web.UI.WebControls.Button btnConfirmCancel;
    protected global::System.Web.UI.UpdatePanel UpdatePanel3;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl selectCampaign;
    protected global::System.Web.UI.WebControls.Label lblRedirectPageURL;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
