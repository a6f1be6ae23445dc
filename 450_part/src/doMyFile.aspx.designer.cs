public partial class test1
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox txt1;
    protected global::System.Web.UI.WebControls.DropDownList ddll;
    protected global::System.Web.UI.WebControls.TextBox PricePerWordExtra;
    protected global::System.Web.UI.WebControls.TextBox Price;
    protected global::System.Web.UI.WebControls.TextBox Totamt;
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
}
