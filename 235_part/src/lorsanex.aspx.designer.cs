public partial class lorsanex
{
    protected global::System.Web.UI.WebControls.TextBox Partner_Code;
    protected global::System.Web.UI.WebControls.TextBox txtCustomerName;
    protected global::System.Web.UI.WebControls.TextBox Partner_Name;
    protected global::System.Web.UI.WebControls.TextBox Registration_No;
    protected global::System.Web.UI.WebControls.GridView grdData;
    protected global::System.Web.UI.WebControls.Label MasterId;
    protected global::System.Web.UI.WebControls.DataList lstData;
    protected global::System.Web.UI.WebControls.TextBox txtRemarks;
    protected global::System.Web.UI.WebControls.DropDownList ddlDisposition;
    protected global::System.Web.UI.WebControls.DropDownList ddlSubDisposition;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender2;
}
