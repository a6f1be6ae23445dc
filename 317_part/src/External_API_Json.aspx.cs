using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Collections;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Web.UI;
using System.IO;
using System.Net.Mail;
using System.Web.Mail;
using Microsoft.Win32;

public partial class External_API_Json : System.Web.UI.Page
{
    #region Load Sub Page

    /// <summary>
    /// Entry point for every request. Licensing is checked first and can end the request before
    /// RequestFor is read. Otherwise the body is read once into content, so the handlers never read
    /// the request stream themselves. A RequestFor value that matches no branch gets no response
    /// from this method.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // CheckOnlineRegistration receives the page field status by reference, so it may change it
        // before any handler runs.
        func.CheckOnlineRegistration(ref status);

        string DemoCopy;
        // The expiry test applies when isDemoCopyOfSoftware returns true or reports "3" through
        // DemoCopy. Because DemoCopy is an out argument, the call assigns it before the comparison
        // on the right of the OR is evaluated.
        if (func.isDemoCopyOfSoftware(out DemoCopy) || DemoCopy == "3")
        {
            if (func.isAMCExpired())
            {
                // AMCExpiringDays is negated to print a positive count: a return of -12 reads "12
                // day(s)". The return skips dispatch entirely.
                SetResponse<string>("Your software has already expired " + (func.AMCExpiringDays() * -1) + " day(s) back.Please get it registered with Northwind Labs.");
                return;
            }
        }


