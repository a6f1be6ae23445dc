public partial class Evladex_RecordingSearch
{
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.WebControls.TextBox txtfromdate;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected global::System.Web.UI.WebControls.TextBox txttodate;
    protected global::AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected global::System.Web.UI.WebControls.DropDownList ddlprocess;
    protected global::System.Web.UI.WebControls.CompareValidator RequiredFieldValidator3;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected global::System.Web.UI.WebControls.DropDownList ddlcampaign;
    protected global::System.Web.UI.WebControls.TextBox txtuniqueid;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
    protected global::AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender4;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Button btnDownloadingRecording;
    protected global::System.Web.UI.WebControls.Label Process_Recording_Folder;
    protected global::System.Web.UI.WebControls.Label WaveFileAddress;
    protected global::System.Web.UI.WebControls.Label sIpPBXAddress;
    protected global::System.Web.UI.WebControls.Label Recording_Backup_Path;
    protected global::System.Web.UI.WebControls.Label lblmsg;
    protected global::System.Web.UI.WebControls.GridView gvLogTable;
    protected global::System.Web.UI.WebControls.Label lblrecording;
    protected global::System.Web.UI.WebControls.ImageButton ImageButton2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl audiosrc;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl audio1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PanelItem;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.UpdateProgress UpdateProgress1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
