using System.Web.UI;
using System.Web.UI.WebControls;

public partial class ImportLogReport
{
    protected Label Label2;
    protected Label Label1;
    protected DropDownList Process_Name;
    protected CompareValidator CompareValidator1;
    protected DropDownList Campaign_Name;
    protected CompareValidator CompareValidator2;
    protected TextBox FromDate;
    protected DropDownList Fromhh;
    protected DropDownList Frommm;
    protected TextBox ToDate;
    protected DropDownList Tohh;
    protected DropDownList Tomm;
    protected DropDownList User_Name;
    protected DropDownList Branch_Name;
    protected DropDownList File_Name;
    protected Button btnSubmit;
    protected Button btnReset;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected UpdatePanel UpdatePanel1;
    protected Label lblMessage;
}
