public partial class CaseDashboard
{
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator1_ValidatorCalloutExtender;
    protected System.Web.UI.WebControls.DropDownList ddlProcess_Id;
    protected System.Web.UI.WebControls.TextBox Master_Id;
    protected System.Web.UI.WebControls.TextBox Phone_No;
    protected System.Web.UI.WebControls.TextBox Assigned_On_Date;
    protected AjaxControlToolkit.CalendarExtender Assigned_On_Date_CalendarExtender;
    protected System.Web.UI.WebControls.TextBox Assigned_To_Date;
    protected AjaxControlToolkit.CalendarExtender Assigned_To_Date_CalendarExtender;
    protected System.Web.UI.WebControls.RadioButtonList rdoClosed;
    protected System.Web.UI.WebControls.PlaceHolder PlaceHolder_Master;
    protected System.Web.UI.WebControls.RadioButtonList rdoAssigned;
    protected System.Web.UI.WebControls.Button btnSearch;
    protected System.Web.UI.WebControls.Button btnReset;
    protected System.Web.UI.WebControls.Label ErrorMessage;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected System.Web.UI.WebControls.GridView gvSearchResult;
    protected System.Web.UI.WebControls.Panel Panel2;
    protected System.Web.UI.WebControls.Label lblCurrentPosition;
    protected System.Web.UI.WebControls.Label lblRowId;
    protected System.Web.UI.WebControls.Label lblMode;
    protected System.Web.UI.WebControls.Label lblAddRight;
    protected System.Web.UI.WebControls.Label lblEditRight;
    protected System.Web.UI.WebControls.Label lblDelRight;
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
}
