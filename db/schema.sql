-- Base schema: the tables, procedures and seed rows that the jobs need and that no code of the project
-- creates. Loaded on a fresh database before the schema-update pages (Updates2010, Updates2011,
-- Updates2012, Updates2013, Reset_AllPrimaryKey, Updates) run; those pages and process creation make
-- and extend the rest.
-- Columns that the update pages add are left to them, except those that Login, the admin's first
-- sign-in or the seed rows need before the pages have run.

CREATE TABLE dbo.Company_Setup (
    [Company_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Company_Name] [varchar](70) NULL,
    [Ip_Address] [varchar](30) NULL,
    [Last_Updated_On] [datetime] NULL,
    [Updated_By] [varchar](50) NULL,
    [Company_Logo] [varchar](70) NULL,
    [Authentication_String] [varchar](200) NULL,
    [IVRBlasting_On] [varchar](50) NULL,
    [PreviewReportExcel_Text] [varchar](200) NULL,
    [TMS_IP] [varchar](30) NULL,
    [Authenticate_with_active_directory] [bit] NULL DEFAULT 0,
    [Admin_Multi_Login] [bit] NULL DEFAULT 0,
    [User_Multi_Login] [bit] NULL DEFAULT 0,
    [Admin_Reset_Pwd] [bit] NULL DEFAULT 0,
    [Admin_Reset_Pwd_Days] [int] NULL,
    [Software_Key] [varchar](100) NULL,
    [Max_Agent] [varchar](100) NULL,
    [SW_Modules] [varchar](100) NULL,
    [AMC_Upto] [varchar](100) NULL,
    [isDemo] [varchar](10) NULL
)
GO

CREATE TABLE dbo.User_Master (
    [User_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [User_Name] [varchar](30) NOT NULL,
    [User_Pwd] [varchar](100) NULL,
    [IsTeamLeader] [bit] NULL DEFAULT 0,
    [Can_Log_Out_Agent] [bit] NULL DEFAULT 0,
    [View_Calllog] [bit] NULL DEFAULT 0,
    [Full_Control] [bit] NULL DEFAULT 0,
    [Disable] [bit] NULL DEFAULT 0,
    [Pwd_Change_On] [datetime] NULL,
    [Contact_No] [varchar](16) NULL,
    [User_Login_IP] [varchar](20) NULL,
    [User_Otp] [varchar](10) NULL,
    [User_Otp_Attempt_Count] [int] NULL,
    [time_stamp] [timestamp] NULL
)
GO

-- The user table under its old name: Updates2010 adds its rights columns, drops User_Master and renames
-- this one to User_Master. It has User_Master's columns and admin row, so signing in goes on after that.
CREATE TABLE dbo.Admin_User_Master (
    [User_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [User_Name] [varchar](30) NOT NULL,
    [User_Pwd] [varchar](100) NULL,
    [IsTeamLeader] [bit] NULL DEFAULT 0,
    [Can_Log_Out_Agent] [bit] NULL DEFAULT 0,
    [View_Calllog] [bit] NULL DEFAULT 0,
    [Full_Control] [bit] NULL DEFAULT 0,
    [Disable] [bit] NULL DEFAULT 0,
    [Pwd_Change_On] [datetime] NULL,
    [Contact_No] [varchar](16) NULL,
    [User_Login_IP] [varchar](20) NULL,
    [User_Otp] [varchar](10) NULL,
    [User_Otp_Attempt_Count] [int] NULL,
    [time_stamp] [timestamp] NULL
)
GO

-- The old form fields table: Updates2010 adds Parent_Id to it and then drops it; Updates makes the new one.
CREATE TABLE dbo.Form_Details (
    [Form_Id] [int] NOT NULL,
    [Field_Name] [varchar](50) NOT NULL
)
GO

CREATE TABLE dbo.User_Log (
    [Log_Date] [datetime] NULL,
    [User_Id] [int] NULL,
    [Log_Desc] [varchar](max) NULL,
    [UserIp] [varchar](15) NULL
)
GO

CREATE TABLE dbo.Menu_Master (
    [Form_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Form_Url] [varchar](60) NULL,
    [Menu_Name] [varchar](60) NULL,
    [Menu_Type] [varchar](30) NULL,
    [Order_No] [int] NULL,
    [Left_Icon_Url] [varchar](150) NULL
)
GO

CREATE TABLE dbo.Rights_Master (
    [Rights_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Form_Id] [int] NULL,
    [User_Id] [int] NULL,
    [Form_Open] [bit] NULL DEFAULT 0,
    [Form_Insert] [bit] NULL DEFAULT 0,
    [Form_Update] [bit] NULL DEFAULT 0,
    [Form_Delete] [bit] NULL DEFAULT 0
)
GO

CREATE TABLE dbo.Process (
    [Pid] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Process_Name] [varchar](50) NULL,
    [Process_Code] [varchar](10) NULL,
    [Process_Status] [bit] NULL DEFAULT 0,
    [No_Of_Master_Column] [int] NULL,
    [No_Of_Log_Column] [int] NULL,
    [Enable_CallStatus] [bit] NULL DEFAULT 0,
    [Script_Id] [int] NULL,
    [Primary_Key_Field] [varchar](70) NULL,
    [Allow_Set_DNC] [bit] NULL DEFAULT 0,
    [Allow_Call_Transfer] [bit] NULL DEFAULT 0,
    [No_Callback_On_Manual] [bit] NULL DEFAULT 0,
    [Allow_Agent_View_Queue_Status] [bit] NULL DEFAULT 0,
    [Max_Try_For_AutoCallBack] [int] NULL,
    [Duplicate_No_In_Campaign] [bit] NULL DEFAULT 0,
    [Show_Process_Script_Automatic] [bit] NULL DEFAULT 0,
    [Enable_Incoming_Last_Master_Id] [bit] NULL DEFAULT 0,
    [Allow_Disposition_wise_calling] [bit] NULL DEFAULT 0,
    [Schedule_Authentication_String] [varchar](200) NULL,
    [Zendesk_Url] [varchar](200) NULL,
    [Zendesk_UserName] [varchar](100) NULL,
    [Zendesk_Password] [varchar](100) NULL,
    [Context] [varchar](50) NULL,
    [IsBackend] [bit] NULL DEFAULT 0,
    [IsMulti_ACD_Login] [bit] NULL DEFAULT 0,
    [time_stamp] [timestamp] NULL
)
GO

CREATE TABLE dbo.Process_Master (
    [pid] [int] NOT NULL,
    [Field_Description] [varchar](70) NULL,
    [Field_Name] [varchar](70) NOT NULL,
    [Group_Name] [varchar](100) NULL,
    [Call_Status] [varchar](200) NULL,
    [Field_Type] [varchar](30) NULL,
    [Field_Length] [int] NULL,
    [Decimal_Length] [int] NULL,
    [Control_Type] [varchar](30) NULL,
    [Control_Width] [int] NULL,
    [Control_Lines] [int] NULL,
    [Combo_Value] [varchar](max) NULL,
    [Default_Value] [varchar](100) NULL,
    [Allow_Null] [bit] NULL DEFAULT 0,
    [Editable] [bit] NULL DEFAULT 0,
    [Show_In_TMS] [bit] NULL DEFAULT 0,
    PRIMARY KEY ([pid], [Field_Name])
)
GO

CREATE TABLE dbo.Process_Log (
    [pid] [int] NOT NULL,
    [Field_Description] [varchar](70) NULL,
    [Field_Name] [varchar](70) NOT NULL,
    [Group_Name] [varchar](100) NULL,
    [Call_Status] [varchar](200) NULL,
    [Field_Type] [varchar](30) NULL,
    [Field_Length] [int] NULL,
    [Decimal_Length] [int] NULL,
    [Control_Type] [varchar](30) NULL,
    [Control_Width] [int] NULL,
    [Control_Lines] [int] NULL,
    [Combo_Value] [varchar](max) NULL,
    [Default_Value] [varchar](100) NULL,
    [Allow_Null] [bit] NULL DEFAULT 0,
    [Editable] [bit] NULL DEFAULT 0,
    PRIMARY KEY ([pid], [Field_Name])
)
GO

CREATE TABLE dbo.GroupName (
    [Pid] [int] NULL,
    [Group_Name] [varchar](100) NULL,
    [Combobox_Values] [varchar](max) NULL,
    [Validation_Value] [varchar](100) NULL,
    [Default_Open] [bit] NULL DEFAULT 0,
    [Field_Name] [varchar](70) NULL,
    [Field_Length] [int] NULL,
    [Group_Color] [varchar](20) NULL
)
GO

CREATE TABLE dbo.CallStatus (
    [Pid] [int] NULL,
    [Call_Status] [varchar](60) NULL,
    [SetCallBackNotRequired] [bit] NULL DEFAULT 0,
    [No_Did_SMS] [bit] NULL DEFAULT 0
)
GO

CREATE TABLE dbo.Campaign_Master (
    [Campaign_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Campaign_Name] [varchar](50) NULL,
    [Process_Id] [int] NULL,
    [Status] [bit] NULL,
    [Type] [varchar](20) NULL,
    [StartDate] [datetime] NULL,
    [EndDate] [datetime] NULL,
    [From_Hrs] [varchar](10) NULL,
    [To_Hrs] [varchar](10) NULL,
    [Manual_Mode_On] [bit] NULL DEFAULT 0,
    [Campaign_Script_Id] [int] NULL,
    [Agent_Mapping] [bit] NULL DEFAULT 0,
    [Custom_URL] [varchar](500) NULL,
    [time_stamp] [timestamp] NULL
)
GO

CREATE TABLE dbo.Campaign_Mapping (
    [SrNo] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Campaign_Id] [int] NULL,
    [Customer_Id] [int] NULL,
    [Dialed] [bit] NULL DEFAULT 0,
    [Agent_Id] [varchar](100) NULL,
    [Call_Again_Time] [datetime] NULL,
    [Call_Again_Type] [varchar](30) NULL
)
GO

CREATE TABLE dbo.Admin_Agent_Master (
    [Agent_Name] [varchar](30) NOT NULL PRIMARY KEY,
    [Agent_Pwd] [varchar](100) NULL,
    [Pid] [int] NULL DEFAULT 0,
    [Contact_No] [varchar](16) NULL,
    [Group_Id] [int] NULL,
    [Show_All_Process_Call] [bit] NULL DEFAULT 0,
    [Export_Report] [bit] NULL DEFAULT 0,
    [View_Custom_Report] [bit] NULL DEFAULT 0,
    [Agent_Manual_Dial] [bit] NULL DEFAULT 0,
    [Agent_Target] [int] NULL,
    [WeekOff] [varchar](20) NULL,
    [Otp] [varchar](10) NULL,
    [Agent_Create_Date] [datetime] NULL DEFAULT GETDATE(),
    [Disable] [bit] NULL DEFAULT 0,
    [time_stamp] [timestamp] NULL
)
GO

CREATE TABLE dbo.Admin_Extention_Master (
    [Extention_No] [varchar](15) NOT NULL PRIMARY KEY,
    [Computer_Name] [varchar](100) NULL,
    [Pid] [int] NULL DEFAULT 0,
    [State] [varchar](30) NULL,
    [Caller_Id] [varchar](16) NULL,
    [Called_No] [varchar](16) NULL,
    [Dial_Time] [datetime] NULL,
    [Manual_On] [bit] NULL DEFAULT 0,
    [PBX_Command] [varchar](200) NULL,
    [EMR_Check] [bit] NULL DEFAULT 0,
    [Client_Id] [varchar](50) NULL,
    [ELVARO_Master_Id] [int] NULL,
    [TmsCallKey] [varchar](100) NULL,
    [time_stamp] [timestamp] NULL
)
GO

CREATE TABLE dbo.Computer_Master (
    [Computer_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Computer_Name] [varchar](100) NOT NULL,
    [Computer_Desc] [varchar](30) NULL,
    [Extention_No] [varchar](10) NULL,
    [time_stamp] [timestamp] NOT NULL
)
GO

CREATE TABLE dbo.Extension_Process (
    [Process_Id] [int] NULL,
    [Extension_No] [varchar](10) NULL
)
GO

CREATE TABLE dbo.Admin_Agent_Campaign (
    [Agent_Name] [varchar](30) NULL,
    [Campaign_Id] [int] NULL
)
GO

CREATE TABLE dbo.Agent_Campaign_Skill_Level (
    [Agent_Name] [varchar](30) NULL,
    [Campaign_Id] [int] NULL,
    [Skill_Level] [int] NULL
)
GO

CREATE TABLE dbo.Process_Rights (
    [Process_Id] [int] NULL,
    [User_Id] [int] NULL,
    [View_Process] [bit] NULL DEFAULT 0,
    [View_Report] [bit] NULL DEFAULT 0,
    [Import_Data] [bit] NULL DEFAULT 0,
    [Export_Data] [bit] NULL DEFAULT 0
)
GO

CREATE TABLE dbo.Attendance_Shift_Master (
    [Shift_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Shift_Name] [varchar](10) NULL,
    [From_Hrs] [varchar](10) NULL,
    [To_Hrs] [varchar](10) NULL,
    [Half_Day_Duration] [int] NULL,
    [time_stamp] [timestamp] NULL
)
GO

CREATE TABLE dbo.Context_Master (
    [Context_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Context_Name] [varchar](30) NULL,
    [Context_Desc] [varchar](50) NULL,
    [time_stamp] [timestamp] NULL
)
GO

CREATE TABLE dbo.TMS_Ticket_Master (
    [Ticket_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Ticket_Prefix] [varchar](10) NULL,
    [Ticket_Suffix] [int] NULL,
    [Customer_Id] [int] NULL,
    [Process_Id] [int] NULL,
    [Subject] [nvarchar](500) NULL,
    [Body_Text] [nvarchar](max) NULL,
    [Start_Date] [datetime] NULL,
    [From] [varchar](320) NULL,
    [To] [varchar](max) NULL,
    [Start_Mode] [varchar](20) NULL,
    [Status_Id] [int] NULL,
    [Priority_Id] [int] NULL,
    [Queue_Id] [int] NULL,
    [Category_Name] [varchar](100) NULL,
    [Login_Id] [int] NULL,
    [Last_Updated_By] [int] NULL,
    [Last_Updated_On] [datetime] NULL,
    [isChecked] [bit] NULL DEFAULT 0,
    [Checked_By] [int] NULL,
    [Checked_On] [datetime] NULL,
    [isAssigned] [bit] NULL DEFAULT 0,
    [Assigned_To] [int] NULL,
    [Assigned_By] [int] NULL,
    [Assigned_On] [datetime] NULL,
    [isClosed] [bit] NULL DEFAULT 0
)
GO

-- Sign-ins of the ticketing module (TMS); the update pages add its rights and queue columns.
CREATE TABLE dbo.TMS_Login_Master (
    [Login_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Login_Name] [varchar](30) NULL,
    [Login_Password] [varchar](100) NULL,
    [Email_Id] [int] NULL,
    [Manager_Id] [int] NULL,
    [Records_Per_Page] [int] NULL,
    [Refresh_Interval] [int] NULL,
    [isActive] [bit] NULL DEFAULT 1,
    [Last_Login] [datetime] NULL
)
GO

-- Briefings for agents. 'Agent','Add' (an agent signs in to process @Pid): the process's active
-- briefings the agent has no row for become new for the agent. 'User' (a user adds or edits briefing
-- @Briefing_Id): it becomes new again for every agent of the process. 'GetBriefing': the agent's
-- briefings, unseen (NEW) first, with the text last written for each.
CREATE PROCEDURE dbo.sp_Briefing
    @Type varchar(20),
    @Mode varchar(20),
    @Name varchar(50),
    @UserId varchar(20),
    @Pid int,
    @Briefing_Id int = 0
AS
BEGIN
    IF @Type = 'Agent' AND @Mode = 'Add'
        INSERT INTO Briefing_Agent_Log (Briefing_Id, Agent_name, Log_Date)
        SELECT M.Briefing_Id, @Name, GETDATE() FROM Briefing_Master M
        WHERE M.Process_Id = @Pid AND M.IsActive = 1
          AND NOT EXISTS (SELECT 1 FROM Briefing_Agent_Log A WHERE A.Briefing_Id = M.Briefing_Id AND A.Agent_name = @Name)
    ELSE IF @Type = 'User'
    BEGIN
        DELETE FROM Briefing_Agent_Log WHERE Briefing_Id = @Briefing_Id
        IF @Mode <> 'Delete'
            INSERT INTO Briefing_Agent_Log (Briefing_Id, Agent_name, Log_Date)
            SELECT @Briefing_Id, Agent_Name, GETDATE() FROM Admin_Agent_Master
            WHERE (Pid = @Pid OR Pid = 0) AND Disable = 0
    END
    ELSE IF @Type = 'GetBriefing'
        SELECT TOP 20 U.B_Script,
               CASE WHEN A.Seen_Time IS NULL THEN 'NEW' ELSE 'SEEN' END B_Status,
               U.Briefing_Name + ' | ' + CONVERT(VARCHAR, U.Log_Date, 103) + ' ' + CONVERT(VARCHAR, U.Log_Date, 108) b_Subject
        FROM Briefing_Agent_Log A
        JOIN Briefing_Master M ON M.Briefing_Id = A.Briefing_Id
        JOIN Briefing_User_Log U ON U.Log_ID = (SELECT MAX(Log_ID) FROM Briefing_User_Log WHERE Briefing_Id = A.Briefing_Id)
        WHERE A.Agent_name = @Name AND M.Process_Id = @Pid AND M.IsActive = 1
        ORDER BY CASE WHEN A.Seen_Time IS NULL THEN 0 ELSE 1 END, U.Log_Date DESC
END
GO

-- The next due callback of process @ProcessId for agent @AgentName: from the signed-in campaigns
-- @CampaignId (comma list), or any active campaign of the process when the process allows callbacks
-- from any campaign; only the agent's own or unmapped callbacks when the process maps callbacks to
-- agents. @SetDialed = 1 marks the row dialed. The per-process tables and the columns the update
-- pages add are reached through dynamic SQL.
CREATE PROCEDURE dbo.getCallBack
    @ProcessId varchar(10),
    @CampaignId varchar(max),
    @AgentName varchar(30),
    @SetDialed bit = 0
AS
BEGIN
    DECLARE @Pid int, @Mapping varchar(60), @Master varchar(60), @Where nvarchar(max), @Sql nvarchar(max)
    SET @Pid = CONVERT(int, @ProcessId)
    SET @Mapping = 'Campaign_' + CONVERT(varchar(10), @Pid) + '_Mapping'
    SET @Master = 'Process_' + CONVERT(varchar(10), @Pid) + '_Master'
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @Mapping)
       OR NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @Master)
        RETURN
    SET @Where = N' FROM ' + @Mapping + N' C JOIN ' + @Master + N' M ON M.Master_Id = C.Customer_Id'
        + N' JOIN Process P ON P.Pid = @Pid'
        + N' WHERE C.Call_Again_Time <= GETDATE() AND ISNULL(C.Do_Not_Call, 0) = 0'
        + N' AND ((ISNULL(P.Callback_FromAnyCampaign, 0) = 1 AND C.Campaign_Id IN (SELECT Campaign_Id FROM Campaign_Master WHERE Status = 1 AND Process_Id = @Pid))'
        + N' OR '','' + @CampaignId + '','' LIKE ''%,'' + CONVERT(varchar(10), C.Campaign_Id) + '',%'')'
        + N' AND (ISNULL(P.Callback_AgentMapping, 0) = 0 OR C.Agent_Id IS NULL OR C.Agent_Id = '''' OR ISNULL(C.Map_To_Agent, 0) = 0 OR C.Agent_Id = @AgentName)'
    SET @Sql = N'SELECT TOP 1 M.Phone_No, M.Master_Id, C.SrNo, C.Call_Again_Type, C.Call_Again_PhoneNo, C.Call_Again_Time, C.Campaign_Id'
        + @Where + N' ORDER BY C.Call_Again_Time'
    IF @SetDialed = 1
        SET @Sql = @Sql + N'; UPDATE ' + @Mapping + N' SET Dialed = 1 WHERE SrNo = (SELECT TOP 1 C.SrNo' + @Where + N' ORDER BY C.Call_Again_Time)'
    EXEC sp_executesql @Sql, N'@Pid int, @CampaignId varchar(max), @AgentName varchar(30)', @Pid, @CampaignId, @AgentName
END
GO

-- Polled each second by ReadFromSql for the agent consoles' SignalR feed. First result: each signed-in
-- extension with its state, timers (seconds, or hh:mm:ss), notification and callback settings;
-- second result: the campaigns each of those extensions is signed in to. Dynamic SQL, since the
-- columns it reads are added by the update pages.
CREATE PROCEDURE dbo.sp_ForSignalR
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT E.Extention_No, E.Agent_Name, E.Pid PId, E.Campaign_Id, E.State, E.CRM_State, E.Caller_Id, E.API_NO,'
        + N' ISNULL(E.Connection_Id, '''') Connection_Id, E.Admin_notification, E.notification_Sender, C.queue_call,'
        + N' CASE WHEN E.CRM_State = ''Break'' THEN CONVERT(char(8), DATEADD(ss, DATEDIFF(ss, E.State_Time, GETDATE()), ''00:00:00''), 108) ELSE ''00:00:00'' END BREAKTime,'
        + N' CONVERT(char(8), DATEADD(ss, DATEDIFF(ss, E.State_Time, GETDATE()), ''00:00:00''), 108) StateTime,'
        + N' DATEDIFF(ss, E.State_Time, GETDATE()) sTime, DATEDIFF(ss, E.Last_Time, GETDATE()) LastTime,'
        + N' NULL param1, NULL param2, NULL param3, C.Check_Cb_on_Pd_Mode, C.Dial_Mode,'
        + N' CASE WHEN ISNULL(P.No_Callback_On_Manual, 0) = 1 AND ISNULL(E.Manual_On, 0) = 1 THEN 1 ELSE 0 END NOCAllBAckONManual,'
        + N' P.Stop_Call_Back, P.Call_back_Interval_Time,'
        + N' (SELECT TOP 1 O.Agent_Url FROM OMNI_Setup O WHERE O.CID = E.Campaign_Id) Agent_Url'
        + N' FROM Admin_Extention_Master E LEFT JOIN Campaign_Master C ON C.Campaign_Id = E.Campaign_Id LEFT JOIN Process P ON P.Pid = E.Pid'
        + N' WHERE E.Agent_Name IS NOT NULL AND E.Agent_Name <> '''';'
        + N' SELECT A.Extention_No, A.Campaign_Id FROM Extention_ACD A JOIN Admin_Extention_Master E ON E.Extention_No = A.Extention_No'
        + N' WHERE E.Agent_Name IS NOT NULL AND E.Agent_Name <> '''''
    EXEC sp_executesql @Sql
END
GO

-- ManageDealerAPI's dealers with their lead share and API text.
CREATE TABLE dbo.Pointers_Dealer_API_Master (
    [Dealer_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Dealer_Name] [varchar](100) NULL,
    [Dealer_API] [varchar](max) NULL,
    [Lead_Percent] [int] NULL,
    [IsActive] [bit] NULL,
    [Update_Date] [datetime] NULL,
    [time_stamp] [timestamp] NULL
)
GO

-- The blind-transfer API's request/response log (JalraBex/blinedtransferapi.aspx inserts by position).
CREATE TABLE dbo.Transfer_API_LOG (
    [URL] [varchar](200) NULL,
    [Request] [varchar](max) NULL,
    [Log_Date] [datetime] NULL,
    [Response] [varchar](max) NULL,
    [IP_Address] [varchar](50) NULL
)
GO

-- CareButton_API: the push buttons' IMEI-to-phone map and the dealers' managers.
CREATE TABLE dbo.CareButtonMapping ([IMEI_NO] [varchar](30) NULL, [GSM_NO] [varchar](16) NULL, [Tractorsr_no] [varchar](30) NULL, [CustNo] [varchar](16) NULL, [DealerNo] [varchar](16) NULL)
GO
CREATE TABLE dbo.Escorts_Dealer_Details ([DealerCode] [varchar](30) NULL, [RBMNAME] [varchar](100) NULL, [RBMNO] [varchar](16) NULL, [TBMNAME] [varchar](100) NULL, [TBMNO] [varchar](16) NULL,
    [WSMNAME] [varchar](100) NULL, [WSMNO] [varchar](16) NULL, [RSMNAME] [varchar](100) NULL, [RSMNO] [varchar](16) NULL, [TSMNAME] [varchar](100) NULL, [TSMNO] [varchar](16) NULL)
GO
-- Stand-in for the dealer system's tables that CareButton_API reads over a linked server (the stand-in reads
-- server.db.dbo.X as X): the columns the API's query names.
CREATE TABLE dbo.Edr_ProspectMst ([PM_PKProspectID] [int] NULL, [PM_MobileNo] [varchar](16) NULL, [PM_Name] [varchar](100) NULL, [PM_Address] [varchar](200) NULL, [PM_FKVillageID] [int] NULL)
GO
CREATE TABLE dbo.Edr_EnquiryDetail ([ED_FKProspectID] [int] NULL, [ED_FKDealerID] [int] NULL)
GO
CREATE TABLE dbo.Adm_MstDealer ([PKDealerID] [int] NULL, [FirmName] [varchar](100) NULL, [DealerCode] [varchar](30) NULL)
GO
CREATE TABLE dbo.Edr_VehicleHistory ([VH_FKProspectID] [int] NULL, [VH_SerialNo] [varchar](30) NULL, [VH_TrnDate] [datetime] NULL, [VH_DelStatus] [int] NULL, [VH_TrnCode] [varchar](10) NULL)
GO
CREATE TABLE dbo.Edr_ProductionDetail ([PD_SerialNo] [varchar](30) NULL, [PD_FKModelID] [int] NULL)
GO
CREATE TABLE dbo.Adm_mstModelVariants ([MV_PKvariantID] [int] NULL, [MV_FKMktModelID] [int] NULL)
GO
CREATE TABLE dbo.ADM_MstMktModel ([MM_PKModelID] [int] NULL, [MM_ModelName] [varchar](100) NULL, [MM_FKMakeID] [int] NULL, [MM_Status] [varchar](1) NULL)
GO
CREATE TABLE dbo.Adm_MstRegions ([PKRegionID] [int] NULL, [StateID] [int] NULL, [Name] [varchar](100) NULL, [Tag] [varchar](5) NULL, [Language] [varchar](50) NULL)
GO
CREATE TABLE dbo.POLPOPUP ([PH_Desc] [varchar](100) NULL, [PH_Tag] [varchar](10) NULL)
GO
CREATE TABLE dbo.VIEW_ADM_VILLAGEMASTER ([VILLAGEID] [int] NULL, [VILLAGE] [varchar](100) NULL, [TEHSILNAME] [varchar](100) NULL, [DISTRICT] [varchar](100) NULL, [STATENAME] [varchar](100) NULL)
-- The call detail records as Updates2011 creates them, with out_in and agent_name, which the dialer writes
-- and no update page adds; the update pages add the rest.
CREATE TABLE CDR (auto_e_no int IDENTITY(1,1), start_time datetime NOT NULL, acd_time datetime, agent_time datetime, end_time datetime,
    phone_no varchar(10), did_no varchar(12), called_no varchar(20), durn decimal(10,2), trunk_no varchar(15), call_type decimal(1,0),
    acd_code varchar(20), cause varchar(10), unique_id varchar(20), Contact_Pers varchar(30), out_in varchar(10), agent_name varchar(30))
GO

-- Seed. The company row registers nothing: no software key, no AMC date, no agent or module
-- licence (Max_Agent stays NULL, so the update pages' default of 2 never reaches it).
INSERT INTO Company_Setup (Company_Name, Admin_Multi_Login, User_Multi_Login) VALUES ('Company', 1, 1)
GO

-- The admin (User_Id 1); password 'admin' as FunciotnClass.GetHash stores it.
INSERT INTO User_Master (User_Name, User_Pwd, IsTeamLeader, Full_Control, Disable) VALUES ('admin', '8C6976E5B5410415BDE908BD4DEE15', 0, 1, 0)
GO
INSERT INTO Admin_User_Master (User_Name, User_Pwd, IsTeamLeader, Full_Control, Disable) VALUES ('admin', '8C6976E5B5410415BDE908BD4DEE15', 0, 1, 0)
GO

INSERT INTO Process (Process_Name, Process_Status, IsBackend) VALUES ('Process1', 1, 0)
GO

INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status, Type, StartDate, EndDate, From_Hrs, To_Hrs) VALUES ('Campaign1', 1, 1, 'Inbound', '20000101', '20991231', '00:00:00', '23:59:59')
GO

-- The agent; password 'agent1' hashed the same way.
INSERT INTO Admin_Agent_Master (Agent_Name, Agent_Pwd, Pid, Disable) VALUES ('agent1', 'CD5078BE17D044D575D02E11B9F77B', 1, 0)
GO

INSERT INTO Admin_Extention_Master (Extention_No, Pid) VALUES ('101', 1)
GO

-- Quality (QA) module. No page creates these: the QA setup row (kept by QA_Admin_Form_Questions), the
-- processes given a QA page (QualityPageMaster), the team lead's assignment log and the audit rows (QA_TL).
CREATE TABLE dbo.QA_Setup_Master (
    [recording_type] [varchar](200) NULL,
    [disposition] [varchar](max) NULL,
    [is_show_tl_dash] [bit] NULL,
    [is_show_tl_header] [bit] NULL,
    [show_report] [varchar](200) NULL,
    [is_showreport_weekwise] [bit] NULL,
    [upload_recording] [bit] NULL,
    [rating_selection] [varchar](10) NULL,
    [is_showlogic] [bit] NULL,
    [HidePhone] [bit] NULL,
    [HideWrongDisp] [bit] NULL
)
GO

CREATE TABLE dbo.QA_Page_Master1 (
    [Process_id] [int] NULL,
    [isparameterwisefatal] [bit] NULL,
    [Callstatus] [varchar](max) NULL,
    [SubCallStatus] [varchar](max) NULL,
    [QAProcess_ID] [varchar](50) NULL,
    [QA_Start_Date] [datetime] NULL,
    [Qa_Rec_type] [varchar](10) NULL,
    [Lead_Disposition] [varchar](100) NULL,
    [time_stamp] [timestamp] NULL
)
GO

-- QualityPageMaster: each process's audit questions and its QA logic tab.
CREATE TABLE dbo.QA_Page_Master (
    [Process_id] [int] NULL,
    [parameter_Name] [varchar](100) NULL,
    [status] [varchar](50) NULL,
    [Question] [varchar](max) NULL,
    [Weightage] [decimal](18, 2) NULL,
    [isparameterwisefatal] [bit] NULL
)
GO

CREATE TABLE dbo.QA_Process_Logic (
    [pid] [int] NULL,
    [QA_Disposition] [varchar](100) NULL,
    [Max_Attemp] [varchar](10) NULL,
    [Max_Count] [varchar](10) NULL,
    [Disposition] [varchar](100) NULL,
    [SubDisposition] [varchar](100) NULL,
    [TL_Disposition] [varchar](100) NULL
)
GO

CREATE TABLE dbo.QA_Assign_Log_ByTL (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Log_Id] [int] NULL,
    [Process_ID] [int] NULL,
    [TL] [varchar](50) NULL,
    [Assign_To] [varchar](50) NULL,
    [Assign_date] [datetime] NULL
)
GO

