/*
 * Builds one of four reports from query-string filters and shows it in a Crystal Reports viewer.
 * Page_Load first turns each filter that is present into SQL text plus a matching SqlParameter,
 * then picks the query and .rpt layout by the "Report" value. It runs the query through
 * FunciotnClassObj.Query, adds the result to dsTicketSummery and binds that data set to the loaded
 * ReportDocument. The filter text must be complete before any query string is built, so the order
 * of steps in Page_Load matters. Page_Unload closes and disposes the same ReportDocument.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

public partial class Report : System.Web.UI.Page
{
    #region Designer generated code

    protected CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
    protected System.Web.UI.WebControls.Label lblmsg;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }


    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)(this.Context.ApplicationInstance); }
    }

    #endregion

    FunciotnClass FunciotnClassObj = new FunciotnClass();
    public string search = string.Empty;
    TicketSummery dsTicketSummery = new TicketSummery();
    ReportDocument myReport = new ReportDocument();
    string SQLQuery = "";
    /// <summary>
    /// SQLCondition filters the three summary queries on Message_Master columns. SQLCondition1
    /// filters the Ticket Detail subquery on Ticket_Master columns. Both start empty, so a request
    /// with no filters adds nothing after WHERE 1 = 1.
    /// </summary>
    string SQLCondition = "";
    string SQLCondition1 = "";
    List<SqlParameter> SQLParameters = new List<SqlParameter>();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["Report"] != null)
        {
            if (Request.QueryString["Process"] != null)
            {
                // Plain assignment to both conditions works only because this is the first filter
                // appended; later filters use += and must come after it.
                SQLCondition = SQLCondition1 = " AND Process_Id = @Process";
                SQLParameters.Add(new SqlParameter("@Process", Request.QueryString["Process"].ToString()));
            }
            if (Request.QueryString["TicketId"] != null)
            {
                // Ticket Detail filters whole tickets, so its filters go to SQLCondition1 against
                // ticket columns, while the other reports filter messages directly.
                if (Request.QueryString["Report"].ToString() == "Ticket Detail")
                {
                    // With Process=5 and TicketId=7, SQLCondition1 becomes " AND Process_Id =
                    // @Process AND Ticket_Master.Ticket_Id = @TicketId", with both parameters in
                    // the list.
                    SQLCondition1 += " AND Ticket_Master.Ticket_Id = @TicketId";
                }
                else
                {
                    SQLCondition += " AND Message_Master.Ticket_Id = @TicketId";
                }
                SQLParameters.Add(new SqlParameter("@TicketId", Request.QueryString["TicketId"].ToString()));
            }

            if (Request.QueryString["FromEmail"] != null)
            {
                if (Request.QueryString["Report"].ToString() == "Ticket Detail")
                {
                    // This is a substring match: FromEmail=abc matches any Reply_To containing
                    // abc. The wildcards are joined in SQL, so the parameter holds only the raw
                    // text.
                    SQLCondition1 += " AND Reply_To LIKE '%' + @FromEmail + '%'";
                }
                else
                {
                    SQLCondition += " AND [From] LIKE '%' + @FromEmail + '%'";
                }
                SQLParameters.Add(new SqlParameter("@FromEmail", Request.QueryString["FromEmail"].ToString()));
            }

            if (Request.QueryString["FromDate"] != null)
            {
                if (Request.QueryString["Report"].ToString() == "Ticket Detail")
                {
                    SQLCondition1 += " AND Start_Date >= @FromDate";
                }
                else
                {
                    SQLCondition += " AND Message_Date >= @FromDate";
                }
                // The date goes in as a string, and SQL Server converts it when comparing it with
                // the date column.
                SQLParameters.Add(new SqlParameter("@FromDate", Request.QueryString["FromDate"].ToString()));
            }

            if (Request.QueryString["ToDate"] != null)
            {
                if (Request.QueryString["Report"].ToString() == "Ticket Detail")
                {
                    SQLCondition1 += " AND Start_Date <= @ToDate";
                }
                else
                {
                    SQLCondition += " AND Message_Date <= @ToDate";
                }
                SQLParameters.Add(new SqlParameter("@ToDate", Request.QueryString["ToDate"].ToString()));
            }

            if (Request.QueryString["AgentName"] != null)
            {
                // The agent filter uses the same column name in both conditions, so it applies to
                // every report type.
                SQLCondition += " AND Agent_Name = @AgentName";
                SQLCondition1 += " AND Agent_Name = @AgentName";
                SQLParameters.Add(new SqlParameter("@AgentName", Request.QueryString["AgentName"].ToString()));
            }


            // Each block compares against a different name, exactly and case-sensitively, so at
            // most one query runs.
            if (Convert.ToString(Request.QueryString["Report"]) == "Ticket Summery")
            {
                // Each SUM(CASE…) counts the rows of one Type per process. For example, rows
                // Incoming EMail, Incoming EMail and Replied for one process give Incoming_EMail
                // 2, Replied 1 and 0 for the rest. WHERE 1 = 1 lets every appended condition begin
                // with AND.
                SQLQuery = "SELECT Process.Process_Name,SUM(CASE WHEN Type = 'Incoming EMail' THEN 1 ELSE 0 END) Incoming_EMail,SUM(CASE WHEN Type = 'Auto Response' THEN 1 ELSE 0 END) Auto_Response,SUM(CASE WHEN Type = 'Replied' THEN 1 ELSE 0 END) Replied,SUM(CASE WHEN Type = 'Updated' THEN 1 ELSE 0 END) Updated FROM Message_Master JOIN Process ON Process.Pid = Message_Master.Process_Id WHERE 1 = 1 " + SQLCondition + " GROUP BY Process.Process_Name ";
                dsTicketSummery.Tables.Add(FunciotnClassObj.Query(SQLQuery, SQLParameters.ToArray()));

                myReport.Load(Server.MapPath("TicketSummery.rpt"));
            }

            if (Convert.ToString(Request.QueryString["Report"]) == "Ticket Summery Agent Wise")
            {
                SQLQuery = "SELECT Process.Process_Name,Agent_Name,SUM(CASE WHEN Type = 'Incoming EMail' THEN 1 ELSE 0 END) Incoming_EMail,SUM(CASE WHEN Type = 'Auto Response' THEN 1 ELSE 0 END) Auto_Response,SUM(CASE WHEN Type = 'Replied' THEN 1 ELSE 0 END) Replied,SUM(CASE WHEN Type = 'Updated' THEN 1 ELSE 0 END) Updated FROM Message_Master JOIN Process ON Process.Pid = Message_Master.Process_Id WHERE 1 = 1 " + SQLCondition + " GROUP BY Process.Process_Name,Agent_Name ";
                dsTicketSummery.Tables.Add(FunciotnClassObj.Query(SQLQuery, SQLParameters.ToArray()));

                myReport.Load(Server.MapPath("TicketSummeryAgentWise.rpt"));
            }

            if (Convert.ToString(Request.QueryString["Report"]) == "Ticket Summery Date Wise")
            {
                // Style 103 renders the date as dd/mm/yyyy, so grouping by that same expression
                // gives one row per process and day.
                SQLQuery = "SELECT Process.Process_Name,Convert(Varchar,Message_Date,103) Message_Date,SUM(CASE WHEN Type = 'Incoming EMail' THEN 1 ELSE 0 END) Incoming_EMail,SUM(CASE WHEN Type = 'Auto Response' THEN 1 ELSE 0 END) Auto_Response,SUM(CASE WHEN Type = 'Replied' THEN 1 ELSE 0 END) Replied,SUM(CASE WHEN Type = 'Updated' THEN 1 ELSE 0 END) Updated FROM Message_Master JOIN Process ON Process.Pid = Message_Master.Process_Id WHERE 1 = 1 " + SQLCondition + " GROUP BY Process.Process_Name,Convert(Varchar,Message_Date,103) ";
                dsTicketSummery.Tables.Add(FunciotnClassObj.Query(SQLQuery, SQLParameters.ToArray()));

                myReport.Load(Server.MapPath("TicketSummeryDateWise.rpt"));
            }

            if (Convert.ToString(Request.QueryString["Report"]) == "Ticket Detail")
            {
                // The filters pick tickets, then every message of those tickets is listed. Styles
                // 103 and 108 join to form the day and hh:mi:ss text.
                SQLQuery = "SELECT Ticket_Id,Message_Id,Convert(Varchar,Message_Date,103) + ' ' + Convert(Varchar,Message_Date,108) Message_Date,[From],[To],Status,Agent_Name,[Type],Email_Status,No_Of_Try FROM Message_Master WHERE Ticket_Id IN (SELECT Ticket_Id FROM Ticket_Master WHERE 1 = 1" + SQLCondition1 + ") ORDER BY Message_Date";
                dsTicketSummery.Tables.Add(FunciotnClassObj.Query(SQLQuery, SQLParameters.ToArray()));

                myReport.Load(Server.MapPath("TicketDetail.rpt"));
            }

            // The data set is bound only after a layout has been loaded into myReport.
            myReport.SetDataSource(dsTicketSummery);
            // This keeps report parameter values when the viewer refreshes.
            CrystalReportViewer1.ReuseParameterValuesOnRefresh = true;
            CrystalReportViewer1.ReportSource = myReport;
            CrystalReportViewer1.Width = 1000;
        }
        else
        {
            // Shown only when the Report key is absent from the query string.
            lblmsg.Text = "Report Name Not Found !!";
        }

    }

    protected void Page_Unload(object sender, EventArgs e)
    {
        // Releases the report loaded in Page_Load once the page is finished.
        myReport.Close();
        myReport.Dispose();
    }
}
