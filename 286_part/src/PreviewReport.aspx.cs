/*
 * Builds one of many dialer and call-log reports, chosen by the heading held in
 * Session["reportHeading"], and binds the result to gvLogTable. It also lets the user page, sort
 * and export that result, play or zip call recordings, and open the record behind a row. Page_Load
 * does all of the querying, and only on the first request. It assembles SQL text from Session
 * fragments, runs it through FunciotnClassObj.GetData, adds total rows, and stores the final table
 * in Session["dtSearch"]. Every postback handler reads that Session table back, so the table's row
 * order must keep matching the grid's. ExportData renders the table as HTML, text, CSV or a PDF
 * file, and btnDownload_Click packs the selected recordings into a zip.
 */
using System;
using System.Data;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Web;
using iTextSharp.text;
using iTextSharp.text.pdf;
using ICSharpCode.SharpZipLib.Zip;
using AjaxControlToolkit;

public partial class cp_PreviewReport : System.Web.UI.Page
{
    /// <summary>
    /// Helper instance behind every query on this page. GetData returns a DataTable, ExecuteScalar
    /// and ExecuteScalarString return single values, and the StringTo methods turn cell text into
    /// numbers or booleans.
    /// </summary>
    public FunciotnClass FunciotnClassObj = new FunciotnClass();
    /// <summary>
    /// Used only for AddUserLog at the end of the first load and for DisplayMessage inside
    /// ExportData.
    /// </summary>
    MyDataPage mydatapageobj = new MyDataPage();
    /// <summary>
    /// Filled only during Page_Load's first request. Postback handlers see a fresh page instance
    /// where search and reportType are empty again, which is why RowDataBound falls back to
    /// Session. Some branches append search as a SQL fragment, some run it as a whole query, and
    /// some overwrite it with the query they build.
    /// </summary>
    string search = "";
    string reportType = "";
    /// <summary>
    /// dtSearch is the table bound to gvLogTable and copied into Session["dtSearch"]. dtAgent lists
    /// the agents for which the Agent reports build separate grids.
    /// </summary>
    DataTable dtSearch, dtAgent;

    /// <summary>
    /// Doubles every single quote so the text can be placed inside a quoted SQL literal; for
    /// example it's becomes it''s. A null value becomes an empty string rather than throwing.
    /// </summary>
    private static string SqlText(string value)
    {
        return (value ?? "").Replace("'", "''");
    }

    /// <summary>
    /// Left empty on purpose. GridView.RenderControl normally throws when the grid is not inside
    /// the page's server form. ExportData renders a GridView created in code that is never added to
    /// the form, and it needs this override to do that.
    /// </summary>
    public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
    {
    }

