/*
 * Serves three JSON API requests (remote agent login, lead counts per agent, and switching manual
 * mode) and writes rows to an API log table. Each request handler reads the body from the shared
 * content field, deserializes it into a request class and runs its checks in a fixed order through
 * FunctionClassObj. The first check that fails calls SetResponse with a message, a code and the
 * caller's refno, then returns. Login ends by claiming the station's extension row, rebuilding
 * that station's ACD rows and recording CRM states. Text values are placed into SQL strings with
 * their single quotes doubled.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Newtonsoft.Json;
using System.Data.SqlClient;

public partial class API_PAGE1 : API_PAGE
{
    /// <summary>
    /// Checks the request in a fixed order, and each failed check has its own code (LI002 to LI017,
    /// or 1005). When every check passes it writes the login and answers LI000. If content is an
    /// empty string, the method returns without setting any response.
    /// </summary>
    public void LOGIN_REMOTE_AGENT()
    {
        ResponseMessage Response = new ResponseMessage();
        if (content != "")
        {
            CLS_get_RemoteLogin LOGINObjList = JsonConvert.DeserializeObject<CLS_get_RemoteLogin>(content);
            string Pid = string.Empty;
            string campid = string.Empty;
            //Validation 
            if (LOGINObjList.username == null || LOGINObjList.username.ToString().Trim() == "")
            {
                SetResponse("Username/Password should not be empty !!", "LI002", LOGINObjList.refno);
                return;
            }
            if (LOGINObjList.password.Trim() == null || LOGINObjList.password.ToString().Trim() == "")
            {
                SetResponse("Username/Password should not be empty !!", "LI002", LOGINObjList.refno);
                return;
            }
            // The password is trimmed and passed through GetHash, and the result is compared with
            // the stored Agent_Pwd, so only the hash is matched. A count of zero gives LI003.
            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name='" + LOGINObjList.username.ToString().Trim().Replace("'", "''") + "' and Agent_Pwd = '" + FunctionClassObj.GetHash(LOGINObjList.password.ToString().Trim()) + "'") <= 0)
            {
                SetResponse("Invalid Username or Password", "LI003", LOGINObjList.refno);
                return;
            }
            // An agent counts as active only when a row with its name has Disable = 0. The scalar
            // comes back as a string, so it is compared with "0".
            if (FunctionClassObj.ExecuteScalarString("SELECT COUNT(*) FROM Admin_Agent_Master WHERE Agent_Name ='" + LOGINObjList.username.ToString().Trim().Replace("'", "''") + "' and Disable = 0") == "0")
            {
                SetResponse("Agent '" + LOGINObjList.username.ToString() + "' is not a Active User, Please Contact Administrator", "LI004", LOGINObjList.refno);
                return;
            }
            // Only a count of exactly "1" team-leader row in User_Master blocks the login as a
            // supervisor.
            if (FunctionClassObj.ExecuteScalarString("select count(*) from User_Master where User_Name = '" + LOGINObjList.username.ToString().Trim().Replace("'", "''") + "' and IsTeamLeader=1 ") == "1")
            {
                SetResponse("Not Logged In, Because '" + LOGINObjList.username.ToString() + "' is SUPERVISOR", "LI005", LOGINObjList.refno);
                return;
            }
            if (FunctionClassObj.ExecuteScalarString("select count(*) from admin_agent_master where Agent_name= '" + LOGINObjList.username.ToString().Trim().Replace("'", "''") + "'") == "0")
            {
                SetResponse("This User is not Related To This Server Please Login From Respected Web Server.", "LI006", LOGINObjList.refno);
                return;
            }
            if (LOGINObjList.station.Trim() == null || LOGINObjList.station.ToString().Trim() == "")
            {
                SetResponse("Station should not be empty", "LI007", LOGINObjList.refno);
                return;
            }
            if (String.IsNullOrEmpty(LOGINObjList.process.Trim()))
            {
                SetResponse("Process should not be empty", "LI020", LOGINObjList.refno);
                return;
            }
            // Looks up the process id by process name. The result is checked for empty only after
            // the agent's campaign lookup below, so a missing agent row answers 1005 before a
            // missing process answers LI020.
            Pid = FunctionClassObj.ExecuteScalarString("select pid from process where process_name = '" + LOGINObjList.process.Replace("'", "''") + "' ");
            // Only the first row's Campaign_Id is kept. It can hold a comma-separated list, which
            // is split before the login is written.
            DataTable dt = FunctionClassObj.GetData("select pid,Campaign_Id from Admin_Agent_Master where Agent_Name='" + LOGINObjList.username.Trim().Replace("'", "''") + "'");
            if(dt.Rows.Count>0)
            {
                campid = dt.Rows[0]["Campaign_Id"].ToString();
            }
            else
            {
                SetResponse("Process Id or Campaign Id is not assigned this agent ", "1005", LOGINObjList.refno);
                return;
            }
            if (String.IsNullOrEmpty(Pid))
            {
                SetResponse("Process not found", "LI020", LOGINObjList.refno);
                return;
            }

            // Counts join paths from the agent, through its assigned processes and the campaigns
            // under those processes, to an Admin_Agent_Campaign row whose Campaign_ID equals the
            // whole campid string. No such path gives LI008.
            if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Campaign_Master on Admin_Agent_Process.Pid = Campaign_Master.Process_Id
                                                        join Admin_Agent_Campaign on Admin_Agent_Campaign.Campaign_Id = Campaign_Master.Campaign_Id
                                                        where Admin_Agent_Master.Agent_Name = '" + LOGINObjList.username.Trim().Replace("'", "''") + "' and Admin_Agent_Campaign.Campaign_ID = '"+ campid.Replace("'", "''") + "'") <= 0)
            {
                SetResponse("Queues Not Assigned to this Agent, Please Contact Administrator.", "LI008", LOGINObjList.refno);
                return;
            }
            // Requires an Admin_Agent_Process row for this agent with the requested Pid. The
            // agent's own pid in Admin_Agent_Master must also exist in Process.
            if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + LOGINObjList.username.Trim().Replace("'", "''") + "'  and Admin_Agent_Process.Pid = '" + Pid + "'") <= 0)
            {
                SetResponse("Process Not Assigned to this Agent, Please Contact Administrator.", "LI009", LOGINObjList.refno);
                return;
            }
            if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + LOGINObjList.username.Trim().Replace("'", "''") + "'  and Admin_Agent_Process.Pid = '" + Pid + "'") <= 0)
            {
                SetResponse("Invalid Process Assigned to this Agent, Please Contact Administrator.", "LI010", LOGINObjList.refno);
                return;
            }
            if (FunctionClassObj.ExecuteScalar(@"select count(*) from Admin_Agent_Master join Admin_Agent_Process on Admin_Agent_Master.Agent_Name=Admin_Agent_Process.Agent_Name
                                                        join Process on Process.pid=Admin_Agent_Master.pid where Admin_Agent_Master.Agent_Name = '" + LOGINObjList.username.Trim().Replace("'", "''") + "'  and Admin_Agent_Process.Pid = '" + Pid + "'") <= 0)
            {
                SetResponse("Inactive Process Assigned to this Agent, Please Contact Administrator.", "LI011", LOGINObjList.refno);
                return;
            }
            // The station must already exist as an Extention_No in Admin_Extention_Master. Login
            // only updates an existing row and never inserts one.
            if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No = '" + LOGINObjList.station.Trim().Replace("'", "''") + "'") <= 0)
            {
                SetResponse("Station is not available.", "LI013", LOGINObjList.refno);
                return;
            }

            // Any extension row that already carries this agent's name blocks a second login,
            // whichever station it is.
            if (FunctionClassObj.ExecuteScalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Agent_Name='" + LOGINObjList.username.ToString().Trim().Replace("'", "''") + "'") > 0)
            {
                SetResponse("Agent '" + LOGINObjList.username.ToString() + "' already loggedin with station", "LI014", LOGINObjList.refno);
                return;
            }
            if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + LOGINObjList.username.Replace("'", "''") + "' and Agent_name='" + LOGINObjList.username.Replace("'", "''") + "'") > 0)
            {
                SetResponse("Agent '" + LOGINObjList.username + "' already loggedin with station '" + LOGINObjList.station + "'.", "LI015", LOGINObjList.refno);
                return;
            }

            if (FunctionClassObj.ExecuteScalar("select count(*) from Admin_Extention_Master where Extention_No='" + LOGINObjList.username.Replace("'", "''") + "'") > 0)
            {
                SetResponse("Station (X-Lite / Softphone / IP-Phone) is not registered in Asterisk Server", "LI017", LOGINObjList.refno);
                return;
            }
            // Quotes in the station are doubled once here, and the result is used unchanged in
            // every statement below.
            String Station = LOGINObjList.station.ToString().Replace("'", "''");
            String AgentName = LOGINObjList.username.ToString();
            // Only the first campaign is used. For example, campid "C1,C2" gives QueueName[0] =
            // "C1". An empty campid splits to one empty element, so QueueName[0] is "".
            string[] QueueName = campid.Split(',');
            // Claims the station for the agent. It sets the agent name and campaign, clears the
            // caller, called number and san_master_id, stamps login, last and state times with
            // GETDATE(), marks PBX_Login = 1 and resets Manual_On and Take_Next_Call to 0.
            FunctionClassObj.ExecuteCommand("UPDATE Admin_Extention_Master SET Agent_Name='" + AgentName.Replace("'", "''") + "',Campaign_Id='" + QueueName[0].ToString().Replace("'", "''") + "',Caller_Id=NULL,Called_No = NULL,Log_In_Time=GETDATE(),Last_Time=GETDATE(),State_Time=GETDATE(),PBX_Login=1,SrNo=0,san_master_id=Null,Manual_On=0,Take_Next_Call=0 WHERE Extention_No = '" + Station + "'");
            // Deleting first means the station keeps only the ACD rows copied in the next
            // statement, with none left from an earlier login.
            FunctionClassObj.ExecuteCommand("DELETE Extention_ACD WHERE Extention_No = '" + Station + "'");
            // Copies ACD codes from Campaign_Master for the first campaign under this process,
            // skipping codes that are NULL or '0'.
            FunctionClassObj.ExecuteCommand("INSERT INTO Extention_ACD(Extention_No,Campaign_Id,ACD_Code)(SELECT '" + Station.ToString() + "',Campaign_Id,ACD_Code FROM Campaign_Master WHERE ACD_Code IS NOT NULL AND ACD_Code != '0' AND Campaign_Id IN ('" + QueueName[0].ToString().Replace("'", "''") + "') AND process_id=" + Pid + ") ");

            // UpdateCRMState is run twice with the same station, agent, process and first
            // campaign: first with 'Login' and then with 'Idle'.
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Login','" + Station + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + ",'" + QueueName[0].ToString().Replace("'", "''") + "','',0,''");
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + Station + "','','','" + AgentName.Replace("'", "''") + "'," + Pid + ",'" + QueueName[0].ToString().Replace("'", "''") + "','',0,''");

            SetResponse("Congarats Success Fully Logged In", "LI000", LOGINObjList.refno);
        }
    }
    /// <summary>
    /// Turns a comma-separated list of employee codes into agent names and returns the table from
    /// AgentWiseBatchCount with code AWLS000. Codes that match no Emp_Code are dropped without an
    /// error.
    /// </summary>
    public void AgentWiseLeadStatus()
    {
        ResponseMessage Response = new ResponseMessage();
        if (content != "")
        {
            CLS_get__Agentleadstatus LeadStatusObjList = JsonConvert.DeserializeObject<CLS_get__Agentleadstatus>(content);
            string Agentid = string.Empty;
            string Agentname = string.Empty;
            string team = string.Empty;
            if (String.IsNullOrEmpty(LeadStatusObjList.agent_id))
            {
                SetResponse("Agent id should not be empty", "AWLS001", LeadStatusObjList.refno);
                return;
            }
            string[] agent = LeadStatusObjList.agent_id.Split(',');
            string agentname = string.Empty;
            System.Collections.Generic.List<string> agentNames = new System.Collections.Generic.List<string>();
            for (int i = 0; agent.Length > i; i++)
            {
                Agentid = agent[i];
                Agentname = FunctionClassObj.ExecuteScalarString("Select Agent_name from Admin_Agent_Master where Emp_Code='" + Agentid.Replace("'", "''") + "'");
                if (!string.IsNullOrEmpty(Agentname))
                {
                    // Quotes are doubled here for each name, and doubled again on the joined
                    // string below.
                    agentNames.Add(Agentname.Replace("'", "''"));
                }
            }
            if (agentNames.Count > 0)
            {
                // Traced for names A and B: the join gives A','B, the Replace makes it A'',''B,
                // and the outer quotes give 'A'',''B'. The procedure therefore gets one string
                // argument whose value is A','B. If no code matched, agentname stays empty.
                agentname = "'" + string.Join("','", agentNames).Replace("'", "''") + "'";
            }
            DataTable dt;
            // With agentname empty, the statement is Exec [AgentWiseBatchCount] with no argument.
            dt = FunctionClassObj.GetData("Exec [AgentWiseBatchCount] " + agentname + "");
            SetResponse(dt, "AWLS000", LeadStatusObjList.refno);
        }
    }
    /// <summary>
    /// Finds the active agent for Empcode, finds the extension row that agent is logged in on, and
    /// sets that row's Manual_On flag from Mode.
    /// </summary>
    public void ManualMode()
    {
        ResponseMessage Response = new ResponseMessage();
        string Stationname = "";
        string agentname = "";
        string M_OnOff = string.Empty;
        
        if (content != "")
        {
            CLS_get_ManualModeonOff ManualModeOj = JsonConvert.DeserializeObject<CLS_get_ManualModeonOff>(content);
            if (string.IsNullOrEmpty(ManualModeOj.Empcode))
            {
                SetResponse("Station or Agent Name Required", "1012", ManualModeOj.refno);
                return;
            }
            if (string.IsNullOrEmpty(ManualModeOj.Mode))
            {
                SetResponse("Mode can not be blank!!", "1016", ManualModeOj.refno);
                return;
            }
            // Only agents with disable = 0 are matched, so a disabled agent's code finds no
            // extension below.
            string emp_name = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + ManualModeOj.Empcode.Trim().Replace("'", "''") + "' and disable =0");
            // Only the first extension row is used. If none exists, Stationname and agentname stay
            // empty.
            DataTable dt = FunctionClassObj.GetData("select Agent_name,Extention_No from Admin_Extention_Master where Agent_Name='" + emp_name.Replace("'", "''") + "'");
            if (dt.Rows.Count > 0)
            {
                Stationname = dt.Rows[0]["Extention_No"].ToString();
                agentname = dt.Rows[0]["Agent_name"].ToString();
            }
            // This check rejects agents with no extension row. Both values are then empty, so no
            // row matches unless one has an empty agent name and an empty extension.
            if (FunctionClassObj.ExecuteScalar("select count(1) from admin_extention_Master where Agent_Name='" + agentname.Replace("'", "''") + "' and Extention_No='" + Stationname.Replace("'", "''") + "'") <= 0)
            {
                SetResponse("ExtNo or Agent Name combination not match", "1013", ManualModeOj.refno);
                return;
            }
            if (!string.IsNullOrEmpty(ManualModeOj.Mode))
            {
                // Mode is compared after ToUpper, so "activate" and "Activate" both give "1".
                // Every other non-empty value, such as "deactivate" or "off", gives "0".
                if (ManualModeOj.Mode.ToUpper() == "ACTIVATE")
                {
                    M_OnOff = "1";
                }
                else
                {
                    M_OnOff = "0";
                }
            }
            // Manual_On is written as the quoted text '1' or '0', limited to the agent and station
            // pair found above.
            FunctionClassObj.ExecuteCommand("update admin_extention_Master set Manual_On='" + M_OnOff + "' where Agent_Name='" + agentname.Replace("'", "''") + "' and Extention_No='" + Stationname.Replace("'", "''") + "'");
            // The reply echoes Mode as it was sent, not the stored 0 or 1, with code RA000.
            SetResponse(ManualModeOj.Empcode + " manual Mode is " + ManualModeOj.Mode, "RA000", ManualModeOj.refno);

        }
    }
    /// <summary>
    /// Inserts one API_LOG row only when URL is neither null nor empty. The values are listed
    /// without column names, so they must match the table's column order: URL, request, current
    /// time, response, IP address, source.
    /// </summary>
    public void API_LOG(string URL, string Request, string Response,string IPaddress,string HitFrom)
    {        
        if (URL != "" && URL != null)
        {
            // Single quotes are removed here rather than doubled, so apostrophes in the logged
            // URL, request, response, IP or source are not stored.
            string query = "Insert into API_LOG values ('" + URL.Replace("'", "") + "','" + Request.Replace("'", "") + "',Getdate(),'" + Response.Replace("'", "") + "','" + IPaddress.Replace("'", "") + "','" + HitFrom.Replace("'", "") + "')";
            string au = FunctionClassObj.ExecuteScalarString(query);
        }
    }
}
