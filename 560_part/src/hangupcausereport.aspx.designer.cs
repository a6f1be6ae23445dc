public partial class HangupCauseReport
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.HyperLink lnkExportData;
    protected global::System.Web.UI.WebControls.Label lblSystemDisposed;
    protected global::System.Web.UI.WebControls.GridView gvSystemDisposed;
    protected global::System.Web.UI.WebControls.Label lblMessageSystemDisposed;
    protected global::System.Web.UI.WebControls.Button btnCallAgainSystemDisposed;
    protected global::System.Web.UI.WebControls.Label lblAgentDisposed;
    protected global::System.Web.UI.WebControls.GridView gvAgentDisposed;
    protected global::System.Web.UI.WebControls.Label lblMessageAgentDisposed;
    protected global::System.Web.UI.WebControls.Button btnCallAgainAgentDisposed;
    protected global::System.Web.UI.WebControls.Label lblNotDialed;
    protected global::System.Web.UI.WebControls.GridView gvtNotDialed;
    protected global::System.Web.UI.WebControls.Label lblMessageNotDialed;
    protected global::System.Web.UI.WebControls.Button btnCallAgainNotDialed;
    protected global::System.Web.UI.WebControls.Button btnDoNotCallNotDialed;
    protected global::System.Web.UI.WebControls.Label lblCallBack;
    protected global::System.Web.UI.WebControls.GridView gvCallBack;
    protected global::System.Web.UI.WebControls.Label lblMessageCallBack;
    protected global::System.Web.UI.WebControls.Button btnClearCallBack;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.DropDownList ddlExportTo;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.TextBox txtFileName;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected global::System.Web.UI.WebControls.Button btnExport;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl export;
    protected global::System.Web.UI.UpdateProgress UpdateProgress1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
