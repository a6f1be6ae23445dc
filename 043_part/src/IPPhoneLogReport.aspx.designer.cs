using System.Web.UI.WebControls;

public partial class Admin_IPPhoneLogReport
{
    protected DropDownList ddlExtFrom;
    protected TextBox txtExtentionNo;
    protected DropDownList ddlExtTo;
    protected TextBox txtToExtentionNo;
    protected DropDownList ddlfromCompare;
    protected TextBox FromDate;
    protected DropDownList FromHour;
    protected DropDownList FromMinut;
    protected DropDownList ddlToCompare;
    protected TextBox ToDate;
    protected DropDownList ToHour;
    protected DropDownList ToMinute;
    protected RadioButtonList XliteStatus;
    protected ListBox ddlProcess;
    protected ListBox ddlCAmpaign;
    protected ListBox ddlAgentName;
    protected RadioButtonList rbReportType;
    protected RadioButtonList ReportTo;
    protected ImageButton imgBtnSearch;
}
