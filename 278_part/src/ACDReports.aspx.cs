/*
 * Builds the search filters for the ACD/CDR call reports page and opens the chosen report in a new
 * browser window. Page_Load fills the process, agent, group, report type and team leader lists on
 * the first request. Picking processes rebinds campaigns, team leaders and agents, and picking a
 * team leader rebinds agents. The search click turns the filled fields into SQL condition text,
 * adds the signed-in user's campaign, extension and group limits, and stores the result in Session
 * for Report.aspx, which it opens through a registered window.open script. Two static web methods
 * feed DID autocomplete boxes, whose TextChanged handlers keep only the DID part of a picked
 * suggestion.
 */
using System;
using Microsoft.VisualBasic;
using System.IO;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Mail;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using System.Collections.Generic;

public partial class Admin_ACDReports : MyDataPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Lists are bound only on the first request, so postbacks keep the user's selections and
        // the lists rebound by the change handlers below.
        if (!IsPostBack)
        {
            // The page path is passed both with and without its extension, together with the
            // session user id and the three rights labels, which the inherited check can fill by
            // reference.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // Only processes the user holds view rights on, that are not closed and not backend,
            // are offered.
            FunctionClassObj.BindListBox(ref ddlProcess, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND IsClosed = 0 AND IsBackend = 0 AND View_Process=1 ORDER BY Process.Process_Name");
            FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM PBXGroup_Master ORDER BY Group_Name");
            FunctionClassObj.BindRadioButtonList(ref rbReportType, "SELECT Report_Name,Report_Name FROM Registered_Report_Master WHERE Report_Status = 1 AND Report_Type = 'ACD/CDR' ORDER BY Report_Type,Order_No");
            FunctionClassObj.BindDropDown(ref TL_NAME, "SELECT User_Id,User_Name FROM User_Master where IsTeamLeader=1");
            // When no report is registered, the list stays empty and nothing is preselected.
            if (rbReportType.Items.Count > 0)
            {
                rbReportType.Items[0].Selected = true;
            }
            // Both dates default to today and the end time to 23:59, so the default range runs to
            // the end of the current day.
            FromDate.Text = ToDate.Text = System.DateTime.Now.ToString("dd/MM/yyyy");
            ToHour.SelectedValue = "23";
            ToMinute.SelectedValue ="59";
        }
    }


    /// <summary>
    /// Builds one condition string of " AND ..." clauses in a fixed order and saves it to
    /// Session["GroupSearchCondition"]. Two report types also save a second condition. Then the
    /// report window is opened and the submit is logged.
    /// </summary>
    protected void imgBtnSearch_Click(object sender, ImageClickEventArgs e)
    {
        string sStartTime = string.Empty;
        string sSearchCondition = "";
        string sSearchCondition1 = string.Empty;

        // Each text filter pairs its own operator dropdown with a value. Values sit inside doubled
        // quotes (''value''), so the text only becomes valid SQL once it is placed inside another
        // quoted string. QuoteNestedValue escapes quotes in the value for that extra level.
        if (txtCalled.Text.Trim() != "")
            sSearchCondition += " AND CDR.called_no " + ddlCalled.SelectedValue + " ''" + QuoteNestedValue(txtCalled.Text.Trim()) + "''";
        if (txtToCalled.Text.Trim() != "")
            sSearchCondition += " AND CDR.called_no " + ddlToCalled.SelectedValue + " ''" + QuoteNestedValue(txtToCalled.Text.Trim()) + "''";
        if (txtExtentionNo.Text.Trim() != "")
            sSearchCondition += " AND CDR.phone_no " + ddlExtFrom.SelectedValue + " ''" + QuoteNestedValue(txtExtentionNo.Text.Trim()) + "''";
        if (txtToExtentionNo.Text.Trim() != "")
            sSearchCondition += " AND CDR.phone_no " + ddlExtTo.SelectedValue + " ''" + QuoteNestedValue(txtToExtentionNo.Text.Trim()) + "''";
        if (Did_From.Text.Trim() != "")
            sSearchCondition += " AND CDR.did_No " + ddlDidFrom.SelectedValue + " ''" + QuoteNestedValue(Did_From.Text.Trim()) + "''";
        if (Did_To.Text.Trim() != "")
            sSearchCondition += " AND CDR.did_No " + ddlDIDTo.SelectedValue + " ''" + QuoteNestedValue(Did_To.Text.Trim()) + "''";
        if (txtIVROption.Text.Trim() != "")
            sSearchCondition += " AND CDR.LastIVRDigit " + ddlIVROption.SelectedValue + " ''" + QuoteNestedValue(txtIVROption.Text.Trim()) + "''";
        if (txtIVROptionTo.Text.Trim() != "")
            sSearchCondition += " AND CDR.LastIVRDigit " + ddlIVROptionTo.SelectedValue + " ''" + QuoteNestedValue(txtIVROptionTo.Text.Trim()) + "''";
        if (txtFeedback.Text.Trim() != "")
            sSearchCondition += " AND CDR.Feedback " + ddlFeedback.SelectedValue + " ''" + QuoteNestedValue(txtFeedback.Text.Trim()) + "''";
        if (txtFeedbackTo.Text.Trim() != "")
            sSearchCondition += " AND CDR.Feedback " + ddlFeedbackTo.SelectedValue + " ''" + QuoteNestedValue(txtFeedbackTo.Text.Trim()) + "''";
        
        // rbCallEndAt index 1 keeps calls with no ACD time, index 2 keeps calls that reached ACD
        // but no agent, and index 3 keeps calls that reached an agent. Index 0 adds nothing.
        if (rbCallEndAt.SelectedIndex == 1)
            sSearchCondition += " AND acd_time IS NULL ";
        if (rbCallEndAt.SelectedIndex == 2)
            sSearchCondition += " AND agent_Time IS NULL AND acd_time IS NOT NULL ";
        if (rbCallEndAt.SelectedIndex == 3)
            sSearchCondition += " AND agent_Time IS NOT NULL ";

        string sTempCondition = "";
        // Each ticked agent other than the "--Select--" placeholder becomes an OR term. For
        // example, agents A and B give " CDR.Agent_Name = ''A'' OR  CDR.Agent_Name = ''B''", which
        // is wrapped in AND ( ... ) below.
        for (int i = 0; i < ddlAgentName.Items.Count; i++)
        {
            if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
            {
                if (sTempCondition != "")
                {
                    sTempCondition += " OR ";
                }

                sTempCondition += " CDR.Agent_Name = ''" + ddlAgentName.Items[i].Text + "''";
            }
        }

        // If a team leader is chosen but no agent is ticked, every agent in the list is used.
        // TL_NAME_SelectedIndexChanged has rebound that list to the leader's agents, so this
        // limits the search to the whole team.
        if (TL_NAME.SelectedIndex > 0)
        {
            if (sTempCondition == "")
            {
                for (int i = 0; i < ddlAgentName.Items.Count; i++)
                {
                    if (ddlAgentName.Items[i].Text != "--Select--")
                    {
                        if (sTempCondition != "")
                        {
                            sTempCondition += " OR ";
                        }

                        sTempCondition += " CDR.Agent_Name = ''" + ddlAgentName.Items[i].Text + "''";
                    }
                }
            }
        }

        if (sTempCondition != "")
        {
            sSearchCondition += " AND (" + sTempCondition + ")";
        }

        sTempCondition = "";
        // Campaign list values are ACD codes, because ddlProcess_SelectedIndexChanged binds
        // ACD_Code as the value. They are joined with commas for an IN list, for example
        // "101,102".
        for (int i = 0; i < ddlCAmpaign.Items.Count; i++)
        {
            if (ddlCAmpaign.Items[i].Selected && ddlCAmpaign.Items[i].Text != "--Select--")
            {
                if (sTempCondition != "")
                {
                    sTempCondition += ",";
                }

                sTempCondition += ddlCAmpaign.Items[i].Value;
            }
        }

        string sPID = "";

        // Ticked campaigns take priority. Only when none are ticked are the ticked processes
        // turned into their campaigns' ACD codes.
        if (sTempCondition == "")
        {
            for (int i = 0; i < ddlProcess.Items.Count; i++)
            {
                if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
                {
                    if (sPID != "")
                    {
                        sPID += ",";
                    }

                    sPID += ddlProcess.Items[i].Value;
                }
            }

            if (sPID != "")
            {
                if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
                {
                    // The Select/Aggregate pair joins the codes with commas.
                    // DefaultIfEmpty("NULL") gives "IN(NULL)" when a process has no coded
                    // campaign, and that matches no row instead of leaving the code filter out.
                    sTempCondition = FunctionClassObj.GetData("SELECT ACD_CODE FROM CAMPAIGN_MASTER WHERE Process_Id IN(" + sPID + ") AND ACD_CODE!=''").AsEnumerable().Select(row => row["ACD_CODE"].ToString()).DefaultIfEmpty("NULL").Aggregate((s1, s2) => s1 + "," + s2);
                }
                else
                {
                    // A non-admin user is also limited to the campaign ids held in
                    // Session["UserCampaignId"], which is spliced in as a ready-made comma list.
                    EnumerableRowCollection<DataRow> row = FunctionClassObj.GetData("SELECT ACD_CODE FROM CAMPAIGN_MASTER WHERE Campaign_id IN(" + Session["UserCampaignId"].ToString() + ") AND Process_Id IN(" + sPID + ") AND ACD_CODE!=''").AsEnumerable();
                    sTempCondition = row.Select(row1 => row1["ACD_CODE"].ToString()).DefaultIfEmpty("NULL").Aggregate((s1, s2) => s1 + "," + s2);

                }
            }
        }

        // A non-admin user who picked neither campaigns nor processes is still limited to the ACD
        // codes of their own campaigns. Admin gets no code filter in that case.
        if ((Convert.ToString(Session["UserName"]).ToLower() != "admin") && (sTempCondition == ""))
        {
            sTempCondition = FunctionClassObj.GetData("SELECT ACD_CODE FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ") AND ACD_CODE!=''").AsEnumerable().Select(row => row["ACD_CODE"].ToString()).DefaultIfEmpty("NULL").Aggregate((s1, s2) => s1 + "," + s2);
        }

        if (sTempCondition != "")
        {
            sSearchCondition += sSearchCondition += " AND CDR.ACD_Code IN(" + sTempCondition + ")";
        }

        // The date text goes through ConvertMdy and is joined with the chosen hour and minute. For
        // example, ToHour 23 and ToMinute 59 end the value with " 23:59". The comparison operator
        // comes from ddlfromCompare or ddlToCompare.
        if (FromDate.Text.Trim() != "")
            sSearchCondition += " AND start_Time " + ddlfromCompare.SelectedValue + "''" + QuoteNestedValue(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "''";
        if (ToDate.Text.Trim() != "")
            sSearchCondition += " AND start_Time " + ddlToCompare.SelectedValue + "''" + QuoteNestedValue(FunctionClassObj.ConvertMdy(ToDate.Text.Trim())) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "''";

        // Duration bounds go through StringToInt, so they are written as bare numbers without
        // quotes.
        if (txtMinDuration.Text.Trim() != "")
            sSearchCondition = sSearchCondition + " AND durn >= " + FunctionClassObj.StringToInt(txtMinDuration.Text.Trim());
        if (txtMaxDuration.Text.Trim() != "")
            sSearchCondition = sSearchCondition + " AND durn <= " + FunctionClassObj.StringToInt(txtMaxDuration.Text.Trim());

        if (txtTrunkFrom.Text.Trim() != "")
            sSearchCondition += " AND trunk_no " + ddlTrunkFrom.SelectedValue + "''" + QuoteNestedValue(txtTrunkFrom.Text.Trim()) + "''";
        if (txtTrunkTo.Text.Trim() != "")
            sSearchCondition += " AND trunk_no " + ddlTrunkTo.SelectedValue + "''" + QuoteNestedValue(txtTrunkTo.Text.Trim()) + "''";

        // Style 108 turns start_time into hh:mi:ss text, so this is a time-of-day window applied
        // on every day of the range. The comparison is textual and orders correctly only with
        // two-digit hour and minute values, for example "09:30:00". It is added when either the
        // hour or the minute dropdown is off its first entry.
        if (ddlFromHour.SelectedIndex > 0 || (ddlFromMinute.SelectedIndex > 0))
            sSearchCondition += " AND Convert(varchar,start_time,108) >=''" + ddlFromHour.SelectedValue + ":" + ddlFromMinute.SelectedValue + ":00''";

        if (ddlToHour.SelectedIndex > 0 || ddlToMinute.SelectedIndex > 0)
            sSearchCondition += " AND Convert(varchar,start_time,108) <=''" + ddlToHour.SelectedValue + ":" + ddlToMinute.SelectedValue + ":00''";

        if (rbCallEndAt.SelectedIndex == 1)
            sSearchCondition += " AND acd_time IS NULL";
        if (rbCallEndAt.SelectedIndex == 2)
            sSearchCondition += " AND acd_time IS NOT NULL AND agent_time IS NULL";
        if (rbCallEndAt.SelectedIndex == 3)
            sSearchCondition += " AND agent_time IS NOT NULL";

        // Group reports also keep calls marked ACD alongside In or Out. The other reports keep
        // only the chosen direction, and a disabled rbCallType adds nothing.
        if (rbReportType.SelectedValue == "Group Abandon" || rbReportType.SelectedValue == "Group Answered" || rbReportType.SelectedValue == "Group Performance" || rbReportType.SelectedValue == "Group Performance Combined" || rbReportType.SelectedValue == "Service Response Performance" || rbReportType.SelectedValue == "Average Response Speed" || rbReportType.SelectedValue == "Group Queue")
        {
            if (rbCallType.SelectedIndex == 1 && rbCallType.Enabled)
                sSearchCondition += " AND (CDR.out_in = ''In'' OR CDR.out_in = ''ACD'') ";
            if (rbCallType.SelectedIndex == 2 && rbCallType.Enabled)
                sSearchCondition += " AND (CDR.out_in = ''Out'' OR CDR.out_in = ''ACD'')";
        }
        else
        {
            if (rbCallType.SelectedIndex == 1 && rbCallType.Enabled)
                sSearchCondition += " AND (CDR.out_in = ''In'') ";
            if (rbCallType.SelectedIndex == 2 && rbCallType.Enabled)
                sSearchCondition += " AND (CDR.out_in = ''Out'')";
        }

        // rbCallType1 index 1 drops calls whose Call_Type is -1, and index 2 keeps only those
        // calls.
        if (rbCallType1.SelectedIndex == 1 && rbCallType1.Enabled)
            sSearchCondition += " AND Call_Type <> -1";

        if (Disconnected_by.SelectedIndex > 0 && Disconnected_by.Enabled)
            sSearchCondition += " AND Reason LIKE ''" + Disconnected_by.SelectedValue + "'' ";

        if (rbCallType1.SelectedIndex == 2 && rbCallType1.Enabled)
            sSearchCondition += " AND Call_Type = -1";

        // A non-admin user's own User_Master row limits the search. It needs that row to exist,
        // because Rows[0] is read directly.
        if (Convert.ToString(Session["UserName"]) != "admin")
        {
            dtTemp = FunctionClassObj.GetData("SELECT Group_Id,Extention_From,Extention_To FROM User_Master WHERE User_Name = '" + Convert.ToString(Session["UserName"]) + "'");

            // When both extension bounds are set they form a range. When only one is set, it has
            // to match exactly.
            if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()) && !string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                sSearchCondition += " AND CDR.Phone_No >= ''" + dtTemp.Rows[0]["Extention_From"].ToString() + "'' AND CDR.Phone_No <= ''" + dtTemp.Rows[0]["Extention_To"].ToString() + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()))
            {
                sSearchCondition += " AND CDR.Phone_No = ''" + dtTemp.Rows[0]["Extention_From"].ToString() + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                sSearchCondition += " AND CDR.Phone_No = ''" + dtTemp.Rows[0]["Extention_To"].ToString() + "''";
            }

            // A positive Group_Id limits results to calls whose extension or DID belongs to that
            // group.
            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["Group_Id"].ToString()) > 0)
            {
                sSearchCondition += " AND (Admin_Extention_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " OR DID_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " )";
            }
        }

        if (Group_Id.SelectedIndex > 0)
        {
            sSearchCondition += " AND (Admin_Extention_Master.Group_Id = " + Group_Id.SelectedValue + " OR DID_Master.Group_Id = " + Group_Id.SelectedValue + " )";
        }

        // days stays 0 unless the ReportDays setting is positive. A positive value caps how far
        // back the report reaches; for example, 30 adds "start_Time >=GETDATE()-30", and SQL
        // Server reads the integer as days.
        int days = 0;
        GetReportDays(ref days);

        if (days > 0)
            sSearchCondition = sSearchCondition + " AND start_Time >=GETDATE()-" + days;

        // Session["GroupSearchCondition"] is written before the branches below, so the condition
        // is already saved when the Type 2 branch clears sSearchCondition.
        Session["GroupSearchCondition"] = sSearchCondition;

        // The DID email report stores a separate DID-only condition. It uses single-level quotes
        // and ordinary '' escaping, and it stops with a message when the From DID is blank.
        if (rbReportType.SelectedValue == "Date Wise CDR DID Email")
        {
            sSearchCondition1 = "";
            if (string.IsNullOrEmpty(Did_From.Text.Replace("'", "").Trim()))
            {
                lblMessage.Text = "DID number required for email report";
                lblMessage.Visible = true;
                return;
            }
            if (Did_From.Text.Trim() != "")
                sSearchCondition1 += " AND DID_No " + ddlDidFrom.SelectedValue + " '" + Did_From.Text.Trim().Replace("'", "''") + "'";
            if (Did_To.Text.Trim() != "")
                sSearchCondition1 += " AND DID_No " + ddlDIDTo.SelectedValue + " '" + Did_To.Text.Trim().Replace("'", "''") + "'";
            Session["sDIDCondition"] = sSearchCondition1;
        }

        lblMessage.Text = sSearchCondition;

        // The Type 2 performance report takes a fresh condition built against AMS_Log, using
        // Log_Date instead of start_Time. Only agents, campaigns, the date range and the
        // time-of-day window apply to it, and it is saved as AMSSearchCondition.
        if (rbReportType.SelectedValue == "Datewise Performance Report Type 2")
        {
            sTempCondition = "";
            sSearchCondition = "";
            for (int i = 0; i < ddlAgentName.Items.Count; i++)
            {
                if (ddlAgentName.Items[i].Selected && ddlAgentName.Items[i].Text != "--Select--")
                {
                    if (sTempCondition != "")
                    {
                        sTempCondition += " OR ";
                    }

                    sTempCondition += " AMS_Log.Agent_Name = ''" + ddlAgentName.Items[i].Text + "''";
                }
            }

            if (sTempCondition != "")
            {
                sSearchCondition += " AND (" + sTempCondition + ")";
            }

            sTempCondition = "";
            for (int i = 0; i < ddlCAmpaign.Items.Count; i++)
            {
                if (ddlCAmpaign.Items[i].Selected && ddlCAmpaign.Items[i].Text != "--Select--")
                {
                    if (sTempCondition != "")
                    {
                        sTempCondition += ",";
                    }

                    sTempCondition += ddlCAmpaign.Items[i].Value;
                }
            }

            if (sTempCondition != "")
            {
                sSearchCondition += sSearchCondition += " AND Campaign_Master.ACD_Code IN(" + sTempCondition + ")";
            }

            if (FromDate.Text.Trim() != "")
                sSearchCondition += " AND Log_Date " + ddlfromCompare.SelectedValue + "''" + QuoteNestedValue(FunctionClassObj.ConvertMdy(FromDate.Text.Trim())) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "''";
            if (ToDate.Text.Trim() != "")
                sSearchCondition += " AND Log_Date " + ddlToCompare.SelectedValue + "''" + QuoteNestedValue(FunctionClassObj.ConvertMdy(ToDate.Text.Trim())) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "''";

            if (ddlFromHour.SelectedIndex > 0 || (ddlFromMinute.SelectedIndex > 0))
                sSearchCondition += " AND Convert(varchar,Log_Date,108) >=''" + ddlFromHour.SelectedValue + ":" + ddlFromMinute.SelectedValue + ":00''";

            if (ddlToHour.SelectedIndex > 0 || ddlToMinute.SelectedIndex > 0)
                sSearchCondition += " AND Convert(varchar,Log_Date,108) <=''" + ddlToHour.SelectedValue + ":" + ddlToMinute.SelectedValue + ":00''";

            Session["AMSSearchCondition"] = sSearchCondition;
        }

        // For group reports the rbTimeWise value is appended to the report name. The output
        // choice, the start and end text as entered, and the Duration are passed in the query
        // string.
        if (rbReportType.SelectedValue == "Group Abandon" || rbReportType.SelectedValue == "Group Answered" || rbReportType.SelectedValue == "Group Performance" || rbReportType.SelectedValue == "Group Performance Combined" || rbReportType.SelectedValue == "Service Response Performance" || rbReportType.SelectedValue == "Average Response Speed" || rbReportType.SelectedValue == "Group Queue")
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportName=" + rbReportType.SelectedValue + rbTimeWise.SelectedValue + "&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + FromDate.Text.Trim() + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + ToDate.Text.Trim() + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "&Duration=" + Duration.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        else
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('Report.aspx?ReportName=" + rbReportType.SelectedValue + "&ReportTo=" + ReportTo.SelectedValue + "&StartTime=" + FromDate.Text.Trim() + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "&EndTime=" + ToDate.Text.Trim() + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "&Duration=" + Duration.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);

        AddUserLog("CDR Report:Submitted");
    }

    /// <summary>
    /// Turns each single quote into four. The quadrupled quote collapses to two inside the outer
    /// quoted string and to one in the final SQL. For example, O'Neil becomes O''''Neil. A null
    /// value becomes an empty string.
    /// </summary>
    private static string QuoteNestedValue(string value)
    {
        return (value ?? string.Empty).Replace("'", "''''");
    }

    /// <summary>
    /// Writes Days only for a positive ReportDays setting. When the setting is missing, ToString on
    /// null throws and the catch sets 0. Callers should start Days at 0.
    /// </summary>
    public void GetReportDays(ref int Days)
    {
        try
        {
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

    /// <summary>
    /// sPID starts as "0" so the IN list is never empty. For example, processes 3 and 7 give
    /// "0,3,7", and with nothing ticked "IN (0)" is used.
    /// </summary>
    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {

        string sPID = "0";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected && ddlProcess.Items[i].Text != "--Select--")
            {
                sPID += "," + ddlProcess.Items[i].Value;
            }
        }
        if (Convert.ToString(Session["UserName"]) == "admin")
        {

            // Admin sees every active campaign of the ticked processes. Other users see only
            // campaigns they hold view rights on.
            FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT ACD_Code,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + sPID + ") ORDER BY Campaign_Name");
        }
        else
        {
            FunctionClassObj.BindListBox(ref ddlCAmpaign, "SELECT ACD_Code,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + sPID + ") ORDER BY Campaign_Name");
            // The ViewState flag makes the second ReportTo option be removed at most once, so
            // later process changes don't remove a further item. Removal happens when the scalar
            // read from PROCESS for these processes is 0.
            if (ViewState["ReportToItemRemoved"] == null && FunctionClassObj.ExecuteScalar("SELECT Call_Log_Report_Only_Excel FROM PROCESS WHERE PID IN(" + sPID + ")") == 0)
            {
                ReportTo.Items.RemoveAt(1);
                ViewState["ReportToItemRemoved"] = true;
            }
        }
        // Team leaders and agents are rebound to the ticked processes, so any earlier team leader
        // or agent choice is replaced.
        FunctionClassObj.BindDropDown(ref TL_NAME, "SELECT UM.User_Id,User_Name FROM User_Master UM JOIN Process_Rights PR ON UM.User_Id=PR.User_Id where IsTeamLeader=1 AND Process_Id IN(" + sPID + ")");
        FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PID IN (" + sPID + ")ORDER BY Agent_Name");
    }

    protected void rbReportType_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Duration is enabled for any rbTimeWise choice except the first.
    /// </summary>
    protected void rbTimeWise_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (rbTimeWise.SelectedIndex != 0)
        {
            Duration.Enabled = true;
            return;
        }
        Duration.Enabled = false;
    }

    /// <summary>
    /// Autocomplete source that returns up to ten "Campaign - DID" strings for campaigns that have
    /// a DID. Under four characters, the prefix must match the start of the campaign name. From
    /// four characters on, it may match anywhere in the name. The DID has to equal the text,
    /// because its LIKE has no wildcard.
    /// </summary>
    [WebMethod]
    [ScriptMethod]
    public static string[] GetCompletionList(string prefixText, int count, string contextKey)
    {
        FunciotnClass dal = new FunciotnClass();
        MyDataPage myClass = new MyDataPage();

        DataTable dt;
        prefixText = prefixText.Replace("'", "''");
        if (prefixText.Length < 4)
        {
            dt = dal.GetData("SELECT TOP 10 Campaign_Name + ' - ' + DID_No FROM Campaign_Master WHERE DID_No IS NOT NULL AND DID_No <> '' AND (Campaign_Name LIKE '" + prefixText + "%' OR DID_No LIKE '" + prefixText + "') ORDER BY DID_No");
        }
        else
        {
            dt = dal.GetData("SELECT TOP 10 Campaign_Name + ' - ' + DID_No FROM Campaign_Master WHERE DID_No IS NOT NULL AND DID_No <> '' AND (Campaign_Name LIKE '%" + prefixText + "%' OR DID_No LIKE '" + prefixText + "') ORDER BY DID_No");
        }

        // Only the first column, the joined "name - DID" text, is copied into the result array, in
        // DID order.
        String[] txtData = new String[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            txtData.SetValue(dt.Rows[i][0].ToString(), i);
        }
        return txtData;
    }

    /// <summary>
    /// A picked suggestion reads "Campaign - DID". The text after the first hyphen is kept, so
    /// "Sales - 4000" becomes "4000". Text without a hyphen is left as typed.
    /// </summary>
    protected void Did_From_TextChanged(object sender, EventArgs e)
    {
        if (Did_From.Text.Contains("-"))
        {
            string[] split = Did_From.Text.Split('-');
            if (split.Length > 0)
                Did_From.Text = split[1].Trim();
        }
    }

    /// <summary>
    /// Runs the same lookup as GetCompletionList with the same prefix rules and returns the same
    /// suggestions.
    /// </summary>
    [WebMethod]
    [ScriptMethod]
    public static string[] GetCompletionList1(string prefixText, int count, string contextKey)
    {
        FunciotnClass dal = new FunciotnClass();
        MyDataPage myClass = new MyDataPage();

        DataTable dt;
        prefixText = prefixText.Replace("'", "''");
        if (prefixText.Length < 4)
        {
            dt = dal.GetData("SELECT TOP 10 Campaign_Name + ' - ' + DID_No FROM Campaign_Master WHERE DID_No IS NOT NULL AND DID_No <> '' AND (Campaign_Name LIKE '" + prefixText + "%' OR DID_No LIKE '" + prefixText + "') ORDER BY DID_No");
        }
        else
        {
            dt = dal.GetData("SELECT TOP 10 Campaign_Name + ' - ' + DID_No FROM Campaign_Master WHERE DID_No IS NOT NULL AND DID_No <> '' AND (Campaign_Name LIKE '%" + prefixText + "%' OR DID_No LIKE '" + prefixText + "') ORDER BY DID_No");
        }

        String[] txtData = new String[dt.Rows.Count];
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            txtData.SetValue(dt.Rows[i][0].ToString(), i);
        }
        return txtData;
    } 

    /// <summary>
    /// Strips a picked "Campaign - DID" suggestion down to the DID in the same way as
    /// Did_From_TextChanged.
    /// </summary>
    protected void Did_To_TextChanged(object sender, EventArgs e)
    {
        if (Did_To.Text.Contains("-"))
        {
            string[] split = Did_To.Text.Split('-');
            if (split.Length > 0)
                Did_To.Text = split[1].Trim();
        }
    }
    /// <summary>
    /// Rebinds the agent list to the chosen team leader's active agents. StringToInt keeps the id
    /// numeric, and the search then uses all of these agents when none is ticked.
    /// </summary>
    protected void TL_NAME_SelectedIndexChanged(object sender, EventArgs e)
    {
        FunctionClassObj.BindListBox(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND Team_Leader_Id=" + FunctionClassObj.StringToInt(TL_NAME.SelectedValue) + " ORDER BY Agent_Name");
    }

}
