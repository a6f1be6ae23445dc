/*
 * Adds agent-state endpoints to the API page: putting an agent into Idle, listing the Idle agents
 * of a process, and redirecting an agent's call to another Idle agent, plus a helper that sends
 * call-close details as JSON to a configured CRM URL. Each public endpoint reads the request body
 * from the shared content field and deserializes it into its own request type. It then validates
 * step by step, and at the first failed check it calls SetResponse with a message, a code and the
 * request's refno, then returns. Agents are resolved from an employee code through
 * admin_agent_master, then to their row in admin_extention_master. State changes go through the
 * UpdateCRMState command, and text values are put into SQL with single quotes doubled.
 */
using System;
using System.Configuration;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using System.Net;
using Newtonsoft.Json;

public partial class API_PAGE1 : API_PAGE
{
    /// <summary>
    /// Builds its payload from the first row of the Query result and the first row of
    /// dt_RecordingFile, so both need at least one row; if either is empty, Rows[0] throws and the
    /// catch returns the exception message. The method sends one payload, returns the access_token
    /// field of the JSON response, and writes a row to Log_IxneBexCloseCall whether the call
    /// succeeds or fails.
    /// </summary>
    private string CALL_CLOSE_DETAILS(string paramCRMField, string paramAccessToken, string Query, DataTable dt_RecordingFile, string P_Module)
    {

        // Declared outside the try so that the catch can log whatever request body was set; it
        // stays empty if the failure happens before the body is written.
        string WriteData = string.Empty;
        try
        {
            string recpath = System.Configuration.ConfigurationManager.AppSettings["SanRecFilePath"].ToString();
            DataTable dt = FunctionClassObj.GetData(Query);
            string What_Id = null;
            string who_Id = null;

            // The module decides which link field gets Lead_id. "LEADS" in any case goes to
            // What_Id, and exactly lower-case "contacts" goes to who_Id. Any other value, or an
            // empty one, leaves both null.
            if (!string.IsNullOrEmpty(P_Module))
            {
                     
                if (P_Module.ToUpper() == "LEADS")
                {
                    What_Id = dt.Rows[0]["Lead_id"].ToString();                    
                    who_Id = null;
                }
                else if (P_Module.ToLower() == "contacts")
                {
                    What_Id = null;
                    who_Id = dt.Rows[0]["Lead_id"].ToString();
                }
            }

            // This is the payload for updating an existing record. Its callStatus comes from the
            // recording table's OUT_In column, while the create payload below takes callstatus
            // from the query result.
            CLS_CRMFIELD_11 myobj = new CLS_CRMFIELD_11()
            {
                tsoCode = dt.Rows[0]["agent_name"].ToString(),
                callMode = dt.Rows[0]["Call Mode"].ToString(),
                callStatus = dt_RecordingFile.Rows[0]["OUT_In"].ToString(),
                recdFileName = recpath + dt_RecordingFile.Rows[0]["rec_file_name"].ToString(),
                Call_Duration = dt.Rows[0]["Call_duration_sec"].ToString(),
                Call_Duration_in_seconds = dt.Rows[0]["Call_duration_sec"].ToString(),
                Dialled_Number = dt.Rows[0]["callerid"].ToString(),
                Call_Hours = dt.Rows[0]["Call_duration_HRS"].ToString(),
                Call_Minutes = dt.Rows[0]["Call_duration_min"].ToString(),
                Call_Start_Time = dt.Rows[0]["converted"].ToString(),
            };

            // This is the payload for creating a record. Subject and Call_Type are fixed values,
            // and it carries the module and the two link ids chosen above.
            CLS_CRMFILED_11_Blank myobj_Blank = new CLS_CRMFILED_11_Blank()
            {
                Call_Duration = dt.Rows[0]["Duration"].ToString(),
                Call_Connected_Reason = null,
                Description = null,
                Caller_ID = dt.Rows[0]["callerid"].ToString(),
                RRS_Customer_Feedback = null,
                tsoCode = dt.Rows[0]["agent_name"].ToString(),
                review = null,
                callMode = dt.Rows[0]["Call mode"].ToString(),
                process_flow = false,
                Calls_Status = null,
                callStatus = dt.Rows[0]["callstatus"].ToString(),
                Call_Purpose = null,
                Call_Status = null,
                Who_Id = who_Id, //lead_id
                Reminder = null,
                recdFileName = recpath + dt_RecordingFile.Rows[0]["rec_file_name"].ToString(),
                Call_Start_Time = dt.Rows[0]["converted"].ToString(),
                editable = true,
                Subject = "Outgoing-Outbound",
                se_module = P_Module,
                Call_Type = "Outbound",
                Call_Result = null,
                Call_Diagnosition = dt_RecordingFile.Rows[0]["Out_in"].ToString(),
                queueName = dt.Rows[0]["Campaign_Name"].ToString(),
                What_Id = What_Id,
                Call_Duration_in_seconds = dt.Rows[0]["Call_duration_sec"].ToString(),
                Dialled_Number = dt.Rows[0]["callerid"].ToString(),
                Call_Hours = dt.Rows[0]["Call_duration_HRS"].ToString(),
                Call_Minutes = dt.Rows[0]["Call_duration_min"].ToString(),
                Dialer_Call_Id = null
            };
            List<CLS_CRMFIELD_11> jsonData = new List<CLS_CRMFIELD_11>();
            List<CLS_CRMFILED_11_Blank> jsonData_Balnk = new List<CLS_CRMFILED_11_Blank>();

            jsonData.Add(myobj);
            jsonData_Balnk.Add(myobj_Blank);

            // Wraps the one-element list, so each body is an object with a single "data" array
            // that holds one record.
            string js = "{\"data\":"; js += JsonConvert.SerializeObject(jsonData); js += "}";
            string js_blank = "{\"data\":"; js_blank += JsonConvert.SerializeObject(jsonData_Balnk); js_blank += "}";


            // An empty id leaves the configured base URL as it is. An id such as "123" becomes
            // "/123" and is appended, so the request targets that record.
            paramCRMField = (paramCRMField != "") ? "/" + paramCRMField : "";

            var url = ConfigurationManager.AppSettings["ZohoUrl_ENDCALL"] + paramCRMField;

            // This sets the protocols on ServicePointManager for the whole process, so it also
            // affects later outgoing requests made elsewhere in the app domain.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "application/json";

            // The same empty-id test picks both the verb and the body. No id means POST with the
            // create payload, and an id means PATCH with the update payload.
            if (paramCRMField == "")
            {
                request.Method = "POST";
            }
            else
            {
                request.Method = "PATCH";
            }
            request.Headers.Add("Authorization", "Bearer " + paramAccessToken);
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                string json = string.Empty;
                if (paramCRMField == "")
                {
                    json = js_blank;
                }
                else
                {
                    json = js;
                }

                WriteData = json;
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }
            // GetResponse throws WebException for error status codes, so a rejected request ends
            // in the catch block and is logged there.
            var httpResponse = (HttpWebResponse)request.GetResponse();
            string GETTOKEN = string.Empty;
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();

                // Every forward slash is stripped from the whole response before parsing, which
                // also changes any string values that contain slashes. If access_token is absent,
                // GETTOKEN is null: the log stores an empty string, but the method returns null.
                dynamic stuff = JsonConvert.DeserializeObject(result.Replace("/", ""));

                GETTOKEN = (string)(stuff.access_token);
            }
            // On success the sent JSON goes into Request, the token goes into Status, and
            // ResponseData is left empty.
            FunctionClassObj.ExecuteCommand("INSERT INTO Log_IxneBexCloseCall (Request,Status, ResponseData, CreatedDate) VALUES ('" + WriteData.Replace("'", "''") + "','" + (GETTOKEN ?? "").Replace("'", "''") + "', '', GETDATE());");

