using System.Web.UI.WebControls;

public partial class Admin_DNCSearchPhoneNo
{
    protected Label DND_Table_Name;
    protected Label DND_Phone_No_Field_Name;
    protected TextBox Phone_No;
    protected Button btnQuery;
    protected Button btnSave;
    protected GridView gvAttendanceEntry;
    protected Label lblMessage;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
}
