/*
 * Handles a request from the phone system to close a call and record its outcome. DISPOSE_CALL
 * parses the JSON body in `content` and checks the process, agent and extension. It then finds or
 * creates the lead in the per-process tables and writes the disposition, with an optional
 * callback, to the campaign mapping. Last it adds a call log row, marks the extension for hangup
 * and passes the agent's Break state to a stored procedure. Every result goes back through
 * SetResponse with the caller's refno, and CheckDate must accept the callback text before
 * ConvertToDateTime parses it.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Globalization;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using Newtonsoft.Json;

public partial class API_PAGE1 : API_PAGE
{
    // Function To Call from PBX To Hangup the Call
    public void DISPOSE_CALL()
    {
        ResponseMessage Response = new ResponseMessage();
        // An empty body returns without calling SetResponse, so no result message is produced.
        if (content != "")
        {
            // The checks below call Trim on process_name, mobile_number, set_followUp and the
            // callback fields, so those fields must be present in the JSON.
            CLS_get_STOPCALL refobject = JsonConvert.DeserializeObject<CLS_get_STOPCALL>(content);

            string mobile = string.Empty;
            string master_id = String.Empty;
            string primary_key_filed = String.Empty;
            string pid = String.Empty;
            string role_id = String.Empty;
            string agent_id = String.Empty;

            // Each failed check reports a message and code with the caller's refno and returns
            // before any database write.
            if (string.IsNullOrEmpty(refobject.process_name.Trim()))
            {                
                SetResponse<string>("Please Provide Process Name", "EC002", refobject.refno);
                return;
            }

            // Single quotes are doubled so the name stays inside the SQL literal. The pid found
            // here is joined into every per-process table name used later, such as
            // Process_{pid}_Master, Campaign_{pid}_Mapping, File_{pid}_Master and
            // Process_{pid}_Log.
            pid = FunctionClassObj.ExecuteScalarString("Select pid from Process where process_name ='" + refobject.process_name.Replace("'", "''") + "'");
            if (string.IsNullOrEmpty(pid))
            {                
                SetResponse<string>("Process Name dosn't exist", "1026", refobject.refno);
                return;
            }

            if (string.IsNullOrEmpty(refobject.mobile_number.Trim()))
            {               
                SetResponse<string>("PhoneNo Required", "1020", refobject.refno);
                return;
            }

            if (string.IsNullOrEmpty(refobject.disposition))
            {                
                SetResponse<string>("Disposition Required", "1026", refobject.refno);
                return;
            }
            
            int updatecount;
            string extention_no = string.Empty;
            if (string.IsNullOrEmpty(refobject.agent_id))
            {               
                SetResponse<string>("agent_id is mandatory!!", "1025", refobject.refno);
                return;
            }

            // The caller sends an employee code, and from here agent_id holds the matching agent
            // name, which is what Admin_Extention_Master and the call log use.
            agent_id = FunctionClassObj.ExecuteScalarString("select agent_name from admin_agent_master where emp_code='" + refobject.agent_id.Replace("'", "''") + "'");
            // An extension counts as on a call only when its CRM_State is neither Break nor Idle.
            // If several rows match, only the first supplies campaign_id and extention_no.
            DataTable dt = FunctionClassObj.GetData("Select campaign_id,extention_no from Admin_Extention_Master where agent_name = '" + agent_id + "' and CRM_State not in ('Break','Idle')");

            string campaign_id = string.Empty;
            if (dt.Rows.Count > 0)
            {
                campaign_id = dt.Rows[0]["campaign_id"].ToString();
                extention_no = dt.Rows[0]["extention_no"].ToString();
            }
            else
            {                
                SetResponse<string>("Agent is not on call!!", "1025", refobject.refno);
                return;
            }

            // The caller's diallerid must equal the agent's active extension exactly, as a string.
            if (extention_no != refobject.diallerid)
            {               
                SetResponse<string>("Agent is not login to this " + refobject.diallerid + " Extention!!", "1025", refobject.refno);
                return;
            }

            string Primary_Key_Filed = FunctionClassObj.ExecuteScalarString("select Primary_Key_Field from process WHERE pid=" + pid);
            if (Primary_Key_Filed != "")
            {
                master_id = Primary_Key_Filed.ToString();
                // Numbers of 11 or more characters keep only their last 10, so a 12-character
                // number with a two-digit prefix gives its final 10 digits. This trimmed value is
                // used for the DNC lookup and Call_Again_PhoneNo, while other queries use the raw
                // mobile_number.
                mobile = refobject.mobile_number.Length < 11 ? refobject.mobile_number : FunctionClassObj.SubString(refobject.mobile_number, refobject.mobile_number.Length - 10, 10);
            }
            else
            {
               
                // With no Primary_Key_Field configured, the phone number is validated here and
                // becomes the match key.
                if (string.IsNullOrEmpty(refobject.mobile_number.Trim()))
                {
                    SetResponse<string>("PhoneNo or Primary Key required for SetCallBack !!", "1025", refobject.refno);
                    return;
                }

                if (IsPhoneNo(Convert.ToString(refobject.mobile_number)) == false)
                {                    
                    SetResponse<string>("Invalid Phone No.", "1022", refobject.refno);
                    return;
                }

                if (refobject.mobile_number.ToString().Length < 11)
                {
                    mobile = refobject.mobile_number.ToString();
                }
                else
                {
                    mobile = FunctionClassObj.SubString(refobject.mobile_number.ToString(), refobject.mobile_number.ToString().Length - 10, 10);
                }

                Primary_Key_Filed = "Phone_No";
                master_id = mobile;
            }

            if (string.IsNullOrEmpty(refobject.Lead_id))
            {               
                SetResponse<string>("Lead Id required", "1048", refobject.refno);
                return;
            }

            else
            {

                // Whichever branch ran above, matching from here uses the Lead_id column and the
                // caller's lead id. This covers the mapping update, the row lookup and the log.
                Primary_Key_Filed = "Lead_id";
                master_id = refobject.Lead_id;

                // GET RECORD
                DataTable dtm = FunctionClassObj.GetData("select Lead_id,Master_ID from Process_" + pid + "_Master where Lead_id='" + refobject.Lead_id.Replace("'", "''") + "' and Phone_no='" + refobject.mobile_number.Replace("'", "''") + "'");

                // An existing lead must match both Lead_id and the raw phone number as sent.
                if (dtm.Rows.Count > 0)
                {
                    // Writes the Lead_id onto the matched master row, limited by its Master_ID,
                    // phone number and the Lead_id condition.
                    FunctionClassObj.ExecuteCommand("update Process_" + pid + "_Master set Lead_id = '"+ refobject.Lead_id.Replace("'", "''") + "' where Master_Id='"+ dtm.Rows[0]["Master_ID"] +"' and Phone_No='"+ refobject.mobile_number.Replace("'", "''") + "' and Lead_id in (null,'')");
                }

                else
                {
                    // No matching lead exists, so a new one is created. File_Id stays "1" only if
                    // the file block below is skipped.
                    string File_Id = "1";
                    string File_Name = "External Interface";
                    string BQI = "1";
                    string SFF = string.Empty, RCF = string.Empty;
                    // BQI is fixed at "1", so every new lead goes through the file lookup.
                    if (BQI != null && FunctionClassObj.StringToInt(BQI.ToString()) == 1)
                    {
                        // Each lead gets its own file name, built from its lead id plus ".ei".
                        SFF = refobject.Lead_id.Replace("'", "''") + ".ei";
                        RCF = @"
                           IF((SELECT Count(File_Id) FROM File_" + pid + @"_Master WHERE File_Name = '" + SFF + @"') > 0)
                           BEGIN 
                               UPDATE File_" + pid + @"_Master SET Updated_On = GETDATE(),Mark_for_Deletion = 0 WHERE File_Name = '" + SFF + @"'
                               SELECT File_Id FROM File_" + pid + @"_Master WHERE File_Name = '" + SFF + @"'
                           END 
                           ELSE
                               BEGIN  
                                INSERT INTO File_" + pid + @"_Master(File_Name,Inserted_On,IsActive,Mark_For_Deletion) VALUES('" + SFF + @"',GETDATE(),1,0)
                                SELECT Scope_Identity()
                                END";
                        // The batch returns the existing File_Id, after refreshing Updated_On and
                        // clearing Mark_for_Deletion, or the identity of a newly inserted file
                        // row.
                        File_Id = FunctionClassObj.ExecuteScalarString(RCF);
                    }

                    API_LOG("Insert Record", refobject.Lead_id, refobject.mobile_number, MyIpaddress, "DisposeCall");

                    int isphno;
                    isphno = 0;
                    // The DNC check runs only when Company_Setup names both a DND table and its
                    // phone column and the process has Check_DNC = 1. A row with Opstype 'A' for
                    // the trimmed mobile then sets SAN_DNC to 1. Only the first Company_Setup row
                    // is used.
                    DataTable dt_Table = FunctionClassObj.GetData("SELECT DND_Table_Name,DND_Phone_No_Field_Name FROM Company_Setup WHERE DND_Table_Name IS NOT NULL AND DND_Table_Name !='' AND DND_Phone_No_Field_Name IS NOT NULL AND DND_Phone_No_Field_Name != ''");
                    if (dt_Table.Rows.Count > 0 && FunctionClassObj.ExecuteScalar("SELECT 1 FROM Process WHERE Check_DNC = 1 AND pid = " + pid) == 1)
                    {
                        if (FunctionClassObj.ExecuteScalar("SELECT 1 FROM " + dt_Table.Rows[0]["DND_Table_Name"].ToString() + " WHERE Opstype = 'A' AND " + dt_Table.Rows[0]["DND_Phone_No_Field_Name"].ToString() + " = '" + mobile.Replace("'", "''") + "'") == 1)
                        {
                            isphno = 1;
                        }
                    }

                    // A single batch inserts the master row, keeps its identity in @Master_Id and
                    // inserts the mapping row that points to it. That mapping row uses the agent's
                    // campaign, Dialed 0, zero attempts and Stop_Calling 1. SAN_FileName gets the
                    // fixed "External Interface" text, while the mapping's File_Id points to the
                    // ".ei" file row.
                    string FQ = "DECLARE @Master_Id Int; INSERT INTO Process_" + pid + "_Master (SAN_InsertDate,SAN_FileName,Phone_No,SAN_DNC,Lead_id";
                    string VQ = ") VALUES(GETDATE(),'" + File_Name + "','" + refobject.mobile_number.ToString().Replace("'", "''") + "'," + isphno.ToString() + ",'" + refobject.Lead_id.Replace("'", "''") + "'";
                    FQ = FQ + VQ + @"); SELECT @Master_Id = SCOPE_IDENTITY(); " ;
                  
                    FQ = FQ + @"  INSERT INTO Campaign_" + pid + @"_Mapping (Campaign_Id,Customer_Id,Dialed,No_Of_Attempts,Do_Not_Call,Stop_Calling,File_Id,Call_Again_PhoneNo)
                          Values(" + campaign_id + @",@Master_Id,0,0,0,1," + FunctionClassObj.StringToInt(File_Id) + @",'" + mobile.Replace("'", "''") + @"')";
                    // The selected @Master_Id is returned by the batch but not kept.
                    FunctionClassObj.ExecuteScalar(FQ + "SELECT @Master_Id");
                }

                string Call_Status = "";
                // The disposition must be a Call_Status defined for this pid. This check runs
                // after the insert above, so a rejected disposition still leaves a newly created
                // lead in place.
                Call_Status = FunctionClassObj.ExecuteScalarString("SELECT Call_Status FROM CallStatus WHERE Pid ='" + pid + "'   AND Call_Status='" + refobject.disposition.Replace("'", "''") + "'");
                if (Call_Status == "")
                {                    
                    SetResponse<string>(" Invalid Disposition Name", "1047", refobject.refno);
                    return;
                }

                // call set followup function here:
                string flg = string.Empty;
                string flag1 = string.Empty;
                string cmobileno = string.Empty;
                string callby = string.Empty;
                // These defaults apply when no follow-up is requested: Agent_Id is written as
                // empty and Map_To_agent as 0.
                string map_to_agent = "0";
                string AgentId1 = "";

                // Only "Y", in any case, schedules a callback. Any other value closes the lead.
                if (string.IsNullOrEmpty(refobject.set_followUp.Trim()) == false && refobject.set_followUp.ToUpper() == "Y")
                {
                    // A callback keeps the lead dialable, with Dialed 0 and Stop_Calling 0. It is
                    // also mapped to the agent, with Agent_Id taking the caller's employee code
                    // rather than the agent name.
                    flg = "0";
                    flag1 = "0";
                    cmobileno = refobject.mobile_number.ToString();
                    AgentId1 = refobject.agent_id.ToString();
                    map_to_agent = "1";

                    if (string.IsNullOrEmpty(refobject.callback_date.Trim()))
                    {                       
                        SetResponse<string>("Followup Date/hour/mins cannot be empty", "1041", refobject.refno);
                        return;
                    }


                    if (string.IsNullOrEmpty(refobject.callback_hrs.Trim()))
                    {                        
                        SetResponse<string>("Followup Date/hour/mins cannot be empty", "1041", refobject.refno);
                        return;
                    }

                    if (string.IsNullOrEmpty(refobject.callback_mins.Trim()))
                    {                       
                        SetResponse<string>("Followup Date/hour/mins cannot be empty", "1041", refobject.refno);
                        return;
                    }

                    // The text has the form "yyyy-MM-dd H:M". For example, hrs "14" and mins "30"
                    // give "<date> 14:30", which CheckDate then validates.
                    callby = refobject.callback_date + " " + refobject.callback_hrs + ":" + refobject.callback_mins;

                    if (!CheckDate(callby))
                    {                     
                        SetResponse<string>("Invalid Date Time", "1058", refobject.refno);
                        return;
                    }

                    DateTime Currentdate = DateTime.Now;

                    DateTime followupdate = ConvertToDateTime(callby);
                    // Reformatted as "yyyy-MM-dd HH:mm" with the invariant culture, so the SQL
                    // literal does not depend on the server culture.
                    callby = followupdate.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);

                    // The callback is compared against server local time, and a time equal to now
                    // is also rejected.
                    if (Currentdate >= followupdate)
                    {
                        
                        SetResponse<string>("Followup Date cannot be past date", "CB003", refobject.refno);
                        return;
                    }


                }
                else
                {
                    // No follow-up marks the lead dialed and stopped and leaves Call_Again_Time
                    // NULL.
                    callby = "";
                    flg = "1";
                    flag1 = "1";
                    cmobileno = "NULL";
                }

                // The UPDATE ... FROM join changes every mapping row whose master row has this
                // Lead_id and whose File_Id exists in the file table. Its affected-row count alone
                // decides the final response.
                updatecount = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + pid + "_Mapping SET Agent_Id='" + AgentId1.Replace("'", "''") + "',Call_Again_PhoneNo='" + cmobileno.Replace("'", "''") + "',Stop_Calling='" + flag1 + "',Dialed=" + flg + ",Call_Again_Time=" + (callby == "" ? "NULL" : "'" + callby + "'") + ",Map_To_agent='" + map_to_agent + "' , Disposition='" + refobject.disposition.ToString().Replace("'", "''") + "' FROM Process_" + pid + "_Master,File_" + pid + "_Master  WHERE Process_" + pid + "_Master.Master_Id= Campaign_" + pid + "_Mapping.Customer_Id AND File_" + pid + "_Master.File_Id =Campaign_" + pid + "_Mapping.File_Id  AND Process_" + pid + "_Master." + Primary_Key_Filed + "='" + master_id.Replace("'", "''") + "'");//SetFollowup

                // Get Master id  extention no unique ext etc.
                string extContats = "SELECT SrNo,Master_Id,Campaign_Id FROM Campaign_" + pid + "_Mapping JOIN Process_" + pid + "_Master ON Process_" + pid + "_Master.Master_Id= Campaign_" + pid + "_Mapping.Customer_Id JOIN File_" + pid + "_Master ON File_" + pid + "_Master.File_Id =Campaign_" + pid + "_Mapping.File_Id WHERE Process_" + pid + "_Master." + Primary_Key_Filed + "='" + master_id.Replace("'", "''") + "'";
                // Only the first joined row supplies the SrNo, Master_Id and Campaign_Id for the
                // log.
                DataTable dtcontsts = FunctionClassObj.GetData(extContats);

                if (dtcontsts.Rows.Count > 0)
                {
                    // Three lookups on the caller's extension: the two ids are copied into the
                    // log, and State_Time becomes the call's Start_Time, while End_Time is the
                    // current database time.
                    string crmunique = FunctionClassObj.ExecuteScalarString("select crm_unique_id_ext from Admin_Extention_Master where Extention_No='" + refobject.diallerid.ToString().Replace("'", "''") + "'");
                    string Uniqueid = FunctionClassObj.ExecuteScalarString("select Unique_Id from Admin_Extention_Master where Extention_No='" + refobject.diallerid.ToString().Replace("'", "''") + "'");
                    string time1 = FunctionClassObj.ExecuteScalarString("select State_Time from Admin_Extention_Master where Extention_No='" + refobject.diallerid.ToString().Replace("'", "''") + "'");

                    string FQLS = @"INSERT INTO Process_" + pid + "_Log(CallType,Agent_name,Master_Id,SrNo,Campaign_Id,Start_Time,End_Time,CallStatus,Extention_No,Phone_No,Crm_unique_Id,Unique_Id)" +
                           @"VALUES('" + refobject.endcall_type.ToString().Replace("'", "''") + "','" + agent_id.Replace("'", "''") + "'," + FunctionClassObj.StringToInt(dtcontsts.Rows[0]["Master_Id"].ToString()) + "," + FunctionClassObj.StringToInt(dtcontsts.Rows[0]["SrNo"].ToString()) + "," + FunctionClassObj.StringToInt(dtcontsts.Rows[0]["Campaign_Id"].ToString()) + ",'" + time1 + "',GETDATE(),'" + refobject.disposition.ToString().Replace("'", "''") + "','" + refobject.diallerid.ToString().Replace("'", "''") + "','" + refobject.mobile_number.ToString().Replace("'", "''") + "','" + crmunique + "','" + Uniqueid + "');Select Scope_Identity();";
                    string log_id = FunctionClassObj.ExecuteScalarString(FQLS);
                    // Sets pbx_command to HANGUP on the caller's extension, only for the row that
                    // belongs to this agent name.
                    FunctionClassObj.ExecuteCommand("update Admin_Extention_Master set pbx_command='HANGUP' where Extention_No='" + refobject.diallerid.Replace("'", "''") + "' and Agent_Name='" + agent_id.Replace("'", "''") + "'");
                    // Calls the UpdateCRMState procedure with the Break state, the extension, the
                    // agent name, pid and campaign_id. The positional argument order must match
                    // the procedure.
                    FunctionClassObj.ExecuteCommand("UpdateCRMState 'Break','" + refobject.diallerid.Replace("'", "''") + "','','','" + agent_id.Replace("'", "''") + "'," + pid + "," + campaign_id + ",'',0,''");
                }            
            }


            // The log insert, hangup flag and state change do not affect this result, which
            // depends only on the mapping update count.
            if (updatecount > 0)
            {                
                SetResponse<string>("Call Closed", "EC000", refobject.refno);
            }
            else
            {               
                SetResponse<string>("Fail", "EC001", refobject.refno);
            }
        }
    }
   

    /// <summary>
    /// Returns true only when the callback text can be reordered and parsed as a date and time. Any
    /// failure gives false instead of an exception.
    /// </summary>
    public bool CheckDate(string datetime)
    {
        bool flag = false;
        try
        {
            // Splits "yyyy-MM-dd" on '-' and rebuilds it as "MM/dd/yyyy", keeping the time part
            // after the space. A missing space or date part throws and is caught below.
            datetime = datetime.Split(' ')[0].Split('-')[1] + "/" + datetime.Split(' ')[0].Split('-')[2] + "/" + datetime.Split(' ')[0].Split('-')[0] + " " + datetime.Split(' ')[1];
            IFormatProvider format = new CultureInfo("fr-FR");
            // The invariant culture's "g" pattern is "MM/dd/yyyy HH:mm", which matches the order
            // rebuilt above.
            DateTime resultDateTime = DateTime.ParseExact(datetime, "g", System.Globalization.CultureInfo.InvariantCulture);
            flag = true;
        }
        catch (Exception ex)
        {
            flag = false;
        }
        return flag;
    }

    /// <summary>
    /// Applies the same reordering and parse as CheckDate, but lets exceptions propagate.
    /// DISPOSE_CALL calls it only after CheckDate has accepted the same text.
    /// </summary>
    public DateTime ConvertToDateTime(string datetime)
    {

        datetime = datetime.Split(' ')[0].Split('-')[1] + "/" + datetime.Split(' ')[0].Split('-')[2] + "/" + datetime.Split(' ')[0].Split('-')[0] + " " + datetime.Split(' ')[1];
        IFormatProvider format = new CultureInfo("fr-FR");
        DateTime resultDateTime = DateTime.ParseExact(datetime, "g", System.Globalization.CultureInfo.InvariantCulture);
        return resultDateTime;


    }

    /// <summary>
    /// POSTs to the token URL taken from app settings and copies the token fields from the JSON
    /// reply into the result. On any exception it returns the result with only Status set, holding
    /// the exception message.
    /// </summary>
    private CLS_TOKEN_RESPONSE TokenValidateAPI()
    {
        CLS_TOKEN_RESPONSE objresp = new CLS_TOKEN_RESPONSE();
        try
        {
            // ServicePointManager is static, so these protocol settings also apply to later
            // requests in the same app domain.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            string RequestURL = System.Configuration.ConfigurationManager.AppSettings["ZohoTokenUrl"].ToString();
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(RequestURL);
            request.ContentType = "application/json";
            request.Method = "POST";
            StreamWriter requestWriter = new StreamWriter(request.GetRequestStream());

            HttpWebResponse objResponse = (HttpWebResponse)request.GetResponse();
            using (StreamReader streamreader = new StreamReader(objResponse.GetResponseStream()))
            {
                string resp = streamreader.ReadToEnd();

                // Every '/' is removed from the reply before parsing, so values such as api_domain
                // come back without slashes.
                dynamic obj = JsonConvert.DeserializeObject<dynamic>(resp.Replace("/", ""));

                objresp.access_token = obj.access_token;
                objresp.expires_in_sec = obj.expires_in_sec;
                objresp.api_domain = obj.api_domain;
                objresp.expires_in = obj.expires_in;
                // Status "Token_Generated" marks success, and callers tell success from failure by
                // this text.
                objresp.Status = "Token_Generated";
                return objresp;

            }

        }
        catch (Exception ex)
        {
            objresp.Status = ex.Message;
            return objresp;
        }
    }
}
