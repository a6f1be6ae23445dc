public partial class CustomReportView
{
    protected global::System.Web.UI.WebControls.Label lblMessage, Label4, Rdlc_Report;
    protected global::System.Web.UI.WebControls.GridView gvLogTable;
    protected global::System.Web.UI.WebControls.LinkButton lnkExportData;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl export;
    protected global::System.Web.UI.WebControls.TextBox txtFileName;
    protected global::System.Web.UI.WebControls.DropDownList ddlExportTo;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;
}
