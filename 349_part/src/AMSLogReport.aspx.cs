/*
 * Builds SQL filter fragments for an AMS log report from this page's filter controls, then opens
 * Report.aspx in a new browser window. Page_Load sets defaults and fills the list controls on the
 * first request. ddlProcess_SelectedIndexChanged rebinds the campaign and agent lists to the
 * processes picked. imgBtnSearch_Click turns every filled filter into " AND ..." fragments: query2
 * for AMS_Log columns, and query3 for Campaign_Master and CDR columns. It stores them in Session
 * and registers a window.open script. The filters are never put in the query string, so they reach
 * the report only through the Session keys written before the window opens.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using System.Configuration;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Net.Mail;
using AjaxControlToolkit;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web.SessionState;
using System.Security.Cryptography;
using System.Diagnostics;



public partial class Admin_AMSLogReport : MyDataPage, IRequiresSessionState
{
    #region "Page Load"
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request, postbacks included, so a previous message or the query text
        // shown by the last search does not linger.
        lblMessage.Text = "";

        if (!IsPostBack)
        {

            // Dates are written as dd/MM/yyyy with a trailing space; the search trims them before
            // using them.
            FromDate.Text = DateTime.Now.ToString("dd/MM/yyyy ");
            ToDate.Text = DateTime.Now.ToString("dd/MM/yyyy ");

            // The default end time of 23:59 together with today's date covers the whole current
            // day.
            ToHour.SelectedValue = "23";
            ToMinute.SelectedValue = "59";


            // Passes the page name with and without extension, the session user id and the three
            // rights labels by ref.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),

            Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),
                Convert.ToString(Session["UserId"]),
                ref lblAddRight,
                ref lblEditRight,
                ref lblDelRight);
            //for Binding Process
            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND IsClosed = 0 AND IsBackend = 0 AND View_Process=1 ORDER BY Process.Process_Name");
            // State is used as both value and text, and rows with an empty State are left out.
            FunctionClassObj.BindListBox(ref ddlCallStatus, "Select DISTINCT State,State StateName  from AMS_Log where STATE !='' order by State");
            FunctionClassObj.BindListBox(ref ddlBreak, "Select Break_Id,Break_Name from Agent_Break_Master order by break_name");
            // Report_Name is both value and text; imgBtnSearch_Click compares SelectedValue
            // against these names to pick the report.
            FunctionClassObj.BindRadioButtonList(ref rbReportType, "SELECT Report_Name,Report_Name FROM Registered_Report_Master WHERE Report_Status = 1 AND Report_Type = 'AMS' ORDER BY Report_Type,Order_No");


            // Preselects the first report so SelectedValue is never empty when the list has items.
            if (rbReportType.Items.Count > 0)
            {
                rbReportType.Items[0].Selected = true;
            }



            // Session values are compared as strings. A missing IsTeamLeader gives "" rather than
            // "False", so such a user takes the else branch and sees only agents whose
            // Team_Leader_Id equals their user id.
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
    #endregion

    #region "Process Changed"
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {

        // The list starts with "0" so the IN clause is never empty. Picking processes 3 and 7
        // gives "0,3,7"; picking none gives "0", which matches only Process_Id 0.
        string strProcess = "0";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            // The "--Select--" placeholder is skipped even when it is selected.
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                strProcess = strProcess + "," + ddlProcess.Items[i].Value;
            }
        }


        // The admin user gets every active campaign of the chosen processes; other users get only
        // campaigns where their CAMPAIGN_RIGHTS row has View_Campaign=1.
        if (Convert.ToString(Session["UserName"]) == "admin")
        {
            FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + strProcess + ") ORDER BY Campaign_Name");
        }
        else
        {

            FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "" + "AND View_Campaign=1 AND Process_Id IN (" + strProcess + ") ORDER BY Campaign_Name");
            // The ViewState flag makes the removal happen at most once for this page. Without it,
            // each process change that returns 0 would drop another entry from ReportTo.
            if(ViewState["ReportToItemRemoved"] == null && FunctionClassObj.ExecuteScalar("SELECT Call_Log_Report_Only_Excel FROM PROCESS WHERE PID IN(" + strProcess + ")") == 0)
            {
                // Index 1 is the second entry, so ReportTo needs at least two items here. Nothing
                // puts the entry back if a later process change returns a non-zero value.
                ReportTo.Items.RemoveAt(1);
                ViewState["ReportToItemRemoved"] = true;
            }
        }

        // Same agent rule as in Page_Load, narrowed to the selected processes through the same
        // "0,..." list.
        if (Convert.ToString(Session["UserName"]) == "admin" || Convert.ToString(Session["IsTeamLeader"]) == "False")
        {
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + strProcess + ") ORDER BY Agent_Name");
        }
        else
        {
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PId IN (" + strProcess + ") AND Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + "  ORDER BY Agent_Name");
        }
    }
    #endregion

    #region "Search button click"
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        string reportName = "";
        string process = "";
        // Builds an OR group with its opening parenthesis only. For processes 3 and 7 this gives
        // "( Ams_Log.Pid =3 OR Ams_Log.Pid =7"; the closing parenthesis is added further down, and
        // only when the string is non-empty.
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                if (process == "")
                {
                    process = process + "( Ams_Log.Pid =" + ddlProcess.Items[i].Value + "";
                }
                else
                {
                    process = process + " OR Ams_Log.Pid =" + ddlProcess.Items[i].Value + "";
                }
            }
        }
        // Users other than admin must choose a process. For admin a blank choice means no process
        // filter.
        if (Convert.ToString(Session["UserName"]) != "admin" && process =="")
        {           
            lblMessage.Text = "Select Process !!";
            lblMessage.Visible = true;
            return;
        }

        // Runs on every search before filtering. It copies the campaign's Process_Id into log rows
        // still holding Pid 0, so the process filter below can match them.
        FunctionClassObj.ExecuteCommand("UPDATE Ams_Log SET Pid = Process_Id FROM Campaign_Master WHERE Pid = 0 AND Campaign_Master.Campaign_Id = Ams_Log.Campaign_Id");

        // query2 gathers conditions on AMS_Log and query3 gathers the matching conditions on
        // Campaign_Master and CDR. Both start empty and every fragment begins with " AND", so each
        // can follow an existing WHERE clause.
        String query = string.Empty;
        string query2 = string.Empty;
        string query3 = string.Empty;
        string agentNames = "";

        if (Convert.ToString(Session["IsTeamLeader"]) == "True")//If Team Leader is Logged In
        {

            // FOR XML PATH joins the team's names as ,'name' pairs with quotes doubled, and
            // SUBSTRING from position 2 drops the leading comma. For agents O'Neil and Ravi the
            // result is 'O''Neil','Ravi'. Output beyond 200000 characters is cut off.
            agentNames = FunctionClassObj.ExecuteScalarString(@"SELECT SUBSTRING((SELECT ',''' +  REPLACE(Agent_Name, '''', '''''') + '''' FROM Admin_Agent_Master WHERE Team_Leader_Id = " + Convert.ToString(Session["UserId"]) + " FOR XML PATH('')),2,200000) AS CSV");

            // A team with no agents gets an IS NULL test instead of an empty IN list, which SQL
            // Server would reject.
            if (!String.IsNullOrEmpty(agentNames))
            {
                query2 = query2 + " AND AMS_Log.Agent_Name IN(" + agentNames + ")";
            }
            else
            {
                query2 += " AND AMS_Log.Agent_Name IS NULL";
            }
        }

        if (txtCaller.Text.Trim() != "")
        {
            // The comparison operator is the dropdown's value, and the typed text is quoted with
            // its single quotes doubled. Operator >= and text 98 give " AND Ams_Log.Caller_Id
            // >='98'". A From and a To field on the same column can together form a range.
            query2 = query2 + " AND Ams_Log.Caller_Id " + ddlCaller.SelectedValue + "'" + txtCaller.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtToCaller.Text.Trim() != "")
        {
            query2 = query2 + " AND Ams_Log.Caller_Id " + ddlToCaller.SelectedValue + "'" + txtToCaller.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtCalled.Text.Trim() != "")
        {
            query2 = query2 + " AND Ams_Log.Called_No " + ddlCalled.SelectedValue + "'" + txtCalled.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtToCalled.Text.Trim() != "")
        {
            query2 = query2 + " AND Ams_Log.Called_No " + ddlToCalled.SelectedValue + "'" + txtToCalled.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtExtentionNo.Text.Trim() != "")
        {
            query2 = query2 + " AND Ams_Log.Extention_No " + ddlExtFrom.SelectedValue + "'" + txtExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }
        if (txtToExtentionNo.Text.Trim() != "")
        {
            query2 = query2 + " AND Ams_Log.Extention_No " + ddlExtTo.SelectedValue + "'" + txtToExtentionNo.Text.Trim().Replace("'", "''") + "'";
        }
        if (process != "")
        {
            // Closes the OR group opened above.
            process = process + ")";
            query2 = query2 + " AND " + process;
            // Rewrites the same group for query3: "( Ams_Log.Pid =3" becomes "(
            // Campaign_Master.Process_Id =3". The table name is replaced first, then Pid.
            query3 = query3 + " AND " + process.Replace("Ams_Log", "Campaign_Master").Replace("Pid", "Process_Id");
        }

        string campaign = "";
        // Built the same way as the process group, on Campaign_Id.
        for (int i = 0; i < ddlCAmpaign.Items.Count; i++)
        {
            if (ddlCAmpaign.Items[i].Selected && ddlCAmpaign.Items[i].Text != "--Select--")
            {
                if (campaign == "")
                {
                    campaign = campaign + "( Ams_Log.Campaign_Id =" + ddlCAmpaign.Items[i].Value + "";
                }
                else
                {
                    campaign = campaign + " OR Ams_Log.Campaign_Id =" + ddlCAmpaign.Items[i].Value + "";
                }
            }
        }
        string processId = "";
        if (campaign != "")
        {
            campaign = campaign + ")";
            query2 = query2 + " AND " + campaign;
            // For query3 only the table name changes, because Campaign_Master also has a
            // Campaign_Id column.
            query3 = query3 + " AND " + campaign.Replace("Ams_Log", "Campaign_Master");
        }
        else if (Convert.ToString(Session["UserName"]).ToLower() != "admin")
        {
            // When no campaign is picked, a user other than admin is limited to the campaign ids
            // in Session["UserCampaignId"], narrowed to the selected processes when there are any.
            for (int i = 0; i < ddlProcess.Items.Count; i++)
            {
                if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
                {
                    if (processId != "")
                        processId += ",";
                    processId += ddlProcess.Items[i].Value + "";
                }
            }
            // The session value is inserted as the IN list as it stands. If that key is missing,
            // ToString throws before any query runs.
            var camPaign = FunctionClassObj.GetData("SELECT Campaign_Id FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ")" + (processId != "" ? " AND Process_id IN (" + processId + ")" : "")).AsEnumerable();
            // DefaultIfEmpty("NULL") turns an empty result into IN(NULL), which matches no rows,
            // rather than an empty list that would not parse. Rows 4 and 9 give "4,9".
            var strCamPaign = camPaign.Select(row => row["Campaign_Id"].ToString()).DefaultIfEmpty("NULL").Aggregate((s1, s2) => s1 + "," + s2);
            query2 = query2 + " AND Ams_Log.Campaign_Id IN(" + strCamPaign + ")";
            query3 = query3 + " AND Campaign_Master.Campaign_Id IN(" + strCamPaign + ")";
        }

        string agent = "";
        // Agents are matched on the item text, with quotes doubled. In query3 the test is moved
        // onto CDR.Agent_Name.
        for (int i = 0; i < ddlAgentName.Items.Count; i++)
        {
            if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
            {
                if (agent == "")
                {
                    agent = agent + "( Ams_Log.Agent_Name ='" + ddlAgentName.Items[i].Text.Replace("'", "''") + "'";
                }
                else
                {
                    agent = agent + " OR Ams_Log.Agent_Name ='" + ddlAgentName.Items[i].Text.Replace("'", "''") + "'";
                }
            }
        }
        if (agent != "")
        {
            agent = agent + ")";
            query2 = query2 + " AND " + agent;
            query3 = query3 + " AND " + agent.Replace("Ams_Log", "CDR");
        }

        string callStatus = "";
        // Call status filters only the AMS_Log query; query3 gets no state condition.
        for (int i = 0; i < ddlCallStatus.Items.Count; i++)
        {
            if (ddlCallStatus.Items[i].Selected && ddlCallStatus.Items[i].Text != "--Select--")
            {
                if (callStatus == "")
                {
                    callStatus = callStatus + "( Ams_Log.State ='" + ddlCallStatus.Items[i].Text.Replace("'", "''") + "'";
                }
                else
                {
                    callStatus = callStatus + " OR Ams_Log.State ='" + ddlCallStatus.Items[i].Text.Replace("'", "''") + "'";
                }
            }
        }
        if (callStatus != "")
        {
            callStatus = callStatus + ")";
            query2 = query2 + " AND " + callStatus;
        }

        //call break
        string breakName = "";
        // Breaks are matched on Break_Id. Like call status, this filter affects only query2.
        for (int i = 0; i < ddlBreak.Items.Count; i++)
        {
            if (ddlBreak.Items[i].Selected && ddlBreak.Items[i].Text != "--Select--")
            {
                if (breakName == "")
                {
                    breakName = breakName + "( Ams_Log.Break_Id =" + ddlBreak.Items[i].Value + "";
                }
                else
                {
                    breakName = breakName + " OR Ams_Log.Break_Id =" + ddlBreak.Items[i].Value + "";
                }
            }
        }
        if (breakName != "")
        {
            breakName = breakName + ")";
            query2 = query2 + " AND " + breakName;
        }
        // Compares the break's length in seconds with Break_Time minutes times 60. For Break_Time
        // 15, Before Time keeps breaks shorter than 900 seconds and After Time keeps longer ones;
        // exactly 900 matches neither.
        if (rbBreakTime.SelectedValue == "Before Time")
        {
            query2 = query2 + " AND  datediff(second,log_Date,End_Time) < Break_Time*60";
        }
        if (rbBreakTime.SelectedValue == "After Time")
        {
            query2 = query2 + " AND datediff(second,log_Date,End_Time) > Break_Time*60";
        }
        if (FromDate.Text.Trim() != "")
        {
            // The operator comes from ddlfromCompare. The date goes through ConvertMdy and is
            // followed by the chosen hour and minute. query3 applies the same bound to
            // CDR.Start_Time.
            query2 = query2 + " AND Ams_Log.Log_Date " + ddlfromCompare.SelectedValue + "'" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim().Replace("'", "''")) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "'";
            query3 = query3 + " AND CDR.Start_Time " + ddlfromCompare.SelectedValue + "'" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim().Replace("'", "''")) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "'";
        }
        if (ToDate.Text.Trim() != "")
        {
            query2 = query2 + " AND Ams_Log.Log_Date " + ddlToCompare.SelectedValue + "'" + FunctionClassObj.ConvertMdy(ToDate.Text.Trim().Replace("'", "''")) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "'";
            query3 = query3 + " AND CDR.Start_Time " + ddlToCompare.SelectedValue + "'" + FunctionClassObj.ConvertMdy(ToDate.Text.Trim().Replace("'", "''")) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "'";
        }

        int days = 0;
        // days stays 0 unless the ReportDays setting is positive.
        GetReportDays(ref days);

        if (days > 0)
        {
            // Adds a rolling lower bound on top of any typed dates, so both apply and the tighter
            // one wins. For days 30, older rows are dropped whatever From date is entered.
            query2 = query2 + " AND Ams_Log.Log_Date >=GETDATE()-" + days;
            query3 = query3 + " AND CDR.Start_Time >=GETDATE()-" + days;
        }




        if (txtMinDuration.Text.Trim() != "")
        {
            // Minutes are converted to seconds to compare with datediff. Entering 1.5 gives
            // >=90.0.
            query2 = query2 + " AND datediff(second,log_Date,End_Time) >=" + (FunctionClassObj.StringToDecimal(txtMinDuration.Text.Trim())) * 60;
        }

        if (txtMaxDuration.Text.Trim() != "")
        {
            query2 = query2 + " AND datediff(second,log_Date,End_Time) <=" + (FunctionClassObj.StringToDecimal(txtMaxDuration.Text.Trim())) * 60;
        }



        // A second pair of hour and minute dropdowns, where index 0 means unused. When used, they
        // add another lower bound on the From date, alongside the one from FromHour and FromMinut.
        if (ddlFromHr.SelectedIndex != 0 || ddlFromMin.SelectedIndex != 0)
        {
            query2 = query2 + " AND Ams_Log.Log_Date >='" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim().Replace("'", "''")) + " " + ddlFromHr.SelectedValue + ":" + ddlFromMin.SelectedValue + "'";
        }

        if (ddlToHr.SelectedIndex != 0 || ddlToMin.SelectedIndex != 0)
        {
            // The upper bound uses ToDate, or FromDate when ToDate is blank, so an hour window can
            // be set within a single day.
            query2 = query2 + " AND Ams_Log.Log_Date <='" + FunctionClassObj.ConvertMdy((ToDate.Text.Trim() != "" ? ToDate.Text.Trim() : FromDate.Text.Trim()).Replace("'", "''")) + " " + ddlToHr.SelectedValue + ":" + ddlToMin.SelectedValue + "'";
        }

        // Maps the selected display name to the ReportType passed to Report.aspx. A name not
        // listed here leaves reportName empty.
        if (rbReportType.SelectedValue == "Log") reportName = "Log";
        if (rbReportType.SelectedValue == "Date Wise Log") reportName = "DateWiseLog";
        if (rbReportType.SelectedValue == "Extension No Wise") reportName = "ExtentionNoWise";
        if (rbReportType.SelectedValue == "Status Wise") reportName = "StatusWise";
        if (rbReportType.SelectedValue == "Agent Wise") reportName = "AgentWise";
        if (rbReportType.SelectedValue == "Agent/Status Wise") reportName = "AgentStatusWise";
        if (rbReportType.SelectedValue == "Break Wise") reportName = "BreakWise";
        if (rbReportType.SelectedValue == "Agent Break Wise") reportName = "AgentBreakWise";

        // searchQuery is overwritten with a full SELECT in the Login/Logout and default branches
        // below. AMSsearchQuery keeps only the filter fragment.
        Session["searchQuery"] = query2;
        Session["AMSsearchQuery"] = query2;
        Session["searchQuery2"] = query3;

        // Shows the built fragments on the page. Two branches below replace this with the full
        // query.
        lblMessage.Text = query2 + query3;

        if (rbReportType.SelectedValue == "Agent Summary")
        {
            // Summary reports receive the period as StartTime and EndTime made from the date text
            // plus the From or To hour and minute. Only the date part is URL-encoded.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent Campaign Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentSummaryCampaignWise&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent Summary CDR")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentSummaryCDR&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentDateWiseSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent TimeWise Summary")
        {
            // Only this report and Date Wise Summary also pass the Duration selection.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentTimeWiseSummary&Duration=" + Duration.SelectedValue + "&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Campaign Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=CampaignDateWiseSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Campaign Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=CampaignSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Campaign Wise Agent Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=CampaignWiseAgentSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Date Wise Summary")
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=DateWiseSummary&Duration=" + Duration.SelectedValue + "&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                 + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else if (rbReportType.SelectedValue == "Agent Login/Logout Summary")
        {
            // A complete SELECT is written to query, Session and the label at once. query2 is
            // appended after the parenthesised state test, which its leading " AND" allows.
            Session["searchQuery"] = lblMessage.Text = query = "SELECT Agent_Name,State,Convert(Varchar,Log_date,103)+ ' ' +Convert(Varchar,Log_date,108) Log_Date FROM AMS_Log WHERE (State = 'Login' OR State = 'Logout') " + query2 + " ORDER BY Log_Date ";

            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=AgentLoginLogoutSummary&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }
        else
        {
            // True when any process has Hide_Phone_No set: among the selected processes, or among
            // all processes when none was selected.
            bool Hide_Phone_No = Convert.ToBoolean(FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN EXISTS(SELECT 1 FROM Process WHERE Hide_Phone_No = 'True'" + (process != "" ? " AND " + process.Replace("Ams_Log.Pid", "Process.Pid") : "") + ") THEN 'True' ELSE 'False' END"));
            string column="";

            if(Hide_Phone_No)
            {
                // Masks each number to seven asterisks plus its last three characters, so
                // 9876543210 shows as *******210.
                column= "'*******'+RIGHT(AMS_LOG.Caller_Id,3)Caller_Id,'*******'+RIGHT(Called_No,3)Called_No,";
            }
            else
            {
                column = "AMS_LOG.Caller_Id,Called_No,";
            }


            // SNo numbers rows in Log_Date order. Log_Date is shown as style 103 (dd/mm/yyyy) plus
            // style 108 (hh:mi:ss), and LogDate keeps the date part alone.
            query = "  SELECT row_number() OVER (ORDER BY Log_Date ) AS SNo,Convert(Varchar,Log_date,103)+ ' ' +Convert(Varchar,Log_date,108) Log_Date, Convert(Varchar(10),Log_date,103) as LogDate,Extention_No, Agent_Name,State,Break_Name,Process_Name,Campaign_Name," + column + "Break_Time,Duration from AMS_Log ";
            query = query + " LEFT JOIN Agent_Break_Master ON Ams_Log.Break_Id = Agent_Break_Master.Break_Id";
            query = query + " LEFT JOIN Process ON Ams_Log.pid = Process.pid";
            query = query + " LEFT JOIN Campaign_Master ON Ams_Log.Campaign_Id = Campaign_Master.Campaign_Id";
            // WHERE 1 = 1 gives query2, which always starts with " AND", a clause to attach to,
            // even when it is empty.
            query = query + " WHERE 1 = 1 " + query2;

            Session["searchQuery"] = lblMessage.Text = query;
            // ReportType is the mapped reportName, so an unmapped report type is sent as an empty
            // value.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportType=" + reportName + "&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + HttpUtility.UrlEncode(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":"
                  + FromMinut.SelectedValue + "&EndTime=" + HttpUtility.UrlEncode(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        }

        // Written after the window script is registered, whichever branch ran; the early return
        // above skips it.
        AddUserLog("AMS Report:Submitted");
    }
    #endregion

    #region "Check Report Days"
    /// <summary>
    /// Leaves Days untouched when the setting is zero, negative or not a positive number, so the
    /// caller's value, 0 here, remains.
    /// </summary>
    public void GetReportDays(ref int Days)
    {
        try
        {
            // A missing ReportDays key makes ToString throw; the catch below then sets Days to 0,
            // so no day limit is applied.
            if (FunctionClassObj.StringToInt(ConfigurationManager.AppSettings["ReportDays"].ToString()) > 0)
            {
               
                Days = FunctionClassObj.StringToInt(ConfigurationManager.AppSettings["ReportDays"].ToString());
            }
        }
        catch
        {
            Days = 0;
        }
    }
    #endregion
}
