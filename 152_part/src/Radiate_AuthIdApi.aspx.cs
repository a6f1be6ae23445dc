/*
 * Serves a page that, on its first non-postback load, runs the stored procedure Sp_GetAuthId
 * through a FunciotnClass instance made in the constructor and writes the returned string straight
 * into the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Web.SessionState;

public partial class Radiate_AuthIdApi : System.Web.UI.Page,IRequiresSessionState
{
    protected new global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks write nothing here; only the initial request emits the value.
        if (!IsPostBack)
        {                  
            Response.Write(FunctionClassObj.ExecuteScalarString("exec Sp_GetAuthId"));
        }
    }
    public Radiate_AuthIdApi()
    {
        // Created per page instance, so it is set before Page_Load uses it.
        FunctionClassObj = new FunciotnClass();
    }
    }
