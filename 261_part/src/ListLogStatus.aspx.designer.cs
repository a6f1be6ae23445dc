using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Admin_ListLogStatus
{
    protected ListBox San_FileName;
    protected Label lblQuery;
    protected GridView gvCampaign;
    protected Timer Timer1;
}
