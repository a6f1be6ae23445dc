using System.Web.UI.WebControls;

public partial class DIDIVRDetails
{
    protected ImageButton imgBtnAdd, imgBtnSave, imgBtnCancel, imgBtnDelete, imgBtnFirst, imgBtnPrevious, imgBtnNext, imgBtnLast;
    protected ImageButton printExcel, printWord;
    protected DropDownList ddSearch, ddSearch1, Search_Opr1, Search_Opr2;
    protected TextBox txtSearch, txtSearch1, DID_No, IVR_Options, IVR_Desc, Remarks;
    protected RadioButtonList RadioButtonList1;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected DataGrid dgvSearchGrid;
    protected Label lblCurrentPosition, lblRowId, lblMode, lblAddRight, lblEditRight, lblDelRight, lblUniqueId;

    public new Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }
}
