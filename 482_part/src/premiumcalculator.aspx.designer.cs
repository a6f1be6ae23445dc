public partial class IxneBex_PremiumCalculator
{
    protected global::System.Web.UI.WebControls.DropDownList ddlProductList;
    protected global::System.Web.UI.WebControls.DropDownList ddlSum_Insured;
    protected global::System.Web.UI.WebControls.DropDownList ddlFamily_Size;
    protected global::System.Web.UI.WebControls.DropDownList ddlAge_Group;
    protected global::System.Web.UI.WebControls.TextBox txtPremium;
}
