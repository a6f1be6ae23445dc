using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class PreviewDialing
{
    protected HiddenField HiddenField2;
    protected CheckBox Hide_Phone_No, AutoRefresh, chkMasterDataOnly;
    protected HtmlTable SoftwareBackColor;
    protected HtmlGenericControl ShowError;
    protected Label ErrorMessage;
    protected GridView gvSearchResults, gvFollowUp, dgvLatestViewed;
    protected PlaceHolder PlaceHolder1, PlaceHolder2;
    protected System.Web.UI.Timer Timer1;
}
