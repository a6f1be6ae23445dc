public partial class Admin_Search_Recording
{
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.Label lblfromdate;
    protected System.Web.UI.WebControls.TextBox txtfromdate;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected System.Web.UI.WebControls.Label lbltodate;
    protected System.Web.UI.WebControls.TextBox txttodate;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender2;
    protected System.Web.UI.WebControls.Label lblprocess;
    protected System.Web.UI.WebControls.DropDownList ddlprocess;
    protected System.Web.UI.WebControls.Label lblcampaign;
    protected System.Web.UI.WebControls.DropDownList ddlcampaign;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.TextBox txtuniqueid;
    protected System.Web.UI.WebControls.Button btnsearch;
    protected System.Web.UI.WebControls.Button btndownload;
    protected System.Web.UI.WebControls.GridView gvrecoding;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
}