CREATE TABLE dbo.QA_AgentDetails (
    [Q_id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [P_id] [int] NULL,
    [Agent_Name] [varchar](50) NULL,
    [Auditor_Name] [varchar](50) NULL,
    [Date_of_Call] [datetime] NULL,
    [Date_of_Audit] [datetime] NULL,
    [CallerEMPID] [varchar](50) NULL,
    [TLname] [varchar](50) NULL,
    [Disposition] [varchar](100) NULL,
    [CallDuration] [varchar](20) NULL,
    [FTR] [varchar](10) NULL,
    [Log_ID] [varchar](50) NULL,
    [FeedbackDone] [int] NULL DEFAULT 0,
    [TL_Remarks] [varchar](max) NULL
)
GO

-- Gives process @Pid's call log the QA columns (run by QualityPageMaster when a process gets a QA page):
-- the QA agent's and team lead's assignment, and the QA and team lead statuses.
CREATE PROCEDURE dbo.QA_column_add
    @Pid varchar(10)
AS
BEGIN
    DECLARE @Log varchar(60), @Sql nvarchar(max)
    SET @Log = 'Process_' + CONVERT(varchar(10), CONVERT(int, @Pid)) + '_Log'
    SET @Sql = N''
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @Log AND COLUMN_NAME = 'Status')
        SET @Sql = @Sql + N'ALTER TABLE ' + @Log + N' ADD Status int NULL;'
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @Log AND COLUMN_NAME = 'QA_Assign_Agent')
        SET @Sql = @Sql + N'ALTER TABLE ' + @Log + N' ADD QA_Assign_Agent varchar(50) NULL;'
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @Log AND COLUMN_NAME = 'QA_Disposition')
        SET @Sql = @Sql + N'ALTER TABLE ' + @Log + N' ADD QA_Disposition varchar(100) NULL;'
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @Log AND COLUMN_NAME = 'TL_Status')
        SET @Sql = @Sql + N'ALTER TABLE ' + @Log + N' ADD TL_Status int NULL;'
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @Log AND COLUMN_NAME = 'QA_Assign_TLAgent')
        SET @Sql = @Sql + N'ALTER TABLE ' + @Log + N' ADD QA_Assign_TLAgent varchar(50) NULL;'
    IF @Sql <> N''
        EXEC sp_executesql @Sql
END
GO

-- The QA calls of process @Pid for one user: a team lead (@User_Type 'Quality TL', @Suserid his name)
-- sees the calls of his agents, a QA agent those assigned to him, a manager all (or @QAAgent's,
-- @Agent's). Nine counts by QA status: all, pending (no QA status yet), quality rework, quality hold,
-- TL approve, TL hold, TL call, TL rework done, TL reject; a manager's twelve are below. Dates are yyyy-mm-dd or '';
-- '--select--' (a list's placeholder) is any.
CREATE PROCEDURE dbo.QA_COUNT
    @Pid varchar(10),
    @FromDate varchar(30),
    @ToDate varchar(30),
    @User_Type varchar(30),
    @Suserid varchar(50) = '',
    @QAAgent varchar(50) = '',
    @Agent varchar(50) = ''
AS
BEGIN
    DECLARE @From nvarchar(max), @Sql nvarchar(max)
    SET @From = N' FROM Process_' + CONVERT(varchar(10), CONVERT(int, @Pid)) + N'_Log L'
        + N' WHERE (@FromDate = '''' OR L.Start_Time >= CONVERT(datetime, NULLIF(@FromDate, '''')))'
        + N' AND (@ToDate = '''' OR L.Start_Time < DATEADD(dd, 1, CONVERT(datetime, NULLIF(@ToDate, ''''))))'
        + N' AND (@User_Type <> ''Quality TL'' OR L.Team_Leader_Id = (SELECT TOP 1 User_Id FROM User_Master WHERE User_Name = @Suserid))'
        + N' AND (@User_Type <> ''Quality Agent'' OR L.QA_Assign_Agent = @Suserid)'
        + N' AND (@QAAgent IS NULL OR @QAAgent IN ('''', ''--select--'') OR L.QA_Assign_Agent = @QAAgent)'
        + N' AND (@Agent IS NULL OR @Agent IN ('''', ''--select--'') OR L.Agent_Name = @Agent)'
    IF @User_Type = 'Quality Manager'
    BEGIN
        -- The manager's twelve counts, in the order of his status buttons (QAmanager).
        SET @Sql = N'SELECT COUNT(*)' + @From + N'; SELECT COUNT(*)' + @From + N' AND L.QA_Assign_Agent IS NULL'
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY APPROVE'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY REWORK'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY HOLD'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY REJECT'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY PENDING'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL APPROVE'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL HOLD'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL CALL'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''REWORK DONE'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL REJECT'''
    END
    ELSE IF @User_Type = 'Quality Agent'
    -- The QA agent's eleven counts, in the order of his status buttons (QA_Agent).
    SET @Sql = N'SELECT COUNT(*)' + @From + N'; SELECT COUNT(*)' + @From + N' AND L.QA_Disposition IS NULL'
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY APPROVE'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY REWORK'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY HOLD'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY REJECT'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL APPROVE'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL HOLD'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL CALL'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''REWORK DONE'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL REJECT'''
    ELSE
    SET @Sql = N'SELECT COUNT(*)' + @From + N'; SELECT COUNT(*)' + @From + N' AND L.QA_Disposition IS NULL'
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY REWORK'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''QUALITY HOLD'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL APPROVE'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL HOLD'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL CALL'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL REWORK DONE'''
        + N'; SELECT COUNT(*)' + @From + N' AND UPPER(L.QA_Disposition) = ''TL REJECT'''
    EXEC sp_executesql @Sql, N'@FromDate varchar(30), @ToDate varchar(30), @User_Type varchar(30), @Suserid varchar(50), @QAAgent varchar(50), @Agent varchar(50)',
        @FromDate, @ToDate, @User_Type, @Suserid, @QAAgent, @Agent
END
GO

-- The team lead's page of QA calls (QA_TL): the calls of process @Pid whose team lead is user @UserId,
-- in status @RType ('' or TOTAL: all; PENDING: no QA status yet; else that QA status), disposition and
-- sub-disposition (or any), MM/dd/yyyy dates (or ''); rows @Start+1 .. @Start+@RecordCount by log id,
-- the grid's columns 1-4 being Master_Id, Agent_Name, Log_Id, Crm_Unique_Id; then the number of matches.
CREATE PROCEDURE dbo.QA_Manger_TLWise
    @Start int,
    @RecordCount varchar(10),
    @Pid varchar(10),
    @FromDate varchar(30),
    @ToDate varchar(30),
    @UserId varchar(20),
    @RType varchar(50),
    @Disposition varchar(100),
    @SubDisposition varchar(100)
AS
BEGIN
    DECLARE @From nvarchar(max), @Sql nvarchar(max)
    SET @From = N' FROM Process_' + CONVERT(varchar(10), CONVERT(int, @Pid)) + N'_Log L'
        + N' WHERE L.Team_Leader_Id = CONVERT(int, @UserId)'
        + N' AND (@FromDate = '''' OR L.Start_Time >= CONVERT(datetime, NULLIF(@FromDate, ''''), 101))'
        + N' AND (@ToDate = '''' OR L.Start_Time < DATEADD(dd, 1, CONVERT(datetime, NULLIF(@ToDate, ''''), 101)))'
        + N' AND (@Disposition IN (''--select--'', '''') OR L.CallStatus = @Disposition)'
        + N' AND (@SubDisposition = '''' OR L.SAN_Sub_Disposition = @SubDisposition)'
        + N' AND (@RType IN ('''', ''TOTAL'') OR (@RType = ''PENDING'' AND L.QA_Disposition IS NULL) OR UPPER(L.QA_Disposition) = UPPER(@RType))'
    SET @Sql = N'SELECT L.Master_Id, L.Agent_Name, L.Log_Id, L.Crm_Unique_Id, L.CallStatus, L.Start_Time, L.QA_Disposition' + @From
        + N' ORDER BY L.Log_Id OFFSET @Start ROWS FETCH NEXT CONVERT(int, @RecordCount) ROWS ONLY; SELECT COUNT(*)' + @From
    EXEC sp_executesql @Sql, N'@Start int, @RecordCount varchar(10), @FromDate varchar(30), @ToDate varchar(30), @UserId varchar(20), @RType varchar(50), @Disposition varchar(100), @SubDisposition varchar(100)',
        @Start, @RecordCount, @FromDate, @ToDate, @UserId, @RType, @Disposition, @SubDisposition
END
GO

-- The QA agent's page of QA calls (QA_Agent): the calls of process @Pid assigned to QA agent @UserName, in
-- status @Type ('' or TOTAL: all; PENDING: no QA status yet; else that QA status), disposition and
-- sub-disposition (or any), MM/dd/yyyy dates (or ''); rows @Start+1 .. @Start+@RecordPerPage by log id; then the number of matches.
CREATE PROCEDURE dbo.QA_Manger_AgentWise
    @Start int,
    @RecordPerPage varchar(10),
    @Pid varchar(10),
    @FromDate varchar(30),
    @ToDate varchar(30),
    @UserName varchar(50),
    @Type varchar(50),
    @Disposition varchar(100),
    @SubDisposition varchar(100)
AS
BEGIN
    DECLARE @From nvarchar(max), @Sql nvarchar(max)
    SET @From = N' FROM Process_' + CONVERT(varchar(10), CONVERT(int, @Pid)) + N'_Log L'
        + N' WHERE L.QA_Assign_Agent = @UserName'
        + N' AND (@FromDate = '''' OR L.Start_Time >= CONVERT(datetime, NULLIF(@FromDate, ''''), 101))'
        + N' AND (@ToDate = '''' OR L.Start_Time < DATEADD(dd, 1, CONVERT(datetime, NULLIF(@ToDate, ''''), 101)))'
        + N' AND (@Disposition IN (''--select--'', '''') OR L.CallStatus = @Disposition)'
        + N' AND (@SubDisposition = '''' OR L.SAN_Sub_Disposition = @SubDisposition)'
        + N' AND (@Type IN ('''', ''TOTAL'') OR (@Type = ''PENDING'' AND L.QA_Disposition IS NULL) OR UPPER(L.QA_Disposition) = UPPER(@Type))'
    SET @Sql = N'SELECT L.Master_Id, L.Agent_Name, L.Log_Id, L.Crm_Unique_Id, L.CallStatus, L.Start_Time, L.QA_Disposition' + @From
        + N' ORDER BY L.Log_Id OFFSET @Start ROWS FETCH NEXT CONVERT(int, @RecordPerPage) ROWS ONLY; SELECT COUNT(*)' + @From
    EXEC sp_executesql @Sql, N'@Start int, @RecordPerPage varchar(10), @FromDate varchar(30), @ToDate varchar(30), @UserName varchar(50), @Type varchar(50), @Disposition varchar(100), @SubDisposition varchar(100)',
        @Start, @RecordPerPage, @FromDate, @ToDate, @UserName, @Type, @Disposition, @SubDisposition
END
GO

-- Admin/fenestrationAPI.aspx logs each lead it posts to the partner's lead API here.
CREATE TABLE dbo.WINSHILD_Log (
    [Log_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Log_Date] [datetime] NULL,
    [JsonData] [varchar](max) NULL,
    [RESPONSE] [varchar](max) NULL
)
GO


-- Dashboard.aspx: the agent's audits, newest first, with the feedback flag the agent sets.
CREATE PROCEDURE dbo.GET_QA_DASHBOARD
    @Agent_Name varchar(50)
AS
BEGIN
    SELECT Q_id, P_id, Auditor_Name, Date_of_Call, Date_of_Audit, Disposition, CallDuration, FTR, ISNULL(FeedbackDone, 0) FeedbackDone
    FROM QA_AgentDetails WHERE Agent_Name = @Agent_Name ORDER BY Q_id DESC
END
GO

-- Dashboard.aspx: the agent's audits of this month, and of this week.
CREATE PROCEDURE dbo.get_QA_Dashboard_Month
    @Agent_Name varchar(50)
AS
BEGIN
    SELECT COUNT(*) Audits, SUM(CASE WHEN ISNULL(FeedbackDone, 0) = 0 THEN 1 ELSE 0 END) Feedback_Pending
    FROM QA_AgentDetails WHERE Agent_Name = @Agent_Name AND DATEDIFF(mm, Date_of_Audit, GETDATE()) = 0
END
GO

CREATE PROCEDURE dbo.get_QA_Dashboard_week
    @Agent_Name varchar(50)
AS
BEGIN
    SELECT COUNT(*) Audits, SUM(CASE WHEN ISNULL(FeedbackDone, 0) = 0 THEN 1 ELSE 0 END) Feedback_Pending
    FROM QA_AgentDetails WHERE Agent_Name = @Agent_Name AND DATEDIFF(wk, Date_of_Audit, GETDATE()) = 0
END
GO

-- Dashboard.aspx: the agent's calls in process @Pid (Process_<Pid>_Log), newest first; the per-process
-- table is reached through dynamic SQL.
CREATE PROCEDURE dbo.QA_AgentDashboard
    @Pid varchar(10),
    @Agent_Name varchar(50)
AS
BEGIN
    DECLARE @Log varchar(60), @Sql nvarchar(max)
    SET @Log = 'Process_' + CONVERT(varchar(10), CONVERT(int, @Pid)) + '_Log'
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @Log)
        RETURN
    SET @Sql = N'SELECT TOP 50 SrNo, Phone_No, CallStatus, Start_Time FROM ' + @Log + N' WHERE Agent_Name = @Agent_Name ORDER BY Start_Time DESC'
    EXEC sp_executesql @Sql, N'@Agent_Name varchar(50)', @Agent_Name
END
GO

-- Each agent's sales target for the day (AgentTargetMaster).
CREATE TABLE dbo.Agent_Target_Master (
    [Agent_Name] [varchar](50) NULL,
    [Target_Date] [datetime] NULL,
    [Target_Amount] [decimal](18, 2) NULL
)
GO

-- Replies of the app push that ACS/acsdialno sends for each number it dials.
CREATE TABLE dbo.Welrivan_API_LOG (
    [Log_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Log_Date] [datetime] NULL,
    [Master_Id] [int] NULL,
    [PhoneNo] [varchar](20) NULL,
    [Resp] [nvarchar](max) NULL
)
GO

-- Masters that biharlokshikayat copies from the grievance portal, and the log of the complaints it registers there.
CREATE TABLE dbo.BI_State_Master ([State_code] [varchar](10) NULL, [State_EN] [varchar](100) NULL, [State_HN] [nvarchar](100) NULL)
GO
CREATE TABLE dbo.BI_District_Master ([state_code] [varchar](10) NULL, [Dist_no] [varchar](10) NULL, [District_EN] [varchar](100) NULL, [District_HN] [nvarchar](100) NULL)
GO
CREATE TABLE dbo.BI_SubDivision_Master ([Dist_no] [varchar](10) NULL, [Sub_Div_No] [varchar](10) NULL, [Sub_Div_Name_Hn] [nvarchar](100) NULL)
GO
CREATE TABLE dbo.BI_Block_Master ([Dist_No] [varchar](10) NULL, [Sub_Div_No] [varchar](10) NULL, [BLOCK_NO] [varchar](10) NULL, [BLOCK_NAME_HN] [nvarchar](100) NULL)
GO
CREATE TABLE dbo.BI_Department_Master ([State_Code] [varchar](10) NULL, [Dept_Code] [varchar](10) NULL, [Dept_Name_En] [varchar](200) NULL, [Dept_Name_Hn] [nvarchar](200) NULL, [Office_code] [varchar](20) NULL)
GO
CREATE TABLE dbo.BI_Profit_Code_Master ([Dept_Code] [varchar](10) NULL, [Prft_Code] [varchar](10) NULL, [Prft_Name_En] [varchar](200) NULL, [Prft_Name_Hn] [nvarchar](200) NULL)
GO
CREATE TABLE dbo.BI_OfficerList_Master ([Dept_Code] [varchar](10) NULL, [Prft_Code] [varchar](10) NULL, [Prft_Officer_Name_En] [varchar](200) NULL, [Prft_Officer_Name_Hn] [nvarchar](200) NULL, [OfficerLevel] [varchar](10) NULL)
GO
CREATE TABLE dbo.BI_Office_Master ([Dept_Code] [varchar](10) NULL, [Prft_Code] [varchar](10) NULL, [Prft_Officer_Name_Hn] [nvarchar](200) NULL, [OfficerLevel] [varchar](10) NULL, [karyalya] [nvarchar](200) NULL)
GO
CREATE TABLE dbo.BIHAR_LOKSEVA_URL_LOG ([LOG_DATE] [datetime] NULL, [MASTER_ID] [int] NULL, [LOG_ID] [int] NULL, [URL] [nvarchar](max) NULL, [RESP] [nvarchar](max) NULL)
GO

-- Request and reply of each disposition that Lorsanex/lorsanexapi posts to the insurer's lead system.
CREATE TABLE dbo.Zentatro_APILog ([LogId] [bigint] NULL, [LOGDate] [datetime] NULL, [Request] [nvarchar](max) NULL, [Response] [nvarchar](max) NULL)
GO

-- Which SMS template goes out for each kind of call and recipient (DrabetixSMSTemplateConfig; read by the after-save mail hook).
CREATE TABLE dbo.Drabetix_SMS_Template_Master (
    [Main_Type] [varchar](50) NULL,
    [Email_To_Type] [varchar](50) NULL,
    [EMail_Template_Id] [int] NULL
)
GO

-- Which e-mail template serves which case (main type, addressee) in the after-save mail hooks.
CREATE TABLE dbo.Drabetix_Email_Template_Master (
    [EMail_Template_Id] [int] NULL,
    [Main_Type] [varchar](50) NULL,
    [Email_To_Type] [varchar](50) NULL
)
GO

-- TMS address book (TMSAddressBookAgent): customers with their phone numbers and e-mail ids.
CREATE TABLE dbo.TMS_Address_Book (
    [Customer_Id] [int] IDENTITY(1,1) NOT NULL,
    [Customer_Name] [varchar](100) NULL,
    [Customer_Address] [varchar](500) NULL,
    [time_stamp] [timestamp] NOT NULL
)
GO
CREATE TABLE dbo.TMS_Address_Book_Detail (
    [Customer_Id] [int] NOT NULL,
    [Phone_No] [varchar](16) NOT NULL
)
GO
CREATE TABLE dbo.TMS_Address_Book_Detail1 (
    [Customer_Id] [int] NOT NULL,
    [Email_Id] [varchar](100) NOT NULL
)
-- The DORDEVO SMS API's log (035_part): the number, the request sent to the gateway and its answer.
CREATE TABLE DORDEVO_SMS_API_LOG (PhoneNo varchar(20) NULL, LogDate datetime NULL, Req varchar(max) NULL, Resp varchar(max) NULL)
GO

-- The calls that the partner's API asks for (DorteNo/apfapi.aspx): the call log of the process named
-- @ProcessName between @FromDate and @ToDate, each with the process name. Dynamic SQL, since the log is
-- the process's own table.
CREATE PROCEDURE dbo.AllProcessToSalesForceInsert
    @FromDate varchar(30),
    @ToDate varchar(30),
    @ProcessName varchar(100)
AS
BEGIN
    DECLARE @Pid int, @Sql nvarchar(max)
    SELECT @Pid = Pid FROM Process WHERE Process_Name = @ProcessName
    IF @Pid IS NULL OR NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_' + CONVERT(varchar(10), @Pid) + '_Log')
        RETURN
    SET @Sql = N'SELECT @ProcessName Process_Name, L.* FROM Process_' + CONVERT(varchar(10), @Pid) + N'_Log L'
        + N' WHERE L.Start_Time BETWEEN CONVERT(datetime, @FromDate) AND CONVERT(datetime, @ToDate) ORDER BY L.Start_Time'
    EXEC sp_executesql @Sql, N'@FromDate varchar(30), @ToDate varchar(30), @ProcessName varchar(100)', @FromDate, @ToDate, @ProcessName
END
GO

-- What the after-call pages sent to a partner's API and what came back.
CREATE TABLE dbo.APIlog (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Master_id] [varchar](50) NULL,
    [Log_id] [varchar](50) NULL,
    [URL] [varchar](max) NULL,
    [Responce] [varchar](max) NULL,
    [Created_Date] [datetime] NULL
)
GO

-- The leads waiting for a call from the agent at extension @ExtNo (CWYLLOGApp.aspx): the rows of the
-- extension's process master not called yet (Flag_status 0), as Master_Id, Status, Phone_No. Dynamic
-- SQL, since the master is the process's own table.
CREATE PROCEDURE dbo.Get_CWYLRec
    @ExtNo varchar(20)
AS
BEGIN
    DECLARE @Pid int, @Sql nvarchar(max)
    SELECT @Pid = Pid FROM Admin_Extention_Master WHERE Extention_No = @ExtNo
    IF @Pid IS NULL OR NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Process_' + CONVERT(varchar(10), @Pid) + '_Master' AND COLUMN_NAME = 'Flag_status')
        RETURN
    SET @Sql = N'SELECT Master_Id, ''New'' Status, Phone_No FROM Process_' + CONVERT(varchar(10), @Pid) + N'_Master'
        + N' WHERE ISNULL(Flag_status, 0) = 0 ORDER BY Master_Id'
    EXEC sp_executesql @Sql
END
GO

-- ZensaVik/Documentation: the document kinds its drop-downs list and the documents kept per customer.
CREATE TABLE dbo.VW_Registration_Master (
    [Registration_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Registration_Type] [varchar](100) NULL
)
GO
CREATE TABLE dbo.VW_Register_Master (
    [Register_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Register_Type] [varchar](100) NULL
)
GO
CREATE TABLE dbo.VW_Individual_Master (
    [Individual_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Individual_Type] [varchar](100) NULL
)
GO
CREATE TABLE dbo.VW_Document_Master (
    [Document_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Document_Type] [varchar](100) NULL,
    [Color] [varchar](10) NULL
)
GO
CREATE TABLE dbo.VW_Documentation (
    [Unique_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Master_Id] [int] NULL,
    [Registration_ID] [int] NULL,
    [Register_Id] [int] NULL,
    [Document_Id] [int] NULL,
    [Individual_Id] [int] NULL,
    [Place] [varchar](100) NULL,
    [Date] [datetime] NULL,
    [Reg_Date] [datetime] NULL,
    [Name] [varchar](100) NULL,
    [Comment] [varchar](500) NULL,
    [Document_Available] [varchar](20) NULL,
    [Document_IN_Office] [varchar](20) NULL,
    [Attachment] [varchar](200) NULL,
    [Doc_Reached] [varchar](20) NULL,
    [Document_Submitted] [varchar](20) NULL,
    [Document_Att] [varchar](50) NULL,
    [P_Start] [datetime] NULL,
    [P_End] [datetime] NULL,
    [AT_Date] [datetime] NULL,
    [SAC_Date] [datetime] NULL,
    [Translation_Date] [datetime] NULL,
    [Notary_Date] [datetime] NULL,
    [Collector_Date] [datetime] NULL,
    [Apostile_Date] [datetime] NULL,
    [Sent_to_PT_Date] [datetime] NULL,
    [Received_in_PT_Date] [datetime] NULL,
    [Submitted_Date] [datetime] NULL,
    [Concluded_Date] [datetime] NULL
)
GO

-- getdriverdetail (ConnectionString1): the transport office's drivers and their consignment notes.
CREATE TABLE dbo.DRIVER (
    [DRIVER] [varchar](50) NOT NULL PRIMARY KEY,
    [PHONE_NO] [varchar](20) NULL,
    [LICENSE_NO] [varchar](30) NULL,
    [EXP_DT] [datetime] NULL
)
GO
CREATE TABLE dbo.GR@10 (
    [GR_NO] [varchar](20) NOT NULL PRIMARY KEY,
    [DT] [datetime] NULL,
    [DRIVER] [varchar](50) NULL,
    [TRK_NO] [varchar](20) NULL,
    [CONSIGNOR] [varchar](100) NULL,
    [CONSIGNEE] [varchar](100) NULL,
    [BILL_PARTY] [varchar](100) NULL,
    [BROKER_NAME] [varchar](100) NULL,
    [ITEM_CODE] [varchar](30) NULL,
    [WT_ACTUAL] [decimal](18, 2) NULL,
    [E_WAY_BILL] [varchar](30) NULL,
    [PLACE] [varchar](100) NULL,
    [QTY] [int] NULL,
    [CONT_NO1] [varchar](20) NULL,
    [SIZE1] [varchar](10) NULL,
    [SEAL_NO1] [varchar](20) NULL,
    [CONT_NO2] [varchar](20) NULL,
    [SIZE2] [varchar](10) NULL,
    [SEAL_NO2] [varchar](20) NULL
)
GO

-- The VW API (ZensaVik/VWAPI.aspx) reads the codes and issue details of each document and keeps its payment state.
ALTER TABLE dbo.VW_Registration_Master ADD [RegistrationCode] [varchar](50) NULL
GO
ALTER TABLE dbo.VW_Document_Master ADD [DocumentCode] [varchar](50) NULL
GO
ALTER TABLE dbo.VW_Documentation ADD [DocIssueDate] [datetime] NULL, [RegBill] [varchar](50) NULL, [Payment_Done] [bit] NULL, [INR_Status] [bit] NULL, [EURO_Status] [bit] NULL
GO

-- QAmanager.aspx: each call the manager hands to a QA agent.
CREATE TABLE dbo.QA_Assign_Log (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Log_Id] [int] NULL,
    [Process_ID] [int] NULL,
    [Manager] [varchar](50) NULL,
    [Assign_To] [varchar](50) NULL,
    [Assign_date] [datetime] NULL
)
GO

-- The manager's page of QA calls (QAmanager): the calls of process @Process_Id in status @Status ('' or TOTAL:
-- all; NOT ASSIGN: no QA agent yet; else that QA status), of QA agent @QAAgent, agent @Agent, disposition
-- @Status_Name and sub-disposition @SubStatus (each '' or '--select--': any), yyyy-mm-dd dates (or ''); rows
-- @CurrentPage+1 .. @CurrentPage+@PageSize by log id, the grid's 4th column being Log_Id; then the number of matches.
CREATE PROCEDURE dbo.QA_DashBoardPending
    @User_Group varchar(30),
    @CurrentPage varchar(10),
    @PageSize varchar(10),
    @Process_Id varchar(10),
    @FromDate varchar(30),
    @ToDate varchar(30),
    @QAAgent varchar(50),
    @Status varchar(50),
    @Agent varchar(50),
    @Status_Name varchar(100),
    @SubStatus varchar(100)
