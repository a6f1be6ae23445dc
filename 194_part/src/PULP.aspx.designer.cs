using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


public partial class PULP_PULP
{
    protected global::System.Web.UI.WebControls.Label lblMsg;

    protected global::System.Web.UI.WebControls.GridView gvCustDetail;

    protected global::System.Web.UI.WebControls.Label CustomerID;

    protected global::System.Web.UI.WebControls.Label First_Name;

    protected global::System.Web.UI.WebControls.Label Last_Name;

    protected global::System.Web.UI.WebControls.Label Email_address;

    protected global::System.Web.UI.WebControls.Label EmailID;

    protected global::System.Web.UI.WebControls.Label Alternate_Email;

    protected global::System.Web.UI.WebControls.Label Organisation_Name;

    protected global::System.Web.UI.WebControls.Label Organisation_Size;

    protected global::System.Web.UI.WebControls.Label Country;

    protected global::System.Web.UI.WebControls.Label PinCode;

    protected global::System.Web.UI.WebControls.Label Address;

    protected global::System.Web.UI.WebControls.Label City;

    protected global::System.Web.UI.WebControls.Label State;

    protected global::System.Web.UI.WebControls.Label Mobile;

    protected global::System.Web.UI.WebControls.Label Phone_No;

    protected global::System.Web.UI.WebControls.Label Website;

    protected global::System.Web.UI.WebControls.Label FAX;

    protected global::System.Web.UI.WebControls.GridView gvloginDetail;

    protected global::System.Web.UI.WebControls.DropDownList ddlApp;

    protected global::System.Web.UI.WebControls.DropDownList ddlEmail;

    protected global::System.Web.UI.WebControls.GridView gvAppDetails;

    protected global::System.Web.UI.WebControls.GridView gvPaymentDetails;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
