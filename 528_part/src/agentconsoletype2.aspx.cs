/*
 * Runs an agent console page; every request needs an agent name in session, and any request logs
 * the agent out if an administrator has marked the agent's extension row AdminLogout. The first
 * load fills labels with today's login, break and wrap-up totals from Ams_log, the company
 * branding and the list of break reasons. One toggle button moves the agent between an idle state,
 * where a break reason is picked, and a break, whose allowance the timer counts down. Each timer
 * tick stamps a heartbeat on the extension row and logs out once that row has no agent. All SQL is
 * built by concatenation, with each value passed through SqlText.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
/// <summary>
/// Every per-agent lookup keys on the session values Agent_Name and Extention_No, so the session
/// must be readable and writable in each handler.
/// </summary>
public class agentconsoletype2 : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlHead Head;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Image Company_Logo;
    protected System.Web.UI.WebControls.LoginName LoginName1;
    protected System.Web.UI.WebControls.Label lblSoftwareVersion;
    protected System.Web.UI.WebControls.HyperLink HyperLink2;
    protected System.Web.UI.WebControls.HyperLink Report;
    protected System.Web.UI.WebControls.LoginStatus LoginStatus2;
    protected System.Web.UI.WebControls.LinkButton LinkButton1;
    protected System.Web.UI.Timer Timer1;
    protected System.Web.UI.WebControls.Button btnTime;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected System.Web.UI.WebControls.Button btnAgentState;
    protected System.Web.UI.WebControls.Label lblBreakTimer;
    protected System.Web.UI.WebControls.Label lblbreak;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.DropDownList ddlBreak;
    protected System.Web.UI.WebControls.CompareValidator CompareValidator2;
    protected System.Web.UI.HtmlControls.HtmlTable CallingTable;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender2;
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected System.Web.UI.HtmlControls.HtmlTable SoftwareBackColor;
    protected System.Web.UI.WebControls.Label lblLoinId;
    protected System.Web.UI.WebControls.Label lblLoginTime;
    protected System.Web.UI.WebControls.Label lblExtentionNo;
    protected System.Web.UI.WebControls.Label lblBreakTime;
    protected System.Web.UI.WebControls.Label lblwrap;
    protected System.Web.UI.WebControls.Label lblExtentionStatus;
    protected System.Web.UI.WebControls.Label lblCampaign;
    protected System.Web.UI.WebControls.Label lblTerminal;
    protected System.Web.UI.UpdatePanel UpdatePanel3;
    protected System.Web.UI.WebControls.Label ErrorMessage;
    protected System.Web.UI.HtmlControls.HtmlGenericControl ShowError;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Gives a typed view of the request's profile by casting Context.Profile.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }
    protected new ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); }
    }

    /// <summary>
    /// Makes a value fit inside a single-quoted SQL literal by doubling each apostrophe, so it's
    /// becomes it''s; null stays null, and concatenation then adds nothing.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // With no agent in session, the redirect and return end the handler before any query reads
        // the missing values.
        if (Session["Agent_Name"] == null)
        {
            Response.Redirect("login.aspx");
            return;
        }

        btnTime.Text = System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
        // A match on CRM_State = 'AdminLogout' for this agent and extension triggers Log_Out, and
        // the rest of the load still runs after it.
        if (FunctionClassObj.ExecuteScalar(@"SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE CRM_State = 'AdminLogout' AND Agent_Name = '" + SqlText(Convert.ToString(Session["Agent_Name"])) + "' AND Extention_No = '" + SqlText(Convert.ToString(Session["Extention_No"])) + "'") > 0) Log_Out();
        // The error panel is hidden on every request, so a message from a failed click lasts for
        // one round trip only.
        ShowError.Visible = false;
        ErrorMessage.Text = string.Empty;

        if (!IsPostBack)
        {
            lblSoftwareVersion.Text =  FunctionClassObj.SoftwareVersion();
            lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(Session["Extention_No"].ToString()) + "'");
            // Each total sums the seconds from Log_Date to End_Time over today's rows; style 111
            // turns getdate() into a yyyy/mm/dd string, so the range starts at midnight, and
            // isnull gives 0 when there are no rows.
            lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(Convert.ToString(Session["Agent_Name"])) + "'"));
            lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where  Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(Convert.ToString(Session["Agent_Name"])) + "'"));
            lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(Convert.ToString(Session["Agent_Name"])) + "'"));

            // Only the first Company_Setup row is read, and the '#' is added here, so the stored
            // colour is used as bare hex digits.
            dtTemp = FunctionClassObj.GetData(@"SELECT Company_Logo,Software_BackColor FROM Company_Setup");
            SoftwareBackColor.BgColor = "#" + dtTemp.Rows[0]["Software_BackColor"];
            Company_Logo.ImageUrl = dtTemp.Rows[0]["Company_Logo"].ToString();

            // Break_Id > 0 keeps rows with zero or negative ids out of the reason list.
            FunctionClassObj.BindDropDown(ref ddlBreak, @"SELECT Break_Id,Break_Name FROM Agent_Break_Master WHERE Break_Id > 0 ORDER BY Break_Name");
            lblLoinId.Text = Convert.ToString(Session["Agent_Name"]);
            lblExtentionNo.Text = Convert.ToString(Session["Extention_No"]);
            lblCampaign.Text = Convert.ToString(Session["CampaignName"]);

            // The button text names the next action, and a fresh load always starts with it
            // offering Ready in green.
            btnAgentState.Text = "Ready";
            btnAgentState.BackColor = System.Drawing.Color.Green;
        }

        Title = " Tele Caller Dashboard : " + Convert.ToString(Session["CompanyName"]);
    }

    protected void Timer1_Tick(object sender, EventArgs e)
    {
        // While the button reads Ready the agent is on a break, and the click handler has left the
        // allowance in lblBreakTime as raw seconds. Subtracting the seconds since State_Time gives
        // the time left: a 15-minute break is 900 s, so 120 s in it shows SecToHour(780).
        if (btnAgentState.Text == "Ready") lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text) - FunctionClassObj.ExecuteScalar(@"SELECT DateDiff(ss,State_Time,Getdate()) FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(Session["Extention_No"].ToString()) + "'"));
        btnTime.Text = System.DateTime.Now.ToString("dd MMMM , yyyy hh : mm : ss tt");
        if (Session["Extention_No"] != null)
        {
            // Stamps Last_Time on this agent's extension row as a heartbeat on every tick.
            FunctionClassObj.ExecuteCommand(@"UPDATE Admin_Extention_Master SET Last_Time = GETDATE()  WHERE Agent_Name = '" + SqlText(lblLoinId.Text) + "' AND Extention_No = '" + SqlText(Convert.ToString(Session["Extention_No"])) + "'");
            // A null or empty Agent_Name on this extension's row means the agent is no longer
            // attached to it, so the session is logged out.
            if (FunctionClassObj.ExecuteScalar(@"SELECT Count(Extention_No) FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(Convert.ToString(Session["Extention_No"])) + "' AND (Agent_Name IS NULL OR Agent_Name = '')") > 0) Log_Out();
        }
    }

    protected void LoginStatus1_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        Log_Out();
    }
    protected void LoginStatus2_LoggingOut(object sender, LoginCancelEventArgs e)
    {
        Log_Out();
    }

   
    /// <summary>
    /// The closing UPDATE matches the agent through lblLoinId.Text because Session["Agent_Name"]
    /// has just been cleared. It blanks the agent, campaign, caller, called number and login time
    /// but keeps the row.
    /// </summary>
    public void Log_Out()
    {
        UpdateCRMState("Logout");
        Session["Agent_Name"] = null;
        FunctionClassObj.ExecuteCommand(@"UPDATE Admin_Extention_Master SET Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL WHERE Agent_Name = '" + SqlText(lblLoinId.Text) + "' AND Extention_No = '" + SqlText(Convert.ToString(Session["Extention_No"])) + "'");
    }

    /// <summary>
    /// Any exception in either branch is shown in the error panel rather than ending the request
    /// with an error.
    /// </summary>
    protected void btnAgentState_Click(object sender, EventArgs e)
    {
        try
        {
            // The Ready branch puts the agent in Idle, shows the reason list and turns on
            // CompareValidator2 so that the next click, which starts a break, is validated.
            if (btnAgentState.Text == "Ready")
            {
                btnAgentState.Text = "Break";
                btnAgentState.BackColor = System.Drawing.Color.Red;
                UpdateCRMState("Idle");
                ddlBreak.Visible = lblbreak.Visible = true;
                lblBreakTime.Visible = lblBreakTimer.Visible = Label2.Visible = false;
                this.CompareValidator2.Enabled = true;
                // Calling Update sends UpdatePanel2 in this async postback, so the now visible
                // picker reaches the browser.
                this.UpdatePanel2.Update();
                lblBreakTimer.Visible = false;
            }
            else
            {
                // The Break branch starts a break for the chosen reason and turns the validator
                // off again for the next click.
                this.CompareValidator2.Enabled = false;
                btnAgentState.Text = "Ready";
                btnAgentState.BackColor = System.Drawing.Color.Green;
                Label2.Text = "State : On Break (" + ddlBreak.SelectedItem.Text + ")";
                int iBreakId = FunctionClassObj.StringToInt(this.ddlBreak.SelectedValue);
                string strBreakName = ddlBreak.SelectedItem.Text;
                // Break_Time is held in minutes and turned into seconds here (15 gives 900); that
                // raw number stays in lblBreakTime, because the reload below runs only when the
                // button reads Break.
                lblBreakTime.Text = FunctionClassObj.ExecuteScalarString(@"SELECT Break_Time * 60 FROM Agent_Break_Master WHERE Break_Id = " + iBreakId);
                // Starts the visible countdown at the full allowance until the next tick subtracts
                // the elapsed time.
                lblBreakTimer.Text = FunctionClassObj.SecToHour(FunctionClassObj.StringToInt(lblBreakTime.Text));
                lblBreakTimer.Visible = true;
                UpdateCRMState("Break", strBreakName, iBreakId);
                ddlBreak.Visible = lblbreak.Visible = false;
                lblBreakTime.Visible = lblBreakTimer.Visible = Label2.Visible = true;

                // The id and name have already been read, so resetting the selection now only
                // means the next break starts from the first entry.
                ddlBreak.SelectedIndex = 0;
            }
            // Both branches finish by reloading the extension status and today's login and
            // wrap-up totals; today's break total is reloaded only when the button now reads
            // "Break", so the allowance read by the timer is kept.
            lblExtentionStatus.Text = FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN PBX_Login = 1 THEN 'Login' ELSE 'Logout' END FROM Admin_Extention_Master WHERE Extention_No = '" + SqlText(Session["Extention_No"].ToString()) + "'");
            if (btnAgentState.Text == "Break") lblBreakTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State='Break' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(Convert.ToString(Session["Agent_Name"])) + "'"));
            lblLoginTime.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("select isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where  Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(Convert.ToString(Session["Agent_Name"])) + "'"));
            lblwrap.Text = FunctionClassObj.SecToHour(FunctionClassObj.ExecuteScalar("SELECT isnull(Sum(Datediff(Second,Log_Date,End_Time)),0) Duration from Ams_log where State = 'WrapUp' And Log_Date >= convert(varchar, getdate(),111) And Agent_Name = '" + SqlText(Convert.ToString(Session["Agent_Name"])) + "'"));
        }
        catch (Exception ex)
        {
            // Shows the exception text to the agent; Page_Load hides it again on the next request.
            ShowError.Visible = true;
            ErrorMessage.Text = ex.Message;
        }
    }

    /// <summary>
    /// Builds a client script that requests Reconnect.aspx through a 1x1 image, 30 seconds before
    /// the session would time out.
    /// </summary>
    private void AddKeepAlive()
    {
        //Convert to milliseconds
        int count = Session.Timeout * 60000 - 30000;
        // In the script count is raised before it is tested against max, so only the first four
        // intervals send a request and later ticks do nothing.
        string script = @"
                    <script type='text/javascript'>
                    //Number of Reconnects
                    var count=0;
                    //Maximum reconnects setting
                    var max = 5;
                    function Reconnect(){

                    count++;
                    if (count < max)
                     {
                        window.status = 'Link to Server Refreshed ' + count.toString()+' time(s)' ;
                        var img = new Image(1,1);
                        img.src = 'Reconnect.aspx';
                     }
                    }
                  window.setInterval('Reconnect()'," + count + @"); //Set to length required
                </script>";
        // The key Reconnect lets the block be added only once per page, however often this method
        // runs.
        Page.RegisterClientScriptBlock("Reconnect", script);
    }
}