AS
BEGIN
    DECLARE @From nvarchar(max), @Sql nvarchar(max)
    SET @From = N' FROM Process_' + CONVERT(varchar(10), CONVERT(int, @Process_Id)) + N'_Log L'
        + N' WHERE (@FromDate = '''' OR L.Start_Time >= CONVERT(datetime, NULLIF(@FromDate, '''')))'
        + N' AND (@ToDate = '''' OR L.Start_Time < DATEADD(dd, 1, CONVERT(datetime, NULLIF(@ToDate, ''''))))'
        + N' AND (@QAAgent IN ('''', ''--select--'') OR L.QA_Assign_Agent = @QAAgent)'
        + N' AND (@Agent IN ('''', ''--select--'') OR L.Agent_Name = @Agent)'
        + N' AND (@Status_Name IN ('''', ''--select--'') OR L.CallStatus = @Status_Name)'
        + N' AND (@SubStatus IN ('''', ''--select--'') OR L.SAN_Sub_Disposition = @SubStatus)'
        + N' AND (@Status IN ('''', ''TOTAL'') OR (@Status = ''NOT ASSIGN'' AND L.QA_Assign_Agent IS NULL) OR UPPER(L.QA_Disposition) = UPPER(@Status))'
    SET @Sql = N'SELECT L.Master_Id, L.Agent_Name, L.CallStatus, L.Log_Id, L.Start_Time, L.QA_Assign_Agent, L.QA_Disposition' + @From
        + N' ORDER BY L.Log_Id OFFSET CONVERT(int, @CurrentPage) ROWS FETCH NEXT CONVERT(int, @PageSize) ROWS ONLY; SELECT COUNT(*)' + @From
    EXEC sp_executesql @Sql, N'@CurrentPage varchar(10), @PageSize varchar(10), @FromDate varchar(30), @ToDate varchar(30), @QAAgent varchar(50), @Status varchar(50), @Agent varchar(50), @Status_Name varchar(100), @SubStatus varchar(100)',
        @CurrentPage, @PageSize, @FromDate, @ToDate, @QAAgent, @Status, @Agent, @Status_Name, @SubStatus
END
GO

-- BELSANIA/Payzap.aspx: each quick invoice sent to the payment gateway, its reply, and the invoice list it last returned.
CREATE TABLE dbo.BELSANIA_PAYZAPP (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MasterId] [bigint] NULL,
    [Request] [varchar](max) NULL,
    [Response] [varchar](max) NULL,
    [error_desc] [varchar](500) NULL,
    [invoice_id] [varchar](50) NULL,
    [invoice_status] [varchar](50) NULL,
    [tiny_url] [varchar](500) NULL,
    [qr_code] [varchar](max) NULL,
    [responseType] [varchar](20) NULL,
    [Invoice_Response] [varchar](max) NULL
)
GO

-- QA parameters (QA/Parameters.aspx): the headings of the quality form, with their colours and order.
CREATE TABLE dbo.QA_Parameter_Master (
    [parameter_id] [int] IDENTITY(1,1) NOT NULL,
    [parameter_Name] [varchar](100) NULL,
    [Font_Color] [varchar](20) NULL,
    [BackGround_Color] [varchar](20) NULL,
    [Order_By] [int] NULL,
    [time_stamp] [timestamp] NOT NULL
)
GO

-- leadsquad.aspx: each lead update / note sent to the CRM and its reply.
CREATE TABLE dbo.Gaddizo_LeadSquadLog (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LogId] [int] NULL,
    [LogDate] [datetime] NULL,
    [Request] [varchar](max) NULL,
    [Response] [varchar](max) NULL
)
GO

-- BELSANIA/OPSModule.aspx: which OPS stage groups each user works in, every stage decision it saves, the field
-- executives offered for dispatch and the payments a rejection marks not OK.
CREATE TABLE dbo.OPSgrouprights (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [User_Id] [int] NULL,
    [Group_Id] [int] NULL,
    [Group_Access] [bit] NULL
)
GO
CREATE TABLE dbo.OPS_Agent (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PID] [varchar](10) NULL, [Log_ID] [varchar](20) NULL, [User_Name] [varchar](50) NULL, [Agent_Name] [varchar](50) NULL,
    [Status] [varchar](20) NULL, [Remark] [varchar](500) NULL, [Check_Dep_Date] [varchar](20) NULL, [Bank_Status] [varchar](50) NULL,
    [Bank_Voucher_Number] [varchar](50) NULL, [Bank_Clearance_Date] [varchar](20) NULL, [Document_Handover_To] [varchar](100) NULL,
    [Document_Handover_Date] [varchar](20) NULL, [Document_Handedover_Company] [varchar](100) NULL, [64VB] [varchar](20) NULL,
    [Policy_dispatch_Address] [varchar](500) NULL, [Policy_Dispatch_Pin_Code] [varchar](10) NULL, [Policy_Dispatch_Date] [varchar](20) NULL,
    [Courier_Company_FEName] [varchar](100) NULL, [Docket_No] [varchar](50) NULL, [Handover_Date] [varchar](20) NULL,
    [Handover_Person] [varchar](100) NULL, [relation] [varchar](50) NULL, [Contact_No] [varchar](20) NULL, [Date] [datetime] NULL
)
GO
CREATE TABLE dbo.tbl_FieldExecutive (
    [Fe_id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FE_Name] [varchar](100) NULL
)
GO
CREATE TABLE dbo.Fe_Payment_Dateils (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [master_id] [int] NULL,
    [Mode] [varchar](20) NULL,
    [Payment_OK] [varchar](5) NULL
)
GO

-- BELSANIA/OPSModule.aspx's search: the calls of process @Pid (with their customer, their latest campaign mapping
-- and whether a field payment is recorded: flag) from @FromDate to @ToDate (yyyy-mm-dd or ''), of agent @AgentName,
-- registration @RegistrationNo, process name @Process and payment mode @PaymentMode ('' is any); rows @Start+1 ..
-- @Start+@PageSize by log id, then the number of matches. The page reads its grid's cells 28 (the agent the call
-- goes back to) and 47-49 (log, customer, mapping) after its 24 own columns: columns 4 and 23-25 here.
CREATE PROCEDURE dbo.BELSANIA_OPSMudule
    @Start int,
    @PageSize varchar(10),
    @Pid varchar(10),
    @FromDate varchar(30),
    @ToDate varchar(30),
    @GroupName varchar(50),
    @AgentName varchar(50),
    @RegistrationNo varchar(50),
    @Process varchar(100),
    @PaymentMode varchar(50)
AS
BEGIN
    DECLARE @P varchar(10), @From nvarchar(max), @Sql nvarchar(max)
    SET @P = CONVERT(varchar(10), CONVERT(int, @Pid))
    SET @From = N' FROM Process_' + @P + N'_Log L JOIN Process_' + @P + N'_Master M ON M.Master_Id = L.Master_Id'
        + N' WHERE (@FromDate = '''' OR L.Start_Time >= CONVERT(datetime, NULLIF(@FromDate, '''')))'
        + N' AND (@ToDate = '''' OR L.Start_Time < DATEADD(dd, 1, CONVERT(datetime, NULLIF(@ToDate, ''''))))'
        + N' AND (@AgentName = '''' OR L.Agent_Name = @AgentName)'
        + N' AND (@RegistrationNo = '''' OR M.Registration_No = @RegistrationNo)'
        + N' AND (@Process = '''' OR M.ProcessName = @Process)'
        + N' AND (@PaymentMode = '''' OR M.Payment_Mode = @PaymentMode)'
    SET @Sql = N'SELECT L.Start_Time, M.Phone_No, M.Registration_No, M.ProcessName, L.Agent_Name Agent_Id, M.Payment_Mode, L.CallStatus,'
        + N' L.Agent1_Status, L.Agent1_Remark, L.Check_Dep_Date, L.Bank_Voucher_Number, L.Bank_Clearance_Date, L.Bank_Status,'
        + N' L.Document_Handover_To, L.Document_Handover_Date, L.Document_Handedover_Company, L.[64VB], L.Policy_dispatch_Address,'
        + N' L.Policy_Dispatch_Pin_Code, L.Policy_Dispatch_Date, L.Courier_Company_FEName, L.Docket_No,'
        + N' (SELECT TOP 1 F.Mode FROM Fe_Payment_Dateils F WHERE F.master_id = L.Master_Id) flag, L.Log_Id, L.Master_Id Customer_Id,'
        + N' (SELECT TOP 1 C.SrNo FROM Campaign_' + @P + N'_Mapping C WHERE C.Customer_Id = L.Master_Id ORDER BY C.SrNo DESC) Srno'
        + @From + N' ORDER BY L.Log_Id OFFSET @Start ROWS FETCH NEXT CONVERT(int, @PageSize) ROWS ONLY; SELECT COUNT(*)' + @From
    EXEC sp_executesql @Sql, N'@Start int, @PageSize varchar(10), @FromDate varchar(30), @ToDate varchar(30), @AgentName varchar(50), @RegistrationNo varchar(50), @Process varchar(100), @PaymentMode varchar(50)',
        @Start, @PageSize, @FromDate, @ToDate, @AgentName, @RegistrationNo, @Process, @PaymentMode
END
GO

-- Qa/PlayRecording.aspx and QA/QualityMonitoringForm.aspx: the call (its agent, team leader), the calls counted for the
-- recording rule (1: this call; 2: the customer's calls by the agent(s); else all the customer's calls) and their recordings.
CREATE PROCEDURE dbo.QA_Monitringform
    @Type varchar(10),
    @Pid varchar(10),
    @Log_Id varchar(20),
    @Agent varchar(500)
AS
BEGIN
    DECLARE @Log nvarchar(100), @Where nvarchar(max), @Sql nvarchar(max)
    SET @Log = N'Process_' + CONVERT(varchar(10), CONVERT(int, @Pid))
    SET @Where = N' L.Log_Id = CONVERT(int, @Log_Id)'
    IF @Type <> '1'
        SET @Where = N' L.Master_Id = (SELECT TOP 1 Master_Id FROM ' + @Log + N'_Log WHERE Log_Id = CONVERT(int, @Log_Id))'
            + CASE WHEN @Type = '2' THEN N' AND CHARINDEX('','' + L.Agent_Name + '','', '','' + @Agent + '','') > 0' ELSE N'' END
    SET @Sql = N'SELECT L.Phone_No, L.Agent_Name, L.Start_Time, U.User_Name, A.Emp_Code FROM ' + @Log + N'_Log L LEFT JOIN Admin_Agent_Master A ON A.Agent_Name = L.Agent_Name LEFT JOIN User_Master U ON U.User_Id = A.Team_Leader_Id WHERE L.Log_Id = CONVERT(int, @Log_Id);'
        + N' SELECT COUNT(*) Total_Call, SUM(L.Duration) durn FROM ' + @Log + N'_Log L WHERE' + @Where + N';'
        + N' SELECT S.rec_file, S.crm_unique_id, S.PBX_IP FROM ' + @Log + N'_SubLog S JOIN ' + @Log + N'_Log L ON L.CRM_Unique_Id = S.crm_unique_id WHERE' + @Where
    EXEC sp_executesql @Sql, N'@Log_Id varchar(20), @Agent varchar(500)', @Log_Id, @Agent
END
GO

-- TMS ticket queues, priorities and statuses (the ticket screens read them; AfterSaveURlSymeria.aspx opens a
-- ticket in the named queue with the first priority and status by Order_No) and the ticket's log.
CREATE TABLE dbo.TMS_Queue_Master (
    [Queue_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Queue_Name] [varchar](100) NULL,
    [isActive] [bit] NULL DEFAULT 1
)
GO
CREATE TABLE dbo.TMS_Priority_Master (
    [Priority_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Priority_Name] [varchar](50) NULL,
    [Order_No] [int] NULL,
    [isActive] [bit] NULL DEFAULT 1
)
GO
CREATE TABLE dbo.TMS_Status_Master (
    [Status_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Status_Name] [varchar](50) NULL,
    [Status_Type] [varchar](30) NULL,
    [Order_No] [int] NULL,
    [isActive] [bit] NULL DEFAULT 1
)
GO
CREATE TABLE dbo.TMS_Ticket_Log (
    [Log_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Log_Date] [datetime] NULL,
    [Ticket_Id] [int] NULL,
    [Login_Id] [int] NULL,
    [Log_Action] [varchar](100) NULL,
    [Action_Detail] [varchar](max) NULL
)
GO
-- Clients and the inputs each is mapped to by default (133_part's case mapping reads them; 181_part's ClientDefault writes them).
CREATE TABLE TACT_Client_Master (Client_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Client_Name varchar(100) NULL, time_stamp timestamp NULL)
GO
CREATE TABLE TACT_Client_Details (Client_Id int NULL, Input_Id int NULL)
GO
-- The ticket trail (FunciotnClass.TicketActionLog), projects' mail ids, sub-dispositions' mail templates and the
-- ticket module's mail accounts, as 140_part's after-save hook reads and writes them.
CREATE TABLE Project_Master (Project_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Project_Name varchar(100) NULL, Email_Id varchar(100) NULL)
GO
CREATE TABLE Sub_Disposition_Master (Sub_Disposition varchar(100) NULL, Email_Template int NULL)
GO
CREATE TABLE TMS_Email_Accounts (Account_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Display_Name varchar(100) NULL, Email_Id varchar(100) NULL)
GO
-- Enquiries that agents capture on Escort/ATLEnquiryCapturingForm.aspx (136_part).
CREATE TABLE ATL_EnquiryCapturing_Form (SNO int IDENTITY(1,1) NOT NULL PRIMARY KEY, Cust_Name varchar(100) NULL, Cust_No varchar(20) NULL, Refree_Name varchar(100) NULL, Refree_No varchar(20) NULL,
    State varchar(100) NULL, District varchar(100) NULL, Tehshil varchar(100) NULL, Village_ID varchar(20) NULL, Village varchar(100) NULL, Model_Interested varchar(100) NULL, Model_Interested_ID varchar(100) NULL,
    Enquiry_CapturedBy varchar(50) NULL, Insert_Date datetime NULL, p_ID varchar(10) NULL, Master_ID varchar(20) NULL)
GO
-- Upload requests queued on Evladex/sbicollection.aspx (139_part); the uploader sets File_Status and Message when done.
CREATE TABLE FENSANORAutoUploadTableLog (UID int IDENTITY(1,1) NOT NULL PRIMARY KEY, USERID int NULL, Log_Date datetime NULL, File_Status bit NULL, Message varchar(500) NULL)
GO

-- Ticket conversations (TMS) and their look-ups, read by TMS/UserViewTicket.aspx; FunciotnClass.AddTicketConversation writes them.
CREATE TABLE dbo.TMS_Conversation_Master (
    [Conversation_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Conversation_Date] [datetime] NULL,
    [Conversation_Type] [varchar](20) NULL,
    [Ticket_Id] [int] NULL,
    [Phone_No] [varchar](20) NULL,
    [Email_Uid] [varchar](100) NULL,
    [Account_Id] [int] NULL,
    [From] [varchar](320) NULL,
    [To] [varchar](max) NULL,
    [Cc] [varchar](max) NULL,
    [Bcc] [varchar](max) NULL,
    [Subject] [nvarchar](500) NULL,
    [Conversation] [nvarchar](max) NULL,
    [Email_RawContent] [nvarchar](max) NULL,
    [Status_Id] [int] NULL,
    [Priority_Id] [int] NULL,
    [Queue_Id] [int] NULL,
    [Login_Id] [int] NULL,
    [Email_Status] [varchar](20) NULL,
    [SMS_Status] [varchar](20) NULL,
    [No_Of_Try] [int] NULL,
    [Max_Try] [int] NULL
)
GO
CREATE TABLE dbo.TMS_Conversation_Attachements ([Attachement_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Conversation_Id] [int] NULL, [Attachement_FilePath] [varchar](500) NULL)
GO

-- Requests and replies of the lead APIs (Evladex/Evladex_FaceBookReverseAPI.aspx), in the column order their INSERT ... VALUES gives.
CREATE TABLE dbo.API_LOG ([URL] [varchar](500) NULL, [Request] [nvarchar](max) NULL, [Log_Date] [datetime] NULL, [Response] [nvarchar](max) NULL, [IPAddress] [varchar](50) NULL, [HitFrom] [varchar](50) NULL)
GO
-- Leads from the social-media lead form that Evladex/Evladex_FaceBookReverseAPI.aspx verifies.
CREATE TABLE dbo.Tbl_MaxOTPFacebook ([Leadgen_id] [varchar](50) NULL, [Income] [int] NULL, [Phone_number] [varchar](20) NULL, [Full_name] [varchar](100) NULL, [dob] [datetime] NULL)
GO
-- Hands Radiate/AuthIdApi.aspx a new authentication id (written from its name and its one caller).
CREATE PROCEDURE dbo.Sp_GetAuthId
AS
BEGIN
    SELECT CONVERT(varchar(36), NEWID())
END
GO
-- brisalioaftersave: each trade update sent to the broker's API and its answer.
CREATE TABLE dbo.Brisalio_log (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [logdate] [datetime] NULL,
    [Request] [varchar](max) NULL,
    [response] [varchar](max) NULL
)
GO

-- Which e-mail template goes to whom (customer, dealer) for each disposition and sub-disposition (the Lanromex
-- e-mail template configuration; read by the Lanromex after-save mail hook).
CREATE TABLE dbo.Lanromex_Email_Template_Master (
    [Master_Table_Disposition] [varchar](100) NULL,
    [Master_Table_Sub_Disposition] [varchar](200) NULL,
    [Email_To_Type] [varchar](50) NULL,
    [EMail_Template_Id] [int] NULL
)
GO

-- Which SMS template goes to whom for each disposition and sub-disposition (AdminSmsTemplateConfig; read by the
-- Lanromex after-save mail hook).
CREATE TABLE dbo.SyroTro_Template_Master (
    [Master_Table_Disposition] [varchar](100) NULL,
    [Master_Table_Sub_Disposition] [varchar](200) NULL,
    [SMS_To_Type] [varchar](50) NULL,
    [SMS_Template_Id] [int] NULL
)
GO
-- Evladex/knowlaritydialer: each click-to-call request sent to the dialer's API and its answer.
CREATE TABLE dbo.KnowlarityDialer_log (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [logdate] [datetime] NULL,
    [Request] [varchar](max) NULL,
    [response] [varchar](max) NULL
)
GO
-- fenterix: each call log posted to the CRM's webhook and its answer.
CREATE TABLE dbo.INSTA_LOG (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Log_Id] [int] NULL,
    [Log_Date] [datetime] NULL,
    [Request] [varchar](max) NULL,
    [Response] [varchar](max) NULL
)
GO
-- Evladex/sbicpppolicycreation: each policy request sent to the insurer's gateway and its answer.
CREATE TABLE dbo.zenbeza_FENSANOR_ZENBEZA_API_LOG (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Log_Date] [datetime] NULL,
    [Log_Id] [int] NULL,
    [API_Response] [varchar](max) NULL,
    [api_request] [varchar](max) NULL
)
GO
-- Evladex/sbicpppolicycreation: the customer's P-block consent flag per campaign.
CREATE TABLE dbo.PBlockConsent (
    [CID] [int] NULL,
    [PBlockConsent] [varchar](10) NULL
)
GO
-- Magic_Bricks/melvariosSearchPage.aspx: its settings (kept by melvariosSettings) and the brokers and projects offered to each customer.
CREATE TABLE dbo.Canon_MelvaRio_Settings ([Broker_Records] [int] NULL, [Broker_Table_Name] [varchar](100) NULL, [Developer_Records] [int] NULL, [Developer_Table_Name] [varchar](100) NULL, [Leads_Per_Day] [varchar](10) NULL, [Process_Table_Name] [varchar](100) NULL, [Locality_Table_Name] [varchar](100) NULL, [Montly_Target_Per] [varchar](10) NULL, [Max_Developer_Records] [varchar](10) NULL DEFAULT ('4'), [Budget_Per] [varchar](10) NULL DEFAULT ('10'))
GO
CREATE TABLE dbo.Broker_Request ([Request_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Customer_Id] [int] NULL, [Broker_Id] [int] NULL, [Request_Date] [datetime] NULL DEFAULT (GETDATE()))
GO
CREATE TABLE dbo.Developer_Request ([Request_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Customer_Id] [int] NULL, [Developer_Id] [int] NULL, [Project_Id] [int] NULL, [Not_Intrested] [bit] NULL DEFAULT (0), [SiteVisit_Request] [bit] NULL DEFAULT (0), [Remarks] [varchar](500) NULL, [Request_Date] [datetime] NULL DEFAULT (GETDATE()))
GO
-- LANROMEX/mgageserviceresponse.aspx: the SMS gateway's delivery reports.
CREATE TABLE dbo.Mgage_response ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Phone_No] [varchar](20) NULL, [Response] [varchar](100) NULL, [SubmitDate] [varchar](50) NULL, [date] [datetime] NULL)
GO
-- Evladex/ZENBEZA/cppivrvalidation.aspx: the OTPs sent for the IVR confirmation of a plan (API_Status set by ZENBEZA_CPPOTPVarification).
CREATE TABLE dbo.ZENBEZA_IVR_OTP_Confirmation ([ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [LOG_Date] [datetime] NULL, [CRMUID] [varchar](50) NULL, [MasterId] [int] NULL, [OTP] [varchar](10) NULL, [PlanType] [varchar](50) NULL, [PlanValue] [varchar](50) NULL, [ProductName] [varchar](100) NULL, [EMI_Tenure] [varchar](50) NULL, [Amount] [varchar](50) NULL, [ExtNo] [varchar](20) NULL, [PhoneNo] [varchar](20) NULL, [IVRLanguage] [varchar](50) NULL, [AgentName] [varchar](50) NULL, [API_Status] [varchar](50) NULL, [Update_Time] [datetime] NULL)
GO
-- 192_part (Evladex/dordevoapi.aspx): the lead API's request log, the decrypted leads and the per-lead errors.
CREATE TABLE dbo.DORDEVO_API_LOG (
    [Log_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [API_name] [varchar](50) NULL,
    [LogDate] [datetime] NULL,
    [jsonData] [varchar](max) NULL
)
GO
CREATE TABLE dbo.dordevo_api_data (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [logdate] [datetime] NULL,
    [name] [varchar](200) NULL,
    [city] [varchar](100) NULL,
    [emailid] [varchar](100) NULL,
    [mobileno] [varchar](20) NULL,
    [campaignid] [varchar](50) NULL,
    [leadid] [varchar](50) NULL,
    [remark] [varchar](max) NULL,
    [filler1] [varchar](max) NULL
)
GO
CREATE TABLE dbo.DORDEVO_API_ERROR_LOG (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LogDate] [datetime] NULL,
    [LeadId] [varchar](50) NULL,
    [Error] [varchar](max) NULL
)
GO
-- 195_part (Evladex/reverseapiotpsale.aspx): requests that failed, with the error.
CREATE TABLE dbo.OTP_Reverse_API_Log (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LogDate] [datetime] NULL,
    [Request] [varchar](max) NULL,
    [error] [varchar](max) NULL
)
GO
-- 200_part (TMS/TMSLogin.aspx) reads the queues a TMS user may view; TMSLoginMaster (569_part) fills it.
CREATE TABLE dbo.TMS_Agent_Queue_Master (
    [Agent_Id] [int] NOT NULL,
    [Queue_Id] [int] NOT NULL,
    [Queue_View] [bit] NULL,
    [Queue_Add] [bit] NULL,
    [Queue_Edit] [bit] NULL,
    [Queue_Move] [bit] NULL
)
GO
-- omniaftersave.aspx: each omni-channel after-save call as the query string gave it.
CREATE TABLE dbo.OmniLog_AfterSave ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [CallFrom] [varchar](50) NULL, [PhoneNo] [varchar](20) NULL, [EmailId] [varchar](100) NULL, [PID] [varchar](10) NULL, [LogId] [varchar](20) NULL, [Disposition] [varchar](100) NULL, [ClientName] [varchar](100) NULL, [CID] [varchar](50) NULL, [Remarks] [varchar](500) NULL)
GO
-- Evladex/ValtaNoCreateLead.aspx: each IVR response with the lead request sent and the answer.
CREATE TABLE dbo.ValtaNo_log ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [PhoneNo] [varchar](20) NULL, [IVRResponse] [varchar](10) NULL, [Request] [varchar](max) NULL, [Response] [varchar](max) NULL)
GO
-- PelrotorKisan/iffcokisanaftersave.aspx: the co-operative banks and their branches, with the portal's codes.
CREATE TABLE dbo.PELROTORKisan_Bank_Details ([BankCode] [varchar](20) NULL, [BankName] [varchar](200) NULL)
GO
CREATE TABLE dbo.PELROTORKisan_Bank_Branch_Details ([BranchCode] [int] NULL, [BranchName] [varchar](200) NULL, [BankCode] [varchar](20) NULL)
GO
-- The ACD (queue) performance totals of the calls in CDR that meet @SqlCondition (" AND ..." on CDR's columns and
-- Campaign_Id, the campaign whose ACD code the call came in on); times in seconds. Written from its callers
-- (Admin/CampaignDashBoard.aspx, the CDR reports).
CREATE PROCEDURE dbo.getACDReport
    @SqlCondition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT SUM(CASE WHEN out_in = ''In'' AND Acd_Time IS NOT NULL THEN 1 ELSE 0 END) Call_Offred,'
        + N' SUM(CASE WHEN out_in = ''Out'' THEN 1 ELSE 0 END) Outgoing,'
        + N' SUM(CASE WHEN Acd_Time IS NOT NULL AND agent_time IS NOT NULL THEN 1 ELSE 0 END) Call_Ansd,'
        + N' SUM(CASE WHEN Acd_Time IS NOT NULL AND agent_time IS NULL THEN 1 ELSE 0 END) Call_Abnd,'
        + N' ISNULL(SUM(DATEDIFF(ss, Acd_Time, agent_time)), 0) Ring_Time,'
        + N' ISNULL(AVG(DATEDIFF(ss, Start_Time, Acd_Time)), 0) Wait_Before_Ring,'
        + N' ISNULL(AVG(DATEDIFF(ss, Acd_Time, agent_time)), 0) Wait_Before_Ans,'
        + N' ISNULL(AVG(CASE WHEN agent_time IS NOT NULL THEN DATEDIFF(ss, agent_time, End_Time) END), 0) Avg_Talk_Time,'
        + N' COUNT(DISTINCT Agent_Name) Avg_No_Of_Agent'
        + N' FROM (SELECT CDR.*, Campaign_Master.Campaign_Id FROM CDR LEFT JOIN Campaign_Master ON CDR.Acd_Code = Campaign_Master.Acd_Code) CDR'
        + N' WHERE out_in <> ''ACD'' ' + @SqlCondition
        + N' HAVING COUNT(*) > 0'
    EXEC sp_executesql @Sql
END
GO
-- Chat/Chat.aspx: the messages of each chat request, the customer's and the agent's; rFlag = 1 once shown.
CREATE TABLE dbo.Chat_Room ([SrNo] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Request_Id] [int] NULL, [Request_Name] [varchar](100) NULL, [Agent_Name] [varchar](50) NULL,
    [Message] [nvarchar](max) NULL, [Message_Time] [datetime] NULL, [Message_Mode] [varchar](20) NULL, [rFlag] [bit] NOT NULL DEFAULT 0)
GO
-- FENSANORDetails.aspx: the one row of SFTP and mail settings that the page shows and updates.
CREATE TABLE dbo.FENSANOR_DETAILS ([SFTPhost] [varchar](100) NULL, [SFTPport] [int] NULL, [SFTPuserName] [varchar](100) NULL, [SFTPPassword] [varchar](100) NULL,
    [SFTPdestinationpath] [varchar](300) NULL, [ExcelPwd] [varchar](100) NULL, [CloseEmail] [varchar](300) NULL, [FromEmail] [varchar](100) NULL, [SMTP_server] [varchar](100) NULL,
    [EmailUserName] [varchar](100) NULL, [EmailPassword] [varchar](100) NULL, [SMTP_Port] [int] NULL, [Success_Mail] [varchar](300) NULL, [SMTP_isSSL] [bit] NULL)
GO
INSERT INTO dbo.FENSANOR_DETAILS (SFTPport, SMTP_Port, SMTP_isSSL) VALUES (22, 25, 0)
GO
-- Radiate/InsertRecord.aspx: the answer given for each posted lead.
CREATE TABLE dbo.JALRABEX_LOG ([Log_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Log_Date] [datetime] NULL, [LEAP_AUTH_ID] [varchar](100) NULL, [Response] [varchar](max) NULL, [Response_For] [varchar](50) NULL)
GO
-- Radiate/InsertRecord.aspx weighs two databases by this: the leads of process 1 not dialed yet (written from its name and caller).
CREATE PROCEDURE dbo.SP_GarmemexLeadInsertDataPendencychek
AS
BEGIN
    IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Campaign_1_Mapping')
        EXEC sp_executesql N'SELECT COUNT(*) FROM Campaign_1_Mapping WHERE ISNULL(Dialed, 0) = 0'
    ELSE
        SELECT 0
END
GO
-- Admin/Dashboard.aspx: dashboards over a process's data, their fields and the users they pop up for.
CREATE TABLE dbo.Dashboard_Master ([Dashboard_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Dashboard_Name] [varchar](100) NULL, [Process_Id] [int] NULL,
    [Refresh_Interval] [int] NULL, [IsEditable] [bit] NULL, [Only_Last_Call_Log] [bit] NULL, [Show_In_New_Window] [bit] NULL, [Auto_Popup] [bit] NULL, [Dashboard_Query] [varchar](max) NULL)
GO
CREATE TABLE dbo.Dashboard_Details ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Dashboard_Id] [int] NULL, [Field_Name] [varchar](100) NULL, [Field_Formula] [varchar](max) NULL,
    [Field_Type] [varchar](50) NULL, [Function_Name] [varchar](50) NULL, [Display_Name] [varchar](100) NULL, [Order_By] [bit] NULL, [Criteria] [varchar](500) NULL, [Visible_Field] [bit] NULL, [Order_No] [int] NULL)
GO
CREATE TABLE dbo.Dashboard_User ([Dashboard_Id] [int] NULL, [User_Id] [int] NULL)
GO
-- The signed-in agents of campaigns @CampaignId (comma list) with their state, the time in it, and
-- whether the campaign's threshold for that state (seconds) is passed; grouped by process, then
-- @OrderBy. Dynamic SQL, since the columns it reads are added by the update pages.
CREATE PROCEDURE dbo.sp_GetAgentStatusCampaignWise
    @CampaignId varchar(max),
    @UserId varchar(20),
    @OrderBy varchar(200) = '',
    @IpExt varchar(20) = ''
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT P.Process_Name, E.Extention_No ExtNo, E.Agent_Name AgentName, E.State, E.CRM_State,'
        + N' CONVERT(char(8), DATEADD(ss, DATEDIFF(ss, E.State_Time, GETDATE()), ''00:00:00''), 108) State_Time, C.Campaign_Name, E.Called_No Phone_No,'
        + N' CASE WHEN ISNULL(E.Manual_On, 0) = 1 THEN ''ON'' ELSE ''Off'' END Manual_On, CASE WHEN ISNULL(E.Pause_Ext, 0) = 1 THEN ''U'' ELSE ''P'' END Pause,'
        + N' CASE WHEN ISNULL(E.State, '''') = '''' THEN ''Red'' ELSE ''Green'' END xlite, CASE WHEN ISNULL(E.DND, 0) = 1 THEN ''Red'' ELSE ''Green'' END DND,'
        + N' CASE WHEN E.CRM_State = ''Break'' AND C.Break_Threshold_Time > 0 AND DATEDIFF(ss, E.State_Time, GETDATE()) > C.Break_Threshold_Time THEN ''true'' ELSE ''false'' END Break_Threshold_Reached,'
        + N' CASE WHEN E.State = ''Idle'' AND C.Idle_Threshold_Time > 0 AND DATEDIFF(ss, E.State_Time, GETDATE()) > C.Idle_Threshold_Time THEN ''true'' ELSE ''false'' END Idle_Threshold_Reached,'
        + N' CASE WHEN E.State = ''Incoming'' AND C.Incoming_Threshold_Time > 0 AND DATEDIFF(ss, E.State_Time, GETDATE()) > C.Incoming_Threshold_Time THEN ''true'' ELSE ''false'' END Incoming_Threshold_Reached,'
        + N' CASE WHEN E.State = ''Outgoing'' AND C.Outgoing_Threshold_Time > 0 AND DATEDIFF(ss, E.State_Time, GETDATE()) > C.Outgoing_Threshold_Time THEN ''true'' ELSE ''false'' END Outgoing_Threshold_Reached,'
        + N' CASE WHEN E.CRM_State = ''Wrapup'' AND C.Wrapup_Threshold_Time > 0 AND DATEDIFF(ss, E.State_Time, GETDATE()) > C.Wrapup_Threshold_Time THEN ''true'' ELSE ''false'' END Wrapup_Threshold_Reached'
        + N' FROM Admin_Extention_Master E JOIN Campaign_Master C ON C.Campaign_Id = E.Campaign_Id LEFT JOIN Process P ON P.Pid = C.Process_Id'
        + N' WHERE E.Agent_Name IS NOT NULL AND E.Agent_Name <> '''' AND '','' + @CampaignId + '','' LIKE ''%,'' + CONVERT(varchar(10), E.Campaign_Id) + '',%'''
        + N' ORDER BY P.Process_Name' + CASE WHEN @OrderBy IS NULL OR @OrderBy = '' THEN N', E.Extention_No' ELSE N', ' + @OrderBy END
    EXEC sp_executesql @Sql, N'@CampaignId varchar(max)', @CampaignId
END
GO

-- 263_part lorrarioaftersave: one row per call of the after-save hook (request and answer).
CREATE TABLE dbo.AfterSave_API_LOG (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Log_Id] [int] NULL,
    [LogDate] [datetime] NULL,
    [req_Data] [nvarchar](max) NULL,
    [Res_Data] [nvarchar](max) NULL
);
GO

