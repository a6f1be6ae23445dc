public partial class Admin_ChurnDataDateWise
{
    protected global::System.Web.UI.WebControls.DropDownList ddlProcess;
    protected global::System.Web.UI.WebControls.DropDownList ddlCampaign;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessFieldFrom;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessFieldTo;
    protected global::System.Web.UI.WebControls.DropDownList ddlfile;
    protected global::System.Web.UI.WebControls.TextBox Start_Time;
    protected global::System.Web.UI.WebControls.TextBox To_Time;
    protected global::System.Web.UI.WebControls.TextBox NoOfAttempts;
    protected global::System.Web.UI.WebControls.Button btnCallAgain;
    protected global::System.Web.UI.WebControls.Button btnStopCalling;
    protected global::System.Web.UI.WebControls.Button btnStartCalling;

    public new global::Administrator_MasterPage Master
    {
        get { return ((global::Administrator_MasterPage)(base.Master)); }
    }
}
