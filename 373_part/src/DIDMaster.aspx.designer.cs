public partial class DIDMaster
{
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd, imgBtnSave, imgBtnCancel, imgBtnDelete, imgBtnFirst, imgBtnPrevious, imgBtnNext, imgBtnLast, printExcel, printWord;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.DropDownList Script_Id, Template_Id, EmailTemplate_Id, Group_Id, Account_Id, ddSearch, ddSearch1, Search_Opr1, Search_Opr2;
    protected global::System.Web.UI.WebControls.TextBox DID_No, DID_Name, Mobile_No, Email_Id, Desc, DID_Customize_Url, txtSearch, txtSearch1;
    protected global::System.Web.UI.WebControls.CheckBox isCustomizeURL;
    protected global::System.Web.UI.WebControls.HyperLink ExternalLinkGroupName, ExternalLinkScriptName, ExternalLinkEmailAccount, ExternalLinkEmailTemplate, ExternalLinkSMSTemplate;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition, lblRowId, lblMode, lblAddRight, lblEditRight, lblDelRight, lblUniqueId;
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }
}