-- 268_part AfterSaveAPI: one row per call of the after-save hook (answer and JSON sent).
CREATE TABLE dbo.After_Save_API_log (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Date] [datetime] NULL,
    [Response] [nvarchar](max) NULL,
    [Json_Data] [nvarchar](max) NULL
);
GO
-- npfloeadpushapi: each lead pushed to the admissions portal and its answer.
CREATE TABLE dbo.NoPaperForm_log (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [logdate] [datetime] NULL,
    [Request] [varchar](max) NULL,
    [response] [varchar](max) NULL
)
GO
-- SoldaTo/soldatoaftersave: each disposition pushed to the customer's web service and its answer.
CREATE TABLE dbo.SoldaTo_Api_Log (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Log_Date] [datetime] NULL,
    [Request] [varchar](1000) NULL,
    [Response] [varchar](500) NULL,
    [AgentName] [varchar](100) NULL
)
GO
-- AppStateLog: the application-state leads offered to agents; flag=1 once called.
CREATE TABLE dbo.AppStateLog (
    [master_id] [int] NULL,
    [flag] [int] NULL
)
GO
-- 311_part (JalraBex/Brirorex/imaftersave.aspx) logs each partner reply here; no code creates it.
CREATE TABLE dbo.Radiate_After_Save_log (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Date] [datetime] NULL,
    [Response] [nvarchar](max) NULL,
    [Json_Data] [nvarchar](max) NULL
)
GO
-- Evladex/ZENBEZA/encashonapp.aspx: the encash-on-app details that the agent saves before transferring the call to the IVR.
CREATE TABLE dbo.EncashOnApp ([Auto_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [LogDate] [datetime] NULL, [Master_Id] [int] NULL, [ExtNo] [varchar](20) NULL, [CrmUID] [varchar](50) NULL, [AgentName] [varchar](50) NULL, [principle_Amount_Booked1] [varchar](50) NULL, [Tenure1] [varchar](50) NULL, [Booking_Date1] [datetime] NULL, [IFSC_Code] [varchar](20) NULL, [Bank_Name] [varchar](100) NULL, [state1] [varchar](100) NULL, [city1] [varchar](100) NULL, [Location] [varchar](100) NULL, [Branch1] [varchar](100) NULL, [address1] [varchar](200) NULL, [address2] [varchar](200) NULL, [pin1] [varchar](10) NULL, [Beneficiary_Name] [varchar](100) NULL)
GO

-- Call log of one process with its recording file (Crm_unique_Id) and its day folder (yyyyMMdd), for the
-- recording search: process, campaign ('' = all), from and to day (MM/dd/yyyy), unique id ('' = all).
CREATE PROCEDURE dbo.get_calllogwithrec
    @ProcessId varchar(10),
    @CampaignId varchar(10),
    @FromDate varchar(30),
    @ToDate varchar(30),
    @UniqueId varchar(30)
AS
BEGIN
    DECLARE @Log varchar(60), @Sql nvarchar(max)
    SET @Log = 'Process_' + CONVERT(varchar(10), CONVERT(int, @ProcessId)) + '_Log'
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @Log)
        RETURN
    SET @Sql = N'SELECT Log_Id, Phone_No, Agent_Name, Start_Time, CallStatus, Unique_Id, Crm_unique_Id rec_file, CONVERT(varchar(8), Start_Time, 112) Wave_Folder FROM ' + @Log
        + N' WHERE Start_Time >= CONVERT(datetime, @FromDate) AND Start_Time < DATEADD(day, 1, CONVERT(datetime, @ToDate))'
        + N' AND (@CampaignId = '''' OR CONVERT(varchar(10), Campaign_Id) = @CampaignId) AND (@UniqueId = '''' OR Unique_Id = @UniqueId) ORDER BY Start_Time'
    EXEC sp_executesql @Sql, N'@CampaignId varchar(10), @FromDate varchar(30), @ToDate varchar(30), @UniqueId varchar(30)', @CampaignId, @FromDate, @ToDate, @UniqueId
END
GO

-- 327_part TalriTo_LeadHistory: one row per call to the lead partner's API (request, answer, masked token).
CREATE TABLE dbo.TalriTo_Log (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Phone_No] [varchar](50) NULL,
    [LogDate] [datetime] NULL,
    [Request] [nvarchar](max) NULL,
    [Response] [nvarchar](max) NULL,
    [RequestFor] [nvarchar](200) NULL,
    [TOKEN] [nvarchar](max) NULL
);
GO
-- 336_part (Evladex/dordevoapijson.aspx): the policies posted as plain JSON.
CREATE TABLE dbo.dordevo_json_api_data ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [logdate] [datetime] NULL, [Policy_Number] [varchar](100) NULL, [Insured_Name] [varchar](200) NULL, [Insured_Mobile_Number] [varchar](20) NULL, [Insured_Email_ID] [varchar](100) NULL, [Proposer_details] [varchar](max) NULL, [Base_SA] [varchar](50) NULL, [Base_Outstanding_PT] [varchar](50) NULL, [Base_PPT] [varchar](50) NULL, [Base_Premium] [varchar](50) NULL, [Base_Premium_Payment_Frequency] [varchar](50) NULL, [Name_of_the_Rider] [varchar](200) NULL, [Rider_SA] [varchar](50) NULL, [Rider_PT] [varchar](50) NULL, [Rider_PPT] [varchar](50) NULL, [Rider_Premium] [varchar](50) NULL, [PASA_Name_of_the_Rider] [varchar](200) NULL, [PASA_Rider_SA] [varchar](50) NULL, [PASA_Rider_PT] [varchar](50) NULL, [PASA_Rider_PPT] [varchar](50) NULL, [PASA_Rider_Premium] [varchar](50) NULL)
GO
-- 339_part (ellezatypemaster.aspx): card types per process, with annual fee and recording file name.
CREATE TABLE dbo.fensanor_card_type_master ([id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [pid] [int] NULL, [card_type] [varchar](100) NULL, [annual_fee] [varchar](50) NULL, [rec_name] [varchar](200) NULL, [time_stamp] [timestamp] NULL)
GO
-- 335_part (BravaLor.aspx): a customer's sales, looked up by phone number.
CREATE TABLE dbo.Customer_Sales_Data ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Phone_No] [varchar](20) NULL, [Sale_Date] [datetime] NULL, [Product] [varchar](200) NULL, [Amount] [varchar](50) NULL)
GO
CREATE PROCEDURE dbo.getCustomerSalesData @PhoneNo varchar(20)
AS
SELECT Sale_Date, Product, Amount FROM Customer_Sales_Data WHERE Phone_No = @PhoneNo ORDER BY Sale_Date
GO

-- Radiate/leadsquadradiate.aspx: each call log posted to the CRM, with what it answered.
CREATE TABLE Radiate_LeadSquadLog (Id int IDENTITY(1,1) PRIMARY KEY, LogId int, LogDate datetime, Request nvarchar(max), Response nvarchar(max))
GO

-- Admin/ProcessRuleMaster.aspx: the rules of a process (field value -> agent), in order.
CREATE TABLE Process_Rule_Master (Process_Id int, Order_No int, Field_Name varchar(70), Field_Value varchar(200), Agent_Name varchar(50))
GO

-- ACDMaster.aspx: the ACD codes with their trunk group, and the dialer's copy of them (ACD_Group, reached over ODBC).
CREATE TABLE ACD_Master (ACD_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, ACD_Code varchar(20) NULL, ACD_Name varchar(100) NULL, Group_Id int NULL, [time_stamp] [timestamp] NULL)
GO
CREATE TABLE ACD_Group (ACD_Code varchar(20) NULL, ACD_Name varchar(100) NULL, Trunk_G varchar(30) NULL)
GO

-- Admin/ACDGraph.aspx: the CDR states a user may pick for the ACD graph report (value = the report's field, display = its name).
CREATE TABLE CDR_State_Master (Value_Name varchar(100) NULL, Display_Name varchar(100) NOT NULL PRIMARY KEY)
GO
-- The fields that the ACD graph's procedures (GetAcdReportDateWise, getACDReportExtentionWise, getACDReportGroupWise) return.
INSERT INTO CDR_State_Master (Value_Name, Display_Name) VALUES ('Call_Offred', 'Call Offered(Count)'), ('Outgoing', 'Outgoing(Count)'),
    ('Call_Ansd', 'Call Ansd(Count)'), ('Call_Abnd', 'Call Abnd(Count)'), ('Ring_Time', 'Ring(Total Time)'), ('Wait_Before_Ring', 'Wait Before Ring(Avg Time)'),
    ('Wait_Before_Ans', 'Wait Before Ans(Avg Time)'), ('Avg_Talk_Time', 'Talk Time(Avg Time)'), ('Avg_No_Of_Agent', 'Agents(Count)')
GO

-- TeldaTor/DranotraViewOrder.aspx: a customer's telecalling orders and their items.
CREATE TABLE SC_ORDER_Master (Order_ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, Master_Id int NULL, Order_No varchar(50) NULL, Order_Date datetime NULL, Order_Type varchar(50) NULL, Order_Sr_No int NULL, Total_Amt decimal(18,2) NULL, IsCancel bit NULL, State varchar(100) NULL)
GO
CREATE TABLE SC_Order_Item (Order_Item_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Order_ID int NULL, Brand_Name varchar(100) NULL, Category_Name varchar(100) NULL, Subsegment varchar(100) NULL, Specification varchar(100) NULL, Size varchar(50) NULL, Item_Name varchar(100) NULL,
    MRP decimal(18,2) NULL, QOH decimal(18,2) NULL, QTY decimal(18,2) NULL, Scheme_Applicable varchar(200) NULL, Scheme_Applied varchar(200) NULL, Rate_After_Discount decimal(18,2) NULL, Item_Total_Amt decimal(18,2) NULL)
GO

-- TeldaTor/DranotraViewOrder.aspx: the scheme that applies to an item for a quantity and state, and the rate after it.
-- No scheme list came with the code: an item goes at its MRP, under no scheme.
CREATE PROCEDURE dbo.SP_SC_DranoTra @Material varchar(30), @Qty varchar(20), @State varchar(100)
AS
SELECT '' AS SchemeApplicable, '' AS SchemeApplied, MRP AS RateAfterDiscount FROM Process_239_Master WHERE Material = @Material
GO
-- The leads that Evladex/WELTETROSelveto.aspx takes as posted XML, one row per Unique_Id (a repeat post updates it).
CREATE TABLE dbo.DALTAZASelvetoLeadDumP (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Unique_Id] [bigint] NULL,
    [Name] [varchar](100) NULL,
    [Mobile_No] [varchar](20) NULL,
    [Email] [varchar](100) NULL,
    [City] [varchar](50) NULL,
    [PinCode] [varchar](10) NULL,
    [Created_Date] [datetime] NULL DEFAULT GETDATE()
)
GO

-- The hospitals that HospitalDetails.aspx looks up by state and city.
CREATE TABLE dbo.Hospital_Master (
    [Hospital_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [State_Name] [varchar](50) NULL,
    [City_Name] [varchar](50) NULL,
    [Hospital_Name] [varchar](200) NULL,
    [Hospital_Address] [varchar](500) NULL
)
GO

-- Which process field each field of the partner's lead API fills (SoldaTo/ApiFieldMappign.aspx), per process.
CREATE TABLE dbo.SoldaTo_API_Mapping (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PID] [int] NULL,
    [API_Field] [varchar](100) NULL,
    [Process_Field] [varchar](100) NULL
)
GO

-- A call of process @PID as evlalio/rblaftersave.aspx sends it to the partner: the call log row @LogId.
CREATE PROCEDURE dbo.usp_getcalllogdetail
    @LogId int,
    @PID int
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_' + CONVERT(varchar(10), @PID) + '_Log')
        RETURN
    SET @Sql = N'SELECT * FROM Process_' + CONVERT(varchar(10), @PID) + N'_Log WHERE Log_Id = @LogId'
    EXEC sp_executesql @Sql, N'@LogId int', @LogId
END
GO

-- What evlalio/rblaftersave.aspx sent to the partner for a call and what came back.
CREATE TABLE dbo.PRIDEREL_API_LOG (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LogID] [int] NULL,
    [PID] [int] NULL,
    [JsonReq] [nvarchar](max) NULL,
    [jsonResp] [nvarchar](max) NULL,
    [LogDate] [datetime] NULL
)
GO

-- What Evladex/Taltatra_DolphinApi.aspx sent to the insurer's proposal tracker and what came back.
CREATE TABLE dbo.Taltatra_dolphin_API_LOG (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [JsonReq] [nvarchar](max) NULL,
    [jsonResp] [nvarchar](max) NULL,
    [LogDate] [datetime] NULL,
    [proposalNumber] [varchar](50) NULL,
    [proposalStatusDesc] [varchar](200) NULL
)
GO

-- The insurer's proposal statuses (WorkFlowStatus) and whether a proposal in it may be called (Type 'Callable').
CREATE TABLE dbo.MAX_SOLBEVEL_Callable_Status (
    [Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [WorkFlowStatus] [varchar](200) NULL,
    [Type] [varchar](50) NULL
)
-- Each lead that an after-save hook hands to another system by URL, and how the call went.
CREATE TABLE dbo.InsertURL (
    [ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Url] [varchar](max) NULL,
    [CustMbNo] [varchar](20) NULL,
    [InwardStatus] [varchar](100) NULL,
    [Master_ID] [varchar](20) NULL,
    [Priority] [int] NULL,
    [Log_Date] [datetime] NULL,
    [URL_HIT_STATUS] [bit] NULL DEFAULT 0,
    [error_msg] [varchar](50) NULL
)
GO

-- zallaLix/Zallalix.aspx: each look-up of a caller in the employee API, with its answer.
CREATE TABLE dbo.ZallaLix_API_LOG ([Date] [datetime] NULL, [PhoneNo] [varchar](20) NULL, [Response] [varchar](max) NULL)
-- ZensaVik/DocumentationSec: the second set of documents kept per customer.
CREATE TABLE dbo.VW_DocumentationSec (
    [Unique_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Master_Id] [int] NULL,
    [Registration_ID] [int] NULL,
    [Register_Id] [int] NULL,
    [Document_Id] [int] NULL,
    [Individual_Id] [int] NULL,
    [Place] [varchar](100) NULL,
    [Date] [datetime] NULL,
    [Reg_Date] [datetime] NULL,
    [Name] [varchar](100) NULL,
    [Comment] [varchar](500) NULL,
    [Document_Available] [varchar](20) NULL,
    [Document_IN_Office] [varchar](20) NULL,
    [Attachment] [varchar](200) NULL,
    [Doc_Reached] [varchar](20) NULL,
    [Document_Submitted] [varchar](20) NULL,
    [Document_Att] [varchar](50) NULL,
    [P_Start] [datetime] NULL,
    [P_End] [datetime] NULL
)
GO

-- CustomReportDesigner.aspx keeps whether the query is hand-written in Custom_Query, which Updates only alters:
-- the table as Updates2012 creates it (CreateTable then leaves it) with that column.
CREATE TABLE dbo.Custom_Report_Master (
    [Report_Id] [int] IDENTITY(1,1) NOT NULL,
    [Report_Name] [varchar](60) NULL,
    [Report_Query] [varchar](max) NULL,
    [Allow_Export] [bit] NULL,
    [time_stamp] [timestamp] NOT NULL,
    [Custom_Query] [nvarchar](max) NULL
)
GO

-- Admin/BranchAlbezoMaster.aspx keeps each branch's Albezo id, which no update page adds: the table as Updates2010
-- creates it (CreateTable then leaves it) with that column.
CREATE TABLE dbo.Branch_Master (
    [Branch_Id] [int] IDENTITY(1,1),
    [Branch_Name] [varchar](30),
    [Contact_Person] [varchar](30),
    [Branch_Address] [varchar](200),
    [Branch_PhoneNo] [varchar](30),
    [Branch_EmailId] [varchar](200),
    [Branch_Remarks] [varchar](max),
    [time_stamp] [timestamp],
    [Albezo_Id] [varchar](50) NULL
)
GO

-- Twitter/Twitter.aspx (written from its callers): GetTweets gives the Twitter account of a process and campaign
-- (Omni_Setup, with its profile), then that account's tweets that answer none (newest first); GetTweetsChild the
-- tweets answering one tweet. Dynamic SQL, since the update pages create the Twitter tables.
CREATE PROCEDURE dbo.GetTweets
    @Pid varchar(10),
    @Cid varchar(10)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT O.Twitter_Id, T.twiter_name, T.screen_name, T.profile_image_url FROM Omni_Setup O LEFT JOIN Twitter_Profile_Data T ON T.Twitter_Id = O.Twitter_Id'
        + N' WHERE CONVERT(varchar(10), O.PID) = @Pid AND CONVERT(varchar(10), O.CID) = @Cid;'
        + N' SELECT W.tweet_Id, W.Create_Time, W.Created_By, W.tweet_text, W.favorite_count, W.retweet_count, W.Tweet_Category FROM Twitter_Tweets W'
        + N' JOIN Omni_Setup O ON O.Twitter_Id = W.For_User_Id WHERE CONVERT(varchar(10), O.PID) = @Pid AND CONVERT(varchar(10), O.CID) = @Cid'
        + N' AND ISNULL(W.main_Tweet_id, '''') = '''' ORDER BY W.Create_Time DESC'
    EXEC sp_executesql @Sql, N'@Pid varchar(10), @Cid varchar(10)', @Pid, @Cid
END
GO
CREATE PROCEDURE dbo.GetTweetsChild
    @Twitt_Id varchar(30)
AS
BEGIN
    EXEC sp_executesql N'SELECT tweet_Id, Create_Time, Created_By, tweet_text, favorite_count, retweet_count, Tweet_Category FROM Twitter_Tweets WHERE main_Tweet_id = @Twitt_Id ORDER BY Create_Time',
        N'@Twitt_Id varchar(30)', @Twitt_Id
END
GO
-- 467_part (Evladex/elleza.aspx): the tokens made for the card partner's link, per agent and customer.
CREATE TABLE FENSANOR_TOKEN_LOG (Id int IDENTITY(1,1) PRIMARY KEY, Agent_Name varchar(50), MasterID int, PID int, hs_token varchar(200), token_time datetime, CID int, SrNO int, EXtNo varchar(20), ProcessType varchar(10))
GO

-- ProcessDashBoard.aspx and ProcessRuleMaster.aspx (480_part, 466_part) read their rows' time_stamp (row_id) as the
-- schema-update pages' tables have it.
ALTER TABLE Dashboard_Master ADD Time_Stamp timestamp NULL
GO
ALTER TABLE Process_Rule_Master ADD Time_Stamp timestamp NULL
-- TortaTro/NextINCAfterSave.aspx: each call posted to the call-log service, with what it answered.
CREATE TABLE NextINC_API_LOG (Id int IDENTITY(1,1) PRIMARY KEY, Log_Date datetime, Log_Id varchar(50), Json_Data nvarchar(max), APIResponse nvarchar(max), PID varchar(20))
GO

-- Evladex/choicereverseapi.aspx: each call's analytics event URL, with what came back.
CREATE TABLE Choice_Reverse_API_LOG (Id int IDENTITY(1,1) PRIMARY KEY, MasterId int, LogDate datetime, Req nvarchar(max), Res nvarchar(max))
GO

-- SearchCouponDetails.aspx (and garrivia.aspx): each call to the voucher service, with what it answered.
CREATE TABLE GarriVia_API_Log (Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(20), PromotionId varchar(50), Master_ID varchar(20), APIResponse nvarchar(max), Log_Date datetime, Action_By varchar(50), Action varchar(100), Push_Data nvarchar(max))
GO

-- IRCTC/IRCTC.aspx: the Hindi and English message templates of each complaint sub-type.
CREATE TABLE SUBType_Master (Subtype_Id int IDENTITY(1,1) PRIMARY KEY, Subtype_Name nvarchar(200), Template_INHindi nvarchar(max), Template_INEnglish nvarchar(max))
-- TMSQueueMaster.aspx: a queue's parent, mail account, auto-replies, process, its mail accounts, escalation levels
-- and mail categories (Auto_Email_To and Process_Id come from Updates2012/2013); TMS mail/SMS templates (isSMSTemplate) the queue's auto-replies name.
ALTER TABLE dbo.TMS_Queue_Master ADD [Parent_Id] [int] NULL, [Default_Account_Id] [int] NULL, [Auto_Reply_Email] [int] NULL, [Auto_Reply_Account] [int] NULL, [Auto_Reply_SMS] [int] NULL, [Auto_Reply_SMSAPI] [int] NULL, [time_stamp] [timestamp] NULL
GO
CREATE TABLE TMS_Queue_EmailAccount (Queue_Id int NULL, Account_Id int NULL)
GO
CREATE TABLE TMS_Queue_Escalation_Matrix (Queue_Id int NULL, Escalation_Level int NULL, Escalation_Days int NULL, Escalation_Hrs int NULL, Escalation_Mins int NULL, Email_Ids varchar(500) NULL)
GO
CREATE TABLE TMS_Email_Category (Queue_Id int NULL, TMS_Category_Id int NULL, Email varchar(200) NULL)
GO
CREATE TABLE TMS_Template_Master (Template_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Template_Name varchar(100) NULL, isSMSTemplate bit NULL DEFAULT 0)
GO

-- Admin/viewdata.aspx: the customers of process @Pid that file @FileId brought into campaign @Cid, with their
-- dialling state; @rType NULL is all of them, Dialed those called, Pending those not yet called.
CREATE PROCEDURE dbo.GETALLFILEDATA
    @Pid int,
    @Cid int,
    @FileId int,
    @rType varchar(30) = NULL
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT M.*, C.Dialed, C.Disposition, C.No_Of_Attempts, C.Last_Call_Time FROM Process_' + CONVERT(varchar(10), @Pid) + N'_Master M JOIN Campaign_'
        + CONVERT(varchar(10), @Pid) + N'_Mapping C ON C.Customer_Id = M.Master_Id WHERE C.Campaign_Id = @Cid AND C.File_Id = @FileId'
        + N' AND (@rType IS NULL OR (@rType = ''Dialed'' AND C.Dialed = 1) OR (@rType = ''Pending'' AND ISNULL(C.Dialed, 0) = 0))'
    EXEC sp_executesql @Sql, N'@Cid int, @FileId int, @rType varchar(30)', @Cid, @FileId, @rType
END
GO

-- JalraBex/OldRecording.aspx: each agent's recordings from before (by file name).
CREATE TABLE JALRABEX_AGENT_OLD_RECORDING (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, AGENTNAME varchar(50) NULL, RecordingName varchar(300) NULL)
GO

-- SBIAPI.aspx: each IVR request (its URL, account number, pressed digit and phone number).
CREATE TABLE encash_ivr_log (Log_Date datetime NULL, Request_Url varchar(max) NULL, Response varchar(max) NULL, Acc_No varchar(50) NULL, Press_Digit varchar(10) NULL, Phone_No varchar(20) NULL)
-- 458_part (LMSAfterSave.aspx) logs each lender call-end reply here; no code creates it.
CREATE TABLE dbo.LMS_Save_log ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Date] [datetime] NULL, [Response] [nvarchar](max) NULL, [Json_Data] [nvarchar](max) NULL)
GO
-- 460_part (CKBirlaleadsquared.aspx) logs each LeadSquared request and reply here; no code creates it.
CREATE TABLE dbo.Ck_Cydatix_LeadSquadLog ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [MasterId] [int] NULL, [LogDate] [datetime] NULL, [Request] [nvarchar](max) NULL, [Response] [nvarchar](max) NULL)
GO
-- Evladex/dordevoVYMOapi.aspx: the leads that the lead app posts, one row a lead.
CREATE TABLE dbo.dordevo_VYMO_api_data ([ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [logdate] [datetime] NULL, [IPAD_Lead_ID] [varchar](500) NULL, [AgentName] [varchar](500) NULL, [AgentID] [varchar](500) NULL, [CallCenter_Allocation] [varchar](500) NULL, [INTERACTION_ID] [varchar](500) NULL, [Date_and_Time] [varchar](500) NULL, [SIS_ID] [varchar](500) NULL, [OPPORTUNITY_ID] [varchar](500) NULL, [COMPANY_NAME] [varchar](500) NULL, [Financial_Waiver] [varchar](500) NULL, [Resident_Indian] [varchar](500) NULL, [Rider1] [varchar](500) NULL, [Rider2] [varchar](500) NULL, [Rider3] [varchar](500) NULL, [Rider4] [varchar](500) NULL, [Rider5] [varchar](500) NULL, [Source_Inculcation] [varchar](500) NULL, [utm_term] [varchar](500) NULL, [utm_content] [varchar](500) NULL, [utm_adgroup] [varchar](500) NULL, [CAMCode] [varchar](500) NULL, [sub_campaign] [varchar](500) NULL, [MCID] [varchar](500) NULL, [GAID] [varchar](500) NULL, [Business_type_id] [varchar](500) NULL, [Channel] [varchar](500) NULL, [Flow] [varchar](500) NULL, [Lead_Type] [varchar](500) NULL, [Smoker_Flag] [varchar](500) NULL, [Date_of_Birth] [varchar](500) NULL, [Age] [varchar](500) NULL, [Gender] [varchar](500) NULL, [Income] [varchar](500) NULL, [Beaur_API_Flag] [varchar](500) NULL, [Annual_Income] [varchar](500) NULL, [NRI_Customer_Flag] [varchar](500) NULL, [PAN_Number] [varchar](500) NULL, [Preferred_Language] [varchar](500) NULL, [SELLANEX_Employee] [varchar](500) NULL, [CURNT_STATE] [varchar](500) NULL, [CURNT_CITY] [varchar](500) NULL, [CURNT_DISTRICT_LANDMARK] [varchar](500) NULL, [CURNT_ADDRESS3] [varchar](500) NULL, [CURNT_ADDRESS2] [varchar](500) NULL, [CURNT_ADDRESS] [varchar](500) NULL, [Country] [varchar](500) NULL, [Existing_Policy_holder] [varchar](500) NULL, [Married_Status] [varchar](500) NULL, [GC_PASA_FLAG] [varchar](500) NULL, [CURNT_ZIP_CODE] [varchar](500) NULL, [PLAN_CODE] [varchar](500) NULL, [PRODUCT_NAME] [varchar](500) NULL, [SUM_ASSURED] [varchar](500) NULL, [POLICY_TERM] [varchar](500) NULL, [PREMIUM_PAYMENT_TERM] [varchar](500) NULL, [PREMIUM_MODE] [varchar](500) NULL, [PREMIUM_BASE] [varchar](500) NULL, [Premium] [varchar](500) NULL, [utm_campaign] [varchar](500) NULL, [GST] [varchar](500) NULL, [utm_medium] [varchar](500) NULL, [utm_source] [varchar](500) NULL, [POLICY_NO] [varchar](500) NULL, [PAYMENT_ID] [varchar](500) NULL, [PAYMENT_TIMESTAMP] [varchar](500) NULL, [PAYMENT_STATUS] [varchar](500) NULL, [PAGE_NAME] [varchar](500) NULL, [EVENT_NAME] [varchar](500) NULL, [additional_field4] [varchar](500) NULL, [additional_field3] [varchar](500) NULL, [additional_field2] [varchar](500) NULL, [additional_field1] [varchar](500) NULL, [Remarks] [varchar](500) NULL, [cid] [varchar](500) NULL, [First_Name] [varchar](500) NULL, [OTP_Verified] [varchar](500) NULL, [Middle_Name] [varchar](500) NULL, [Last_Name] [varchar](500) NULL, [Mobile_Number] [varchar](500) NULL, [Email] [varchar](500) NULL, [Address_Location] [varchar](500) NULL)
GO
-- QA/QualityMonitoringForm.aspx: the rest of an audit's columns, and the audit's answers, one row a question.
ALTER TABLE dbo.QA_AgentDetails ADD [Customer_Name] [varchar](100) NULL, [Mobile] [varchar](20) NULL, [External_Performance] [int] NULL,
    [Internal_Performance] [int] NULL, [Fatal_Error_Call] [int] NULL, [call_summary] [varchar](max) NULL, [areas_of_strength] [varchar](max) NULL,
    [areas_of_development] [varchar](max) NULL, [RecordingUrl] [varchar](500) NULL, [ManagerName] [varchar](50) NULL, [LeadID] [varchar](50) NULL,
    [LeadStatusTime] [varchar](50) NULL, [Audit] [varchar](50) NULL, [Week] [varchar](20) NULL, [LeadSource] [varchar](50) NULL,
    [EvaluationMode] [varchar](50) NULL, [Call_Class] [varchar](50) NULL, [Verifier_Code] [varchar](50) NULL, [No_Of_Call_Recordings] [varchar](10) NULL,
    [ACPT] [varchar](50) NULL, [ShowInTLDashboard] [bit] NULL, [Recoeding_path] [varchar](500) NULL, [WrongDisposition] [varchar](10) NULL, [time_stamp] [timestamp] NULL
GO
CREATE TABLE dbo.QA_MonitoringFormDetails ([Q_id] [int] NULL, [P_id] [int] NULL, [Parameter_Name] [varchar](100) NULL, [Status] [varchar](50) NULL,
    [Question] [varchar](max) NULL, [Weightage] [varchar](20) NULL, [Applicable_Weightage] [varchar](20) NULL, [Agents_Grade] [varchar](20) NULL,
    [rating] [varchar](10) NULL, [QA_comment] [varchar](max) NULL, [Order_No] [int] NULL, [WrongDisposition] [varchar](10) NULL)
GO
-- QA/QualityMonitoringForm.aspx: the audited call's log row (process @Pid), shown as its fields' names and values.
CREATE PROCEDURE dbo.QA_MonitoringDetail
    @Pid varchar(10),
    @Log_id varchar(20)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT * FROM Process_' + CONVERT(varchar(10), CONVERT(int, @Pid)) + N'_Log WHERE Log_Id = CONVERT(int, @Log_id)'
    EXEC sp_executesql @Sql, N'@Log_id varchar(20)', @Log_id
GO

-- IxneBex/PremiumCalculator.aspx: the insurance products' premium by sum insured, family size and age group.
CREATE TABLE Star_Product_Master (Product_Name varchar(100) NULL, Sum_Insured varchar(50) NULL, Family_Size varchar(50) NULL, Age_Group varchar(50) NULL, Premium varchar(50) NULL)
GO

-- QA/QA_Agent_Master.aspx: the agents whose calls each quality reviewer (a User_Master user id) reviews.
CREATE TABLE QA_Agent_Master (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Qa_Agent varchar(20) NULL, Agent_Name varchar(50) NULL)
GO

-- CallBackManagement.aspx: the agent's pending callbacks of process @Pid (undialed mapping rows with a callback
-- time), narrowed by the session's callback condition (raw SQL on Campaign_Mapping, as the sign-in builds it).
CREATE PROCEDURE dbo.sp_CallbackManagement @Pid int, @AgentName varchar(50), @Condition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT row_number() over (Order By Call_Again_Time) SrNo, SrNo SrNo1, Master_Id, Phone_No [PhoneNo], Campaign_Mapping.Agent_Id AgentName, Campaign_Master.Campaign_Name [CampaignName], Campaign_Mapping.Call_Again_PhoneNo [CallBackPhoneNo], Convert(Varchar, Call_Again_Time) [ScheduledCallBackTime], Call_Again_Type'
        + N' FROM Process_' + CONVERT(varchar(10), @Pid) + N'_Master JOIN Campaign_' + CONVERT(varchar(10), @Pid) + N'_Mapping Campaign_Mapping ON Process_' + CONVERT(varchar(10), @Pid) + N'_Master.Master_Id = Campaign_Mapping.Customer_Id'
        + N' JOIN Campaign_Master ON Campaign_Mapping.Campaign_Id = Campaign_Master.Campaign_Id WHERE Dialed = 0 AND Call_Again_Time IS NOT NULL ' + @Condition + N' ORDER BY Call_Again_Time'
    EXEC sp_executesql @Sql
END
GO

-- SQLServer.aspx (the external lead interface): each lead it was handed, and how it went.
CREATE TABLE dbo.Lanromex_API_LOG_Auto ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Status] [varchar](100) NULL, [Date] [datetime] NULL, [Reason] [varchar](500) NULL, [PhoneNo] [varchar](20) NULL, [Source] [varchar](100) NULL)
GO

-- Winshildwaapi.aspx: each WhatsApp message it asked the campaign service to send, with the answer.
CREATE TABLE dbo.WINWhatsAppAPI_LOG ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [LOG_DATE] [datetime] NULL, [Request] [varchar](max) NULL, [Response] [varchar](max) NULL)
GO

-- cp/TrunkMaster.aspx (516_part) keeps the dialer's own trunk list beside Trunk_Master (its "side table").
CREATE TABLE Trunk (Trunk_No varchar(30) NULL, Trunk_G varchar(30) NULL, CallerId varchar(16) NULL, Pri_No int NULL)
GO

-- ISMS/ISMS.aspx (517_part): the sales feedback web-link log, marked when its SMS is queued or already answered.
CREATE TABLE Sales_WebLink_Log (Log_Id int IDENTITY(1,1) PRIMARY KEY, MasterId int NULL, TriggerON datetime NULL, WebStatus varchar(50) NULL)
GO

