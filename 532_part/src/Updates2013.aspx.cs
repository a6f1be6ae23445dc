/*
 * Applies a one-off set of database schema and menu updates behind an admin-only,
 * password-confirmed page. On first load it sends users without a session to the login page, shows
 * when and by whom the database was last updated next to this bundle's own stamp, and opens a
 * confirmation popup. Clicking OK opens a second popup only for the admin user. Confirming there
 * with the admin or master password runs an ordered list of table, column and menu changes through
 * the FunciotnClass helper, then stamps Company_Setup so the next load shows the new date.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Updates2013 : System.Web.UI.Page
{
    /// <summary>
    /// Every database read, write and schema change on this page goes through this one helper
    /// instance.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Shared scratch table: Page_Load and each per-process loop overwrite it with a new GetData
    /// result, so no loop may rely on rows from an earlier query.
    /// </summary>
    System.Data.DataTable dtTemp = new System.Data.DataTable();
    /// <summary>
    /// Fixed stamp for this update bundle, shown in lblUpdate beside the stored Last_Updated_On.
    /// Its text follows the same style-13 layout that the query in Page_Load produces.
    /// </summary>
    static string Last_Update_Date = "31 December 2013 21:12:33:310";
    /// <summary>
    /// Only the first GET does any work; postbacks just clear the error panel. Any exception is
    /// shown on the page instead of being raised.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Cleared on every request, postbacks included, so a message from an earlier click
            // does not stay on screen.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            if (IsPostBack == false)
            {


                if (Session["UserId"] == null)
                {
                    // Without a UserId in session the request is handed to the login page, and the
                    // form data is not kept.
                    Server.Transfer("~/Login.aspx", false);
                }
             // Convert style 13 renders the date as day, month name, year and 24-hour time with
             // milliseconds, matching the layout of Last_Update_Date so the two labels read alike.
             dtTemp = FunctionClassObj.GetData("SELECT TOP 1 Convert(varchar,Last_Updated_On,13),Updated_By FROM Company_Setup");
                // With no Company_Setup row, all three labels keep their markup text. This
                // includes lblUpdate, which is only set inside this block.
                if (dtTemp.Rows.Count > 0)
                {
                    lblUpdatedOn.Text = dtTemp.Rows[0][0].ToString();
                    lblUpdatedBy.Text = dtTemp.Rows[0][1].ToString();
                    lblUpdate.Text = Last_Update_Date;
                }
                // The first confirmation popup opens on every first load, whether or not a
                // Company_Setup row was found.
                ModalPopupExtender1.Show();
            }
        }
        catch (System.Exception ex)
        {
            // The exception message is shown in the same panel that DisplayMessage uses.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Convert.ToString turns a missing UserName into an empty string, so an expired session gets
    /// the refusal message rather than an exception. The name check is case-insensitive, so "Admin"
    /// also passes.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
        {
            // Opens the second popup, which holds Admin_Password and the confirm button handled by
            // btnConfirmOk_Click.
            Modalpopupextender2.Show();
        }
        else
        {
            DisplayMessage("Only Admin can update software.");
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Leaves without any change; nothing has been written before the confirm step.
        Response.Redirect("~//Admin//Home.aspx");
    }
    /// <summary>
    /// Runs the whole update in one pass with no transaction or catch, so a failing step stops
    /// every later step and leaves the earlier ones applied. Order matters: tables and columns are
    /// created before any statement fills or reads them.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        // Accepted when the hash of the trimmed input equals the stored hash of the user named
        // 'admin', or when the trimmed input with apostrophes removed equals MasterPassword().
        // Either match is enough.
        if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'") || Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
        {
            FunctionClassObj.CreateTable("Custom_Report_User", "Report_Id Int, User_Id Int");
            FunctionClassObj.AddColumn("User_Master", "View_Calllog", "Bit", "0");
            FunctionClassObj.AddColumn("Process", "Schedule_Authentication_String", "Varchar(MAX)");
            FunctionClassObj.AddColumn("SMS_Log", "Schedule_DateTime", "DateTime");

            // Per-process tables are named from each Pid. For example, Pid 7 gives
            // Campaign_7_Mapping and Process_7_Master. Each name is checked with IsTableExist
            // before it is altered.
            dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process ORDER BY Pid");
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string TableName = "Campaign_" + dtTemp.Rows[i][0].ToString() + "_Mapping";
                if (FunctionClassObj.IsTableExist(TableName))
                    FunctionClassObj.AddColumn(TableName, "Data_Churn_Counter", "Int");

                TableName = "Process_" + dtTemp.Rows[i][0].ToString() + "_Master";
                if (FunctionClassObj.IsTableExist(TableName))
                    FunctionClassObj.AddUniqueIdColumnInTableName(TableName);
            }

            FunctionClassObj.AddColumn("Admin_Extention_Master", "Client_Id", "Varchar(30)");
             if (!FunctionClassObj.IsTableExist("Context_Master"))
            {
                // Creating and seeding sit together under the existence check, so the copy from
                // Admin_Extention_Master runs only when Context_Master is first created. A rerun
                // therefore adds no duplicate contexts.
                FunctionClassObj.CreateTable("Context_Master", "Context_Id Int IDENTITY(1,1) Primary Key,Context_Name Varchar(30),Context_Desc Varchar(50),time_stamp timestamp");
                //Insert The Unique Context Name from Admin_Extention_Master 
                FunctionClassObj.ExecuteCommand("INSERT INTO Context_Master(Context_Name,Context_Desc) SELECT DISTINCT Context,Context FROM Admin_Extention_Master WHERE Context IS NOT NULL OR Context != ''");

            }
            //Add Context Master
            FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ContextMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('ContextMaster.aspx','Context Master','Master',16,6,1);");

            // The IF NOT EXISTS guard in the SQL keeps reruns from adding a second Menu_Master row
            // for the same Form_Url.
            FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'UpdateContext.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('UpdateContext.aspx','Update Context','Transaction',25,NULL,1);");

            // From_Hrs and To_Hrs are added before the UPDATE statements below, which would fail
            // if the columns did not yet exist.
            FunctionClassObj.AddColumn("Campaign_Master", "From_Hrs", "Varchar(10)", "00:00:00");
            FunctionClassObj.AddColumn("Campaign_Master", "To_Hrs", "Varchar(10)", "23:59:59");
            // Only rows whose hours are NULL or empty are filled; rows that already hold a value
            // keep it.
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_Master SET From_Hrs = '00:00' WHERE From_Hrs IS NULL OR From_Hrs = ''");
            FunctionClassObj.ExecuteCommand("UPDATE Campaign_Master SET To_Hrs = '23:59' WHERE To_Hrs IS NULL OR To_Hrs = ''");

            FunctionClassObj.AddColumn("User_Master", "Can_Log_Out_Agent", "bit", "1");

            // Caller_Id leaves Process here, and a CallerId column is added to Campaign_Master
            // further down.
            FunctionClassObj.DropColumn("Process", "Caller_Id");
            FunctionClassObj.AddColumn("Process", "Context", "Varchar(50)");

            FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'UserLogReport.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('UserLogReport.aspx','User Log Report','Report',25,NULL,1);");

            //Add Trunk Group Master
            FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'TrunkGroupMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('TrunkGroupMaster.aspx','Trunk Group Master','Master',25,6,1);");
            
            //Add ACD Master
            FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ACDMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('ACDMaster.aspx','ACD Master','Master',26,6,1);");
            FunctionClassObj.AddColumn("Campaign_Master", "AMD", "Bit", "0");
            FunctionClassObj.AddColumn("Campaign_Master", "Max_Dial_Time", "Int", "0");
            FunctionClassObj.AddColumn("Campaign_Master", "Max_Call_Time", "Int", "0");
            
            // The Pid list is read again because dtTemp is reused. Call_Again_Type goes into each
            // existing mapping table and CallBack_Type into each existing log table.
            dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process ORDER BY Pid");
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string TableName = "Campaign_" + dtTemp.Rows[i][0].ToString() + "_Mapping";
                if (FunctionClassObj.IsTableExist(TableName))
                {
                    FunctionClassObj.AddColumn(TableName, "Call_Again_Type", "Varchar(30)");
                }
                TableName = "Process_" + dtTemp.Rows[i][0].ToString() + "_Log";
                if (FunctionClassObj.IsTableExist(TableName))
                {
                    FunctionClassObj.AddColumn(TableName, "CallBack_Type", "Varchar(30)");
                }
            }
            FunctionClassObj.AddColumnWithDefaultValue("Process", "Duplicate_No_In_Campaign", "Bit", "1");
            FunctionClassObj.AddColumn("Campaign_Master", "CallerId", "Varchar(16)");

            FunctionClassObj.CreateTable("Extension_Process", "Process_Id Int,Extension_No Varchar(10)");

            FunctionClassObj.AddColumnWithDefaultValue("Process", "Allow_Set_DNC", "Bit", "0");

            // Adds the IsDNC flag, defaulting to 0, to every per-process master table that exists.
            dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process ORDER BY Pid");
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string TableName = "Process_" + dtTemp.Rows[i][0].ToString() + "_Master";
                if (FunctionClassObj.IsTableExist(TableName))
                {
                    FunctionClassObj.AddColumn(TableName, "IsDNC", "Bit", "0");
                }
            }

          
            FunctionClassObj.AddColumn("Trunk_Master", "PRI_No", "Varchar(30)");
            FunctionClassObj.AddColumn("Trunk_Master", "Group_Id", "Int", "0");

            // Log_Date defaults to GETDATE(), so inserts may leave it out and still get the insert
            // time.
            FunctionClassObj.CreateTable("Error_Log", "Log_Date Datetime NOT NULL Default(GETDATE()),[User_Name] Varchar(30),Error_Desc Varchar(Max)");
            
           
            FunctionClassObj.AddColumnWithDefaultValue("Template_Master", "Process_Id", "Int", "0");

            FunctionClassObj.AddColumn("AMS_Log", "CallConnected", "Bit");

            // PRI_Status holds one row per PRI_No through its primary key, while PRI_Log has no
            // key and can collect any number of status rows per number.
            FunctionClassObj.CreateTable("PRI_Status", "PRI_No int Primary Key,[Status] Varchar(20)");
            FunctionClassObj.CreateTable("PRI_Log", "PRI_No int,Log_Dt DateTime,Status Varchar(20)");
            FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'PRILogReport.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('PRILogReport.aspx','PRI Log Report','Report',25,NULL,1);");
            FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'PRIStatus.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('PRIStatus.aspx','PRI Status','Report',25,NULL,1);");

            // Adds a custom URL text column to DID_Master and a bit flag that defaults to 0.
            FunctionClassObj.AddColumn("DID_Master", "DID_Customize_Url", "Varchar(200)");
            FunctionClassObj.AddColumn("DID_Master", "isCustomizeURL", "Bit", "0");
            
            

            // The column must exist before the read below, or the scalar query would fail.
            FunctionClassObj.AddColumn("Company_Setup", "PreviewReportExcel_Text", "Varchar(500)");

            // The template is written only when the stored text reads back as empty, so an
            // existing value is not overwritten.
            if (FunctionClassObj.ExecuteScalarString("SELECT PreviewReportExcel_Text FROM Company_Setup") == "")
            {
                // Writes carriage-return separated lines into every Company_Setup row, with the
                // last line being a ##SQL_Query## placeholder.
                FunctionClassObj.ExecuteCommand("UPDATE Company_Setup Set PreviewReportExcel_Text = 'XLODBC' + CHAR(13) + '1 ' + CHAR(13) + 'DRIVER=SQL Server Native Client 10.0;SERVER=dbserver.example;UID=crm;PWD=YOUR_PASSWORD;Database=webcrm;APP=2007 Microsoft Office system;' + CHAR(13) + '##SQL_Query##'");
            }

            // Bit flags added from here on default to 0 unless another value is passed.
            FunctionClassObj.AddColumn("CallStatus", "SetCallbackNotRequired", "bit", "0");
            FunctionClassObj.AddColumn("Admin_Extention_Master", "Manual_On", "Bit", "0");

            FunctionClassObj.AddColumn("User_Master", "IsTeamLeader", "Bit", "0");
            FunctionClassObj.AddColumn("Process", "Allow_Call_Transfer", "Bit", "0");


            // Attendance_Type_Master is created here so that the Attendance_Color and Is* columns
            // added to it later have a table to attach to.
            FunctionClassObj.CreateTable("Attendance_Type_Master", "Attendance_Type_Id Int IDENTITY(1,1) Primary Key,Attendance_Type Varchar(30),Type_Description Varchar(100),time_stamp timestamp");
            FunctionClassObj.CreateTable("Attendance_Register", "Attendance_Id Int IDENTITY(1,1),Attendance_Date Datetime,Agent_Name Varchar(30),Attendance_Type Int,Note Varchar(30)");


            // Each call adds an Attendance menu row unless its Form_Url is already present.
            // Sub_Menu_Type 1 is above zero, so it is stored as 1 rather than NULL.
            InsertIntoMenu("AgentGroupMaster.aspx", "Agent Group Master", "Attendance", 0, 1, 1);
            InsertIntoMenu("AttendanceTypeMaster.aspx", "Attendance Type", "Attendance", 1, 1, 1);
            InsertIntoMenu("AttendanceEntry.aspx", "Attendance Entry", "Attendance", 2, 1, 1);
            InsertIntoMenu("AttendanceReports.aspx", "Attendance Report", "Attendance", 3, 1, 1);

            // Adds Contact_No to Admin_Agent_Master and a colour column to the attendance type
            // table created above.
            FunctionClassObj.AddColumn("Admin_Agent_Master", "Contact_No", "Varchar(32)");
            FunctionClassObj.AddColumn("Attendance_Type_Master", "Attendance_Color", "Varchar(10)");

            // Agent groups get their own table, and agents point to one through the Group_Id
            // column added next, which defaults to 0.
            FunctionClassObj.CreateTable("AgentGroup_Master", "Group_Id Int IDENTITY(1,1) Primary Key,Group_Name Varchar(30),time_stamp timestamp");

            FunctionClassObj.AddColumn("Admin_Agent_Master", "Group_Id", "Int", "0");

            // Per-process and per-status bit flags, all defaulting to 0.
            FunctionClassObj.AddColumn("Process", "No_Callback_On_Manual", "Bit", "0");
            FunctionClassObj.AddColumn("CallStatus", "No_DID_SMS", "Bit", "0");

            FunctionClassObj.AddColumn("Process_Log", "Allow_Filter", "Bit", "0");

            FunctionClassObj.AddColumn("Process", "Allow_Agent_View_Queue_Status", "Bit", "0");

            // Email and SMS dispositions each get the same pair of text columns.
            FunctionClassObj.AddColumn("Email_Disposition", "Other_Field", "Varchar(30)");
            FunctionClassObj.AddColumn("Email_Disposition", "Other_Field_Value", "Varchar(30)");
            FunctionClassObj.AddColumn("SMS_Disposition", "Other_Field", "Varchar(30)");
            FunctionClassObj.AddColumn("SMS_Disposition", "Other_Field_Value", "Varchar(30)");


            // Dashboard search fields gain a Formula column; a Default_Operator column is added to
            // the same table further down.
            FunctionClassObj.AddColumn("Dashboard_SearchFields", "Formula", "Varchar(30)");

            // Campaign_Master gets a Custom_URL column, and Process_Master gets a Show_In_TMS flag
            // that defaults to 0.
            FunctionClassObj.AddColumn("Campaign_Master", "Custom_URL", "Varchar(500)");
            FunctionClassObj.AddColumn("Process_Master", "Show_In_TMS", "Bit", "0");
            
            // TMS_Queue_Master is altered only if it already exists; this step never creates it.
            if (FunctionClassObj.IsTableExist("TMS_Queue_Master"))
            {
                FunctionClassObj.AddColumn("TMS_Queue_Master", "Process_Id", "Int", "0");
            }

            // New table with an identity key, holding an agent's login and logout times for an
            // attendance date.
            FunctionClassObj.CreateTable("Attendance_LogIn_LogOut", "Id Int IDENTITY(1,1) PRIMARY KEY,Attendace_Date DateTime,Agent_Name Varchar(30),LogIn_Date Datetime,LogOut_Date Datetime,Note Varchar(500)");

            // Shift definitions store the From_Hrs and To_Hrs times as text.
            FunctionClassObj.CreateTable("Attendance_Shift_Master", "Shift_Id Int IDENTITY(1,1) Primary Key,Shift_Name Varchar(10),From_Hrs Varchar(10),To_Hrs Varchar(10),Half_Day_Duration Int,time_stamp timestamp");
            FunctionClassObj.AddColumn("Attendance_Type_Master", "IsPresent", "Bit");
            FunctionClassObj.AddColumn("Attendance_Type_Master", "IsAbsent", "Bit");
            FunctionClassObj.AddColumn("Attendance_Type_Master", "IsHalfDay", "Bit");

            // Order_No values may repeat within the Attendance menu; AgentGroupMaster.aspx above
            // also uses 0.
            InsertIntoMenu("AttendanceShiftMaster.aspx", "Shift Master", "Attendance", 0, 1, 1);
            InsertIntoMenu("AttendanceEntryAgent.aspx", "Attendance Entry Agent", "Attendance", 2, 1, 1);
            
            // Process gains a Primary_Key_Field name column; agent report rights are added as bit
            // flags that default to 0.
            FunctionClassObj.AddColumn("Process", "Primary_Key_Field", "Varchar(30)");

            FunctionClassObj.AddColumn("Admin_Agent_Master", "Export_Report", "Bit", "0");
            FunctionClassObj.AddColumn("Admin_Agent_Master", "View_Custom_Report", "Bit", "0");

            // Dashboard_Master gains two display flags, both defaulting to 0.
            FunctionClassObj.AddColumn("Dashboard_Master", "Show_In_New_Window", "Bit", "0");
            FunctionClassObj.AddColumn("Dashboard_Master", "Auto_Popup", "Bit", "0");

            // SMS_Log gains Campaign_Id, which defaults to 0.
            FunctionClassObj.AddColumn("SMS_Log", "Campaign_Id", "Int", "0");

            // Unlike the earlier per-process loops, these calls are not wrapped in IsTableExist
            // checks.
            dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process ORDER BY Pid");
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Log", "Call_Log_Attempt", "Int");
                FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Log", "DID_No", "Varchar(16)");
                FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Master", "SAN_DNC", "Bit");
                FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Master", "SAN_Unique_Id", "Varchar(50)");
                FunctionClassObj.AddColumn("Campaign_" + dtTemp.Rows[i][0].ToString() + "_Mapping", "Callback_Last_DialTime", "Datetime");
            }

            // Campaign_Master gains its own DID_No column, next to the per-process log column of
            // the same name.
            FunctionClassObj.AddColumn("Campaign_Master", "DID_No", "Varchar(16)");

            // The two rights tables share one layout: an identity id, a report id and an agent
            // name.
            FunctionClassObj.CreateTable("Report_Rights_Agent", "Report_Rights_Id int IDENTITY(1,1) NOT NULL,Report_Id Int,Agent_Name Varchar(30)");
            FunctionClassObj.CreateTable("Custom_Report_Rights_Agent", "Report_Rights_Id int IDENTITY(1,1) NOT NULL,Report_Id Int,Agent_Name Varchar(30)");

            // Stores auto-callback delays per process and hangup cause, as days, hours and minutes
            // plus a total in minutes.
            FunctionClassObj.CreateTable("Process_HangupCause", "Process_Id Int,HangupCause_Code Int,AutoCallback_Days Int,AutoCallback_Hrs Int,AutoCallback_Mins Int,Total_Mins Decimal(12,0)");

            // Either branch ends with Computer_Master having an Extention_No column: a new table
            // is created with it, and an existing one has it added.
            if (!FunctionClassObj.IsTableExist("Computer_Master"))
            {
                FunctionClassObj.CreateTable("Computer_Master", "Computer_Id int IDENTITY(1,1) NOT NULL,Computer_Name varchar(100) NOT NULL,Computer_Desc varchar(30),Extention_No varchar(10),time_stamp timestamp NOT NULL");
            }
            else
            {
                FunctionClassObj.AddColumn("Computer_Master", "Extention_No", "Varchar(10)");
            }

            // Holds a skill level for each pairing of agent and campaign.
            FunctionClassObj.CreateTable("Agent_Campaign_Skill_Level", "Agent_Name Varchar(30),Campaign_Id Int,Skill_Level Int");


            // Adds three text columns to Process for a URL, user name and password.
            FunctionClassObj.AddColumn("Process", "Zendesk_URL", "Varchar(150)");
            FunctionClassObj.AddColumn("Process", "Zendesk_UserName", "Varchar(30)");
            FunctionClassObj.AddColumn("Process", "Zendesk_Password", "Varchar(20)");

            // Process gains Max_Try_For_AutoCallBack as an Int with no default.
            FunctionClassObj.AddColumn("Process", "Max_Try_For_AutoCallBack", "Int");

            // The default is the result of EncryptString("0"), so the column holds encrypted text
            // rather than a plain flag.
            FunctionClassObj.AddColumn("Company_Setup", "IVRBlasting_On", "Varchar(5)", FunctionClassObj.EncryptString("0"));

            // TMS_Ticket_Master gains a Phone_No column, and Campaign_Master gains a script id.
            FunctionClassObj.AddColumn("TMS_Ticket_Master", "Phone_No", "Varchar(16)");


            FunctionClassObj.AddColumn("Campaign_Master", "Campaign_Script_Id", "int");

            //Group Enhancement
            FunctionClassObj.AddColumn("GroupName", "Default_Open", "Varchar(5)", "Yes");
            // Adds GroupName columns for combobox values, validation, field name and length, and
            // colour, after the Default_Open column that defaults to "Yes".
            FunctionClassObj.AddColumn("GroupName", "Combobox_Values", "Varchar(500)");
            FunctionClassObj.AddColumn("GroupName", "Validation_Value", "Varchar(70)");
            FunctionClassObj.AddColumn("GroupName", "Field_Name", "Varchar(50)");
            FunctionClassObj.AddColumn("GroupName", "Field_Length", "Int");
            FunctionClassObj.AddColumn("GroupName", "Group_Color", "Varchar(10)");
            // Group Enhancement

            
            FunctionClassObj.AddColumn("Campaign_Master", "Manual_Mode_On", "Bit", "0");
            
            // Agent_Break_Master gains a flag defaulting to 0 for counting a break as staff time.
            FunctionClassObj.AddColumn("Agent_Break_Master", "Add_To_Staff_Time", "Bit", "0");

            // Adds a default operator to dashboard search fields and a Process flag that defaults
            // to 0.
            FunctionClassObj.AddColumn("Dashboard_SearchFields", "Default_Operator", "Varchar(10)");
            FunctionClassObj.AddColumn("Process", "Show_Process_Script_Automatic", "Bit", "0");

            // Created and seeded together, so the copy runs only once. Each Admin_Agent_Master row
            // with a nonzero Campaign_Id becomes one agent–campaign row.
            if (!FunctionClassObj.IsTableExist("Admin_Agent_Campaign"))
            {
                FunctionClassObj.CreateTable("Admin_Agent_Campaign", "Agent_Name Varchar(30),Campaign_Id Int");
                FunctionClassObj.ExecuteCommand("INSERT INTO Admin_Agent_Campaign(Agent_Name,Campaign_Id) SELECT Agent_Name,Campaign_Id FROM Admin_Agent_Master WHERE Campaign_Id != 0 ");
            }

            // LIKE treats each underscore as one wildcard character. So 'Process___Master' skips
            // Process_7_Master (the three characters "_7_") but not Process_12_Master, whose
            // middle part "_12_" is four characters. Only user tables (type 'u') are listed.
            dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE Type = 'u' AND name NOT LIKE 'Process___Master' AND name NOT LIKE 'Process___Log' AND name <> 'registration' ORDER BY name");
            for (int i = 0; i < dtTemp.Rows.Count; i++)
            {
                string TableName = dtTemp.Rows[i]["name"].ToString();
                // SQL Server allows one timestamp column per table, so the old column is dropped
                // before a new one is added. The server then fills fresh values for existing rows.
                if (FunctionClassObj.IsColumnExist(TableName, "time_stamp"))
                {
                    FunctionClassObj.DropColumn(TableName, "time_stamp");
                    FunctionClassObj.AddColumn(TableName, "time_stamp", "timestamp");
                }
            }


            // The UPDATE has no WHERE clause, so every Company_Setup row gets the new date and
            // user. The user name is escaped through SqlText.
            if (FunctionClassObj.IsColumnExist("Company_Setup", "Last_Updated_On"))
            {
                FunctionClassObj.ExecuteCommand("UPDATE Company_Setup SET Last_Updated_On = GETDATE(),Updated_By = '" + SqlText(Session["UserName"].ToString()) + "'");
            }
            // The success text uses the error panel, the only message area on this page.
            ShowError.Visible = true;
            ErrorMessage.Text = " CRM Updated Successfully !! Now Please Close Your Browser and Re-Login.";
        }
        else
        {
            DisplayMessage("Invalid Password.Unable to update software.");
        }
       
    }

    /// <summary>
    /// Shows any message, error or not, in the shared ShowError panel.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }

    /// <summary>
    /// A scalar result above zero counts as an existing menu row; any other value counts as absent.
    /// Any exception also counts as existing, so a failed lookup skips the insert rather than
    /// risking a duplicate.
    /// </summary>
    protected bool isMenuExist(string Form_Url)
    {
        bool Is_Exist = true;
        try
        {
            if (FunctionClassObj.ExecuteScalar("SELECT Form_Id from Menu_Master WHERE Form_Url = '" + SqlText(Form_Url) + "'") > 0)
            {
                Is_Exist = true;
            }
            else
            {
                Is_Exist = false;
            }
        }
        catch
        {
            Is_Exist = true;
        }
        return Is_Exist;
    }

    /// <summary>
    /// Inserts one Menu_Master row unless isMenuExist finds the Form_Url. Text values are escaped
    /// with SqlText and integers are added as they are. A Sub_Menu_Type of zero or less is stored
    /// as NULL; for example, 0 becomes NULL and 6 stays 6.
    /// </summary>
    protected void InsertIntoMenu(string Form_Url, string Menu_Name, string Menu_Type, int Order_No, int Sub_Menu_Type, int RegisteredModule)
    {
        if (isMenuExist(Form_Url) == false)
        {
            FunctionClassObj.ExecuteCommand("INSERT INTO Menu_Master (Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('" + SqlText(Form_Url) + "','" + SqlText(Menu_Name) + "','" + SqlText(Menu_Type) + "'," + Order_No + "," + (Sub_Menu_Type > 0 ? Sub_Menu_Type.ToString() : "NULL") + "," + RegisteredModule + ")");
        }
    }

    /// <summary>
    /// Null becomes an empty string, and each apostrophe is doubled, so it's becomes it''s, which
    /// SQL reads back as a single apostrophe inside a quoted literal.
    /// </summary>
    private static string SqlText(string value)
    {
        return (value ?? string.Empty).Replace("'", "''");
    }
}
