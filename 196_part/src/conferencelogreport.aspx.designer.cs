public partial class ConferenceLogReport
{
    protected global::System.Web.UI.WebControls.TextBox Room_No;
    protected global::System.Web.UI.WebControls.TextBox Caller_Id;
    protected global::System.Web.UI.WebControls.TextBox Joinee;
    protected global::System.Web.UI.WebControls.TextBox Channel;
    protected global::System.Web.UI.WebControls.DropDownList StartDateFrom;
    protected global::System.Web.UI.WebControls.TextBox StartDate_From;
    protected global::System.Web.UI.WebControls.DropDownList StartDate_FromHH;
    protected global::System.Web.UI.WebControls.DropDownList StartDate_FromMM;
    protected global::System.Web.UI.WebControls.DropDownList StartDateTo;
    protected global::System.Web.UI.WebControls.TextBox StartDate_To;
    protected global::System.Web.UI.WebControls.DropDownList StartDate_ToHH;
    protected global::System.Web.UI.WebControls.DropDownList StartDate_ToMM;
    protected global::System.Web.UI.WebControls.DropDownList DurationFrom;
    protected global::System.Web.UI.WebControls.TextBox Duration_From;
    protected global::System.Web.UI.WebControls.DropDownList DurationTo;
    protected global::System.Web.UI.WebControls.TextBox Duration_To;
    protected global::System.Web.UI.WebControls.RadioButtonList rbReportType;
    protected global::System.Web.UI.WebControls.ImageButton imgBtnSearch;
    protected global::System.Web.UI.WebControls.Label lblMessage;
}
