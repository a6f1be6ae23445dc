public partial class Admin_BranchAlbezoMaster
{
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd, imgBtnSave, imgBtnCancel, imgBtnDelete, imgBtnFirst, imgBtnPrevious, imgBtnNext, imgBtnLast, printButton, printExcel, printWord;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.DropDownList ddSearch, ddSearch1, Search_Opr1, Search_Opr2;
    protected global::System.Web.UI.WebControls.TextBox txtAlbezoID, Branch_Name, Contact_Person, Branch_Address, Branch_PhoneNo, Branch_EmailId, Branch_Remarks, txtSearch, txtSearch1;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition, lblRowId, lblMode, lblAddRight, lblEditRight, lblDelRight, lblUniqueId;
}
