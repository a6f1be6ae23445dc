public partial class QA_Admin_Setup_Master
{
    public new Administrator_MasterPage Master => (Administrator_MasterPage)base.Master;
    protected global::System.Web.UI.WebControls.Label lblCurrentPosition;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.CheckBox chkintldash;
    protected global::System.Web.UI.WebControls.CheckBox chkintl;
    protected global::System.Web.UI.WebControls.CheckBox chkrptweekwise;
    protected global::System.Web.UI.WebControls.CheckBox chkuploadrecording;
    protected global::System.Web.UI.WebControls.CheckBox chkisshowlogic;
    protected global::System.Web.UI.WebControls.CheckBox chkHidePhone;
    protected global::System.Web.UI.WebControls.CheckBox chkWrongDisp;
    protected global::System.Web.UI.WebControls.RadioButton rbyes;
    protected global::System.Web.UI.WebControls.RadioButton rbsel;
    protected global::System.Web.UI.WebControls.ListBox ddlrectype;
    protected global::System.Web.UI.WebControls.ListBox ddlDisposition;
    protected global::System.Web.UI.WebControls.ListBox ddlreporttype;
}
