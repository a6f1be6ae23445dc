/*
 * Builds and downloads a SQL script that recreates one or more selected processes, with their
 * settings rows, child configuration rows and per-process tables, views and indexes. Page_Load
 * limits the page to a logged-in user named admin and fills the process list box. btnSubmit_Click
 * opens a modal prompt, and btnConfirmOk_Click checks the password typed there. For each selected
 * process it reads rows through FunctionClassObj.GetData and appends INSERT and DDL text to one
 * StringBuilder, then streams that text as a file attachment. The field dtTemp is overwritten by
 * every query, and CreateTableFromDataTable is handed whatever rows it holds at that moment, so
 * the order of the query blocks matters.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class GenerateProcessSQL : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper used for every database read, list binding, hashing and integer parsing on
    /// this page.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Scratch table reused by each query in btnConfirmOk_Click. Each GetData call replaces it, so
    /// a block must finish with its rows before the next query runs.
    /// </summary>
    DataTable dtTemp = new DataTable();

    /// <summary>
    /// Runs on every request and clears the error banner first, so a message from an earlier
    /// postback does not linger.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            ShowError.Visible = false;
            ErrorMessage.Text = string.Empty;
            // Registers the confirm button for a full postback instead of a partial one. Its
            // handler writes a binary file to the response, which an asynchronous postback cannot
            // deliver to the browser.
            ScriptManager1.RegisterPostBackControl(btnConfirmOk);

            // The login check and the list binding run only on first load. On postbacks the list
            // keeps its items and the user's selections through view state.
            if (!IsPostBack)
            {
                if (Session["UserId"] == null)
                {
                    // With no UserId in session, the request is handed to the login message page,
                    // and the rest of this page is not rendered.
                    Server.Transfer("~/Admin/LoginMessage.aspx", false);
                }
                else
                {
                    // Convert.ToString turns a missing UserName into an empty string rather than
                    // throwing. ToLower makes the match case-insensitive, so "Admin" also passes.
                    if (Convert.ToString(Session["UserName"]).ToLower() != "admin")
                    {
                        Server.Transfer("~/Admin/Home.aspx", false);
                    }
                }
                // Fills the list with process ids as values and names as text, sorted by name.
                // btnConfirmOk_Click later reads these values back as process ids.
                FunctionClassObj.BindListBox(ref lstProcess_Master, "SELECT Pid,Process_Name FROM Process ORDER BY Process_Name");
            }
        }
        catch (Exception EX)
        {
            // Any exception during load is shown in the on-page banner with its message.
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + EX.Message;
        }
    }

    /// <summary>
    /// Leaves the page without generating anything.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }

    /// <summary>
    /// Generates the script only after the password check passes. Otherwise it shows an "Invalid
    /// Password" message, and any exception is reported in the error banner.
    /// </summary>
    protected void btnConfirmOk_Click(object sender, EventArgs e)
    {
        try
        {
            // Accepts the password in two ways. The first is when the hash of the trimmed input
            // equals the stored password of the user named admin. The second is when the trimmed
            // input, with single quotes removed, equals FunctionClassObj.MasterPassword() under an
            // ordinal CompareTo.
            if (FunctionClassObj.GetHash(Admin_Password.Text.Trim()) == FunctionClassObj.ExecuteScalarString("Select User_Pwd from User_Master where User_Name = 'admin'") || Admin_Password.Text.Trim().Replace("'", "").CompareTo(FunctionClassObj.MasterPassword()) == 0)
            {
                // Collects the script for every selected process in list order, so several
                // processes end up in one file.
                StringBuilder sbSQLString = new StringBuilder();
                for (int i = 0; i < lstProcess_Master.Items.Count; i++)
                {
                    // Skips unselected items and any item whose value does not parse through
                    // StringToInt to a positive number.
                    if ((lstProcess_Master.Items[i].Selected == true) && (FunctionClassObj.StringToInt(lstProcess_Master.Items[i].Value) > 0))
                    {
                        //Processes
                        int ProcessId = FunctionClassObj.StringToInt(lstProcess_Master.Items[i].Value);
                        // Reads the full settings row of the process. If no row comes back,
                        // nothing at all is written for this process.
                        dtTemp = FunctionClassObj.GetData("Select * from Process where Pid = " + ProcessId);
                        if (dtTemp.Rows.Count > 0)
                        {
                            // Kept aside before dtTemp is reused. This text is later spliced into
                            // the view's column list and its index, so it must hold valid column
                            // names or be empty.
                            string CallingOrderBy = dtTemp.Rows[0]["Calling_Order_By"].ToString();
                            sbSQLString.AppendLine("------------------------------------------Process " + dtTemp.Rows[0]["Process_Name"].ToString() + "------------------------------");
                            // IDENTITY_INSERT lets the script write the source Pid explicitly.
                            // Every later INSERT and table name uses that same id, so it must be
                            // the same in the target database.
                            sbSQLString.AppendLine("SET IDENTITY_INSERT Process ON;");
                            sbSQLString.AppendLine("INSERT INTO Process(Pid,Process_Name,No_Of_Master_Column,No_Of_Log_Column,Process_Status,Enable_CallStatus,Script_Id,Font_Size,Manual_Dialing,Agent_Dialing,Callback_AgentMapping,Callback_FromAnyCampaign,Dial_Randomly,Edit_PhoneNo,Dial_Option,Allow_Agent_Transfer,Enable_Last_Campaign_Save,Refresh_Interval,WaveFile_With_AgentName,WaveFile_With_ProcessName,WaveFile_With_CampaignName,Popup_Length,Auto_Assign_Email,IsBranch_Mandatory,IsMulti_ACD_Login,Auto_Save_Time_Interval,Auto_Save,Duplicate_No_In_File,Duplicate_No_In_Campaign,Duplicate_No_In_Process,Agent_Dashboard_Script,Callback_Popup_Time,IsClosed,IsBackend,Dial_AlternateNo,Default_Disposition,Allow_Set_Callback,Enable_Attachment_Master,Hide_Phone_No,Software_BackColor,Allow_Set_DNC,Allow_Call_Transfer,No_Callback_On_Manual,Allow_Agent_View_Queue_Status,Disposition_Script,Calling_Order_By,Authentication_String,Primary_Key_Field,Zendesk_Url,Zendesk_UserName,Zendesk_Password,Max_Try_For_AutoCallBack,Show_Process_Script_Automatic,Check_DNC,Preview_Max_Record,Call_From_Existing_Data, Heading_Text_Align,Dispose_Call_On_Wrapup,Check_Callback_On_Preview,Call_Log_Report_Only_Excel,Campaign_Dashboard_Refresh_Interval ,Maintain_Calling_Batch,Open_Details_On_Ring,Agent_Play_Recording,Allow_Callback_Reshedule,Hide_Branch_At_Agent ,Allow_NewLead_Button,Save_Email_To_TMS,Allow_Edit_Once_Only,Enable_Incoming_Last_Master_Id,Allow_Disposition_wise_calling,Call_back_Interval_Time,Stop_Call_Back ,Process_Recording_Folder,Open_Search_If_RecordNotExist)");
                            // Most values are written as quoted strings, even numeric ones, and
                            // the target database converts them. Only No_Of_Master_Column and
                            // No_Of_Log_Column are written unquoted. Process_Name,
                            // Default_Disposition and Disposition_Script have single quotes
                            // doubled, so O'Neil becomes 'O''Neil'.
                            sbSQLString.AppendLine("VALUES('" + dtTemp.Rows[0]["Pid"].ToString() + "','" + dtTemp.Rows[0]["Process_Name"].ToString().Replace("'", "''") + "'," + dtTemp.Rows[0]["No_Of_Master_Column"].ToString() +
                                "," + dtTemp.Rows[0]["No_Of_Log_Column"].ToString() + ",'" + dtTemp.Rows[0]["Process_Status"].ToString() + "','" + dtTemp.Rows[0]["Enable_CallStatus"].ToString() + "','" + dtTemp.Rows[0]["Script_Id"].ToString() + "','" +
                                dtTemp.Rows[0]["Font_Size"].ToString() + "','" + dtTemp.Rows[0]["Manual_Dialing"].ToString() + "','" + dtTemp.Rows[0]["Agent_Dialing"].ToString() + "','" + dtTemp.Rows[0]["Callback_AgentMapping"].ToString() +
                                "','" + dtTemp.Rows[0]["Callback_FromAnyCampaign"].ToString() + "','" + dtTemp.Rows[0]["Dial_Randomly"].ToString() + "','" + dtTemp.Rows[0]["Edit_PhoneNo"].ToString() + "','" + dtTemp.Rows[0]["Dial_Option"].ToString() +
                                "','" + dtTemp.Rows[0]["Allow_Agent_Transfer"].ToString() + "','" + dtTemp.Rows[0]["Enable_Last_Campaign_Save"].ToString() + "','" + dtTemp.Rows[0]["Refresh_Interval"].ToString() +
                                "','" + dtTemp.Rows[0]["WaveFile_With_AgentName"].ToString() + "','" + dtTemp.Rows[0]["WaveFile_With_ProcessName"].ToString() + "','" + dtTemp.Rows[0]["WaveFile_With_CampaignName"].ToString() +
                                "','" + dtTemp.Rows[0]["Popup_Length"].ToString() + "','" + dtTemp.Rows[0]["Auto_Assign_Email"].ToString() + "','" + dtTemp.Rows[0]["IsBranch_Mandatory"].ToString() + "','" + dtTemp.Rows[0]["IsMulti_ACD_Login"].ToString() +
                                "','" + dtTemp.Rows[0]["Auto_Save_Time_Interval"].ToString() + "','" + dtTemp.Rows[0]["Auto_Save"].ToString() + "','" + dtTemp.Rows[0]["Duplicate_No_In_File"].ToString() + "','" + dtTemp.Rows[0]["Duplicate_No_In_Campaign"].ToString() +
                                "','" + dtTemp.Rows[0]["Duplicate_No_In_Process"].ToString() + "','" + dtTemp.Rows[0]["Agent_Dashboard_Script"].ToString() + "','" + dtTemp.Rows[0]["Callback_Popup_Time"].ToString() + "','" + dtTemp.Rows[0]["IsClosed"].ToString() + "','" + dtTemp.Rows[0]["IsBackend"].ToString() + "','" + dtTemp.Rows[0]["Dial_AlternateNo"].ToString() + "','" + dtTemp.Rows[0]["Default_Disposition"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[0]["Allow_Set_Callback"].ToString() + "','" + dtTemp.Rows[0]["Enable_Attachment_Master"].ToString() + "','" + dtTemp.Rows[0]["Hide_Phone_No"].ToString() +
                                "','" + dtTemp.Rows[0]["Software_BackColor"].ToString() + "','" + dtTemp.Rows[0]["Allow_Set_DNC"].ToString() + "','" + dtTemp.Rows[0]["Allow_Call_Transfer"].ToString() + "','" + dtTemp.Rows[0]["No_Callback_On_Manual"].ToString() + "','" + dtTemp.Rows[0]["Allow_Agent_View_Queue_Status"].ToString() + "','" + dtTemp.Rows[0]["Disposition_Script"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[0]["Calling_Order_By"].ToString() + "','" +
                                dtTemp.Rows[0]["Authentication_String"].ToString() + "','" + dtTemp.Rows[0]["Primary_Key_Field"].ToString() + "','" + dtTemp.Rows[0]["Zendesk_Url"].ToString() + "','" + dtTemp.Rows[0]["Zendesk_UserName"].ToString() + "','" + dtTemp.Rows[0]["Zendesk_Password"].ToString() + "','" + dtTemp.Rows[0]["Max_Try_For_AutoCallBack"].ToString() + "','" + dtTemp.Rows[0]["Show_Process_Script_Automatic"].ToString() + "','" + dtTemp.Rows[0]["Check_DNC"].ToString() + "','" + dtTemp.Rows[0]["Preview_Max_Record"].ToString() +
                                "','" + dtTemp.Rows[0]["Call_From_Existing_Data"].ToString() + "','" + dtTemp.Rows[0]["Heading_Text_Align"].ToString() + "','" + dtTemp.Rows[0]["Dispose_Call_On_Wrapup"].ToString() + "','" +
                                dtTemp.Rows[0]["Check_Callback_On_Preview"].ToString() + "','" + dtTemp.Rows[0]["Call_Log_Report_Only_Excel"].ToString() + "','" + dtTemp.Rows[0]["Campaign_Dashboard_Refresh_Interval"].ToString() +
                                "','" + dtTemp.Rows[0]["Maintain_Calling_Batch"].ToString() + "','" + dtTemp.Rows[0]["Open_Details_On_Ring"].ToString() + "','" + dtTemp.Rows[0]["Agent_Play_Recording"].ToString() + "','" + dtTemp.Rows[0]["Allow_Callback_Reshedule"].ToString() +
                                "','" + dtTemp.Rows[0]["Hide_Branch_At_Agent"].ToString() + "','" + dtTemp.Rows[0]["Allow_NewLead_Button"].ToString() + "','" + dtTemp.Rows[0]["Save_Email_To_TMS"].ToString() + "','" + dtTemp.Rows[0]["Allow_Edit_Once_Only"].ToString() + "','" + dtTemp.Rows[0]["Enable_Incoming_Last_Master_Id"].ToString() + "','" + dtTemp.Rows[0]["Allow_Disposition_wise_calling"].ToString() + "','" + dtTemp.Rows[0]["Call_back_Interval_Time"].ToString() + "','" + dtTemp.Rows[0]["Stop_Call_Back"].ToString() + "','" + dtTemp.Rows[0]["Process_Recording_Folder"].ToString() + "','" + dtTemp.Rows[0]["Open_Search_If_RecordNotExist"].ToString() + "')");
                            // Turns identity insertion off again so later inserts into Process get
                            // generated ids.
                            sbSQLString.AppendLine("SET IDENTITY_INSERT Process OFF;");
                            //Group Master
                            sbSQLString.AppendLine("--------------------------------------------Group Master---------------------------------------------------");
                            // Reads the field groups of this process, selecting only the columns
                            // written back out.
                            dtTemp = FunctionClassObj.GetData("SELECT Group_Name,[Combobox_Values],[Validation_Value],[Default_Open],[Field_Name],[Field_Length],[Group_Color],Is_Compulsory,Show_heading,No_Of_Column FROM GroupName WHERE Pid = " + ProcessId);
                            for (int cnt = 0; cnt < dtTemp.Rows.Count; cnt++)
                            {
                                // Every group row gets the current ProcessId instead of a value
                                // read from the row. Group_Name, Combobox_Values and
                                // Validation_Value have their quotes doubled.
                                sbSQLString.AppendLine("INSERT INTO GroupName (Pid,Group_Name,Combobox_Values,Validation_Value,Default_Open,Field_Name,Field_Length,Group_Color,Is_Compulsory,Show_heading,No_Of_Column) Values('" + ProcessId + "','" + dtTemp.Rows[cnt]["Group_Name"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Combobox_Values"].ToString().Replace("'", "''")
                                    + "','" + dtTemp.Rows[cnt]["Validation_Value"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Default_Open"].ToString() + "','" + dtTemp.Rows[cnt]["Field_Name"].ToString() + "','" + dtTemp.Rows[cnt]["Field_Length"].ToString() + "','" + dtTemp.Rows[cnt]["Group_Color"].ToString() + "','" + dtTemp.Rows[cnt]["Is_Compulsory"].ToString() + "','"
                                    + dtTemp.Rows[cnt]["Show_heading"].ToString() + "','" + dtTemp.Rows[cnt]["No_Of_Column"].ToString() + "');");

                            }

                            //Call status
                            sbSQLString.AppendLine("--------------------------------------------Call Status---------------------------------------------------");
                            // Reads every call status (disposition) row of this process.
                            dtTemp = FunctionClassObj.GetData("SELECT * FROM CallStatus WHERE Pid = " + ProcessId);
                            for (int cnt = 0; cnt < dtTemp.Rows.Count; cnt++)
                            {
                                // The three AutoCallback values and Script_Id pass through
                                // StringToInt and are written unquoted as integers. The remaining
                                // columns are quoted strings, and quotes are doubled only in
                                // call_status and Sub_Dispositions.
                                sbSQLString.AppendLine("INSERT INTO CallStatus (Pid,Call_Status,Email_Id,Back_Color,User_Selectable,Agent_Selectable,AutoCallback_Days,AutoCallback_Hrs,AutoCallback_Mins,IsSetCallBack,Script_Id,SetCallbackNotRequired,No_Did_SMS,Map_To_Agent,Sub_Dispositions,Sub_Disposition_Required)" +
                                    "Values('" + ProcessId + "','" + dtTemp.Rows[cnt]["call_status"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Email_Id"].ToString() + "','" + dtTemp.Rows[cnt]["Back_Color"].ToString() + "','" + dtTemp.Rows[cnt]["User_Selectable"].ToString() + "','" + dtTemp.Rows[cnt]["Agent_Selectable"].ToString() + "'," + FunctionClassObj.StringToInt(dtTemp.Rows[cnt]["AutoCallback_Days"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[cnt]["AutoCallback_Hrs"].ToString()) + "," + FunctionClassObj.StringToInt(dtTemp.Rows[cnt]["AutoCallback_Mins"].ToString()) + ",'" + dtTemp.Rows[cnt]["IsSetCallBack"].ToString() + "'," + FunctionClassObj.StringToInt(dtTemp.Rows[cnt]["Script_Id"].ToString()) + ",'"
                                    + dtTemp.Rows[cnt]["SetCallbackNotRequired"].ToString() + "','" + dtTemp.Rows[cnt]["No_Did_SMS"].ToString() + "','" + dtTemp.Rows[cnt]["Map_To_Agent"].ToString() + "','" + dtTemp.Rows[cnt]["Sub_Dispositions"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Sub_Disposition_Required"].ToString() + "');");
                            }

                            //External Links
                            sbSQLString.AppendLine("--------------------------------------------External Link---------------------------------------------------");
                            // Reads the external links of this process.
                            dtTemp = FunctionClassObj.GetData("SELECT * FROM  External_Link WHERE Pid = " + ProcessId);
                            for (int cnt = 0; cnt < dtTemp.Rows.Count; cnt++)
                            {
                                // Link_Desc has its quotes doubled, while Link_Url is copied as
                                // is.
                                sbSQLString.AppendLine("INSERT INTO External_Link (pid,Link_Desc,Link_Url) Values('" + ProcessId + "','" + dtTemp.Rows[cnt]["Link_Desc"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Link_Url"].ToString() + "');");
                            }

                            //Process Masters
                            sbSQLString.AppendLine("--------------------------------------------Process Master---------------------------------------------------");
                            // Reads the master field definitions. These rows stay in dtTemp until
                            // the table is created below.
                            dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_Master WHERE Pid = " + ProcessId);
                            for (int cnt = 0; cnt < dtTemp.Rows.Count; cnt++)
                            {
                                // Call_Status is always written as '0', whatever the source row
                                // holds. Field_Length, Decimal_Length, Control_Width and
                                // Control_Lines are written unquoted, so they must hold numeric
                                // text.
                                sbSQLString.AppendLine("INSERT INTO Process_Master(pid,Field_Description,Field_Name,Group_Name,Group_Value,Call_Status,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,Default_Value,Allow_Null,Agent_Editable,User_Editable,Show_In_CallTrail,Send_By_Email,Order_No,Unique_Field,Allow_Filter,Remarks,By_Other_DB,Add_In_Wave_File,Java_Script,Agent_Visible,Calling_Order_By,Show_In_TMS,Show_in_Callback) Values(" + ProcessId + ",'" + dtTemp.Rows[cnt]["Field_Description"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Field_Name"].ToString() + "','" +
                                    dtTemp.Rows[cnt]["Group_Name"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Group_Value"].ToString().Replace("'", "''") + "','0','" + dtTemp.Rows[cnt]["Field_Type"].ToString() + "'," + dtTemp.Rows[cnt]["Field_Length"].ToString() + "," + dtTemp.Rows[cnt]["Decimal_Length"].ToString() + ",'" +
                                    dtTemp.Rows[cnt]["Control_Type"].ToString() + "'," + dtTemp.Rows[cnt]["Control_Width"].ToString() + "," + dtTemp.Rows[cnt]["Control_Lines"].ToString() + ",'" + dtTemp.Rows[cnt]["Combo_Value"].ToString().Replace("'", "''") + "','" +
                                    dtTemp.Rows[cnt]["Default_Value"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Allow_Null"].ToString() + "','" + dtTemp.Rows[cnt]["Agent_Editable"].ToString() + "','" + dtTemp.Rows[cnt]["User_Editable"].ToString() + "','" + dtTemp.Rows[cnt]["Show_In_CallTrail"].ToString() + "','" +
                                    dtTemp.Rows[cnt]["Send_By_Email"].ToString() + "','" + dtTemp.Rows[cnt]["Order_No"].ToString() + "','" + dtTemp.Rows[cnt]["Unique_Field"].ToString() + "','" +
                                    dtTemp.Rows[cnt]["Allow_Filter"].ToString() + "','" + dtTemp.Rows[cnt]["Remarks"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["By_Other_DB"].ToString() + "','" + dtTemp.Rows[cnt]["Add_In_Wave_File"].ToString() + "','" + dtTemp.Rows[cnt]["Java_Script"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Agent_Visible"].ToString() + "','" + dtTemp.Rows[cnt]["Calling_Order_By"].ToString() + "','" + dtTemp.Rows[cnt]["Show_In_TMS"].ToString() + "','" + dtTemp.Rows[cnt]["Show_in_Callback"].ToString() + "');");

                            }

                            // Must run before the next GetData call. At this point dtTemp still
                            // holds the Process_Master rows just read, and those rows become the
                            // columns of Process_{id}_Master.
                            sbSQLString.AppendLine(CreateTableFromDataTable(dtTemp, "Master", ProcessId));
                            // Master_Id is an identity column but not the key, because Phone_No is
                            // the key. This index supports joins on Master_Id, such as the
                            // IPCapture view's join on Customer_ID.
                            sbSQLString.AppendLine("CREATE INDEX Process_" + ProcessId + "_Master_Id ON Process_" + ProcessId + "_Master (Master_Id);");

                            //Campaign Mapping
                            sbSQLString.AppendLine("--------------------------------------------Campaign Mapping---------------------------------------------------");
                            // Creates the campaign-to-customer mapping table with a fixed column
                            // set. It is not derived from any field definitions.
                            sbSQLString.AppendLine("CREATE TABLE Campaign_" + ProcessId + "_Mapping(  [SrNo] [int] IDENTITY(1,1) NOT NULL Primary Key,    [Campaign_Id] [int] NULL,    [Customer_Id] [int] NULL,    [Dialed] [bit] NULL,"
                                + "    [Agent_Id] [varchar](100) NULL,    [Call_Again_Time] [datetime] NULL,    [Last_Call_Time] [datetime] NULL,    [Disposition] [varchar](200) NULL,    [No_Of_Attempts] [int] NULL,    [Do_Not_Call] [bit] NULL,    [DNC_Reason] [varchar](150) NULL,    [Call_Connected] [bit] NULL,"
                                + "    [Unique_Id] [varchar](30) NULL,    [Call_Again_PhoneNo] [varchar](16) NULL,    [Hangup_Cause] [int] NULL,    [Stop_Calling] [bit] NULL,    [File_Id] [int] NULL,    [Last_Log_Id] [int] NULL,    [LastIVRDigit] [char](2) NULL,    Call_Again_Type [Varchar](30));");
                            // TableName is reused for the mapping table's indexes and later
                            // reassigned for the log table.
                            string TableName = "Campaign_" + ProcessId + "_Mapping";
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_SrNo ON " + TableName + " (SrNo);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Campaign_Id ON " + TableName + " (Campaign_Id);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Customer_Id ON " + TableName + " (Customer_Id);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Agent_Id ON " + TableName + " (Agent_Id);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_File_Id ON " + TableName + " (File_Id);");
                            // The covering index leads with Campaign_Id and the columns the view
                            // filters on, and it carries SrNo, Customer_Id, Agent_Id and File_id.
                            sbSQLString.AppendLine("CREATE NONCLUSTERED INDEX " + TableName + "_Capture ON " + TableName + "(Campaign_Id,Dialed,Call_Again_Time,Do_Not_Call,Stop_Calling) INCLUDE(SrNo,Customer_Id,Agent_Id,File_id);");

                            sbSQLString.AppendLine("--------------------------------------------IPCapture View---------------------------------------------------");
                            //IPCapture View
                            string ViewName = "IPCapture" + ProcessId;
                            // SCHEMABINDING with two-part dbo names is required before the unique
                            // clustered index below can be created on the view. The view keeps
                            // only rows not yet dialed, on active files and not flagged for stop
                            // or do-not-call. It prefers Call_Again_PhoneNo over Phone_No. It
                            // joins File_{id}_Master, which this script does not create, so that
                            // table must already exist on the target.
                            sbSQLString.AppendLine("CREATE VIEW " + ViewName + " with SCHEMABINDING AS SELECT SrNo,ISNULL(Call_Again_PhoneNo,Phone_No) Phone_No,Call_Again_Time,Campaign_" + ProcessId + "_Mapping.Agent_Id,Campaign_" + ProcessId + "_Mapping.Customer_ID,Campaign_Id,No_Of_Attempts,Disposition" +
                                (CallingOrderBy.Length > 0 ? "," + CallingOrderBy : "") + " FROM dbo.Campaign_" + ProcessId + "_Mapping,dbo.Process_" + ProcessId + "_Master as Process_Master,dbo.File_" + ProcessId + "_Master" +
                                " WHERE Campaign_" + ProcessId + "_Mapping.Customer_ID = Process_Master.Master_ID " +
                                " AND Campaign_" + ProcessId + "_Mapping.File_Id = File_" + ProcessId + "_Master.File_Id AND File_" + ProcessId + "_Master.isActive = 1" +
                                " AND Dialed = 0 AND (Stop_Calling IS NULL OR Stop_Calling = 0) AND (Do_Not_Call IS NULL OR Do_Not_Call = 0);");
                            // Makes the view an indexed view. This index must come before the
                            // secondary index that follows it.
                            sbSQLString.AppendLine("CREATE UNIQUE CLUSTERED INDEX " + ViewName + "_SrNo ON " + ViewName + "(SrNo ASC);");
                            // Worked case: if CallingOrderBy is "City", the index columns become
                            // SrNo,Call_Again_Time,Campaign_Id,No_Of_Attempts,City. If it is
                            // empty, they stay as the four base columns.
                            string IndexColumns = "SrNo,Call_Again_Time,Campaign_Id,No_Of_Attempts";
                            if (!string.IsNullOrEmpty(CallingOrderBy))
                            {
                                IndexColumns = IndexColumns + "," + CallingOrderBy;
                            }
                            sbSQLString.AppendLine("CREATE INDEX " + ViewName + "_Condition ON " + ViewName + " (" + IndexColumns + ") INCLUDE (Customer_ID,Phone_No);");

                            //Proceess Log
                            sbSQLString.AppendLine("--------------------------------------------Process Log---------------------------------------------------");
                            // Reads the log field definitions. They remain in dtTemp until the log
                            // table is built below.
                            dtTemp = FunctionClassObj.GetData("SELECT * FROM Process_Log WHERE Pid = " + ProcessId);
                            for (int cnt = 0; cnt < dtTemp.Rows.Count; cnt++)
                            {
                                // Here Call_Status is copied with its quotes doubled, unlike the
                                // master insert. Numeric layout columns are written unquoted, just
                                // as in Process_Master.
                                sbSQLString.AppendLine("INSERT INTO Process_Log(pid,Field_Description,Field_Name,Group_Name,Call_Status,Field_Type,Field_Length,Decimal_Length,Control_Type,Control_Width,Control_Lines,Combo_Value,Default_Value,Allow_Null,Agent_Editable,User_Editable,Show_In_CallTrail,Show_In_Disposition,Java_Script,Send_By_Email,Order_No,By_Other_DB,Remarks,Allow_Filter,Show_in_Callback) Values(" + ProcessId + ",'" + dtTemp.Rows[cnt]["Field_Description"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Field_Name"].ToString() + "','" +
                                    dtTemp.Rows[cnt]["Group_Name"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Call_Status"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Field_Type"].ToString() + "'," + dtTemp.Rows[cnt]["Field_Length"].ToString() + "," + dtTemp.Rows[cnt]["Decimal_Length"].ToString() + ",'" +
                                    dtTemp.Rows[cnt]["Control_Type"].ToString() + "'," + dtTemp.Rows[cnt]["Control_Width"].ToString() + "," + dtTemp.Rows[cnt]["Control_Lines"].ToString() + ",'" + dtTemp.Rows[cnt]["Combo_Value"].ToString().Replace("'", "''") + "','" +
                                    dtTemp.Rows[cnt]["Default_Value"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Allow_Null"].ToString() + "','" + dtTemp.Rows[cnt]["Agent_Editable"].ToString() + "','" + dtTemp.Rows[cnt]["User_Editable"].ToString() + "','" + dtTemp.Rows[cnt]["Show_In_CallTrail"].ToString() + "','" +
                                    dtTemp.Rows[cnt]["Show_In_Disposition"].ToString() + "','" + dtTemp.Rows[cnt]["Java_Script"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Send_By_Email"].ToString() + "','" +
                                    dtTemp.Rows[cnt]["Order_No"].ToString() + "','" + dtTemp.Rows[cnt]["By_Other_DB"].ToString() + "','" + dtTemp.Rows[cnt]["Remarks"].ToString().Replace("'", "''") + "','" +
                                     dtTemp.Rows[cnt]["Allow_Filter"].ToString().Replace("'", "''") + "','" + dtTemp.Rows[cnt]["Show_in_Callback"].ToString() + "');");

                            }

                            // Builds Process_{id}_Log from the Process_Log rows still held in
                            // dtTemp, so this must run before the SMS query replaces them.
                            sbSQLString.AppendLine(CreateTableFromDataTable(dtTemp, "Log", ProcessId) + ";");
                            // Repoints TableName from the mapping table to the log table for the
                            // index statements that follow.
                            TableName = "Process_" + ProcessId + "_Log";
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Master_Id ON " + TableName + " (Master_Id);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Log_Id ON " + TableName + " (Log_Id);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Campaign_Id ON " + TableName + " (Campaign_Id);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Extention_No ON " + TableName + " (Extention_No);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Phone_No ON " + TableName + " (Phone_No);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Agent_Name ON " + TableName + " (Agent_Name);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_Start_Time ON " + TableName + " (Start_Time);");
                            sbSQLString.AppendLine("CREATE INDEX " + TableName + "_SrNo ON " + TableName + " (SrNo);");

                            //SMS Disposition
                            sbSQLString.AppendLine("--------------------------------------------SMS Disposition---------------------------------------------------");
                            // Reads the SMS rules that are tied to dispositions.
                            dtTemp = FunctionClassObj.GetData("SELECT * FROM SMS_Disposition WHERE Pid = " + ProcessId);
                            for (int cnt = 0; cnt < dtTemp.Rows.Count; cnt++)
                            {
                                // Template_Id is written unquoted. The literal "--Select--" in
                                // Other_Field is replaced by an empty string, and Call_status has
                                // its quotes doubled.
                                sbSQLString.AppendLine("INSERT INTO SMS_Disposition(pid,Call_Status ,Template_Id,Other_No,Send_To_Client,Default_No_Field,Send_To_Branch,Other_Field,Other_Field_Value)  Values(" + ProcessId + ",'" + dtTemp.Rows[cnt]["Call_status"].ToString().Replace("'", "''") + "'," + dtTemp.Rows[cnt]["Template_Id"].ToString() + ",'"
                                    + dtTemp.Rows[cnt]["Other_No"].ToString() + "','" + dtTemp.Rows[cnt]["Send_To_Client"].ToString() + "','" + dtTemp.Rows[cnt]["Default_No_Field"].ToString() + "','" + dtTemp.Rows[cnt]["Send_To_Branch"].ToString() + "','" + dtTemp.Rows[cnt]["Other_Field"].ToString().Replace("--Select--", "") + "','" + dtTemp.Rows[cnt]["Other_Field_Value"].ToString() + "');");
                            }


                            //Email Disposition
                            sbSQLString.AppendLine("--------------------------------------------Email Disposition---------------------------------------------------");
                            // Reads the email rules that are tied to dispositions.
                            dtTemp = FunctionClassObj.GetData("SELECT * FROM Email_Disposition WHERE Pid = " + ProcessId);
                            for (int cnt = 0; cnt < dtTemp.Rows.Count; cnt++)
                            {
                                // Email_Template_Id is written unquoted, and "--Select--" is
                                // removed from both Default_Email_Field and Other_Field. In
                                // Other_Field_Value, single quotes are removed entirely rather
                                // than doubled.
                                sbSQLString.AppendLine("INSERT INTO Email_Disposition(Pid,Account_Id,Call_Status,Email_Template_Id,Other_Email,Send_To_Client,Default_Email_Field,Send_To_Branch,Other_Field,Other_Field_Value) Values(" + ProcessId + ",'" +
                                    dtTemp.Rows[cnt]["Account_Id"].ToString() + "','" + dtTemp.Rows[cnt]["Call_status"].ToString().Replace("'", "''") + "'," + dtTemp.Rows[cnt]["Email_Template_Id"].ToString() + ",'" + dtTemp.Rows[cnt]["Other_Email"].ToString()
                                    + "','" + dtTemp.Rows[cnt]["Send_To_Client"].ToString() + "','" + dtTemp.Rows[cnt]["Default_Email_Field"].ToString().Replace("--Select--", "") + "','"
                                    + dtTemp.Rows[cnt]["Send_To_Branch"].ToString() + "','" + dtTemp.Rows[cnt]["Other_Field"].ToString().Replace("--Select--", "") + "','" + dtTemp.Rows[cnt]["Other_Field_Value"].ToString().Replace("'", "") + "');");
                            }

                            //Admin Rights
                            sbSQLString.AppendLine("--------------------------------------------Admin Process rigths---------------------------------------------------");
                            // Uses a positional INSERT with no column list. The six values must
                            // match the column order of Process_Rights on the target.
                            sbSQLString.AppendLine("INSERT INTO Process_Rights Values(" + ProcessId + ",1,1,1,1,1)");
                        }
                    }
                }

                // Deletes any leftover file at this path. The new script is not written there; it
                // is streamed from memory.
                string FilePath = Server.MapPath("~/Temp/ProcessSQLQuery.sql");
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }

                // UTF8Encoding(false) writes no byte-order mark, so the file starts directly with
                // the SQL text. Content-Length uses the byte count, not the character count, which
                // differs whenever names contain non-ASCII characters.
                byte[] ScriptBytes = new UTF8Encoding(false).GetBytes(sbSQLString.ToString());
                Response.Clear();
                // The octet-stream type and the attachment disposition make the browser save
                // ProcessSQLQuery.sql instead of showing it.
                Response.ContentType = "application/octet-stream";
                Response.AddHeader("Content-Disposition", "attachment; filename=ProcessSQLQuery.sql");
                Response.AddHeader("Content-Length", ScriptBytes.Length.ToString());
                Response.Cache.SetCacheability(System.Web.HttpCacheability.NoCache);
                Response.BinaryWrite(ScriptBytes);
                // Ends the response so no page markup is appended after the script bytes. When no
                // process qualifies, the downloaded file is empty.
                Response.End();

            }
            else
            {
                DisplayMessage("Invalid Password.Unable to generate script.");
            }

        }
        catch (Exception EX)
        {
            ShowError.Visible = true;
            ErrorMessage.Text = "Error : " + EX.Message;

        }
    }

    /// <summary>
    /// Returns a CREATE TABLE statement for Process_{id}_Master when tableType is "Master". Any
    /// other value produces Process_{id}_Log. Fixed base columns come first, then one column per
    /// field row. Rows with Field_Type 'I-Frame' get no column. The table passed in must have
    /// Field_Type, Field_Name, Field_Length and Decimal_Length columns.
    /// </summary>
    protected string CreateTableFromDataTable(DataTable paraDtTemp, string tableType, int ProcessId)
    {
        // The DataTable filter runs over the rows already loaded and does not query the database
        // again. With no rows, the table has only its base columns.
        DataRow[] dtMaster = paraDtTemp.Select("Field_Type <> 'I-Frame'");
        string CreateSQL;
        if (tableType == "Master")
        {
            // In the master table Phone_No is the primary key, so each phone number can appear
            // only once per process.
            CreateSQL = "CREATE TABLE Process_" + ProcessId + "_Master (Master_Id Int IDENTITY(1,1),Phone_No Varchar(16) NOT NULL PRIMARY KEY,Branch_Id Int NOT NULL Default 0,SAN_InsertDate DateTime,SAN_FileName Varchar(70),"
                + "IsDNC Bit,SANClose_Date Datetime,SAN_DNC Bit,SAN_Unique_Id Varchar(50)";
        }
        else
        {
            // The log table is keyed on its own identity Log_Id. Master_Id, SrNo and Campaign_Id
            // are indexed by the caller.
            CreateSQL = "CREATE TABLE Process_" + ProcessId + "_Log (Log_Id Int IDENTITY(1,1) NOT NULL Primary Key,Master_Id Int,SrNo Int,Phone_No Varchar(16),Extention_No Varchar(10),"
                + "Agent_Name Varchar(30),Team_Leader_Id Int,Start_Time DateTime Null,Pick_Time DateTime Null,End_Time DateTime Null,Duration Decimal(10,2),CallType Char(20),CallStatus Varchar(50),"
                + "Campaign_Id Int,Unique_Id varchar(30),Call_Connected Bit,Call_Count Int,isAlternateNo Bit,CallBack_Dialed_PhoneNo Varchar(16),CallBack_Dial_Time Datetime,HangupCause_Code Int,Callback_Type Varchar(30)";
        }

        foreach (DataRow drTemp in dtMaster)
        {
            // The comma goes before each field, since the base column list never ends with one.
            CreateSQL += ",";

            if (drTemp["Field_Type"].ToString() == "Phone No")
            {
                CreateSQL += "[" + drTemp["Field_Name"].ToString() + "] varchar(16)";
            }
            else if (drTemp["Field_Type"].ToString() == "EMail")
            {
                CreateSQL += "[" + drTemp["Field_Name"].ToString() + "] varchar(200)";
            }
            else if (drTemp["Field_Type"].ToString() == "Varchar")
            {
                // Example: a row with Field_Name City, Field_Type Varchar and Field_Length 50 adds
                // ",[City] varchar(50)". Square brackets allow names that contain spaces.
                CreateSQL += "[" + drTemp["Field_Name"].ToString() + "] varchar(" + drTemp["Field_Length"].ToString() + ")";
            }
            else if (drTemp["Field_Type"].ToString() == "Decimal")
            {
                // Example: a Field_Length of 10 and a Decimal_Length of 2 give decimal(10,2).
                CreateSQL += "[" + drTemp["Field_Name"].ToString() + "] decimal(" + drTemp["Field_Length"].ToString() + "," + drTemp["Decimal_Length"].ToString() + ")";
            }
            else if (drTemp["Field_Type"].ToString() == "Bool")
            {
                CreateSQL += "[" + drTemp["Field_Name"].ToString() + "] bit";
            }
            else if (drTemp["Field_Type"].ToString() == "Auto Increment")
            {
                // A second identity column here would fail on the master table and on the log
                // table, since both already have an IDENTITY column.
                CreateSQL += "[" + drTemp["Field_Name"].ToString() + "] Int IDENTITY(1,1)";
            }
            else if (drTemp["Field_Type"].ToString() == "Text")
            {
                CreateSQL += "[" + drTemp["Field_Name"].ToString() + "] Text";
            }
            else
            {
                // Any Field_Type not matched above, including misspellings, becomes a datetime
                // column.
                CreateSQL += "[" + drTemp["Field_Name"].ToString() + "] datetime"; // Date Time
            }
        }

        // Closes the column list opened in the base CREATE TABLE text.
        CreateSQL += ")";
        return CreateSQL;
    }

    /// <summary>
    /// Shows a message in the same banner used for errors.
    /// </summary>
    public void DisplayMessage(string msg)
    {
        ShowError.Visible = true;
        ErrorMessage.Text = msg;

    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {

        // SelectedIndex is the lowest selected index, or -1 when nothing is selected. The prompt
        // opens only when some item other than the first is the lowest selection. If the first
        // item is selected, even alongside others, nothing opens.
        if (lstProcess_Master.SelectedIndex > 0)
        {
            // Opens the modal password prompt. Its confirm button posts back to
            // btnConfirmOk_Click.
            Modalpopupextender2.Show();
        }
    }
    /// <summary>
    /// Redirects to the same home page as btnCancel_Click.
    /// </summary>
    protected void btnCancel_Click1(object sender, EventArgs e)
    {
        Response.Redirect("~//Admin//Home.aspx");
    }
}
