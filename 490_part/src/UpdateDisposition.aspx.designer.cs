public partial class UpdateDisposition
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.Label processname;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected global::System.Web.UI.WebControls.DropDownList ddlCampaign;
    protected global::System.Web.UI.WebControls.DropDownList ddlDisposition;
    protected global::System.Web.UI.WebControls.DropDownList ddlLastDisposition;
    protected global::System.Web.UI.WebControls.DropDownList ddlSign;
    protected global::System.Web.UI.WebControls.DropDownList Attempts_Operator;
    protected global::System.Web.UI.WebControls.TextBox No_of_Attempts;
    protected global::System.Web.UI.WebControls.TextBox txtNoofRecords;
    protected global::System.Web.UI.WebControls.CheckBox chkDisplayAll;
    protected global::System.Web.UI.WebControls.TextBox calldateFrom;
    protected global::System.Web.UI.WebControls.TextBox calldateTo;
    protected global::System.Web.UI.WebControls.DropDownList fromHr;
    protected global::System.Web.UI.WebControls.DropDownList fromMm;
    protected global::System.Web.UI.WebControls.DropDownList toHr;
    protected global::System.Web.UI.WebControls.DropDownList toMm;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_Master;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_Log;
    protected global::System.Web.UI.WebControls.GridView GridView1;
}
