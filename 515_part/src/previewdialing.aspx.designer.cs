using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class previewdialing1
{
    protected CheckBox chkMasterDataOnly;
    protected HtmlTable SoftwareBackColor;
    protected HtmlGenericControl ShowError;
    protected Label ErrorMessage;
    protected GridView gvSearchResults, gvFollowUp, dgvLatestViewed;
    protected PlaceHolder PlaceHolder1, PlaceHolder2;
}
