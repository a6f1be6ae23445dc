public partial class AutoDeleteQuery
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::AjaxControlToolkit.ModalPopupExtender Modalpopupextender2;
    protected global::System.Web.UI.WebControls.TextBox Admin_Password;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox2;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox3;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox4;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox5;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox6;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox7;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox8;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox9;
    protected global::System.Web.UI.WebControls.CheckBox CheckBox10;
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
    protected global::System.Web.UI.WebControls.TextBox TextBox2;
    protected global::System.Web.UI.WebControls.TextBox TextBox3;
    protected global::System.Web.UI.WebControls.TextBox TextBox4;
    protected global::System.Web.UI.WebControls.TextBox TextBox5;
    protected global::System.Web.UI.WebControls.TextBox TextBox6;
    protected global::System.Web.UI.WebControls.TextBox TextBox7;
    protected global::System.Web.UI.WebControls.TextBox TextBox8;
    protected global::System.Web.UI.WebControls.TextBox TextBox9;
    protected global::System.Web.UI.WebControls.TextBox TextBox10;
    protected global::System.Web.UI.WebControls.TextBox TextBox11;
}
