public partial class ProcessDashBoard
{
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd, imgBtnSave, imgBtnCancel, imgBtnDelete, imgBtnFirst, imgBtnPrevious, imgBtnNext, imgBtnLast, printExcel, printWord;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName, ddlInput_Id, ddSearch, ddSearch1, Search_Opr1, Search_Opr2;
    protected global::System.Web.UI.WebControls.TextBox Dashboard_Name, Refresh_Interval, Dashboard_Remarks, Dashboard_Query, txtSearch, txtSearch1;
    protected global::System.Web.UI.WebControls.CheckBox IsEditable, Only_Last_Call_Log, Show_In_New_Window, Auto_Popup, chkSelectAll;
    protected global::System.Web.UI.WebControls.GridView gvDetails, gvSearchFields;
    protected global::System.Web.UI.WebControls.DataList dlUsers;
    protected global::System.Web.UI.WebControls.Button btnCopy;
    protected global::System.Web.UI.WebControls.HyperLink ExternalLinkProcessName;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition, lblRowId, lblMode, lblAddRight, lblEditRight, lblDelRight, lblDashboardId;
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }
}
