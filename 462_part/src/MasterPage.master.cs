/*
 * Gates every content page on a logged-in agent session, logs out agents idle past a timeout, and
 * sets up the shared header links. Page_Load first redirects requests with no agent in the
 * session, then on a page's first request shows the logo and version and picks the home link
 * target from the current page name and the campaign's dial mode. Link rights are then read per
 * agent from the database. Log_Out, reached from both login status controls or from the idle
 * check, clears the session name and frees the extension row before redirecting.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using dial2win_cs;  //use this namespace for codebehind
using System.Web.SessionState;
using System.Web.Security;
using System.Data.SqlClient;

public partial class MasterPage : System.Web.UI.MasterPage
{
    public FunciotnClass FunctionClassObj = new FunciotnClass();
    private MyDataPage myDataPage = new MyDataPage();	
    public bool ShowQueueStatus;
   protected ASP.global_asax ApplicationInstance
    {
           
        get { return this.Context.ApplicationInstance as ASP.global_asax; }
          
    }

    protected DefaultProfile Profile
    {
        get { return this.Context.Profile as DefaultProfile; }
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. it's
    /// becomes it''s; null passes through as null.
    /// </summary>
    private static string SqlEscape(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        //declare variables
        string strDialMode;
              
        // Clearing the adapters makes these browsers get the controls' default rendering instead
        // of adapter-specific output.
        if(Request.UserAgent.IndexOf("AppleWebKit") > 0  || Request.UserAgent.IndexOf("Unknown") > 0  || Request.UserAgent.IndexOf("Chrome") > 0 )
    {
      Request.Browser.Adapters.Clear();
    }

        // The redirect does not end the response, so Page_Load returns right after it. An agent
        // idle for more than 180 seconds (three minutes) since Last_Time is logged out.
        if(Session["Agent_Name"] == null)
        {
            Response.Redirect("LoginMessage.aspx", false);
            return;
        }
        else
            //Log out the agent 
            if(FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE datediff(ss,Last_Time,GETDATE()) > 180 AND Agent_Name = '" + SqlEscape(Session["Agent_Name"].ToString()) + "' AND Extention_No = '" + SqlEscape(Session["Extention_No"].ToString()) + "'") > 0)
                Log_Out();

    // Link state is set only on the first request of a page; on postbacks the controls keep these
    // values through view state.
    if (!IsPostBack)
    {        
        //display logo
        Company_Logo.ImageUrl = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Logo FROM Company_Setup");

        //display software version
        lblSoftwareVersion.Text = FunctionClassObj.SoftwareVersion();
        
        // Only the file name is compared, so /agents/CallWaiting.aspx and /CallWaiting.aspx both
        // match; the comparison is case-sensitive.
        if(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath) == "CallWaiting.aspx")
        {
            strDialMode = FunctionClassObj.ExecuteScalarString("SELECT Dial_Mode FROM Campaign_Master WHERE Campaign_Id = '" + SqlEscape(Session["CampaignId"].ToString()) + "'");
            // Any mode other than these two exact strings, including a null result, disables the
            // home link.
            if (strDialMode == "Progressive")
            {
                //enable home button
                HyperLink2.Enabled = true;
                //processes that maintain calling batches use ProgressiveDialing.aspx, all others MultiProcess.aspx
                if (FunctionClassObj.ExecuteScalar("SELECT Count(PID) FROM Process WHERE Maintain_Calling_Batch=1 AND pid='" + SqlEscape(Session["pid"].ToString()) + "'") > 0)
                    HyperLink2.NavigateUrl = "~/ProgressiveDialing.aspx";
                else
                    HyperLink2.NavigateUrl = "~/MultiProcess.aspx";
            }

            else if (strDialMode == "Preview")
            {
                //enable home button
                HyperLink2.Enabled = true;
                HyperLink2.NavigateUrl = "~/PreviewDialing.aspx";
            }
            else
            {
                //disable home button
                HyperLink2.Enabled = false;
            }
        }
        else if(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath) == "AgentReport.aspx")
        {
            Report.Enabled = false;
            //disable home button
            HyperLink2.Enabled = false;
        }
            else if(System.IO.Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath) == "PreviewDialing.aspx")
            {
                HyperLink2.Enabled = true;
                HyperLink2.Text = "Home";
                HyperLink2.NavigateUrl = "~/CallWaiting.aspx";
            }
        else
        {
            Report.Enabled = false;
            HyperLink2.Enabled = false;
            LinkButton1.Enabled = false;
        }
        
        // Enable links according to the agent's rights
        if (Session["Agent_Name"] != null)
        {
            // The stored text must read True or False (in any case) for Convert.ToBoolean to
            // succeed; these results replace whatever the page checks above set for Report and
            // LinkButton1.
            Report.Enabled = Convert.ToBoolean
                (FunctionClassObj.ExecuteScalarString("SELECT View_Report FROM Admin_Agent_Master WHERE Agent_Name = '"
                + SqlEscape(Convert.ToString(Session["Agent_Name"])) + "'"));
            LinkButton1.Enabled = Convert.ToBoolean
                (FunctionClassObj.ExecuteScalarString("SELECT Change_Pasw FROM Admin_Agent_Master WHERE Agent_Name = '"
                + SqlEscape(Convert.ToString(Session["Agent_Name"])) + "'"));
        }
        else
        {
            Report.Enabled =  LinkButton1.Enabled = false;
        }
    }
}
    

/// <summary>
/// Both login status controls end in the same logout, and the event is not cancelled.
/// </summary>
protected void LoginStatus2_LoggingOut(object sender, LoginCancelEventArgs e)
{
    Log_Out();
}
protected void LoginStatus1_LoggingOut(object sender, LoginCancelEventArgs e)
{
	Log_Out();
}

	/// <summary>
	/// The CRM state is updated before the session name is cleared; Extention_No stays in the
	/// session because the update below needs it to find the row, which is matched by client
	/// address and extension.
	/// </summary>
	public void Log_Out()
{
    myDataPage.UpdateCRMState("Logout");	
    Session["Agent_Name"] = null;


    // Remove logged in data from Admin_Extention_Master
    FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Computer_Name = '" + SqlEscape(Request.ServerVariables["remote_addr"].ToString()) + "' AND Extention_No ='" + SqlEscape(Convert.ToString(Session["Extention_No"])) + "'");

    // Passing false keeps the request running, so a caller such as Page_Load goes on after this
    // returns.
    Response.Redirect("LoginMessage.aspx", false);
}

    protected void LinkButton2_Click(object sender, EventArgs e)
    {

    }
}
