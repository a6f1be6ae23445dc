public partial class CallTransferIntermediate
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.Label Hide_Phone_No;
    protected global::System.Web.UI.WebControls.Label lblPhoneNo;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.Label lblcallmode;
    protected global::System.Web.UI.HtmlControls.HtmlTable SoftwareBackColor;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_Master;
    protected global::System.Web.UI.WebControls.GridView gvIntermediateData;
}
