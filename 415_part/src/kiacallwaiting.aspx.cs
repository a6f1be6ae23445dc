/*
 * Shows the call-waiting screen for the agent's extension. On first load it reads the extension's
 * telephony state from Admin_Extention_master and records a matching CRM state for the session's
 * campaign. Page_Init loads the SignalR client scripts, and the auto-save button leads to
 * CallWaiting.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;

public partial class KIAcallwaiting : MyDataPage
{
    protected ScriptManager ScriptManager1;
    protected Label WatchTime;
    protected Label IdSANStateTime;
    protected Button btnAutoSave;
    protected TextBox txtExtensionNo;
    protected HtmlForm form1;

    protected void Page_Init(object sender, EventArgs e)
    {
        // The jQuery SignalR library is registered before the generated signalr/hubs proxy, which
        // builds on it.
        this.Page.ClientScript.RegisterClientScriptInclude("siglnar", "Scripts/jquery.signalR-2.2.2.min.js");
        this.Page.ClientScript.RegisterClientScriptInclude("siglnarHub", "signalr/hubs");
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            // Expects the session to already hold Extention_No and CampaignId; state is synced
            // only on the first, non-postback load.
            this.txtExtensionNo.Text = this.Session["Extention_No"].ToString();
            // Doubling single quotes keeps the extension inside the SQL literal; ToUpper lets a
            // stored "Ringing" match "RINGING".
            string StateNow = FunctionClassObj.ExecuteScalarString("SELECT State from Admin_Extention_master Where Extention_no='" + this.txtExtensionNo.Text.Replace("'", "''") + "'").ToUpper();

            if (StateNow == "INCOMING" || StateNow == "INTERCOME INCOMING" || StateNow == "RINGING")
            {
                UpdateCRMState("Incoming", "", "", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()), "IN");
            }
            else if (StateNow == "OUTGOING" || StateNow == "INTERCOME OUTGOING")
            {
                UpdateCRMState("Outgoing", "", "", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()), "Out");
            }
            else
            {
                // Any other state, including an empty one, falls back to Manual with no direction
                // argument.
                UpdateCRMState("Manual", "", "", FunctionClassObj.StringToInt(Session["CampaignId"].ToString()));
            }
        }
    }
    protected void btnAutoSave_Click(object sender, EventArgs e)
    {

        Response.Redirect("CallWaiting.aspx");

    }
}
