/*
 * An IP phone log report page that turns form selections into a SQL filter, keeps it in session
 * and opens a report window. Page_Load sets default dates and fills the process and agent lists.
 * Changing the process selection rebinds the campaign and agent lists to the chosen processes. The
 * search click builds a string of clauses, each starting with " AND ", stores it in
 * Session["IPPhoneSearchCondition"] and registers a script that opens Report.aspx.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Configuration;


public partial class Admin_IPPhoneLogReport : MyDataPage
{
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // Defaults and list bindings run only on the first request, so postbacks keep the user's
        // entries and selections.
        if (!IsPostBack)
        {
            // Only the To hour and minute get the current time; the From hour and minute keep
            // their markup defaults.
            FromDate.Text = DateTime.Now.ToString("dd/MM/yyyy ");
            ToDate.Text = DateTime.Now.ToString("dd/MM/yyyy");
            ToHour.SelectedValue =DateTime.Now.ToString("HH");
            ToMinute.SelectedValue = DateTime.Now.ToString("mm");

            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Pid,Process_Name FROM  Process order by process_name ");
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
        }
    }

    protected void ddlProcess_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        // The seed "0" keeps the IN list valid with nothing selected. Selecting processes 3 and 7
        // gives "0,3,7"; with no selection it stays "0".
        string IntProcessIds = "0";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                IntProcessIds += "," + ddlProcess.Items[i].Value;
            }
        }

        // A user named "admin" sees every active campaign. Other users see only campaigns with a
        // CAMPAIGN_RIGHTS row for their Session["UserId"] where View_Campaign=1.
        if (Convert.ToString(Session["UserName"]) == "admin")
        {
            FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + IntProcessIds + ") ORDER BY Campaign_Name");
        }
        else
        {
            FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + IntProcessIds + ") ORDER BY Campaign_Name");
        }
        FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + IntProcessIds + ") ORDER BY Agent_Name");
    }

    protected void imgBtnSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string strQuery = "";
        if (txtExtentionNo.Text.Trim() !="")
        {
            // The comparison operator comes from ddlExtFrom's value and sits between the column
            // and the quoted number. Single quotes in the input are doubled.
            strQuery +=" AND Ext_No " + ddlExtFrom.SelectedValue + "'" + txtExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }

        if (txtToExtentionNo.Text.Trim() != "")
        {
            strQuery +=" AND  Ext_No " + ddlExtTo.SelectedValue + "'" + txtToExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }

        if (FromDate.Text.Trim() != "")
        {
            // The date text returned by ConvertMdy gets the chosen time appended. For example,
            // FromHour 09 and FromMinut 30 add " 09:30" inside the quotes.
            strQuery +=" AND Log_Date " + ddlfromCompare.SelectedValue + "'" + Convert.ToString(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())).Replace("'", "''") + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "'";
        }

        if (ToDate.Text.Trim() != "")
        {
            strQuery +=" AND Log_Date " + ddlToCompare.SelectedValue + "'" + Convert.ToString(FunctionClassObj.ConvertMdy(ToDate.Text.Trim())).Replace("'", "''") + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "'";
        }

        // Index 0 adds no status filter.
        if (XliteStatus.SelectedIndex == 1)
            strQuery+=" AND XLite_Status ='Login'";
        else if (XliteStatus.SelectedIndex == 2)
            strQuery+=" AND XLite_Status ='Logout'";

        //ProcessIds
        string ProcessQuery = "";

        // Selected processes are joined with OR inside parentheses. For example, 3 and 7 give "(
        // Process_id =3 OR Process_id =7)".
        for (int k = 0; k < ddlProcess.Items.Count; k++)
        {
            if (ddlProcess.Items[k].Selected && ddlProcess.Items[k].Text != "--Select--")
            {
                if (ProcessQuery == "")
                    ProcessQuery += "( Process_id =" + ddlProcess.Items[k].Value;
                else
                    ProcessQuery += " OR Process_id =" + ddlProcess.Items[k].Value;
            }
        }

        if (ProcessQuery != "")
        {
            ProcessQuery += ")";
            strQuery +=" AND " + ProcessQuery;
        }

        //check Capmpaign status
        string CampaignQuery = "";
        for (int j = 0; j < ddlCAmpaign.Items.Count; j++)
        {
            if (ddlCAmpaign.Items[j].Selected && ddlCAmpaign.Items[j].Text != "--Select--")
            {
                if (CampaignQuery == "")
                    CampaignQuery += "( Campaign_Id =" + ddlCAmpaign.Items[j].Value;
                else
                    CampaignQuery += " OR Campaign_Id =" + ddlCAmpaign.Items[j].Value;
            }
        }
        string CampaignIds = "";

        // Campaigns picked explicitly take precedence. Without any, a non-admin is still limited
        // to the campaigns in their session.
        if (CampaignQuery != "")
        {
            CampaignQuery += ")";
            strQuery +=" AND " + CampaignQuery;
        }
        else if (Convert.ToString(Session["UserName"]).ToLower() != "admin")
        {
            // Here CampaignQuery is reused as a comma list of the selected process ids.
            for (int i = 0; i < ddlProcess.Items.Count; i++)
            {
                if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
                {
                    if ((CampaignQuery != ""))
                        CampaignQuery += ",";
                    CampaignQuery += ddlProcess.Items[i].Value;
                }
            }
            // Ids from Session["UserCampaignId"] are filtered to the selected processes when there
            // are any. Aggregate seeded with "0" yields, for example, "0,12,15", and "0" when no
            // rows match.
            CampaignIds = (from row in FunctionClassObj.GetData("SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ")" + (CampaignQuery != "" ? " AND Process_id IN (" + CampaignQuery + ")" : "")).AsEnumerable() select row["Campaign_Id"].ToString()).Aggregate("0", (s1, s2) => s1 + "," + s2);
            strQuery +=" AND Campaign_Id IN(" + CampaignIds + ")";
        }

        //check agent status
        string AgentQuery = "";

        for (int j = 0; j < ddlAgentName.Items.Count; j++)
        {
            // Agents are matched by item text; the binding query uses Agent_Name for both text and
            // value.
            if (ddlAgentName.Items[j].Selected && ddlAgentName.Items[j].Text != "--Select--")
            {
                if (AgentQuery == "")
                    AgentQuery += "( Agent_Name ='" + ddlAgentName.Items[j].Text.Replace("'", "''") + "'";
                else
                    AgentQuery += " OR Agent_Name ='" + ddlAgentName.Items[j].Text.Replace("'", "''") + "'";
            }
        }
        if (AgentQuery != "")
        {
            AgentQuery += ")";
            strQuery +=" AND " + AgentQuery;
        }

        // Only the filter goes into session. The report window gets the report type, target and
        // times through its query string.
        Session["IPPhoneSearchCondition"] = strQuery;

        // Start and end times pass the raw date text plus the chosen hour and minute, not the
        // ConvertMdy result used in the filter.
        ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?IPReportName=" + rbReportType.SelectedValue + "&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + FromDate.Text.Trim() + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + ToDate.Text.Trim() + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','XLiteReport','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
    }
}
