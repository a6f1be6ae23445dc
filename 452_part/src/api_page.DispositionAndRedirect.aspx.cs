/*
 * Serves JSON request bodies for agents, extensions and campaigns: closing a call with a
 * disposition, setting an agent to Idle, listing idle agents, queues or processes, and redirecting
 * a call to another agent or to a queue. Each public method reads the whole request body,
 * deserialises it into its own request class and validates fields in order. It stops at the first
 * failure after passing a message, a code and the request's refno to SetResponse. Data moves
 * through SQL text built by concatenation, with string values passed through EscapeSql and
 * per-process tables named by the numeric process id. The two redirect methods change PBX_COMMAND
 * on extension rows and then hand the call's details to DisposeCall, while DISPOSE_CALL does its
 * own update, logging and state change.
 */
using System;
using System.Web.UI;
using System.Data;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Web;
using System.Web.SessionState;
using System.IO;
using System.Globalization;

public partial class API_PAGE : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Doubles every single quote so the value can sit between single quotes in SQL text, and turns
    /// null into an empty string. For example, it's becomes it''s.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return (value ?? "").Replace("'", "''");
    }

    /// <summary>
    /// Closes a call: it marks the customer's campaign mapping row as dialed with the given
    /// disposition and an optional follow-up time, logs the call, and tells the agent's extension
    /// to hang up and go Idle.
    /// </summary>
    public void DISPOSE_CALL()
    {
        ResponseMessage responseMessage = new ResponseMessage();
        string jsonSend = "";
        // The whole request body is read as one JSON string, and the raw text is kept because it
        // is parsed a second time when a process defines its own primary key field.
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonSend = sr.ReadToEnd();
            // An empty body ends the method without any call to SetResponse.
            if (jsonSend != "")
            {
                CLS_get_STOPCALL _response_object = JsonConvert.DeserializeObject<CLS_get_STOPCALL>(jsonSend);

                string phnoo = string.Empty;
                // The checks run in a fixed order: process id present, process id numeric and
                // above zero, mobile number present, then disposition present. Only the first
                // failure is reported.
                if (string.IsNullOrEmpty(_response_object.process_crm_id.Trim()))
                {
                    SetResponse("Please Provide Process ID", "EC002", _response_object.refno);
                    return;
                }
                else if (FunctionClassObj.StringToInt(_response_object.process_crm_id.ToString()) <= 0)
                {
                    SetResponse("Process ID should be numeric and greater than zero Required !!", "1003", _response_object.refno);
                    return;
                }
               else  if (string.IsNullOrEmpty(_response_object.mobile_number.Trim()))
                {
                    SetResponse("PhoneNo Required", "1020", _response_object.refno);
                    return;
                }


                if (string.IsNullOrEmpty(_response_object.disposition))
                {
                    SetResponse("Disposition Required", "1026", _response_object.refno);
                    return;
                }
                else
                {

                    int ExecuteCommand;
                    // The id is round-tripped through an int so that the table names built below
                    // use its plain numeric form. For example, "007" becomes "7", giving
                    // Campaign_7_Mapping.
                    string proccrmid = FunctionClassObj.StringToInt(_response_object.process_crm_id.ToString()).ToString();
                    // The campaign comes from the agent's own row, not from the request, and it is
                    // put unquoted into the update and select below.
                    string campaign_Id = FunctionClassObj.ExecuteScalarString("select Campaign_Id from Admin_Agent_Master where emp_code='" + EscapeSql(_response_object.agent_id) + "'");
                    // If the process has a Primary_Key_Field, that column names both the key read
                    // from the request JSON and the column matched in Process_<pid>_Master.
                    string primarykeyField = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + proccrmid);
                    if (primarykeyField != "")
                    {
                        // The JSON property with the same name as the configured key field
                        // supplies the match value. A missing property gives an empty string here.
                        phnoo = Convert.ToString(Newtonsoft.Json.Linq.JObject.Parse(jsonSend)[primarykeyField]);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(_response_object.mobile_number.Trim()))
                        {
                            SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025", _response_object.refno);
                            return;
                        }
                        else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(_response_object.mobile_number)))
                        {
                            SetResponse("Invalid Phone No.", "1022", _response_object.refno);
                            return;
                        }
                        else
                        {
                            // Numbers of 10 or fewer characters are used as given; longer ones
                            // keep only their last 10 characters. For example, a 12-character
                            // number starts its substring at index 2.
                            if (_response_object.mobile_number.ToString().Length < 11)
                            {
                                phnoo = _response_object.mobile_number.ToString();
                            }
                            else
                              phnoo = FunctionClassObj.SubString(_response_object.mobile_number.ToString(), _response_object.mobile_number.ToString().Length - 10, 10);
                            // With no configured key field, matching falls back to the Phone_No
                            // column of the process master table.
                            primarykeyField = "Phone_No";
                        }
                    }
                   
                        // The disposition must be one of the Call_Status values listed for this
                        // process in CallStatus, and the comparison uses the process id text as
                        // sent, not its numeric form.
                        string checkDispo = FunctionClassObj.ExecuteScalarString(@" SELECT Call_Status FROM CallStatus WHERE Pid ='" + EscapeSql(_response_object.process_crm_id) + "'" +
                                      "   AND Call_Status='" + EscapeSql(_response_object.disposition) + "'");

                        if (checkDispo == "")
                        {
                            SetResponse(" Invalid Disposition Name", "1047", _response_object.refno);
                            return;
                        }


                    string datetm = string.Empty;
                    // A follow-up is only scheduled when set_followUp is Y in either case. Any
                    // other value clears Call_Again_Time.
                    if (!string.IsNullOrEmpty(_response_object.set_followUp.Trim()) && _response_object.set_followUp.ToUpper() == "Y")
                    {

                        if (string.IsNullOrEmpty(_response_object.callback_date.Trim()))
                        {
                            SetResponse("Followup Date/hour/mins cannot be empty", "1041", _response_object.refno);
                            return;

                        }

                        if (string.IsNullOrEmpty(_response_object.callback_hrs.Trim()))
                        {
                            SetResponse("Followup Date/hour/mins cannot be empty", "1041", _response_object.refno);
                            return;

                        }

                        if (string.IsNullOrEmpty(_response_object.callback_mins.Trim()))
                        {
                            SetResponse("Followup Date/hour/mins cannot be empty", "1041", _response_object.refno);
                            return;

                        }

                        // The pieces are joined as "date hrs:mins", so callback_date must be
                        // day-month-year with dashes for CheckDate and ConvertToDateTime to split
                        // it.
                        datetm = _response_object.callback_date + " " + _response_object.callback_hrs + ":" + _response_object.callback_mins;

                        if (!CheckDate(datetm))
                        {
                            SetResponse("Invalid Date Time", "1058", _response_object.refno);
                            return;
                        }

                        DateTime currdate = System.DateTime.Now;
                        DateTime follwupDate = ConvertToDateTime(datetm);
                        // The follow-up must be strictly later than the server's local clock; a
                        // time equal to now is refused.
                        if (currdate >= follwupDate)
                        {
                            SetResponse("Followup Date cannot be past date", "CB003", _response_object.refno);
                            return;
                        }
                    }
                    else
                    {
                        // An empty string, not NULL, is what gets written to Call_Again_Time when
                        // no follow-up is asked for.
                        datetm = "";
                    }

                    // This updates every mapping row in the agent's campaign whose customer
                    // matches the key value, through the joins to the process and file master
                    // tables. Its returned count alone decides the final reply below.
                    ExecuteCommand = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + proccrmid + "_Mapping SET Dialed=1,Call_Again_Time='" + EscapeSql(datetm.ToString()) + "' , Disposition='" + _response_object.disposition.ToString().Replace("'", "''") + "'" +
                                               " FROM Process_" + proccrmid + "_Master,File_" + proccrmid + "_Master " +
                                               " WHERE Process_" + proccrmid + "_Master.Master_Id= Campaign_" + proccrmid + "_Mapping.Customer_Id AND File_" + proccrmid + "_Master.File_Id" +
                                               " =Campaign_" + proccrmid + "_Mapping.File_Id AND Process_" + proccrmid + "_Master." + primarykeyField + "='" + EscapeSql(phnoo) + "'" +
                                               " AND Campaign_" + proccrmid + "_Mapping.Campaign_Id=" + campaign_Id);



                    // This reads the same rows as the update, now already changed, so the log can
                    // record their ids. It runs after the update and sees the new values.
                    DataTable MappingTableData = FunctionClassObj.GetData("SELECT SrNo,Master_Id,Campaign_Id FROM Campaign_" + proccrmid + "_Mapping " +
                                                                           " JOIN Process_" + proccrmid + "_Master " +
                                                                           " ON Process_" + proccrmid + "_Master.Master_Id= Campaign_" + proccrmid + "_Mapping.Customer_Id" +
                                                                           " JOIN File_" + proccrmid + "_Master  ON File_" + proccrmid + "_Master.File_Id" +
                                                                           " =Campaign_" + proccrmid + "_Mapping.File_Id WHERE Process_" + proccrmid + "_Master." + primarykeyField + "='" + EscapeSql(phnoo) + "'" +
                                                                           " AND Campaign_" + proccrmid + "_Mapping.Campaign_Id=" + campaign_Id + "");

                    // Logging, hangup and the state change only happen when a matching mapping row
                    // exists. When it does not, the reply below still depends only on the update
                    // count.
                    if (MappingTableData.Rows.Count > 0)
                    {
                        // Both ids come from the extension row for the dialler id in the request,
                        // and they are written into the log unescaped.
                        string crmUniqueId = FunctionClassObj.ExecuteScalarString("select crm_unique_id_ext from Admin_Extention_Master where Extention_No='" + EscapeSql(_response_object.diallerid.ToString()) + "'");
                        string uniqueId = FunctionClassObj.ExecuteScalarString("select Unique_Id from Admin_Extention_Master where Extention_No='" + EscapeSql(_response_object.diallerid.ToString()) + "'");
                        // Only the first matching mapping row is logged. Start_Time and End_Time
                        // both take the database's current time, and Phone_No stores the mobile
                        // number as sent, not the trimmed 10-character value.
                        string SqlInsertLogs = "INSERT INTO Process_" + proccrmid + "_Log(CallType,Agent_name,Master_Id,SrNo,Campaign_Id,Start_Time,End_Time,CallStatus,Extention_No,Phone_No,Crm_unique_Id,Unique_Id)" +
                                               "VALUES('" + EscapeSql(_response_object.endcall_type.ToString()) + "','" + EscapeSql(_response_object.agent_id) + "'," +
                                               FunctionClassObj.StringToInt(MappingTableData.Rows[0]["Master_Id"].ToString()) + "," + FunctionClassObj.StringToInt(MappingTableData.Rows[0]["SrNo"].ToString()) +
                                               "," + FunctionClassObj.StringToInt(MappingTableData.Rows[0]["Campaign_Id"].ToString()) + ",GETDATE(),GETDATE(),'" + _response_object.disposition.ToString().Replace("'", "''") + "','" +
                                               EscapeSql(_response_object.diallerid.ToString()) + "','" + EscapeSql(_response_object.mobile_number.ToString()) + "','" + crmUniqueId + "','" + uniqueId + "') ";
                        FunctionClassObj.ExecuteCommand(SqlInsertLogs);
                        // The HANGUP command is set only on the row where both the extension and
                        // the agent match.
                        FunctionClassObj.ExecuteCommand("update Admin_Extention_Master set pbx_command='HANGUP' where Extention_No='" + EscapeSql(_response_object.diallerid) + "' and Agent_Name='" + EscapeSql(_response_object.agent_id) + "'");
                        // UpdateCRMState gets the Idle state, extension, agent, process id and
                        // campaign in that order, with the remaining arguments fixed.
                        FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + EscapeSql(_response_object.diallerid) + "','','','" + _response_object.agent_id.Replace("'", "''") + "'," + proccrmid + "," + campaign_Id + ",'',0,''");
                    }



                    // The reply codes are EC000 when the mapping update counted at least one row
                    // and EC001 otherwise, whatever happened in the logging step.
                    if (ExecuteCommand > 0)
                    {
                        SetResponse(" Call Closed", "EC000", _response_object.refno);
                        return;
                    }
                    else
                    {
                        SetResponse("Fail", "EC001", _response_object.refno);
                        return;
                    }
                }       
            }
        }
    }

    /// <summary>
    /// Rearranges day-month-year with dashes into month/day/year and parses it with the invariant
    /// "g" pattern (MM/dd/yyyy HH:mm). So "dd-MM-yyyy HH:mm" becomes "MM/dd/yyyy HH:mm". Any
    /// failure, including too few dash or space parts, returns false instead of throwing.
    /// </summary>
    public bool CheckDate(string datetime)  //string date formate: "25-10-2021 16:00"
    {
        try
        {
            datetime = datetime.Split(' ')[0].Split('-')[1] + "/" + datetime.Split(' ')[0].Split('-')[2] + "/" + datetime.Split(' ')[0].Split('-')[0] + " " + datetime.Split(' ')[1];
            var culture = new CultureInfo("fr-FR");
            DateTime.ParseExact(datetime, "g", CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Does the same rearrangement and parse as CheckDate but throws on bad input, so it is only
    /// called after CheckDate has returned true.
    /// </summary>
    public DateTime ConvertToDateTime(string datetime)
    {
        datetime = datetime.Split(' ')[0].Split('-')[1] + "/" + datetime.Split(' ')[0].Split('-')[2] + "/" + datetime.Split(' ')[0].Split('-')[0] + " " + datetime.Split(' ')[1];
        var culture = new CultureInfo("fr-FR");
        var result = DateTime.ParseExact(datetime, "g", CultureInfo.InvariantCulture);

        return result;
    }

    /// <summary>
    /// Sets the agent found by employee code to the Idle CRM state on that agent's extension.
    /// </summary>
    public void IDLE()
    {
        ResponseMessage responseMessage = new ResponseMessage();
        string jsonSend = "";
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonSend = sr.ReadToEnd();
            if (jsonSend != "")
            {

                CLS_get_IDLE _response_object = JsonConvert.DeserializeObject<CLS_get_IDLE>(jsonSend);

                string extNo = string.Empty; string agentName = string.Empty;
                // Only null is refused here. An empty user skips the lookup below and leaves extNo
                // and agentName empty for GetExtNo to judge.
                if (_response_object.user == null)
                {
                    SetResponse("Station or Agent Name Required", "1012", _response_object.refno);
                    return;
                }

                DataTable dtExt;
                if (!string.IsNullOrEmpty(_response_object.user))
                {
                    dtExt = FunctionClassObj.GetData("select Agent_name,ExtentionNo from Admin_Agent_Master where Emp_Code='" + EscapeSql(_response_object.user.Trim()) + "'");
                    if (dtExt.Rows.Count > 0)
                    {
                        extNo = dtExt.Rows[0]["ExtentionNo"].ToString();
                        agentName = dtExt.Rows[0]["Agent_name"].ToString();
                    }
                    else
                    {
                        SetResponse("Process Id/Campaign Id/Extension is not assigned to this agent or EMP Code is not given", "1004", _response_object.refno);
                        return;
                    }
                }

                // GetExtNo receives the extension and agent name from Admin_Agent_Master, and a
                // false result stops the request with code 1014.
                if (!GetExtNo(extNo, agentName))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014", _response_object.refno);
                    return;

                }

                // The employee code, not the agent name, goes into the agent slot of
                // UpdateCRMState.
                string TransferState = _response_object.user == null ? "" : _response_object.user;
                string Process_Id = "0";
                string campaignId = "0";

                // Process_Id is always "0", so the split yields one element and both the process
                // and campaign arguments are passed as 0.
                string[] Strsplit = Process_Id.Split(',');
                FunctionClassObj.ExecuteCommand("UpdateCRMState 'Idle','" + extNo + "','','','" + TransferState.Replace("'", "''") + "'," + campaignId + "," + Strsplit[0].ToString() + ",'',0,''");
                SetResponse("Agent is in idle state.", "RA000", _response_object.refno);

                
            }
        }
    }

    /// <summary>
    /// Lists the names of agents whose extension is Idle for the process named in the request.
    /// </summary>
    public void GETIDLEAGENTLIST()
    {
        ResponseMessage responseMessage = new ResponseMessage();
        string jsonSend = "";
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonSend = sr.ReadToEnd();
            if (jsonSend != "")
            {

                CLS_get_GETIDLEAGENTLIST _response_object = JsonConvert.DeserializeObject<CLS_get_GETIDLEAGENTLIST>(jsonSend);

                string pid = string.Empty; 
                string agentName = string.Empty;
                // The process name is required, and a name with no matching Process row ends the
                // request with code 2001.
                if (string.IsNullOrEmpty(_response_object.process_agent.Trim()))
                {
                    SetResponse("Process Name Required", "1001", _response_object.refno);
                    return;
                }
                if (!string.IsNullOrEmpty(_response_object.process_agent.Trim()))
                {
                    pid = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + EscapeSql(_response_object.process_agent.Trim()) + "'");
                    {
                        if (string.IsNullOrEmpty(pid))
                        {
                            SetResponse("Process not exist!!", "2001", _response_object.refno);
                            return;
                        }
                    }
                }
                else if (string.IsNullOrEmpty(_response_object.user_agent.Trim()))
                {
                    SetResponse("AgentName Required !!", "1006", _response_object.refno);
                    return;
                }



                // The pid from the lookup is compared as quoted text against the extension table's
                // pid column, and rows with no agent name are left out.
                string sql = "SELECT Agent_Name FROM Admin_Extention_Master WHERE CRM_State='Idle' and Agent_Name is not null and pid='"+pid.Trim().Replace("'", "''") +"'";
                DataTable dtdata = FunctionClassObj.GetData(sql);
                List<string> agentactlist = new List<string>();
                if (dtdata.Rows.Count > 0)
                {  
                    for (int i = 0; i < dtdata.Rows.Count; i++)
                    {
                        agentactlist.Add(dtdata.Rows[i]["Agent_Name"].ToString());

                    }

                    // A non-empty list is sent with code GLA000. An empty result sends a message
                    // with code GLOO1 instead.
                    SetResponse(agentactlist, "GLA000", _response_object.refno);
                  
                }
                else
                {
                    SetResponse("No Idel Agents Available for this Process", "GLOO1", _response_object.refno);
                    return;
                }

               
            }
        }
    }

    /// <summary>
    /// Hands the caller's call to another agent by employee code: it checks the target's extension
    /// and Idle state, tells the caller's extension to redirect to the target's extension, then
    /// disposes the call.
    /// </summary>
    public void REDIRECT_Agent()
    {
        ResponseMessage responseMessage = new ResponseMessage();
        string jsonSend = "";
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonSend = sr.ReadToEnd();
            if (jsonSend != "")
            {

                CLS_get_REDIRECT _response_object = JsonConvert.DeserializeObject<CLS_get_REDIRECT>(jsonSend);

                string pid = string.Empty; string campaign_Id = string.Empty; string campAcdCode = string.Empty;
                string agentName = string.Empty; string ext_No = string.Empty; string extNo = string.Empty;

                // Both employee codes must be present (not null) or the request stops with code
                // 1012.
                if (_response_object.agent_id == null)
                {
                    SetResponse("Agent Name Required", "1012", _response_object.refno);
                    return;
                }
                if (_response_object.transfer_to_agent_id == null)
                {
                    SetResponse("transfer To Agent Name Required", "1012", _response_object.refno);
                    return;
                }

                DataTable dt;
                if (!string.IsNullOrEmpty(_response_object.agent_id))
                {
                    // The requesting agent's row supplies the process id and campaign used for the
                    // disposition check and DisposeCall. If no row is found these stay empty.
                    dt = FunctionClassObj.GetData("select Agent_name,pid,Campaign_Id,ExtentionNo from Admin_Agent_Master where  Emp_Code='" + EscapeSql(_response_object.agent_id) + "'");
                    if (dt.Rows.Count > 0)
                    {
                        pid = dt.Rows[0]["pid"].ToString();
                        campaign_Id = dt.Rows[0]["Campaign_Id"].ToString();
                        ext_No = dt.Rows[0]["ExtentionNo"].ToString();
                    }
                }
                DataTable dt1;
                if (!string.IsNullOrEmpty(_response_object.transfer_to_agent_id))
                {
                    // Only an enabled (Disable='0') target agent is looked up. Its extension and
                    // name feed GetExtNo and the REDIRECT command.
                    dt1 = FunctionClassObj.GetData("select Agent_name,pid,Campaign_Id,ExtentionNo from Admin_Agent_Master where Disable='0'and Emp_Code='" + EscapeSql(_response_object.transfer_to_agent_id) + "'");
                    if (dt1.Rows.Count > 0)
                    {
                        extNo = dt1.Rows[0]["ExtentionNo"].ToString();
                        agentName = dt1.Rows[0]["Agent_name"].ToString();
                       
                    }
                }
                if (!GetExtNo(extNo, agentName))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or extention no not exists", "1014", _response_object.refno);
                    return;

                }

                //FOR CHECKING WHETHER DISPOSITION IS CORRECT OR NOT
                string checkDispo = FunctionClassObj.ExecuteScalarString(@" SELECT Call_Status FROM CallStatus WHERE Pid ='" + pid + "'" +
                                      "   AND Call_Status='" + EscapeSql(_response_object.disposition) + "'");

                if (checkDispo == "")
                {
                    SetResponse(" Invalid Disposition Name", "1047", _response_object.refno);
                    return;
                }

                // Despite its name, this variable holds the process's Primary_Key_Field, or
                // Phone_No after the fallback, and is passed to DisposeCall as the key column.
                string proccrmid = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + pid);
                string phnoo = string.Empty;

                if (proccrmid != "")
                {
                    phnoo = Convert.ToString(Newtonsoft.Json.Linq.JObject.Parse(jsonSend)[proccrmid]);
                }
                else
                {
                    if (string.IsNullOrEmpty(_response_object.mobile_number.Trim()))
                    {
                        SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025", _response_object.refno);
                        return;
                    }
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(_response_object.mobile_number)))
                    {
                        SetResponse("Invalid Phone No.", "1022", _response_object.refno);
                        return;
                    }
                    else
                    {

                        // This always keeps the last 10 characters of the mobile number, unlike
                        // DISPOSE_CALL, which keeps numbers of 10 or fewer characters whole.
                        phnoo = FunctionClassObj.SubString(_response_object.mobile_number.ToString(), _response_object.mobile_number.ToString().Length - 10, 10);
                        proccrmid = "Phone_No";
                    }
                }

                // The Idle check compares the target's employee code with the Agent_name column of
                // the extension table.
                if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + EscapeSql(_response_object.transfer_to_agent_id) + "' and CRM_State = 'Idle'") <= 0)
                {
                    SetResponse("Requested Agent '" + _response_object.transfer_to_agent_id + "' is not in IDLE state", "TR001", _response_object.refno);
                    return;
                }

                // Every extension assigned to the requesting agent is cleared of its SrNo,
                // recording file, DID and last IVR digit, and receives the text "REDIRECT " plus
                // the target extension.
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET SrNo = 0,rec_file_name = NULL,DID_No=NULL,LastIVRDigit=NULL,PBX_COMMAND='REDIRECT " + extNo + "' WHERE Extention_No in (select ExtentionNo from Admin_Agent_Master where Agent_Name='"+EscapeSql(_response_object.agent_id)+"') ");




                // DisposeCall runs after the redirect command is written and receives the target's
                // extension, not the caller's.
                DisposeCall(pid, "", _response_object.disposition, campaign_Id, proccrmid, phnoo, _response_object.type, extNo, _response_object.mobile_number);

                // TR001 is also the code of the not-idle reply above, so only the message tells
                // the two apart.
                SetResponse("Call Transfered", "TR001", _response_object.refno);
                return;

            }
        }
    }

    /// <summary>
    /// Lists the active queues (campaigns with an ACD code) of the named process that are assigned
    /// to the requesting agent.
    /// </summary>
    public void GETLISTQUEUENAMES()
    {
        ResponseMessage responseMessage = new ResponseMessage();
        string jsonSend = "";
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonSend = sr.ReadToEnd();
            if (jsonSend != "")
            {

                CLS_get_GETLISTQUEUENAMES _response_object = JsonConvert.DeserializeObject<CLS_get_GETLISTQUEUENAMES>(jsonSend);

                string pid = string.Empty;


                if (string.IsNullOrEmpty(_response_object.process_agent.ToString()))
                {
                    SetResponse("Process Name Required", "1001", _response_object.refno);
                    return;
                }
                if (!string.IsNullOrEmpty(_response_object.process_agent.Trim()))
                {
                    pid = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + EscapeSql(_response_object.process_agent.Trim()) + "'");
                    {
                        if (string.IsNullOrEmpty(pid))
                        {
                            SetResponse("Process not exist!!", "2001", _response_object.refno);
                            return;
                        }
                    }
                }
                if (string.IsNullOrEmpty(_response_object.user_agent.Trim()))
                {
                    SetResponse("AgentName Required !!", "1006", _response_object.refno);
                    return;
                }


                // The agent name is looked up from the employee code. An unknown code gives an
                // empty name, which matches no Admin_Agent_Campaign rows.
                string agentName = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where Emp_Code='" + EscapeSql(_response_object.user_agent.Trim()) + "'");

                // Each entry is formatted as "name( code )". For example, campaign Sales with ACD
                // code 501 gives "Sales( 501 )". Only campaigns with Status 1 and a non-empty ACD
                // code in this process are included.
                string sql = @"select b.Campaign_Name+'( '+Convert(varchar,b.ACD_Code)+' )' CampACD from Admin_Agent_Campaign a join Campaign_Master b on a.Campaign_Id=b.Campaign_Id 
                            where b.Status = 1 and b.ACD_Code is not null and b.ACD_Code != '' and b.Process_Id = '" + pid + "' and a.Agent_Name='" + EscapeSql(agentName) + "'  order by a.Agent_Name";
                DataTable dtdata = FunctionClassObj.GetData(sql);
                List<string> queuelist = new List<string>();
                if (dtdata.Rows.Count > 0)
                {

                    for (int i = 0; i < dtdata.Rows.Count; i++)
                    {
                        queuelist.Add(dtdata.Rows[i]["CampACD"].ToString());

                    }

                    // A list is sent with code GLQ000. An empty result sends code GL003.
                    SetResponse(queuelist, "GLQ000", _response_object.refno);
                    return;
                }
                else
                {
                    SetResponse("No Other Queues Available for this Process", "GL003", _response_object.refno);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Sends the requesting agent's call to a campaign queue by ACD code, then disposes the call.
    /// Here convoxid in the request serves as the process id.
    /// </summary>
    public void REDIRECT_Queue()
    {
        ResponseMessage responseMessage = new ResponseMessage();
        string jsonSend = "";
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonSend = sr.ReadToEnd();
            if (jsonSend != "")
            {

                CLS_get_REDIRECT_Queue _response_object = JsonConvert.DeserializeObject<CLS_get_REDIRECT_Queue>(jsonSend);

                string pid = string.Empty; string campaign_Id = string.Empty;
                string ext_No = string.Empty; string agentName = string.Empty; string campAcdCode = string.Empty;
                if (string.IsNullOrEmpty(_response_object.agent_id))
                {
                    SetResponse("Agent Name Required", "1012", _response_object.refno);
                    return;
                }


                DataTable dt;
                if (!string.IsNullOrEmpty(_response_object.agent_id))
                {
                    // Only an enabled agent is accepted. An unknown or disabled employee code ends
                    // the request with code 1004.
                    dt = FunctionClassObj.GetData("select ExtentionNo,Agent_Name,pid,campaign_id from Admin_Agent_Master where Disable='0'and Emp_Code='" + EscapeSql(_response_object.agent_id) + "'");
                    if (dt.Rows.Count > 0)
                    {
                        ext_No = dt.Rows[0]["ExtentionNo"].ToString();
                        agentName = dt.Rows[0]["Agent_Name"].ToString(); 
                        campaign_Id = dt.Rows[0]["campaign_id"].ToString();
                    }
                    else
                    {
                        SetResponse("Process Id or Campaign Id is not assigned to this agent or EMP Code is not given", "1004", _response_object.refno);
                        return;
                    }

                }

                if (!GetExtNo(ext_No, agentName))
                {
                    SetResponse("Either Agent Not Login OR Not Exists or Station not exists", "1014", _response_object.refno);
                    return;

                }

                if (string.IsNullOrEmpty(_response_object.transfer_to_queue))
                {
                    SetResponse("Queue required.", "1054", _response_object.refno);
                    return;

                }
                // The process id is convoxid converted to an int. A non-numeric value becomes
                // whatever StringToInt returns, and that result picks the key field.
                string proccrmid = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid="+FunctionClassObj.StringToInt(_response_object.convoxid));
                string phnoo = string.Empty;

                if (proccrmid != "")
                {
                    phnoo = Convert.ToString(Newtonsoft.Json.Linq.JObject.Parse(jsonSend)[proccrmid]);
                }
                else
                {
                    if (string.IsNullOrEmpty(_response_object.mobile_number.Trim()))
                    {
                        SetResponse("PhoneNo or Primary Key required for SetCallBack !", "1025", _response_object.refno);
                        return;
                    }
                    else if (!FunctionClassObj.IsPhoneNo(Convert.ToString(_response_object.mobile_number)))
                    {
                        SetResponse("Invalid Phone No.", "1022", _response_object.refno);
                        return;
                    }
                    else
                    {
                        // As in REDIRECT_Agent, the last 10 characters of the mobile number are
                        // always taken.
                        phnoo = FunctionClassObj.SubString(_response_object.mobile_number.ToString(), _response_object.mobile_number.ToString().Length - 10, 10);
                        proccrmid = "Phone_No";
                    }
                }

                //FOR CHECKING WHETHER DISPOSITION IS CORRECT OR NOT
                string checkDispo = FunctionClassObj.ExecuteScalarString(@" SELECT Call_Status FROM CallStatus WHERE Pid ='" + EscapeSql(_response_object.convoxid) + "'" +
                                      "   AND Call_Status='" + EscapeSql(_response_object.disposition) + "'");

                if (checkDispo == "")
                {
                    SetResponse(" Invalid Disposition Name", "1047", _response_object.refno);
                    return;
                }


                // transfer_to_queue must be the bare campaign name, not the "name( code )" text
                // returned by GETLISTQUEUENAMES, and the campaign must be active with an ACD code
                // in process convoxid.
                string getAcdCode = FunctionClassObj.ExecuteScalarString(@"select ACD_Code from Campaign_Master where Status=1 and ACD_Code is not null and ACD_Code!='' and Campaign_Name='"+EscapeSql(_response_object.transfer_to_queue)+"' and Process_id = '"+EscapeSql(_response_object.convoxid)+"'");
                if (string.IsNullOrEmpty(getAcdCode))
                {
                    SetResponse("Queue Not Found.", "1055", _response_object.refno);
                    return;
                }


                // Unlike REDIRECT_Agent, the Idle check here is on the requesting agent's own
                // extension, matched by agent name.
                if (FunctionClassObj.ExecuteScalar("SELECT count(*) from Admin_Extention_Master where Agent_name ='" + EscapeSql(agentName) + "' and CRM_State = 'Idle'") <= 0)
                {
                    SetResponse("Requested Agent '" + _response_object.agent_id + "' is not in IDLE state", "TR001", _response_object.refno);
                    return;
                }


                // The command is "REDIRECT" with the ACD code appended directly, with no space. It
                // is set only where the agent's extension row carries that same ACD code.
                FunctionClassObj.ExecuteCommand("Update Admin_Extention_Master SET PBX_COMMAND='REDIRECT" + getAcdCode + "' WHERE Extention_No='"+ext_No+"' and ACD_Code_Ext ='"+getAcdCode+"'");

                


                // DisposeCall gets convoxid as the process id and the requesting agent's own
                // extension.
                DisposeCall(_response_object.convoxid, "", _response_object.disposition, campaign_Id, proccrmid, phnoo, _response_object.type, ext_No, _response_object.mobile_number);

                // A successful queue transfer replies with TR000.
                SetResponse("Call Transfered", "TR000", _response_object.refno);
                return;

            }
        }
    }

    /// <summary>
    /// Returns the named process's name when the requesting agent is assigned to it in
    /// Admin_Agent_Process. Because of the pid filter, every entry is the name of that one process.
    /// </summary>
    public void GETLISTPROCESS()
    {
        ResponseMessage responseMessage = new ResponseMessage();
        string jsonSend = "";
        using (StreamReader sr = new StreamReader(HttpContext.Current.Request.InputStream))
        {
            jsonSend = sr.ReadToEnd();
            if (jsonSend != "")
            {

                CLS_get_GETLISTPROCESS _response_object = JsonConvert.DeserializeObject<CLS_get_GETLISTPROCESS>(jsonSend);

                string pid = string.Empty;
                string agentName = string.Empty;

                if (string.IsNullOrEmpty(_response_object.process_agent.ToString()))
                {
                    SetResponse("Process Name Required", "1001", _response_object.refno);
                    return;
                }
                if (!string.IsNullOrEmpty(_response_object.process_agent.Trim()))
                {
                    pid = FunctionClassObj.ExecuteScalarString("select pid from Process where process_name='" + EscapeSql(_response_object.process_agent.Trim()) + "'");
                    {
                        if (string.IsNullOrEmpty(pid))
                        {
                            SetResponse("Process not exist!!", "2001", _response_object.refno);
                            return;
                        }
                    }
                }
                if (string.IsNullOrEmpty(_response_object.user_agent.Trim()))
                {
                    SetResponse("AgentName Required !!", "1006", _response_object.refno);
                    return;
                }



                agentName = FunctionClassObj.ExecuteScalarString("select Agent_Name from Admin_Agent_Master where Emp_Code='" + EscapeSql(_response_object.user_agent.Trim()) + "'");

                // The join links agents to processes, and both the agent name and the resolved pid
                // must match.
                string sql = "select a.process_name from Process a join Admin_Agent_Process b on a.pid=b.pid where b.Agent_Name='" + EscapeSql(agentName) + "' and b.pid='" + pid + "'";
                DataTable dtdata = FunctionClassObj.GetData(sql);
                List<string> queuelist = new List<string>();
                if (dtdata.Rows.Count > 0)
                {

                    for (int i = 0; i < dtdata.Rows.Count; i++)
                    {
                        queuelist.Add(dtdata.Rows[i]["process_name"].ToString());

                    }

                    // Matches are sent with code GLP000. No match sends code GLOO2.
                    SetResponse(queuelist, "GLP000", _response_object.refno);
                    return;
                }
                else
                {
                    SetResponse("No Other Process available", "GLOO2", _response_object.refno);
                    return;
                }
            }
        }
    }


}
