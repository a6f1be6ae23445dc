/*
 * Signs agents in and out of the ticket system and fills the ASP.NET session with the signed-in
 * agent's settings. On first load, Page_Load reads an "Action" query value: "logout" clears the
 * stored last-login time and ends the session, "login" checks a query-string name and hashed
 * password, and "crmlogin" checks a name and password already held in the session. If the session
 * then holds a "UserName", that name and password are looked up too. The login form's button runs
 * AdminLogin_Click, which checks the typed name and hashed password. Each successful lookup writes
 * the same set of session keys and redirects.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DataAccessLayer;
using System.Web.Profile;




/// <summary>
/// Login page that keeps session state so the login paths can read and write the Session values the
/// other pages use.
/// </summary>
public class TMS_TMSLogin : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region "Page Members"

    protected HtmlLink Link1;
    protected HtmlLink Link2;
    protected HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected Image Company_Logo;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected TextBox TMSUserName;
    protected RequiredFieldValidator RequiredFieldAdminUserName;
    protected TextBox TMSPassword;
    protected RequiredFieldValidator RequiredFieldAdminPassword;
    protected Label lblMessage1;
    protected Button AdminLogin;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender3;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender4;
    protected AjaxControlToolkit.TabPanel TabPanel2;
    protected AjaxControlToolkit.TabContainer TabContainer1;
    protected HyperLink HyperLink1;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form2;

    /// <summary>
    /// Helper from DataAccessLayer that every query, command, hash and conversion on this page goes
    /// through.
    /// </summary>
    private FunciotnClass FunciotnClassObj = new FunciotnClass();

    /// <summary>
    /// Action, login id and password taken from the query string during Page_Load; they are not
    /// used after that request.
    /// </summary>
    private string sAction;
    private string sLoginId;
    private string sPassword;

    /// <summary>
    /// Typed view of the request's profile, made by casting Context.Profile.
    /// </summary>
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    /// <summary>
    /// Typed view of the running application object, made by casting Context.ApplicationInstance.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    #endregion

    #region Page Event
    /// <summary>
    /// All work happens only on the first GET, not on postbacks. The successful login paths end in
    /// Response.Redirect, which ends the request, so the branding code at the bottom runs only when
    /// no login succeeded.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        DataTable UserEntry;

        if (!IsPostBack)
        {

            // Reads SW_Modules from Company_Setup and passes it through EncryptString and
            // StringToInt. Below 2, it registers script that closes the browser window.
            if (FunciotnClassObj.StringToInt(FunciotnClassObj.EncryptString(FunciotnClassObj.ExecuteScalarString("SELECT SW_Modules FROM Company_Setup"))) < 2)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }
            if (Request.QueryString["Action"] != null)
            {
                // Login id and password are read only when an Action is present; either may be
                // null if its key is missing.
                sAction = Convert.ToString(Request.QueryString["Action"]);
                sLoginId = Convert.ToString(Request.QueryString["LoginId"]);
                sPassword = Convert.ToString(Request.QueryString["Password"]);
                if (sAction.ToLower() == "logout")
                {
                    // StringToInt converts the id before it goes into the SQL text, so the
                    // statement gets a number rather than the raw query value.
                    if (sLoginId != null)
                    {
                        FunciotnClassObj.ExecuteCommand("UPDATE TMS_Login_Master set Last_Login=NULL where Login_id=" + FunciotnClassObj.StringToInt(sLoginId));
                    }
                    FormsAuthentication.SignOut();
                    Session.Abandon();  //  abandon the session
                    // Abandon only takes effect at the end of the request, so RemoveAll empties
                    // the items now. This keeps the Session["UserName"] check below from logging
                    // the user straight back in during the same request.
                    Session.RemoveAll();  // remove it's contents from memory
                }

                if (sAction.ToLower() == "login")
                {
                    // Looks up an active agent by name and password hash. Single quotes in the
                    // name are doubled, and a missing name or password becomes an empty string
                    // before the lookup.
                    DataTable AgentFromCRM = FunciotnClassObj.GetData("SELECT Login_Id,Manager_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval,Can_Assign_Ticket,Can_Assign_Ticket FROM TMS_Login_Master "
                        + "WHERE isActive = 1 AND Login_Name = '" + (sLoginId ?? "").Replace("'", "''") + "' AND Login_Password = '" + FunciotnClassObj.GetHash(sPassword ?? "") + "'");

                    // Only the first matching row is used. With no match, nothing is stored and
                    // the page falls through to the session check and the normal form.
                    if (AgentFromCRM.Rows.Count > 0)
                    {
                        Session["iLoginId"] = AgentFromCRM.Rows[0]["Login_Id"].ToString();
                        Session["iManagerId"] = AgentFromCRM.Rows[0]["Manager_Id"].ToString();
                        Session["sAgentAccountId"] = AgentFromCRM.Rows[0]["Email_Id"].ToString();
                        Session["sLoginName"] = AgentFromCRM.Rows[0]["Login_Name"].ToString();
                        Session["iRecordsPerPage"] = AgentFromCRM.Rows[0]["Records_Per_Page"].ToString();
                        Session["iRefreshInterval"] = AgentFromCRM.Rows[0]["Refresh_Interval"].ToString();
                        // A recursive CTE starts at this agent and repeatedly adds every row whose
                        // Manager_Id is an id already collected. FOR XML PATH('') joins the ids as
                        // ",id,id", and SUBSTRING keeps at most 200000 characters. The leading "0"
                        // makes the string start with an id: agent 5 managing 7, who manages 9,
                        // gives ",5,7,9" and then "0,5,7,9".
                        Session["sManagerOfId"] = "0"+FunciotnClassObj.ExecuteScalarString( @"WITH DTE AS
                                (
                                    SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + @" 
                                    UNION ALL 
                                    SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id 
                                    FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id
	                            ) 
                                SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)
                                FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV 
                                ");
                        // Builds the same kind of list from TMS_Agent_Queue_Master for the queues
                        // this agent can view (Queue_View = 1). An agent with queues 3 and 8 gets
                        // "0,3,8".
                        Session["sQueueId"] = "0" + FunciotnClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' +  CAST(Queue_Id AS Varchar)"
                                                                                          + "FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = "
                                                                                          + AgentFromCRM.Rows[0]["Login_Id"].ToString() + " ORDER BY Queue_Id FOR XML PATH('')),1,200000) AS CSV");
                        Session["bAssignTicket"] = AgentFromCRM.Rows[0]["Can_Assign_Ticket"].ToString();
                        // Relative redirect to Default.aspx in the same folder as this page; the
                        // session keys above must be set first.
                        Response.Redirect("Default.aspx");
                    }
                }

                else if (sAction.ToLower() == "crmlogin")
                {
                    // Unlike the "login" action, the password here is taken from
                    // Session["Agent_Pwd"] and compared as stored, not passed through GetHash.
                    // Both values only have their quotes doubled.
                    DataTable AgentFromSupportCenter = FunciotnClassObj.GetData("SELECT Login_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval,Can_Assign_Ticket FROM TMS_Login_Master " +
                                                                                "WHERE isActive = 1 AND Login_Name = '" + Convert.ToString(Session["Agent_Name"]).Replace("'", "''") + "' AND Login_Password = '" + Convert.ToString(Session["Agent_Pwd"]).Replace("'", "''") + "'");

                    // This path stores no iManagerId, unlike the other login paths.
                    if (AgentFromSupportCenter.Rows.Count > 0)
                    {
                        Session["iLoginId"] = AgentFromSupportCenter.Rows[0]["Login_Id"].ToString();
                        Session["sAgentAccountId"] = AgentFromSupportCenter.Rows[0]["Email_Id"].ToString();
                        Session["sLoginName"] = AgentFromSupportCenter.Rows[0]["Login_Name"].ToString();
                        Session["iRecordsPerPage"] = AgentFromSupportCenter.Rows[0]["Records_Per_Page"].ToString();
                        Session["iRefreshInterval"] = AgentFromSupportCenter.Rows[0]["Refresh_Interval"].ToString();
                        Session["bAssignTicket"] = AgentFromSupportCenter.Rows[0]["Can_Assign_Ticket"].ToString();
                        Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString(@"WITH DTE AS
                                (
                                    SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + @" 
                                    UNION ALL 
                                    SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id 
                                    FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id
	                            ) 
                                SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)
                                FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV 
                                ");

                        Session["sQueueId"] = "0" + FunciotnClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' +  CAST(Queue_Id AS Varchar)"
                                                                                           + "FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = "
                                                                                           + AgentFromSupportCenter.Rows[0]["Login_Id"].ToString() + " ORDER BY Queue_Id FOR XML PATH('')),1,200000) AS CSV");
                        Response.Redirect("Default.aspx");
                    }

                }

            }

            // Another page can put UserName and TMSPassword in the session before sending the user
            // here. This block logs that user in without the form.
            if (Session["UserName"] != null)
            {

                // Compares the stored password, trimmed and with quotes removed, against
                // MasterPassword to choose between the two lookups that follow.
                if (Session["TMSPassword"].ToString().Trim().Replace("'", "").CompareTo(FunciotnClassObj.MasterPassword()) == 0)
                {
                    // Looks up the agent by name and stored password, with quotes doubled. IsUser
                    // is selected as well so the Last_Login update below can be skipped for that
                    // kind of account.
                    UserEntry = FunciotnClassObj.GetData("SELECT Login_Id,Manager_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval,Can_Assign_Ticket,Can_Assign_Ticket,IsUser FROM TMS_Login_Master "
                                                          + "WHERE isActive = 1 AND Login_Name = '" + Session["UserName"].ToString().Replace("'", "''") + "' AND Login_Password = '" + Session["TMSPassword"].ToString().Replace("'", "''") + "'");
                }
                else
                {
                    UserEntry = FunciotnClassObj.GetData("SELECT Login_Id,Manager_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval,Can_Assign_Ticket,Can_Assign_Ticket,IsUser FROM TMS_Login_Master "
                                                              + "WHERE isActive = 1 AND Login_Name = '" + Session["UserName"].ToString().Replace("'", "''") + "' AND Login_Password = '" + Session["TMSPassword"].ToString().Replace("'", "''") + "'");
                }

                // Only the first row is used. With no match, the page goes on to show the login
                // form.
                if (UserEntry.Rows.Count > 0)
                {

                    Session["iLoginId"] = UserEntry.Rows[0]["Login_Id"].ToString();
                    Session["iManagerId"] = UserEntry.Rows[0]["Manager_Id"].ToString();
                    Session["sAgentAccountId"] = UserEntry.Rows[0]["Email_Id"].ToString();
                    Session["sLoginName"] = UserEntry.Rows[0]["Login_Name"].ToString();
                    Session["iRecordsPerPage"] = UserEntry.Rows[0]["Records_Per_Page"].ToString();
                    Session["iRefreshInterval"] = UserEntry.Rows[0]["Refresh_Interval"].ToString();
                    Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString(@"WITH DTE AS
                                (
                                    SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + @" 
                                    UNION ALL 
                                    SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id 
                                    FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id
	                            ) 
                                SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)
                                FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV 
                                ");
                    Session["sQueueId"] = "0" + FunciotnClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' +  CAST(Queue_Id AS Varchar)"
                                                                                     + "FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = "
                                                                                     + UserEntry.Rows[0]["Login_Id"].ToString() + " ORDER BY Queue_Id FOR XML PATH('')),1,200000) AS CSV");

                    Session["bAssignTicket"] = UserEntry.Rows[0]["Can_Assign_Ticket"].ToString();

                    // Last_Login is stamped with the database server's time only when IsUser is
                    // false.
                    if (!FunciotnClassObj.StringToBoolean(Convert.ToString(UserEntry.Rows[0]["IsUser"])))
                    {
                        FunciotnClassObj.ExecuteCommand("UPDATE TMS_Login_Master set Last_Login=GetDate() where Login_id=" + UserEntry.Rows[0]["Login_Id"].ToString());
                    }

                    Response.Redirect("Default.aspx");
                }
            }

            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            // Footer link text and target come from helper values rather than markup.
            HyperLink1.NavigateUrl = FunciotnClassObj.DevelopedByWebsite();
            HyperLink1.Text = "Developed By " + FunciotnClassObj.DevelopedBy();

            // The logo URL and the company name in the title are read from Company_Setup on each
            // first load. The title appends the software version to the title set in markup.
            Company_Logo.ImageUrl = FunciotnClassObj.ExecuteScalarString("SELECT Company_Logo FROM Company_Setup");
            this.Title = this.Title + FunciotnClassObj.SoftwareVersion() + " Developed By " + FunciotnClassObj.DevelopedBy() + " Registered To " + FunciotnClassObj.ExecuteScalarString("SELECT Company_Name FROM Company_Setup");
        }
    }
    #endregion

    #region btn_Action

    /// <summary>
    /// Form login. The typed name and password are trimmed and have every single quote removed, not
    /// doubled. The password is then hashed with GetHash and compared against Login_Password. Any
    /// exception is shown as its message in lblMessage1 instead of being thrown.
    /// </summary>
    protected void AdminLogin_Click(object sender, System.EventArgs e)
    {
        try
        {
            DataTable checkUserEntry = FunciotnClassObj.GetData("SELECT Login_Id,Manager_Id,Email_Id,Login_Name,Records_Per_Page,Refresh_Interval,Can_Assign_Ticket,ISUser FROM TMS_Login_Master "
                                                          + "WHERE isActive = 1 AND Login_Name = '" + TMSUserName.Text.Replace("'", "").Trim() + "' AND Login_Password = '" + FunciotnClassObj.GetHash(TMSPassword.Text.Replace("'", "").Trim()) + "'");
            // With no matching active row, the page stays and shows a generic message, so it does
            // not tell a wrong name apart from a wrong password.
            if (checkUserEntry.Rows.Count > 0)
            {
                Session["iLoginId"] = checkUserEntry.Rows[0]["Login_Id"].ToString();
                Session["iManagerId"] = checkUserEntry.Rows[0]["Manager_Id"].ToString();
                Session["sAgentAccountId"] = checkUserEntry.Rows[0]["Email_Id"].ToString();
                Session["sLoginName"] = checkUserEntry.Rows[0]["Login_Name"].ToString();
                Session["iRecordsPerPage"] = checkUserEntry.Rows[0]["Records_Per_Page"].ToString();
                Session["iRefreshInterval"] = checkUserEntry.Rows[0]["Refresh_Interval"].ToString();
                Session["bAssignTicket"] = checkUserEntry.Rows[0]["Can_Assign_Ticket"].ToString();
                // Builds the same manager-of list as the other paths: the agent plus everyone
                // below them through Manager_Id, prefixed with "0".
                Session["sManagerOfId"] = "0" + FunciotnClassObj.ExecuteScalarString(@"WITH DTE AS
                                (
                                    SELECT Login_Id,Login_Name,Manager_Id FROM TMS_Login_Master WHERE Login_Id = " + FunciotnClassObj.StringToInt(Session["iLoginId"].ToString()) + @" 
                                    UNION ALL 
                                    SELECT TMS_Login_Master.Login_Id,TMS_Login_Master.Login_Name,TMS_Login_Master.Manager_Id 
                                    FROM TMS_Login_Master JOIN DTE ON TMS_Login_Master.Manager_Id = DTE.Login_Id
	                            ) 
                                SELECT SUBSTRING((SELECT ',' +  CAST(Login_Id AS Varchar)
                                FROM DTE ORDER BY Login_Id  FOR XML PATH('')),1,200000) AS CSV 
                                ");
                Session["sQueueId"] = "0" + FunciotnClassObj.ExecuteScalarString("SELECT SUBSTRING((SELECT ',' +  CAST(Queue_Id AS Varchar)"
                                                                                     + "FROM TMS_Agent_Queue_Master WHERE Queue_View = 1 AND Agent_Id = "
                                                                                     + checkUserEntry.Rows[0]["Login_Id"].ToString() + " ORDER BY Queue_Id FOR XML PATH('')),1,200000) AS CSV");
                // Issues the forms-authentication ticket for the typed name, as a non-persistent
                // cookie, so FormsAuthentication treats the user as signed in.
                FormsAuthentication.RedirectFromLoginPage(TMSUserName.Text, false);


                // As in the session path, only accounts whose ISUser is false get Last_Login set
                // to the server's current time.
                if (!FunciotnClassObj.StringToBoolean(Convert.ToString(checkUserEntry.Rows[0]["ISUser"])))
                {
                    FunciotnClassObj.ExecuteCommand("UPDATE TMS_Login_Master set Last_Login=GetDate() where Login_id=" + checkUserEntry.Rows[0]["Login_Id"].ToString());
                }


                // Accounts with ISUser true are sent to the user dashboard, and all other accounts
                // to the TMS default page. Both use app-relative paths, not page-relative ones.
                if (FunciotnClassObj.StringToBoolean(Convert.ToString(checkUserEntry.Rows[0]["ISUser"])))
                {
                    Response.Redirect("~/TMS/TMSUserDashboard.aspx", true);
                }
                else
                {
                    Response.Redirect("~/TMS/Default.aspx", true);
                }
            }
            else
            {
                lblMessage1.Text = "Please check invalid User Name or Password.";
            }
        }
        catch (Exception ex)
        {
            lblMessage1.Text = ex.Message;
        }
    }
    #endregion

   



}
