/*
 * Code-behind for a QA report dashboard page. On the first load it reads flags from
 * QA_Setup_Master to mark whether reports are week-wise and to decide which report tabs are
 * visible. Static page methods serve client calls: BindDropdown returns the filter lists,
 * FetchReport picks a stored procedure from the report type and the week-wise flag and runs it,
 * and excelSession saves a DQR query in session. The static methods create a throwaway page
 * instance to reach GetDataSet, and every reply goes through Resposne as JSON with status "101"
 * for success or "404" for failure.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class Qa_Default2 : MyDataPage
{
    /// <summary>
    /// Status code for the reply. The static methods use a new instance each call, so a value set
    /// in one call never reaches another.
    /// </summary>
    string reponse = "202";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Setup reads happen only on the first request; postbacks skip both database reads.
        if (!IsPostBack)
        {
            CheckWeekWise();
            ShowHideReport();
        }
    }

    /// <summary>
    /// Hides all ten report tabs, then shows each tab whose exact label appears in the
    /// comma-separated show_report setting. For example, "DQR,QA Wise" shows only lidqr and
    /// liqawise. Because there is no trimming, "DQR, QA Wise" leaves QA Wise hidden, since " QA
    /// Wise" matches no label.
    /// </summary>
    public void ShowHideReport()
    {
        try
        {
            // Every tab starts hidden, so any label absent from the setting stays hidden.
            liagentwise.Visible = false;
            lidefectanalysis.Visible = false;
            liftrstatus.Visible = false;
            litimewisescore.Visible = false;
            lisalewise.Visible = false;
            liperformers.Visible = false;
            lidqr.Visible = false;
            liqawise.Visible = false;
            litlwise.Visible = false;
            liagentwisedetails.Visible = false;
            string showreport = FunctionClassObj.ExecuteScalarString("select show_report from QA_Setup_Master");
            string[] Str;
            Str = showreport.Split(',');
            // Unknown labels match no branch and are ignored; a repeated label just sets the same
            // tab visible again.
            for (int i = 0; i < Str.Length; i++)
            {
                if (Str[i] == "Agent Wise Graph")
                {
                    liagentwise.Visible = true;
                }
                else if (Str[i] == "Defect Analysis")
                {
                    lidefectanalysis.Visible = true;
                }
                else if (Str[i] == "FTR Status")
                {
                    liftrstatus.Visible = true;
                }
                else if (Str[i] == "Team Wise Score")
                {
                    // The "Team Wise Score" label controls litimewisescore.
                    litimewisescore.Visible = true;
                }
                else if (Str[i] == "Sale Wise")
                {
                    lisalewise.Visible = true;
                }
                else if (Str[i] == "Performers")
                {
                    liperformers.Visible = true;
                }
                else if (Str[i] == "DQR")
                {
                    lidqr.Visible = true;
                }
                else if (Str[i] == "QA Wise")
                {
                    liqawise.Visible = true;
                }
                else if (Str[i] == "TL Wise")
                {
                    litlwise.Visible = true;
                }
                else if (Str[i] == "Agent Wise Summary")
                {
                    liagentwisedetails.Visible = true;
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, such as a failed setup query, goes up to the page instead of leaving
            // the tabs half set.
            throw ex;
        }
    }

    /// <summary>
    /// Wraps the instance's FunctionClassObj so static page methods can run queries through an
    /// instance.
    /// </summary>
    public DataSet GetDataSet(string sqlString)
    {
        return FunctionClassObj.GetDataSet(sqlString);
    }

    /// <summary>
    /// Runs the chosen report for the given filters and returns the result set inside the JSON
    /// envelope.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string FetchReport(string tlid, string agentid, string qaid, string from, string to, string reporttype, string Process_id, string month)
    {
        // Stays "0" when there is no session and is passed to the procedure as the last argument.
        string userid = "0";
        Qa_Default2 q = new Qa_Default2();
        DataSet ds = new DataSet();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        try
        {
            // The flag is read on every call, so a setup change applies to the next request
            // without reloading the page.
            string ShowWeekWise = FunctionClassObj.ExecuteScalarString("select is_showreport_weekwise from QA_Setup_Master");

            if (HttpContext.Current.Session != null)
            {
                HttpContext.Current.Session["UserId"].ToString();
                userid = HttpContext.Current.Session["UserId"].ToString();
            }

            string sp = string.Empty;

            // AgentWise, SaleWise and Performers get a procedure here only when the flag is
            // exactly "False". When it is "True", the week-wise branches below handle them.
            if (reporttype == "AgentWise" && ShowWeekWise == "False")
            {
                sp = "QA_AGENT_WISE_report";
            }
            else if (reporttype == "DefectAnalysis")
            {
                sp = "QA_Defect_Analysis_report";
            }
            else if (reporttype == "FTRStatus")
            {
                sp = "QA_FTR_Status_Report";
            }
            else if (reporttype == "TeamWiseScore")
            {
                sp = "QA_Team_Wise_Score_Report";
            }
            else if (reporttype == "SaleWise" && ShowWeekWise == "False")
            {
                sp = "QA_Sale_Wise_Report";
            }
            else if (reporttype == "Performers" && ShowWeekWise == "False")
            {
                sp = "QA_Performers_Report";
            }
            else if (reporttype == "DQR")
            {
                sp = "QA_DQR_Report";
            }
            else if (reporttype == "QAWise")
            {
                sp = "QA_AuditWISE_report";
            }
            else if (reporttype == "TLWise")
            {
                sp = "QA_TL_WISE_REPORT";
            }
            else if (reporttype == "AgentWiseDetail")
            {
                sp = "QA_Telecaller_WISE_report";
            }
            // Week-wise procedures take seven arguments, with month in fourth place instead of
            // from and to.
            if (reporttype == "AgentWise" && ShowWeekWise == "True")
            {
                ds = q.GetDataSet("exec QA_AGENT_WISE_Report_WeekWise '" + SqlText(tlid) + "','" + SqlText(agentid) + "','" + SqlText(qaid) + "','" + SqlText(month) + "','" + SqlText(reporttype) + "','" + SqlText(Process_id) + "','" + userid + "'");
            }
            else if (reporttype == "SaleWise" && ShowWeekWise == "True")
            {
                ds = q.GetDataSet("exec QA_Sale_Wise_Report_WeekWise '" + SqlText(tlid) + "','" + SqlText(agentid) + "','" + SqlText(qaid) + "','" + SqlText(month) + "','" + SqlText(reporttype) + "','" + SqlText(Process_id) + "','" + userid + "'");
            }
            else if (reporttype == "Performers" && ShowWeekWise == "True")
            {
                ds = q.GetDataSet("exec QA_Performers_Report_WeekWise '" + SqlText(tlid) + "','" + SqlText(agentid) + "','" + SqlText(qaid) + "','" + SqlText(month) + "','" + SqlText(reporttype) + "','" + SqlText(Process_id) + "','" + userid + "'");
            }
            else
            {
                // Date-range procedures take eight positional arguments in this order: tlid,
                // agentid, qaid, from, to, reporttype, Process_id, userid. Every text argument
                // except userid is quote-escaped by SqlText.
                ds = q.GetDataSet("exec " + sp + " '" + SqlText(tlid) + "','" + SqlText(agentid) + "','" + SqlText(qaid) + "','" + SqlText(from) + "','" + SqlText(to) + "','" + SqlText(reporttype) + "','" + SqlText(Process_id) + "','" + userid + "'");
            }
            // This line is reached only after the query returns.
            q.reponse = "101";
        }
        catch (Exception)
        {
            // Any exception, including a missing session entry, gives "404". ds then keeps
            // whatever it held before the failure, which is the empty DataSet when the query
            // itself threw.
            q.reponse = "404";
        }
        return Resposne(q.reponse, ds);
    }

    /// <summary>
    /// Writes "1" into lblWeekWise when the setting is exactly "True", and "0" for any other value.
    /// </summary>
    public void CheckWeekWise()
    {
        try
        {
            string weekwise = FunctionClassObj.ExecuteScalarString("select is_showreport_weekwise from QA_Setup_Master");
            if (weekwise == "True")
            {
                lblWeekWise.InnerHtml = "1";
            }
            else
            {
                lblWeekWise.InnerHtml = "0";
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Returns one DataSet from a four-statement batch. Its tables come back in this order: auditor
    /// names, TL names, agent names, then process id and name pairs.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string BindDropdown()
    {
        Qa_Default2 q = new Qa_Default2();
        DataSet ds = new DataSet();
        FunciotnClass FunctionClassObj = new FunciotnClass();
        try
        {
            // There is no session null check here, so a missing user ends in the catch block with
            // "404".
            string userid = HttpContext.Current.Session["UserId"].ToString();
            // Only a result of exactly "1" marks the user as a Quality Manager or IT Group member.
            string IsQaMngr = FunctionClassObj.ExecuteScalarString("SELECT 1 from User_Master where User_Group_Id in (select Group_Id from User_Mastre_Group_Rights where Group_name IN ('Quality Manager','IT Group')) AND User_Id =" + userid);
            // User "1" and managers see every Quality Agent as an auditor.
            if (userid == "1" || IsQaMngr == "1")
            {
                ds = q.GetDataSet("SELECT DISTINCT User_Name Auditor_Name from User_Master where User_Group_Id in" +
                                  "(select Group_Id from User_Mastre_Group_Rights" +
                                  " where Group_name = 'Quality Agent') " +

                                  "SELECT DISTINCT User_Name TLName from User_Master" +
                                  " where User_Group_Id in" +
                                  "(select Group_Id from User_Mastre_Group_Rights" +
                                  " where Group_name = 'Quality TL')" +

                                  "SELECT DISTINCT Agent_Name FROM [dbo].[QA_AgentDetails]" +

                                  "select distinct Process_Id,pd.process_name from QA_Page_Master1 QPM " +
                                  "join Process pd on QPM.Process_Id = pd.pid"
                                   );
            }
            else
            {
                // For other users only the auditor table is narrowed, to the caller alone, and it
                // is empty unless they are a Quality Agent. The other three tables match the
                // manager branch.
                ds = q.GetDataSet("SELECT DISTINCT User_Name Auditor_Name from User_Master where User_Group_Id in" +
                                  "(select Group_Id from User_Mastre_Group_Rights" +
                                  " where Group_name = 'Quality Agent') and user_Id=" + userid +

                                  "SELECT DISTINCT User_Name TLName from User_Master" +
                                  " where User_Group_Id in" +
                                  "(select Group_Id from User_Mastre_Group_Rights" +
                                  " where Group_name = 'Quality TL')" +

                                  "SELECT DISTINCT Agent_Name FROM [dbo].[QA_AgentDetails]" +

                                  "select distinct Process_Id,pd.process_name from QA_Page_Master1 QPM " +
                                  "join Process pd on QPM.Process_Id = pd.pid"
                                   );
            }
            q.reponse = "101";
        }
        catch (Exception)
        {
            q.reponse = "404";
        }
        return Resposne(q.reponse, ds);
    }


    /// <summary>
    /// Builds the DQR exec text with the same eight positional arguments as FetchReport's
    /// date-range path, ignoring month. It stores the text in Session["searchQuery"] with an empty
    /// heading instead of running it, and replies "101" with null data.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string excelSession(string tlid, string agentid, string qaid, string from, string to, string reporttype, string Process_id, string month)
    {
        string userid = "0";
        if (HttpContext.Current.Session != null)
        {
            HttpContext.Current.Session["UserId"].ToString();
            userid = HttpContext.Current.Session["UserId"].ToString();
        }
        string SearchQuery;
        SearchQuery= "exec QA_DQR_Report '" + SqlText(tlid) + "','" + SqlText(agentid) + "','" + SqlText(qaid) + "','" + SqlText(from) + "','" + SqlText(to) + "','" + SqlText(reporttype) + "','" + SqlText(Process_id) + "','" + userid + "'";
        
        HttpContext.Current.Session["searchQuery"] = SearchQuery;
        HttpContext.Current.Session["reportHeading"] = "";
        return Resposne("101", null);
    }

    /// <summary>
    /// Doubles single quotes so a value stays inside its quoted SQL literal: O'Brien becomes
    /// O''Brien. Null returns null, and concatenating null yields an empty string, so the argument
    /// becomes ''.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Packs the status and result set into the envelope and serialises it as indented JSON with
    /// Json.NET. A null DataSet serialises as a null data property.
    /// </summary>
    private static string Resposne(string message, DataSet ds)
    {
        JSON_Response response = new JSON_Response();
        try
        {
            response.data = ds;
            response.message = message;
        }
        catch (Exception ex)
        {
            response.message = ex.Message;
        }
        return JsonConvert.SerializeObject(response, Formatting.Indented);
    }

    /// <summary>
    /// The lower-case property names become the JSON keys "message" and "data".
    /// </summary>
    private class JSON_Response
    {
        public string message { get; set; }
        public DataSet data { get; set; }
    }

}
