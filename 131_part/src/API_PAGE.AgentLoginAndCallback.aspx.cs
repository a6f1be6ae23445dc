/*
 * Handles three JSON agent requests read from content, each being a chain of database lookups and
 * guard checks where the first failing check sends SetResponse with a message, a code and the
 * caller's refno, then returns. LOGIN_AGENT binds an agent to a station row in
 * Admin_Extention_Master, rebuilds that station's Extention_ACD rows and records a Login state.
 * Get_CallBack_Progressive_Call_API reads that bound row, picks a callback or progressive record
 * for an idle agent, marks the extension Manual and sends an HTTP GET to a configured status page.
 * LOGOUT_AGENT clears the row and records Logout. The shared state is the extension row's
 * Agent_Name, pid, Campaign_Id, CRM_State and Manual_On, so the other two calls only find an agent
 * after a successful login.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Linq.Expressions;
using System.IO;
using Newtonsoft.Json;
using System.Data;
using System.Net;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Win32;

using System.Diagnostics;
using System.Web.SessionState;
public partial class API_PAGE1 : API_PAGE, IRequiresSessionState
{
    /// <summary>
    /// Places one outbound call for an agent identified by employee code. It resolves the agent's
    /// name, loads the bound extension row, checks login, Idle state and break status, and checks
    /// that the campaign's dial mode is Progressive with Manual_On off. It then fetches a callback
    /// record, or a progressive record if there is no callback, and dials it.
    /// </summary>
    public void Get_CallBack_Progressive_Call_API()
    {
        cls_Get_CallBack_Progressive_Call_API Values_Inputparam = JsonConvert.DeserializeObject<cls_Get_CallBack_Progressive_Call_API>(content);
        string strErrMsg = string.Empty;
        // The key has date-time fields down to ten-thousandths of a second. It is passed to
        // UpdateCRMState as the key for this call.
        string ptoKeyNumber = DateTime.Now.ToString("yyyyMMdd-HHmmss-ffff");
        string Extension_No = string.Empty;
        string Campaign_Id = string.Empty;
        string pid = string.Empty;
        string Agent_Name = string.Empty;
        if (!string.IsNullOrEmpty(Values_Inputparam.user))
        {
            // Only enabled agents (disable = 0) are mapped from emp_code to an agent name. The
            // name is then used to find the extension row.
            string DBAgent = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + Values_Inputparam.user.Trim().Replace("'", "''") + "' and disable =0");
            // If the agent is bound to several extension rows, only the first row returned is used
            // for the extension, campaign, process and name.
            DataTable dtAgentData = FunctionClassObj.GetData("select Agent_Name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where Agent_Name='" + SqlEscape(DBAgent) + "'");
            if (dtAgentData.Rows.Count > 0)
            {
                Extension_No = dtAgentData.Rows[0]["Extention_No"].ToString();
                Campaign_Id = dtAgentData.Rows[0]["Campaign_Id"].ToString();
                pid = dtAgentData.Rows[0]["pid"].ToString();
                Agent_Name = dtAgentData.Rows[0]["Agent_Name"].ToString();
            }
            else
            {
                // This one code covers both cases: an unknown or disabled employee code, and an
                // agent who has no extension row.
                SetResponse<string>("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given or agent is not Login", "1004", Values_Inputparam.refno);
                return;
            }
        }
        else
        {
            SetResponse<string>("AgentName Required", "PRG001", Values_Inputparam.refno);
            return;
        }

        // The extension row can exist but still hold empty pid or Campaign_Id values. In that case
        // the request falls through to the same 1004 response at the end.
        if (!string.IsNullOrEmpty(Campaign_Id) && !string.IsNullOrEmpty(pid) && !string.IsNullOrEmpty(Agent_Name))
        {
            if (!GetExtNo(Extension_No, Agent_Name))
            {
                SetResponse<string>("Either Agent Not Login OR Not Exists or extention no not exists", "1014", Values_Inputparam.refno);
                return;
            }


            // CRM_State must equal 'Idle' exactly. Any other state, including an empty one,
            // rejects the request with PRG003.
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + SqlEscape(Agent_Name) + "' and CRM_State = 'Idle'") <= 0)
            {
                SetResponse<string>("Requested Agent is not in IDLE state", "PRG003", Values_Inputparam.refno);
                return;
            }
            // This check and the break check below look up the row by extension number instead of
            // by agent name.
            if (FunctionClassObj.ExecuteScalarString("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No='" + SqlEscape(Extension_No) + "'") == "")
            {
                SetResponse<string>("Agent not login on this extention !!", "PRG005", Values_Inputparam.refno);
                return;
            }
            // The state is upper-cased before the compare, so 'Break', 'break' and 'BREAK' are all
            // rejected with 1029.
            if (FunctionClassObj.ExecuteScalarString("SELECT CRM_STATE FROM Admin_Extention_Master WHERE Extention_No='" + SqlEscape(Extension_No) + "'").ToUpper() == "BREAK")
            {
                SetResponse<string>("Your Extention is on break !!", "1029", Values_Inputparam.refno);
                return;
            }

            // The inner join to Campaign_Master supplies Dial_Mode. If the extension's Campaign_Id
            // has no campaign row, this returns no rows and the request ends with PRG006.
            DataTable dt1 = FunctionClassObj.GetData("Select Extention_No,Agent_Name,pid,AEM.Campaign_Id,CM.Dial_Mode,State,CRM_State,Manual_On from Admin_Extention_Master AEM " +
                                                   " join Campaign_Master CM on AEM.Campaign_Id=CM.Campaign_Id where Agent_Name='" + SqlEscape(Agent_Name) + "'");

            if (dt1.Rows.Count > 0)
            {
                // Three conditions must all hold: the dial mode is exactly "Progressive", the
                // Manual_On column text converts to false, and CRM_State is still exactly "Idle".
                if (dt1.Rows[0]["Dial_Mode"].ToString() == "Progressive" && (!Convert.ToBoolean(dt1.Rows[0]["Manual_On"].ToString())) && dt1.Rows[0]["CRM_State"].ToString() == "Idle")
                {
                    // Pending callbacks take priority. The progressive data procedure runs only
                    // when getCallBack returns no rows, and both procedures take the same pid,
                    // campaign and agent arguments.
                    DataTable DTCBandIN = FunctionClassObj.GetData("exec getCallBack '"+ SqlEscape(pid) + "','"+ SqlEscape(Campaign_Id) + "','" + SqlEscape(Agent_Name) + "'");
                    if (DTCBandIN.Rows.Count <= 0)
                    {
                        DTCBandIN = FunctionClassObj.GetData("exec [getProgressiveData] '" + SqlEscape(pid) + "','" + SqlEscape(Campaign_Id) + "','" + SqlEscape(Agent_Name) + "'");
                    }
                    // Only the first row of whichever result set was chosen is dialled. Its
                    // Phone_No and Master_Id columns are used below.
                    if (DTCBandIN.Rows.Count > 0)
                    {
                        // The UpdateCRMState arguments are positional. This call passes the
                        // 'Manual' state, the extension, the phone number to dial, the timestamp
                        // key, the process, the campaign, a zero and the direction 'OUT'.
                        FunctionClassObj.ExecuteCommand("UpdateCRMState 'Manual','" + SqlEscape(dt1.Rows[0]["Extention_No"]) + "','" + SqlEscape(DTCBandIN.Rows[0]["Phone_No"]) + "'," +
                                                     "'" + ptoKeyNumber.Replace("'", "''") + "','','"+ SqlEscape(pid) + "','" + SqlEscape(Campaign_Id) + "','',0,'OUT'");
                        // crm_unique_id_ext is pid followed by the server time in style 121 with
                        // its space removed, giving the shape pid + yyyy-mm-ddhh:mi:ss.mmm.
                        // SAN_Master_Id links the extension to the record being dialled.
                        FunctionClassObj.ExecuteCommand("Update admin_extention_Master set crm_unique_id_ext='" + SqlEscape(pid + FunctionClassObj.ExecuteScalarString("SELECT REPLACE(CONVERT(VARCHAR,GETDATE(),121),' ','')")) + "',SAN_Master_Id='" + SqlEscape(DTCBandIN.Rows[0]["Master_Id"]) + "' WHERE Extention_No='" + SqlEscape(dt1.Rows[0]["Extention_No"]) + "'");

                        // The configured URL is concatenated directly with the extension number
                        // and then "&Mob=" plus the phone number. The setting therefore has to end
                        // at the point where the extension value belongs.
                        string strUrl = ConfigurationManager.AppSettings["CallStatusPage"].ToString();
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUrl + dt1.Rows[0]["Extention_No"].ToString() + "&Mob=" + DTCBandIN.Rows[0]["Phone_No"].ToString());
                        request.Method = "GET";
                        // The response body is not read, only closed. If the status is an HTTP
                        // error, GetResponse throws a WebException. The database updates above
                        // have already run by that point.
                        HttpWebResponse res = (HttpWebResponse)request.GetResponse();
                        res.Close();
                       
                        SetResponse<string>("Call placed successfully", "1022", Values_Inputparam.refno);
                        return;
                    }
                    else
                    {
                        SetResponse<string>("Data Not found for this agent " + Values_Inputparam.user, "PRG006", Values_Inputparam.refno);
                        return;
                    }
                }
                else
                {
                    SetResponse<string>("Agent " + Values_Inputparam.user + " currently login in " + dt1.Rows[0]["Dial_Mode"].ToString() + " Mode, Kindly check Manual Mode is off and agent is in idle state.", "PRG002", Values_Inputparam.refno);
                    return;
                }
            }
            else
            {
                SetResponse<string>("Data Not found for this agent " + Values_Inputparam.user, "PRG006", Values_Inputparam.refno);
                return;
            }
        }
        else
        {
            SetResponse<string>("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given or agent is not Login", "1004", Values_Inputparam.refno);
            return;
        }
    }

    /// <summary>
    /// Logs an agent in on a station after a series of credential, role, assignment, station and
    /// capacity checks, each with its own LI code. If content is empty, no response is set.
    /// </summary>
    public void LOGIN_AGENT()
    {
        ResponseMessage message = new ResponseMessage();
        if (content != "")
        {
            CLS_get_Login Values_Inputparam = JsonConvert.DeserializeObject<CLS_get_Login>(content);
            string process_id = string.Empty;
            string campaign_id = string.Empty;
            if (Values_Inputparam.username == null || Values_Inputparam.username.ToString().Trim() == "")
            {
                SetResponse<string>("Username/Password should not be empty !!", "LI002", Values_Inputparam.refno);
                return;
            }
            else if (Values_Inputparam.password == null || Values_Inputparam.password.ToString().Trim() == "")
            {
                SetResponse<string>("Username/Password should not be empty !!", "LI002", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name='" + Values_Inputparam.username.ToString().Trim().Replace("'", "''") + "' and Agent_Pwd = '" + FunctionClassObj.GetHash(Values_Inputparam.password.ToString().Trim()) + "'") <= 0)
            {
                SetResponse<string>("Invalid Username or Password", "LI003", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalarString("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name ='" + Values_Inputparam.username.ToString().Trim().Replace("'", "''") + "' and Disable = 0") == "0")
            {
                SetResponse<string>("Agent '" + Values_Inputparam.username.ToString() + "' is not a Active User, Please Contact Administrator", "LI004", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalarString("select count(*) from User_Master where User_Name = '" + Values_Inputparam.username.ToString().Trim().Replace("'", "''") + "' and IsTeamLeader=1 ") == "1")
            {
                SetResponse<string>("Not Logged In, Because '" + Values_Inputparam.username.ToString() + "' is SUPERVISOR", "LI005", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalarString("select count(*) from admin_agent_master where Agent_name= '" + Values_Inputparam.username.ToString().Trim().Replace("'", "''") + "'") == "0")
            {
                SetResponse<string>("This User is not Related To This Server Please Login From Respected Web Server.", "LI006", Values_Inputparam.refno);
                return;
            }

            else if (Values_Inputparam.station == null || Values_Inputparam.station.ToString().Trim() == "")
            {
                SetResponse<string>("Station should not be empty", "LI007", Values_Inputparam.refno);
                return;
            }

            if (!string.IsNullOrEmpty(Values_Inputparam.username.Trim()))
            {

                // pid comes from the agent master row. The campaign is the first active (Status
                // '1') campaign linked in Admin_Agent_Campaign. TOP 1 has no ORDER BY here, so
                // with several active campaigns any one of them can be picked.
                DataTable dtAgentData = FunctionClassObj.GetData("select pid,Campaign_Id from Admin_Agent_Master where Agent_Name='" + Values_Inputparam.username.Trim().Replace("'", "''") + "'");
                if (dtAgentData.Rows.Count > 0)
                {
                    process_id = dtAgentData.Rows[0]["PID"].ToString();
                    campaign_id = FunctionClassObj.ExecuteScalarString("SELECT TOP 1 AAC.Campaign_Id FROM Admin_Agent_Campaign AAC join Campaign_Master cm on AAC.Campaign_Id=cm.Campaign_Id where cm.Status='1' and AAC.Agent_name='" + Values_Inputparam.username.Trim().Replace("'", "''") + "'");
                }
                else
                {
                    SetResponse<string>("Process Id or Campaign Id is not assigned this agent", "1005", Values_Inputparam.refno);
                    return;
                }
            }
            // Requires a path from the agent through Admin_Agent_Process and Campaign_Master to
            // the chosen campaign in Admin_Agent_Campaign. If campaign_id is empty, no row matches
            // and the login is refused with LI008.
            if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Campaign_Master on Admin_Agent_Process.Pid = Campaign_Master.Process_Id
                                                        join Admin_Agent_Campaign on Admin_Agent_Campaign.Campaign_Id = Campaign_Master.Campaign_Id
                                                        where Admin_Agent_Master.Agent_Name = '" + Values_Inputparam.username.Trim().Replace("'", "''") + "' and Admin_Agent_Campaign.Campaign_ID = '" + SqlEscape(campaign_id) + "'") <= 0)
            {
                SetResponse<string>("Queues Not Assigned to this Agent, Please Contact Administrator.", "LI008", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + Values_Inputparam.username.Trim().Replace("'", "''") + "'  and Admin_Agent_Process.Pid = '" + SqlEscape(process_id) + "'") <= 0)
            {
                SetResponse<string>("Process Not Assigned to this Agent, Please Contact Administrator.", "LI009", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + Values_Inputparam.username.Trim().Replace("'", "''") + "'  and Admin_Agent_Process.Pid = '" + SqlEscape(process_id) + "'") <= 0)
            {
                SetResponse<string>("Invalid Process Assigned to this Agent, Please Contact Administrator.", "LI010", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + Values_Inputparam.username.Trim().Replace("'", "''") + "'  and Admin_Agent_Process.Pid = '" + SqlEscape(process_id) + "'") <= 0)
            {
                SetResponse<string>("Inactive Process Assigned to this Agent, Please Contact Administrator.", "LI011", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No = '" + Values_Inputparam.station.Trim().Replace("'", "''") + "'") <= 0)
            {
                SetResponse<string>("Station is not available.", "LI013", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + Values_Inputparam.username.ToString().Trim().Replace("'", "''") + "'") > 0)
            {
                SetResponse<string>("Agent '" + Values_Inputparam.username.ToString() + "' already loggedin with station", "LI014", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + Values_Inputparam.station.Replace("'", "''") + "' and Agent_name is not null") > 0)
            {
                SetResponse<string>("Extention '" + Values_Inputparam.station + "' already in use.", "LI015", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + Values_Inputparam.station.Replace("'", "''") + "' and (LEN(Extention_No)=10 or (Computer_Name is not null and Computer_Name!='')) ") <= 0)
            {
                SetResponse<string>("Station (X-Lite / Softphone / IP-Phone) is not registered in Asterisk Server ", "LI017", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.StringToInt(FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 isNULL(Max_Agent,'') FROM Company_Setup"))) > FunctionClassObj.ExecuteScalar("SELECT Count(Agent_Name) FROM Admin_Extention_Master WHERE Agent_Name IS NOT NULL OR Agent_Name =''"))
            {
                string station = Values_Inputparam.station.ToString().Replace("'", "''");
                string agentname = Values_Inputparam.username.ToString();
                // campaign_id comes from a TOP 1 scalar, so the split normally gives a single
                // element. An empty campaign_id still gives one empty element, so campid[0] does
                // not throw.
                string[] campid = campaign_id.Split(',');
                // Binds the agent, process and first campaign to the station. It also clears the
                // per-call fields and sets login, last and state times to now, PBX_Login to 1, and
                // Manual_On and Take_Next_Call to 0.
                FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + agentname.Replace("'", "''") + "',pid='" + SqlEscape(process_id) + "',Campaign_Id='" + SqlEscape(campid[0]) + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,san_master_id=Null,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + station + "'");
                // The delete has to run before the insert. Otherwise ACD rows from the station's
                // earlier campaign would stay alongside the new ones or duplicate them.
                FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + station + "'");
                // Copies the ACD_Code of the chosen campaign into Extention_ACD for this station.
                // This happens only when the code is set and not '0', and the campaign belongs to
                // the agent's process. Otherwise no row is inserted.
                FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + station + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN ('" + SqlEscape(campid[0]) + "') AND process_id='" + SqlEscape(process_id) + "') ");
                // Records the Login state through UpdateCRMState with the station, agent, process
                // and campaign, using the same positional argument layout as the Manual and Logout
                // calls.
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + station + "','','','" + agentname.Replace("'", "''") + "','" + SqlEscape(process_id) + "','" + SqlEscape(campid[0]) + "','',0,''");

                SetResponse<string>("Congarats Success Fully Logged In", "LI000", Values_Inputparam.refno);
                return;
            }
            else
            {
                SetResponse<string>("Max. No. of Agents " + FunctionClassObj.EncryptString(FunctionClassObj.ExecuteScalarString("SELECT TOP 1 Max_Agent FROM Company_Setup")) + " are Already Logged In.", "LI016", Values_Inputparam.refno);
                return;
            }
        }
    }
    /// <summary>
    /// Logs an agent out by name. It finds the agent's extension row, refuses while the row shows a
    /// ringing or incoming state, then clears the station and records Logout. If content is empty,
    /// no response is set.
    /// </summary>
    public void LOGOUT_AGENT()
    {
        ResponseMessage message = new ResponseMessage();
        if (content != "")
        {
            CLS_get_Logout Values_Inputparam = JsonConvert.DeserializeObject<CLS_get_Logout>(content);
            string Extension_No = string.Empty;
            string Campaign_Id = string.Empty;
            string pid = string.Empty;
            string Agent_Name = string.Empty;
            if (string.IsNullOrWhiteSpace(Values_Inputparam.user))
            {
                SetResponse<string>("Agent Name Required", "1012", Values_Inputparam.refno);
                return;
            }
            if (Values_Inputparam.user != null)
            {
                // The agent is found through the extension row, so an agent who is not bound to
                // any station gets 1004 here.
                DataTable dtAgentData = FunctionClassObj.GetData("select Agent_name,pid,Campaign_Id,Extention_No from admin_extention_master where  Agent_Name='" + Values_Inputparam.user.Trim().Replace("'", "''") + "'");
                if (dtAgentData.Rows.Count > 0)
                {
                    Extension_No = dtAgentData.Rows[0]["Extention_No"].ToString();
                    Campaign_Id = dtAgentData.Rows[0]["Campaign_Id"].ToString();
                    pid = dtAgentData.Rows[0]["pid"].ToString();
                    Agent_Name = dtAgentData.Rows[0]["Agent_Name"].ToString();
                }
                else
                {
                    SetResponse<string>("Process Id or Campaign Id is not assigned this agent or agent is not logged-in.", "1004", Values_Inputparam.refno);
                    return;
                }
            }
            if (!GetExtNo(Extension_No, Agent_Name))
            {
                SetResponse<string>("Either Agent Not Login OR Not Exists or extention no not exists", "1014", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_name='" + Values_Inputparam.user.Trim().Replace("'", "''") + "'") <= 0)
            {
                SetResponse<string>("This User is not Logged-in", "LO002", Values_Inputparam.refno);
                return;
            }
            else if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Agent_name='" + Values_Inputparam.user.Trim().Replace("'", "''") + "' and (CRM_State like '%incoming%' or CRM_State like '%ringing%')") > 0)
            {
                SetResponse<string>("You Cannot Logout Since This User is RINGING / ONCALL / DIALING.", "LO003", Values_Inputparam.refno);
                return;
            }
            string Agents = Values_Inputparam.user.Trim() == null ? "" : Values_Inputparam.user.Trim();
            // Campaign_Id is split on commas and only the first part is passed to UpdateCRMState.
            // A value without commas is passed whole.
            string[] campid = Campaign_Id.Split(',');
            // Extension_No, pid and Campaign_Id were read before this point because the UPDATE
            // below nulls Campaign_Id and Agent_Name. The UpdateCRMState call after it still needs
            // the values as they were while logged in.
            FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + SqlEscape(Extension_No) + "'");
            // The row is cleared by agent name, not by extension, so every row carrying this name
            // is released. pid is not in the SET list and keeps its value.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET crm_unique_id_ext=NULL,Agent_Name = NULL,Campaign_Id = NULL,Caller_Id = NULL,Called_No = NULL,Log_In_Time = NULL,Break_Name = NULL,Manual_On=null WHERE Agent_Name = '" + Agents.Replace("'", "''") + "'");
            // Records the Logout state with the captured extension, process and first campaign.
            // This runs after the row has been cleared and its ACD rows deleted.
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Logout','" + SqlEscape(Extension_No) + "','','','" + Agents.Replace("'", "''") + "','" + SqlEscape(pid) + "','" + SqlEscape(campid[0]) + "','',0,''");
            SetResponse<string>("User Successfully Loggedout", "LO000", Values_Inputparam.refno);
        }
    }
}
