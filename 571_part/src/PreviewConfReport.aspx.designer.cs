public partial class cp_PreviewConfReport
{
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblPid;
    protected global::System.Web.UI.WebControls.Label WaveFileAddress;
    protected global::System.Web.UI.WebControls.Label sIpPBXAddress;
    protected global::System.Web.UI.WebControls.Label PBX_Public_IP;
    protected global::System.Web.UI.WebControls.Label Recording_Backup_Path;
    protected global::System.Web.UI.WebControls.Label Process_Recording_Folder;
    protected global::System.Web.UI.WebControls.Label APIRESP;
    protected global::System.Web.UI.WebControls.Button btnDownload;
    protected global::System.Web.UI.WebControls.LinkButton lnkDownloadZip;
    protected global::System.Web.UI.WebControls.GridView gvLogTable;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender2;
    protected global::System.Web.UI.WebControls.TextBox txtFileName;
    protected global::System.Web.UI.WebControls.DropDownList ddlExportTo;
    protected global::System.Web.UI.WebControls.Button btnExport;
}