-- Admin/AgentStatusProcessWise.aspx (525_part): the signed-in agents of campaigns @CampaignId grouped by process, as
-- sp_GetAgentStatusCampaignWise lists them.
CREATE PROCEDURE dbo.sp_GetAgentStatusProcessWise
    @CampaignId varchar(max),
    @UserId varchar(20),
    @OrderBy varchar(200) = '',
    @IpExt varchar(20) = ''
AS
BEGIN
    EXEC sp_GetAgentStatusCampaignWise @CampaignId, @UserId, @OrderBy, @IpExt
END
GO
-- 548_part Admin/LiveMonitoring: the agents of campaigns @CampaignId, as sp_GetAgentStatusCampaignWise gives them.
CREATE PROCEDURE dbo.sp_GetAgentStatusCampaignWise_1
    @CampaignId varchar(max),
    @UserId varchar(20),
    @OrderBy varchar(200) = '',
    @IpExt varchar(20) = ''
AS
BEGIN
    EXEC sp_GetAgentStatusCampaignWise @CampaignId, @UserId, @OrderBy, @IpExt
END
GO

-- 569_part (TMSLoginMaster.aspx): the sign-in's own columns and the ticket actions granted to each sign-in; no code creates them.
ALTER TABLE dbo.TMS_Login_Master ADD [Employee_Code] [varchar](30) NULL, [Email_Refresh_Interval] [int] NULL, [Email_on_Assignment] [bit] NULL, [Email_on_Update_Status] [bit] NULL, [Auto_Receive_Email] [varchar](100) NULL, [time_stamp] [timestamp] NULL
GO
CREATE TABLE dbo.TMS_Action_Rights ([Agent_Id] [int] NULL, [Action_Id] [int] NULL, [Action_View] [bit] NULL)
GO
-- ContactMaster.aspx (570_part) and the call-transfer/details pages: the call log of customer @Mid of process @Pid in
-- campaign @Cid, newest first; no code creates it.
CREATE PROCEDURE dbo.GetLogTrail
    @Pid int,
    @Cid int,
    @Mid int
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT L.* FROM Process_' + CONVERT(varchar(10), @Pid) + N'_Log L WHERE L.Master_Id = @Mid AND L.Campaign_Id = @Cid ORDER BY L.Log_Id DESC'
    EXEC sp_executesql @Sql, N'@Cid int, @Mid int', @Cid, @Mid
END
GO

-- 541_part (smsqueue.aspx): the SMS queued for sending.
CREATE TABLE ALVOTOR_SMS_OUTBOX (Id int IDENTITY(1,1) PRIMARY KEY, Mobile_No varchar(20), SMS nvarchar(max), SMS_STATUS varchar(20), SMS_Time datetime)
GO

-- 530_part (Admin/SubDispositionMaster.aspx): each sub-disposition's process and disposition and its row version
-- (Reset_AllPrimaryKey adds its key Sub_Disposition_Id).
ALTER TABLE Sub_Disposition_Master ADD Pid int NULL, Disposition varchar(100) NULL, time_stamp timestamp NULL
GO
-- 531_part (TMS/TMSActionMaster.aspx): the ticket actions.
CREATE TABLE TMS_Action_Master (Action_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Action_Name varchar(100) NULL, time_stamp timestamp NULL)
GO
-- 537_part (Evladex/SelvetoSearch.aspx): each lead posted to the partner's search API, with its reply.
CREATE TABLE Selveto_Search (Id int IDENTITY(1,1) PRIMARY KEY, master_Id bigint NULL, Post_Data nvarchar(max) NULL, Response nvarchar(max) NULL, Log_Date datetime NULL)
GO
-- 492_part chatrequest / 549_part ChatRequestStatus: the customers' chat requests and who accepted each.
CREATE TABLE dbo.Chat_Request ([Request_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Request_Name] [varchar](100) NULL, [Request_Email_Id] [varchar](100) NULL,
    [Request_Message] [nvarchar](max) NULL, [Request_Time] [datetime] NULL, [Requested_Accpted] [bit] NULL DEFAULT 0, [Requested_Accpted_By] [varchar](50) NULL, [Requested_Accpted_Time] [datetime] NULL)
GO
-- 550_part ReportScheduler: the reports to mail on a schedule (query, recipients, time, mail account).
CREATE TABLE dbo.Report_Schedular_Master ([Report_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Pid] [int] NULL, [Report_Name] [varchar](200) NULL,
    [Mail_To] [varchar](max) NULL, [Mail_CC] [varchar](max) NULL, [Report_Query] [nvarchar](max) NULL, [IsActive] [bit] NULL, [Mail_Subject] [nvarchar](500) NULL,
    [Mail_Body] [nvarchar](max) NULL, [Schedule_Time] [varchar](10) NULL, [Email_Acc] [int] NULL, [Time_Stamp] [timestamp] NULL)
GO

-- Tables of left-out copies (parts 001-199) built as their own pages or pieces.
-- 176_part (FullEmail.aspx): the mails of the accounts, one conversation a row.
CREATE TABLE Email_Conversation_Master (Conversation_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Conversation_Date datetime NULL, Account_Id int NULL,
    [From] varchar(320) NULL, [To] nvarchar(max) NULL, [Subject] nvarchar(max) NULL, [Conversation] nvarchar(max) NULL)
GO
-- 170_part (Drabetix/ViewDealerDocuments1.aspx): the documents that dealers attach to a complaint's record.
CREATE TABLE ESCORT_COMPLAINT_LOG (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Master_Id int NULL, Dealer_Doc_File varchar(500) NULL)
GO
-- 156_part (gsmsmsreport.aspx): the SMS that the GSM modem received and sent, by SIM port.
CREATE TABLE GSM_Incomming (GSM_Incomming_ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, SIM_NO int NULL, Sender_Mobile_No varchar(20) NULL, Receive_Time datetime NULL, SMS_Content nvarchar(max) NULL)
GO
CREATE TABLE GSM_outgoing (GSM_Outgoing_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, SIM_NO int NULL, Mobile_No varchar(20) NULL, Send_Time datetime NULL, SMS_Content nvarchar(max) NULL)
GO
-- 091_part (sqlserver2.aspx): each lead pushed to it, with the answer and the field it turned down.
CREATE TABLE Rendaro_Api_Log (Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Phone_No varchar(20) NULL, Request nvarchar(max) NULL, response nvarchar(max) NULL, rejectedColumn varchar(50) NULL)
GO
-- 042_part (Registrationtimemaster.aspx), 126_part (Admin/PBXMaster1.aspx), 167_part (documentmaster.aspx): the
-- registration times, and the row versions of the registration and document types, kept on the admin screens.
CREATE TABLE VW_Registration_Time_Master (Registration_Time_ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, Registration_Time varchar(100) NULL, time_stamp timestamp NULL)
GO
ALTER TABLE VW_Registration_Master ADD time_stamp timestamp NULL
GO
ALTER TABLE VW_Document_Master ADD time_stamp timestamp NULL
GO
-- A registration type's colour, which Admin/PBXMaster1.aspx adds to VW_Registration_Master and sets there: the pages
-- that list documents read Color from the two tables joined, so it stands in that one only.
ALTER TABLE VW_Document_Master DROP COLUMN Color
GO
ALTER TABLE VW_Registration_Master ADD Color varchar(10) NULL
GO
-- 007_part (EscortLog1.aspx): the dealer database's mechanics and volunteers, their regions, models and dealers by tehsil
-- (here tables of this one, as for EscortLog.aspx).
CREATE TABLE ADM_OtherUsers (OU_PKUserID int NULL, OU_FirstName varchar(100) NULL, OU_ContactNo varchar(16) NULL, OU_FKStateID int NULL, OU_FKDisstID int NULL,
    OU_FKVillageID int NULL, OU_UserOccupationID int NULL)
GO
ALTER TABLE POLPOPUP ADD PH_Code int NULL
GO
ALTER TABLE Adm_MstRegions ADD DISTRICTID int NULL
GO
ALTER TABLE VIEW_ADM_VILLAGEMASTER ADD TEHSILID int NULL, DISTRICTID int NULL
GO
CREATE TABLE View_ModelMaster (MKTMODELID int NULL, MKTMODEL varchar(100) NULL, MakeID int NULL, Status varchar(1) NULL, Product varchar(30) NULL)
GO
CREATE TABLE Dealer_details (Dealer_code varchar(30) NULL, Delership_Name varchar(100) NULL, Type varchar(10) NULL, Tehsil_Id varchar(20) NULL)
GO
-- Tables of left-out copies (parts 200-399) built as their own pages or pieces.
-- 238_part (cppotpvarification.aspx): the flexi EMI offers whose OTP the IVR reads and confirms.
CREATE TABLE dbo.Flexi_IVR_OTP_Confirmation ([ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [OTP] [varchar](10) NULL, [EMI_Tenure] [varchar](50) NULL, [EMI] [varchar](50) NULL,
    [Amount] [varchar](50) NULL, [CardLastFourDigit] [varchar](4) NULL, [ExtNo] [varchar](20) NULL, [PhoneNo] [varchar](20) NULL, [API_Status] [varchar](50) NULL, [Update_Time] [datetime] NULL)
GO
-- 222_part (EMI_CalculatorNew.aspx) and 269_part (emi_calculator.aspx): the interest rates offered in their lists.
CREATE TABLE dbo.IRRNEW ([rate] [decimal](6,2) NOT NULL)
GO
CREATE TABLE dbo.IRR ([rate] [decimal](6,2) NOT NULL)
GO
-- 548_part Admin/LiveMonitoring.aspx (SendNotification, from 038_part): each notification sent to an agent, and by whom.
CREATE TABLE dbo.Notification_Log ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [LogDate] [datetime] NULL, [Agent] [varchar](50) NULL, [notification] [nvarchar](max) NULL, [UserId] [int] NULL)
GO
-- 211_part (CallTransfer's GetTMSHostUrl page method): the TMS site's address that the call page opens tickets on.
ALTER TABLE Company_Setup ADD TmsHostUrl varchar(200) NULL
GO
-- 338_part (CallTransfer's dealer and master-data searches): the states and car series their lists offer.
CREATE TABLE dbo.ELVARO_State_Master ([ELVARO_State_Code] [varchar](10) NULL, [ELVARO_State_Name] [varchar](100) NULL)
GO
CREATE TABLE dbo.Drabetix_Model_Details ([Drabetix_Series] [varchar](100) NULL)
GO

-- Procedures that built pages run: admin dashboards, reports and monitors

-- Admin/QuickLinks.aspx: the database's use, in three result sets taken by position: its totals (name, tables, rows,
-- procedures), the rows of each table, and each table's indexes. The rows are counted table by table.
CREATE PROCEDURE dbo.getDatabaseUtilization
AS
BEGIN
    DECLARE @i int, @n int, @Name varchar(200), @Sql nvarchar(max)
    IF OBJECT_ID('tempdb..#TableRows') IS NOT NULL
        DROP TABLE #TableRows
    CREATE TABLE #TableRows (Id int IDENTITY(1,1), Table_Name varchar(200), Row_Count int)
    INSERT INTO #TableRows (Table_Name) SELECT name FROM sys.tables ORDER BY name
    SELECT @n = COUNT(*) FROM #TableRows
    SET @i = 1
    WHILE @i <= @n
    BEGIN
        SELECT @Name = Table_Name FROM #TableRows WHERE Id = @i
        SET @Sql = N'UPDATE #TableRows SET Row_Count = (SELECT COUNT(*) FROM [' + @Name + N']) WHERE Id = @i'
        EXEC sp_executesql @Sql, N'@i int', @i
        SET @i = @i + 1
    END
    SELECT DB_NAME() Database_Name, COUNT(*) Tables, SUM(Row_Count) Total_Rows, (SELECT COUNT(*) FROM sys.procedures) Total_Procedures FROM #TableRows
    SELECT Table_Name, Row_Count FROM #TableRows ORDER BY Row_Count DESC, Table_Name
    SELECT T.name Table_Name, I.name Index_Name, CASE WHEN I.is_primary_key = 1 THEN 'Primary Key' WHEN I.is_unique = 1 THEN 'Unique' ELSE 'Index' END Index_Type
    FROM sys.indexes I JOIN sys.tables T ON T.object_id = I.object_id WHERE I.name IS NOT NULL ORDER BY T.name, I.name
    DROP TABLE #TableRows
END
GO

-- Admin/QuickLinks.aspx: today's calls on each trunk (CDR): all, incoming, outgoing, answered by an agent, and their duration.
CREATE PROCEDURE dbo.sp_Trunk_Todays_Calling_Status
AS
BEGIN
    SELECT Trunk_No, COUNT(*) Total_Calls, SUM(CASE WHEN out_in = 'In' THEN 1 ELSE 0 END) Incoming,
        SUM(CASE WHEN out_in = 'Out' THEN 1 ELSE 0 END) Outgoing, SUM(CASE WHEN agent_time IS NOT NULL THEN 1 ELSE 0 END) Answered,
        ISNULL(SUM(durn), 0) Duration
    FROM CDR WHERE start_time >= CONVERT(date, GETDATE()) AND ISNULL(Trunk_No, '') <> ''
    GROUP BY Trunk_No ORDER BY Trunk_No
END
GO

-- The live monitors (SOLNORIADashboard, Admin/LiveMonitoring): each ACD group of campaigns @CampaignId (comma list) with
-- its signed-in agents by state, the campaign's queue (calls, minutes waited) and its leads not yet dialled (Fresh) and
-- due callbacks (CallBack) in its active files, as Admin/LiveMonitoring's own GetAcdStatus counts them.
CREATE PROCEDURE dbo.sp_acdstatus
    @CampaignId varchar(max)
AS
BEGIN
    DECLARE @Pid int, @P varchar(10), @Sql nvarchar(max)
    IF OBJECT_ID('tempdb..#Leads') IS NOT NULL
        DROP TABLE #Leads
    CREATE TABLE #Leads (Campaign_Id int, Fresh int, CallBack int)
    SELECT @Pid = MIN(Process_Id) FROM Campaign_Master WHERE ',' + @CampaignId + ',' LIKE '%,' + CONVERT(varchar(10), Campaign_Id) + ',%'
    WHILE @Pid IS NOT NULL
    BEGIN
        SET @P = CONVERT(varchar(10), @Pid)
        IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Campaign_' + @P + '_Mapping')
        BEGIN
            SET @Sql = N'INSERT INTO #Leads (Campaign_Id, Fresh, CallBack) SELECT C.Campaign_Id,'
                + N' SUM(CASE WHEN C.Dialed = 0 AND C.Call_Again_Time IS NULL AND C.Disposition IS NULL AND C.Hangup_Cause IS NULL THEN 1 ELSE 0 END),'
                + N' SUM(CASE WHEN C.Call_Again_Time IS NOT NULL AND C.No_Of_Attempts > 0 THEN 1 ELSE 0 END)'
                + N' FROM Campaign_' + @P + N'_Mapping C JOIN File_' + @P + N'_Master F ON F.File_Id = C.File_Id'
                + N' WHERE C.File_Id <> 1 AND F.Mark_For_Deletion = 0 AND F.IsActive = 1 GROUP BY C.Campaign_Id'
            EXEC sp_executesql @Sql
        END
        SELECT @Pid = MIN(Process_Id) FROM Campaign_Master WHERE Process_Id > @Pid AND ',' + @CampaignId + ',' LIKE '%,' + CONVERT(varchar(10), Campaign_Id) + ',%'
    END
    SELECT A.ACD_Code ACDCode, P.Process_Name, C.Campaign_Name ACDName, COUNT(E.Agent_Name) Agents,
        SUM(CASE WHEN E.State = 'Idle' AND E.CRM_State = 'IDLE' THEN 1 ELSE 0 END) Idle,
        SUM(CASE WHEN E.CRM_State = 'Break' THEN 1 ELSE 0 END) [Break],
        SUM(CASE WHEN E.State = 'RINGING' OR E.State = 'RING' THEN 1 ELSE 0 END) ringing,
        SUM(CASE WHEN E.State = 'INCOMING' OR E.State = 'OUTGOING' THEN 1 ELSE 0 END) OnCall,
        SUM(CASE WHEN E.State = 'ON HOLD' THEN 1 ELSE 0 END) HOLD,
        SUM(CASE WHEN E.State <> 'Idle' AND E.CRM_State <> 'Break' AND E.State <> 'RINGING' AND E.State <> 'RING' AND E.State <> 'INCOMING' AND E.State <> 'OUTGOING' THEN 1 ELSE 0 END) busy,
        SUM(CASE WHEN E.CRM_State = 'Wrapup' THEN 1 ELSE 0 END) Wrapup,
        ISNULL(C.queue_call, 0) queue, CONVERT(decimal(5,2), ISNULL(DATEDIFF(ss, C.queue_wait, GETDATE()) / 60.00, 0)) Queue_Time,
        ISNULL(L.CallBack, 0) CallBack, ISNULL(L.Fresh, 0) Fresh, C.Campaign_Id
    FROM Admin_Extention_Master E JOIN Extention_ACD A ON A.Extention_No = E.Extention_No JOIN Campaign_Master C ON C.Campaign_Id = A.Campaign_Id
    JOIN Process P ON P.Pid = C.Process_Id LEFT JOIN #Leads L ON L.Campaign_Id = C.Campaign_Id
    WHERE E.Agent_Name IS NOT NULL AND ',' + @CampaignId + ',' LIKE '%,' + CONVERT(varchar(10), C.Campaign_Id) + ',%'
    GROUP BY A.ACD_Code, P.Process_Name, C.Campaign_Name, C.Campaign_Id, C.queue_call, C.queue_wait, L.CallBack, L.Fresh
    ORDER BY A.ACD_Code
    DROP TABLE #Leads
END
GO

-- The live monitors: today's calls of process @Pid by disposition, in campaigns @CampaignId (comma list; '' is all).
CREATE PROCEDURE dbo.sp_GetDispositionStatus
    @Pid int,
    @CampaignId varchar(max) = ''
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_' + CONVERT(varchar(10), @Pid) + '_Log')
        RETURN
    SET @Sql = N'SELECT P.Process_Name, L.CallStatus Disposition, COUNT(*) Calls FROM Process_' + CONVERT(varchar(10), @Pid) + N'_Log L JOIN Process P ON P.Pid = @Pid'
        + N' WHERE L.Start_Time >= CONVERT(date, GETDATE()) AND (@CampaignId = '''' OR '','' + @CampaignId + '','' LIKE ''%,'' + CONVERT(varchar(10), L.Campaign_Id) + '',%'')'
        + N' GROUP BY P.Process_Name, L.CallStatus ORDER BY L.CallStatus'
    EXEC sp_executesql @Sql, N'@Pid int, @CampaignId varchar(max)', @Pid, @CampaignId
END
GO

-- The live monitors: today's calling of process @Pid in each of campaigns @CampaignId (comma list): calls, connected and
-- not, customers called, and talk time (seconds, all and average a connected call).
CREATE PROCEDURE dbo.sp_GetCallingData
    @Pid int,
    @CampaignId varchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_' + CONVERT(varchar(10), @Pid) + '_Log')
        RETURN
    SET @Sql = N'SELECT P.Process_Name, C.Campaign_Id, C.Campaign_Name, COUNT(*) Total_Calls,'
        + N' SUM(CASE WHEN L.Call_Connected = 1 THEN 1 ELSE 0 END) Connected, SUM(CASE WHEN ISNULL(L.Call_Connected, 0) = 0 THEN 1 ELSE 0 END) Not_Connected,'
        + N' COUNT(DISTINCT L.Master_Id) Customers, ISNULL(SUM(CASE WHEN L.Call_Connected = 1 THEN L.Duration END), 0) Talk_Time,'
        + N' ISNULL(AVG(CASE WHEN L.Call_Connected = 1 THEN L.Duration END), 0) Avg_Talk_Time'
        + N' FROM Process_' + CONVERT(varchar(10), @Pid) + N'_Log L JOIN Campaign_Master C ON C.Campaign_Id = L.Campaign_Id JOIN Process P ON P.Pid = @Pid'
        + N' WHERE L.Start_Time >= CONVERT(date, GETDATE()) AND '','' + @CampaignId + '','' LIKE ''%,'' + CONVERT(varchar(10), L.Campaign_Id) + '',%'''
        + N' GROUP BY P.Process_Name, C.Campaign_Id, C.Campaign_Name ORDER BY C.Campaign_Name'
    EXEC sp_executesql @Sql, N'@Pid int, @CampaignId varchar(max)', @Pid, @CampaignId
END
GO

-- The live monitors: today's calls (CDR) of the ACD codes of campaigns @CampaignId (comma list; NULL is every campaign) by
-- ACD code: offered, answered and abandoned incoming calls, dialled and connected outgoing ones.
CREATE PROCEDURE dbo.sp_GetCDRData
    @CampaignId varchar(max) = NULL
AS
BEGIN
    SELECT ACD_Code, SUM(CASE WHEN out_in = 'In' AND acd_time IS NOT NULL THEN 1 ELSE 0 END) Call_Offred,
        SUM(CASE WHEN out_in = 'In' AND acd_time IS NOT NULL AND agent_time IS NOT NULL THEN 1 ELSE 0 END) Call_Ansd,
        SUM(CASE WHEN out_in = 'In' AND acd_time IS NOT NULL AND agent_time IS NULL THEN 1 ELSE 0 END) Call_Abnd,
        SUM(CASE WHEN out_in = 'Out' THEN 1 ELSE 0 END) CallDialed, SUM(CASE WHEN out_in = 'Out' AND call_type <> -1 THEN 1 ELSE 0 END) OutCall
    FROM CDR WHERE start_time >= CONVERT(date, GETDATE()) AND ISNULL(ACD_Code, '') <> ''
        AND (@CampaignId IS NULL OR ACD_Code IN (SELECT ACD_Code FROM Campaign_Master WHERE ',' + @CampaignId + ',' LIKE '%,' + CONVERT(varchar(10), Campaign_Id) + ',%'))
    GROUP BY ACD_Code ORDER BY ACD_Code
END
GO

-- Admin/LiveMonitoring.aspx: today's calls of every ACD code, as sp_GetCDRData gives them.
CREATE PROCEDURE dbo.sp_GetCDRData_2
AS
BEGIN
    EXEC sp_GetCDRData NULL
END
GO

-- The live monitors: today's average speed of answer (seconds ringing before a call) and average handling time
-- (talk and wrap-up seconds a call) from the agents' state log, for the calls that meet @Condition (" AND ..." on AMS_LOG).
CREATE PROCEDURE dbo.sp_GetASA_AHT
    @Condition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT ISNULL(AVG(CASE WHEN State = ''Ringing'' THEN DATEDIFF(ss, Log_Date, End_Time) END), 0) ASA,'
        + N' ISNULL(SUM(CASE WHEN State IN (''Incoming'', ''Outgoing'', ''Manual'', ''Wrapup'') THEN DATEDIFF(ss, Log_Date, End_Time) ELSE 0 END)'
        + N' / NULLIF(SUM(CASE WHEN State IN (''Incoming'', ''Outgoing'', ''Manual'') THEN 1 ELSE 0 END), 0), 0) AHT,'
        + N' SUM(CASE WHEN State IN (''Incoming'', ''Outgoing'', ''Manual'') THEN 1 ELSE 0 END) Calls'
        + N' FROM AMS_LOG WHERE Log_Date >= CONVERT(date, GETDATE()) ' + @Condition
    EXEC sp_executesql @Sql
END
GO

-- AgentConsole.aspx (Agent APR today): the agent's day from the state log: first sign-in, calls, and the time
-- (hh:mm:ss) on calls, on break, idle and in wrap-up.
CREATE PROCEDURE dbo.GetAgentAPROnApp
    @Agent_Name varchar(50)
AS
BEGIN
    SELECT Agent_Name, CONVERT(varchar(8), MIN(CASE WHEN State = 'Login' THEN Log_Date END), 108) Login_Time,
        SUM(CASE WHEN State IN ('Incoming', 'Outgoing', 'Manual') THEN 1 ELSE 0 END) Calls,
        CONVERT(char(8), DATEADD(ss, ISNULL(SUM(CASE WHEN State IN ('Incoming', 'Outgoing', 'Manual') THEN DATEDIFF(ss, Log_Date, End_Time) END), 0), '00:00:00'), 108) Talk_Time,
        CONVERT(char(8), DATEADD(ss, ISNULL(SUM(CASE WHEN State = 'Break' THEN DATEDIFF(ss, Log_Date, End_Time) END), 0), '00:00:00'), 108) Break_Time,
        CONVERT(char(8), DATEADD(ss, ISNULL(SUM(CASE WHEN State = 'Idle' THEN DATEDIFF(ss, Log_Date, End_Time) END), 0), '00:00:00'), 108) Idle_Time,
        CONVERT(char(8), DATEADD(ss, ISNULL(SUM(CASE WHEN State = 'Wrapup' THEN DATEDIFF(ss, Log_Date, End_Time) END), 0), '00:00:00'), 108) Wrapup_Time
    FROM AMS_Log WHERE Agent_Name = @Agent_Name AND Log_Date >= CONVERT(date, GETDATE())
    GROUP BY Agent_Name
END
GO

-- AgentConsole.aspx (agent status): the agent states logged that meet @Condition (" and ..." on AMS_Log), each with how
-- often and how long (hh:mm:ss) in all.
CREATE PROCEDURE dbo.GetAgentStateTotalTime
    @Condition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT State, COUNT(*) [Count], CONVERT(char(8), DATEADD(ss, ISNULL(SUM(DATEDIFF(ss, Log_Date, End_Time)), 0), ''00:00:00''), 108) Total_Time'
        + N' FROM AMS_Log WHERE State NOT IN (''Login'', ''Logout'') ' + @Condition + N' GROUP BY State ORDER BY State'
    EXEC sp_executesql @Sql
END
GO

-- AgentConsole.aspx (callback search): the agent's pending callbacks of process @Pid that meet @Condition, as
-- CallBackManagement lists them.
CREATE PROCEDURE dbo.sp_getAgentSearchCallback
    @Pid int,
    @AgentName varchar(50),
    @Condition nvarchar(max)
AS
BEGIN
    EXEC sp_CallbackManagement @Pid, @AgentName, @Condition
END
GO

-- The AMS charts (Admin/Report.aspx, Admin/ACDGraphReport.aspx): the agents' state log that meets @Condition (" AND ..." on
-- AMS_Log) summed by @GroupBy (shown as @Keys, ordered by @OrderBy; by agent unless given): calls answered, abandoned
-- and made, rings, breaks and e-mails, and the seconds spent in each state. The columns are AMS_State_Master's values.
CREATE PROCEDURE dbo.getAMSAgentSummary
    @Condition nvarchar(max),
    @Keys nvarchar(500) = N'Agent_Name',
    @GroupBy nvarchar(500) = N'Agent_Name',
    @OrderBy nvarchar(500) = N'Agent_Name'
AS
BEGIN
    DECLARE @Dur nvarchar(100), @Sql nvarchar(max)
    SET @Dur = N'ISNULL(DATEDIFF(ss, Log_Date, End_Time), 0)'
    SET @Sql = N'SELECT ' + @Keys + N','
        + N' SUM(CASE WHEN State = ''Incoming'' THEN 1 ELSE 0 END) Call_Ansd, SUM(CASE WHEN State = ''Missed'' THEN 1 ELSE 0 END) Call_Abnd,'
        + N' SUM(CASE WHEN State IN (''Outgoing'', ''Manual'') THEN 1 ELSE 0 END) Outgoing_Call, SUM(CASE WHEN State = ''Ringing'' THEN 1 ELSE 0 END) Total_Ring,'
        + N' SUM(CASE WHEN State = ''Break'' THEN 1 ELSE 0 END) Total_Break, SUM(CASE WHEN State = ''EMail'' THEN 1 ELSE 0 END) Total_Email,'
        + N' SUM(CASE WHEN State = ''Incoming'' THEN ' + @Dur + N' ELSE 0 END) Incoming_Talk_Time,'
        + N' SUM(CASE WHEN State IN (''Outgoing'', ''Manual'') THEN ' + @Dur + N' ELSE 0 END) Outgoing_Talk_Time,'
        + N' SUM(CASE WHEN State = ''EMail'' THEN ' + @Dur + N' ELSE 0 END) Email_Time, SUM(CASE WHEN State = ''Ringing'' THEN ' + @Dur + N' ELSE 0 END) Total_Ring_Time,'
        + N' SUM(CASE WHEN State = ''Missed'' THEN ' + @Dur + N' ELSE 0 END) Abandon_Time, SUM(CASE WHEN State = ''Idle'' THEN ' + @Dur + N' ELSE 0 END) Idle_Time,'
        + N' SUM(CASE WHEN State = ''Break'' THEN ' + @Dur + N' ELSE 0 END) Break_Time, SUM(CASE WHEN State = ''Wrapup'' THEN ' + @Dur + N' ELSE 0 END) Busy'
        + N' FROM AMS_Log WHERE 1 = 1 ' + @Condition + N' GROUP BY ' + @GroupBy + N' ORDER BY ' + @OrderBy
    EXEC sp_executesql @Sql
END
GO

-- The AMS date-wise chart: the state log that meets @Condition summed by day (dd/mm/yyyy).
CREATE PROCEDURE dbo.getAMSDateWiseSummary
    @Condition nvarchar(max)
AS
BEGIN
    EXEC getAMSAgentSummary @Condition, N'CONVERT(varchar(10), Log_Date, 103) Log_Date', N'CONVERT(varchar(10), Log_Date, 103)', N'MIN(Log_Date)'
END
GO

-- The AMS agent date-wise charts: the state log that meets @Condition summed by agent and day (dd/mm/yyyy).
CREATE PROCEDURE dbo.getAMSAgentSummaryDateWise
    @Condition nvarchar(max)
AS
BEGIN
    EXEC getAMSAgentSummary @Condition, N'Agent_Name, CONVERT(varchar(10), Log_Date, 103) Log_Date', N'Agent_Name, CONVERT(varchar(10), Log_Date, 103)', N'Agent_Name, MIN(Log_Date)'
END
GO

-- The AMS agent time-wise charts: the state log that meets @Condition summed by agent and hour of the day (Hours, 0-23).
CREATE PROCEDURE dbo.getAMSAgentSummaryTimeWise
    @Condition nvarchar(max)
AS
BEGIN
    EXEC getAMSAgentSummary @Condition, N'Agent_Name, DATEPART(hh, Log_Date) Hours', N'Agent_Name, DATEPART(hh, Log_Date)', N'Agent_Name, DATEPART(hh, Log_Date)'
END
GO

-- The AMS 'Agent Campaign Summary' and 'Campaign Wise Agent Summary' (Admin/Report.aspx): the state log that meets
-- @Condition summed by agent and campaign (Campaign_Id, with its Campaign_Name).
CREATE PROCEDURE dbo.getAMSAgentSummaryCampaignWise
    @Condition nvarchar(max)
AS
BEGIN
    EXEC getAMSAgentSummary @Condition, N'Agent_Name, Campaign_Id, (SELECT Campaign_Name FROM Campaign_Master WHERE Campaign_Master.Campaign_Id = AMS_Log.Campaign_Id) Campaign_Name',
        N'Agent_Name, Campaign_Id', N'Agent_Name, Campaign_Id'
