/*
 * Shows one day's attendance for agents, filtered by group and team leader, and saves the type and
 * note chosen for each agent. For agents with no saved record, it suggests a type from their login
 * time and the shift table. Page_Load checks rights and fills the group list once. The query
 * button and a successful save both call GetAttendance, which fills the shared dtTemp table and
 * binds it to gvAttendanceEntry. Save reads the rows of the grid that is already bound, so a query
 * must have run before it. Save also compares lblEditRight.Text, which is passed by ref to
 * IsAuthenticatedUser on first load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data;
using System.Data.SqlClient;

public partial class AttendanceEntry : MyDataPage
{
    //Page Load
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request. On postbacks the group list keeps its items and
        // selections through view state.
        if (!IsPostBack)
        {
            // Passes the page's file name with and without extension, plus the session user id.
            // The three rights labels go by ref.
            IsAuthenticatedUser(Path.GetFileName(HttpContext.Current.Request.Url.AbsolutePath), Path.GetFileNameWithoutExtension(HttpContext.Current.Request.Url.AbsolutePath), Convert.ToString(Session["UserId"]), ref lblAddRight, ref lblEditRight, ref lblDelRight);
            // ORDER BY 2 sorts the groups by Group_Name.
            FunctionClassObj.BindListBox(ref Group_Id, "SELECT Group_Id,Group_Name FROM AgentGroup_Master ORDER BY 2");
        }
    }

    //Save
    protected void imgBtnSave_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            // An invalid date writes nothing; the else branch shows an error and puts focus back
            // on the date box.
            if (FunctionClassObj.IsDate(Attendance_Date.Text))
            {
                // The same converted date string is used in the existence check, the update and
                // the insert, so all three match the same day.
                String strAttendanceDate = FunctionClassObj.DateToMDY(Attendance_Date.Text);
                // Each grid row holds its label, dropdown and note box inside cell 1.
                for (int iLoopCount = 0; iLoopCount < gvAttendanceEntry.Rows.Count; iLoopCount++)
                {
                    Label lblAgentName = (Label)gvAttendanceEntry.Rows[iLoopCount].Cells[1].FindControl("Label1");
                    DropDownList cmbAttendanceType = (DropDownList)gvAttendanceEntry.Rows[iLoopCount].Cells[1].FindControl("Attendance_Type");
                    TextBox txtNote = (TextBox)gvAttendanceEntry.Rows[iLoopCount].Cells[1].FindControl("Note");
                    // Rows that lack the agent label or the type dropdown are skipped.
                    if ((lblAgentName != null) && (cmbAttendanceType != null))
                    {
                        // Index 0 counts as no choice, so those agents are not written.
                        if (cmbAttendanceType.SelectedIndex > 0)
                        {
                            // The count of saved records for this agent and date decides between
                            // update and insert. Single quotes in the agent name are doubled,
                            // while single quotes in the note are removed.
                            if (FunctionClassObj.ExecuteScalar("SELECT Count(Attendance_Id) FROM Attendance_Register WHERE Agent_Name = \'" + lblAgentName.Text.Replace("\'", "\'\'") + "\' AND Attendance_Date = \'" + strAttendanceDate + "\'") > 0)
                            {
                                // An existing record is overwritten only when the date text equals
                                // today's date in dd/MM/yyyy form, or when lblEditRight holds
                                // "True". Otherwise the record stays as it was, and the success
                                // message below still appears.
                                if ((Attendance_Date.Text == System.DateTime.Today.ToString("dd/MM/yyyy")) || (lblEditRight.Text == "True"))
                                {
                                    FunctionClassObj.ExecuteScalar("UPDATE Attendance_Register SET Attendance_Type = " + Convert.ToInt32(cmbAttendanceType.SelectedValue) + ",[Note] = \'" + txtNote.Text.Replace("\'", "") + "\' WHERE Agent_Name = \'" + lblAgentName.Text.Replace("\'", "\'\'") + "\' AND Attendance_Date = \'" + strAttendanceDate + "\'");
                                }
                            }
                            else
                            {
                                // A new record is inserted whatever the edit right is.
                                FunctionClassObj.ExecuteScalar("INSERT INTO Attendance_Register(Attendance_Date,Agent_Name,Attendance_Type,[Note]) Values(\'" + strAttendanceDate + "\',\'" + lblAgentName.Text.Replace("\'", "\'\'") + "\'," + Convert.ToInt32(cmbAttendanceType.SelectedValue) + ",\'" + txtNote.Text.Replace("\'", "") + "\')");
                            }
                        }
                    }
                }

                Master.DisplayMessage("Attendance updated successfully.");
                // Reloads the grid so it shows the stored types instead of the suggested ones.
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
            // Any exception during the save loop ends up here and is shown with an "Error : "
            // prefix.
            Master.DisplayError("Error : " + ex.Message);
        }
    }

    //Cancel
    protected void imgBtnCancel_Click(object sender, ImageClickEventArgs e)
    {
        
    }


    //Query
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        GetAttendance();
    }

    //Attendance
    public void GetAttendance()
    {
        try
        {
            // Builds an OR list of the selected group ids and skips the "--Select--" item. For
            // example, selecting groups 3 and 7 gives " AND ( Admin_Agent_Master.Group_Id = 3 OR
            // Admin_Agent_Master.Group_Id = 7 )". A non-numeric value makes Convert.ToInt32 throw,
            // which the catch shows.
            String strGroupWhere = "";
            foreach (ListItem li in Group_Id.Items)
            {
                if ((li.Selected) && (li.Value != "--Select--"))
                {
                    if (!String.IsNullOrEmpty(strGroupWhere))
                    {
                        strGroupWhere = strGroupWhere + " OR Admin_Agent_Master.Group_Id = " + Convert.ToInt32(li.Value);
                    }
                    else
                    {
                        strGroupWhere = " Admin_Agent_Master.Group_Id = " + Convert.ToInt32(li.Value);
                    }
                }
            }
            if (!String.IsNullOrEmpty(strGroupWhere))
            {
                strGroupWhere = " AND (" + strGroupWhere + " )";
            }

            // The -1 start value is always replaced. User "1" with at least one group selected
            // gets no team-leader filter. Every other case, including user "1" with no group
            // selected, sees only agents whose Team_Leader_Id equals the session user id.
            String strTeamLeaderWhere = " AND Team_Leader_Id = -1";
            if ((this.Session["UserId"].ToString() == "1") && (!String.IsNullOrEmpty(strGroupWhere)))
            {
                strTeamLeaderWhere = " ";
            }
            else
            {
                strTeamLeaderWhere = " AND Team_Leader_Id = " + this.Session["UserId"].ToString();
            }

            // With an invalid date, dtTemp is not refilled, so the code below works on whatever it
            // already holds.
            if (FunctionClassObj.IsDate(Attendance_Date.Text))
            {
                // The CTE part returns agents with a saved record for the date, with Status 0. The
                // UNION part adds every other filtered agent with Attendance_Id and
                // Attendance_Type set to 0 and Status 1. LoginHrs is the login time in minutes
                // since midnight (09:30 gives 570), or 0 when there is no login. Duration is
                // logout minus login as hh:mm:ss.
                dtTemp = FunctionClassObj.GetData("WITH CTE  AS  (   SELECT Emp_Code,Attendance_Id,Attendance_Register.Agent_Name Agent_Name,Group_Name,Attendance_Type,Attendance_Register.Note,"
                    + "  CONVERT(Varchar(10),LogIn_Date,103) + ' ' + CONVERT(Varchar(10),LogIn_Date,108) LogIn_Date,"
                    + "   CONVERT(Varchar(10),LogOut_Date,103) + ' ' + CONVERT(Varchar(10),LogOut_Date,108) LogOut_Date,"
                    + "  CONVERT(char(10),DateAdd(ss,DateDiff(ss,Login_Date,Logout_Date),'00:00:00'),108) Duration,0 LoginHrs,0 Status FROM Attendance_Register  "
                    + "  JOIN Attendance_LogIn_LogOut ON Attendance_LogIn_LogOut.Agent_Name = Attendance_Register.Agent_Name  "
                    + "  JOIN Admin_Agent_Master ON Admin_Agent_Master.Agent_Name = Attendance_Register.Agent_Name  "
                    + "  LEFT JOIN AgentGroup_Master ON AgentGroup_Master.Group_Id = Admin_Agent_Master.Group_Id  "
                    + "  WHERE Attendance_Date = \'" + FunctionClassObj.DateToMDY(Attendance_Date.Text.Replace("\'", "")) + "\' AND CONVERT(Varchar(10),Attendace_Date,101) = \'" + FunctionClassObj.DateToMDY(Attendance_Date.Text.Replace("\'", "")) + "\'" + strTeamLeaderWhere + strGroupWhere + " "
                    + "  )  " 
                    + "  SELECT * FROM CTE  " 
                    + "  UNION  " 
                    + "  SELECT Emp_Code,0 Attendance_Id,Admin_Agent_Master.Agent_Name Agent_Name,Group_Name,0 Attendance_Type,Note,"
                    + "  CONVERT(Varchar(10),LogIn_Date,103) + ' ' + CONVERT(Varchar(10),LogIn_Date,108) LogIn_Date,"
                    + "  CONVERT(Varchar(10),LogOut_Date,103) + ' ' + CONVERT(Varchar(10),LogOut_Date,108) LogOut_Date,"
                    + "  ISNULL(CONVERT(char(10),DateAdd(ss,DateDiff(ss,Login_Date,Logout_Date),'00:00:00'),108),'00:00:00') Duration,ISNULL(((DATEPART(HH,LogIn_Date) * 60) + DATEPART(MI,LogIn_Date)),0) LoginHrs,1 Status FROM Admin_Agent_Master  "
                    + "  LEFT JOIN Attendance_LogIn_LogOut ON Attendance_LogIn_LogOut.Agent_Name = Admin_Agent_Master.Agent_Name AND CONVERT(Varchar(10),Attendace_Date,101) = \'" + FunctionClassObj.DateToMDY(Attendance_Date.Text.Replace("\'", "")) + "\' "
                    + "  LEFT JOIN AgentGroup_Master ON AgentGroup_Master.Group_Id = Admin_Agent_Master.Group_Id  "
                    + "  WHERE Admin_Agent_Master.Agent_Name NOT IN (SELECT Agent_Name FROM CTE) " + strTeamLeaderWhere + strGroupWhere + " "
                    + "  ORDER BY Group_Name,Agent_Name");
            }
            
            // Shift start and end are turned into minutes since midnight, so they compare directly
            // with LoginHrs. Half_Day_Duration is added to From_Hrs as if it were in minutes too.
            DataTable dtAttendaceShift = FunctionClassObj.GetData("SELECT ((DATEPART(HH,From_Hrs) * 60) + DATEPART(MI,From_Hrs)) From_Hrs,((DATEPART(HH,To_Hrs) * 60) + DATEPART(MI,To_Hrs)) To_Hrs,Half_Day_Duration FROM Attendance_Shift_Master ORDER BY ((DATEPART(HH,From_Hrs) * 60) + DATEPART(MI,From_Hrs))");
            // The later "> 0" checks skip any of these three kinds whose id is 0 or less.
            int iPresent = FunctionClassObj.ExecuteScalar("SELECT Attendance_Type_Id FROM Attendance_Type_Master WHERE IsPresent = 1");
            int iAbsent = FunctionClassObj.ExecuteScalar("SELECT Attendance_Type_Id FROM Attendance_Type_Master WHERE IsAbsent = 1");
            int iHalfDay = FunctionClassObj.ExecuteScalar("SELECT Attendance_Type_Id FROM Attendance_Type_Master WHERE IsHalfDay = 1");
            for (int iLoopCount = 0; iLoopCount < dtTemp.Rows.Count; iLoopCount++)
            {
                // Only Status 1 rows, meaning agents without a saved record, get a suggested type;
                // saved rows keep their stored type.
                if (dtTemp.Rows[iLoopCount]["Status"].ToString() == "1")
                {
                    int iLoginTime = FunctionClassObj.StringToInt(dtTemp.Rows[iLoopCount]["LoginHrs"].ToString());
                    Boolean sFound = false;
                    // LoginHrs 0 means no login, but a login at exactly 00:00 also gives 0 and is
                    // treated the same way.
                    if (iLoginTime == 0)
                    {
                        if (iAbsent > 0)
                        {
                            dtTemp.Rows[iLoopCount]["Attendance_Type"] = iAbsent;
                            dtTemp.AcceptChanges();
                            sFound = true;
                        }
                    }
                    else
                    {
                        if (iHalfDay > 0)
                        {
                            // Each shift is tested, and any match marks a half day. In a day shift
                            // such as From 540, To 1080 and Half 120, a login at 690 is above 660
                            // and inside the shift, so it counts as a half day; a login at 600
                            // does not.
                            for (int iTempLoopCount = 0; iTempLoopCount < dtAttendaceShift.Rows.Count; iTempLoopCount++)
                            {
                                if ((FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["From_Hrs"].ToString()) < FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["To_Hrs"].ToString())) && (iLoginTime > FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["From_Hrs"].ToString())) && (iLoginTime < FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["To_Hrs"].ToString())) && (iLoginTime > (FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["From_Hrs"].ToString()) + FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["Half_Day_Duration"].ToString()))))
                                {
                                    dtTemp.Rows[iLoopCount]["Attendance_Type"] = iHalfDay;
                                    dtTemp.AcceptChanges();
                                    sFound = true;
                                }
                                else if ((FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["From_Hrs"].ToString()) > FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["To_Hrs"].ToString())) && (iLoginTime > FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["From_Hrs"].ToString())) && (iLoginTime > (FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["From_Hrs"].ToString()) + FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["Half_Day_Duration"].ToString()))))
                                {
                                    dtTemp.Rows[iLoopCount]["Attendance_Type"] = iHalfDay;
                                    dtTemp.AcceptChanges();
                                    sFound = true;
                                }
                                else if ((FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["From_Hrs"].ToString()) > FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["To_Hrs"].ToString())) && (iLoginTime < FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["To_Hrs"].ToString())) && ((iLoginTime + 1440) > (FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["From_Hrs"].ToString()) + FunctionClassObj.StringToInt(dtAttendaceShift.Rows[iTempLoopCount]["Half_Day_Duration"].ToString()))))
                                {
                                    dtTemp.Rows[iLoopCount]["Attendance_Type"] = iHalfDay;
                                    dtTemp.AcceptChanges();
                                    sFound = true;
                                }
                            }
                        }
                    }
                    // Present is the fallback when no half day matched. It is also used for a
                    // missing login when no absent type is set up.
                    if (!sFound)
                    {
                        if (iPresent > 0)
                        {
                            dtTemp.Rows[iLoopCount]["Attendance_Type"] = iPresent;
                            dtTemp.AcceptChanges();
                            sFound = true;
                        }
                    }
                }
            }

            // An empty result gets one placeholder row so the grid still renders. Its first five
            // columns follow the select order: Emp_Code, Attendance_Id, Agent_Name, Group_Name and
            // Attendance_Type.
            if (dtTemp.Rows.Count == 0)
            {
                DataRow drNewRow = dtTemp.NewRow(); 
                drNewRow[0] = ""; 
                drNewRow[1] = "0"; 
                drNewRow[2] = "";
                drNewRow[3] = "";
                drNewRow[4] = "0";
                dtTemp.Rows.Add(drNewRow);

                Master.DisplayError("0 record(s) found");
            }
            gvAttendanceEntry.DataSource = dtTemp;
            gvAttendanceEntry.DataBind();
        }
        catch (Exception ex)
        {
            // The message is shown without the "Error : " prefix that Save uses.
            Master.DisplayError(ex.Message);
        }
    }

    //Grid Data Bound
    protected void gvAttendanceEntry_DataBound(object sender, EventArgs e)
    {
       
    }

    //Attendance Type All Selected Index Changed
    protected void Attendance_Type_All_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The header dropdown copies its selected index, not its value, to each row's dropdown.
        // This works only while every list has the same items in the same order.
        DropDownList cmbSender = (DropDownList)sender;
        if(cmbSender != null)
        {
            for (int iLoopCount = 0; iLoopCount < gvAttendanceEntry.Rows.Count; iLoopCount++)
            {
                DropDownList cmbAttendanceType = (DropDownList)gvAttendanceEntry.Rows[iLoopCount].Cells[1].FindControl("Attendance_Type");
                if(cmbAttendanceType != null)
                {
                    cmbAttendanceType.SelectedIndex = cmbSender.SelectedIndex;
                }
            }
        }
    }
}
