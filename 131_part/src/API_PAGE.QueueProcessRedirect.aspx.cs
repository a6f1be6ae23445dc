/*
 * Four JSON API handlers on a partial page class. Each reads the request body from the inherited
 * content field, checks it step by step, looks values up through FunctionClassObj, and ends at the
 * first SetResponse call, which carries a message, a status code and the caller's refno.
 * GETLISTQUEUENAMES and GETLISTPROCESS return comma-joined lists of the queues or processes open
 * to an agent. REDIRECT_Queue and REDIRECT_Process write a REDIRECT command onto the agent's
 * extension row, record the disposition through DisposeCall, then set the extension's CRM state
 * back to Idle. When content is empty, none of the handlers sends any response.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Mail;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class API_PAGE1 : API_PAGE, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, for
    /// example O'Neil becomes O''Neil; null stays null.
    /// </summary>
    private static string EscapeSqlValue(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Lists the queues, as campaign name plus ACD code, that the agent identified by user_agent
    /// has within the process named by process_agent.
    /// </summary>
    public void GETLISTQUEUENAMES()
    {
        ResponseMessage ResponMsg = new ResponseMessage();

        CLS_get_GETLISTQUEUENAMES data;
        // Nothing happens when the body is empty: no response is set and the method simply ends.
        if (content != "")
        {
            data = JsonConvert.DeserializeObject<CLS_get_GETLISTQUEUENAMES>(content);
            string process_id = string.Empty;
            if (string.IsNullOrEmpty(data.process_agent.ToString()))
            {
                SetResponse("Process Name Required", "1001", data.refno);
                return;
            }
            else
            {
                // A name made only of spaces passes the check above but skips this lookup, so
                // process_id stays empty and the queue query below then filters on an empty
                // Process_Id.
                if (!string.IsNullOrEmpty(data.process_agent.Trim()))
                {
                    // The process name must match a Process row exactly after trimming; its pid is
                    // what restricts the queue query below.
                    process_id = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + EscapeSqlValue(data.process_agent.Trim()) + "'");
                    if (string.IsNullOrEmpty(process_id))
                    {
                        SetResponse("Process not exist!!", "2001", data.refno);
                        return;
                    }
                }
            }
            // user_agent is an employee code, not a name; it is mapped to Agent_Name next, and an
            // unknown code yields an empty name, so the query then finds no rows.
            if (string.IsNullOrEmpty(data.user_agent.Trim()))
            {
                SetResponse("AgentName Required !!", "1006", data.refno);
                return;
            }
            string agentname = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where Emp_Code='" + EscapeSqlValue(data.user_agent.Trim()) + "'");
            // Only active campaigns (Status = 1) with a non-empty ACD_Code that are assigned to
            // this agent through Admin_Agent_Campaign are listed, with each row formatted as
            // "Name( code )".
            string Query = " Select pm.process_name, Campaign_Name+'( '+Convert(varchar,ACD_Code)+' )' CampACD from  Campaign_Master join Admin_Agent_Campaign am on Campaign_Master.Campaign_Id = am.Campaign_Id\r\n                            join Process pm on pm.pid = Campaign_Master.Process_Id where Status = 1 and ACD_Code is not null and ACD_Code != '' and Agent_Name = '" + EscapeSqlValue(agentname) + "' and Campaign_Master.Process_Id = '" + EscapeSqlValue(process_id) + "' order by pm.pid";
            var dt = FunctionClassObj.GetData(Query);

            List<string> lst = new List<string>();
            string acd_codes = string.Empty;
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    acd_codes += (dt.Rows[i]["CampACD"]).ToString() + ",";
                }
                // Drops the trailing comma, for example "Sales( 101 ),Support( 102 )," becomes
                // "Sales( 101 ),Support( 102 )". This runs only when at least one row was added,
                // so the string is never empty here.
                acd_codes = acd_codes.Substring(0, acd_codes.Length - 1);
                SetResponse(acd_codes, "GLQ000", data.refno);
                return;
            }
            else
            {
                // An empty result is reported as a status, not as an error.
                SetResponse("No Other Queues Available for this Process", "GL003", data.refno);
                return;
            }
        }


    }

    /// <summary>
    /// Moves the agent's current call to another queue (campaign) inside the call's own process,
    /// after checking the agent, the extension, the process, the disposition and the target queue
    /// in that order.
    /// </summary>
    public void REDIRECT_Queue()
    {
        ResponseMessage ResponMsg = new ResponseMessage();
        CLS_get_REDIRECT_Queue data;
        if (content != "")
        {
            data = JsonConvert.DeserializeObject<CLS_get_REDIRECT_Queue>(content);
            string convoxid_process = string.Empty;
            string stationno = string.Empty;
            string agentname = string.Empty;
            string campaign_id = string.Empty;
            if (string.IsNullOrEmpty(data.agent_id))
            {
                SetResponse("Agent Name Required", "1012", data.refno);
                return;
            }
            // The employee code is mapped to Agent_Name, and the agent's extension row is found by
            // that name; only the first matching extension row is used.
            string agent_id = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where emp_code ='" + EscapeSqlValue(data.agent_id) + "'");
            DataTable datatab_Emp = FunctionClassObj.GetData("select Extention_No,Agent_Name,pid,campaign_id from Admin_Extention_Master where Agent_Name='" + EscapeSqlValue(agent_id) + "'");
            if (datatab_Emp.Rows.Count > 0)
            {
                stationno = datatab_Emp.Rows[0]["Extention_No"].ToString();
                agentname = datatab_Emp.Rows[0]["Agent_Name"].ToString();
                // The query selects campaign_id in lower case, and DataRow lookup falls back to a
                // case-insensitive match, so "Campaign_Id" still finds it.
                campaign_id = datatab_Emp.Rows[0]["Campaign_Id"].ToString();

            }
            else
            {
                SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given or agent is not logged in.", "1004", data.refno);
                return;
            }
            // GetExtNo must confirm the station and agent pair before any further work; otherwise
            // the request stops with code 1014.
            if (!GetExtNo(stationno, agentname))
            {
                SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", data.refno);
                return;
            }
            if (string.IsNullOrEmpty(data.transfer_to_queue))
            {
                SetResponse("Queue required.", "1054", data.refno);
                return;
            }
            // The process is found by name, and its Primary_Key_Field decides which request field
            // identifies the customer record passed to DisposeCall.
            DataTable dtprocess = FunctionClassObj.GetData("select Primary_Key_Field,pid from process WHERE process_name='" + EscapeSqlValue(Convert.ToString(data.process)) + "'");
            if (dtprocess.Rows.Count == 0)
            {
                SetResponse("Process not exist!!", "2001", data.refno);
                return;
            }
            string key = dtprocess.Rows[0]["Primary_Key_Field"].ToString();
            convoxid_process = dtprocess.Rows[0]["pid"].ToString();
            string phoneno = string.Empty;
            if (key != "")
            {
                // Reads the request property whose name equals Primary_Key_Field; if the property
                // is absent, Convert.ToString turns the null token into an empty string.
                phoneno = Convert.ToString(JObject.Parse(content)[key]);
            }
            else
            {
                // Without a primary key field, the mobile number is required, must pass IsPhoneNo,
                // and the key name becomes Phone_No.
                if (string.IsNullOrEmpty(data.mobile_number.Trim()))
                {
                    SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025", data.refno);
                    return;
                }
                if (!IsPhoneNo(Convert.ToString(data.mobile_number)))
                {
                    SetResponse("Invalid Phone No.", "1022", data.refno);
                    return;
                }
                // Called with start Length - 10 and length 10, so for 919876543210 (12 digits) the
                // start is 2 and the last ten digits are wanted.
                phoneno = FunctionClassObj.SubString(data.mobile_number.ToString(), data.mobile_number.ToString().Length - 10, 10);
                key = "Phone_No";
            }

            // The disposition must be an existing Call_Status of this process; an empty result
            // rejects it.
            string callstatus = FunctionClassObj.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + EscapeSqlValue(convoxid_process) + "'" +
                " AND Call_Status='" + EscapeSqlValue(Convert.ToString(data.disposition)) + "'");
            if (callstatus == "")
            {
                SetResponse(" Invalid Disposition Name", "1047", data.refno);
                return;
            }
            // The target queue is matched by campaign name within the same process and must be
            // active with an ACD code.
            string acdcode = FunctionClassObj.ExecuteScalarString("select ACD_Code from Campaign_Master where Status=1 and ACD_Code is not null and ACD_Code!='' and Campaign_Name='" + EscapeSqlValue(data.transfer_to_queue) + "' and Process_id = '" + EscapeSqlValue(convoxid_process) + "'");
            if (string.IsNullOrEmpty(acdcode))
            {
                SetResponse("Queue Not Found.", "1055", data.refno);
                return;
            }
            // The transfer goes ahead only while the agent's extension is in INCOMING, MANUAL or
            // OUTGOING state, meaning a call is live.
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + EscapeSqlValue(agentname) + "' and CRM_State in ('INCOMING','MANUAL','OUTGOING')") <= 0)
            {
                SetResponse("Requested Agent '" + data.agent_id + "' is not on call mode", "TR001", data.refno);
                return;
            }
            // The command text is REDIRECT followed directly by the ACD code, for example
            // REDIRECT101, and is stored on the extension row. It is written before the
            // disposition and the state reset.
            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='REDIRECT" + EscapeSqlValue(acdcode) + "' WHERE Extention_No='" + EscapeSqlValue(stationno) + "'");
            DisposeCall(convoxid_process, "", data.disposition, campaign_id, key, phoneno, data.type, stationno, data.mobile_number);
            // The stored procedure resets the extension to Idle for this agent, process and
            // campaign once the call has been handed off and disposed.
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + EscapeSqlValue(stationno) + "','','','" + EscapeSqlValue(agentname) + "'," + convoxid_process + "," + campaign_id + ",'',0,''");
            SetResponse("Call Transfered", "TR000", data.refno);
            return;
        }
    }
    /// <summary>
    /// Lists every process the agent is linked to through Admin_Agent_Process. process_agent is
    /// validated against Process but does not narrow the result.
    /// </summary>
    public void GETLISTPROCESS()
    {
        ResponseMessage ResponMsg = new ResponseMessage();

        CLS_get_GETLISTPROCESS data;
        if (content != "")
        {
            data = JsonConvert.DeserializeObject<CLS_get_GETLISTPROCESS>(content);
            string process_id = string.Empty;
            if (string.IsNullOrEmpty(data.process_agent.ToString()))
            {
                SetResponse("Process Name Required", "1001", data.refno);
                return;
            }
            else
            {
                if (!string.IsNullOrEmpty(data.process_agent.Trim()))
                {
                    process_id = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + EscapeSqlValue(data.process_agent.Trim()) + "'");
                    if (string.IsNullOrEmpty(process_id))
                    {
                        SetResponse("Process not exist!!", "2001", data.refno);
                        return;
                    }
                }
            }
            if (string.IsNullOrEmpty(data.user_agent.Trim()))
            {
                SetResponse("AgentName Required !!", "1006", data.refno);
                return;
            }
            string agentname = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where Emp_Code='" + EscapeSqlValue(data.user_agent.Trim()) + "'");
            // The filter is the agent only, so every linked process name is returned, including
            // the one given in process_agent.
            string Query = "select a.process_name,b.Agent_Name from Process a join Admin_Agent_Process b on a.pid=b.pid where b.Agent_Name = '" + EscapeSqlValue(agentname) + "' ";
            var dt = FunctionClassObj.GetData(Query);
            List<string> lst = new List<string>();
            string process_name = string.Empty;
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    process_name += (dt.Rows[i]["process_name"]).ToString() + ",";
                }
                // Same trailing-comma trim as in the queue list, for example "Inbound,Outbound,"
                // becomes "Inbound,Outbound".
                process_name = process_name.Substring(0, process_name.Length - 1);
                SetResponse(process_name, "GLP000", data.refno);
                return;
            }
            else
            {
                SetResponse("No Other Process available", "GLOO2", data.refno);
                return;
            }
        }


    }
    /// <summary>
    /// Moves the agent's current call to a queue of another process. It follows the same checks as
    /// REDIRECT_Queue, but the source process comes from convoxid as a pid and the target is found
    /// by process name.
    /// </summary>
    public void REDIRECT_Process()
    {
        ResponseMessage ResponMsg = new ResponseMessage();
        CLS_get_REDIRECT_Process data;
        if (content != "")
        {
            data = JsonConvert.DeserializeObject<CLS_get_REDIRECT_Process>(content);
            string campaign_id = string.Empty;
            string stationno = string.Empty;
            string agentname = string.Empty;
            if (string.IsNullOrEmpty(data.agent_id))
            {
                SetResponse("Agent Name Required", "1012", data.refno);
                return;
            }
            // Only agents with disable = 0 are resolved here; a disabled agent yields an empty
            // name, and the extension lookup then fails with 1004.
            string agent_id = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + EscapeSqlValue(data.agent_id.Trim()) + "' and disable =0");
            DataTable datatab_Emp = FunctionClassObj.GetData("select Agent_Name,pid,Campaign_Id,Extention_No from Admin_Extention_Master where Agent_Name='" + EscapeSqlValue(agent_id) + "'");
            if (datatab_Emp.Rows.Count > 0)
            {
                stationno = datatab_Emp.Rows[0]["Extention_No"].ToString();
                campaign_id = datatab_Emp.Rows[0]["Campaign_Id"].ToString();
                agentname = datatab_Emp.Rows[0]["Agent_Name"].ToString();
            }
            else
            {
                SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004", data.refno);
                return;
            }
            if (!GetExtNo(stationno, agentname))
            {
                SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", data.refno);
                return;
            }
            if (string.IsNullOrEmpty(data.transfer_to_process))
            {
                SetResponse("Transfer to Process required.", "1054", data.refno);
                return;
            }
            // convoxid is used directly as the pid of the call's current process, both for the
            // primary key field and for the disposition check below.
            string key = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid='" + EscapeSqlValue(Convert.ToString(data.convoxid)) + "'");
            string phoneno = string.Empty;
            if (key != "")
            {
                phoneno = Convert.ToString(JObject.Parse(content)[key]);
            }
            else
            {
                if (string.IsNullOrEmpty(data.mobile_number.Trim()))
                {
                    SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025", data.refno);
                    return;
                }
                if (!IsPhoneNo(Convert.ToString(data.mobile_number)))
                {
                    SetResponse("Invalid Phone No.", "1022", data.refno);
                    return;
                }
                phoneno = FunctionClassObj.SubString(data.mobile_number.ToString(), data.mobile_number.ToString().Length - 10, 10);
                key = "Phone_No";
            }

            // The disposition is checked against the source process (convoxid), not against the
            // target process.
            string callstatus = FunctionClassObj.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + EscapeSqlValue(Convert.ToString(data.convoxid)) + "'" +
                " AND Call_Status='" + EscapeSqlValue(Convert.ToString(data.disposition)) + "'");
            if (callstatus == "")
            {
                SetResponse(" Invalid Disposition Name", "1047", data.refno);
                return;
            }
            // Picks a single active ACD code from any campaign of the named target process; when
            // several campaigns qualify, top 1 takes whichever row the database returns first.
            string acdcode = FunctionClassObj.ExecuteScalarString("select top 1 ACD_Code from Campaign_Master  join process on Campaign_Master.Process_Id = process.pid where Campaign_Master.Status = 1 and Campaign_Master.ACD_Code is not null and Campaign_Master.ACD_Code != '' and process.process_name = '" + EscapeSqlValue(data.transfer_to_process) + "'");
            if (string.IsNullOrEmpty(acdcode))
            {
                SetResponse("Queue Not Found for this process.", "1055", data.refno);
                return;
            }
            // Same live-call check as the queue redirect; the agent must be in INCOMING, MANUAL or
            // OUTGOING state.
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + EscapeSqlValue(agentname) + "' and CRM_State in ('INCOMING','MANUAL','OUTGOING')") <= 0)
            {
                SetResponse("Requested Agent '" + data.agent_id + "' is not on call mode", "TR001", data.refno);
                return;
            }
            // Writes REDIRECT plus the target process's ACD code onto the extension row before the
            // disposition is recorded.
            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='REDIRECT" + EscapeSqlValue(acdcode) + "' WHERE Extention_No='" + EscapeSqlValue(stationno) + "'");
            DisposeCall(data.convoxid, "", data.disposition, campaign_id, key, phoneno, data.type, stationno, data.mobile_number);
            // Unlike the queue redirect, the process argument here is convoxid passed as a quoted
            // string; campaign_id is still the extension's current campaign.
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + EscapeSqlValue(stationno) + "','','','" + EscapeSqlValue(agentname) + "','" + EscapeSqlValue(Convert.ToString(data.convoxid)) + "'," + campaign_id + ",'',0,''");
            SetResponse("Call Transfered", "TR000", data.refno);
            return;
        }
    }

}
