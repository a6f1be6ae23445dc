/*
 * Lets a signed-in agent pick a process and one or more campaigns, then records that agent's login
 * against their phone extension before moving them on. On first load, Page_Load fills the process
 * list from the agent's process links and the campaign list from active Progressive campaigns
 * already named in session, restoring earlier choices; with at most one process item it goes
 * straight on after checking campaign hours. On submit, btnSubmit_Click checks both choices and
 * calls AuthenticateAgent. AuthenticateAgent checks the campaign's time window, stores the choices
 * in session, rewrites the extension's login and ACD rows, and redirects to the campaign's custom
 * URL or to CallTransfer.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using ASP;
using System.Web.Profile;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.CodeDom.Compiler;

public class Multiprocess : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

    protected global::System.Web.UI.ScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.DropDownList ddlProcess;

    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

    protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator1_ValidatorCalloutExtender;

    protected global::System.Web.UI.WebControls.ListBox lstCampaign;

    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

    protected global::AjaxControlToolkit.ValidatorCalloutExtender RequiredFieldValidator2_ValidatorCalloutExtender;

    protected global::System.Web.UI.WebControls.Button btnHome;

    protected global::System.Web.UI.WebControls.Button btnSubmit;

    protected global::System.Web.UI.WebControls.Label lblmsg;

    protected global::System.Web.UI.UpdatePanel updpnl1;

    protected global::System.Web.UI.UpdateProgress UpdateProgress1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected new DefaultProfile Profile
    {
        get
        {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }

    protected global_asax ApplicationInstance
    {
        get
        {
            return ((global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
    /// O'Neil becomes O''Neil; null is returned as null, which concatenates as an empty string.
    /// </summary>
    private static string SqlQuote(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The lists are bound only on the first request, so selections made by the user survive
        // postbacks.
        if ((!IsPostBack))
        {
            FunctionClassObj.BindDropDown(ref ddlProcess, "SELECT Process.PID,Process_Name FROM Process JOIN Admin_Agent_Process ON Process.pid=Admin_Agent_Process.Pid WHERE Agent_Name=\'" + SqlQuote(Convert.ToString(Session["Agent_Name"])) + "\'");
            FunctionClassObj.SelectValue(ref ddlProcess, Session["Pid"].ToString());
            FunctionClassObj.BindListBox(ref lstCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status =\'True\' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = \'Inbound\') AND Process_Id=" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND Dial_Mode=\'Progressive\' AND Campaign_id IN(" + Session["lstCamapignId"] + ")");
            FunctionClassObj.SelectValue(ref lstCampaign, Session["CampaignId"].ToString());
            // With at most one process item there is nothing to choose, so the campaign saved in
            // session is checked and the agent is sent on directly.
            if ((ddlProcess.Items.Count <= 1))
            {
                // The query returns 1 only when the current time of day falls between the
                // campaign's From_Hrs and To_Hrs; any result that is not above zero is treated as
                // outside hours.
                if ((FunctionClassObj.ExecuteScalar(("SELECT 1 FROM Campaign_Master WHERE CONVERT(time, From_Hrs) <= CONVERT(time, GETDATE()) AND CONVERT(time, GETDATE()) <= CONVERT(time, To_Hrs) AND CAMPAIGN_ID = " + FunctionClassObj.StringToInt(Convert.ToString(Session["CampaignId"])))) <= 0))
                {
                    lblmsg.Text = "Campaign Time is over";
                    return;
                }
                else
                {
                    Response.Redirect("CallTransfer.aspx");
                }
            }
        }
    }

    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebuilds the campaign list for the newly chosen process with the same filter used on
        // first load.
        FunctionClassObj.BindListBox(ref lstCampaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status =\'True\' AND ((StartDate <= CONVERT(varchar(10),GETDATE(),101) AND EndDate >= CONVERT(varchar(10),GETDATE(),101)) OR  Campaign_Master.Type = \'Inbound\') AND Process_Id=" + FunctionClassObj.StringToInt(ddlProcess.SelectedValue) + " AND Dial_Mode=\'Progressive\' AND Campaign_id IN(" + Session["lstCamapignId"] + ")");
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Index 0 counts as no choice for both lists, so the first item can never be submitted.
        if ((ddlProcess.SelectedIndex <= 0))
        {
            lblmsg.Text = "Please select Process";
            ddlProcess.Focus();
            return;
        }
        else if ((lstCampaign.SelectedIndex <= 0))
        {
            lblmsg.Text = "Please select campaign!";
            lstCampaign.Focus();
            return;
        }
        AuthenticateAgent();
    }

    public void AuthenticateAgent()
    {
        // Only the campaign in SelectedValue, the first selected item, is checked against its
        // hours, and the other selected campaigns are not checked.
        if ((FunctionClassObj.ExecuteScalar("SELECT 1 FROM Campaign_Master WHERE CONVERT(time, From_Hrs) <= CONVERT(time, GETDATE()) AND CONVERT(time, GETDATE()) <= CONVERT(time, To_Hrs) AND CAMPAIGN_ID = " + FunctionClassObj.StringToInt(lstCampaign.SelectedValue)) <= 0))
        {
            lblmsg.Text = "Campaign Time is over";
            return;
        }
        Session["CampaignId"] = lstCampaign.SelectedValue;
        Session["CampaignName"] = lstCampaign.SelectedItem.Text;
        Session["pid"] = ddlProcess.SelectedValue;
        // Marks the extension as logged in to the PBX for this agent and campaign, clears any call
        // still held from a previous session, and resets the counters and flags.
        FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name=\'" + SqlQuote(Convert.ToString(Session["Agent_Name"])) + "\',Campaign_Id=\'" + SqlQuote(Convert.ToString(Session["CampaignId"])) + "\',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = \'" + SqlQuote(Convert.ToString(Session["Extention_No"])) + "\'");
        FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = \'" + SqlQuote(Convert.ToString(Session["Extention_No"])) + "\'");
        // Starting from "0" keeps the IN list valid even when nothing is selected. For example, if
        // items 5 and 9 are selected, the string becomes "0,5,9".
        string CampaignId = "0";
        foreach (ListItem li in lstCampaign.Items)
        {
            if (li.Selected)
            {
                CampaignId = (CampaignId + ("," + FunctionClassObj.StringToInt(li.Value)));
            }
        }

        // Saves the full selection so the campaign list on the next first load is limited to these
        // campaigns.
        Session["lstCamapignId"] = CampaignId;
        // Adds one row for each selected campaign that has an ACD code other than '0'.
        FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT \'" + SqlQuote(Convert.ToString(Session["Extention_No"])) + "\',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != \'0\' AND Campaign_Id IN (" + CampaignId + "))");
        string CustomURL = FunctionClassObj.ExecuteScalarString("SELECT Custom_URL FROM Campaign_Master WHERE Campaign_Id = \'" + SqlQuote(Session["CampaignId"].ToString()) + "\'");
        if (!String.IsNullOrEmpty(CustomURL))
        {
            // The custom URL replaces CallTransfer.aspx only when isOpenCustomizeURLOnly returns
            // true for the first selected campaign.
            if (isOpenCustomizeURLOnly(Session["CampaignId"].ToString()))
            {
                Response.Redirect(CustomURL);
                return;
            }
        }
        Response.Redirect("CallTransfer.aspx");
    }

    protected void btnHome_Click(object sender, EventArgs e)
    {
        Response.Redirect("callwaiting.aspx");
    }
}
