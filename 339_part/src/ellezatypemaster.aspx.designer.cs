public partial class ellezatypemaster
{
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition, lblMode, lblID, lblRowId, lblAddRight, lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnAdd, imgBtnSave, imgBtnCancel, imgBtnDelete;
    protected global::System.Web.UI.WebControls.DataGrid dgvSearchGrid;
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::System.Web.UI.WebControls.TextBox txtCard_Type, txtAnnual_Fee, txtRecording_File_Name;
    public new global::Administrator_MasterPage Master { get { return (global::Administrator_MasterPage)base.Master; } }
}
