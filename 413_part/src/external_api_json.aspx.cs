/*
 * Exposes one ASP.NET page as a JSON endpoint for a dialer, where the RequestFor query value picks
 * a handler and the request body carries that handler's JSON arguments. Page_Load first runs a
 * registration and demo-expiry gate, records the caller's address and the request name in page
 * fields, and then dispatches. Each handler follows the same steps. It reads the whole body, makes
 * a masked copy for the log, deserializes a request class, checks AuthKey with
 * CheckAuthantication, validates fields, and queries or updates tables through func. It finishes
 * with SetResponse and a status code, and any exception is logged and returned with code "400".
 * Login_Agent and Logout_Agent share the Admin_Extention_Master row that ties an agent to an
 * extension.
 */
using AjaxControlToolkit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Web.Services;
using System.ComponentModel.Design.Serialization;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Net.Mail;
using System.Web.SessionState;

public partial class external_api_json1 : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Runs before any dispatch. The registration check is made first, and an expired demo copy
    /// ends the request here without reading RequestFor or the body.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        func.CheckOnlineRegistration(ref status);
        string isdemo;
        // The demo gate is entered when isDemoCopyOfSoftware returns true or when its out value is
        // "3", so either condition alone leads to the expiry test.
        if (func.isDemoCopyOfSoftware(out isdemo) == true || isdemo == "3")   // Check whether the software installed is Demo Copy.
        {
            if (func.isAMCExpired())   // Check whether the demo copy has expired?
            {
                // AMCExpiringDays is multiplied by -1 so that a negative remaining-day count
                // prints as days already past. For example, -5 becomes "5 day(s) back."
                SetResponse<string>("Your software has already expired " + (func.AMCExpiringDays()) * (-1) + " day(s) back." +
                                                   "Please get it registered with Northwind Systems.");                
                return;
            }

        }
        

            // When the query string has no RequestFor, nothing else runs, and the reply is the
            // "0001" error at the end of this method.
            if (Request.QueryString["RequestFor"] != null)
            {
                // MyIpaddress and forrequest are page fields and not locals, because every handler
                // passes them to API_LOG without receiving them as arguments.
                MyIpaddress = Request.ServerVariables["remote_addr"].ToString();
                string ForReq = Convert.ToString(Request.QueryString["RequestFor"]);
                forrequest = ForReq;
                // The names are compared with exact, case-sensitive equality, so "login" does not
                // reach Login_Agent. A value that matches nothing in either chain produces no
                // response body from this method.
                if (ForReq == "AgentStatusCampWise")
                {
                    Agent_Status_CampaignWise();
                }
                else if (ForReq == "LOGIN")
                {
                    Login_Agent();
                }
                else if(ForReq == "LOGOUT")
                {
                    Logout_Agent();
                }
                else if (ForReq == "PROCESSLIST")
                {
                    GETLISTPROCESS();
                }
                else if (ForReq == "CAMPAIGNLIST")
                {
                    GETLISTCAMPAIGN();
                }
                else if (ForReq == "ADDAGENT")
                {
                    Agent_Add();
                }
                else if (ForReq == "MODIFYAGENT")
                {
                    Agent_Modify();
                }
                else if (ForReq == "ACTIVEDEACTIVEAGENT")
                {
                    Agent_Active_Deactive();
                }
                else if (ForReq == "DATAUPLOAD")
                {
                    DATAUPLOAD();
                }
                 else if (ForReq == "DATAUPLOAD_PROCESSONLY")
                {
                    DATAUPLOAD_ProcessOnly();
                }
            else if (ForReq == "GETCALLERID")
            {
                GETCALLERID();
            }
            else if (ForReq == "STOPCALLBACK")
            {
                STOPCALLBACK();
            }
            else if (ForReq == "SETCALLBACK")
            {
                SETCALLBACK();
            }
            else if (ForReq == "SETDISPOSITION")
            {
                SETDISPOSITION();
            }
            else if (ForReq == "MANUALDIAL")
            {
                MANUALDIAL();
            }
            else if (ForReq == "PROGRESSIVEDIAL")
            {
                PDDIAL();
            }
            else if (ForReq == "REDIAL")
            {
                REDIAL();
            }
            // This starts a second, independent if-chain rather than continuing the first. A value
            // already handled above is tested again here. None of the first chain's names equal or
            // contain the names tested below, so each request still runs at most one handler.
            if (ForReq == "REDIRECT")
                {
                    BlindTransfer_Agent();
                }
                else if (ForReq == "BREAK" || ForReq == "INCOMING" || ForReq == "OUTGOING")
                {
                    AGENT_BREAk_INCOMING_OUTGOING();
                }
                else if (ForReq == "IDLE")
                {
                    AGENT_IDLE();
                }
                else if (ForReq.Contains("HANGUP") || ForReq.Contains("MUTE") || ForReq.Contains("UNMUTE"))
                {
                    // Unlike the other branches, this one matches by substring. Any RequestFor
                    // containing "HANGUP" or "MUTE" is routed here, including forms with prefixes
                    // or suffixes, and the "UNMUTE" test is already covered by "MUTE".
                    AGENT_HANGUP_HOLD_UNHOLD();
                }
                else if (ForReq == "ADD_DNC")
                {
                    ADDDNC();
                }
                else if (ForReq == "DELETE_DNC")
                {
                    DELETEDNC();
                }
                else if (ForReq == "SETFOLLOWUP")
                {
                    SETFOLLOWUP();
                }
                else if (ForReq == "PHONENO_CALL_STATUS")
                {
                    Call_Status();
                }
                else if (ForReq == "GETIDLEAGENTLIST")
                {
                    GETIDLEAGENTLIST();
                }
                else if (ForReq == "INSERTBREAK")
                {
                    ADDBREAK();
                }
                else if (ForReq == "DELETEBREAK")
                {
                    DELETEBREAK();
                }
                else if (ForReq == "UPDATEBREAK")
                {
                    UPDATEBREAK();
                }
                else if(ForReq == "ADD_BREAK_TO_PROCESS")
                {
                    ADD_BREAK_TO_PROCESS();
                }
                else if(ForReq == "GETBREAKLIST")
                {
                    GETBREAKLIST();
                }
                else if(ForReq== "GETEXTENSIONLIST")
                {
                    GETEXTENSIONLIST();
                }
                else if (ForReq == "ADD_EXT")
                {
                    ADD_EXT();
                }
                else if (ForReq == "MODIFY_EXT")
                {
                    MODIFY_EXT();
                }
                else if (ForReq == "DELETE_EXT")
                {
                    DELETE_EXT();
                }
                else if (ForReq == "DISPOSECALLONCRM")
            {
                DISPOSECALLONCRM();
            }
                else if (ForReq == "OPENCRM")
                {
                    OpenCRM();
                }
                else if (ForReq == "OPENCRMDATA")
                {
                    DATAUPLOADOPENCRM();

                }
                else if (ForReq == "TMSOPENCRMDATA")
                {
                    TMS_DATAUPLOADOPENCRM();
                }
                else if (ForReq == "CONFERENCE")
                {


                    CONF();


                }
                else if (ForReq == "BARGING")
                {


                    Barging();


                }
                else if (ForReq == "WHISPER")
                {


                    Whisper();


                }
                else if (ForReq == "STOPCALL")
                {


                    STOPCALL();


                }
                else if (ForReq == "STARTCALL")
                {


                    STARTCALL();


                }




            }
            else
            {
                // This is reached only when RequestFor is absent. An empty RequestFor value takes
                // the branch above and matches no handler.
                SetResponse<string>("RequestFor Required!!", "0001");
            }
    }




    #region Autodialer



   
    /// <summary>
    /// Used to Get all the Process List
    /// </summary>
    public void GETLISTPROCESS()
    {
        // Lists processes. The body is read once, masked for logging and deserialized, and its
        // AuthKey must pass. The reply is the matching rows of Process as a table, or code "GLOO2"
        // when none match.
        var inputReadStream = System.Web.HttpContext.Current.Request.InputStream;
        string AuthKey = "";
        try
        {
            ResponseMessage Response = new ResponseMessage();
            using (StreamReader sr = new StreamReader(inputReadStream))
            {
                var requestJsonString = sr.ReadToEnd();
                // The local named AuthKey holds the whole request JSON with secret fields replaced
                // by "***", not the key itself. The logs receive this masked text so the real key
                // and passwords never reach API_LOG.
                AuthKey = MaskSecretsForLog(requestJsonString);

                // An empty body skips all processing and writes no response at all, neither
                // success nor error.
                if (requestJsonString != "")
                {

                    CLS_get_GETLISTPROCESS _CLS_GETLISTPROCESS = JsonConvert.DeserializeObject<CLS_get_GETLISTPROCESS>(requestJsonString);
                    // The "Request" log entry is written only after deserialization succeeds.
                    // Malformed JSON jumps straight to the catch block, which logs the exception
                    // message instead.
                    API_LOG(forrequest, AuthKey, "Request", MyIpaddress);


                    // An authentication failure returns before any query runs, so a rejected
                    // caller learns nothing about the data.
                    if (!CheckAuthantication(_CLS_GETLISTPROCESS.AuthKey))
                    {
                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }                    

                    // Only processes with process_status 1 and IsBackend 0 are returned, each as
                    // its pid and process_name.
                    string queryfordisposition = "select pid,process_name from Process where process_status=1 and IsBackend=0";

                    DataTable dt = func.GetData(queryfordisposition);
                    List<string> dispositionList = new List<string>();
                    // The whole DataTable is passed to SetResponse, so the JSON reply carries the
                    // column names from the query.
                    if (dt.Rows.Count > 0)
                    {
                        SetResponse<DataTable>(dt, "200");
                        API_LOG(forrequest, AuthKey, "Success", MyIpaddress);
                    }
                    else
                    {
                        SetResponse<string>("No Processes Available", "GLOO2");
                        API_LOG(forrequest, AuthKey, "No Processes Available", MyIpaddress);
                    }
                }
            }

        }
        catch (Exception Ex)
        {
            // The caught message is both logged and sent back to the caller as the response text,
            // with code "400".
            API_LOG(forrequest, AuthKey, Ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(Ex.Message.ToString(), "400");
        }

    }

    /// <summary>
    ///  Used to Get all the Campaign List by ProccesId
    /// </summary>
    public void GETLISTCAMPAIGN()
    {
        // Lists the campaigns of one process. It uses the same body, masking and authentication
        // steps as GETLISTPROCESS and needs a non-empty Pid.
        var inputReadStream = System.Web.HttpContext.Current.Request.InputStream;
        string AuthKey = "";

        try
        {
            ResponseMessage Response = new ResponseMessage();
            using (StreamReader sr = new StreamReader(inputReadStream))
            {
                var requestJsonString = sr.ReadToEnd();
                AuthKey = MaskSecretsForLog(requestJsonString);

                if (requestJsonString != "")
                {
                    
                    CLS_get_GETLISTCamp _CLS_GETLISTCAMP = JsonConvert.DeserializeObject<CLS_get_GETLISTCamp>(requestJsonString);
                    API_LOG(forrequest, AuthKey, "Request", MyIpaddress);


                    if (!CheckAuthantication(_CLS_GETLISTCAMP.AuthKey))
                    {

                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }



                    // Pid is required here because the campaign query below filters on it. A null
                    // or empty value stops with code "1001" before any database access.
                    if (string.IsNullOrEmpty(_CLS_GETLISTCAMP.Pid))
                    {
                        SetResponse<string>("PID Can not be Blank", "1001");
                        return;
                    }


                    


                    // The status column is renamed "Active" in the result. Single quotes in Pid
                    // are doubled so that the value stays inside the SQL string literal.
                    string queryfordisposition = "select Campaign_Name,Campaign_Id,[status]Active from Campaign_Master where Process_Id= '" + _CLS_GETLISTCAMP.Pid.Replace("'", "''") + "'";

                    DataTable dt = func.GetData(queryfordisposition);
                    List<string> dispositionList = new List<string>();
                    // When no campaign is found, the reply is the same "GLOO2" text and code that
                    // the process list uses.
                    if (dt.Rows.Count > 0)
                    {
                        SetResponse<DataTable>(dt, "200");
                        API_LOG(forrequest, AuthKey, "Success", MyIpaddress);
                    }
                    else
                    {
                        SetResponse<string>("No Processes Available", "GLOO2");
                        API_LOG(forrequest, AuthKey, "No Processes Available", MyIpaddress);
                    }

                }
            }

        }
        catch (Exception Ex)
        {
            API_LOG(forrequest, AuthKey, Ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(Ex.Message.ToString(), "400");
        }

    }

    /// <summary>
    ///  Used to Login for Agents
    /// </summary>
    public void Login_Agent()
    {
        // Logs an agent in on an extension. The checks run in a fixed order, and the first failure
        // returns its own code. Only when all pass does the method claim the extension row,
        // rebuild the extension's ACD rows and record the Login and Idle states.
        var inputReadStream = System.Web.HttpContext.Current.Request.InputStream;
        string AuthKey = "";
        try
        {  
            ResponseMessage Response = new ResponseMessage();  
            using (StreamReader sr = new StreamReader(inputReadStream))
            {
                var requestJsonString = sr.ReadToEnd();
                AuthKey = MaskSecretsForLog(requestJsonString);

                if (requestJsonString != "")
                {
                    string User_Pid = string.Empty;
                    string User_Cid = string.Empty;

                    CLS_get_Login _get_Login = JsonConvert.DeserializeObject<CLS_get_Login>(requestJsonString);
                    API_LOG(forrequest, AuthKey, "Request", MyIpaddress);


                    if (!CheckAuthantication(_get_Login.AuthKey))
                    {
                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }
                    // AgentName and Password must be non-empty. Pid and Cid are only checked for
                    // null, so an empty string goes on to the database lookups and fails there.
                    if ((String.IsNullOrEmpty(_get_Login.AgentName)))
                    {
                        SetResponse<string>("Agentname should not be empty !!", "1006");
                        return;
                    }
                    if (_get_Login.Password == null || _get_Login.Password == "")
                    {
                        SetResponse<string>("Password should not be empty !!", "1006");
                        return;
                    }
                    if (_get_Login.Pid == null)
                    {
                        SetResponse<string>("Pid should not be empty !!", "1001");
                        return;
                    }
                    if (_get_Login.Cid == null)
                    {
                        SetResponse<string>("Cid should not be empty !!", "1003");
                        return;
                    }
                    // A result of 0 from the lookup is treated as an unknown process and returns
                    // "2003". The same test on the next query rejects an unknown campaign with
                    // "2004".
                    int rw = func.ExecuteScalar("SELECT PID FROM process WHERE PID='" + _get_Login.Pid.Replace("'", "''") + "'");
                    if (rw == 0)
                    {
                        SetResponse<string>("Invalid Process ID", "2003");
                        return;
                    }
                    
                    string qry = _get_Login.Cid.ToString().Replace("'", "''");
                    rw = func.ExecuteScalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Id='" + qry + "'");
                    if (rw == 0)
                    {
                        SetResponse<string>("Invalid Campaign Id", "2004");
                        return;
                    }

                    // Trim is called before the comparison, so a null ExtNo throws here and ends
                    // in the catch block with code "400" rather than "1008". Only a blank or
                    // whitespace-only ExtNo reaches the "1008" reply.
                    if (_get_Login.ExtNo.Trim() == null || _get_Login.ExtNo.ToString().Trim() == "")
                    {
                        SetResponse<string>("Extension should not be empty", "1008");
                        return;
                    }
                    // The password is trimmed and hashed with func.GetHash before the comparison,
                    // because Admin_Agent_Master stores the hash. Agent_Add and Agent_Modify store
                    // their passwords through the same GetHash call.
                    if (func.ExecuteScalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name='" + (_get_Login.AgentName).ToString().Trim().Replace("'", "''") + "' and Agent_Pwd = '" + func.GetHash(_get_Login.Password.ToString().Trim()) + "'") <= 0)
                    {
                        SetResponse<string>("Invalid agentname or Password", "1010");
                        return;
                    }
                    // Disable is compared with the text "True". A disabled agent is refused even
                    // when the password is correct.
                    if (func.ExecuteScalarString("SELECT Disable FROM Admin_Agent_Master WHERE Agent_Name ='" + (_get_Login.AgentName).ToString().Trim().Replace("'", "''") + "'") == "True")
                    {
                        SetResponse<string>("Agent '" + _get_Login.AgentName + "' is not a Active User, Please Contact Administrator", "1054");
                        return;
                    }
                    // A User_Master row with IsTeamLeader 1 for this name blocks the login,
                    // because supervisors may not take an agent seat.
                    if (func.ExecuteScalarString("select count(*) from User_Master where User_Name = '" + _get_Login.AgentName.ToString().Trim().Replace("'", "''") + "' and IsTeamLeader='1' ") == "1")
                    {
                        SetResponse<string>("Not Logged In, Because '" + _get_Login.AgentName + "' is SUPERVISOR", "1063");
                        return;
                    }

                    // The agent's stored pid and Campaign_Id act as a fixed assignment. When no
                    // row is found, both stay empty and the checks below accept any requested
                    // values.
                    DataTable dtp = func.GetData("select pid,Campaign_Id from Admin_Agent_Master where Agent_Name='" + _get_Login.AgentName.ToString().Trim().Replace("'", "''") + "'");

                    if (dtp.Rows.Count > 0)
                    {
                        User_Pid = dtp.Rows[0]["pid"].ToString();
                        User_Cid = dtp.Rows[0]["Campaign_Id"].ToString();

                    }
                    // A stored value that is empty or "0" means the agent is unassigned. Otherwise
                    // the request must match it exactly. For example, stored pid "3" with request
                    // "3" passes, but request "4" returns "1056".
                    if ((!string.IsNullOrEmpty(User_Pid)) && User_Pid != "0" && User_Pid != _get_Login.Pid)
                    {
                        SetResponse<string>("This agent is mapped to another Process.", "1056");
                        return;
                    }
                    if ((!string.IsNullOrEmpty(User_Cid)) && User_Cid != "0" && User_Cid != _get_Login.Cid)
                    {
                        SetResponse<string>("This agent is mapped to another Queue.", "1057");
                        return;
                    }
                    // The extension checks run in order: the extension must exist, this agent must
                    // not already hold any extension, and no other agent may hold the requested
                    // one.
                    if (func.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No = '" + _get_Login.ExtNo.Trim().Replace("'", "''") + "'") <= 0)
                    {
                        SetResponse<string>("Extension is not available.", "1055");
                        return;
                    }
                    if (func.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + (_get_Login.AgentName).ToString().Trim().Replace("'", "''") + "'") > 0)
                    {
                        SetResponse<string>("Agent '" + _get_Login.AgentName + "' already loggedin with Extension", "1011");
                        return;
                    }
                    if (func.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + _get_Login.ExtNo.Replace("'", "''") + "' and Agent_name is not null") > 0)
                    {
                        SetResponse<string>("Some other agent already loggedin with this Extension '" + _get_Login.ExtNo + "'.", "1054");
                        return;
                    }

                    
                

                    string Extn;
                    string user;
                    Extn = _get_Login.ExtNo.ToString().Replace("'", "''");
                    user = _get_Login.AgentName.ToString();

                    // Pid and Cid are trimmed only at this point for the writes. The lookups above
                    // used the untrimmed text, so values with surrounding spaces fail those
                    // lookups first.
                    string loginPid = _get_Login.Pid.Trim().Replace("'", "''");
                    string loginCid = _get_Login.Cid.Trim().Replace("'", "''");

                    // Claims the extension row for the agent. It resets the caller and called
                    // numbers, stamps the login and state times, and sets the PBX and manual
                    // flags. Logout_Agent later finds this row by Agent_Name.
                    func.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + user.Replace("'", "''") + "',pid='" + loginPid + "',Campaign_Id='" + loginCid + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + Extn + "'");
                    // Existing ACD rows for the extension are deleted before the insert below. A
                    // repeated login therefore does not leave duplicate or stale rows.
                    func.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + Extn + "'");
                    // Copies into Extention_ACD every ACD code of the login campaign within the
                    // login process, skipping null and '0' codes. A campaign with no ACD code
                    // leaves the extension with no rows.
                    func.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + Extn + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN ('" + loginCid + "') AND process_id='" + loginPid + "') ");

                    // Login is recorded before Idle, so the last state written for the agent is
                    // Idle. Logout_Agent only proceeds when CRM_State is 'Idle'.
                    func.ExecuteCommand("UpdateCRMState 'Login','" + Extn + "','','','" + user.Replace("'", "''") + "','" + loginPid + "','" + loginCid + "','',0,''");
                    func.ExecuteCommand("UpdateCRMState 'Idle','" + Extn + "','','','" + user.Replace("'", "''") + "','" + loginPid + "','" + loginCid + "','',0,''");

                    SetResponse<string>("Congarats Success Fully Logged In", "200");
                    API_LOG(forrequest, AuthKey, "Success", MyIpaddress);


                }
            }
        }
        catch (Exception Ex)
        {
            API_LOG(forrequest, AuthKey, Ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(Ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    ///  Used to Logout for Agents
    /// </summary>
    public void Logout_Agent()
    {
        // Logs an agent out. The agent's extension, process and campaign are looked up from
        // Admin_Extention_Master by agent name, and logout is refused unless CRM_State is 'Idle'.
        // The row is then cleared, the ACD rows are removed, and the Logout state is recorded.
        var inputReadStream = System.Web.HttpContext.Current.Request.InputStream;
        string AuthKey = "";
        try
        {
            ResponseMessage Response = new ResponseMessage();        
            using (StreamReader sr = new StreamReader(inputReadStream))
            {
                var requestJsonString = sr.ReadToEnd();
                AuthKey = MaskSecretsForLog(requestJsonString);

                if (requestJsonString != "")
                {
                    CLS_LOGOUT _logout =  JsonConvert.DeserializeObject<CLS_LOGOUT>(requestJsonString);
                    API_LOG(forrequest, AuthKey, "Request", MyIpaddress);

                    if (!CheckAuthantication(_logout.AuthKey))
                    {
                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }
                    string Exten = string.Empty;
                    string Process = string.Empty;
                    string Campaign = string.Empty;
                    string user = string.Empty;
                  
                    // Trim is called before the emptiness test, so a null ExtNo or AgentName
                    // throws and ends in the "400" catch block.
                    if (string.IsNullOrEmpty(_logout.ExtNo.Trim()))
                    {
                        SetResponse<string>("EXT NO. Required", "1012");
                        return;
                    }

                    if (string.IsNullOrEmpty(_logout.AgentName.Trim()))
                    {
                        SetResponse<string>("Agent Name Required", "1006");
                        return;
                    }




                    if (_logout.AgentName != null)
                    {
                        // The extension used for logout comes from the agent's row. The ExtNo in
                        // the request is only required to be non-blank and is not compared with
                        // the stored one.
                        DataTable dtp = func.GetData("select Agent_Name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where Agent_name='" + _logout.AgentName.Trim().Replace("'", "''") + "'");
                        if (dtp.Rows.Count > 0)
                        {
                            Exten = dtp.Rows[0]["Extention_No"].ToString();
                            Campaign = dtp.Rows[0]["Campaign_Id"].ToString();
                            Process = dtp.Rows[0]["pid"].ToString();
                            user = dtp.Rows[0]["Agent_Name"].ToString();
                        }
                        else
                        {
                            SetResponse<string>("Either Agent Not Login OR Not Exists or extension no not exist", "1014");
                            return;
                        }
                    }
                    // GetExtNo must accept the extension and agent name read from the row.
                    // Otherwise the same "1014" reply is sent as when no row exists.
                    if (!(GetExtNo(Exten, user)))
                    {
                        SetResponse<string>("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }
                    if (func.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_name='" + _logout.AgentName.Trim().Replace("'", "''") + "'") <= 0)
                    {
                        SetResponse<string>("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }

                    // Logout is allowed only from the Idle state. An agent who is ringing,
                    // dialing, on a call or in wrap-up gets "1058" and stays logged in.
                    if (func.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_name='" + _logout.AgentName.Trim().Replace("'", "''") + "' and CRM_State='Idle'") <= 0)
                    {

                        SetResponse<string>("You Cannot Logout Since This User is WRAPUP / RINGING / ONCALL / DIALING.", "1058");
                        return;
                    }

                    string userr;

                    userr = _logout.AgentName.Trim() == null ? "" : _logout.AgentName.Trim();

                    // The stored Campaign_Id is split on commas, and only the first item is passed
                    // to UpdateCRMState. For example, "12,15" sends 12.
                    string[] c = Campaign.Split(',');
                    // The ACD rows are removed before the extension row is cleared, so that the
                    // extension no longer holds any campaign code.
                    func.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + Exten + "'");

                    // The row is found by Agent_Name and kept, with its agent, campaign, caller,
                    // called number, login time and break fields set to NULL. The extension then
                    // passes Login_Agent's "not held by another agent" check.
                    func.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE  Agent_Name = '" + userr.Replace("'", "''") + "'");
                    // Process and the campaign item go into the procedure call without quotes,
                    // unlike the other arguments, so both are expected to be numeric text.
                    func.ExecuteCommand("UpdateCRMState 'Logout','" + Exten + "','','','" + userr.Replace("'", "''") + "'," + Process + "," + c[0].ToString() + ",'',0,''");

                    SetResponse<string>("User Successfully Loggedout", "200");
                    API_LOG(forrequest, AuthKey, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception Ex)
        {
            API_LOG(forrequest, AuthKey, Ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(Ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    ///  Used to Get the Idle Agents of a Process
    /// </summary>
    public void GETIDLEAGENTLIST()
    {
        // Returns the names of logged-in agents whose CRM_State is 'Idle' within one process. The
        // reply is a list of names and not a table.
        var inputReadStream = System.Web.HttpContext.Current.Request.InputStream;
        string AuthKey = "";
        try
        {
            ResponseMessage Response = new ResponseMessage();
            using (StreamReader sr = new StreamReader(inputReadStream))
            {
                var requestJsonString = sr.ReadToEnd();
                AuthKey = MaskSecretsForLog(requestJsonString);

                if (requestJsonString != "")
                {
                    CLS_get_GETIDLEAGENTLIST CLS_GETIDLEAGENTLIST = JsonConvert.DeserializeObject<CLS_get_GETIDLEAGENTLIST>(requestJsonString);
                    API_LOG(forrequest, AuthKey, "Request", MyIpaddress);

                    if(!CheckAuthantication(CLS_GETIDLEAGENTLIST.AuthKey))
                    {
                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }

                    string Exten = string.Empty;
                    string user = string.Empty;
                    

                    // Trim runs before the emptiness test, so a missing Pid throws and ends in the
                    // "400" catch block rather than returning "1001".
                    if (string.IsNullOrEmpty(CLS_GETIDLEAGENTLIST.Pid.Trim()))
                    {
                        SetResponse<string>("Process ID Required", "1001");
                        return;
                    }

                    // "Agent_Name is not null" limits the result to extensions that currently have
                    // a logged-in agent, because Logout_Agent sets Agent_Name to NULL.
                    string queryfordisposition = "SELECT Agent_Name FROM Admin_Extention_Master WHERE CRM_State='Idle' and Agent_Name is not null and pid='" + CLS_GETIDLEAGENTLIST.Pid.Trim().Replace("'", "''") + "'";

                    DataTable dt = func.GetData(queryfordisposition);
                    List<string> IdleagentList = new List<string>();
                    if (dt.Rows.Count > 0)
                    {
                        // Only the Agent_Name column is copied, row by row, into a plain string
                        // list for the reply.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            IdleagentList.Add(dt.Rows[i]["Agent_Name"].ToString());

                        }
                        SetResponse<string>(IdleagentList, "200");
                        API_LOG(forrequest, AuthKey, "Success", MyIpaddress);
                    }
                    else
                    {
                        // An empty result is logged as "No Record" and not as an exception, and it
                        // returns code "1059".
                        SetResponse<string>("No Idel Agents Available for this Process", "1059");
                        API_LOG(forrequest, AuthKey, "No Record", MyIpaddress);
                    }



                }
            }
        }
        catch (Exception Ex)
        {
            API_LOG(forrequest, AuthKey, Ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(Ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    ///  Used to Add Agents From the V.Connect Autodialer
    /// </summary> 
    public void Agent_Add()
    {
        // Creates an agent. It validates the name and password, and the optional process and
        // comma-separated campaigns. It then refuses duplicate names, writes the process and
        // campaign mappings, and finally inserts the agent row with the hashed password.
        var inputReadStream = System.Web.HttpContext.Current.Request.InputStream;
        string AuthKey = "";
        try
        {
            ResponseMessage Response = new ResponseMessage();
            using (StreamReader sr = new StreamReader(inputReadStream))
            {
                var requestJsonString = sr.ReadToEnd();
                AuthKey = MaskSecretsForLog(requestJsonString);
                if (requestJsonString != "")
                {
                    CLS_AGENT_ADD _addagent = JsonConvert.DeserializeObject<CLS_AGENT_ADD>(requestJsonString);
                    API_LOG(forrequest, AuthKey, "Request", MyIpaddress);

                    if (!CheckAuthantication(_addagent.AuthKey))
                    {
                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }


                    if ((String.IsNullOrEmpty(_addagent.AgentName)))
                    {
                        SetResponse<string>("AgentName Required", "1006");
                        return;
                    }

                    if ((String.IsNullOrEmpty(_addagent.AgentPassword)))
                    {
                        SetResponse<string>("Password Required", "1038");
                        return;
                    }
                    // The length is measured after trimming and doubling quotes. For example,
                    // "ab'" becomes "ab''" and counts as 4 characters.
                    var sPwd = (_addagent.AgentPassword.ToString().Trim()).Replace("'", "''");

                    if (sPwd.Length < 4)
                    {
                        SetResponse<string>("Minimum 4 characters are required for Password Field", "1040");
                        return;
                    }





                    // "0" means no process. It is kept when Pid is empty. Otherwise, the Pid text
                    // found in the process table replaces the request value.
                    string Pid = "0";
                    if (!String.IsNullOrEmpty(_addagent.Pid))
                    {
                        Pid = func.ExecuteScalarString("SELECT pid FROM process where pid='" + _addagent.Pid.ToString().Trim().Replace("'", "''") + "'");
                        if (string.IsNullOrEmpty(Pid))
                        {
                            SetResponse<string>("Process does not exist", "2001");
                            return;
                        }
                    }

                    string[] C = null;



                    // Each campaign id must exist under the requested process. For example, Cid
                    // "5,7" with Pid "2" needs both 5 and 7 under process 2. Items are not
                    // trimmed, so "5, 7" looks up " 7".
                    if (!String.IsNullOrEmpty(_addagent.Cid))
                    {
                        C = _addagent.Cid.Split(',');

                        for (int i = 0; i < C.Length; i++)
                        {
                            string Cid = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + C[i].ToString().Replace("'", "''") + "' and Process_Id='" + _addagent.Pid.ToString().Trim().Replace("'", "''") + "'");
                            if (string.IsNullOrEmpty(Cid))
                            {
                                SetResponse<string>("Campaign '" + C[i] + "' does not exist", "2002");
                                return;
                            }
                        }
                    }






                   
                    // The hash is taken from the trimmed original password, not from the
                    // quote-doubled copy used for the length check. Login_Agent hashes the trimmed
                    // input the same way, so the two match.
                    sPwd = _addagent.AgentPassword.Trim();
                    sPwd = func.GetHash(sPwd);
                   


                    // An empty result means the name is free. Any other result stops with "1039"
                    // before anything is written.
                    string sUser = func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + _addagent.AgentName.Replace("'", "''") + "'");
                    if (sUser != "")
                    {
                        SetResponse<string>("User '" + _addagent.AgentName + "' already exists.", "1039");
                        return;
                    }
                    // The agent row stores Campaign_Id '0' and Disable 0. The chosen campaigns are
                    // kept only in Admin_Agent_Campaign.
                    string sSQL = "INSERT INTO Admin_Agent_Master(Agent_Name,Agent_Pwd,Pid,Campaign_Id,Disable)" +
                                    "VALUES ('" + _addagent.AgentName.Replace("'", "''") + "','" + sPwd.Replace("'", "") + "','" + Pid + "','0',0)";

                    // The mapping rows are written before the agent row. The Pid value is inserted
                    // without quotes here.
                    if (Pid != "0")
                    {
                        func.ExecuteCommand("INSERT INTO Admin_Agent_Process(PID,Agent_Name) Values(" + Pid + ",'" + _addagent.AgentName.Replace("'", "").Trim() + "')");
                    }
                    if (C != null && C.Length > 0)
                    {
                        for (int j = 0; j < C.Length; j++)
                        {
                            func.ExecuteCommand("INSERT INTO Admin_Agent_Campaign(Campaign_Id,Agent_Name) Values('" + C[j].ToString().Replace("'", "''") + "','" + _addagent.AgentName.Replace("'", "").Trim() + "')");
                        }
                    
                    }
                    // The agent row is inserted last, through ExecuteScalarString. If this insert
                    // fails, the mapping rows written above remain.
                    func.ExecuteScalarString(sSQL);
                    SetResponse<string>("USERAGENT '" + _addagent.AgentName + "' is CREATED", "200");
                    API_LOG(forrequest, AuthKey, "Success", MyIpaddress);

                }
            }
        }
        catch (Exception Ex)
        {
            API_LOG(forrequest, AuthKey, Ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(Ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    ///  Used to Modify Agents From the V.Connect Autodialer
    /// </summary> 
    public void Agent_Modify()
    {
        // Updates an existing agent's password and process. When campaigns are given, it replaces
        // the agent's campaign mappings. The same checks as Agent_Add run before any write.
        var inputReadStream = System.Web.HttpContext.Current.Request.InputStream;
        string AuthKey = "";
        try
        {
            ResponseMessage Response = new ResponseMessage();
            using (StreamReader sr = new StreamReader(inputReadStream))
            {
                var requestJsonString = sr.ReadToEnd();
                AuthKey = MaskSecretsForLog(requestJsonString);

                if (requestJsonString != "")
                {
                    CLS_AGENT_MODIFY _modifyagent = JsonConvert.DeserializeObject<CLS_AGENT_MODIFY>(requestJsonString);
                    API_LOG(forrequest, AuthKey, "Request", MyIpaddress);

                    if (!CheckAuthantication(_modifyagent.AuthKey))
                    {
                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }
                   
                    if ((String.IsNullOrEmpty(_modifyagent.AgentName)))
                    {
                        SetResponse<string>("Agent Name  Required", "1006");
                        return;
                    }
                    if ((String.IsNullOrEmpty(_modifyagent.AgentPassword)))
                    {
                        SetResponse<string>("Password field should not be empty", "1038");
                        return;
                    }
                    // The 4-character minimum is counted on the quote-doubled password without
                    // trimming. The hash below uses the trimmed password.
                    var chkPwd = _modifyagent.AgentPassword.ToString().Replace("'", "''");
                    if (chkPwd.Length < 4)
                    {
                        SetResponse<string>("Please give atleast 4 digit for password", "1040");
                        return;
                    }
                    // Without a Pid, "0" is written to the agent row, and the Admin_Agent_Process
                    // rows are left as they were.
                    string Pid = "0";
                    if (!String.IsNullOrEmpty(_modifyagent.Pid))
                    {
                        Pid = func.ExecuteScalarString("SELECT pid FROM process where pid='" + (_modifyagent.Pid).ToString().Trim().Replace("'", "''") + "'");
                        if (string.IsNullOrEmpty(Pid))
                        {
                            SetResponse<string>("Process does not exist", "2001");
                            return;
                        }
                    }

                    string[] C = null;
                    // The campaign ids are checked against the requested Pid in the same way as in
                    // Agent_Add, item by item and untrimmed.
                    if (!String.IsNullOrEmpty(_modifyagent.Cid))
                    {
                        C = _modifyagent.Cid.Split(',');

                        for (int i = 0; i < C.Length; i++)
                        {
                                string Cid = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + C[i].ToString().Replace("'", "''") + "' and Process_Id='" + _modifyagent.Pid.ToString().Trim().Replace("'", "''") + "'");
                            if (string.IsNullOrEmpty(Cid))
                            {
                                SetResponse<string>("Campaign '" + C[i] + "' does not exist", "2002");
                                return;
                            }
                        }
                    }

                    chkPwd = _modifyagent.AgentPassword.ToString().Trim();
                    chkPwd = func.GetHash(chkPwd);
                   
                    // The agent must already exist. An empty lookup returns "2005" before the
                    // update.
                    string sUser = func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + _modifyagent.AgentName.Replace("'", "''") + "'");
                    if (sUser == "")
                    {
                        SetResponse<string>("Invalid Agent Name", "2005");
                        return;
                    }
                    // The password and process are always overwritten. The agent row's Campaign_Id
                    // is not touched here.
                    string sSQL = "UPDATE Admin_Agent_Master SET Agent_Pwd='" + chkPwd + "',Pid='" + Pid + "' WHERE Agent_Name='" + _modifyagent.AgentName.Replace("'", "''") + "'";

                    func.ExecuteScalarString(sSQL);

                    // The process mapping is replaced by deleting the agent's rows and inserting
                    // one new row, and this happens only when a process was given.
                    if (Pid != "0")
                    {
                        func.ExecuteCommand("DELETE Admin_Agent_Process WHERE Agent_Name = '" + _modifyagent.AgentName.Replace("'", "").Trim() + "'");
                        func.ExecuteCommand("INSERT INTO Admin_Agent_Process(PID,Agent_Name) Values('" + Pid.Replace("'", "''") + "','" + _modifyagent.AgentName.Replace("'", "").Trim() + "')");
                       
                    }
                    // The campaign mappings are replaced in full when Cid is given. A request
                    // without Cid keeps the existing mappings.
                    if (C != null && C.Length > 0)
                    {
                        func.ExecuteCommand("DELETE Admin_Agent_Campaign WHERE Agent_Name = '" + _modifyagent.AgentName.Replace("'", "").Trim() + "'");
                        for (int j = 0; j < C.Length; j++)
                        {
                            func.ExecuteCommand("INSERT INTO Admin_Agent_Campaign(Campaign_Id,Agent_Name) Values('" + C[j].ToString().Replace("'", "''") + "','" + _modifyagent.AgentName.Replace("'", "").Trim() + "')");
                        }
                    }

                    SetResponse<string>("USERAGENT '" + _modifyagent.AgentName + "' is updated", "200");
                    API_LOG(forrequest, AuthKey, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception Ex)
        {
            API_LOG(forrequest, AuthKey, Ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(Ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Used to Change the status of Agent Active / DeActive
    /// </summary>
    public void Agent_Active_Deactive()
    {
        // Sets an agent's Disable flag, but only for an existing agent who is not currently
        // holding an extension.
        var inputReadStream = System.Web.HttpContext.Current.Request.InputStream;
        string AuthKey = "";
        try
        {
            ResponseMessage Response = new ResponseMessage();
            using (StreamReader sr = new StreamReader(inputReadStream))
            {
                var requestJsonString = sr.ReadToEnd();
                AuthKey = MaskSecretsForLog(requestJsonString);

                if (requestJsonString != "")
                {
                    CLS_ACTIVE_DEACTIVE _actdeact = JsonConvert.DeserializeObject<CLS_ACTIVE_DEACTIVE>(requestJsonString);
                    API_LOG(forrequest, AuthKey, "Request", MyIpaddress);


                    if (!CheckAuthantication(_actdeact.AuthKey))
                    {
                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }
                    if (string.IsNullOrEmpty(_actdeact.AgentName))
                    {
                        SetResponse<string>("AgentName Required", "1006");
                        return;
                    }
                    if (string.IsNullOrEmpty(_actdeact.Disable))
                    {
                        SetResponse<string>("Active/Deactive Required", "1060");
                        return;
                    }

                    string sSQL, sUser, loggedin;
                    string DIsable;
                    // Disable is stored exactly as sent. Login_Agent refuses the agent only when
                    // the stored value reads back as "True".
                    DIsable = _actdeact.Disable.ToString();
                    // Both lookups run before either is tested. Existence is checked first, so an
                    // unknown name returns "1014" even though the logged-in query also ran.
                    sUser = func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + _actdeact.AgentName.Replace("'", "''") + "'");
                    loggedin = func.ExecuteScalarString("select Agent_Name from Admin_Extention_Master WHERE Agent_Name='" + _actdeact.AgentName.Replace("'", "''") + "'");
                    if (sUser == "")
                    {
                        SetResponse<string>("Agent '" + _actdeact.AgentName + "' does not exist", "1014");
                        return;
                    }
                    // A non-empty Agent_Name in Admin_Extention_Master means the agent is logged
                    // in. The flag cannot change until Logout_Agent clears that row.
                    if (!string.IsNullOrEmpty(loggedin))
                    {
                        SetResponse<string>("Agent '" + _actdeact.AgentName + "' is Login.", "1061");
                        return;
                    }

                    sSQL = "UPDATE Admin_Agent_Master SET Disable='" + DIsable.Replace("'", "''") + "' WHERE Agent_Name='" + _actdeact.AgentName.Replace("'", "''") + "'";
                    func.ExecuteCommand(sSQL);
                    SetResponse<string>("Success", "200");
                    API_LOG(forrequest, AuthKey, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception Ex)
        {
            API_LOG(forrequest, AuthKey, Ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(Ex.Message.ToString(), "400");
        }
    }

    /// <summary>
    /// Used to Get all the Extentions Ip wise
    /// </summary>
    public void GETEXTENSIONLIST()
    {
        // Lists the extensions that have a logged-in agent on the computer whose Computer_Name
        // equals the given IP, with each extension's state and CRM_State.
        var inputReadStream = System.Web.HttpContext.Current.Request.InputStream;
        string AuthKey = "";

        try
        {
            ResponseMessage Response = new ResponseMessage();
            using (StreamReader sr = new StreamReader(inputReadStream))
            {
                var requestJsonString = sr.ReadToEnd();
                AuthKey = MaskSecretsForLog(requestJsonString);

                if (requestJsonString != "")
                {

                    CLS_GETEXTENSIONLIST _CLS_GETEXTENSIONLIST = JsonConvert.DeserializeObject<CLS_GETEXTENSIONLIST>(requestJsonString);
                    API_LOG(forrequest, AuthKey, "Request", MyIpaddress);


                    if (!CheckAuthantication(_CLS_GETEXTENSIONLIST.AuthKey))
                    {

                        SetResponse<string>("Authantication Failed", "AT1001");
                        return;
                    }


                    // IP is required because it is the only filter besides the logged-in
                    // condition.
                    if (string.IsNullOrEmpty(_CLS_GETEXTENSIONLIST.IP))
                    {
                        SetResponse<string>("IP Required", "A1001");
                        return;
                    }






                    // The IP is compared as exact text with Computer_Name. The State column is
                    // returned under the name "Extension State".
                    string queryfordisposition = "select Extention_No,State[Extension State],CRM_State from Admin_Extention_Master where Agent_Name is not null and Computer_Name='" + _CLS_GETEXTENSIONLIST.IP.Replace("'", "''") + "'";

                    DataTable dt = func.GetData(queryfordisposition);
                    List<string> dispositionList = new List<string>();
                    // An empty result returns the "GLOO2" reply used by the process list.
                    if (dt.Rows.Count > 0)
                    {
                        SetResponse<DataTable>(dt, "200");
                        API_LOG(forrequest, AuthKey, "Success", MyIpaddress);
                    }
                    else
                    {
                        SetResponse<string>("No Processes Available", "GLOO2");
                        API_LOG(forrequest, AuthKey, "No Processes Available", MyIpaddress);
                    }

                }
            }

        }
        catch (Exception Ex)
        {
            API_LOG(forrequest, AuthKey, Ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(Ex.Message.ToString(), "400");
        }

    }

    /// <summary>
    /// Returns the request json with the access key and passwords hidden, for logging
    /// </summary>
    private static string MaskSecretsForLog(string requestJson)
    {
        // Any parse failure, including a body that is not a JSON object, is caught. The log then
        // gets a fixed placeholder instead of the raw text.
        try
        {
            JObject request = JObject.Parse(requestJson);
            foreach (JProperty property in request.Properties())
            {
                // Names are matched without regard to case, and only the top-level properties of
                // the request object are examined.
                if (string.Equals(property.Name, "AuthKey", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(property.Name, "Password", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(property.Name, "AgentPassword", StringComparison.OrdinalIgnoreCase))
                {
                    property.Value = "***";
                }
            }
            // The masked object is written back as compact single-line JSON so that each log entry
            // stays on one line.
            return request.ToString(Formatting.None);
        }
        catch (Exception)
        {
            // Returning a placeholder here stops unparseable input from reaching the log verbatim,
            // since it could still contain a key or password.
            return "[unreadable request]";
        }
    }

    #endregion



}
