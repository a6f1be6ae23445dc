public partial class BELSANIA_OPSModule
{
    protected global::System.Web.UI.WebControls.DropDownList ddlAgentName, ddlreason, ddlpaymentMode, ddlprocess, ddlsession, ddlpaging, ddltcorfe;
    protected global::System.Web.UI.WebControls.TextBox txtRegistrationno, txtfromdate, txtTodate;
    protected global::System.Web.UI.WebControls.Label lblreason, lbl1, lbl3, lbl4;
    protected global::System.Web.UI.WebControls.GridView grdAgentDetails;
    protected global::System.Web.UI.WebControls.Repeater rptPager;
    protected global::AjaxControlToolkit.TabPanel pnl1;
}
