/*
 * Builds and launches a call-center report for one process when the search image button is
 * clicked. The handler validates the form, loads the process's field definitions, and assembles
 * one SQL statement from separate strings: a select list (searchQueryD), a matching group-by list
 * (searchQueryG), master-table filters (searchQueryM), log-table filters (searchQueryL) and a
 * criteria clause from a saved report (condition). Which pieces are joined, and how, depends on
 * whether a saved report is chosen, on the report type, on the call type and on the
 * field-selection radio list. The finished text goes into Session["searchQuery"] with a heading
 * and title, and a preview page is opened in a new window; for Send SMS the query is passed to
 * SendTemplateSMS instead. Any exception is caught and its message and stack trace are shown in
 * lblMessage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class cp_AdminReport : MyDataPage
{

    /// <summary>
    /// Runs as one pass with early returns. A failed validation shows a message through
    /// DisplayMessage, moves focus to the control and leaves before Session["searchQuery"] is
    /// written, so whatever query was stored before stays there. The class-level pid and table-name
    /// fields are reassigned only after validation, and the rest of the handler reads them from
    /// those fields. AddUserLog at the end runs only when the build gets there with no return and
    /// no exception.
    /// </summary>
    protected void imgBtnSearch_Click(Object sender, ImageClickEventArgs e)
    {
        // dateBetween holds only the Start_Time range. It is used only inside the sub-log duration
        // subqueries, where it narrows the joined log rows before their durations are summed. The
        // main log filter gets its own copy of the same range later, in searchQueryL. With no
        // dates entered it stays empty, and the subquery keeps just its Agent_Name IS NOT NULL
        // test.
        string dateBetween="";
        if (Start_Time.Text != "" || End_Time.Text != "")
        {
            if (Start_Time.Text != string.Empty)
            {
                string[] stStartTime;
                // Dates are typed as day/month/year. Single quotes are stripped before splitting
                // because the pieces end up inside a quoted SQL literal.
                stStartTime = Start_Time.Text.Replace("'", "").Split('/');
                // Text that does not split into exactly three parts is skipped without a message.
                // A malformed date therefore adds no bound instead of raising an error.
                if (stStartTime.Length == 3)
                {
                    string stTemp;
                    // The parts are reordered to year-month-day and joined with the hour and
                    // minute drop-downs. An entry of DD/MM/YYYY with hour 09 and minute 30
                    // selected becomes YYYY-MM-DD 09:30:00.
                    stTemp = stStartTime[2] + "-" + stStartTime[1] + "-" + stStartTime[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                    // The lower bound is exclusive. Both bounds test Start_Time, so the End_Time
                    // box on the form limits when a call started, not when it ended.
                    dateBetween = dateBetween + " AND Start_Time > '" + stTemp + "' ";
                }
            }

            if (End_Time.Text != string.Empty)
            {
                string[] stEndTime;
                stEndTime = End_Time.Text.Replace("'", "").Split('/');
                if (stEndTime.Length == 3)
                {
                    string stTemp;
                    stTemp = stEndTime[2] + "-" + stEndTime[1] + "-" + stEndTime[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                    // The upper bound is exclusive too: a call that starts exactly at the chosen
                    // minute falls outside the range.
                    dateBetween = dateBetween + " AND Start_Time < '" + stTemp + "' ";
                }
            }
        }
        // Everything from here to the end of the method sits in one try block. A failed cast, a
        // missing dynamic control or a database error ends the handler in the catch at the bottom,
        // which prints the exception instead of opening a report.
        try
        {
            int iTempEmp;
            string sTempEmp;
            iTempEmp = 0;
            sTempEmp = "";
            // Collects the checked call statuses as a quoted, comma-separated list for an SQL IN
            // clause and counts them; the placeholder item is skipped by its text. With statuses A
            // and B checked, sTempEmp becomes 'A','B' and iTempEmp is 2. The count decides two
            // things later: whether the CallStatus IN filter is added, and whether the
            // last-disposition choice also adds a CallStatus null test.
            foreach (ListItem emp in Call_Status.Items)
            {
                if (emp.Text != "--Select--")
                {
                    if (emp.Selected == true)
                    {
                        iTempEmp = iTempEmp + 1;
                        if (string.IsNullOrEmpty(sTempEmp.ToString()))
                        {
                            sTempEmp = "'" + emp.Value + "'";
                        }
                        else
                        {
                            sTempEmp = sTempEmp + ",'" + emp.Value + "'";
                        }

                    }
                }
            }

            int iSubdispoTempEmp;
            string sSubdispoTempEmp;
            iSubdispoTempEmp = 0;
            sSubdispoTempEmp = "";
            // Same pattern for sub-dispositions. Checked values become a quoted list in
            // sSubdispoTempEmp and iSubdispoTempEmp counts them. When the count is above zero they
            // feed an SAN_Sub_Disposition IN filter on the log.
            foreach (ListItem subDispo in ddlSAN_Sub_Disposition.Items)
            {
                if (subDispo.Text != "--Select--")
                {
                    if (subDispo.Selected == true)
                    {
                        iSubdispoTempEmp = iSubdispoTempEmp + 1;
                        if (string.IsNullOrEmpty(sSubdispoTempEmp.ToString()))
                        {
                            sSubdispoTempEmp = "'" + subDispo.Value + "'";
                        }
                        else
                        {
                            sSubdispoTempEmp = sSubdispoTempEmp + ",'" + subDispo.Value + "'";
                        }
                    }
                }
            }
            // A template is demanded only while both the template list and the report-type list
            // are enabled. Index 0 is treated as the unselected entry.
            if (SMS_Template.Enabled && SMS_Template.SelectedIndex == 0 && rdoReportType.Enabled)
            {
                DisplayMessage("Select SMS Template First.");
                SMS_Template.Focus();
                return;

            }
            // A process is required because every table name used below is derived from its id.
            if (Process_Name.SelectedValue == "--Select--")
            {

                DisplayMessage("Select a Process Name First.");
                Process_Name.Focus();
                return;
            }
            // When Disable_Field_Selection is 1, a saved report name becomes mandatory as well.
            if (Disable_Field_Selection == 1)
            {
                if (Report_Name.SelectedValue == "--Select--")
                {
                    DisplayMessage("Select a Report Name First.");
                    Report_Name.Focus();
                    return;
                }
            }
            // Stored before any query is built, so the chosen process id is in Session even if the
            // build later fails or returns early.
            Session["Pid"] = Process_Name.SelectedValue;
            // The fragments are built independently and concatenated at the end: D is the select
            // list, G the grouping columns that pair with it, M the master filters, L the log
            // filters, and searchQuery the final statement. Each filter fragment is a run of
            // clauses that each begin with AND, so it can follow WHERE 1 = 1. The D and G lists
            // normally begin with a comma because they follow a fixed first column; the
            // saved-report select list is the exception.
            string searchQueryD = "", searchQuery = "", searchQueryG = "", searchQueryM = "", searchQueryL = "";
            // condition collects the per-field criteria of a saved report. smsCampaignValue and
            // strHangupCause collect the selected campaign and hangup-cause ids. PassGrandFields
            // and PassGrandFunction record which saved-report columns want a grand total and with
            // which function.
            string criteria = "", condition = "", smsCampaignValue = "", PassGrandFields = "", PassGrandFunction = "", strHangupCause = "";
            DataTable dtCustomReport = new DataTable();
            // pid is the integer form of the selected process value. It names every per-process
            // table and is stored in a class field.
            pid = FunctionClassObj.StringToInt(Process_Name.SelectedValue.ToString());
            // Per-process tables follow a naming pattern. With pid 7, the master table is the
            // database prefix plus .dbo.Process_7_Master and the log is the prefix plus
            // .dbo.Process_7_Log. tableCampaign has no database prefix, so joins below put
            // sDatabaseName plus .dbo. in front of it, while filters refer to it unqualified.
            tableMaster = sDatabaseName + ".dbo.Process_" + pid + "_Master";
            tableLog = sDatabaseName + ".dbo.Process_" + pid + "_Log";
            tableCampaign = "Campaign_" + pid + "_Mapping";
            // User id 1 gets every configured field. Other users get only fields flagged
            // Show_In_CallLog. Both lists leave out labels and hyperlinks, the master list also
            // leaves out I-Frame controls, and the log list also leaves out radio buttons and
            // check boxes. Order_No keeps the columns in form order.
            if (Convert.ToString(Session["UserID"]) == "1")
            {
                dtProcessMaster = FunctionClassObj.GetData("SELECT Field_Type,Field_Name,Control_Type,Field_Type,Add_In_Wave_File,Control_Lines  FROM Process_Master WHERE Pid = " + pid + " AND Control_Type != 'I-Frame' AND Control_Type NOT IN('Label','Hyper Link') order by Order_No");
                dtProcessLog = FunctionClassObj.GetData("SELECT Field_Type,Field_Name,Control_Type,Field_Type,Control_Lines  FROM Process_Log WHERE Pid = " + pid + " AND Control_Type NOT IN('Label','Radio Button','Check Box','Hyper Link') order by Order_No");
            }
            else
            {
                dtProcessMaster = FunctionClassObj.GetData("SELECT Field_Type,Field_Name,Control_Type,Field_Type,Add_In_Wave_File,Control_Lines  FROM Process_Master WHERE Pid = " + pid + " AND Control_Type != 'I-Frame' AND Control_Type NOT IN('Label','Hyper Link') AND Show_In_CallLog=1 order by Order_No");
                dtProcessLog = FunctionClassObj.GetData("SELECT Field_Type,Field_Name,Control_Type,Field_Type,Control_Lines  FROM Process_Log WHERE Pid = " + pid + " AND Control_Type NOT IN('Label','Radio Button','Check Box','Hyper Link') AND Show_In_CallLog=1 order by Order_No");
            }
            // A process with no master field definitions cannot produce a report, so the handler
            // stops here with a message.
            if (dtProcessMaster.Rows.Count == 0)
            {
                DisplayMessage("There is no Master Table For this Process !");
                return;
            }
            // iTempDays limits how many days back the log is searched. It stays 0, meaning no
            // limit, unless GetReportDays or the rights tables return a value. Near the end it
            // becomes a Start_Time window measured from the server clock.
            int iTempDays = 0;
            if (Report_Name.SelectedValue != "--Select--")
            {
                // GetReportDays gets the first chance to set the day limit through its ref
                // argument. Only when it leaves zero or a negative number is the per-report,
                // per-user value from Process_Rights_Reports read.
                GetReportDays(ref iTempDays);
                if (iTempDays <= 0)
                {
                    iTempDays = FunctionClassObj.ExecuteScalar("SELECT Report_Days_From FROM Process_Rights_Reports WHERE Report_Id = " + FunctionClassObj.StringToInt(Report_Name.SelectedValue) + " AND User_Id = '" + Convert.ToString(Session["UserID"]) + "'");
                }
                // Report_Details rows describe the saved report's columns in Field_Serial_No
                // order. All rows are used for criteria, grouping and ordering; only rows with
                // Visible_Field = 1 are turned into select-list entries.
                dtCustomReport = FunctionClassObj.GetData("SELECT Field_Name,Field_Type,Field_Formula,Display_Name,Function_Name,Order_By,Group_By,Criteria,Visible_Field,Grand_Total FROM Report_Details WHERE Report_Id = " + Report_Name.SelectedValue + " Order By Field_Serial_No");
                DataTable dtTmp = FunctionClassObj.FilterRecords(dtCustomReport, "Visible_Field = 1");
                // Each visible row becomes one select expression. A comma is added only between
                // entries, so this list has no leading comma and is placed directly after SELECT.
                // When a row has a Display_Name, it is added in brackets as the alias. When it has
                // none, the special cases below add a default alias themselves.
                for (int i = 0; i < dtTmp.Rows.Count; i++)
                {
                    if (dtTmp.Rows[i]["Field_Name"].ToString() == "--Formula")
                    {
                        // Formula rows contribute their Field_Formula text unchanged. The formula
                        // must therefore be a complete SQL expression over the joined tables.
                        searchQueryD = searchQueryD + " " + dtTmp.Rows[i]["Field_Formula"].ToString();
                    }
                    else if (dtTmp.Rows[i]["Field_Name"].ToString() == "Start_Time" || dtTmp.Rows[i]["Field_Name"].ToString() == "Pick_Time" || dtTmp.Rows[i]["Field_Name"].ToString() == "End_Time")
                    {
                        // The three call-time columns use style 13, which gives the day, the month
                        // name, the year and a 24-hour time with milliseconds. Without a display
                        // name, the field name follows as the alias, as in
                        // Convert(varchar,Start_Time,13) Start_Time, so the column keeps its name.
                        searchQueryD = searchQueryD + "Convert(varchar," + dtTmp.Rows[i]["Field_Name"].ToString() + ",13) ";
                        if (string.IsNullOrEmpty(dtTmp.Rows[i]["Display_Name"].ToString()))
                        {
                            searchQueryD += dtTmp.Rows[i]["Field_Name"].ToString();
                        }
                    }
                    else if (dtTmp.Rows[i]["Field_Type"].ToString() == "Date Time")
                    {
                        // Other date-time fields show only the date, in style 101 (mm/dd/yyyy).
                        searchQueryD = searchQueryD + "Convert(varchar," + dtTmp.Rows[i]["Field_Name"].ToString() + ",101) ";
                        if (string.IsNullOrEmpty(dtTmp.Rows[i]["Display_Name"].ToString()))
                        {
                            searchQueryD += dtTmp.Rows[i]["Field_Name"].ToString();
                        }
                    }
                    else if (dtTmp.Rows[i]["Field_Type"].ToString() == "Bool")
                    {
                        // Bool fields print Yes for 1 and No for anything else, including NULL.
                        searchQueryD = searchQueryD + "CASE WHEN " + dtTmp.Rows[i]["Field_Name"].ToString() + " = 1  THEN 'Yes' ELSE 'No' END ";
                        if (string.IsNullOrEmpty(dtTmp.Rows[i]["Display_Name"].ToString()))
                        {
                            searchQueryD += dtTmp.Rows[i]["Field_Name"].ToString();
                        }
                    }
                    else if (dtTmp.Rows[i]["Function_Name"].ToString() != "--Select--" && dtTmp.Rows[i]["Function_Name"].ToString() != "")
                    {
                        // An aggregate function wraps the field. The default alias is the field
                        // name with dots and brackets stripped, then an underscore and the
                        // function name, so SUM over [Tbl].[Dur] is aliased TblDur_SUM.
                        searchQueryD = searchQueryD + dtTmp.Rows[i]["Function_Name"].ToString() + "(" + dtTmp.Rows[i]["Field_Name"].ToString() + ") ";
                        if (string.IsNullOrEmpty(dtTmp.Rows[i]["Display_Name"].ToString()))
                        {
                            searchQueryD = searchQueryD + dtTmp.Rows[i]["Field_Name"].ToString().Replace(".", "").Replace("[", "").Replace("]", "") + "_" + dtTmp.Rows[i]["Function_Name"].ToString();
                        }
                    }
                    else
                    {
                        // Plain fields are listed as stored, with no conversion and no default
                        // alias.
                        searchQueryD += dtTmp.Rows[i]["Field_Name"].ToString();
                    }

                    if (!string.IsNullOrEmpty(dtTmp.Rows[i]["Display_Name"].ToString().Trim()))
                    {
                        searchQueryD = searchQueryD + " [" + dtTmp.Rows[i]["Display_Name"].ToString() + "]";
                    }


                    // The comma goes after every visible entry except the last, so the list never
                    // ends in a separator. This works because every branch above adds exactly one
                    // expression.
                    if (i < dtTmp.Rows.Count - 1)
                    {
                        searchQueryD += ",";
                    }

                    // Grand totals are recorded by position among the visible columns, separated
                    // by spaces. If visible columns 0 and 3 ask for SUM and COUNT, PassGrandFields
                    // becomes '0 3 ' and PassGrandFunction 'SUM COUNT '. Because this select list
                    // opens the statement, those positions match the result's column positions.
                    if (dtTmp.Rows[i]["Grand_Total"].ToString() != "--Select--" && dtTmp.Rows[i]["Grand_Total"].ToString() != "")
                    {
                        PassGrandFields = PassGrandFields + i + " ";
                        PassGrandFunction = PassGrandFunction + dtTmp.Rows[i]["Grand_Total"].ToString() + " ";
                    }
                }

                // Criteria come from every row except formula rows, visible or not. Each non-empty
                // criteria string is split on its OR and AND words and rebuilt with the field name
                // in front of each piece. Each field's group is wrapped in parentheses and ANDed
                // onto the groups before it.
                for (int i = 0; i < dtCustomReport.Rows.Count; i++)
                {
                    if (!string.IsNullOrEmpty(dtCustomReport.Rows[i]["Criteria"].ToString().Trim()) && dtCustomReport.Rows[i]["Field_Name"].ToString() != "--Formula")
                    {
                        // Upper-casing lets lower-case ' or ' and ' and ' be found, but it also
                        // upper-cases any literal values inside the criteria. Only words with a
                        // single space on each side count as connectors.
                        criteria = dtCustomReport.Rows[i]["Criteria"].ToString().ToUpper();
                        criteria = criteria.Replace(" OR ", "#OR#").Replace(" AND ", "#AND#");
                        // Worked example for field Duration with criteria '> 5 and < 10'. After
                        // upper-casing and marking it reads '> 5#AND#< 10', and the split gives '>
                        // 5', 'AND', '< 10'. condition then gains ' (  Duration > 5 AND Duration <
                        // 10 )'. A piece with no <, > or = gets an equals sign, so 'a or b' on
                        // Status gives Status = A OR Status = B, with values inserted unquoted.
                        string[] crite = criteria.Split('#');
                        condition = (condition == "" ? "" : condition + " AND ") + " ( ";
                        for (int j = 0; j < crite.Length; j++)
                        {
                            if (crite[j].ToLower().Trim() == "or" || crite[j].ToLower().Trim() == "and")
                            {
                                condition = condition + " " + crite[j].ToString();
                            }
                            else
                            {
                                if (crite[j].Contains(">") || crite[j].Contains("<") || crite[j].Contains("="))
                                {
                                    condition = condition + " " + dtCustomReport.Rows[i]["Field_Name"].ToString() + " " + crite[j];
                                }
                                else
                                {
                                    condition = condition + " " + dtCustomReport.Rows[i]["Field_Name"].ToString() + " = " + crite[j];
                                }
                            }
                        }
                        condition = condition + " )";
                    }
                }
                // The grand-total markers are written to Session only on this saved-report path.
                Session["GrandFields"] = PassGrandFields;
                Session["GrandFunction"] = PassGrandFunction;
            }
            else
            {
                // Without a saved report, the day limit falls back to the user's
                // CallLogReport_Days, with NULL read as 0 (no limit).
                GetReportDays(ref iTempDays);
                if (iTempDays <= 0)
                {
                    iTempDays = FunctionClassObj.ExecuteScalar("SELECT CASE WHEN CallLogReport_Days IS NULL THEN 0 ELSE CallLogReport_Days END CallLogReportDays FROM User_Master WHERE User_Id = '" + Convert.ToString(Session["UserID"]) + "'");
                }

                // strphone starts as a quoted map-place URL literal. Latitude and longitude
                // columns are concatenated onto it in SQL to form one location-link column per
                // row.
                String strphone = "'https://www.google.co.in/maps/place/'";
                // rdoReportFields chooses the columns. All takes master and log fields, Master
                // only master fields, Log only log fields, and any other value uses the
                // individually ticked items. Every entry added in these branches starts with a
                // comma because it follows the fixed first column written later.
                if (rdoReportFields.SelectedValue == "All")
                {
                    // Hide_Caller_Id leaves the customer phone columns out; otherwise both
                    // branches add the same fixed columns. Timing values are treated as seconds
                    // and shown as h:m:s without zero padding. For RingTime 3725: 3725/3600 = 1,
                    // (3725%3600)/60 = 2 and 3725%60 = 5, shown as 1:2:5.
                    if (Hide_Caller_Id.Checked)
                    {
                        searchQueryD = searchQueryD + "," + tableMaster + ".Master_Id,User_Name [TL Name],SAN_Email_Id [Email ID],SAN_Caller_Name [Caller Name]," + tableLog + ".Agent_Name as AgentName,Admin_Agent_Master.Emp_Code as EmpCode,CONVERT(VARCHAR(8),RingTime/3600)+':'+CONVERT(VARCHAR(8),(RingTime%3600)/60)+':'+CONVERT(VARCHAR(8),(RingTime%3600)%60) RingTime,CONVERT(VARCHAR(8),HoldTime/3600)+':'+CONVERT(VARCHAR(8),(HoldTime%3600)/60)+':'+CONVERT(VARCHAR(8),(HoldTime%3600)%60) HoldTime,CONVERT(VARCHAR(8),DialedTime/3600)+':'+CONVERT(VARCHAR(8),(DialedTime%3600)/60)+':'+CONVERT(VARCHAR(8),(DialedTime%3600)%60) DialedTime,CONVERT(VARCHAR(8),WrapTime/3600)+':'+CONVERT(VARCHAR(8),(WrapTime%3600)/60)+':'+CONVERT(VARCHAR(8),(WrapTime%3600)%60) WrapTime";
                        // searchQueryG gets the raw, unformatted columns behind these entries, so
                        // a summary can group by them.
                        searchQueryG = searchQueryG + "," + tableLog + ".Agent_Name";
                    }
                    else
                    {
                        searchQueryD = searchQueryD + "," + tableMaster + ".Master_Id," + tableMaster + ".Phone_No as PhoneNo,User_Name [TL Name],SAN_Email_Id [Email ID],SAN_Caller_Name [Caller Name]," + tableLog + ".Agent_Name as AgentName,Admin_Agent_Master.Emp_Code as EmpCode,CONVERT(VARCHAR(8),RingTime/3600)+':'+CONVERT(VARCHAR(8),(RingTime%3600)/60)+':'+CONVERT(VARCHAR(8),(RingTime%3600)%60) RingTime,CONVERT(VARCHAR(8),HoldTime/3600)+':'+CONVERT(VARCHAR(8),(HoldTime%3600)/60)+':'+CONVERT(VARCHAR(8),(HoldTime%3600)%60) HoldTime,CONVERT(VARCHAR(8),DialedTime/3600)+':'+CONVERT(VARCHAR(8),(DialedTime%3600)/60)+':'+CONVERT(VARCHAR(8),(DialedTime%3600)%60) DialedTime,CONVERT(VARCHAR(8),WrapTime/3600)+':'+CONVERT(VARCHAR(8),(WrapTime%3600)/60)+':'+CONVERT(VARCHAR(8),(WrapTime%3600)%60) WrapTime";
                        searchQueryG = searchQueryG + "," + tableLog + ".Agent_Name," + tableMaster + ".Phone_No";
                    }
                    // Each master field gets a conversion chosen by type, tested in this order.
                    // Date Time gives mm/dd/yyyy plus hh:mi:ss. Date gives only mm/dd/yyyy. A Text
                    // Box has CR-LF pairs and lone line feeds replaced by spaces, so each value
                    // stays on one output line. Bool becomes Yes/No, and anything else is listed
                    // raw. Every entry keeps the field name as its alias and adds the raw column
                    // to the group list.
                    for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                    {
                        if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date Time")
                        {
                            searchQueryD = searchQueryD + ",CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],101) + ' ' + CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],108) AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date")
                        {
                            searchQueryD = searchQueryD + ",CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],101) AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessMaster.Rows[i]["Control_Type"].ToString() == "Text Box")
                        {
                            searchQueryD = searchQueryD + ",REPLACE(REPLACE(" + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "], CHAR(13) + CHAR(10), ' '), CHAR(10), ' ') AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Bool")
                        {
                            searchQueryD = searchQueryD + ",CASE WHEN " + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "] = 1 THEN 'Yes' ELSE 'No' END AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else
                        {
                            searchQueryD = searchQueryD + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                    }

                    // Call columns from the log. The lead-history variant lists HangupCause_Code
                    // and omits the formatted CallDuration and the Hangup_Cause text: those come
                    // from the sub-log and HangupCause_Master joins, which the lead-history
                    // queries do not make. Callback times use styles 103 plus 108, so they read
                    // dd/mm/yyyy hh:mi:ss, unlike the mm/dd/yyyy used for process fields.
                    if (Hide_Caller_Id.Checked)
                    {
                        if (RbtCallType.SelectedValue == "Lead history report")
                        {
                            searchQueryD = searchQueryD + ",LastIVRDigits,HangupCause_Code," + tableLog + ".DID_No,Branch_Name,Extention_No as ExtentionNo,CONVERT(varchar,start_time,13) as StartTime,CONVERT(varchar,pick_time,13) as PickTime,CONVERT(varchar,end_time,13) as EndTime,Duration CRMDuration,CallType,CallStatus Disposition,SAN_Sub_Disposition SubDisposition,Campaign_Name,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type,SAN_Transfer_To [Transfer To],SAN_Transfer_No [Transfer No]";
                        }
                        else
                        {
                            searchQueryD = searchQueryD + ",LastIVRDigits," + tableLog + ".DID_No,Branch_Name,Extention_No as ExtentionNo,CONVERT(varchar,start_time,13) as StartTime,CONVERT(varchar,pick_time,13) as PickTime,CONVERT(varchar,end_time,13) as EndTime,Duration CRMDuration,CONVERT(VARCHAR(8),CallDuration/3600)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)/60)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)%60) CallDuration,CallType,CallStatus Disposition,SAN_Sub_Disposition SubDisposition,HangupCause_Master.Hangup_Cause,Campaign_Name,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type,SAN_Transfer_To [Transfer To],SAN_Transfer_No [Transfer No]";
                        }
                        searchQueryG = searchQueryG + ",LastIVRDigits," + tableLog + ".DID_No,Branch_Name,Extention_No,Start_Time,Pick_Time,End_Time,CallType,CallStatus,Campaign_Name,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type";
                    }
                    else
                    {
                        if (RbtCallType.SelectedValue == "Lead history report")
                        {
                            searchQueryD += ",LastIVRDigits,HangupCause_Code," + tableLog + ".Phone_No [PhoneNo(Dialed)]," + tableLog + ".DID_No,Branch_Name,Extention_No as ExtentionNo,CONVERT(varchar,start_time,13) as StartTime,CONVERT(varchar,pick_time,13) as PickTime,CONVERT(varchar,end_time,13) as EndTime,Duration CRMDuration,CallType,CallStatus Disposition,SAN_Sub_Disposition SubDisposition,Campaign_Name,CallBack_Dialed_PhoneNo,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type,SAN_Transfer_To [Transfer To],SAN_Transfer_No [Transfer No]";
                        }
                        else
                        {
                            searchQueryD += ",LastIVRDigits," + tableLog + ".Phone_No [PhoneNo(Dialed)]," + tableLog + ".DID_No,Branch_Name,Extention_No as ExtentionNo,CONVERT(varchar,start_time,13) as StartTime,CONVERT(varchar,pick_time,13) as PickTime,CONVERT(varchar,end_time,13) as EndTime,Duration CRMDuration,CONVERT(VARCHAR(8),CallDuration/3600)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)/60)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)%60) CallDuration,CallType,CallStatus Disposition,SAN_Sub_Disposition SubDisposition,HangupCause_Master.Hangup_Cause,Campaign_Name,CallBack_Dialed_PhoneNo,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type,SAN_Transfer_To [Transfer To],SAN_Transfer_No [Transfer No]";
                        }
                        searchQueryG = searchQueryG + ",LastIVRDigits," + tableLog + ".Phone_No," + tableLog + ".DID_No,Branch_Name,Extention_No,Start_Time,Pick_Time,End_Time,CallType,CallStatus,Campaign_Name,CallBack_Dialed_PhoneNo,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type";

                    }
                    // Log fields follow the same type rules, except SAN_Lat and SAN_Long, which
                    // get no column of their own. Each is appended to strphone, and once both have
                    // been seen the combined expression is added as SANMapLocation. With latitude
                    // listed before longitude, the expression is the URL literal + SAN_Lat + ',' +
                    // SAN_Long.
                    for (int i = 0; i < dtProcessLog.Rows.Count; i++)
                    {
                        if (dtProcessLog.Rows[i]["Field_Name"].ToString() == "SAN_Lat" || dtProcessLog.Rows[i]["Field_Name"].ToString() == "SAN_Long")
                        {
                            if (dtProcessLog.Rows[i]["Field_Name"].ToString() == "SAN_Lat")
                            {
                                strphone = strphone + "+SAN_Lat";
                            }
                            else
                            {
                                strphone = strphone + "+','+SAN_Long";
                            }

                            // Before the second of the pair has been seen, strphone holds only one
                            // name, so the map column is added only after both appear.
                            if (strphone.Contains("SAN_Lat") && strphone.Contains("SAN_Long"))
                            {
                                searchQueryD = searchQueryD + "," + strphone + " SANMapLocation";
                            }
                        }
                        else if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Date")
                        {
                            searchQueryD = searchQueryD + ",CONVERT(Varchar," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "],101) AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Date Time")
                        {
                            searchQueryD = searchQueryD + ",CONVERT(Varchar," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "],101) + ' ' + CONVERT(Varchar," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "],108) AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessLog.Rows[i]["Control_Type"].ToString() == "Text Box")
                        {
                            searchQueryD = searchQueryD + ",REPLACE(REPLACE(" + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "], CHAR(13) + CHAR(10), ' '), CHAR(10), ' ') AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Bool")
                        {
                            searchQueryD = searchQueryD + ",CASE WHEN " + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "] = 1 THEN 'Yes' ELSE 'No' END AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else
                        {
                            searchQueryD = searchQueryD + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                    }
                }
                else if (rdoReportFields.SelectedValue == "Master")
                {
                    if (Hide_Caller_Id.Checked)
                    {
                        searchQueryD += "," + tableMaster + ".Master_Id,User_Name [TL Name],SAN_Email_Id [Email ID],SAN_Caller_Name [Caller Name]";
                    }
                    else
                    {
                        searchQueryD += "," + tableMaster + ".Master_Id," + tableMaster + ".Phone_No as PhoneNo,User_Name [TL Name],SAN_Email_Id [Email ID],SAN_Caller_Name [Caller Name]";
                        searchQueryG = searchQueryG + "," + tableMaster + ".Phone_No";
                    }
                    for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
                    {
                        if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date")
                        {
                            searchQueryD = searchQueryD + ",CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],101) AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Date Time")
                        {
                            searchQueryD = searchQueryD + ",CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],101) + ' ' + CONVERT(Varchar," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "],108) AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessMaster.Rows[i]["Control_Type"].ToString() == "Text Box")
                        {
                            searchQueryD = searchQueryD + ",REPLACE(REPLACE(" + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "], CHAR(13) + CHAR(10), ' '), CHAR(10), ' ') AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessMaster.Rows[i]["Field_Type"].ToString() == "Bool")
                        {
                            searchQueryD = searchQueryD + ",CASE WHEN " + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "] = 1 THEN 'Yes' ELSE 'No' END AS [" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else
                        {
                            searchQueryD = searchQueryD + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableMaster + ".[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                    }
                    // Not Dialed and lead-history reports also get the lead's insert date, file
                    // name and branch after the master fields.
                    if (RbtCallType.SelectedValue == "Not Dialed" || RbtCallType.SelectedValue == "Lead history report")
                    {
                        searchQueryD += ",SAN_InsertDate,SAN_FileName,Branch_Name";
                        searchQueryG += ",SAN_InsertDate,SAN_FileName,Branch_Name";
                    }
                }
                else if (rdoReportFields.SelectedValue == "Log")
                {
                    if (Hide_Caller_Id.Checked)
                    {
                        searchQueryD = searchQueryD + "," + tableMaster + ".Master_Id," + tableLog + ".DID_No,LastIVRDigits," + tableLog + ".Agent_Name as AgentName,Admin_Agent_Master.Emp_Code as EmpCode,Extention_No as ExtentionNo,CONVERT(varchar,start_time,13) as StartTime,CONVERT(varchar,pick_time,13) as PickTime,CONVERT(varchar,end_time,13) as EndTime ,Duration CRMDuration,CONVERT(VARCHAR(8),CallDuration/3600)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)/60)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)%60) CallDuration, CallType,CallStatus Disposition,SAN_Sub_Disposition SubDisposition,Campaign_Name,isAlternateNo,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type,SAN_Transfer_To [Transfer To],SAN_Transfer_No [Transfer No] ,CONVERT(VARCHAR(8),RingTime/3600)+':'+CONVERT(VARCHAR(8),(RingTime%3600)/60)+':'+CONVERT(VARCHAR(8),(RingTime%3600)%60) RingTime,CONVERT(VARCHAR(8),HoldTime/3600)+':'+CONVERT(VARCHAR(8),(HoldTime%3600)/60)+':'+CONVERT(VARCHAR(8),(HoldTime%3600)%60) HoldTime,CONVERT(VARCHAR(8),DialedTime/3600)+':'+CONVERT(VARCHAR(8),(DialedTime%3600)/60)+':'+CONVERT(VARCHAR(8),(DialedTime%3600)%60) DialedTime,CONVERT(VARCHAR(8),WrapTime/3600)+':'+CONVERT(VARCHAR(8),(WrapTime%3600)/60)+':'+CONVERT(VARCHAR(8),(WrapTime%3600)%60) WrapTime";
                        searchQueryG = searchQueryG + "," + tableLog + ".DID_No,LastIVRDigits,Admin_Agent_Master.Agent_Name,Admin_Agent_Master.Emp_Code,Extention_No,Start_Time,Pick_Time,End_Time,CallType,CallStatus,SAN_Sub_Disposition,Campaign_Name,isAlternateNo,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type,Duration,CallDuration ";
                    }
                    else
                    {
                        searchQueryD = searchQueryD + "," + tableMaster + ".Master_Id," + tableLog + ".Phone_No as [PhoneNo(Dialed)]," + tableLog + ".DID_No,LastIVRDigits," + tableLog + ".Agent_Name as AgentName,Admin_Agent_Master.Emp_Code as EmpCode,Extention_No as ExtentionNo,CONVERT(varchar,start_time,13) as StartTime,CONVERT(varchar,pick_time,13) as PickTime,CONVERT(varchar,end_time,13) as EndTime ,Duration CRMDuration,CONVERT(VARCHAR(8),CallDuration/3600)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)/60)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)%60) CallDuration, CallType,CallStatus Disposition,SAN_Sub_Disposition SubDisposition,Campaign_Name,isAlternateNo,CallBack_Dialed_PhoneNo,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type,SAN_Transfer_To [Transfer To],SAN_Transfer_No [Transfer No] ,CONVERT(VARCHAR(8),RingTime/3600)+':'+CONVERT(VARCHAR(8),(RingTime%3600)/60)+':'+CONVERT(VARCHAR(8),(RingTime%3600)%60) RingTime,CONVERT(VARCHAR(8),HoldTime/3600)+':'+CONVERT(VARCHAR(8),(HoldTime%3600)/60)+':'+CONVERT(VARCHAR(8),(HoldTime%3600)%60) HoldTime,CONVERT(VARCHAR(8),DialedTime/3600)+':'+CONVERT(VARCHAR(8),(DialedTime%3600)/60)+':'+CONVERT(VARCHAR(8),(DialedTime%3600)%60) DialedTime,CONVERT(VARCHAR(8),WrapTime/3600)+':'+CONVERT(VARCHAR(8),(WrapTime%3600)/60)+':'+CONVERT(VARCHAR(8),(WrapTime%3600)%60) WrapTime";
                        searchQueryG = searchQueryG + "," + tableLog + ".Phone_No," + tableLog + ".DID_No,LastIVRDigits,Admin_Agent_Master.Agent_Name,Admin_Agent_Master.Emp_Code,Extention_No,Start_Time,Pick_Time,End_Time,CallType,CallStatus,SAN_Sub_Disposition,Campaign_Name,isAlternateNo,CallBack_Dialed_PhoneNo,CONVERT(varchar,CallBack_Dial_Time,103) +' '+ CONVERT(varchar,CallBack_Dial_Time,108) CallBack_Dial_Time,CONVERT(varchar,Callback_Set_Time,103) +' '+ CONVERT(varchar,Callback_Set_Time,108)Callback_Set_TimeSet_Time,CallBack_Type,Duration,CallDuration ";

                    }
                    // The same log-field rules apply, but here Bool is tested before Text Box, so
                    // a Bool field whose control is a text box is shown as Yes/No.
                    for (int i = 0; i < dtProcessLog.Rows.Count; i++)
                    {
                        if (dtProcessLog.Rows[i]["Field_Name"].ToString() == "SAN_Lat" || dtProcessLog.Rows[i]["Field_Name"].ToString() == "SAN_Long")
                        {
                            if (dtProcessLog.Rows[i]["Field_Name"].ToString() == "SAN_Lat")
                            {
                                strphone = strphone + "+SAN_Lat";
                            }
                            else
                            {
                                strphone = strphone + "+','+SAN_Long";
                            }

                            if (strphone.Contains("SAN_Lat") && strphone.Contains("SAN_Long"))
                            {
                                searchQueryD = searchQueryD + "," + strphone + " SANMapLocation";
                            }
                        }
                        else if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Date")
                        {
                            searchQueryD = searchQueryD + ",CONVERT(Varchar, " + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "], 101) AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Date Time")
                        {
                            searchQueryD = searchQueryD + ",CONVERT(Varchar, " + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "], 101) + ' ' + CONVERT(Varchar, " + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "], 108) AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessLog.Rows[i]["Field_Type"].ToString() == "Bool")
                        {
                            searchQueryD = searchQueryD + ",CASE WHEN " + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "] = 1 THEN 'Yes' ELSE 'No' END AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else if (dtProcessLog.Rows[i]["Control_Type"].ToString() == "Text Box")
                        {
                            searchQueryD = searchQueryD + ",REPLACE(REPLACE(" + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "], CHAR(13) + CHAR(10), ' '), CHAR(10), ' ') AS [" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                        else
                        {
                            searchQueryD = searchQueryD + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                            searchQueryG = searchQueryG + "," + tableLog + ".[" + dtProcessLog.Rows[i]["Field_Name"].ToString() + "]";
                        }
                    }
                }
                else
                {
                    // The two summary types add no Master_Id, which keeps a lead id out of the
                    // select list; every other type starts the list with the master id.
                    if (rdoReportType.SelectedValue == "Summary" || rdoReportType.SelectedValue == "Agent Wise Summary")
                    {
                        searchQueryD = searchQueryD ?? "";
                    }
                    else
                    {
                        searchQueryD = searchQueryD + "," + tableMaster + ".Master_Id";
                    }
                    // Items from index 2 onward are read as individual columns; the first two
                    // items are not treated as columns. The two phone columns are put at the front
                    // of the select list and the rest are appended. Unless a branch names its own,
                    // each alias is the item text with spaces turned into underscores.
                    for (int i = 2; i < rdoReportFields.Items.Count; i++)
                    {
                        if (rdoReportFields.Items[i].Selected)
                        {
                            if (rdoReportFields.Items[i].Value == "Phone No(Dialed)")
                            {
                                if (!Hide_Caller_Id.Checked)
                                {
                                    // Putting the phone first keeps the leading comma. The list
                                    // now starts with the log phone aliased [PhoneNo(Dialed)], and
                                    // the previous entries follow with their own commas.
                                    searchQueryD = "," + tableLog + ".Phone_No [PhoneNo(Dialed)] " + searchQueryD;
                                    searchQueryG = searchQueryG + "," + tableLog + ".Phone_No";
                                }
                            }
                            else if (rdoReportFields.Items[i].Value == "Phone_No")
                            {
                                if (!Hide_Caller_Id.Checked)
                                {
                                    searchQueryD = "," + tableMaster + ".Phone_No PhoneNo " + searchQueryD;
                                    searchQueryG = searchQueryG + "," + tableMaster + ".Phone_No";
                                }
                            }
                            else if (rdoReportFields.Items[i].Value == "Callback_Dialed_PhoneNo")
                            {
                                if (!Hide_Caller_Id.Checked)
                                {
                                    searchQueryD = searchQueryD + "," + rdoReportFields.Items[i].Value + " AS " + rdoReportFields.Items[i].Text.Replace(" ", "_");
                                    searchQueryG = searchQueryG + "," + rdoReportFields.Items[i].Value;
                                }
                            }
                            else if (rdoReportFields.Items[i].Value == "DID_No")
                            {
                                searchQueryD = searchQueryD + "," + tableLog + ".DID_No ";
                                searchQueryG = searchQueryG + "," + tableLog + ".DID_No ";
                            }
                            else if (rdoReportFields.Items[i].Value == "Call_Connected")
                            {
                                // Call_Connected shows Yes only when the value converts to '1'.
                                // Any other value, including 0, gives NULL rather than No.
                                searchQueryD = searchQueryD + ",Case when Convert(Varchar," + tableLog + ".Call_Connected) = '1' then 'Yes' end AS Call_Connected ";
                                searchQueryG = searchQueryG + "," + tableLog + ".Call_Connected";
                            }
                            else if (rdoReportFields.Items[i].Value == "HangupCause")
                            {
                                // HangupCause, Call Back Time and CallDuration add a select column
                                // with no matching group entry.
                                searchQueryD += ", HangupCause_Master.Hangup_Cause ";
                            }
                            else if (rdoReportFields.Items[i].Value == "Call Back Time")
                            {
                                searchQueryD = searchQueryD + ", " + tableCampaign + ".Call_Again_Time ";
                            }
                            else if (rdoReportFields.Items[i].Value == "CallDuration")
                            {
                                searchQueryD += ",CONVERT(VARCHAR(8),CallDuration/3600)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)/60)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)%60) CallDuration";
                            }
                            else if (rdoReportFields.Items[i].Value == "Sub Disposition")
                            {
                                searchQueryD = searchQueryD + "," + tableLog + ".SAN_Sub_Disposition ";
                                searchQueryG = searchQueryG + "," + tableLog + ".SAN_Sub_Disposition ";
                            }
                            else if ("RingTime,HoldTime,DialedTime,WrapTime".Split(',').Contains(rdoReportFields.Items[i].Value))
                            {
                                // RingTime, HoldTime, DialedTime and WrapTime use the same h:m:s
                                // formatting from seconds, with the item value as the alias and
                                // raw column grouped.
                                searchQueryD = searchQueryD + ",CONVERT(VARCHAR(8)," + rdoReportFields.Items[i].Value + "/3600)+':'+CONVERT(VARCHAR(8),(" + rdoReportFields.Items[i].Value + "%3600)/60)+':'+CONVERT(VARCHAR(8),(" + rdoReportFields.Items[i].Value + "%3600)%60) " + rdoReportFields.Items[i].Value;
                                searchQueryG = searchQueryG + "," + rdoReportFields.Items[i].Value;
                            }
                            else
                            {
                                // Any other item is looked up by its text among the master fields,
                                // then among the log fields, to learn its type. Only Bool gets a
                                // Yes/No conversion, and an item found in neither table is listed
                                // raw. The item's value is the column expression and its text
                                // becomes the alias.
                                DataTable dtTempType = FunctionClassObj.FilterRecords(dtProcessMaster, "Field_Name='" + rdoReportFields.Items[i].Text + "'");
                                if (dtTempType.Rows.Count <= 0)
                                {
                                    dtTempType = FunctionClassObj.FilterRecords(dtProcessLog, "Field_Name='" + rdoReportFields.Items[i].Text + "'");
                                }
                                if (dtTempType.Rows.Count > 0 && dtTempType.Rows[0]["field_type"].ToString() == "Bool")
                                {
                                    searchQueryD = searchQueryD + ",CASE WHEN " + rdoReportFields.Items[i].Value + "= 1 THEN 'Yes' Else 'No' END AS " + rdoReportFields.Items[i].Text.Replace(" ", "_");
                                    searchQueryG = searchQueryG + "," + rdoReportFields.Items[i].Value;
                                }
                                else
                                {
                                    searchQueryD = searchQueryD + "," + rdoReportFields.Items[i].Value + " AS " + rdoReportFields.Items[i].Text.Replace(" ", "_");
                                    searchQueryG = searchQueryG + "," + rdoReportFields.Items[i].Value;
                                }
                            }
                        }
                    }
                }

                // The two recording report types add the columns used to locate audio: connection
                // state, connected count, the call's Unique_Id and CRM_Unique_Id, a folder name
                // from the start date, and a computed WaveFileName.
                if (rdoReportType.SelectedValue == "PBX Call Log" || rdoReportType.SelectedValue == "Call Log With Recording APP")
                {
                    // sSelectedFeilds starts as an empty SQL string literal and grows into an SQL
                    // concatenation. With the agent and campaign flags on, it becomes ''+'-' + the
                    // log's Agent_Name + '-' + Campaign_Name, producing -agent-campaign for each
                    // row. The process name is inlined as a constant, and master fields flagged
                    // Add_In_Wave_File are appended in form order.
                    string sSelectedFeilds = "''";
                    // Process settings are read for the id in Session. When no row comes back,
                    // only the flagged master fields shape the name.
                    DataTable dtSelectFeild = FunctionClassObj.GetData("SELECT Process_Name,WaveFile_With_AgentName ,WaveFile_With_ProcessName,WaveFile_With_CampaignName FROM Process Where pid =" + Convert.ToString(Session["pid"]));
                    if (dtSelectFeild.Rows.Count > 0)
                    {
                        if (Convert.ToBoolean(dtSelectFeild.Rows[0]["WaveFile_With_AgentName"]))
                        {
                            sSelectedFeilds = sSelectedFeilds + "+'-' + " + tableLog + ".Agent_Name";
                        }
                        if (Convert.ToBoolean(dtSelectFeild.Rows[0]["WaveFile_With_ProcessName"]))
                        {
                            sSelectedFeilds = sSelectedFeilds + "+ '-" + dtSelectFeild.Rows[0]["Process_Name"].ToString() + "'";
                        }
                        if (Convert.ToBoolean(dtSelectFeild.Rows[0]["WaveFile_With_CampaignName"]))
                        {
                            sSelectedFeilds = sSelectedFeilds + "+ '-' +Campaign_Name";
                        }
                    }
                    for (int i = 0; dtProcessMaster.Rows.Count > i; i++)
                    {
                        if (Convert.ToBoolean(dtProcessMaster.Rows[i]["Add_In_Wave_File"]))
                        {
                            sSelectedFeilds = sSelectedFeilds + "+'-'+[" + dtProcessMaster.Rows[i]["Field_Name"].ToString() + "]";
                        }
                    }
                    // The APP variant takes Unique_Id from the sub-log when the log's own
                    // Unique_Id is empty or NULL, and names the folder yyyy-mm-dd (the first ten
                    // characters of style 120). The PBX variant uses the log's Unique_Id only and
                    // names the folder yyyymmdd (style 112).
                    if (rdoReportType.SelectedValue == "Call Log With Recording APP")
                    {
                        searchQueryD = searchQueryD + ",CONVERT(VARCHAR(8),CallDuration/3600)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)/60)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)%60) CallDuration,CASE WHEN Convert(Varchar," + tableLog + ".Call_Connected) = '1' THEN 'Yes' END AS Call_Connected,Call_Count Connected_Count,CASE WHEN " + tableLog + ".Unique_Id='' OR " + tableLog + ".Unique_Id IS NULL THEN  Process_" + Process_Name.SelectedValue + "_SubLog.Unique_Id ELSE " + tableLog + ".Unique_Id END  Unique_Id," + tableLog + ".CRM_Unique_Id AS CRM_Unique_Id,convert(varchar(10),start_time,120) as WaveFolderName ";
                    }
                    else
                    {
                        searchQueryD = searchQueryD + ",CONVERT(VARCHAR(8),CallDuration/3600)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)/60)+':'+CONVERT(VARCHAR(8),(CallDuration%3600)%60) CallDuration,CASE WHEN Convert(Varchar," + tableLog + ".Call_Connected) = '1' THEN 'Yes' END AS Call_Connected,Call_Count Connected_Count," + tableLog + ".Unique_Id AS Unique_Id," + tableLog + ".CRM_Unique_Id AS CRM_Unique_Id,convert(varchar(8),start_time,112) as WaveFolderName ";
                    }
                    searchQueryD = searchQueryD + "," + sSelectedFeilds + " as WaveFileName ";
                }
            }
            // These search boxes are found by fixed ids in the master placeholder. If FindControl
            // returns null, reading Text throws and the handler ends in the catch. Quotes are
            // removed and the value is matched exactly.
            if (((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim() != "")
            {
                searchQueryM = searchQueryM + " AND " + tableMaster + ".Master_Id='" + ((TextBox)PlaceHolder_Master.FindControl("Master_Id")).Text.Trim().Replace("'", "") + "'";
            }
            if (((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim() != "")
            {
                searchQueryM = searchQueryM + " AND " + tableMaster + ".Phone_No='" + ((TextBox)PlaceHolder_Master.FindControl("Phone_No")).Text.Trim().Replace("'", "") + "'";
            }
            // Log_Phone_No filters the phone number stored on the log rather than the master, so
            // it goes into searchQueryL.
            if (((TextBox)PlaceHolder_Master.FindControl("Log_Phone_No")).Text.Trim() != "")
            {
                searchQueryL = searchQueryL + " AND " + tableLog + ".Phone_No='" + ((TextBox)PlaceHolder_Master.FindControl("Log_Phone_No")).Text.Trim().Replace("'", "") + "'";
            }
            // A branch selection adds an exact Branch_Id filter. BranchCondition then appends its
            // own master-table text, which is concatenated as it is, so it must be empty or start
            // with AND.
            if (Branch_Name.SelectedValue != "--Select--")
            {
                searchQueryM = searchQueryM + " AND " + tableMaster + ".Branch_Id = " + Branch_Name.SelectedValue;
            }
            searchQueryM = searchQueryM + BranchCondition(tableMaster);
            string sFileName = string.Empty;
            // Selected upload files become one IN list on the mapping table's File_Id. sFileName
            // holds no closing parenthesis of its own; one is added when it joins the master
            // filters. Files 3 and 5 give AND File_Id IN(3,5. The open form is reused inside the
            // latest-call subqueries of saved reports.
            foreach (ListItem Item in File_Name.Items)
            {
                if (Item.Selected && Item.Value != "--Select--")
                {
                    if (string.IsNullOrEmpty(sFileName))
                    {
                        sFileName = " AND " + tableCampaign + ".File_Id IN(" + Item.Value;
                    }
                    else
                    {
                        sFileName += "," + Item.Value;
                    }
                }
            }
            if (!string.IsNullOrEmpty(sFileName))
            {
                searchQueryM = searchQueryM + sFileName + ")";
            }
            // rbMasterData limits leads by the mapping table's Dialed flag. Any value other than
            // Dialed or Not Dialed adds nothing.
            if (rbMasterData.SelectedValue == "Dialed")
            {
                searchQueryM = searchQueryM + " AND " + tableCampaign + ".Dialed = 1";
            }
            if (rbMasterData.SelectedValue == "Not Dialed")
            {
                searchQueryM = searchQueryM + " AND " + tableCampaign + ".Dialed = 0";
            }
            // Each master field with a search control adds a filter, using control ids built from
            // the field name. Decimal fields and date pickers take a from/to range: both values
            // give BETWEEN, only from gives equality, and only to gives <=.
            for (int i = 0; i < dtProcessMaster.Rows.Count; i++)
            {
                string sFeildName, sFeildType, sControlType;
                sFeildName = dtProcessMaster.Rows[i]["Field_Name"].ToString();
                sControlType = dtProcessMaster.Rows[i]["Control_Type"].ToString();
                sFeildType = dtProcessMaster.Rows[i]["Field_Type"].ToString();
                if (sFeildType == "Decimal" || sControlType == "Date Time Picker")
                {
                    string fromValue = "", toValueDate = "";
                    fromValue = ((TextBox)PlaceHolder_Master.FindControl("from_" + sFeildName)).Text.Trim().Replace("'", "");
                    if (!string.IsNullOrEmpty(fromValue) && sFeildType == "Date Time")
                    {
                        // For a Date Time field, the chosen hour and minute are attached before
                        // ConvertMdy runs, so the converted value carries the time.
                        fromValue = fromValue + " " + ((DropDownList)PlaceHolder_Master.FindControl("From_HH_" + sFeildName)).SelectedItem.Text + ":"
                                                   + ((DropDownList)PlaceHolder_Master.FindControl("From_MM_" + sFeildName)).SelectedItem.Text;
                    }
                    toValueDate = ((TextBox)PlaceHolder_Master.FindControl("to_" + sFeildName)).Text.Trim().Replace("'", "");
                    if (!string.IsNullOrEmpty(toValueDate) && sFeildType == "Date Time")
                    {
                        toValueDate = toValueDate + " " + ((DropDownList)PlaceHolder_Master.FindControl("To_HH_" + sFeildName)).SelectedItem.Text + ":"
                                                   + ((DropDownList)PlaceHolder_Master.FindControl("To_MM_" + sFeildName)).SelectedItem.Text;
                    }
                    if (sControlType == "Date Time Picker" && !string.IsNullOrEmpty(fromValue))
                    {
                        // Date values go through ConvertMdy and are quoted. Decimal values go
                        // through StringToDecimal and are inserted unquoted.
                        fromValue = "'" + FunctionClassObj.ConvertMdy(fromValue) + "'";
                    }
                    else if (!string.IsNullOrEmpty(fromValue))
                    {
                        fromValue = Convert.ToString(FunctionClassObj.StringToDecimal(fromValue));
                    }
                    if (sControlType == "Date Time Picker" && !string.IsNullOrEmpty(toValueDate))
                    {
                        toValueDate = "'" + FunctionClassObj.ConvertMdy(toValueDate) + "'";
                    }
                    else if (!string.IsNullOrEmpty(toValueDate))
                    {
                        toValueDate = Convert.ToString(FunctionClassObj.StringToDecimal(toValueDate));
                    }
                    if (!string.IsNullOrEmpty(fromValue) && !string.IsNullOrEmpty(toValueDate))
                    {
                        // With from 10 and to 20 on a Decimal field Amount, the filter reads AND
                        // [Amount] BETWEEN 10 AND 20, which includes both ends.
                        searchQueryM = searchQueryM + " AND [" + sFeildName + "] BETWEEN " + fromValue + " AND " + toValueDate;
                    }
                    else if (!string.IsNullOrEmpty(fromValue))
                    {
                        searchQueryM = searchQueryM + " AND [" + sFeildName + "] = " + fromValue;
                    }
                    else if (!string.IsNullOrEmpty(toValueDate))
                    {
                        searchQueryM = searchQueryM + " AND [" + sFeildName + "] <= " + toValueDate;
                    }
                }
                else if (sControlType == "Text Box")
                {
                    if (((TextBox)PlaceHolder_Master.FindControl(sFeildName)).Text.Trim() != "")
                    {
                        // Text boxes match anywhere in the stored value, using LIKE with a Unicode
                        // literal.
                        searchQueryM = searchQueryM + " AND [" + sFeildName + "] LIKE N'%" + ((TextBox)PlaceHolder_Master.FindControl(sFeildName)).Text.Trim().Replace("'", "") + "%'";
                    }
                }
                else if (sControlType == "Combo Box")
                {
                    // This try/catch lets a missing drop-down, or one with no selected item, be
                    // skipped. FindControl returning null, or SelectedItem being null, makes
                    // reading Text throw. The exception is swallowed here, so the remaining fields
                    // still filter.
                    try
                    {
                        string comSelect = ((DropDownList)PlaceHolder_Master.FindControl(sFeildName)).SelectedItem.Text;
                        if (comSelect != "--Select--")
                        {
                            searchQueryM = searchQueryM + " AND [" + sFeildName + "] = N'" + comSelect + "'";
                        }
                    }
                    catch (Exception) { }
                }
                else if (sControlType == "List Box")
                {
                    ListBox LB;
                    LB = (ListBox)PlaceHolder_Master.FindControl(sFeildName);
                    // GetSelectedFromList turns the list-box selection into one string, which is
                    // then matched with LIKE anywhere in the stored value.
                    string strTemp = FunctionClassObj.GetSelectedFromList(ref LB);
                    if (strTemp != "--Select--" && strTemp.Trim() != "")
                    {
                        searchQueryM = searchQueryM + " AND [" + sFeildName + "] LIKE N'%" + strTemp + "%'";
                    }
                }
            }
            // Last_Call_Time bounds on the master use the same day/month/year parsing and
            // exclusive bounds, with their own hour and minute drop-downs.
            if (Last_Time.Text != string.Empty)
            {
                string[] stLastCallTime;
                stLastCallTime = Last_Time.Text.Replace("'", "").Split('/');
                if (stLastCallTime.Length == 3)
                {
                    searchQueryM = searchQueryM + " AND Last_Call_Time > '" + stLastCallTime[2] + "-" + stLastCallTime[1] + "-" + stLastCallTime[0] + " " + ddlLastHr.SelectedValue + ":" + ddlLastMin.SelectedValue + ":00'";
                }
            }
            if (Last_TimeTo.Text != string.Empty)
            {
                string[] stLastCallTimeTo;
                stLastCallTimeTo = Last_TimeTo.Text.Replace("'", "").Split('/');
                if (stLastCallTimeTo.Length == 3)
                {
                    searchQueryM = searchQueryM + " AND Last_Call_Time < '" + stLastCallTimeTo[2] + "-" + stLastCallTimeTo[1] + "-" + stLastCallTimeTo[0] + " " + ddlLAstTimeToHr.SelectedValue + ":" + ddlLastTimeMin.SelectedValue + ":00'";
                }
            }
            // Call_Again_Time bounds work the same way, with their own time drop-downs.
            if (!string.IsNullOrEmpty(Call_Again_Time.Text.Trim()))
            {
                string[] stLastCallTime;
                stLastCallTime = Call_Again_Time.Text.Replace("'", "").Split('/');
                if (stLastCallTime.Length == 3)
                {
                    searchQueryM = searchQueryM + " AND Call_Again_Time > '" + stLastCallTime[2] + "-" + stLastCallTime[1] + "-" + stLastCallTime[0] + " " + Call_Again_TimeHH.SelectedValue + ":" + Call_Again_TimeMM.SelectedValue + ":00'";
                }
            }
            if (!string.IsNullOrEmpty(Call_Again_TimeTo.Text))
            {
                string[] stLastCallTimeTo;
                stLastCallTimeTo = Call_Again_TimeTo.Text.Replace("'", "").Split('/');
                if (stLastCallTimeTo.Length == 3)
                {
                    searchQueryM = searchQueryM + " AND Call_Again_Time < '" + stLastCallTimeTo[2] + "-" + stLastCallTimeTo[1] + "-" + stLastCallTimeTo[0] + " " + Call_Again_TimeToHH.SelectedValue + ":" + Call_Again_TimeToMM.SelectedValue + ":00'";
                }
            }
            // Index 0 of Last_Disposition means no choice. The NULL item tests for an empty
            // disposition: operator index 0 means empty or NULL, any other index means a value is
            // present. Other items are compared using the operator text itself, so picking = and
            // Busy gives AND Disposition = 'Busy'.
            if (Last_Disposition.SelectedIndex > 0)
            {
                if (Last_Disposition.SelectedValue == "NULL")
                {
                    if (Last_Disposition_Operator.SelectedIndex == 0)
                    {
                        searchQueryM += " AND (Disposition IS NULL OR Disposition = '') ";
                    }
                    else
                    {
                        searchQueryM += " AND (Disposition IS NOT NULL AND Disposition !='') ";
                    }
                }
                else
                {
                    searchQueryM = searchQueryM + " AND Disposition " + Last_Disposition_Operator.SelectedValue + " '" + Last_Disposition.SelectedValue + "'";
                }
                // When no call status is checked, the disposition operator also filters the log's
                // CallStatus: index 0 keeps calls with no status, index 1 calls with one. When
                // statuses are checked, their IN list further down applies instead.
                if (iTempEmp == 0 && Last_Disposition_Operator.SelectedIndex == 0)
                {
                    searchQueryL += " AND CallStatus IS NULL";
                }
                else if (iTempEmp == 0 && Last_Disposition_Operator.SelectedIndex == 1)
                {
                    searchQueryL += " AND CallStatus IS NOT NULL";
                }
            }
            // This block of log filters runs only for call types that read call rows. Not Dialed
            // and lead-history reports skip it and use the else branch, which filters campaigns on
            // the master side.
            if (RbtCallType.SelectedValue != "Not Dialed" && RbtCallType.SelectedValue != "Lead history report")
            {
                if (!string.IsNullOrEmpty(Call_Duration.Text) && !string.IsNullOrEmpty(Call_Duration_To.Text))
                {
                    // Duration bounds use the operator chosen next to each box, and the numbers
                    // come from StringToDecimal. With >= 30 and <= 60 chosen, the filter reads
                    // Duration >= 30 AND Duration <= 60.
                    searchQueryL = searchQueryL + " AND Duration " + Call_Duration_Operator_From.SelectedValue + " " + FunctionClassObj.StringToDecimal(Call_Duration.Text) + " AND Duration " + Call_Duration_Operator_To.SelectedValue + " " + FunctionClassObj.StringToDecimal(Call_Duration_To.Text);
                }
                else if (!string.IsNullOrEmpty(Call_Duration.Text))
                {
                    searchQueryL = searchQueryL + " AND Duration " + Call_Duration_Operator_From.SelectedValue + " " + FunctionClassObj.StringToDecimal(Call_Duration.Text);
                }
                if (!string.IsNullOrEmpty(Call_Duration_To.Text))
                {
                    searchQueryL = searchQueryL + " AND Duration " + Call_Duration_Operator_To.SelectedValue + " " + FunctionClassObj.StringToDecimal(Call_Duration_To.Text);
                }
                // Called matches any CallType ending in Dialed, plus received and dialer-incoming
                // calls. Dialed keeps only types ending in Dialed. Any other value is matched
                // exactly.
                if (RbtCallType.SelectedValue != "All")
                {
                    if (RbtCallType.SelectedValue == "Called")
                    {
                        searchQueryL += " AND (CallType LIKE'%Dialed' OR CallType = 'Received' OR CallType = 'Dialer Incoming') ";
                    }
                    else if (RbtCallType.SelectedValue == "Dialed")
                    {
                        searchQueryL += " AND (CallType LIKE'%Dialed')";
                    }
                    else
                    {
                        searchQueryL = searchQueryL + " AND CallType = '" + RbtCallType.SelectedValue + "' ";
                    }
                }
              
                // rdoCallStatus holds All or a boolean string. Convert.ToBoolean throws on
                // anything else, which ends the handler in the catch. Not connected matches both
                // NULL and 0.
                if (rdoCallStatus.SelectedValue != "All")
                {
                    if (Convert.ToBoolean(rdoCallStatus.SelectedValue))
                    {
                        searchQueryL = searchQueryL + " AND " + tableLog + ".Call_Connected = 'True' ";
                    }
                    else if (!Convert.ToBoolean(rdoCallStatus.SelectedValue))
                    {
                        searchQueryL = searchQueryL + " AND (" + tableLog + ".Call_Connected IS NULL Or " + tableLog + ".Call_Connected = 0)";
                    }
                }

                if (Agent_Name.SelectedValue != "--Select--")
                {
                    // Agent, team-leader and group filters use the operator chosen beside each
                    // list. Team-leader and group ids are inserted unquoted; the agent name is
                    // quoted.
                    searchQueryL = searchQueryL + " AND " + tableLog + ".Agent_Name " + AgentName_Operator.SelectedValue + " '" + Agent_Name.SelectedValue + "'";
                }
                // Only an IVR digit that StringToInt turns into a positive number adds a filter;
                // zero or less adds nothing.
                if (FunctionClassObj.StringToInt(LastIVRDigit.Text.Trim()) > 0)
                {
                    searchQueryL += " AND LastIVRDigits = " + FunctionClassObj.StringToInt(LastIVRDigit.Text.Trim());
                }
                if (Team_Leader.SelectedValue != "--Select--")
                {
                    searchQueryL += " AND User_Master.User_Id " + ddlTLOperator.SelectedValue + " " + Team_Leader.SelectedValue;
                }
                if (Group_Name.SelectedValue != "--Select--")
                {
                    searchQueryL += " AND User_Mastre_Group_Rights.Group_Id " + ddlGroupNameOperator.SelectedValue + " " + Group_Name.SelectedValue;
                }
                if (iTempEmp > 0)
                {
                    searchQueryL = searchQueryL + " AND CallStatus IN (" + sTempEmp + ")";
                }
                if (iSubdispoTempEmp > 0)
                {
                    searchQueryL = searchQueryL + " AND SAN_Sub_Disposition IN (" + sSubdispoTempEmp + ")";
                }
                if (Extention_No.Text != "" && txtToEXTNo.Text != "")
                {
                    // Extensions are compared as text. Both boxes give an inclusive range, a lone
                    // from box an exact match, and a lone to box an upper bound. Because the
                    // comparison is on strings, '9' sorts after '10'.
                    searchQueryL = searchQueryL + " AND Extention_No >= '" + Extention_No.Text.Replace("'", "") + "' AND Extention_No <= '" + txtToEXTNo.Text.Replace("'", "") + "' ";
                }
                else
                {
                    if (Extention_No.Text != "")
                    {
                        searchQueryL = searchQueryL + " AND Extention_No = '" + Extention_No.Text.Replace("'", "") + "' ";
                    }
                    if (txtToEXTNo.Text != "")
                    {
                        searchQueryL = searchQueryL + " AND Extention_No <= '" + txtToEXTNo.Text.Replace("'", "") + "' ";
                    }
                }
                // The form's call-start range is repeated here in searchQueryL, the copy that
                // filters the main query. dateBetween carried the same range only for the duration
                // subquery.
                if (Start_Time.Text != "" || End_Time.Text != "")
                {
                    if (Start_Time.Text != string.Empty)
                    {
                        string[] stStartTime;
                        stStartTime = Start_Time.Text.Replace("'", "").Split('/');
                        if (stStartTime.Length == 3)
                        {
                            string stTemp;
                            stTemp = stStartTime[2] + "-" + stStartTime[1] + "-" + stStartTime[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                            searchQueryL = searchQueryL + " AND Start_Time > '" + stTemp + "' ";
                        }
                    }
                    if (End_Time.Text != string.Empty)
                    {
                        string[] stEndTime;
                        stEndTime = End_Time.Text.Replace("'", "").Split('/');
                        if (stEndTime.Length == 3)
                        {
                            string stTemp;
                            stTemp = stEndTime[2] + "-" + stEndTime[1] + "-" + stEndTime[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                            searchQueryL = searchQueryL + " AND Start_Time < '" + stTemp + "' ";
                        }
                    }
                }

                // Log fields filter only when their chk_ checkbox exists and is ticked, so a box
                // can hold a value without applying it. Range times default to 00:00 for the start
                // and 23:59 for the end when the field is not Date Time, so a to-date reaches the
                // last minute of that day.
                for (int i = 0; i < dtProcessLog.Rows.Count; i++)
                {
                    String sFeildName, sFeildType, sControlType;
                    sFeildName = dtProcessLog.Rows[i]["Field_Name"].ToString();
                    sControlType = dtProcessLog.Rows[i]["Control_Type"].ToString();
                    sFeildType = dtProcessLog.Rows[i]["Field_Type"].ToString();
                    CheckBox chk = (CheckBox)PlaceHolder_Log.FindControl("chk_" + sFeildName);
                    if (chk != null)
                    {
                        if (chk.Checked == true)
                        {
                            if (sFeildType == "Decimal" || sControlType == "Date Time Picker")
                            {
                                string fromValue = "", toValueDate = "";
                                fromValue = ((TextBox)PlaceHolder_Log.FindControl("from_" + sFeildName)).Text.Trim().Replace("'", "");
                                toValueDate = ((TextBox)PlaceHolder_Log.FindControl("to_" + sFeildName)).Text.Trim().Replace("'", "");
                                string fromhr = "00", frommin = "00", tohr = "23", tomin = "59";
                                if (sFeildType == "Date Time")
                                {
                                    fromhr = ((DropDownList)PlaceHolder_Log.FindControl("From_HH_" + sFeildName)).SelectedValue;
                                    frommin = ((DropDownList)PlaceHolder_Log.FindControl("From_MM_" + sFeildName)).SelectedValue;
                                    tohr = ((DropDownList)PlaceHolder_Log.FindControl("To_HH_" + sFeildName)).SelectedValue;
                                    tomin = ((DropDownList)PlaceHolder_Log.FindControl("To_MM_" + sFeildName)).SelectedValue;
                                }
                                if (sControlType == "Date Time Picker" && !string.IsNullOrEmpty(fromValue))
                                {
                                    // Unlike the master loop, the time is added after ConvertMdy,
                                    // giving a quoted converted date followed by hh:mm.
                                    fromValue = "'" + FunctionClassObj.ConvertMdy(fromValue) + " " + fromhr + ":" + frommin + "'";
                                }
                                else if (!string.IsNullOrEmpty(fromValue))
                                {
                                    fromValue = Convert.ToString(FunctionClassObj.StringToDecimal(fromValue));
                                }
                                if (sControlType == "Date Time Picker" && !string.IsNullOrEmpty(toValueDate))
                                {
                                    toValueDate = "'" + FunctionClassObj.ConvertMdy(toValueDate) + " " + tohr + ":" + tomin + "'";
                                }
                                else if (!string.IsNullOrEmpty(toValueDate))
                                {
                                    toValueDate = Convert.ToString(FunctionClassObj.StringToDecimal(toValueDate));
                                }
                                if (!string.IsNullOrEmpty(fromValue) && !string.IsNullOrEmpty(toValueDate))
                                {
                                    searchQueryL = searchQueryL + " AND [" + sFeildName + "] BETWEEN " + fromValue + " AND " + toValueDate;
                                }
                                else if (!string.IsNullOrEmpty(fromValue))
                                {
                                    searchQueryL = searchQueryL + " AND [" + sFeildName + "] = " + fromValue;
                                }
                                else if (!string.IsNullOrEmpty(toValueDate))
                                {
                                    searchQueryL = searchQueryL + " AND [" + sFeildName + "] <= " + toValueDate;
                                }
                            }
                            else if (sControlType == "Text Box")
                            {
                                if (((TextBox)PlaceHolder_Log.FindControl(sFeildName)).Text.Trim() != "")
                                {
                                    searchQueryL = searchQueryL + " AND [" + sFeildName + "] LIKE N'%" + ((TextBox)PlaceHolder_Log.FindControl(sFeildName)).Text.Trim().Replace("'", "") + "%' ";
                                }
                            }
                            else if (sControlType == "Combo Box")
                            {
                                // This combo box read has no try of its own. A missing control or
                                // an empty list ends the whole handler in the outer catch.
                                string comSelect = ((DropDownList)PlaceHolder_Log.FindControl(sFeildName)).SelectedItem.Text;
                                if (comSelect != "--Select--")
                                {
                                    searchQueryL = searchQueryL + " AND [" + sFeildName + "] = N'" + comSelect + "' ";
                                }
                            }
                            else if (sControlType == "List Box")
                            {
                                // Only the first selected item of the list box is used, matched
                                // with LIKE.
                                string strTemp = ((ListBox)PlaceHolder_Log.FindControl(sFeildName)).SelectedItem.Text;
                                if (strTemp != "--Select--")
                                {
                                    searchQueryL = searchQueryL + " AND [" + sFeildName + "] LIKE N'%" + strTemp + "%' ";
                                }
                            }
                            else if (sControlType == "Date Time Picker" && FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder_Log.FindControl(sFeildName)).Text.Trim().Replace("'", "")) != string.Empty)
                            {
                                searchQueryL = searchQueryL + " AND [" + sFeildName + "] = '" + FunctionClassObj.ConvertMdy(((TextBox)PlaceHolder_Log.FindControl(sFeildName)).Text.Trim().Replace("'", "")) + "' ";
                            }
                        }
                    }
                }
                // Selected campaigns become an IN list on the log's Campaign_Id. When none is
                // selected, any user whose UserName is not admin is limited to the ids in Session
                // UserCampaignId, inserted as they are. If that session value is null, ToString
                // throws and the handler ends in the catch.
                for (int i = 0; i < Campaign_Name.Items.Count; i++)
                {
                    if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Value != "--Select--")
                    {
                        smsCampaignValue += (smsCampaignValue == "") ? Campaign_Name.Items[i].Value : "," + Campaign_Name.Items[i].Value;
                    }
                }
                if (!string.IsNullOrEmpty(smsCampaignValue))
                {
                    searchQueryL = searchQueryL + " AND " + tableLog + ".Campaign_Id IN (" + smsCampaignValue + ")";
                }
                else if (Convert.ToString(Session["UserName"])!= "admin")
                {
                    searchQueryL = searchQueryL + " AND " + tableLog + ".Campaign_Id IN (" + Session["UserCampaignId"].ToString() + ")";
                }
                // Hangup causes filter the mapping table's Hangup_Cause, so the final query has to
                // join the mapping table for this filter to resolve.
                for (int i = 0; i < lstHangup_Cause.Items.Count; i++)
                {
                    if (lstHangup_Cause.Items[i].Selected && lstHangup_Cause.Items[i].Value != "--Select--")
                    {
                        strHangupCause += (strHangupCause == "") ? lstHangup_Cause.Items[i].Value : "," + lstHangup_Cause.Items[i].Value;
                    }
                }
                if (!string.IsNullOrEmpty(strHangupCause))
                {
                    searchQueryL = searchQueryL + " AND " + tableCampaign + ".Hangup_Cause IN (" + strHangupCause + ")";
                }

            }
            else
            {
                // Not Dialed and lead-history reports have no call rows to filter here, so
                // selected campaigns filter Campaign_Master on the master side. Hangup causes
                // still go into the log fragment.
                for (int i = 0; i < Campaign_Name.Items.Count; i++)
                {
                    if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Value != "--Select--")
                    {
                        smsCampaignValue += (smsCampaignValue == "") ? Campaign_Name.Items[i].Value : "," + Campaign_Name.Items[i].Value;
                    }
                }
                if (!string.IsNullOrEmpty(smsCampaignValue))
                {
                    searchQueryM = searchQueryM + " AND Campaign_Master.Campaign_Id IN (" + smsCampaignValue + ")";
                }
                for (int i = 0; i < lstHangup_Cause.Items.Count; i++)
                {
                    if (lstHangup_Cause.Items[i].Selected && lstHangup_Cause.Items[i].Value != "--Select--")
                    {
                        strHangupCause += (strHangupCause == "") ? lstHangup_Cause.Items[i].Value : "," + lstHangup_Cause.Items[i].Value;
                    }
                }
                if (!string.IsNullOrEmpty(strHangupCause))
                {
                    searchQueryL = searchQueryL + " AND " + tableCampaign + ".Hangup_Cause IN (" + strHangupCause + ")";
                }
            }
            // A non-zero day count adds a rolling window measured from the server clock. With 30,
            // only calls that started in the last 30 days are kept, because getdate() minus 30 is
            // 30 days earlier.
            if (iTempDays != 0)
            {
                searchQueryL = searchQueryL + " AND Start_Time >= getdate() - " + Convert.ToString(iTempDays);
            }
            // Callback-type index 0 is the empty choice. The DID number is matched exactly after
            // quotes are removed.
            if (Callback_Type.SelectedIndex > 0)
            {
                searchQueryL = searchQueryL + " AND Callback_Type = '" + Callback_Type.SelectedValue + "'";
            }
            if (!string.IsNullOrEmpty(DID_No.Text.Replace("'", "").Trim()))
            {
                searchQueryL = searchQueryL + " AND " + tableLog + ".DID_No = '" + DID_No.Text.Replace("'", "").Trim() + "'";
            }
            // There are three ways to finish: a saved report with its own stored Report_Query, a
            // saved report built from its column definitions, or one of the fixed report types.
            // The first is used when Report_Master holds a non-empty query for the chosen report.
            if (Report_Name.SelectedIndex > 0 && FunctionClassObj.ExecuteScalar("SELECT Count(Report_Id) FROM Report_Master WHERE Report_Query IS NOT NULL AND Report_Query <> '' AND Report_Id = " + FunctionClassObj.StringToInt(Report_Name.SelectedValue)) > 0)
            {
                // The stored query is expected to contain the [SAN_Condition] placeholder. The
                // master and log filters, plus the alternate-number and disposition choices,
                // replace it as one run of AND clauses, so the stored text must already supply the
                // WHERE they follow.
                searchQuery = FunctionClassObj.ExecuteScalarString("SELECT Report_Query FROM Report_Master WHERE Report_Id = " + Report_Name.SelectedValue);
                if (lblByMasterField.Text == "True")
                {
                    // When the report is driven by master fields, campaign filtering moves from
                    // the log's Campaign_Id to the mapping table's.
                    searchQueryL = searchQueryL.Replace(tableLog + ".Campaign_Id", tableCampaign + ".Campaign_Id");
                }
                string sTmp;
                sTmp = searchQueryM + searchQueryL;
                // Primary No. keeps calls to the main number and Alternate No. calls to the
                // alternate; any other choice adds nothing. System Disposed means no agent status
                // but a recorded hangup cause. Agent Disposed means a status exists.
                if (rbAlternateNo.SelectedValue == "Primary No.")
                {
                    sTmp = sTmp + " AND isAlternateNo = 0 ";
                }
                if (rbAlternateNo.SelectedValue == "Alternate No.")
                {
                    sTmp = sTmp + " AND isAlternateNo = 1 ";
                }
                if (rbDisposed.SelectedValue == "System Disposed")
                {
                    sTmp = sTmp + " AND CallStatus IS NULL AND " + tableCampaign + ".Hangup_Cause IS NOT NULL";
                }
                if (rbDisposed.SelectedValue == "Agent Disposed")
                {
                    sTmp = sTmp + " AND CallStatus IS NOT NULL ";
                }
                searchQuery = searchQuery.Replace("[SAN_Condition]", sTmp);

                // Only the heading is stored on this path; Session Process_Name is not written.
                Session["reportHeading"] = "report";
            }
            else if (Report_Name.SelectedIndex > 0)
            {
                // Saved reports without a stored query use the select list built from
                // Report_Details. It has no leading comma, so it goes straight after SELECT.
                searchQuery = "SELECT " + searchQueryD;
                // When the report is set up with call recording, columns for connection state,
                // connected count, ids and folder name are appended, along with an empty
                // WaveFileName.
                if (lblWith_Call_Recording.Text == "True")
                {
                    searchQuery = searchQuery + ",CASE WHEN Convert(Varchar," + tableLog + ".Call_Connected) = '1' THEN 'Yes' END AS Call_Connected,  Call_Count Connected_Count," + tableLog + " .Unique_Id AS Unique_Id," + tableLog + " .Log_ID," + tableLog + " .CRM_Unique_Id, Convert(varchar(8)," + tableLog + ".start_time,112) as WaveFolderName ,'' as WaveFileName ";
                }
                // Every saved-report query starts from the master table left-joined to its branch,
                // read WITH (NOLOCK). Further joins depend on the call type and on
                // lblByMasterField.
                searchQuery = searchQuery + " FROM " + tableMaster + " with(Nolock) LEFT OUTER JOIN " + sDatabaseName + ".dbo.Branch_Master with(Nolock) ON " + tableMaster + ".Branch_Id = " + sDatabaseName + ".dbo.Branch_Master.Branch_Id ";
                // Not Dialed and lead-history reports inner-join the mapping, file and campaign
                // tables, so only leads assigned to a campaign appear. Their WHERE uses only the
                // master filters and the report criteria; searchQueryL is not applied on this
                // path.
                if (RbtCallType.SelectedValue == "Not Dialed" || RbtCallType.SelectedValue == "Lead history report")
                {
                    searchQuery = searchQuery + " JOIN " + sDatabaseName + ".dbo." + tableCampaign + " with(Nolock) ON " + tableMaster + ".Master_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".Customer_Id ";
                    searchQuery = searchQuery + " JOIN " + sDatabaseName + ".dbo.File_" + Process_Name.SelectedValue + "_Master with(Nolock)  ON File_" + Process_Name.SelectedValue + "_Master.File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                    searchQuery = searchQuery + "JOIN " + sDatabaseName + ".dbo.Campaign_Master with(Nolock) ON " + sDatabaseName + ".dbo." + tableCampaign + ".Campaign_Id = " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id";
                    if (RbtCallType.SelectedValue == "Lead history report")
                    {
                        // Lead history joins a per-lead summary of the log: the latest Log_Id, the
                        // total number of attempts, and how many attempts an agent gave a status.
                        // It then joins that latest log row and its agent. The log join is an
                        // inner join, so leads that were never called drop out.
                        searchQuery = searchQuery + " LEFT JOIN(SELECT Master_Id,Max(Log_Id) as Max_Log_Id,COUNT(*) SAN_No_Of_Attempts,SUM(CASE WHEN CallStatus IS NOT NULL THEN 1 ELSE 0 END) SAN_No_Of_Attempts_Agent FROM " + tableLog + " with(Nolock) GROUP BY Master_Id)AS Max_Log ON Max_Log.Master_Id=  " + tableMaster + ".Master_Id JOIN " + tableLog + " ON " + tableLog + ".Log_Id=Max_Log.Max_Log_Id LEFT JOIN " + sDatabaseName + ".dbo.Admin_Agent_Master with(Nolock) ON " + sDatabaseName + ".dbo.Admin_Agent_Master.Agent_Name=" + tableLog + ".Agent_Name ";
                    }
                    searchQuery = searchQuery + "  WHERE 1 = 1 " + searchQueryM + (condition == "" ? "" : " AND " + condition) + "";
                }
                else
                {
                    // For other call types, when rdoReportOption is not All, only each lead's
                    // latest call is joined, through a Last_Call_Log subquery that also counts
                    // attempts. The form's date range, the report criteria, the campaigns and the
                    // hangup causes are applied inside that subquery, so the latest call is picked
                    // from the calls that pass them.
                    if (rdoReportOption.SelectedValue != "All")
                    {
                        // Master-driven layout: the subquery is left-joined to the master, so
                        // leads with no matching call are kept. The log row and the mapping row
                        // are then left-joined by their ids.
                        if (lblByMasterField.Text == "True")
                        {
                            searchQuery += " LEFT OUTER JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id,COUNT(*) SAN_No_Of_Attempts,SUM(CASE WHEN CallStatus IS NOT NULL THEN 1 ELSE 0 END) SAN_No_Of_Attempts_Agent FROM " + tableLog + " with(Nolock) ";
                            if (!string.IsNullOrEmpty(sFileName))
                            {
                                // With files selected, the subquery joins the mapping table by
                                // SrNo and repeats the file IN filter; the ) added here closes
                                // that list. The subquery then also groups by File_Id, giving one
                                // latest call per lead and file.
                                searchQuery = searchQuery + " JOIN " + tableCampaign + " ON " + tableCampaign + ".SrNo = " + tableLog + ".SrNo WHERE 1 = 1 " + sFileName + ")";
                            }
                            else
                            {
                                // Without files, the subquery still opens its WHERE with 1 = 1, so
                                // each filter below can start with AND.
                                searchQuery += " WHERE 1 = 1 ";
                            }
                            if (Start_Time.Text != "" || End_Time.Text != "")
                            {
                                if (Start_Time.Text != string.Empty)
                                {
                                    string[] stStartTime;
                                    stStartTime = Start_Time.Text.Replace("'", "").Split('/');
                                    if (stStartTime.Length == 3)
                                    {
                                        string stTemp;
                                        stTemp = stStartTime[2] + "-" + stStartTime[1] + "-" + stStartTime[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                                        searchQuery = searchQuery + " AND Start_Time > '" + stTemp + "' ";
                                    }
                                }
                                if (End_Time.Text != string.Empty)
                                {
                                    string[] stEndTime;
                                    stEndTime = End_Time.Text.Replace("'", "").Split('/');
                                    if (stEndTime.Length == 3)
                                    {
                                        string stTemp;
                                        stTemp = stEndTime[2] + "-" + stEndTime[1] + "-" + stEndTime[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                                        searchQuery = searchQuery + " AND Start_Time < '" + stTemp + "' ";
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(condition))
                            {
                                searchQuery = searchQuery + " AND " + condition;
                            }
                            // The outer campaign filter is pointed at the mapping table. Inside
                            // the subquery, campaigns are added again on the log's own Campaign_Id
                            // as an OR chain, for example Campaign_Id = 2 OR Campaign_Id = 4.
                            searchQueryL = searchQueryL.Replace(tableLog + ".Campaign_Id", tableCampaign + ".Campaign_Id");
                            string strTemp;
                            strTemp = "";
                            for (int i = 0; i < Campaign_Name.Items.Count; i++)
                            {
                                if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Value != "--Select--")
                                {
                                    if (strTemp == "")
                                    {
                                        strTemp = strTemp + tableLog + ".Campaign_Id = " + Campaign_Name.Items[i].Value;
                                    }
                                    else
                                    {
                                        strTemp = strTemp + " OR " + tableLog + ".Campaign_Id = " + Campaign_Name.Items[i].Value;
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(strTemp))
                            {
                                searchQuery = searchQuery + " AND (" + strTemp + ")";
                            }
                            // strHangupCause is rebuilt as an OR chain for the subquery, and an
                            // item with an empty value is written as = NULL. The IN-list form
                            // built earlier is already in searchQueryL for the outer WHERE.
                            strHangupCause = "";
                            for (int i = 0; i < lstHangup_Cause.Items.Count; i++)
                            {
                                if (lstHangup_Cause.Items[i].Selected && lstHangup_Cause.Items[i].Value != "--Select--")
                                {
                                    if (strHangupCause == "")
                                    {
                                        if (lstHangup_Cause.Items[i].Value == "")
                                        {
                                            strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = NULL ";
                                        }
                                        else
                                        {
                                            strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                        }
                                    }
                                    else
                                    {
                                        if (lstHangup_Cause.Items[i].Value == "")
                                        {
                                            strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = NULL ";
                                        }
                                        else
                                        {
                                            strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                        }
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(strHangupCause))
                            {
                                searchQuery = searchQuery + " AND (" + strHangupCause + ")";
                            }
                            if (!string.IsNullOrEmpty(sFileName))
                            {
                                searchQuery = searchQuery + " GROUP BY Master_Id,File_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = " + tableMaster + ".Master_Id ";
                            }
                            else
                            {
                                searchQuery = searchQuery + " GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = " + tableMaster + ".Master_Id ";
                            }
                            // The full log row is fetched by the latest Log_Id the subquery
                            // returned, and the mapping row by master id.
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + tableLog + " with(Nolock)  ON Last_Call_Log.Log_Id = " + tableLog + ".Log_Id ";
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableCampaign + " with(Nolock)  ON " + tableMaster + ".Master_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".Customer_Id ";
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.File_" + Process_Name.SelectedValue + "_Master with(Nolock)  ON File_" + Process_Name.SelectedValue + "_Master.File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                        }
                        else
                        {
                            // Log-driven layout: the log is right-joined to the master, so calls
                            // with no master row are kept. The latest-call subquery is
                            // inner-joined on Log_Id, which leaves only rows that are their lead's
                            // latest call.
                            searchQuery = searchQuery + " RIGHT OUTER JOIN " + tableLog + " with(Nolock) ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id  JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id,COUNT(*) SAN_No_Of_Attempts,SUM(CASE WHEN CallStatus IS NOT NULL THEN 1 ELSE 0 END) SAN_No_Of_Attempts_Agent FROM " + tableLog + "  with(Nolock) ";
                            if (!string.IsNullOrEmpty(sFileName))
                            {
                                searchQuery = searchQuery + " JOIN " + tableCampaign + " ON " + tableCampaign + ".SrNo = " + tableLog + ".SrNo WHERE 1 = 1 " + sFileName + ")";
                            }
                            else
                            {
                                searchQuery += " WHERE 1 = 1 ";
                            }
                            if (Start_Time.Text != "" || End_Time.Text != "")
                            {
                                if (Start_Time.Text != string.Empty)
                                {
                                    string[] stStartTime;
                                    stStartTime = Start_Time.Text.Replace("'", "").Split('/');
                                    if (stStartTime.Length == 3)
                                    {
                                        string stTemp;
                                        stTemp = stStartTime[2] + "-" + stStartTime[1] + "-" + stStartTime[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                                        searchQuery = searchQuery + " AND Start_Time > '" + stTemp + "' ";
                                    }
                                }
                                if (End_Time.Text != string.Empty)
                                {
                                    string[] stEndTime;
                                    stEndTime = End_Time.Text.Replace("'", "").Split('/');
                                    if (stEndTime.Length == 3)
                                    {
                                        string stTemp;
                                        stTemp = stEndTime[2] + "-" + stEndTime[1] + "-" + stEndTime[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                                        searchQuery = searchQuery + " AND Start_Time < '" + stTemp + "' ";
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(condition))
                            {
                                searchQuery = searchQuery + " AND " + condition;
                            }
                            string strTemp;
                            strTemp = "";
                            for (int i = 0; i < Campaign_Name.Items.Count; i++)
                            {
                                if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Value != "--Select--")
                                {
                                    if (strTemp == "")
                                    {
                                        strTemp = strTemp + tableLog + ".Campaign_Id = " + Campaign_Name.Items[i].Value;
                                    }
                                    else
                                    {
                                        strTemp = strTemp + " OR " + tableLog + ".Campaign_Id = " + Campaign_Name.Items[i].Value;
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(strTemp))
                            {
                                searchQuery = searchQuery + " AND (" + strTemp + ")";
                            }
                            strHangupCause = "";
                            for (int i = 0; i < lstHangup_Cause.Items.Count; i++)
                            {
                                if (lstHangup_Cause.Items[i].Selected && lstHangup_Cause.Items[i].Value != "--Select--")
                                {
                                    if (strHangupCause == "")
                                    {
                                        if (lstHangup_Cause.Items[i].Value == "")
                                        {
                                            strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = NULL ";
                                        }
                                        else
                                        {
                                            strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                        }
                                    }
                                    else
                                    {
                                        if (lstHangup_Cause.Items[i].Value == "")
                                        {
                                            strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = NULL ";
                                        }
                                        else
                                        {
                                            strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                        }
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(strHangupCause))
                            {
                                searchQuery = searchQuery + " AND (" + strHangupCause + ")";
                            }
                            if (!string.IsNullOrEmpty(sFileName))
                            {
                                searchQuery = searchQuery + " GROUP BY Master_Id,File_Id) AS Last_Call_Log ON Last_Call_Log.Log_Id = " + tableLog + ".Log_Id ";
                            }
                            else
                            {
                                searchQuery = searchQuery + " GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Log_Id = " + tableLog + ".Log_Id ";
                            }
                            // Here the mapping row is found through the log's SrNo rather than
                            // through the master id.
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableCampaign + " with(Nolock)  ON " + tableLog + ".SrNo = " + sDatabaseName + ".dbo." + tableCampaign + ".SrNo ";
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.File_" + Process_Name.SelectedValue + "_Master with(Nolock)  ON File_" + Process_Name.SelectedValue + "_Master.File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                        }
                        // Both latest-call layouts share the campaign, team-leader, group-rights
                        // and hangup-cause joins. The team-leader and group filters in
                        // searchQueryL refer to these tables.
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Campaign_Master  with(Nolock) ON " + tableLog + ".Campaign_Id = " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.User_Master with(Nolock)  on " + tableLog + ".Team_Leader_Id = " + sDatabaseName + ".dbo.User_Master.User_Id ";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.User_Mastre_Group_Rights with(Nolock)  on " + sDatabaseName + ".dbo.User_Master.User_Group_Id = " + sDatabaseName + ".dbo.User_Mastre_Group_Rights.Group_Id";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.HangupCause_Master with(Nolock) ON " + tableLog + ".HangupCause_Code = " + sDatabaseName + ".dbo.HangupCause_Master.HangupCause_Code";
                        // The WHERE text is built from the criteria and the two fragments. Each
                        // fragment begins with AND, so 1 = 1 leads whenever no criteria come
                        // first. When lblByMasterField is False and criteria exist, the criteria
                        // open the WHERE directly.
                        if (!string.IsNullOrEmpty(condition) && lblByMasterField.Text == "True")
                        {
                            searchQuery = searchQuery + " WHERE 1 = 1 AND " + condition + searchQueryM + "" + searchQueryL + "";
                        }
                        else if (string.IsNullOrEmpty(condition) && lblByMasterField.Text == "True")
                        {
                            searchQuery = searchQuery + " WHERE 1 = 1 " + searchQueryM + "" + searchQueryL + "";
                        }
                        else if (!string.IsNullOrEmpty(condition) && lblByMasterField.Text == "False")
                        {
                            searchQuery = searchQuery + " WHERE " + condition + searchQueryM + "" + searchQueryL + "";
                        }
                        else
                        {
                            searchQuery = searchQuery + " WHERE  1 = 1 " + searchQueryM + "" + searchQueryL + "";
                        }
                        if (rbAlternateNo.SelectedValue == "Primary No.")
                        {
                            searchQuery = searchQuery + " AND isAlternateNo = 0 ";
                        }
                        if (rbAlternateNo.SelectedValue == "Alternate No.")
                        {
                            searchQuery = searchQuery + " AND isAlternateNo = 1 ";
                        }
                        if (rbDisposed.SelectedValue == "System Disposed")
                        {
                            searchQuery = searchQuery + " AND CallStatus IS NULL AND " + tableCampaign + ".Hangup_Cause IS NOT NULL";
                        }
                        if (rbDisposed.SelectedValue == "Agent Disposed")
                        {
                            searchQuery = searchQuery + " AND CallStatus IS NOT NULL ";
                        }
                        // Last Call also requires the joined log row to be the one the mapping
                        // table records as Last_Log_Id.
                        if (rdoReportOption.SelectedValue == "Last Call")
                        {
                            searchQuery = searchQuery + " AND " + tableLog + ".Log_Id = " + tableCampaign + ".Last_Log_Id ";
                        }
                    }
                    else
                    {
                        // With rdoReportOption set to All, every call row is joined rather than
                        // only the latest. The master-driven layout joins the mapping table by
                        // master id; the log-driven one joins it by SrNo.
                        if (lblByMasterField.Text == "True")
                        {
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + tableLog + " with(Nolock)  ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id ";
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableCampaign + " with(Nolock)  ON " + tableMaster + ".Master_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".Customer_Id ";
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.File_" + Process_Name.SelectedValue + "_Master with(Nolock)  ON File_" + Process_Name.SelectedValue + "_Master.File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                            // The campaign filter is pointed at the fully qualified mapping table,
                            // where the master-driven layout reads campaigns.
                            searchQueryL = searchQueryL.Replace(tableLog + ".Campaign_Id", sDatabaseName + ".dbo." + tableCampaign + ".Campaign_Id");
                        }
                        else
                        {
                            searchQuery = searchQuery + " RIGHT OUTER JOIN " + tableLog + " with(Nolock) ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id ";
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo." + tableCampaign + " with(Nolock) ON " + tableLog + ".SrNo = " + sDatabaseName + ".dbo." + tableCampaign + ".SrNo ";
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.File_" + Process_Name.SelectedValue + "_Master with(Nolock) ON File_" + Process_Name.SelectedValue + "_Master.File_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".File_Id ";
                        }
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Campaign_Master  with(Nolock) ON " + tableLog + ".Campaign_Id = " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.User_Master with(Nolock)  on " + tableLog + ".Team_Leader_Id = " + sDatabaseName + ".dbo.User_Master.User_Id ";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.User_Mastre_Group_Rights with(Nolock)  on " + sDatabaseName + ".dbo.User_Master.User_Group_Id = " + sDatabaseName + ".dbo.User_Mastre_Group_Rights.Group_Id";
                        searchQuery = searchQuery + " LEFT OUTER JOIN " + sDatabaseName + ".dbo.HangupCause_Master with(Nolock) ON " + tableLog + ".HangupCause_Code = " + sDatabaseName + ".dbo.HangupCause_Master.HangupCause_Code";
                        if (!string.IsNullOrEmpty(condition) && lblByMasterField.Text == "True")
                        {
                            searchQuery = searchQuery + " WHERE 1 = 1 AND " + condition + searchQueryM + "" + searchQueryL + "";
                        }
                        else if (string.IsNullOrEmpty(condition) && lblByMasterField.Text == "True")
                        {
                            searchQuery = searchQuery + " WHERE 1 = 1 " + searchQueryM + "" + searchQueryL + "";
                        }
                        else if (!string.IsNullOrEmpty(condition) && lblByMasterField.Text == "False")
                        {
                            searchQuery = searchQuery + " WHERE " + condition + "" + searchQueryM + "" + searchQueryL + "";
                        }
                        else
                        {
                            searchQuery = searchQuery + " WHERE  1 = 1 " + searchQueryM + "" + searchQueryL + "";
                        }
                        if (rbAlternateNo.SelectedValue == "Primary No.")
                        {
                            searchQuery = searchQuery + " AND isAlternateNo = 0 ";
                        }
                        if (rbAlternateNo.SelectedValue == "Alternate No.")
                        {
                            searchQuery = searchQuery + " AND isAlternateNo = 1 ";
                        }
                        if (rbDisposed.SelectedValue == "System Disposed")
                        {
                            searchQuery = searchQuery + " AND CallStatus IS NULL AND " + tableCampaign + ".Hangup_Cause IS NOT NULL";
                        }
                        if (rbDisposed.SelectedValue == "Agent Disposed")
                        {
                            searchQuery = searchQuery + " AND CallStatus IS NOT NULL ";
                        }
                        if (rdoReportOption.SelectedValue == "Last Call")
                        {
                            searchQuery = searchQuery + " AND " + tableLog + ".Log_Id = " + tableCampaign + ".Last_Log_Id ";
                        }
                    }
                }

                // Add Inner Group By and inner Order By

                string strGroupBy, strOrderBy;
                strGroupBy = string.Empty; strOrderBy = string.Empty;
                bool blGroupBy, blOrderBy;
                string sTempInner;
                sTempInner = "";
                blGroupBy = false; blOrderBy = false;
                // Builds the outer GROUP BY and ORDER BY from the Report_Details flags, using only
                // rows with no aggregate function; formula rows contribute their formula text.
                // Entries keep Field_Serial_No order, joined with ', ', and a row flagged for both
                // appears in both. They name Field_Name, not Display_Name.
                for (int i = 0; i < dtCustomReport.Rows.Count; i++)
                {
                    if (dtCustomReport.Rows[i]["Order_By"].ToString() == "True")
                    {
                        if (dtCustomReport.Rows[i]["Function_Name"].ToString() == "--Select--" || dtCustomReport.Rows[i]["Function_Name"].ToString() == "")
                        {
                            if (dtCustomReport.Rows[i]["Field_Name"].ToString() == "--Formula")
                            {
                                sTempInner = dtCustomReport.Rows[i]["Field_Formula"].ToString();
                            }
                            else
                            {
                                sTempInner = dtCustomReport.Rows[i]["Field_Name"].ToString();
                            }
                            if (strOrderBy == string.Empty)
                            {
                                strOrderBy = sTempInner;
                            }
                            else
                            {
                                strOrderBy = strOrderBy + ", " + sTempInner;
                            }
                            blOrderBy = true;
                        }
                    }
                    if (dtCustomReport.Rows[i]["Group_By"].ToString() == "True")
                    {
                        if (dtCustomReport.Rows[i]["Function_Name"].ToString() == "--Select--" || dtCustomReport.Rows[i]["Function_Name"].ToString() == "")
                        {
                            if (dtCustomReport.Rows[i]["Field_Name"].ToString() == "--Formula")
                            {
                                sTempInner = dtCustomReport.Rows[i]["Field_Formula"].ToString();
                            }
                            else
                            {
                                sTempInner = dtCustomReport.Rows[i]["Field_Name"].ToString();
                            }
                            if (strGroupBy == string.Empty)
                            {
                                strGroupBy = sTempInner;
                            }
                            else
                            {
                                strGroupBy = strGroupBy + ", " + sTempInner;
                            }
                            blGroupBy = true;
                        }
                    }
                }
                if (blGroupBy)
                {
                    // Grouping is appended after the whole WHERE, and ordering after grouping,
                    // because SQL requires that clause order.
                    searchQuery = searchQuery + " GROUP BY " + strGroupBy;
                }
                if (blOrderBy)
                {
                    searchQuery = searchQuery + " ORDER BY " + strOrderBy;
                }
                Session["reportHeading"] = "report";
                // The title combines the saved report's name and the process name.
                Session["Process_Name"] = " Report :: " + Report_Name.SelectedItem.Text + " Process :: " + Process_Name.SelectedItem.Text;
            }
            else if (rdoReportType.SelectedValue == "Call Log" || rdoReportType.SelectedValue == "PBX Call Log" || rdoReportType.SelectedValue== "Call Log With Recording APP" || rdoReportType.SelectedValue == "Agent Call Log")
            {
                // Fixed report types start with a SrNo column from row_number. Not Dialed numbers
                // leads by Master_Id and lead history by the qualified master id. Other call types
                // number call rows by Log_Id and also return Log_Id. The select list built earlier
                // follows, with its leading comma.
                searchQuery = "SELECT ";
                if (RbtCallType.SelectedValue == "Not Dialed")
                {
                    searchQuery += "row_number() OVER (ORDER BY Master_Id ) AS SrNo ";
                }
                else if (RbtCallType.SelectedValue == "Lead history report")
                {
                    searchQuery = searchQuery + "row_number() OVER (ORDER BY " + tableMaster + ".Master_Id ) AS SrNo ";
                }
                else
                {
                    searchQuery = searchQuery + "row_number() OVER (ORDER BY " + tableLog + ".Log_Id) AS SrNo," + tableLog + ".Log_Id ";
                }
                searchQuery = searchQuery + searchQueryD + "  FROM " + tableMaster + " with(Nolock) LEFT OUTER JOIN " + sDatabaseName + ".dbo.Branch_Master with(Nolock) ON " + sDatabaseName + ".dbo.Branch_Master.Branch_Id = " + tableMaster + ".Branch_Id ";
                // Not Dialed joins no log table at all. Lead history left-joins each lead's latest
                // log row, so leads never called stay in. Both filter only on master fields.
                if (RbtCallType.SelectedValue == "Not Dialed" || RbtCallType.SelectedValue == "Lead history report")
                {
                    searchQuery = searchQuery + " JOIN " + sDatabaseName + ".dbo." + tableCampaign + " with(Nolock) ON " + tableMaster + ".Master_Id = " + sDatabaseName + ".dbo." + tableCampaign + ".Customer_Id ";
                    searchQuery = searchQuery + " JOIN " + sDatabaseName + ".dbo.Campaign_Master with(Nolock)  ON " + sDatabaseName + ".dbo." + tableCampaign + ".Campaign_Id = " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id ";
                    if (RbtCallType.SelectedValue == "Lead history report")
                    {
                        searchQuery = searchQuery + " LEFT JOIN(SELECT Master_Id,Max(Log_Id) as Max_Log_Id,COUNT(*) SAN_No_Of_Attempts,SUM(CASE WHEN CallStatus IS NOT NULL THEN 1 ELSE 0 END) SAN_No_Of_Attempts_Agent FROM " + tableLog + "  with(Nolock) GROUP BY Master_Id)AS Max_Log ON Max_Log.Master_Id=" + tableMaster + ".Master_Id LEFT JOIN " + tableLog + " ON " + tableLog + ".Log_Id=Max_Log.Max_Log_Id LEFT JOIN " + sDatabaseName + ".dbo.Admin_Agent_Master  with(Nolock) ON " + sDatabaseName + ".dbo.Admin_Agent_Master.Agent_Name=" + tableLog + ".Agent_Name ";
                    }
                    searchQuery = searchQuery + "WHERE 1 = 1 " + searchQueryM;
                }
                else
                {
                    // For other call types with an option other than All, a Last_Call_Log subquery
                    // picks each lead's highest Log_Id within the date range, the selected
                    // campaigns and the hangup causes. Unlike the saved-report version, it counts
                    // no attempts.
                    if (rdoReportOption.SelectedValue != "All")
                    {
                        searchQuery = searchQuery + " LEFT OUTER JOIN (SELECT Master_Id,Max(Log_Id) as Log_Id FROM " + tableLog + " with(Nolock) WHERE 1 = 1 ";
                        if (Start_Time.Text != "" || End_Time.Text != "")
                        {
                            if (Start_Time.Text != string.Empty)
                            {
                                string[] stStartTime;
                                stStartTime = Start_Time.Text.Replace("'", "").Split('/');
                                if (stStartTime.Length == 3)
                                {
                                    string stTemp;
                                    stTemp = stStartTime[2] + "-" + stStartTime[1] + "-" + stStartTime[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                                    searchQuery = searchQuery + " AND Start_Time > '" + stTemp + "' ";
                                }
                            }
                            if (End_Time.Text != string.Empty)
                            {
                                string[] stEndTime;
                                stEndTime = End_Time.Text.Replace("'", "").Split('/');
                                if (stEndTime.Length == 3)
                                {
                                    string stTemp;
                                    stTemp = stEndTime[2] + "-" + stEndTime[1] + "-" + stEndTime[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                                    searchQuery = searchQuery + " AND Start_Time < '" + stTemp + "' ";
                                }
                            }
                        }
                        string strCampaign = "";
                        for (int i = 0; i < Campaign_Name.Items.Count; i++)
                        {
                            if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Value != "--Select--")
                            {
                                strCampaign += (strCampaign == "") ? Campaign_Name.Items[i].Value : "," + Campaign_Name.Items[i].Value;
                            }
                        }
                        if (!string.IsNullOrEmpty(strCampaign))
                        {
                            searchQuery = searchQuery + " AND Campaign_Id IN (" + strCampaign + ")";
                        }
                        strHangupCause = "";
                        for (int i = 0; i < lstHangup_Cause.Items.Count; i++)
                        {
                            if (lstHangup_Cause.Items[i].Selected && lstHangup_Cause.Items[i].Value != "--Select--")
                            {
                                if (strHangupCause == "")
                                {
                                    if (lstHangup_Cause.Items[i].Value == "")
                                    {
                                        strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = NULL ";
                                    }
                                    else
                                    {
                                        strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                    }
                                }
                                else
                                {
                                    if (lstHangup_Cause.Items[i].Value == "")
                                    {
                                        strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = NULL ";
                                    }
                                    else
                                    {
                                        strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                    }
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(strHangupCause))
                        {
                            searchQuery = searchQuery + " AND (" + strHangupCause + ")";
                        }
                        searchQuery = searchQuery + " GROUP BY Master_Id) AS Last_Call_Log ON Last_Call_Log.Master_Id = " + tableMaster + ".Master_Id ";
                        // Master field reports left-join the latest log row, so leads with no call
                        // remain. Other field choices right-join it, keeping each latest call row.
                        if (rdoReportFields.SelectedValue == "Master")
                        {
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + tableLog + " WITH(NOLOCK) ON Last_Call_Log.Log_Id = " + tableLog + ".Log_Id ";
                        }
                        else
                        {
                            searchQuery = searchQuery + " RIGHT OUTER JOIN " + tableLog + " WITH(NOLOCK) ON Last_Call_Log.Log_Id = " + tableLog + ".Log_Id ";
                        }

                    }
                    else
                    {
                        // With option All, every call row is joined to its master. Master field
                        // reports keep leads with no call; other choices keep calls with no master
                        // row.
                        if (rdoReportFields.SelectedValue == "Master")
                        {
                            searchQuery = searchQuery + " LEFT OUTER JOIN " + tableLog + "  WITH(NOLOCK) ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id ";
                        }
                        else
                        {
                            searchQuery = searchQuery + " RIGHT OUTER JOIN " + tableLog + "  WITH(NOLOCK) ON " + tableMaster + ".Master_Id = " + tableLog + ".Master_Id ";
                        }
                    }
                    // Joins shared by the call-log report: the mapping table by SrNo, the
                    // campaign, team leader, group rights, the agent for Emp_Code, and the
                    // hangup-cause text.
                    searchQuery = searchQuery + " LEFT JOIN " + sDatabaseName + ".dbo." + tableCampaign + " with(Nolock) ON " + tableLog + ".SrNo = " + sDatabaseName + ".dbo." + tableCampaign + ".SrNo " +
                        " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Campaign_Master with(Nolock)  ON " + tableLog + ".Campaign_Id = " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id " +
                        " LEFT OUTER JOIN " + sDatabaseName + ".dbo.User_Master  with(Nolock) on " + tableLog + ".Team_Leader_Id = " + sDatabaseName + ".dbo.User_Master.User_Id " +
                        " LEFT OUTER JOIN " + sDatabaseName + ".dbo.User_Mastre_Group_Rights with(Nolock)  on " + sDatabaseName + ".dbo.User_Master.User_Group_Id = " + sDatabaseName + ".dbo.User_Mastre_Group_Rights.Group_Id" +
                        " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Admin_Agent_Master  with(Nolock) ON Admin_Agent_Master.Agent_Name = " + tableLog + ".Agent_name " +
                        " LEFT OUTER JOIN " + sDatabaseName + ".dbo.HangupCause_Master  with(Nolock) ON " + tableLog + ".HangupCause_Code = " + sDatabaseName + ".dbo.HangupCause_Master.HangupCause_Code";
                    // Per-call duration comes from the sub-log, summed per crm_unique_id. durn is
                    // read as minutes before the decimal point and seconds after it, so durn 2.30
                    // gives 30 + 120 = 150 seconds. The APP variant also returns the highest
                    // sub-log unique_id. The other variant keeps only sub-log rows whose log row
                    // has an agent and falls within dateBetween.
                    if (rdoReportType.SelectedValue == "Call Log With Recording APP")
                    {
                        searchQuery = searchQuery + " LEFT OUTER JOIN (SELECT crm_unique_id ,MAX(unique_id)unique_id,CONVERT(INT,SUM(((durn - convert(int,durn)) * 100) + (convert(int,durn) * 60)))CallDuration FROM " + sDatabaseName + ".dbo.Process_" + Process_Name.SelectedValue + "_SubLog GROUP BY crm_unique_id)" +
                       " AS Process_" + Process_Name.SelectedValue + "_SubLog ON Process_" + Process_Name.SelectedValue + "_SubLog.CRM_UNique_Id=" + sDatabaseName + ".dbo.Process_" + Process_Name.SelectedValue + "_Log.Crm_uniQUE_Id";
                    }
                    else
                    {
                        searchQuery = searchQuery + " LEFT OUTER JOIN (SELECT PSLOG.crm_unique_id,CONVERT(INT,SUM(((durn - convert(int,durn)) * 100) + (convert(int,durn) * 60))) CallDuration FROM " + sDatabaseName + ".dbo.Process_" + Process_Name.SelectedValue + "_SubLog PSLOG with(Nolock) "+
                            " JOIN PROCESS_" + Process_Name.SelectedValue + "_Log PLOG  with(Nolock) ON PSLOG.crm_unique_id=PLOG.Crm_unique_Id WHERE Agent_Name IS NOT NULL " + dateBetween + 
                            " GROUP BY PSLOG.crm_unique_id) AS Process_" + Process_Name.SelectedValue + "_SubLog ON Process_" + Process_Name.SelectedValue + "_SubLog.CRM_UNique_Id=" +
                       "" + sDatabaseName + ".dbo.Process_" + Process_Name.SelectedValue + "_Log.Crm_uniQUE_Id";
                    }
                    // Master field reports accept rows with no log. For other choices, Log_Id != 0
                    // also drops rows whose log columns are NULL from the outer join, because a
                    // comparison with NULL is not true.
                    if (rdoReportFields.SelectedValue == "Master")
                    {
                        searchQuery = searchQuery + " WHERE 1 = 1 " + searchQueryM + "" + searchQueryL + "";
                    }
                    else
                    {
                        searchQuery = searchQuery + " WHERE " + tableLog + ".Log_Id != 0 " + searchQueryM + searchQueryL + "";
                    }
                    if (rbAlternateNo.SelectedValue == "Primary No.")
                    {
                        searchQuery = searchQuery + " AND isAlternateNo = 0 ";
                    }
                    if (rbAlternateNo.SelectedValue == "Alternate No.")
                    {
                        searchQuery = searchQuery + " AND isAlternateNo = 1 ";
                    }
                    if (rbDisposed.SelectedValue == "System Disposed")
                    {
                        searchQuery = searchQuery + " AND CallStatus IS NULL AND " + tableCampaign + ".Hangup_Cause IS NOT NULL";
                    }
                    if (rbDisposed.SelectedValue == "Agent Disposed")
                    {
                        searchQuery = searchQuery + " AND CallStatus IS NOT NULL ";
                    }
                    if (rdoReportOption.SelectedValue == "Last Call")
                    {
                        searchQuery = searchQuery + " AND " + tableLog + ".Log_Id = " + tableCampaign + ".Last_Log_Id ";
                    }
                }
                // Headings and titles for the fixed call-log types. The recording-APP and agent
                // call-log types both fall to the last branch.
                if (rdoReportType.SelectedValue == "Call Log")
                {
                    Session["reportHeading"] = "Call Log";
                    Session["Process_Name"] = " Report :: Call Logs Process :: " + Process_Name.SelectedItem.Text;
                }
                else if (rdoReportType.SelectedValue == "PBX Call Log")
                {
                    Session["reportHeading"] = "Call Log With Recording";
                    Session["Process_Name"] = " Report :: Call Logs WIth Recording Process :: " + Process_Name.SelectedItem.Text;
                }
                else
                {
                    Session["reportHeading"] = "Agent Call Log";
                    Session["Process_Name"] = " Report :: Agent Wise Call Logs Process :: " + Process_Name.SelectedItem.Text;
                }
            }
            else if (rdoReportType.SelectedValue == "Summary" || rdoReportType.SelectedValue == "Agent Wise Summary")
            {
                // Summary groups by the columns collected in searchQueryG. That list starts with a
                // comma, so sTemp[0] is empty and sTemp[1] is the first column. With
                // ,log.Agent_Name,master.Phone_No, SrNo is ordered by the agent name, Calls counts
                // agent names, and the GROUP BY lists both columns.
                searchQuery = " SELECT ";
                if (rdoReportType.SelectedValue == "Summary")
                {
                    string[] sTemp = searchQueryG.Split(',');
                    if (sTemp.Length > 1)
                    {
                        searchQuery = searchQuery + "row_number() OVER (ORDER BY " + sTemp[1] + " ) AS SrNo " + searchQueryD + ", Count(" + sTemp[1] + ") AS Calls FROM " + tableMaster + " with(Nolock)  LEFT JOIN " + tableLog + " ON " + tableMaster + ".Master_Id =" + tableLog + ".Master_Id LEFT JOIN " + sDatabaseName + ".dbo.Campaign_Master ON " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id = " + tableLog + ".Campaign_Id  " +
                            " LEFT OUTER JOIN (SELECT PSLOG.crm_unique_id,CONVERT(INT,SUM(((durn - convert(int,durn)) * 100) + (convert(int,durn) * 60)))CallDuration  FROM " + sDatabaseName + ".dbo.Process_" + Process_Name.SelectedValue + "_SubLog PSLOG JOIN PROCESS_" + Process_Name.SelectedValue + "_Log PLOG  with(Nolock) ON PSLOG.crm_unique_id=PLOG.Crm_unique_Id WHERE Agent_Name IS NOT NULL " + dateBetween + "  GROUP BY PSLOG.crm_unique_id) AS Process_" + Process_Name.SelectedValue + "_SubLog ON Process_" + Process_Name.SelectedValue + "_SubLog.CRM_UNique_Id=" + sDatabaseName + ".dbo.Process_" + Process_Name.SelectedValue + "_Log.Crm_uniQUE_Id" +
                            " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Admin_Agent_Master ON Admin_Agent_Master.Agent_Name = " + tableLog + ".Agent_name " +
                            " WHERE 1 = 1 " + searchQueryL;
                        string strCampaign = "";
                        for (int i = 0; i < Campaign_Name.Items.Count; i++)
                        {
                            if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Value != "--Select--")
                            {
                                if (strCampaign == "")
                                {
                                    strCampaign = strCampaign + tableLog + ".Campaign_Id = " + Campaign_Name.Items[i].Value;
                                }
                                else
                                {
                                    strCampaign = strCampaign + " OR " + tableLog + ".Campaign_Id = " + Campaign_Name.Items[i].Value;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(strCampaign))
                        {
                            searchQuery = searchQuery + " AND (" + strCampaign + ")";
                        }
                        strHangupCause = "";
                        for (int i = 0; i < lstHangup_Cause.Items.Count; i++)
                        {
                            if (lstHangup_Cause.Items[i].Selected && lstHangup_Cause.Items[i].Value != "--Select--")
                            {
                                if (strHangupCause == "")
                                {
                                    if (lstHangup_Cause.Items[i].Value == "")
                                    {
                                        strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = NULL ";
                                    }
                                    else
                                    {
                                        strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                    }
                                }
                                else
                                {
                                    if (lstHangup_Cause.Items[i].Value == "")
                                    {
                                        strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = NULL ";
                                    }
                                    else
                                    {
                                        strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                    }
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(strHangupCause))
                        {
                            searchQuery = searchQuery + " AND (" + strHangupCause + ")";
                        }
                        // Substring(1) removes the leading comma so the GROUP BY list starts with
                        // a column name.
                        searchQuery = searchQuery + " GROUP BY " + searchQueryG.Substring(1) + "";
                    }
                    Session["reportHeading"] = "Summary";
                    Session["Process_Name"] = " Report :: Summary Process :: " + Process_Name.SelectedItem.Text;
                }
                else
                {
                    // Agent Wise Summary numbers rows by agent and counts calls per agent. It
                    // groups by the agent name first; the collected columns follow, each bringing
                    // its own leading comma. HAVING 1 = 1 adds no filter.
                    searchQuery = searchQuery + " row_number() OVER (ORDER BY Admin_Agent_Master.Agent_Name) AS SrNo " + searchQueryD + ",Count(Admin_Agent_Master.Agent_Name) AS Calls " +
                        " FROM " + tableMaster + "  with(Nolock) LEFT JOIN " + tableLog + " with(Nolock)  ON " + tableMaster + ".Master_Id =" + tableLog + ".Master_Id " +
                        " LEFT JOIN " + sDatabaseName + ".dbo.Campaign_Master with(Nolock)  ON " + sDatabaseName + ".dbo.Campaign_Master.Campaign_Id = " + tableLog + ".Campaign_Id " +
                        " LEFT OUTER JOIN (SELECT PSLOG.crm_unique_id,CONVERT(INT,SUM(((durn - convert(int,durn)) * 100) + (convert(int,durn) * 60)))CallDuration FROM " + sDatabaseName + ".dbo.Process_" + Process_Name.SelectedValue + "_SubLog PSLOG with(Nolock)  JOIN PROCESS_" + Process_Name.SelectedValue + "_Log PLOG  with(Nolock) ON PSLOG.crm_unique_id=PLOG.Crm_unique_Id WHERE Agent_Name IS NOT NULL " + dateBetween + "  GROUP BY PSLOG.crm_unique_id) AS Process_" + Process_Name.SelectedValue + "_SubLog  with(Nolock) ON Process_" +
                        "" + Process_Name.SelectedValue + "_SubLog.CRM_UNique_Id=" + sDatabaseName + ".dbo.Process_" + Process_Name.SelectedValue + "_Log.Crm_uniQUE_Id" +
                        " LEFT OUTER JOIN " + sDatabaseName + ".dbo.Admin_Agent_Master ON Admin_Agent_Master.Agent_Name = " + tableLog + ".Agent_name " +
                        " WHERE 1 = 1 " + criteria + "" + searchQueryL + "";
                    string strCampaign = "";
                    for (int i = 0; i < Campaign_Name.Items.Count; i++)
                    {
                        if (Campaign_Name.Items[i].Selected && Campaign_Name.Items[i].Value != "--Select--")
                        {
                            if (strCampaign == "")
                            {
                                strCampaign = strCampaign + tableLog + ".Campaign_Id = " + Campaign_Name.Items[i].Value;
                            }
                            else
                            {
                                strCampaign = strCampaign + " OR " + tableLog + ".Campaign_Id = " + Campaign_Name.Items[i].Value;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(strCampaign))
                    {
                        searchQuery = searchQuery + " AND (" + strCampaign + ")";
                    }
                    strHangupCause = "";
                    for (int i = 0; i < lstHangup_Cause.Items.Count; i++)
                    {
                        if (lstHangup_Cause.Items[i].Selected && lstHangup_Cause.Items[i].Value != "--Select--")
                        {
                            if (strHangupCause == "")
                            {
                                if (lstHangup_Cause.Items[i].Value == "")
                                {
                                    strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = NULL ";
                                }
                                else
                                {
                                    strHangupCause = strHangupCause + " " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                }
                            }
                            else
                            {
                                if (lstHangup_Cause.Items[i].Value == "")
                                {
                                    strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = NULL ";
                                }
                                else
                                {
                                    strHangupCause = strHangupCause + " OR " + tableCampaign + ".Hangup_Cause = " + lstHangup_Cause.Items[i].Value;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(strHangupCause))
                    {
                        searchQuery = searchQuery + " AND (" + strHangupCause + ")";
                    }
                    searchQuery = searchQuery + " GROUP BY Admin_agent_Master.Agent_Name " + searchQueryG + " Having 1 = 1 ";
                    Session["reportHeading"] = "Agent";
                    Session["Process_Name"] = " Report :: Agent Wise Summary Process :: " + Process_Name.SelectedItem.Text;
                }
            }
            else
            {
                lblMessage.Text = "Please select a report type.";
            }
            // The finished statement is stored in Session searchQuery and also written to
            // lblMessage.
            Session["searchQuery"] = lblMessage.Text = searchQuery;
            // Saved reports set up with recording, and the PBX call log, open the PBX preview with
            // the process id and page size. The recording-APP type opens its own preview. For both
            // call-log types, the parsed start and end times are also stored in Session in the
            // same year-month-day form used by the filters.
            if (Report_Name.SelectedIndex > 0 && lblWith_Call_Recording.Text == "True")
            {
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewPBXReport.aspx?PID=" + Process_Name.SelectedValue + "&recordPerPageQ=" + FunctionClassObj.StringToDecimal(txtRecordPerPage.Text.Trim()) + "')", true);
            }
            else if (rdoReportType.SelectedValue == "PBX Call Log")
            {
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewPBXReport.aspx?PID=" + Process_Name.SelectedValue + "&recordPerPageQ=" + FunctionClassObj.StringToDecimal(txtRecordPerPage.Text.Trim()) + "')", true);
                if (Start_Time.Text != string.Empty)
                {
                    string[] stStartTime;
                    stStartTime = Start_Time.Text.Replace("'", "").Split('/');
                    if (stStartTime.Length == 3)
                    {
                        string stTemp;
                        stTemp = stStartTime[2] + "-" + stStartTime[1] + "-" + stStartTime[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                        Session["Start_Time"] = stTemp;
                    }
                }
                if (End_Time.Text != string.Empty)
                {
                    string[] stEndTime;
                    stEndTime = End_Time.Text.Replace("'", "").Split('/');
                    if (stEndTime.Length == 3)
                    {
                        string stTemp;
                        stTemp = stEndTime[2] + "-" + stEndTime[1] + "-" + stEndTime[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                        Session["End_Time"] = stTemp;
                    }
                }
            }
            else if (rdoReportType.SelectedValue == "Call Log With Recording APP")
            {
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewPBXReportApp.aspx?PID=" + Process_Name.SelectedValue + "&recordPerPageQ=" + FunctionClassObj.StringToDecimal(txtRecordPerPage.Text.Trim()) + "')", true);
                if (Start_Time.Text != string.Empty)
                {
                    string[] stStartTime;
                    stStartTime = Start_Time.Text.Replace("'", "").Split('/');
                    if (stStartTime.Length == 3)
                    {
                        string stTemp;
                        stTemp = stStartTime[2] + "-" + stStartTime[1] + "-" + stStartTime[0] + " " + start_timeHr.SelectedValue + ":" + starttimeMm.SelectedValue + ":00";
                        Session["Start_Time"] = stTemp;
                    }
                }
                if (End_Time.Text != string.Empty)
                {
                    string[] stEndTime;
                    stEndTime = End_Time.Text.Replace("'", "").Split('/');
                    if (stEndTime.Length == 3)
                    {
                        string stTemp;
                        stTemp = stEndTime[2] + "-" + stEndTime[1] + "-" + stEndTime[0] + " " + end_timeHr.SelectedValue + ":" + end_timeMm.SelectedValue + ":00";
                        Session["End_Time"] = stTemp;
                    }
                }
            }
            else if (rdoReportType.SelectedValue == "Send SMS" && rdoReportType.Enabled)
            {
                // Send SMS sends messages instead of opening a preview. GetFieldsFromSMS returns
                // space-separated field names; when the result is longer than two characters they
                // become extra columns, so 'Name City' turns into ',Name,City'.
                string strMasterisedSMSFields = GetFieldsFromSMS().Trim();
                if (strMasterisedSMSFields.Length > 2)
                {
                    strMasterisedSMSFields = "," + strMasterisedSMSFields.Replace(" ", ",");
                }

                // The inner set applies the log and master filters. Joining it to each lead's
                // maximum log_id keeps a lead only when its latest call passes those filters,
                // giving one phone number per lead.
                string sMasterSMSQuery = "SELECT * FROM(SELECT " + tableLog + ".Phone_No" + strMasterisedSMSFields + ",Log_Id FROM " + tableLog + " Join " + tableMaster +
                                " ON " + tableMaster + ".Master_ID = " + tableLog + ".Master_ID Where 1 = 1 " + searchQueryL + searchQueryM + ") as a join ( select max(log_Id) log_id,master_id from " + tableLog + " group by master_id) as b" +
                                " on a.log_id = b.log_id ";

                // SendTemplateSMS runs the query, and its return value is shown as the number of
                // messages sent.
                count = SendTemplateSMS(sMasterSMSQuery);
                lblMessage.Text = "Total message sent :" + count;
                lblMessage.Visible = true;

            }
            else if (ReportTo.SelectedValue == "All")
            {
                // Other report types open the general preview, or the Excel preview when ReportTo
                // is Excel. The page size is read from txtRecordPerPage through StringToDecimal.
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReport.aspx?recordPerPageQ=" + FunctionClassObj.StringToDecimal(txtRecordPerPage.Text.Trim()) + "')", true);
            }
            else if (ReportTo.SelectedValue == "Excel")
            {
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReportExcel.aspx?recordPerPageQ=" + FunctionClassObj.StringToDecimal(txtRecordPerPage.Text.Trim()) + "&contentTypeQ=Excel')", true);
            }
            // Logged only when the build gets this far without an exception; the entry names the
            // process.
            AddUserLog("Process:" + Process_Name.SelectedItem.Text + ";Call Log;Submitted");

        }
        catch (Exception Ex)
        {
            // The exception is shown on the page with its stack trace instead of being rethrown.
            lblMessage.Text = Ex.Message + Ex.StackTrace;
            lblMessage.Visible = true;
        }
    }
}
