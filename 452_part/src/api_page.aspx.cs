/*
 * Handles agent and call-control API requests: Page_Load reads the RequestFor query-string value
 * and passes control to one handler method, which reads a JSON body, checks it against agent,
 * extension and campaign tables through FunctionClassObj, writes state changes and answers through
 * SetResponse. Login identifies the agent by Agent_Name and binds them to a station row in
 * Admin_Extention_Master. Logout, manual dial and redial find the agent by Emp_Code and expect
 * that extension row to be bound already. The shared state is that row, its Agent_Name, CRM_State
 * and crm_unique_id_ext columns, and the Extention_ACD rows keyed by extension. Every failure ends
 * the request with a message, a code and, where available, the caller's refno.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.IO;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using System.Data.SqlTypes;

public partial class API_PAGE : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Routes the request by exact, case-sensitive comparison of RequestFor against fixed action
    /// names, so "call" does not reach MANUALDIAL. Any exception a handler throws, such as a JSON
    /// parse error or a null field dereference, is caught below and returned with code 0003.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // With no RequestFor parameter at all, the request is answered with "Action not
            // found!!" and code 1001.
            if (Request.QueryString["RequestFor"] != null)
            {
                string RequestFor = Convert.ToString(Request.QueryString["RequestFor"]);
                if (RequestFor == "LOGINUSER")
                {
                    LOGIN_AGENT();
                }
                else if (RequestFor == "LOGOUTUSER")
                {
                    LOGOUT_AGENT();
                }
                else if (RequestFor == "CALL")
                {
                    MANUALDIAL();
                }
                else if (RequestFor == "CLOSE")
                {
                    DISPOSE_CALL();
                }
                else if (RequestFor == "READYAGENT")
                {
                    IDLE();
                }
                else if (RequestFor == "GETLIST_AGENT")
                {
                    GETIDLEAGENTLIST();
                }
                else if (RequestFor == "TRANSFER_Agent")
                {
                    REDIRECT_Agent();
                }
                else if (RequestFor == "GETLIST_QUEUE")
                {
                    GETLISTQUEUENAMES();
                }
                else if (RequestFor == "TRANSFER_QUEUE")
                {
                    REDIRECT_Queue();
                }
                else if (RequestFor == "GETLIST_PROCESS")
                {
                    GETLISTPROCESS();
                }
                else if (RequestFor == "Add_Agent")
                {
                    ADDAGENT();
                }
                else if (RequestFor == "Modify_Agent")
                {
                    MODIFYAGENT();
                }
                else if (RequestFor == "Active_Deact_Agent")
                {
                    ACTIVEDEACTIVEAGENT();
                }
                else if (RequestFor == "DATAUPLOAD")
                {
                    DATAUPLOAD();
                }
                else if (RequestFor == "SET_FOLLOWUP")
                {
                    SETFOLLOWUP();
                }
                else if (RequestFor == "ADD_DNC")
                {
                    ADDDNC();
                }
                else if (RequestFor == "DELETE_DNC")
                {
                    DELETEDNC();
                }
                else if (RequestFor == "ADD_BREAK")
                {
                    ADDBREAK();
                }
                else if (RequestFor == "UPDATE_BREAK")
                {
                    UPDATEBREAK();
                }
                else if (RequestFor == "DELETE_BREAK")
                {
                    DELETEBREAK();
                }
                else if (RequestFor == "GET_BREAKLIST")
                {
                    GETBREAKLIST();
                }
                else if (RequestFor == "GO_TO_BREAK")
                {
                    BREAK();
                }
                else if (RequestFor == "REDIAL")
                {
                    REDIAL();
                }
                else if (RequestFor == "INSERTRECORD")
                {
                    INSERTRECORD();
                }
                else if (RequestFor == "Agent_Status_CampaignWise")
                {
                    Agent_Status_CampaignWise();
                }
                else if (RequestFor == "CONFERENCE")
                {
                    CONF();
                }
                else if (RequestFor == "HOLD_UNHOLD")
                {
                    HOLD_UNHOLD();
                }
                else if (RequestFor == "BARGING")
                {
                    Barging();
                }
                else if (RequestFor == "WHISPER")
                {
                    Whisper();
                }
                else if (RequestFor == "LEAD_REASSIGN")
                {
                    Lead_Reassign();
                }
                else if (RequestFor == "ACT_DEACT_LEADS")
                {
                    Act_Deact_Leads();
                }
                else if (RequestFor == "BATCH_ID_STATUS")
                {
                    BatchID_Status();
                }
                else if (RequestFor == "BATCH_ID_COUNT")
                {
                    BatchID_Count();
                }
                else if (RequestFor == "CALL_STATUS")
                {
                    Call_Status();
                }
                else if (RequestFor == "AGENT_WISE_LEAD_STATUS")
                {
                    AgentWiseLeadStatus();
                }
                else if (RequestFor == "REMOTE_LOGINUSER")
                {
                    LOGIN_REMOTE_AGENT();
                }
                else if (RequestFor == "LOGIN_TO_OTHER_PROCESS")
                {
                    LOGIN_Other_Process();
                }
                else
                {
                    // An unknown action name also gets code 1001, but with the text "Failed!!"
                    // instead of "Action not found!!".
                    SetResponse("Failed!!", "1001");
                    return;
                }
            }
            else
            {
                SetResponse("Action not found!!", "1001");
                return;
            }
        }
        catch (Exception ex)
        {
            // The exception text goes back to the caller as the response message.
            SetResponse(ex.Message, "0003");
        }

    }

    /// <summary>
    /// Binds an agent to a station after a fixed chain of checks, each ending the request with its
    /// own LI code on failure. Passwords are compared as GetHash of the trimmed input against
    /// Agent_Pwd. On success the extension row is reset, its ACD rows are rebuilt for the agent's
    /// first campaign, and the agent is moved through the Login and Idle CRM states.
    /// </summary>
    public void LOGIN_AGENT()
    {
        ResponseMessage Message = new ResponseMessage();
        string strresp = "";
        // The whole request body is read as one JSON document. An empty body sets no response here
        // at all.
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            strresp = sr.ReadToEnd();
            if (strresp != "")
            {

                CLS_get_Login cls =
                    JsonConvert.DeserializeObject<CLS_get_Login>(strresp);
                string Process_Id = string.Empty;
                string Campaign_Id = string.Empty;
                // A missing or blank username returns LI002 with the same text as a blank
                // password, so the caller cannot tell which field was empty.
                if (cls.username == null || cls.username.ToString().Trim() == "")
                {
                    SetResponse("Username/Password should not be empty !!", "LI002", cls.refno);
                    return;
                }
                if (cls.password.Trim() == null || cls.password.ToString().Trim() == "")
                {
                    SetResponse("Username/Password should not be empty !!", "LI002", cls.refno);
                    return;
                }
                // Quotes in the username are doubled so the value stays inside the SQL string
                // literal. A count of zero rows matching both name and hashed password gives
                // LI003.
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name='" + cls.username.ToString().Trim().Replace("'", "''") + "' and Agent_Pwd = '" + FunctionClassObj.GetHash(cls.password.ToString().Trim()) + "'") <= 0) 
                {
                    SetResponse("Invalid Username or Password", "LI003", cls.refno);
                    return;
                }
                // Only rows with Disable = 0 count as active. The count comes back as a string and
                // is compared with "0".
                if (FunctionClassObj.ExecuteScalarString("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name ='" + cls.username.ToString().Trim().Replace("'", "''") + "' and Disable = 0") == "0")
                {
                    SetResponse("Agent '" + cls.username.ToString() + "' is not a Active User, Please Contact Administrator", "LI004", cls.refno);
                    return;
                }
                // Accounts flagged IsTeamLeader in User_Master are refused here with LI005. The
                // string comparison blocks only when the count is exactly "1".
                if (FunctionClassObj.ExecuteScalarString("select count(*) from User_Master where User_Name = '" + cls.username.ToString().Trim().Replace("'", "''") + "' and IsTeamLeader=1 ") == "1")
                {
                    SetResponse("Not Logged In, Because '" + cls.username.ToString() + "' is SUPERVISOR", "LI005", cls.refno);
                    return;
                }
                // Checks the agent exists in Admin_Agent_Master. A count of "0" gives LI006.
                if (FunctionClassObj.ExecuteScalarString("select count(*) from admin_agent_master where Agent_name= '" + cls.username.ToString().Trim().Replace("'", "''") + "'") == "0")
                {
                    SetResponse("This User is not Related To This Server Please Login From Respected Web Server.", "LI006", cls.refno);
                    return;
                }
                // An empty or whitespace station gives LI007. This check runs only after all the
                // account checks above have passed.
                if (cls.station.Trim() == null || cls.station.ToString().Trim() == "")
                {
                    SetResponse("Station should not be empty", "LI007", cls.refno);
                    return;
                }

                if (!string.IsNullOrEmpty(cls.username.Trim()))
                {
                    // Takes pid and Campaign_Id from the first matching agent row. DataTable
                    // column lookup ignores case, so reading "PID" finds the pid column. No row
                    // gives code 1005.
                    DataTable dt = FunctionClassObj.GetData("select pid,Campaign_Id from Admin_Agent_Master where Agent_Name='" + cls.username.Trim().Replace("'", "''") + "'");
                    if (dt.Rows.Count > 0)
                    {
                        Process_Id = dt.Rows[0]["PID"].ToString();
                        Campaign_Id = dt.Rows[0]["Campaign_Id"].ToString();
                    }
                    else
                    {
                        SetResponse("Process Id or Campaign Id is not assigned this agent ", "1005", cls.refno);
                        return;
                    }
                }

                // Joins the agent through Admin_Agent_Process and Campaign_Master into
                // Admin_Agent_Campaign. It filters on the full stored Campaign_Id string, so a
                // value holding several comma-separated ids is compared whole here. No match gives
                // LI008.
                if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Campaign_Master on Admin_Agent_Process.Pid = Campaign_Master.Process_Id
                                                        join Admin_Agent_Campaign on Admin_Agent_Campaign.Campaign_Id = Campaign_Master.Campaign_Id
                                                        where Admin_Agent_Master.Agent_Name = '" + cls.username.Trim().Replace("'", "''") + "' and Admin_Agent_Campaign.Campaign_ID = '" + Campaign_Id + "'") <= 0)
                {
                    SetResponse("Queues Not Assigned to this Agent, Please Contact Administrator.", "LI008", cls.refno);
                    return;
                }
                // Requires an Admin_Agent_Process row for the agent whose Pid equals the agent's
                // own pid, and a Process row for that pid. Otherwise the request fails with LI009.
                if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + cls.username.Trim().Replace("'", "''") + "'  and Admin_Agent_Process.Pid = '" + Process_Id + "'") <= 0)
                {
                    SetResponse("Process Not Assigned to this Agent, Please Contact Administrator.", "LI009", cls.refno);
                    return;
                }

                if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + cls.username.Trim().Replace("'", "''") + "'  and Admin_Agent_Process.Pid = '" + Process_Id + "'") <= 0)
                {
                    SetResponse("Invalid Process Assigned to this Agent, Please Contact Administrator.", "LI010", cls.refno);
                    return;
                }

                if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + cls.username.Trim().Replace("'", "''") + "'  and Admin_Agent_Process.Pid = '" + Process_Id + "'") <= 0)
                {
                    SetResponse("Inactive Process Assigned to this Agent, Please Contact Administrator.", "LI011", cls.refno);
                    return;
                }

                // The requested station must exist as an Extention_No in Admin_Extention_Master,
                // or the request fails with LI013.
                if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No = '" + cls.station.Trim().Replace("'", "''") + "'") <= 0)
                {
                    SetResponse("Station is not available.", "LI013", cls.refno);
                    return;
                }

                // An agent already holding any extension row is refused with LI014. This check is
                // what prevents one agent being bound to two stations.
                if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + cls.username.ToString().Trim().Replace("'", "''") + "'") > 0)
                {
                    SetResponse("Agent '" + cls.username.ToString() + "' already loggedin with station", "LI014", cls.refno);
                    return;
                }
                // Compares Extention_No with the username rather than the station. This case
                // therefore only arises when an extension is numbered the same as the agent name.
                if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + cls.username.Replace("'", "''") + "' and Agent_name='" + cls.username.Replace("'", "''") + "'") > 0)
                {
                    SetResponse("Agent '" + cls.username + "' already loggedin with station '" + cls.station + "'.", "LI015", cls.refno);
                    return;
                }

                if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + cls.username.Replace("'", "''") + "'") > 0)
                {
                    SetResponse("Station (X-Lite / Softphone / IP-Phone) 1002 is not registered in Asterisk Server 192.168.1.94.", "LI017", cls.refno);
                    return;
                }

                // Quotes are doubled once here, so pbxlogin can be placed directly into every
                // statement that follows.
                string pbxlogin = cls.station.ToString().Replace("'", "''");
                string agentname = cls.username.ToString();

                // Only the first comma-separated campaign is used from here on. For example,
                // "12,15" binds the station to campaign 12 only.
                string[] cid = Campaign_Id.Split(',');
                // Claims the station row for the agent and resets its call fields. It sets
                // Log_In_Time, Last_Time and State_Time to the database clock and clears the
                // Manual_On and Take_Next_Call flags.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + agentname.Replace("'", "''") + "',pid='" + Process_Id + "',Campaign_Id='" + cid[0].ToString() + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + pbxlogin + "'");
                // The station's old ACD rows are deleted before the insert below. Because of this
                // ordering, only the codes for the agent now logging in remain.
                FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + pbxlogin + "'");

                // Copies ACD codes for the first campaign under the agent's process, skipping
                // codes that are NULL or '0'. A campaign with no such codes leaves the station
                // with no Extention_ACD rows.
                FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + pbxlogin + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN ('" + cid[0].ToString() + "') AND process_id=" + Process_Id + ") ");
                // UpdateCRMState is called with 'Login' and then 'Idle'. The logout and
                // manual-dial handlers both require CRM_State 'Idle' on the extension row.
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + pbxlogin + "','','','" + agentname.Replace("'", "''") + "'," + Process_Id + ",'" + cid[0].ToString() + "','',0,''");
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + pbxlogin + "','','','" + agentname.Replace("'", "''") + "'," + Process_Id + ",'" + cid[0].ToString() + "','',0,''");
                SetResponse("Congarats Success Fully Logged In", "LI000", cls.refno);
            }
        }
    }

    /// <summary>
    /// Releases the agent's station, looking the agent up by Emp_Code in the user field. Logout is
    /// allowed only while the extension row shows CRM_State 'Idle'.
    /// </summary>
    public void LOGOUT_AGENT()
    {
        ResponseMessage Message = new ResponseMessage();
        string strresp = "";
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            strresp = sr.ReadToEnd();
            if (strresp != "")
            {
                CLS_get_Logout cls =
                    JsonConvert.DeserializeObject<CLS_get_Logout>(strresp);
                string Process_Id = string.Empty;
                string Campaign_Id = string.Empty;
                string pbxlogin = string.Empty;
                string agentname = string.Empty;
                // A null user throws at Trim and reaches Page_Load's handler. An empty or
                // whitespace user gets code 1012.
                if (string.IsNullOrEmpty(cls.user.Trim()))
                {
                    SetResponse("Agent Name Required", "1012", cls.refno);
                    return;
                }

                if (cls.user != null)
                {

                    // Extension, campaign, pid and name all come from the agent master row, not
                    // from the request. If no row has this Emp_Code, the request fails with code
                    // 1004.
                    DataTable dt = FunctionClassObj.GetData("select Agent_Name,pid,Campaign_Id,ExtentionNo from Admin_Agent_Master where Emp_Code='" + cls.user.Trim().Replace("'", "''") + "'");
                    if (dt.Rows.Count > 0)
                    {
                        pbxlogin = dt.Rows[0]["ExtentionNo"].ToString();
                        Campaign_Id = dt.Rows[0]["Campaign_Id"].ToString();
                        Process_Id = dt.Rows[0]["pid"].ToString();
                        agentname = dt.Rows[0]["Agent_Name"].ToString();
                    }
                    else
                    {
                        SetResponse("Process Id or Campaign Id is not assigned this agent ", "1004", cls.refno);
                        return;
                    }
                }

                // A false result from GetExtNo for the stored extension and agent name ends the
                // request with code 1014.
                if (!GetExtNo(pbxlogin, agentname))
                {

                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014", cls.refno);
                    return;
                }

                // The agent must currently occupy an extension row, or the request fails with
                // LO002.
                if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_name='" + agentname.Trim().Replace("'", "''") + "'") <= 0)
                {
                    SetResponse("This User is not Logged-in", "LO002", cls.refno);
                    return;
                }
                // Any state other than 'Idle' on the agent's row blocks logout with LO003.
                if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_name='" + agentname.Trim().Replace("'", "''") + "' and CRM_State='Idle'") <= 0)
                {
                    SetResponse("You Cannot Logout Since This User is WRAPUP / RINGING / ONCALL / DIALING.", "LO003", cls.refno);
                    return;
                }

                string agentstatus = agentname.Trim() == null ? "" : agentname.Trim();

                // As in login, only the first campaign id is passed on to UpdateCRMState.
                string[] cid = Campaign_Id.Split(',');
                // ACD rows are removed by the extension number stored on the agent master.
                FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + pbxlogin + "'");
                // Clears the agent and call fields on every extension row holding this agent name,
                // not only the stored extension.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE  Agent_Name = '" + agentstatus.Replace("'", "''") + "'");
                // Logout is recorded through UpdateCRMState after the row has already been
                // cleared.
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Logout','" + pbxlogin + "','','','" + agentstatus.Replace("'", "''") + "'," + Process_Id + "," + cid[0].ToString() + ",'',0,''");
                SetResponse("User Successfully Loggedout", "Success", cls.refno);
            }
        }
    }

    /// <summary>
    /// Places an outbound call from the agent's own extension. The agent, found by enabled
    /// Emp_Code, must be bound to that extension, in 'Idle' state and not on break. The handler
    /// records a Manual CRM state with a fresh unique id and returns a ResponseClass payload.
    /// </summary>
    public void MANUALDIAL()
    {
        ResponseMessage Message = new ResponseMessage();
        string strresp = "";
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            strresp = sr.ReadToEnd();
            if (strresp != "")
            {
                CLS_get_MANUALDIAL cls =
                    JsonConvert.DeserializeObject<CLS_get_MANUALDIAL>(strresp);
                string Process_Id = string.Empty;
                string Campaign_Id = string.Empty;
                string Extension = string.Empty;
                string agentname = string.Empty;
                // Checks phone_number for null or empty. A null user makes ToString throw, and
                // that exception is caught by Page_Load.
                if ((cls.phone_number == null || cls.phone_number.ToString() == "") || (cls.user.ToString() == "") || cls.user.ToString() == null)
                {
                    SetResponse("PhoneNo/Agent Name Required", "CL002", cls.refno);
                    return;
                }
                else if (FunctionClassObj.IsPhoneNo(Convert.ToString(cls.phone_number)) == false)
                {
                    SetResponse("Invalid Phone No.", "1022", cls.refno);
                    return;
                }

                if (!string.IsNullOrEmpty(cls.user))
                {
                    // Disable = '0' limits the lookup to enabled agents. The extension comes from
                    // the master record, never from the request.
                    DataTable dt = FunctionClassObj.GetData("select Agent_Name,pid,Campaign_Id,ExtentionNo from Admin_Agent_Master where Disable='0'and Emp_Code='" + cls.user.Trim().Replace("'", "''") + "'");
                    if (dt.Rows.Count > 0)
                    {
                        Extension = dt.Rows[0]["ExtentionNo"].ToString();
                        Campaign_Id = dt.Rows[0]["Campaign_Id"].ToString();
                        Process_Id = dt.Rows[0]["pid"].ToString();
                        agentname = dt.Rows[0]["Agent_Name"].ToString();

                    }
                    else
                    {
                        SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004", cls.refno);
                        return;
                    }
                }

                // GetExtNo must confirm the stored extension and agent name, or the request fails
                // with 1014.
                if (!GetExtNo(Extension, agentname))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014", cls.refno);
                    return;

                }
                else if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + agentname.Replace("'", "''") + "' and CRM_State = 'Idle'") <= 0)
                {
                    // Reached when no extension row for this agent has CRM_State 'Idle'. That
                    // covers a busy agent and an agent who is not logged in.
                    SetResponse("Requested Agent is not in IDLE state", "CL004", cls.refno);
                    return;
                }
                // An empty Agent_Name result for the extension means nobody is bound to it, which
                // gives CL005.
                if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + Extension + "'") == "")
                {
                    SetResponse("Agent not login on this extention !!", "CL005", cls.refno);
                    return;
                }
                else if (FunctionClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + Extension + "'").ToUpper() == "BREAK")
                {
                    // CRM_STATE is upper-cased before the comparison, so "Break" and "break" both
                    // end here with 1029.
                    SetResponse("Your Extention is on break !!", "1029", cls.refno);
                    return;
                }
                else
                {
                    string UniqueID = "";
                    // The id is built from the web server clock: an eight-digit date, a six-digit
                    // time and four fractional-second digits, joined by hyphens.
                    UniqueID = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
                    // The phone number and id are passed with the stored pid and the first
                    // campaign id. The 'OUT' argument marks the call as outbound.
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + Extension + "','" + cls.phone_number.Replace("'", "''") + "','" + UniqueID.Replace("'", "''") + "','',"+Process_Id+",'" + Campaign_Id.Split(',')[0]+"','',0,'OUT'");
                    // crm_unique_id_ext is the pid followed by the database clock in style 121
                    // with its space removed. For pid 7 that gives 7, then the date, then the time
                    // with no gap. This value comes from a different clock than UniqueID above.
                    FunctionClassObj.ExecuteCommand("Update admin_extention_Master set crm_unique_id_ext='" + Process_Id + "" + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')") + "' WHERE Extention_No='" + Extension + "'");
               
                // The JSON reply echoes the requested number and the agent's pid. LEAD_ID and
                // refno are fixed literals rather than values from the request.
                ResponseClass RC = new ResponseClass();
                RC.STATUS = "SUCCESS";
                RC.MESSAGE = "Call Placed";
                RC.PHONE_NUMBER = cls.phone_number;
                RC.PROCESS = Process_Id;
                RC.LEAD_ID = "321";
                RC.refno = "123456789";
                SetResponse(RC);
                }
            }
        }
    }

    /// <summary>
    /// Repeats the manual-dial flow for a second attempt on a number, using the same request shape,
    /// lookup and recording steps. Unlike MANUALDIAL, it has no Idle-state check. Instead it
    /// refuses extensions that are already dialing or outgoing.
    /// </summary>
    public void REDIAL()
    {
        ResponseMessage Message = new ResponseMessage();
        string strresp = "";
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            strresp = sr.ReadToEnd();
            if (strresp != "")
            {
                CLS_get_MANUALDIAL cls =
                    JsonConvert.DeserializeObject<CLS_get_MANUALDIAL>(strresp);
                string Process_Id = string.Empty;
                string Campaign_Id = string.Empty;
                string Extension = string.Empty;
                string agentname = string.Empty;
                // The validation matches MANUALDIAL, including CL002 for missing fields and 1022
                // for a number that IsPhoneNo rejects.
                if ((cls.phone_number == null || cls.phone_number.ToString() == "") || (cls.user.ToString() == "") || cls.user.ToString() == null)
                {
                    SetResponse("PhoneNo/Agent Name Required", "CL002", cls.refno);
                    return;
                }
                else if (FunctionClassObj.IsPhoneNo(Convert.ToString(cls.phone_number)) == false)
                {
                    SetResponse("Invalid Phone No.", "1022", cls.refno);
                    return;
                }

                if (!string.IsNullOrEmpty(cls.user))
                {
                    // Only enabled agents are found, keyed by Emp_Code. No row gives code 1004.
                    DataTable dt = FunctionClassObj.GetData("select Agent_Name,pid,Campaign_Id,ExtentionNo from Admin_Agent_Master where Disable='0'and Emp_Code='" + cls.user.Trim().Replace("'", "''") + "'");
                    if (dt.Rows.Count > 0)
                    {
                        Extension = dt.Rows[0]["ExtentionNo"].ToString();
                        Campaign_Id = dt.Rows[0]["Campaign_Id"].ToString();
                        Process_Id = dt.Rows[0]["pid"].ToString();
                        agentname = dt.Rows[0]["Agent_Name"].ToString();

                    }
                    else
                    {
                        SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004", cls.refno);
                        return;
                    }
                }

                // The stored extension must pass GetExtNo for this agent, or the request fails
                // with 1014.
                if (!GetExtNo(Extension, agentname))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014", cls.refno);
                    return;

                }
                // An extension with an empty Agent_Name gives CL005. A break state on the next
                // test gives 1029.
                if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + Extension + "'") == "")
                {
                    SetResponse("Agent not login on this extention !!", "CL005", cls.refno);
                    return;
                }
                else if (FunctionClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + Extension + "'").ToUpper() == "BREAK")
                {
                    SetResponse("Your Extention is on break !!", "1029", cls.refno);
                    return;
                }
                else if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM Admin_Extention_Master Where   ([State] IN('OUTGOING','DIALING') OR STATE IS NULL) AND Computer_Name <> '' AND  Extention_No = '" + Extension + "'") > 0)
                {
                    // Reached when the row's State is OUTGOING, DIALING or NULL and Computer_Name
                    // is non-empty. This case reuses code 1029, the same code as the break case.
                    SetResponse("This Extension Is in Dialing/Outgoing mode can not Redial the Number.", "1029", cls.refno);
                    return;
                }
                else
                {
                    string UniqueID = "";
                    UniqueID = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
                    // Records the redial the same way as a manual dial: a 'Manual' state with an
                    // 'OUT' direction and a fresh id from the web server clock.
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + Extension + "','" + cls.phone_number.Replace("'", "''") + "','" + UniqueID.Replace("'", "''") + "','',"+Process_Id+",'" + Campaign_Id.Split(',')[0]+"','',0,'OUT'");
                    // Stamps crm_unique_id_ext as the pid joined to the database time, exactly as
                    // MANUALDIAL does.
                    FunctionClassObj.ExecuteCommand("Update admin_extention_Master set crm_unique_id_ext='" + Process_Id + "" + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')") + "' WHERE Extention_No='" + Extension + "'");
                    // Returns the same payload as MANUALDIAL, including its fixed LEAD_ID and
                    // refno values.
                    ResponseClass RC = new ResponseClass();
                    RC.STATUS = "SUCCESS";
                    RC.MESSAGE = "Call Placed";
                    RC.PHONE_NUMBER = cls.phone_number;
                    RC.PROCESS = Process_Id;
                    RC.LEAD_ID = "321";
                    RC.refno = "123456789";
                    SetResponse(RC);
                }
            }
        }
    }
}
