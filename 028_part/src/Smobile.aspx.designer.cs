public partial class Smobile
{
    protected global::System.Web.UI.WebControls.HiddenField warranty_status;
    protected global::System.Web.UI.WebControls.HiddenField Customer_Name;
    protected global::System.Web.UI.WebControls.HiddenField Address_Line_1;
    protected global::System.Web.UI.WebControls.HiddenField Country;
    protected global::System.Web.UI.WebControls.HiddenField State_Code;
    protected global::System.Web.UI.WebControls.HiddenField Email;
    protected global::System.Web.UI.WebControls.HiddenField Pin_Code;
    protected global::System.Web.UI.WebControls.HiddenField Mobile_No;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
