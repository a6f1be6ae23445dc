/*
 * Turns a log search form into a chain of SQL filter conditions, saves them in session state and
 * opens a report window. On the first request, Page_Load fills the filter lists.
 * ddlProcess_SelectedIndexChanged refills the campaign and agent lists for the chosen processes.
 * imgBtnSearch_Click first runs an update on Ams_Log, then appends one " AND ..." fragment per
 * filter. It stores the result in Session["AMSsearchQuery"] and the chosen call statuses in
 * Session["SelectFields"], then registers a script that opens Report.aspx for the selected report
 * type. All three handlers depend on the session values UserName, UserId and IsTeamLeader to limit
 * what a user may see.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Admin_AMSLogGraph : MyDataPage
{
    /// <summary>
    /// The defaults and list bindings run only when the request is not a postback, so selections
    /// the user has made survive later postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The date text is day/month/four-digit year followed by a space; the search handler
            // trims it before use.
            FromDate.Text = DateTime.Now.ToString("dd/MM/yyyy ");
            ToDate.Text = DateTime.Now.ToString("dd/MM/yyyy ");
            // Only the end time gets a default, 23:59, so the range covers the whole day; the
            // start hour and minute keep whatever the markup selects.
            ToHour.SelectedValue = "23";
            ToMinute.SelectedValue = "59";
            // Limits processes to those linked to the session user through Process_Rights, leaving
            // out closed and backend processes.
            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND IsClosed = 0 AND IsBackend = 0 ORDER BY Process.Process_Name");
            FunctionClassObj.BindListBox(ref ddlCallStatus, "SELECT Value_Name,Display_Name FROM AMS_State_Master ORDER BY Display_Name");
            FunctionClassObj.BindListBox(ref ddlBreak, "Select Break_Id,Break_Name from Agent_Break_Master order by break_name");
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");


            // Admin, or a user whose IsTeamLeader is exactly "False", sees every enabled agent;
            // anyone else, including a session with no IsTeamLeader value (Convert.ToString gives
            // ""), sees only agents whose Team_Leader_Id is their UserId.
            if (Convert.ToString(Session["UserName"]) == "admin" || Convert.ToString(Session["IsTeamLeader"]) == "False")
            {
                FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
            }
            else
            {
                FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + "  ORDER BY Agent_Name");
            }
        }
    }
    /// <summary>
    /// Rebinds the campaign and agent lists to match whichever processes are selected now.
    /// </summary>
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The list starts with "0" so the IN clause is never empty: selecting processes 3 and 7
        // gives "0,3,7", and selecting none gives "0", which matches only rows whose process id is
        // 0.
        string strkickbackQuery = "0";
        for (int ictr = 0; ictr < ddlProcess.Items.Count; ictr++)
        {
            // The "--Select--" placeholder is skipped even if it is selected.
            if (ddlProcess.Items[ictr].Selected && ddlProcess.Items[ictr].Text != "--Select--")
            {
                strkickbackQuery = strkickbackQuery + "," + ddlProcess.Items[ictr].Value;
            }
        }

        // Admin sees all active campaigns of the chosen processes. Other users see only campaigns
        // they have View_Campaign rights to through CAMPAIGN_RIGHTS.
        if (Convert.ToString(Session["UserName"]) == "admin")
        {
            FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + strkickbackQuery + ") ORDER BY Campaign_Name");
        }
        else
        {
            FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id " +
            " WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + strkickbackQuery + ") ORDER BY Campaign_Name");
        }

        // Uses the same admin/team-leader split as Page_Load, now also narrowed to the selected
        // processes through PId.
        if (Convert.ToString(Session["UserName"]) == "admin" || Convert.ToString(Session["IsTeamLeader"]) == "False")
        {
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + strkickbackQuery + ") ORDER BY Agent_Name");
        }
        else
        {
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + strkickbackQuery + ") AND Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + "  ORDER BY Agent_Name");
        }

    }
    /// <summary>
    /// Builds strCondition in a fixed order: team-leader scope, number ranges, process, campaign,
    /// agent, break, dates, durations and extra time bounds.
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        // Copies the campaign's process id into log rows whose Pid is still 0, so the Pid filter
        // built below also matches those rows.
        FunctionClassObj.ExecuteCommand("UPDATE Ams_Log SET Pid = Process_Id FROM Campaign_Master WHERE Pid = 0 AND Campaign_Master.Campaign_Id = Ams_Log.Campaign_Id");
        // Each fragment starts with " AND ", so the finished string is a run of conditions with a
        // leading AND and no WHERE keyword.
        string strCondition = string.Empty;
        string agentList = "";
        if (Convert.ToString(this.Session["IsTeamLeader"]) == "True")
        {
            // FOR XML PATH joins ",'name'" for each agent of this team leader and doubles any
            // quote inside a name; SUBSTRING from position 2 drops the leading comma, so agents A
            // and O'B give 'A','O''B'. The result is cut off at 200000 characters.
            agentList = FunctionClassObj.ExecuteScalarString(@"SELECT SUBSTRING((SELECT ',' + '''' + REPLACE(Agent_Name,'''','''''') + '''' FROM Admin_Agent_Master WHERE Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + @" FOR XML PATH('')),2,200000) AS CSV");
            if (!string.IsNullOrEmpty(agentList))
            {
                strCondition += " AND AMS_Log.Agent_Name IN(" + agentList + ")";
            }
            else
            {
                // A team leader with no agents gets an IS NULL test rather than no test, so their
                // results are not left open to every agent.
                strCondition += " AND AMS_Log.Agent_Name IS NULL";
            }
        }
        // The comparison operator is the dropdown's value, placed between the column and the
        // quoted text; for example ">=" with 100 gives " AND Ams_Log.Caller_Id >='100'".
        if (txtCaller.Text.Trim() != "")
        {
            strCondition = strCondition + " AND Ams_Log.Caller_Id " + ddlCaller.SelectedValue + "'" + txtCaller.Text.Trim().Replace("'", "''") + "'";
        }
        // Each from/to pair targets the same column, so the two together can form a range.
        if (txtToCaller.Text.Trim() != "")
        {
            strCondition = strCondition + " AND Ams_Log.Caller_Id " + ddlToCaller.SelectedValue + "'" + txtToCaller.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtCalled.Text.Trim() != "")
        {
            strCondition = strCondition + " AND Ams_Log.Called_No " + ddlCalled.SelectedValue + "'" + txtCalled.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtToCalled.Text.Trim() != "")
        {
            strCondition = strCondition + " AND Ams_Log.Called_No " + ddlToCalled.SelectedValue + "'" + txtToCalled.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtExtentionNo.Text.Trim() != "")
        {
            strCondition = strCondition + " AND Ams_Log.Extention_No " + ddlExtFrom.SelectedValue + "'" + txtExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtToExtentionNo.Text.Trim() != "")
        {
            strCondition = strCondition + " AND Ams_Log.Extention_No " + ddlExtTo.SelectedValue + "'" + txtToExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }

        // Builds "( Ams_Log.Pid =3 OR Ams_Log.Pid =7" and closes the bracket below; the brackets
        // keep the OR group inside the AND chain.
        string strProcessQueryIn = "";
        for (int ictr = 0; ictr < ddlProcess.Items.Count; ictr++)
        {
            if (ddlProcess.Items[ictr].Selected && ddlProcess.Items[ictr].Text != "--Select--")
            {
                if (strProcessQueryIn == "")
                {
                    strProcessQueryIn = strProcessQueryIn + "( Ams_Log.Pid =" + ddlProcess.Items[ictr].Value;
                }
                else
                {
                    strProcessQueryIn = strProcessQueryIn + " OR Ams_Log.Pid =" + ddlProcess.Items[ictr].Value;
                }
            }
        }
        if (strProcessQueryIn != "")
        {
            strProcessQueryIn = strProcessQueryIn + ")";
            strCondition = strCondition + " AND " + strProcessQueryIn;
        }

        // Campaigns use the same bracketed OR pattern as processes.
        string strCampaignQueryIn = "";
        for (int ictr = 0; ictr < ddlCAmpaign.Items.Count; ictr++)
        {
            if (ddlCAmpaign.Items[ictr].Selected && ddlCAmpaign.Items[ictr].Text != "--Select--")
            {
                if (strCampaignQueryIn == "")
                {
                    strCampaignQueryIn = strCampaignQueryIn + "( Ams_Log.Campaign_Id =" + ddlCAmpaign.Items[ictr].Value;
                }
                else
                {
                    strCampaignQueryIn = strCampaignQueryIn + " OR Ams_Log.Campaign_Id =" + ddlCAmpaign.Items[ictr].Value;
                }
            }
        }
        // Collects the selected process ids, comma-joined, for the campaign fallback below.
        string actualData = "";
        if (strCampaignQueryIn != "")
        {
            strCampaignQueryIn = strCampaignQueryIn + ")";
            strCondition = strCondition + " AND " + strCampaignQueryIn;
        }
        else if (Convert.ToString(Session["UserName"]).ToLower() != "admin")
        {
            // With no campaign chosen, a user who is not admin (compared here without case, unlike
            // the earlier checks) is limited to the campaigns in Session["UserCampaignId"],
            // narrowed further to the selected processes.
            for (int ictr = 0; ictr < ddlProcess.Items.Count; ictr++)
            {
                if (ddlProcess.Items[ictr].Selected && ddlProcess.Items[ictr].Text != "--Select--")
                {
                    if (actualData != "")
                    {
                        actualData += ",";
                    }
                    actualData += ddlProcess.Items[ictr].Value;
                }
            }
            // Joins the campaign ids with commas; rows 4 and 9 give "4,9". With no rows,
            // DefaultIfEmpty yields "IN(NULL)", which no row satisfies.
            var names = FunctionClassObj.GetData(@"SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ")" + (actualData != "" ? " AND Process_id IN (" + actualData + ")" : ""))
            .AsEnumerable()
            .Select(row => row["Campaign_Id"].ToString())
            .DefaultIfEmpty("NULL")
            .Aggregate((s1, s2) => s1 + "," + s2);
            strCondition += " AND Ams_Log.Campaign_Id IN(" + names + ")";

        }

        // Agents are matched by the item's display text, with quotes doubled.
        string strAgentNameQueryIn = "";
        for (int ictr = 0; ictr < ddlAgentName.Items.Count; ictr++)
        {
            if (ddlAgentName.Items[ictr].Selected && ddlAgentName.Items[ictr].Text != "--Select--")
            {
                if (strAgentNameQueryIn == "")
                {
                    strAgentNameQueryIn = strAgentNameQueryIn + "( Ams_Log.Agent_Name ='" + ddlAgentName.Items[ictr].Text.Replace("'", "''") + "'";
                }
                else
                {
                    strAgentNameQueryIn = strAgentNameQueryIn + " OR Ams_Log.Agent_Name ='" + ddlAgentName.Items[ictr].Text.Replace("'", "''") + "'";
                }
            }
        }
        if (strAgentNameQueryIn != "")
        {
            strAgentNameQueryIn = strAgentNameQueryIn + ")";
            strCondition = strCondition + " AND " + strAgentNameQueryIn;
        }

        // Call statuses are not added to strCondition. Their values are comma-joined and kept
        // separately in Session["SelectFields"].
        string strCallStatusQueryIn = "";
        for (int ictr = 0; ictr < ddlCallStatus.Items.Count; ictr++)
        {
            if (ddlCallStatus.Items[ictr].Selected && ddlCallStatus.Items[ictr].Text != "--Select--")
            {
                if (strCallStatusQueryIn == "")
                {
                    strCallStatusQueryIn += ddlCallStatus.Items[ictr].Value;
                }
                else
                {
                    strCallStatusQueryIn = strCallStatusQueryIn + "," + ddlCallStatus.Items[ictr].Value;
                }
            }
        }
        Session["SelectFields"] = strCallStatusQueryIn.ToString();


        // Break ids use the same bracketed OR pattern.
        string strKickBackResonQueryIn = "";
        for (int ictr = 0; ictr < ddlBreak.Items.Count; ictr++)
        {
            if (ddlBreak.Items[ictr].Selected && ddlBreak.Items[ictr].Text != "--Select--")
            {
                if (strKickBackResonQueryIn == "")
                {
                    strKickBackResonQueryIn = strKickBackResonQueryIn + "( Ams_Log.Break_Id =" + ddlBreak.Items[ictr].Value;
                }
                else
                {
                    strKickBackResonQueryIn = strKickBackResonQueryIn + " OR Ams_Log.Break_Id =" + ddlBreak.Items[ictr].Value;
                }
            }
        }
        if (strKickBackResonQueryIn != "")
        {
            strKickBackResonQueryIn = strKickBackResonQueryIn + ")";
            strCondition = strCondition + " AND " + strKickBackResonQueryIn;
        }

        // The start bound is always added. It combines the converted FromDate text, the chosen
        // hour and minute, and the operator from ddlfromCompare.
        strCondition = strCondition + " AND Ams_Log.Log_Date " + ddlfromCompare.SelectedValue + "'" + Convert.ToString(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())).Replace("'", "''") + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "'";

        // The end bound is added only when ToDate has text.
        if (ToDate.Text.Trim() != "")
        {
            strCondition = strCondition + " AND Ams_Log.Log_Date " + ddlToCompare.SelectedValue + "'" + Convert.ToString(FunctionClassObj.ConvertMdy(ToDate.Text.Trim())).Replace("'", "''") + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "'";
        }

        if (txtMinDuration.Text.Trim() != "")
        {
            // Minutes are turned into seconds before they are compared with the datediff of
            // Log_Date and End_Time; 1.5 minutes becomes 90.
            strCondition = strCondition + " AND datediff(second,log_Date,End_Time) >=" + FunctionClassObj.StringToDecimal(txtMinDuration.Text.Trim()) * 60;
        }

        if (txtMaxDuration.Text.Trim() != "")
        {
            strCondition = strCondition + " AND datediff(second,log_Date,End_Time) <=" + FunctionClassObj.StringToDecimal(txtMaxDuration.Text.Trim()) * 60;
        }

        // These extra time-of-day bounds apply only when the hour or the minute dropdown has moved
        // off its first item. The start bound is placed on FromDate.
        if (ddlFromHr.SelectedIndex != 0 || ddlFromMin.SelectedIndex != 0)
        {
            strCondition = strCondition + " AND Ams_Log.Log_Date >='" + Convert.ToString(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())).Replace("'", "''") + " " + ddlFromHr.SelectedValue + ":" + ddlFromMin.SelectedValue + "'";
        }

        if (ddlToHr.SelectedIndex != 0 || ddlToMin.SelectedIndex != 0)
        {
            // The end time-of-day bound uses ToDate, or FromDate when ToDate is empty.
            strCondition = strCondition + " AND Ams_Log.Log_Date <='" + Convert.ToString(FunctionClassObj.ConvertMdy(ToDate.Text.Trim() != "" ? ToDate.Text.Trim() : FromDate.Text.Trim())).Replace("'", "''") + " " + ddlToHr.SelectedValue + ":" + ddlToMin.SelectedValue + "'";
        }

        // The condition is shown on the page and saved in session before any report script is
        // registered in this same response.
        lblMessage.Text = strCondition;
        Session["AMSsearchQuery"] = lblMessage.Text;

        // Each report type registers a script that opens Report.aspx in a window named Report.
        // Only the date text is URL-encoded; the hour and minute follow a plain space.
        if (rbReportType.SelectedValue == "Agent Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('Report.aspx?ReportType=AgentSummary&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
            return;
        }

        if (rbReportType.SelectedValue == "Agent Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('Report.aspx?ReportType=AgentDateWiseSummary&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue 
                + ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
            return;
        }
        if (rbReportType.SelectedValue == "Agent TimeWise Summary")
        {
            // The time-wise report also passes the Duration selection as a query value.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('Report.aspx?ReportType=AgentTimeWiseSummary&Duration=" + Duration.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + 
                ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
            return;
        }

        // This last branch has no return because nothing follows it. A report type that matches no
        // branch registers no script.
        if (rbReportType.SelectedValue == "Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "", "window.open('Report.aspx?ReportType=DateWiseSummary&Duration=" + Duration.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + 
                ":" + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
    }
}
