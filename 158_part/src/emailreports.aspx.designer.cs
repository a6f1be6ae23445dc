public partial class EMailReports
{
    protected global::AjaxControlToolkit.TabContainer TabContainer1;
    protected global::AjaxControlToolkit.ModalPopupExtender ModalPopupExtender1;
    protected global::System.Web.UI.WebControls.GridView gvEmail;
    protected global::System.Web.UI.WebControls.GridView gvSendEmail;
    protected global::System.Web.UI.WebControls.GridView gvOutboxEmail;
    protected global::System.Web.UI.WebControls.DropDownList User_Name;
    protected global::System.Web.UI.WebControls.DropDownList Delivery_Status;
    protected global::System.Web.UI.WebControls.DropDownList Account_Id;
    protected global::System.Web.UI.WebControls.DropDownList Log_Date_FromHH;
    protected global::System.Web.UI.WebControls.DropDownList Log_Date_FromMM;
    protected global::System.Web.UI.WebControls.DropDownList Log_Date_ToHH;
    protected global::System.Web.UI.WebControls.DropDownList Log_Date_ToMM;
    protected global::System.Web.UI.WebControls.TextBox Log_Date_From;
    protected global::System.Web.UI.WebControls.TextBox Log_Date_To;
    protected global::System.Web.UI.WebControls.TextBox Email_To;
    protected global::System.Web.UI.WebControls.TextBox Email_Subject;
    protected global::System.Web.UI.WebControls.CheckBox IsDateWise;
    protected global::System.Web.UI.WebControls.RadioButtonList rdoReportType;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.Label lblSrNo;
    protected global::System.Web.UI.WebControls.Label lblToEMail;
    protected global::System.Web.UI.WebControls.Label lblFromEMail;
    protected global::System.Web.UI.WebControls.Label lblSubject;
    protected global::System.Web.UI.WebControls.Label lblStatus;
    protected global::System.Web.UI.WebControls.Label lblUserName;
    protected global::System.Web.UI.WebControls.Label lblDate;
    protected global::System.Web.UI.WebControls.Literal ltrMessage;
}
