public partial class DataManagement3
{
    protected global::System.Web.UI.WebControls.Panel ShowError;
    protected global::System.Web.UI.WebControls.Label ErrorMessage;
    protected global::System.Web.UI.WebControls.Label lblAddRight;
    protected global::System.Web.UI.WebControls.Label lblEditRight;
    protected global::System.Web.UI.WebControls.Label lblDelRight;
    protected global::System.Web.UI.WebControls.DropDownList ddlProcessName;
    protected global::System.Web.UI.WebControls.DropDownList ddlEntryName;
    protected global::System.Web.UI.WebControls.TextBox txtPhoneNo;
    protected global::System.Web.UI.WebControls.Label lblMaster_Id;
    protected global::System.Web.UI.WebControls.Label lblLog_Id;
    protected global::System.Web.UI.WebControls.GridView GVDetails;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_MasterEntry;
    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder_LogEntry;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
}
