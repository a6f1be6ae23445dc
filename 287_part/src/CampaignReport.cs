/*
 * Builds a hangup-cause and disposition summary for the campaigns of one process, and lets the
 * user send chosen groups of records back into dialing or mark them. Choosing a process fills the
 * campaign, branch, disposition and agent lists; choosing campaigns fills the file list, and
 * choosing dispositions fills the sub-disposition list. Submitting turns the form into a SQL
 * filter fragment kept in session with the process id and names, and DisplayData reads those
 * session values to run up to four grouped count queries, each bound to its own grid with a Total
 * row added. The action buttons build an UPDATE on the per-process Campaign_{pid}_Mapping table
 * from that same session filter plus the grid rows the user checked, run it, log it and redisplay.
 * ExportData writes a grid out as a download or a PDF file.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;

using iTextSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Data.SqlClient;

public partial class CampaignReport : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Holds the result of the most recent report query; each checked report section in DisplayData
    /// overwrites it before binding its own grid.
    /// </summary>
    private DataTable dtSearch;
    /// <summary>
    /// Scratch SQL text shared by the handlers within one request; each handler assigns it before
    /// use, and btnCallAgainNotDialed_Click appends to whatever it already holds.
    /// </summary>
    private string sqlQuery = "";
    /// <summary>
    /// Rights check, process list and hidden message labels are set up only on the first request,
    /// while the page title is extended on every request, postbacks included.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Passes the current page's file name, that name without its extension, and the
            // session user id to the base-class rights check, which receives the add, edit and
            // delete labels by reference.
            this.IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // Lists only the processes the session user may view and that are not closed, ordered
            // by name, with the process id as the value.
            FunctionClassObj.BindDropDown(ref Process_Name, "SELECT Process.Pid,Process.Process_Name FROM Process_Rights JOIN Process ON Process.Pid = Process_Rights.Process_Id WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "' AND View_Process = 'True' AND IsClosed = 0 ORDER BY Process_Name");

            // The four "no record" labels stay hidden until DisplayData finds an empty result for
            // the matching section.
            lblMessageSystemDisposed.Visible = false;
            lblMessageAgentDisposed.Visible = false;
            lblMessageNotDialed.Visible = false;
            lblMessageCallBack.Visible = false;
        }
        // Appends the first company name found in Company_Setup after a space, so the title reads
        // as the page title followed by that name.
        Title = Title + " " + FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Company_Name FROM Company_Setup");
    }

    /// <summary>
    /// Refills every list that depends on the process; nothing happens while the placeholder item
    /// is selected.
    /// </summary>
    protected void ddlProcessName_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (Process_Name.SelectedValue != "--Select--")
        {
            // A user whose session name is exactly "admin" sees every active campaign of the
            // process; any other user sees only active campaigns for which CAMPAIGN_RIGHTS grants
            // View_Campaign.
            if (Convert.ToString(Session["UserName"]) == "admin")
            {
                FunctionClassObj.BindListBox(ref Campaign_Name, "SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Status ='True' AND Process_Id IN (" + Process_Name.SelectedValue + ") ORDER BY Campaign_Name");

            }
            else
            {
                FunctionClassObj.BindListBox(ref Campaign_Name, " SELECT Campaign_Master.Campaign_Id,Campaign_Name FROM Campaign_Master JOIN CAMPAIGN_RIGHTS ON CAMPAIGN_RIGHTS.Campaign_Id=Campaign_Master.Campaign_Id  WHERE Status ='True' AND USER_ID=" + Session["UserId"].ToString() + "AND View_Campaign=1 AND Process_Id IN (" + Process_Name.SelectedValue + ") ORDER BY Campaign_Name");

            }

            // The WHERE 1 = 1 prefix lets whatever BranchCondition returns be appended as a clause
            // that starts with AND.
            FunctionClassObj.BindDropDown(ref Branch_Name, "SELECT Branch_Id,Branch_Name FROM Branch_Master WHERE 1 = 1 " + BranchCondition() + " ORDER BY Branch_Name");

            // Call statuses are bound with the status text as both value and text, so the later
            // filters compare against the text.
            FunctionClassObj.BindListBox(ref Disposition, "SELECT Call_Status,Call_Status FROM CallStatus WHERE Pid=" + FunctionClassObj.StringToInt(Process_Name.SelectedValue));

            // Agents with Pid 0 are offered for every process alongside the agents of the selected
            // process; the agent name serves as both value and text.
            FunctionClassObj.BindDropDown(ref ddlAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Pid = 0 Or Pid = " + Process_Name.SelectedValue + " ORDER BY Agent_Name");
            // The assignment list used by btnAssignLead_Click is filled from the same query as the
            // filter list.
            FunctionClassObj.BindDropDown(ref ddlAssignAgentName, "SELECT Agent_Name,Agent_Name AgentName FROM Admin_Agent_Master WHERE Pid = 0 Or Pid = " + Process_Name.SelectedValue + " ORDER BY Agent_Name");
        }
    }

    /// <summary>
    /// Rebuilds the file list from the campaigns currently selected, so the files shown always
    /// belong to those campaigns.
    /// </summary>
    protected void Campaign_Name_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Starts as "0" so the IN list is never empty; with no real campaign selected the query
        // becomes IN (0).
        string queryForCampID = "0";

        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected)
            {
                if (Campaign_Name.Items[i].Text != "--Select--")
                {
                    // The first selected id replaces the "0" seed and later ids are comma-joined,
                    // so picking campaigns 4 and 7 gives "4,7".
                    if (queryForCampID == "0")
                    {
                        queryForCampID = Campaign_Name.Items[i].Value;
                    }
                    else
                    {
                        queryForCampID = queryForCampID + "," + Campaign_Name.Items[i].Value;
                    }
                }

            }
        }
        // File master and campaign mapping tables are named per process, e.g. File_3_Master and
        // Campaign_3_Mapping for process 3; files marked for deletion or with no name are left
        // out.
        FunctionClassObj.BindListBox(ref File_Name, "SELECT DISTINCT t1.File_Id,File_Name FROM File_" + Process_Name.SelectedValue + "_Master t1 JOIN Campaign_" + Process_Name.SelectedValue + "_Mapping t2 ON t1.File_id = t2.File_Id WHERE File_Name IS NOT NULL AND Mark_For_Deletion = 0 AND t2.Campaign_Id IN (" + queryForCampID + ") ORDER BY File_Name");
    }

    /// <summary>
    /// SearchCondition must run first because DisplayData reads the filter, process id and names it
    /// writes to session; when SearchCondition returns early, session keeps whatever values it held
    /// before.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        SearchCondition();
        DisplayData();
        this.AddUserLog("Churn data;Process:" + Process_Name.SelectedItem.Text + ":Submitted");
    }

    /// <summary>
    /// Converts the form into a SQL fragment of AND clauses and stores it in Session["searchQuery"]
    /// for DisplayData and the update buttons, which append it after their own WHERE conditions.
    /// </summary>
    public void SearchCondition()
    {
        string queryForSearch = "";

        // Each date bound is added only when its text passes IsDate; the hour and minute dropdowns
        // are joined to the converted date, so a from-date with hour 09 and minute 30 becomes a
        // bound with time 09:30.
        if (FunctionClassObj.IsDate(From_Date.Text.Trim()))
        {
            queryForSearch = queryForSearch + " AND Last_Call_Time >= '" + FunctionClassObj.ConvertMdy(From_Date.Text.Trim()) + " " + ddlFromhh.SelectedValue + ":" + ddlfrommm.SelectedValue + "'";
        }
        if (FunctionClassObj.IsDate(To_Date.Text.Trim()))
        {
            queryForSearch = queryForSearch + " AND Last_Call_Time <= '" + FunctionClassObj.ConvertMdy(To_Date.Text.Trim()) + " " + ddltohh.SelectedValue + ":" + ddlTomm.SelectedValue + "'";
        }
        // Branch conditions are added only when no sub-disposition is selected; the chosen branch
        // is matched on the per-process master table name, which DisplayData later rewrites to an
        // alias for the system-disposed query.
        if (SubDisposition.SelectedIndex <= 0)
        {
            if (Branch_Name.SelectedValue != "--Select--")
            {
                queryForSearch = queryForSearch + " AND Process_" + Process_Name.SelectedValue + "_Master.Branch_Id = '" + Branch_Name.SelectedValue + "'";
            }
            // BranchCondition is given the master table name so its clauses refer to that table.
            queryForSearch = queryForSearch + BranchCondition("Process_" + Process_Name.SelectedValue + "_Master");
        }

        string queryForFileID = "";

        // Selected files, skipping the placeholder, are comma-joined; with none selected no file
        // clause is added at all.
        for (int i = 0; i < File_Name.Items.Count; i++)
        {
            if (File_Name.Items[i].Selected)
            {
                if (File_Name.Items[i].Text != "--Select--")
                {
                    if (queryForFileID == "")
                    {
                        queryForFileID = File_Name.Items[i].Value;
                    }
                    else
                    {
                        queryForFileID = queryForFileID + "," + File_Name.Items[i].Value;
                    }
                }

            }
        }

        if (!string.IsNullOrEmpty(queryForFileID))
        {
            queryForSearch = queryForSearch + " AND File_Id IN(" + queryForFileID + ")";
        }

        string queryForCampID = "";
        string queryForCampText = "";


        // Ids and display texts of the selected campaigns are collected side by side; the texts
        // end up in session for the report heading.
        for (int i = 0; i < Campaign_Name.Items.Count; i++)
        {
            if (Campaign_Name.Items[i].Selected)
            {
                if (Campaign_Name.Items[i].Text != "--Select--")
                {
                    if (queryForCampID == "")
                    {
                        queryForCampID = Campaign_Name.Items[i].Value;
                        queryForCampText = Campaign_Name.Items[i].Text;
                    }
                    else
                    {
                        queryForCampID = queryForCampID + "," + Campaign_Name.Items[i].Value;
                        queryForCampText = queryForCampText + "," + Campaign_Name.Items[i].Text;
                    }
                }

            }
        }
        // The campaign clause is built here but appended only after the churn-count clauses.
        if (queryForCampID != "")
        {
            queryForCampID = " AND Campaign_Id IN (" + queryForCampID + ")";
        }
        // Churn-count bounds: with From 3 and To 5 the clause is counter >= 3 AND <= 5; with only
        // From 3 it is counter = 3; with only To 5 it is counter <= 5. A value StringToInt turns
        // into zero or less counts as not given.
        if (FunctionClassObj.StringToInt(Churn_Count_From.Text) > 0 && FunctionClassObj.StringToInt(Churn_Count_To.Text) > 0)
        {
            queryForSearch = queryForSearch + " AND Data_Churn_Counter>=" + FunctionClassObj.StringToInt(Churn_Count_From.Text) + " AND Data_Churn_Counter<=" + FunctionClassObj.StringToInt(Churn_Count_To.Text) + "";
        }
        else if (FunctionClassObj.StringToInt(Churn_Count_From.Text) > 0)
        {
            queryForSearch = queryForSearch + " AND Data_Churn_Counter=" + FunctionClassObj.StringToInt(Churn_Count_From.Text) + "";
        }
        else if (FunctionClassObj.StringToInt(Churn_Count_To.Text) > 0)
        {
            queryForSearch = queryForSearch + " AND Data_Churn_Counter<=" + FunctionClassObj.StringToInt(Churn_Count_To.Text) + "";
        }
        queryForSearch = queryForSearch + queryForCampID;

        // Index 0 is the placeholder, so an agent filter applies only to a real selection.
        if (ddlAgentName.SelectedIndex > 0)
        {
            queryForSearch = queryForSearch + " AND Agent_Id='" + ddlAgentName.SelectedValue + "'";
        }

        // Logged each time the filter is built, before the campaign check, so an attempt without a
        // campaign is logged too.
        AddUserLog("churn data : hangup summary");

        // SelectedValue of a list box is the first selected item; with no campaign picked the
        // session values are left unchanged and nothing is stored.
        if (Campaign_Name.SelectedValue == "--Select--" || Campaign_Name.SelectedValue == "")
        {
            DisplayMessage("Campaign Name Required");
            return;
        }
        // These four session entries are what DisplayData and every update button read; they stay
        // in place until the next successful SearchCondition.
        Session["CampaignName"] = queryForCampText;
        Session["pid"] = Process_Name.SelectedValue;
        Session["Process_Name"] = Process_Name.SelectedItem.Text;
        Session["searchQuery"] = queryForSearch;
    }

    /// <summary>
    /// Resets the process, campaign, dates and time dropdowns only; the other lists and filters
    /// keep their current state.
    /// </summary>
    protected void btnReset_Click(object sender, EventArgs e)
    {
        Campaign_Name.SelectedValue = Process_Name.SelectedValue = "--Select--";
        From_Date.Text = To_Date.Text = string.Empty;
        ddlFromhh.SelectedValue = ddlfrommm.SelectedValue = ddltohh.SelectedValue = ddlTomm.SelectedValue = "00";
    }

    /// <summary>
    /// Fills the sub-disposition list from the call statuses currently selected in Disposition.
    /// </summary>
    protected void Disposition_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Seeded with an empty quoted string, so the IN list always has at least one entry and the
        // query stays valid when nothing is chosen; every chosen status is appended after a comma.
        string queryForCallStatus = "''";
        foreach (System.Web.UI.WebControls.ListItem item in Disposition.Items)
        {
            if (item.Text != "--Select--")
            {
                if (item.Selected)
                {
                    if (string.IsNullOrEmpty(queryForCallStatus))
                    {
                        queryForCallStatus = "'" + item.Value + "'";
                    }
                    else
                    {
                        queryForCallStatus = queryForCallStatus + ",'" + item.Value + "'";
                    }
                }
            }
        }

        // Sub_Dispositions holds a comma-separated list per call status; the column is selected
        // twice so the cloned table has one column for value and one for text.
        DataTable dt = FunctionClassObj.GetData("SELECT Sub_Dispositions,Sub_Dispositions Sub_Dispositions1 FROM CallStatus WHERE Call_Status IN(" + queryForCallStatus + ") AND Sub_Dispositions IS NOT NULL AND Sub_Dispositions!='' AND PID=" + Process_Name.SelectedValue + "");
        // Clone copies the two-column schema but no rows, so the split values can be added one per
        // row.
        DataTable dt1 = dt.Clone();
        {
            for (int i = 0; dt.Rows.Count > i; i++)
            {
                // A stored value "A,B" becomes two rows, A and B, each with the same text in both
                // columns.
                string[] values = dt.Rows[i][0].ToString().Split(',');
                for (int j = 0; values.Length > j; j++)
                {

                    DataRow row = dt1.NewRow();
                    row["Sub_Dispositions"] = values[j];
                    row["Sub_Dispositions1"] = values[j];
                    dt1.Rows.Add(row);
                    // Called after each row so every row is in the Unchanged state before binding.
                    dt1.AcceptChanges();
                }
            }
        }


        FunctionClassObj.BindListBox(ref SubDisposition, dt1);
    }

    /// <summary>
    /// Runs one grouped count query per checked section, each combining fixed dialing-state
    /// conditions with the stored session filter; without a stored filter it only shows "No record
    /// found".
    /// </summary>
    public override void DisplayData()
    {
        if (Session["searchQuery"] != null)
        {
            lblReportname.Text = "Hangup Cause Report :: Process  :" + Convert.ToString(Session["Process_Name"]) + " Campaign :" + Convert.ToString(Session["CampaignName"]);

            // System-disposed rows are those dialed with no disposition, counted per hangup cause.
            if (chkSystemDispose.Checked)
            {
                lblSystemDisposed.Visible = true;
                // The master table is aliased P1 here, so every occurrence of the per-process
                // master name in the session filter is replaced with P1. A missing hangup cause
                // gets code -1 and label 'None', and a code with no match in HangupCause_Master
                // shows the raw code as text.
                sqlQuery = "SELECT ISNULL(C1.Hangup_Cause,-1) HangupCause_Code,CASE WHEN Hangupcause_Master.Hangup_Cause IS NULL AND C1.Hangup_Cause IS NULL THEN 'None' WHEN Hangupcause_Master.Hangup_Cause IS NOT NULL THEN Hangupcause_Master.Hangup_Cause ELSE Convert(Varchar,C1.Hangup_Cause) END Hangup_Cause,Count(SrNo) [Call] FROM Process_" + Session["Pid"].ToString() + "_Master P1 JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping C1 ON C1.Customer_Id = P1.Master_Id LEFT OUTER JOIN HangupCause_Master ON HangupCause_Master.Hangupcause_Code = C1.Hangup_Cause WHERE P1.Master_Id = C1.Customer_Id AND Dialed = 1 AND Disposition IS NULL " + Convert.ToString(Session["searchQuery"]).Replace("Process_" + Session["Pid"].ToString() + "_Master", "P1") + " GROUP BY Hangupcause_Master.Hangup_Cause,C1.Hangup_Cause ORDER BY Hangupcause_Master.Hangup_Cause,C1.Hangup_Cause";

                dtSearch = FunctionClassObj.GetData(sqlQuery);

                if (dtSearch.Rows.Count > 0)
                {
                    // Sums the Call column (index 2) over all returned rows, so counts 5 and 3
                    // produce a Total row of 8, labelled in the Hangup_Cause column.
                    int callSum = 0;

                    for (int i = 0; i < dtSearch.Rows.Count; i++)
                    {
                        callSum = callSum + FunctionClassObj.StringToInt(dtSearch.Rows[i][2].ToString());
                    }

                    DataRow dr = dtSearch.NewRow();
                    dr[1] = "Total";
                    dr[2] = callSum;
                    dtSearch.Rows.Add(dr);

                    gvSystemDisposed.DataSource = dtSearch;
                    gvSystemDisposed.DataBind();

                    lblMessageSystemDisposed.Visible = false;
                    // The call-again button is shown only together with a non-empty grid, so its
                    // handler always has rows to read.
                    btnCallAgainSystemDisposed.Visible = gvSystemDisposed.Visible = true;
                }
                else
                {
                    gvSystemDisposed.Visible = false;
                    lblMessageSystemDisposed.Visible = true;
                    btnCallAgainSystemDisposed.Visible = gvSystemDisposed.Visible = false;
                    lblMessageSystemDisposed.Text = "No record found";
                }
            }

            // Agent-disposed rows are those dialed with a disposition set.
            if (chkAgentDisposed.Checked)
            {
                #region queryCallStatus
                // Selected disposition texts are quoted and comma-joined, e.g. 'Busy','Sale' for
                // two selections.
                string queryForCallStatus = "";

                for (int i = 0; i < Disposition.Items.Count; i++)
                {
                    if (Disposition.Items[i].Selected)
                    {
                        if (Disposition.Items[i].Text != "--Select--")
                        {
                            if (queryForCallStatus == "")
                            {
                                queryForCallStatus = "'" + Disposition.Items[i].Text + "'";
                            }
                            else
                            {
                                queryForCallStatus = queryForCallStatus + ",'" + Disposition.Items[i].Text + "'";
                            }
                        }

                    }
                }
                #endregion

                #region query San Sub Status
                string queryForSanSubStatus = "";
                // Counts the chosen sub-dispositions; zero selects the simple query grouped by
                // Disposition, any other count selects the query built from the process log.
                int querycount = 0;

                for (int i = 0; i < SubDisposition.Items.Count; i++)
                {
                    if (SubDisposition.Items[i].Selected)
                    {
                        if (SubDisposition.Items[i].Text != "--Select--")
                        {
                            querycount++;
                            if (queryForSanSubStatus == "")
                            {
                                queryForSanSubStatus = "'" + SubDisposition.Items[i].Text + "'";
                            }
                            else
                            {
                                queryForSanSubStatus = queryForSanSubStatus + ",'" + SubDisposition.Items[i].Text + "'";
                            }
                        }

                    }
                }

                if (queryForCallStatus != "")
                {
                    queryForSanSubStatus = " AND San_Sub_Disposition IN(" + queryForSanSubStatus + ")";
                }


                #endregion

                lblAgentDisposed0.Visible = true;
                // Without sub-dispositions the counts come straight from the Disposition column of
                // the mapping rows, optionally restricted to the chosen statuses.
                if (querycount <= 0)
                {
                    sqlQuery = "SELECT Disposition,Count(Disposition) Call FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping WHERE Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id AND Dialed = 1 AND Disposition IS NOT NULL " + Convert.ToString(Session["searchQuery"]) + (queryForCallStatus != "" ? "AND Disposition IN (" + queryForCallStatus + ")" : "") + " GROUP BY Disposition ORDER BY Disposition";
                }
                else
                {
                    // With sub-dispositions, each master's log row with the highest Log_Id is
                    // taken as its latest, and the status and sub-disposition are shown joined
                    // with '#', e.g. Busy#Later; btnCallAGingAGentDisposed_Click splits on that
                    // '#' to recover the status.
                    sqlQuery = "SELECT LogTable.Disposition,Count(LogTable.Disposition) Call FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping " +
                        " JOIN(SELECT SrNO,CallStatus+'#'+San_sub_Disposition Disposition,CallStatus,SAN_Sub_Disposition  FROM  ( SELECT MAX(LOG_ID)MAXLogID,MASTER_ID FROM Process_" + Session["pid"].ToString() + "_Log" +
                        " GROUP BY MASTER_ID )AS MaxLog JOIN Process_" + Session["pid"].ToString() + "_Log ON Process_" + Session["pid"].ToString() + "_Log.Log_id=MaxLog.MAXLogID) AS LogTable ON LogTable.SrNo =Campaign_Mapping.SrNo AND 1=1 " +
                    (queryForCallStatus != "" ? " AND CallStatus IN (" + queryForCallStatus + ")" : "") + queryForSanSubStatus +

                        " WHERE Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id " + Convert.ToString(Session["searchQuery"]) + " AND Dialed = 1 AND LogTable.Disposition IS NOT NULL GROUP BY LogTable.Disposition ORDER BY LogTable.Disposition";
                }

                lblMessageAgentDisposed.Text = sqlQuery;

                // The label text assigned just above is replaced or hidden in both branches that
                // follow.
                dtSearch = FunctionClassObj.GetData(sqlQuery);

                if (dtSearch.Rows.Count > 0)
                {
                    int callSum = 0;

                    for (int i = 0; i < dtSearch.Rows.Count; i++)
                    {
                        // Here the count is column 1 because this result has only Disposition and
                        // Call columns; the Total label goes in column 0.
                        callSum = callSum + FunctionClassObj.StringToInt(dtSearch.Rows[i][1].ToString());
                    }

                    DataRow dr = dtSearch.NewRow();
                    dr[0] = "Total";
                    dr[1] = callSum;
                    dtSearch.Rows.Add(dr);

                    gvAgentDisposed.DataSource = dtSearch;
                    gvAgentDisposed.DataBind();

                    lblMessageAgentDisposed.Visible = false;
                    btnCallAgainAgentDisposed.Visible = gvAgentDisposed.Visible = true;
                }
                else
                {
                    gvAgentDisposed.Visible = false;
                    lblMessageAgentDisposed.Visible = true;
                    btnCallAgainAgentDisposed.Visible = gvAgentDisposed.Visible = false;
                    lblMessageAgentDisposed.Text = "No record found";
                }
            }

            // Not-dialed rows have Dialed 0 or NULL, are not stopped, and have no call-again time;
            // only hangup causes found in HangupCause_Master are counted because of the inner
            // join.
            if (chkNotDialed.Checked)
            {
                lblNotDialed.Visible = true;
                sqlQuery = "SELECT Hangupcause_Master.HangupCause_Code,Hangupcause_Master.Hangup_Cause,Count(Campaign_Mapping.Hangup_Cause) Call FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping JOIN HangupCause_Master ON Campaign_Mapping.Hangup_Cause = Hangupcause_Master.Hangupcause_Code WHERE Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id AND (Dialed = 0 OR Dialed IS NULL) AND Stop_Calling != 1 AND Call_Again_Time IS NULL " + Convert.ToString(Session["searchQuery"]) + " GROUP BY Hangupcause_Master.Hangup_Cause,Hangupcause_Master.HangupCause_Code ORDER BY Hangupcause_Master.Hangup_Cause";

                dtSearch = FunctionClassObj.GetData(sqlQuery);

                if (dtSearch.Rows.Count > 0)
                {
                    int callSum = 0;

                    for (int i = 0; i < dtSearch.Rows.Count; i++)
                    {
                        callSum = callSum + FunctionClassObj.StringToInt(dtSearch.Rows[i][2].ToString());
                    }

                    DataRow dr = dtSearch.NewRow();
                    dr[1] = "Total";
                    dr[2] = callSum;
                    dtSearch.Rows.Add(dr);

                    gvtNotDialed.DataSource = dtSearch;
                    gvtNotDialed.DataBind();

                    lblMessageNotDialed.Visible = false;
                    // Both the do-not-call and call-again buttons depend on this grid, so they
                    // appear and disappear with it.
                    btnDoNotCallNotDialed.Visible = gvtNotDialed.Visible = btnCallAgainNotDialed.Visible = true;
                }
                else
                {
                    gvtNotDialed.Visible = false;
                    lblMessageNotDialed.Visible = true;
                    btnDoNotCallNotDialed.Visible = gvtNotDialed.Visible = btnCallAgainNotDialed.Visible = false;
                    lblMessageNotDialed.Text = "No record found";
                }
            }

            // Call-back rows have Dialed 0 and a call-again time set, counted per known hangup
            // cause.
            if (chkCallBack.Checked)
            {
                lblCallBack.Visible = true;
                sqlQuery = "SELECT Hangupcause_Master.HangupCause_Code,Hangupcause_Master.Hangup_Cause,Count(Campaign_Mapping.Hangup_Cause) Call FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping JOIN HangupCause_Master ON Campaign_Mapping.Hangup_Cause = Hangupcause_Master.Hangupcause_Code WHERE Process_" + Session["pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id AND Dialed = 0 AND Call_Again_Time IS NOT NULL " + Convert.ToString(Session["searchQuery"]) + " GROUP BY Hangupcause_Master.Hangup_Cause,Hangupcause_Master.HangupCause_Code ORDER BY Hangupcause_Master.Hangup_Cause";

                dtSearch = FunctionClassObj.GetData(sqlQuery);

                if (dtSearch.Rows.Count > 0)
                {
                    int callSum = 0;

                    for (int i = 0; i < dtSearch.Rows.Count; i++)
                    {
                        callSum = callSum + FunctionClassObj.StringToInt(dtSearch.Rows[i][2].ToString());
                    }

                    DataRow dr = dtSearch.NewRow();
                    dr[1] = "Total";
                    dr[2] = callSum;
                    dtSearch.Rows.Add(dr);

                    gvCallBack.DataSource = dtSearch;
                    gvCallBack.DataBind();

                    lblMessageCallBack.Visible = false;
                    // The clear button acts on this grid's checked rows, so it is visible only
                    // when the grid is.
                    btnClearCallBack.Visible = gvCallBack.Visible = true;
                }
                else
                {
                    gvCallBack.Visible = false;
                    lblMessageCallBack.Visible = true;
                    btnClearCallBack.Visible = gvCallBack.Visible = false;
                    lblMessageCallBack.Text = "No record found";
                }
            }
        }
        else
        {
            lblReportname.Text = "No record found";
        }
    }

    /// <summary>
    /// Copies the header checkbox state to every visible row checkbox in the system-disposed grid;
    /// hidden checkboxes keep their state.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gvr in gvSystemDisposed.Rows)
        {
            CheckBox chk = (CheckBox)gvr.Cells[0].FindControl("chkSelect");
            if (chk != null && chk.Visible)
            {
                chk.Checked = ((CheckBox)sender).Checked;
            }
        }
    }

    /// <summary>
    /// Sends checked system-disposed hangup causes back for dialing: Dialed and Stop_Calling are
    /// reset and the churn counter goes up by one, with NULL counted as 0.
    /// </summary>
    protected void btnCallAgain_Click(object sender, EventArgs e)
    {
        try
        {
            // Uses the same Dialed = 1 and Disposition IS NULL conditions as the system-disposed
            // report, so the rows updated are the ones counted in that grid.
            sqlQuery = "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed = 0,Stop_Calling = 0,Data_Churn_Counter = ISNULL(Data_Churn_Counter,0) + 1 FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID AND Dialed = 1 AND Disposition IS NULL " + Convert.ToString(Session["searchQuery"]);

            string queryForHangupCause = "";

            // Each checked row's checkbox ToolTip holds the hangup code to match; the rows are
            // combined into one parenthesised OR group.
            foreach (GridViewRow gvr in gvSystemDisposed.Rows)
            {
                CheckBox chk = (CheckBox)gvr.Cells[0].FindControl("chkSelect");
                if (chk != null && chk.Checked)
                {
                    if (queryForHangupCause == "")
                    {
                        // A ToolTip of -1 becomes IS NULL, matching the -1 the report query gives
                        // to a missing hangup cause; checked codes 5 and -1 give AND (Hangup_Cause
                        // = '5' OR Hangup_Cause IS NULL plus the closing bracket added when run.
                        if (chk.ToolTip.ToString() == "-1")
                        {
                            queryForHangupCause = queryForHangupCause + " AND (Hangup_Cause IS NULL ";
                        }
                        else
                        {
                            queryForHangupCause = queryForHangupCause + " AND (Hangup_Cause = '" + chk.ToolTip + "'";
                        }
                    }
                    else
                    {
                        if (chk.ToolTip.ToString() == "-1")
                        {
                            queryForHangupCause = queryForHangupCause + " OR Hangup_Cause IS NULL ";
                        }
                        else
                        {
                            queryForHangupCause = queryForHangupCause + " OR Hangup_Cause = '" + chk.ToolTip + "'";
                        }
                    }
                }
            }

            // With no row checked no update runs, but the report is still redisplayed.
            if (queryForHangupCause != "")
            {
                FunctionClassObj.ExecuteCommand(sqlQuery + queryForHangupCause + ")");
                AddUserLog("Call Again Set By User For Hangup Cause " + sqlQuery + ") " + Convert.ToString(Session["searchQuery"]) + "");
            }

            // Redisplaying reruns the report queries, so the updated rows leave or move between
            // the grids.
            DisplayData();
        }
        catch (Exception ex)
        {
            lblMessageSystemDisposed.Text = ex.Message;
            lblMessageSystemDisposed.Visible = true;
        }
    }

    /// <summary>
    /// Marks the not-dialed records with the checked hangup causes as do-not-call, using two UPDATE
    /// statements sent in one command.
    /// </summary>
    protected void btnDoNotCall_Click(object sender, EventArgs e)
    {
        try
        {
            // First statement sets SAN_DNC on the master rows joined to mapping rows that match
            // the session filter.
            string query = "UPDATE Process_" + Session["pid"].ToString() + "_Master SET SAN_DNC = 1 FROM Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID " + Convert.ToString(Session["searchQuery"]) + "";

            // Second statement clears Call_Again_Time and sets Do_Not_Call on the mapping rows
            // under the same filter.
            sqlQuery = "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Call_Again_Time = NULL,Do_Not_Call = 1 FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID " + Convert.ToString(Session["searchQuery"]) + "";

            string queryForHangupCause = "";

            foreach (GridViewRow gvr in gvtNotDialed.Rows)
            {
                CheckBox chk = (CheckBox)gvr.Cells[0].FindControl("chkSelect");
                if (chk != null && chk.Checked)
                {
                    if (queryForHangupCause == "")
                    {
                        queryForHangupCause = queryForHangupCause + " and (Hangup_Cause = '" + chk.ToolTip + "'";
                    }
                    else
                    {
                        queryForHangupCause = queryForHangupCause + " or Hangup_Cause = '" + chk.ToolTip + "'";
                    }
                }
            }

            if (queryForHangupCause != "")
            {
                // The same hangup-cause group is appended to both statements, which are joined by
                // a semicolon, so both updates cover the same causes.
                FunctionClassObj.ExecuteCommand(query + queryForHangupCause + ");" + sqlQuery + queryForHangupCause + ")");
                AddUserLog("Do Not Call Set By User For Hangup Cause " + sqlQuery + ") " + Convert.ToString(Session["searchQuery"]) + "");
            }

            DisplayData();
        }
        catch (Exception ex)
        {
            lblMessageNotDialed.Text = ex.Message;
            lblMessageNotDialed.Visible = true;
        }
    }

    /// <summary>
    /// Sends checked agent-disposed groups back for dialing, using the call status from each
    /// checked row and the sub-dispositions still selected in the list.
    /// </summary>
    protected void btnCallAGingAGentDisposed_Click(object sender, EventArgs e)
    {
        try
        {
            sqlQuery = "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed = 0,Stop_Calling = 0,Data_Churn_Counter = ISNULL(Data_Churn_Counter,0) + 1 FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID AND Dialed=1 and Disposition IS NOT NULL " + Convert.ToString(Session["searchQuery"]) + "";

            string queryForCallStatus = "";

            foreach (GridViewRow gvr in gvAgentDisposed.Rows)
            {
                CheckBox chk = (CheckBox)gvr.Cells[0].FindControl("chkSelect");
                if (chk != null && chk.Checked)
                {
                    if (queryForCallStatus == "")
                    {
                        // The grid text may be Status#SubStatus from the log-based query; only the
                        // part before '#' is kept, so Busy#Later yields 'Busy'.
                        queryForCallStatus = "'" + gvr.Cells[1].Text.Split('#')[0] + "'";
                    }
                    else
                    {
                        queryForCallStatus = queryForCallStatus + ",'" + gvr.Cells[1].Text.Split('#')[0] + "'";
                    }
                }
            }


            #region query San Sub Status
            string queryForSanSubStatus = "";
            int querycount = 0;

            // Sub-dispositions are read again from the list box, so they must still match the
            // selection used when the report was shown.
            for (int i = 0; i < SubDisposition.Items.Count; i++)
            {
                if (SubDisposition.Items[i].Selected)
                {
                    if (SubDisposition.Items[i].Text != "--Select--")
                    {
                        querycount++;
                        if (queryForSanSubStatus == "")
                        {
                            queryForSanSubStatus = "'" + SubDisposition.Items[i].Text + "'";
                        }
                        else
                        {
                            queryForSanSubStatus = queryForSanSubStatus + ",'" + SubDisposition.Items[i].Text + "'";
                        }
                    }

                }
            }
            #endregion

            if (queryForCallStatus != "")
            {
                // With no sub-dispositions the mapping rows are filtered directly on Disposition.
                if (querycount <= 0)
                {

                    FunctionClassObj.ExecuteCommand(sqlQuery + " AND Disposition IN(" + queryForCallStatus + ")");
                }
                else
                {
                    // With sub-dispositions, SrNo values whose latest log row matches both the
                    // status and sub-disposition are gathered into #TEMPChurn, the mapping rows
                    // with those SrNo are reset and counted, and the temp table is dropped, all
                    // within one command.
                    FunctionClassObj.ExecuteCommand("SELECT SrNO INTO #TEMPChurn FROM (SELECT MAX(LOG_ID)MAXLogID,MASTER_ID " +
                " FROM Process_" + Session["pid"].ToString() + "_Log" +
                " GROUP BY MASTER_ID ) AS MaxLog  JOIN Process_" + Session["pid"].ToString() + "_Log ON Process_" + Session["pid"].ToString() + "_Log.Log_id=MaxLog.MAXLogID" +
                " WHERE 1=1 " + " AND CallStatus IN (" + queryForCallStatus + ") AND San_Sub_Disposition IN(" + queryForSanSubStatus + ") UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping " +
                " SET Dialed = 0,Stop_Calling = 0, Data_Churn_Counter = ISNULL(Data_Churn_Counter,0) + 1 FROM #TEMPChurn where Dialed=1 AND Campaign_" + Session["pid"].ToString() + "_Mapping.SrNo=#TEMPChurn.SrNo" + Convert.ToString(Session["searchQuery"]) + " DROP TABLE #TEMPChurn");
                }


                AddUserLog("Call Again Set By User For Disposition " + queryForCallStatus + ") " + Convert.ToString(Session["searchQuery"]) + "");
            }

            DisplayData();
        }
        catch (Exception ex)
        {
            lblMessageAgentDisposed.Text = ex.Message;
            lblMessageAgentDisposed.Visible = true;
        }
    }

    /// <summary>
    /// Clears the callback state of checked call-back hangup causes by setting Dialed to 1 and
    /// removing Call_Again_Time, so those rows no longer meet the call-back report conditions.
    /// </summary>
    protected void btnClearCallBack_Click(object sender, EventArgs e)
    {
        try
        {
            sqlQuery = "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed = 1,Call_Again_Time = NULL FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID and Dialed = 0 AND Call_Again_Time IS NOT NULL " + Convert.ToString(Session["searchQuery"]) + "";

            string queryForHangupCause = "";

            foreach (GridViewRow gvr in gvCallBack.Rows)
            {
                CheckBox chk = (CheckBox)gvr.Cells[0].FindControl("chkSelect");
                if (chk != null && chk.Checked)
                {
                    if (queryForHangupCause == "")
                    {
                        queryForHangupCause = queryForHangupCause + " and (Hangup_Cause = '" + chk.ToolTip + "'";
                    }
                    else
                    {
                        queryForHangupCause = queryForHangupCause + " or Hangup_Cause = '" + chk.ToolTip + "'";
                    }
                }
            }

            if (queryForHangupCause != "")
            {
                FunctionClassObj.ExecuteCommand(sqlQuery + queryForHangupCause + ")");
                AddUserLog("Clear Call Back Set By User For Hangup Cause " + queryForHangupCause + ") " + Convert.ToString(Session["searchQuery"]) + "");
            }

            DisplayData();
        }
        catch (Exception ex)
        {
            lblMessageCallBack.Text = ex.Message;
            lblMessageCallBack.Visible = true;
        }
    }

    /// <summary>
    /// Sends not-dialed records with the checked hangup causes back for dialing, setting Dialed to
    /// 0 and adding one to the churn counter.
    /// </summary>
    protected void btnCallAgainNotDialed_Click(object sender, EventArgs e)
    {
        try
        {
            sqlQuery = sqlQuery + "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed = 0,Data_Churn_Counter = ISNULL(Data_Churn_Counter,0) + 1 from Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID and (Dialed = 0 OR Dialed IS NULL) AND Call_Again_Time IS NULL " + Convert.ToString(Session["searchQuery"]) + "";

            string queryForHangupCause = "";

            foreach (GridViewRow gvr in gvtNotDialed.Rows)
            {
                CheckBox chk = (CheckBox)gvr.Cells[0].FindControl("chkSelect");
                if (chk != null && chk.Checked)
                {
                    if (queryForHangupCause == "")
                    {
                        queryForHangupCause = queryForHangupCause + " and (Hangup_Cause = '" + chk.ToolTip + "'";
                    }
                    else
                    {
                        queryForHangupCause = queryForHangupCause + " or Hangup_Cause = '" + chk.ToolTip + "'";
                    }
                }
            }

            if (queryForHangupCause != "")
            {
                FunctionClassObj.ExecuteCommand(sqlQuery + queryForHangupCause + ")");
                AddUserLog("Call Again Set By User For Not Dialed Hangup Cause " + queryForHangupCause + ") " + Convert.ToString(Session["searchQuery"]) + "");
            }

            DisplayData();
        }
        catch (Exception ex)
        {
            lblMessageNotDialed.Text = ex.Message;
            lblMessageNotDialed.Visible = true;
        }
    }

    /// <summary>
    /// Left empty; the button raises no action.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Same select-all behaviour as chkSelectAll_CheckedChanged, applied to the agent-disposed
    /// grid.
    /// </summary>
    protected void chkSelectAll_CheckedChanged1(object sender, EventArgs e)
    {
        foreach (GridViewRow gvr in gvAgentDisposed.Rows)
        {
            CheckBox chk = (CheckBox)gvr.Cells[0].FindControl("chkSelect");
            if (chk != null && chk.Visible)
            {
                chk.Checked = ((CheckBox)sender).Checked;
            }
        }
    }

    /// <summary>
    /// Same select-all behaviour, applied to the not-dialed grid.
    /// </summary>
    protected void chkSelectAll_CheckedChanged2(object sender, EventArgs e)
    {
        foreach (GridViewRow gvr in gvtNotDialed.Rows)
        {
            CheckBox chk = (CheckBox)gvr.Cells[0].FindControl("chkSelect");
            if (chk != null && chk.Visible)
            {
                chk.Checked = ((CheckBox)sender).Checked;
            }
        }
    }

    /// <summary>
    /// Same select-all behaviour, applied to the call-back grid.
    /// </summary>
    protected void chkSelectAll_CheckedChanged3(object sender, EventArgs e)
    {
        foreach (GridViewRow gvr in gvCallBack.Rows)
        {
            CheckBox chk = (CheckBox)gvr.Cells[0].FindControl("chkSelect");
            if (chk != null && chk.Visible)
            {
                chk.Checked = ((CheckBox)sender).Checked;
            }
        }
    }

    /// <summary>
    /// Appends one line holding a timestamp in dd/MM/yyyy HH:mm:ss:ffff form, a comma and the given
    /// SQL to a log file under ~/Temp.
    /// </summary>
    public void CreateTxtFileOfSqlQuery(string sqlQuery)
    {
        // Each entry is written with a leading newline, so the first line of the file is blank and
        // each entry sits on its own line after it.
        if (File.Exists(Server.MapPath("~\\Temp\\HangupCauseQueryLog.txt")))
        {
            File.AppendAllText(Server.MapPath("~\\Temp\\HangupCauseQueryLog.txt"), Environment.NewLine + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss:ffff") + "," + sqlQuery);
        }
        else
        {
            // When the file is missing it is created and the handle disposed at once, so the
            // append that follows can open it.
            File.Create(Server.MapPath("~\\Temp\\HangupCauseQueryLog.txt")).Dispose();
            File.AppendAllText(Server.MapPath("~\\Temp\\HangupCauseQueryLog.txt"), Environment.NewLine + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss:ffff") + "," + sqlQuery);
        }

    }

    /// <summary>
    /// Only the system-disposed grid is exported; its first column is hidden first so the selection
    /// checkboxes are left out.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {
        gvSystemDisposed.Columns[0].Visible = false;
        // The typed name is trimmed, dots removed and spaces turned into underscores before the
        // dropdown value is appended, so "my report" with a value of .xls becomes my_report.xls;
        // the dropdown text chooses the format.
        ExportData(gvSystemDisposed, txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);
    }

    /// <summary>
    /// Writes the grid as a download in the chosen format, or for PDF builds a file under the temp
    /// folder and redirects to it; any exception is shown through DisplayMessage.
    /// </summary>
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            StringWriter stringWriter = new StringWriter();
            HtmlTextWriter textWriter = new HtmlTextWriter(stringWriter);
            StringBuilder sb = new StringBuilder();

            // Clearing the response and turning off view state keep the page's own markup and view
            // state out of the download.
            Response.Clear();
            // The attachment disposition makes the browser save the content under the given file
            // name.
            Response.AddHeader("content-disposition", "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;

            switch (fileFormat)
            {

                // Excel, Word and PowerPoint all receive the grid rendered as HTML, differing only
                // in content type.
                case "Excel":

                    Response.ContentType = "application/vnd.xls";

                    // RenderControl writes the grid's HTML into stringWriter through textWriter,
                    // and that text becomes the body.
                    gridViewToExport.RenderControl(textWriter);

                    Response.Write(stringWriter.ToString());

                    Response.End();
                    break;
                case "Word":

                    Response.ContentType = "application/vnd.word";

                    gridViewToExport.RenderControl(textWriter);

                    Response.Write(stringWriter.ToString());

                    Response.End();
                    break;
                case "Power Point":

                    Response.ContentType = "application/vnd.ms-powerpoint";

                    gridViewToExport.RenderControl(textWriter);

                    Response.Write(stringWriter.ToString());

                    Response.End();

                    break;

                // Text format writes header cells and then each row, each cell followed by one
                // space and each row ended by a newline; &nbsp; from empty cells becomes a space.
                case "Text":

                    Response.ContentType = "application/vnd.text";

                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        sb.Append(gridViewToExport.HeaderRow.Cells[k].Text + " ");
                    }

                    sb.Append(textWriter.NewLine);

                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            sb.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " ") + " ");
                        }
                        sb.Append(textWriter.NewLine);
                    }

                    stringWriter = new StringWriter(sb);

                    textWriter = new HtmlTextWriter(stringWriter);

                    Response.Write(stringWriter.ToString());

                    Response.End();

                    break;
                // CSV puts a plain comma between header cells but a comma and space between data
                // cells, with no separator after the last cell of a line.
                case "CSV":

                    Response.ContentType = "application/vnd.text";
                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        sb.Append(gridViewToExport.HeaderRow.Cells[k].Text);
                        if (k != gridViewToExport.HeaderRow.Cells.Count - 1)
                        {
                            sb.Append(",");
                        }
                    }

                    sb.Append(textWriter.NewLine);

                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            sb.Append(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " "));
                            if (k != gridViewToExport.Rows[i].Cells.Count - 1)
                            {
                                sb.Append(", ");
                            }
                        }
                        sb.Append(textWriter.NewLine);
                    }

                    textWriter = new HtmlTextWriter(stringWriter);

                    // The builder is wrapped in a StringWriter so its content is what gets written
                    // to the response.
                    stringWriter = new StringWriter(sb);

                    Response.Write(stringWriter.ToString());

                    Response.End();

                    break;


                // The PDF goes to a 1000 by 800 point page and is saved to a file in the temp
                // folder rather than streamed.
                case "PDF":

                    Document pdfDoc = new Document(new Rectangle(1000, 800));
                    PdfWriter p = PdfWriter.GetInstance
                    (pdfDoc, new FileStream
                    (Server.MapPath("temp") + "\\" + fileName, FileMode.Create));

                    pdfDoc.Open();

                    // Column count comes from the first data row, so a grid with no rows throws
                    // here and the catch shows the message.
                    iTextSharp.text.Table table = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                    table.Padding = 1;
                    table.Spacing = 1;
                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        // Header cells are flagged as header cells of the iTextSharp table.
                        Cell cell = new Cell(gridViewToExport.HeaderRow.Cells[k].Text);
                        cell.Header = true;
                        table.AddCell(cell);
                    }

                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int k = 0; k <= gridViewToExport.Rows[i].Cells.Count - 1; k++)
                        {
                            // Data cells are added row by row and fill the table left to right in
                            // the column count set above.
                            Cell cell = new Cell(gridViewToExport.Rows[i].Cells[k].Text.Replace("&nbsp;", " "));
                            table.AddCell(cell);
                        }
                    }

                    pdfDoc.Add(table);
                    // Closing the document finishes writing the PDF to the file stream before the
                    // redirect.
                    pdfDoc.Close();

                    // Redirects the browser to the saved file in the temp folder.
                    Response.Redirect("~//temp//" + fileName);
                    break;
                default:

                    // Any format text other than the six handled ones only shows a message.
                    DisplayMessage("No suitable file format found!!");
                    break;

            }

        }
        catch (Exception ex)
        {
            DisplayMessage(ex.Message);
        }

    }
    /// <summary>
    /// Sends the system-disposed records that match the current filter back for dialing and assigns
    /// them to the agent chosen in the assignment list, with no grid selection involved.
    /// </summary>
    protected void btnAssignLead_Click(object sender, EventArgs e)
    {
        if (Campaign_Name.SelectedValue == "--Select--" || Campaign_Name.SelectedValue == "")
        {
            DisplayMessage("Campaign Name Required");
            return;
        }
        // Index 0 is the placeholder, so a real agent must be picked.
        if (ddlAssignAgentName.SelectedIndex <= 0)
        {
            DisplayMessage("Assign Agent Required");
            ddlAssignAgentName.Focus();
            return;
        }

        // Rebuilds the session filter from the current form so the update uses the latest
        // selections rather than the last submitted ones.
        SearchCondition();
        // Same conditions as the system-disposed report (dialed, no disposition), but applied to
        // every matching row and also writing the chosen agent into Agent_Id.
        sqlQuery = "UPDATE Campaign_" + Session["pid"].ToString() + "_Mapping SET Dialed = 0,Stop_Calling = 0,Data_Churn_Counter = ISNULL(Data_Churn_Counter,0) + 1,Agent_Id='" + ddlAssignAgentName.SelectedValue + "' FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["pid"].ToString() + "_Mapping Campaign_Mapping WHERE Process_" + Session["pid"].ToString() + "_Master.Master_ID = Campaign_Mapping.Customer_ID AND Dialed = 1 AND Disposition IS NULL " + Convert.ToString(Session["searchQuery"]) + "";
        FunctionClassObj.ExecuteCommand(sqlQuery);
        // The log entry holds the chosen agent, the full update text and the session filter.
        AddUserLog("Call Again To " + ddlAssignAgentName.SelectedValue + " with churn data Query :" + sqlQuery + ") " + Convert.ToString(Session["searchQuery"]) + "");
    }
}
