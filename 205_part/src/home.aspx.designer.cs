public partial class cp_home
{
    protected global::System.Web.UI.WebControls.DropDownList DashBoardList;
    protected global::System.Web.UI.WebControls.Label lblpid;
    protected global::System.Web.UI.WebControls.Label Process_Id;
    protected global::System.Web.UI.WebControls.Label Input_Id;
    protected global::System.Web.UI.WebControls.CheckBox IsEditable;
    protected global::System.Web.UI.WebControls.CheckBox Only_Last_Call_Log;
    protected global::System.Web.UI.WebControls.CheckBox Show_In_New_Window;
    protected global::System.Web.UI.WebControls.Image Home_Page_Logo;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_DashBoard;
    protected global::System.Web.UI.WebControls.Button btnFilter;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.WebControls.ImageButton pauseButton;
    protected global::System.Web.UI.WebControls.ImageButton refreshButton;
    protected global::System.Web.UI.WebControls.ImageButton printExcel;
    protected global::System.Web.UI.WebControls.Label lblDashboardHeading;
    protected global::System.Web.UI.WebControls.Label lblQueryTxt;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.DataGrid dgvDashboard;
}
