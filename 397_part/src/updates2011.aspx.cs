/*
 * Shows when the database schema was last updated and by whom, and lets the admin user apply a
 * long, fixed sequence of table, column, menu and data changes to the application's SQL Server
 * database. Page_Load sends visitors without a session to the login page, fills the labels from
 * Company_Setup and opens the first popup. btnOk_Click opens the password popup only for the user
 * named admin. btnConfirmOk_Click checks that password's hash, runs every step through one
 * FunciotnClass instance, and ends by stamping Company_Setup with the time and user. An exception
 * stops the sequence at the failing step and is shown in the error panel, and the steps before it
 * are not undone here.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

public class Updates2011 : System.Web.UI.Page
{
    /// <summary>
    /// Control fields are matched by ID to server controls declared in the page markup, so each one
    /// must keep the same ID there.
    /// </summary>
    protected ScriptManager ScriptManager1;
    protected Label Label1;
    protected Label Label2;
    protected Label lblUpdatedOn;
    protected Label Label3;
    protected Label lblUpdatedBy;
    protected Label Label4;
    protected Label lblUpdate;
    protected Label Label5;
    protected Button btnOk;
    protected Button btnCancel;
    protected HtmlGenericControl export;
    protected HyperLink HyperLink1;
    protected ModalPopupExtender ModalPopupExtender1;
    protected ModalPopupExtender Modalpopupextender2;
    protected HiddenField HiddenField1;
    protected Label ErrorMessage;
    protected HtmlGenericControl ShowError;
    protected UpdatePanel UpdatePanel1;
    protected UpdateProgress UpdateProgress1;
    protected ImageButton ImageButton12;
    protected Label Label22;
    protected Label Label52;
    protected TextBox Admin_Password;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected Button btnConfirmOk;
    protected Button btnConfirmCancel;
    protected UpdatePanel UpdatePanel3;
    protected HtmlGenericControl confirm;
    protected HtmlForm form1;

    /// <summary>
    /// Every database read and change below goes through this helper. A new one is created with
    /// each page instance, so nothing carries over between requests.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Scratch table reused by Page_Load and by each per-process loop. Every GetData call replaces
    /// it, so each loop reads it straight after its own query.
    /// </summary>
    DataTable dtTemp = new DataTable();
    /// <summary>
    /// Fixed label for the schema changes in this page, shown next to the stored last-update time.
    /// It is not read from the database, so it changes only when this code does.
    /// </summary>
    private static string Last_Update_Date = "31 December 2011 21:12:33:310";
    /// <summary>
    /// Runs on every request. On postbacks it only clears the error panel, so a message set by an
    /// earlier click disappears unless the current handler sets it again.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            if (!IsPostBack)
            {
                if (Session["UserId"] == null)
                {
                    // Server.Transfer hands the request to the login page on the server without a
                    // browser redirect. Passing false drops the current form and query-string
                    // collections.
                    Server.Transfer("~/Login.aspx", false);
                }
                // Style 13 formats the datetime as day, month name, year and 24-hour time with
                // milliseconds, the same shape as Last_Update_Date, so the two labels can be
                // compared directly. TOP 1 treats Company_Setup as holding a single settings row.
                dtTemp = FunctionClassObj.GetData("SELECT TOP 1 Convert(varchar,Last_Updated_On,13),Updated_By FROM Company_Setup");
                // With no Company_Setup row the three labels keep their markup text, but the popup
                // below still opens.
                if (dtTemp.Rows.Count > 0)
                {
                    lblUpdatedOn.Text = dtTemp.Rows[0][0].ToString();
                    lblUpdatedBy.Text = dtTemp.Rows[0][1].ToString();
                    lblUpdate.Text = Last_Update_Date;
                }
                // Opens the first popup on every first visit. Its OK and Cancel buttons lead to
                // btnOk_Click and btnCancel_Click.
                ModalPopupExtender1.Show();
            }
        }
        catch (Exception ex)
        {
            // Any failure in the lookup above, such as a database error, is shown in the page's
            // error panel instead of an error page.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Convert.ToString turns a missing session value into an empty string, so an expired session
    /// gets the refusal message instead of an exception. ToLower lets any casing of admin through.
    /// Passing opens the second popup, whose confirm button runs btnConfirmOk_Click.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        if (Convert.ToString(Session["UserName"]).ToLower() == "admin")
            Modalpopupextender2.Show();
        else
            DisplayMessage("Only Admin can update software.");
    }
    /// <summary>
    /// Leaves the page without running any step, and Response.Redirect sends the browser to the
    /// admin home page.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }
    /// <summary>
    /// Applies the steps only after the password check. Each call is sent on its own, so a run
    /// after a partial failure starts again from the top. Most steps are plain AddColumn,
    /// CreateTable or menu commands issued on every run. The steps that copy or rewrite data sit
    /// behind IsColumnExist or IsTableExist checks, so their data work is skipped once the checked
    /// column or table exists.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // The trimmed entry is hashed with GetHash and compared as a string with the stored
            // User_Pwd of the row named admin, so the stored value must be in the format GetHash
            // produces. A mismatch runs nothing and shows the message in the else branch.
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("SELECT User_Pwd FROM User_Master WHERE User_Name = 'admin'"))
            {
                FunctionClassObj.CreateTable("User_Log", "Log_Date DateTime,User_Id int,Log_Desc Varchar(MAX)");
                FunctionClassObj.AddColumn("Company_Setup", "Home_Page_Logo", "Varchar(150)");
                // These bit flags default to 0, so existing Company_Setup rows start with each
                // flag off.
                FunctionClassObj.AddColumn("Company_Setup", "Admin_Change_Pwd", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Admin_Reset_Pwd", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Is_Previous_Pwd_Admin", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Agent_Change_Pwd", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Agent_Reset_Pwd", "bit", "0");
                FunctionClassObj.AddColumn("Company_Setup", "Is_Previous_Pwd_Agent", "bit", "0");
                FunctionClassObj.AddColumn("User_Master", "Pwd_Change_On", "datetime");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Pwd_Change_On", "datetime");
                FunctionClassObj.CreateTable("Password_Log", "Log_Date datetime,Login_Id varchar(30),Password varchar(30)");
                // Dashboard_Master and Dashboard_Details are created before the AddColumn calls on
                // the same tables further down (Criteria, Visible_Field, Order_No,
                // Refresh_Interval), so keep that order.
                FunctionClassObj.CreateTable("Dashboard_Master", "Dashboard_Id Int IDENTITY(1,1),DashBoard_Name Varchar(70),Process_Id Int,Time_Stamp timestamp");
                FunctionClassObj.CreateTable("Dashboard_Details", "Dashboard_Id Int,Field_Name Varchar(100),Function_Name Varchar(30),Order_By bit,Field_Type varchar(20),Field_Formula varchar(200),Display_Name varchar(100)");
                // The menu row is inserted only when no row has the same Form_Url, so reruns add
                // no duplicate. This insert leaves out Sub_Menu_Type, which is added as a column
                // further down.
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ProcessDashBoard.aspx')\tINSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('ProcessDashBoard.aspx','Process Dash Board','Master',11)");
                FunctionClassObj.AddColumn("Process", "Save_Script", "text");
                // Removes the ShutDown.aspx menu entry; on later runs there is nothing left to
                // delete.
                FunctionClassObj.ExecuteCommand("DELETE Menu_Master WHERE Form_Url = 'ShutDown.aspx' ");
                FunctionClassObj.ExecuteCommand("UPDATE Menu_Master set Menu_Type = 'Transaction' WHERE Form_Url = 'ContactMaster.aspx'");
                // Uses bracketed names and an IDENTITY primary key. Report_Days_From and Report_Id
                // are added to this table just below.
                FunctionClassObj.CreateTable("Process_Rights_Reports", " [Process_Rights_Reports_Id] [int] Identity(1,1) PRIMARY KEY ,[Report_id] int ,[User_Id] [int] ");
                FunctionClassObj.AddColumn("User_Master", "Disable_Field_Selection", "bit", "0");
                // Report_Days_From is dropped from Process_Rights, and a column of that name
                // defaulting to 0 is added to Process_Rights_Reports.
                FunctionClassObj.DropColumn("Process_Rights", "Report_Days_From");
                FunctionClassObj.AddColumn("Process_Rights_Reports", "Report_Days_From", "Decimal(10)", "0");
                FunctionClassObj.AddColumn("Process_Rights_Reports", "Report_Id", "int", "0");
                FunctionClassObj.DropColumn("Process_Rights_Reports", "Report_Name");
                FunctionClassObj.AddColumn("Report_Details", "Criteria", "Varchar(200)");
                FunctionClassObj.AddColumn("Report_Details", "Visible_Field", "bit", "1");
                // Later menu inserts fill Sub_Menu_Type, so they must stay after this column is
                // added.
                FunctionClassObj.AddColumn("Menu_Master", "Sub_Menu_Type", "int");
                FunctionClassObj.AddColumn("Process", "Refresh_Interval", "Int", "0");
                FunctionClassObj.AddColumn("CallStatus", "Back_Color", "Varchar(10)");
                FunctionClassObj.AddColumn("User_Master", "Edit_Calllog", "bit", "0");
                FunctionClassObj.AddColumn("User_Master", "CallLogReport_Days", "Int");
                FunctionClassObj.AddColumn("Dashboard_Details", "Criteria", "Varchar(200)");
                FunctionClassObj.AddColumn("Dashboard_Details", "Visible_Field", "bit", "1");
                FunctionClassObj.AddColumn("Dashboard_Master", "Refresh_Interval", "Int");
                // Dashboard_SearchFields is created here, and its Field_Type, Control_Type,
                // Combo_Value, Display_Field, Allow_Null and By_Other_DB columns are added by
                // later calls.
                FunctionClassObj.CreateTable("Dashboard_SearchFields", "Dashboard_Id Int,Field_Name Varchar(30),Default_Value Varchar(30)");
                FunctionClassObj.CreateTable("Dashboard_User", "Dashboard_Id Int,User_Id Int");
                FunctionClassObj.AddColumn("Dashboard_SearchFields", "Field_Type", "Varchar(30)");
                FunctionClassObj.AddColumn("Dashboard_SearchFields", "Control_Type", "Varchar(30)");
                FunctionClassObj.AddColumn("Dashboard_SearchFields", "Combo_Value", "Varchar(Max)");
                FunctionClassObj.AddColumn("User_Master", "User_Group_Id", "Int", "0");
                // The existence check accepts either the old ProcessGroupRights.aspx or the new
                // GroupRights.aspx URL, so a database that already has the old entry gets no
                // second one. The rename further down gives it the menu name Group Rights.
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ProcessGroupRights.aspx' Or Form_Url = 'GroupRights.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('GroupRights.aspx','Group Rights','Master',10,5)");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Team_Leader_Id", "Int", "0");
                FunctionClassObj.AddColumn("Dashboard_SearchFields", "Display_Field", "Varchar(50)");
                // PBX_IP is the primary key, while PBX_ID is only an identity counter.
                // Admin_Extention_Master gets a PBX_IP column of the same type next.
                FunctionClassObj.CreateTable("PBX_Master", "PBX_ID int Identity(1,1),PBX_IP varchar(30) PRIMARY KEY,PBX_Name varchar(20),PBX_Description Text,Wave_File_Address varchar(60),Capture_Address varchar(60),time_stamp timestamp NOT NULL");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'PBXMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('PBXMaster.aspx','PBX Master','Master',2,1)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "PBX_IP", "Varchar(30)");
                FunctionClassObj.ExecuteCommand("update Menu_Master set Menu_Name ='Group Rights' where Menu_Name='Process Group Rights'");
                // Each process has its own log table named Process_<Pid>_Log. The loop visits
                // every Pid and skips processes whose log table does not exist.
                dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process");
                if (dtTemp.Rows.Count > 0)
                {
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // DataTable column lookup falls back to a case-insensitive match, so pid
                        // finds the Pid column selected above.
                        int pid = Convert.ToInt32(dtTemp.Rows[i]["pid"]);
                        if (FunctionClassObj.IsTableExist("Process_" + pid + "_Log"))
                        {
                            FunctionClassObj.AddColumn("Process_" + pid + "_Log", "Team_Leader_Id", "int", "0");
                            // Duration is filled only in the run that adds it, from the log rows
                            // present at that time.
                            if (!FunctionClassObj.IsColumnExist("Process_" + pid + "_Log", "Duration"))
                            {
                                FunctionClassObj.AddColumn("Process_" + pid + "_Log", "Duration", "Decimal(10,2)", "0");
                                // Duration is stored as whole minutes plus seconds divided by 100,
                                // not as decimal minutes. For a call from 10:00:00 to 10:02:30,
                                // DateDiff gives 150 seconds. Integer 150 / 60 is 2, 150 % 60 is
                                // 30, and 30 / 100 is 0.30, so Duration becomes 2.30. Rows missing
                                // either time keep the default 0.
                                FunctionClassObj.ExecuteCommand("update Process_" + pid + "_Log set Duration = convert(decimal(10,2),convert(int,(DateDiff(second,Start_time,End_Time))) / 60 +((convert(decimal(10,2),(DateDiff(second,Start_Time,End_Time))) % 60)/100))where Start_time is not null and End_Time is not null");
                            }

                        }
                    }
                }
                FunctionClassObj.AddColumn("Process_Master", "Remarks", "Text");
                FunctionClassObj.CreateTable("SMS_Disposition", "SMS_Disposition_Id int Identity(1,1),pid int,Call_Status varchar(100),Template_Id int");
                FunctionClassObj.CreateTable("Agent_Break_Master", "Break_Id int Identity(1,1),Break_Name varchar(50),Break_Time int,time_stamp timestamp NOT NULL");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'AgentBreakMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('AgentBreakMaster.aspx','Agent Break Master','Master',18,6)");
                FunctionClassObj.AddColumn("User_Master", "Dashboard_Id", "int", "0");
                FunctionClassObj.AddColumn("Report_Details", "Field_Serial_No", "int", "0");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Break_Name", " Varchar(15)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Break_Id", "int", "0");
                FunctionClassObj.AddColumn("AMS_Log", "Break_Id", "int", "0");
                // Renames by the displayed name, so it matches only rows still carrying the old
                // text; running it again changes nothing.
                FunctionClassObj.ExecuteCommand("update Menu_Master set Menu_Name = 'SMS Template Master' where Menu_Name = 'Template Master' ");
                FunctionClassObj.AddColumn("User_Master", "Disable ", "bit", "0");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Disable ", "bit", "0");
                // Existing call statuses default to selectable (1) for both users and agents.
                FunctionClassObj.AddColumn("CallStatus", "User_Selectable ", "bit", "1");
                FunctionClassObj.AddColumn("CallStatus", "Agent_Selectable ", "bit", "1");
                FunctionClassObj.AddColumn("Dashboard_SearchFields", "Allow_Null ", "bit", "1");
                FunctionClassObj.AddColumn("SMS_Disposition", "Other_No", "Varchar(45)");
                FunctionClassObj.AddColumn("SMS_Disposition", "Send_To_Client", "bit", "0");
                FunctionClassObj.AddColumn("SMS_Disposition", "Default_No_Field", "Varchar(20)", "0");
                FunctionClassObj.CreateTable("Email_Template", "Email_Template_Id int Identity(1,1),Email_Subject Varchar(200),Email_Content Text,time_stamp timestamp NOT NULL");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'EmailTemplate.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('EmailTemplate.aspx','Email Template Master','Master',7,4)");
                FunctionClassObj.CreateTable("Email_Disposition", "Email_Disposition_Id int Identity(1,1),pid int,Call_Status varchar(100),Email_Template_Id int,Send_To_Client bit,Other_Email varchar(300),Default_Email_Field varchar(20)");
                // Renames the Email Template row inserted just above. On later runs the Form_Url
                // check blocks a new insert, so the single row keeps the renamed text.
                FunctionClassObj.ExecuteCommand("update Menu_Master set Menu_Name = 'E-Mail Template Master' where Menu_Name = 'Email Template Master' ");
                // Group rights live in this table and the three created next, all keyed by
                // Group_Id. The renumbering block further down rewrites Group_Id in all of them
                // together.
                FunctionClassObj.CreateTable("User_Mastre_Group_Rights", "Group_Rights_Id int identity(1,1),Group_Id int,Group_Name varchar(30),Disable_Field_selection bit,Edit_Calllog bit,CallLogReport_Days int,Dashboard_Id int,time_stamp timestamp NOT NULL");
                FunctionClassObj.CreateTable("User_Rights_Group_Rights", "Group_Id int,Form_Id int,Form_Open bit,Form_Insert bit,Form_Update bit,Form_Delete bit");
                FunctionClassObj.CreateTable("Process_Rights_Group_Rights", "Group_Id int,Process_Id int,View_Process bit,View_Report bit,Import_Data bit,Export_Data bit");
                FunctionClassObj.CreateTable("Process_Report_Group_Rights", "Group_Id int,Report_Days_From int,Report_Id int");
                FunctionClassObj.AddColumn("Report_Master", "Last_Call_Log", "bit", "0");
                // Inserted as AMS Log Report, then renamed to AMS Reports further down. The
                // Form_Url check keeps reruns from adding the old name back.
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'AMSLogReport.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('AMSLogReport.aspx','AMS Log Report','Report',28,0)");
                FunctionClassObj.AddColumn("Report_Details", "Order_No", "int", "0");
                FunctionClassObj.AddColumn("Dashboard_Details", "Order_No", "int", "0");
                FunctionClassObj.AddColumn("Campaign_Mapping", "Stop_Calling", "bit", "0");
                FunctionClassObj.AddColumn("Report_Master", "By_Master_Fields", "bit", "0");
                FunctionClassObj.AddColumn("Process_Master", "By_Other_DB", "bit", "0");
                FunctionClassObj.AddColumn("Process_Log", "By_Other_DB", "bit", "0");
                FunctionClassObj.AddColumn("Dashboard_SearchFields", "By_Other_DB", "bit", "0");
                // Existing Report_Details rows get the literal text --Select-- as their
                // Grand_Total value.
                FunctionClassObj.AddColumn("Report_Details", "Grand_Total", "Varchar(10)", "--Select--");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'MergeMasterId.aspx')\tINSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('MergeMasterId.aspx','Merge MasterId','Transaction',26)");
                FunctionClassObj.AddColumn("Company_Setup", "SMTP_Port", "Varchar(6)");
                FunctionClassObj.AddColumn("Company_Setup", "Enable_Ssl", "Bit", "0");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Did_No", "varchar(15)");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Context", "Varchar(50)");
                FunctionClassObj.AddColumn("Process", "WaveFile_With_AgentName", "Bit", "0");
                FunctionClassObj.AddColumn("Process", "WaveFile_With_ProcessName", "Bit", "0");
                FunctionClassObj.AddColumn("Process", "WaveFile_With_CampaignName", "Bit", "0");
                FunctionClassObj.AddColumn("Process_Master", "Add_In_Wave_File", "bit", "0");
                // The whole block, including the data copy, runs only on a run that finds
                // File_Master missing. Once the table exists, later runs skip it.
                if (!FunctionClassObj.IsTableExist("File_Master"))
                {
                    FunctionClassObj.CreateTable("File_Master", "File_Id int IDENTITY(1,1) NOT NULL,File_Name varchar(200),Inserted_On Datetime,Updated_On Datetime,isActive bit ");
                    // Seeds a fixed first row named Incoming Call. SQL Server converts the text
                    // True to bit 1.
                    FunctionClassObj.ExecuteCommand("INSERT INTO File_Master(File_Name,Inserted_On,isActive) Values('Incoming Call',GETDATE(),'True')");
                    FunctionClassObj.AddColumn("Campaign_Mapping", "File_Id", "Int");
                    dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process");
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        // Each process's records sit in Process_<Pid>_Master, and processes
                        // without that table are skipped.
                        if (FunctionClassObj.IsTableExist("Process_" + dtTemp.Rows[i][0].ToString() + "_Master"))
                        {
                            // Adds one File_Master row per distinct SAN_Filename not already
                            // listed. A file name shared by several processes is therefore added
                            // once, by the first process that has it.
                            FunctionClassObj.ExecuteCommand("INSERT INTO File_Master(File_Name,Inserted_On,isActive) SELECT DISTINCT SAN_Filename,GETDATE(),1 Inserted_On FROM Process_" + dtTemp.Rows[i][0].ToString() + "_Master WHERE SAN_Filename NOT IN (SELECT File_Name FROM File_Master) AND (SAN_Filename IS NOT NULL OR SAN_Filename <> '') ORDER BY SAN_Filename");
                            // Must follow the insert above so every file name already has a
                            // File_Id. Each Campaign_Mapping row in a campaign of this process
                            // takes the File_Id of the SAN_Filename on the master row whose
                            // Master_Id equals its Customer_Id.
                            FunctionClassObj.ExecuteCommand("UPDATE Campaign_Mapping SET File_Id = t1.File_Id FROM File_Master t1 JOIN Process_" + dtTemp.Rows[i][0].ToString() + "_Master t2 ON t2.SAN_FileName = t1.file_name WHERE t2.Master_Id = Campaign_Mapping.Customer_Id AND Campaign_Mapping.Campaign_Id IN (SELECT Campaign_Id FROM Campaign_Master WHERE Process_Id = " + dtTemp.Rows[i][0].ToString() + ")");
                        }
                    }
                }
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'FileMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('FileMaster.aspx','File Master','Transaction',36)");
                // SrNo on Admin_Extention_Master acts as the marker for this block. Once it has
                // been added, the per-process log updates below are skipped on later runs.
                if (!FunctionClassObj.IsColumnExist("Admin_Extention_Master", "SrNo"))
                {
                    FunctionClassObj.AddColumn("Admin_Extention_Master", "SrNo", "Int", "0");
                    dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process");
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        if (FunctionClassObj.IsTableExist("Process_" + dtTemp.Rows[i][0].ToString() + "_Log"))
                        {
                            FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Log", "SrNo", "Int");
                            FunctionClassObj.AddColumn("Process_" + dtTemp.Rows[i][0].ToString() + "_Log", "isAlternateNo", "Bit", "0");
                            // Copies SrNo from the Campaign_Mapping row with the same customer
                            // (Master_Id) and campaign. Log rows with no matching mapping keep
                            // NULL in the newly added column.
                            FunctionClassObj.ExecuteCommand("UPDATE Process_" + dtTemp.Rows[i][0].ToString() + "_Log SET SrNo = t1.SrNo FROM Campaign_Mapping t1 WHERE t1.Customer_Id = Process_" + dtTemp.Rows[i][0].ToString() + "_Log.Master_Id AND t1.Campaign_Id = Process_" + dtTemp.Rows[i][0].ToString() + "_Log.Campaign_Id");
                        }
                    }
                }
                // Runs on every pass, widening Field_Formula to VARCHAR(MAX).
                FunctionClassObj.ExecuteCommand("ALTER TABLE Report_Details ALTER COLUMN Field_Formula VARCHAR(MAX)");
                // Runs once per database, on the run that finds Last_Log_Id missing.
                if (!FunctionClassObj.IsColumnExist("Campaign_Mapping", "Last_Log_Id"))
                {
                    FunctionClassObj.AddColumn("Campaign_Mapping", "Last_Log_Id", "Int");
                    dtTemp = FunctionClassObj.GetData("SELECT Pid FROM Process");
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        if (FunctionClassObj.IsTableExist("Process_" + dtTemp.Rows[i][0].ToString() + "_Log"))
                        {
                            DataTable dtCid = FunctionClassObj.GetData("SELECT Campaign_id FROM Campaign_Master WHERE Process_Id = " + dtTemp.Rows[i][0].ToString());
                            for (int j = 0; j < dtCid.Rows.Count; j++)
                            {
                                // For each campaign of the process, every mapping row gets the
                                // highest Log_Id logged for its customer in that process's log
                                // table. For example, a customer with log rows 12, 40 and 57 gets
                                // 57. A customer with no log rows gets NULL because the subquery
                                // returns no row.
                                FunctionClassObj.ExecuteCommand("UPDATE Campaign_Mapping SET Last_Log_Id = (SELECT TOP 1 Log_Id FROM Process_" + dtTemp.Rows[i][0].ToString() + "_log WHERE Master_Id = Campaign_Mapping.Customer_Id  ORDER BY Log_Id DESC) WHERE Campaign_Id = " + dtCid.Rows[j][0].ToString());
                            }
                        }
                    }
                }
                FunctionClassObj.AddColumn("Campaign_Master", "Campaign_Color", "Varchar(20)", "000000");
                // Existing Company_Setup rows get 10 for Max_Call_In_Queue.
                FunctionClassObj.AddColumn("Company_setup", "Max_Call_In_Queue", "int", "10");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Campaign_Id", "int", "0");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Campaign_Id", "int", "0");
                FunctionClassObj.AddColumn("File_Master", "Mark_For_Deletion", "bit", "0");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'AddExtention.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('AddExtention.aspx','Add Extension','Transaction',37)");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ACDReports.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('ACDReports.aspx','ACD Reports','Report',38)");
                // These renames key on the current display text. Together with the Form_Url checks
                // on the inserts above, reruns leave one row per page with its final name. The ACD
                // Reports row added just above becomes ACD/CDR Reports with order 28.
                FunctionClassObj.ExecuteCommand("UPDATE Menu_Master set Menu_Name='Extension Master' WHERE Menu_Name='Extention Master' ");
                FunctionClassObj.ExecuteCommand("UPDATE Menu_Master set Menu_Name='AMS Reports' WHERE Menu_Name='AMS Log Report' ");
                FunctionClassObj.ExecuteCommand("UPDATE Menu_Master set Menu_Name='ACD/CDR Reports',Order_No=28 WHERE Menu_Name='ACD Reports' ");

                // Copies the company-wide Authentication_String into every Process row, only on
                // the run that adds the column. If Company_Setup has no row, the join yields
                // nothing and the column stays NULL.
                if (!FunctionClassObj.IsColumnExist("Process","Authentication_String"))
                {
                    FunctionClassObj.AddColumn("Process", "Authentication_String", "Varchar(200)");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET Authentication_String = Company_Setup.Authentication_String FROM Company_Setup");
                }
                FunctionClassObj.CreateTable("CDR", "auto_e_no int IDENTITY(1,1),start_time datetime not null,acd_time datetime,agent_time datetime,end_time datetime,phone_no Varchar(10),did_no varchar(12),called_no varchar(20),durn decimal(10,2),trunk_no varchar(15),call_type decimal(1,0),acd_code varchar(20),cause varchar(10),unique_id varchar(20),Contact_Pers varchar(30)");
                FunctionClassObj.CreateTable("User_Favorite_Menu", "Fav_Id int Identity(1,1),User_Id int,Form_Id Int,Order_No Int,isFavorite Bit");
                // Drops the older Process email columns before the per-process mail settings are
                // staged below.
                FunctionClassObj.DropColumn("Process", "Process_EmailId");
                FunctionClassObj.DropColumn("Process", "EMail_Password");
                FunctionClassObj.DropColumn("Process", "EMail_Server");
                FunctionClassObj.DropColumn("Process", "SMTP_Port");
                FunctionClassObj.DropColumn("Process", "Enable_Ssl");
                // These blocks add the per-process mail settings to Process and seed each one from
                // Company_Setup. Email_Id and User_Name come from Company_EmailId, Password from
                // Email_Password, POP3_Server and SMTP_Server from Email_Server, POP3_Port and
                // SMTP_Port from SMTP_Port, and the SSL flags from Enable_Ssl. They are moved into
                // Email_Accounts and dropped from Process further down, so on each later run they
                // are added, seeded and dropped again.
                if (!FunctionClassObj.IsColumnExist("Process", "Email_Id"))
                {
                    FunctionClassObj.AddColumn("Process", "Email_Id", "Varchar(320)");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET Email_Id = Company_Setup.Company_EmailId FROM Company_Setup");
                }
                if (!FunctionClassObj.IsColumnExist("Process", "User_Name"))
                {
                    FunctionClassObj.AddColumn("Process", "User_Name", "Varchar(320)");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET User_Name = Company_Setup.Company_EmailId FROM Company_Setup");
                }
                if (!FunctionClassObj.IsColumnExist("Process", "Password"))
                {
                    FunctionClassObj.AddColumn("Process", "Password", "Varchar(20)");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET Password = Company_Setup.Email_Password FROM Company_Setup");
                }
                if (!FunctionClassObj.IsColumnExist("Process", "POP3_Server"))
                {
                    FunctionClassObj.AddColumn("Process", "POP3_Server", "Varchar(100)");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET POP3_Server = Company_Setup.Email_Server FROM Company_Setup");
                }
                if (!FunctionClassObj.IsColumnExist("Process", "POP3_Port"))
                {
                    FunctionClassObj.AddColumn("Process", "POP3_Port", "Varchar(10)");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET POP3_Port = Company_Setup.SMTP_Port FROM Company_Setup");
                }
                if (!FunctionClassObj.IsColumnExist("Process", "POP3_isSSL"))
                {
                    FunctionClassObj.AddColumn("Process", "POP3_isSSL", "bit");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET POP3_isSSL = Company_Setup.Enable_SSl FROM Company_Setup");
                }
                if (!FunctionClassObj.IsColumnExist("Process", "Auto_Response_Email"))
                {
                    FunctionClassObj.AddColumn("Process", "Auto_Response_Email", "Int");
                    // The column is added without a default, so this sets 0 on every existing
                    // process.
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET Auto_Response_Email = 0");
                }
                if (!FunctionClassObj.IsColumnExist("Process", "isAutoResponse"))
                {
                    FunctionClassObj.AddColumn("Process", "isAutoResponse", "Bit");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET isAutoResponse = 0");
                }
                if (!FunctionClassObj.IsColumnExist("Process", "SMTP_Server"))
                {
                    FunctionClassObj.AddColumn("Process", "SMTP_Server", "Varchar(100)");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET SMTP_Server = Company_Setup.Email_Server FROM Company_Setup");
                }
                // SMTP_Port is dropped from Process at the start of this section, so this check
                // finds it missing and re-adds and reseeds it on every run.
                if (!FunctionClassObj.IsColumnExist("Process", "SMTP_Port"))
                {
                    FunctionClassObj.AddColumn("Process", "SMTP_Port", "Varchar(10)");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET SMTP_Port = Company_Setup.SMTP_Port FROM Company_Setup");
                }
                if (!FunctionClassObj.IsColumnExist("Process", "SMTP_isSSL"))
                {
                    FunctionClassObj.AddColumn("Process", "SMTP_isSSL", "bit");
                    FunctionClassObj.ExecuteCommand("UPDATE Process SET SMTP_isSSL = Company_Setup.Enable_SSL FROM Company_Setup");
                }
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'AddFavorite.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('AddFavorite.aspx','Add Favorite Menu','Transaction',38)");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'AddressBook.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('AddressBook.aspx','Address Book','Master',23,8)");
                FunctionClassObj.AddColumn("Process", "Prifix_To_Dial", "Varchar(10)");
                FunctionClassObj.AddColumn("Template_Master", "Max_Length", "Int", "0");
                FunctionClassObj.CreateTable("Address_Book_Detail", "Ad_Id int,Phone_No Varchar(16)");
                FunctionClassObj.CreateTable("Address_Book_Master", "Ad_Id INT IDENTITY(1,1) NOT NULL,Contact_Pers VARCHAR(50),Email_Id VARCHAR(70),Address VARCHAR(200),Res_Address VARCHAR(200),City VARCHAR(40),time_stamp timestamp");
                FunctionClassObj.CreateTable("IPPhone_Log", "Log_Id int Identity(1,1) Not Null,Log_Date DateTime,Ext_No Varchar(10),Agent_Name Varchar(30),Campaign_Id Int,Process_Id int,XLite_Status Varchar(10),Computer_Name Varchar(30)");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'IPPhoneLogReport.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('IPPhoneLogReport.aspx','IP Phone Reports','Report',29)");
                FunctionClassObj.AddColumn("Process", "Popup_Length", "Int", "0");
                FunctionClassObj.AddColumn("Email_Disposition", "Send_To_Branch", "bit", "0");
                FunctionClassObj.AddColumn("Process", "Auto_Assign_Email", "bit", "0");
                FunctionClassObj.AddColumn("Process", "IsBranch_Mandatory", "bit", "0");
                FunctionClassObj.AddColumn("Process_Master", "Java_Script", "text");
                FunctionClassObj.AddColumn("Admin_Agent_Master", "Answer_Email", "Bit", "0");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "Ticket_Id", "Int", "0");
                FunctionClassObj.CreateTable("Ticket_Status_Master", "Status Varchar(30),Status_Type Varchar(16),Order_No int,Process_Id int");
                FunctionClassObj.CreateTable("Ticket_Master", "Ticket_Id int IDENTITY(1,1) PRIMARY KEY NOT NULL,Process_Id int NULL,Subject varchar(max) NULL,Body_Text ntext NULL,Reply_To varchar(max) NULL,Start_Date datetime NULL,Start_By varchar(100) NULL,Status varchar(30) NULL,Priority varchar(30) NULL,Department varchar(30) NULL,Agent_Name varchar(30) NULL,Last_Updated_On datetime NULL,isChecked bit NULL,Checked_By varchar(30) NULL,Checked_On datetime NULL,isAssigned bit NULL,Assigned_To varchar(30) NULL, Assigned_By varchar(30) NULL,Assigned_On datetime NULL");
                FunctionClassObj.CreateTable("Message_Master", "Message_Id int IDENTITY(1,1) PRIMARY KEY NOT NULL,Email_Uid varchar(500) NULL,[Email_Message_Id] [varchar](500) NULL,[Message_Date] [datetime] NULL,[Ticket_Id] [int] NULL,[Process_Id] [int] NULL,[Process_Name] [varchar](30) NULL,[From] [varchar](320) NULL,[To] [varchar](max) NULL,[Cc] [varchar](max) NULL,[Bcc] [varchar](max) NULL,[Subject] [varchar](max) NULL,[Content] [varchar](max) NULL,[RawContent] [varchar](max) NULL,[Status] [varchar](30) NULL,[Priority] [varchar](30) NULL,[Department] [varchar](30) NULL,[Agent_Name] [varchar](30) NULL,[Type] [varchar](15) NULL,[Email_Status] [varchar](30) NULL,[No_Of_Try] [int] NULL");
                FunctionClassObj.CreateTable("Message_Attachements", "[Attachement_Id] [int] IDENTITY(1,1) NOT NULL,[Message_Id] [int] NULL,[Attachement_Name] [varchar](200) NULL,[Content_Type] [varchar](200) NULL,[Attachement] [image] NULL,[Attachement_FilePath] [varchar](200) NULL");
                FunctionClassObj.CreateTable("Ticket_Email_Inbox", "[SrNo] [int] IDENTITY(1,1) NOT NULL,[Ticket_Id] [int] NULL,[Process_Id] [int] NULL,[Process_Name] [varchar](100) NULL,[Email_UId] [varchar](max) NULL,[Message_Id] [varchar](max) NULL,[Received_On] [varchar](max) NULL,[From] [varchar](320) NULL,[To] [varchar](max) NULL,[Cc] [varchar](max) NULL,[Bcc] [varchar](max) NULL,[Subject] [varchar](max) NULL,[Content] [text] NULL,[RawContent] [text] NULL,[Retrived_On] [datetime] NULL,[isChecked] [bit] NULL,[Checked_By] [varchar](30) NULL,[Checked_On] [datetime] NULL,[isAssigned] [bit] NULL,[Assigned_To] [varchar](30) NULL,");
                FunctionClassObj.AddColumn("Admin_Extention_Master", "ACD_Code_Ext", "Varchar(10)");
                FunctionClassObj.CreateTable("Extention_ACD", "Extention_No varchar(10),Campaign_Id Int,ACD_Code Varchar(10)");
                FunctionClassObj.AddColumn("Process", "IsMulti_ACD_Login", "Bit", "0");
                // Sets Branch_Id to 0 where it is NULL in every existing Process_<Pid>_Master
                // table. This runs on each pass and touches only rows that are still NULL.
                dtTemp = FunctionClassObj.GetData("Select pid from Process");
                for (int i = 0; dtTemp.Rows.Count > i; i++)
                {
                    if (FunctionClassObj.IsTableExist("Process_" + dtTemp.Rows[i]["pid"].ToString() + "_Master"))
                    {
                        FunctionClassObj.ExecuteCommand("Update Process_" + dtTemp.Rows[i]["pid"].ToString() + "_Master Set Branch_Id =0 WHERE Branch_ID IS NULL");
                    }
                }
                FunctionClassObj.AddColumn("Process", "Auto_Save", "Bit", "0");
                FunctionClassObj.AddColumn("Process", "Auto_Save_time_Interval", "int", "0");
                FunctionClassObj.AddColumn("CDR", "Agents", "int");
                FunctionClassObj.CreateTable("Input_Master", "Input_Id int IDENTITY(1,1) NOT NULL,Input_Name varchar(30),Process_Id int,Display_Disposition bit,Display_Campaign bit,Display_Call_Back bit,Dispaly_Call_Back_No bit,Display_Branch bit,Display_Campaign_Transfer bit,Dispaly_Agent_Transfer bit,Display_Log bit,Editable_Disposition bit,Editable_Campaign bit,Editable_Call_Back bit,Editable_Call_Back_No bit,Editable_Branch bit,Editable_Campaign_Transfer bit,Editable_Agent_Transfer bit,Log_Editable Bit,time_stamp timestamp");
                FunctionClassObj.CreateTable("Input_Detail", "Input_Id int,Field_Name Varchar(60),Input_Type varchar(6),isEditable bit,Order_No int");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ProcessInputMaster.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('ProcessInputMaster.aspx','Process Input Designer','Master',29,5)");
                // SELECT INTO creates Email_Accounts from the Process mail columns, one row per
                // process with an Email_Id, renaming Pid to Process_Id and Process_Name to
                // Display_Name. It runs only while the table is missing, so later runs keep the
                // accounts already there.
                if (!FunctionClassObj.IsTableExist("Email_Accounts"))
                {
                    FunctionClassObj.ExecuteCommand("SELECT Pid as Process_Id,Process_Name as Display_Name,Email_Id,User_Name,Password,POP3_Server,POP3_Port,POP3_isSSL,isAutoResponse,Auto_Response_EMail,SMTP_Server,SMTP_Port,SMTP_isSSL INTO Email_Accounts FROM Process WHERE Email_Id IS NOT NULL");
                }
                // SELECT INTO can carry an IDENTITY property over from Pid, and SQL Server allows
                // only one identity column per table. Process_Id is therefore made a plain Int
                // before Account_Id is added as the identity.
                FunctionClassObj.RemoveIdentityOfColumn("Email_Accounts", "Process_Id", "Int");
                FunctionClassObj.AddColumn("Email_Accounts", "Account_Id", "Int IDENTITY(1,1)");
                // Every existing account gets isDefault 1, so each process's moved account counts
                // as its default.
                FunctionClassObj.AddColumn("Email_Accounts", "isDefault", "bit", "1");
                FunctionClassObj.AddColumn("Email_Accounts", "Time_Stamp", "TimeStamp");
                // With the settings now in Email_Accounts, the staging columns are dropped from
                // Process. This must stay after the SELECT INTO above.
                FunctionClassObj.DropColumn("Process", "Email_Id");
                FunctionClassObj.DropColumn("Process", "User_Name");
                FunctionClassObj.DropColumn("Process", "Password");
                FunctionClassObj.DropColumn("Process", "POP3_Server");
                FunctionClassObj.DropColumn("Process", "POP3_Port");
                FunctionClassObj.DropColumn("Process", "POP3_isSSL");
                FunctionClassObj.DropColumn("Process", "isAutoResponse");
                FunctionClassObj.DropColumn("Process", "Auto_Response_EMail");
                FunctionClassObj.DropColumn("Process", "SMTP_Server");
                FunctionClassObj.DropColumn("Process", "SMTP_Port");
                FunctionClassObj.DropColumn("Process", "SMTP_isSSL");
                if (!FunctionClassObj.IsColumnExist("Email_Disposition", "Account_Id"))
                {
                    FunctionClassObj.AddColumn("Email_Disposition", "Account_Id", "Int");
                    // Links each email disposition to the account of its process by matching
                    // Email_Accounts.Process_Id with Pid. This runs only on the run that adds
                    // Account_Id.
                    FunctionClassObj.ExecuteCommand("UPDATE Email_Disposition SET Account_Id = Email_Accounts.Account_Id FROM Email_Accounts WHERE Email_Accounts.Process_Id = Email_Disposition.Pid");
                }
                FunctionClassObj.AddColumn("Email_Log", "Account_Id", "Int");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'EmailAccounts.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No,Sub_Menu_Type) Values('EmailAccounts.aspx','Email Accounts','Master',7,4)");
                FunctionClassObj.CreateTable("Input_Disposition", "Input_Id int,Disposition Varchar(60)");
                FunctionClassObj.ExecuteCommand("IF NOT Exists(SELECT Form_Id FROM Menu_Master WHERE Form_Url = 'ProcessInputEntry.aspx') INSERT INTO Menu_Master(Form_Url,Menu_Name,Menu_Type,Order_No) Values('ProcessInputEntry.aspx','Process Input Entry','Transaction',16)");
                FunctionClassObj.CreateTable("Input_Group_Rights", "Group_Id int,Input_Id Int");
                // Renumbers group ids once: the block runs only while Group_Rights_Id exists, and
                // it drops that column. Old ids are kept in Old_Group_Id, and Group_Id is dropped
                // and re-added as an identity, which numbers the existing rows afresh. Each table
                // holding a group id is then rewritten through Old_Group_Id. For example, a group
                // whose id changes from 7 to 2 has its rights rows and its users' User_Group_Id
                // changed from 7 to 2. The remaps must run before Old_Group_Id is dropped.
                if (FunctionClassObj.IsColumnExist("User_Mastre_Group_Rights", "Group_Rights_Id"))
                {
                    FunctionClassObj.AddColumn("User_Mastre_Group_Rights", "Old_Group_Id", "Int");
                    FunctionClassObj.ExecuteCommand("UPDATE User_Mastre_Group_Rights SET Old_Group_Id = Group_Id");
                    FunctionClassObj.DropColumn("User_Mastre_Group_Rights", "Group_Rights_Id");
                    FunctionClassObj.DropColumn("User_Mastre_Group_Rights", "Group_Id");
                    FunctionClassObj.ExecuteCommand("ALTER TABLE User_Mastre_Group_Rights ADD Group_Id Int IDENTITY(1,1)");
                    FunctionClassObj.ExecuteCommand("UPDATE User_Rights_Group_Rights SET Group_Id = g.Group_Id FROM User_Mastre_Group_Rights g WHERE g.Old_Group_Id = User_Rights_Group_Rights.Group_Id");
                    FunctionClassObj.ExecuteCommand("UPDATE Process_Rights_Group_Rights SET Group_Id = g.Group_Id FROM User_Mastre_Group_Rights g WHERE g.Old_Group_Id = Process_Rights_Group_Rights.Group_Id");
                    FunctionClassObj.ExecuteCommand("UPDATE Process_Report_Group_Rights SET Group_Id = g.Group_Id FROM User_Mastre_Group_Rights g WHERE g.Old_Group_Id = Process_Report_Group_Rights.Group_Id");
                    FunctionClassObj.ExecuteCommand("UPDATE Input_Group_Rights SET Group_Id = g.Group_Id FROM User_Mastre_Group_Rights g WHERE g.Old_Group_Id = Input_Group_Rights.Group_Id");
                    FunctionClassObj.ExecuteCommand("UPDATE User_Master SET User_Group_Id = g.Group_Id FROM User_Mastre_Group_Rights g WHERE g.Old_Group_Id = User_Master.User_Group_Id");
                    FunctionClassObj.DropColumn("User_Mastre_Group_Rights", "Old_Group_Id");
                }
                FunctionClassObj.DropTable("User_Group_Master");
                // Lists user tables, leaving out the per-process master and log tables matched by
                // the LIKE patterns and the registration table.
                dtTemp = FunctionClassObj.GetData("SELECT name FROM sys.Tables WHERE Type = 'u' AND name NOT LIKE 'Process___Master' AND name NOT LIKE 'Process___Log' AND name <> 'registration' ORDER BY name");
                for (int j = 0; j < dtTemp.Rows.Count; j++)
                {
                    string tableName = dtTemp.Rows[j]["name"].ToString();
                    // SQL Server allows one timestamp column per table, so the old time_stamp is
                    // dropped before being re-added. The re-added column has type timestamp and
                    // gets fresh values for existing rows.
                    if (FunctionClassObj.IsColumnExist(tableName, "time_stamp"))
                    {
                        FunctionClassObj.DropColumn(tableName, "time_stamp");
                        FunctionClassObj.AddColumn(tableName, "time_stamp", "timestamp");
                    }
                }

                // Clears the live call and login state of every extension row, since there is no
                // WHERE clause, and stamps Last_Call_Save_Time with the current time. The success
                // message below asks users to log in again after this reset.
                string sqldata = "UPDATE Admin_Extention_Master SET Caller_Id = NULL,Called_No = NULL,Dial_Time = NULL,State = NULL, Agent_Name = NULL,Campaign_Id = NULL,Log_In_Time = NULL,Last_Time = NULL,CRM_State = NULL,State_Time = NULL, Unique_Id = NULL,Call_Connected = 0,Call_Count = 0,PBX_Login = 0,Last_Call_Save_Time = GETDATE()";
                FunctionClassObj.ExecuteCommand(sqldata);
                if (FunctionClassObj.IsColumnExist("Company_Setup", "Last_Updated_On"))
                {
                    // Doubling single quotes keeps a user name containing an apostrophe from
                    // ending the SQL string literal. The stamp is skipped when Company_Setup has
                    // no Last_Updated_On column.
                    FunctionClassObj.ExecuteCommand("UPDATE Company_Setup SET Last_Updated_On = GETDATE(),Updated_By = '" + Session["UserName"].ToString().Replace("'", "''") + "'");
                }
                // Success reuses the error panel, so the message appears in the same place as
                // failures.
                ShowError.Visible = true;
                ErrorMessage.Text = " CRM Updated Successfully !! Now Please Close Your Browser and Re-Login.";
            }
            else
                DisplayMessage("Invalid Password.Unable to update software.");
        }
        catch (Exception ex)
        {
            // Shows only the failing step's exception message. Steps before it stay applied, and a
            // new confirm repeats the sequence from the start.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + ex.Message;
        }
    }
    /// <summary>
    /// Shows a message in the same panel used for errors; Page_Load hides it again on the next
    /// request.
    /// </summary>
    public void DisplayMessage(String msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;
    }
}
