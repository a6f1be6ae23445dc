/*
 * Lets the admin user apply a fixed, ordered batch of database schema and data upgrades from a web
 * page. On the first request, a user with no UserId in session is sent to the login page.
 * Otherwise the page shows when Company_Setup was last updated and by whom, then opens a popup.
 * The OK button opens a confirmation popup only for the user named admin. The confirm button
 * hashes the typed password, compares it with the stored admin password, and only on a match runs
 * the long sequence of table creations, column changes, backfills, renames and a stored procedure
 * definition through FunctionClassObj. Many steps depend on tables or columns made by earlier
 * ones, so their order matters.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class Updates2010 : System.Web.UI.Page
{
    /// <summary>
    /// Helper that carries every database read and write on this page. ASP.NET builds a new page
    /// object for each request, so each request gets its own instance.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Shared scratch table. Each GetData call replaces it, so a loop reading dtTemp only sees the
    /// rows of the most recent query. The Order_No block keeps the process list in a separate table
    /// for this reason.
    /// </summary>
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Fixed text shown in lblUpdate. It is static and never read from the database, so it stays
    /// the same whatever the database holds.
    /// </summary>
    private static string Last_Update_Date = "31 December 2010 21:12:33:310";
   
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The error panel is reset on every request, postbacks included. A click handler that
            // runs after Page_Load can then show a message that lasts for one response only.
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            // Labels are filled and the popup opened only on the first request. Postbacks from the
            // buttons skip this block.
            if (!IsPostBack)
            {
                if (Session["UserId"] == null)
                {
                    // Server.Transfer ends this page's processing, so the Company_Setup query
                    // below is not reached without a session user.
                    Server.Transfer("~/Login.aspx", false);
                }

                // Style 13 of CONVERT gives day, short month name, year and a 24-hour time with
                // milliseconds. TOP 1 has no ORDER BY, so it relies on Company_Setup holding a
                // single row. The upgrade below inserts exactly one row when it creates that
                // table.
                dtTemp = FunctionClassObj.GetData("SELECT TOP 1 Convert(varchar,Last_Updated_On,13),Updated_By FROM Company_Setup");
                // With no row in Company_Setup, all three labels keep their markup values, and the
                // popup below is still shown.
                if (dtTemp.Rows.Count > 0)
                {
                    lblUpdatedOn.Text = dtTemp.Rows[0][0].ToString();
                    lblUpdatedBy.Text = dtTemp.Rows[0][1].ToString();
                    lblUpdate.Text = Last_Update_Date;
                }
                // Opened whether or not a row was found, so the admin can always start an update
                // from here.
                ModalPopupExtender1.Show();
            }
        }
        catch (Exception ex)
        {
            // Any exception from the session check or the query only fills the error panel. The
            // popup is then not opened on this request.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// OK Button 
    /// select only admin to update software
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        // Convert.ToString turns a missing session value into an empty string, so a lost session
        // fails the check instead of throwing. The lowercase comparison also accepts names such as
        // Admin or ADMIN.
        if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
        {
            // Only opens the second popup. The upgrade itself waits for btnConfirmOk_Click.
            Modalpopupextender2.Show();
        }
        else
        {
            // Reuses the error panel, so this notice looks the same as an exception message.
            DisplayMessage("Only Admin can update software.");
        }
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }

    /// <summary>
    /// Runs the whole upgrade in one request, one helper call after another. A call that throws
    /// stops the sequence at that point, and nothing in this method undoes the steps before it.
    /// Pressing confirm again replays the sequence from the top, so each step has to tolerate
    /// having already run. Where that matters, the code guards a step with IsColumnExist,
    /// IsTableExist or IF NOT EXISTS.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // The trimmed entry is hashed and compared as a plain string with User_Pwd of the row
            // named admin. Any difference, including a different hash format, leads to the invalid
            // password message and no changes.
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'"))
            {
                #region Software Update

                // CreateTable takes a table name and the column list as raw SQL text, so brackets,
                // types and commas must be valid T-SQL exactly as written.
                FunctionClassObj.CreateTable("Script_Master", "[Script_Id] [int] IDENTITY(1,1) NOT NULL,[Script_Name] [varchar](30) NULL,[Script] [text] NULL,[time_stamp] [timestamp] NULL");
                // The optional fourth argument of AddColumn is a default given as SQL text. Calls
                // pass it both bare (False, 0, 8, getdate()) and quoted ('False', 'Campaign
                // Wise'), so any change to how AddColumn builds its SQL has to keep both forms
                // working.
                FunctionClassObj.AddColumn("Process_Log", "Show_In_CallTrail", " Bit", "False");
                FunctionClassObj.AddColumn("Process_Master", "Show_In_CallTrail", " Bit", "False");
                FunctionClassObj.AddColumn("Process", "Process_Script", "int");
                FunctionClassObj.AddColumn("Process", "Font_Size", "int", "8");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Agent_Name", "Varchar(30)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Campaign_Id", "int");
                FunctionClassObj.CreateTable("External_Link", " [pid] [int] ," + "[Link_Desc] [varchar](50) ," + "[Link_Url] [varchar](150) ");

                FunctionClassObj.CreateTable("Sub_Master_Details", "[Psid] [int] ," + "[Field_Description] [varchar](70) ," + "[Field_Name] [varchar](70) ," +
                   "[Field_Type] [varchar](70) ," + "[Field_Length] [int] ," + "[Decimal_Length] [int] ");

                FunctionClassObj.CreateTable("Process_Sub_Master", "[Spid] [int] IDENTITY(1,1) NOT NULL,[pid] [int] ," + "[Process_Sub_Name] [varchar](50) ,[No_Of_Fields] [int] NULL,[time_stamp] [timestamp]");

                #region Call_Again_Time
                // Changes the type of the existing Call_Again_Time column, while Last_Call_Time is
                // added as a new column of the same type.
                FunctionClassObj.AlterColumn("Campaign_Mapping", "Call_Again_Time", "datetime");

                FunctionClassObj.AddColumn("Campaign_Mapping", "Last_Call_Time", "datetime");
                #endregion

                #region Disposition
                // The backfill sits inside the existence check, so it runs only on the run that
                // adds Disposition. Later runs keep whatever Disposition values already exist.
                if (!FunctionClassObj.IsColumnExist("Campaign_Mapping", "Disposition"))
                {
                    FunctionClassObj.AddColumn("Campaign_Mapping", "Disposition", "varchar(200)");
                    // In LIKE, the underscore matches exactly one character. The pattern therefore
                    // needs at least one character between two single characters before Log.
                    // Process_Log itself (Process plus _Log, four characters) does not match,
                    // while Process_1_Log does.
                    dtTemp = FunctionClassObj.GetData("SELECT [name] FROM sys.Tables WHERE Type = 'u' AND name LIKE 'Process_%_Log'");
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // Each pass updates every Campaign_Mapping row from one log table, taking
                        // the callstatus with the earliest End_Time for that campaign and
                        // customer. A row with no match in that table gets NULL from the subquery.
                        // The value left at the end comes from the last table in the list.
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_Mapping SET Disposition = (SELECT Top 1 callstatus FROM " + dtTemp.Rows[i][0].ToString() + " WHERE Campaign_Id = Campaign_Mapping.Campaign_Id AND Master_Id = Campaign_Mapping.Customer_ID ORDER BY End_Time)");
                    }
                }
                // Runs on every update, outside the Disposition check, so the table is requested
                // even when the column already existed.
                FunctionClassObj.CreateTable("Campaign_Disposition", "[Campaign_Id] [int] NULL," + "[callstatus] [varchar](200)");
                #endregion

                #region report_master/report_details
                // The column text contains a tab character; T-SQL treats it as whitespace.
                FunctionClassObj.CreateTable("Report_Master", "[Report_Id] [int] IDENTITY(1,1) NOT NULL," + "[Report_Name] [varchar](70)," + "[Pid] [int],\t[time_stamp] [timestamp] ");
                FunctionClassObj.CreateTable("Report_Details", "[Report_Id] [int], [Field_Name] [varchar](100)," + "[Function_Name] [varchar](30)," + "[Order_By] [bit]");
                #endregion

                #region Agent_dialing/Manual_dialing

                FunctionClassObj.AddColumn("Process", "Manual_Dialing", "bit", "True");
                FunctionClassObj.AddColumn("Process", "Agent_Dialing", "bit", "True");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Log_In_Time", "datetime");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Last_Time", "datetime");

                #endregion

                #region start_date/End_date
                FunctionClassObj.AddColumn("Campaign_Master", "Dial_Mode", "Varchar(20)");
                #endregion

                #region Company_Setup

                // The table is created only when absent and is seeded with one row. That row is
                // what the TOP 1 query in Page_Load reads and what the Last_Updated_on update
                // below changes. The seed time is the web server's DateTime.Now in the current
                // culture's format; the GETDATE update later in this sequence replaces it.
                if (!FunctionClassObj.IsTableExist("Company_Setup"))
                {
                    FunctionClassObj.CreateTable("Company_Setup", "[Company_Id] [int] IDENTITY(1,1) NOT NULL," + "[Company_Name] [Varchar](70)," + "[Ip_Address] [Varchar](30)," + "[Last_Updated_On] datetime");
                    FunctionClassObj.ExecuteCommand("INSERT INTO Company_Setup(Company_Name,Last_Updated_On) VALUES(NULL,'" + DateTime.Now.ToString() + "')");
                }
                // Existing Company_Setup rows get the default of 2 only if AddColumn applies the
                // default to them.
                FunctionClassObj.AddColumn("Company_Setup", "Max_Agent", "Int", "2");
                #endregion

                #region AMS_Log/Extention_Master
                FunctionClassObj.CreateTable("AMS_Log", "[Log_Date] [datetime],[Extention_No] [Varchar](10),[Agent_Name] [Varchar](30) ,[State] [Varchar] (20)," +
                  "[Duration] [Char](10),[Caller_Id] [Varchar](16),[Called_No] [Varchar](16),[Pid] [int],[Campaign_Id] [int]");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "CRM_State", "Varchar(30)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "State_Time", "datetime");
                // Has no WHERE clause, so every Company_Setup row takes the database server's
                // current time. This is the value Page_Load shows. It runs partway through the
                // sequence, so the time is recorded even when a later step throws.
                FunctionClassObj.ExecuteCommand("UPDATE Company_Setup SET Last_Updated_on = GETDATE()");
                #endregion

                #region Unique_Id
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Unique_Id", "Varchar(30)");
                // sys.tables lists only user tables, so this returns the same names as the query
                // with the Type = 'u' filter used in the Disposition block.
                dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE name Like 'Process_%_Log'");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    FunctionClassObj.AddColumn(dtTemp.Rows[i][0].ToString(), "Unique_Id", "Varchar(30)");
                }
                #endregion

                #region Change_Varchar_to datetime
                // Counts varchar columns named StartDate in any table of the database, not only
                // Campaign_Master. Inside, the order is required. The rename frees the name for
                // the new datetime column; under a case-insensitive collation, Startdate and
                // StartDate are the same name. Rows are copied before the old column is dropped.
                // For example, campaign 5 gets UPDATE Campaign_Master SET StartDate = '<ConvertMdy
                // of its text>' WHERE Campaign_Id = 5.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(c.name) FROM sys.columns AS c JOIN sys.types AS t ON c.user_type_id=t.user_type_id WHERE t.name = 'varchar' AND c.name = 'StartDate'") > 0)
                {
                    FunctionClassObj.ExecuteCommand("sp_rename 'Campaign_Master.Startdate','start_date','COLUMN'");
                    FunctionClassObj.AddColumn("Campaign_Master", "StartDate", "datetime");
                    // Reads the renamed varchar column, since StartDate now names the new, empty
                    // datetime column.
                    dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id,Start_Date FROM Campaign_Master");
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_Master SET StartDate = '" + FunctionClassObj.ConvertMdy(dtTemp.Rows[i][1].ToString()) + "' WHERE Campaign_Id = " + dtTemp.Rows[i][0].ToString());
                    }
                    // Dropped only after every row was copied. Once no varchar StartDate remains,
                    // the count above is 0 and later runs skip the block.
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Campaign_Master DROP COLUMN Start_date");
                }
                // Same four steps as StartDate: rename the varchar EndDate, add a datetime
                // EndDate, convert each row through ConvertMdy, then drop the old column.
                if (FunctionClassObj.ExecuteScalar("SELECT Count(c.name) FROM sys.columns AS c JOIN sys.types AS t ON c.user_type_id=t.user_type_id WHERE t.name = 'varchar' AND c.name = 'EndDate'") > 0)
                {
                    FunctionClassObj.ExecuteCommand("sp_rename 'Campaign_Master.Enddate','end_date','COLUMN'");
                    FunctionClassObj.AddColumn("Campaign_Master", "EndDate", "datetime");
                    dtTemp = FunctionClassObj.GetData("SELECT Campaign_Id,End_Date FROM Campaign_Master");
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        FunctionClassObj.ExecuteCommand("UPDATE Campaign_Master SET EndDate = '" + FunctionClassObj.ConvertMdy(dtTemp.Rows[i][1].ToString()) + "' WHERE Campaign_Id = " + dtTemp.Rows[i][0].ToString());
                    }
                    FunctionClassObj.ExecuteCommand("ALTER TABLE Campaign_Master DROP COLUMN End_Date");
                }
                #endregion          

                #region Entry_Master/details
                FunctionClassObj.CreateTable("Entry_Master", "[Entry_Id] [int] IDENTITY(1,1) NOT NULL,[Entry_Name] [varchar](70)," + "[Pid] [int],[time_stamp] [timestamp]");
                FunctionClassObj.CreateTable("Entry_Details", "[Entry_Id] [int] NULL,[Field_Name] [varchar](50)");
                #endregion

                // Report_Details must already exist from the report block above for this column to
                // be added.
                FunctionClassObj.AddColumn("Report_Details", "Field_Type", "Varchar(20)");

                FunctionClassObj.AddColumn("Company_Setup", "Wave_Address", "Varchar(100)");

                FunctionClassObj.AddColumn("Campaign_Mapping", "No_Of_Attempts", "int", "0");

                #region Hangup Cause

                FunctionClassObj.AddColumn("Admin_Extention_Master", "Call_Connected", "bit");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Call_Count", "int");
                // Same table list as the Disposition block. Here the rows are read by the column
                // name "name" instead of by index.
                dtTemp = FunctionClassObj.GetData("SELECT [name] FROM sys.Tables WHERE Type = 'u' AND name LIKE 'Process_%_Log'");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    FunctionClassObj.AddColumn(dtTemp.Rows[i]["name"].ToString(), "Call_Connected", "bit");
                    FunctionClassObj.AddColumn(dtTemp.Rows[i]["name"].ToString(), "Call_Count", "int");
                }

                #endregion

                FunctionClassObj.AddColumn("Process_Log", "Show_In_Disposition", "bit", "0");

                FunctionClassObj.AddColumn("Process_Log", "Java_Script", "Text");

                FunctionClassObj.AddColumn("Company_Setup", "Updated_By", "Varchar(50)");

                // The backfill runs only on the run that adds Do_Not_Call. It marks rows already
                // dialed that have no Disposition, which relies on Disposition having been added
                // earlier in this sequence.
                if (!FunctionClassObj.IsColumnExist("Campaign_Mapping", "Do_Not_Call"))
                {
                    FunctionClassObj.AddColumn("Campaign_Mapping", "Do_Not_Call", "bit", "0");
                    FunctionClassObj.ExecuteCommand("UPDATE Campaign_Mapping Set Do_Not_Call = 'True' WHERE Dialed = 'True' AND Disposition IS NULL");
                }

                FunctionClassObj.AddColumn("Campaign_Mapping", "DNC_Reason", "Varchar(150)");

                // The Summery_Type DropColumn call further down removes this column again. After a
                // full run Campaign_Master has no Summery_Type, and each later run adds and then
                // drops it.
                FunctionClassObj.AddColumn("Campaign_Master", "Summery_Type", "varchar(50)", "'Campaign Wise'");

                FunctionClassObj.AddColumn("Campaign_Mapping", "Call_Connected", "Bit");

                FunctionClassObj.AddColumn("Campaign_Master", "Allow_Camp_Transfer", "Bit", "'False'");

                FunctionClassObj.AddColumn("Campaign_Master", "Pacing", "decimal(2,1)", "0");
                FunctionClassObj.AddColumn("Campaign_Mapping", "Unique_Id", "Varchar(30)", "' '");

                FunctionClassObj.AddColumn("User_Master", "Full_Control", "bit", "'False'");
                // Only the row with USER_ID 1 gets full control; all other rows keep the False
                // default.
                FunctionClassObj.ExecuteCommand("UPDATE User_Master SET Full_Control = 'True' WHERE USER_ID = 1");

                // When Admin_User_Master exists, the admin tables step near the end drops
                // User_Master and renames this table to User_Master. The columns added to
                // User_Master in this sequence go with the dropped table on that run, while these
                // four columns carry over.
                FunctionClassObj.AddColumn("Admin_User_Master", "Open_All", "bit", "'False'");
                FunctionClassObj.AddColumn("Admin_User_Master", "Insert_All", "bit", "'False'");
                FunctionClassObj.AddColumn("Admin_User_Master", "Update_All", "bit", "'False'");
                FunctionClassObj.AddColumn("Admin_User_Master", "Delete_All", "bit", "'False'");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Change_Pasw", "bit", "'True'");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "View_Report", "bit", "'True'");
                FunctionClassObj.AlterColumn("Campaign_Master", "Status", "Bit");

                FunctionClassObj.AddColumn("Report_Details", "Field_Formula", "Varchar(200)", "' '");
                FunctionClassObj.AddColumn("Report_Details", "Display_Name", "Varchar(100)", "' '");

                FunctionClassObj.AddColumn("Company_Setup", "Company_EMailId", "varchar(100)");
                FunctionClassObj.AddColumn("Company_Setup", "EMail_Password", "varchar(15)");
                FunctionClassObj.AddColumn("Company_Setup", "EMail_Server", "varchar(70)");

                FunctionClassObj.AddColumn("callstatus", "EMail_Id", "varchar(70)");

                FunctionClassObj.AddColumn("Process_Master", "Send_By_EMail", "Bit", "0");
                FunctionClassObj.AddColumn("Process_Log", "Send_By_EMail", "Bit", "0");

                FunctionClassObj.AddColumn("Campaign_Master", "Default_Campaign", "Bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Company_Logo", "Varchar(70)");

                FunctionClassObj.AddColumn("Process", "Callback_AgentMapping", "Bit", "0");
                FunctionClassObj.AddColumn("Process", "Callback_FromAnyCampaign", "Bit", "0");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Edit_Calllog", "Bit", "1");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "PBX_Login", "Bit", "1");

                FunctionClassObj.CreateTable("Extention_Monitor", "Agent_Name varchar(30),Extention_No varchar(15),State varchar(30),CRM_State varchar(30),Last_Time datetime,Duration varchar(30),Server_Time datetime");

                FunctionClassObj.AddColumn("AMS_Log", "End_Time", "datetime");

                FunctionClassObj.AddColumn("Campaign_Master", "Wrap_Up_Time", "int", "0");
                // Keeps Duration at Char(10). The UpdateCRMState procedure writes it through
                // CONVERT style 108, whose hh:mi:ss text is eight characters.
                FunctionClassObj.AlterColumn("AMS_Log", "Duration", "Char(10)");
                // getdate() is passed bare, so SQL Server evaluates it as a function rather than
                // storing the text.
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Last_Call_Save_Time", "datetime", "getdate()");

                #region Order_No

                // Kept apart from dtTemp because the inner loops reassign dtTemp for each pid.
                DataTable dt = FunctionClassObj.GetData("SELECT pid FROM Process");
                // Numbering runs only on the run that adds Order_No. For each pid, rows are
                // numbered 1 to n in the order SELECT * returns them, which has no ORDER BY.
                // Fields A, B, C of pid 3 get 1, 2, 3. Each UPDATE matches by pid and Field_Name,
                // so two rows sharing a Field_Name both end with the later number.
                if (!FunctionClassObj.IsColumnExist("Process_Master", "Order_No"))
                {
                    FunctionClassObj.AddColumn("Process_Master", "Order_No", "int", "0");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE pid = " + dt.Rows[i]["pid"].ToString());
                        for (int j = 0; j < dtTemp.Rows.Count; j++)
                        {
                            // Doubling single quotes keeps a field name such as O'Neil inside the
                            // SQL string literal.
                            FunctionClassObj.ExecuteCommand("UPDATE Process_Master SET Order_No = " + (j + 1) + " WHERE pid =" + dt.Rows[i]["pid"].ToString() + " AND Field_Name = '" + dtTemp.Rows[j]["Field_Name"].ToString().Replace("'", "''") + "'");
                        }
                    }
                }

                // Same numbering for Process_Log, again per pid from Process and only on the run
                // that adds the column.
                if (!FunctionClassObj.IsColumnExist("Process_Log", "Order_No"))
                {
                    FunctionClassObj.AddColumn("Process_Log", "Order_No", "int", "0");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE pid = " + dt.Rows[i]["pid"].ToString());
                        for (int j = 0; j < dtTemp.Rows.Count; j++)
                        {
                            FunctionClassObj.ExecuteCommand("UPDATE Process_Log SET Order_No = " + (j + 1) + " WHERE pid =" + dt.Rows[i]["pid"].ToString() + " AND Field_Name = '" + dtTemp.Rows[j]["Field_Name"].ToString().Replace("'", "''") + "'");
                        }
                    }
                }

                #endregion

                FunctionClassObj.AddColumn("Admin_Extention_Master", "Dial_Mode_Ext", "Varchar(20)");

                // Drop then add, so after every run Unique_Field is a bit column. Whatever it held
                // before is lost with the dropped column.
                FunctionClassObj.DropColumn("Process_Master", "Unique_Field");
                FunctionClassObj.AddColumn("Process_Master", "Unique_Field", "bit", "0");

                #region UpdateCRMState

                // Parameter list used when creating or altering the procedure. The declaration
                // string inside the body passed to sp_executesql repeats it and must stay
                // identical in names, types and order.
                string Param = " @State Varchar(20),@Extention_No varchar(10),@Phone_No Varchar(15),@Unique_Id Varchar(20),@Agent_Name Varchar(30),@Pid varchar(10),@Campaign_Id varchar(10) ";
                // The body picks one branch by @State, builds the statement text in @sqlQuery, and
                // runs it through sp_executesql with the same parameters. The dynamic text refers
                // to @Extention_No and the others as parameters, not as concatenated values.
                StringBuilder StrSqlQuery = new StringBuilder();

                // @sqlQuery starts as NULL, and the final EXEC only runs when some branch assigned
                // it.
                StrSqlQuery.Append(" DECLARE @sqlQuery nvarchar(MAX);");
                StrSqlQuery.Append(" SET @sqlQuery = NULL;");
                StrSqlQuery.Append(" IF(@State = 'Login')");
                StrSqlQuery.Append(" BEGIN");
                // Login writes one AMS_Log row with zero duration and both times set to now. It
                // then puts the extension into Break with State_Time reset. The doubled quotes
                // become single quotes once the string is built.
                StrSqlQuery.Append(" SET  @sqlQuery = 'INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time)'");
                StrSqlQuery.Append(" + 'Values(GETDATE(),@Extention_No,@Agent_Name,''Login'',''00:00:00'',NULL,NULL,@Pid,@Campaign_Id,GETDATE());'");
                StrSqlQuery.Append(" + 'UPDATE Admin_Extention_Master SET CRM_State = ''Break'',State_Time = GETDATE() WHERE Extention_No = @Extention_No';");
                StrSqlQuery.Append(" END");
                // Logout is handled here only when @Agent_Name is given. A Logout with a NULL
                // agent name falls through to the final ELSE branch and is stored as CRM_State
                // Logout.
                StrSqlQuery.Append(" ELSE IF (@State = 'Logout' and @Agent_Name IS NOT NULL)");
                StrSqlQuery.Append(" BEGIN");
                StrSqlQuery.Append(" SET @sqlQuery = 'INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time)'");
                // Closes the current state. The extension's current row is copied into AMS_Log
                // with Log_Date = State_Time and a duration in whole seconds. For a state begun 95
                // seconds ago, DATEADD(ss,95,'00:00:00') formats as 00:01:35 with style 108, which
                // shows only the time part, so spans of 24 hours or more wrap.
                StrSqlQuery.Append(" + '(SELECT State_Time,Extention_No,Agent_Name,CRM_State,CONVERT(char(10),DateAdd(ss,DateDiff(ss,State_Time,GETDATE()),''00:00:00''),108)'");
                StrSqlQuery.Append(" + ',Caller_Id,Called_No,Pid,Campaign_Id,GETDATE() FROM Admin_Extention_Master WHERE  Extention_No = @Extention_No);'");
                StrSqlQuery.Append(" + 'INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time)'");
                StrSqlQuery.Append(" + 'Values(GETDATE(),@Extention_No,@Agent_Name,''Logout'',''00:00:00'',NULL,NULL,@Pid,@Campaign_Id,GETDATE())';");
                StrSqlQuery.Append(" END");
                // Missed closes the current state the same way, then clears Caller_Id and sets the
                // extension to Idle.
                StrSqlQuery.Append(" ELSE IF(@State = 'Missed')");
                StrSqlQuery.Append(" BEGIN        ");
                StrSqlQuery.Append(" SET @sqlQuery = 'INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time)'");
                StrSqlQuery.Append(" + '(SELECT State_Time,Extention_No,Agent_Name,CRM_State,CONVERT(char(10),DateAdd(ss,DateDiff(ss,State_Time,GETDATE()),''00:00:00''),108)'");
                StrSqlQuery.Append(" + ',Caller_Id,Called_No,Pid,Campaign_Id,GETDATE() FROM Admin_Extention_Master WHERE  Extention_No = @Extention_No);'");
                StrSqlQuery.Append(" + 'UPDATE Admin_Extention_Master SET Caller_Id = NULL,CRM_State = ''Idle'',State_Time = GETDATE() WHERE Extention_No = @Extention_No';");
                StrSqlQuery.Append(" END");
                // Any other state, including Idle, closes the current state and then builds an
                // UPDATE piece by piece. Every optional piece ends with a comma, and the last
                // append supplies the final assignments and the WHERE clause.
                StrSqlQuery.Append(" ELSE");
                StrSqlQuery.Append(" BEGIN");
                StrSqlQuery.Append(" SET @sqlQuery = 'INSERT INTO AMS_Log(Log_Date,Extention_No,Agent_Name,State,Duration,Caller_Id,Called_No,Pid,Campaign_Id,End_Time)'");
                StrSqlQuery.Append(" + '(SELECT State_Time,Extention_No,Agent_Name,CRM_State,CONVERT(char(10),DateAdd(ss,DateDiff(ss,State_Time,GETDATE()),''00:00:00''),108)'");
                StrSqlQuery.Append(" + ',Caller_Id,Called_No,Pid,Campaign_Id,GETDATE() FROM Admin_Extention_Master WHERE  Extention_No = @Extention_No);'");
                StrSqlQuery.Append(" + 'UPDATE Admin_Extention_Master SET Called_No = @Phone_No,Dial_Time = NULL,CRM_State = @State,State_Time = GETDATE(),';");
                // For Idle, the result is "... State_Time = GETDATE(),Caller_Id = NULL,Unique_Id =
                // NULL,Call_Connected = 0,Call_Count = 0 WHERE Extention_No = @Extention_No".
                StrSqlQuery.Append(" IF(@State = 'Idle')");
                StrSqlQuery.Append(" SET @sqlQuery = @sqlQuery + 'Caller_Id = NULL,Unique_Id = NULL,';");
                StrSqlQuery.Append(" ELSE");
                StrSqlQuery.Append(" BEGIN");
                // When both @Phone_No and @Unique_Id are empty or NULL, neither piece is added,
                // and State_Time = GETDATE() is followed directly by Call_Connected.
                StrSqlQuery.Append(" IF(@Phone_No <> '' AND @Phone_No IS NOT NULL)");
                StrSqlQuery.Append(" SET @sqlQuery = @sqlQuery + 'Caller_Id = NULL,';");
                StrSqlQuery.Append(" IF(@Unique_Id <> '' and @Unique_Id IS NOT NULL)");
                StrSqlQuery.Append(" SET @sqlQuery = @sqlQuery + 'Unique_Id = @Unique_Id,';");
                StrSqlQuery.Append(" END");
                StrSqlQuery.Append(" SET @sqlQuery = @sqlQuery + 'Call_Connected = 0,Call_Count = 0 WHERE Extention_No = @Extention_No';");
                StrSqlQuery.Append(" END");
                StrSqlQuery.Append(" IF (@sqlQuery IS NOT NULL)    ");
                // Values are passed by position, so their order here must follow the declaration
                // string.
                StrSqlQuery.Append(" EXEC sp_executesql @sqlQuery, N'@State Varchar(20),@Extention_No varchar(10),@Phone_No Varchar(15),@Unique_Id Varchar(20),@Agent_Name Varchar(30),@Pid varchar(10),@Campaign_Id varchar(10)',");
                StrSqlQuery.Append(" @State, @Extention_No, @Phone_No, @Unique_Id, @Agent_Name, @Pid, @Campaign_Id;            ");


                // Creates the procedure if it is missing, otherwise alters it, so every run
                // replaces the body with the text built above.
                if (!FunctionClassObj.IsProcedureExist("UpdateCRMState"))
                {
                    FunctionClassObj.CreateProcedure("UpdateCRMState", Param, StrSqlQuery.ToString());
                }
                else
                {
                    FunctionClassObj.AlterProcedure("UpdateCRMState", Param, StrSqlQuery.ToString());
                }
                #endregion

                // When Admin_Trunk_Master exists, the admin tables step further down replaces this
                // table.
                FunctionClassObj.CreateTable("Trunk_Master", "Trunk_No varchar(10),Campaign_Id int,Campaign_SrNo int,Agent_Name varchar(30),Process_Code int,Start_Time datetime,End_Time datetime,Durn decimal(6,2)," +
                    "Phone_No varchar(16),Caller_Id varchar(16),Prev_State varchar(20),[state] varchar(20),Unique_Id varchar(20),Prev_Status varchar(40),[status] varchar(40),time_stamp timestamp");

                FunctionClassObj.AddColumn("Company_Setup", "Software_BackColor", "Varchar(6)");

                FunctionClassObj.AddColumn("Form_Details", "Parent_Id", "int", "0");

                FunctionClassObj.AddColumn("Admin_Agent_Master", "Emp_Code", "Varchar(15)");
                FunctionClassObj.AddColumn("Process", "Disposition_Script", "Varchar(MAX)");
                FunctionClassObj.AddColumn("Process", "Dial_Randomly", "bit", "0");

                #region Branch
                FunctionClassObj.CreateTable("Branch_Master", "Branch_Id Int Identity(1,1),Branch_Name Varchar(30),Contact_Person Varchar(30),Branch_Address Varchar(200),Branch_PhoneNo Varchar(30),Branch_EmailId Varchar(200),Branch_Remarks Varchar(MAX),time_stamp timestamp");
                FunctionClassObj.CreateTable("Branch_User", "Branch_Id Int,User_Id Int");
                // Process_Master is too short to match the pattern, but Process_Sub_Master does
                // match (Sub between two underscores), which is why it is excluded by name.
                dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE name Like 'Process_%_Master' AND name != 'Process_Sub_Master'");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    FunctionClassObj.AddColumn(dtTemp.Rows[i][0].ToString(), "Branch_Id", "Int", "0");
                }

                #endregion

                FunctionClassObj.AddColumn("Process", "Edit_PhoneNo", "bit", "0");

                // The default Default is passed without quotes, as is Log for Entry_Type below.
                FunctionClassObj.AddColumn("Process", "Dial_Option", "Varchar(10)", "Default");

                // The dropped column and the added one have different names (Call_Again_Phone_No
                // and Call_Again_PhoneNo), and no data is copied between them.
                FunctionClassObj.DropColumn("Campaign_Mapping", "Call_Again_Phone_No");
                FunctionClassObj.AddColumn("Campaign_Mapping", "Call_Again_PhoneNo", "Varchar(16)");

                dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE name Like 'Process_%_Master' AND name != 'Process_Sub_Master'");
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    FunctionClassObj.AddColumn(dtTemp.Rows[i][0].ToString(), "SAN_InsertDate", "datetime");
                    FunctionClassObj.AddColumn(dtTemp.Rows[i][0].ToString(), "SAN_FileName", "varchar(70)");
                }

                // ACD_Code moves from Campaign_Mapping to Campaign_Master without copying any
                // values.
                FunctionClassObj.DropColumn("Campaign_Mapping", "ACD_Code");
                FunctionClassObj.AddColumn("Campaign_Master", "ACD_Code", "Int");

                FunctionClassObj.AddColumn("Company_Setup", "Home_Page_Logo", "Varchar(150)");

                #region Admin_Change_Pwd
                FunctionClassObj.AddColumn("Company_Setup", "Admin_Change_Pwd", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Admin_Reset_Pwd", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Is_Previous_Pwd_Admin", "bit", "0");
                #endregion

                #region Agent_Change_Pwd
                FunctionClassObj.AddColumn("Company_Setup", "Agent_Change_Pwd", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Agent_Reset_Pwd", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Is_Previous_Pwd_Agent", "bit", "0");
                #endregion

                #region Pwd_Change_On

                FunctionClassObj.AddColumn("User_Master", "Pwd_Change_On", "datetime");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Pwd_Change_On", "datetime");

                #endregion

                #region Password_Log
                // Same definition as the Branch_User table created in the Branch block.
                FunctionClassObj.CreateTable("Branch_User", "Branch_Id Int,User_Id Int");
                FunctionClassObj.CreateTable("Password_Log", "Log_Date datetime,Login_Id varchar(30),Password varchar(30)");
                #endregion

                #region Menu_Type
                FunctionClassObj.AddColumn("Menu_Master", "Sub_Menu_Type", "int", "1");
                FunctionClassObj.CreateTable("SMS_Log", "Log_Id Int Identity(1,1),Log_Date Datetime,Phone_No Varchar(16),SMS_Message Varchar(200),Delivery_Status Varchar(MAX),User_Name Varchar(30)");
                FunctionClassObj.CreateTable("Template_Master", "Template_Id int IDENTITY(1,1) NOT NULL,Template_Type varchar(30),Template_Name Varchar(30),Template_Text text,time_stamp timestamp");
                #endregion

                FunctionClassObj.AddColumn("Entry_Details", "Entry_Type", "varchar(10)", "Log");
                FunctionClassObj.AddColumn("Campaign_Mapping", "Hangup_Cause", "int");
                FunctionClassObj.AddColumn("Process", "Allow_Agent_Transfer", "bit", "0");

                #region Hangup_Cause
                // Seed rows are inserted only when the table is created, so reruns do not
                // duplicate them. The codes are quoted strings that SQL Server converts to the Int
                // column.
                if (!FunctionClassObj.IsTableExist("HangupCause_Master"))
                {
                    FunctionClassObj.CreateTable("HangupCause_Master", "HangupCause_Code Int,Hangup_Cause Varchar(60),time_stamp timestamp");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('0','NOT DEFINED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('1','UNALLOCATED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('2','NO ROUTE TRANSIT NET')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('3','NO_ROUTE DESTINATION')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('6','CHANNEL UNACCEPTABLE')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('7','CALL AWARDED DELIVERED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('16','NORMAL CLEARING')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('17','USER BUSY')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('18','NO USER RESPONSE')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('19','NO ANSWER')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('21','CALL REJECTED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('22','NUMBER CHANGED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('27','DESTINATION OUT OF ORDER')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('28','INVALID NUMBER FORMAT')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('29','FACILITY REJECTED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('30','RESPONSE TO STATUS ENQUIRY')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('31','NORMAL UNSPECIFIED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('34','NORMAL CIRCUIT CONGESTION')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('38','NETWORK OUT OF ORDER')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('41','NORMAL TEMPORARY FAILURE')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('42','SWITCH CONGESTION')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('43','ACCESS INFO DISCARDED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('44','REQUESTED CHAN UNAVAIL')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('45','PRE EMPTED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('50','FACILITY NOT SUBSCRIBED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('52','OUTGOING CALL BARRED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('54','INCOMING CALL BARRED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('57','BEARERCAPABILITY NOTAUTH')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('58','BEARERCAPABILITY NOTAVAIL')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('65','BEARERCAPABILITY NOTIMPL')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('66','CHAN NOT IMPLEMENTED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('69','FACILITY NOT IMPLEMENTED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('81','INVALID CALL REFERENCE')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('88','INCOMPATIBLE DESTINATION')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('95','INVALID MSG UNSPECIFIED')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('96','MANDATORY IE MISSING')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('97','MESSAGE TYPE NONEXIST')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('98','WRONG MESSAGE')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('99','IE NONEXIST')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('100','INVALID IE CONTENTS')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('101','WRONG CALL STATE')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('102','RECOVERY ON TIMER EXPIRE')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('103','MANDATORY IE LENGTH ERROR')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('111','PROTOCOL ERROR')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('127','INTERWORKING')");
                    FunctionClassObj.ExecuteCommand("INSERT INTO HangupCause_Master(HangupCause_Code,Hangup_Cause) Values('201','AGENT NOT FREE')");
                }
                #endregion

                #region Import_log
                FunctionClassObj.CreateTable("Import_Log", "Log_Id int Identity(1,1),Log_Date Datetime,File_Name Varchar(100),User_Id int,Campaign_Id int,Branch_Id int,Record_Updated int,Duplicate_Record int");
                #endregion

                FunctionClassObj.DropColumn("Campaign_Master", "Summery_Type");

                // Import_Log must exist, from the block just above, before this column can be
                // added.
                FunctionClassObj.AddColumn("Import_Log", "Process_Id", "Int");
                FunctionClassObj.AddColumn("Company_Setup", "Capture_Address", "varchar(100)");
                FunctionClassObj.AddColumn("Process_Master", "Allow_Filter", "bit", "0");

                #region Agent_Editable/User_Editable
                // Each Editable column takes its new name before the User_Editable columns join
                // it, so the two flags sit side by side.
                FunctionClassObj.RenameColumn("Process_Master", "Editable", "Agent_Editable");
                FunctionClassObj.RenameColumn("Process_Log", "Editable", "Agent_Editable");
                FunctionClassObj.AddColumn("Process_Master", "User_Editable", "bit", "0");
                FunctionClassObj.AddColumn("Process_Log", "User_Editable", "bit", "0");
                #endregion

                FunctionClassObj.AddColumn("Process", "Enable_Last_Campaign_Save", "bit", "0");

                #region Admin_Tables
                // Runs late in the sequence, after the admin password check read User_Master. When
                // Admin_User_Master exists, the current User_Master and its rows are dropped and
                // Admin_User_Master takes its name.
                if (FunctionClassObj.IsTableExist("Admin_User_Master"))
                {
                    FunctionClassObj.ExecuteCommand("DROP TABLE User_Master");
                    FunctionClassObj.RenameTable("Admin_User_Master", "User_Master");
                }
                if (FunctionClassObj.IsTableExist("Admin_Comp_Master"))
                {
                    FunctionClassObj.RenameTable("Admin_Comp_Master", "Computer_Master");
                }
                if (FunctionClassObj.IsTableExist("Admin_Trunk_Master"))
                {
                    // The Trunk_Master made above is new and empty while the trunks are still in
                    // Admin_Trunk_Master, so it gives way for the rename to carry them over.
                    FunctionClassObj.DropTable("Trunk_Master");
                    FunctionClassObj.RenameTable("Admin_Trunk_Master", "Trunk_Master");
                }
                // Removes the menu entry for DeleteAMSLog.aspx whenever it is present.
                FunctionClassObj.ExecuteCommand("DELETE Menu_Master WHERE Form_Url = 'DeleteAMSLog.aspx' ");
                // Form_Details had Parent_Id added earlier in this sequence and is dropped here.
                FunctionClassObj.DropTable("Form_Details");
                #endregion

                // The IF NOT EXISTS guard inserts the Contact Master menu entry only once, however
                // often the update runs.
                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ContactMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('ContactMaster.aspx','Contact Master','Transaction',26)");

                #region Pid_to_sms_log
                // Pid is added with default 1, then overwritten with the first pid Process
                // returns. There is no ORDER BY, and an empty Process table makes the subquery
                // give NULL.
                if (!FunctionClassObj.IsColumnExist("SMS_Log", "Pid"))
                {
                    FunctionClassObj.AddColumn("SMS_Log", "Pid", "int", "1");
                    FunctionClassObj.ExecuteCommand("UPDATE SMS_Log SET Pid = (SELECT TOP 1 Pid FROM Process)");
                }
                #endregion

                FunctionClassObj.CreateTable("Email_Log", "Log_Id Int Identity(1,1),Log_Date Datetime,From_Email Varchar(100),To_EMail Varchar(100),Subject Text,EMail_Message Text,Status Varchar(MAX),User_Name Varchar(30)");

                // Same once-only menu insert as Contact Master, placing EMail Reports under Report
                // with order 31.
                FunctionClassObj.ExecuteCommand("IF NOT Exists (SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'EMailReports.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('EMailReports.aspx','EMail Reports','Report',31)");
                #endregion
            }
            else
            {
                // A wrong password leaves the database untouched.
                DisplayMessage("Invalid Password.Unable to update software.");
            }
        }
        catch (Exception ex)
        {
            // The exception message replaces any message shown earlier. Steps completed before the
            // failure stay in place.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }

    /// <summary>
    /// Shares the panel with error messages. Page_Load hides it at the start of each request, so a
    /// message lasts for one response.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }
}
