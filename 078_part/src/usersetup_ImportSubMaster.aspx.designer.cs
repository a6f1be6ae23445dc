// Control fields of ImportSubMaster (its markup's designer file was not in the first commit).
public partial class ImportSubMaster
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowMessage;
    protected global::System.Web.UI.WebControls.Label uploadedmsg;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected global::System.Web.UI.WebControls.DropDownList ddlSubName;
    protected global::System.Web.UI.WebControls.Label Label6;
    protected global::System.Web.UI.WebControls.DropDownList ImportFromType;
    protected global::System.Web.UI.WebControls.CheckBox chkDelete;
    protected global::System.Web.UI.WebControls.GridView gvDatabaseTable;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::System.Web.UI.WebControls.FileUpload FileToUpload;
}
