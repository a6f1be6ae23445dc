public partial class cp_AddRights
{
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd, imgBtnSave, imgBtnCancel, imgBtnDelete, imgBtnFirst, imgBtnPrevious, imgBtnNext, imgBtnLast, printButton, printExcel, printWord;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.DropDownList ddSearch, ddSearch1, Search_Opr1, Search_Opr2;
    protected global::System.Web.UI.WebControls.TextBox txtUserName, txtUserId, CallLogReport_Days, txtSearch, txtSearch1;
    protected global::System.Web.UI.WebControls.CheckBox chkSelectAll;
    protected global::System.Web.UI.WebControls.GridView gvRights, gvDetails1;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition, lblRowId, lblMode, lblAddRight, lblEditRight, lblDelRight;
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }
}
