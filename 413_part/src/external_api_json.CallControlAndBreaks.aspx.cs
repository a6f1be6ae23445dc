/*
 * Serves a set of JSON web API calls for a call centre: redialing, blind transfer, hangup/hold
 * control and call history lookup for agents, plus creating, renaming, listing and process-linking
 * of agent break types. Every public method follows the same path: it reads the whole request
 * body, deserializes it into its own request class, logs it through API_LOG under the shared
 * forrequest field, checks AuthKey with CheckAuthantication, validates the fields, then reads or
 * writes tables through func and answers once through SetResponse with a message and a code. The
 * call-control methods never talk to the phone system themselves; they change rows in
 * Admin_Extention_Master, either through the UpdateCRMState procedure or by writing a text command
 * into PBX_COMMAND. Any exception is logged with its message and returned with code 400, and an
 * empty body gets no response at all.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Sockets;
using System.Web;
using System.Web.UI;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Cryptography;
using System.Data.SqlTypes;
using Newtonsoft.Json.Linq;


public partial class external_api_json1 : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Places a manual outgoing call for a named agent. It resolves the agent's extension, checks
    /// with GetExtNo, rejects an extension that is on break or already dialing, then calls
    /// UpdateCRMState and stamps a new crm_unique_id_ext on the extension row.
    /// </summary>
    public void REDIAL()
    {
        string instr = "";
        try
        {
            ResponseMessage lstRes = new ResponseMessage();

            using (var reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
            {

                // The body is read in full once and kept in instr, because both the success log
                // and the catch block need the raw request text.
                instr = reader.ReadToEnd();
                // With an empty body nothing below runs, so the method returns without calling
                // SetResponse.
                if (instr != "")
                {
                    CLS_get_REDIAL ajList = (CLS_get_REDIAL)JsonConvert.DeserializeObject<CLS_get_REDIAL>(instr);
                    // The request is logged only after deserialization succeeds; malformed JSON
                    // goes straight to the catch block and is logged with the exception message
                    // instead of "Request".
                    API_LOG(forrequest, instr, "Request", MyIpaddress);
                    // Authentication runs before any field validation, so a request with a bad key
                    // gets AT1001 whatever else it contains.
                    if (!CheckAuthantication(ajList.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    string sPid = string.Empty;
                    string strcid = string.Empty;
                    string sExtNo = string.Empty;
                    string sAgentName = string.Empty;

                    // Both fields are required here, so the AgentName test before the lookup below
                    // is already satisfied whenever it is reached.
                    if ((string.IsNullOrEmpty(ajList.PhoneNo)) || (string.IsNullOrEmpty(ajList.AgentName)))
                    {
                        SetResponse("PhoneNo/Agent Name Required", "1006"); return;
                    }

                    if (!func.IsPhoneNo(Convert.ToString(ajList.PhoneNo)))
                    {
                        SetResponse("Invalid Phone No.", "1022"); return;
                    }

                    DataTable dtAgent;
                    if (!string.IsNullOrEmpty(ajList.AgentName))
                    {
                        // The name is trimmed and its single quotes doubled before it goes into
                        // the SQL literal; if several rows share the name, only the first row is
                        // used.
                        dtAgent = func.GetData("select Agent_name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where  Agent_name='" + ajList.AgentName.Trim().Replace("'", "''") + "'");

                        if (dtAgent.Rows.Count > 0)
                        {
                            sExtNo = dtAgent.Rows[0]["Extention_No"].ToString();
                            strcid = dtAgent.Rows[0]["Campaign_Id"].ToString();
                            sPid = dtAgent.Rows[0]["pid"].ToString();
                            // sAgentName comes from the table row rather than the request, so
                            // GetExtNo receives the stored spelling of the name.
                            sAgentName = dtAgent.Rows[0]["Agent_Name"].ToString();
                        }
                        else
                        {
                            SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014"); return;
                        }

                    }

                    // A false result from GetExtNo gets the same 1014 message as an unknown agent,
                    // so callers cannot tell the two cases apart.
                    if (!GetExtNo(sExtNo, sAgentName))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014"); return;
                    }

                   
                    // ExecuteScalarString is compared with an empty string, so the check fails
                    // when no row has this extension.
                    if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + sExtNo + "'") == "")
                    {
                        SetResponse("Agent Extension not found !!", "1055"); return;
                    }

                    // The ToUpper call makes the comparison case-insensitive, so "Break" or
                    // "break" in CRM_STATE also blocks the redial.
                    if ((func.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + sExtNo + "'")).ToUpper() == "BREAK")
                    {
                        SetResponse("Your Extention is on break !!", "1029"); return;
                    }

                    // Blocks the redial when State is OUTGOING, DIALING or NULL and Computer_Name
                    // is non-empty. For example, State NULL with Computer_Name 'PC1' is rejected,
                    // while State 'IDLE' passes; a NULL Computer_Name never matches <> '' in SQL,
                    // so such rows never block.
                    if (func.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master Where   ([State] IN('OUTGOING','DIALING') OR STATE IS NULL) AND Computer_Name <> '' AND  Extention_No = '" + sExtNo + "'") > 0)
                    {
                        SetResponse("This Extension Is in Dialing/Outgoing mode can not Redial the Number.", "1029"); return;
                    }

                    string sunquid = "";
                    DateTime now = DateTime.Now;
                    // The format yields a 20-character id: eight date digits, a dash, six time
                    // digits, a dash and four fraction-of-second digits, taken from the web server
                    // clock.
                    sunquid = now.ToString("yyyyMMdd-HHmmss-ffff");

                    // Positional arguments to UpdateCRMState: 'Manual', extension, phone, unique
                    // id, an empty string, pid, first campaign id, an empty string, 0 and 'OUT'.
                    // Campaign_Id may hold a comma list, so "5,7" passes 5; pid and campaign id
                    // are written unquoted, so an empty value makes the statement fail and the
                    // catch block answers 400.
                    func.ExecuteCommand("UpdateCRMState 'Manual','" + sExtNo + "','" + ajList.PhoneNo.Replace("'", "''") + "','" + sunquid.Replace("'", "''") + "'," + "''" + "," + sPid + "," + strcid.Split(',')[0] + ",'',0,'OUT'");
                    
                    // The new id is the pid followed by the SQL Server time in style 121 with the
                    // space removed, so pid 3 gives "3" plus a 22-character timestamp. This clock
                    // is the database server's, not the web server clock used for sunquid.
                    func.ExecuteCommand("Update admin_extention_Master set crm_unique_id_ext='" + sPid + func.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')") + "' WHERE Extention_No='" + sExtNo + "'");
                    // Success is reported only after both database writes have returned; an
                    // exception in either skips this and answers 400 instead.
                    SetResponse("Call Placed", "200");
                    API_LOG(forrequest, instr, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, including bad JSON or a failing query, is logged with the raw body and
            // the exception text, and the same text is returned to the caller with code 400.
            API_LOG(forrequest, instr, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Moves the source agent's current call elsewhere by writing "REDIRECT &lt;target&gt;" into
    /// PBX_COMMAND, where the target is either an ACD code or the extension of another idle agent.
    /// </summary>
    public void BlindTransfer_Agent()
    {
        string instr = "";
        try
        {
            ResponseMessage lstRes = new ResponseMessage();
            using (var reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
            {
                instr = reader.ReadToEnd();
                if (instr != "")
                {
                    CLS_get_REDIRECT ajList = (CLS_get_REDIRECT)JsonConvert.DeserializeObject<CLS_get_REDIRECT>(instr);
                    API_LOG(forrequest, instr, "Request", MyIpaddress);
                    if (!CheckAuthantication(ajList.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                    string sPid = string.Empty;
                    string strfinalText = string.Empty;
                    string strcid = string.Empty;
                    string sExtensionNumber = string.Empty;
                    string sphoneno = string.Empty;

                    #region Input parameter Null Check

                    // All three fields are required and share code 1012; only the message text
                    // tells the caller which one is missing.
                    if (string.IsNullOrEmpty(ajList.AgentName))
                    {
                        SetResponse("Agent Name Required", "1012"); return;
                    }

                    if (string.IsNullOrEmpty(ajList.Transfer_To))
                    {
                        SetResponse("Transfer is Required", "1012"); return;
                    }

                    if (string.IsNullOrEmpty(ajList.PhoneNO))
                    {
                        SetResponse("Phone Number Required", "1012"); return;
                    }
                    #endregion

                    #region PID & IMPORT_ID
                    DataTable dtAgent;
                    if (!string.IsNullOrEmpty(ajList.AgentName))
                    {
                        // Unlike REDIAL, the name is not trimmed, and when no row matches, sPid
                        // stays empty without an error response.
                        dtAgent = func.GetData("select Agent_name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where  Agent_name='" + ajList.AgentName.Replace("'", "''") + "'");
                        if (dtAgent.Rows.Count > 0)
                        {
                            sPid = dtAgent.Rows[0]["pid"].ToString();
                            strcid = dtAgent.Rows[0]["Campaign_Id"].ToString();
                            sExtensionNumber = dtAgent.Rows[0]["Extention_No"].ToString();
                        }
                    }
                    #endregion

                    DataTable dtTransferAgent;
                    if (!string.IsNullOrEmpty(ajList.Transfer_To))
                    {
                        // IsNumeric picks the branch: a numeric Transfer_To is treated as an ACD
                        // code that must exist in Campaign_Master and becomes the redirect target
                        // as-is, so "401" yields "REDIRECT 401".
                        if (IsNumeric(ajList.Transfer_To))
                        {
                            if (func.ExecuteScalar("select count(ACD_Code) from Campaign_Master where ACD_Code= '" + ajList.Transfer_To.Replace("'", "''") + "'") <= 0)
                            {
                                SetResponse("This Transfer Code is not avilable", "1045"); return;
                            }
                            sphoneno = ajList.Transfer_To;
                        }
                        else
                        {
                            // A non-numeric Transfer_To is taken as an agent name, and only an
                            // agent whose CRM_State is 'Idle' matches; that agent's extension
                            // becomes the redirect target.
                            dtTransferAgent = func.GetData("select Agent_name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where Agent_name='" + ajList.Transfer_To.Replace("'", "''") + "' and CRM_State = 'Idle'");
                            if (dtTransferAgent.Rows.Count > 0)
                            {
                                sphoneno = dtTransferAgent.Rows[0]["Extention_No"].ToString();
                                strfinalText = dtTransferAgent.Rows[0]["Agent_name"].ToString();
                                // The target agent must also pass GetExtNo with its stored
                                // extension and name, otherwise the transfer is refused with 1014.
                                if (!GetExtNo(sphoneno, strfinalText))
                                {
                                    SetResponse("Either Transfer to Agent Not Login OR Not Exists or extention no not exists", "1014"); return;
                                }
                            }
                            else
                            {
                                // Code 1059 covers both an unknown target name and a target agent
                                // who is not Idle.
                                SetResponse("Requested Agent '" + ajList.Transfer_To + "' is not in IDLE or not Login state", "1059"); return;

                            }
                        }
                    }


                    // sPid is written unquoted, so when the source agent was not found above the
                    // query text ends in "pid=" and the catch block answers 400.
                    string strPrimaryKeyField = func.ExecuteScalarString(@"select Primary_Key_Field from process WHERE pid=" + sPid);
                    string sPhoneNo = string.Empty;

                    // When the process has a Primary_Key_Field, the phone number is not validated
                    // at all; otherwise PhoneNO must pass IsPhoneNo before the transfer proceeds.
                    if (strPrimaryKeyField != "")
                    {
                        sPhoneNo = strPrimaryKeyField.ToString();
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(ajList.PhoneNO.Trim()))
                        {
                            SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025"); return;
                        }

                        if (!func.IsPhoneNo(Convert.ToString(ajList.PhoneNO)))
                        {
                            SetResponse("Invalid Phone No.", "1022"); return;
                        }

                        string sphonum = func.SubString(ajList.PhoneNO.ToString(), ajList.PhoneNO.ToString().Length - 10, 10);
                        sPhoneNo = "Phone_No";

                    }

                    // Clears SrNo, rec_file_name, DID_No and LastIVRDigit and sets the command on
                    // every extension that Admin_Agent_Master lists for the source agent name. The
                    // success response does not depend on how many rows this update changes.
                    func.ExecuteCommand("Update Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL,PBX_COMMAND='REDIRECT " + sphoneno.Replace("'", "''") + "' WHERE Extention_No in (select ExtentionNo from Admin_Agent_Master where Agent_Name='" + ajList.AgentName.Replace("'", "''") + "') ");

                    SetResponse("Call Transfered", "200");
                    API_LOG(forrequest, instr, "Success", MyIpaddress);


                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, instr, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Returns call history for one or more comma-separated phone numbers, searching the log table
    /// of every process that has one.
    /// </summary>
    public void Call_Status()
    {
        string instr = "";
        try
        {
            ResponseMessage lstRes = new ResponseMessage();

            using (var reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
            {

                instr = reader.ReadToEnd();
                if (instr != "")
                {
                    CLS_get_CallStatus ajList = (CLS_get_CallStatus)JsonConvert.DeserializeObject<CLS_get_CallStatus>(instr);
                    API_LOG(forrequest, instr, "Request", MyIpaddress);
                    if (!CheckAuthantication(ajList.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    string sCallStartTime = string.Empty;
                    string sCallEndTime = string.Empty;
                    // IsMatch succeeds when the text contains at least one digit anywhere, so this
                    // test alone does not require the whole value to be numeric.
                    Regex regex = new Regex(@"[\d]");

                    #region Input parameter Validation

                    if (string.IsNullOrEmpty(ajList.PhoneNo))
                    {
                        SetResponse("PhoneNo Required", "1020"); return;
                    }

                    string tempphone = string.Empty;
                    // Items are not trimmed one by one, so "111, 222" hands " 222" with its
                    // leading space to IsPhoneNo.
                    string[] str = ajList.PhoneNo.Trim().Split(',');
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (!func.IsPhoneNo(str[i].ToString()))
                        {
                            SetResponse("invalid phone number.", "1022"); return;
                        }
                        if (!regex.IsMatch(str[i].ToString()))
                        {
                            SetResponse("Phone Number should be numeric", "1022"); return;
                        }
                        // Builds a quoted SQL list: input "111,222" gives "'111','222'," here, and
                        // the trailing comma is cut off after the loop.
                        tempphone = tempphone + "'" + str[i].ToString().Replace("'", "''") + "',";
                    }
                    // PhoneNo is known non-empty, so the split yields at least one item and
                    // tempphone ends with a comma that this removes.
                    tempphone = tempphone.Substring(0, tempphone.Length - 1);
                    // Each process logs its calls in its own table, so the log of every process that has one is searched.
                    string sSearchQry = string.Empty;
                    foreach (DataRow process in func.GetData("select Pid from Process").Rows)
                    {
                        // Processes whose log table is missing are skipped, so a pid with no table
                        // adds nothing to the query.
                        if (func.IsTableExist("Process_" + process["Pid"] + "_Log"))
                        {
                            // UNION ALL keeps duplicate rows, and every branch selects the same
                            // six columns so the results line up; the campaign name comes from
                            // joining each log row to Campaign_Master.
                            sSearchQry += (sSearchQry == "" ? "" : " UNION ALL ") + @"select Phone_No,Agent_Name,Dial_Mode, [callStatus],Start_Time [Call Time], Campaign_Name
                                from process_" + process["Pid"] + @"_log pl Join Campaign_Master cm on cm.Campaign_Id = pl.Campaign_Id
                                where Phone_No in (" + tempphone + ")";
                        }
                    }

                    #endregion

                    DataTable dt = func.GetData(sSearchQry);
                   
                    if (dt.Rows.Count > 0)
                    {
                        // The matching rows are returned as a table with code 200; an empty result
                        // gets code 201 instead of an error code.
                        SetResponse(dt, "200");
                        API_LOG(forrequest, instr, "Success", MyIpaddress);
                    }
                    else
                    {
                        SetResponse("No record found", "201");
                        API_LOG(forrequest, instr, "No record", MyIpaddress);
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, instr, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Sends the action named in forrequest to the agent's extension by writing it into
    /// PBX_COMMAND, mapping MUTE to HOLD and UNMUTE to UNHOLD.
    /// </summary>
    public void AGENT_HANGUP_HOLD_UNHOLD()
    {
        string instr = "";

        try
        {
            ResponseMessage lstRes = new ResponseMessage();
            using (var reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
            {
                instr = reader.ReadToEnd();
                if (instr != "")
                {
                    CLS_AGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT ajList = (CLS_AGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT)JsonConvert.DeserializeObject<CLS_AGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT>(instr);
                    API_LOG(forrequest, instr, "Request", MyIpaddress);
                    if (!CheckAuthantication(ajList.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    // Only null is tested here, so empty strings pass this check and are caught by
                    // the extension checks below; either field alone is enough.
                    if ((ajList.ExtNo == null) && (ajList.AgentName == null))
                    {
                        SetResponse("ExtNo or Agent Name Required", "1012"); return;
                    }
                    string strphoneno = ajList.ExtNo;
                    // ExtNo from the request wins; the extension is looked up by trimmed agent
                    // name only when ExtNo is null or empty.
                    if (string.IsNullOrEmpty(strphoneno))
                    {
                        strphoneno = func.ExecuteScalarString("select Extention_No from Admin_Extention_Master where Agent_name='" + (ajList.AgentName ?? "").Trim().Replace("'", "''") + "'");
                    }

                    // GetExtNo gets the raw request values, not the looked-up extension, and a
                    // failed lookup leaving strphoneno empty also yields 1014.
                    if (!GetExtNo(ajList.ExtNo, ajList.AgentName) || string.IsNullOrEmpty(strphoneno))
                    {
                        SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014"); return;
                    }

                    
                    // This rewrites the shared forrequest field, so the success log below records
                    // HOLD or UNHOLD; any other value, such as HANGUP, is written to PBX_COMMAND
                    // unchanged.
                    if (forrequest == "MUTE") { forrequest = "HOLD"; } else if (forrequest == "UNMUTE") { forrequest = "UNHOLD"; }

                    func.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='" + forrequest.Replace("'", "''") + "' WHERE Extention_No='" + (strphoneno ?? "").Replace("'", "''") + "'");
                    SetResponse("Success", "200");
                    API_LOG(forrequest, instr, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, instr, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }

    #region Add_Break_API
    /// <summary>
    /// Creates a new break type in Agent_Break_Master with its name, time and add-to-staff-time
    /// flag.
    /// </summary>
    public void ADDBREAK()
    {
        string instr = "";
        try
        {
            ResponseMessage lstRes = new ResponseMessage();
            using (var reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
            {
                instr = reader.ReadToEnd();
                if (instr != "")
                {
                    CLS_get_ADDBREAK ajList = (CLS_get_ADDBREAK)JsonConvert.DeserializeObject<CLS_get_ADDBREAK>(instr);
                    API_LOG(forrequest, instr, "Request", MyIpaddress);
                    if (!CheckAuthantication(ajList.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                    int iBreakTime = 0;
                    int addbr = 0;

                    // The flag becomes 0 or 1: "0" gives 0, "15" gives 1 and an absent value gives
                    // 0. A non-numeric value makes Convert.ToInt32 throw, and because this runs
                    // before the name check, such a request answers 400 even with no name.
                    if (!string.IsNullOrEmpty(ajList.ADD_To_Staff_Time))
                    {
                        if (Convert.ToInt32(ajList.ADD_To_Staff_Time) == 0)
                        {
                            addbr = 0;
                        }
                        else
                        {
                            addbr = 1;
                        }
                    }

                    if (string.IsNullOrEmpty(ajList.Break_name))
                    {
                        SetResponse("Break Name can not be blank!!!", "1032");
                        return;
                    }

                    if (string.IsNullOrEmpty(ajList.Break_time))
                    {
                        SetResponse("Break Time can not be blank!!!", "1035");
                        return;
                    }

                    // TryParse only checks that the time is an integer; the text as sent is what
                    // gets stored, so " 15" passes and keeps its spaces.
                    if (!int.TryParse(ajList.Break_time.ToString(), out iBreakTime))
                    {
                        SetResponse("Break Time Is not Valid", "1036");

                        return;
                    }

                    // The duplicate test uses the trimmed name while the insert stores the name as
                    // sent, and the 1 or 0 result is turned into a boolean.
                    string str = "if exists(select 1 from Agent_Break_Master where Break_Name='" + ajList.Break_name.Trim().Replace("'", "''") + "') select 1 else select 0";
                    if (!(Convert.ToBoolean(func.ExecuteScalar(str))))
                    {
                        if (!string.IsNullOrEmpty(ajList.Break_time))
                        {
                            // The time and the 0 or 1 flag are written as quoted text, and single
                            // quotes in the name are doubled before insertion.
                            string sqlInsert = @"insert into Agent_Break_Master(Break_Name,Break_Time,Add_To_Staff_Time) values ('" + ajList.Break_name.ToString().Replace("'", "''") + "','" + ajList.Break_time.ToString() + "','" + addbr + "');Select Scope_Identity();";
                            func.ExecuteScalar(sqlInsert);

                            SetResponse("BREAK ADDED Successfully!!!", "200"); API_LOG(forrequest, instr, "Success", MyIpaddress);
                            return;
                        }
                        else
                        {
                            SetResponse("Break Time Required!!!", "1035");
                            return;
                        }
                    }
                    else
                    {
                        // Code 1037 signals that a break with this name already exists; nothing is
                        // written in that case.
                        SetResponse("Process Break Already Exists!!!", "1037");
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, instr, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion

    #region Update_Break_API
    /// <summary>
    /// Renames an existing break and replaces its time and flag, finding it by its current name.
    /// </summary>
    public void UPDATEBREAK()
    {
        string instr = "";
        try
        {
            ResponseMessage lstRes = new ResponseMessage();
            using (var reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
            {
                instr = reader.ReadToEnd();
                if (instr != "")
                {
                    CLS_get_UPDATEBREAK ajList = (CLS_get_UPDATEBREAK)JsonConvert.DeserializeObject<CLS_get_UPDATEBREAK>(instr);
                    API_LOG(forrequest, instr, "Request", MyIpaddress);
                    if (!CheckAuthantication(ajList.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                    int iBreakTime = 0;
                    int addbr = 0;

                    // An omitted flag leaves addbr at 0, so the update writes 0 rather than
                    // keeping the stored value.
                    if (!string.IsNullOrEmpty(ajList.ADD_To_Staff_Time))
                    {
                        if (Convert.ToInt32(ajList.ADD_To_Staff_Time) == 0)
                        {
                            addbr = 0;
                        }
                        else
                        {
                            addbr = 1;
                        }
                    }

                    if (string.IsNullOrEmpty(ajList.Break_name))
                    {
                        SetResponse("Break Name can not be blank!!!", "1032");
                        return;
                    }

                    if (string.IsNullOrEmpty(ajList.New_Break_name))
                    {
                        SetResponse("New Break Name can not be blank!!!", "1032");
                        return;
                    }

                    // The Break_ID of the current name is fetched first; an empty result means the
                    // break does not exist and gets 1033.
                    string sBreakId = func.ExecuteScalarString("select Break_ID from Agent_Break_Master where " +
                                             "Break_Name = '" + ajList.Break_name.ToString().Replace("'", "''") + "'");

                    if(string.IsNullOrEmpty(sBreakId))
                    {
                        SetResponse("Break Name Not Exists!!!", "1033");
                        return;
                    }

                    // The new name may not belong to any other break; excluding the break's own id
                    // lets a request keep the same name, for example changing only the time of
                    // "Tea".
                    if (func.ExecuteScalar("select count(*) from Agent_Break_Master where Break_Name='"+ ajList.New_Break_name.Replace("'", "''") + "' and Break_Id!='"+ sBreakId + "'")>0)
                    {
                        SetResponse("Break Already Exists!!!", "1037");
                        return;
                    }

                    // The time is validated only after the two lookups above, so a missing break
                    // is reported before a bad time.
                    if (string.IsNullOrEmpty(ajList.Break_time))
                    {
                        SetResponse("Break Time can not be blank!!!", "1035");
                        return;
                    }

                    if (!int.TryParse(ajList.Break_time.ToString(), out iBreakTime))
                    {
                        SetResponse("Break Time Is not Valid", "1036");
                        return;
                    }

                    string sBreakName = func.ExecuteScalarString("select Break_Id from Agent_Break_Master where Break_Name = '" + ajList.Break_name.ToString().Replace("'", "''") + "'");

                    // The update is keyed by the old name, not by sBreakId, so every row with that
                    // name is changed.
                    string sqlupdate = "update Agent_Break_Master set Break_Name = '" + ajList.New_Break_name.ToString().Replace("'", "''") +
                                   "', Break_Time = '" + ajList.Break_time.ToString() + "'" +
                                   ",ADD_To_Staff_Time = '" + addbr + "' where Break_Name ='" + ajList.Break_name.ToString().Replace("'", "''") + "' ";

                    func.ExecuteCommand(sqlupdate);

                    SetResponse("Break Updated Successfully", "200");
                    API_LOG(forrequest, instr, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, instr, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion

    #region Delete_Break_API
    /// <summary>
    /// Removes the link between a break and a process in Process_Break; the break type itself stays
    /// in Agent_Break_Master.
    /// </summary>
    public void DELETEBREAK()
    {
        string instr = "";
        try
        {
            ResponseMessage lstRes = new ResponseMessage();
            using (var reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
            {
                instr = reader.ReadToEnd();
                if (instr != "")
                {
                    CLS_get_DELETEBREAK ajList = (CLS_get_DELETEBREAK)JsonConvert.DeserializeObject<CLS_get_DELETEBREAK>(instr);
                    API_LOG(forrequest, instr, "Request", MyIpaddress);
                    if (!CheckAuthantication(ajList.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                    string sPId = string.Empty;

                    if (string.IsNullOrEmpty(ajList.Pid))
                    {
                        SetResponse("Process can not be blank!!!", "1001");
                        return;
                    }

                    if (!string.IsNullOrEmpty(ajList.Pid))
                    {
                        // The pid is confirmed against Process, and the value returned from the
                        // table is used from here on.
                        sPId = func.ExecuteScalarString("Select pid from Process where pid = '" + ajList.Pid.Replace("'", "''") + "'");
                    }

                    if(string.IsNullOrEmpty(sPId)){
                       SetResponse("Process does not Exists!!!", "2001");
                       return;
                    }

                    if (string.IsNullOrEmpty(ajList.Break_name))
                    {
                        SetResponse("Break Name can not be blank!!!", "1032");
                        return;
                    }

                    // The break must exist by name before the unlink is attempted; otherwise the
                    // request gets 1033.
                    if (!Convert.ToBoolean(func.ExecuteScalar("if exists(select Break_Name from Agent_Break_Master where " +
                                                              "Break_Name = '" + ajList.Break_name.ToString().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Break Name Not Exists!!!", "1033");
                        return;
                    }

                    if (string.IsNullOrEmpty(sPId))
                    {
                        SetResponse("Pid can not be blank!!!", "1001");
                        return;
                    }

                    if (!Convert.ToBoolean(func.ExecuteScalar("if exists(select 1 from Process where pid='" + sPId.Trim().Replace("'", "''") + "') select 1 else select 0")))
                    {
                        SetResponse("Pid not exists!!!", "2001");
                        return;
                    }

                    // Pid is unqualified inside the subquery, so SQL Server binds it to
                    // Agent_Break_Master if that table has such a column and otherwise to the
                    // outer Process_Break row.
                    string DeleteBreak = "Delete from Process_Break where Break_Id in (select Break_Id from Agent_Break_Master " +
                                      "where Break_Name = '" + ajList.Break_name.ToString().Replace("'", "''") + "' and Pid = '" + sPId.ToString().Replace("'", "''") + "')";
                    func.ExecuteCommand(DeleteBreak);

                    // The response does not depend on how many rows were deleted, so an existing
                    // break that was never linked to the process still reports success.
                    SetResponse("Delete Successfully", "200");
                    API_LOG(forrequest, instr, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, instr, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion

    #region Get_Break_List_API
    /// <summary>
    /// Lists break names, either those linked to one process or all break types when no Pid is
    /// given.
    /// </summary>
    public void GETBREAKLIST()
    {
        string instr = "";
        try
        {
            ResponseMessage lstRes = new ResponseMessage();
            using (var reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
            {
                instr = reader.ReadToEnd();
                if (instr != "")
                {
                    CLS_get_GETBREAKLIST ajList = (CLS_get_GETBREAKLIST)JsonConvert.DeserializeObject<CLS_get_GETBREAKLIST>(instr);
                    API_LOG(forrequest, instr, "Request", MyIpaddress);
                    if (!CheckAuthantication(ajList.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }

                    string strPId = string.Empty;
                    string strQuery = string.Empty;
                    // Pid is optional, but when given it must exist in Process or the request gets
                    // 2001.
                    if (!string.IsNullOrEmpty(ajList.Pid))
                    {
                        strPId = func.ExecuteScalarString("Select pid from Process where pid = '" + ajList.Pid.Replace("'", "''") + "'");

                        if (string.IsNullOrEmpty(strPId))
                        {
                            SetResponse("Process does not Exists!!!", "2001");
                            return;
                        }
                    }

                    if ((!string.IsNullOrEmpty(strPId)))
                    {
                        // Only breaks linked through Process_Break to this pid are listed.
                        strQuery = "select a.Break_Name from Agent_Break_Master a join Process_Break b on a.Break_Id= b.Break_Id where b.PId='" + strPId.Replace("'", "''") + "'";
                    }
                    else
                    {
                        // With no Pid, every break type is listed, linked to a process or not.
                        strQuery = "select Break_Name from Agent_Break_Master";
                    }

                    DataTable dtResult = func.GetData(strQuery);

                    List<string> strlstMessage = new List<string>();

                    if (dtResult.Rows.Count > 0)
                    {
                        // Only the names are returned, as a plain list of strings in row order.
                        for (int i = 0; i < dtResult.Rows.Count; i++)
                        {
                            strlstMessage.Add(dtResult.Rows[i]["Break_Name"].ToString());
                        }
                        SetResponse(strlstMessage, "200");
                        API_LOG(forrequest, instr, "Success", MyIpaddress);
                    }
                    else
                    {
                        // Code 1034 also covers a valid process that has no breaks linked to it.
                        SetResponse("Break Name not found", "1034");
                        API_LOG(forrequest, instr, "Notfound", MyIpaddress);
                    }
                }
            }

        }
        catch (Exception ex)
        {
            API_LOG(forrequest, instr, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion


    #region Add Break Name For Particular PID API
    /// <summary>
    /// Links an existing break type to an existing process by adding a Process_Break row, unless
    /// that link already exists.
    /// </summary>
    public void ADD_BREAK_TO_PROCESS()
    {
        string instr = "";
        try
        {
            ResponseMessage lstRes = new ResponseMessage();
            using (var reader = new System.IO.StreamReader(HttpContext.Current.Request.InputStream))
            {
                instr = reader.ReadToEnd();
                if (instr != "")
                {
                    CLS_ADD_BREAK_TO_PROCESS ajList = (CLS_ADD_BREAK_TO_PROCESS)JsonConvert.DeserializeObject<CLS_ADD_BREAK_TO_PROCESS>(instr);
                    API_LOG(forrequest, instr, "Request", MyIpaddress);
                    if (!CheckAuthantication(ajList.AuthKey))
                    {
                        SetResponse("Authantication Failed", "AT1001");
                        return;
                    }
                    string sPId = string.Empty;

                    if (string.IsNullOrEmpty(ajList.Pid))
                    {
                        SetResponse("Process can not be blank!!!", "1001");
                        return;
                    }

                    if (!string.IsNullOrEmpty(ajList.Pid))
                    {
                        // The pid must exist in Process; the value read back from the table is
                        // used in the later queries.
                        sPId = func.ExecuteScalarString("Select pid from Process where pid = '" + ajList.Pid.Replace("'", "''") + "'");
                    }

                    if (string.IsNullOrEmpty(sPId))
                    {
                        SetResponse("Process does not Exists!!!", "2001");
                        return;
                    }

                    if (string.IsNullOrEmpty(ajList.Break_name))
                    {
                        SetResponse("Break Name can not be blank!!!", "1032");
                        return;
                    }

                    if (string.IsNullOrEmpty(ajList.Break_name))
                    {
                        SetResponse("Break Time can not be blank!!!", "1035");
                        return;
                    }

                    string selsqry = "select Break_Id from Agent_Break_Master where Break_Name='" + ajList.Break_name.Trim().Replace("'", "''") + "'";
                    // The break is found by trimmed name, and a result of zero or less is treated
                    // as a missing break.
                    int sBreakId = func.ExecuteScalar(selsqry);
                    if (sBreakId <= 0)
                    {
                        SetResponse("Break Name Not Exists!!!", "1033");
                        return;
                    }
                    // A pid and break id pair that is already linked is refused with 1037 instead
                    // of being inserted twice.
                    string str = "if exists(select 1 from Process_Break where pid='" + sPId.Trim().Replace("'", "''") + "' and Break_Id='" + sBreakId + "') select 1 else select 0";
                    if (!(Convert.ToBoolean(func.ExecuteScalar(str))))
                    {
                        // Both pid and break id are written as quoted literals, with the pid
                        // trimmed and its single quotes doubled.
                        string sql = @"insert into process_Break(pid,Break_Id) values('" + sPId.Trim().Replace("'", "''") + "','" + sBreakId + "')";
                        func.ExecuteCommand(sql);
                        SetResponse("BREAK ADDED Successfully!!!", "200"); API_LOG(forrequest, instr, "Success", MyIpaddress);
                        return;
                    }
                    else
                    {
                        // The conflict message echoes the Pid as sent in the request rather than
                        // the trimmed value used in the queries.
                        SetResponse("Process Break Already Exists to '" + ajList.Pid + "'!!!", "1037"); API_LOG(forrequest, instr, "Already Exists", MyIpaddress);
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, instr, ex.Message.ToString(), MyIpaddress);
            SetResponse(ex.Message.ToString(), "400");
        }
    }
    #endregion
}
