/*
 * Logs an agent out when the page is requested with a reqfrom query value, and otherwise sends the
 * browser to AgentConsole.aspx. On logout it may notify the garterix API, sets the CRM state to
 * Logout and clears the agent's extension row. It may also call a TMS logout URL, then ends forms
 * authentication and the session.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Windows;
using System.Data.SqlClient;
using System.Data;
public partial class LogOut : System.Web.UI.Page
{
    garterix garterixObj = new garterix();
    protected void Page_Load(object sender, EventArgs e)
    {

        if (Request.QueryString["reqfrom"] != null)
        {
            try
            {
                FunciotnClass FC = new FunciotnClass();
                MyDataPage DP = new MyDataPage();
                // The garterix call runs only when Use_Evvatra for the session's Pid equals 1;
                // ISNULL turns a missing flag into 0.
                if (FC.ExecuteScalar("SELECT ISNULL(Use_Evvatra,0) FROM Process WHERE PID=" + FC.StringToInt(Convert.ToString(Session["Pid"]))) == 1)
                {
                    garterixObj.CallGarteRixAPI(Convert.ToString(Session["Extention_No"]), FC.ExecuteScalarString("SELECT campaign_Name FROM Campaign_Master WHERE Campaign_Id = " + FC.StringToInt(Session["CampaignId"].ToString())), "logout", Convert.ToString(Session["Pid"]));
                }
                DP.UpdateCRMState("Logout");
                // The name is read before the session entry is cleared, because the TMS URL below
                // still needs it.
                string agentName = Session["Agent_Name"].ToString();
                Session["Agent_Name"] = null;
                // Quotes in the extension are doubled so the value stays inside its SQL literal.
                FC.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE Extention_No ='" + Convert.ToString(Session["Extention_No"]).Replace("'", "''") + "'");

                DataTable dt = FC.GetData("SELECT SW_Modules,TMS_IP FROM Company_Setup");
                if (FC.StringToInt(FC.EncryptString(dt.Rows[0]["SW_Modules"].ToString())) >= 1)
                {
                    FC.ExecuteURLInBackground((dt.Rows[0]["TMS_IP"].ToString().ToLower().Contains("http") ? dt.Rows[0]["TMS_IP"].ToString() : "http://" + dt.Rows[0]["TMS_IP"].ToString()) + "/api/api.aspx?RequestFor=Logout&name=" + Uri.EscapeDataString(agentName));
                }

                System.Web.Security.FormsAuthentication.SignOut();
                Session.Abandon();
                Session.RemoveAll();
            }
            catch
            {
                // If any step fails, the user is still signed out and the session is still
                // abandoned.
                System.Web.Security.FormsAuthentication.SignOut();
                Session.Abandon();
            }
            finally
            {
                // Runs whether or not an exception was thrown, so every logout attempt ends on the
                // login page.
                Response.Redirect("~/Login.aspx");
            }
        }
        else
        {
            Response.Redirect("AgentConsole.aspx");
        }


    }
}
