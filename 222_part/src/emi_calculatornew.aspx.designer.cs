public partial class EMI_CalculatorNew
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl alertError;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Errorlbl;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Grid;
    protected global::System.Web.UI.WebControls.TextBox txtamount;
    protected global::System.Web.UI.WebControls.DropDownList DDinterest;
    protected global::System.Web.UI.WebControls.DropDownList DDTenure;
    protected global::System.Web.UI.WebControls.GridView grdbreakup;
    protected global::System.Web.UI.WebControls.Label lblExtrapay;
    protected global::System.Web.UI.WebControls.Label lblsimInterest;
    protected global::System.Web.UI.WebControls.Label lblemi;
    protected global::System.Web.UI.WebControls.Label lblirrmonth;
    protected global::System.Web.UI.WebControls.Label lblirryear;
    protected global::System.Web.UI.WebControls.Label lbldate;
    protected global::System.Web.UI.WebControls.Label lblstax;
    protected global::System.Web.UI.WebControls.Label lblflexprofees;
    protected global::System.Web.UI.WebControls.Label lblflexgst;
    protected global::System.Web.UI.WebControls.Label lblflextotalfee;
    protected global::System.Web.UI.WebControls.Label lbltotalflexamt;
    protected global::System.Web.UI.WebControls.Label lblencashprocfee;
    protected global::System.Web.UI.WebControls.Label lblencashgst;
    protected global::System.Web.UI.WebControls.Label lblencashtotalfee;
    protected global::System.Web.UI.WebControls.Label lblencashtotalamt;
}
