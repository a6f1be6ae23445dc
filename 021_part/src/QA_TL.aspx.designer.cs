public partial class QA_TL1
{
    protected global::System.Web.UI.WebControls.DropDownList ddlprocess;
    protected global::System.Web.UI.WebControls.DropDownList ddlqaagent;
    protected global::System.Web.UI.WebControls.DropDownList ddlpaging;
    protected global::System.Web.UI.WebControls.Label lblTimePeriod;
    protected global::System.Web.UI.WebControls.TextBox txtfromdate;
    protected global::System.Web.UI.WebControls.TextBox txtTodate;
    protected global::System.Web.UI.WebControls.GridView grdLogDetails;
    protected global::System.Web.UI.WebControls.GridView grdLogDetailsData;
    protected global::System.Web.UI.WebControls.GridView grdLogDetailsData2;
    protected global::System.Web.UI.WebControls.GridView grdLogDetailsData3;
    protected global::System.Web.UI.WebControls.GridView grdLogDetailsData4;
    protected global::System.Web.UI.WebControls.GridView grdTLViwsDetails;
    protected global::System.Web.UI.WebControls.Repeater rptPager;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
}