        // Without RequestFor the request falls to the final else and is answered with code 0001.
        if (Request.QueryString["RequestFor"] != null)
        {
            // The caller address is kept only for the API_LOG entries the handlers write.
            MyIpaddress = Request.ServerVariables["remote_addr"].ToString();
            String RequestFor = Convert.ToString(Request.QueryString["RequestFor"]);
            forrequest = RequestFor;
            // The whole body is read here, before dispatch, because every handler parses the
            // shared content field. An empty body yields "", and the handlers shown here then
            // write no response at all, since each one tests content != "" first.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(System.Web.HttpContext.Current.Request.InputStream))
                content = reader.ReadToEnd();

            // First dispatch chain. These branches do not return, so after the handler finishes,
            // the second chain below is still tested. None of the names here equals or contains a
            // value tested there, so no second handler runs.
            if (RequestFor == "AgentStatusCampWise")
            {
                Agent_Status_CampaignWise();
            }

            else if (RequestFor == "LOGIN")
            {
                Login_Agent();
            }
            else if (RequestFor == "LOGOUT")
            {

                Logout_Agent();
            }
            else if (RequestFor == "PROCESSLIST")
            {
                GETLISTPROCESS();
            }
            else if (RequestFor == "CAMPAIGNLIST")
            {
                GETLISTCAMPAIGN();
            }
            else if (RequestFor == "ADDAGENT")
            {
                Agent_Add();
            }
            else if (RequestFor == "MODIFYAGENT")
            {
                Agent_Modify();
            }
            else if (RequestFor == "ACTIVEDEACTIVEAGENT")
            {
                Agent_Active_Deactive();
            }
            else if (RequestFor == "DATAUPLOAD")
            {
                DATAUPLOAD();
            }
            else if (RequestFor == "DATAUPLOAD_PROCESSONLY")
            {
                DATAUPLOAD_ProcessOnly();
            }
            else if (RequestFor == "GETCALLERID")
            {
                GETCALLERID();
            }
            else if (RequestFor == "STOPCALLBACK")
            {
                STOPCALLBACK();
            }
            else if (RequestFor == "SETCALLBACK")
            {
                SETCALLBACK();
            }
            else if (RequestFor == "SETDISPOSITION")
            {
                SETDISPOSITION();
            }
            else if (RequestFor == "MANUALDIAL")
            {
                MANUALDIAL();
            }
            else if (RequestFor == "PROGRESSIVEDIAL")
            {
                PDDIAL();
            }
            else if (RequestFor == "REDIAL")
            {
                REDIAL();
            }

            // Second dispatch chain; each branch returns right after its handler.
            if (RequestFor == "REDIRECT")
            {
                BlindTransfer_Agent();
                return;
            }
            else if (RequestFor == "BREAK" || RequestFor == "INCOMING" || RequestFor == "OUTGOING")
            {
                AGENT_BREAk_INCOMING_OUTGOING();
                return;
            }
            else if (RequestFor == "IDLE")
            {
                AGENT_IDLE();
                return;
            }
            else if (RequestFor.Contains("HANGUP") || RequestFor.Contains("MUTE") || RequestFor.Contains("UNMUTE"))
            {
                AGENT_HANGUP_HOLD_UNHOLD();
                return;
            }
            else if (RequestFor == "ADD_DNC")
            {
                ADDDNC();
                return;
            }
            else if (RequestFor == "DELETE_DNC")
            {
                DELETEDNC();
                return;
            }
            else if (RequestFor == "SETFOLLOWUP")
            {
                SETFOLLOWUP();
                return;
            }
            else if (RequestFor == "PHONENO_CALL_STATUS")
            {
                Call_Status();
                return;
            }
            else if (RequestFor == "GETIDLEAGENTLIST")
            {
                GETIDLEAGENTLIST();
                return;
            }
            else if (RequestFor == "INSERTBREAK")
            {
                ADDBREAK();
                return;
            }
            else if (RequestFor == "DELETEBREAK")
            {
                DELETEBREAK();
                return;
            }
            else if (RequestFor == "UPDATEBREAK")
            {
                UPDATEBREAK();
                return;
            }
            else if (RequestFor == "ADD_BREAK_TO_PROCESS")
            {
                ADD_BREAK_TO_PROCESS();
                return;
            }
            else if (RequestFor == "GETBREAKLIST")
            {
                GETBREAKLIST();
                return;
            }
            else if (RequestFor == "GETEXTENSIONLIST")
            {
                GETEXTENSIONLIST();
                return;
            }
            else if (RequestFor == "DISPOSECALLONCRM")
            {
                DISPOSECALLONCRM();
                return;
            }

            else if (RequestFor == "OPENCRM")
            {
                OpenCRM();
                return;
            }
            else if (RequestFor == "OPENCRMDATA")
            {
                DATAUPLOADOPENCRM();
                return;
            }
            else if (RequestFor == "TMSOPENCRMDATA")
            {
                TMS_DATAUPLOADOPENCRM();
                return;
            }

            else if (RequestFor == "CONFERENCE")
            {
                CONF();
                return;
            }
            else if (RequestFor == "BARGING")
            {
                Barging();
                return;
            }
            else if (RequestFor == "WHISPER")
            {
                Whisper();
                return;
            }

            else if (RequestFor == "STOPCALL")
            {
                STOPCALL();
                return;
            }
            else if (RequestFor == "STARTCALL")
            {
                STARTCALL();
                return;
            }




        }
        else
        {
            // Besides the expiry message, this is the only answer Page_Load writes itself.
            SetResponse<string>("RequestFor Required!!", "0001");
        }


    }
    #endregion

    #region Log Masking

    /// <summary>
    /// Returns a copy of a JSON request for logging, with the top-level Password and AgentPassword
    /// values replaced by "***". Names are compared case-insensitively, so "password" is masked
    /// too. Nested objects and arrays are not inspected.
    /// </summary>
    private static string MaskPasswords(string json)
    {
        try
        {
            Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.Linq.JObject.Parse(json);
            // The properties are copied to a list before the loop, so assigning prop.Value does
            // not disturb the enumeration.
            foreach (Newtonsoft.Json.Linq.JProperty prop in obj.Properties().ToList())
            {
                if (string.Equals(prop.Name, "Password", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(prop.Name, "AgentPassword", StringComparison.OrdinalIgnoreCase))
                {
                    prop.Value = "***";
                }
            }
            // Formatting.None writes the JSON without indentation or line breaks, keeping the log
            // entry on one line.
            return obj.ToString(Newtonsoft.Json.Formatting.None);
        }
        catch (Exception)
        {
            // Anything JObject.Parse rejects, such as invalid JSON or a top-level array, is
            // returned exactly as received, without masking.
            return json;
        }
    }

    #endregion

    #region Get Process List

    /// <summary>
    /// Returns all processes with process_status=1 and IsBackend=0 as pid and process_name rows.
    /// Apart from a valid AuthKey it needs no input.
    /// </summary>
    public void GETLISTPROCESS()
    {

        try
        {
            // An empty body skips the handler without any response. The same guard opens every
            // handler on this page.
            if (content != "")
            {
                // A body that cannot be read into the request class throws, which ends in the 400
                // branch below. A literal JSON null gives a null object, and reading AuthKey from
                // it throws the same way.
                CLS_get_GETLISTPROCESS cLSapi = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_GETLISTPROCESS>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                // Authentication runs after the request has been logged, so rejected calls still
                // appear in the log as requests.
                if (!CheckAuthantication(cLSapi.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                    return;
                }

                string str = "select pid,process_name from Process where process_status=1 and IsBackend=0";

                DataTable dt = func.GetData(str);
                List<string> li = new List<string>();
                if (dt.Rows.Count > 0)
                {
                    // The DataTable is handed to SetResponse as is, so the response carries the
                    // selected columns under their SQL names.
                    SetResponse<DataTable>(dt, "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                    return;
                }
                else
                {
                    SetResponse<string>("No Processes Available", "GLOO2");
                    API_LOG(forrequest, content, "No Processes Available", MyIpaddress);
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
            return;
        }
    }
    #endregion

    #region Get Campaign List
    /// <summary>
    /// Lists the campaigns of one process, returning Campaign_Name, Campaign_Id and the status
    /// column renamed Active.
    /// </summary>
    public void GETLISTCAMPAIGN()
    {

        try
        {
            if (content != "")
            {

                CLS_get_GETLISTCamp cls = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_GETLISTCamp>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                if (!CheckAuthantication(cls.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                }
                else if (String.IsNullOrEmpty(cls.Pid))
                {
                    SetResponse<string>("PID Can not be Blank", "1001");
                }
                else
                {
                    // Pid is embedded as a quoted literal with each single quote doubled, so O'B
                    // becomes 'O''B'.
                    string str = " select Campaign_Name,Campaign_Id,[status]Active from Campaign_Master where Process_Id= '" + cls.Pid.Replace("'", "''") + "'";

                    DataTable dt = func.GetData(str);
                    List<string> li = new List<string>();
                    if (dt.Rows.Count > 0)
                    {
                        SetResponse<DataTable>(dt, "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);
                        return;
                    }
                    else
                    {
                        SetResponse<string>("No Processes Available", "GLOO2");
                        API_LOG(forrequest, content, "No Processes Available", MyIpaddress);
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
            return;
        }
    }
    #endregion

    #region AGENT LOGIN
    /// <summary>
    /// Binds an agent to an extension after a chain of checks. Their order decides which error code
    /// a caller sees: required fields, existence of Pid and Cid, ExtNo, credentials, the Disable
    /// flag, supervisor status, the agent's own process and queue mapping, then extension
    /// availability. The extension, ACD and CRM state rows are written only after every check
    /// passes.
    /// </summary>
    public void Login_Agent()
    {
        try
        {
            if (content != "")
            {
                string Agent_Pid = string.Empty;
                string agnet_Cid = string.Empty;
                CLS_get_Login cLSapi = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_Login>(content);
                // The body is masked before logging because it carries the plain password.
                API_LOG(forrequest, MaskPasswords(content), "Request", MyIpaddress);

                if (!CheckAuthantication(cLSapi.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                }
                else if (String.IsNullOrEmpty(cLSapi.AgentName))
                {
                    SetResponse<string>("Agentname should not be empty !!", "1006");
                    return;
                }
                else if (cLSapi.Password == null || cLSapi.Password == "")
                {
                    SetResponse<string>("Password should not be empty !!", "1006");
                    return;
                }
                else if (cLSapi.Pid == null)
                {
                    SetResponse<string>("Pid should not be empty !!", "1001");
                    return;
                }
                else if (cLSapi.Cid == null)
                {
                    SetResponse<string>("Cid should not be empty !!", "1003");
                    return;
                }
                else if (func.ExecuteScalar("SELECT PID FROM process WHERE PID='" + cLSapi.Pid.Replace("'", "''") + "'") <= 0)
                {
                    SetResponse<string>("Invalid Process ID", "2003");
                    return;
                }
                else if (func.ExecuteScalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Id='" + cLSapi.Cid.ToString().Replace("'", "''") + "'") <= 0)
                {
                    SetResponse<string>("Invalid Campaign Id", "2004");
                    return;
                }
                else if (String.IsNullOrEmpty(cLSapi.ExtNo))
                {
                    SetResponse<string>("Extension should not be empty", "1008");
                    return;
                }
                else if (func.ExecuteScalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name='" + cLSapi.AgentName.ToString().Trim().Replace("'", "''") + "' and Agent_Pwd = '" + func.GetHash(cLSapi.Password.ToString().Trim()) + "'") <= 0)
                {
                    SetResponse<string>("Invalid agentname or Password", "1010");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT Disable FROM Admin_Agent_Master WHERE Agent_Name ='" + cLSapi.AgentName.ToString().Trim().Replace("'", "''") + "'") == "True")
                {
                    SetResponse<string>("Agent '" + cLSapi.AgentName.ToString() + "' is not a Active User, Please Contact Administrator", "1054");
                    return;
                }
                else if (func.ExecuteScalarString("select count(*) from User_Master where User_Name = '" + cLSapi.AgentName.ToString().Trim().Replace("'", "''") + "' and IsTeamLeader='1' ") == "1")
                {
                    SetResponse<string>("Not Logged In, Because '" + cLSapi.AgentName.ToString() + "' is SUPERVISOR", "1063");
                    return;
                }
                else
                {
                    // The agent's stored pid and Campaign_Id act as restrictions. Empty or "0"
                    // allows any value; anything else must equal the requested value as an exact,
                    // untrimmed string.
                    DataTable dt = func.GetData("select pid,Campaign_Id from Admin_Agent_Master where Agent_Name='" + cLSapi.AgentName.ToString().Trim().Replace("'", "''") + "'");

                    if (dt.Rows.Count > 0)
                    {
                        Agent_Pid = dt.Rows[0]["pid"].ToString();
                        agnet_Cid = dt.Rows[0]["Campaign_Id"].ToString();
                    }



                    // Example: stored pid "3" with request Pid "5" gives 1056. Stored "0", or a
                    // request Pid of "3", passes. Agent_Add stores "0" when no Pid is given.
                    if (!String.IsNullOrEmpty(Agent_Pid))
                    {
                        if (Agent_Pid != "0" && Agent_Pid != cLSapi.Pid)
                        {
                            SetResponse<string>("This agent is mapped to another Process.", "1056");
                            return;
                        }
                    }
                    // Agent_Add writes Campaign_Id '0' into Admin_Agent_Master, so agents created
                    // through it pass this check for any Cid.
                    if (!String.IsNullOrEmpty(agnet_Cid))
                    {
                        if (agnet_Cid != "0" && agnet_Cid != cLSapi.Cid)
                        {
                            SetResponse<string>("This agent is mapped to another Queue.", "1057");
                            return;
                        }
                    }






                    // The extension checks run last. The extension must exist, the agent must not
                    // already hold any extension, and no other agent may hold this one. This first
                    // test has no return, but as part of the else-if chain it still ends the
                    // handler.
                    if (func.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No = '" + cLSapi.ExtNo.Trim().Replace("'", "''") + "'") <= 0)
                    {
                        SetResponse<string>("Extension is not available.", "1055");
                    }
                    else if (func.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + cLSapi.AgentName.ToString().Trim().Replace("'", "''") + "'") > 0)
                    {
                        SetResponse<string>("Agent '" + cLSapi.AgentName.ToString() + "' already loggedin with Extension", "1011");
                        return;
                    }
                    else if (func.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + cLSapi.ExtNo.Replace("'", "''") + "' and Agent_name is not null") > 0)
                    {
                        SetResponse<string>("Some other agent already loggedin with this Extension '" + cLSapi.ExtNo + "'.", "1054");

                        return;
                    }
                    else
                    {
                        string qryExt = cLSapi.ExtNo.ToString().Replace("'", "''");
                        string agname = cLSapi.AgentName.ToString();
                        // PID is read again with the request value trimmed. The value read back,
                        // not the raw request Pid, is what the statements below write.
                        string qryPid = func.ExecuteScalarString("SELECT PID FROM process WHERE PID='" + cLSapi.Pid.Trim().Replace("'", "''") + "'");
                        if (String.IsNullOrEmpty(qryPid))
                        {
                            SetResponse<string>("Invalid Process ID", "2003");
                            return;
                        }

                        // Claims the extension. It sets agent, process and campaign and clears
                        // Caller_Id and Called_No. It stamps login, last and state times with
                        // GETDATE(), sets PBX_Login to 1, and sets SrNo, Manual_On and
                        // Take_Next_Call to 0.
                        func.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + agname.Replace("'", "''") + "',pid='" + qryPid.Trim().Replace("'", "''") + "',Campaign_Id='" + cLSapi.Cid.Trim().Replace("'", "''") + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + qryExt + "'");
                        // Existing ACD rows for the extension are deleted before the rebuild, so
                        // rows from an earlier login do not pile up beside the new ones.
                        func.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + qryExt + "'");
                        // Copies the ACD_Code of the requested campaign under this process. A
                        // campaign whose code is null or '0' adds no row, which leaves the
                        // extension with no ACD entries.
                        func.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + qryExt + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN ('" + cLSapi.Cid.Trim().Replace("'", "''") + "') AND process_id=" + qryPid.Trim() + ") ");
                        // UpdateCRMState runs with 'Login' and then with 'Idle'. Logout_Agent
                        // later refuses to proceed unless the extension's CRM_State is 'Idle'.
                        func.ExecuteCommand("UpdateCRMState 'Login','" + qryExt + "','','','" + agname.Replace("'", "''") + "'," + qryPid.Trim() + ",'" + cLSapi.Cid.Trim().Replace("'", "''") + "','',0,''");
                        func.ExecuteCommand("UpdateCRMState 'Idle','" + qryExt + "','','','" + agname.Replace("'", "''") + "'," + qryPid.Trim() + ",'" + cLSapi.Cid.Trim().Replace("'", "''") + "','',0,''");
                        SetResponse<string>("Congarats Success Fully Logged In", "200");
                        API_LOG(forrequest, MaskPasswords(content), "Success", MyIpaddress);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskPasswords(content), ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
            return;
        }
    }
    #endregion

    #region Agent Logout
    /// <summary>
    /// Releases the extension an agent holds. The request's ExtNo must be non-blank but is not used
    /// further; the extension, process and campaign are all taken from the agent's
    /// Admin_Extention_Master row.
    /// </summary>
    public void Logout_Agent()
    {

        try
        {
            if (content != "")
            {
                CLS_LOGOUT cls = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_LOGOUT>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                string Ext_No = string.Empty;
                string Campaign_Id = string.Empty;
                string Pid = string.Empty;
                string Agent_Name = string.Empty;
                if (!CheckAuthantication(cls.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                    return;
                }



                else if (String.IsNullOrEmpty(cls.ExtNo.Trim()))
                {
                    SetResponse<string>("EXT NO. Required", "1012");
                    return;
                }

                else if (String.IsNullOrEmpty(cls.AgentName.Trim()))
                {
                    SetResponse<string>("Agent Name Required", "1006");
                    return;
                }
                else
                {
                    DataTable dt = new DataTable();
                    // AgentName is non-null here, because the Trim calls above would otherwise
                    // have thrown.
                    if (cls.AgentName != null)
                    {
                        dt = func.GetData("select Agent_Name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where Agent_name='" + cls.AgentName.Trim().Replace("'", "''") + "'");


                        if (dt.Rows.Count > 0)
                        {
                            Ext_No = dt.Rows[0]["Extention_No"].ToString();
                            Campaign_Id = dt.Rows[0]["Campaign_Id"].ToString();
                            Pid = dt.Rows[0]["pid"].ToString();
                            Agent_Name = dt.Rows[0]["Agent_Name"].ToString();
                        }
                        else
                        {
                            SetResponse<string>("Either Agent Not Login OR Not Exists or extension no not exist", "1014");
                            return;
                        }

                    }

                    // GetExtNo must accept the extension and agent pair read above. A false result
                    // gives the same 1014 answer as a missing row.
                    if (!GetExtNo(Ext_No, Agent_Name))
                    {
                        SetResponse<string>("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }

                    if (func.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_name='" + cls.AgentName.Trim().Replace("'", "''") + "'") <= 0)
                    {
                        SetResponse<string>("Either Agent Not Login OR Not Exists or extention no not exists", "1014");
                        return;
                    }
                    // Logout is refused while the agent's extension is in any CRM_State other than
                    // 'Idle'. Login_Agent's last UpdateCRMState call passes 'Idle'.
                    if (func.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_name='" + cls.AgentName.Trim().Replace("'", "''") + "' and CRM_State='Idle'") <= 0)
                    {
                        SetResponse<string>("You Cannot Logout Since This User is WRAPUP / RINGING / ONCALL / DIALING.", "1058");
                        return;
                    }
                    else
                    {
                        // Trim never returns null, so ag is simply the trimmed name.
                        string ag = cls.AgentName.Trim() == null ? "" : cls.AgentName.Trim();
                        // Campaign_Id may hold several ids separated by commas. Only the first
                        // entry is passed to UpdateCRMState, so "4,7" passes 4.
                        string[] str_Cid = Campaign_Id.Split(',');

                        // ACD rows are removed first, then the extension row is cleared by agent
                        // name. The 'Logout' state is recorded last with the Ext_No, Pid and
                        // Campaign_Id captured earlier, because the update below nulls
                        // Campaign_Id.
                        func.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + Ext_No + "'");
                        func.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL WHERE  Agent_Name = '" + ag.Replace("'", "''") + "'");
                        func.ExecuteCommand("UpdateCRMState 'Logout','" + Ext_No + "','','','" + ag.Replace("'", "''") + "'," + Pid + "," + str_Cid[0].ToString() + ",'',0,''");
                        SetResponse<string>("User Successfully Loggedout", "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);

                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    #endregion

    #region Get IDLE Agent List
    /// <summary>
    /// Returns the names of logged-in agents in CRM_State 'Idle' for one process, as a list of
    /// strings rather than a DataTable.
    /// </summary>
    public void GETIDLEAGENTLIST()
    {
        try
        {
            if (content != "")
            {
                CLS_get_GETIDLEAGENTLIST cls = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_get_GETIDLEAGENTLIST>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                if (!CheckAuthantication(cls.AuthKey))
                {
                    SetResponse<String>("Authantication Failed", "AT1001");
                    return;
                }
                else if (String.IsNullOrEmpty(cls.Pid.Trim()))
                {
                    SetResponse<String>("Process ID Required", "1001");
                    return;
                }
                else
                {
                    string query = "SELECT Agent_Name FROM Admin_Extention_Master WHERE CRM_State='Idle' and Agent_Name is not null and pid='" + cls.Pid.Trim().Replace("'", "''") + "'";
                    DataTable tb = func.GetData(query);
                    List<string> li = new List<string>();
                    if (tb.Rows.Count > 0)
                    {
                        for (int i1 = 0; i1 < tb.Rows.Count; i1++)
                        {
                            li.Add(tb.Rows[i1]["Agent_Name"].ToString());
                        }
                        // A process with idle agents gets the list of names. One with none gets
                        // 1059 rather than an empty list.
                        SetResponse<string>(li, "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);
                        return;
                    }
                    else
                    {
                        SetResponse<String>("No Idel Agents Available for this Process", "1059");
                        API_LOG(forrequest, content, "No Record", MyIpaddress);
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
        }
    }

    #endregion

    #region AGENT_ADD

    /// <summary>
    /// Creates an agent account. Pid and Cid are optional. Without Pid the agent is stored with Pid
    /// '0', which Login_Agent treats as no process restriction. Cid is a list of campaign ids
    /// separated by commas, and each must exist under cls.Pid.
    /// </summary>
    public void Agent_Add()
    {
        try
        {
            if (content != "")
            {
                CLS_AGENT_ADD cls = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_AGENT_ADD>(content);
                API_LOG(forrequest, MaskPasswords(content), "Request", MyIpaddress);

                if (!CheckAuthantication(cls.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                    return;
                }
                else if (string.IsNullOrEmpty(cls.AgentName))
                {
                    SetResponse<string>("AgentName Required", "1006");
                    return;
                }
                else if (String.IsNullOrEmpty(cls.AgentPassword))
                {
                    SetResponse<string>("Password Required", "1038");
                    return;
                }
                else
                {
                    string gar2 = cls.AgentPassword.ToString().Trim().Replace("'", "''");
                    // Length is measured after trimming and doubling quotes. "ab'" becomes "ab''"
                    // and passes with length 4, while "  abc " trims to 3 characters and fails
                    // with 1040.
                    if (gar2.Length < 4)
                    {
                        SetResponse<string>("Minimum 4 characters are required for Password Field", "1040");
                        return;
                    }
                    // Pid takes the value read back from the process table rather than the request
                    // text.
                    String Pid = "0";
                    if (!String.IsNullOrEmpty(cls.Pid))
                    {
                        Pid = func.ExecuteScalarString("SELECT pid FROM process where pid='" + cls.Pid.ToString().Trim().Replace("'", "''") + "'");
                        if (Pid == "" || Pid == null)
                        {
                            SetResponse<string>("Process does not exist", "2001");
                            return;
                        }
                    }

                    // Every campaign is validated before anything is written, so one unknown id
                    // rejects the whole request with 2002. Cid "4,9" with 9 missing gives
                    // "Campaign '9' does not exist". Entries are not trimmed, so "4, 9" looks up "
                    // 9".
                    string[] cid = null;
                    if (!String.IsNullOrEmpty(cls.Cid))
                    {
                        cid = cls.Cid.Split(',');
                        for (int s = 0; s < cid.Length; s++)
                        {
                            // The campaign lookup also reads cls.Pid. A Cid sent without any Pid
                            // throws on the null Pid and ends in 400.
                            string Camp = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + cid[s].ToString().Replace("'", "''") + "' and Process_Id='" + cls.Pid.ToString().Trim().Replace("'", "''") + "'");

                            if (Camp == "" || Camp == null)
                            {
                                SetResponse<string>("Campaign '" + cid[s] + "' does not exist", "2002");
                                return;
                            }

                        }
                    }

                    // gar2 is reused for the hash of the trimmed password; the quote-doubled copy
                    // served only the length check.
                    gar2 = func.GetHash(cls.AgentPassword.Trim());
                    string ss = func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + cls.AgentName.Replace("'", "''") + "'");
                    // A non-empty result means the name is taken, and creation stops with 1039
                    // before any row is written.
                    if (ss != "")
                    {
                        SetResponse<string>("User '" + cls.AgentName + "' already exists.", "1039");
                        return;
                    }

                    // Admin_Agent_Master receives Campaign_Id '0' and Disable 0, and campaign
                    // membership goes to Admin_Agent_Campaign instead. This statement is built
                    // here but executed only after the mapping rows.
                    string Query = "INSERT INTO Admin_Agent_Master(Agent_Name,Agent_Pwd,Pid,Campaign_Id,Disable)VALUES ('" + cls.AgentName.Replace("'", "''") + "','" + gar2.Replace("'", "") + "','" + Pid + "','0',0)";

                    // Mapping rows go in first. A Pid of "0" means no process was given, so no
                    // Admin_Agent_Process row is added.
                    if (Pid != "0")
                    {
                        func.ExecuteCommand("INSERT INTO Admin_Agent_Process(PID,Agent_Name) Values(" + Pid + ",'" + cls.AgentName.Replace("'", "").Trim() + "')");
                    }
                    if (cid != null && cid.Length > 0)
                    {

                        for (int i = 0; i < cid.Length; i++)
                        {
                            func.ExecuteCommand("INSERT INTO Admin_Agent_Campaign(Campaign_Id,Agent_Name) Values('" + cid[i].ToString().Replace("'", "''") + "','" + cls.AgentName.Replace("'", "").Trim() + "')");
                        }
                    }


                    // The agent row is written only at this point, after the process and campaign
                    // mappings.
                    func.ExecuteScalarString(Query);
                    SetResponse<string>("USERAGENT '" + cls.AgentName + "' is CREATED", "200");
                    API_LOG(forrequest, MaskPasswords(content), "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, MaskPasswords(content), ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    #endregion

    #region AGENT_MODIFY

    /// <summary>
    /// Updates an existing agent's password hash and Pid, and replaces the process and campaign
    /// mappings when they are supplied. Omitting Pid writes Pid '0' to Admin_Agent_Master but
    /// leaves Admin_Agent_Process as it was. Omitting Cid leaves Admin_Agent_Campaign as it was.
    /// </summary>
    public void Agent_Modify()
    {
        try
        {
            if (content != "")
            {
                CLS_AGENT_MODIFY cls = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_AGENT_MODIFY>(content);
                API_LOG(forrequest, MaskPasswords(content), "Request", MyIpaddress);
                if (!CheckAuthantication(cls.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                    return;
                }
                else if (string.IsNullOrEmpty(cls.AgentName))
                {
                    SetResponse<string>("Agent Name  Required", "1006");
                    return;
                }
                else if (String.IsNullOrEmpty(cls.AgentPassword))
                {
                    SetResponse<string>("Password field should not be empty", "1038");
                    return;
                }
                else
                {
                    // Here the length is taken before trimming, so "   ab" counts 5 characters and
                    // passes, while the hash below is made from "ab".
                    string gar2 = cls.AgentPassword.ToString().Replace("'", "''");
                    if (gar2.Length < 4)
                    {
                        SetResponse<string>("Please give atleast 4 digit for password", "1040");
                        return;
                    }
                    String Pid = "0";
                    if (!String.IsNullOrEmpty(cls.Pid))
                    {
                        Pid = func.ExecuteScalarString("SELECT pid FROM process where pid='" + cls.Pid.ToString().Trim().Replace("'", "''") + "'");
                        if (Pid == "" || Pid == null)
                        {
                            SetResponse<string>("Process does not exist", "2001");
                            return;
                        }
                    }
                    string[] cid = null;
                    if (!String.IsNullOrEmpty(cls.Cid))
                    {
                        cid = cls.Cid.Split(',');
                        for (int s = 0; s < cid.Length; s++)
                        {
                            string Camp = func.ExecuteScalarString("select Campaign_id from Campaign_Master where Campaign_id='" + cid[s].ToString().Replace("'", "''") + "' and Process_Id='" + cls.Pid.ToString().Trim().Replace("'", "''") + "'");

                            if (Camp == "" || Camp == null)
                            {
                                SetResponse<string>("Campaign '" + cid[s] + "' does not exist", "2002");
                                return;
                            }

                        }
                    }

                    gar2 = func.GetHash(cls.AgentPassword.ToString().Trim());
                    string ss = func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + cls.AgentName.Replace("'", "''") + "'");
                    // An empty lookup means the agent is unknown and is answered with 2005;
                    // Agent_Add uses the reverse test to reject duplicates.
                    if (ss == "")
                    {

                        SetResponse<string>("Invalid Agent Name", "2005");
                        return;
                    }
                    // Campaign_Id in Admin_Agent_Master is not changed, so Login_Agent's queue
                    // check keeps using the stored value.
                    string Query = "UPDATE Admin_Agent_Master SET Agent_Pwd='" + gar2 + "',Pid='" + Pid + "' WHERE Agent_Name='" + cls.AgentName.Replace("'", "''") + "'";



                    func.ExecuteScalarString(Query);
                    // All process rows for the name are deleted before the new one is inserted, so
                    // the agent ends with exactly one Admin_Agent_Process row.
                    if (Pid != "0")
                    {
                        func.ExecuteCommand("DELETE Admin_Agent_Process WHERE Agent_Name = '" + cls.AgentName.Replace("'", "").Trim() + "'");
                        func.ExecuteCommand("INSERT INTO Admin_Agent_Process(PID,Agent_Name) Values(" + Pid + ",'" + cls.AgentName.Replace("'", "").Trim() + "')");
                    }
                    // Campaign mappings follow the same pattern: every row for the name is
                    // deleted, then one row is inserted per id in Cid.
                    if (cid != null && cid.Length > 0)
                    {
                        func.ExecuteCommand("DELETE Admin_Agent_Campaign WHERE Agent_Name = '" + cls.AgentName.Replace("'", "").Trim() + "'");
                        for (int i = 0; i < cid.Length; i++)
                        {
                            func.ExecuteCommand("INSERT INTO Admin_Agent_Campaign(Campaign_Id,Agent_Name) Values('" + cid[i].ToString().Replace("'", "''") + "','" + cls.AgentName.Replace("'", "").Trim() + "')");
                        }
                    }

                    SetResponse<string>("USERAGENT '" + cls.AgentName + "' is updated", "200");
                    API_LOG(forrequest, MaskPasswords(content), "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {

            API_LOG(forrequest, MaskPasswords(content), ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    #endregion
    #region AGENT_ACTIVE_DEACTIVE
    /// <summary>
    /// Sets Admin_Agent_Master.Disable for an existing agent who is not logged in. Disable is
    /// written as sent, with quotes doubled. Login_Agent blocks the agent when the stored value
    /// reads back as "True".
    /// </summary>
    public void Agent_Active_Deactive()
    {
        try
        {
            if (content != "")
            {
                CLS_ACTIVE_DEACTIVE cls = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_ACTIVE_DEACTIVE>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                if (!CheckAuthantication(cls.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                    return;
                }
                else if (string.IsNullOrEmpty(cls.AgentName))
                {
                    SetResponse<string>("AgentName Required", "1006");
                    return;
                }
                else if (string.IsNullOrEmpty(cls.Disable))
                {
                    SetResponse<string>("Active/Deactive Required", "1060");
                    return;
                }
                else if (func.ExecuteScalarString("SELECT Agent_Name FROM Admin_Agent_Master WHERE Agent_Name='" + cls.AgentName.Replace("'", "''") + "'") == "")
                {
                    SetResponse<string>("Agent '" + cls.AgentName + "' does not exist", "1014");
                    return;
                }
                else if (!string.IsNullOrEmpty(func.ExecuteScalarString("select Agent_Name from Admin_Extention_Master WHERE Agent_Name='" + cls.AgentName.Replace("'", "''") + "'")))
                {
                    SetResponse<string>("Agent '" + cls.AgentName + "' is Login.", "1061");
                    return;
                }
                else
                {
                    // The update is keyed on Agent_Name only, so it changes every row with that
                    // name.
                    string query = "UPDATE Admin_Agent_Master SET Disable='" + cls.Disable.ToString().Replace("'", "''") + "'" + " WHERE Agent_Name='" + cls.AgentName.Replace("'", "''") + "'";



                    func.ExecuteCommand(query);
                    SetResponse<string>("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    #endregion

    #region Get Extention List

    /// <summary>
    /// Lists extensions with a logged-in agent whose Computer_Name equals the given IP. It returns
    /// Extention_No, State renamed "Extension State", and CRM_State.
    /// </summary>
    public void GETEXTENSIONLIST()
    {

        try
        {
            if (content != "")
            {

                CLS_GETEXTENSIONLIST cls = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_GETEXTENSIONLIST>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);
                if (!CheckAuthantication(cls.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                }
                else if (String.IsNullOrEmpty(cls.IP))
                {
                    SetResponse<string>("IP Required", "A1001");
                }
                else
                {

                    // ADD_EXT stores a workstation IPv4 address in Computer_Name, and this query
                    // matches IP against that column.
                    string str = "select Extention_No,State[Extension State],CRM_State from Admin_Extention_Master where Agent_Name is not null and Computer_Name='" + cls.IP.Replace("'", "''") + "'";

                    DataTable dt = func.GetData(str);
                    List<string> li = new List<string>();
                    if (dt.Rows.Count > 0)
                    {
                        SetResponse<DataTable>(dt, "200");
                        API_LOG(forrequest, content, "Success", MyIpaddress);
                        return;
                    }
                    else
                    {
                        SetResponse<string>("No Processes Available", "GLOO2");
                        API_LOG(forrequest, content, "No Processes Available", MyIpaddress);
                        return;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
            return;
        }
    }

    #endregion
    #region ExtensionAddModify
    /// <summary>
    /// Registers a new extension row with defaults. It writes pid 0, PBX_IP 0, empty pbx_command
    /// and did_no, zero for SrNo, Group_Id, No_CRM and App_Agent, and sets Last_Call_Save_Time to
    /// the current time.
    /// </summary>
    public void ADD_EXT()
    {
        try
        {
            if (content != "")
            {
                CLS_EXT_ADD cls = Newtonsoft.Json.JsonConvert.DeserializeObject<CLS_EXT_ADD>(content);
                API_LOG(forrequest, content, "Request", MyIpaddress);

                if (!CheckAuthantication(cls.AuthKey))
                {
                    SetResponse<string>("Authantication Failed", "AT1001");
                    return;
                }
                else if (cls.Computer_Name != null && cls.Computer_Name != "" && !ValidateIPv4(cls.Computer_Name))
                {
                    SetResponse<string>("Computer_Name is not valid !!", "1003");
                    return;
                }
                else if (cls.ExtNo == "")
                {
                    SetResponse<string>("ExtNo value Required", "1008");
                    return;
                }
                else if (cls.ExtNo == null)
                {
                    SetResponse<string>("ExtNo value Required", "1008");
                    return;
                }
                else
                {
                    string ExtNo = cls.ExtNo.Replace("'", "''");

                    // A non-empty result means the extension already exists, and the request is
                    // rejected with 2005.
                    string Ext = func.ExecuteScalarString("SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No='" + ExtNo + "'");
                    if (Ext != "")
                    {
                        SetResponse<string>("Extention No Already Exists", "2005");
                        return;
                    }

                    // A null Computer_Name concatenates as an empty string, so the row stores ''
                    // in that column. A present value has already passed ValidateIPv4.
                    string Query = "insert into Admin_Extention_Master(Extention_No, Computer_Name, pid, Last_Call_Save_Time, PBX_IP, pbx_command, did_no, SrNo, Group_Id, No_CRM, App_Agent) values('" + ExtNo + "', '" + cls.Computer_Name + "', 0, GETDATE(), 0, '', '', 0, 0, 0, 0)";


                    func.ExecuteCommand(Query);
                    SetResponse<string>("Success", "200");
                    API_LOG(forrequest, content, "Success", MyIpaddress);
                }
            }
        }
        catch (Exception ex)
        {
            API_LOG(forrequest, content, ex.Message.ToString(), MyIpaddress);
            SetResponse<string>(ex.Message.ToString(), "400");
        }
    }
    #endregion
}