    /// <summary>
    /// Does all report work once, on the first request. Postbacks keep the grid from view state,
    /// and the event handlers below rebind from Session["dtSearch"]. Any exception in a branch
    /// lands in the catch and replaces lblMessage with its message. That includes a FormatException
    /// raised when a total loop meets an empty cell. In that case AddUserLog is skipped.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                // The three values are checked together because later lines call ToString on
                // recordPerPageQ and on both Session entries without their own null checks. If any
                // of them is missing, the page only reports that no record was found.
                if (Session["searchQuery"] != null && Request.QueryString["recordPerPageQ"] != null && Session["reportHeading"] != null)
                {
                    #region "File Access On Session"
                    if (Session["SelectedProcess"] != null)
                    {
                        // Grid column 3 is shown only when the PROCESS row of the selected process
                        // has Enable_Attachment_Master set. StringToBoolean converts the scalar
                        // text to a flag. Without a selected process the column stays hidden.
                        gvLogTable.Columns[3].Visible = FunciotnClassObj.StringToBoolean(FunciotnClassObj.ExecuteScalarString("SELECT Enable_Attachment_Master FROM PROCESS WHERE PID=" + Convert.ToString(Session["SelectedProcess"])));
                    }
                    else
                    {
                        gvLogTable.Columns[3].Visible = false;
                    }
                    #endregion
                    // Default heading. Most branches overwrite it with their own title or with a
                    // no-records message.
                    lblMessage.Text = Convert.ToString(Session["Process_Name"]);
                    search = Session["searchQuery"].ToString();
                    reportType = Session["reportHeading"].ToString();

                    // Date Wise has one row per call date and one count column per call status
                    // defined for the process. The column list is generated from the CallStatus
                    // table, so adding a status there adds a column here. TotalCall counts every
                    // row that has any disposition.
                    if (reportType == "Date Wise")
                    {
                        DataTable dtHead = FunciotnClassObj.GetData("SELECT Call_Status FROM CallStatus WHERE Pid = " + Session["pid"].ToString() + " ORDER BY Call_Status");
                        string sql = "SELECT Convert(VARCHAR,Last_Call_Time,103) CallDate";
                        for (int i = 0; i < dtHead.Rows.Count; i++)
                            sql += ",SUM(CASE WHEN Disposition = '" + dtHead.Rows[i][0].ToString() + "' THEN 1 ELSE 0 END) [" + dtHead.Rows[i][0].ToString() + "]";
                        // search is spliced in after the join condition, so it must be empty or
                        // start with AND. Dates are grouped and ordered as dd/mm/yyyy text (style
                        // 103).
                        sql += ",SUM(CASE WHEN Disposition IS NOT NULL THEN 1 ELSE 0 END) TotalCall FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping  WHERE Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id " + search + " GROUP BY Convert(VARCHAR,Last_Call_Time,103) ORDER BY Convert(VARCHAR,Last_Call_Time,103) ";

                        dtSearch = FunciotnClassObj.GetData(sql);
                        if (dtSearch.Rows.Count > 0)
                        {
                            // The result of FilterRecords replaces dtSearch, so dates whose
                            // TotalCall is zero are dropped before the total row is built.
                            dtSearch = FunciotnClassObj.FilterRecords(dtSearch, "TotalCall <> 0", "CallDate");
                            // Builds a Total row. Column 0 holds the label, and every other column
                            // is the sum of that column over all rows; for example, two dates with
                            // TotalCall 3 and 5 give 8. Each cell passes through ToString and
                            // Convert.ToInt32, so a DBNull cell becomes an empty string that
                            // raises a FormatException and ends up in the catch.
                            DataRow dtRow = dtSearch.NewRow();
                            dtRow[0] = " Total : ";
                            for (int j = 1; j < dtSearch.Columns.Count; j++)
                            {
                                dtRow[j] = 0;
                                for (int i = 0; i < dtSearch.Rows.Count; i++)
                                {
                                    dtRow[j] = Convert.ToInt32(dtRow[j].ToString()) + Convert.ToInt32(dtSearch.Rows[i][j].ToString());
                                }
                            }
                            dtSearch.Rows.Add(dtRow);

                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                            // Columns 0 to 2 are the grid's declared leading columns. The summary
                            // reports hide all three, while the report and Call Log branches
                            // decide their visibility from the data or from the user's rights.
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            lblMessage.Text = "Report : Date Wise Disposition Summery Process :" + Session["Process_Name"].ToString() + " Campaign : " + Session["campaignname"].ToString();
                        }
                        else
                        {
                            lblMessage.Text = "No Record Found(s)";
                        }
                    }
                    else if (reportType == "File Status Datewise")
                    {
                        // A recursive CTE lists each day from StartDate to EndDate. The recursion
                        // runs one step past EndDate, and the outer WHERE trims that extra day.
                        // Column 0 is the day as dd/mm/yyyy (style 103), used to match Start_Time.
                        // Column 1 is dd mon yyyy (style 106), used for the header. SQL Server's
                        // default recursion limit of 100 bounds how long the range can be.
                        DataTable dtDates = FunciotnClassObj.GetData("WITH CTE AS (   SELECT CONVERT(Datetime,'" + Session["StartDate"].ToString() + "') starttime   UNION ALL   SELECT DATEADD(day,1,starttime) AS starttime   FROM CTE   WHERE starttime <= '" + Session["EndDate"].ToString() + "')  SELECT CONVERT(Varchar(10),starttime,103) [0],CONVERT(Varchar(12),starttime,106) [1]  FROM CTE WHERE starttime >= '" + Session["StartDate"].ToString() + "' and starttime <= '" + Session["EndDate"].ToString() + "'");

                        // System call cause
                        string sql = "SELECT CASE WHEN HangupCause_Master.Hangup_Cause IS NULL THEN Convert(Varchar,Process_" + Session["Process_Id"].ToString() + "_Log.HangupCause_Code) ELSE HangupCause_Master.Hangup_Cause END DialerDisposition";
                        // One column per day. Each counts rows whose Start_Time falls on that day,
                        // and its header is the style 106 text with spaces replaced by dashes
                        // (dd-mon-yyyy), which makes a usable bracketed column name.
                        for (int i = 0; i < dtDates.Rows.Count; i++)
                            sql += ",SUM(CASE WHEN Convert(Varchar(10),Start_Time,103) = '" + dtDates.Rows[i][0].ToString() + "' THEN 1 ELSE 0 END) [" + dtDates.Rows[i][1].ToString().Replace(" ", "-") + "]";

                        sql += " FROM Process_" + Session["Process_Id"].ToString() + "_Master ";
                        // The derived table Last_Call_Log keeps, for each customer and day, only
                        // the highest Log_Id inside the date range and filters. A customer dialled
                        // several times in one day is therefore counted once for that day, under
                        // the outcome of its last call.
                        sql += " LEFT OUTER JOIN (SELECT Master_Id,convert(varchar(10),Start_Time,103) [date],Max(Log_Id) as Log_Id ";
                        sql += " FROM Process_" + Session["Process_Id"].ToString() + "_Log ";
                        sql += " JOIN Campaign_" + Session["Process_Id"].ToString() + "_Mapping ON Process_" + Session["Process_Id"].ToString() + "_Log.SrNo = Campaign_" + Session["Process_Id"].ToString() + "_Mapping.SrNo ";
                        sql += " WHERE Start_Time >= '" + Session["StartDate"].ToString() + "' AND Start_Time <= '" + Session["EndDate"].ToString() + "' ";
                        // searchQuery and FileId are appended as raw SQL, so each must be empty or
                        // begin with AND. They are applied both inside the subquery and to the
                        // outer rows, so the same filter limits the chosen last calls and the
                        // counted rows.
                        sql += "" + Session["searchQuery"].ToString() + "" + Session["FileId"].ToString() + "";
                        sql += " GROUP BY Master_Id,convert(varchar(10),Start_Time,103) ";
                        sql += " ) AS Last_Call_Log ";
                        sql += " ON Last_Call_Log.Master_Id = Process_" + Session["Process_Id"].ToString() + "_Master.Master_Id ";
                        sql += " JOIN Process_" + Session["Process_Id"].ToString() + "_Log ON Last_Call_Log.Log_Id = Process_" + Session["pid"].ToString() + "_Log.Log_Id ";
                        sql += " LEFT JOIN Campaign_" + Session["Process_Id"].ToString() + "_Mapping ON Process_" + Session["Process_Id"].ToString() + "_Log.SrNo = Campaign_" + Session["Process_Id"].ToString() + "_Mapping.SrNo ";
                        // When HangupCause_Master has no name for a code, the SELECT shows the
                        // numeric code instead of the name.
                        sql += " LEFT JOIN HangupCause_Master ON HangupCause_Master.HangupCause_Code = Process_" + Session["Process_Id"].ToString() + "_Log.HangupCause_Code ";
                        sql += " WHERE Start_Time >= '" + Session["StartDate"].ToString() + "' AND Start_Time <= '" + Session["EndDate"].ToString() + "' ";
                        sql += "" + Session["searchQuery"].ToString() + "" + Session["FileId"].ToString() + "";
                        // This first query keeps only calls that have no agent CallStatus, which
                        // gives one row per dialer hangup cause.
                        sql += " AND CallStatus IS NULL ";
                        sql += " GROUP BY HangupCause_Master.Hangup_Cause,Process_" + Session["Process_Id"].ToString() + "_Log.HangupCause_Code ";
                        dtSearch = FunciotnClassObj.GetData(sql);
                        // Sub Total(Dialer) sums every day column over the system rows, using the
                        // same conversion rules as the Date Wise total.
                        DataRow dtRow = dtSearch.NewRow();
                        dtRow[0] = "Sub Total(Dialer) : ";
                        for (int j = 1; j < dtSearch.Columns.Count; j++)
                        {
                            dtRow[j] = 0;
                            for (int i = 0; i < dtSearch.Rows.Count; i++)
                            {
                                dtRow[j] = Convert.ToInt32(dtRow[j].ToString()) + Convert.ToInt32(dtSearch.Rows[i][j].ToString());
                            }
                        }
                        dtSearch.Rows.Add(dtRow);

                        // Agent call causes
                        sql = "SELECT CallStatus DialerDisposition";
                        // The second query uses the same day columns and the same last-call logic.
                        // It keeps only calls to which an agent gave a CallStatus, giving one row
                        // per status. The first column reuses the DialerDisposition alias so the
                        // two tables can be merged.
                        for (int i = 0; i < dtDates.Rows.Count; i++)
                            sql += ",SUM(CASE WHEN Convert(Varchar(10),Start_Time,103) = '" + dtDates.Rows[i][0].ToString() + "' THEN 1 ELSE 0 END) [" + dtDates.Rows[i][1].ToString().Replace(" ", "-") + "]";

                        sql += " FROM Process_" + Session["Process_Id"].ToString() + "_Master ";
                        sql += " LEFT OUTER JOIN (SELECT Master_Id,convert(varchar(10),Start_Time,103) [date],Max(Log_Id) as Log_Id ";
                        sql += " FROM Process_" + Session["Process_Id"].ToString() + "_Log ";
                        sql += " JOIN Campaign_" + Session["Process_Id"].ToString() + "_Mapping ON Process_" + Session["Process_Id"].ToString() + "_Log.SrNo = Campaign_" + Session["Process_Id"].ToString() + "_Mapping.SrNo ";
                        sql += " WHERE Start_Time >= '" + Session["StartDate"].ToString() + "' AND Start_Time <= '" + Session["EndDate"].ToString() + "' ";
                        sql += "" + Session["searchQuery"].ToString() + "" + Session["FileId"].ToString() + "";
                        sql += " GROUP BY Master_Id,convert(varchar(10),Start_Time,103) ";
                        sql += " ) AS Last_Call_Log ";
                        sql += " ON Last_Call_Log.Master_Id = Process_" + Session["Process_Id"].ToString() + "_Master.Master_Id ";
                        sql += " JOIN Process_" + Session["Process_Id"].ToString() + "_Log ON Last_Call_Log.Log_Id = Process_" + Session["pid"].ToString() + "_Log.Log_Id ";
                        sql += " LEFT JOIN Campaign_" + Session["Process_Id"].ToString() + "_Mapping ON Process_" + Session["Process_Id"].ToString() + "_Log.SrNo = Campaign_" + Session["Process_Id"].ToString() + "_Mapping.SrNo ";
                        sql += " WHERE Start_Time >= '" + Session["StartDate"].ToString() + "' AND Start_Time <= '" + Session["EndDate"].ToString() + "' ";
                        sql += "" + Session["searchQuery"].ToString() + "" + Session["FileId"].ToString() + "";
                        sql += " AND CallStatus IS NOT NULL ";
                        sql += " GROUP BY CallStatus ";
                        DataTable dtAgentCD = FunciotnClassObj.GetData(sql);

                        // Sub Total(Agent) sums every day column over the agent rows.
                        dtRow = dtAgentCD.NewRow();
                        dtRow[0] = " Sub Total(Agent) : ";
                        for (int j = 1; j < dtAgentCD.Columns.Count; j++)
                        {
                            dtRow[j] = 0;
                            for (int i = 0; i < dtAgentCD.Rows.Count; i++)
                            {
                                dtRow[j] = Convert.ToInt32(dtRow[j].ToString()) + Convert.ToInt32(dtAgentCD.Rows[i][j].ToString());
                            }
                        }
                        dtAgentCD.Rows.Add(dtRow);

                        // Appends the agent rows, subtotal included, under the system rows. Both
                        // queries produce the same column names, so rows line up by name, and any
                        // column only the agent table has is ignored.
                        dtSearch.Merge(dtAgentCD, true, MissingSchemaAction.Ignore);

                        // The grand Total sums every row, and that includes both subtotal rows, so
                        // each call is counted twice and the sum is then halved. Example: system
                        // rows 3 and 4 (subtotal 7) plus one agent row 2 (subtotal 2) add up to
                        // 18, and 18 / 2 gives 9.
                        dtRow = dtSearch.NewRow();
                        dtRow[0] = "Total : ";
                        for (int j = 1; j < dtSearch.Columns.Count; j++)
                        {
                            dtRow[j] = 0;
                            for (int i = 0; i < dtSearch.Rows.Count; i++)
                            {
                                dtRow[j] = Convert.ToInt32(dtRow[j].ToString()) + Convert.ToInt32(dtSearch.Rows[i][j].ToString());
                            }
                            dtRow[j] = FunciotnClassObj.StringToInt(dtRow[j].ToString()) / 2; // Sub Total columns values have beed added
                        }
                        dtSearch.Rows.Add(dtRow);
                        
                        gvLogTable.DataSource = dtSearch;
                        gvLogTable.DataBind();
                        gvLogTable.Visible = true;
                        gvLogTable.Columns[0].Visible = false;
                        gvLogTable.Columns[1].Visible = false;
                        gvLogTable.Columns[2].Visible = false;
                        lblMessage.Text = "Report : Date Wise Hangup Cause Summery Process :" + Session["Process_Name"].ToString() + " Campaign : " + Session["campaignname"].ToString();
                    }
                    else if (reportType == "Date wise with Hangup Cause")
                    {
                        // Three report types follow: by file and date, by campaign, and by file.
                        // They share the same counters and differ only in grouping. Each cause in
                        // HangupCause_Master gets its own column, named by its lowercased cause
                        // text and matched on its code.
                        DataTable dtCallCause = FunciotnClassObj.GetData("SELECT HangupCause_Code,Hangup_Cause FROM HangupCause_Master WHERE HangupCause_Code IS NOT NULL ORDER BY HangupCause_Code");
                        // DialedNumber counts rows that were dialed or were given a call-again
                        // time. NotDialed counts rows not dialed and without a call-again time,
                        // and splits into FreshNumber (no disposition or hangup cause yet) and
                        // CallAgain (already has one). Resheduled needs both a call-again time and
                        // a last call time. DND counts Do_Not_Call rows.
                        string sql = "SELECT File_Name,CONVERT(VARCHAR(10),Inserted_On,103) Inserted_On,Campaign_Name,COUNT(SrNo) TotalCall" +
                                                                                            ",SUM(CASE WHEN Do_Not_Call = 1 THEN 1 ELSE 0 END) DND" +
                                                                                            ", SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber" +
                                                                                            ", SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed" +
                                                                                            ", SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain";

                        for (int i = 0; i < dtCallCause.Rows.Count; i++)
                            sql += ",SUM(CASE WHEN Hangup_Cause = '" + dtCallCause.Rows[i][0].ToString() + "' THEN 1 ELSE 0 END) [" + dtCallCause.Rows[i][1].ToString().ToLower() + "]";
                        sql += " FROM Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Campaign_Mapping.Campaign_Id ";
                        sql += " JOIN File_" + Session["Pid"].ToString() + "_Master ON File_" + Session["Pid"].ToString() + "_Master.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 ";
                        // FileCondition follows Mark_For_Deletion = 0, so it must be empty or
                        // begin with AND. The same Session fragment drives all three variants.
                        sql += "" + Session["FileCondition"].ToString() + "";
                        // Grouping uses the full Inserted_On value while only its date part is
                        // displayed. Two loads of one file at different times of the same day
                        // therefore appear as separate rows with the same date.
                        sql += " GROUP BY Inserted_On,Campaign_Name,File_Name ORDER BY Inserted_On,File_Name,Campaign_Name";

                        dtSearch = FunciotnClassObj.GetData(sql);
                        if (dtSearch.Rows.Count > 0)
                        {
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            lblMessage.Text = "Report : File wise hangup cause summery Process :" + Session["Process_Name"].ToString();
                        }
                        else
                        {
                            lblMessage.Text = "No Record Found(s)";
                        }
                    }
                    else if (reportType == "Campaign wise with Hangup Cause")
                    {
                        DataTable dtCallCause = FunciotnClassObj.GetData("SELECT HangupCause_Code,Hangup_Cause FROM HangupCause_Master WHERE HangupCause_Code IS NOT NULL ORDER BY HangupCause_Code");
                        string sql = "SELECT Campaign_Name,COUNT(SrNo) TotalCall" +
                                                                                            ", SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber" +
                                                                                            ",SUM(CASE WHEN Do_Not_Call = 1 THEN 1 ELSE 0 END) DND" +
                                                                                            ", SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed" +
                                                                                            ", SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain";

                        for (int i = 0; i < dtCallCause.Rows.Count; i++)
                            sql += ",SUM(CASE WHEN Hangup_Cause = '" + dtCallCause.Rows[i][0].ToString() + "' THEN 1 ELSE 0 END) [" + dtCallCause.Rows[i][1].ToString().ToLower() + "]";
                        sql += " FROM Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Campaign_Mapping.Campaign_Id ";
                        sql += " JOIN File_" + Session["Pid"].ToString() + "_Master ON File_" + Session["Pid"].ToString() + "_Master.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 ";
                        sql += "" + Session["FileCondition"].ToString() + "";
                        sql += " GROUP BY Campaign_Name ORDER BY Campaign_Name";

                        dtSearch = FunciotnClassObj.GetData(sql);
                        if (dtSearch.Rows.Count > 0)
                        {
                            // Appends one all-empty row after the data. No totals are computed for
                            // this report type.
                            DataRow drTemp = dtSearch.NewRow();
                            dtSearch.Rows.Add(drTemp);

                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            lblMessage.Text = "Report : File wise hangup cause summery Process :" + Session["Process_Name"].ToString();
                        }
                        else
                        {
                            lblMessage.Text = "No Record Found(s)";
                        }
                    }
                    else if (reportType == "File wise wiith Hangup Cause")
                    {
                        DataTable dtCallCause = FunciotnClassObj.GetData("SELECT HangupCause_Code,Hangup_Cause FROM HangupCause_Master WHERE HangupCause_Code IS NOT NULL ORDER BY HangupCause_Code");
                        string sql = "SELECT File_Name,COUNT(SrNo) TotalCall" +
                                                                                           ", SUM(CASE WHEN (Dialed = 1 OR (Dialed = 0 AND Call_Again_Time IS NOT NULL)) THEN 1 ELSE 0 END) DialedNumber" +
                                                                                            ",SUM(CASE WHEN Do_Not_Call = 1 THEN 1 ELSE 0 END) DND" +
                                                                                            ", SUM(CASE WHEN (Dialed = 1 AND Disposition IS NOT NULL) THEN 1 ELSE 0 END) AgentDisposed" +
                                                                                            ", SUM(CASE WHEN (Dialed = 1 AND Disposition IS NULL AND Hangup_Cause IS NOT NULL ) THEN 1 ELSE 0 END) SystemDisposed" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL) THEN 1 ELSE 0 END) NotDialed" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND Disposition is  NULL AND Hangup_Cause IS NULL) THEN 1 ELSE 0 END) FreshNumber" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NOT NULL AND Last_Call_Time IS NOT NULL) THEN 1 ELSE 0 END) Resheduled" +
                                                                                            ", SUM(CASE WHEN (Dialed = 0 AND Call_Again_Time IS NULL AND (Disposition is NOT NULL OR Hangup_Cause IS NOT NULL)) THEN 1 ELSE 0 END) CallAgain";

                        for (int i = 0; i < dtCallCause.Rows.Count; i++)
                            sql += ",SUM(CASE WHEN Hangup_Cause = '" + dtCallCause.Rows[i][0].ToString() + "' THEN 1 ELSE 0 END) [" + dtCallCause.Rows[i][1].ToString().ToLower() + "]";
                        sql += " FROM Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping JOIN Campaign_Master ON Campaign_Master.Campaign_Id = Campaign_Mapping.Campaign_Id ";
                        sql += " JOIN File_" + Session["Pid"].ToString() + "_Master ON File_" + Session["Pid"].ToString() + "_Master.File_Id = Campaign_Mapping.File_Id WHERE Mark_For_Deletion = 0 ";
                        sql += "" + Session["FileCondition"].ToString() + "";
                        sql += " GROUP BY File_Name ORDER BY File_Name";

                        dtSearch = FunciotnClassObj.GetData(sql);
                        if (dtSearch.Rows.Count > 0)
                        {
                            DataRow drTemp = dtSearch.NewRow();
                            dtSearch.Rows.Add(drTemp);

                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            lblMessage.Text = "Report : File wise hangup cause summery Process :" + Session["Process_Name"].ToString();
                        }
                        else
                        {
                            lblMessage.Text = "No Record Found(s)";
                        }
                    }
                    else if (reportType == "Agent Wise Campaign" || reportType == "Agent Wise Log")
                    {
                        // Shared by two agent summaries, each with one count column per call
                        // status of the process.
                        DataTable dtHead = FunciotnClassObj.GetData("SELECT Call_Status FROM CallStatus WHERE Pid = " + Session["pid"].ToString() + " ORDER BY Call_Status");
                        string sql = "";

                        // Agent Wise Campaign counts mapping rows by Disposition and groups by
                        // Agent_Id. Agent Wise Log counts log rows by CallStatus and groups by
                        // Agent_Name. Both alias their first columns AgentName and AllocatedCall,
                        // so the filter and the total code below work for either one.
                        if (reportType == "Agent Wise Campaign")
                        {
                            sql = "SELECT Agent_Id AgentName,COUNT(SrNo) AllocatedCall";
                            for (int i = 0; i < dtHead.Rows.Count; i++)
                                sql += ",SUM(CASE WHEN Disposition = '" + dtHead.Rows[i][0].ToString() + "' THEN 1 ELSE 0 END) [" + dtHead.Rows[i][0].ToString() + "]";
                            sql += ",SUM(CASE WHEN Disposition IS NOT NULL THEN 1 ELSE 0 END) TotalCall FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ";
                            sql += " WHERE Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id " + search + " GROUP BY Agent_Id ";
                            lblMessage.Text = "Report : Agent Summery Campaign Process :" + Session["Process_Name"].ToString() + " Campaign : " + Session["campaignname"].ToString();

                        }
                        else
                        {
                            sql = "SELECT Agent_Name AgentName,COUNT(Log_Id) AllocatedCall";
                            for (int i = 0; i < dtHead.Rows.Count; i++)
                                sql += ",SUM(CASE WHEN CallStatus = '" + dtHead.Rows[i][0].ToString() + "' THEN 1 ELSE 0 END) [" + dtHead.Rows[i][0].ToString() + "]";
                            sql += ",SUM(CASE WHEN CallStatus IS NOT NULL THEN 1 ELSE 0 END) TotalCall FROM Process_" + Session["pid"].ToString() + "_Master JOIN Process_" + Session["Pid"].ToString() + "_Log PLog ";
                            sql += " ON Process_" + Session["Pid"].ToString() + "_Master.Master_Id = PLog.Master_Id JOIN Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping ON Campaign_Mapping.SrNo=Plog.SrNo WHERE 1=1 " + search + " GROUP BY Agent_name ";
                            lblMessage.Text = "Report : Agent Summery Log Process :" + Session["Process_Name"].ToString() + " Campaign : " + Session["campaignname"].ToString();
                        }
                        dtSearch = FunciotnClassObj.GetData(sql);
                        if (dtSearch.Rows.Count > 0)
                        {
                            // Agents with neither allocated nor disposed calls are removed. A
                            // Total row then sums every numeric column, as in Date Wise.
                            dtSearch = FunciotnClassObj.FilterRecords(dtSearch, "AllocatedCall <> 0 OR TotalCall <> 0", "AgentName");
                            DataRow dtRow = dtSearch.NewRow();
                            dtRow[0] = " Total : ";
                            for (int j = 1; j < dtSearch.Columns.Count; j++)
                            {
                                dtRow[j] = 0;
                                for (int i = 0; i < dtSearch.Rows.Count; i++)
                                {
                                    dtRow[j] = Convert.ToInt32(dtRow[j].ToString()) + Convert.ToInt32(dtSearch.Rows[i][j].ToString());
                                }
                            }
                            dtSearch.Rows.Add(dtRow);

                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                        }
                        else
                        {
                            lblMessage.Text = "No Record Found(s)";
                        }
                    }
                    else if (reportType == "Branch Wise Campaign")
                    {
                        // Same pattern grouped by branch. It joins Branch_Master on the customer's
                        // Branch_Id, so customers without a matching branch are left out.
                        DataTable dtHead = FunciotnClassObj.GetData("SELECT Call_Status FROM CallStatus WHERE Pid = " + Session["pid"].ToString() + " ORDER BY Call_Status");

                        string sql = "SELECT Branch_Name BranchName,COUNT(SrNo) AllocatedCall";
                        for (int i = 0; i < dtHead.Rows.Count; i++)
                            sql += ",SUM(CASE WHEN Disposition = '" + dtHead.Rows[i][0].ToString() + "' THEN 1 ELSE 0 END) [" + dtHead.Rows[i][0].ToString() + "]";
                        sql += ",SUM(CASE WHEN Disposition IS NOT NULL THEN 1 ELSE 0 END) TotalCall FROM Process_" + Session["pid"].ToString() + "_Master,Campaign_" + Session["Pid"].ToString() + "_Mapping Campaign_Mapping,Branch_Master ";
                        // search follows the branch join condition, so it must be empty or begin
                        // with AND.
                        sql += " WHERE Process_" + Session["Pid"].ToString() + "_Master.Master_Id = Campaign_Mapping.Customer_Id AND Branch_Master.Branch_Id = Process_" + Session["Pid"].ToString() + "_Master.Branch_Id " + search + " GROUP BY Branch_Name ";
                        dtSearch = FunciotnClassObj.GetData(sql);
                        if (dtSearch.Rows.Count > 0)
                        {
                            dtSearch = FunciotnClassObj.FilterRecords(dtSearch, "AllocatedCall <> 0 OR TotalCall <> 0", "BranchName");
                            DataRow dtRow = dtSearch.NewRow();
                            dtRow[0] = " Total : ";
                            for (int j = 1; j < dtSearch.Columns.Count; j++)
                            {
                                dtRow[j] = 0;
                                for (int i = 0; i < dtSearch.Rows.Count; i++)
                                {
                                    dtRow[j] = Convert.ToInt32(dtRow[j].ToString()) + Convert.ToInt32(dtSearch.Rows[i][j].ToString());
                                }
                            }
                            dtSearch.Rows.Add(dtRow);

                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                            lblMessage.Text = "Report : Branch Wise Summery Process :" + Session["Process_Name"].ToString() + " Campaign : " + Session["campaignname"].ToString();
                        }
                        else
                        {
                            lblMessage.Text = " No Record Found(s).";
                        }
                    }
                    else if (reportType == "Hangup Details")
                    {
                        lblMessage.Text = "Hangup Cause Report :: Process  :" + Convert.ToString(Session["Process_Name"]) + " Campaign :" + Convert.ToString(Session["CampaignName"]);
                        // Builds its own query and stores it in search, numbering rows in
                        // branch-name order. The inner join to HangupCause_Master means only
                        // mapping rows whose Hangup_Cause matches a known code appear.
                        search = "SELECT Row_Number() OVER (ORDER BY Branch_Name) SrNo,Branch_Name,Phone_No,Hangupcause_Master.Hangup_Cause Hangup_Cause FROM Campaign_" + Session["Pid"].ToString() + "_Mapping "
                            + "Campaign_Mapping JOIN Process_" + Convert.ToString(Session["pid"]) + "_Master ON Campaign_Mapping.Customer_Id = Process_" + Convert.ToString(Session["pid"]) + "_Master.Master_Id "
                            + " JOIN Branch_Master ON Process_" + Convert.ToString(Session["pid"]) + "_Master.Branch_Id = Branch_Master.Branch_Id JOIN HangupCause_Master ON Campaign_Mapping.Hangup_Cause = Hangupcause_Master.Hangupcause_Code "
                            + " WHERE 1 = 1 " + Convert.ToString(Session["searchQuery"]) + " ORDER BY Branch_Name,Hangupcause_Master.Hangup_Cause ";
                        dtSearch = FunciotnClassObj.GetData(search);
                        if (dtSearch.Rows.Count > 0)
                        {
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                        }
                        else
                        {
                            gvLogTable.Visible = false;
                            lblMessage.Text = "No record found";
                        }
                    }
                    else if (reportType == "SMS Summary Report")
                    {
                        // The SMS, Email and Import Log reports run the Session query exactly as
                        // given, with no totals added.
                        dtSearch = FunciotnClassObj.GetData(search);
                        if (dtSearch.Rows.Count > 0)
                        {
                            lblMessage.Text = "Report : SMS Summery Process :" + Session["Process_Name"].ToString();
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                        }
                        else
                            lblMessage.Text = "No Record Found!!";
                    }
                    else if (reportType == "Email Summary Report")
                    {
                        dtSearch = FunciotnClassObj.GetData(search);
                        lblMessage.Text = "Report : Email Summery Process ";
                        if (dtSearch.Rows.Count > 0)
                        {
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                        }
                        else
                            lblMessage.Text = "No Record Found!!";
                    }
                    else if (reportType == "Email Summary Report Details")
                    {

                        // Each Email_Message is passed through StripTags before binding, so the
                        // column must exist or the loop throws. AcceptChanges after each edit
                        // marks the row as unchanged.
                        dtSearch = FunciotnClassObj.GetData(search);
                        for (int i = 0; i < dtSearch.Rows.Count; i++)
                        {
                            dtSearch.Rows[i]["Email_Message"] = FunciotnClassObj.StripTags(dtSearch.Rows[i]["Email_Message"].ToString());
                            dtSearch.AcceptChanges();
                        }
                        lblMessage.Text = "Report : Email Summery Process ";
                        if (dtSearch.Rows.Count > 0)
                        {
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                        }
                        else
                            lblMessage.Text = "No Record Found!!";
                    }
                    else if (reportType == "Datewise Performance Report")
                    {
                        // Per-day counts of outbound CDR rows. Waste is the number of connected
                        // calls minus the calls that have an Agent_Time. The percentage columns
                        // are fractions rounded to two places, not multiplied by 100: 10 not
                        // connected out of 40 dialed gives 0.25. NULLIF turns a zero divisor into
                        // NULL, so the column becomes NULL instead of raising a division error.
                        // The stored fragment has its doubled quotes turned back into single
                        // quotes before it is appended.
                        search = "SELECT Convert(Varchar,Start_Time,103) [Date],Count(Start_Time) Dialed,SUM(CASE WHEN Call_Type = -1 THEN 1 ELSE 0 END) [Not Connected],SUM(CASE WHEN Call_Type = 1 THEN 1 ELSE 0 END) Connected,"
                            + "SUM(CASE WHEN Agent_Time IS NOT NULL THEN 1 ELSE 0 END) [Agent Disposed],SUM(CASE WHEN Call_Type = 1 THEN 1 ELSE 0 END) - SUM(CASE WHEN Agent_Time IS NOT NULL THEN 1 ELSE 0 END) Waste,"
                            + "CONVERT(Decimal(5,2),CONVERT(Decimal,SUM(CASE WHEN Call_Type = -1 THEN 1 ELSE 0 END))/NULLIF(Count(Start_Time),0)) [Not Connected(%)],"
                            + "CONVERT(Decimal(5,2),CONVERT(Decimal,SUM(CASE WHEN Call_Type = 1 THEN 1 ELSE 0 END))/NULLIF(Count(Start_Time),0)) [Connected(%)],"
                            + "CONVERT(Decimal(5,2),CONVERT(Decimal,SUM(CASE WHEN Call_Type = 1 THEN 1 ELSE 0 END) - SUM(CASE WHEN Agent_Time IS NOT NULL THEN 1 ELSE 0 END))/NULLIF(Count(Start_Time),0)) [Waste(%)] "
                            + "FROM CDR LEFT OUTER JOIN Campaign_Master ON CDR.Acd_Code = Campaign_Master.Acd_Code LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_No = Admin_Extention_Master.Extention_No "
                            + " LEFT OUTER JOIN DID_Master ON CDR.did_no = DID_Master.DID_No WHERE Out_In = 'out' " + search.Replace("''", "'") + " GROUP BY Convert(Varchar,Start_Time,103) ORDER BY Convert(Varchar,Start_Time,103)";
                        dtSearch = FunciotnClassObj.GetData(search);
                        lblMessage.Text = "Report : Datewise Performance Report ";
                        if (dtSearch.Rows.Count > 0)
                        {
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                        }
                        else
                            lblMessage.Text = "No Record Found!!";
                    }
                    else if (reportType == "Import Log Details")
                    {
                        dtSearch = FunciotnClassObj.GetData(search);
                        if (dtSearch.Rows.Count > 0)
                        {
                            lblMessage.Text = "Report : Import Log Details :" + Session["Process_Name"].ToString();
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Visible = true;
                        }
                        else
                            lblMessage.Text = " No Record Found !!";
                    }
                    else if (reportType == "campaign")
                    {
                        // Builds the table by hand, with one row per campaign. The grid is bound
                        // even when search is empty, in which case it shows only headers and the
                        // export link stays hidden.
                        dtSearch = new DataTable();
                        dtSearch.Columns.Add("Campaign");
                        dtSearch.Columns.Add("TotalCall");
                        dtSearch.Columns.Add("NotDialed");
                        dtSearch.Columns.Add("Dialed");

                        if (search != "")
                        {
                            // search is appended straight after the Process_Id condition, so it
                            // must begin with AND.
                            DataTable dtCampaign = FunciotnClassObj.GetData("SELECT Campaign_Id,Campaign_Name FROM Campaign_Master WHERE Process_Id = " + Session["Process_Id"].ToString() + "" + search + " ORDER BY Campaign_Name");
                            for (int i = 0; i < dtCampaign.Rows.Count; i++)
                            {
                                DataRow drCampaign = dtSearch.NewRow();
                                drCampaign[0] = dtCampaign.Rows[i]["Campaign_Name"].ToString();
                                // TotalCall counts every mapped row of the campaign. Dialed adds
                                // Dialed = 'True' plus the StartDate and EndDate Session values,
                                // spliced in as raw SQL text. NotDialed is the difference; for
                                // example, 120 total and 45 dialed give 75.
                                drCampaign[1] = FunciotnClassObj.ExecuteScalarString("SELECT Count(SrNo) FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE Campaign_Id = " + dtCampaign.Rows[i]["Campaign_Id"].ToString() + "");
                                drCampaign[3] = FunciotnClassObj.ExecuteScalarString("SELECT Count(SrNo) FROM Campaign_" + Session["Pid"].ToString() + "_Mapping WHERE Campaign_Id = " + dtCampaign.Rows[i]["Campaign_Id"].ToString() + " AND Dialed = 'True' " + Session["StartDate"].ToString() + " " + Session["EndDate"].ToString() + "");
                                drCampaign[2] = FunciotnClassObj.StringToInt(drCampaign[1].ToString()) - FunciotnClassObj.StringToInt(drCampaign[3].ToString());
                                dtSearch.Rows.Add(drCampaign);
                            }
                        }
                        //  Grid view activity
                        gvLogTable.Columns[0].Visible = false;
                        gvLogTable.Columns[1].Visible = false;
                        gvLogTable.Columns[2].Visible = false;
                        gvLogTable.DataSource = dtSearch;
                        gvLogTable.DataBind();
                        gvLogTable.Visible = true;
                        lblMessage.Text = "Report : Campaign Summery Process :" + Session["Process_Name"].ToString() + " Campaign : " + Session["campaignname"].ToString();
                    }
                    else if (reportType == "Agent" || reportType == "Agent Call Log")
                    {
                        // Builds one GridView per agent listed in Admin_Agent_Master and adds each
                        // one to PlaceHolder1. search must end in a way that lets 'and Agent_Name
                        // = ...' follow directly, since no space is inserted before it.
                        dtAgent = FunciotnClassObj.GetData("select Agent_Name from Admin_Agent_Master order by Agent_Name");
                        for (int i = 0; i < dtAgent.Rows.Count; i++)
                        {
                            decimal cnt = 0;
                            int j = 0;
                            string strAgent = dtAgent.Rows[i]["Agent_Name"].ToString();
                            System.Web.UI.WebControls.GridView gv = new GridView();
                            // The grid ID and caption are taken from the agent name.
                            gv.ID = "gv" + strAgent;
                            gv.Caption = "<b> Agent : " + strAgent + "</b>";
                            gv.CaptionAlign = TableCaptionAlign.NotSet;
                            gv.Font.Size = 8;
                            gv.Font.Name = "Arial";
                            gv.Width = 1000;
                            // Each pass overwrites dtSearch. After the loop it holds the last
                            // agent's rows, and that table is what Session and the export check
                            // see.
                            dtSearch = FunciotnClassObj.GetData(search + "and Admin_Agent_Master.Agent_Name ='" + SqlText(strAgent) + "'");
                            if (reportType == "Agent")
                            {
                                if (dtSearch.Rows.Count > 0)
                                {
                                    // For the Agent report, the Calls column is summed, and a
                                    // blank row is appended when the sum is nonzero. j ends equal
                                    // to the original row count, which is the index of that blank
                                    // row. For example, rows with Calls 4, 5 and 6 leave j at 3
                                    // and cnt at 15.
                                    for (j = 0; j < dtSearch.Rows.Count; j++)
                                    {
                                        cnt = cnt + FunciotnClassObj.StringToDecimal(dtSearch.Rows[j]["Calls"].ToString());
                                    }
                                    if (cnt != 0)
                                        dtSearch.Rows.Add(dtSearch.NewRow());
                                }
                            }
                            gv.DataSource = dtSearch;
                            gv.DataBind();
                            // These lines hide columns of gvLogTable, not of the per-agent grid,
                            // and they repeat on every pass.
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            if (reportType == "Agent")
                            {
                                if (cnt != 0)
                                {
                                    // After binding, the last two cells of the blank row receive
                                    // the Total label and the sum.
                                    int columnsCount = gv.Rows[0].Cells.Count;
                                    gv.Rows[j].Cells[columnsCount - 2].Text = "<p align=right><b> Total : </b></p>";
                                    gv.Rows[j].Cells[columnsCount - 1].Text = "<b>" + cnt + "</b>";
                                }
                            }
                            gv.Visible = true;
                            PlaceHolder1.Controls.Add(gv);
                        }
                    }
                    else if (reportType == "report")
                    {
                        dtSearch = FunciotnClassObj.GetData(search);
                        // Label4 shows the query text that was run.
                        Label4.Text = search;
                        if (dtSearch.Rows.Count > 0)
                        {
                            // addIdentityColumn adds a new first column, so every Session column
                            // index used below is shifted by one.
                            dtSearch = FunciotnClassObj.addIdentityColumn(dtSearch);

                            #region "For Grand Total"
                            // GrandFields and GrandFunction are space-separated lists that run in
                            // parallel. The n-th number is a column index counted before the
                            // identity column, and the n-th word is a DataTable.Compute aggregate.
                            // Example: GrandFields '2 4' with GrandFunction 'Sum Avg' fills table
                            // columns 3 and 5 with a Sum and an Avg. Only Int32 and Decimal
                            // columns get a value; the others stay empty in the Grand Total row.
                            if (Session["GrandFields"] != null && Session["GrandFields"].ToString() != "" && Session["GrandFunction"] != null && Session["GrandFunction"].ToString() != "")
                            {
                                string[] col_index = Session["GrandFields"].ToString().Trim().Split(' ');
                                string[] func_name = Session["GrandFunction"].ToString().Trim().Split(' ');

                                if (col_index.Length > 0)
                                {
                                    DataRow dr = dtSearch.NewRow();
                                    for (int i = 0; col_index.Length > i; i++)
                                    {
                                        string columnType = dtSearch.Columns[Convert.ToInt32(col_index[i]) + 1].DataType.ToString();
                                        if (columnType == "System.Int32" || columnType == "System.Decimal")
                                        {
                                            string columnName = dtSearch.Columns[Convert.ToInt32(col_index[i]) + 1].ColumnName;
                                            dr[1] = "Grand Total :";
                                            // Compute runs with an empty filter before the new row
                                            // is added. It therefore covers every data row and
                                            // never includes the grand total itself.
                                            dr[Convert.ToInt32(col_index[i]) + 1] = dtSearch.Compute(func_name[i] + "([" + columnName + "])", "");
                                        }

                                    }
                                    dtSearch.Rows.Add(dr);
                                    dtSearch.AcceptChanges();
                                }
                            }
                            #endregion
                            // The edit and view columns (1 and 2) are shown only when the data has
                            // a log id, phone or master id column. RowEditing and RowDeleting need
                            // one of these to find the record.
                            bool hasIdColumn = false;
                            foreach (DataColumn dtColumn in dtSearch.Columns)
                            {
                                if (dtColumn.ColumnName.ToLower() == "log_id" || dtColumn.ColumnName.ToLower() == "logid" || dtColumn.ColumnName.ToLower() == "phoneno" || dtColumn.ColumnName.ToLower() == "phone_no" || dtColumn.ColumnName.ToLower() == "primary no" || dtColumn.ColumnName.ToLower() == "master_id" || dtColumn.ColumnName.ToLower() == "masterid")
                                    hasIdColumn = true;
                            }
                            Session["dtSearch"] = dtSearch;
                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = hasIdColumn;
                            gvLogTable.Columns[2].Visible = hasIdColumn;
                            gvLogTable.Visible = true;
                        }
                        else
                        {
                            gvLogTable.Visible = false;
                            lblMessage.Text = "No record found";
                        }
                    }
                    else if (reportType == "Summary")
                    {
                        // Summary appends a blank row that will carry the Total line. The Calls
                        // column is then summed over all rows.
                        dtSearch = FunciotnClassObj.GetData(search + " ORDER BY SrNo");
                        if (dtSearch.Rows.Count > 0)
                        {
                            dtSearch.Rows.Add(dtSearch.NewRow());
                            // Paging is turned on only when the query string asks for a positive
                            // page size. The table is put in Session at once so that page changes
                            // can rebind it.
                            if (FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString()) > 0)
                            {
                                Session["dtSearch"] = dtSearch;
                                gvLogTable.PageSize = FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString());
                                gvLogTable.AllowPaging = true;
                            }

                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();

                            decimal cnt = 0;
                            int j = 0;

                            for (j = 0; j < dtSearch.Rows.Count; j++)
                            {
                                cnt = cnt + FunciotnClassObj.StringToDecimal(dtSearch.Rows[j]["Calls"].ToString());
                            }
                            // j ends as the table row count, so j - 1 is the blank row. It is
                            // written only when that row is in gvLogTable.Rows, which under paging
                            // holds just the current page. For example, 25 data rows plus the
                            // blank row at page size 10 give index 25, beyond the 10 page rows, so
                            // no total is written. With more than three cells the label and sum go
                            // into the last two cells, otherwise into cells 1 and 2.
                            int columnsCount = gvLogTable.Rows[0].Cells.Count;
                            if (j - 1 < gvLogTable.Rows.Count && columnsCount > 3)
                            {
                                gvLogTable.Rows[j - 1].Cells[columnsCount - 2].Text = "<p align=right><b> Total : </b></p>";
                                gvLogTable.Rows[j - 1].Cells[columnsCount - 1].Text = "<b>" + cnt + "</b>";
                            }
                            else if (j - 1 < gvLogTable.Rows.Count)
                            {
                                gvLogTable.Rows[j - 1].Cells[1].Text = "<p align=right><b> Total : </b></p>";
                                gvLogTable.Rows[j - 1].Cells[2].Text = "<b>" + cnt + "</b>";
                            }
                            gvLogTable.Columns[0].Visible = false;
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                            gvLogTable.Visible = true;
                        }
                        else
                        {
                            gvLogTable.Visible = false;
                            lblMessage.Text = "No record found";
                        }
                    }
                    else
                    {
                        // For PBX Call Log, the WaveFiles folder is emptied by deleting and
                        // recreating it, but only when it already exists. btnDownload_Click
                        // recreates it if needed.
                        if (reportType == "PBX Call Log")
                        {
                            if (Directory.Exists(Server.MapPath("~\\WaveFiles")))
                            {
                                Directory.Delete(Server.MapPath("~\\WaveFiles"), true);
                                Directory.CreateDirectory(Server.MapPath("~\\WaveFiles"));
                            }
                            gvLogTable.Columns[1].Visible = false;
                            gvLogTable.Columns[2].Visible = false;
                        }
                        else if (Convert.ToString(Session["UserId"]) != "1")
                        {
                            gvLogTable.Columns[1].Visible = Convert.ToBoolean(FunciotnClassObj.ExecuteScalarString("SELECT Edit_CallLog FROM User_Master WHERE User_Id = " + Convert.ToString(Session["UserId"])));
                            gvLogTable.Columns[2].Visible = Convert.ToBoolean(FunciotnClassObj.ExecuteScalarString("SELECT View_CallLog FROM User_Master WHERE User_Id = " + Convert.ToString(Session["UserId"])));
                        }
                        // ORDER BY SrNo is appended, so search must be a complete query that
                        // accepts it.
                        dtSearch = FunciotnClassObj.GetData(search + " ORDER BY SrNo");
                        if (dtSearch.Rows.Count > 0)
                        {
                            if (FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString()) > 0)
                            {
                                Session["dtSearch"] = dtSearch;
                                gvLogTable.PageSize = FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString());
                                gvLogTable.AllowPaging = true;
                            }

                            gvLogTable.DataSource = dtSearch;
                            gvLogTable.DataBind();

                            gvLogTable.Visible = true;
                        }
                        else
                        {
                            gvLogTable.Visible = false;
                            lblMessage.Text = "No record found";
                        }
                    }
                    // Stored for every branch so that paging, sorting, export, row binding and the
                    // row actions can reuse it. For the Agent reports this is the last agent's
                    // table, and it is null when no agent exists.
                    Session["dtSearch"] = dtSearch;
                    // && binds tighter than ||, so this is true for every heading except Agent and
                    // Agent Call Log. The two names in parentheses already pass the first part.
                    // The export link then depends on the user's Export_Data right for the
                    // process.
                    if (reportType != "Agent" && reportType != "Agent Call Log" || (reportType == "Email Summary Report" || reportType == "Datewise Performance Report"))
                    {
                        if (dtSearch.Rows.Count > 0)
                        {
                            if (Convert.ToBoolean(FunciotnClassObj.ExecuteScalar("SELECT Export_Data FROM Process_Rights WHERE User_Id = '" + SqlText(Convert.ToString(Session["UserID"])) + "' AND Process_Id = '" + FunciotnClassObj.StringToInt(Convert.ToString(Session["pid"])) + "'")))
                            {
                                lnkExportData.Visible = true;
                            }
                            else
                            {
                                lnkExportData.Visible = false;
                            }
                        }
                    }
                    // The page size is applied again for every branch, including branches that did
                    // not turn paging on themselves.
                    if (FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString()) > 0)
                    {
                        gvLogTable.PageSize = FunciotnClassObj.StringToInt(Request.QueryString["recordPerPageQ"].ToString());
                        gvLogTable.AllowPaging = true;
                    }
                    // Any contentTypeQ value hides the three leading columns. The value Excel also
                    // sets the response content type, so the browser treats the rendered page as a
                    // spreadsheet.
                    if (Request.QueryString["contentTypeQ"] != null)
                    {
                        gvLogTable.Columns[0].Visible = false;
                        gvLogTable.Columns[1].Visible = false;
                        gvLogTable.Columns[2].Visible = false;
                        if (Request.QueryString["contentTypeQ"].ToString() == "Excel") // for Excel export
                        {
                            Response.ContentType = "Application/vnd.ms-excel";
                        }
                    }
                    if (reportType == "PBX Call Log")
                        btnDownload.Visible = true;
                }
                else
                {
                    gvLogTable.Visible = false;
                    lblMessage.Text = "No record found";
                }
                // The final label text, whether a report title or a no-records message, is written
                // to the user log.
                mydatapageobj.AddUserLog(lblMessage.Text);
            }
        }
        catch (Exception ex)
        {
            lblMessage.Text = ex.Message;
        }
    }
    /// <summary>
    /// For the Edit command, cells 2 and 3 of the clicked item supply the log id and the caller id.
    /// Process_Code from Session completes the CallTransfer.aspx query string.
    /// </summary>
    protected void dgvSearchGrid_ItemCommand(object source, DataGridCommandEventArgs e)
    {
        if (e.CommandName == "Edit")
        {
            string logId = e.Item.Cells[2].Text;
            string callerId = e.Item.Cells[3].Text;
            string processCode = Session["Process_Code"].ToString();
            Response.Redirect("CallTransfer.aspx?process_code=" + processCode + "&Caller_Id=" + callerId + "&Log_Id=" + logId + "");
        }
    }

    /// <summary>
    /// Binds the Session table to a new GridView so the export contains every row, not just the
    /// current page, and none of gvLogTable's template columns. The typed name has its dots removed
    /// and spaces replaced by underscores before the dropdown's value is appended; for example, 'my
    /// report.v2' becomes 'my_reportv2'. The dropdown text chooses the format.
    /// </summary>
    protected void btnExport_Click(object sender, EventArgs e)
    {
        GridView gvExport = new GridView();
        DataTable dtbl = (DataTable)Session["dtSearch"];
        gvExport.DataSource = dtbl;
        gvExport.DataBind();
        ExportData(gvExport, txtFileName.Text.Trim().Replace(".", "").Replace(" ", "_") + ddlExportTo.SelectedValue, ddlExportTo.SelectedItem.Text);
    }

    /// <summary>
    /// Clears the response, adds an attachment header with fileName, and writes the grid in the
    /// chosen format. Every branch except PDF ends the response itself; PDF saves a file and
    /// redirects to it. Exceptions are shown through DisplayMessage.
    /// </summary>
    public void ExportData(GridView gridViewToExport, string fileName, string fileFormat)
    {
        try
        {
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new
            System.Web.UI.HtmlTextWriter(stringWrite);
            StringBuilder strBuilder = new StringBuilder();

            Response.Clear();
            Response.AddHeader("content-disposition",
            "attachment;filename=" + fileName);
            Response.Charset = "";
            this.Page.EnableViewState = false;
            switch (fileFormat)
            {

                // Excel, Word and PowerPoint all write the same rendered HTML table; only the
                // content type differs.
                case "Excel":   //--------- For excel export file
                    Response.ContentType = "application/vnd.xls";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;

                case "Word":     //--------- For word export file
                    Response.ContentType = "application/vnd.word";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;

                case "Power Point":    //--------- For PowerPoint export file
                    Response.ContentType = "application/vnd.ms-powerpoint";
                    gridViewToExport.RenderControl(htmlWrite);
                    Response.Write(stringWrite.ToString());
                    Response.End();
                    break;

                // Plain text output. Header texts are followed by a space, and each data row's
                // cell texts are joined the same way, one line per row. '&nbsp;', which a GridView
                // puts into empty cells, becomes a space in data rows only.
                case "Text":    //--------- For Text export file
                    Response.ContentType = "application/vnd.text";
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        strBuilder.Append(gridViewToExport.HeaderRow.Cells[i].Text + " ");
                    }
                    strBuilder.Append(htmlWrite.NewLine);
                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            strBuilder.Append(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " ") + " ");
                        }
                        strBuilder.Append(htmlWrite.NewLine);
                    }

                    // A StringWriter built over strBuilder returns the builder's content from
                    // ToString, and that content is what gets written.
                    stringWrite = new System.IO.StringWriter(strBuilder);
                    htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);

                    Response.Write(stringWrite.ToString());
                    Response.End();

                    break;
                // CSV output. Header cells are separated by ',' and data cells by ', ', with no
                // separator after the last cell of a line.
                case "CSV":   //--------- For CSV export file
                    Response.ContentType = "application/vnd.text";
                    for (int i = 0; i <= gridViewToExport.HeaderRow.Cells.Count - 1; i++)
                    {
                        strBuilder.Append(gridViewToExport.HeaderRow.Cells[i].Text);
                        if (i != gridViewToExport.HeaderRow.Cells.Count - 1)
                        {
                            strBuilder.Append(",");
                        }
                    }

                    strBuilder.Append(htmlWrite.NewLine);

                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            strBuilder.Append(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                            if (j != gridViewToExport.Rows[i].Cells.Count - 1)
                                strBuilder.Append(", ");
                        }
                        strBuilder.Append(htmlWrite.NewLine);
                    }

                    htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
                    // Only the new stringWrite over strBuilder matters for the output. The
                    // HtmlTextWriter made just before it is not used for writing.
                    stringWrite = new System.IO.StringWriter(strBuilder);
                    Response.Write(stringWrite.ToString());
                    Response.End();

                    break;

                case "PDF":  //--------- For PDF export file

                    // PDF output. The file is saved under the temp folder beside this page,
                    // resolved with Server.MapPath. The browser is then redirected to ~/temp to
                    // download it. The page size is 1000 by 800 points.
                    string pdfFileName = Path.GetFileName(fileName);
                    Document document1 = new Document(new iTextSharp.text.Rectangle(1000, 800));
                    PdfWriter.GetInstance(document1, new FileStream(Path.Combine(Server.MapPath("temp"), pdfFileName), FileMode.Create));
                    document1.Open();

                    // The column count comes from the first data row, so an empty grid throws here
                    // and the message goes to DisplayMessage. Header cells are added first and
                    // marked as headers, followed by every data cell in row order.
                    iTextSharp.text.Table table = new iTextSharp.text.Table(gridViewToExport.Rows[0].Cells.Count, gridViewToExport.Rows.Count);
                    table.Padding = 1F;
                    table.Spacing = 1F;

                    for (int k = 0; k <= gridViewToExport.HeaderRow.Cells.Count - 1; k++)
                    {
                        iTextSharp.text.Cell cell = new iTextSharp.text.Cell(gridViewToExport.HeaderRow.Cells[k].Text);
                        cell.Header = true;
                        table.AddCell(cell);
                    }

                    for (int i = 0; i <= gridViewToExport.Rows.Count - 1; i++)
                    {
                        for (int j = 0; j <= gridViewToExport.Rows[i].Cells.Count - 1; j++)
                        {
                            iTextSharp.text.Cell cell = new iTextSharp.text.Cell(gridViewToExport.Rows[i].Cells[j].Text.Replace("&nbsp;", " "));
                            table.AddCell(cell);
                        }
                    }
                    document1.Add(table);
                    document1.Close();
                    Response.Redirect("~/temp//" + HttpUtility.UrlPathEncode(pdfFileName));
                    break;
                // Reached when the dropdown text matches none of the formats above.
                default:
                    mydatapageobj.DisplayMessage("No suitable file format found!!");
                    break;
            }
        }
        catch (Exception ex)
        {
            mydatapageobj.DisplayMessage(ex.Message);
        }
    }


    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Closes the export popup without exporting.
        ModalPopupExtender1.Hide();
    }
    /// <summary>
    /// Paging rebinds from the Session table because the page keeps no data of its own between
    /// requests.
    /// </summary>
    protected void gvLogTable_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvLogTable.PageIndex = e.NewPageIndex;
        gvLogTable.DataSource = (DataTable)Session["dtSearch"];
        gvLogTable.DataBind();
    }
    /// <summary>
    /// Runs for each grid row. On postbacks the fields are empty, so dtSearch and reportType are
    /// restored from Session. The Wave_Address root is queried once for every row. Any exception,
    /// such as a Unique_Id too short for the eight-character folder, is swallowed and the row keeps
    /// its default controls.
    /// </summary>
    protected void gvLogTable_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            string path = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");
            if (dtSearch == null)
                dtSearch = (DataTable)Session["dtSearch"];
            if (reportType == "")
                reportType = Convert.ToString(Session["reportHeading"]);
            if (reportType == "PBX Call Log")
            {
                // DataItemIndex is the row's position in the whole data source, not within the
                // page, so it indexes dtSearch directly even while paging.
                if (e.Row.RowType == DataControlRowType.DataRow && dtSearch.Rows[e.Row.DataItemIndex]["Unique_Id"].ToString() != string.Empty && dtSearch.Rows[e.Row.DataItemIndex]["Unique_Id"].ToString() != null)
                {
                    // The recording folder is Wave_Address plus the eight characters after the
                    // first '*' in Unique_Id; with no '*', it is the first eight characters. A
                    // match is any .wav file whose name contains the Unique_Id.
                    string[] f = Directory.GetFiles(path + dtSearch.Rows[e.Row.DataItemIndex]["Unique_Id"].ToString().Substring(dtSearch.Rows[e.Row.DataItemIndex]["Unique_Id"].ToString().IndexOf('*') + 1, 8) + "\\", "*" + dtSearch.Rows[e.Row.DataItemIndex]["Unique_Id"].ToString() + "*.wav");
                    if (f.Length > 0)
                    {
                        // A found recording turns the playFile link into ' Play ' and puts the
                        // Unique_Id in its ToolTip. playFile_Click and btnDownload_Click read that
                        // ToolTip back.
                        LinkButton linkView = (LinkButton)e.Row.FindControl("playFile");
                        linkView.Text = " Play ";
                        linkView.ToolTip = dtSearch.Rows[e.Row.DataItemIndex]["Unique_Id"].ToString();
                    }
                    else
                    {
                        // Rows without a recording lose their checkbox, so they cannot be selected
                        // for download.
                        CheckBox chkSelect = (CheckBox)e.Row.FindControl("chkSelect");
                        if (chkSelect != null)
                            chkSelect.Visible = false;
                    }
                }
            }
            else if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Reports other than PBX Call Log hide the row checkboxes.
                CheckBox chkSelect = (CheckBox)e.Row.FindControl("chkSelect");
                if (chkSelect != null)
                    chkSelect.Visible = false;

                // A SANMapLocation column gets a link appended to its cell. The cell index adds
                // gvLogTable's declared column count to the table ordinal; for example, 4 declared
                // columns and ordinal 5 give cell 9. An empty URL hides the link.
                if (dtSearch.Columns.Contains("SANMapLocation"))
                {
                    int colId = dtSearch.Columns["SANMapLocation"].Ordinal;
                    HyperLink lnkSANMapLocation = new HyperLink();
                    lnkSANMapLocation.ID = "lnkSANMapLocation";
                    lnkSANMapLocation.Text = "Location<img src='../Images/location.png'/>";
                    lnkSANMapLocation.Target = "_blank";
                    lnkSANMapLocation.Width = 65;
                    lnkSANMapLocation.NavigateUrl = dtSearch.Rows[e.Row.DataItemIndex]["SANMapLocation"].ToString();
                    if (lnkSANMapLocation.NavigateUrl == "")
                        lnkSANMapLocation.Visible = false;
                    int SANMapLocationColumnId = gvLogTable.Columns.Count;
                    e.Row.Cells[(colId + SANMapLocationColumnId)].Controls.Add(lnkSANMapLocation);
                }
            }
            else if (e.Row.RowType == DataControlRowType.Header)
            {
                CheckBox chkSelect = (CheckBox)e.Row.FindControl("chkSelectAll");
                if (chkSelect != null)
                    chkSelect.Visible = false;
            }
        }
        catch (Exception)
        {

        }
    }

    protected void playFile_Click(object sender, EventArgs e)
    {
        LinkButton linkButton = (LinkButton)sender;

        if (linkButton != null)
        {
            // Opens PlayWaveFile.aspx in a popup, passing the Unique_Id kept in the link's
            // ToolTip.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "Script", "window.open('PlayWaveFile.aspx?file=" + linkButton.ToolTip.ToString() + "','Script','Height=300,Width = 500,resizable=yes,titlebar=yes,scrollbars=yes')", true);
        }
    }

    /// <summary>
    /// Copies the header box's checked state to every visible row checkbox, so rows whose checkbox
    /// was hidden for lack of a recording stay unchecked.
    /// </summary>
    protected void chkSelectAll_CheckedChanged(object sender, EventArgs e)
    {
        foreach (GridViewRow gridviewRow in gvLogTable.Rows)
        {
            CheckBox chkSelect = (CheckBox)gridviewRow.Cells[0].FindControl("chkSelect");
            if (chkSelect != null)
            {
                if (chkSelect.Visible)
                    chkSelect.Checked = ((CheckBox)sender).Checked;
            }
        }
    }

    /// <summary>
    /// Zips the recordings of the checked rows and redirects the browser to the zip. The
    /// ZippedFiles folder is emptied first, so each download removes earlier zips.
    /// </summary>
    protected void btnDownload_Click(object sender, EventArgs e)
    {
        string path = FunciotnClassObj.ExecuteScalarString("SELECT TOP 1 Wave_Address FROM Company_Setup");

        // Delete Previous Files
        string[] list = Directory.GetFiles(Server.MapPath("~\\ZippedFiles\\"));
        foreach (string file in list)
        {
            if (File.Exists(file))
                File.Delete(file);
        }

        // Time-based file name: month, day and year, then 12-hour time with fractional seconds, so
        // separate downloads get separate names.
        string fileName = string.Format("{0:MMddyyyy-hhmmssffffff}", DateTime.Now);

        string k, voice_files = "";
        string[] l;

        using (ZipOutputStream zip_out = new ZipOutputStream(File.Create(Server.MapPath("~\\ZippedFiles\\") + fileName + ".zip")))
        {
            // Level 5 is a middle setting on SharpZipLib's 0 to 9 compression scale.
            zip_out.SetLevel(5);


            // After a postback, gvLogTable.Rows holds only the displayed page, so only checked
            // rows on that page are included. RowDataBound set the link text to ' Play ', so the
            // Trim call is needed for the comparison to match.
            foreach (GridViewRow gridViewRow in gvLogTable.Rows)
            {
                CheckBox chkSelect = (CheckBox)gridViewRow.Cells[0].FindControl("chkSelect");
                LinkButton playFile = (LinkButton)gridViewRow.Cells[0].FindControl("playFile");
                if (chkSelect != null && playFile != null && chkSelect.Checked && playFile.Text.Trim() == "Play")
                {
                    // Same folder and wildcard rule as in RowDataBound. Each match is copied into
                    // ~/WaveFiles, overwriting any older copy, and is then read from there into
                    // memory.
                    l = Directory.GetFiles(path + playFile.ToolTip.ToString().Substring(playFile.ToolTip.IndexOf('*') + 1, 8) + "\\", "*" + playFile.ToolTip + "*.wav");
                    if (!Directory.Exists(Server.MapPath("~\\WaveFiles")))
                    {
                        Directory.CreateDirectory(Server.MapPath("~\\WaveFiles"));
                    }
                    foreach (string s in l)
                    {
                        if (s.Length > 0)
                        {
                            k = "~\\WaveFiles\\" + s.ToString().Substring(s.LastIndexOf('\\') + 1);
                            File.Copy(path + playFile.ToolTip.ToString().Substring(playFile.ToolTip.IndexOf('*') + 1, 8) + "\\" + s.ToString().Substring(s.LastIndexOf('\\') + 1), Server.MapPath("~\\WaveFiles\\") + s.ToString().Substring(s.LastIndexOf('\\') + 1), true);

                            if (File.Exists(Server.MapPath(k)))
                            {
                                voice_files += k + ",";
                                FileInfo fi = new FileInfo(k);
                                // Each zip entry is named after the file and carries its length
                                // and write time, and is followed by its bytes.
                                ZipEntry entry = new ZipEntry(fi.Name);
                                FileStream fs = File.OpenRead(Server.MapPath(k));
                                byte[] buffer = new byte[Convert.ToInt32(fs.Length)];
                                fs.Read(buffer, 0, Convert.ToInt32(fs.Length));
                                entry.DateTime = fi.LastWriteTime;
                                entry.Size = fs.Length;
                                fs.Close();
                                zip_out.PutNextEntry(entry);
                                zip_out.Write(buffer, 0, buffer.Length);
                            }
                        }
                    }
                }
            }

            // Finish writes the zip's central directory so the archive is complete before the
            // redirect sends the browser to it.
            zip_out.Finish();
            zip_out.Close();

            Response.Redirect("../ZippedFiles/" + fileName + ".zip");
        }

    }

    /// <summary>
    /// Cancelled so the grid never enters edit mode. The edit button instead opens an editor window
    /// for the record behind the row.
    /// </summary>
    protected void gvLogTable_RowEditing(object sender, GridViewEditEventArgs e)
    {
        e.Cancel = true;

        dtSearch = (DataTable)Session["dtSearch"];
        if (dtSearch.Rows.Count > 0)
        {
            string pid = Convert.ToString(Session["SelectedProcess"]);
            int s_code = 0;
            string phone = "";
            string masterId = "";
            bool brk_log = false, brk_phone = false;
            // Scans the columns for a log id, a phone number and a master id. The check at the top
            // stops the scan once a log id and a phone (or master id) have both been seen. A
            // master_id column also looks up the phone and keeps the id.
            foreach (DataColumn col in dtSearch.Columns)
            {
                if (brk_log)
                {
                    if (brk_phone)
                    {
                        break;
                    }
                }
                if (col.ColumnName.ToLower() == "log_id" || col.ColumnName.ToLower() == "logid")
                {
                    // The grid row index plus the page offset gives the table row: edit index 3 on
                    // page index 2 with page size 10 reads row 23. This relies on
                    // Session["dtSearch"] being in grid order, which Sorting keeps true.
                    s_code = FunciotnClassObj.StringToInt(dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][col.ColumnName].ToString());
                    brk_log = true;
                }
                if (col.ColumnName.ToLower() == "phoneno" || col.ColumnName.ToLower() == "phone_no" || col.ColumnName.ToLower() == "primary no")
                {
                    phone = dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][col.ColumnName].ToString();
                    brk_phone = true;
                }
                if (col.ColumnName.ToLower() == "master_id")
                {
                    phone = FunciotnClassObj.ExecuteScalarString("SELECT Phone_No FROM Process_" + pid + "_Master WHERE master_id = '" + SqlText(dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][col.ColumnName].ToString()) + "'");
                    masterId = dtSearch.Rows[e.NewEditIndex + gvLogTable.PageIndex * gvLogTable.PageSize][col.ColumnName].ToString();
                    brk_phone = true;
                }
            }

            // With a phone but no log id, the newest Log_Id for that phone is used. With neither,
            // s_code stays 0.
            if (brk_phone && !brk_log)
            {
                s_code = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + pid + "_Log WHERE Phone_No = '" + SqlText(phone) + "' ORDER BY Log_Id DESC");
            }

            // Campaign comes from the chosen log row. masterId falls back to a lookup by phone
            // when no master_id column supplied it.
            string Campaign = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + pid + "_Log WHERE Log_Id = " + s_code + "");
            if (masterId == "")
            {
                masterId = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + pid + "_Master WHERE Phone_No = '" + SqlText(phone) + "'");
            }
            //Check whether input form has been assigned or not
            int inputId = FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + SqlText(Session["UserName"].ToString()) + "' AND Process_Id =" + pid + "");
            // A positive Input_Id means an input form is assigned to the user's group for this
            // process; the record then opens in ProcessInputEntry.aspx, and otherwise in
            // ContactMaster.aspx.
            if (inputId > 0)
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('ProcessInputEntry.aspx?InputId=" + inputId.ToString() + "&Mode=EditLog&ProcessId=" + pid + "&CampaignId=" + Campaign + "&LogId=" + s_code + "&MasterId=" + masterId + "')", true);
            else
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('ContactMaster.aspx?Mode=EditLog&ProcessId=" + pid + "&CampaignId=" + Campaign + "&LogId=" + s_code + "&MasterId=" + masterId + "')", true);
        }
    }
    /// <summary>
    /// Cancelled, so the grid deletes nothing; the delete button instead opens
    /// ContactMasterView.aspx for the row. The same column scan runs without the master_id case, so
    /// masterId always comes from the phone lookup. The window name includes masterId, so each
    /// record opens in its own window.
    /// </summary>
    protected void gvLogTable_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        e.Cancel = true;

        dtSearch = (DataTable)Session["dtSearch"];
        if (dtSearch.Rows.Count > 0)
        {
            string pid = Convert.ToString(Session["SelectedProcess"]);
            int s_code = 0;
            string phone = "";
            bool brk_log = false, brk_phone = false;
            foreach (DataColumn col in dtSearch.Columns)
            {
                if (brk_log)
                {
                    if (brk_phone)
                    {
                        break;
                    }
                }
                if (col.ColumnName.ToLower() == "log_id" || col.ColumnName.ToLower() == "logid")
                {
                    // Same page-offset rule as in RowEditing, with RowIndex in place of
                    // NewEditIndex.
                    s_code = FunciotnClassObj.StringToInt(dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][col.ColumnName].ToString());
                    brk_log = true;
                }
                if (col.ColumnName.ToLower() == "phoneno" || col.ColumnName.ToLower() == "phone_no" || col.ColumnName.ToLower() == "primary no")
                {
                    phone = dtSearch.Rows[e.RowIndex + gvLogTable.PageIndex * gvLogTable.PageSize][col.ColumnName].ToString();
                    brk_phone = true;
                }
            }

            if (brk_phone && !brk_log)
            {
                s_code = FunciotnClassObj.ExecuteScalar("SELECT TOP 1 Log_Id FROM Process_" + pid + "_Log WHERE Phone_No = '" + SqlText(phone) + "' ORDER BY Log_Id DESC");
            }

            string Campaign = FunciotnClassObj.ExecuteScalarString("SELECT Campaign_Id FROM Process_" + pid + "_Log WHERE Log_Id = " + s_code + "");
            string masterId = FunciotnClassObj.ExecuteScalarString("SELECT Master_Id FROM Process_" + pid + "_Master WHERE Phone_No = '" + SqlText(phone) + "'");

            int inputId = FunciotnClassObj.ExecuteScalar("SELECT Input_Master.Input_Id FROM Input_Master JOIN Input_Group_Rights ON Input_Master.Input_Id = Input_Group_Rights.Input_Id JOIN User_Master ON Input_Group_Rights.Group_Id = User_Master.User_Group_Id WHERE User_Name = '" + SqlText(Session["UserName"].ToString()) + "' AND Process_Id =" + pid + "");
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('ContactMasterView.aspx?Mode=EditLog&ProcessId=" + pid + "&CampaignId=" + Campaign + "&LogId=" + s_code + "&MasterId=" + masterId + "','Script" + masterId + "','channelmode=yes,resizable=yes,titlebar=yes,scrollbars=yes')", true);

        }
    }

    /// <summary>
    /// Sorts the Session table and writes the result back, so paging, row events, row actions and
    /// export all follow the new order.
    /// </summary>
    protected void gvLogTable_Sorting(object sender, GridViewSortEventArgs e)
    {
        dtSearch = (DataTable)Session["dtSearch"];
        string sortDirection = e.SortDirection.ToString();

        // A repeated click on the same column switches to descending only when the stored
        // direction is Ascending; otherwise the grid's own direction is used. The direction stored
        // afterwards is the one the grid reported, not the one applied.
        if (ViewState["SortDirection"] != null)
        {
            if (ViewState["SortExpression"].ToString() == e.SortExpression.ToString()) //Ths is to handle same column sorting
            {
                sortDirection = ViewState["SortDirection"].ToString() == SortDirection.Ascending.ToString()
                    ? SortDirection.Descending.ToString() : e.SortDirection.ToString();
            }
        }
        gvLogTable.DataSource = FunciotnClassObj.SortDataTable((DataTable)Session["dtSearch"], e.SortExpression + (sortDirection == SortDirection.Ascending.ToString() ? " ASC" : " DESC"));
        Session["dtSearch"] = dtSearch = (DataTable)gvLogTable.DataSource;
        gvLogTable.DataBind();
        ViewState["SortDirection"] = e.SortDirection.ToString();
        ViewState["SortExpression"] = e.SortExpression.ToString();
    }
    protected void lnkAttachment_Click(object sender, EventArgs e)
    {
        // The link's ToolTip holds the dtSearch row whose master id is used.
        LinkButton lnkAttachmentView = (LinkButton)sender;
        dtSearch = (DataTable)Session["dtSearch"];

        #region "Attachment View"
        if (dtSearch.Columns.Contains("master_id"))
        {
            // Attachment paths have '~' replaced by '..' so they resolve relative to this page.
            // The list is shown in the second popup.
            DataTable dtAttachment = FunciotnClassObj.GetData("SELECT Replace(Attachement_Path,'~','..')Attachement_Path,Attachement_Description FROM Process_" + Convert.ToString(Session["SelectedProcess"]) + "_Attachement WHERE Master_Id = " + dtSearch.Rows[Convert.ToInt32(lnkAttachmentView.ToolTip)]["Master_id"].ToString() + "");
            gvAttch.DataSource = dtAttachment;
            gvAttch.DataBind();
            ModalPopupExtender2.Show();
        }
        else
        {
            // Without a master_id column there is no way to link a row to its attachments.
            lblMessage.Text = "MasterId required for attachments";
        }
        #endregion

    }
}
