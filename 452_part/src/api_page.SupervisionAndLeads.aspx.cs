/*
 * Each public method handles one JSON request for call supervision, lead or batch work: it reads
 * the whole request body, deserializes it into its own request type and checks fields in a fixed
 * order. The first failed check ends the method with one SetResponse call, which carries a
 * message, a code and the caller's refno. The supervision methods do not talk to the phone system
 * themselves; they write a command text into the PBX_COMMAND column of an Admin_Extention_Master
 * row. The lead and batch methods turn a process name into its pid and build per-process table
 * names from it, such as campaign_7_Mapping, file_7_master or Process_7_Log. An empty body ends a
 * method without any response.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Data.Odbc;


public partial class API_PAGE : System.Web.UI.Page
{

#region Barging Start =========================================================================
/// <summary>
/// Checks run in order: operation, agent_id, then the Agent_Name for that emp_code, the GetExtNo
/// check, and an active call. Only when all of them pass is the barging command written to the
/// station's extension row.
/// </summary>
public void Barging()
    {
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        // The body is read to the end once. A body equal to the empty string skips all handling,
        // and no response is written.
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {

                var prm = JsonConvert.DeserializeObject<CLS_get_Barging>(jsonString);
                // Only the presence of operation is checked; its value is not used later in this
                // method.
                if (string.IsNullOrEmpty(prm.operation))
                {
                    SetResponse("Operation is required", "1057",prm.refno);
                    return;
                }
                else if (prm.agent_id == null)
                {
                    // A null agent_id ends the else-if chain here, so nothing else runs. An empty
                    // string is not caught and goes on to the name lookup.
                    SetResponse("Agent_id Required", "1012",prm.refno);

                }               
                else
                {                   
                    // The agent's emp_code is turned into Agent_Name, because the extension table
                    // below is matched by name and not by code.
                    string name = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where emp_code = '" + EscapeSql(prm.agent_id) + "'");

                    // GetExtNo gets the raw station and the looked-up name. A false result may
                    // mean any of the three cases in the message, and this code cannot tell them
                    // apart.
                    if (!GetExtNo(prm.station, name))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014",prm.refno);
                        return;
                    }
                    // Counts the extension rows for this agent name whose CRM_State is incoming,
                    // outgoing or Manual. A count of zero means no command is written.
                    if (FunctionClassObj.ODBCExecuteScalar("select count(*) from Admin_Extention_Master where CRM_State in ('incoming','outgoing','Manual') and Agent_name = '" + EscapeSql(name) + "'") <= 0)
                    {
                        SetResponse("Agent Should be on call", "BRG004",prm.refno);
                        return;
                    }                   
                    // The command text is "Barging" followed by the trimmed station with no space,
                    // so station 201 gives 'Barging201'. The success response is sent right after
                    // the update and does not wait for any result of the command.
                    FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='Barging" + EscapeSql(prm.station.Trim()) + "' WHERE Extention_No='" + EscapeSql(prm.station) + "'");
                    SetResponse("Your barging Request has been Initiated successfully", "BRG000", prm.refno);
                    return;

                }
            }
        }

    }
#endregion
    #region  whisper start =========================================================================
 /// <summary>
 /// Follows the same steps and checks as Barging. Only the request type, the command prefix and the
 /// message differ, and it reuses the codes BRG004 and BRG000, so a change to the checks in one
 /// usually applies to both.
 /// </summary>
 public void Whisper()
    {
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {

                var prm = JsonConvert.DeserializeObject<CLS_get_Whisper>(jsonString);
                if (string.IsNullOrEmpty(prm.operation))
                {
                    SetResponse("Operation is required", "1057",prm.refno);
                    return;
                }
                else if (prm.agent_id == null)
                {
                    // As in Barging, a null agent_id ends the chain here without a return, and no
                    // later step runs.
                    SetResponse("Agent_id Required", "1012",prm.refno);

                }
                else
                {                  
                    string name = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where emp_code = '" + EscapeSql(prm.agent_id) + "'");

                    if (!GetExtNo(prm.station, name))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014",prm.refno);
                        return;
                    }
                    // The agent must have an extension row in an incoming, outgoing or Manual
                    // CRM_State before the whisper command is stored.
                    if (FunctionClassObj.ODBCExecuteScalar("select count(*) from Admin_Extention_Master where CRM_State in ('incoming','outgoing','Manual') and Agent_name = '" + EscapeSql(name) + "'") <= 0)
                    {
                        SetResponse("Agent Should be on call", "BRG004",prm.refno);
                        return;
                    }                   
                    // Station 305 is written as 'Whisper305': the prefix and the trimmed station,
                    // with no space between them.
                    FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='Whisper" + EscapeSql(prm.station.Trim()) + "' WHERE Extention_No='" + EscapeSql(prm.station) + "'");
                    SetResponse("Your whisper Request has been Initiated successfully", "BRG000", prm.refno);
                    return;
                }
            }
        }

    }
                        #endregion
    #region  CONF start =========================================================================
    /// <summary>
    /// Takes a comma-separated list of extensions and handles each entry on its own. The outcome
    /// for every entry is appended to one result text, which is always answered with CONF000, even
    /// when no extension in the list exists.
    /// </summary>
    public void CONF()
    {
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {

                var prm = JsonConvert.DeserializeObject<CLS_get_CONF>(jsonString);

                // Only a null list is rejected. An empty string splits into one empty entry, which
                // then fails the existence check.
                if (prm.conf_no_list == null)
                {
                    SetResponse("Station Required Required", "1012",prm.refno);
                }
                else
                {
                    // The split does not trim entries, so "201, 202" gives "201" and " 202", and
                    // the second is looked up with its leading space.
                    string[] Values = prm.conf_no_list.Split(',');
                    for (int i = 0; i < Values.Length; i++)
                    {
                        // An entry with no matching Extention_No row gets a note in the result and
                        // is skipped. The other entries are still processed.
                        if (FunctionClassObj.ExecuteScalar("SELECT count(*) FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSql(Values[i].ToString()) + "'") <= 0)
                        {
                            validation.result += Values[i].ToString() + " Extention no not exists ";
                        }                        
                        else
                        {                           
                            // Unlike Barging and Whisper, this command has a space after the
                            // prefix, so extension 201 gets 'CONF 201'.
                            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='CONF " + EscapeSql(Values[i].ToString()) + "' WHERE Extention_No='" + EscapeSql(Values[i].ToString()) + "'");
                            // Each note ends with a space, so the list "201,999" with only 201
                            // present gives "201 is in conference 999 Extention no not exists ".
                            validation.result += Values[i].ToString() + " is in conference ";
                        }
                    }
                    // The combined ResponseMessage is sent instead of a plain string, so every
                    // entry's outcome reaches the caller in one response.
                    SetResponse(validation, "CONF000", prm.refno);
                }
            }
        }
    }
    #endregion
                #region HOLD_UNHOLD start =========================================================================

    /// <summary>
    /// Finds the extension of an enabled agent (Disable='0') by user_id, then stores HOLD or UNHOLD
    /// as that extension's command. The action is checked only after the agent lookup, so an
    /// unknown user is reported before a missing action.
    /// </summary>
    public void HOLD_UNHOLD()
    {
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {
                var prm = JsonConvert.DeserializeObject<CLS_get_HOLD_UNHOLD>(jsonString);
                string hold = string.Empty, Extention = string.Empty;
                if (prm.user_id == null)
                {
                    SetResponse("User ID Required", "1012",prm.refno);
                }
                else
                {

                    DataTable RoCount = FunctionClassObj.GetData("select ExtentionNo,Agent_Name,pid,campaign_id from Admin_Agent_Master where Disable='0'and Emp_Code='" + EscapeSql(prm.user_id) + "'");
                    if (RoCount.Rows.Count > 0)
                    {
                        // When several agent rows match, only the first row's ExtentionNo is used.
                        Extention = RoCount.Rows[0]["ExtentionNo"].ToString();
                    }
                    else
                    {
                        SetResponse("Extension-No not assigned to this agent or EMP Code is not given", "1004",prm.refno);
                        return;
                    }
                    if (string.IsNullOrEmpty(prm.action))
                    {
                        SetResponse("Action is required pass any one(HOLD/UNHOLD)", "1057",prm.refno);
                        return;
                    }
                    // ToUpper makes the match ignore case, so "hold", "Hold" and "HOLD" all store
                    // HOLD. The stored command has no extension suffix.
                    if (prm.action.ToUpper() == "HOLD")
                    {
                        hold = "HOLD";
                    }
                    else if (prm.action.ToUpper() == "UNHOLD")
                    {
                        hold = "UNHOLD";
                    }
                    else
                    {
                        // Any other action, for example "PAUSE", is echoed back in the message
                        // with code 1014, and nothing is written.
                        SetResponse("Only HOLD and UNHOLD option can be passed to the action,'" + prm.action + "' is invalid for this", "1014",prm.refno);
                        return;
                    }
                    // hold can only be one of the two literals set above, which is why it goes
                    // into the text without EscapeSql.
                    FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='" + hold.Trim() + "' WHERE Extention_No='" + EscapeSql(Extention) + "'");
                    // The reply echoes the user id and the mode, for example "E101 is on 'HOLD'
                    // mode".
                    SetResponse(prm.user_id + " is on '" + hold + "' mode", "HOLD000", prm.refno);
                    return;
                }
            }
        }
    }
                #endregion
    #region  Lead_Reassign start =========================================================================
    /// <summary>
    /// Reassigns one lead, chosen by ro_number, to an agent. The agent's enabled row supplies the
    /// pid, which picks the campaign mapping table, and the Agent_Name, which is written into that
    /// lead's Agent_id with Map_To_agent set to '1'.
    /// </summary>
    public void Lead_Reassign()
    {
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {
                var prm = JsonConvert.DeserializeObject<CLS_get_Lead_Reassign>(jsonString);
                
                string Extention = string.Empty, procesid = string.Empty, Agent_name = string.Empty, ProceSName = string.Empty;
                if (prm.agent_id == null)
                {
                    SetResponse("Agent should not be empty", "RPL001",prm.refno);
                    return;
                }

                else if(prm.ro_number==null)
                {
                    SetResponse("ro number should not be empty.", "RPL002",prm.refno);
                    return;
                }
                                        
                // Only enabled agents (Disable='0') are accepted; an inactive agent gets the same
                // RPL003 reply as an unknown one.
                DataTable RoCount = FunctionClassObj.GetData("select ExtentionNo,Agent_Name,pid,campaign_id from Admin_Agent_Master where Disable='0'and Emp_Code='" + EscapeSql(prm.agent_id) + "'");
                if (RoCount.Rows.Count > 0)
                {
                    // The pid becomes part of a table name, so pid 7 targets campaign_7_Mapping.
                    Extention = RoCount.Rows[0]["ExtentionNo"].ToString(); procesid = RoCount.Rows[0]["pid"].ToString(); Agent_name = RoCount.Rows[0]["Agent_Name"].ToString();
                }
                else
                {
                    SetResponse("No Agent available with this agent_id or agent is inactive", "RPL003",prm.refno);
                    return;
                }
                
               
                
                // The lead is matched on Srno. The scalar result decides the reply: 0 gives RPL000
                // success, and any other value gives RPL004.
                if (FunctionClassObj.ExecuteScalar("Update campaign_" + procesid + "_Mapping set Agent_id='" + EscapeSql(Agent_name) + "' ,Map_To_agent='1' where Srno='" + EscapeSql(prm.ro_number) + "'") == 0)
                {
                    SetResponse("Success", "RPL000",prm.refno);
                }
                else
                {
                    SetResponse("No Leads available with this ro_number ", "RPL004",prm.refno);
                    return;
                }
            }
        }
    }
                #endregion
    #region CALL_STATUS ======================================================================================
    /// <summary>
    /// Looks up a phone number across the call log of every process. It first checks that the
    /// number is present, passes IsPhoneNo and has at least 10 characters, and then runs one
    /// combined query.
    /// </summary>
    public void Call_Status()
    {
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {
                var prm = JsonConvert.DeserializeObject<CLS_get_CallStatus>(jsonString);
                string callStatus = string.Empty, agentStatus = string.Empty;
                if (string.IsNullOrEmpty(prm.mobNo))
                {
                    SetResponse("PhoneNo Required", "1020",prm.refno);
                    return;
                }
                else if (!FunctionClassObj.IsPhoneNo(prm.mobNo))
                {
                    SetResponse("Invalid Phone No.", "1022",prm.refno);
                    return;
                }
                else if (prm.mobNo.Length < 10)
                {
                    // The length check follows IsPhoneNo, so a 9-character number that IsPhoneNo
                    // accepts is still rejected here.
                    SetResponse("Invalid Phone No.", "1022",prm.refno);
                    return;
                }

                // Each process logs its calls in its own table, so the log of every process that has one is searched.
                string PhoneStatus = string.Empty;
                // IsTableExist drops any pid that has no log table, so pid 3 without a
                // Process_3_Log table adds nothing to the query.
                foreach (DataRow process in FunctionClassObj.GetData("select Pid from Process").Rows)
                {
                    if (FunctionClassObj.IsTableExist("Process_" + process["Pid"] + "_Log"))
                    {
                        // Each part selects the same eight columns so that UNION ALL lines up;
                        // only the first part gets no prefix. A Start_Time of 14:05:30 gives
                        // callHour "14" (the first two characters of style 108) and callMinute
                        // "05".
                        PhoneStatus += (PhoneStatus == "" ? "" : " UNION ALL ") + @"select Phone_No [mobNo],Agent_Name [tsoCode],Dial_Mode callMode, [callStatus],
                                Format(Start_Time, 'dd-MM-yyyy') callDate,Convert(varchar(2), Start_Time, 108)callHour,Format(Start_Time, 'mm')callMinute, Campaign_Name queueName
                                from process_" + process["Pid"] + @"_log pl Join Campaign_Master cm on cm.Campaign_Id = pl.Campaign_Id
                                where Phone_No = '" + EscapeSql(prm.mobNo) + "'";
                    }
                }


                DataTable dt = FunctionClassObj.GetData(PhoneStatus);
                if (dt.Rows.Count > 0)
                {                  
                    // All matching rows from every process log are returned together with code
                    // 200. When there are none, the reply is "No record found" with code 201.
                    SetResponse(dt, "200", prm.refno);
                    return;
                }
                else
                {
                    SetResponse("No record found", "201",prm.refno);
                    return;
                }

            }
        }
    }
    #endregion
    #region LOGIN_Other_Process ======================================================================================
    /// <summary>
    /// Adds the agent's extension to a campaign of another process by inserting an Extention_ACD
    /// row. It checks the user, the agent's extension and that the agent is logged in and Idle,
    /// then finds the process pid and the campaign in that process, and only then inserts.
    /// </summary>
    public void LOGIN_Other_Process(){
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {
                var prm = JsonConvert.DeserializeObject<CLS_get_Login_Other>(jsonString);
                string Extention = string.Empty, Agent_name = string.Empty;
                // A user made only of whitespace counts as empty after Trim.
                if (string.IsNullOrEmpty(prm.user.Trim()))
                {
                    SetResponse("Username should not be empty !!", "LI002", prm.refno);
                    return;
                }
                else if (!string.IsNullOrEmpty(prm.user.Trim()))
                {
                    // Unlike HOLD_UNHOLD, this lookup has no Disable filter, so disabled agents
                    // are found too.
                    DataTable RoCount = FunctionClassObj.GetData("select Agent_Name,ExtentionNo from Admin_Agent_Master where Emp_Code='" + EscapeSql(prm.user) + "'");
                    if (RoCount.Rows.Count > 0)
                    {
                        Agent_name = RoCount.Rows[0]["Agent_Name"].ToString(); Extention = RoCount.Rows[0]["ExtentionNo"].ToString();

                    }
                }
                if (string.IsNullOrEmpty(Agent_name))
                {
                    SetResponse("Invalid user or User does not exists", "1004", prm.refno);
                    return;
                }
                if (string.IsNullOrEmpty(Extention))
                {
                    SetResponse("No extension is given to this user", "1004", prm.refno);
                    return;
                }
                // The agent counts as logged in when its name appears in any
                // Admin_Extention_Master row.
                if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_Name='" + EscapeSql(Agent_name) + "'") <= 0)
                {

                    SetResponse("Agent not Login", "LTOP001", prm.refno);
                    return;
                }
                // The State must be exactly Idle; any other state gives LTOP002.
                if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_Name='" + EscapeSql(Agent_name) + "' and State  in ('Idle') ") <= 0)
                {
                    SetResponse("You Cannot Login into Other Process in ONCALL / RINGING / DIALING / WRAPUP / MISSED state", "LTOP002", prm.refno);
                    return;
                }
                else if (string.IsNullOrEmpty(prm.new_process_name))
                {
                    // The process name is checked only after the state check passes, so a busy
                    // agent gets LTOP002 even when the name is missing.
                    SetResponse("Process Name Rrquired", "1001", prm.refno);
                    return;
                }

                string pid = FunctionClassObj.ExecuteScalarString("Select PID from Process where process_name = '" + EscapeSql(prm.new_process_name)+"'");
                if (string.IsNullOrEmpty(pid))
                {
                    SetResponse("Invalid Process", "2001", prm.refno);
                    return;
                }
                else if (string.IsNullOrEmpty(prm.new_camapign))
                {
                    SetResponse("Campaign Name Rrquired", "1003", prm.refno);
                    return;
                }
                string ACD_Code = string.Empty, CampaignID = string.Empty;
                // The campaign must match both by name and by the resolved process id, so a
                // campaign of the same name under another process is rejected.
                DataTable Dt = FunctionClassObj.GetData("Select Campaign_id,ACD_Code from Campaign_Master where Campaign_name = '"+EscapeSql(prm.new_camapign)+"' and process_id= '"+EscapeSql(pid)+"'");
                if (Dt.Rows.Count > 0)
                {
                    CampaignID = Dt.Rows[0]["Campaign_id"].ToString();
                    ACD_Code = Dt.Rows[0]["ACD_Code"].ToString();
                }
                else
                {             
                    // The process name is appended with no space, so process Sales gives "...under
                    // the processSales".
                    SetResponse("Invalid Campaign or campaign is not under the process" + prm.new_process_name, "1003", prm.refno);
                    return;
                }

                // The extension, campaign id and ACD code make up the new row. A scalar result of
                // 0 is treated as success (LTOP000), and any other value gives the code "LTOP".
                if (FunctionClassObj.ExecuteScalar("Insert into Extention_ACD (Extention_No,Campaign_Id,ACD_Code) values ('" + EscapeSql(Extention) + "','" + EscapeSql(CampaignID) + "','" + EscapeSql(ACD_Code) + "')") == 0)
                {
                    SetResponse("User Successfully login into other process", "LTOP000", prm.refno);
                }
                else
                {
                    SetResponse("Something went wrong", "LTOP", prm.refno);
                    return;
                }                     
            }
        }
    }
    #endregion
    #region Act_Deact_Leads ======================================================================================
    /// <summary>
    /// Turns the isActive flag of one batch (file_id) on or off in file_{pid}_master, with the pid
    /// taken from the process name.
    /// </summary>
    public void Act_Deact_Leads()
    {
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {
                var prm = JsonConvert.DeserializeObject<CLS_get_Act_Deact_Leads>(jsonString);
                string operation = string.Empty, batch_id = string.Empty, RO_numner = string.Empty, ContactPhoWork = string.Empty, Process = string.Empty, Active = string.Empty;
                if (string.IsNullOrEmpty(prm.operation))
                {
                    SetResponse("Operaion should not be empty", "ADL002",prm.refno);
                    return;
                }
                else if (string.IsNullOrEmpty(prm.batch_id))
                {
                    SetResponse("Batch id should not be empty", "ADL001", prm.refno);
                    return;
                }
                else if (string.IsNullOrEmpty(prm.Process))
                {
                    SetResponse("Process Name should not be empty", "1001",prm.refno);
                    return;
                }
                string process_id = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + EscapeSql(prm.Process) + "'");
                if (string.IsNullOrEmpty(process_id))
                {
                    SetResponse("Process does not exists", "2001", prm.refno);
                    return;
                }
                if (!string.IsNullOrEmpty(prm.operation))
                {
                    // Only "ACTIVATE", in any case, gives 1. Every other operation gives 0, so
                    // "activate" sets 1 and "pause" sets 0.
                    if (prm.operation.ToUpper() == "ACTIVATE")
                    {

                        Active = "1";
                    }
                    else
                    {
                        Active = "0";
                    }
                }

                // process_id is never empty here, because the check above already returned in that
                // case.
                if (!string.IsNullOrEmpty(process_id))
                {
                    // Active can only be "1" or "0", which is why it goes in without quotes. A
                    // scalar result of 0 replies with the operation echoed back, for example
                    // "batch_id:B12 leads ACTIVATE".
                    if (FunctionClassObj.ExecuteScalar("Update file_" + process_id + "_master set isActive=" + Active + " where file_id='" + EscapeSql(prm.batch_id) + "'") == 0)
                    {
                        SetResponse("batch_id:" + prm.batch_id + " leads " + prm.operation, "ADL000", prm.refno);
                    }
                    else
                    {
                        // Any non-zero scalar result takes this branch, whatever the operation
                        // was.
                        SetResponse("-No Leads deactivated For this Batch id:" + prm.batch_id + " ", "2001", prm.refno);
                        return;
                    }
                }
                        
            }
        }
    }

    #endregion
    #region BatchID_Status========================================================================================
    /// <summary>
    /// Gives a summary of one batch by joining the per-process mapping and master tables on
    /// File_Id, grouped by batch and isActive. For 10 leads with 4 at Dialed=1 and 6 at Dialed=0 it
    /// returns total 10, dialed 4 and to_be_dialed 6. Rows with any other Dialed value count only
    /// toward total.
    /// </summary>
    public void BatchID_Status()
    {
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {
                var prm = JsonConvert.DeserializeObject<CLS_get_BatchID_Status>(jsonString);
                string RO_numner = string.Empty, ContactPhoWork = string.Empty;
                if (string.IsNullOrEmpty(prm.batch_id))
                {
                    SetResponse("Batch id should not be empty", "BS001", prm.refno);
                        return;
                }
                else if (string.IsNullOrEmpty(prm.Process))
                {
                    SetResponse("Process Name should not be empty", "1001", prm.refno);
                    return;
                }
                string process_id = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + EscapeSql(prm.Process) + "'");
                if (string.IsNullOrEmpty(process_id))
                {
                    SetResponse("Process does not exists", "2001", prm.refno);
                    return;
                }

                // The pid appears in both table names, so pid 7 joins Campaign_7_Mapping with
                // File_7_Master.
                DataTable dt = FunctionClassObj.GetData("select Cm.File_Id,Case when isActive=1 then 'Active' else 'Deactive' end batch_status," +
                            "Count(*)total,Sum(Case when  Dialed=1 then 1 else 0 end )dialed,Sum(Case when Dialed=0 then 1 else 0 end)to_be_dialed " +
                            "from Campaign_" + process_id + "_Mapping Cm join File_" + process_id + "_Master Fm on Cm.File_Id=Fm.File_Id where Cm.File_Id= '"+EscapeSql(prm.batch_id)+"' Group by Cm.File_Id, isActive ");
                if (dt.Rows.Count > 0)
                {
                    // Both the found and the not-found replies use BS002, so the caller must tell
                    // them apart by the payload.
                    SetResponse(dt, "BS002",prm.refno);
                    return;
                }
                else
                {
                    SetResponse("No Leads available For this Batch id: " + prm.batch_id + " ", "BS002",prm.refno);
                    return;
                }
            }
        }
    }
    #endregion
    #region BatchID_Count========================================================================================
    /// <summary>
    /// Reports whether the batch is Active or Deactive, read from File_{pid}_Master by File_Id; no
    /// lead counts are taken.
    /// </summary>
    public void BatchID_Count()
    {
        ResponseMessage validation = new ResponseMessage();
        string jsonString = "";
        using (var stream = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonString = stream.ReadToEnd();
            if (jsonString != "")
            {
                var prm = JsonConvert.DeserializeObject<CLS_get_BatchIDCount>(jsonString);
                string RO_numner = string.Empty, ContactPhoWork = string.Empty;
                if (string.IsNullOrEmpty(prm.batch_id))
                {
                    SetResponse("Batch id should not be empty", "BC001",prm.refno);
                    return;
                }
                else if (string.IsNullOrEmpty(prm.Process))
                {
                    SetResponse("Process Name should not be empty", "1001", prm.refno);
                    return;
                }
                string process_id = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + EscapeSql(prm.Process) + "'");
                if (string.IsNullOrEmpty(process_id))
                {
                    SetResponse("Process does not exists", "2001", prm.refno);
                    return;
                }

                // The CASE maps isActive 0 to Deactive and 1 to Active; any other value yields
                // NULL from the CASE.
                string getBatch = FunctionClassObj.ExecuteScalarString("select case when isActive=0 then 'Deactive' when isActive=1 then 'Active' end[LeadStatus]  from File_" + process_id + "_Master where File_Id='" + EscapeSql(prm.batch_id)+"'");
                if (!string.IsNullOrEmpty(getBatch))
                {
                    // A found batch replies, for example, "Batch-Id B12 is Active" with BS000,
                    // while a batch with no text replies with BC002.
                    SetResponse("Batch-Id " + prm.batch_id + " is " + getBatch, "BS000",prm.refno);
                    return;
                }
                else
                {
                    SetResponse("No Leads available For this Batch id: " + prm.batch_id + " ", "BC002",prm.refno);
                    return;
                }
                                      
            }
        }
    }
    #endregion
}
