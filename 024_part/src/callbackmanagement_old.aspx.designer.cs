using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class callbackmanagement_old
{
    protected HtmlHead Head;
    protected ScriptManager ScriptManager1;
    protected Image Company_Logo;
    protected LoginName LoginName1;
    protected Label lblSoftwareVersion;
    protected HyperLink HyperLink2;
    protected HyperLink Report;
    protected LoginStatus LoginStatus2;
    protected LinkButton LinkButton1;
    protected RadioButtonList CallBackType;
    protected GridView gvCallBack;
    protected UpdatePanel UpdatePanel2;
    protected HtmlTable SoftwareBackColor;
    protected Label HeadMsg;
    protected Label lblMsg;
    protected GridView GridView1;
    protected CheckBox Hide_Phone_No;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;
}
