public partial class Evladex_sbicollection
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.TextBox fromdate;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected global::System.Web.UI.WebControls.TextBox todate;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected global::System.Web.UI.WebControls.Button ToExcel;
    protected global::System.Web.UI.WebControls.Button btnUpload;
    protected global::System.Web.UI.WebControls.Label lblMsg;
    protected global::System.Web.UI.Timer Timer1;
    protected global::System.Web.UI.UpdatePanel updpnl1;
    protected global::System.Web.UI.UpdateProgress UpdateProgress1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