            return GETTOKEN;
        }
        catch (Exception ex)
        {
            // On failure the exception message is stored in both Status and ResponseData, and the
            // same message is returned to the caller.
            FunctionClassObj.ExecuteCommand("INSERT INTO Log_IxneBexCloseCall (Request,Status, ResponseData, CreatedDate) VALUES ('" + WriteData.Replace("'", "''") + "','" + ex.Message.ToString().Replace("'", "''") + "', '" + ex.Message.ToString().Replace("'", "''") + "', GETDATE());");
            return ex.Message.ToString();
        }
    }

    /// <summary>
    /// Puts an agent into Idle. The path is employee code, then enabled agent name, then extension
    /// row, then the GetExtNo check, then a refusal if the agent is busy, and finally
    /// UpdateCRMState 'Idle'. An empty body produces no response at all.
    /// </summary>
    public void IDLE()
    {
        ResponseMessage res_Status = new ResponseMessage();

        if (content != "")
        {
            CLS_get_IDLE mystuff = JsonConvert.DeserializeObject<CLS_get_IDLE>(this.content);

           
            string pid = string.Empty;
            string agent = string.Empty;
            string campaign = string.Empty;
            string Extention_No = string.Empty;
            
            // Only null is rejected here. An empty user skips the lookup block, so GetExtNo is
            // then called with an empty extension and agent name.
            if (mystuff.user == null)
            {
                SetResponse<string>("Station or Agent Name Required", "1012", mystuff.refno);
                return;
            }
            if (!string.IsNullOrEmpty(mystuff.user))
            {
                // disable = 0 limits the lookup to enabled agents. A null result becomes '', which
                // matches no extension row and leads to code 1004.
                var agent_idle = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + mystuff.user.Trim().Replace("'", "''") + "' and disable =0");

                DataTable dt1 = FunctionClassObj.GetData("select pid,campaign_id,Agent_name,Extention_No from admin_extention_master where Agent_Name='" + (agent_idle ?? "").Replace("'", "''") + "'");
                // If the agent has several extension rows, only the first one is used.
                if (dt1.Rows.Count > 0)
                {
                    Extention_No = dt1.Rows[0]["Extention_No"].ToString();
                    agent = dt1.Rows[0]["Agent_name"].ToString();
                    pid = dt1.Rows[0]["pid"].ToString();
                    campaign = dt1.Rows[0]["campaign_id"].ToString();
                }
                else
                {
                    SetResponse<string>("Process Id/Campaign Id/Extention is not assigned to this agent or EMP Code is not given", "1004", mystuff.refno);
                    return;
                }
            }

            if (GetExtNo(Extention_No, agent) == false)
            {
                SetResponse<string>("Either Agent Not Login OR Not Exists or extention no not exists", "1014", mystuff.refno);
                return;
            }

            // The agent is refused while CRM_State is exactly 'wrapup' or contains "incoming" or
            // "ringing".
            if (FunctionClassObj.ExecuteScalar("select count(1) from Admin_Extention_Master where Agent_Name='" + agent.Replace("'", "''") + "' and (CRM_State='wrapup' or CRM_State like '%incoming%' or CRM_State like '%ringing%')") > 0)
            {
                SetResponse<string>("You can not idle since This user is wrapup/Ringing/Oncall/Dialing", "RA002", mystuff.refno);
                return;
            }

            // The reason name is the submitted employee code itself. The reason code and login key
            // are fixed at "0", so Split(',') yields ["0"] and splitted[0] is "0".
            var idleReasonName = mystuff.user == null ? "" : mystuff.user;
            var idleReasonCode = "0";
            var Login_key = "0";

            var splitted = idleReasonCode.Split(',');
            // Arguments are positional: state, extension, two empty strings, reason name, login
            // key, reason code, then '', 0, ''. REDIRECT_Agent fills the same slots with different
            // values.
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + Extention_No + "','','','" + idleReasonName.Replace("'", "''") + "'," + Login_key + "," + splitted[0].ToString() + ",'',0,''");

            SetResponse<string>("Agent is in idle state.", "RA000", mystuff.refno);

        }

    }

    /// <summary>
    /// Returns a comma-separated list of the Idle agents in a named process. The requester must
    /// currently be in a state other than idle, Break or wrapup. The checks run in order: process
    /// name, process exists, user_agent given, requester state.
    /// </summary>
    public void GETIDLEAGENTLIST()
    {
        ResponseMessage res_Status = new ResponseMessage();

        if (content != "")
        {
            CLS_get_GETIDLEAGENTLIST mystuff = JsonConvert.DeserializeObject<CLS_get_GETIDLEAGENTLIST>(this.content);

            string pid = string.Empty; ;
            string campaign = string.Empty;
            string agent = string.Empty;

            if (string.IsNullOrEmpty(mystuff.process_agent.Trim()))
            {
                SetResponse<string>("Process Name Required", "1001", mystuff.refno);
                return;
            }

            if (!string.IsNullOrEmpty(mystuff.process_agent.Trim()))
            {
                pid = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + (mystuff.process_agent.Trim().Replace("'", "''")) + "'");
                if (string.IsNullOrEmpty(pid))
                {
                    SetResponse<string>("Process not exist!!", "2001", mystuff.refno);
                    return;
                }
            }

            if (string.IsNullOrEmpty(mystuff.user_agent.Trim()))
            {
                SetResponse<string>("AgentName Required !!", "1006", mystuff.refno);
                return;
            }

            if (!string.IsNullOrEmpty(mystuff.user_agent.Trim()))
            {
                agent = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + mystuff.user_agent.Trim().Replace("'", "''") + "' and disable =0");
            }


            // An unknown or disabled employee code gives a null agent, which becomes ''. The count
            // is then 0, so the request gets code 1048.
            if (FunctionClassObj.ExecuteScalar("select count(Agent_Name) from Admin_Extention_Master where Agent_Name='" + (agent ?? "").Replace("'", "''") + "' and CRM_State not in ('idle','Break','wrapup')") <= 0)
            {
                SetResponse<string>("You are not on call mode !!", "1048", mystuff.refno);
                return;
            }

            // The list is limited to the process's pid, and rows with a null Agent_Name are left
            // out.
            string x1 = "SELECT Agent_Name FROM Admin_Extention_Master WHERE CRM_State='Idle' and Agent_Name is not null and pid='" + pid.Trim().Replace("'", "''") + "'";
            DataTable dt = FunctionClassObj.GetData(x1);

            string s1 = string.Empty;
            if (dt.Rows.Count > 0)
            {

                // Each name is followed by a comma; for rows "A" and "B", s1 becomes "A,B," and
                // the Substring below trims it to "A,B". The loop runs at least once here, so s1
                // is never empty when it is trimmed.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    s1 = s1 + dt.Rows[i]["Agent_Name"].ToString() + ",";
                }

                s1 = s1.Substring(0, s1.Length - 1);
                SetResponse<string>(s1, "GLA000", mystuff.refno);
                return;
            }


            SetResponse<string>("No Idle Agents Available for this Process", "GLOO1", mystuff.refno);

        }
    }

    /// <summary>
    /// Hands the calling agent's call to another agent's extension. It resolves both agents, checks
    /// that the target is logged in, validates the disposition against the source agent's process,
    /// works out the record key, and requires the target to be Idle. Only then does it write the
    /// REDIRECT command, dispose the call and set the source agent to Idle.
    /// </summary>
    public void REDIRECT_Agent()
    {
        ResponseMessage res_Status = new ResponseMessage();



        if (content != "")
        {
            CLS_get_REDIRECT mystuff = JsonConvert.DeserializeObject<CLS_get_REDIRECT>(this.content);

            string pid = string.Empty;
            string campaign = string.Empty;
            string agent = string.Empty;
            string ivr = string.Empty;
            string ani = string.Empty;
            string Extention_No = string.Empty;

            // Only null values are rejected. An empty id skips its lookup block below, and the
            // fields it would fill stay empty.
            if (mystuff.agent_id == null)
            {
                SetResponse<string>("Agent Name Required", "1012", mystuff.refno);
                return;
            }
            if (mystuff.transfer_to_agent_id == null)
            {
                SetResponse<string>("transfer To Agent Name Required", "1012", mystuff.refno);
                return;
            }

            if (!string.IsNullOrEmpty(mystuff.agent_id))
            {
                var agent_re = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code ='" + mystuff.agent_id.Replace("'", "''") + "' and disable =0");

                DataTable dt = FunctionClassObj.GetData("select Agent_name,pid,Campaign_Id,Extention_No from admin_extention_master where  Agent_Name='" + (agent_re ?? "").Replace("'", "''") + "'");
                if (dt.Rows.Count > 0)
                {
                    pid = dt.Rows[0]["pid"].ToString();
                    agent = dt.Rows[0]["Agent_name"].ToString();
                    campaign = dt.Rows[0]["Campaign_Id"].ToString();
                    Extention_No = dt.Rows[0]["Extention_No"].ToString();
                }
            }

            // Unlike the source agent, the target is looked up directly by Agent_Name rather than
            // by employee code. ivr holds the target's extension number and ani holds the target's
            // name.
            if (!string.IsNullOrEmpty(mystuff.transfer_to_agent_id))
            {
                DataTable dt = FunctionClassObj.GetData("select Agent_name,pid,Campaign_Id,Extention_No from admin_extention_master where Agent_Name ='" + mystuff.transfer_to_agent_id.Replace("'", "''") + "'");
                if (dt.Rows.Count > 0)
                {
                    ivr = dt.Rows[0]["Extention_No"].ToString();
                    ani = dt.Rows[0]["Agent_name"].ToString();
                }
            }

            if (GetExtNo(ivr, ani) == false)
            {
                SetResponse<string>("Either Agent Not Login OR Not Exists or extention no not exists", "1014", mystuff.refno);
                return;
            }

            // The disposition must be a Call_Status defined for the source agent's pid. An empty
            // result counts as no match and returns code 1047.
            string q = FunctionClassObj.ExecuteScalarString(" SELECT Call_Status FROM CallStatus WHERE Pid ='" + pid.Replace("'", "''") + "'" + "   AND Call_Status='" + (mystuff.disposition ?? "").Replace("'", "''") + "'");

            if (q == "")
            {
                SetResponse<string>(" Invalid Disposition Name", "1047", mystuff.refno);
                return;
            }


            // pid is put into the SQL without quotes, so this query relies on pid holding a
            // numeric value.
            string primary_Key_Name = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + pid);

            string primary_Key_Value = string.Empty;

            // When the process defines a key field, its value is read from the raw request JSON
            // under that property name. A missing property gives null, which Convert.ToString
            // turns into an empty string.
            if (primary_Key_Name != "")
            {
                primary_Key_Value = Convert.ToString(Newtonsoft.Json.Linq.JObject.Parse(content)[primary_Key_Name]);
            }
            else
            {
                if (string.IsNullOrEmpty(mystuff.mobile_number.Trim()))
                {
                    SetResponse<string>("PhoneNo or Primary Key required for SetCallBack !", "1025", mystuff.refno);
                    return;
                }

                if (IsPhoneNo(Convert.ToString(mystuff.mobile_number)) == false)
                {
                    SetResponse<string>("Invalid Phone No.", "1022", mystuff.refno);
                    return;
                }
                // FunctionClassObj.SubString is asked for 10 characters starting at Length - 10.
                // For "919876543210" that start is 2, which points at the final ten digits. The
                // key name is then fixed to Phone_No.
                primary_Key_Value = FunctionClassObj.SubString(mystuff.mobile_number.ToString(), mystuff.mobile_number.ToString().Length - 10, 10);
                primary_Key_Name = "Phone_No";

            }

            // The target must be in exactly the 'Idle' state. This check comes after the
            // disposition and key checks, so those errors are reported first.
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + mystuff.transfer_to_agent_id.Replace("'", "''") + "' and CRM_State = 'Idle'") <= 0)
            {
                SetResponse<string>("Requested Agent '" + mystuff.transfer_to_agent_id + "' is not in IDLE state", "TR001", mystuff.refno);
                return;
            }


            // Only the first id in a comma-separated campaign list is passed to UpdateCRMState.
            var splitted = campaign.Split(',');

            // Clears the per-call fields and sets PBX_COMMAND to "REDIRECT " plus the target's
            // extension, on every extension row that belongs to the source agent. This runs before
            // DisposeCall and before the Idle update.
            FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL,dial_time=null,PBX_COMMAND='REDIRECT " + ivr.Replace("'", "''") + "' WHERE Extention_No in (select Extention_No from Admin_Extention_Master where Agent_Name='" + agent.Replace("'", "''") + "') ");

            // The target's extension is passed in the ivr argument, along with the raw mobile
            // number as it was received.
            DisposeCall(pid, "", mystuff.disposition, campaign, primary_Key_Name, primary_Key_Value, mystuff.type, ivr, mystuff.mobile_number);

            // Sets the source agent's own extension to Idle. Compared with IDLE, this call puts
            // the agent name in the reason-name slot, pid in the login-key slot and the first
            // campaign id in the reason-code slot.
            FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + Extention_No + "','','','" + agent.Replace("'", "''") + "'," + pid + "," + splitted[0].ToString() + ",'',0,''");

            SetResponse<string>("Call Transfered", "TR000", mystuff.refno);

        }
    }   
}