END
GO

-- The AMS 'Agent Summary CDR' (Admin/Report.aspx): each agent of the state log that meets @sSQlCondition1 (" AND ..." on
-- AMS_Log and its break, Agent_Break_Master) with his calls (CDR, with the campaign of its ACD code) that meet
-- @sSQlCondition2: incoming calls offered, answered and abandoned, outgoing calls made and connected (Call_Type <> -1);
-- from the state log as getAMSAgentSummary sums it, rings, holds, breaks and e-mails and the seconds in each state,
-- talk time (incoming, outgoing and e-mail), time in all states (Total_Time, Login_Hrs), breaks within their allowed
-- minutes (or with none set: 1) and over them (2), sign-ins and sign-outs.
CREATE PROCEDURE dbo.getAMSAgentSummaryWithCDR
    @sSQlCondition1 nvarchar(max),
    @sSQlCondition2 nvarchar(max)
AS
BEGIN
    DECLARE @Dur nvarchar(100), @Over nvarchar(200), @Sql nvarchar(max)
    SET @Dur = N'ISNULL(DATEDIFF(ss, Log_Date, End_Time), 0)'
    SET @Over = N'State = ''Break'' AND ' + @Dur + N' > Break_Time * 60'
    SET @Sql = N'SELECT A.*, ISNULL(C.Call_Offered, 0) Call_Offered, ISNULL(C.Call_Ansd, 0) Call_Ansd, ISNULL(C.Call_Abnd, 0) Call_Abnd,'
        + N' ISNULL(C.Outgoing_Call, 0) Outgoing_Call, ISNULL(C.CallConnected_Outgoing, 0) CallConnected_Outgoing FROM (SELECT Agent_Name,'
        + N' SUM(CASE WHEN State = ''Ringing'' THEN 1 ELSE 0 END) Total_Ring, SUM(CASE WHEN State = ''On Hold'' THEN 1 ELSE 0 END) Total_Hold,'
        + N' SUM(CASE WHEN State = ''Break'' THEN 1 ELSE 0 END) Total_Break, SUM(CASE WHEN State = ''EMail'' THEN 1 ELSE 0 END) Total_EMail,'
        + N' SUM(CASE WHEN State = ''Incoming'' THEN ' + @Dur + N' ELSE 0 END) Incoming_Talk_Time,'
        + N' SUM(CASE WHEN State IN (''Outgoing'', ''Manual'') THEN ' + @Dur + N' ELSE 0 END) Outgoing_Talk_Time,'
        + N' SUM(CASE WHEN State = ''EMail'' THEN ' + @Dur + N' ELSE 0 END) Email_Time,'
        + N' SUM(CASE WHEN State IN (''Incoming'', ''Outgoing'', ''Manual'', ''EMail'') THEN ' + @Dur + N' ELSE 0 END) Total_Talk_Time,'
        + N' SUM(CASE WHEN State = ''Ringing'' THEN ' + @Dur + N' ELSE 0 END) Total_Ring_Time, SUM(CASE WHEN State = ''Missed'' THEN ' + @Dur + N' ELSE 0 END) Abandon_Time,'
        + N' SUM(CASE WHEN State = ''Idle'' THEN ' + @Dur + N' ELSE 0 END) Idle_Time, SUM(CASE WHEN State = ''Break'' THEN ' + @Dur + N' ELSE 0 END) Break_Time,'
        + N' SUM(CASE WHEN State = ''Wrapup'' THEN ' + @Dur + N' ELSE 0 END) Busy, SUM(CASE WHEN State = ''On Hold'' THEN ' + @Dur + N' ELSE 0 END) Hold_Time,'
        + N' SUM(' + @Dur + N') Total_Time, SUM(' + @Dur + N') Login_Hrs,'
        + N' SUM(CASE WHEN ' + @Over + N' THEN 0 WHEN State = ''Break'' THEN 1 ELSE 0 END) Total_Break1, SUM(CASE WHEN ' + @Over + N' THEN 1 ELSE 0 END) Total_Break2,'
        + N' SUM(CASE WHEN ' + @Over + N' THEN 0 WHEN State = ''Break'' THEN ' + @Dur + N' ELSE 0 END) Break_Time1, SUM(CASE WHEN ' + @Over + N' THEN ' + @Dur + N' ELSE 0 END) Break_Time2,'
        + N' SUM(CASE WHEN State = ''Login'' THEN 1 ELSE 0 END) Login_Count, SUM(CASE WHEN State = ''Logout'' THEN 1 ELSE 0 END) Logout_Count'
        + N' FROM AMS_Log LEFT JOIN Agent_Break_Master ON AMS_Log.Break_Id = Agent_Break_Master.Break_Id WHERE 1 = 1 ' + ISNULL(@sSQlCondition1, N'')
        + N' GROUP BY Agent_Name) A LEFT JOIN (SELECT CDR.Agent_Name, SUM(CASE WHEN CDR.out_in = ''In'' THEN 1 ELSE 0 END) Call_Offered,'
        + N' SUM(CASE WHEN CDR.out_in = ''In'' AND CDR.Agent_Time IS NOT NULL THEN 1 ELSE 0 END) Call_Ansd,'
        + N' SUM(CASE WHEN CDR.out_in = ''In'' AND CDR.Agent_Time IS NULL THEN 1 ELSE 0 END) Call_Abnd, SUM(CASE WHEN CDR.out_in = ''Out'' THEN 1 ELSE 0 END) Outgoing_Call,'
        + N' SUM(CASE WHEN CDR.out_in = ''Out'' AND CDR.Call_Type <> -1 THEN 1 ELSE 0 END) CallConnected_Outgoing'
        + N' FROM CDR LEFT JOIN Campaign_Master ON CDR.Acd_Code = Campaign_Master.Acd_Code WHERE CDR.out_in <> ''ACD'' ' + ISNULL(@sSQlCondition2, N'')
        + N' GROUP BY CDR.Agent_Name) C ON C.Agent_Name = A.Agent_Name ORDER BY A.Agent_Name'
    EXEC sp_executesql @Sql
END
GO

-- Admin/ACDGraphReport.aspx: the calls (CDR) that meet @Condition (" AND ..." on CDR, as Admin/ACDGraph.aspx builds it,
-- its quotes doubled) summed by @GroupBy (shown as @Keys; by day, dd/mm/yyyy, unless given): offered, outgoing, answered
-- and abandoned calls, ring seconds in all, average seconds before ring, before answer and talking, and agents.
CREATE PROCEDURE dbo.GetAcdReportDateWise
    @Condition nvarchar(max),
    @Keys nvarchar(500) = N'CONVERT(varchar(10), start_time, 103) StartTime',
    @GroupBy nvarchar(500) = N'CONVERT(varchar(10), start_time, 103)',
    @OrderBy nvarchar(500) = N'MIN(start_time)'
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT ' + @Keys + N','
        + N' SUM(CASE WHEN out_in = ''In'' AND acd_time IS NOT NULL THEN 1 ELSE 0 END) Call_Offred, SUM(CASE WHEN out_in = ''Out'' THEN 1 ELSE 0 END) Outgoing,'
        + N' SUM(CASE WHEN acd_time IS NOT NULL AND agent_time IS NOT NULL THEN 1 ELSE 0 END) Call_Ansd,'
        + N' SUM(CASE WHEN acd_time IS NOT NULL AND agent_time IS NULL THEN 1 ELSE 0 END) Call_Abnd,'
        + N' ISNULL(SUM(DATEDIFF(ss, acd_time, agent_time)), 0) Ring_Time, ISNULL(AVG(DATEDIFF(ss, start_time, acd_time)), 0) Wait_Before_Ring,'
        + N' ISNULL(AVG(DATEDIFF(ss, acd_time, agent_time)), 0) Wait_Before_Ans,'
        + N' ISNULL(AVG(CASE WHEN agent_time IS NOT NULL THEN DATEDIFF(ss, agent_time, end_time) END), 0) Avg_Talk_Time, COUNT(DISTINCT agent_name) Avg_No_Of_Agent'
        + N' FROM CDR WHERE 1 = 1 ' + REPLACE(@Condition, '''''', '''') + N' GROUP BY ' + @GroupBy + N' ORDER BY ' + @OrderBy
    EXEC sp_executesql @Sql
END
GO

-- Admin/ACDGraphReport.aspx: the calls that meet @Condition summed by extension (Phone_No), as GetAcdReportDateWise sums them.
CREATE PROCEDURE dbo.getACDReportExtentionWise
    @Condition nvarchar(max)
AS
BEGIN
    EXEC GetAcdReportDateWise @Condition, N'Phone_No', N'Phone_No', N'Phone_No'
END
GO

-- Admin/ACDGraphReport.aspx: the calls that meet @Condition summed by ACD group (ACD_Code), as GetAcdReportDateWise sums them.
CREATE PROCEDURE dbo.getACDReportGroupWise
    @Condition nvarchar(max)
AS
BEGIN
    EXEC GetAcdReportDateWise @Condition, N'ACD_Code', N'ACD_Code', N'ACD_Code'
END
GO

-- PreviewDialing.aspx: the agent's preview lists of process @Pid in campaign @Cid. getNeedToCall: the campaign's leads
-- not yet dialled and with no callback, the agent's or no one's; getFollowUp: the agent's callbacks in it, earliest
-- first; LatestView: the agent's last ten calls in it; SearchData: the campaign's leads (with their last call's log
-- fields and branch) that meet @Condition; SearchMasterDataOnly: the process's customers that meet @Condition, with
-- their latest row in the campaign. @Condition is " AND ..." on those tables, an ORDER BY perhaps at its end.
CREATE PROCEDURE dbo.sp_PreviewDialing
    @Pid int,
    @Cid int,
    @AgentName varchar(50),
    @Type varchar(30),
    @Condition nvarchar(max) = ''
AS
BEGIN
    DECLARE @Master varchar(60), @Mapping varchar(60), @Log varchar(60), @Sql nvarchar(max)
    SET @Master = 'Process_' + CONVERT(varchar(10), @Pid) + '_Master'
    SET @Mapping = 'Campaign_' + CONVERT(varchar(10), @Pid) + '_Mapping'
    SET @Log = 'Process_' + CONVERT(varchar(10), @Pid) + '_Log'
    IF @Type = 'getNeedToCall'
        SET @Sql = N'SELECT C.SrNo, M.* FROM ' + @Master + N' M JOIN ' + @Mapping + N' C ON C.Customer_Id = M.Master_Id'
            + N' WHERE C.Campaign_Id = @Cid AND ISNULL(C.Dialed, 0) = 0 AND C.Call_Again_Time IS NULL AND (ISNULL(C.Agent_Id, '''') = '''' OR C.Agent_Id = @AgentName) ORDER BY C.SrNo'
    ELSE IF @Type = 'getFollowUp'
        SET @Sql = N'SELECT C.SrNo, C.Call_Again_Time, M.* FROM ' + @Master + N' M JOIN ' + @Mapping + N' C ON C.Customer_Id = M.Master_Id'
            + N' WHERE C.Campaign_Id = @Cid AND ISNULL(C.Dialed, 0) = 0 AND C.Call_Again_Time IS NOT NULL AND C.Agent_Id = @AgentName ORDER BY C.Call_Again_Time'
    ELSE IF @Type = 'LatestView'
        SET @Sql = N'SELECT TOP 10 L.SrNo, L.Phone_No, L.Master_Id, L.Start_Time, L.CallStatus Disposition FROM ' + @Log + N' L'
            + N' WHERE L.Campaign_Id = @Cid AND L.Agent_Name = @AgentName ORDER BY L.Start_Time DESC'
    ELSE IF @Type = 'SearchData'
        SET @Sql = N'SELECT ' + @Mapping + N'.SrNo, ' + @Master + N'.Phone_No PhoneNo, ' + @Master + N'.*, ' + @Mapping + N'.Disposition FROM ' + @Master
            + N' JOIN ' + @Mapping + N' ON ' + @Mapping + N'.Customer_Id = ' + @Master + N'.Master_Id LEFT JOIN ' + @Log + N' ON ' + @Log + N'.Log_Id = ' + @Mapping + N'.Last_Log_Id'
            + N' LEFT JOIN Branch_Master ON Branch_Master.Branch_Id = ' + @Master + N'.Branch_Id WHERE ' + @Mapping + N'.Campaign_Id = @Cid ' + @Condition
    ELSE IF @Type = 'SearchMasterDataOnly'
        SET @Sql = N'SELECT (SELECT MAX(C.SrNo) FROM ' + @Mapping + N' C WHERE C.Customer_Id = ' + @Master + N'.Master_Id AND C.Campaign_Id = @Cid) SrNo, '
            + @Master + N'.Phone_No PhoneNo, ' + @Master + N'.* FROM ' + @Master + N' LEFT JOIN Branch_Master ON Branch_Master.Branch_Id = ' + @Master + N'.Branch_Id WHERE 1 = 1 ' + @Condition
    IF @Sql IS NOT NULL
        EXEC sp_executesql @Sql, N'@Cid int, @AgentName varchar(50)', @Cid, @AgentName
END
GO

-- Evladex/allcrm.aspx: the call screens opened for a call (by CRM unique id) and whether the screen was saved (Page_Save);
-- no code creates it.
CREATE TABLE dbo.UnifiedCRM_PageSave_Status ([Process_Name] [varchar](50) NULL, [CRM_Unique_Id] [varchar](50) NULL, [Agent_Name] [varchar](50) NULL,
    [Ext_No] [varchar](20) NULL, [Page_Save] [bit] NULL)
GO

-- Evladex/allcrm.aspx, opened from another server's call screen (its process @PID there): the customer with unique
-- reference number @UniqRefNo (Uniq_Ref_No, as that screen sends it) in this server's process for @RequestServer (the
-- one the page's GetProcesId picks): the customer's latest campaign row (Campaign_Id, SrNo) and Master_Id; nothing
-- when there is none.
CREATE PROCEDURE dbo.getMasterDetailsOtherDB
    @CustomerName varchar(200),
    @UniqRefNo varchar(100),
    @AgentName varchar(50),
    @ExtNo varchar(20),
    @LoginServer varchar(50),
    @RequestServer varchar(50),
    @CRMUID varchar(50),
    @PID int
AS
BEGIN
    DECLARE @P varchar(10), @Sql nvarchar(max)
    SET @P = CASE @RequestServer WHEN 'BT' THEN '10083' WHEN 'Encash' THEN '10229' WHEN 'EncashInline' THEN '10229' WHEN 'Flexi' THEN '70' ELSE '1' END
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Process_' + @P + '_Master' AND COLUMN_NAME = 'Uniq_Ref_No')
        RETURN
    SET @Sql = N'SELECT TOP 1 C.Campaign_Id, C.SrNo, M.Master_Id FROM Process_' + @P + N'_Master M JOIN Campaign_' + @P + N'_Mapping C'
        + N' ON C.Customer_Id = M.Master_Id WHERE M.Uniq_Ref_No = @UniqRefNo ORDER BY C.SrNo DESC'
    EXEC sp_executesql @Sql, N'@UniqRefNo varchar(100)', @UniqRefNo
END
GO

-- Evladex/sbicollection.aspx: the collection file (ISON) of the calls from @FromDate to @ToDate (MM/dd/yyyy) of the
-- processes that have a field described 'Account Number': a header (indicator, today's date, number of records), then
-- each call with the process fields described as the file's fields (master first, else log; '' where there is none),
-- its disposition (action code), callback date (next action date), agent (collector) and date and time (ddmmyyyy, hhmmss).
CREATE PROCEDURE dbo.getISONDATA
    @FromDate varchar(30),
    @ToDate varchar(30)
AS
BEGIN
    DECLARE @Pid int, @P varchar(10), @i int, @Desc varchar(50), @Field nvarchar(200), @Fields nvarchar(max), @Sql nvarchar(max)
    IF OBJECT_ID('tempdb..#IsonFields') IS NOT NULL
        DROP TABLE #IsonFields
    IF OBJECT_ID('tempdb..#Ison') IS NOT NULL
        DROP TABLE #Ison
    CREATE TABLE #IsonFields (Id int IDENTITY(1,1), Description varchar(50))
    INSERT INTO #IsonFields (Description) VALUES ('Aplication Number'), ('org'), ('Account Number'), ('Action Amount'), ('Description'),
        ('Permenant Message'), ('MEMO MSG'), ('Next Action Code'), ('MEMO LINE'), ('ISON Indicator')
    CREATE TABLE #Ison (Start_Time datetime, CallStatus varchar(200), Agent_Name varchar(50), Callback_Set_Time datetime, F1 varchar(500), F2 varchar(500),
        F3 varchar(500), F4 varchar(500), F5 varchar(500), F6 varchar(500), F7 varchar(500), F8 varchar(500), F9 varchar(500), F10 varchar(500))
    SELECT @Pid = MIN(pid) FROM Process_Master WHERE Field_Description = 'Account Number'
    WHILE @Pid IS NOT NULL
    BEGIN
        SET @P = CONVERT(varchar(10), @Pid)
        SET @Fields = N''
        SET @i = 1
        WHILE @i <= 10
        BEGIN
            SELECT @Desc = Description FROM #IsonFields WHERE Id = @i
            SET @Field = NULL
            SELECT @Field = N'L.[' + Field_Name + N']' FROM Process_Log WHERE pid = @Pid AND Field_Description = @Desc
            SELECT @Field = N'M.[' + Field_Name + N']' FROM Process_Master WHERE pid = @Pid AND Field_Description = @Desc
            SET @Fields = @Fields + N', ' + ISNULL(@Field, N'''''')
            SET @i = @i + 1
        END
        SET @Sql = N'INSERT INTO #Ison SELECT L.Start_Time, L.CallStatus, L.Agent_Name, L.Callback_Set_Time' + @Fields
            + N' FROM Process_' + @P + N'_Log L JOIN Process_' + @P + N'_Master M ON M.Master_Id = L.Master_Id'
            + N' WHERE L.Start_Time >= CONVERT(datetime, @FromDate) AND L.Start_Time < DATEADD(dd, 1, CONVERT(datetime, @ToDate))'
        EXEC sp_executesql @Sql, N'@FromDate varchar(30), @ToDate varchar(30)', @FromDate, @ToDate
        SELECT @Pid = MIN(pid) FROM Process_Master WHERE Field_Description = 'Account Number' AND pid > @Pid
    END
    SELECT 'H' [Header-Indictor], REPLACE(CONVERT(varchar(10), GETDATE(), 103), '/', '') [Header-Date], (SELECT COUNT(*) FROM #Ison) [Total No Of Records],
        F1 [Aplication Number], F2 [org], F3 [Account Number], REPLACE(CONVERT(varchar(10), Start_Time, 103), '/', '') [Action Date], CallStatus [Action Code],
        F4 [Action Amount], REPLACE(CONVERT(varchar(10), Start_Time, 103), '/', '') [Review-Date], REPLACE(CONVERT(varchar(8), Start_Time, 108), ':', '') [Review-Time],
        F5 [Description], F6 [Permenant Message], F7 [MEMO MSG], ISNULL(REPLACE(CONVERT(varchar(10), Callback_Set_Time, 103), '/', ''), '') [Next Action Date],
        F8 [Next Action Code], Agent_Name [Collector ID], REPLACE(CONVERT(varchar(10), Start_Time, 103), '/', '') [Date],
        REPLACE(CONVERT(varchar(8), Start_Time, 108), ':', '') [Time], F9 [MEMO LINE], F10 [ISON Indicator]
    FROM #Ison ORDER BY Start_Time
    DROP TABLE #IsonFields
    DROP TABLE #Ison
END
GO

-- Procedures that built pages run: calling sheets, agent consoles and APIs

-- TORRELIAAgentCallingEvladex.aspx (201_part): the calling sheet of customer @Phone, in the process of the extension on a
-- call with that number (else of agent @AgentName). 'Master_Data': the customer's phone numbers, one row a phone form
-- field (Phone_No and the process's fields of type Phone No) with its number as Code; 'Insert_Log': logs disposition
-- @Disposition / @SubDisposition and @Remarks by @AgentName for number @Code of the customer and gives the new log id;
-- 'View_Log': the customer's calls to number @Code, newest first. Dynamic SQL, since the tables are the process's own.
CREATE PROCEDURE dbo.SAN_Form_Fields
    @Phone varchar(20),
    @Type varchar(20),
    @Code varchar(20),
    @Disposition varchar(100),
    @Remarks varchar(500),
    @AgentName varchar(50),
    @SubDisposition varchar(100)
AS
BEGIN
    DECLARE @Pid int, @P nvarchar(10), @Mid nvarchar(200), @Remark nvarchar(100), @Sql nvarchar(max)
    SET @Pid = ISNULL((SELECT TOP 1 Pid FROM Admin_Extention_Master WHERE Caller_Id = @Phone OR Called_No = @Phone ORDER BY State_Time DESC),
        ISNULL((SELECT TOP 1 Pid FROM Admin_Extention_Master WHERE Agent_Name = @AgentName AND @AgentName <> ''),
        (SELECT TOP 1 Pid FROM Admin_Agent_Master WHERE Agent_Name = @AgentName)))
    IF @Pid IS NULL OR NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_' + CONVERT(varchar(10), @Pid) + '_Log')
        RETURN
    SET @P = CONVERT(nvarchar(10), @Pid)
    SET @Mid = N'(SELECT TOP 1 Master_Id FROM Process_' + @P + N'_Master WHERE Phone_No = @Phone ORDER BY Master_Id DESC)'
    SET @Remark = CASE WHEN EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Process_' + @P + '_Log' AND COLUMN_NAME = 'Remarks') THEN N', Remarks' ELSE N'' END
    IF @Type = 'Master_Data'
    BEGIN
        SET @Sql = (SELECT N' UNION ALL SELECT N''' + REPLACE(F.Field_Description, '''', '''''') + N''', CONVERT(varchar(20), [' + F.Field_Name + N']) FROM Process_' + @P
            + N'_Master WHERE Master_Id = ' + @Mid + N' AND ISNULL(CONVERT(varchar(20), [' + F.Field_Name + N']), '''') <> '''''
            FROM Process_Master F WHERE F.Pid = @Pid AND F.Field_Type = 'Phone No' AND F.Field_Name <> 'Phone_No'
            AND EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS C WHERE C.TABLE_NAME = 'Process_' + @P + '_Master' AND C.COLUMN_NAME = F.Field_Name) FOR XML PATH(''))
        SET @Sql = N'SELECT ''Phone No'' Field_Name, Phone_No Code FROM Process_' + @P + N'_Master WHERE Master_Id = ' + @Mid + ISNULL(@Sql, N'')
    END
    ELSE IF @Type = 'Insert_Log'
        SET @Sql = N'INSERT INTO Process_' + @P + N'_Log (Master_Id, Phone_No, Agent_Name, Start_Time, End_Time, CallStatus, SAN_Sub_Disposition' + @Remark + N')'
            + N' SELECT Master_Id, @Code, @AgentName, GETDATE(), GETDATE(), @Disposition, @SubDisposition' + CASE WHEN @Remark = N'' THEN N'' ELSE N', @Remarks' END
            + N' FROM Process_' + @P + N'_Master WHERE Master_Id = ' + @Mid + N'; SELECT SCOPE_IDENTITY() Log_Id'
    ELSE IF @Type = 'View_Log'
        SET @Sql = N'SELECT Log_Id, Start_Time, Agent_Name, CallStatus, SAN_Sub_Disposition' + @Remark + N' FROM Process_' + @P + N'_Log'
            + N' WHERE Master_Id = ' + @Mid + N' AND Phone_No = @Code ORDER BY Log_Id DESC'
    ELSE
        RETURN
    EXEC sp_executesql @Sql, N'@Phone varchar(20), @Code varchar(20), @Disposition varchar(100), @Remarks varchar(500), @AgentName varchar(50), @SubDisposition varchar(100)',
        @Phone, @Code, @Disposition, @Remarks, @AgentName, @SubDisposition
END
GO

-- TORRELIAAgentCallingEvladex.aspx: 'Dispostion List', the dispositions that agents may pick (CallStatus), or
-- 'SubDispostion List', the sub-dispositions of disposition @Disposition; value and text alike.
CREATE PROCEDURE dbo.getDispostionlist
    @Disposition varchar(100),
    @Type varchar(30)
AS
BEGIN
    IF @Type = 'SubDispostion List'
        SELECT DISTINCT Sub_Disposition, Sub_Disposition Sub_Disposition_Name FROM Sub_Disposition_Master WHERE Disposition = @Disposition ORDER BY Sub_Disposition
    ELSE
        SELECT DISTINCT Call_Status, Call_Status Call_Status_Name FROM CallStatus WHERE ISNULL(Agent_Selectable, 1) = 1 ORDER BY Call_Status
END
GO

-- CallWaiting.aspx (399_part), polled for the agent's extension @ExtNo: the call ringing on it (its caller id) or the
-- number handed to it to dial (API_NO), with the call's state, mapping row, client, ACD code, DID and unique id.
CREATE PROCEDURE dbo.sp_callWaiting
    @ExtNo varchar(20)
AS
BEGIN
    SELECT Caller_Id, API_NO, State, SrNo, ISNULL(Client_Id, '') Client_Id, ACD_Code_Ext, DID_No, Unique_Id
    FROM Admin_Extention_Master WHERE (Caller_Id IS NOT NULL OR API_NO != '') AND Extention_No = @ExtNo
END
GO

-- CallWaiting.aspx: the record of the caller @PhoneNo in process @Pid (the latest), shown as its fields' names and values
-- when the call rings. Dynamic SQL, since the master is the process's own table.
CREATE PROCEDURE dbo.getCustomerDetailsOnRing
    @Pid int,
    @PhoneNo varchar(20)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT TOP 1 * FROM Process_' + CONVERT(varchar(10), @Pid) + N'_Master WHERE Phone_No = @PhoneNo ORDER BY Master_Id DESC'
    EXEC sp_executesql @Sql, N'@PhoneNo varchar(20)', @PhoneNo
END
GO

-- Qa/Default2.aspx (417_part): the QA reports over the audits (QA_AgentDetails) of team lead @TLId, agent @AgentId,
-- auditor @QAId and process @Process_Id ('', '0' or '--select--': any), audited from @FromDate to @ToDate (yyyy-mm-dd,
-- or '': open), or in month @Month (yyyy-mm or a date in it) for the week-wise reports; a QA agent (user @UserId in
-- the group 'Quality Agent') sees only his own audits, a team lead ('Quality TL') only his team's. Score is the audit's
-- score (External_Performance), averaged; a fatal call is one with Fatal_Error_Call set; a sale is an audit of a call
-- whose disposition is the process's lead disposition (QA_Page_Master1.Lead_Disposition); weeks are days 1-7, 8-14 ...
-- of the month. Dynamic SQL, since a sale is read from the audited call in the process's own log.
CREATE PROCEDURE dbo.QA_Report
    @Report varchar(30),
    @TLId varchar(50),
    @AgentId varchar(50),
    @QAId varchar(50),
    @FromDate varchar(30),
    @ToDate varchar(30),
    @Process_Id varchar(10),
    @UserId varchar(20),
    @Month varchar(30) = ''
