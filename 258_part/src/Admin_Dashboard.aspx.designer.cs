using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_Dashboard
{
    protected Label lblQueryTxt, lblDashboardHeading;
    protected TextBox Process_Id;
    protected CheckBox IsEditable;
    protected Timer Timer1;
    protected DataGrid dgvDashboard;
    protected ImageButton pauseButton, refreshButton;
}
