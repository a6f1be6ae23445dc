public partial class ClientDefault
{
    public new global::Administrator_MasterPage Master { get { return (global::Administrator_MasterPage)base.Master; } }
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd, imgBtnSave, imgBtnCancel, imgBtnDelete, imgBtnFirst, imgBtnPrevious, imgBtnNext, imgBtnLast, printExcel, printWord;
    protected global::System.Web.UI.WebControls.DropDownList ddSearch, ddSearch1, Search_Opr1, Search_Opr2;
    protected global::System.Web.UI.WebControls.TextBox txtSearch, txtSearch1, Client_Name;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.Label lblClient_Id, lblCurrentPosition, lblRowId, lblMode, lblAddRight, lblEditRight, lblDelRight;
    protected global::System.Web.UI.WebControls.GridView gvDetails;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
}
