public partial class ImportMaster
{
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowMessage;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected global::System.Web.UI.WebControls.DropDownList ddlCampaign;
    protected global::System.Web.UI.WebControls.DropDownList Branch_Name;
    protected global::System.Web.UI.WebControls.HyperLink ExternalLinkProcessName;
    protected global::System.Web.UI.WebControls.HyperLink ExternalLinkCampaignName;
    protected global::System.Web.UI.WebControls.DropDownList ImportFromType;
    protected global::System.Web.UI.WebControls.CheckBox IsActiveFile;
    protected global::System.Web.UI.WebControls.CheckBox MaintainExistingData;
    protected global::System.Web.UI.WebControls.CheckBox MoveData;
    protected global::System.Web.UI.WebControls.CheckBox UpdateCampaign;
    protected global::System.Web.UI.WebControls.CheckBox UpdateCampaignData;
    protected global::System.Web.UI.WebControls.CheckBox UpdateSanInsert;
    protected global::System.Web.UI.WebControls.CheckBox chkUpdate;
    protected global::System.Web.UI.WebControls.CheckBox filterdnd;
    protected global::System.Web.UI.WebControls.CheckBox chkShowMapping;
    protected global::System.Web.UI.WebControls.GridView gvDatabaseTable;
    protected global::System.Web.UI.WebControls.Label processname;
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::System.Web.UI.WebControls.Label lblFileName;
    protected global::System.Web.UI.WebControls.Label lblFile_Id;
    protected global::System.Web.UI.WebControls.Label lblInsertDate;
    protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
    protected global::System.Web.UI.WebControls.FileUpload FileToUpload;
    protected global::System.Web.UI.WebControls.Button btnUploadOk;
    protected global::System.Web.UI.WebControls.TextBox txtFileName;
    protected global::System.Web.UI.WebControls.TextBox txtSQLQuery;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
}
