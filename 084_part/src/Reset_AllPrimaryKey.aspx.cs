/*
 * Lets an admin add missing primary keys across the application's database tables from a
 * confirmation page. On first load Page_Load sends requests with no session UserId to the login
 * page and opens the modal popup only when the session user name, lowercased, is admin; anyone
 * else gets a message instead. btnConfirmOk_Click checks the typed password against the admin
 * user's stored hash or the master password, then goes through a fixed list of tables plus four
 * per-process tables for each pid in Process. Every table that exists and has no primary key gets
 * one on existing columns, or for some tables a new identity column that is also the key. Each
 * table has its own try block, so failures collect as lines in ErrorMessage while the run
 * continues, and all database work goes through the page's FunciotnClass instance.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ResetAllPrimaryKey : System.Web.UI.Page
{
    /// <summary>
    /// Every password lookup, table test and key change below goes through this one helper. ASP.NET
    /// builds a new page object for each request, so each request also gets its own helper
    /// instance.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    DataTable dtTemp = new DataTable();

    /// <summary>
    /// Runs on every request before any button click handler. Clearing the label here is what lets
    /// btnConfirmOk_Click start from an empty ErrorMessage and append to it. The session and admin
    /// checks run only on the first request, not on postbacks, so the click handlers do not repeat
    /// them.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
            {
                // Hidden at the start of each request; the catch blocks, DisplayMessage and the
                // end of the key repair are the places that show it again.
                ShowError.Visible = false;
                ErrorMessage.Text = string.Empty;
                if (!IsPostBack)
                {
                    // A missing UserId means nobody is signed in. With preserveForm set to false,
                    // Server.Transfer hands the request to the login page without carrying over
                    // this request's form and query string values.
                    if (Session["UserId"] == null)
                    {
                        Server.Transfer("~/Login.aspx", false);
                    }

                    // Convert.ToString turns a missing UserName into an empty string instead of
                    // null, so ToLower cannot throw here. Because of the lowercase compare, Admin
                    // and ADMIN pass just as admin does.
                    if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
                    {
                        // For the admin user the modal popup is shown; nothing in the database
                        // changes on this load.
                        Modalpopupextender2.Show();
                    }
                    else
                    {
                        // Other users see the text in the same label used for errors, and the
                        // popup stays closed.
                        DisplayMessage("Only Admin can update software.");
                    }

                }
            }
        catch (Exception ex)
            {
                // An exception during load is shown on the page with an Error prefix and does not
                // surface as an error page.
                ShowError.Visible = true;
                ErrorMessage.Text = "Error : " + ex.Message;
            }
       
    }
    /// <summary>
    /// Cancel leaves without touching the database. Response.Redirect sends the browser to the
    /// admin home page and ends this request.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }

    /// <summary>
    /// Carries out the whole key repair once the password is accepted. Each table gets the same
    /// guard: skip it if IsTableExist returns false or IsPrimaryKeyExists returns true, otherwise
    /// call AddPrimaryKey with the column text. Tables are handled one after another in the order
    /// written, each in its own try, so one failure adds a line to ErrorMessage and the next table
    /// still runs. A second run only acts where IsPrimaryKeyExists still returns false.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // There are two ways to pass. Either the hash of the trimmed input equals User_Pwd of
            // the row whose User_Name is admin, or the trimmed input with every single quote
            // removed equals MasterPassword(). The || short-circuits, so MasterPassword is called
            // only when the hash test fails. For example, typing " x'y " hashes x'y for the first
            // test but compares xy for the second. == is an ordinal compare, so letter case in the
            // stored hash matters; CompareTo is culture-sensitive and returns 0 on a match.
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'") || Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
            {
                // The pid list is read before Process is changed and outside any per-table try. If
                // this query throws, the outer catch replaces the label with that error and no
                // table is touched. ORDER BY only fixes the order in which the loop visits the
                // per-process tables.
                DataTable dtPid = FunctionClassObj.GetData("SELECT pid FROM Process ORDER BY Pid");

                try
                {
                    // Process comes first and is keyed on PId. The pid values read above also make
                    // up the names of the per-process tables handled in the loop.
                    if (FunctionClassObj.IsTableExist("Process") && !FunctionClassObj.IsPrimaryKeyExists("Process"))
                    {
                        // If the database refuses the key, for instance because PId holds repeated
                        // or null values, the exception goes to the catch below and
                        // Campaign_Master is still tried.
                        FunctionClassObj.AddPrimaryKey("Process", "PId");
                    }
                }
                catch (Exception ex)
                {
                    // Each catch appends the exception text and a newline instead of replacing it.
                    // Messages from several failed tables therefore pile up in the label in the
                    // order they occurred.
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Campaign_Master is keyed on Campaign_Id, behind the same
                    // exists-and-has-no-key guard.
                    if (FunctionClassObj.IsTableExist("Campaign_Master") && !FunctionClassObj.IsPrimaryKeyExists("Campaign_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Campaign_Master", "Campaign_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }

                // For each pid, four table names are built by concatenation. With pid 7 they are
                // Process_7_Master keyed on Master_Id, Process_7_Log keyed on Log_Id,
                // Campaign_7_Mapping keyed on SrNo and Process_7_Attachement keyed on
                // Attachement_Id. An empty Process table means zero passes and no per-process
                // work.
                for (int record = 0; record < dtPid.Rows.Count; record++)
                {
                    /// <summary>
                    /// All four checks for one pid share this try. An exception in one of them
                    /// skips the rest for that pid, but the loop still moves on to the next row.
                    /// </summary>
                    try
                    {
                        // The pid cell is turned into text each time a name is built. A DBNull pid
                        // gives an empty string and a name such as Process__Master, which is then
                        // passed to IsTableExist like any other.
                        if (FunctionClassObj.IsTableExist("Process_" + dtPid.Rows[record]["pid"].ToString() + "_Master") && !FunctionClassObj.IsPrimaryKeyExists("Process_" + dtPid.Rows[record]["pid"].ToString() + "_Master"))
                        {
                            FunctionClassObj.AddPrimaryKey("Process_" + dtPid.Rows[record]["pid"].ToString() + "_Master", "Master_Id");
                        }
                        // This is the log table for the same pid, keyed on Log_Id. It is reached
                        // only if the Master step above did not throw.
                        if (FunctionClassObj.IsTableExist("Process_" + dtPid.Rows[record]["pid"].ToString() + "_Log") && !FunctionClassObj.IsPrimaryKeyExists("Process_" + dtPid.Rows[record]["pid"].ToString() + "_Log"))
                        {
                            FunctionClassObj.AddPrimaryKey("Process_" + dtPid.Rows[record]["pid"].ToString() + "_Log", "Log_Id");
                        }
                        // The prefix here is Campaign_ and not Process_, while the pid in the
                        // middle stays the same. The key column is SrNo.
                        if (FunctionClassObj.IsTableExist("Campaign_" + dtPid.Rows[record]["pid"].ToString() + "_Mapping") && !FunctionClassObj.IsPrimaryKeyExists("Campaign_" + dtPid.Rows[record]["pid"].ToString() + "_Mapping"))
                        {
                            FunctionClassObj.AddPrimaryKey("Campaign_" + dtPid.Rows[record]["pid"].ToString() + "_Mapping", "SrNo");
                        }
                        // The spelling Attachement has to stay exactly as written, because the
                        // same string is both the table name checked and the key column passed to
                        // AddPrimaryKey.
                        if (FunctionClassObj.IsTableExist("Process_" + dtPid.Rows[record]["pid"].ToString() + "_Attachement") && !FunctionClassObj.IsPrimaryKeyExists("Process_" + dtPid.Rows[record]["pid"].ToString() + "_Attachement"))
                        {
                            FunctionClassObj.AddPrimaryKey("Process_" + dtPid.Rows[record]["pid"].ToString() + "_Attachement", "Attachement_Id");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure here records one message for the current pid. The loop then
                        // continues with the next row of dtPid.
                        ErrorMessage.Text += ex.Message + Environment.NewLine;
                    }
                }

                try
                {
                    // Process_Master is given both pid and Field_Name in one string. If the key
                    // covers both columns, rows (7, Name) and (7, Phone) can coexist, but two (7,
                    // Name) rows would make the key fail and land in the catch.
                    if (FunctionClassObj.IsTableExist("Process_Master") && !FunctionClassObj.IsPrimaryKeyExists("Process_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Process_Master", "pid,Field_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }

                try
                {
                    // Process_Log is given the same two-column key text as Process_Master.
                    if (FunctionClassObj.IsTableExist("Process_Log") && !FunctionClassObj.IsPrimaryKeyExists("Process_Log"))
                    {
                        FunctionClassObj.AddPrimaryKey("Process_Log", "pid,Field_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // ACD_Master is keyed on ACD_Id, with no fallback column.
                    if (FunctionClassObj.IsTableExist("ACD_Master") && !FunctionClassObj.IsPrimaryKeyExists("ACD_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("ACD_Master", "ACD_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Tables with no fixed key column use a second pattern. If auto_e_no exists,
                    // it becomes the key; otherwise AddColumn adds it with Int IDENTITY(1,1)
                    // Primary Key. In SQL Server that definition fills existing rows with numbers
                    // starting at 1 in steps of 1 and puts the key on the new column in the same
                    // statement. A table with 3 rows thus gets the values 1 to 3, and the next
                    // insert gets 4.
                    if (FunctionClassObj.IsTableExist("AMS_Log") && !FunctionClassObj.IsPrimaryKeyExists("AMS_Log"))
                    {
                        // An existing auto_e_no is only made the key. Adding the column again
                        // would fail, since a table cannot have two columns with the same name.
                        if (FunctionClassObj.IsColumnExist("AMS_Log", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("AMS_Log", "auto_e_no");
                        }
                        else
                        {
                            // No AddPrimaryKey call follows here because the column definition
                            // already includes Primary Key.
                            FunctionClassObj.AddColumn("AMS_Log", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // This repeats the AMS_Log check above. If that block added the key,
                    // IsPrimaryKeyExists now returns true and nothing runs here.
                    if (FunctionClassObj.IsTableExist("AMS_Log") && !FunctionClassObj.IsPrimaryKeyExists("AMS_Log"))
                    {
                        if (FunctionClassObj.IsColumnExist("AMS_Log", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("AMS_Log", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("AMS_Log", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // CDR follows the auto_e_no pattern. If the existing auto_e_no holds repeated
                    // or null values, AddPrimaryKey can fail, and the catch records it without
                    // adding a new column.
                    if (FunctionClassObj.IsTableExist("CDR") && !FunctionClassObj.IsPrimaryKeyExists("CDR"))
                    {
                        if (FunctionClassObj.IsColumnExist("CDR", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("CDR", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("CDR", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // User_Master is the table the password check reads. Here it is keyed on
                    // User_Id.
                    if (FunctionClassObj.IsTableExist("User_Master") && !FunctionClassObj.IsPrimaryKeyExists("User_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("User_Master", "User_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // User_Favorite_Menu is keyed on Fav_Id.
                    if (FunctionClassObj.IsTableExist("User_Favorite_Menu") && !FunctionClassObj.IsPrimaryKeyExists("User_Favorite_Menu"))
                    {
                        FunctionClassObj.AddPrimaryKey("User_Favorite_Menu", "Fav_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // User_Log uses the auto_e_no reuse-or-add pattern.
                    if (FunctionClassObj.IsTableExist("User_Log") && !FunctionClassObj.IsPrimaryKeyExists("User_Log"))
                    {
                        if (FunctionClassObj.IsColumnExist("User_Log", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("User_Log", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("User_Log", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // The table name User_Mastre_Group_Rights is passed exactly as written. If
                    // IsTableExist finds no table by this name, the guard skips the block without
                    // any error.
                    if (FunctionClassObj.IsTableExist("User_Mastre_Group_Rights") && !FunctionClassObj.IsPrimaryKeyExists("User_Mastre_Group_Rights"))
                    {
                        FunctionClassObj.AddPrimaryKey("User_Mastre_Group_Rights","Group_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }


                try
                {
                    // Group_Id and Form_Id go in one key string. If both form the key, group 2 may
                    // have rows for forms 5 and 6, but not two rows for form 5.
                    if (FunctionClassObj.IsTableExist("User_Rights_Group_Rights") && !FunctionClassObj.IsPrimaryKeyExists("User_Rights_Group_Rights"))
                    {
                        FunctionClassObj.AddPrimaryKey("User_Rights_Group_Rights", "Group_Id,Form_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                
                try
                {
                    // Branch_User uses the auto_e_no pattern, so it is given a key column even
                    // when it has no id column of its own.
                    if (FunctionClassObj.IsTableExist("Branch_User") && !FunctionClassObj.IsPrimaryKeyExists("Branch_User"))
                    {
                        if (FunctionClassObj.IsColumnExist("Branch_User", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Branch_User", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Branch_User", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Custom_Report_User is given Report_Id and User_Id together, one row per
                    // report and user pair.
                    if (FunctionClassObj.IsTableExist("Custom_Report_User") && !FunctionClassObj.IsPrimaryKeyExists("Custom_Report_User"))
                    {
                        FunctionClassObj.AddPrimaryKey("Custom_Report_User", "Report_Id,User_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Dashboard_User is given Dashboard_Id and User_Id together.
                    if (FunctionClassObj.IsTableExist("Dashboard_User") && !FunctionClassObj.IsPrimaryKeyExists("Dashboard_User"))
                    {
                        FunctionClassObj.AddPrimaryKey("Dashboard_User", "Dashboard_Id,User_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // This runs the Dashboard_User check a second time with the same columns.
                    // AddPrimaryKey is called only if IsPrimaryKeyExists still returns false.
                    if (FunctionClassObj.IsTableExist("Dashboard_User") && !FunctionClassObj.IsPrimaryKeyExists("Dashboard_User"))
                    {
                        FunctionClassObj.AddPrimaryKey("Dashboard_User", "Dashboard_Id,User_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Here the column is Ad_Id instead of auto_e_no, but the branch works the same
                    // way: an existing column becomes the key, and otherwise it is added as an
                    // identity key.
                    if (FunctionClassObj.IsTableExist("Address_Book_Master") && !FunctionClassObj.IsPrimaryKeyExists("Address_Book_Master"))
                    {
                        if (FunctionClassObj.IsColumnExist("Address_Book_Master", "Ad_Id"))
                        {
                            FunctionClassObj.AddPrimaryKey("Address_Book_Master", "Ad_Id");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Address_Book_Master", "Ad_Id", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Address_Book_Detail uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Address_Book_Detail") && !FunctionClassObj.IsPrimaryKeyExists("Address_Book_Detail"))
                    {
                        if (FunctionClassObj.IsColumnExist("Address_Book_Detail", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Address_Book_Detail", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Address_Book_Detail", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Admin_Agent_Campaign uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Admin_Agent_Campaign") && !FunctionClassObj.IsPrimaryKeyExists("Admin_Agent_Campaign"))
                    {
                        if (FunctionClassObj.IsColumnExist("Admin_Agent_Campaign", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Admin_Agent_Campaign", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Admin_Agent_Campaign", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // The key here is Agent_Name. In SQL Server key columns cannot hold nulls or
                    // repeats, so any such rows make the call throw, and the message is collected
                    // below.
                    if (FunctionClassObj.IsTableExist("Admin_Agent_Master") && !FunctionClassObj.IsPrimaryKeyExists("Admin_Agent_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Admin_Agent_Master", "Agent_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }

                try
                {
                    // Admin_Extention_Master is keyed on Extention_No, spelled as written.
                    if (FunctionClassObj.IsTableExist("Admin_Extention_Master") && !FunctionClassObj.IsPrimaryKeyExists("Admin_Extention_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Admin_Extention_Master", "Extention_No");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Agent_Break_Master is keyed on Break_Id.
                    if (FunctionClassObj.IsTableExist("Agent_Break_Master") && !FunctionClassObj.IsPrimaryKeyExists("Agent_Break_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Agent_Break_Master", "Break_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // AgentGroup_Master is keyed on Group_Id.
                    if (FunctionClassObj.IsTableExist("AgentGroup_Master") && !FunctionClassObj.IsPrimaryKeyExists("AgentGroup_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("AgentGroup_Master", "Group_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // AMS_State_Master is keyed on Display_Name. Each display name can then appear
                    // only once in the table.
                    if (FunctionClassObj.IsTableExist("AMS_State_Master") && !FunctionClassObj.IsPrimaryKeyExists("AMS_State_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("AMS_State_Master", "Display_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Attendance_Register is keyed on Attendance_Id.
                    if (FunctionClassObj.IsTableExist("Attendance_Register") && !FunctionClassObj.IsPrimaryKeyExists("Attendance_Register"))
                    {
                        FunctionClassObj.AddPrimaryKey("Attendance_Register", "Attendance_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Attendance_Shift_Master is keyed on Shift_Id.
                    if (FunctionClassObj.IsTableExist("Attendance_Shift_Master") && !FunctionClassObj.IsPrimaryKeyExists("Attendance_Shift_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Attendance_Shift_Master", "Shift_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Attendance_Type_Master is also given Shift_Id as its key column. If that
                    // column does not exist there, AddPrimaryKey's exception goes to the catch.
                    if (FunctionClassObj.IsTableExist("Attendance_Type_Master") && !FunctionClassObj.IsPrimaryKeyExists("Attendance_Type_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Attendance_Type_Master", "Shift_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Branch_Master is keyed on Branch_Id.
                    if (FunctionClassObj.IsTableExist("Branch_Master") && !FunctionClassObj.IsPrimaryKeyExists("Branch_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Branch_Master", "Branch_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Agent_Campaign_Skill_Level uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Agent_Campaign_Skill_Level") && !FunctionClassObj.IsPrimaryKeyExists("Agent_Campaign_Skill_Level"))
                    {
                        if (FunctionClassObj.IsColumnExist("Agent_Campaign_Skill_Level", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Agent_Campaign_Skill_Level", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Agent_Campaign_Skill_Level", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Agent_Target_Master uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Agent_Target_Master") && !FunctionClassObj.IsPrimaryKeyExists("Agent_Target_Master"))
                    {
                        if (FunctionClassObj.IsColumnExist("Agent_Target_Master", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Agent_Target_Master", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Agent_Target_Master", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // CallStatus uses the auto_e_no pattern. The same name appears in lowercase as
                    // a key column of Campaign_Disposition further down.
                    if (FunctionClassObj.IsTableExist("CallStatus") && !FunctionClassObj.IsPrimaryKeyExists("CallStatus"))
                    {
                        if (FunctionClassObj.IsColumnExist("CallStatus", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("CallStatus", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("CallStatus", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Conference_Call uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Conference_Call") && !FunctionClassObj.IsPrimaryKeyExists("Conference_Call"))
                    {
                        if (FunctionClassObj.IsColumnExist("Conference_Call", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Conference_Call", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Conference_Call", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Custom_Report_Details uses the auto_e_no pattern, while Custom_Report_Master
                    // further down has a named Report_Id key.
                    if (FunctionClassObj.IsTableExist("Custom_Report_Details") && !FunctionClassObj.IsPrimaryKeyExists("Custom_Report_Details"))
                    {
                        if (FunctionClassObj.IsColumnExist("Custom_Report_Details", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Custom_Report_Details", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Custom_Report_Details", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Custom_report_SearchFields is written with a lowercase r. The string goes to
                    // IsTableExist as it stands.
                    if (FunctionClassObj.IsTableExist("Custom_report_SearchFields") && !FunctionClassObj.IsPrimaryKeyExists("Custom_report_SearchFields"))
                    {
                        if (FunctionClassObj.IsColumnExist("Custom_report_SearchFields", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Custom_report_SearchFields", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Custom_report_SearchFields", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Custom_Report_Tables uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Custom_Report_Tables") && !FunctionClassObj.IsPrimaryKeyExists("Custom_Report_Tables"))
                    {
                        if (FunctionClassObj.IsColumnExist("Custom_Report_Tables", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Custom_Report_Tables", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Custom_Report_Tables", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Entry_Details uses the auto_e_no pattern. Entry_Master further down is keyed
                    // on Entry_Id.
                    if (FunctionClassObj.IsTableExist("Entry_Details") && !FunctionClassObj.IsPrimaryKeyExists("Entry_Details"))
                    {
                        if (FunctionClassObj.IsColumnExist("Entry_Details", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Entry_Details", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Entry_Details", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                
                try
                {
                    // Error_Log uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Error_Log") && !FunctionClassObj.IsPrimaryKeyExists("Error_Log"))
                    {
                        if (FunctionClassObj.IsColumnExist("Error_Log", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Error_Log", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Error_Log", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // External_Link uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("External_Link") && !FunctionClassObj.IsPrimaryKeyExists("External_Link"))
                    {
                        if (FunctionClassObj.IsColumnExist("External_Link", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("External_Link", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("External_Link", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // The table here is named GroupName, and it uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("GroupName") && !FunctionClassObj.IsPrimaryKeyExists("GroupName"))
                    {
                        if (FunctionClassObj.IsColumnExist("GroupName", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("GroupName", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("GroupName", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // PRI_Log uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("PRI_Log") && !FunctionClassObj.IsPrimaryKeyExists("PRI_Log"))
                    {
                        if (FunctionClassObj.IsColumnExist("PRI_Log", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("PRI_Log", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("PRI_Log", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Process_HangupCause uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Process_HangupCause") && !FunctionClassObj.IsPrimaryKeyExists("Process_HangupCause"))
                    {
                        if (FunctionClassObj.IsColumnExist("Process_HangupCause", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Process_HangupCause", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Process_HangupCause", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Ticket_Escalation_Matrix uses the auto_e_no pattern.
                    // TMS_Queue_Escalation_Matrix further down uses a named column.
                    if (FunctionClassObj.IsTableExist("TMS_Ticket_Escalation_Matrix") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Ticket_Escalation_Matrix"))
                    {
                        if (FunctionClassObj.IsColumnExist("TMS_Ticket_Escalation_Matrix", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("TMS_Ticket_Escalation_Matrix", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("TMS_Ticket_Escalation_Matrix", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Category_Master uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("TMS_Category_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Category_Master"))
                    {
                        if (FunctionClassObj.IsColumnExist("TMS_Category_Master", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("TMS_Category_Master", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("TMS_Category_Master", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Ticket_Status_Master uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Ticket_Status_Master") && !FunctionClassObj.IsPrimaryKeyExists("Ticket_Status_Master"))
                    {
                        if (FunctionClassObj.IsColumnExist("Ticket_Status_Master", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Ticket_Status_Master", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Ticket_Status_Master", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Same reuse-or-add pattern, but the column is SrNo. A new SrNo would be
                    // numbered from 1 like auto_e_no.
                    if (FunctionClassObj.IsTableExist("Ticket_Email_Inbox") && !FunctionClassObj.IsPrimaryKeyExists("Ticket_Email_Inbox"))
                    {
                        if (FunctionClassObj.IsColumnExist("Ticket_Email_Inbox", "SrNo"))
                        {
                            FunctionClassObj.AddPrimaryKey("Ticket_Email_Inbox", "SrNo");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Ticket_Email_Inbox", "SrNo", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Sub_Master_Details uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Sub_Master_Details") && !FunctionClassObj.IsPrimaryKeyExists("Sub_Master_Details"))
                    {
                        if (FunctionClassObj.IsColumnExist("Sub_Master_Details", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Sub_Master_Details", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Sub_Master_Details", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                
                try
                {
                    // The column here is Sub_Disposition_Id. It becomes the key if present and is
                    // otherwise added as an identity key.
                    if (FunctionClassObj.IsTableExist("Sub_Disposition_Master") && !FunctionClassObj.IsPrimaryKeyExists("Sub_Disposition_Master"))
                    {
                        if (FunctionClassObj.IsColumnExist("Sub_Disposition_Master", "Sub_Disposition_Id"))
                        {
                            FunctionClassObj.AddPrimaryKey("Sub_Disposition_Master", "Sub_Disposition_Id");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Sub_Disposition_Master", "Sub_Disposition_Id", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Scheduled_Report_Parameters uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Scheduled_Report_Parameters") && !FunctionClassObj.IsPrimaryKeyExists("Scheduled_Report_Parameters"))
                    {
                        if (FunctionClassObj.IsColumnExist("Scheduled_Report_Parameters", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Scheduled_Report_Parameters", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Scheduled_Report_Parameters", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Scheduled_Report_Email_Status uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Scheduled_Report_Email_Status") && !FunctionClassObj.IsPrimaryKeyExists("Scheduled_Report_Email_Status"))
                    {
                        if (FunctionClassObj.IsColumnExist("Scheduled_Report_Email_Status", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Scheduled_Report_Email_Status", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Scheduled_Report_Email_Status", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }

                try
                {
                    // SAN_State_Master uses the auto_e_no pattern, unlike AMS_State_Master and
                    // CDR_State_Master, which are keyed on Display_Name.
                    if (FunctionClassObj.IsTableExist("SAN_State_Master") && !FunctionClassObj.IsPrimaryKeyExists("SAN_State_Master"))
                    {
                        if (FunctionClassObj.IsColumnExist("SAN_State_Master", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("SAN_State_Master", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("SAN_State_Master", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Registration uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Registration") && !FunctionClassObj.IsPrimaryKeyExists("Registration"))
                    {
                        if (FunctionClassObj.IsColumnExist("Registration", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Registration", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Registration", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // The column here is Auto_SrNo, handled with the same reuse-or-add branch.
                    if (FunctionClassObj.IsTableExist("Registered_Report_Master") && !FunctionClassObj.IsPrimaryKeyExists("Registered_Report_Master"))
                    {
                        if (FunctionClassObj.IsColumnExist("Registered_Report_Master", "Auto_SrNo"))
                        {
                            FunctionClassObj.AddPrimaryKey("Registered_Report_Master", "Auto_SrNo");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Registered_Report_Master", "Auto_SrNo", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }

                try
                {
                    // Process_Report_Group_Rights uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Process_Report_Group_Rights") && !FunctionClassObj.IsPrimaryKeyExists("Process_Report_Group_Rights"))
                    {
                        if (FunctionClassObj.IsColumnExist("Process_Report_Group_Rights", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Process_Report_Group_Rights", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Process_Report_Group_Rights", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }

                try
                {
                    // Process_Log_Sub_Table uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Process_Log_Sub_Table") && !FunctionClassObj.IsPrimaryKeyExists("Process_Log_Sub_Table"))
                    {
                        if (FunctionClassObj.IsColumnExist("Process_Log_Sub_Table", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Process_Log_Sub_Table", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Process_Log_Sub_Table", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }

                try
                {
                    // Password_Log uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Password_Log") && !FunctionClassObj.IsPrimaryKeyExists("Password_Log"))
                    {
                        if (FunctionClassObj.IsColumnExist("Password_Log", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Password_Log", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Password_Log", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                

                try
                {
                    // Input_Detail uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Input_Detail") && !FunctionClassObj.IsPrimaryKeyExists("Input_Detail"))
                    {
                        if (FunctionClassObj.IsColumnExist("Input_Detail", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Input_Detail", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Input_Detail", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Dashboard_SearchFields uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Dashboard_SearchFields") && !FunctionClassObj.IsPrimaryKeyExists("Dashboard_SearchFields"))
                    {
                        if (FunctionClassObj.IsColumnExist("Dashboard_SearchFields", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Dashboard_SearchFields", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Dashboard_SearchFields", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }

                try
                {
                    // Dashboard_Details uses the auto_e_no pattern.
                    if (FunctionClassObj.IsTableExist("Dashboard_Details") && !FunctionClassObj.IsPrimaryKeyExists("Dashboard_Details"))
                    {
                        if (FunctionClassObj.IsColumnExist("Dashboard_Details", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Dashboard_Details", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Dashboard_Details", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Campaign_Disposition_Master uses the auto_e_no pattern. This is the last
                    // table in this file handled with that pattern.
                    if (FunctionClassObj.IsTableExist("Campaign_Disposition_Master") && !FunctionClassObj.IsPrimaryKeyExists("Campaign_Disposition_Master"))
                    {
                        if (FunctionClassObj.IsColumnExist("Campaign_Disposition_Master", "auto_e_no"))
                        {
                            FunctionClassObj.AddPrimaryKey("Campaign_Disposition_Master", "auto_e_no");
                        }
                        else
                        {
                            FunctionClassObj.AddColumn("Campaign_Disposition_Master", "auto_e_no", "Int IDENTITY(1,1) Primary Key");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // From here on every table uses the plain pattern with a fixed key column and
                    // no column is added. A table that lacks the named column therefore ends in
                    // its catch.
                    if (FunctionClassObj.IsTableExist("Company_Setup") && !FunctionClassObj.IsPrimaryKeyExists("Company_Setup"))
                    {
                        FunctionClassObj.AddPrimaryKey("Company_Setup", "Company_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Dashboard_Master is keyed on Dashboard_Id.
                    if (FunctionClassObj.IsTableExist("Dashboard_Master") && !FunctionClassObj.IsPrimaryKeyExists("Dashboard_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Dashboard_Master", "Dashboard_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Input_Id and Disposition go in one key string. If both form the key, one
                    // input can list several dispositions, but each disposition only once.
                    if (FunctionClassObj.IsTableExist("Input_Disposition") && !FunctionClassObj.IsPrimaryKeyExists("Input_Disposition"))
                    {
                        FunctionClassObj.AddPrimaryKey("Input_Disposition", "Input_Id,Disposition");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Group_Id and Input_Id go in one key string.
                    if (FunctionClassObj.IsTableExist("Input_Group_Rights") && !FunctionClassObj.IsPrimaryKeyExists("Input_Group_Rights"))
                    {
                        FunctionClassObj.AddPrimaryKey("Input_Group_Rights", "Group_Id,Input_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Input_Master is keyed on Input_Id.
                    if (FunctionClassObj.IsTableExist("Input_Master") && !FunctionClassObj.IsPrimaryKeyExists("Input_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Input_Master", "Input_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // PBXGroup_Master is keyed on Group_Id.
                    if (FunctionClassObj.IsTableExist("PBXGroup_Master") && !FunctionClassObj.IsPrimaryKeyExists("PBXGroup_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("PBXGroup_Master", "Group_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Attachement_Id and Conversation_Id go in one key string, in that order.
                    if (FunctionClassObj.IsTableExist("TMS_Conversation_Attachements") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Conversation_Attachements"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Conversation_Attachements", "Attachement_Id,Conversation_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Login_Log is keyed on Log_Id.
                    if (FunctionClassObj.IsTableExist("TMS_Login_Log") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Login_Log"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Login_Log", "Log_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Queue_Id and Account_Id go in one key string. With a key on both, one queue
                    // can hold several accounts.
                    if (FunctionClassObj.IsTableExist("TMS_Queue_EmailAccount") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Queue_EmailAccount"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Queue_EmailAccount", "Queue_Id,Account_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Status_Master is keyed on Status_Id.
                    if (FunctionClassObj.IsTableExist("TMS_Status_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Status_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Status_Master", "Status_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    if (FunctionClassObj.IsTableExist("TMS_SubCategory_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_SubCategory_Master"))
                    {
                        // In SQL Server a primary key column must be NOT NULL, so the column is
                        // first changed to Varchar(100) NOT NULL. If any row holds a null or text
                        // longer than 100 characters, this ALTER throws, AddPrimaryKey on the next
                        // line is skipped, and the catch records the error.
                        FunctionClassObj.ExecuteCommand("ALTER TABLE TMS_SubCategory_Master ALTER COLUMN SubCategory_Name Varchar(100) NOT NUll");
                        // This runs only after the ALTER above succeeds. Repeated SubCategory_Name
                        // values can still make it fail.
                        FunctionClassObj.AddPrimaryKey("TMS_SubCategory_Master", "SubCategory_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Attachement_Id and Template_Id go in one key string.
                    if (FunctionClassObj.IsTableExist("TMS_Template_Attachement") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Template_Attachement"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Template_Attachement", "Attachement_Id,Template_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Ticket_Log is keyed on Log_Id.
                    if (FunctionClassObj.IsTableExist("TMS_Ticket_Log") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Ticket_Log"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Ticket_Log", "Log_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Attendance_LogIn_LogOut is keyed on a column named Id.
                    if (FunctionClassObj.IsTableExist("Attendance_LogIn_LogOut") && !FunctionClassObj.IsPrimaryKeyExists("Attendance_LogIn_LogOut"))
                    {
                        FunctionClassObj.AddPrimaryKey("Attendance_LogIn_LogOut", "Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Campaign_Id and callstatus go in one key string. If both form the key, one
                    // campaign can have each call status only once.
                    if (FunctionClassObj.IsTableExist("Campaign_Disposition") && !FunctionClassObj.IsPrimaryKeyExists("Campaign_Disposition"))
                    {
                        FunctionClassObj.AddPrimaryKey("Campaign_Disposition", "Campaign_Id,callstatus");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Case_Mapping is keyed on SrNo, with no fallback column.
                    if (FunctionClassObj.IsTableExist("Case_Mapping") && !FunctionClassObj.IsPrimaryKeyExists("Case_Mapping"))
                    {
                        FunctionClassObj.AddPrimaryKey("Case_Mapping", "SrNo");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // CDR_State_Master is keyed on Display_Name.
                    if (FunctionClassObj.IsTableExist("CDR_State_Master") && !FunctionClassObj.IsPrimaryKeyExists("CDR_State_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("CDR_State_Master", "Display_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // CDRError_Log is keyed on SrNo.
                    if (FunctionClassObj.IsTableExist("CDRError_Log") && !FunctionClassObj.IsPrimaryKeyExists("CDRError_Log"))
                    {
                        FunctionClassObj.AddPrimaryKey("CDRError_Log", "SrNo");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Computer_Master is keyed on Computer_Id.
                    if (FunctionClassObj.IsTableExist("Computer_Master") && !FunctionClassObj.IsPrimaryKeyExists("Computer_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Computer_Master", "Computer_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Contact_Master_Rights is keyed on Contact_Rights_Id.
                    if (FunctionClassObj.IsTableExist("Contact_Master_Rights") && !FunctionClassObj.IsPrimaryKeyExists("Contact_Master_Rights"))
                    {
                        FunctionClassObj.AddPrimaryKey("Contact_Master_Rights", "Contact_Rights_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Context_Master is keyed on Context_Id.
                    if (FunctionClassObj.IsTableExist("Context_Master") && !FunctionClassObj.IsPrimaryKeyExists("Context_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Context_Master", "Context_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Custom_Report_Master is keyed on Report_Id.
                    if (FunctionClassObj.IsTableExist("Custom_Report_Master") && !FunctionClassObj.IsPrimaryKeyExists("Custom_Report_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Custom_Report_Master", "Report_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Custom_Report_Rights_Agent is keyed on Report_Rights_Id.
                    if (FunctionClassObj.IsTableExist("Custom_Report_Rights_Agent") && !FunctionClassObj.IsPrimaryKeyExists("Custom_Report_Rights_Agent"))
                    {
                        FunctionClassObj.AddPrimaryKey("Custom_Report_Rights_Agent", "Report_Rights_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // DID_Master is keyed on DID_No.
                    if (FunctionClassObj.IsTableExist("DID_Master") && !FunctionClassObj.IsPrimaryKeyExists("DID_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("DID_Master", "DID_No");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // DIDGroup_Master is keyed on DIDGroup_Name.
                    if (FunctionClassObj.IsTableExist("DIDGroup_Master") && !FunctionClassObj.IsPrimaryKeyExists("DIDGroup_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("DIDGroup_Master", "DIDGroup_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Email_Accounts is keyed on Account_Id.
                    if (FunctionClassObj.IsTableExist("Email_Accounts") && !FunctionClassObj.IsPrimaryKeyExists("Email_Accounts"))
                    {
                        FunctionClassObj.AddPrimaryKey("Email_Accounts", "Account_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Email_Disposition is keyed on Email_Disposition_Id.
                    if (FunctionClassObj.IsTableExist("Email_Disposition") && !FunctionClassObj.IsPrimaryKeyExists("Email_Disposition"))
                    {
                        FunctionClassObj.AddPrimaryKey("Email_Disposition", "Email_Disposition_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Email_Log is keyed on Log_Id.
                    if (FunctionClassObj.IsTableExist("Email_Log") && !FunctionClassObj.IsPrimaryKeyExists("Email_Log"))
                    {
                        FunctionClassObj.AddPrimaryKey("Email_Log", "Log_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Email_Template is keyed on Email_Template_Id.
                    if (FunctionClassObj.IsTableExist("Email_Template") && !FunctionClassObj.IsPrimaryKeyExists("Email_Template"))
                    {
                        FunctionClassObj.AddPrimaryKey("Email_Template", "Email_Template_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // EmailTemplate_Attachement is keyed on Attachement_Id alone, while
                    // TMS_Template_Attachement above uses two columns.
                    if (FunctionClassObj.IsTableExist("EmailTemplate_Attachement") && !FunctionClassObj.IsPrimaryKeyExists("EmailTemplate_Attachement"))
                    {
                        FunctionClassObj.AddPrimaryKey("EmailTemplate_Attachement", "Attachement_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Entry_Master is keyed on Entry_Id.
                    if (FunctionClassObj.IsTableExist("Entry_Master") && !FunctionClassObj.IsPrimaryKeyExists("Entry_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Entry_Master", "Entry_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Process_Id and Extension_No go in one key string. With a key on both, one
                    // extension can belong to several processes.
                    if (FunctionClassObj.IsTableExist("Extension_Process") && !FunctionClassObj.IsPrimaryKeyExists("Extension_Process"))
                    {
                        FunctionClassObj.AddPrimaryKey("Extension_Process", "Process_Id,Extension_No");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // File_Master is keyed on File_Id.
                    if (FunctionClassObj.IsTableExist("File_Master") && !FunctionClassObj.IsPrimaryKeyExists("File_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("File_Master", "File_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // HangupCause_Master is keyed on Hangup_Cause.
                    if (FunctionClassObj.IsTableExist("HangupCause_Master") && !FunctionClassObj.IsPrimaryKeyExists("HangupCause_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("HangupCause_Master", "Hangup_Cause");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Import_Log is keyed on Log_Id.
                    if (FunctionClassObj.IsTableExist("Import_Log") && !FunctionClassObj.IsPrimaryKeyExists("Import_Log"))
                    {
                        FunctionClassObj.AddPrimaryKey("Import_Log", "Log_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Menu_Master is keyed on Form_Id.
                    if (FunctionClassObj.IsTableExist("Menu_Master") && !FunctionClassObj.IsPrimaryKeyExists("Menu_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Menu_Master", "Form_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Message_Master is keyed on Message_Id.
                    if (FunctionClassObj.IsTableExist("Message_Master") && !FunctionClassObj.IsPrimaryKeyExists("Message_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Message_Master", "Message_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // NDNC_PhoneNos is keyed on Phone_Numbers. Each value can then appear only
                    // once.
                    if (FunctionClassObj.IsTableExist("NDNC_PhoneNos") && !FunctionClassObj.IsPrimaryKeyExists("NDNC_PhoneNos"))
                    {
                        FunctionClassObj.AddPrimaryKey("NDNC_PhoneNos", "Phone_Numbers");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // PBX_Master is keyed on PBX_IP.
                    if (FunctionClassObj.IsTableExist("PBX_Master") && !FunctionClassObj.IsPrimaryKeyExists("PBX_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("PBX_Master", "PBX_IP");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // PRI_Status is keyed on PRI_NO.
                    if (FunctionClassObj.IsTableExist("PRI_Status") && !FunctionClassObj.IsPrimaryKeyExists("PRI_Status"))
                    {
                        FunctionClassObj.AddPrimaryKey("PRI_Status", "PRI_NO");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Process_Rights is given Message_Id as its key column. If that column does
                    // not exist there, the exception goes to the catch.
                    if (FunctionClassObj.IsTableExist("Process_Rights") && !FunctionClassObj.IsPrimaryKeyExists("Process_Rights"))
                    {
                        FunctionClassObj.AddPrimaryKey("Process_Rights", "Message_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Group_Id and Process_Id go in one key string.
                    if (FunctionClassObj.IsTableExist("Process_Rights_Group_Rights") && !FunctionClassObj.IsPrimaryKeyExists("Process_Rights_Group_Rights"))
                    {
                        FunctionClassObj.AddPrimaryKey("Process_Rights_Group_Rights", "Group_Id,Process_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // This repeats the Process_Rights_Group_Rights check above. AddPrimaryKey runs
                    // only if IsPrimaryKeyExists still returns false.
                    if (FunctionClassObj.IsTableExist("Process_Rights_Group_Rights") && !FunctionClassObj.IsPrimaryKeyExists("Process_Rights_Group_Rights"))
                    {
                        FunctionClassObj.AddPrimaryKey("Process_Rights_Group_Rights", "Group_Id,Process_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                
                try
                {
                    // Process_Rights_Reports is keyed on Process_Rights_Reports_Id.
                    if (FunctionClassObj.IsTableExist("Process_Rights_Reports") && !FunctionClassObj.IsPrimaryKeyExists("Process_Rights_Reports"))
                    {
                        FunctionClassObj.AddPrimaryKey("Process_Rights_Reports", "Process_Rights_Reports_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Report_Id and Field_Name go in one key string, mirroring the pid and
                    // Field_Name pair on Process_Master.
                    if (FunctionClassObj.IsTableExist("Report_Details") && !FunctionClassObj.IsPrimaryKeyExists("Report_Details"))
                    {
                        FunctionClassObj.AddPrimaryKey("Report_Details", "Report_Id,Field_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Report_Master is keyed on Report_Id.
                    if (FunctionClassObj.IsTableExist("Report_Master") && !FunctionClassObj.IsPrimaryKeyExists("Report_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Report_Master", "Report_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Report_Rights_Agent is keyed on Report_Rights_Id.
                    if (FunctionClassObj.IsTableExist("Report_Rights_Agent") && !FunctionClassObj.IsPrimaryKeyExists("Report_Rights_Agent"))
                    {
                        FunctionClassObj.AddPrimaryKey("Report_Rights_Agent", "Report_Rights_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Rights_Master is keyed on Rights_Id.
                    if (FunctionClassObj.IsTableExist("Rights_Master") && !FunctionClassObj.IsPrimaryKeyExists("Rights_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Rights_Master", "Rights_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Scheduled_Report is keyed on Scheduled_Report_Id.
                    if (FunctionClassObj.IsTableExist("Scheduled_Report") && !FunctionClassObj.IsPrimaryKeyExists("Scheduled_Report"))
                    {
                        FunctionClassObj.AddPrimaryKey("Scheduled_Report", "Scheduled_Report_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Script_Master is keyed on Script_Id.
                    if (FunctionClassObj.IsTableExist("Script_Master") && !FunctionClassObj.IsPrimaryKeyExists("Script_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Script_Master", "Script_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // SMS_Disposition is keyed on SMS_Disposition_Id.
                    if (FunctionClassObj.IsTableExist("SMS_Disposition") && !FunctionClassObj.IsPrimaryKeyExists("SMS_Disposition"))
                    {
                        FunctionClassObj.AddPrimaryKey("SMS_Disposition", "SMS_Disposition_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // SMS_Log is keyed on Log_Id.
                    if (FunctionClassObj.IsTableExist("SMS_Log") && !FunctionClassObj.IsPrimaryKeyExists("SMS_Log"))
                    {
                        FunctionClassObj.AddPrimaryKey("SMS_Log", "Log_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TACT_Client_Master is keyed on Client_Id.
                    if (FunctionClassObj.IsTableExist("TACT_Client_Master") && !FunctionClassObj.IsPrimaryKeyExists("TACT_Client_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TACT_Client_Master", "Client_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Template_Master is keyed on Template_Id.
                    if (FunctionClassObj.IsTableExist("Template_Master") && !FunctionClassObj.IsPrimaryKeyExists("Template_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Template_Master", "Template_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Ticket_Master is keyed on Ticket_Id.
                    if (FunctionClassObj.IsTableExist("Ticket_Master") && !FunctionClassObj.IsPrimaryKeyExists("Ticket_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Ticket_Master", "Ticket_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Address_Book is keyed on Customer_Id.
                    if (FunctionClassObj.IsTableExist("TMS_Address_Book") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Address_Book"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Address_Book", "Customer_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Customer_Id and Phone_No go in one key string. With a key on both, one
                    // customer can have several phone numbers.
                    if (FunctionClassObj.IsTableExist("TMS_Address_Book_Detail") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Address_Book_Detail"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Address_Book_Detail", "Customer_Id,Phone_No");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Address_Book_Detail1 is keyed on Email_Id.
                    if (FunctionClassObj.IsTableExist("TMS_Address_Book_Detail1") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Address_Book_Detail1"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Address_Book_Detail1", "Email_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Agent_Id and Queue_Id go in one key string.
                    if (FunctionClassObj.IsTableExist("TMS_Agent_Queue_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Agent_Queue_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Agent_Queue_Master", "Agent_Id,Queue_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Conversation_Master is keyed on Conversation_Id.
                    if (FunctionClassObj.IsTableExist("TMS_Conversation_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Conversation_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Conversation_Master", "Conversation_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Email_Accounts is keyed on Display_Name, not on an id column.
                    if (FunctionClassObj.IsTableExist("TMS_Email_Accounts") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Email_Accounts"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Email_Accounts", "Display_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Login_Master is keyed on Login_Name.
                    if (FunctionClassObj.IsTableExist("TMS_Login_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Login_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Login_Master", "Login_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Priority_Master is keyed on Priority_Name.
                    if (FunctionClassObj.IsTableExist("TMS_Priority_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Priority_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Priority_Master", "Priority_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Queue_Escalation_Matrix is keyed on Escalation_Matrix_Id.
                    if (FunctionClassObj.IsTableExist("TMS_Queue_Escalation_Matrix") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Queue_Escalation_Matrix"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Queue_Escalation_Matrix", "Escalation_Matrix_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Queue_Master is keyed on Queue_Name.
                    if (FunctionClassObj.IsTableExist("TMS_Queue_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Queue_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Queue_Master", "Queue_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Template_Master is keyed on Template_Name.
                    if (FunctionClassObj.IsTableExist("TMS_Template_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Template_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Template_Master", "Template_Name");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TMS_Ticket_Master is keyed on Ticket_Id.
                    if (FunctionClassObj.IsTableExist("TMS_Ticket_Master") && !FunctionClassObj.IsPrimaryKeyExists("TMS_Ticket_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TMS_Ticket_Master", "Ticket_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // Trunk_Master is keyed on Trunk_No.
                    if (FunctionClassObj.IsTableExist("Trunk_Master") && !FunctionClassObj.IsPrimaryKeyExists("Trunk_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("Trunk_Master", "Trunk_No");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                try
                {
                    // TrunkGroup_Master is keyed on Group_Id. It is the last table in the run.
                    if (FunctionClassObj.IsTableExist("TrunkGroup_Master") && !FunctionClassObj.IsPrimaryKeyExists("TrunkGroup_Master"))
                    {
                        FunctionClassObj.AddPrimaryKey("TrunkGroup_Master", "Group_Id");
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessage.Text += ex.Message + Environment.NewLine;
                }
                // The label becomes visible only here, after every table has been tried, so
                // per-table messages appear together at the end of the run.
                ShowError.Visible = true;
                // The completion text is appended after any collected error lines. It is added
                // whether or not some blocks above failed, so the label can show both.
                ErrorMessage.Text += " Missing Primary key(s) has been created Successfully !! Now Please Close Your Browser and Re-Login.";


            }
            else
            {
                // A wrong password leaves every table untouched and shows the message through the
                // shared label.
                DisplayMessage("Invalid Password.Unable to update software.");
            }
        }
        catch (Exception ex)
        {
            // Only failures outside the per-table blocks reach this catch, such as the password
            // lookup or the pid query. Because it uses = and not +=, any messages collected before
            // the failure are replaced.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
        
        
        

    }
    /// <summary>
    /// Shows one message in the shared label and replaces whatever text it held. Page_Load and
    /// btnConfirmOk_Click use it for access and password messages.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }
}
