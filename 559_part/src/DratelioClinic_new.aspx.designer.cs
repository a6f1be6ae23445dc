public partial class Admin_DratelioClinic_new
{
    protected global::System.Web.UI.WebControls.GridView grdcontent;

    protected global::System.Web.UI.WebControls.TextBox txtspace;

    protected global::System.Web.UI.WebControls.Button btnprint;

    protected global::System.Web.UI.WebControls.Button btnprint2;

    protected global::System.Web.UI.WebControls.Button btnupdate;

    protected global::System.Web.UI.WebControls.Button btndelete;

    protected global::System.Web.UI.WebControls.Label lblmsg;
}
