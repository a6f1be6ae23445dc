public partial class cp_PreviewReport
{
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender2;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
    protected global::System.Web.UI.WebControls.Button btnDownload;
    protected global::System.Web.UI.WebControls.DropDownList ddlExportTo;
    protected global::System.Web.UI.WebControls.GridView gvAttch;
    protected global::System.Web.UI.WebControls.GridView gvLogTable;
    protected global::System.Web.UI.WebControls.LinkButton lnkExportData;
    protected global::System.Web.UI.WebControls.TextBox txtFileName;
}
