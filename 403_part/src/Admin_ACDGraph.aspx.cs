/*
 * Builds a filter for a call-detail (CDR) graph report from the page's search controls, then opens
 * the report in a pop-up window. Page_Load fills the process, agent and ACD status list boxes on
 * first load. ddlProcess_SelectedIndexChanged rebinds the campaign and agent lists for the chosen
 * processes. imgBtnSearch_Click turns the inputs and the user's rights into a SQL condition string
 * and a list of status values, and stores both in session. It then registers script that opens
 * either the graph report page or the Excel page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
public partial class Admin_ACDGraph : MyDataPage
{
    /// <summary>
    /// Typed access to the running application object, cast from the request context.
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// Typed access to the current user's profile, cast from the request context.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }



    #region "PageLoad Event"
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps the user's selections and typed dates across
        // postbacks.
        if (IsPostBack == false)
        {
            #region "Bind Process List Box"
            // Lists only the processes the session user may view that are open and not backend;
            // the value is Pid and the text is Process_Name.
            FunctionClassObj.BindListBox(ref (ddlProcess), "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND IsClosed = 0 AND IsBackend = 0 AND View_Process=1 ORDER BY Process.Process_Name");
            #endregion

            #region "Bind Agent List Box"
            FunctionClassObj.BindListBox(ref (ddlAgentName), "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' ORDER BY Agent_Name");
            #endregion

            #region "Bind Acd Status List Box"
            FunctionClassObj.BindListBox(ref (Acd_Status), "SELECT Value_Name,Display_Name FROM CDR_State_Master ORDER BY Display_Name");
            #endregion

            // Both date boxes default to today in dd/MM/yyyy, which ConvertMdy later turns into
            // the form used in the start_Time comparison.
            FromDate.Text = ToDate.Text = DateTime.Now.ToString("dd/MM/yyyy");

            // With the end time at 23:59, the default range covers the whole of today.
            ToHour.SelectedValue = "23";
            ToMinute.SelectedValue = "59";
        }

    }
    #endregion

    #region "Imagebutton Search Click Event"
    protected void imgBtnSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        // Each filter appends " AND ...", so the string either stays empty or starts with AND.
        // Literals are written with doubled single quotes, the escaped form of a quote inside a
        // T-SQL string literal.
        string sWhere = string.Empty;
        // The comparison operator comes verbatim from the paired dropdown. Quotes are stripped
        // from the typed value so it cannot end the doubled-quote literal.
        if (txtCalled.Text.Trim() != "")
            sWhere = sWhere + " AND CDR.called_no " + ddlCalled.SelectedValue + " ''" + txtCalled.Text.Trim().Replace("'", "") + "''";

        if (txtToCalled.Text.Trim() != "")
            sWhere = sWhere + " AND CDR.called_no " + ddlToCalled.SelectedValue + " ''" + txtToCalled.Text.Trim().Replace("'", "") + "''";

        if (txtExtentionNo.Text.Trim() != "")
            sWhere = sWhere + " AND CDR.phone_no " + ddlExtFrom.SelectedValue + " ''" + txtExtentionNo.Text.Trim().Replace("'", "") + "''";

        if (txtToExtentionNo.Text.Trim() != "")
            sWhere = sWhere + " AND CDR.phone_no " + ddlExtTo.SelectedValue + " ''" + txtToExtentionNo.Text.Trim().Replace("'", "") + "''";

        if (Did_From.Text.Trim() != "")
            sWhere = sWhere + " AND CDR.did_No " + ddlDidFrom.SelectedValue + " ''" + Did_From.Text.Trim().Replace("'", "") + "''";

        if (Did_To.Text.Trim() != "")
            sWhere = sWhere + " AND CDR.did_No " + ddlDIDTo.SelectedValue + " ''" + Did_To.Text.Trim().Replace("'", "") + "''";

        if (txtIVROption.Text.Trim() != "")
            sWhere = sWhere + " AND CDR.LastIVRDigit " + ddlIVROption.SelectedValue + " ''" + txtIVROption.Text.Trim().Replace("'", "") + "''";

        if (txtIVROptionTo.Text.Trim() != "")
            sWhere = sWhere + " AND CDR.LastIVRDigit " + ddlIVROptionTo.SelectedValue + " ''" + txtIVROptionTo.Text.Trim().Replace("'", "") + "''";

        if (rbCallEndAt.SelectedIndex == 1)
            sWhere = sWhere + " AND acd_time IS NULL ";
        if (rbCallEndAt.SelectedIndex == 2)
            sWhere = sWhere + " AND agent_Time IS NULL AND acd_time IS NOT NULL ";
        if (rbCallEndAt.SelectedIndex == 3)
            sWhere = sWhere + " AND agent_Time IS NOT NULL ";


        #region "Agent Filter"
        string WhereAgent = "";
        // Selected agent names, skipping the "--Select--" placeholder, become an OR chain, e.g.
        // two picks give "CDR.Agent_Name = ''A'' OR CDR.Agent_Name = ''B''".
        for (int i = 0; i < ddlAgentName.Items.Count; i++)
        {
            if (ddlAgentName.Items[i].Selected == true && ddlAgentName.Items[i].Text != "--Select--")
            {
                if (WhereAgent != "")
                    WhereAgent = WhereAgent + " OR ";
                WhereAgent = WhereAgent + " CDR.Agent_Name = ''" + ddlAgentName.Items[i].Text + "''";
            }
        }
        if (WhereAgent != "")
            sWhere = sWhere + " AND (" + WhereAgent + ")";
        #endregion

        #region "Campaign Filter"
        // Campaign list values are ACD codes, as bound in ddlProcess_SelectedIndexChanged. They
        // are joined with commas and no quotes for an IN list.
        string WhereCAmpaign = "";

        for (int i = 0; i < ddlCAmpaign.Items.Count; i++)
        {
            if (ddlCAmpaign.Items[i].Selected == true && ddlCAmpaign.Items[i].Text != "--Select--")
            {
                if (WhereCAmpaign != "")
                    WhereCAmpaign = WhereCAmpaign + ",";
                WhereCAmpaign = WhereCAmpaign + ddlCAmpaign.Items[i].Value + "";
            }
        }

        #endregion

        #region "Process Filter"
        string WhereProcess = "";
        // Processes narrow the search only when no campaign is picked; then they are mapped to
        // their campaigns' ACD codes.
        if (WhereCAmpaign == "")
        {
            for (int i = 0; i < ddlProcess.Items.Count; i++)
            {
                if (ddlProcess.Items[i].Selected == true && ddlProcess.Items[i].Text != "--Select--")
                {
                    if (WhereProcess != "")
                        WhereProcess = WhereProcess + ",";
                    WhereProcess = WhereProcess + ddlProcess.Items[i].Value + "";
                }
            }
            if (WhereProcess != "")
                if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
                    WhereCAmpaign = FunctionClassObj.GetData("SELECT ACD_CODE FROM CAMPAIGN_MASTER WHERE Process_Id IN(" + WhereProcess + ") AND ACD_CODE!=''").AsEnumerable().Select(row => row["ACD_CODE"].ToString()).DefaultIfEmpty("NULL").Aggregate((s1, s2) => s1 + "," + s2);
                else
                {
                    // Non-admin users only get ACD codes from campaigns in their session campaign
                    // list that also belong to the chosen processes.
                    EnumerableRowCollection<DataRow> drList = FunctionClassObj.GetData("SELECT ACD_CODE FROM CAMPAIGN_MASTER WHERE Campaign_id IN(" + Session["UserCampaignId"].ToString() + ") AND Process_Id IN(" + WhereProcess + ") AND ACD_CODE!=''").AsEnumerable();
                    WhereCAmpaign = drList.Select(row => row["ACD_CODE"].ToString()).DefaultIfEmpty("NULL").Aggregate((s1, s2) => s1 + "," + s2);
                }
            // A selected process always leaves WhereCAmpaign non-empty, because of the "NULL"
            // default, so this branch runs only when neither a campaign nor a process was chosen.
            // It limits a non-admin user to their own campaigns.
            if (Convert.ToString(Session["UserName"]).ToLower() != "admin")
                if (WhereCAmpaign == "")
                    WhereCAmpaign = FunctionClassObj.GetData("SELECT ACD_CODE FROM CAMPAIGN_MASTER WHERE Campaign_Id IN(" + Session["UserCampaignId"].ToString() + ") AND ACD_CODE!=''").AsEnumerable().Select(row => row["ACD_CODE"].ToString()).DefaultIfEmpty("NULL").Aggregate((s1, s2) => s1 + "," + s2);
        }
        if (WhereCAmpaign != "")
            sWhere = sWhere + (sWhere = sWhere + " AND CDR.ACD_Code IN(" + WhereCAmpaign + ")");
        #endregion


        // The date, hour and minute are put together as one datetime literal. The operator comes
        // from ddlfromCompare.
        if (FromDate.Text.Trim() != "")
            sWhere = sWhere + " AND start_Time " + ddlfromCompare.SelectedValue + "''" + FunctionClassObj.ConvertMdy(FromDate.Text.Trim()) + " " + FromHour.SelectedValue + ":" + FromMinut.SelectedValue + "''";

        if (ToDate.Text.Trim() != "")
            sWhere = sWhere + " AND start_Time " + ddlToCompare.SelectedValue + "''" + FunctionClassObj.ConvertMdy(ToDate.Text.Trim()) + " " + ToHour.SelectedValue + ":" + ToMinute.SelectedValue + "''";

        // StringToInt makes the duration a number, so it is appended without quotes.
        if (txtMinDuration.Text.Trim() != "")
            sWhere = sWhere + " AND durn >= " + FunctionClassObj.StringToInt(txtMinDuration.Text.Trim());

        if (txtMaxDuration.Text.Trim() != "")
            sWhere = sWhere + " AND durn <= " + FunctionClassObj.StringToInt(txtMaxDuration.Text.Trim());

        if (txtTrunkFrom.Text.Trim() != "")
            sWhere = sWhere + " AND trunk_no " + ddlTrunkFrom.SelectedValue + "''" + txtTrunkFrom.Text.Trim().Replace("'", "") + "''";

        if (txtTrunkTo.Text.Trim() != "")
            sWhere = sWhere + " AND trunk_no " + ddlTrunkTo.SelectedValue + "''" + txtTrunkTo.Text.Trim().Replace("'", "") + "''";

        // Style 108 formats start_time as hh:mi:ss, so the time of day is compared as text, e.g.
        // ''09:30:00''. If only one of the two dropdowns moves off its first item, the other still
        // adds its first item's value.
        if (ddlFromHour.SelectedIndex > 0 || ddlFromMinute.SelectedIndex > 0)
            sWhere = sWhere + " AND Convert(varchar,start_time,108) >=''" + ddlFromHour.SelectedValue + ":" + ddlFromMinute.SelectedValue + ":00''";

        if (ddlToHour.SelectedIndex > 0 || ddlToMinute.SelectedIndex > 0)
            sWhere = sWhere + " AND Convert(varchar,start_time,108) <=''" + ddlToHour.SelectedValue + ":" + ddlToMinute.SelectedValue + ":00''";

        if (rbCallEndAt.SelectedIndex == 1)
            sWhere = sWhere + " AND acd_time IS NULL";

        if (rbCallEndAt.SelectedIndex == 2)
            sWhere = sWhere + " AND acd_time IS NOT NULL AND agent_time IS NULL";

        if (rbCallEndAt.SelectedIndex == 3)
            sWhere = sWhere + " AND agent_time IS NOT NULL";

        // Call direction filters apply only while the control is enabled; index 0 adds nothing.
        if (rbCallType.SelectedIndex == 1 && rbCallType.Enabled)
            sWhere = sWhere + " AND out_in = ''In''";

        if (rbCallType.SelectedIndex == 2 && rbCallType.Enabled)
            sWhere = sWhere + " AND out_in = ''Out''";

        if (rbCallType1.SelectedIndex == 1 && rbCallType1.Enabled)
            sWhere = sWhere + " AND Call_Type <> -1";

        // Reason is matched with LIKE against the selected value, so any wildcards in that value
        // take effect.
        if (Disconnected_by.SelectedIndex > 0 && Disconnected_by.Enabled)
            sWhere = sWhere + " AND Reason" + " LIKE ''" + Disconnected_by.SelectedValue + "'' ";

        if (rbCallType1.SelectedIndex == 2 && rbCallType1.Enabled)
            sWhere = sWhere + " AND Call_Type = -1";

        // Users other than "admin" are limited to their extension range and group from
        // User_Master. The code reads the first row, so such a user's row must exist.
        if (Convert.ToString(Session["UserName"]) != "admin")
        {
            dtTemp = FunctionClassObj.GetData("SELECT Group_Id,Extention_From,Extention_To FROM User_Master WHERE User_Name = '" + Convert.ToString(Session["UserName"]).Replace("'", "''") + "'");
            // If both bounds are set, the condition is a range; if only one is set, it becomes an
            // exact match on Phone_No.
            if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()) && !string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                sWhere = sWhere + " AND CDR.Phone_No >= ''" + dtTemp.Rows[0]["Extention_From"].ToString() + "'' AND CDR.Phone_No <= ''" + dtTemp.Rows[0]["Extention_To"].ToString() + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_From"].ToString()))
            {
                sWhere = sWhere + " AND CDR.Phone_No = ''" + dtTemp.Rows[0]["Extention_From"].ToString() + "''";
            }
            else if (!string.IsNullOrEmpty(dtTemp.Rows[0]["Extention_To"].ToString()))
            {
                sWhere = sWhere + " AND CDR.Phone_No = ''" + dtTemp.Rows[0]["Extention_To"].ToString() + "''";
            }
            // The group condition names Admin_Extention_Master and DID_Master columns, so it only
            // works in a query that joins those tables.
            if (FunctionClassObj.StringToInt(dtTemp.Rows[0]["Group_Id"].ToString()) > 0)
                sWhere = sWhere + " AND (Admin_Extention_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " OR DID_Master.Group_Id = " + dtTemp.Rows[0]["Group_Id"].ToString() + " )";
        }
        // The pop-up URL below carries only the report type, so the built condition is passed on
        // through session state under this key.
        Session["ACDGRaphCondition"] = sWhere;


        // Report type 13 needs a DID. It stores a separate DID-only condition that uses single
        // quotes, not doubled ones, and stops before any window is opened if no DID was entered.
        if (rbReportType.SelectedIndex == 13)
        {
            string sCondition = "";
            if (string.IsNullOrEmpty(Did_From.Text.Replace("'", "").Trim()))
            {
                lblMessage.Text = "DID number required for email report";
                lblMessage.Visible = true;
                return;
            }
            if (Did_From.Text.Trim() != "")
                sCondition = sCondition + " AND DID_No " + ddlDidFrom.SelectedValue + " '" + Did_From.Text.Trim().Replace("'", "") + "'";

            if (Did_To.Text.Trim() != "")
                sCondition = sCondition + " AND DID_No " + ddlDIDTo.SelectedValue + " '" + Did_To.Text.Trim().Replace("'", "") + "'";

            Session["sDIDCondition"] = sCondition;
        }

        string sField1 = "";
        // Selected ACD status values, skipping the placeholder, are joined with commas, e.g.
        // values v1 and v2 give "v1,v2". Nothing selected leaves an empty string.
        for (int i = 0; i < Acd_Status.Items.Count; i++)
        {
            if (Acd_Status.Items[i].Selected == true && Acd_Status.Items[i].Text != "--Select--")
            {
                if (sField1 == "")
                    sField1 = sField1 + Acd_Status.Items[i].Value;
                else
                    sField1 = sField1 + "," + Acd_Status.Items[i].Value;

            }
        }
        Session["SelectACDFields"] = sField1;
        // Shows the raw condition text on the page.
        lblMessage.Text = sWhere;
        // The first export option opens the graph report page, and any other option opens the
        // Excel page. The registered script runs window.open when the postback response loads.
        if (rbReportType2.SelectedIndex == 0)
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('ACDGraphReport.aspx?ReportType=" + rbReportType.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
        else
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('ExcelAutomationPage.aspx?ReportType=" + rbReportType.SelectedValue + "','Report','channelmode=yes,resizable=yes,titlebar=no,scrollbars=yes')", true);
    }
    #endregion

    protected void ddlProcess_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Starting with "0" keeps the IN list valid when nothing is selected. Selecting processes
        // 3 and 7 gives "0,3,7".
        string strProcess = "0";
        for (int i = 0; i < ddlProcess.Items.Count; i++)
        {
            if (ddlProcess.Items[i].Selected == true && ddlProcess.Items[i].Text != "--Select--")
                strProcess = strProcess + "," + ddlProcess.Items[i].Value;
        }

        #region "Bind Campaign List Box"
        // Admins see every active campaign of the chosen processes. Other users see only the
        // campaigns they have view rights to in CAMPAIGN_RIGHTS.
        if (Convert.ToString(Session["UserName"]) == "admin")
            FunctionClassObj.BindListBox(ref (ddlCAmpaign), "SELECT ACD_Code,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + strProcess + ") ORDER BY Campaign_Name");
        else
            FunctionClassObj.BindListBox(ref (ddlCAmpaign), "SELECT ACD_Code,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + strProcess + ") ORDER BY Campaign_Name");
        #endregion

        // The agent list is limited to enabled agents of the chosen processes. This replaces the
        // unfiltered list bound in Page_Load.
        FunctionClassObj.BindListBox(ref (ddlAgentName), "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Disable ='False' AND PID IN (" + strProcess + ")ORDER BY Agent_Name");
    }
}
