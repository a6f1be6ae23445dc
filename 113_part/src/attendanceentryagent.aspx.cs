/*
 * Lets a user view and record daily attendance for one agent over a single date or a date range.
 * On first load the page fills hidden rights labels and the group list. Choosing a group fills the
 * agent list, and Query calls GetAttendance. GetAttendance loads saved register rows plus calendar
 * days with no saved row, suggests a type for those days from login times and shift rules, and
 * binds everything to the grid. Save walks the grid, updates or inserts one register record per
 * day, then reloads through GetAttendance.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

/// <summary>
/// Session state is required because the agent list filter and the rights check both read
/// Session["UserId"].
/// </summary>
public class AttendanceEntryAgent : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected ImageButton imgBtnReset;
    protected ImageButton imgBtnCancel;
    protected UpdatePanel UpdatePanel2;
    protected DropDownList Group_Id;
    protected DropDownList Agent_Name;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected AjaxControlToolkit.ValidatorCalloutExtender ValidatorCalloutExtender1;
    protected TextBox Attendance_Date;
    protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
    protected TextBox To_Date;
    protected AjaxControlToolkit.CalendarExtender To_Date_CalendarExtender;
    protected Button btnQuery;
    protected GridView gvAttendanceEntry;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    /// <summary>
    /// Page_Load fills these three rights labels, and Save compares lblEditRight.Text with "True"
    /// to decide whether an existing record may be updated.
    /// </summary>
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;

    /// <summary>
    /// Typed shortcuts over the current context; each casts to the concrete profile, application or
    /// master page type.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)this.Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// Used for every user message; DisplayMessage reports success and DisplayError reports
    /// validation or exception text.
    /// </summary>
    public Administrator_MasterPage Master
    {
        get { return (Administrator_MasterPage)base.Master; }
    }

    /// <summary>
    /// Rights and the group list are loaded only on the first request, so postbacks keep the user's
    /// dropdown choices instead of rebinding them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        string PageName = Path.GetFileName(System.Web.HttpContext.Current.Request.Url.AbsolutePath);
        if (!IsPostBack)
        {
            IsAuthenticatedUser(PageName, Path.GetFileNameWithoutExtension(System.Web.HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            FunctionClassObj.BindDropDown(ref Group_Id, "SELECT Group_Id,Group_Name FROM AgentGroup_Master ORDER BY 2");
        }
    }
    /// <summary>
    /// The grid must already be bound by GetAttendance: cell 0 of each row holds the day's date
    /// text, and cell 1 holds the "Attendance_Type" dropdown and the "Note" textbox.
    /// </summary>
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            if (FunctionClassObj.IsDate(Attendance_Date.Text))
            {
                // Single quotes are doubled because the agent name is placed inside quoted SQL
                // literals below.
                string AgentName = Agent_Name.SelectedValue.Replace("'", "''");
                for (int chk = 0; chk < gvAttendanceEntry.Rows.Count; chk += 1)
                {
                    string Attendance_Dt = FunctionClassObj.DateToMDY(gvAttendanceEntry.Rows[chk].Cells[0].Text);
                    DropDownList ddl = (DropDownList)gvAttendanceEntry.Rows[chk].Cells[1].FindControl("Attendance_Type");
                    TextBox txt = (TextBox)gvAttendanceEntry.Rows[chk].Cells[1].FindControl("Note");
                    // Rows whose dropdown is still on index 0 (no type chosen) are skipped, so
                    // they are neither inserted nor updated.
                    if (!string.IsNullOrEmpty(Attendance_Dt) && ddl != null && ddl.SelectedIndex > 0)
                    {
                        // An existing register row for this agent and day means update; otherwise
                        // a new row is inserted.
                        if (FunctionClassObj.ExecuteScalar("SELECT Count(Attendance_Id) FROM Attendance_Register WHERE Agent_Name = '" + AgentName + "' AND Attendance_Date = '" + Attendance_Dt + "'") > 0)
                        {
                            // The condition evaluates as (not today AND edit right) OR today.
                            // Updates are therefore always allowed when the Attendance_Date box
                            // holds today's date in dd/MM/yyyy form, and otherwise need the edit
                            // right. The check reads the Attendance_Date box, not each row's own
                            // date.
                            if (Attendance_Date.Text != DateTime.Today.ToString("dd/MM/yyyy") && lblEditRight.Text == "True" || Attendance_Date.Text == DateTime.Today.ToString("dd/MM/yyyy"))
                            {
                                FunctionClassObj.ExecuteScalar("UPDATE Attendance_Register SET Attendance_Type = " + FunctionClassObj.StringToInt(ddl.SelectedValue) + ",[Note] = '" + txt.Text.Replace("'", "") + "' WHERE Agent_Name = '" + AgentName + "' AND Attendance_Date = '" + Attendance_Dt + "'");
                            }
                        }
                        else
                        {
                            // Inserts need no rights check here. Apostrophes are removed from the
                            // note rather than doubled.
                            FunctionClassObj.ExecuteScalar("INSERT INTO Attendance_Register(Attendance_Date,Agent_Name,Attendance_Type,[Note]) Values('" + Attendance_Dt + "','" + AgentName + "'," + FunctionClassObj.StringToInt(ddl.SelectedValue) + ",'" + txt.Text.Replace("'", "") + "')");
                        }
                    }
                }
                // Reloading redraws the grid from the database, so days that were just saved now
                // come back with Status 0.
                Master.DisplayMessage("Attendance updated successfully.");
                GetAttendance();
            }
            else
            {
                Master.DisplayError("Please provide a valid date.");
                Attendance_Date.Focus();
            }
        }
        catch (Exception ex)
        {
            Master.DisplayError("Error : " + ex.Message);
        }
    }
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        GetAttendance();
    }
    /// <summary>
    /// Builds the grid source in dtTemp. Register rows come back with Status 0. Days without a
    /// register row come back with Status 1, and those get a suggested type in the loop further
    /// down.
    /// </summary>
    public void GetAttendance()
    {
        try
        {
            // Index 0 is taken to be the placeholder entry, so a real agent must be selected.
            if (Agent_Name.SelectedIndex == 0)
            {
                Master.DisplayError("Agent name required.");
                Agent_Name.Focus();
                return;
            }

            // To_Date is optional. When it is a valid date, the server compares it with GETDATE()
            // and returns the string 'True' or 'False'.
            if (!string.IsNullOrEmpty(To_Date.Text))
            {
                if (FunctionClassObj.IsDate(To_Date.Text))
                {
                    if (FunctionClassObj.ExecuteScalarString("SELECT CASE WHEN CONVERT(Date,'" + FunctionClassObj.DateToMDY(To_Date.Text.Replace("'", "")) + "') > GETDATE() THEN 'True' ELSE 'False' END") == "True")
                    {
                        Master.DisplayError("To date can not be greater than today's date.");
                        To_Date.Focus();
                        return;
                    }
                }
            }

            if (FunctionClassObj.IsDate(Attendance_Date.Text))
            {
                string DateBetween = string.Empty;
                string sqlCalender = string.Empty;
                string AgentName = Agent_Name.SelectedValue.Replace("'", "''");
                // With both dates the query covers the inclusive range; with only a start date it
                // covers that single day.
                if (!string.IsNullOrEmpty(Attendance_Date.Text) && !string.IsNullOrEmpty(To_Date.Text) && FunctionClassObj.IsDate(To_Date.Text))
                {
                    DateBetween = " AND Attendance_Date >= '" + FunctionClassObj.DateToMDY(Attendance_Date.Text.Replace("'", "")) + "' AND Attendance_Date <= '" + FunctionClassObj.DateToMDY(To_Date.Text.Replace("'", "")) + "'";

                    // The recursive CTE writes one row per day, from the start date to To_Date,
                    // into the temp table #myCalender. For example, 01/03 to 03/03 gives three
                    // rows. MAXRECURSION 0 lifts SQL Server's default limit of 100 recursion
                    // levels, so ranges longer than 100 days can be built.
                    sqlCalender = ";WITH CTE AS (  SELECT Convert(date,'" + FunctionClassObj.DateToMDY(Attendance_Date.Text.Replace("'", "")) + $@"') myTempDate  UNION ALL  SELECT DATEADD(D,1, myTempDate) myTempDate  FROM CTE  WHERE myTempDate < '{FunctionClassObj.DateToMDY(To_Date.Text.Replace("'", ""))}' )SELECT * INTO #myCalender FROM CTE OPTION (MAXRECURSION 0)";
                }
                else if (!string.IsNullOrEmpty(Attendance_Date.Text))
                {
                    DateBetween = " AND Attendance_Date = '" + FunctionClassObj.DateToMDY(Attendance_Date.Text.Replace("'", "")) + "' ";
                    // Start and end are the same date here, so the recursion stops at once and
                    // #myCalender holds a single day.
                    sqlCalender = ";WITH CTE AS (  SELECT Convert(date,'" + FunctionClassObj.DateToMDY(Attendance_Date.Text.Replace("'", "")) + $@"') myTempDate  UNION ALL  SELECT DATEADD(D,1, myTempDate) myTempDate  FROM CTE  WHERE myTempDate < '{FunctionClassObj.DateToMDY(Attendance_Date.Text.Replace("'", ""))}' )SELECT * INTO #myCalender FROM CTE";
                }
                // The first part returns saved register rows left-joined to login data by agent
                // and date. The second part returns calendar days that are not among those rows,
                // with LoginHrs set to the login time in minutes since midnight (09:30 gives 570,
                // and no login gives 0). The date filter is copied onto the login table's
                // Attendace_Date column by the Replace in the join condition. UNION merges both
                // parts, ordered by date.
                dtTemp = FunctionClassObj.GetData(sqlCalender + " GO ;WITH CTE  AS  (    SELECT Attendance_Date,Convert(Varchar(10),Attendance_Date,103) Attendace_Date,Attendance_Id,Attendance_Type,Attendance_Register.Note, " +
                    "  CONVERT(Varchar(10),LogIn_Date,103) + ' ' + CONVERT(Varchar(10),LogIn_Date,108) LogIn_Date,  " +
                    "  CONVERT(Varchar(10),LogOut_Date,103) + ' ' + CONVERT(Varchar(10),LogOut_Date,108) LogOut_Date, " +
                    "  CONVERT(char(10),DateAdd(ss,DateDiff(ss,Login_Date,Logout_Date),'00:00:00'),108) Duration,0 LoginHrs,0 Status FROM Attendance_Register  " +
                    "  LEFT JOIN Attendance_LogIn_LogOut ON Attendance_LogIn_LogOut.Agent_Name = Attendance_Register.Agent_Name  " +
                    "  AND Attendace_Date = Attendance_Date " + DateBetween.Replace("Attendance_Date", "Attendace_Date") + "   WHERE Attendance_Register.Agent_Name = '" + AgentName + "' " +
                    DateBetween + "  )   SELECT * FROM CTE   " +
                    "UNION   SELECT myTempDate Attendance_Date,Convert(Varchar(10),myTempDate,103) Attendace_Date,0 Attendance_Id,0 Attendance_Type,Note,  " +
                    "CONVERT(Varchar(10),LogIn_Date,103) + ' ' + CONVERT(Varchar(10),LogIn_Date,108) LogIn_Date,  " +
                    "CONVERT(Varchar(10),LogOut_Date,103) + ' ' + CONVERT(Varchar(10),LogOut_Date,108) LogOut_Date,   " +
                    "ISNULL(CONVERT(char(10),DateAdd(ss,DateDiff(ss,Login_Date,Logout_Date),'00:00:00'),108),'00:00:00') Duration,   " +
                    "ISNULL(((DATEPART(HH,LogIn_Date) * 60) + DATEPART(MI,LogIn_Date)),0) LoginHrs,1 Status FROM #myCalender   " +
                    "LEFT JOIN Attendance_LogIn_LogOut ON Attendance_LogIn_LogOut.Attendace_Date = #myCalender.myTempDate   " +
                    "AND Agent_Name = '" + AgentName + "'  " +
                    "WHERE myTempDate NOT IN (SELECT Attendance_Date FROM CTE)   ORDER BY Attendance_Date");
            }

            // Shift start and end are turned into minutes since midnight so they can be compared
            // with LoginHrs. Shifts are ordered by start time, and a later matching shift simply
            // sets the same half-day type again.
            DataTable dtShift = FunctionClassObj.GetData("SELECT ((DATEPART(HH,From_Hrs) * 60) + DATEPART(MI,From_Hrs)) From_Hrs,((DATEPART(HH,To_Hrs) * 60) + DATEPART(MI,To_Hrs)) To_Hrs,Half_Day_Duration FROM Attendance_Shift_Master ORDER BY ((DATEPART(HH,From_Hrs) * 60) + DATEPART(MI,From_Hrs))");
            // Each lookup returns the type id flagged in the master table. The checks further down
            // treat a value of 0 or less as "no such type", which then skips that rule.
            int AttendanceTypeId_IsPresent = FunctionClassObj.ExecuteScalar("SELECT Attendance_Type_Id FROM Attendance_Type_Master WHERE IsPresent = 1");
            int AttendanceTypeId_IsAbsent = FunctionClassObj.ExecuteScalar("SELECT Attendance_Type_Id FROM Attendance_Type_Master WHERE IsAbsent = 1");
            int AttendanceTypeId_IsHalfDay = FunctionClassObj.ExecuteScalar("SELECT Attendance_Type_Id FROM Attendance_Type_Master WHERE IsHalfDay = 1");
            for (int chk = 0; chk < dtTemp.Rows.Count; chk += 1)
            {
                // Only days without a saved record get a suggested type; saved rows keep their
                // stored Attendance_Type.
                if (dtTemp.Rows[chk]["Status"].ToString() == "1")
                {
                    int LogInHrs = FunctionClassObj.StringToInt(dtTemp.Rows[chk]["LoginHrs"].ToString());
                    bool bMatch = false;
                    // No login time (LoginHrs 0) suggests absent when an absent type exists;
                    // otherwise the row falls through to the present rule.
                    if (LogInHrs == 0)
                    {
                        if (AttendanceTypeId_IsAbsent > 0)
                        {
                            dtTemp.Rows[chk]["Attendance_Type"] = AttendanceTypeId_IsAbsent;
                            dtTemp.AcceptChanges();
                            bMatch = true;
                        }
                    }
                    else
                    {
                        if (AttendanceTypeId_IsHalfDay > 0)
                        {
                            for (int i = 0; i < dtShift.Rows.Count; i += 1)
                            {
                                // Same-day shift, where start is before end. Example: From 540
                                // (09:00), To 1080 (18:00), Half_Day_Duration 120. A login at 720
                                // (12:00) is inside the shift and later than 660, so it is half
                                // day. A login at 600 (10:00) is not later than 660, so no match,
                                // and it becomes present.
                                if (FunctionClassObj.StringToInt(dtShift.Rows[i]["From_Hrs"].ToString()) < FunctionClassObj.StringToInt(dtShift.Rows[i]["To_Hrs"].ToString()))
                                {
                                    if (LogInHrs > FunctionClassObj.StringToInt(dtShift.Rows[i]["From_Hrs"].ToString()) && LogInHrs < FunctionClassObj.StringToInt(dtShift.Rows[i]["To_Hrs"].ToString()) && LogInHrs > FunctionClassObj.StringToInt(dtShift.Rows[i]["From_Hrs"].ToString()) + FunctionClassObj.StringToInt(dtShift.Rows[i]["Half_Day_Duration"].ToString()))
                                    {
                                        dtTemp.Rows[chk]["Attendance_Type"] = AttendanceTypeId_IsHalfDay;
                                        dtTemp.AcceptChanges();
                                        bMatch = true;
                                    }
                                }
                                else if (FunctionClassObj.StringToInt(dtShift.Rows[i]["From_Hrs"].ToString()) > FunctionClassObj.StringToInt(dtShift.Rows[i]["To_Hrs"].ToString()))
                                {
                                    if (LogInHrs > FunctionClassObj.StringToInt(dtShift.Rows[i]["From_Hrs"].ToString()) && LogInHrs > FunctionClassObj.StringToInt(dtShift.Rows[i]["From_Hrs"].ToString()) + FunctionClassObj.StringToInt(dtShift.Rows[i]["Half_Day_Duration"].ToString()))
                                    {
                                        dtTemp.Rows[chk]["Attendance_Type"] = AttendanceTypeId_IsHalfDay;
                                        dtTemp.AcceptChanges();
                                        bMatch = true;
                                    }
                                    else if (LogInHrs < FunctionClassObj.StringToInt(dtShift.Rows[i]["To_Hrs"].ToString()) && LogInHrs + 1440 > FunctionClassObj.StringToInt(dtShift.Rows[i]["From_Hrs"].ToString()) + FunctionClassObj.StringToInt(dtShift.Rows[i]["Half_Day_Duration"].ToString()))
                                    {
                                        dtTemp.Rows[chk]["Attendance_Type"] = AttendanceTypeId_IsHalfDay;
                                        dtTemp.AcceptChanges();
                                        bMatch = true;
                                    }
                                }
                            }
                        }
                    }
                    // Any day with a login that matched no half-day rule, and any no-login day
                    // when no absent type exists, defaults to present when a present type is
                    // defined.
                    if (bMatch == false)
                    {
                        if (AttendanceTypeId_IsPresent > 0)
                        {
                            dtTemp.Rows[chk]["Attendance_Type"] = AttendanceTypeId_IsPresent;
                            dtTemp.AcceptChanges();
                            bMatch = true;
                        }
                    }
                }
            }

            // A placeholder row with id 0 and type 0 keeps the grid rendering (and its header
            // dropdown available) when nothing is found.
            if (dtTemp.Rows.Count == 0)
            {
                DataRow dr = dtTemp.NewRow();
                dr["Attendance_Id"] = "0";
                dr["Attendance_Type"] = "0";
                dtTemp.Rows.Add(dr);
                Master.DisplayError("0 record(s) found");
            }
            gvAttendanceEntry.DataSource = dtTemp;
            gvAttendanceEntry.DataBind();
        }
        catch (Exception ex)
        {
            Master.DisplayError(ex.Message);
        }
    }
    protected void gvAttendanceEntry_DataBound(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Reloads the agent list for the chosen group. The list is limited to agents whose
    /// Team_Leader_Id equals the session UserId, and no team-leader filter is applied when UserId
    /// is "1".
    /// </summary>
    protected void Group_Id_SelectedIndexChanged(object sender, EventArgs e)
    {
        string QueryWhere = " AND Team_Leader_Id = -1";
        if (Session["UserId"].ToString() == "1")
        {
            QueryWhere = " ";
        }
        else
        {
            QueryWhere = " AND Team_Leader_Id = " + Session["UserId"].ToString();
        }
        FunctionClassObj.BindDropDown(ref Agent_Name, "SELECT Agent_Name,Agent_Name FROM Admin_Agent_Master WHERE Group_Id = " + FunctionClassObj.StringToInt(Group_Id.SelectedValue) + "  " + QueryWhere + " ORDER BY 1");
    }
    /// <summary>
    /// Handler for a dropdown inside the grid. It copies that dropdown's selected index to every
    /// row's Attendance_Type dropdown.
    /// </summary>
    protected void Attendance_Type_All_SelectedIndexChanged(object sender, EventArgs e)
    {
        DropDownList ddlAll = (DropDownList)sender;
        if (ddlAll != null)
        {
            for (int i = 0; i < gvAttendanceEntry.Rows.Count; i += 1)
            {
                DropDownList ddl = (DropDownList)gvAttendanceEntry.Rows[i].Cells[1].FindControl("Attendance_Type");
                if (ddl != null)
                {
                    // Copies by position, so every row's list must have the same items in the same
                    // order as the sender's list.
                    ddl.SelectedIndex = ddlAll.SelectedIndex;
                }
            }
        }
    }
}
