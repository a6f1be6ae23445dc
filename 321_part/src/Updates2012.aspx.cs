/*
 * Runs a one-time database upgrade from a web page: it shows when the schema was last updated next
 * to the code's own update marker, and only an admin who re-enters the admin password can apply
 * it. Page_Load fills the labels and opens the first popup, btnOk_Click opens the password popup
 * for the admin user, and btnConfirmOk_Click runs every schema and data change in a fixed order.
 * Most steps are guarded by existence checks, so running the update again mostly skips work
 * already done. All database access goes through the single FunctionClassObj instance, and dtTemp
 * is reused as the scratch result of each query.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class Updates2012 : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper instance through which every query, command and schema check on this page is
    /// sent.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Scratch table reused for several unrelated queries; each loop below reads the rows from the
    /// most recent assignment, so it must not be reassigned inside a loop.
    /// </summary>
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Marker shown in lblUpdate for the update code built into this page, so an admin can compare
    /// it with the Last_Updated_On value read from Company_Setup.
    /// </summary>
    static string Last_Update_Date = "31 December 2012 21:12:33:310";
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Runs on every request, including postbacks, before the click handlers, so a message
            // from an earlier request is cleared and only a handler that runs now can show a new
            // one.
            this.ShowError.Visible = false;
            this.ErrorMessage.Text = string.Empty;
            if (!Page.IsPostBack)
            {
                // The login check runs only on the first GET; on postbacks the page relies on the
                // button handlers.
                if (Session["UserId"] == null)
                {
                    Server.Transfer("~/Login.aspx", false);
                }

                // SQL Server CONVERT style 13 formats the date as day, month name, year and time
                // to milliseconds, the same shape as Last_Update_Date, so the two labels can be
                // compared by eye.
                dtTemp = FunctionClassObj.GetData("SELECT TOP 1 Convert(varchar,Last_Updated_On,13),Updated_By FROM Company_Setup");
                // When Company_Setup has no rows, all three labels keep their markup defaults,
                // including lblUpdate.
                if (dtTemp.Rows.Count > 0)
                {
                    this.lblUpdatedOn.Text = dtTemp.Rows[0][0].ToString();
                    this.lblUpdatedBy.Text = dtTemp.Rows[0][1].ToString();
                    this.lblUpdate.Text = Last_Update_Date;
                }
                // Opens the first confirmation popup on initial load; its OK and Cancel buttons
                // post back to btnOk_Click and btnCancel_Click.
                this.ModalPopupExtender1.Show();
            }
        }
        catch (Exception ex)
        {
            this.ShowError.Visible = true;
            this.ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    protected void btnOk_Click(object sender, EventArgs e)
    {
        // Convert.ToString turns a missing session value into an empty string, so a null UserName
        // falls into the else branch instead of throwing; ToLower makes the match
        // case-insensitive, so "Admin" also passes.
        if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
        {
            // The second popup holds the Admin_Password box that btnConfirmOk_Click checks.
            this.Modalpopupextender2.Show();
        }
        else
        {
            this.DisplayMessage("Only Admin can update software.");
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }

    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // The trimmed input is hashed with GetHash and compared with the stored User_Pwd of
            // the user named admin, whoever is logged in; on a mismatch nothing below runs and
            // only the message at the else branch is shown.
            if (FunctionClassObj.GetHash(this.Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'"))
            {
                // Last Update Code start
                // Last Update Date : 31 December 2012 21:12:33:310
                FunctionClassObj.AddColumn("Process", "Duplicate_No_In_File", "Bit", "1");
                // Schema steps run in a fixed order because later steps use columns and tables
                // created by earlier ones.
                FunctionClassObj.AddColumn("Campaign_Master", "Enable_Dial", "Bit", "1");
                // These menu updates and deletes carry no guards; running them again sets the same
                // values or finds no rows, so they stay repeatable.
                FunctionClassObj.ExecuteCommand("UPDATE Menu_Master SET Sub_Menu_Type = 1,Order_No = 2 WHERE Form_Url = 'BranchMaster.aspx'");
                FunctionClassObj.ExecuteCommand("UPDATE Menu_Master SET Order_No = 3 WHERE Form_Url = 'PBXMaster.aspx'");
                FunctionClassObj.ExecuteCommand("if exists(select Form_Url from Menu_Master WHERE Form_Url = 'BranchRights.aspx') DELETE Menu_Master WHERE Form_Url = 'BranchRights.aspx'");
                FunctionClassObj.ExecuteCommand("UPDATE Menu_Master SET Form_Url = 'GroupRights.aspx' WHERE Form_Url = 'UserGroupMaster.aspx'");
                FunctionClassObj.ExecuteCommand("DELETE Menu_Master WHERE Menu_Name = 'Group Rights'");
                FunctionClassObj.ExecuteCommand("DELETE Menu_Master WHERE Form_Url IN('UserRights.aspx','ProcessRights.aspx')");
                FunctionClassObj.AddColumn("Company_SetUp", "DND_Table_Name", "Varchar(100)");
                FunctionClassObj.AddColumn("Company_SetUp", "DND_Phone_No_Field_Name", "Varchar(30)");

                // The IF NOT Exists guard keeps a repeated update from inserting a second DND menu
                // row; the other menu inserts below use the same pattern.
                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'DND.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('DND.aspx','DND','Transaction',40)");

                FunctionClassObj.AddColumn("Process", "Agent_Dashboard_Script", "int", "0");
                FunctionClassObj.AddColumn("Process", "Callback_Popup_Time", "int", "0");
                FunctionClassObj.AddColumn("Campaign_Master", "Retain_Callback", "bit", "0");
                FunctionClassObj.CreateTable("EmailTemplate_Attachement", "Attachement_Id Int IDENTITY(1,1),Email_Template_ID Int,Attachement_Description Varchar(200),Attachement_Path Varchar(200),time_stamp timestamp");
                FunctionClassObj.AddColumn("Company_Setup", "Admin_Reset_Pwd_Days", "Int", "15");
                FunctionClassObj.AddColumn("Company_Setup", "Agent_Reset_Pwd_Days", "Int", "15");

                // Same one-time insert as the guarded commands, but the count is checked in C#:
                // the row is inserted only while no MergeFile.aspx row exists.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(Form_Url) FROM Menu_Master WHERE Form_Url = 'MergeFile.aspx'") == 0)
                {
                    FunctionClassObj.ExecuteCommand("INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) VALUES('MergeFile.aspx','Merge File','Transaction',27)");
                }

                FunctionClassObj.AddColumn("Company_Setup", "Software_Key", "Varchar(100)");
                FunctionClassObj.AddColumn("Company_Setup", "SW_Modules", "Varchar(100)");
                FunctionClassObj.AddColumn("Company_Setup", "AMC_Upto", "Varchar(100)");
                FunctionClassObj.AddColumn("Company_Setup", "Start_Date", "Varchar(100)");
                FunctionClassObj.AddColumn("Company_Setup", "isDemo", "Varchar(10)");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Skill_Level", "Int", "0");
                FunctionClassObj.AddColumn("Process_Master", "Agent_Visible", "bit", "1");
                FunctionClassObj.AddColumn("Campaign_Master", "Prifix_To_Dial", "Varchar(10)");

                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'FileReports.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) VALUES('FileReports.aspx','File Reports','Report',27)");
                FunctionClassObj.AddColumn("Process_Log", "Remarks", "Text");
                FunctionClassObj.AddColumn("Process", "IsClosed", "Bit", "0");
                FunctionClassObj.AddColumn("Process", "IsBackend", "Bit", "0");
                // The check matches only while Last_Call_Log is still of type bit, so the type
                // change and the value remap run once; after the ALTER the data type is int and
                // the count is 0.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(data_type) FROM information_schema.columns WHERE table_name = 'Report_Master' AND column_name = 'Last_Call_Log' AND data_type = 'bit'") > 0)
                {
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Report_Master ALTER COLUMN Last_Call_Log Int");
                    // After widening to Int, old 0 values become 2 while 1 stays 1. For example,
                    // rows holding 0, 1 and 0 become 2, 1 and 2.
                    FunctionClassObj.ExecuteCommand("UPDATE Report_Master SET Last_Call_Log = 2 WHERE Last_Call_Log = 0");
                }

                FunctionClassObj.AddColumn("Report_Master", "Report_Query", "Varchar(MAX)");

                // In LIKE each underscore matches exactly one character, so per-process log tables
                // such as Process_5_Log match; the result is read by both loops that follow.
                dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE name Like 'Process_%_Log' AND name != 'Process_Sub_Master'");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    FunctionClassObj.AddColumn(dtTemp.Rows[i][0].ToString(), "CallBack_Dialed_PhoneNo", "Varchar(16)");
                    FunctionClassObj.AddColumn(dtTemp.Rows[i][0].ToString(), "CallBack_Dial_Time", "Datetime");
                }

                // Reuses the same table list as the loop above, which is why dtTemp is not
                // reassigned between the two loops.
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    FunctionClassObj.AddColumn(dtTemp.Rows[i][0].ToString(), "HangupCause_Code", "Int");
                }
                FunctionClassObj.AddColumn("Process", "Dial_AlternateNo", "bit", "0");
                FunctionClassObj.AddColumn("CDR", "Reason", "Varchar(10)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "TL_Name", "Varchar(30)");
                FunctionClassObj.AddColumn("Campaign_Master", "Call_Log_Count", "Int", "10");
                FunctionClassObj.AddColumn("Campaign_Master", "Call_Log_Any_Campaign", "Bit", "1");

                // For each process id, builds an indexed view over that process's master table
                // joined with Campaign_Mapping and File_Master.
                dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process ORDER BY Pid");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    String viewName = "IPCapture" + dtTemp.Rows[i][0].ToString();
                    // The view is created only when it does not exist yet and both base tables are
                    // present, so processes without a master table are skipped.
                    if (!FunctionClassObj.IsViewExist(viewName) && FunctionClassObj.IsTableExist("Process_" + dtTemp.Rows[i][0].ToString() + "_Master") && FunctionClassObj.IsTableExist("Campaign_Mapping"))
                    {
                        // SQL Server requires SCHEMABINDING and two-part dbo. names before a view
                        // can be indexed. The view keeps only undialed rows from active files that
                        // are not marked stop-calling or do-not-call, and it prefers
                        // Call_Again_PhoneNo over Phone_No. For example, for Pid 7 it reads
                        // dbo.Process_7_Master and is named IPCapture7.
                        String mySqlQuary = "CREATE VIEW " + viewName + " with SCHEMABINDING AS SELECT SrNo,ISNULL(Call_Again_PhoneNo,Phone_No) Phone_No,Call_Again_Time,Campaign_Mapping.Agent_Id,Campaign_Mapping.Customer_ID,Campaign_Id,No_Of_Attempts FROM dbo.Campaign_Mapping,dbo.Process_" + dtTemp.Rows[i][0].ToString() + "_Master as Process_Master,dbo.File_Master WHERE Campaign_Mapping.Customer_ID = Process_Master.Master_ID  AND Campaign_Mapping.File_Id = File_Master.File_Id AND File_Master.isActive = 1 AND Dialed = 0 AND (Stop_Calling IS NULL OR Stop_Calling = 0) AND (Do_Not_Call IS NULL OR Do_Not_Call = 0)";
                        FunctionClassObj.ExecuteCommand(mySqlQuary);

                        if (!FunctionClassObj.IsIndexExist(viewName, viewName + "_SrNo"))
                        {
                            // A view must have a unique clustered index before it can have any
                            // other index, so this must run before the CreateIndex call below;
                            // SrNo is the unique key.
                            FunctionClassObj.ExecuteCommand("CREATE UNIQUE CLUSTERED INDEX " + viewName + "_SrNo ON " + viewName + "(SrNo ASC)");
                        }
                        // The condition index on Call_Again_Time and Campaign_Id is added after
                        // the clustered index because SQL Server rejects a nonclustered index on a
                        // view that has no clustered index.
                        FunctionClassObj.CreateIndex(viewName + "_Condition", viewName, "Call_Again_Time,Campaign_Id", "Customer_ID,Phone_No,SrNo,No_Of_Attempts");
                    }
                }
                
                // Creates DID_Master with its base columns; the AddColumn calls that follow extend
                // it and must come after this call.
                FunctionClassObj.CreateTable("DID_Master", "DID_Master_ID Int IDENTITY(1,1),DID_No Varchar(16),Script_Id Int,Template_Id Int,time_stamp timestamp");
                FunctionClassObj.AddColumn("DID_Master", "Mobile_No", "VARCHAR(50)");
                FunctionClassObj.AddColumn("DID_Master", "Email_Id", "VARCHAR(100)");
                FunctionClassObj.AddColumn("DID_Master", "Account_Id", "Int", "0");
                FunctionClassObj.AddColumn("DID_Master", "EmailTemplate_Id", "Int", "0");
                FunctionClassObj.AddColumn("DID_Master", "Description", "VARCHAR(80)");
                FunctionClassObj.AddColumn("DID_Master", "DID_Pwd", "VARCHAR(30)");
                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'DIDMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('DIDMaster.aspx','DID Master','Master',10,5)");
                FunctionClassObj.AddColumn("Import_Log", "Master_Insert", "Int");
                FunctionClassObj.AddColumn("Import_Log", "Master_Update", "Int");
                FunctionClassObj.AddColumn("Import_Log", "Campaign_Insert", "Int");
                FunctionClassObj.AddColumn("Import_Log", "Campaign_Update", "Int");
                FunctionClassObj.AddColumn("CallStatus", "AutoCallback_Days", "Int", "0");
                FunctionClassObj.AddColumn("CallStatus", "AutoCallback_Hrs", "Int", "0");
                FunctionClassObj.AddColumn("CallStatus", "AutoCallback_Mins", "Int", "0");
                FunctionClassObj.AddColumn("HangupCause_Master", "AutoCallback_Days", "Int", "0");
                FunctionClassObj.AddColumn("HangupCause_Master", "AutoCallback_Hrs", "Int", "0");
                FunctionClassObj.AddColumn("HangupCause_Master", "AutoCallback_Mins", "Int", "0");
                FunctionClassObj.AddColumn("Process", "Default_Disposition", "Varchar(60)");
                FunctionClassObj.AddColumn("Company_Setup", "Max_PhoneNo_Length", "Int", "0");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "LastIVRDigit", "Char(2)");
                FunctionClassObj.AddColumn("CDR", "LastIVRDigit", "Char(2)");
                FunctionClassObj.AddColumn("Process", "Allow_Set_Callback", "Bit", "1");

                FunctionClassObj.CreateTable("PBXGroup_Master", "Group_Id Int IDENTITY(1,1),Group_Name Varchar(30),time_stamp timestamp");
                // Runs after the PBXGroup_Master creation so that the Group_Id columns added here
                // and below have a group table to refer to.
                FunctionClassObj.AddColumn("DID_Master", "Group_Id", "Int", "0");
                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'PBXGroupMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('PBXGroupMaster.aspx','PBX Group Master','Master',9,5)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Group_Id", "Int", "0");
                FunctionClassObj.AddColumn("User_Master", "Group_Id", "Int", "0");
                FunctionClassObj.AddColumn("User_Master", "Extention_From", "Varchar(10)");
                FunctionClassObj.AddColumn("User_Master", "Extention_To", "Varchar(10)");
                FunctionClassObj.CreateTable("Conference", "[ROOM_NO] [varchar](15),[POSITION] [int],[CALLER_ID] [varchar](16),[JOINEE] [varchar](12),[CHANNEL] [varchar](25),[START_TIME] [datetime],[TIME_LIMIT_S] [int]");
                FunctionClassObj.CreateTable("Conference_Call", "[ROOM_NO] [varchar](15),[POSITION] [int],[CALLER_ID] [varchar](16),[JOINEE] [varchar](12),[CHANNEL] [varchar](25),[START_TIME] [datetime],[DURATION] [int]");
                FunctionClassObj.AddColumn("Report_Master", "Campaign_Unique", "Bit", "0");
                // ExtentionNo is added under the new name, the values of the old Extention_No
                // column are copied across, and only then is the old column dropped.
                FunctionClassObj.AddColumn("Admin_Agent_Master", "ExtentionNo", "Varchar(15)");
                // The existing-column check turns the copy and drop into a one-time step; on a
                // rerun Extention_No is gone and both statements are skipped.
                if (FunctionClassObj.IsColumnExist("Admin_Agent_Master", "Extention_No"))
                {
                    FunctionClassObj.ExecuteCommand("UPDATE Admin_Agent_Master SET ExtentionNo = Extention_No");
                    FunctionClassObj.DropColumn("Admin_Agent_Master", "Extention_No");
                }
                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ConferenceLogReport.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('ConferenceLogReport.aspx','Conference Call Log','Report',30,0)");
                // Placed after Conference_Call is created, on which it depends.
                FunctionClassObj.AddColumn("Conference_Call", "Unique_Id", "Varchar(20)");
                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ImportLog.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('ImportLog.aspx','Import Log','Master',22,7)");
                FunctionClassObj.AddColumn("Dashboard_Master", "IsEditable", "Bit", "0");
                FunctionClassObj.AddColumn("Campaign_Master", "Call_Log_Active_File", "Bit", "0");
                FunctionClassObj.AddColumn("CDR", "PRI_No", "Int");
                // The TMS tables are optional, so their columns are added only where the table
                // exists.
                if (FunctionClassObj.IsTableExist("TMS_Queue_Master"))
                {
                    FunctionClassObj.AddColumn("TMS_Queue_Master", "Auto_Email_To", "Varchar(MAX)");
                }
                FunctionClassObj.AddColumn("Admin_Extention_Master", "No_CRM", "Bit", "0");

                if (FunctionClassObj.IsTableExist("TMS_Conversation_Master"))
                {
                    FunctionClassObj.AddColumn("TMS_Conversation_Master", "Email_Message_Id", "Varchar(500)");
                }
                FunctionClassObj.AddColumn("SMS_Disposition", "Send_To_Branch", "Bit", "0");
                FunctionClassObj.AddColumn("Campaign_Master", "IVR_No", "Int", "0");
                FunctionClassObj.AddColumn("Campaign_Master", "IVR_Calls", "Int", "0");
                FunctionClassObj.AddColumn("Process", "Duplicate_No_In_Process", "Bit", "0");
                FunctionClassObj.AddColumn("Campaign_Mapping", "LastIVRDigit", "Char(2)");
                FunctionClassObj.AddColumn("Process", "Enable_Attachment_Master", "Bit", "0");
                // RegisteredModule must exist before the later menu inserts that name it in their
                // column list, or those inserts would fail.
                FunctionClassObj.AddColumn("Menu_Master", "RegisteredModule", "Bit", "1");
                FunctionClassObj.CreateTable("Contact_Master_Rights", "Contact_Rights_Id int IDENTITY(1,1) PRIMARY KEY,ProcessId int,User_Id int,Insert_Rights bit,Update_Rights bit,Delete_Rights bit");

                // The SELECT returns 1 only when the Branch_Id 0 row exists; otherwise the 'None'
                // branch is inserted with an explicit id. IDENTITY_INSERT is switched on and off
                // in the same command so the explicit value is allowed for this one insert.
                if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Branch_Master WHERE Branch_Id = 0") != 1)
                {
                    FunctionClassObj.ExecuteCommand("SET IDENTITY_INSERT Branch_Master ON;INSERT INTO Branch_Master(Branch_Id,Branch_Name) Values(0,'None');SET IDENTITY_INSERT Branch_Master OFF;");
                }
                FunctionClassObj.AddColumn("Process", "Save_Url", "Varchar(500)");
                // Group_By is seeded only when the column is first created: each row copies
                // Order_BY, and rows left NULL become 0. For example, Order_BY 1 gives Group_By 1,
                // and Order_BY NULL gives Group_By 0.
                if (!FunctionClassObj.IsColumnExist("Report_Details", "Group_By"))
                {
                    FunctionClassObj.AddColumn("Report_Details", "Group_By", "Bit");
                    FunctionClassObj.ExecuteCommand("UPDATE Report_Details SET Group_By = Order_BY");
                    FunctionClassObj.ExecuteCommand("UPDATE Report_Details SET Group_By = 0 WHERE Group_By IS NULL");
                }

                FunctionClassObj.AddColumn("Admin_Extention_Master", "Context_DND", "Varchar(150)");
                FunctionClassObj.AddColumn("Process", "Hide_Phone_No", "Bit", "0");
                FunctionClassObj.AddColumn("Report_Master", "Disposed_By", "Int", "0");
                FunctionClassObj.AddColumn("CallStatus", "IsSetCallBack", "Bit", "0");
                FunctionClassObj.AddColumn("CallStatus", "Script_Id", "Int", "0");
                FunctionClassObj.AddColumn("Input_Master", "Display_Attachements", "Bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Show_Sql_Statement", "Bit", "0");
                FunctionClassObj.AddColumn("File_Master", "File_Priority", "Int", "0");
                FunctionClassObj.AddColumn("User_Master", "Show_Sql_Statement", "Bit", "0");
                FunctionClassObj.AddColumn("Campaign_Master", "Prifix_To_Dial_Other", "Varchar(10)");
                FunctionClassObj.AddColumn("Dashboard_Master", "Only_Last_Call_Log", "Bit", "0");

                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'AMSLogGraph.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('AMSLogGraph.aspx','AMS Graph','Report',28,0,1);");

                // The table is created and seeded only when it is absent, so the fourteen state
                // rows are inserted once; Display_Name is the primary key, so the seed values must
                // stay distinct.
                if (!FunctionClassObj.IsTableExist("AMS_State_Master"))
                {
                    FunctionClassObj.CreateTable("AMS_State_Master", "Display_Name Varchar(30) Primary Key,Value_Name Varchar(30)");
                    FunctionClassObj.ExecuteCommand("INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Call_Ansd','Call Ansd(Count)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Call_Abnd','Call Abnd(Count)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Outgoing_Call','Outgoing Call(Count)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Total_Ring','Total Ring(Count)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Total_Break','Total Break(Count)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Total_Email','Total Email(Count)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Incoming_Talk_Time','Incoming(Total Time)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Outgoing_Talk_Time','Outgoing(Total Time)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Email_Time','Email Time(Total Time)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Total_Ring_Time','Ring(Total Time)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Abandon_Time','Abandon Time(Total Time)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Idle_Time','Idle Time(Total Time)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Break_Time','Break Time(Total Time)'); INSERT INTO AMS_State_Master(Value_Name,Display_Name)  Values('Busy','Busy Time(Total Time)');");
                }
                FunctionClassObj.AddColumn("Report_Master", "IsAgentReport", "Bit", "0");
                FunctionClassObj.AddColumn("Dashboard_Master", "Dashboard_Remarks", "Varchar(100)");
                FunctionClassObj.AddColumn("Input_Master", "Input_Remarks", "Varchar(100)");

                FunctionClassObj.CreateTable("Case_Mapping", "[SrNo] [int] IDENTITY(1,1) NOT NULL,Process_Id [int] NULL,[Master_Id] [int] NULL,[User_Id] [int] NULL,[Input_Id] [int] NULL");
                // Reloads the process list because dtTemp was last used for other results, then
                // gives each existing per-process master table two datetime columns.
                dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process ORDER BY Pid");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    if (FunctionClassObj.IsTableExist("Process_" + dtTemp.Rows[i][0].ToString() + "_Master"))
                    {
                        FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Master", "SANAssigned_Date", "datetime");
                        FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Master", "SANClose_Date", "datetime");
                    }
                }

                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'CaseAssignment.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('CaseAssignment.aspx','Case Assignment','CaseAssignment',1,1,1);");
                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'CaseDashboard.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('CaseDashboard.aspx','My Cases','CaseAssignment',2,2,1);");
                FunctionClassObj.AddColumn("Dashboard_Master", "Dashboard_Query", "Varchar(MAX)");
                FunctionClassObj.AddColumn("Process", "Calling_Order_By", "Varchar(150)");
                FunctionClassObj.AddColumn("Process_Master", "Calling_Order_By", "Bit", "0");

                // Creates the four tables behind the custom report designer and search menu
                // entries inserted just after; they share Report_Id as their link.
                FunctionClassObj.CreateTable("Custom_Report_Master", "[Report_Id] [int] IDENTITY(1,1) NOT NULL,[Report_Name] [varchar](60) NULL,[Report_Query] [varchar](max) NULL,[Allow_Export] [bit] NULL,[time_stamp] [timestamp] NOT NULL");
                FunctionClassObj.CreateTable("Custom_Report_Details", "[Report_Id] [int] NULL,[Field_Name] [varchar](100) NULL,[Function_Name] [varchar](30) NULL,[Order_By] [bit] NULL,[Field_Type] [varchar](20) NULL,[Field_Formula] [varchar](max) NULL,[Display_Name] [varchar](100) NULL,[Criteria] [varchar](200) NULL,[Visible_Field] [bit] NULL,[Field_Serial_No] [int] NULL,[Order_No] [int] NULL,[Grand_Total] [varchar](10) NULL,[Group_By] [bit] NULL");
                FunctionClassObj.CreateTable("Custom_Report_Tables", "[Report_Id] [int] NULL,[Left_Table_Name] [varchar](40) NULL,[Left_Column_Name] [varchar](40) NULL,[Join_Name] [varchar](20) NULL,[Right_Table_Name] [varchar](40) NULL,[Right_Column_Name] [varchar](40) NULL,[Order_No] [int] NULL");
                FunctionClassObj.CreateTable("Custom_Report_SearchFields", "[Report_Id] [int] NULL,[Search_Field] [varchar](100) NULL,[Display_Field] [varchar](100) NULL,[Default_Value] [varchar](100) NULL,[Allow_Null] [bit] NULL,[By_Other_Db] [bit] NULL,[Control_Type] [varchar](20) NULL,[Combo_Value] [varchar](max) NULL");


                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'CustomReportDesigner.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('CustomReportDesigner.aspx','Custom Report Master','Master',23,8,1);");
                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'CustomReportSearch.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('CustomReportSearch.aspx','Custom Report','Report',28,NULL,1);");

                FunctionClassObj.AddColumn("CDR", "Feedback", "CHAR(2)");
                // When the per-process colour column first appears, every Process row gets the
                // company-wide Software_BackColor. A NULL result becomes an empty string, and
                // single quotes are doubled so the value stays one string literal.
                if (!FunctionClassObj.IsColumnExist("Process", "Software_BackColor"))
                {
                    FunctionClassObj.AddColumn("Process", "Software_BackColor", "Varchar(10)");
                    String BackColor = FunctionClassObj.ExecuteScalarString("SELECT Software_BackColor FROM Company_Setup");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET Software_BackColor = '" + (BackColor ?? string.Empty).Replace("'", "''") + "'");
                }

                // Lists every user table except registration and the names caught by the NOT LIKE
                // patterns, where each underscore matches one character. ORDER BY gives a stable
                // processing order.
                dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE Type = 'u' AND name NOT LIKE 'Process___Master' AND name NOT LIKE 'Process___Log' AND name <> 'registration' ORDER BY name");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    String TableName = dtTemp.Rows[i]["name"].ToString();
                    if (FunctionClassObj.IsColumnExist(TableName, "time_stamp"))
                    {
                        // SQL Server allows only one timestamp column per table, so the old
                        // time_stamp column is dropped before a fresh one of type timestamp is
                        // added under the same name.
                        FunctionClassObj.DropColumn(TableName, "time_stamp");
                        FunctionClassObj.AddColumn(TableName, "time_stamp", "timestamp");
                    }
                }

                // Has no WHERE clause, so every extension row loses its live call and login state.
                // This is why the success message asks users to close the browser and log in
                // again.
                String Extn_Upd_Query = "UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Dial_Time = NULL,State = NULL, Agent_Name = NULL,Campaign_Id = NULL,Log_In_Time = NULL,Last_Time = NULL,CRM_State = NULL,State_Time = NULL, Unique_Id = NULL,Call_Connected = 0,Call_Count = 0,PBX_Login = 0,Last_Call_Save_Time = GETDATE()";
                FunctionClassObj.ExecuteCommand(Extn_Upd_Query);

                if (FunctionClassObj.IsColumnExist("Company_Setup", "Last_Updated_On"))
                {
                    // Records when and by whom the update ran, which Page_Load shows on the next
                    // visit. The user name has its quotes doubled before being embedded.
                    FunctionClassObj.ExecuteCommand("UPDATE Company_Setup SET Last_Updated_On = GETDATE(),Updated_By = '" + Session["UserName"].ToString().Replace("'", "''") + "'");
                }
                // Last Update Code End
                this.ShowError.Visible = true;
                // Success is reported through the same ShowError panel used for errors.
                ErrorMessage.Text = " CRM Updated Successfully !! Now Please Close Your Browser and Re-Login.";
            }
            else
            {
                // A wrong password leaves the database unchanged, because the check comes before
                // every step.
                this.DisplayMessage("Invalid Password.Unable to update software.");
            }
        }
        catch (Exception ex)
        {
            // An exception stops the remaining steps, and only its message is shown. The steps are
            // not wrapped in a transaction here, so a rerun must pass over work already done,
            // which the existence checks allow.
            this.ShowError.Visible = true;
            this.ErrorMessage.Text = "Error : " + ex.Message;
        }
    }

    /// <summary>
    /// Shows a plain message in the shared error panel; the handlers use it for rejections such as
    /// a non-admin user or a wrong password.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        this.ShowError.Visible = true;
        this.ErrorMessage.Text = msg;
    }
}
