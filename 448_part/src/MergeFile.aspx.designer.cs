public partial class MergeFile
{
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }
    protected global::System.Web.UI.WebControls.DropDownList Process_Name;
    protected global::System.Web.UI.WebControls.DropDownList Campaign_Name;
    protected global::System.Web.UI.WebControls.ListBox FileName_From;
    protected global::System.Web.UI.WebControls.DropDownList FileName_To;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
}
