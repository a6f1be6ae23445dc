/*
 * Reports through a static page method whether an extension's CRM state is WrapUp, returning "1"
 * if it is and "0" otherwise.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

public partial class WrapUpTime : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    [System.Web.Services.WebMethod]
    public static string GetWrapUp(string ExtNo)
    {
        FunciotnClass Fc = new FunciotnClass();
        MyDataPage MD = new MyDataPage();
        string QueueSts = "0";
        // A null extension becomes empty, and single quotes are doubled so the value fits inside
        // the quoted SQL literal.
        string SafeExtNo = (ExtNo ?? "").Replace("'", "''");
        QueueSts = Fc.ExecuteScalarString("SELECT CASE WHEN CRM_State='WrapUp' Then 1 ELSE 0 END FROM Admin_Extention_Master Where Extention_No='" + SafeExtNo + "'");
        // An empty lookup result is reported as "0".
        if (QueueSts != "")
        {
            return QueueSts;
        }
        else
        {
            QueueSts = "0";
            return QueueSts;
        }

    }
}
