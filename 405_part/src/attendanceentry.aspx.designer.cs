public partial class AttendanceEntry
{
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSave;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnCancel;
    protected global::System.Web.UI.WebControls.ListBox Group_Id;
    protected global::System.Web.UI.WebControls.TextBox Attendance_Date;
    protected global::System.Web.UI.WebControls.Button btnQuery;
    protected global::System.Web.UI.WebControls.GridView gvAttendanceEntry;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    public new Administrator_MasterPage Master { get { return (Administrator_MasterPage)base.Master; } }
}
