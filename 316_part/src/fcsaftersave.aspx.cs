using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security;
using System.Web.Profile;

public class FcsAftersave : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlForm form1;

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }

    protected ASP.global_asax ApplicationInstance => (ASP.global_asax)Context.ApplicationInstance;

    protected void Page_Load(object sender, EventArgs e)
    {
        FunciotnClass objfncls = new FunciotnClass();

        if (Request.QueryString["Agentname"] != null && Request.QueryString["Agentname"].ToString() != "" && Request.QueryString["PhoneNo"] != null && Request.QueryString["PhoneNo"].ToString() != "")
        {
            string authenticationKey = objfncls.ExecuteScalarString("select Agent_Desc from admin_agent_master where Agent_name='" + Request.QueryString["Agentname"].ToString().Replace("'", "''") + "'");
            Response.Redirect("http://portal.example/Home/Home/Login?AuthKey=" + authenticationKey + "&MobileNo=" + HttpUtility.UrlEncode(Request.QueryString["PhoneNo"].ToString()));
        }
        else
        {
            Response.Write("Either Phone No or Agent Name is blank");
        }
    }
}
