public partial class GarriVia
{
    protected global::System.Web.UI.WebControls.TextBox MobileNo;
    protected global::System.Web.UI.WebControls.TextBox Email;
    protected global::System.Web.UI.WebControls.TextBox CampaignCode;
    protected global::System.Web.UI.WebControls.TextBox ExternalOrderID;
    protected global::System.Web.UI.WebControls.TextBox VoucherNumber;
    protected global::System.Web.UI.WebControls.ListBox VoucherName;
    protected global::System.Web.UI.WebControls.ListBox ddlStatus;
    protected global::System.Web.UI.WebControls.ListBox ProgramName;
    protected global::System.Web.UI.WebControls.GridView GridView1;
    protected global::System.Web.UI.WebControls.GridView GridView2;
    protected global::System.Web.UI.HtmlControls.HtmlTextArea txtRemarks;
    protected global::System.Web.UI.WebControls.DropDownList ddlComp;
}
