public partial class cp_previewpbxreport_new
{
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.GridView gvLogTable;
    protected global::System.Web.UI.WebControls.LinkButton lnkExportData;
    protected global::System.Web.UI.WebControls.Button btnDownload;
    protected global::System.Web.UI.WebControls.TextBox txtFileName;
    protected global::System.Web.UI.WebControls.DropDownList ddlExportTo;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
}
