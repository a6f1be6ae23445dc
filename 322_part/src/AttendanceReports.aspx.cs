/*
 * Builds a monthly attendance report for agents and hands it off to a separate preview page
 * through session state. On the first request it checks the user's rights for this page. It also
 * fills the year list from attendance data and the group list from the group table. When the
 * search button is clicked, it turns the chosen month, year and groups into one SQL query that
 * lays out each agent's days as columns. It stores the query and a heading in the session, then
 * opens one of two preview pages in a new window. Those URLs carry no parameters, so the session
 * keys are the only channel for the query.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.OleDb;
using System.Data.SqlClient;
using Microsoft.Win32;

public class AttendanceReports : MyDataPage
{
    protected ListBox Group_Id;
    protected DropDownList Date_Month;
    protected DropDownList Date_Year;
    protected RadioButtonList ReportTo;
    protected Button btnSearch;
    protected Label lblCurrentPosition;
    protected Label lblRowId;
    protected Label lblMode;
    protected Label lblAddRight;
    protected Label lblEditRight;
    protected Label lblDelRight;
    protected UpdatePanel UpdatePanel1;

    /// <summary>
    /// Casts the current request's application object to the generated global_asax type; the cast
    /// throws if the application is of any other type.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first GET, so postbacks keep the user's year and group selections
        // instead of rebinding and resetting them.
        if (!IsPostBack)
        {
            // Passes the page file name with and without extension plus the session user id; the
            // three rights labels go by reference so the call can set them.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath),
                    Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath),
                    Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);

            // The year is selected twice under two aliases so the list gets two columns; only
            // years that actually occur in Attendance_Register appear, in ascending order.
            FunctionClassObj.BindDropDown(ref Date_Year, "SELECT DISTINCT YEAR(Attendance_Date) Attendance_Year,YEAR(Attendance_Date) Attendance_Year1 FROM Attendance_Register ORDER BY 1");

            FunctionClassObj.BindListBox(ref Group_Id, "SELECT Group_Id,Group_Name FROM AgentGroup_Master ORDER BY 2");
            
        }
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string grpId = "";
        // Joins every selected group except the "--Select--" placeholder into an OR chain, e.g.
        // groups 3 and 7 give " Admin_Agent_Master.Group_Id = 3 OR Admin_Agent_Master.Group_Id =
        // 7".
        foreach (ListItem item in Group_Id.Items)
        {
            if (item.Selected)
            {
                if (item.Value != "--Select--")
                {
                    if (!String.IsNullOrEmpty(grpId))
                    {
                        grpId = grpId + " OR Admin_Agent_Master.Group_Id = " + FunctionClassObj.StringToInt(item.Value);

                    }
                    else
                    {
                        grpId = " Admin_Agent_Master.Group_Id = " + FunctionClassObj.StringToInt(item.Value);
                    }
                }
            }
        }
        // Parentheses keep the OR chain from binding looser than the month and year conditions;
        // with nothing selected no group filter is added and all groups are reported.
        if (!String.IsNullOrEmpty(grpId))
        {
            grpId = " AND (" + grpId + " )";
        }
        // Pivots attendance into columns [1] to [31]: for each agent row, MAX picks the attendance
        // type recorded on that day, so a record dated the 5th lands in column [5]. Days with no
        // record, or past the month's end, stay NULL. Agents are matched to register rows by name,
        // not by id.
        string sSql = "SELECT Admin_Agent_Master.Emp_Code,Admin_Agent_Master.Agent_Name,Group_Name,Contact_No,MAX(Case when day(attendance_date) = 1 then Attendance_Type_Master.attendance_type end) [1],MAX(Case when day(attendance_date) = 2 then Attendance_Type_Master.attendance_type end) [2],MAX(Case when day(attendance_date) = 3 then Attendance_Type_Master.attendance_type end) [3],MAX(Case when day(attendance_date) = 4 then Attendance_Type_Master.attendance_type end) [4],MAX(Case when day(attendance_date) = 5 then Attendance_Type_Master.attendance_type end) [5],MAX(Case when day(attendance_date) = 6 then Attendance_Type_Master.attendance_type end) [6],MAX(Case when day(attendance_date) = 7 then Attendance_Type_Master.attendance_type end) [7],MAX(Case when day(attendance_date) = 8 then Attendance_Type_Master.attendance_type end) [8],MAX(Case when day(attendance_date) = 9 then Attendance_Type_Master.attendance_type end) [9],MAX(Case when day(attendance_date) = 10 then Attendance_Type_Master.attendance_type end) [10],MAX(Case when day(attendance_date) = 11 then Attendance_Type_Master.attendance_type end) [11],MAX(Case when day(attendance_date) = 12 then Attendance_Type_Master.attendance_type end) [12],MAX(Case when day(attendance_date) = 13 then Attendance_Type_Master.attendance_type end) [13],MAX(Case when day(attendance_date) = 14 then Attendance_Type_Master.attendance_type end) [14],MAX(Case when day(attendance_date) = 15 then Attendance_Type_Master.attendance_type end) [15],MAX(Case when day(attendance_date) = 16 then Attendance_Type_Master.attendance_type end) [16],MAX(Case when day(attendance_date) = 17 then Attendance_Type_Master.attendance_type end) [17],MAX(Case when day(attendance_date) = 18 then Attendance_Type_Master.attendance_type end) [18],MAX(Case when day(attendance_date) = 19 then Attendance_Type_Master.attendance_type end) [19],MAX(Case when day(attendance_date) = 20 then Attendance_Type_Master.attendance_type end) [20],MAX(Case when day(attendance_date) = 21 then Attendance_Type_Master.attendance_type end) [21],MAX(Case when day(attendance_date) = 22 then Attendance_Type_Master.attendance_type end) [22],MAX(Case when day(attendance_date) = 23 then Attendance_Type_Master.attendance_type end) [23],MAX(Case when day(attendance_date) = 24 then Attendance_Type_Master.attendance_type end) [24],MAX(Case when day(attendance_date) = 25 then Attendance_Type_Master.attendance_type end) [25],MAX(Case when day(attendance_date) = 26 then Attendance_Type_Master.attendance_type end) [26],MAX(Case when day(attendance_date) = 27 then Attendance_Type_Master.attendance_type end) [27],MAX(Case when day(attendance_date) = 28 then Attendance_Type_Master.attendance_type end) [28],MAX(Case when day(attendance_date) = 29 then Attendance_Type_Master.attendance_type end) [29],MAX(Case when day(attendance_date) = 30 then Attendance_Type_Master.attendance_type end) [30],MAX(Case when day(attendance_date) = 31 then Attendance_Type_Master.attendance_type end) [31] FROM Attendance_Register JOIN Attendance_Type_Master ON Attendance_Type_Master.Attendance_Type_Id =Attendance_Register.Attendance_Type JOIN Admin_Agent_Master ON Admin_Agent_Master.Agent_Name = Attendance_Register.Agent_Name   LEFT JOIN AgentGroup_Master ON AgentGroup_Master.Group_Id = Admin_Agent_Master.Group_Id WHERE MONTH(attendance_date) = " + FunctionClassObj.StringToInt(Date_Month.SelectedValue) + " AND YEAR(Attendance_Date) = " + FunctionClassObj.StringToInt(Date_Year.SelectedValue) + "" + grpId;

        // A user whose id is "1" sees every agent; any other user sees only agents whose
        // Team_Leader_Id equals their own user id.
        if (Convert.ToString(Session["UserId"]) != "1")
        {
            sSql = sSql + " AND Team_Leader_Id = " + Convert.ToString(Session["UserId"]);
        }
        // GROUP BY lists every non-aggregated column so each agent collapses to one row; ordering
        // is by group, then agent name.
        sSql = sSql + " GROUP BY Admin_Agent_Master.Emp_Code,Admin_Agent_Master.Agent_Name,Contact_No,Group_Name ORDER BY Group_Name,Agent_Name ";

        Session["searchQuery"] = sSql;
        // The heading uses the visible text of the month and year items, not their values.
        Session["reportHeading"] = "Attendance Register for " + Date_Month.SelectedItem.Text + " " + Date_Year.SelectedItem.Text + "";

         

        // The first option opens the attendance preview page, and any other choice opens the Excel
        // page. The script is registered through ScriptManager so it also runs when the click
        // comes as a partial UpdatePanel postback.
        if (ReportTo.SelectedIndex == 0)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('AttendancePreviewReport.aspx')", true);
        }

        else
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "", "window.open('PreviewReportExcel.aspx')", true);
        }
    }
}