AS
BEGIN
    DECLARE @UserName varchar(50), @UserType varchar(50), @Logs nvarchar(max), @From nvarchar(max), @Score nvarchar(200), @Sale nvarchar(200),
        @Week nvarchar(200), @Weeks nvarchar(max), @Sql nvarchar(max)
    SELECT @UserName = U.User_Name, @UserType = G.Group_Name FROM User_Master U LEFT JOIN User_Mastre_Group_Rights G ON G.Group_Id = U.User_Group_Id
        WHERE CONVERT(varchar(20), U.User_Id) = @UserId
    SET @UserType = ISNULL(@UserType, '')
    IF ISNULL(@Month, '') <> ''
    BEGIN
        SET @FromDate = CONVERT(varchar(10), CONVERT(datetime, CASE WHEN LEN(@Month) = 7 THEN @Month + '-01' ELSE @Month END), 120)
        SET @FromDate = LEFT(@FromDate, 8) + '01'
        SET @ToDate = CONVERT(varchar(10), DATEADD(dd, -1, DATEADD(mm, 1, CONVERT(datetime, @FromDate))), 120)
    END
    SET @Logs = (SELECT N' UNION ALL SELECT ' + Q.Pid + N', Log_Id, CallStatus FROM Process_' + Q.Pid + N'_Log'
        FROM (SELECT DISTINCT CONVERT(varchar(10), Process_id) Pid FROM QA_Page_Master1 WHERE Process_id IN (SELECT P_id FROM QA_AgentDetails)) Q
        WHERE EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES T WHERE T.TABLE_NAME = 'Process_' + Q.Pid + '_Log') FOR XML PATH(''))
    SET @From = N' FROM QA_AgentDetails A LEFT JOIN Process P ON P.Pid = A.P_id LEFT JOIN QA_Page_Master1 M ON M.Process_id = A.P_id'
        + N' LEFT JOIN (SELECT 0 Pid, 0 Log_Id, '''' CallStatus' + ISNULL(@Logs, N'') + N') C ON C.Pid = A.P_id AND CONVERT(varchar(50), C.Log_Id) = A.Log_ID'
        + N' WHERE (@Process_Id IN ('''', ''0'', ''--select--'') OR CONVERT(varchar(10), A.P_id) = @Process_Id)'
        + N' AND (@TLId IN ('''', ''--select--'') OR A.TLname = @TLId)'
        + N' AND (@AgentId IN ('''', ''--select--'') OR A.Agent_Name = @AgentId)'
        + N' AND (@QAId IN ('''', ''--select--'') OR A.Auditor_Name = @QAId)'
        + N' AND (@FromDate = '''' OR A.Date_of_Audit >= CONVERT(datetime, NULLIF(@FromDate, '''')))'
        + N' AND (@ToDate = '''' OR A.Date_of_Audit < DATEADD(dd, 1, CONVERT(datetime, NULLIF(@ToDate, ''''))))'
        + N' AND (@UserType <> ''Quality Agent'' OR A.Auditor_Name = @UserName)'
        + N' AND (@UserType <> ''Quality TL'' OR A.TLname = @UserName)'
    SET @Score = N'CONVERT(decimal(10,2), AVG(CONVERT(decimal(10,2), A.External_Performance)))'
    SET @Sale = N'CASE WHEN C.CallStatus = M.Lead_Disposition THEN 1 ELSE 0 END'
    SET @Week = N'(DATEPART(dd, A.Date_of_Audit) - 1) / 7 + 1'
    SET @Weeks = N'CONVERT(decimal(10,2), AVG(CASE WHEN ' + @Week + N' = 1 THEN CONVERT(decimal(10,2), A.External_Performance) END)) Week1,'
        + N' CONVERT(decimal(10,2), AVG(CASE WHEN ' + @Week + N' = 2 THEN CONVERT(decimal(10,2), A.External_Performance) END)) Week2,'
        + N' CONVERT(decimal(10,2), AVG(CASE WHEN ' + @Week + N' = 3 THEN CONVERT(decimal(10,2), A.External_Performance) END)) Week3,'
        + N' CONVERT(decimal(10,2), AVG(CASE WHEN ' + @Week + N' = 4 THEN CONVERT(decimal(10,2), A.External_Performance) END)) Week4,'
        + N' CONVERT(decimal(10,2), AVG(CASE WHEN ' + @Week + N' = 5 THEN CONVERT(decimal(10,2), A.External_Performance) END)) Week5,'
        + N' ' + @Score + N' Month_Score'
    IF @Report = 'AgentWise'
        SET @Sql = N'SELECT A.Agent_Name, COUNT(*) Audits, ' + @Score + N' Score, SUM(CASE WHEN A.Fatal_Error_Call > 0 THEN 1 ELSE 0 END) Fatal_Calls'
            + @From + N' GROUP BY A.Agent_Name ORDER BY A.Agent_Name'
    ELSE IF @Report = 'AgentWiseWeekWise'
        SET @Sql = N'SELECT A.Agent_Name, ' + @Weeks + @From + N' GROUP BY A.Agent_Name ORDER BY A.Agent_Name'
    ELSE IF @Report = 'DefectAnalysis'
        SET @Sql = N'SELECT REPLACE(REPLACE(D.Parameter_Name, ''['', ''''), '']'', '''') Parameter_Name, REPLACE(REPLACE(D.Question, ''['', ''''), '']'', '''') Question,'
            + N' COUNT(*) Audits, SUM(CASE WHEN D.rating = ''No'' THEN 1 ELSE 0 END) Defects,'
            + N' CONVERT(decimal(10,2), 100.0 * SUM(CASE WHEN D.rating = ''No'' THEN 1 ELSE 0 END) / COUNT(*)) Defect_Percent'
            + REPLACE(@From, N' WHERE ', N' JOIN QA_MonitoringFormDetails D ON D.Q_id = A.Q_id WHERE ')
            + N' GROUP BY D.Parameter_Name, D.Question ORDER BY Defects DESC, Parameter_Name, Question'
    ELSE IF @Report = 'FTRStatus'
        SET @Sql = N'SELECT ISNULL(A.FTR, '''') FTR, COUNT(*) Audits, CONVERT(decimal(10,2), 100.0 * COUNT(*) / SUM(COUNT(*)) OVER ()) Audit_Percent'
            + @From + N' GROUP BY ISNULL(A.FTR, '''') ORDER BY FTR'
    ELSE IF @Report = 'TeamWiseScore'
        SET @Sql = N'SELECT A.TLname, REPLACE(REPLACE(D.Parameter_Name, ''['', ''''), '']'', '''') Parameter_Name,'
            + N' CONVERT(decimal(10,2), 100 * SUM(CONVERT(decimal(18,2), D.Agents_Grade)) / NULLIF(SUM(CONVERT(decimal(18,2), D.Applicable_Weightage)), 0)) Score'
            + REPLACE(@From, N' WHERE ', N' JOIN QA_MonitoringFormDetails D ON D.Q_id = A.Q_id WHERE ')
            + N' GROUP BY A.TLname, D.Parameter_Name ORDER BY A.TLname, Parameter_Name'
    ELSE IF @Report = 'SaleWise'
        SET @Sql = N'SELECT A.Agent_Name, SUM(' + @Sale + N') Sale_Audits,'
            + N' CONVERT(decimal(10,2), AVG(CASE WHEN ' + @Sale + N' = 1 THEN CONVERT(decimal(10,2), A.External_Performance) END)) Sale_Score,'
            + N' SUM(1 - ' + @Sale + N') NonSale_Audits,'
            + N' CONVERT(decimal(10,2), AVG(CASE WHEN ' + @Sale + N' = 0 THEN CONVERT(decimal(10,2), A.External_Performance) END)) NonSale_Score'
            + @From + N' GROUP BY A.Agent_Name ORDER BY A.Agent_Name'
    ELSE IF @Report = 'SaleWiseWeekWise'
        SET @Sql = N'SELECT ' + @Week + N' Week, SUM(' + @Sale + N') Sale_Audits,'
            + N' CONVERT(decimal(10,2), AVG(CASE WHEN ' + @Sale + N' = 1 THEN CONVERT(decimal(10,2), A.External_Performance) END)) Sale_Score,'
            + N' SUM(1 - ' + @Sale + N') NonSale_Audits,'
            + N' CONVERT(decimal(10,2), AVG(CASE WHEN ' + @Sale + N' = 0 THEN CONVERT(decimal(10,2), A.External_Performance) END)) NonSale_Score'
            + @From + N' GROUP BY ' + @Week + N' ORDER BY Week'
    ELSE IF @Report = 'Performers'
        SET @Sql = N'SELECT RANK() OVER (ORDER BY AVG(CONVERT(decimal(10,2), A.External_Performance)) DESC) Rank_No, A.Agent_Name, COUNT(*) Audits, ' + @Score + N' Score,'
            + N' SUM(CASE WHEN A.Fatal_Error_Call > 0 THEN 1 ELSE 0 END) Fatal_Calls' + @From + N' GROUP BY A.Agent_Name ORDER BY Rank_No, A.Agent_Name'
    ELSE IF @Report = 'PerformersWeekWise'
        SET @Sql = N'SELECT RANK() OVER (ORDER BY AVG(CONVERT(decimal(10,2), A.External_Performance)) DESC) Rank_No, A.Agent_Name, ' + @Weeks
            + @From + N' GROUP BY A.Agent_Name ORDER BY Rank_No, A.Agent_Name'
    ELSE IF @Report = 'DQR'
        SET @Sql = N'SELECT A.Q_id, P.Process_Name, A.Date_of_Call, A.Date_of_Audit, A.Agent_Name, A.TLname, A.Auditor_Name, A.Customer_Name, A.Mobile,'
            + N' A.Log_ID, A.Disposition, A.FTR, A.External_Performance Score, A.Internal_Performance, A.Fatal_Error_Call, A.call_summary,'
            + N' A.areas_of_strength, A.areas_of_development' + @From + N' ORDER BY A.Date_of_Audit, A.Q_id'
    ELSE IF @Report = 'QAWise'
        SET @Sql = N'SELECT A.Auditor_Name, COUNT(*) Audits, COUNT(DISTINCT A.Agent_Name) Agents, ' + @Score + N' Score,'
            + N' SUM(CASE WHEN A.Fatal_Error_Call > 0 THEN 1 ELSE 0 END) Fatal_Calls' + @From + N' GROUP BY A.Auditor_Name ORDER BY A.Auditor_Name'
    ELSE IF @Report = 'TLWise'
        SET @Sql = N'SELECT A.TLname, COUNT(DISTINCT A.Agent_Name) Agents, COUNT(*) Audits, ' + @Score + N' Score,'
            + N' SUM(CASE WHEN A.Fatal_Error_Call > 0 THEN 1 ELSE 0 END) Fatal_Calls' + @From + N' GROUP BY A.TLname ORDER BY A.TLname'
    ELSE IF @Report = 'AgentWiseDetail'
        SET @Sql = N'SELECT A.Agent_Name, MAX(A.TLname) TLname, COUNT(*) Audits, ' + @Score + N' Score,'
            + N' CONVERT(decimal(10,2), AVG(CONVERT(decimal(10,2), A.Internal_Performance))) Internal_Score,'
            + N' SUM(CASE WHEN A.Fatal_Error_Call > 0 THEN 1 ELSE 0 END) Fatal_Calls, SUM(CASE WHEN A.FTR = ''Yes'' THEN 1 ELSE 0 END) FTR_Calls'
            + @From + N' GROUP BY A.Agent_Name ORDER BY A.Agent_Name'
    EXEC sp_executesql @Sql, N'@TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @Process_Id varchar(10), @UserName varchar(50), @UserType varchar(50)',
        @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserName, @UserType
END
GO

-- Agent Wise Graph: each agent's audits, score and fatal calls.
CREATE PROCEDURE dbo.QA_AGENT_WISE_report
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'AgentWise', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- Defect Analysis: each question's answers and those marked No (defects).
CREATE PROCEDURE dbo.QA_Defect_Analysis_report
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'DefectAnalysis', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- FTR Status: the audits by first-time-right answer, with their share.
CREATE PROCEDURE dbo.QA_FTR_Status_Report
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'FTRStatus', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- Team Wise Score: each team lead's team score by audit parameter (grades over applicable weightage).
CREATE PROCEDURE dbo.QA_Team_Wise_Score_Report
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'TeamWiseScore', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- Sale Wise: each agent's audits and score on sale calls and on other calls.
CREATE PROCEDURE dbo.QA_Sale_Wise_Report
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'SaleWise', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- Performers: the agents ranked by score.
CREATE PROCEDURE dbo.QA_Performers_Report
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'Performers', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- DQR: the audits themselves, one row each (also exported to a spreadsheet).
CREATE PROCEDURE dbo.QA_DQR_Report
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'DQR', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- QA Wise: each auditor's audits, agents audited, score and fatal calls.
CREATE PROCEDURE dbo.QA_AuditWISE_report
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'QAWise', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- TL Wise: each team lead's agents, audits, score and fatal calls.
CREATE PROCEDURE dbo.QA_TL_WISE_REPORT
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'TLWise', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- Agent Wise Summary: each agent's team lead, audits, score, internal score, fatal and first-time-right calls.
CREATE PROCEDURE dbo.QA_Telecaller_WISE_report
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @FromDate varchar(30), @ToDate varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'AgentWiseDetail', @TLId, @AgentId, @QAId, @FromDate, @ToDate, @Process_Id, @UserId
GO

-- Agent Wise Graph by week: each agent's score in each week of month @Month and in the month.
CREATE PROCEDURE dbo.QA_AGENT_WISE_Report_WeekWise
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @Month varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'AgentWiseWeekWise', @TLId, @AgentId, @QAId, '', '', @Process_Id, @UserId, @Month
GO

-- Sale Wise by week: the audits and score on sale and other calls in each week of month @Month.
CREATE PROCEDURE dbo.QA_Sale_Wise_Report_WeekWise
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @Month varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'SaleWiseWeekWise', @TLId, @AgentId, @QAId, '', '', @Process_Id, @UserId, @Month
GO

-- Performers by week: the agents ranked by their score in month @Month, with each week's score.
CREATE PROCEDURE dbo.QA_Performers_Report_WeekWise
    @TLId varchar(50), @AgentId varchar(50), @QAId varchar(50), @Month varchar(30), @ReportType varchar(30), @Process_Id varchar(10), @UserId varchar(20)
AS
    EXEC QA_Report 'PerformersWeekWise', @TLId, @AgentId, @QAId, '', '', @Process_Id, @UserId, @Month
GO

-- Deep/Bulk_SMS_Email.aspx (421_part) hands the campaign file's numbers over as this table type: a mobile number and an
-- e-mail id a row.
CREATE TYPE dbo.IxviNexBulkSMSEMAIL AS TABLE (Phone_No varchar(20) NULL, Email_Id varchar(200) NULL)
GO

-- Deep/Bulk_SMS_Email.aspx: queues for each row of @IxviNexBulkSMSEMAIL an SMS (@Action 1), an e-mail (2) or both (3) for
-- process @pid: the SMS in SMS_Log with the process's latest SMS template (Template_Master), the e-mail in Email_Log with
-- the latest e-mail template (Email_Template), from the process's default e-mail account; then how many of each it queued.
CREATE PROCEDURE dbo.usp_IxviNexBulkSMSEMAIL
    @IxviNexBulkSMSEMAIL dbo.IxviNexBulkSMSEMAIL READONLY,
    @pid int,
    @Action varchar(10)
AS
BEGIN
    DECLARE @Sms nvarchar(max), @Subject nvarchar(max), @Mail nvarchar(max), @Account int, @From varchar(100), @SmsCount int, @MailCount int
    SET @SmsCount = 0
    SET @MailCount = 0
    SET @Sms = (SELECT TOP 1 Template_Text FROM Template_Master WHERE Process_Id = @pid ORDER BY Template_Id DESC)
    SET @Subject = (SELECT TOP 1 Email_Subject FROM Email_Template ORDER BY Email_Template_Id DESC)
    SET @Mail = (SELECT TOP 1 Email_Content FROM Email_Template ORDER BY Email_Template_Id DESC)
    SET @Account = (SELECT TOP 1 Account_Id FROM Email_Accounts WHERE Process_Id = @pid ORDER BY IsDefault DESC, Account_Id)
    SET @From = (SELECT Email_Id FROM Email_Accounts WHERE Account_Id = @Account)
    IF @Action IN ('1', '3') AND @Sms IS NOT NULL
    BEGIN
        INSERT INTO SMS_Log (Log_Date, Phone_No, SMS_Message, Delivery_Status, Pid, SAN_SMS_STATUS)
        SELECT GETDATE(), T.Phone_No, @Sms, 'MSG Queued', @pid, 0 FROM @IxviNexBulkSMSEMAIL T WHERE ISNULL(T.Phone_No, '') <> ''
        SET @SmsCount = @@ROWCOUNT
    END
    IF @Action IN ('2', '3') AND @Mail IS NOT NULL AND @Account IS NOT NULL
    BEGIN
        INSERT INTO Email_Log (Log_Date, From_Email, To_EMail, Subject, EMail_Message, Status, Account_Id, SAN_Email_STATUS, Pid)
        SELECT GETDATE(), @From, T.Email_Id, @Subject, @Mail, 'MSG Queued', @Account, 0, @pid FROM @IxviNexBulkSMSEMAIL T WHERE ISNULL(T.Email_Id, '') <> ''
        SET @MailCount = @@ROWCOUNT
    END
    SELECT @SmsCount SMS_Queued, @MailCount Email_Queued
END
GO

-- JalraBex/getIMStatus.aspx (456_part): the leads of campaign @CID of process @PID by status: their disposition, or
-- Dialed / Pending while they have none. Dynamic SQL, since the mapping is the process's own table.
CREATE PROCEDURE dbo.GETJALRABEXSTATUS
    @PID int,
    @CID int
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT S.Status, COUNT(*) Leads FROM (SELECT ISNULL(NULLIF(Disposition, ''''), CASE WHEN ISNULL(Dialed, 0) = 1 THEN ''Dialed'' ELSE ''Pending'' END) Status'
        + N' FROM Campaign_' + CONVERT(varchar(10), @PID) + N'_Mapping WHERE Campaign_Id = @CID) S GROUP BY S.Status ORDER BY S.Status'
    EXEC sp_executesql @Sql, N'@CID int', @CID
END
GO

-- EvvatraLead.aspx (497_part): the leads of campaign @CampaignId of process @Pid as one row of counts, each column a status
-- that the page lists the leads of (SAN_get_all_leads_details): Total, Pending (not dialed yet), then one column per
-- disposition that the campaign's leads carry. Dynamic SQL, since the mapping is the process's own table.
CREATE PROCEDURE dbo.SAN_LEADS_REPORT
    @Pid int,
    @CampaignId int
AS
BEGIN
    DECLARE @Map nvarchar(100), @Sql nvarchar(max)
    SET @Map = N'Campaign_' + CONVERT(varchar(10), @Pid) + N'_Mapping'
    SET @Sql = N'DECLARE @Cols nvarchar(max)'
        + N' SET @Cols = (SELECT N'', SUM(CASE WHEN Disposition = N'''''' + REPLACE(D.Disposition, '''''''', '''''''''''') + N'''''' THEN 1 ELSE 0 END) ['' + REPLACE(D.Disposition, '']'', '''') + '']'''
        + N' FROM (SELECT DISTINCT Disposition FROM ' + @Map + N' WHERE Campaign_Id = @CampaignId AND ISNULL(Disposition, '''') <> '''') D FOR XML PATH(''''))'
        + N' SET @Cols = N''SELECT COUNT(*) Total, SUM(CASE WHEN ISNULL(Dialed, 0) = 0 THEN 1 ELSE 0 END) Pending'' + ISNULL(@Cols, N'''')'
        + N' + N'' FROM ' + @Map + N' WHERE Campaign_Id = '' + CONVERT(varchar(10), @CampaignId)'
        + N' EXEC sp_executesql @Cols'
    EXEC sp_executesql @Sql, N'@CampaignId int', @CampaignId
END
GO

-- EvvatraLead.aspx: the leads of campaign @CampaignId of process @Pid in status @Status (Total: all; Pending: not dialed
-- yet; else that disposition), with their customer record; dynamic SQL over the process's own tables.
CREATE PROCEDURE dbo.SAN_get_all_leads_details
    @Pid int,
    @CampaignId int,
    @Status varchar(100)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT C.SrNo, C.Disposition, C.Last_Call_Time, C.Call_Again_Time, C.No_Of_Attempts, M.*'
        + N' FROM Campaign_' + CONVERT(varchar(10), @Pid) + N'_Mapping C JOIN Process_' + CONVERT(varchar(10), @Pid) + N'_Master M ON M.Master_Id = C.Customer_Id'
        + N' WHERE C.Campaign_Id = @CampaignId AND (@Status = ''Total'' OR (@Status = ''Pending'' AND ISNULL(C.Dialed, 0) = 0) OR C.Disposition = @Status)'
        + N' ORDER BY C.SrNo'
    EXEC sp_executesql @Sql, N'@CampaignId int, @Status varchar(100)', @CampaignId, @Status
END
GO

