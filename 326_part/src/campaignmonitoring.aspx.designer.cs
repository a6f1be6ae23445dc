public partial class CampaignMonitoring
{
    protected global::System.Web.UI.ScriptManagerProxy ScriptManagerProxy1;
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.Label Label3;
    protected global::System.Web.UI.WebControls.ListBox Process_Name;
    protected global::System.Web.UI.WebControls.ListBox Campaign_Name;
    protected global::System.Web.UI.WebControls.TextBox From_Date;
    protected global::System.Web.UI.WebControls.DropDownList Fromhh;
    protected global::System.Web.UI.WebControls.DropDownList FromMM;
    protected global::System.Web.UI.WebControls.TextBox To_Date;
    protected global::System.Web.UI.WebControls.DropDownList ToHH;
    protected global::System.Web.UI.WebControls.DropDownList ToMM;
    protected global::System.Web.UI.WebControls.CheckBoxList Report_Type;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Button btnSubmit;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblRowId;
    protected global::System.Web.UI.WebControls.Label lblMode;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.Label Label2;
}
