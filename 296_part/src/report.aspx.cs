/*
 * Turns query-string selectors and filter text kept in session into one Crystal Reports document
 * per request. The document is then shown in the page's viewer, exported to an .xls file under a
 * per-session temp folder with a redirect to it, or, in one CDR case, emailed as that file.
 * CrystalReport_Load tests five query-string keys in a fixed order (FileReports, ReportName,
 * IPReportName, ReportType, ConferenceReportName) and handles only the first one present. Each
 * branch runs a query or stored procedure through FunctionClassObj.GetData, merges the rows into
 * one of the typed DataSet fields, loads an .rpt layout into the shared myReport, binds the
 * DataSet and sets date parameters. Page_Unload closes and disposes myReport, and SafeSqlName and
 * SqlText reshape query-string values before they are concatenated into SQL text.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Web;
using CrystalDecisions.Shared;

public partial class Admin_Report : MyDataPage
{
    /// <summary>
    /// Typed DataSet for the raw-log ReportType cases; its AMS_Log table takes the rows of the
    /// stored searchQuery for the log, status, agent, break and login/logout layouts.
    /// </summary>
    DateWise dsDateWise = new DateWise();
    /// <summary>
    /// Typed DataSet for the ReportName branch. Different cases fill its CDR_Performance, CDR,
    /// CDRSummary, CallEndAt, CDR_Performance1 or ACDPerFormance table, and the whole set is bound,
    /// so only the table filled by the case that ran holds rows.
    /// </summary>
    CDRReport dsCDRReport = new CDRReport();
    /// <summary>
    /// Typed DataSet for the IPReportName branch, filled through its XLite_Log table.
    /// </summary>
    XLiteLog dsXLiteReport = new XLiteLog();
    /// <summary>
    /// Typed DataSet for the summary ReportType cases; their stored procedure results are merged
    /// into its AMSReport table.
    /// </summary>
    AgentSummary dsAgentSummary = new AgentSummary();
    /// <summary>
    /// The one report document every branch loads a layout into. The case tests in each branch are
    /// on distinct names, so a request loads at most one layout into it.
    /// </summary>
    CrystalDecisions.CrystalReports.Engine.ReportDocument myReport = new ReportDocument();
    /// <summary>
    /// Declared as DataSet but created as the typed FileReports set; it is reached only through
    /// Tables["Reports"], so the base type is enough for this code.
    /// </summary>
    DataSet dsFileReports = new FileReports();
    /// <summary>
    /// Typed DataSet for the ConferenceReportName branch, filled through its Conference_Call table.
    /// </summary>
    Conference dsConference = new Conference();
    
    /// <summary>
    /// Picks the report family from whichever query-string key comes first in the chain below,
    /// fills a DataSet, loads and binds a layout, then hands myReport to CrystalReportViewer1 or
    /// writes it to disk. In every family the shared binding steps after the cases run even when
    /// the name matched no case, in which case no layout has been loaded into myReport at that
    /// point.
    /// </summary>
    protected void CrystalReport_Load(object sender, EventArgs e)
    {
        // Every step sits in one try. A missing query-string or session key makes its ToString
        // call throw a NullReferenceException, and that, like any database or report error, ends
        // up as a bare message written to the response.
        try
        {
            // Collects the per-recipient results of SendMail; only the DID Email case writes to
            // it.
            string sMessage = "";
            // Only the presence of FileReports is tested and its value is never read; the report
            // is chosen by ReportName, so a request carrying both keys lands here rather than in
            // the CDR branch below.
            if (Request.QueryString["FileReports"] != null)
            {

                // The three file report cases share one set of counters. NotDialed splits exactly
                // into FreshNumber (neither Disposition nor Hangup_Cause set) and CallAgain
                // (either one set), so NotDialed = FreshNumber + CallAgain. A row with Dialed = 0,
                // Call_Again_Time set and Last_Call_Time set counts in DialedNumber and
                // Resheduled, not in NotDialed. DND is counted on its own and overlaps the other
                // columns.
                if (Request.QueryString["ReportName"].ToString() == "Date Wise")
                {
                    // Table names are built from ProcessId after SafeSqlName strips non-word
                    // characters, e.g. ProcessId 12 gives Campaign_12_Mapping and File_12_Master.
                    // The session FileCondition is appended straight after Mark_For_Deletion = 0,
                    // so it has to be empty or begin with AND. Style 103 renders Inserted_On as
                    // dd/mm/yyyy text.
                    string search = "SELECT File_Name,CONVERT(VARCHAR(10),Inserted_On,103) Inserted_On,Campaign_Name,COUNT(SrNo) TotalCall,SUM(CASE WHEN Do_Not_Call = 1 THEN 1 ELSE 0 END) DND," +
                                    "SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber," +
                                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed," +
                                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain " +
                                    "FROM Campaign_" + SafeSqlName(Request.QueryString["ProcessId"].ToString()) +
                                    "_Mapping Campaign_Mapping JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Campaign_Mapping.Campaign_Id " +
                                    " JOIN File_" + SafeSqlName(Request.QueryString["ProcessId"].ToString()) + "_Master ON File_" + SafeSqlName(Request.QueryString["ProcessId"].ToString()) + 
                                    "_Master.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 " + Session["FileCondition"].ToString() +
                                    " GROUP BY Inserted_On,Campaign_Name,File_Name ORDER BY Inserted_On,File_Name,Campaign_Name";
                    // With MissingSchemaAction.Ignore, result columns the typed Reports table does
                    // not define are dropped, so a column alias renamed in the SQL reaches the
                    // layout as an empty field rather than raising an error.
                    dsFileReports.Tables["Reports"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);
                    
                    // MapPath resolves the relative path against the page's own folder, so the
                    // layouts are read from a sibling IPPhoneReports folder.
                    myReport.Load(Server.MapPath("../IPPhoneReports/DateWiseFile.rpt"));
                }
                else if (Request.QueryString["ReportName"].ToString() == "Campaign Wise")
                {
                    // Same counters as Date Wise, grouped by Campaign_Name only, so all files and
                    // insert dates of one campaign fold into a single row.
                    string search = "SELECT Campaign_Name,COUNT(SrNo) TotalCall, SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber," +
                                    "SUM(CASE WHEN Do_Not_Call = 1 THEN 1 ELSE 0 END) DND," +
                                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed," +
                                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain " +
                                    "FROM Campaign_" + SafeSqlName(Request.QueryString["ProcessId"].ToString()) + "_Mapping Campaign_Mapping JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Campaign_Mapping.Campaign_Id " +
                                    " JOIN File_" + SafeSqlName(Request.QueryString["ProcessId"].ToString())    + "_Master ON File_" + SafeSqlName(Request.QueryString["ProcessId"].ToString())                                    
                                    + "_Master.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 " + Session["FileCondition"].ToString() + " GROUP BY Campaign_Name ORDER BY Campaign_Name";
                    // Merges into the same Reports table as the other file cases; only one case
                    // runs per request, so the table holds one result.
                    dsFileReports.Tables["Reports"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../IPPhoneReports/CampaighWiseFile.rpt"));
                }

                // A plain if rather than else if, so it is still tested after Date Wise or
                // Campaign Wise matched; the names differ, so at most one of the three cases loads
                // a layout.
                if (Request.QueryString["ReportName"].ToString() == "File Wise")
                {
                    string search = "SELECT File_Name,COUNT(SrNo) TotalCall, SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber," +
                                    "SUM(CASE WHEN Do_Not_Call = 1 THEN 1 ELSE 0 END) DND," +
                                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed," +
                                    "SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled," +
                                    "SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain " +
                                    "FROM Campaign_" + SafeSqlName(Request.QueryString["ProcessId"].ToString()) + "_Mapping Campaign_Mapping JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Campaign_Mapping.Campaign_Id " +
                                    " JOIN File_" + SafeSqlName(Request.QueryString["ProcessId"].ToString())    + "_Master ON File_" + SafeSqlName(Request.QueryString["ProcessId"].ToString())
                                    + "_Master.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 " + Session["FileCondition"].ToString() + " GROUP BY File_Name ORDER BY File_Name";
                    // Same counters again, here one row per File_Name across all campaigns and
                    // dates.
                    dsFileReports.Tables["Reports"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../IPPhoneReports/FileWise.rpt"));
                }
                
                // Binds the whole set once for whichever file case ran.
                myReport.SetDataSource(dsFileReports);
                
                // FromDate and ToDate are passed through as text; each of the three file layouts
                // has to declare both parameters, and a request without either key throws before
                // the viewer is set.
                myReport.SetParameterValue("FromDate", Request.QueryString["FromDate"].ToString());
                myReport.SetParameterValue("ToDate", Request.QueryString["ToDate"].ToString());

                // Keeps the parameter values set above when the viewer refreshes or pages, instead
                // of prompting for them again.
                CrystalReportViewer1.ReuseParameterValuesOnRefresh = true;
                CrystalReportViewer1.ReportSource = myReport;
                // An integer Unit is measured in pixels, so the viewer is fixed at 1000 pixels
                // wide.
                CrystalReportViewer1.Width = new Unit(1000);
                // The log entry is written only after every step above succeeded, since any
                // exception jumps straight to the catch.
                AddUserLog("File Report : " + Request.QueryString["ReportName"].ToString());
            }
            else if (Request.QueryString["ReportName"] != null)
            {               
                // Every Group, Service Response and Average Response case loads the same rows: the
                // non-hourly ones call getACDReport, the hourly ones getACDReportHourly, and only
                // the layout differs. GroupSearchCOndition is put between quotes exactly as
                // stored, so its own quotes must already be doubled; the Called No. case undoes
                // that doubling. Session keys are case-insensitive, so this spelling and
                // GroupSearchCondition read the same entry.
                if (Request.QueryString["ReportName"].ToString() == "Group Abandon")
                {
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReport @SqlCondition = '" +
                       Session["GroupSearchCOndition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    // Convert.ToString leaves a missing ReportTo as null, which never equals
                    // "Excel", so such a request gets the on-screen layout; the test is
                    // case-sensitive, so "excel" does too. The Excel layout chosen here is the one
                    // exported to disk further down.
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupAbandonReportExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupAbandonReport.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Group Abandon(Hourly)")
                {
                    // The hourly procedure also takes @sDuration from the Duration key; SqlText
                    // doubles any quotes in it and turns a missing key into an empty string, so
                    // the call still runs.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReportHourly @SqlCondition = '" +
                       Session["GroupSearchCOndition"].ToString() + "',@sDuration = '" + SqlText(Convert.ToString(Request.QueryString["Duration"])) + "'")
                        , true, MissingSchemaAction.Ignore);
                    // Same choice of layout by ReportTo as in the non-hourly case.
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupAbandonHourlyReportExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupAbandonHourlyReport.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Group Answered")
                {
                    // Same getACDReport rows as Group Abandon; only the layout pair differs.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReport @SqlCondition = '" +
                       Session["GroupSearchCOndition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupAnsweredReportExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupAnsweredReport.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Group Answered(Hourly)")
                {
                    // Same hourly call as Group Abandon(Hourly), with the answered layouts.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReportHourly @SqlCondition = '" +
                       Session["GroupSearchCOndition"].ToString() + "',@sDuration = '" + SqlText(Convert.ToString(Request.QueryString["Duration"])) + "'")
                        , true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupAnsweredReportHourlyExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupAnsweredReportHourly.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Group Performance")
                {
                    // Same getACDReport rows once more, shown with the performance layouts.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReport @SqlCondition = '" +
                       Session["GroupSearchCOndition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupPerformanceReportExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupPerformanceReport.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Group Performance(Hourly)")
                {
                    // Hourly rows for the performance layouts, fetched exactly as in the other
                    // hourly cases.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReportHourly @SqlCondition = '" +
                        Session["GroupSearchCOndition"].ToString() + "',@sDuration = '" + SqlText(Convert.ToString(Request.QueryString["Duration"])) + "'")
                        , true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupPerformanceReportHourlyExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupPerformanceReportHourly.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Group Performance Combined")
                {
                    // Combined differs from Group Performance only in which layout pair it loads.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReport @SqlCondition = '" +
                        Session["GroupSearchCOndition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupPerformanceCombinedReportExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupPerformanceCombinedReport.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Group Performance Combined(Hourly)")
                {
                    // Same hourly call as above, with the combined hourly layouts.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReportHourly @SqlCondition = '" +
                        Session["GroupSearchCOndition"].ToString() + "',@sDuration = '" + SqlText(Convert.ToString(Request.QueryString["Duration"])) + "'")
                        , true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupPerformanceCombinedReportHourlyExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupPerformanceCombinedReportHourly.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Service Response Performance")
                {
                    // Service response figures come from the same getACDReport result as the group
                    // reports.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReport @SqlCondition = '" +
                        Session["GroupSearchCOndition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/ServiceResponsePerformanceExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/ServiceResponsePerformance.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Service Response Performance(Hourly)")
                {
                    // Same hourly call, with the service response layouts.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReportHourly @SqlCondition = '" +
                        Session["GroupSearchCOndition"].ToString() + "',@sDuration = '" + SqlText(Convert.ToString(Request.QueryString["Duration"])) + "'")
                        , true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/ServiceResponsePerformanceHourlyExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/ServiceResponsePerformanceHourly.rpt"));
                    }
                }

                else if (Request.QueryString["ReportName"].ToString() == "Average Response Speed")
                {
                    // Same getACDReport rows, shown with the average response speed layouts.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReport @SqlCondition = '" +
                        Session["GroupSearchCOndition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/AverageResponseSpeedExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/AverageResponseSpeed.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Average Response Speed(Hourly)")
                {
                    // Same hourly call, with the average response speed hourly layouts.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReportHourly @SqlCondition = '" +
                       Session["GroupSearchCOndition"].ToString() + "',@sDuration = '" + SqlText(Convert.ToString(Request.QueryString["Duration"])) + "'")
                        , true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/AverageResponseSpeedHourlyExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/AverageResponseSpeedHourly.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Group Queue")
                {
                    // Queue report, again from getACDReport; only its layout pair is its own.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReport @SqlCondition = '" +
                        Session["GroupSearchCOndition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupQueueReportExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupQueueReport.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Group Queue(Hourly)")
                {
                    // Last hourly case, fetched like the others.
                    dsCDRReport.Tables["CDR_Performance"].Merge(FunctionClassObj.GetData("getACDReportHourly @SqlCondition = '" +
                       Session["GroupSearchCOndition"].ToString() + "',@sDuration = '" + SqlText(Convert.ToString(Request.QueryString["Duration"])) + "'")
                        , true, MissingSchemaAction.Ignore);
                    if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupQueueReportHourlyExcel.rpt"));
                    }
                    else
                    {
                        myReport.Load(Server.MapPath("../CDRReports/GroupQueueReportHourly.rpt"));
                    }
                }
                else if (Request.QueryString["ReportName"].ToString() == "Date Wise CDR")
                {

                    // Detail CDR rows go into the CDR table through getDateWiseCDR, with the
                    // condition again quoted as stored. There is no separate Excel layout here, so
                    // an Excel request exports this same layout.
                    dsCDRReport.Tables["CDR"].Merge(FunctionClassObj.GetData("getDateWiseCDR @sSQlCondition='"+Session["GroupSearchCondition"].ToString()+"'"), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../CDRReports/dateWiseCDR.rpt"));
                }
                else if (Request.QueryString["ReportName"].ToString() == "Date Wise CDR DID Email")
                {
                    // Fetches the same rows and loads the same layout as Date Wise CDR, but always
                    // exports to .xls and mails the file whatever ReportTo says. It then returns
                    // before the shared binding and logging steps, so no AddUserLog entry is
                    // written for this case.
                    dsCDRReport.Tables["CDR"].Merge(FunctionClassObj.GetData("getDateWiseCDR @sSQlCondition='" + Session["GroupSearchCondition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../CDRReports/dateWiseCDR.rpt"));
                    // Binding and parameters are set here because the return below skips the
                    // shared ones after the cases.
                    myReport.SetDataSource(dsCDRReport);

                    myReport.SetParameterValue("StartTime", Request.QueryString["StartTime"].ToString());
                    myReport.SetParameterValue("EndTime", Request.QueryString["EndTime"].ToString());

                    // The session id names the folder, so each session writes into its own
                    // directory under temp.
                    string file_path = Session.SessionID.ToString();
                    if (!System.IO.Directory.Exists(Server.MapPath("~//temp//" + file_path)))
                    {
                        System.IO.Directory.CreateDirectory(Server.MapPath("~//temp//"  + file_path ));
                    }
                
                    // The file takes the report name, e.g. ~\temp\<session id>\Date Wise CDR DID
                    // Email.xls, so repeated sends in one session use one path.
                    string file_name = "~\\temp\\" + file_path + "\\" + Request.QueryString["ReportName"].ToString() + ".xls";
                    // ExcelRecord writes the record-style Excel export to the mapped physical
                    // path; the mails below attach that same file.
                    myReport.ExportToDisk(ExportFormatType.ExcelRecord, Server.MapPath(file_name));
                    // The document is disposed as soon as the file is written; Page_Unload calls
                    // Close and Dispose on it again later.
                    myReport.Dispose();


                    // Each row pairs a recipient address from DID_Master with the sending address
                    // and SMTP settings of its linked Email_Accounts row. WHERE 1 = 1 lets
                    // sDIDCondition be appended as zero or more AND clauses.
                    dtMain = FunctionClassObj.GetData("SELECT DID_Master.Email_Id EmailTo,Email_Accounts.Email_Id EmailFrom,USER_NAME,Password,SMTP_Server,SMTP_Port,SMTP_isSSL FROM DID_Master JOIN Email_Accounts ON DID_Master.Account_Id = Email_Accounts.Account_Id WHERE 1 = 1 " + Session["sDIDCondition"].ToString());


                    // One mail per row; with no rows nothing is sent and the label ends up empty.
                    for (int i = 0; i < dtMain.Rows.Count; i++)
                    {
                        // Every recipient gets the same file as attachment. SMTP_isSSL goes
                        // through its text form: a bit column prints True or False, which
                        // Convert.ToBoolean accepts, while other text throws a FormatException and
                        // stops the loop at that row. Each SendMail result is appended after a
                        // <BR>.
                        sMessage = sMessage + "<BR>" + FunctionClassObj.SendMail(dtMain.Rows[i]["EmailTo"].ToString(), "", "", dtMain.Rows[i]["EmailFrom"].ToString(), "SANWeBCRM : Date wise CDR DID report Email", "Please find attachement for report", new string[] { Server.MapPath(file_name) }, dtMain.Rows[i]["SMTP_Server"].ToString(), dtMain.Rows[i]["USER_NAME"].ToString(), dtMain.Rows[i]["Password"].ToString(), dtMain.Rows[i]["SMTP_Port"].ToString(), Convert.ToBoolean(dtMain.Rows[i]["SMTP_isSSL"].ToString()));
                    }

                    // Shows the collected send results on the page in place of a report.
                    lblmsg.Text = sMessage;
                    lblmsg.Visible = true;

                    // Leaves the handler early; Page_Unload still closes and disposes myReport.
                    return;
                }
                else if (Request.QueryString["ReportName"].ToString() == "Extension Wise CDR")
                {
                    // Same procedure and CDR table as Date Wise CDR; only the layout differs.
                    dsCDRReport.Tables["CDR"].Merge(FunctionClassObj.GetData("getDateWiseCDR @sSQlCondition='" + Session["GroupSearchCondition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../CDRReports/ExtentionWiseCDR.rpt"));
                }
                else if (Request.QueryString["ReportName"].ToString() == "Agent CDR Summary")
                {
                    // Per-agent summary rows go into the CDRSummary table.
                    dsCDRReport.Tables["CDRSummary"].Merge(FunctionClassObj.GetData("getAgentCDRSummary @sSQlCondition='" + Session["GroupSearchCondition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../CDRReports/AgentCDRSummary.rpt"));
                }
                else if (Request.QueryString["ReportName"].ToString() == "Extension CDR Summary")
                {
                    // Shares the CDRSummary table with the agent summary; only one of the two runs
                    // per request.
                    dsCDRReport.Tables["CDRSummary"].Merge(FunctionClassObj.GetData("getExtensionCDRSummary @sSQlCondition='" + Session["GroupSearchCondition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../CDRReports/ExtentionCDRSummary.rpt"));
                }
                else if (Request.QueryString["ReportName"].ToString() == "Called No. Wise Summary")
                {
                    // Here the condition is appended as SQL text rather than passed as a quoted
                    // literal, so Replace turns the doubled quotes stored in session back into
                    // single ones. The left joins make extension and DID columns available to that
                    // condition without removing CDR rows by themselves. Rows with out_in equal to
                    // ACD or NULL are left out. COUNT skips NULL, so CDR rows with no Called_No
                    // form one group whose Count_No is 0.
                    dsCDRReport.Tables["CDR"].Merge(FunctionClassObj.GetData("SELECT CDR.Called_No,Count(CDR.Called_No) Count_No FROM CDR LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_no = Admin_Extention_Master.Extention_No LEFT OUTER JOIN DID_Master ON CDR.did_no = DID_Master.DID_No WHERE cdr.out_in !='ACD' " + Session["GroupSearchCOndition"].ToString().Replace("''", "'") + " GROUP BY CDR.Called_No "), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../CDRReports/CalledNOWiseSummary.rpt"));
                }
                else if (Request.QueryString["ReportName"].ToString() == "Called End Summary")
                {
                    // Call end summary rows go into the CallEndAt table.
                    dsCDRReport.Tables["CallEndAt"].Merge(FunctionClassObj.GetData("getCalledEndSummary @sSQlCondition='" + Session["GroupSearchCondition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../CDRReports/CalEndAt.rpt"));
                }
                
                else if (Request.QueryString["ReportName"].ToString() == "Datewise Performance Report")
                {
                    // Date-wise performance rows fill CDR_Performance1, separate from the
                    // CDR_Performance table of the group reports.
                    dsCDRReport.Tables["CDR_Performance1"].Merge(FunctionClassObj.GetData("getDatewisePerformanceReport @sSQlCondition='" + Session["GroupSearchCondition"].ToString() + "'"), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../CDRReports/DatewisePerformanceReport.rpt"));
                }
                else if (Request.QueryString["ReportName"].ToString() == "Datewise Performance Report Type 2")
                {
                    // Type 2 combines two filters: GroupSearchCOndition as @SqlCondition1 and
                    // AMSSearchCondition as @SqlCondition2, both placed between quotes as stored.
                    string search = " getACDPerformanceReportDateWise @SqlCondition1 = '" + Session["GroupSearchCOndition"].ToString() + "',@SqlCondition2 = '" + Session["AMSSearchCondition"].ToString() + "'";
                    dsCDRReport.Tables["ACDPerFormance"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../CDRReports/DatewisePerformanceReportType2.rpt"));
                }
               
                // Shared tail for every CDR case except DID Email. Each layout must declare
                // StartTime and EndTime, and a request without those keys throws here.
                myReport.SetDataSource(dsCDRReport);
                myReport.SetParameterValue("StartTime", Request.QueryString["StartTime"].ToString());
                myReport.SetParameterValue("EndTime", Request.QueryString["EndTime"].ToString());

                // For the Group, Service Response and Average Response cases, ReportTo=Excel has
                // already picked the Excel layout above; for the other cases the on-screen layout
                // is the one exported.
                if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                {

                    // Same per-session folder as in the DID Email case.
                    string file_path = Session.SessionID.ToString();
                    if (!System.IO.Directory.Exists(Server.MapPath("~//temp//" + file_path)))
                    {
                        System.IO.Directory.CreateDirectory(Server.MapPath("~//temp//" + file_path));
                    }
                    // The .xls name is the ReportName as given, e.g. Group Queue(Hourly) becomes
                    // ~\temp\<session id>\Group Queue(Hourly).xls.
                    string file_name = "~\\temp\\" + file_path + "\\" + Request.QueryString["ReportName"].ToString() + ".xls";
                    myReport.ExportToDisk(ExportFormatType.ExcelRecord, Server.MapPath(file_name));
                    myReport.Dispose();

                    // The browser is sent to the exported file instead of getting the viewer.
                    Response.Redirect(file_name);
                }
                else
                {
                    // On-screen path: the viewer renders myReport with the parameter values set
                    // above.
                    CrystalReportViewer1.ReuseParameterValuesOnRefresh = true;
                    CrystalReportViewer1.ReportSource = myReport;
                    CrystalReportViewer1.Width = new Unit(1000);
                }
                // The CDR log entry names the report that was built.
                AddUserLog("CDR Report : " + Request.QueryString["ReportName"].ToString());
            }
            else if (Request.QueryString["IPReportName"] != null)
            {
                // Holds the query text of whichever IP phone case matches.
                string ssp = "";

                // Date Wise and Extension Wise run the same query and differ only in layout. The
                // three tests are separate ifs on distinct names, so at most one runs.
                if (Request.QueryString["IPReportName"].ToString() == "Date Wise")
                {
                    // IPPhoneSearchCondition is appended after Where 1=1, so it must be empty or
                    // start with AND.
                    ssp = "SELECT Log_Date,Agent_Name,Ext_No,Computer_Name,Xlite_Status FROM IPPhone_Log Where 1=1 " + Session["IPPhoneSearchCondition"].ToString() + " ORDER BY log_Date ";                    
                    dsXLiteReport.Tables["XLite_Log"].Merge(FunctionClassObj.GetData(ssp), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../IPPhoneReports/DateWise.rpt"));
                }
                if (Request.QueryString["IPReportName"].ToString() == "Extension Wise")
                {
                    ssp = "SELECT Log_Date,Agent_Name,Ext_No,Computer_Name,Xlite_Status FROM IPPhone_Log Where 1=1 " + Session["IPPhoneSearchCondition"].ToString() + " ORDER BY log_Date ";                    
                    dsXLiteReport.Tables["XLite_Log"].Merge(FunctionClassObj.GetData(ssp), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../IPPhoneReports/ExtensionWise.rpt"));
                }
                if (Request.QueryString["IPReportName"].ToString() == "Extension Wise Summary")
                {
                    // Counts rows per extension, status and day. The day is style 103 text
                    // (dd/mm/yyyy), so an extension with four rows of one status on one day yields
                    // a single row with State_Count 4.
                    ssp = "SELECT Convert(Varchar,Log_Date,103) Log_Date,Ext_No,Xlite_Status,Count(Xlite_Status) State_Count FROM IPPhone_Log Where 1=1 " + Session["IPPhoneSearchCondition"].ToString() + " group by Ext_No,XLite_Status,Convert(Varchar,Log_Date,103)";
                    dsXLiteReport.Tables["XLite_Log"].Merge(FunctionClassObj.GetData(ssp), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../IPPhoneReports/ExtensionWiseSummary.rpt"));
                }
                
                
                // Binds the IP phone set for whichever case ran.
                myReport.SetDataSource(dsXLiteReport);

                myReport.SetParameterValue("StartTime", Request.QueryString["StartTime"].ToString());
                myReport.SetParameterValue("EndTime", Request.QueryString["EndTime"].ToString());

                // Same Excel path as in the CDR branch, with the file named after IPReportName,
                // e.g. Extension Wise Summary.xls.
                if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                {
                    string file_path = Session.SessionID.ToString();
                    if (!System.IO.Directory.Exists(Server.MapPath("~//temp//" + file_path)))
                    {
                        System.IO.Directory.CreateDirectory(Server.MapPath("~//temp//"  + file_path ));
                    }

                    string file_name = "~\\temp\\" + file_path + "\\" + Request.QueryString["IPReportName"].ToString() + ".xls";
                    myReport.ExportToDisk(ExportFormatType.ExcelRecord, Server.MapPath(file_name));
                    myReport.Dispose();


                    Response.Redirect(file_name);
                }
                else
                {
                    // On-screen path with the same viewer settings as the other branches.
                    CrystalReportViewer1.ReuseParameterValuesOnRefresh = true;
                    CrystalReportViewer1.ReportSource = myReport;
                    CrystalReportViewer1.Width = new Unit(1000);
                }
                // The IP phone log entry names the report that was built.
                AddUserLog("IP Phone Report : " + Request.QueryString["IPReportName"].ToString());
            }
            else if (Request.QueryString["ReportType"] != null)
            {
                // The AMS cases fill two sets: raw log cases use dsDateWise and summary cases use
                // dsAgentSummary, so each case binds its own set instead of one binding after the
                // chain.
                if (Request.QueryString["ReportType"].ToString() == "Log")
                {
                    // This search is the member field, not a local as in the other branches. The
                    // session searchQuery holds a whole SELECT; appending ORDER BY means it must
                    // end with its filter and carry no ORDER BY of its own.
                    search = Session["searchQuery"].ToString() + " ORDER BY Log_Date";

                    dsDateWise.Tables["AMS_Log"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/Log.rpt"));
                    myReport.SetDataSource(dsDateWise);
                }
                else if (Request.QueryString["ReportType"].ToString() == "DateWiseLog")
                {
                    // DateWiseLog runs the same query as Log; only the layout differs.
                    search = Session["searchQuery"].ToString() + " ORDER BY Log_Date";

                    dsDateWise.Tables["AMS_Log"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/DateWiseLog.rpt"));
                    myReport.SetDataSource(dsDateWise);
                }
                else if (Request.QueryString["ReportType"].ToString() == "ExtentionNoWise")
                {

                    // Sorts by Extention_no within each Log_Date value.
                    search = Session["searchQuery"].ToString() + " ORDER BY Log_Date,Extention_no";

                    dsDateWise.Tables["AMS_Log"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/ExtentionWise.rpt"));
                    myReport.SetDataSource(dsDateWise);
                }
                else if (Request.QueryString["ReportType"].ToString() == "StatusWise")
                {
                    // Sorts by State within each Log_Date value.
                    search = Session["searchQuery"].ToString() + " ORDER BY Log_Date,State";

                    dsDateWise.Tables["AMS_Log"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/StatusWise.rpt"));
                    myReport.SetDataSource(dsDateWise);
                }
                else if (Request.QueryString["ReportType"].ToString() == "AgentWise")
                {
                    // Sorts by Agent_Name within each Log_Date value.
                    search = Session["searchQuery"].ToString() + " ORDER BY Log_Date,Agent_Name";

                    dsDateWise.Tables["AMS_Log"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/AgentWise.rpt"));
                    myReport.SetDataSource(dsDateWise);
                }
                else if (Request.QueryString["ReportType"].ToString() == "AgentStatusWise")
                {
                    // Same rows and order as AgentWise, with its own layout.
                    search = Session["searchQuery"].ToString() + " ORDER BY Log_Date,Agent_Name";

                    dsDateWise.Tables["AMS_Log"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/AgentStatusWise.rpt"));
                    myReport.SetDataSource(dsDateWise);
                }
                else if (Request.QueryString["ReportType"].ToString() == "BreakWise")
                {
                    // Adds AND BREAK_NAME IS NOT NULL before the ordering, so the stored query
                    // must end in a WHERE clause that an AND can extend, and only rows with a
                    // break name remain.
                    search = Session["searchQuery"].ToString() + " AND BREAK_NAME IS NOT NULL ORDER BY Log_Date,Agent_Name";

                    dsDateWise.Tables["AMS_Log"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/BreakWise.rpt"));
                    myReport.SetDataSource(dsDateWise);
                }
                else if (Request.QueryString["ReportType"].ToString() == "AgentBreakWise")
                {
                    // Same break rows and order as BreakWise, with its own layout.
                    search = Session["searchQuery"].ToString() + " AND BREAK_NAME IS NOT NULL ORDER BY Log_Date,Agent_Name";

                    dsDateWise.Tables["AMS_Log"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/AgentBreakWise.rpt"));
                    myReport.SetDataSource(dsDateWise);
                }
                else if (Request.QueryString["ReportType"].ToString() == "DateWiseSummary")
                {
                    // The whole stored query is passed to the procedure as one string literal, so
                    // its quotes are doubled first: a filter State = 'Ready' arrives inside the
                    // literal as State = ''Ready''. Unlike GroupSearchCOndition, searchQuery is
                    // therefore stored with plain single quotes.
                    dtMain = FunctionClassObj.GetData("getAMSDateWiseSummary '" + Session["searchQuery"].ToString().Replace("'", "''") + "'");

                    // dtMain is a member table reused by every summary case; its rows land in
                    // AMSReport.
                    dsAgentSummary.Tables["AMSReport"].Merge(dtMain, true, MissingSchemaAction.Ignore);
                    
                    myReport.Load(Server.MapPath("../AMSReports/DateWiseReport.rpt"));
                    myReport.SetDataSource(dsAgentSummary);
                }
                else if (Request.QueryString["ReportType"].ToString() == "AgentSummary")
                {
                    // Same procedure call pattern, followed by a grand total row before merging.
                    dtMain = FunctionClassObj.GetData("getAMSAgentSummary '" + Session["searchQuery"].ToString().Replace("'", "''") + "'");

                    // Each Compute sums one column over the rows already in dtMain; the empty
                    // filter selects all of them. With agents at Call_Offered 10, 5 and 0 the
                    // Total row gets 15. On an empty result Sum yields DBNull, so the Total row
                    // has empty figures. A column missing from the procedure result makes the
                    // indexer throw, which ends in the catch.
                    DataRow dr2 = dtMain.NewRow();
                    dr2["Agent_Name"] = "Total";
                    dr2["Call_Offered"] = dtMain.Compute("Sum(Call_Offered)", "");
                    dr2["Call_Ansd"] = dtMain.Compute("Sum(Call_Ansd)", "");
                    dr2["Call_Abnd"] = dtMain.Compute("Sum(Call_Abnd)", "");
                    dr2["Outgoing_Call"] = dtMain.Compute("Sum(Outgoing_Call)", "");
                    dr2["CallConnected_Outgoing"] = dtMain.Compute("Sum(CallConnected_Outgoing)", "");
                    dr2["Total_Ring"] = dtMain.Compute("Sum(Total_Ring)", "");
                    dr2["Total_Hold"] = dtMain.Compute("Sum(Total_Hold)", "");
                    dr2["Total_Break"] = dtMain.Compute("Sum(Total_Break)", "");
                    dr2["Total_EMail"] = dtMain.Compute("Sum(Total_EMail)", "");

                    dr2["Incoming_Talk_Time"] = dtMain.Compute("Sum(Incoming_Talk_Time)", "");
                    dr2["Outgoing_Talk_Time"] = dtMain.Compute("Sum(Outgoing_Talk_Time)", "");
                    dr2["Email_Time"] = dtMain.Compute("Sum(Email_Time)", "");
                    dr2["Total_Talk_Time"] = dtMain.Compute("Sum(Total_Talk_Time)", "");
                    dr2["Total_Ring_Time"] = dtMain.Compute("Sum(Total_Ring_Time)", "");
                    dr2["Abandon_Time"] = dtMain.Compute("Sum(Abandon_Time)", "");
                    dr2["Idle_Time"] = dtMain.Compute("Sum(Idle_Time)", "");
                    dr2["Break_Time"] = dtMain.Compute("Sum(Break_Time)", "");
                    dr2["Busy"] = dtMain.Compute("Sum(Busy)", "");
                    dr2["Hold_Time"] = dtMain.Compute("Sum(Hold_Time)", "");
                    dr2["Total_Time"] = dtMain.Compute("Sum(Total_Time)", "");
                    dr2["Login_Hrs"] = dtMain.Compute("Sum(Login_Hrs)", "");
                    dr2["Total_Break1"] = dtMain.Compute("Sum(Total_Break1)", "");
                    dr2["Total_Break2"] = dtMain.Compute("Sum(Total_Break2)", "");
                    dr2["Break_Time1"] = dtMain.Compute("Sum(Break_Time1)", "");
                    dr2["Break_Time2"] = dtMain.Compute("Sum(Break_Time2)", "");
                    dr2["Login_Count"] = dtMain.Compute("Sum(Login_Count)", "");
                    dr2["Logout_Count"] = dtMain.Compute("Sum(Logout_Count)", "");
                    // Added only after every sum is taken, so it becomes the last row of dtMain
                    // and no sum counts it.
                    dtMain.Rows.Add(dr2);

                    // The Total row reaches the layout as an ordinary AMSReport row whose
                    // Agent_Name is Total.
                    dsAgentSummary.Tables["AMSReport"].Merge(dtMain, true, MissingSchemaAction.Ignore);
                    
                    myReport.Load(Server.MapPath("../AMSReports/AgentSummaryReport.rpt"));
                    myReport.SetDataSource(dsAgentSummary);
                }
                else if (Request.QueryString["ReportType"].ToString() == "AgentSummaryCampaignWise")
                {
                    // AgentSummaryCampaignWise and CampaignWiseAgentSummary call the same
                    // procedure; only their layouts differ.
                    dtMain = FunctionClassObj.GetData("getAMSAgentSummaryCampaignWise '" + Session["searchQuery"].ToString().Replace("'", "''") + "'");

                    dsAgentSummary.Tables["AMSReport"].Merge(dtMain, true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/AgentSummaryCampaignWiseReport.rpt"));
                    myReport.SetDataSource(dsAgentSummary);
                }
                else if (Request.QueryString["ReportType"].ToString() == "CampaignWiseAgentSummary")
                {
                    dtMain = FunctionClassObj.GetData("getAMSAgentSummaryCampaignWise '" + Session["searchQuery"].ToString().Replace("'", "''") + "'");

                    dsAgentSummary.Tables["AMSReport"].Merge(dtMain, true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/CampaignSummaryAgentWiseReport.rpt"));
                    myReport.SetDataSource(dsAgentSummary);
                }
                else if (Request.QueryString["ReportType"].ToString() == "AgentSummaryCDR")
                {
                    // Two session filters, searchQuery and searchQuery2, each quote-doubled, go to
                    // the procedure with CDR figures; the result then gets the same Total row as
                    // AgentSummary.
                    dtMain = FunctionClassObj.GetData("getAMSAgentSummaryWithCDR @sSQlCondition1='" + Session["searchQuery"].ToString().Replace("'", "''") + "',@sSQlCondition2='" + Session["searchQuery2"].ToString().Replace("'", "''") + "'");

                    // Same column list as the AgentSummary total; both procedures must return
                    // every one of these columns.
                    DataRow dr2 = dtMain.NewRow();
                    dr2["Agent_Name"] = "Total";
                    dr2["Call_Offered"] = dtMain.Compute("Sum(Call_Offered)", "");
                    dr2["Call_Ansd"] = dtMain.Compute("Sum(Call_Ansd)", "");
                    dr2["Call_Abnd"] = dtMain.Compute("Sum(Call_Abnd)", "");
                    dr2["Outgoing_Call"] = dtMain.Compute("Sum(Outgoing_Call)", "");
                    dr2["CallConnected_Outgoing"] = dtMain.Compute("Sum(CallConnected_Outgoing)", "");
                    dr2["Total_Ring"] = dtMain.Compute("Sum(Total_Ring)", "");
                    dr2["Total_Hold"] = dtMain.Compute("Sum(Total_Hold)", "");
                    dr2["Total_Break"] = dtMain.Compute("Sum(Total_Break)", "");
                    dr2["Total_EMail"] = dtMain.Compute("Sum(Total_EMail)", "");


                    dr2["Incoming_Talk_Time"] = dtMain.Compute("Sum(Incoming_Talk_Time)", "");
                    dr2["Outgoing_Talk_Time"] = dtMain.Compute("Sum(Outgoing_Talk_Time)", "");
                    dr2["Email_Time"] = dtMain.Compute("Sum(Email_Time)", "");
                    dr2["Total_Talk_Time"] = dtMain.Compute("Sum(Total_Talk_Time)", "");
                    dr2["Total_Ring_Time"] = dtMain.Compute("Sum(Total_Ring_Time)", "");
                    dr2["Abandon_Time"] = dtMain.Compute("Sum(Abandon_Time)", "");
                    dr2["Idle_Time"] = dtMain.Compute("Sum(Idle_Time)", "");
                    dr2["Break_Time"] = dtMain.Compute("Sum(Break_Time)", "");
                    dr2["Busy"] = dtMain.Compute("Sum(Busy)", "");
                    dr2["Hold_Time"] = dtMain.Compute("Sum(Hold_Time)", "");
                    dr2["Total_Time"] = dtMain.Compute("Sum(Total_Time)", "");
                    dr2["Login_Hrs"] = dtMain.Compute("Sum(Login_Hrs)", "");
                    dr2["Total_Break1"] = dtMain.Compute("Sum(Total_Break1)", "");
                    dr2["Total_Break2"] = dtMain.Compute("Sum(Total_Break2)", "");
                    dr2["Break_Time1"] = dtMain.Compute("Sum(Break_Time1)", "");
                    dr2["Break_Time2"] = dtMain.Compute("Sum(Break_Time2)", "");
                    dr2["Login_Count"] = dtMain.Compute("Sum(Login_Count)", "");
                    dr2["Logout_Count"] = dtMain.Compute("Sum(Logout_Count)", "");
                    dtMain.Rows.Add(dr2);

                    dsAgentSummary.Tables["AMSReport"].Merge(dtMain, true, MissingSchemaAction.Ignore);
                    
                    // Shares AgentSummaryReport.rpt with the AgentSummary case, so both results
                    // must fit that layout.
                    myReport.Load(Server.MapPath("../AMSReports/AgentSummaryReport.rpt"));
                    myReport.SetDataSource(dsAgentSummary);
                }
                else if (Request.QueryString["ReportType"].ToString() == "AgentDateWiseSummary")
                {
                    // Agent figures from the date-wise procedure, with no total row.
                    dtMain = FunctionClassObj.GetData("getAMSAgentSummaryDateWise '" + Session["searchQuery"].ToString().Replace("'", "''") + "'");

                    dsAgentSummary.Tables["AMSReport"].Merge(dtMain, true, MissingSchemaAction.Ignore);
                    
                    myReport.Load(Server.MapPath("../AMSReports/AgentDateWiseReport.rpt"));
                    myReport.SetDataSource(dsAgentSummary);
                }
                else if (Request.QueryString["ReportType"].ToString() == "AgentTimeWiseSummary")
                {
                    // Same pattern with getAMSAgentSummaryTimeWise and its own layout.
                    dtMain = FunctionClassObj.GetData("getAMSAgentSummaryTimeWise '" + Session["searchQuery"].ToString().Replace("'", "''") + "'");

                    dsAgentSummary.Tables["AMSReport"].Merge(dtMain, true, MissingSchemaAction.Ignore);
                    
                    myReport.Load(Server.MapPath("../AMSReports/AgentTimeWiseReport.rpt"));
                    myReport.SetDataSource(dsAgentSummary);
                }
                else if (Request.QueryString["ReportType"].ToString() == "CampaignSummary")
                {
                    // Campaign summary rows, with no total row.
                    dtMain = FunctionClassObj.GetData("getAMSCampaignSummary '" + Session["searchQuery"].ToString().Replace("'", "''") + "'");

                    dsAgentSummary.Tables["AMSReport"].Merge(dtMain, true, MissingSchemaAction.Ignore);
                    
                    myReport.Load(Server.MapPath("../AMSReports/CampaignWiseReport.rpt"));
                    myReport.SetDataSource(dsAgentSummary);
                }
                else if (Request.QueryString["ReportType"].ToString() == "CampaignDateWiseSummary")
                {
                    dtMain = FunctionClassObj.GetData("getAMSCampaignSummaryDateWise '" + Session["searchQuery"].ToString().Replace("'", "''") + "'");

                    dsAgentSummary.Tables["AMSReport"].Merge(dtMain, true, MissingSchemaAction.Ignore);
                    
                    myReport.Load(Server.MapPath("../AMSReports/CampaignDateWiseReport.rpt"));
                    myReport.SetDataSource(dsAgentSummary);
                }
                else if (Request.QueryString["ReportType"].ToString() == "AgentLoginLogoutSummary")
                {
                    // Runs searchQuery exactly as stored, with nothing appended, so row order is
                    // whatever that query defines.
                    search = Session["searchQuery"].ToString();
                    
                    dsDateWise.Tables["AMS_Log"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);

                    myReport.Load(Server.MapPath("../AMSReports/LoginLogout.rpt"));
                    myReport.SetDataSource(dsDateWise);
                }

                // Set for every ReportType case, so every AMS layout must declare StartTime and
                // EndTime.
                myReport.SetParameterValue("StartTime", Request.QueryString["StartTime"].ToString());
                myReport.SetParameterValue("EndTime", Request.QueryString["EndTime"].ToString());

                // Same Excel path again, with the file named after ReportType, e.g.
                // AgentSummary.xls.
                if (Convert.ToString(Request.QueryString["ReportTo"]) == "Excel")
                {
                    string file_path = Session.SessionID.ToString();
                    if (!System.IO.Directory.Exists(Server.MapPath("~//temp//" + file_path)))
                    {
                        System.IO.Directory.CreateDirectory(Server.MapPath("~//temp//" + file_path));
                    }

                    string file_name = "~\\temp\\" + file_path + "\\" + Request.QueryString["ReportType"].ToString() + ".xls";
                    myReport.ExportToDisk(ExportFormatType.ExcelRecord, Server.MapPath(file_name));
                    myReport.Dispose();


                    Response.Redirect(file_name);
                }
                else
                {
                    CrystalReportViewer1.ReuseParameterValuesOnRefresh = true;
                    CrystalReportViewer1.ReportSource = myReport;
                    CrystalReportViewer1.Width = new Unit(1000);
                }
                // The AMS log entry names the ReportType that was built.
                AddUserLog("AMS Report : " + Request.QueryString["ReportType"].ToString());
            }
            else if (Request.QueryString["ConferenceReportName"] != null)
            {
                // Conference reports have no Excel path and always use the viewer.
                string search = "";

                // Log and CallerIdWiseDetail run the same query. Start_Time comes back as style
                // 103 date plus style 108 time text, dd/mm/yyyy hh:mi:ss.
                // ConferenceSearchCondition follows WHERE 1 = 1, so it must be empty or begin with
                // AND.
                if (Request.QueryString["ConferenceReportName"].ToString() == "Log")
                {
                    search = "SELECT Room_No,Position,Caller_Id,Joinee,Channel,Convert(Varchar,Start_Time,103) + ' ' + Convert(Varchar,Start_Time,108) Start_Time,Duration FROM Conference_call WHERE 1 = 1 " + Session["ConferenceSearchCondition"].ToString() + " ORDER BY Start_Time,Room_No ";                    
                    dsConference.Tables["Conference_Call"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../ConferenceCall/Log.rpt"));
                }
                // A separate if on a distinct name, so at most one conference case runs.
                if (Request.QueryString["ConferenceReportName"].ToString() == "CallerIdWiseDetail")
                {
                    search = "SELECT Room_No,Position,Caller_Id,Joinee,Channel,Convert(Varchar,Start_Time,103) + ' ' + Convert(Varchar,Start_Time,108) Start_Time,Duration FROM Conference_call WHERE 1 = 1 " + Session["ConferenceSearchCondition"].ToString() + " ORDER BY Start_Time,Room_No ";
                    dsConference.Tables["Conference_Call"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../ConferenceCall/CallerIdWiseLog.rpt"));
                }
                if (Request.QueryString["ConferenceReportName"].ToString() == "CallerIdWiseSummery")
                {
                    // One row per Caller_Id with its call count and total Duration; three calls
                    // lasting 60, 30 and 10 give CallerId_Count 3 and Duration 100.
                    search = "SELECT Caller_Id,COUNT(Caller_Id) CallerId_Count,SUM(Duration) Duration FROM Conference_Call WHERE 1 = 1 " + Session["ConferenceSearchCondition"].ToString() + " GROUP BY Caller_Id ORDER BY Caller_Id ";
                    dsConference.Tables["Conference_Call"].Merge(FunctionClassObj.GetData(search), true, MissingSchemaAction.Ignore);
                    myReport.Load(Server.MapPath("../ConferenceCall/CallerIdWiseSummery.rpt"));
                }

                // Binds the conference set and sets the same StartTime and EndTime parameters as
                // the other branches.
                myReport.SetDataSource(dsConference);
                myReport.SetParameterValue("StartTime", Request.QueryString["StartTime"].ToString());
                myReport.SetParameterValue("EndTime", Request.QueryString["EndTime"].ToString());

                CrystalReportViewer1.ReuseParameterValuesOnRefresh = true;
                CrystalReportViewer1.ReportSource = myReport;
                CrystalReportViewer1.Width = new Unit(1000);
                // The conference log entry names the report that was built.
                AddUserLog("Conference Report : " + Request.QueryString["ConferenceReportName"].ToString());
            }
        }
        catch (Exception err)
        {
            // Only the message text is written. If the failure came before the viewer was given
            // myReport, the page shows this text in place of a report.
            Response.Write(err.Message);
        }
    }
    /// <summary>
    /// Runs after the page has rendered, so the viewer has finished with myReport before it is
    /// closed and disposed; the export paths have already disposed it once.
    /// </summary>
    protected void Page_Unload(object sender, EventArgs e)
    {
        myReport.Close();
        myReport.Dispose();
    }

    /// <summary>
    /// Removes every character that is not a word character (letters, digits, underscore), so it
    /// can only shorten the value: "12-A" becomes "12A" and "Proc 5" becomes "Proc5". A value made
    /// only of symbols becomes empty, giving table names like Campaign__Mapping.
    /// </summary>
    private static string SafeSqlName(string value)
    {
        return System.Text.RegularExpressions.Regex.Replace(value, @"[^\w]", "");
    }

    /// <summary>
    /// Doubles each single quote so the text can sit inside a T-SQL string literal, e.g. 60'min
    /// becomes 60''min; null becomes an empty string, so callers need no null check.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
}