-- QA/QualityMonitoringForm.aspx (502_part): the audits of call log @Log_id, newest first (the grid's Logs button opens one by Q_id).
CREATE PROCEDURE dbo.QA_LogDetails
    @Log_id varchar(20)
AS
BEGIN
    SELECT A.Q_id, P.Process_Name, A.Agent_Name, A.Auditor_Name, A.TLname, A.Date_of_Audit, A.Disposition, A.FTR, A.External_Performance Score
    FROM QA_AgentDetails A LEFT JOIN Process P ON P.Pid = A.P_id
    WHERE A.Log_ID = @Log_id ORDER BY A.Q_id DESC
END
GO

-- QA/QualityMonitoringForm.aspx and Dashboard.aspx: audit @Q_id in five results: the audit; its score by parameter
-- (weightage, applicable weightage, the agent's grade); its answers; the QA assignments of its call (by the manager,
-- QA_Assign_Log, and by the team lead, QA_Assign_Log_ByTL); the team lead's remarks.
CREATE PROCEDURE dbo.QA_LogDetailsWithQ_ID
    @Q_id varchar(20)
AS
BEGIN
    SELECT A.Q_id, P.Process_Name, A.Log_ID, A.Agent_Name, A.Auditor_Name, A.TLname, A.Date_of_Call, A.Date_of_Audit, A.Customer_Name, A.Mobile,
        A.Disposition, A.FTR, A.External_Performance Score, A.Internal_Performance, A.Fatal_Error_Call, A.call_summary, A.areas_of_strength, A.areas_of_development
    FROM QA_AgentDetails A LEFT JOIN Process P ON P.Pid = A.P_id WHERE CONVERT(varchar(20), A.Q_id) = @Q_id
    SELECT REPLACE(REPLACE(D.Parameter_Name, '[', ''), ']', '') Parameter_Name, SUM(CONVERT(decimal(18,2), D.Weightage)) Weightage,
        SUM(CONVERT(decimal(18,2), D.Applicable_Weightage)) Applicable_Weightage, SUM(CONVERT(decimal(18,2), D.Agents_Grade)) Agents_Grade
    FROM QA_MonitoringFormDetails D WHERE CONVERT(varchar(20), D.Q_id) = @Q_id GROUP BY D.Parameter_Name ORDER BY MIN(D.Order_No), Parameter_Name
    SELECT REPLACE(REPLACE(D.Parameter_Name, '[', ''), ']', '') Parameter_Name, REPLACE(REPLACE(D.Question, '[', ''), ']', '') Question,
        REPLACE(REPLACE(D.Status, '[', ''), ']', '') Status, D.Weightage, D.Applicable_Weightage, D.Agents_Grade, D.rating, D.QA_comment
    FROM QA_MonitoringFormDetails D WHERE CONVERT(varchar(20), D.Q_id) = @Q_id ORDER BY D.Parameter_Name, D.Order_No
    SELECT G.Assigned_By, G.Assign_To, G.Assign_date FROM (
        SELECT L.Manager Assigned_By, L.Assign_To, L.Assign_date, L.Process_ID, L.Log_Id FROM QA_Assign_Log L
        UNION ALL SELECT T.TL, T.Assign_To, T.Assign_date, T.Process_ID, T.Log_Id FROM QA_Assign_Log_ByTL T) G
    JOIN QA_AgentDetails A ON A.P_id = G.Process_ID AND A.Log_ID = CONVERT(varchar(50), G.Log_Id)
    WHERE CONVERT(varchar(20), A.Q_id) = @Q_id ORDER BY G.Assign_date
    SELECT A.TL_Remarks FROM QA_AgentDetails A WHERE CONVERT(varchar(20), A.Q_id) = @Q_id AND A.TL_Remarks IS NOT NULL
END
GO

-- ImportMaster.aspx (544_part), after an import into file @File_Id of process @Pid (in campaign @Campaign_Id, NULL: any):
-- the file's leads that no agent is mapped to go to the agent of the process's first rule (Process_Rule_Master, by
-- Order_No) whose field holds the rule's value. Dynamic SQL, since the tables are the process's own.
CREATE PROCEDURE dbo.AfterImportCampaignUpdate
    @Pid int,
    @File_Id int,
    @Campaign_Id int = NULL
AS
BEGIN
    DECLARE @P nvarchar(10), @Sql nvarchar(max)
    SET @P = CONVERT(nvarchar(10), @Pid)
    SET @Sql = (SELECT N' UPDATE C SET Agent_Id = N''' + REPLACE(R.Agent_Name, '''', '''''') + N''' FROM Campaign_' + @P + N'_Mapping C JOIN Process_' + @P
        + N'_Master M ON M.Master_Id = C.Customer_Id WHERE C.File_Id = @File_Id AND (@Campaign_Id IS NULL OR C.Campaign_Id = @Campaign_Id)'
        + N' AND ISNULL(C.Agent_Id, '''') = '''' AND CONVERT(varchar(200), M.[' + R.Field_Name + N']) = N''' + REPLACE(R.Field_Value, '''', '''''') + N''';'
        FROM Process_Rule_Master R WHERE R.Process_Id = @Pid AND ISNULL(R.Agent_Name, '') <> ''
        AND EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS C WHERE C.TABLE_NAME = 'Process_' + @P + '_Master' AND C.COLUMN_NAME = R.Field_Name)
        ORDER BY R.Order_No FOR XML PATH(''))
    IF @Sql IS NOT NULL
        EXEC sp_executesql @Sql, N'@File_Id int, @Campaign_Id int', @File_Id, @Campaign_Id
END
GO

-- videocallingcustomer.aspx (564_part): the agent who takes a customer's video call in campaign @CID: the signed-in
-- agent of an extension logged in to the campaign (Extention_ACD) who has been idle longest.
CREATE PROCEDURE dbo.getAgentForVideoCalling
    @CID int
AS
BEGIN
    SELECT TOP 1 E.Extention_No, E.Agent_Name FROM Admin_Extention_Master E JOIN Extention_ACD A ON A.Extention_No = E.Extention_No
    WHERE A.Campaign_Id = @CID AND ISNULL(E.Agent_Name, '') <> '' AND E.CRM_State = 'Idle' AND ISNULL(A.Pause_Extention, 0) = 0
    ORDER BY E.State_Time
END
GO

-- ContactMaster.aspx (570_part) and CallTransfer.aspx: the sub-records (Process_<Pid>_Master_Sub) of customer @Master_Id
-- of process @Pid, Sub_Master_Id first. Dynamic SQL, since the table is the process's own.
CREATE PROCEDURE dbo.GetMasterSub
    @Pid int,
    @Master_Id int
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_' + CONVERT(varchar(10), @Pid) + '_Master_Sub')
        RETURN
    SET @Sql = N'SELECT * FROM Process_' + CONVERT(varchar(10), @Pid) + N'_Master_Sub WHERE Master_Id = @Master_Id ORDER BY Sub_Master_Id'
    EXEC sp_executesql @Sql, N'@Master_Id int', @Master_Id
END
GO

-- ObtanixDashboard.aspx (576_part): the doctors of department @Department, as process 1's calls name them (its log
-- fields Department and Doctor). Dynamic SQL, since those fields are the process's own.
CREATE PROCEDURE dbo.GetDoctor
    @Department varchar(100)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    IF (SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Process_1_Log' AND COLUMN_NAME IN ('Department', 'Doctor')) < 2
        RETURN
    SET @Sql = N'SELECT DISTINCT Doctor FROM Process_1_Log WHERE Department = @Department AND ISNULL(Doctor, '''') <> '''' ORDER BY Doctor'
    EXEC sp_executesql @Sql, N'@Department varchar(100)', @Department
END
GO

-- CallTransfer.aspx (511_CallBack) and CRMAppApi.aspx's GetNextCall (180_part): the next lead for agent @AgentName in
-- campaign @CampaignId of process @Pid: not dialed, no callback set, not DNC, in an active file, mapped to no agent or to
-- this one, and meeting @Condition (" AND ..." on the mapping's columns); as Master_Id, Phone_No, SrNo. Dynamic SQL,
-- since the tables are the process's own.
CREATE PROCEDURE dbo.getProgressiveData
    @Pid int,
    @CampaignId int,
    @AgentName varchar(50),
    @Condition nvarchar(max) = ''
AS
BEGIN
    DECLARE @P nvarchar(10), @Sql nvarchar(max)
    SET @P = CONVERT(nvarchar(10), @Pid)
    SET @Sql = N'SELECT TOP 1 M.Master_Id, M.Phone_No, C.SrNo FROM Campaign_' + @P + N'_Mapping C JOIN Process_' + @P + N'_Master M ON M.Master_Id = C.Customer_Id'
        + N' JOIN File_' + @P + N'_Master F ON F.File_Id = C.File_Id'
        + N' WHERE C.Campaign_Id = @CampaignId AND ISNULL(C.Dialed, 0) = 0 AND C.Call_Again_Time IS NULL AND ISNULL(C.Do_Not_Call, 0) = 0'
        + N' AND ISNULL(M.SAN_DNC, 0) = 0 AND F.isActive = 1 AND (ISNULL(C.Agent_Id, '''') = '''' OR C.Agent_Id = @AgentName)' + ISNULL(@Condition, N'')
        + N' ORDER BY C.SrNo'
    EXEC sp_executesql @Sql, N'@CampaignId int, @AgentName varchar(50)', @CampaignId, @AgentName
END
GO

-- Calltransfer.aspx (329_part) and CallTransfer.aspx, when the process dials in its own order: the next lead of campaign
-- @CampaignId of process @Pid, whichever agent it is mapped to; as getProgressiveData gives it.
CREATE PROCEDURE dbo.NextPhoneNo
    @Pid int,
    @CampaignId int
AS
BEGIN
    DECLARE @P nvarchar(10), @Sql nvarchar(max)
    SET @P = CONVERT(nvarchar(10), @Pid)
    SET @Sql = N'SELECT TOP 1 M.Master_Id, M.Phone_No, C.SrNo FROM Campaign_' + @P + N'_Mapping C JOIN Process_' + @P + N'_Master M ON M.Master_Id = C.Customer_Id'
        + N' JOIN File_' + @P + N'_Master F ON F.File_Id = C.File_Id'
        + N' WHERE C.Campaign_Id = @CampaignId AND ISNULL(C.Dialed, 0) = 0 AND C.Call_Again_Time IS NULL AND ISNULL(C.Do_Not_Call, 0) = 0'
        + N' AND ISNULL(M.SAN_DNC, 0) = 0 AND F.isActive = 1 ORDER BY C.SrNo'
    EXEC sp_executesql @Sql, N'@CampaignId int', @CampaignId
END
GO

-- Admin/Report.aspx's CDR reports (296_part's branches, opened by Admin/ACDReports.aspx): the calls in CDR (with the
-- extension and DID they came through, whose groups the condition may name) that meet @sSQlCondition / @SqlCondition
-- (" AND ..."); times in seconds, as getACDReport gives them. 'Group Abandon/Answered (Hourly)': getACDReport's totals
-- for each slot of @sDuration minutes (60 when none).
CREATE PROCEDURE dbo.getACDReportHourly
    @SqlCondition nvarchar(max),
    @sDuration varchar(10) = '60'
AS
BEGIN
    DECLARE @Slot nvarchar(200), @Sql nvarchar(max)
    IF ISNULL(@sDuration, '') = '' OR @sDuration LIKE '%[^0-9]%' OR REPLACE(@sDuration, '0', '') = ''
        SET @sDuration = '60'
    SET @Slot = N'DATEADD(mi, DATEDIFF(mi, 0, CDR.Start_Time) / ' + @sDuration + N' * ' + @sDuration + N', 0)'
    SET @Sql = N'SELECT ' + @Slot + N' Time_Slot, SUM(CASE WHEN CDR.out_in = ''In'' AND CDR.Acd_Time IS NOT NULL THEN 1 ELSE 0 END) Call_Offred,'
        + N' SUM(CASE WHEN CDR.out_in = ''Out'' THEN 1 ELSE 0 END) Outgoing,'
        + N' SUM(CASE WHEN CDR.Acd_Time IS NOT NULL AND CDR.Agent_Time IS NOT NULL THEN 1 ELSE 0 END) Call_Ansd,'
        + N' SUM(CASE WHEN CDR.Acd_Time IS NOT NULL AND CDR.Agent_Time IS NULL THEN 1 ELSE 0 END) Call_Abnd,'
        + N' ISNULL(SUM(DATEDIFF(ss, CDR.Acd_Time, CDR.Agent_Time)), 0) Ring_Time,'
        + N' ISNULL(AVG(DATEDIFF(ss, CDR.Acd_Time, CDR.Agent_Time)), 0) Wait_Before_Ans,'
        + N' ISNULL(AVG(CASE WHEN CDR.Agent_Time IS NOT NULL THEN DATEDIFF(ss, CDR.Agent_Time, CDR.End_Time) END), 0) Avg_Talk_Time,'
        + N' COUNT(DISTINCT CDR.Agent_Name) Avg_No_Of_Agent'
        + N' FROM CDR LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_No = Admin_Extention_Master.Extention_No LEFT OUTER JOIN DID_Master ON CDR.DID_No = DID_Master.DID_No'
        + N' WHERE CDR.out_in <> ''ACD'' ' + ISNULL(@SqlCondition, N'') + N' GROUP BY ' + @Slot + N' ORDER BY Time_Slot'
    EXEC sp_executesql @Sql
END
GO

-- 'Date Wise CDR' and 'Extension Wise CDR' (and the DID e-mail of it): the calls themselves, by start time.
CREATE PROCEDURE dbo.getDateWiseCDR
    @sSQlCondition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT CDR.Start_Time, CDR.Phone_No, CDR.Agent_Name, CDR.Called_No, CDR.DID_No, CDR.Trunk_No, CDR.out_in, CDR.Acd_Code, CDR.Acd_Time,'
        + N' CDR.Agent_Time, CDR.End_Time, CDR.Durn, CDR.Reason, CDR.Rec_File'
        + N' FROM CDR LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_No = Admin_Extention_Master.Extention_No LEFT OUTER JOIN DID_Master ON CDR.DID_No = DID_Master.DID_No'
        + N' WHERE CDR.out_in <> ''ACD'' ' + ISNULL(@sSQlCondition, N'') + N' ORDER BY CDR.Start_Time'
    EXEC sp_executesql @Sql
END
GO

-- 'Agent CDR Summary': each agent's calls in and out, those answered, and their talk time (CDR's durn) in all and on average.
CREATE PROCEDURE dbo.getAgentCDRSummary
    @sSQlCondition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT CDR.Agent_Name, COUNT(*) Calls, SUM(CASE WHEN CDR.out_in = ''In'' THEN 1 ELSE 0 END) Incoming, SUM(CASE WHEN CDR.out_in = ''Out'' THEN 1 ELSE 0 END) Outgoing,'
        + N' SUM(CASE WHEN CDR.Agent_Time IS NOT NULL THEN 1 ELSE 0 END) Answered, ISNULL(SUM(CDR.Durn), 0) Total_Durn, ISNULL(AVG(CDR.Durn), 0) Avg_Durn'
        + N' FROM CDR LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_No = Admin_Extention_Master.Extention_No LEFT OUTER JOIN DID_Master ON CDR.DID_No = DID_Master.DID_No'
        + N' WHERE CDR.out_in <> ''ACD'' ' + ISNULL(@sSQlCondition, N'') + N' GROUP BY CDR.Agent_Name ORDER BY CDR.Agent_Name'
    EXEC sp_executesql @Sql
END
GO

-- 'Extension CDR Summary': the same for each extension (CDR's Phone_No).
CREATE PROCEDURE dbo.getExtensionCDRSummary
    @sSQlCondition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT CDR.Phone_No Extention_No, COUNT(*) Calls, SUM(CASE WHEN CDR.out_in = ''In'' THEN 1 ELSE 0 END) Incoming, SUM(CASE WHEN CDR.out_in = ''Out'' THEN 1 ELSE 0 END) Outgoing,'
        + N' SUM(CASE WHEN CDR.Agent_Time IS NOT NULL THEN 1 ELSE 0 END) Answered, ISNULL(SUM(CDR.Durn), 0) Total_Durn, ISNULL(AVG(CDR.Durn), 0) Avg_Durn'
        + N' FROM CDR LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_No = Admin_Extention_Master.Extention_No LEFT OUTER JOIN DID_Master ON CDR.DID_No = DID_Master.DID_No'
        + N' WHERE CDR.out_in <> ''ACD'' ' + ISNULL(@sSQlCondition, N'') + N' GROUP BY CDR.Phone_No ORDER BY CDR.Phone_No'
    EXEC sp_executesql @Sql
END
GO

-- 'Called End Summary': the calls by where they ended, as ACDReports.aspx names the places: at the IVR (never queued),
-- in the queue (no agent answered) or with an agent.
CREATE PROCEDURE dbo.getCalledEndSummary
    @sSQlCondition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT E.Call_End_At, COUNT(*) Calls FROM (SELECT CASE WHEN CDR.Acd_Time IS NULL THEN ''IVR'' WHEN CDR.Agent_Time IS NULL THEN ''Queue'' ELSE ''Agent'' END Call_End_At'
        + N' FROM CDR LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_No = Admin_Extention_Master.Extention_No LEFT OUTER JOIN DID_Master ON CDR.DID_No = DID_Master.DID_No'
        + N' WHERE CDR.out_in <> ''ACD'' ' + ISNULL(@sSQlCondition, N'') + N') E GROUP BY E.Call_End_At ORDER BY E.Call_End_At'
    EXEC sp_executesql @Sql
END
GO

-- 'Datewise Performance Report': getACDReport's totals for each day.
CREATE PROCEDURE dbo.getDatewisePerformanceReport
    @sSQlCondition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT CONVERT(date, CDR.Start_Time) Call_Date, SUM(CASE WHEN CDR.out_in = ''In'' AND CDR.Acd_Time IS NOT NULL THEN 1 ELSE 0 END) Call_Offred,'
        + N' SUM(CASE WHEN CDR.out_in = ''Out'' THEN 1 ELSE 0 END) Outgoing,'
        + N' SUM(CASE WHEN CDR.Acd_Time IS NOT NULL AND CDR.Agent_Time IS NOT NULL THEN 1 ELSE 0 END) Call_Ansd,'
        + N' SUM(CASE WHEN CDR.Acd_Time IS NOT NULL AND CDR.Agent_Time IS NULL THEN 1 ELSE 0 END) Call_Abnd,'
        + N' ISNULL(AVG(DATEDIFF(ss, CDR.Acd_Time, CDR.Agent_Time)), 0) Wait_Before_Ans,'
        + N' ISNULL(AVG(CASE WHEN CDR.Agent_Time IS NOT NULL THEN DATEDIFF(ss, CDR.Agent_Time, CDR.End_Time) END), 0) Avg_Talk_Time,'
        + N' COUNT(DISTINCT CDR.Agent_Name) Agents'
        + N' FROM CDR LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_No = Admin_Extention_Master.Extention_No LEFT OUTER JOIN DID_Master ON CDR.DID_No = DID_Master.DID_No'
        + N' WHERE CDR.out_in <> ''ACD'' ' + ISNULL(@sSQlCondition, N'') + N' GROUP BY CONVERT(date, CDR.Start_Time) ORDER BY Call_Date'
    EXEC sp_executesql @Sql
END
GO

-- 'Datewise Performance Report Type 2': for each day, the calls (CDR meeting @SqlCondition1) offered, answered and
-- abandoned with the average talk time, beside the agents' sign-in (AMS_Log's Login entries meeting @SqlCondition2:
-- their agents and seconds signed in).
CREATE PROCEDURE dbo.getACDPerformanceReportDateWise
    @SqlCondition1 nvarchar(max),
    @SqlCondition2 nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT ISNULL(C.Call_Date, A.Call_Date) Call_Date, ISNULL(C.Call_Offred, 0) Call_Offred, ISNULL(C.Call_Ansd, 0) Call_Ansd, ISNULL(C.Call_Abnd, 0) Call_Abnd,'
        + N' ISNULL(C.Avg_Talk_Time, 0) Avg_Talk_Time, ISNULL(A.Agents, 0) Agents, ISNULL(A.Login_Time, 0) Login_Time FROM'
        + N' (SELECT CONVERT(date, CDR.Start_Time) Call_Date, SUM(CASE WHEN CDR.out_in = ''In'' AND CDR.Acd_Time IS NOT NULL THEN 1 ELSE 0 END) Call_Offred,'
        + N' SUM(CASE WHEN CDR.Acd_Time IS NOT NULL AND CDR.Agent_Time IS NOT NULL THEN 1 ELSE 0 END) Call_Ansd,'
        + N' SUM(CASE WHEN CDR.Acd_Time IS NOT NULL AND CDR.Agent_Time IS NULL THEN 1 ELSE 0 END) Call_Abnd,'
        + N' AVG(CASE WHEN CDR.Agent_Time IS NOT NULL THEN DATEDIFF(ss, CDR.Agent_Time, CDR.End_Time) END) Avg_Talk_Time'
        + N' FROM CDR LEFT OUTER JOIN Admin_Extention_Master ON CDR.Phone_No = Admin_Extention_Master.Extention_No LEFT OUTER JOIN DID_Master ON CDR.DID_No = DID_Master.DID_No'
        + N' WHERE CDR.out_in <> ''ACD'' ' + ISNULL(@SqlCondition1, N'') + N' GROUP BY CONVERT(date, CDR.Start_Time)) C'
        + N' FULL OUTER JOIN (SELECT CONVERT(date, AMS_Log.Log_Date) Call_Date, COUNT(DISTINCT AMS_Log.Agent_Name) Agents,'
        + N' SUM(DATEDIFF(ss, AMS_Log.Log_Date, ISNULL(AMS_Log.End_Time, AMS_Log.Log_Date))) Login_Time'
        + N' FROM AMS_Log LEFT JOIN Campaign_Master ON Campaign_Master.Campaign_Id = AMS_Log.Campaign_Id WHERE AMS_Log.State = ''Login'' ' + ISNULL(@SqlCondition2, N'')
        + N' GROUP BY CONVERT(date, AMS_Log.Log_Date)) A ON A.Call_Date = C.Call_Date ORDER BY Call_Date'
    EXEC sp_executesql @Sql
END
GO

-- Admin/Report.aspx's AMS 'Campaign Summary' (opened by Admin/AMSLogReport.aspx): the agents' state entries (AMS_Log,
-- with their break and campaign, meeting @SqlCondition, " AND ...") for each campaign and state: how many, by how many
-- agents, and their seconds.
CREATE PROCEDURE dbo.getAMSCampaignSummary
    @SqlCondition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT Campaign_Master.Campaign_Name, AMS_Log.State, COUNT(*) Entries, COUNT(DISTINCT AMS_Log.Agent_Name) Agents,'
        + N' ISNULL(SUM(DATEDIFF(ss, AMS_Log.Log_Date, AMS_Log.End_Time)), 0) Duration'
        + N' FROM AMS_Log LEFT JOIN Agent_Break_Master ON AMS_Log.Break_Id = Agent_Break_Master.Break_Id LEFT JOIN Campaign_Master ON AMS_Log.Campaign_Id = Campaign_Master.Campaign_Id'
        + N' WHERE 1 = 1 ' + ISNULL(@SqlCondition, N'') + N' GROUP BY Campaign_Master.Campaign_Name, AMS_Log.State ORDER BY Campaign_Master.Campaign_Name, AMS_Log.State'
    EXEC sp_executesql @Sql
END
GO

-- 'Campaign Date Wise Summary': the same for each day.
CREATE PROCEDURE dbo.getAMSCampaignSummaryDateWise
    @SqlCondition nvarchar(max)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = N'SELECT CONVERT(date, AMS_Log.Log_Date) Log_Date, Campaign_Master.Campaign_Name, AMS_Log.State, COUNT(*) Entries, COUNT(DISTINCT AMS_Log.Agent_Name) Agents,'
        + N' ISNULL(SUM(DATEDIFF(ss, AMS_Log.Log_Date, AMS_Log.End_Time)), 0) Duration'
        + N' FROM AMS_Log LEFT JOIN Agent_Break_Master ON AMS_Log.Break_Id = Agent_Break_Master.Break_Id LEFT JOIN Campaign_Master ON AMS_Log.Campaign_Id = Campaign_Master.Campaign_Id'
        + N' WHERE 1 = 1 ' + ISNULL(@SqlCondition, N'') + N' GROUP BY CONVERT(date, AMS_Log.Log_Date), Campaign_Master.Campaign_Name, AMS_Log.State'
        + N' ORDER BY Log_Date, Campaign_Master.Campaign_Name, AMS_Log.State'
    EXEC sp_executesql @Sql
END
GO

-- The two EMI calculators' monthly breakup of amount @P at monthly rate @R over @N months of @Emi: each month's opening
-- balance, EMI, interest, principal and closing balance (the balance after k months: P(1+r)^k - EMI((1+r)^k - 1)/r).
CREATE PROCEDURE dbo.sp_EMI_Breakup
    @P float,
    @R float,
    @N int,
    @Emi float
AS
BEGIN
    WITH M (Month_No) AS (SELECT 1 UNION ALL SELECT Month_No + 1 FROM M WHERE Month_No < @N)
    SELECT B.Month_No, ROUND(B.Opening, 2) Opening_Balance, ROUND(@Emi, 2) EMI, ROUND(B.Opening * @R, 2) Interest, ROUND(@Emi - B.Opening * @R, 2) Principal,
        ROUND(B.Opening - (@Emi - B.Opening * @R), 2) Closing_Balance
    FROM (SELECT Month_No, CASE WHEN @R = 0 THEN @P - @Emi * (Month_No - 1)
        ELSE @P * POWER(1 + @R, Month_No - 1) - @Emi * (POWER(1 + @R, Month_No - 1) - 1) / @R END Opening FROM M) B
    ORDER BY B.Month_No
END
GO

-- emi_calculator.aspx (269_part): the EMI of @amount at yearly rate @rate over @tenure months, as EncashFlexi.aspx
-- works it out (monthly rate r = rate / 1200; EMI = amount r (1+r)^n / ((1+r)^n - 1)). First result, read by position:
-- amount, rate, tenure, simple interest (amount x rate x months / 1200), EMI, IRR a month and a year, date, then the
-- service tax, processing fee, its tax and the total fee, which no rate of the code gives (NULL); second result: each
-- month's opening balance, EMI, interest, principal and closing balance.
CREATE PROCEDURE dbo.sp_EMI_Calculator
    @amount varchar(20),
    @rate varchar(20),
    @tenure varchar(10)
AS
BEGIN
    DECLARE @P float, @R float, @N int, @Emi float
    SET @P = CONVERT(float, @amount)
    SET @R = CONVERT(float, @rate) / 1200
    SET @N = CONVERT(int, @tenure)
    SET @Emi = CASE WHEN @R = 0 THEN @P / @N ELSE @P * @R * POWER(1 + @R, @N) / (POWER(1 + @R, @N) - 1) END
    SELECT ROUND(@P, 2) Amount, CONVERT(float, @rate) Rate, @N Tenure, ROUND(@P * @R * @N, 2) Simple_Interest, ROUND(@Emi, 2) EMI,
        ROUND(@R * 100, 4) IRR, CONVERT(float, @rate) IRR_Year, CONVERT(varchar(10), GETDATE(), 103) [Date],
        CONVERT(float, NULL) S_Tax, CONVERT(float, NULL) Processing_Fee, CONVERT(float, NULL) TAX, CONVERT(float, NULL) Total_Processing_Fees
    EXEC sp_EMI_Breakup @P, @R, @N, @Emi
END
GO

-- EMI_CalculatorNew.aspx (222_part): the same EMI; first result the monthly breakup, second its figures by name: the
-- extra paid over the amount, the simple interest, EMI, IRR, date, and the flexi and encash fees (NULL, as above).
CREATE PROCEDURE dbo.sp_EMI_Calculator_new1
    @amount varchar(20),
    @rate varchar(20),
    @tenure varchar(10)
AS
BEGIN
    DECLARE @P float, @R float, @N int, @Emi float
    SET @P = CONVERT(float, @amount)
    SET @R = CONVERT(float, @rate) / 1200
    SET @N = CONVERT(int, @tenure)
    SET @Emi = CASE WHEN @R = 0 THEN @P / @N ELSE @P * @R * POWER(1 + @R, @N) / (POWER(1 + @R, @N) - 1) END
    EXEC sp_EMI_Breakup @P, @R, @N, @Emi
    SELECT ROUND(@Emi * @N - @P, 2) [Extra Pay], ROUND(@P * @R * @N, 2) simple_inerest, ROUND(@Emi, 2) EMI, ROUND(@R * 100, 4) IRR,
        CONVERT(float, @rate) IRR_Year, CONVERT(varchar(10), GETDATE(), 103) [Date], CONVERT(float, NULL) S_Tax,
        CONVERT(float, NULL) [Flexi Processing_Fee], CONVERT(float, NULL) [Flexi TAX], CONVERT(float, NULL) [Flexi Total Processing Fees], ROUND(@Emi * @N, 2) [Flexi Total Amount],
        CONVERT(float, NULL) [EnCash Processing_Fee], CONVERT(float, NULL) [EnCash TAX], CONVERT(float, NULL) [EnCash Total Processing Fees], ROUND(@Emi * @N, 2) [EnCash Total Amount]
END
GO

-- CallTransfer.aspx (211_part's piece, the unified CRM): for the call @CRM_Unique_ID, each process that the extension on
-- that call is signed in to (its campaigns, Extention_ACD) and whether that process's page saved the call (a row of its
-- call log with that unique id). Dynamic SQL, since the logs are the processes' own.
CREATE PROCEDURE dbo.UnifiedCRM_PageSave_Status_Proc
    @CRM_Unique_ID varchar(50)
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = (SELECT N' UNION ALL SELECT ' + P.Pid + N', N''' + REPLACE(P.Process_Name, '''', '''''') + N''', CASE WHEN EXISTS (SELECT 1 FROM Process_' + P.Pid
        + N'_Log WHERE Crm_unique_Id = @CRM_Unique_ID) THEN 1 ELSE 0 END'
        FROM (SELECT DISTINCT CONVERT(varchar(10), Process.Pid) Pid, Process.Process_Name FROM Admin_Extention_Master E JOIN Extention_ACD A ON A.Extention_No = E.Extention_No
            JOIN Campaign_Master C ON C.Campaign_Id = A.Campaign_Id JOIN Process ON Process.Pid = C.Process_Id WHERE E.Crm_unique_Id_Ext = @CRM_Unique_ID) P
        WHERE EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES T WHERE T.TABLE_NAME = 'Process_' + P.Pid + '_Log') FOR XML PATH(''))
    IF @Sql IS NULL
        RETURN
    SET @Sql = N'SELECT S.Process_name, S.Page_Save FROM (SELECT 0 Pid, '''' Process_name, 0 Page_Save WHERE 1 = 0' + @Sql + N') S ORDER BY S.Pid'
    EXEC sp_executesql @Sql, N'@CRM_Unique_ID varchar(50)', @CRM_Unique_ID
END
GO

-- Tables of left-out copies (parts 400-588) built as their own pages or pieces.
-- 401_part (sbicotpvarification.aspx): the EMI offers whose OTP the IVR reads and confirms.
CREATE TABLE dbo.Encash_IVR_OTP_Confirmation ([ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [OTP] [varchar](10) NULL, [EMI_Tenure] [varchar](50) NULL, [EMI] [varchar](50) NULL,
    [Amount] [varchar](50) NULL, [CardLastFourDigit] [varchar](4) NULL, [IVR_Lang] [varchar](50) NULL, [ExtNo] [varchar](20) NULL, [PhoneNo] [varchar](20) NULL, [API_Status] [varchar](50) NULL, [Update_Time] [datetime] NULL)
GO
-- 451_part (Evladex_ZENBEZA_cppotpvarification.aspx): the plans the agent sends to the IVR for confirmation (written by 272_part's call page).
CREATE TABLE dbo.ZENBEZA_IVR_Obritia ([ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [LOG_Date] [datetime] NULL, [CRMUID] [varchar](50) NULL, [PID] [int] NULL, [MasterId] [int] NULL, [PlanValue] [varchar](50) NULL,
    [ProductName] [varchar](100) NULL, [EMI_Tenure] [varchar](50) NULL, [Amount] [varchar](50) NULL, [ExtNo] [varchar](20) NULL, [PhoneNo] [varchar](20) NULL, [IVRLanguage] [varchar](50) NULL,
    [AgentName] [varchar](50) NULL, [IP_addr] [varchar](50) NULL, [CID] [varchar](50) NULL, [API_Status] [varchar](50) NULL, [Update_Time] [datetime] NULL)
GO
-- 463_part (Calltransfer.aspx/RedialImNo): each look-up of the real number behind a masked one, with its request and answer.
CREATE TABLE dbo.IM_GetActulaNo_Api_Log ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [PhoneNo] [varchar](50) NULL, [LogDate] [datetime] NULL, [Request] [nvarchar](max) NULL, [Resp] [nvarchar](max) NULL)
GO
-- 472_part (ivr_blast_insertrecordttsres.aspx): the answer to each lead of the IVR blast, the call priority of each lead type,
-- and the time each recording download was queued in InsertURL.
CREATE TABLE dbo.JALRABEX_TTS_LOG ([Log_Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Log_Date] [datetime] NULL, [LEAP_AUTH_ID] [varchar](100) NULL, [Response] [varchar](max) NULL, [Response_For] [varchar](50) NULL)
GO
CREATE TABLE dbo.jalrabex_ivr_calling ([Id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Lead_Type] [varchar](50) NULL, [Priority] [int] NULL)
GO
ALTER TABLE dbo.InsertURL ADD [URL_Date] [datetime] NULL
GO
-- 559_part (Admin/DratelioClinic_new.aspx) and 323_part (Admin/ViewPrint.aspx): the package orders of process 2's customers and each change of their status.
CREATE TABLE dbo.package_order ([order_id] [varchar](50) NOT NULL, [master_id] [int] NULL, [package_name] [varchar](100) NULL, [amount] [decimal](18, 2) NULL, [status] [varchar](50) NULL, [order_dt] [datetime] NULL)
GO
CREATE TABLE dbo.package_log ([id] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [master_id] [int] NULL, [order_id] [varchar](50) NULL, [status] [varchar](50) NULL, [modify_status_date] [datetime] NULL)
GO
-- 521_part (dordevovymoapi.aspx): the lead app's fields by their codes, beside those of 499_part's page, and the API's name on each error.
ALTER TABLE dbo.dordevo_VYMO_api_data ADD [module] [varchar](500) NULL, [phone] [varchar](500) NULL, [firstname_cptgpaxhts] [varchar](500) NULL, [leadmiddlename_qzomnf5wqh] [varchar](500) NULL,
    [leadlastname_4mlgd6i9zs] [varchar](500) NULL, [dob] [varchar](500) NULL, [age_cj2wmr6iz8] [varchar](500) NULL, [smoker_flag_dsslinveen] [varchar](500) NULL,
    [pannumber_86v4i4zr5j] [varchar](500) NULL, [beaur_api_flag_e6rq9x53y] [varchar](500) NULL, [income_1sbnvdx74p] [varchar](500) NULL,
    [nri_customer_flag_vh4iz4qua9] [varchar](500) NULL, [source_inculcation_smfvtxt9] [varchar](500) NULL, [curntaddress1_9n108hs34] [varchar](500) NULL,
    [curntaddress2_j2j0s1uf13] [varchar](500) NULL, [curntaddress3_ba5qih0ls] [varchar](500) NULL, [curntdistrictla_ng5qlhm36l] [varchar](500) NULL,
    [country_8fvejzsjz6] [varchar](500) NULL, [curntcity_2j2fgt4h1c] [varchar](500) NULL, [curntstate_6sn18kb1mj] [varchar](500) NULL,
    [curntzipcode_4pnmr16ad] [varchar](500) NULL, [location] [varchar](500) NULL, [preferred_language_0ksy88i9ev] [varchar](500) NULL,
    [sellanex_employee_orv05kmw3j] [varchar](500) NULL, [existing_policy_holder_upf56j7r1] [varchar](500) NULL, [plan_code_j7w9egr8pr] [varchar](500) NULL,
    [product_name_hqxz1bh02c] [varchar](500) NULL, [emp_id] [varchar](500) NULL, [name] [varchar](500) NULL, [sum_assured_2hw2s5ni1] [varchar](500) NULL,
    [policy_term_zn3b9vcbb] [varchar](500) NULL, [premium_payment_term_whw6bmi49l] [varchar](500) NULL, [premium_mode_s6aw4b4m1q] [varchar](500) NULL,
    [premium_base_i8nkq7pxs9] [varchar](500) NULL, [rider_1_dmrepwew] [varchar](500) NULL, [rider2_sn8igc2ku8] [varchar](500) NULL, [rider3_chgj0jwr4e] [varchar](500) NULL,
    [rider_4_8px0vuymu] [varchar](500) NULL, [rider5_m3wq7y3k7g] [varchar](500) NULL, [policy_no_q4gg2wmxao] [varchar](500) NULL, [payment_id_mthc68ctut] [varchar](500) NULL,
    [payment_timestamp_xktlkh3tq] [varchar](500) NULL, [payment_status_fq7xr898w] [varchar](500) NULL, [page_name_kj7pagfiae] [varchar](500) NULL,
    [servicetaxnotma_08dp6eiexc] [varchar](500) NULL, [event_name_29un7g9ho8] [varchar](500) NULL, [leadremarks_p1c9eo1c6f] [varchar](500) NULL,
    [agent_name_l0b2moqijj] [varchar](500) NULL, [agent_id_ze58tlach] [varchar](500) NULL, [interaction_id_268tqf3hl8] [varchar](500) NULL,
    [dateandtime_omwzmv5bo] [varchar](500) NULL, [sis_id_9kkhtl4y4] [varchar](500) NULL, [opportunity_id_0uj8j8j5oc] [varchar](500) NULL,
    [ipad_lead_id_zxhtfy9d4] [varchar](500) NULL, [company_name_uv70emt0t] [varchar](500) NULL, [financial_waiver_tv9ed5o9u] [varchar](500) NULL,
    [resident_indian__3gnfnw215c] [varchar](500) NULL, [additional_field1_dtjvfx2s8] [varchar](500) NULL, [additional_field2_0olqycz5ky3] [varchar](500) NULL,
    [additional_field3_timh1eujqk] [varchar](500) NULL, [additional_field4_kizk5s5x6y] [varchar](500) NULL, [Vymo_Lead_ID] [varchar](500) NULL
GO
ALTER TABLE dbo.DORDEVO_API_ERROR_LOG ADD [API_name] [varchar](50) NULL
GO
-- 422_part (CallTransfer.aspx, btnSendOtp_Click) and 572_part: the EMI offers whose OTP the agent sends by SMS for the IVR to confirm.
CREATE TABLE dbo.BTonEMI_IVR_OTP_Confirmation ([ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [LOG_Date] [datetime] NULL, [CRMUID] [varchar](50) NULL, [MasterId] [int] NULL, [OTP] [varchar](10) NULL,
    [EMI_Tenure] [varchar](50) NULL, [Amount] [varchar](50) NULL, [ExtNo] [varchar](20) NULL, [PhoneNo] [varchar](20) NULL, [AgentName] [varchar](50) NULL, [EMI] [varchar](50) NULL,
    [CardLastFourDigit] [varchar](4) NULL, [IVR_Lang] [varchar](50) NULL, [API_Status] [varchar](50) NULL, [Update_Time] [datetime] NULL)
GO

-- Procedures of left-out copies built as their own pages (021, 131).
-- QA_TL1.aspx (021_part): the audits (QA_AgentDetails) of process @Process by auditor @Auditor_Name ('': any), audited from
-- @FromDate to @ToDate (MM/dd/yyyy, '': open), or with neither date in the last @TimePeriod hours (the page sends 8 when it
-- has none), newest first; its grid's Logs button opens one by Q_id (QA_LogDetailsWithQ_ID), its Recording button RecordingUrl.
CREATE PROCEDURE dbo.BH_QA_LogDetails
    @Process varchar(10),
    @FromDate varchar(30),
    @ToDate varchar(30),
    @Auditor_Name varchar(50),
    @TimePeriod varchar(10)
AS
BEGIN
    SELECT A.Q_id, P.Process_Name, A.Log_ID, A.Agent_Name, A.Auditor_Name, A.TLname, A.Date_of_Audit, A.Disposition, A.FTR,
        A.External_Performance Score, A.RecordingUrl
    FROM QA_AgentDetails A LEFT JOIN Process P ON P.Pid = A.P_id
    WHERE CONVERT(varchar(10), A.P_id) = @Process AND (@Auditor_Name = '' OR A.Auditor_Name = @Auditor_Name)
        AND (@FromDate = '' OR A.Date_of_Audit >= CONVERT(datetime, NULLIF(@FromDate, ''), 101))
        AND (@ToDate = '' OR A.Date_of_Audit < DATEADD(dd, 1, CONVERT(datetime, NULLIF(@ToDate, ''), 101)))
        AND (@FromDate <> '' OR @ToDate <> '' OR A.Date_of_Audit >= DATEADD(hh, -CONVERT(int, @TimePeriod), GETDATE()))
    ORDER BY A.Q_id DESC
END
GO

-- API_PAGE1.aspx (131_part), action CALL_STATUS: the calls (CDR) with number @mobNo, newest first: its direction, extension,
-- agent, start and end, seconds, and Answer (an incoming call that an agent took, an outgoing one connected) or NotConnect.
CREATE PROCEDURE dbo.Call_data
    @mobNo varchar(20)
AS
BEGIN
    SELECT called_no Phone_No, out_in Call_Type, phone_no Extention_No, agent_name Agent_Name, start_time Start_Time, end_time End_Time,
        ISNULL(DATEDIFF(ss, start_time, end_time), 0) Duration,
        CASE WHEN (out_in = 'In' AND agent_time IS NOT NULL) OR (out_in = 'Out' AND call_type <> -1) THEN 'Answer' ELSE 'NotConnect' END Call_Status
    FROM CDR WHERE called_no = @mobNo AND out_in <> 'ACD'
    ORDER BY start_time DESC
END
GO

-- API_PAGE1.aspx, action AGENT_WISE_LEAD_STATUS: the leads mapped to the agents @AgentNames (their names quoted and joined
-- by ',', without the outer quotes) in every process, by agent and batch (the lead file, named batch_id + '.ei'): the
-- batch's state, its leads, those dialed and those to be dialed. Dynamic SQL, since the tables are the processes' own.
CREATE PROCEDURE dbo.AgentWiseBatchCount
    @AgentNames nvarchar(max) = N''
AS
BEGIN
    DECLARE @Sql nvarchar(max)
    SET @Sql = (SELECT N' UNION ALL SELECT M.Agent_Id, N''' + REPLACE(P.Process_Name, '''', '''''') + N''', SUBSTRING(F.File_Name, 1, LEN(F.File_Name) - 3),'
        + N' CASE WHEN F.isActive = 1 THEN ''Active'' ELSE ''Inactive'' END, COUNT(*), SUM(CASE WHEN M.Dialed = 1 THEN 1 ELSE 0 END), SUM(CASE WHEN M.Dialed = 0 THEN 1 ELSE 0 END)'
        + N' FROM Campaign_' + P.Pid + N'_Mapping M JOIN File_' + P.Pid + N'_Master F ON F.File_Id = M.File_Id'
        + N' WHERE CHARINDEX(N'''''''' + REPLACE(M.Agent_Id, '''''''', '''''''''''') + N'''''''', N'''''''' + @AgentNames + N'''''''') > 0'
        + N' GROUP BY M.Agent_Id, F.File_Name, F.isActive'
        FROM (SELECT CONVERT(varchar(10), Pid) Pid, Process_Name FROM Process) P
        WHERE EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES T WHERE T.TABLE_NAME = 'Campaign_' + P.Pid + '_Mapping')
            AND EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES T WHERE T.TABLE_NAME = 'File_' + P.Pid + '_Master') FOR XML PATH(''))
    SET @Sql = N'SELECT B.* FROM (SELECT '''' Agent_Name, '''' Process, '''' batch_id, '''' batch_status, 0 total, 0 dialed, 0 to_be_dialed WHERE 1 = 0'
        + ISNULL(@Sql, N'') + N') B ORDER BY B.Agent_Name, B.Process, B.batch_id'
    EXEC sp_executesql @Sql, N'@AgentNames nvarchar(max)', @AgentNames
END
GO

-- API_PAGE1.aspx, action checkstatus: the leads of process @Pid whose Lead_id is in @AuthIds (quoted and joined by
-- ',', as an IN list is written) with their number and their latest call's disposition and start (none while not called).
-- Dynamic SQL, since the tables are the process's own.
CREATE PROCEDURE dbo.get_Auth_id_Response
    @Pid int,
    @AuthIds nvarchar(max)
AS
BEGIN
    DECLARE @P varchar(10), @Sql nvarchar(max)
    SET @P = CONVERT(varchar(10), @Pid)
    SET @Sql = N'SELECT M.Lead_id, M.Phone_No, L.CallStatus, L.Start_Time FROM Process_' + @P + N'_Master M LEFT JOIN Process_' + @P + N'_Log L'
        + N' ON L.Log_Id = (SELECT MAX(Log_Id) FROM Process_' + @P + N'_Log WHERE Master_Id = M.Master_Id)'
        + N' WHERE CHARINDEX(N'','''''' + REPLACE(M.Lead_id, '''''''', '''''''''''') + N'''''','', N'','' + @AuthIds + N'','') > 0'
    EXEC sp_executesql @Sql, N'@AuthIds nvarchar(max)', @AuthIds
END
GO
