public partial class SendSMS
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.TextBox OtherPhone_No;
    protected global::System.Web.UI.WebControls.DropDownList SMS_Template;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.TextBox Schedule_Date;
    protected global::System.Web.UI.WebControls.DropDownList Schedule_Time_Hr;
    protected global::System.Web.UI.WebControls.DropDownList Schedule_Time_MM;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected global::System.Web.UI.WebControls.TextBox SMSMessage;
    protected global::System.Web.UI.WebControls.CheckBox IsSendScheduleSMS;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected global::System.Web.UI.WebControls.Button btnSend;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
