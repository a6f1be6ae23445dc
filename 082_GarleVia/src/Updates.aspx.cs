/*
 * Drives a database schema upgrade from an admin page. Page_Load shows who last ran the upgrade
 * and when. btnOk_Click opens a confirmation popup only for the user named admin, and
 * btnConfirmOk_Click checks the password typed there before running a long, fixed sequence of
 * steps. The steps add columns, create tables and indexes, convert column types, build per-process
 * tables, seed menu and hangup-cause rows, rebuild time_stamp columns, reset extension state,
 * stamp Company_Setup and reindex. Every step goes through one FunciotnClass instance and reuses
 * the dtTemp scratch table. The helper methods at the end build SQL text with single quotes
 * doubled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class Updates : System.Web.UI.Page
{
    #region Declarations
    /// <summary>
    /// Every query, DDL command and password helper on this page goes through this one
    /// FunciotnClass instance. A Web Forms page object is created per request, so each request gets
    /// its own instance.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Scratch table that each GetData call replaces. The loops below read whatever the most recent
    /// GetData stored here. Putting a new query before a loop changes which rows that loop visits.
    /// </summary>
    DataTable dtTemp = new DataTable();

    /// <summary>
    /// Static field, so its initializer runs once for the AppDomain when the class is first used,
    /// not once per request. Page_Load shows it in lblUpdate beside the values read from
    /// Company_Setup.
    /// </summary>
    public static string Last_Update_Date = GarleVia.UpdatesDetails.Last_UpdateOn_Date;
    #endregion

    #region Page Event
    /// <summary>
    /// Fills the last-update labels on the first GET and sends users without a UserId in session to
    /// the login message page. The error panel is cleared on every request, postbacks included, so
    /// a message shows only on the request that set it.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any failure in the session check or the Company_Setup query appears in the page's error
        // panel instead of an error page.
        try
        {
            // Hidden first so that a message left from an earlier postback does not survive into
            // this one.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            // The labels are filled only on the first load. On later postbacks they keep their
            // values through view state, if the markup keeps it enabled.
            if (!IsPostBack)
            {
                // Server.Transfer ends this page's processing, so an anonymous session never
                // reaches the Company_Setup query. The false argument drops the posted form and
                // query string.
                if (Session["UserId"] == null)
                { Server.Transfer("~/Admin/LoginMessage.aspx", false); }
                // CONVERT style 13 renders the date as day, month name, year and a 24-hour time
                // with milliseconds. TOP 1 without ORDER BY returns one arbitrary row, and the
                // UPDATE on Company_Setup near the end of btnConfirmOk_Click has no WHERE clause,
                // which treats it as a one-row settings table.
                dtTemp = FunctionClassObj.GetData("SELECT TOP 1 Convert(varchar,Last_Updated_On,13),Updated_By FROM Company_Setup");
                // With no Company_Setup row, all three labels keep their markup text, including
                // lblUpdate, because it is set only inside this check.
                if (dtTemp.Rows.Count > 0)
                {
                    // Column 0 is the formatted Last_Updated_On string and column 1 is Updated_By.
                    // An empty database value shows as an empty label.
                    lblUpdatedOn.Text = dtTemp.Rows[0][0].ToString();
                    lblUpdatedBy.Text = dtTemp.Rows[0][1].ToString();
                    lblUpdate.Text = Last_Update_Date;
                }
            }
        }
        catch (Exception ex)
        {
            // The exception message is shown as is, prefixed with "Error : ".
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    #endregion

    #region Button Events

    /// <summary>
    /// First step of the two-step upgrade. It only opens the password popup, and the schema work
    /// waits for btnConfirmOk_Click.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        // Convert.ToString turns a missing UserName into an empty string, so an expired session
        // gets the refusal message instead of a NullReferenceException. The lowercase compare lets
        // "Admin" and "ADMIN" through too.
        if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
        {
            // Opens the confirmation popup that holds Admin_Password. Its OK button posts back to
            // btnConfirmOk_Click.
            Modalpopupextender2.Show();
        }
        else
        {
            // Any other user name gets this text in the shared error panel, and the popup stays
            // closed.
            DisplayMessage("Only Admin can update software.");
        }
    }

    /// <summary>
    /// Leaves the page without touching the database.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }

    /// <summary>
    /// Runs the whole upgrade once the password is accepted. Steps run strictly in order and each
    /// goes straight to the database. An exception stops the sequence at that step, and steps
    /// already done stay applied. Several steps depend on earlier ones: Process_Break must be
    /// created before the per-process loop fills it, and several columns are added right before an
    /// UPDATE that writes them. The method ends by stamping Company_Setup and reindexing.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // Two ways to pass. The first hashes the trimmed entry and compares it with User_Pwd
            // of the user named admin. The second strips apostrophes from the trimmed entry and
            // compares it with MasterPassword() using string.CompareTo, which is
            // culture-sensitive. Either match starts the upgrade. If neither matches, the message
            // in the else branch is shown and nothing changes.
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'")
              || Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
            {
                // Blocks the request thread for one second (1000 ms) before the first schema
                // change.
                System.Threading.Thread.Sleep(1000);

                // Each AddColumn call names a table, a column and a SQL type. Where a fourth
                // string such as "0", "10" or "Top" is given, it is passed on to the helper with
                // the rest.
                FunctionClassObj.AddColumn("Process", "Check_DNC", "Bit", "0");
                FunctionClassObj.AddColumn("Menu_Master", "Sub_Menu_Name", "Varchar(30)");
                FunctionClassObj.AddColumn("Process", "Preview_Max_Record", "int", "10");
                FunctionClassObj.AddColumn("Process", "Call_From_Existing_Data", "Bit", "0");

                FunctionClassObj.AddColumn("Campaign_Master", "Set_AutoCallback_On_Incoming_Call", "Bit", "0");
                FunctionClassObj.AddColumn("Report_Master", "With_Call_Recording", "Bit", "0");

                FunctionClassObj.AddColumn("Process", "Heading_Text_Align", "Varchar(5)", "Top");
                // Uses the six-argument InsertIntoMenu overload. Sub_Menu_Type 0 becomes SQL NULL,
                // so the row is written as ('DNCSearchPhoneNo.aspx','Manage DNC
                // PhoneNo','Transaction',42,NULL,1). It is written only if no Menu_Master row has
                // that Form_Url.
                InsertIntoMenu("DNCSearchPhoneNo.aspx", "Manage DNC PhoneNo", "Transaction", 42, 0, 1);

                FunctionClassObj.AddColumn("Process_Master", "Group_Value", "Varchar(30)");
                FunctionClassObj.AddColumn("Campaign_Master", "Group_Id", "int");

                FunctionClassObj.AddColumn("SMS_Disposition", "Can_Admin_Send_SMS", "Bit", "0");
                FunctionClassObj.AddColumn("Email_Disposition", "Can_Admin_Send_Email", "Bit", "0");

                // CreateTable takes the table name and the column list as a T-SQL fragment.
                // Campaign_Disposition_Master has no key.
                FunctionClassObj.CreateTable("Campaign_Disposition_Master", @"Campaign_Id Int,Disposition Varchar(50)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Rec_File_Name", "Varchar(255)");

                // First per-process pass. For every Pid it builds three names; Pid 7 gives
                // Campaign_7_Mapping, Process_7_Log and Process_7_Master. It adds columns to each
                // table only when IsTableExist finds it, so processes missing some of these tables
                // are skipped for that table alone.
                dtTemp = FunctionClassObj.GetData(@"SELECT Pid FROM Process ORDER BY Pid");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    // Pid is read as text from column 0 and pasted straight into the table name.
                    string MappingTable = "Campaign_" + dtTemp.Rows[i][0].ToString() + "_Mapping";
                    if (FunctionClassObj.IsTableExist(MappingTable))
                    {
                        FunctionClassObj.AddColumn(MappingTable, "Data_Churn_Counter", "Int");
                        FunctionClassObj.AddColumn(MappingTable, "Callback_Last_DialTime", "Datetime");
                        FunctionClassObj.AddColumn(MappingTable, "Callbackdial_on_Hold", "Bit", "0");
                    }
                    string logTable = "Process_" + dtTemp.Rows[i][0].ToString() + "_Log";
                    if (FunctionClassObj.IsTableExist(logTable))
                    {
                        FunctionClassObj.AddColumn(logTable, "Callback_Set_Time", "Datetime");
                        FunctionClassObj.AddColumn(logTable, "LastIVRDigits", "Varchar(15)");
                    }
                    string masterTable = "Process_" + dtTemp.Rows[i][0].ToString() + "_Master";
                    if (FunctionClassObj.IsTableExist(masterTable))
                    {
                        FunctionClassObj.AddColumn(masterTable, "SAN_Caller_Name", "Varchar(30)");
                        // IsEdited is given "1" as its fourth value, where most bit columns in
                        // this method get "0".
                        FunctionClassObj.AddColumn(masterTable, "IsEdited", "Bit", "1");
                        FunctionClassObj.AddColumn(masterTable, "SAN_EMAIL_ID", "VARCHAR(70)");
                    }
                }
                // Out_In is added with the same name and type to both AMS_Log and
                // Admin_Extention_Master.
                FunctionClassObj.AddColumn("AMS_Log", "Out_In", "Varchar(10)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Out_In", "Varchar(10)");

                // Group_Id is an identity primary key starting at 1. time_stamp is a SQL Server
                // timestamp (rowversion) column, which the server fills in itself.
                FunctionClassObj.CreateTable("TrunkGroup_Master", @"[Group_Id] [int] IDENTITY(1,1) NOT NULL Primary Key,[Group_Name] [varchar](30) NULL,[time_stamp] [timestamp] NOT NULL ");

                FunctionClassObj.AddColumn("Custom_Report_SearchFields", "Default_Operator", "Varchar(10)");
                // The guard makes the Order_No backfill run only on the call that first adds the
                // column. Later upgrades leave numbering that users have since changed alone.
                if (!FunctionClassObj.IsColumnExist("Custom_Report_SearchFields", "Order_No"))
                {
                    FunctionClassObj.AddColumn("Custom_Report_SearchFields", "Order_No", "Int");
                    // Numbers rows within each Search_Field by ascending Report_Id, matching rows
                    // on auto_e_no. For example, three rows with Search_Field 'Date' in reports 2,
                    // 5 and 9 get Order_No 1, 2 and 3.
                    FunctionClassObj.ExecuteCommand(@"UPDATE Custom_report_SearchFields SET Order_No = Order_No_To 
                                                         FROM (SELECT auto_e_no,ROW_NUMBER() OVER(PARTITION BY Search_Field ORDER BY Report_Id) Order_No_To FROM Custom_report_SearchFields) as temp 
                                                         WHERE temp.auto_e_no = Custom_report_SearchFields.auto_e_no ");
                }
                // Input_Id on Dashboard_Master is added without a fourth value.
                FunctionClassObj.AddColumn("Dashboard_Master", "Input_Id", "Int");

                // Report_Status is NOT NULL with DEFAULT(1), so rows inserted without it come out
                // active.
                FunctionClassObj.CreateTable("Registered_Report_Master", "Auto_SrNo Int IDENTITY(1,1) NOT NULL,Report_Type Varchar(10),Report_Name Varchar(100),Order_No Int,Report_Status Bit DEFAULT(1) NOT NULL");


                // Per-process field definitions are stored by Pid and Field_Name. Combo_Value is
                // varchar(max) to hold long option lists.
                FunctionClassObj.CreateTable("Process_Log_Sub_Table", "Pid int NOT NULL,Field_Name varchar(50) NOT NULL,Field_Type varchar(20) NOT NULL,Field_Length int NULL,Decimal_Length int NULL,Control_Type varchar(20) NOT NULL,Control_Width int NULL,Control_Lines int NULL,Combo_Value varchar(max) NULL,By_Other_DB bit NULL,Default_Value varchar(50) NULL,Order_No int NULL");
                // The table is named "cdr" here and "CDR" further down. SQL Server's default
                // case-insensitive collation treats these as the same table.
                FunctionClassObj.AddColumn("cdr", "DigitSent", "Varchar(15)");

                FunctionClassObj.AddColumn("Campaign_Master", "Dont_Dial_Agent_On_Call", "bit", "0");
                FunctionClassObj.AddColumn("Process", "Dispose_Call_On_Wrapup", "bit", "0");
                FunctionClassObj.AddColumn("Process", "Check_Callback_On_Preview", "bit", "0");
                FunctionClassObj.AddColumn("Process", "Call_Log_Report_Only_Excel", "bit", "0");
                // The fourth value "10" is passed for the dashboard refresh interval.
                FunctionClassObj.AddColumn("Process", "Campaign_Dashboard_Refresh_Interval", "Int", "10");

                // Form_Master and Form_Details are joined by Form_Id. Form_Details repeats most of
                // the field-definition layout of Process_Log_Sub_Table and adds display and
                // editing flags.
                FunctionClassObj.CreateTable("Form_Master", @"[Form_Id] [int] IDENTITY(1,1) NOT NULL,[Form_Name] [varchar](50) NULL,[No_Of_Fields] [int] NULL,[time_stamp] [timestamp] NOT NULL");
                FunctionClassObj.CreateTable("Form_Details", @"[Form_Id] [int] NOT NULL,[Field_Description] [nvarchar](max) NULL,[Field_Name] [varchar](50) NOT NULL,[Group_Name] [varchar](200) NULL,[Call_Status] [varchar](50) NULL,
                     [Field_Type] [varchar](20) NOT NULL,[Field_Length] [int] NULL,[Decimal_Length] [int] NULL,[Control_Type] [varchar](20) NOT NULL,[Control_Width] [int] NULL,
                     [Control_Lines] [int] NULL,[Combo_Value] [varchar](max) NULL,[Default_Value] [varchar](200) NULL,[Allow_Null] [bit] NULL,[Agent_Editable] [bit] NULL,
                     [Show_In_CallTrail] [bit] NULL,[Send_By_EMail] [bit] NULL,[Order_No] [int] NULL,[Unique_Field] [bit] NULL,[Allow_Filter] [bit] NULL,[User_Editable] [bit] NULL,
                     [Remarks] [text] NULL,[By_Other_DB] [bit] NULL,[Add_In_Wave_File] [bit] NULL,[Java_Script] [text] NULL,[Agent_Visible] [bit] NULL,[Calling_Order_By] [bit] NULL,
                     [Show_In_TMS] [bit] NULL,[Group_Value] [varchar](30)");

                #region Convert fields from Text to NVARCHAR(MAX)
                // Type-conversion block. Each check counts how many columns with that table and
                // name have the old type name in sys.types. The ALTER runs only while the count is
                // above zero, so a column already converted is skipped on later runs.
                if (FunctionClassObj.ExecuteScalar(@"SELECT COUNT(1) FROM sys.columns JOIN sys.types on sys.types.system_type_id = sys.columns.system_type_id WHERE OBJECT_ID('Process_Master') = object_id AND sys.columns.name = 'Remarks' AND sys.types.name='text'") > 0)
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Process_Master ALTER Column Remarks NVARCHAR(MAX)");
                if (FunctionClassObj.ExecuteScalar(@"SELECT COUNT(1) FROM sys.columns JOIN sys.types on sys.types.system_type_id = sys.columns.system_type_id WHERE OBJECT_ID('Process_Log') = object_id AND sys.columns.name = 'Remarks' AND sys.types.name='text'") > 0)
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Process_Log ALTER Column Remarks NVARCHAR(MAX)");
                if (FunctionClassObj.ExecuteScalar(@"SELECT COUNT(1) FROM sys.columns JOIN sys.types on sys.types.system_type_id = sys.columns.system_type_id WHERE OBJECT_ID('Script_Master') = object_id AND sys.columns.name = 'Script' AND sys.types.name='text'") > 0)
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Script_Master ALTER Column Script NVARCHAR(MAX)");
                // Email_Subject is checked for varchar, not text. Its ALTER widens it to
                // NVARCHAR(MAX) so it can hold Unicode.
                if (FunctionClassObj.ExecuteScalar(@"SELECT COUNT(1) FROM sys.columns JOIN sys.types on sys.types.system_type_id = sys.columns.system_type_id WHERE OBJECT_ID('Email_Template') = object_id AND sys.columns.name = 'Email_Subject' AND sys.types.name='varchar'") > 0)
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Email_Template ALTER Column Email_Subject NVARCHAR(MAX)");

                if (FunctionClassObj.ExecuteScalar(@"SELECT COUNT(1) FROM sys.columns JOIN sys.types on sys.types.system_type_id = sys.columns.system_type_id WHERE OBJECT_ID('Email_Template') = object_id AND sys.columns.name = 'Email_Content' AND sys.types.name='text'") > 0)
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Email_Template ALTER Column Email_Content NVARCHAR(MAX)");
                if (FunctionClassObj.ExecuteScalar(@"SELECT COUNT(1) FROM sys.columns JOIN sys.types on sys.types.system_type_id = sys.columns.system_type_id WHERE OBJECT_ID('Email_Log') = object_id AND sys.columns.name = 'Subject' AND sys.types.name='text'") > 0)
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Email_Log ALTER Column Subject NVARCHAR(MAX)");
                if (FunctionClassObj.ExecuteScalar(@"SELECT COUNT(1) FROM sys.columns JOIN sys.types on sys.types.system_type_id = sys.columns.system_type_id WHERE OBJECT_ID('Email_Log') = object_id AND sys.columns.name = 'EMail_Message' AND sys.types.name='text'") > 0)
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Email_Log ALTER Column EMail_Message NVARCHAR(MAX)");
                // SMS_Message is converted from varchar to NVARCHAR(500), a bounded size, unlike
                // the MAX targets above.
                if (FunctionClassObj.ExecuteScalar(@"SELECT COUNT(1) FROM sys.columns JOIN sys.types on sys.types.system_type_id = sys.columns.system_type_id WHERE OBJECT_ID('SMS_Log') = object_id AND sys.columns.name = 'SMS_Message' AND sys.types.name='varchar'") > 0)
                    FunctionClassObj.ExecuteCommand("ALTER TABLE SMS_Log ALTER Column SMS_Message NVARCHAR(500)");
                // LastIVRDigit moves from fixed-width char to varchar(15), so stored values are no
                // longer padded with trailing spaces.
                if (FunctionClassObj.ExecuteScalar(@"SELECT COUNT(1) FROM sys.columns JOIN sys.types on sys.types.system_type_id = sys.columns.system_type_id WHERE OBJECT_ID('Admin_Extention_Master') = object_id AND sys.columns.name = 'LastIVRDigit' AND sys.types.name='char'") > 0)
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Admin_Extention_Master ALTER Column LastIVRDigit varchar(15)");

                #endregion
                FunctionClassObj.AddColumn("Process", "Maintain_Calling_Batch", "bit", "0");
                // Calling_Filter_Condition is dropped only while it still exists, so running the
                // upgrade again does not reach DropColumn for it.
                if (FunctionClassObj.IsColumnExist("Admin_Agent_Master", "Calling_Filter_Condition"))
                    FunctionClassObj.DropColumn("Admin_Agent_Master", "Calling_Filter_Condition");

                // Notepad_Id is an identity primary key. Each note stores the agent name as text,
                // not a numeric agent id.
                FunctionClassObj.CreateTable("Agent_Notepad", "Notepad_Id int IDENTITY(1,1) Primary Key,Agent_Name Varchar(30),Notepad Varchar(Max)");

                // The guard makes the Template_Name backfill run only when the column is first
                // added, so names edited later are not replaced.
                if (!FunctionClassObj.IsColumnExist("Email_Template", "Template_Name"))
                {
                    FunctionClassObj.AddColumn("Email_Template", "Template_Name", "Varchar(250)");
                    // Builds a readable name from the subject by removing every "##" and turning
                    // underscores into spaces. For example, "##Order_Confirm##" becomes "Order
                    // Confirm".
                    FunctionClassObj.ExecuteCommand("UPDATE Email_Template SET Template_Name = REPLACE(REPLACE(Email_Subject,'##',''),'_',' ')");
                }

                FunctionClassObj.AddColumn("Campaign_Master", "Open_Customize_URL_Only", "bit", "1");
                FunctionClassObj.CreateTable("DIDIVR_Details", @"DIDIVR_Id int IDENTITY(1,1) Primary Key,DID_No Varchar(30),IVR_Options Varchar(30),IVR_Desc Varchar(500),time_stamp timestamp");
                // Uses the seven-argument overload. Sub_Menu_Type 5 is written as 5, and
                // Sub_Menu_Name is stored as 'Process'.
                InsertIntoMenu("DIDIVRDetails.aspx", "DID IVR Flow Details", "Master", 11, 5, "Process", 1);

                FunctionClassObj.AddColumn("GroupName", "Is_Compulsory", "bit", "0");
                // Adds a column to DIDIVR_Details just after that table's CreateTable call above.
                FunctionClassObj.AddColumn("DIDIVR_Details", "DIDIVR_Remarks", "Varchar(30)");
                FunctionClassObj.AddColumn("Process", "Open_Details_On_Ring", "bit", "0");
                // Six-argument overload with Sub_Menu_Type 0, which is stored as NULL. The row is
                // skipped if LeadAssigmentReport.aspx is already in Menu_Master.
                InsertIntoMenu("LeadAssigmentReport.aspx", "Lead Assigment", "Transaction", 43, 0, 1);

                FunctionClassObj.AddColumn("Process_Master", "Show_in_Callback", "bit", "0");
                FunctionClassObj.AddColumn("Process_Log", "Show_in_Callback", "bit", "0");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Take_Next_Call", "bit", "0");

                // The two Company_Setup delivery flags and the two log status flags are all given
                // "1".
                FunctionClassObj.AddColumn("Company_Setup", "Instant_Email", "bit", "1");
                FunctionClassObj.AddColumn("Company_Setup", "Instant_SMS", "bit", "1");
                FunctionClassObj.AddColumn("SMS_Log", "SAN_SMS_STATUS", "bit", "1");
                FunctionClassObj.AddColumn("Email_Log", "SAN_Email_STATUS", "bit", "1");

                FunctionClassObj.AddColumn("Campaign_Master", "SIP_Auto_Answer", "bit", "0");
                FunctionClassObj.AddColumn("Process", "Agent_Play_Recording", "bit", "0");
                FunctionClassObj.AddColumn("Process", "Allow_Callback_Reshedule", "bit", "0");

                FunctionClassObj.AddColumn("Email_Accounts", "Enable_Incoming_Email", "bit", "0");

                // The five threshold columns are ints given "0".
                FunctionClassObj.AddColumn("Campaign_Master", "Idle_Threshold_Time", "Int", "0");
                FunctionClassObj.AddColumn("Campaign_Master", "Break_Threshold_Time", "Int", "0");
                FunctionClassObj.AddColumn("Campaign_Master", "Outgoing_Threshold_Time", "Int", "0");
                FunctionClassObj.AddColumn("Campaign_Master", "Wrapup_Threshold_Time", "Int", "0");
                FunctionClassObj.AddColumn("Campaign_Master", "Incoming_Threshold_Time", "Int", "0");

                FunctionClassObj.AddColumn("Process", "Hide_Branch_At_Agent", "bit", "0");
                FunctionClassObj.AddColumn("Process", "Allow_NewLead_Button", "bit", "1");


                // Can_Assign_Ticket is added only when TMS_Login_Master exists. The
                // TMS_Login_Master calls further down have no such check.
                if (FunctionClassObj.IsTableExist("TMS_Login_Master"))
                {
                    FunctionClassObj.AddColumn("TMS_Login_Master", "Can_Assign_Ticket", "bit", "1");
                }

                // Group names are limited to 30 characters. time_stamp is a server-maintained
                // rowversion.
                FunctionClassObj.CreateTable("TMS_Group_Master", @"TMS_Group_Id int IDENTITY(1,1) NOT NULL Primary Key,
                                                                    TMS_Group_Name varchar(30) NULL,
                                                                    time_stamp timestamp NOT NULL");

                FunctionClassObj.AddColumn("TMS_Login_Master", "TMS_Group_Id", "Int", "0");
                // Dashboard_Id and Agent_Name connect a dashboard to the agents allowed to see it.
                FunctionClassObj.CreateTable("Dashboard_Rights_Agent", @"Dashboard_Rights_Id Int IDENTITY(1,1) NOT NULL Primary Key,Dashboard_Id Int NULL,Agent_Name varchar(30)");

                FunctionClassObj.AddColumn("TMS_Login_Master", "Can_View_All_Ticket", "bit", "0");

                FunctionClassObj.AddColumn("Process", "Save_Email_To_TMS", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Keep_Temp_Table", "bit", "0");
                FunctionClassObj.AddColumn("User_Master", "Hide_Caller_Id", "bit", "0");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Pause_Ext", "bit", "0");

                FunctionClassObj.AddColumn("Process", "Allow_Edit_Once_Only", "bit", "0");
                FunctionClassObj.AddColumn("Process", "Call_back_Interval_Time", "INT", "0");
                FunctionClassObj.AddColumn("Process", "Stop_Call_Back", "BIT", "0");
                FunctionClassObj.AddColumn("User_Master", "uGSM_SMS_PORT", "INT", "0");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "aGSM_SMS_PORT", "INT", "0");

                // Column names are passed exactly as written, including the trailing space inside
                // "No_Of_Column ".
                FunctionClassObj.AddColumn("GroupName", "Show_heading", "bit", "1");
                FunctionClassObj.AddColumn("GroupName", "No_Of_Column ", "INT", "0");
                FunctionClassObj.AddColumn("Custom_Report_Details", "As_Link", "bit");

                FunctionClassObj.AddColumn("Campaign_Master", "Campaign_Context", "VARCHAR(50)");

                // IsExternalEmail is added only when TMS_Email_Accounts exists.
                if (FunctionClassObj.IsTableExist("TMS_Email_Accounts"))
                {
                    FunctionClassObj.AddColumn("TMS_Email_Accounts", "IsExternalEmail", "bit", "0");
                }

                // TMS_Category_Id is an identity column with no primary key declared.
                FunctionClassObj.CreateTable("TMS_Ticket_Category_Master", @"[TMS_Category_Id] [int] IDENTITY(1,1) NOT NULL,
                     [TMS_Category_Name] [varchar](30) NULL,[time_stamp] [timestamp] NOT NULL");

                FunctionClassObj.AddColumn("Email_Accounts", "Security_Protocol", "VARCHAR(5)");
                FunctionClassObj.AddColumn("Company_Setup", "Online_Date", "datetime");
                FunctionClassObj.AddColumn("Company_Setup", "Punter", "VARCHAR(100)");
                // Lead_Management holds a lead count per process, campaign and agent.
                FunctionClassObj.CreateTable("Lead_Management", @"Pid INT,Campaign_Id INT,Agent_Name VARCHAR(50),No_Of_Lead INT");

                // The clustered primary key on (SrNo, AgentName) makes the database refuse the
                // same serial number twice for one agent. date defaults to the insert time.
                FunctionClassObj.CreateTable("Check_Duplicate_Dial", @"[SrNo] [int] NOT NULL,[AgentName] [varchar](30) NOT NULL,[date] [datetime] NULL DEFAULT (getdate()),
                                                                        CONSTRAINT [PK_Check_Duplicate_Dial] PRIMARY KEY CLUSTERED ([SrNo] ASC,[AgentName] ASC)");

                // Second per-process pass. CreateTable and CreateIndex are called for every Pid
                // with no IsTableExist check. For Pid 7 it targets Process_7_SubLog, adds
                // crm_unique_id to Process_7_Log, and names the index
                // Process_7_sublog_crm_unique_id.
                dtTemp = FunctionClassObj.GetData(@"SELECT Pid FROM Process ORDER BY Pid");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string subLogTableName = "Process_" + dtTemp.Rows[i][0].ToString() + "_SubLog";
                    // SubLog rows are keyed by crm_unique_id, the column added to the matching
                    // Process log in the next call.
                    FunctionClassObj.CreateTable(subLogTableName, @"[crm_unique_id] [varchar](50) NOT NULL,[unique_id] [varchar](30) NULL,[call_type] [varchar](5) NULL,[durn] [decimal](10, 2) NULL");
                    FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Log", "crm_unique_id", " [varchar](50)");
                    // CreateIndex takes the index name, the table and an ascending key column
                    // list.
                    FunctionClassObj.CreateIndex("Process_" + dtTemp.Rows[i][0].ToString() + "_sublog_crm_unique_id", subLogTableName, "[crm_unique_id] ASC");
                }
                FunctionClassObj.AddColumn("Admin_Extention_Master", "crm_unique_id_ext", "VARCHAR(50)");

                FunctionClassObj.AddColumn("TMS_Login_Master", "ISAgent", "Bit", "0");

                // This call passes an empty string as the fourth value, unlike the "0" or "1" used
                // for flags.
                FunctionClassObj.AddColumn("Custom_report_SearchFields", "Parameter", "VARCHAR(30)", "");

                // cPID, cCampaign_ID and cCrm_unique_ID on CDR take the same identifiers that the
                // per-process SubLog and Log tables carry.
                FunctionClassObj.AddColumn("CDR", "cPID", "int", "0");
                FunctionClassObj.AddColumn("CDR", "cCampaign_ID", "int", "0");
                FunctionClassObj.AddColumn("CDR", "cCrm_unique_ID", "VARCHAR(50)");

                FunctionClassObj.AddColumn("HangupCause_Master", "Hangup_Cause_Desc", "VARCHAR(500)");

                FunctionClassObj.AddColumn("Campaign_Master", "Dial_On_Idle", "BIT", "0");
                // Hangup_Cause_Desc on HangupCause_Master is requested a second time here with the
                // same type.
                FunctionClassObj.AddColumn("HangupCause_Master", "Hangup_Cause_Desc", "VARCHAR(500)");

                #region Add column in every mapping Table
                // Third per-process pass. Map_To_Agent is added to every Campaign_{Pid}_Mapping
                // table without checking that the table exists.
                dtTemp = FunctionClassObj.GetData(@"SELECT Pid FROM Process ORDER BY Pid");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string mappingTableName = "Campaign_" + dtTemp.Rows[i][0].ToString() + "_Mapping";
                    FunctionClassObj.AddColumn(mappingTableName, "Map_To_Agent", "BIT", "0");
                }
                #endregion

                // CallStatus gets the same Map_To_Agent column as the mapping tables in the loop
                // above.
                FunctionClassObj.AddColumn("CallStatus", "Map_To_Agent", "BIT", "0");
                FunctionClassObj.AddColumn("File_Master", "Retain_CallBack", "BIT", "0");
                FunctionClassObj.AddColumn("File_Master", "Valid_Up_To", "DATETIME");

                FunctionClassObj.AddColumn("Admin_Extention_Master", "API_NO", "VARCHAR(20)");
                // The index keys are Log_Date and the status flag added earlier in this method.
                // The fourth argument is a further column list handed to CreateIndex.
                FunctionClassObj.CreateIndex("SMS_Log_Log_Date", "SMS_Log", "[Log_Date] ASC,[SAN_SMS_STATUS] ASC", "[Log_Id],[Phone_No],[SMS_Message],[Pid],[Schedule_DateTime]");
                // Same pattern for Email_Log, keyed on Log_Date and SAN_Email_STATUS.
                FunctionClassObj.CreateIndex("Email_Log_log_date", "Email_Log", "[Log_Date] ASC,[SAN_Email_STATUS] ASC", "[Log_Id],[From_Email],[To_EMail],[Subject]");
                FunctionClassObj.AddColumn("Campaign_Master", "Prevent_CallWaiting", "BIT", "0");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Agent_Desc", "VARCHAR(50)");

                FunctionClassObj.AddColumn("TMS_Ticket_Master", "Customer_OrderNo", "VARCHAR(15)");

                FunctionClassObj.AddColumn("User_log", "UserIp", "VARCHAR(15)");


                FunctionClassObj.AddColumn("CallStatus", "Sub_Dispositions", "VARCHAR(300)");
                FunctionClassObj.AddColumn("CallStatus", "Sub_Disposition_Required", "BIT", "0");

                #region Add column in every Log Table
                // Fourth per-process pass. The variable called mappingTableName holds the
                // Process_{Pid}_Log name here, and SAN_Sub_Disposition is added to each log table.
                dtTemp = FunctionClassObj.GetData(@"SELECT Pid FROM Process ORDER BY Pid");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string mappingTableName = "Process_" + dtTemp.Rows[i][0].ToString() + "_Log";
                    FunctionClassObj.AddColumn(mappingTableName, "SAN_Sub_Disposition", "VARCHAR(30)");
                }
                #endregion
                // Created before the next loop, because that loop reads and inserts into
                // Process_Break.
                FunctionClassObj.CreateTable("Process_Break", "PId INT,Break_Id INT");

                #region Create File Table for all campaign separately
                // Fifth per-process pass. It builds a separate file table for each process and
                // seeds break assignments, then adds transfer columns to the log and a recording
                // column to the SubLog.
                dtTemp = FunctionClassObj.GetData(@"SELECT Pid FROM Process ORDER BY Pid");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string fileTableName = "File_" + dtTemp.Rows[i][0].ToString() + "_Master";
                    // The file table is built only when it does not exist yet and the process has
                    // a mapping table to copy files from.
                    if (!FunctionClassObj.IsTableExist(fileTableName) && FunctionClassObj.IsTableExist("Campaign_" + dtTemp.Rows[i][0].ToString() + "_Mapping"))
                    {
                        // File_Id is an identity primary key, and the remaining columns repeat the
                        // File_Master fields, Retain_CallBack and Valid_Up_To included.
                        FunctionClassObj.CreateTable(fileTableName, @"[File_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,[File_Name] [varchar](200) NULL,[Inserted_On] [datetime] NULL,[Updated_On] [datetime] NULL,
                     [isActive] [bit] NULL,[Mark_For_Deletion] [bit] NULL,[File_Priority] [int] NULL,[Retain_CallBack] [bit] NULL,[Valid_Up_To] [datetime] NULL");
                        // IDENTITY_INSERT is turned on and off inside the same batch so the copied
                        // rows keep their original File_Id values. The UNION joins a fixed row
                        // (File_Id 1, 'Incoming Call') to the distinct File_Master rows used by
                        // this process's mapping, leaving out any other 'Incoming Call' row. For
                        // Pid 3, File_3_Master gets row 1 plus every file that Campaign_3_Mapping
                        // references.
                        FunctionClassObj.ExecuteCommand(@"SET IDENTITY_INSERT " + fileTableName + @" ON INSERT INTO " + fileTableName + @" (File_Id,File_Name,Inserted_On,Updated_On,isActive,
                     Mark_For_Deletion,File_Priority,Retain_CallBack,Valid_Up_To)SELECT DISTINCT 1 File_Id,'Incoming Call' File_Name ,NULL Inserted_On,NULL Updated_On,1 isActive,
                     0 Mark_For_Deletion,0 File_Priority,0 Retain_CallBack,NULL Valid_Up_To UNION 
                     SELECT DISTINCT File_master.File_Id,File_Name,Inserted_On,Updated_On,isActive,
                     Mark_For_Deletion,File_Priority,Retain_CallBack,Valid_Up_To FROM File_Master JOIN Campaign_" + dtTemp.Rows[i][0].ToString() + @"_Mapping ON File_Master.File_Id=Campaign_" + dtTemp.Rows[i][0].ToString() + @"_Mapping.File_Id WHERE File_name !='Incoming Call' SET IDENTITY_INSERT " + fileTableName + @" OFF");
                        // Two indexes are built only right after the table is created: one on
                        // isActive, and one on File_Name with isActive and Mark_For_Deletion as a
                        // further column list.
                        FunctionClassObj.CreateIndex(fileTableName + "_IsActive", fileTableName, "isActive");
                        FunctionClassObj.CreateIndex(fileTableName + "_FileName", fileTableName, "File_Name", "isActive,Mark_For_Deletion");
                    }
                    // Runs for every Pid whether or not the table was just created, including Pids
                    // that have no file table.
                    FunctionClassObj.AddColumn(fileTableName, "Last_DND_update", "DATETIME");
                    // Seeds break assignments only for a process that has no Process_Break rows
                    // yet, so later runs leave the admin's choices alone.
                    if (FunctionClassObj.ExecuteScalar("SELECT Count(*) FROM Process_Break WHERE PId=" + dtTemp.Rows[i][0].ToString()) <= 0)
                    {
                        // Gives the process every break with Break_Id above zero. For example,
                        // with Pid 3 and breaks 0, 1 and 2 in Agent_Break_Master, the rows (3,1)
                        // and (3,2) are inserted.
                        FunctionClassObj.ExecuteCommand("INSERT INTO Process_Break(PId,Break_Id) select " + dtTemp.Rows[i][0].ToString() + ",Break_Id from Agent_Break_Master WHERE Break_Id > 0");

                    }

                    FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Log", "SAN_Transfer_To", "VARCHAR(50)");
                    FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Log", "SAN_Transfer_No", "VARCHAR(16)");
                    // Assumes the Process_{Pid}_SubLog created in the second pass; nothing here
                    // checks that it exists.
                    FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_SubLog", "Rec_File", "VARCHAR(200)");
                }
                #endregion
                FunctionClassObj.AddColumn("Admin_Extention_Master", "ext_hangup_cause", "VARCHAR(10)");

                FunctionClassObj.AddColumn("CDR", "Rec_file", "VARCHAR(100)");

                // New_Update_Date is dropped from TMS_Ticket_Master with no IsColumnExist check,
                // and Read_Date is added right after.
                FunctionClassObj.DropColumn("TMS_Ticket_Master", "New_Update_Date");
                FunctionClassObj.AddColumn("TMS_Ticket_Master", "Read_Date", "Datetime");

                FunctionClassObj.AddColumn("Company_Setup", "Recording_Backup_Path", "VARCHAR(80)");

                FunctionClassObj.AddColumn("Process", "Process_Recording_Folder", "VARCHAR(50)");

                // auto_e_no is an identity column. Each row links one agent name to one process
                // id.
                FunctionClassObj.CreateTable("Admin_Agent_Process", @"[auto_e_no] [int] IDENTITY(1,1) NOT NULL,Pid INT,Agent_Name VARCHAR(50)");

                FunctionClassObj.AddColumn("CDR", "Agent_Ans", "BIT");
                FunctionClassObj.AddColumn("TMS_Ticket_Master", "FollowUpDate", "DATETIME");

                FunctionClassObj.AddColumn("TMS_Ticket_Master", "SUB_Category_Name", "INT");
                // Sub-categories point to their parent through TMS_Category_Id. Names are capped
                // at 30 characters.
                FunctionClassObj.CreateTable("TMS_Ticket_SUB_Category_Master", @"TMS_SUB_Category_Id int IDENTITY(1,1) NOT NULL,
                        TMS_Category_Id int,[TMS_SUB_Category_Name] [varchar](30) NULL,[time_stamp] [timestamp] NOT NULL");
                // Encode_SMS_String is given "1", not the "0" most flags here receive.
                FunctionClassObj.AddColumn("Company_Setup", "Encode_SMS_String", "BIT", "1");

                FunctionClassObj.AddColumn("Agent_Campaign_Skill_Level", "Call_limit", "INT");
                FunctionClassObj.AddColumn("Agent_Campaign_Skill_Level", "Incoming_Calls", "INT");
                FunctionClassObj.AddColumn("Extention_ACD", "Pause_Extention", "BIT");

                FunctionClassObj.AddColumn("Admin_Extention_Master", "DND", "BIT");

                FunctionClassObj.AddColumn("Process", "Open_Search_If_RecordNotExist", "BIT", "0");

                FunctionClassObj.AddColumn("CDR", "SAN_Unique_Id ", "VARCHAR(30)");

                FunctionClassObj.AddColumn("Admin_Extention_Master", "SAN_Master_Id", "INT");

                // MeetMe stores one row per participant position in a room, with caller, joinee,
                // channel and start time. More columns are added to it further down.
                FunctionClassObj.CreateTable("MeetMe", @"[Room_No] [varchar](10) NOT NULL,[Position] [int] NULL,[caller_id] [varchar](16) NULL,[joinee] [varchar](16) NULL,
                     [channel] [varchar](30) NULL,[start_time] [datetime] NULL");

                FunctionClassObj.AddColumn("Campaign_master", "Calling_Delay_Time", "INT", "0");

                // Holiday_Date is a datetime column with no key or uniqueness rule on it.
                FunctionClassObj.CreateTable("Holiday_Master", @"[Holiday_Id] [int] IDENTITY(1,1) NOT NULL,[Holiday_Desc] [varchar](30) NULL,[Holiday_Date] datetime NULL,
                     [time_stamp] [timestamp] NOT NULL");

                FunctionClassObj.AddColumn("Process", "Enable_Show_Detail", "BIT", "0");
                FunctionClassObj.AddColumn("CDR", "Feedback_Time", "datetime");

                FunctionClassObj.AddColumn("Custom_Report_Master", "Rdlc_Report", "VARCHAR(100)");

                // The column is added first so that the UPDATE on the next line can write to it.
                FunctionClassObj.AddColumn("Process_Master", "Calling_Order_By_New", "VARCHAR(5)");
                // Only processes whose old Calling_Order_By is 0 get an empty string. Other rows
                // keep whatever Calling_Order_By_New already holds. This runs on every upgrade.
                FunctionClassObj.ExecuteCommand("UPDATE PROCESS_MASTER SET Calling_Order_By_New='' WHERE Calling_Order_By=0");
                FunctionClassObj.AddColumn("User_Master", "Contact_No", "VARCHAR(16)");

                FunctionClassObj.AddColumn("Company_Setup", "SAN_DND_API", "VARCHAR(200)");
                FunctionClassObj.AddColumn("Company_Setup", "SAN_API_KEY", "VARCHAR(200)");
                FunctionClassObj.AddColumn("Company_Setup", "SAN_API_EMAIL_ID", "VARCHAR(200)");

                FunctionClassObj.AddColumn("TMS_Login_Master", "IsUser", "BIT");
                FunctionClassObj.AddColumn("TMS_Login_Master", "Default_Queue", "INT");
                FunctionClassObj.AddColumn("TMS_Ticket_Master", "Ticket_Created_By", "INT");

                FunctionClassObj.AddColumn("Process", "Mask_Email_ID", "BIT", "0");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "IMEI", "VARCHAR(50)");

                // Uses the separate AddColumnWithDefaultValue helper instead of AddColumn, with
                // the same kind of arguments.
                FunctionClassObj.AddColumnWithDefaultValue("Process_Master", "Show_In_App", "bit", "0");
                FunctionClassObj.AddColumnWithDefaultValue("Process_Log", "Show_In_App", "bit", "0");

                FunctionClassObj.AddColumn("Admin_Agent_Master", "Attachment_Mandatory", "BIT", "0");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Latitude", "VARCHAR(20)");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Longitude", "VARCHAR(20)");

                FunctionClassObj.AddColumn("Campaign_Master", "Hangup_before_SaveNext", "BIT", "0");
                FunctionClassObj.AddColumn("CDR", "call_start_time", "DATETIME");

                FunctionClassObj.CreateTable("Campaign_Rights", "[Rights_Id] [int] IDENTITY(1,1) NOT NULL,[Campaign_Id] [int] NOT NULL,[User_Id] [int] NOT NULL,[View_Campaign] [bit] NOT NULL");

                // Unlike the type-conversion block above, these AlterColumn calls run every time,
                // with no check of the current type.
                FunctionClassObj.AlterColumn("GroupName", "Group_Name", "NVARCHAR(400)");
                FunctionClassObj.AlterColumn("Process_Log", "Group_Name", "NVARCHAR(400)");
                FunctionClassObj.AlterColumn("Process_master", "Group_Name", "NVARCHAR(400)");
                FunctionClassObj.AlterColumn("Custom_Report_Master", "Custom_Query", "NVARCHAR(MAX)");
                FunctionClassObj.AlterColumn("Process_Log", "Combo_Value", "NVARCHAR(MAX)");
                FunctionClassObj.AlterColumn("Process_Master", "Combo_Value", "NVARCHAR(MAX)");
                FunctionClassObj.AddColumn("Process", "Agent_Can_Delete_Attachment", "BIT", "0");
                FunctionClassObj.AddColumn("CallStatus", "Attachment_Mandatory", "BIT", "0");

                FunctionClassObj.AddColumn("Admin_Extention_Master", "Connection_Id", "VARCHAR(100)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Admin_notification", "VARCHAR(200)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "notification_Sender", "VARCHAR(50)");

                FunctionClassObj.AddColumn("CDR", "USER_FIELD", "VARCHAR(50)");
                FunctionClassObj.AddColumn("Attendance_Shift_Master", "Agent_Group_Id", "INT");

                // Process_MASTER_SUB has no key and uses NVARCHAR for the description and option
                // list.
                FunctionClassObj.CreateTable("Process_MASTER_SUB", @"PID INT,Order_No INT,Field_Description NVARCHAR(100),Field_Name VARCHAR(50),Field_Type VARCHAR(20),Field_Length INT,
                            Decimal_Length INT, Control_Type VARCHAR(20), Control_Width INT, Control_Lines INT, Combo_Value NVARCHAR(max), By_Other_DB BIT, Java_Script text, Allow_Null BIT");

                FunctionClassObj.AddColumn("CDR", "cSrNo", "INT");
                FunctionClassObj.AddColumn("CDR", "CMaster_ID", "INT");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "App_Agent", "BIT", "0");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Device_Id", "VARCHAR(300)");
                FunctionClassObj.AddColumn("Company_Setup", "Auth_Key", "VARCHAR(300)");
                FunctionClassObj.AddColumn("Company_Setup", "Sender_Id", "VARCHAR(100)");
                FunctionClassObj.AddColumn("Company_Setup", "Recording_Ip", "VARCHAR(200)");
                FunctionClassObj.AddColumn("Process_Master", "Show_In_CallLog", "bit", "1");
                FunctionClassObj.AddColumn("Process_Log", "Show_In_CallLog", "bit", "1");

                FunctionClassObj.AddColumn("DID_Master", "DID_Name", "VARCHAR(30)");

                FunctionClassObj.AddColumn("Admin_Extention_Master", "Trunk_No", "VARCHAR(30)");

                FunctionClassObj.AddColumn("EMAIL_LOG", "PID", "INT");
                FunctionClassObj.AddColumn("EMAIL_LOG", "MID", "INT");
                FunctionClassObj.AddColumn("Company_Setup", "PBX_Public_IP", "VARCHAR(30)");
                // Log_Date defaults to GETDATE(), so a zip request row gets its time stamp without
                // the caller supplying one.
                FunctionClassObj.CreateTable("Recording_Zip", "Log_Date DATETIME Default GETDATE(),Zip_File_Name VARCHAR(100),Zip_File_Path VARCHAR(200),USER_ID INT,PID INT,resp_time datetime,resp VARCHAR(300)");
                FunctionClassObj.AddColumn("Admin_extention_Master", "Enable_Recording_On_App", "BIT", "1");
                FunctionClassObj.AddColumn("Custom_Report_Master", "App_Report", "BIT", "0");

                // Dynamic_Pacing and Abandon_Call_Per are decimal(5,2), which holds values up to
                // 999.99.
                FunctionClassObj.AddColumn("Campaign_Master", "Dynamic_Pacing", "decimal(5,2)");
                FunctionClassObj.AddColumn("Campaign_Master", "Abandon_Call_Per", "decimal(5,2)");
                FunctionClassObj.AddColumn("Campaign_Master", "Dynamic_Pacing_Time", "INT", "10");
                FunctionClassObj.AddColumn("Campaign_Master", "Enable_Dynamic_Pacing", "BIT", "1");
                // Copies the existing Pacing value into Dynamic_Pacing only where it is still
                // NULL, so pacing already tuned is not overwritten on a later run.
                FunctionClassObj.ExecuteCommand("UPDATE Campaign_Master SET Dynamic_Pacing=Pacing WHERE Dynamic_Pacing IS NULL");

                FunctionClassObj.AddColumn("Company_Setup", "TMS_IP", "VARCHAR(30)");

                // Briefing scripts are NVARCHAR(MAX). The two log tables that follow record who
                // saw which briefing and when.
                FunctionClassObj.CreateTable("Briefing_Master", "Briefing_Id INT IDENTITY(1,1),Briefing_Name NVARCHAR(100),Briefing_Script NVARCHAR(MAX),Process_Id INT,IsActive BIT,time_stamp [timestamp] NOT NULL ");
                FunctionClassObj.CreateTable("Briefing_User_Log", "Log_ID INT IDENTITY(1,1),Briefing_Id INT ,PID INT,Briefing_Name NVARCHAR(100),User_Id INT,Status VARCHAR(30),Log_Date DATETIME");
                FunctionClassObj.CreateTable("Briefing_Agent_Log", "LOG_ID INT IDENTITY(1,1),Briefing_Id INT ,Agent_name varchar(50),Log_Date Datetime,Seen_Time DATETIME");

                FunctionClassObj.AddColumn("Company_Setup", "apply_changes_capture", "BIT", "1");
                FunctionClassObj.CreateTable("Trunk_Status", "trunk_no varchar(30),trunk_g varchar(15),pri_no int,acd_code varchar(4),campaign_id int,queue BIT,DID_No varchar(16),caller_id varchar(16),agent_name varchar(30),phone_no varchar(16),status varchar(30),start_time datetime,Acd_Time DATETIME");
                // Adds B_Script to Briefing_User_Log, which the CreateTable call above defines
                // without it.
                FunctionClassObj.AddColumn("Briefing_User_Log", "B_Script", "NVARCHAR(MAX)");

                FunctionClassObj.AddColumn("PROCESS", "Process_Prefix_To_Dial", "VARCHAR(100)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "SAN_Prefix", "VARCHAR(5)");
                FunctionClassObj.AddColumn("Campaign_Master", "queue_call", "INT");
                FunctionClassObj.AddColumn("Campaign_Master", "queue_wait", "DATETIME");


                FunctionClassObj.AddColumn("Admin_Agent_Master", "Con_Current_Chat", "INT");

                // One configuration row per process and channel setup holds page ids, application
                // credentials, tokens, agent URL and email template ids. Last_Update defaults to
                // the insert time. More provider columns are added to it further down.
                FunctionClassObj.CreateTable("OMNI_Setup", @"Omni_Id int IDENTITY(1,1) NOT NULL,PID int,FB_Page_Name nvarchar(300),FB_Page_Id varchar(20) ,FB_App_Id varchar(20),
                        FB_App_Name nvarchar (300),FB_App_Secret varchar(200) ,FB_User_Access_Token varchar(1000) ,Client_Domain varchar (100) ,CID int,IsActive bit,Agent_Url nvarchar(200),
                        Email_Id varchar(100) NULL,Thanks_Template int NULL,Agent_Not_Available int NULL,Email_Configured_to int NULL,Last_Update DATETIME DEFAULT GETDATE(),time_stamp timestamp NOT NULL");
                // Links a visitor session to the agent session and connection that is serving it.
                FunctionClassObj.CreateTable("Chat_Mapping_Master", @"Mappingid int IDENTITY(1,1) NOT NULL,AgentSessionid varchar (50) , Sessionid varchar(50), CreateDate datetime, Agent_Connectionid varchar(100) ,Agent_name varchar(80)");
                FunctionClassObj.CreateTable("Client_chat_Login", @"id int IDENTITY(1,1) NOT NULL,Emailid varchar(250) ,Name varchar(50),Connection_id varchar(80),Sessionid varchar(50) ,
                            StartDate datetime,EndDate date,Phone varchar(20),URL varchar(100),Notes nvarchar(350) NULL,CID int NULL,ChatType varchar(20) NULL,time_stamp timestamp NOT NULL");
                // The log table repeats the Client_chat_Login columns but has a Log_Date default
                // in place of time_stamp.
                FunctionClassObj.CreateTable("Client_chat_Login_log", @"id int IDENTITY(1,1) NOT NULL,Emailid varchar(250) ,Name varchar(50),Connection_id varchar(80),Sessionid varchar(50) ,
                            StartDate datetime,EndDate date,Phone varchar(20),URL varchar(100),Notes nvarchar(350) NULL,CID int NULL,ChatType varchar(20) NULL,Log_Date datetime DEFAULT GETDATE()");

                // The identity starts at 11, so the first shortcut row gets Id 11, the next 12,
                // and so on.
                FunctionClassObj.CreateTable("Chat_ShortCuts", " [PID] [int] NULL,[CID][int] NULL,[ShortCuts][varchar](10) NULL,[msg][nvarchar](300) NULL,[Id][int] IDENTITY(11, 1) NOT NULL,[time_stamp][timestamp] NOT NULL");

                FunctionClassObj.AddColumn("Process", "Save_next_On_auto_Save", "bit", "0");

                // Holds one row per agent for the record being called, with Log_Date defaulting to
                // the insert time.
                FunctionClassObj.CreateTable("Current_Calling_Data", @"[Agent_Name] [varchar](50) NULL,
                                                                       [Phone_No] [varchar](16) NULL,
                                                                       [Master_Id] [int] NULL,
                                                                       [PId] [int] NULL,
                                                                       [Cid] [int] NULL,
                                                                       [Log_Date] [datetime] DEFAULT GETDATE(),[CallType][varchar](50) NULL");
                FunctionClassObj.AddColumn("User_master", "User_Login_IP", "VARCHAR(20)");

                // Stores incoming lead references by process, campaign, ad and page.
                FunctionClassObj.CreateTable("FaceBook_LEAD", @"PID INT,CID INT,Ad_id VARCHAR(30),CREATED_TIME datetime,Id VARCHAR(30),PAGE_ID VARCHAR(30)");

                FunctionClassObj.CreateTable("Facebook_Comments", @"[Page_Id] [varchar](30) NULL,[Post_Id][varchar](60) NULL,[Comment_Id][varchar](60) NULL,[Comment_from_Id][varchar](60) NULL,
                    [Comment_By][nvarchar](500) NULL,[parent_Id][varchar](60) NULL,[Comment][nvarchar](MAX) NULL,[Comment_Date][datetime] NULL,[LIKE_COUNT][int] NULL,[item][varchar](30) NULL,
                    [reaction_type][varchar](30) NULL,[InOut][varchar](3) NULL,[UserId][int] NULL,[Verb][varchar](20) NULL,[Del_Flag][bit] NULL,[IsSeen][bit] NULL");

                FunctionClassObj.CreateTable("FACEBOOK_POST", @"[Page_Id] [varchar](30) NULL,[Post_Id][varchar](60) NULL,[Created_time][datetime] NULL,[Post_link][varchar](500) NULL,
                    [Post_message][nvarchar](MAX) NULL,[published][varchar](50) NULL,[verb][varchar](50) NULL,[Last_Update][datetime] NULL,[Comment_Count][int] NULL,
                    [LIKE_COUNT][int] NULL,[item][varchar](20) NULL");

                // Raw webhook bodies and headers are stored as MAX text.
                FunctionClassObj.CreateTable("FacebookWebHook_Log", @"[Log_Date] [datetime] NULL,[json_Data][nvarchar](MAX) NULL,[Headers][varchar](MAX) NULL");

                FunctionClassObj.AddColumn("CDR", "durn_hold", "INT");

                // The Omni_Setup columns added from here on hold per-provider ids, keys, tokens
                // and auto-response texts.
                FunctionClassObj.AddColumn("Omni_Setup", "Twitter_App_Id", "VARCHAR(20)");
                FunctionClassObj.AddColumn("Omni_Setup", "Twitter_Id", "VARCHAR(20)");
                FunctionClassObj.AddColumn("Omni_Setup", "Twitter_AutoResponse_onTweet", "NVARCHAR(140)");
                FunctionClassObj.AddColumn("Omni_Setup", "Twitter_AutoResponse_onDirectMessage", "NVARCHAR(140)");

                FunctionClassObj.AddColumn("Omni_Setup", "API_keys", "VARCHAR(150)");
                FunctionClassObj.AddColumn("Omni_Setup", "API_Secret", "VARCHAR(150)");
                FunctionClassObj.AddColumn("Omni_Setup", "Access_Token", "VARCHAR(150)");
                FunctionClassObj.AddColumn("Omni_Setup", "Access_Token_Secret", "VARCHAR(150)");
                FunctionClassObj.AddColumn("Omni_Setup", "Enviroment_Name", "VARCHAR(20)");
                FunctionClassObj.AddColumn("Omni_Setup", "Fb_Page_Access_Token", "VARCHAR(1000)");
                FunctionClassObj.AddColumn("Omni_Setup", "Fb_User_Id", "VARCHAR(100)");

                // The domain server columns are stored in Company_Setup beside a bit that switches
                // directory authentication, which is given "0".
                FunctionClassObj.AddColumn("Company_Setup", "Domain_Controller_Name", "VARCHAR(20)");
                FunctionClassObj.AddColumn("Company_Setup", "Authenticate_with_active_directory", "BIT", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Domain_Server_IP", "VARCHAR(15)");
                FunctionClassObj.AddColumn("Company_Setup", "Domain_Server_User_Name", "VARCHAR(20)");
                FunctionClassObj.AddColumn("Company_Setup", "Domain_Server_User_Password", "VARCHAR(20)");




                // Tweets are stored per account id, with counters and a category. main_Tweet_id
                // links a reply to its parent.
                FunctionClassObj.CreateTable("Twitter_Tweets", @"For_User_Id VARCHAR(20),Create_Time DATETIME,Created_By VARCHAR(20),tweet_Id VARCHAR(30),tweet_text NVARCHAR(300),
                                        main_Tweet_id VARCHAR(20),favorite_count INT,retweet_count INT,Tweet_Category VARCHAR(10),Last_Update DATETIME");

                FunctionClassObj.CreateTable("Twitter_Profile_Data", "Twitter_Id VARCHAR(20),twiter_name NVARCHAR(50),screen_name NVARCHAR(50),profile_image_url varchar(100)");

                FunctionClassObj.CreateTable("Twitter_Favorite", "Twitter_Id VARCHAR(20),tweet_ID VARCHAR(30),Tweet_Type VARCHAR(10),Re_Date DATETIME");


                // Admin_Multi_Login and User_Multi_Login are both given "0".
                FunctionClassObj.AddColumn("Company_Setup", "Admin_Multi_Login", "BIT", "0");
                FunctionClassObj.AddColumn("Company_Setup", "User_Multi_Login", "BIT", "0");

                FunctionClassObj.AddColumn("Omni_Setup", "WhatsApp_User_Id", "VARCHAR(50)");
                FunctionClassObj.AddColumn("Omni_Setup", "WhatsApp_Pwd", "VARCHAR(50)");
                FunctionClassObj.AddColumn("Omni_Setup", "WhatsAppNo", "VARCHAR(16)");
                FunctionClassObj.AddColumn("Omni_Setup", "WhatsAppAutoResponse", "NVARCHAR(200)");
                FunctionClassObj.AddColumn("Omni_Setup", "FbAutoResponse", "NVARCHAR(200)");



                FunctionClassObj.AddColumn("Company_Setup", "Disclaimer", "varchar(MAX)");
                FunctionClassObj.AddColumn("Company_Setup", "CallingTypeServer", "BIT");
                FunctionClassObj.AddColumn("Campaign_Master", "Campaign_Context_Agent", "varchar(30)");

                // uid is an identity column. Each row stores the query text, file name, status and
                // message of one export.
                FunctionClassObj.CreateTable("EXCEL_FILE_LOG", "uid INT IDENTITY(1,1) NOT NULL,USERID INT,ExceL_Query NVARCHAR(max),File_Status bit,FileName VARCHAR(100),Message VARCHAR(100),Log_Date DATETIME");

                // Calling_From_Server on Campaign_Master is given "1".
                FunctionClassObj.AddColumn("Campaign_Master", "Calling_From_Server", "bit", "1");

                FunctionClassObj.AddColumn("user_master", "User_Device_Id", "varchar(50)");
                FunctionClassObj.AddColumn("user_master", "Device_unique_Id", "varchar(500)");


                FunctionClassObj.AddColumn("Process", "Evvatra_Token", "varchar(100)");
                FunctionClassObj.AddColumn("Process", "Evvatra_Token_Time", "DateTime");
                FunctionClassObj.AddColumn("Process", "Evvatra_User", "varchar(100)");
                FunctionClassObj.AddColumn("Process", "Evvatra_Pass", "varchar(100)");
                FunctionClassObj.AddColumn("Process", "Use_Evvatra", "BIT", "0");

                FunctionClassObj.AddColumn("Company_Setup", "App_Auto_logout ", "VARCHAR(10)");

                // Its layout repeats the CDR columns added across this method, such as cPID,
                // cCrm_unique_ID, Rec_file, Agent_Ans, SAN_Unique_Id, Feedback_Time,
                // call_start_time and durn_hold, with its own identity auto_e_no.
                FunctionClassObj.CreateTable("EvvaTra_CDR", @"[auto_e_no] [int] IDENTITY(1,1) NOT NULL,[start_time][datetime] NULL,[acd_time][datetime] NULL,[agent_time][datetime] NULL,
                [end_time][datetime] NULL,[out_in][varchar](3) NULL,[phone_no][varchar](30) NULL,[did_no][varchar](16) NULL,[called_no][varchar](20) NULL,[durn][decimal](10, 2) NULL,
                [trunk_no][varchar](15) NULL,[call_type][decimal](1, 0) NULL,[acd_code][varchar](8) NULL,[agent_name][varchar](100) NULL,[cause][varchar](10) NULL,[unique_id][varchar](20) NULL,
                [Contact_Pers][varchar](30) NULL,[Agents][int] NULL,[Reason][varchar](10) NULL,[LastIVRDigit][varchar](30) NULL,[PRI_No][int] NULL,[Feedback][varchar](15) NULL,[DigitSent][varchar](15) NULL,
                [cPID][int] NULL,[cCampaign_ID][int] NULL,[cCrm_unique_ID][varchar](50) NULL,[Rec_file][varchar](300) NULL,[Agent_Ans][bit] NULL,[SAN_Unique_Id][varchar](30) NULL,
                [SAN_UID][varchar](20) NULL,[user_field][varchar](20) NULL,[Feedback_Time][datetime] NULL,[call_start_time][datetime] NULL,[CSrno][int] NULL,[CMaster_Id][int] NULL,[durn_hold][int] NULL");

                // Log_Date is stored without a default here, and JsonData takes the raw payload.
                FunctionClassObj.CreateTable("GarteRix_Log", "Log_Date datetime, JsonData VARCHAR(MAX)");

                FunctionClassObj.AddColumn("Company_Setup", "App_user", "varchar(30)");
                FunctionClassObj.AddColumn("Company_Setup", "App_agent", "varchar(30)");

                FunctionClassObj.AddColumn("Company_Setup", "Software_Status", "varchar(30)");
                FunctionClassObj.AddColumn("Company_Setup", "channel", "varchar(30)");

                FunctionClassObj.AddColumn("Process", "WhatsApp_API", "VARCHAR(500)");

                FunctionClassObj.AddColumn("SMS_Disposition", "SendMsg_From", "VARCHAR(15)");
                // Existing disposition rows that predate the column get 'SMS'. Rows that already
                // have a value keep it.
                FunctionClassObj.ExecuteCommand("UPDATE SMS_Disposition SET SendMsg_From='SMS' WHERE SendMsg_From IS NULL");

                FunctionClassObj.AddColumn("Template_Master", "WhatsApp_Attachement", "VARCHAR(300)");

                // MsgType and WA_Attachement on SMS_Log sit beside the WhatsApp_Attachement column
                // added to Template_Master just above.
                FunctionClassObj.AddColumn("SMS_Log", "MsgType", "VARCHAR(15)");
                FunctionClassObj.AddColumn("SMS_Log", "WA_Attachement", "VARCHAR(300)");

                FunctionClassObj.AddColumn("Company_Setup", "ESP", "VARCHAR(20)");

                FunctionClassObj.AddColumn("Process", "Disable_Dial_Pad", "BIT", "0");

                FunctionClassObj.AddColumn("Company_Setup", "Softphone_Url", "VARCHAR(300)");
                FunctionClassObj.AddColumn("Company_Setup", "Softphone_UserId", "VARCHAR(30)");
                FunctionClassObj.AddColumn("Company_Setup", "Softphone_UserPwd", "VARCHAR(30)");

                FunctionClassObj.AddColumn("Campaign_master", "Allow_DND_On_Softphone", "BIT", "0");

                FunctionClassObj.AddColumn("Admin_extention_master", "hold_time", "DATETIME");

                // MeetMe and Conference_Call receive the same five columns in the same order.
                FunctionClassObj.AddColumn("MeetMe", "extention_no", "varchar(10)");
                FunctionClassObj.AddColumn("MeetMe", "agent_name", "varchar(30)");
                FunctionClassObj.AddColumn("MeetMe", "campaign_id", "int");
                FunctionClassObj.AddColumn("MeetMe", "crm_unique_id_ext", "varchar(50)");
                FunctionClassObj.AddColumn("MeetMe", "rec_file_name", "varchar(254)");

                FunctionClassObj.AddColumn("Conference_Call", "extention_no", "varchar(10)");
                FunctionClassObj.AddColumn("Conference_Call", "agent_name", "varchar(30)");
                FunctionClassObj.AddColumn("Conference_Call", "campaign_id", "int");
                FunctionClassObj.AddColumn("Conference_Call", "crm_unique_id_ext", "varchar(50)");
                FunctionClassObj.AddColumn("Conference_Call", "rec_file_name", "varchar(254)");

                FunctionClassObj.AddColumn("Process", "Enable_ATransfer", "bit", "0");

                FunctionClassObj.AddColumn("Campaign_master", "Check_Cb_on_Pd_Mode", "BIT", "0");

                // This result is read by two later loops, the timing-column loop and the
                // omni-table loop, because nothing in between reloads dtTemp. The ISNULL wrappers
                // only affect Calling_Order_By and Allow_Set_DNC, which neither loop reads.
                dtTemp = FunctionClassObj.GetData(@"SELECT Pid,isnull(Calling_Order_By,'') Calling_Order_By,isnull(Allow_Set_DNC,0) Allow_Set_DNC FROM Process ORDER BY Pid");

                // R_Time, H_Time, D_Time and W_Time on extensions are added alongside the
                // RingTime, HoldTime, DialedTime and WrapTime columns that the next loop adds to
                // each process log.
                FunctionClassObj.AddColumn("Admin_Extention_Master", "R_Time", "INT");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "H_Time", "INT");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "D_Time", "INT");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "W_Time", "INT");



                // The rows are read by "PID" although the query returns "Pid". DataRow lookup by
                // column name ignores case when no name matches exactly, so the value is found.
                for (int t = 0; t < dtTemp.Rows.Count; t++)
                {
                    FunctionClassObj.AddColumn("PROCESS_" + dtTemp.Rows[t]["PID"].ToString() + "_Log", "RingTime", "INT");
                    FunctionClassObj.AddColumn("PROCESS_" + dtTemp.Rows[t]["PID"].ToString() + "_Log", "HoldTime", "INT");
                    FunctionClassObj.AddColumn("PROCESS_" + dtTemp.Rows[t]["PID"].ToString() + "_Log", "DialedTime", "INT");
                    FunctionClassObj.AddColumn("PROCESS_" + dtTemp.Rows[t]["PID"].ToString() + "_Log", "WrapTime", "INT");
                    FunctionClassObj.AddColumn("PROCESS_" + dtTemp.Rows[t]["PID"].ToString() + "_Log", "SAN_HR", "BIT");

                    // PBX_IP goes on each SubLog, matching the PBX_IP added to CDR further down.
                    FunctionClassObj.AddColumn("PROCESS_" + dtTemp.Rows[t]["PID"].ToString() + "_SubLog", "PBX_IP", "VARCHAR(30)");
                }

                FunctionClassObj.AddColumn("Company_Setup", "omni_licence", "varchar(20)");

                FunctionClassObj.AddColumn("CDR", "SAN_HR", "BIT");

                FunctionClassObj.AddColumn("User_Master", "Manager_Id", "INT");

                FunctionClassObj.AddColumn("Admin_extention_master", "Dynamic_Context", "varchar(30)");
                // Gives Context_Master a PID column, the same process id pasted into the
                // per-process table names above.
                FunctionClassObj.AddColumn("Context_Master", "PID", "INT");

                FunctionClassObj.AddColumn("Admin_extention_master", "CRM_Call_Type", "varchar(30)");

                FunctionClassObj.AddColumn("Campaign_Master", "SMS_API", "VARCHAR(500)");
                FunctionClassObj.AddColumn("Campaign_Master", "cWhatsApp_API", "VARCHAR(500)");
                FunctionClassObj.AddColumn("Campaign_Master", "Disable_Hangup", "BIT", "0");



                FunctionClassObj.AddColumn("Omni_setup", "Auto_Reply_Chat", "NVARCHAR(500)");

                // FAQ_ID is an identity column. Answers are NVARCHAR(2000) while questions are
                // varchar(500).
                FunctionClassObj.CreateTable("FAQ_Master", "FAQ_ID INT IDENTITY(1,1),FAQ VARCHAR(500),FAQ_Answer NVARCHAR(2000),time_stamp timestamp");

                FunctionClassObj.AddColumn("Admin_Agent_Master", "GSM_IP", "VARCHAR(30)");

                FunctionClassObj.AddColumn("Omni_Setup", "WA_Solution_Provider", "VARCHAR(30)");

                FunctionClassObj.AddColumn("CDR", "PBX_IP", "VARCHAR(30)");

                FunctionClassObj.AddColumn("Process", "Agent_CallLog_Report_Days", "int");

                FunctionClassObj.AddColumn("Company_Setup", "Enable_Encryption", "VARCHAR(150)");
                // Enable_Masking on User_Master is VARCHAR(150); on Process_master and Process_Log
                // it is a bit given "0".
                FunctionClassObj.AddColumn("User_Master", "Enable_Masking", "VARCHAR(150)");
                FunctionClassObj.AddColumn("Process_master", "Enable_Masking", "bit", "0");
                FunctionClassObj.AddColumn("Process_Log", "Enable_Masking", "BIT", "0");

                FunctionClassObj.AddColumn("Company_Setup", "Default_Email_Ids", "VARCHAR(500)");

                // The OTP switches on Company_Setup have no fourth value. The attempt counters are
                // added to the settings table and to both the agent and user tables.
                FunctionClassObj.AddColumn("Company_Setup", "Enable_Otp_Admin_Login", "Bit");
                FunctionClassObj.AddColumn("Company_Setup", "Enable_Otp_Agent_Login", "Bit");
                FunctionClassObj.AddColumn("Company_Setup", "Otp_Attempt_Count", "INT");
                FunctionClassObj.AddColumn("Admin_agent_master", "Otp_Attempt_Count", "INT");
                FunctionClassObj.AddColumn("User_Master", "User_Otp_Attempt_Count", "INT");

                // act_callerid is added with the same type to extensions, CDR and trunk_status.
                FunctionClassObj.AddColumn("Admin_extention_master", "act_callerid", "varchar(16)");
                FunctionClassObj.AddColumn("cdr", "act_callerid", "varchar(16)");
                FunctionClassObj.AddColumn("trunk_status", "act_callerid", "varchar(16)");

                // Tracks one video call per agent and extension, with the visitor id and a bit for
                // whether the client has connected.
                FunctionClassObj.CreateTable("Current_Calling_Video", @"LogDate Datetime,PID INT,CID INT,MID INT,SrNo INT,Agent_Name VARCHAR(60),
                ExtNo VARCHAR(16),CRM_UID VARCHAR(50),CallType VARCHAR(20),VID VARCHAR(60),PhoneNo VARCHAR(16),ClientConnected BIT,regExt varchar(16)");

                FunctionClassObj.AddColumn("Company_setup", "Video_Call_API", "VARCHAR(300)");
                FunctionClassObj.CreateTable("Video_Call_Webhook_Log", "LogDate Datetime,ContentReceived VARCHAR(1000),Response VARCHAR(1000)");

                FunctionClassObj.AddColumn("Admin_Extention_Master", "V_Call", "BIT", "0");

                // Records each reschedule popup: the callback's dial time, the new time chosen and
                // the callback time.
                FunctionClassObj.CreateTable("ReshedulepopUp_Log", @"LogDate DATETIME,PID INT,CID INT,AgentName VARCHAR(50),ExtNo VARCHAR(16),SrNo INT,MID INT,
                CallStatus VARCHAR(50),CB_Dial_Time DATETIME,Reshedule_Time DATETIME,CallBackTime DATETIME");


                // Sixth per-process pass, over the rows loaded by the query a few steps above. For
                // Pid 7 it checks Process_7_Omni and Process_7_OmniChannel and creates either one
                // only if it is missing.
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string Pid = dtTemp.Rows[i]["Pid"].ToString();
                    string OmniTbl = "Process_" + Pid + "_Omni";

                    if (!FunctionClassObj.IsTableExist(OmniTbl))
                    {
                        // Message rows are linked to a master record and a log row. Log_Date
                        // defaults to the insert time.
                        FunctionClassObj.CreateTable(OmniTbl, @"[id] [int] IDENTITY(1,1) NOT NULL,
                                                                [masterid][int] NULL,
                                                                [logid][int] NULL,
                                                                [ChatType][varchar](50) NULL,
                                                                [msg][nvarchar](550) NULL,
                                                                [SendBy][varchar](80) NULL,
                                                                [session_id][varchar](50) NULL,
                                                                [Log_Date][datetime] NULL DEFAULT GETDATE(),
                                                                [Agent_Name][varchar](50) NULL,
                                                                [Ip][varchar](30) NULL");
                    }
                    // The same variable is reused for the second table name of this Pid.
                    OmniTbl = "Process_" + Pid + "_OmniChannel";
                    if (!FunctionClassObj.IsTableExist(OmniTbl))
                    {
                        // Holds the external channel identity of a master record: channel id, user
                        // name, email and channel type, with Create_Date defaulting to now.
                        FunctionClassObj.CreateTable(OmniTbl, @"[Master_Id] [int] NULL,
											    [Channel_Id] [varchar](20) NULL,
												[UserName] [nvarchar](200) NULL,
												[Email_Id] [varchar](70) NULL,
												[ChannelType] [varchar](10) NULL,
											    [Create_Date] [datetime] NULL DEFAULT getdate()");
                    }
                }

                #region Insert Hangup Cause
                // Each call pairs a numeric cause code with the label written beside it and three
                // zero arguments. The seeded list ends with code 201, labelled AGENT NOT FREE.
                FunctionClassObj.InsertHangUpCause(0, "NOT DEFINED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(1, "UNALLOCATED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(2, "NO ROUTE TRANSIT NET", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(3, "NO_ROUTE DESTINATIO", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(6, "CHANNEL UNACCEPTABLE", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(7, "CALL AWARDED DELIVERED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(16, "NORMAL CLEARING", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(17, "USER BUSY", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(18, "NO USER RESPONSE", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(19, "NO ANSWER", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(21, "CALL REJECTED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(22, "NUMBER CHANGED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(27, "DESTINATION OUT OF ORDER", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(28, "INVALID NUMBER FORMAT", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(29, "FACILITY REJECTED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(30, "RESPONSE TO STATUS ENQUIRY", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(31, "NORMAL UNSPECIFIED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(34, "NORMAL CIRCUIT CONGESTIO", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(38, "NETWORK OUT OF ORDER", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(41, "NORMAL TEMPORARY FAILURE", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(42, "SWITCH CONGESTIO", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(43, "ACCESS INFO DISCARDED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(44, "REQUESTED CHAN UNAVAIL", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(45, "PRE EMPTED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(50, "FACILITY NOT SUBSCRIBED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(52, "OUTGOING CALL BARRED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(54, "INCOMING CALL BARRED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(57, "BEARERCAPABILITY NOTAUTH", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(58, "BEARERCAPABILITY NOTAVAIL", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(65, "BEARERCAPABILITY NOTIMPL", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(66, "CHAN NOT IMPLEMENTED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(69, "FACILITY NOT IMPLEMENTED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(81, "INVALID CALL REFERENCE", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(88, "INCOMPATIBLE DESTINATIO", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(95, "INVALID MSG UNSPECIFIED", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(96, "MANDATORY IE MISSING", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(97, "MESSAGE TYPE NONEXIST", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(98, "WRONG MESSAGE", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(99, "IE NONEXIST", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(100, "INVALID IE CONTENTS", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(101, "WRONG CALL STATE", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(102, "RECOVERY ON TIMER EXPIRE", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(103, "MANDATORY IE LENGTH ERROR", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(111, "PROTOCOL ERROR", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(127, "INTERWORKING", 0, 0, 0);
                FunctionClassObj.InsertHangUpCause(201, "AGENT NOT FREE", 0, 0, 0);
                #endregion
                // Cuts each delivery status at the first "<!" and keeps the text before it.
                // SUBSTRING from position 0 returns one fewer character than its length. For
                // example, 'DELIVRD<!DOCTYPE' gives CHARINDEX 8, so SUBSTRING(...,0,8) keeps the 7
                // characters 'DELIVRD'.
                FunctionClassObj.ExecuteCommand(@"UPDATE SMS_Log SET Delivery_Status = Substring(Delivery_Status,0,CHARINDEX('<!', delivery_status))  WHERE CHARINDEX('<!', delivery_status) > 0");

                #region Recreate all Time stamp
                // Lists user tables, skipping 'registration' and names that match the LIKE
                // patterns, where each _ stands for exactly one character. Process_7_Master has
                // three characters between "Process" and "Master" and is skipped;
                // Process_12_Master has four and is included.
                dtTemp = FunctionClassObj.GetData(@"SELECT name FROM sys.Tables WHERE Type = 'u' AND name NOT LIKE 'Process___Master' AND name NOT LIKE 'Process___Log' AND name <> 'registration' ORDER BY name");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string tbl = dtTemp.Rows[i]["name"].ToString();
                    // Only tables that already have a time_stamp column are touched.
                    if (FunctionClassObj.IsColumnExist(tbl, "time_stamp"))
                    {
                        // Dropping the column and adding it back as timestamp makes SQL Server
                        // fill in new rowversion values for every existing row.
                        FunctionClassObj.DropColumn(tbl, "time_stamp");
                        FunctionClassObj.AddColumn(tbl, "time_stamp", "timestamp");
                    }
                }
                #endregion
                // The statement has no WHERE clause, so every extension row loses its caller,
                // agent, campaign, state and login fields. Its counters and the connected and PBX
                // login flags go to 0, and Last_Call_Save_Time is set to the current server time.
                string strQry = @"UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Dial_Time = NULL,State = NULL,
                             Agent_Name = NULL,Campaign_Id = NULL,Log_In_Time = NULL,Last_Time = NULL,CRM_State = NULL,State_Time = NULL,
                             Unique_Id = NULL,Call_Connected = 0,Call_Count = 0,PBX_Login = 0,Last_Call_Save_Time = GETDATE()";
                FunctionClassObj.ExecuteCommand(strQry);

                // Stamps the settings table only when the Last_Updated_On column exists. Quotes in
                // the user name are doubled by EscapeSql. If UserName is missing from the session,
                // ToString throws and the catch shows that error.
                if (FunctionClassObj.IsColumnExist("Company_Setup", "Last_Updated_On"))
                    FunctionClassObj.ExecuteCommand("UPDATE Company_Setup SET Last_Updated_On = GETDATE(),Updated_By = '" + EscapeSql(Session["UserName"].ToString()) + "'");
                // The success text is set before reindexing. If a reindex call throws, the catch
                // replaces it with the error message.
                ShowError.Visible = true;
                ErrorMessage.Text = " CRM Updated Successfully !! Now Please Close Your Browser and Re-Login.";

                #region Re-Index all Master & Log Tables
                // ReindexAllOnline is given an empty first argument and the table name. The three
                // core tables are done first.
                FunctionClassObj.ReindexAllOnline("", "Admin_Agent_Master");
                FunctionClassObj.ReindexAllOnline("", "Admin_Extention_Master");
                FunctionClassObj.ReindexAllOnline("", "Campaign_Master");
                // In LIKE, % matches any run of characters, so every Process_{Pid}_Master is
                // reindexed whatever the Pid's length. Process_Sub_Master is left out by name.
                dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE name Like 'Process_%_Master' AND name != 'Process_Sub_Master'");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    FunctionClassObj.ReindexAllOnline("", dtTemp.Rows[i][0].ToString());
                }
                // Every Campaign_{Pid}_Mapping table is reindexed.
                dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE name Like 'Campaign_%_Mapping'");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    FunctionClassObj.ReindexAllOnline("", dtTemp.Rows[i][0].ToString());
                }
                // Every table matching Process_%_Log is reindexed, in the order sys.Tables returns
                // them.
                dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE name Like 'Process_%_Log'");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    FunctionClassObj.ReindexAllOnline("", dtTemp.Rows[i][0].ToString());
                }
                // AMS_Log and CDR are reindexed last.
                FunctionClassObj.ReindexAllOnline("", "AMS_Log");
                FunctionClassObj.ReindexAllOnline("", "CDR");
                #endregion
            }
            else
            {
                // A wrong password changes nothing. The message goes to the shared error panel.
                DisplayMessage("Invalid Password.Unable to update software.");
                return;
            }
        }
        catch (Exception ex)
        {
            // Steps finished before the exception stay applied. The panel shows only the message
            // of the step that failed.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    #endregion

    #region Other Function
    /// <summary>
    /// Doubles each single quote so a value fits inside a quoted T-SQL literal, and passes null
    /// through unchanged. For example, O'Neil becomes O''Neil.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Writes the order number as a bare number and Sub_Menu_Type inside quotes, so a value of 2
    /// becomes Sub_Menu_Type = '2'. It changes every Menu_Master row with that Form_Url.
    /// </summary>
    protected void SetMenuOrder(string formUrl, int OrderNo, int SubMenuType)
    {
        FunctionClassObj.ExecuteCommand("UPDATE Menu_Master Set Order_No = " + OrderNo + ",Sub_Menu_Type = '" + SubMenuType + "' WHERE Form_Url = '" + EscapeSql(formUrl) + "'");
    }

    /// <summary>
    /// Reports whether Menu_Master has a row for the URL, judged by the returned Form_Id being
    /// greater than zero.
    /// </summary>
    protected bool isMenuExist(string Form_Url)
    {
        bool check = true;
        try
        {
            // A returned Form_Id of 0 or below counts as not found, so an insert would go ahead.
            if (FunctionClassObj.ExecuteScalar("SELECT Form_Id from Menu_Master WHERE Form_Url = '" + EscapeSql(Form_Url) + "'") > 0)
            {
                check = true;
            }
            else
            {
                check = false;
            }
        }
        catch
        {
            // Any failure in the lookup counts as "exists". The insert helpers then skip their
            // INSERT and UpdateMenu goes ahead with its UPDATE.
            check = true;
        }
        return check;
    }
    /// <summary>
    /// Seven-argument overload that also stores Sub_Menu_Name. It inserts only when isMenuExist
    /// returns false, so a repeated call with the same Form_Url adds no second row.
    /// </summary>
    protected void InsertIntoMenu(string Form_Url, string Menu_Name, string Menu_Type, int Order_No, int Sub_Menu_Type, string Sub_Menu_Name, int RegisteredModule)
    {
        if (!isMenuExist(Form_Url))
        {
            // A Sub_Menu_Type of zero or below is written as SQL NULL. Order_No and
            // RegisteredModule are written as bare numbers, and the text values are quoted with
            // their apostrophes doubled.
            FunctionClassObj.ExecuteCommand("INSERT INTO Menu_Master (Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,Sub_Menu_Name,RegisteredModule) Values('" + EscapeSql(Form_Url) + "','" + EscapeSql(Menu_Name) + "','" + EscapeSql(Menu_Type) + "'," + Order_No + "," + ((Sub_Menu_Type > 0) ? Sub_Menu_Type.ToString() : "NULL") + ",'" + EscapeSql(Sub_Menu_Name) + "'," + RegisteredModule + ")");
        }
    }
    /// <summary>
    /// Six-argument overload that leaves Sub_Menu_Name out of the column list, with the same
    /// existence check and the same NULL rule for Sub_Menu_Type.
    /// </summary>
    protected void InsertIntoMenu(string Form_Url, string Menu_Name, string Menu_Type, int Order_No, int Sub_Menu_Type, int RegisteredModule)
    {
        if (!isMenuExist(Form_Url))
        {
            FunctionClassObj.ExecuteCommand("INSERT INTO Menu_Master (Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type,RegisteredModule) Values('" + EscapeSql(Form_Url) + "','" + EscapeSql(Menu_Name) + "','" + EscapeSql(Menu_Type) + "'," + Order_No + "," + ((Sub_Menu_Type > 0) ? Sub_Menu_Type.ToString() : "NULL") + "," + RegisteredModule + ")");
        }
    }
    /// <summary>
    /// Changes an existing menu row only. Unlike the insert overloads, Sub_Menu_Type is written as
    /// a number even when it is 0, never as NULL.
    /// </summary>
    protected void UpdateMenu(string Form_Url, string Menu_Name, string Menu_Type, int Order_No, int Sub_Menu_Type, int RegisteredModule)
    {
        if (isMenuExist(Form_Url))
        {
            FunctionClassObj.ExecuteCommand("UPDATE Menu_Master SET Menu_Name = '" + EscapeSql(Menu_Name) + "',Menu_Type = '" + EscapeSql(Menu_Type) + "',Order_No = " + Order_No + ",Sub_Menu_Type = " + Sub_Menu_Type + ",RegisteredModule = " + RegisteredModule + " WHERE Form_Url = '" + EscapeSql(Form_Url) + "'");
        }
    }

    /// <summary>
    /// Uses the same panel and label as the error handlers, so a later message on the same request
    /// replaces this one.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }
    #endregion
}
