public partial class ProcessRuleMaster
{
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd, imgBtnSave, imgBtnCancel, imgBtnDelete, imgBtnFirst, imgBtnPrevious, imgBtnNext, imgBtnLast, printExcel, printWord;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName, ddSearch, ddSearch1, Search_Opr1, Search_Opr2;
    protected global::System.Web.UI.WebControls.TextBox txtSearch, txtSearch1;
    protected global::System.Web.UI.WebControls.GridView gvDetails;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition, lblRowId, lblMode, lblAddRight, lblEditRight, lblDelRight, lblReportId;
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }
}
