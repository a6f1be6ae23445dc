public partial class Admin_AMSLogGraph
{
    protected global::System.Web.UI.WebControls.DropDownList ddlExtFrom;
    protected global::System.Web.UI.WebControls.TextBox txtExtentionNo;
    protected global::System.Web.UI.WebControls.DropDownList ddlExtTo;
    protected global::System.Web.UI.WebControls.TextBox txtToExtentionNo;
    protected global::System.Web.UI.WebControls.RadioButtonList rbReportType;
    protected global::System.Web.UI.WebControls.DropDownList ddlfromCompare;
    protected global::System.Web.UI.WebControls.TextBox FromDate;
    protected global::System.Web.UI.WebControls.DropDownList FromHour;
    protected global::System.Web.UI.WebControls.DropDownList FromMinut;
    protected global::System.Web.UI.WebControls.DropDownList ddlToCompare;
    protected global::System.Web.UI.WebControls.TextBox ToDate;
    protected global::System.Web.UI.WebControls.DropDownList ToHour;
    protected global::System.Web.UI.WebControls.DropDownList ToMinute;
    protected global::System.Web.UI.WebControls.DropDownList ddlCaller;
    protected global::System.Web.UI.WebControls.TextBox txtCaller;
    protected global::System.Web.UI.WebControls.DropDownList ddlToCaller;
    protected global::System.Web.UI.WebControls.TextBox txtToCaller;
    protected global::System.Web.UI.WebControls.DropDownList ddlCalled;
    protected global::System.Web.UI.WebControls.TextBox txtCalled;
    protected global::System.Web.UI.WebControls.DropDownList ddlToCalled;
    protected global::System.Web.UI.WebControls.TextBox txtToCalled;
    protected global::System.Web.UI.WebControls.ListBox ddlProcess;
    protected global::System.Web.UI.WebControls.ListBox ddlCAmpaign;
    protected global::System.Web.UI.WebControls.ListBox ddlAgentName;
    protected global::System.Web.UI.WebControls.ListBox ddlCallStatus;
    protected global::System.Web.UI.WebControls.TextBox txtMaxDuration;
    protected global::System.Web.UI.WebControls.ListBox ddlBreak;
    protected global::System.Web.UI.WebControls.TextBox txtMinDuration;
    protected global::System.Web.UI.WebControls.DropDownList ddlFromHr;
    protected global::System.Web.UI.WebControls.DropDownList ddlFromMin;
    protected global::System.Web.UI.WebControls.DropDownList ddlToHr;
    protected global::System.Web.UI.WebControls.DropDownList ddlToMin;
    protected global::System.Web.UI.WebControls.DropDownList Duration;
    protected global::System.Web.UI.WebControls.Label lblMessage;
}
