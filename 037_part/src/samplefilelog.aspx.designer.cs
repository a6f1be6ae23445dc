public partial class SampleFileLog
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected global::System.Web.UI.WebControls.Label processname;
    protected global::System.Web.UI.WebControls.DropDownList FileFormat;
    protected global::System.Web.UI.WebControls.Button btnGetFile;
    protected global::System.Web.UI.WebControls.Button btnReset;
    protected global::System.Web.UI.WebControls.GridView gvSampleFile;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
