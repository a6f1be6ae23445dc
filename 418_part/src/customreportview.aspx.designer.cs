public partial class Admin_CustomReportView
{
    protected global::System.Web.UI.WebControls.Label Label4;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label Rdlc_Report;
    protected global::System.Web.UI.WebControls.CheckBox IsTMS;
    protected global::System.Web.UI.WebControls.LinkButton lnkExportData;
    protected global::System.Web.UI.WebControls.Panel export;
    protected global::System.Web.UI.WebControls.TextBox txtFileName;
    protected global::System.Web.UI.WebControls.DropDownList ddlExportTo;
    protected global::System.Web.UI.WebControls.Button btnExport;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::System.Web.UI.WebControls.GridView gvLogTable;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;
}
