/*
 * Serves JSON API actions for a dialer back end: agent and extension status lookups, lead-status
 * checks, record deletion, call disposition, and status posts to an external URL. Most actions
 * read the request body from the inherited content field or a parameter, query SQL Server through
 * FunctionClassObj with text built from escaped values, and finish by writing JSON through a
 * SetResponse overload. GetPID shares state with the other methods by setting the inherited PID
 * and Agntname fields, and CheckAgentStatus and CallJalraBexAPi read those fields after calling
 * it. Per-process tables are addressed by name, as Process_{PID}_Master, Campaign_{PID}_Mapping
 * and Process_{PID}_Log, so PID must be resolved first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Net;
using System.IO;
using System.Xml;
using System.Web.Services;
using System.Net.Sockets;
using System.Net.Mail;
using System.Security.Cryptography;

public partial class API_PAGE1 : API_PAGE
{
    /// <summary>
    /// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
    /// becomes O''Neil; null is returned as null.
    /// </summary>
    private static string EscapeSqlLiteral(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Wraps a column name in square brackets and doubles any closing bracket, e.g. a]b becomes
    /// [a]]b]; null stays null.
    /// </summary>
    private static string QuoteIdentifier(string name)
    {
        return name == null ? null : "[" + name.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Reads the body from the inherited content field, not a parameter; when content is empty the
    /// method writes no response at all.
    /// </summary>
    public void Agent_Status_CampaignWise()
    {
        ResponseMessage res = new ResponseMessage();

        if (content != "")
        {
            CLS_get_Agent_Sts_CampWise clsCAPI = JsonConvert.DeserializeObject<CLS_get_Agent_Sts_CampWise>(content);
            if(string.IsNullOrEmpty(clsCAPI.Campaign_ID))
            {
                SetResponse("Campaign ID Required.", "1002");
                return;
            }
            if(string.IsNullOrEmpty(clsCAPI.agent_Name))
            {
                SetResponse("Agent Name Required.", "1006");
                return;
            }
            // Resolves the agent name to a user_id, which is the form the stored procedure takes;
            // an empty result stops with code 1010.
            string Agent_ID = FunctionClassObj.ExecuteScalarString("select user_id from user_master where user_name='" + EscapeSqlLiteral(clsCAPI.agent_Name) + "'");
            if(string.IsNullOrEmpty(Agent_ID))
            {
                SetResponse("Agent does not exists","1010");
                return;
            }
            // The last two procedure arguments are passed as empty strings; each returned row
            // contributes its Break_Name to the result list, in row order.
            System.Data.DataTable DT = FunctionClassObj.GetData("Exec sp_GetAgentStatusCampaignWise '" + EscapeSqlLiteral(clsCAPI.Campaign_ID) + "','"+Agent_ID+"','',''");
            List<string> Result = new List<string>();
            if(DT.Rows.Count>0)
            {
                for (int i = 0; i < DT.Rows.Count; i++)
                {
                    Result.Add(DT.Rows[i]["Break_Name"].ToString());
                }
                SetResponse(Result,"Success");
                return;
            }
            else
            {
                SetResponse("No agent found", "1034");
                return;
            }


        }
    }
        /// <summary>
        /// Expects a JSON array of records and reports one clsResponse per record, so one bad
        /// record does not stop the rest of the batch.
        /// </summary>
        public void DeleteRecord(string content)
    {
        string LeaID = "";
        // The process name comes from the query string and selects the per-process tables; an
        // unknown process ends with code IN03.
        PID = FunctionClassObj.ExecuteScalarString("SELECT PID FROM PROCESS WHERE Process_Name='" + EscapeSqlLiteral(Request.QueryString["process"]) + "'");
        if (PID != "")
        {
            List<clsResponse> allResult = new List<clsResponse>();
            try
            {
                if (content != "")
                {
                    var Res = (List<APIRecord>)JsonConvert.DeserializeObject(content, typeof(List<APIRecord>));
                    for (var K = 0; Res.Count > K; K++)
                    {
                        try
                        {
                            LeaID = Res[K].LEAP_AUTH_ID;
                            // Only leads whose mapping row still has Dialed=0 are found, so a lead
                            // that has already been dialed reports "Record not found".
                            var MasterId = FunctionClassObj.ExecuteScalarString("SELECT MASTER_ID FROM Process_" + PID + "_Master a join Campaign_" + PID + "_Mapping b on a.Master_Id=b.Customer_Id WHERE a.Lead_id='" + EscapeSqlLiteral(LeaID) + "' and b.Dialed=0 ");
                            var fetchData = new clsResponse();
                            if (MasterId != "")
                            {
                                // Mapping and log rows are deleted before the master row, so no
                                // mapping or log row is left pointing at a removed master.
                                FunctionClassObj.ExecuteCommand("Delete from Campaign_" + PID + "_Mapping WHERE Customer_Id=" + FunctionClassObj.StringToInt(MasterId));
                                FunctionClassObj.ExecuteCommand("Delete from Process_" + PID + "_Log WHERE Master_Id=" + FunctionClassObj.StringToInt(MasterId));
                                FunctionClassObj.ExecuteCommand("Delete from Process_" + PID + "_Master WHERE Master_Id=" + FunctionClassObj.StringToInt(MasterId));
                                fetchData.response = "Success";
                                fetchData.LEAP_AUTH_ID = Res[K].LEAP_AUTH_ID.Replace("'", "");
                            }
                            else
                            {
                                fetchData.response = "Record not found";
                                fetchData.LEAP_AUTH_ID = Res[K].LEAP_AUTH_ID.Replace("'", "");
                            }
                            allResult.Add(fetchData);
                        }
                        catch (Exception)
                        {
                            // LeaID was set at the top of this iteration, so the failed entry
                            // carries the id of the record that threw.
                            var cls = new clsResponse();
                            cls.response = "Failed";
                            cls.LEAP_AUTH_ID = LeaID;
                            allResult.Add(cls);

                        }

                    }

                }
                else
                {
                    var cls = new clsResponse();
                    cls.response = "No data Post";
                    cls.LEAP_AUTH_ID = LeaID;
                    allResult.Add(cls);
                }
            }
            catch (Exception ex)
            {
                var cls = new clsResponse();
                cls.response = "failed :" + ex.Message;
                cls.LEAP_AUTH_ID = LeaID;
                allResult.Add(cls);
            }
            finally
            {
                // Runs on every path once PID is known, so the caller always receives the list,
                // even if it holds only an error entry.
                SetResponse(allResult);
            }

        }
        else
        {
            SetResponse("Process not exist", "IN03", "334");
        }
    }
    /// <summary>
    /// Takes {Authids:[...]} and returns one status entry per requested id, in request order,
    /// whether or not the database knew it.
    /// </summary>
    public void CheckLeadIdStatus(string content)
    {
        List<resClass> PutRes = new List<resClass>();
        resClass okres1 = new resClass();
        string PID1 = FunctionClassObj.ExecuteScalarString("SELECT PID FROM PROCESS WHERE Process_Name='" + EscapeSqlLiteral(Request.QueryString["process"]) + "'");
        if (PID1 != "")
        {
            try
            {
                if (content != "")
                {
                    reqClass Res = JsonConvert.DeserializeObject<reqClass>(content);
                    // Ids are joined so the procedure receives one string; for ids A and B the
                    // command ends ,'''A'',''B''', which SQL reads as the value 'A','B'. Each
                    // quote inside an id is doubled twice so that it is still doubled within that
                    // value.
                    string AuthId = string.Join("'',''", Res.Authids.Select(id => EscapeSqlLiteral(EscapeSqlLiteral(id))));
                    if (AuthId != "")
                    {
                        // One procedure call fetches all ids; the loop below then filters the
                        // returned table in memory per id instead of querying again.
                        System.Data.DataTable dt = FunctionClassObj.GetData("EXEC get_Auth_id_Response " + PID1 + ",'''" + AuthId + "'''");
                        for (var i = 0; Res.Authids.Count > i; i++)
                        {
                            resClass okres = new resClass();
                            System.Data.DataTable dt1 = FunctionClassObj.FilterRecords(dt, "Lead_id='" + EscapeSqlLiteral(Res.Authids[i]) + "'");
                            if (dt1.Rows.Count > 0)
                            {
                                okres.Authid = dt1.Rows[0]["Lead_id"].ToString();
                                // An empty CallStatus is reported as WIP.
                                okres.Disposition = dt1.Rows[0]["CallStatus"].ToString() == "" ? "WIP" : dt1.Rows[0]["CallStatus"].ToString();
                                okres.CallTime = dt1.Rows[0]["Start_Time"].ToString();
                                okres.MobileNo = dt1.Rows[0]["Phone_No"].ToString();
                            }
                            else
                            {
                                // Ids with no matching row get NAN in every field, so the response
                                // length always equals the request count.
                                okres.Authid = Res.Authids[i];
                                okres.Disposition = "NAN";
                                okres.CallTime = "NAN";
                                okres.MobileNo = "NAN";
                            }
                            PutRes.Add(okres);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing Authids list or bad JSON lands here; the message goes into the
                // placeholder entry that the finally block sends.
                okres1.Disposition = "Error :" + ex.Message;
            }
            finally
            {
                // When nothing was added (no content, empty id list, or an error) one default
                // entry is sent, so the response is never an empty array.
                if (PutRes.Count == 0)
                {
                    PutRes.Add(okres1);
                }
                SetResponse(PutRes);
            }
        }
        else
        {
            SetResponse("Process not exist", "IN03", "334");
        }

    }
    /// <summary>
    /// Looks the agent up by name, finds the lead tied to the agent's current SrNo, and returns a
    /// flat status object.
    /// </summary>
    public void CheckAgentStatus(string content)
    {
        var contentReq = JsonConvert.DeserializeObject<clsCheckAgentStatus>(content);
        // Sets PID only when the agent has an extension; otherwise PID keeps whatever value it
        // already had.
        GetPID(contentReq.user);
        if (PID != "")
        {
            // The CASE normalises the casing of some CRM states into CRM_State1, and the Chennel
            // column is PRI for Dahdi trunks and GSM otherwise.
            System.Data.DataTable dt = FunctionClassObj.GetData("SELECT case when ae.CRM_State='Wrapup' then 'wrapup'  when ae.CRM_State= 'Incoming' then 'INCOMING' when ae.CRM_State='Break' then 'Break' when  ae.CRM_State='Idle' then 'Idle' when ae.CRM_State='on hold' then 'ON HOLD'   else ae.CRM_State end CRM_State1,CASE WHEN trunk_no LIKE'Dahdi%' THEN 'PRI' ELSE 'GSM' END Chennel,* FROM ADMIN_Extention_Master AE JOIN Admin_Agent_Master AM ON AE.Agent_Name=AM.Agent_Name WHERE AM.Agent_Name='" + EscapeSqlLiteral(contentReq.user) + "'");
            if (dt.Rows.Count > 0)
            {
                // The agent row's srno links to the mapping row of the call in progress, and
                // through it to the lead's master row.
                var sqlQuery = "select a.* from Process_" + PID + "_Master a join Campaign_" + PID + "_Mapping b on a.Master_Id=b.Customer_Id where b.SrNo = '" + dt.Rows[0]["srno"] + "'";
                System.Data.DataTable dtResult = FunctionClassObj.GetData(sqlQuery);
                if (dtResult.Rows.Count > 0)
                {
                    var _ret = new
                    {
                        user_status = dt.Rows[0]["CRM_State1"].ToString(),
                        udid = dtResult.Rows[0]["GLUSR_USR_ID"].ToString(),
                        Operator_Id = dt.Rows[0]["Emp_Code"].ToString(),
                        disconnect_status = FunctionClassObj.ExecuteScalarString("select Hangup_Cause from HangupCause_Master where HangupCause_Code='" + dt.Rows[0]["ext_hangup_cause"] + "'"),
                        status_time = Convert.ToDateTime(dt.Rows[0]["State_time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"),
                        Partner_name = "OAP_PD",
                        mobile_number = dtResult.Rows[0]["Phone_No"].ToString(),
                        LeapAuthId = dtResult.Rows[0]["Lead_id"].ToString(),
                        Medium = dt.Rows[0]["Chennel"].ToString(),
                        Estimated_WaitTime = "",
                        Recording_URL = dt.Rows[0]["rec_file_name"].ToString()
                    };
                    SetResponse(_ret);
                }
                else
                {
                    // With no matching lead the raw CRM_State is returned, not the normalised
                    // CRM_State1, and the lead fields are left blank.
                    var _ret = new
                    {
                        user_status = dt.Rows[0]["CRM_State"].ToString(),
                        udid = "",
                        Operator_Id = dt.Rows[0]["Emp_Code"].ToString(),
                        disconnect_status = "",
                        status_time = "",
                        Partner_name = "OAP_PD",
                        mobile_number = "",
                        LeapAuthId = "",
                        Medium = "",
                        Estimated_WaitTime = "",
                        Recording_URL = dt.Rows[0]["rec_file_name"].ToString()
                    };
                    SetResponse(_ret);
                }
            }
            else
            {
                SetResponse("Either Agent not available or logged out.", "CA001", contentReq.refno);
            }
        }
        else
        {
            SetResponse("Either Agent not available or logged out.", "CA001", contentReq.refno);
            return;
        }
    }
    /// <summary>
    /// Order "used" lists extensions with an assigned agent and "unused" lists extensions with
    /// none; the match ignores case.
    /// </summary>
    public void ListOfExtentions()
    {
        var dataReq = JsonConvert.DeserializeObject<clsListOfExtentions>(content);
        if (!string.IsNullOrEmpty(dataReq.Order))
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            if (dataReq.Order.ToLower() == "used")
            {
                dt = FunctionClassObj.GetData(@"select A.Extention_No,B.Agent_Name,B.Emp_Code from Admin_Extention_Master A
                                                join Admin_Agent_Master B on a.Extention_No=b.ExtentionNo order by A.Extention_No");
                // When the query returns no rows, or Order is any other value, this method writes
                // no response.
                if (dt.Rows.Count > 0)
                {
                    SetResponse(dt, "200", dataReq.refno);
                }
            }
            else if (dataReq.Order.ToLower() == "unused")
            {
                dt = FunctionClassObj.GetData(@"select A.Extention_No from Admin_Extention_Master A left
                                                join Admin_Agent_Master B on a.Extention_No=b.ExtentionNo where b.Agent_Name is null order by A.Extention_No");
                if (dt.Rows.Count > 0)
                {
                    SetResponse(dt, "200", dataReq.refno);
                }
            }
        }
        else
        {
            SetResponse("Order Required", "410", dataReq.refno);
        }

    }

    /// <summary>
    /// Marks the extension INCOMING (unless this is a redial), builds a connected-call payload and
    /// posts it as JSON to the URL held in app settings.
    /// </summary>
    public void CallJalraBexAPi(string PhoneNo, string ExtentionNo, bool IsRedial)
    {
        string Response1 = "";
        string PostData = "";
        // Called for its side effect on Agntname, which the state update below needs; the PID it
        // sets is overwritten on the next line.
        GetPID(ExtentionNo);
        // The lead lookup therefore always reads Process_3_Master, whatever process the extension
        // belongs to.
        PID = "3";
        if (!IsRedial)
        {
            FunctionClassObj.ExecuteCommand("[UpdateCRMState] 'INCOMING','" + EscapeSqlLiteral(ExtentionNo) + "','','','" + Agntname.Replace("'", "") + "',NULL,NULL,NULL,NUL");
        }
        System.Data.DataTable dt = FunctionClassObj.GetData("SELECT CASE WHEN trunk_no LIKE'Dahdi%' THEN 'PRI' ELSE 'GSM' END Chennel,Emp_Code,State_time,AE.Campaign_Id FROM ADMIN_Extention_Master AE JOIN Admin_Agent_Master AM ON AE.Agent_Name=AM.Agent_Name WHERE AE.Extention_No='" + EscapeSqlLiteral(ExtentionNo) + "'");
        if (dt.Rows.Count > 0)
        {
            // Picks the newest master row for the phone number; if there is none, Rows[0] throws
            // inside the try and the error text is logged.
            System.Data.DataTable dt1 = FunctionClassObj.GetData("SELECT TOP 1 * FROM Process_" + PID + "_Master WHERE Phone_No='" + EscapeSqlLiteral(PhoneNo) + "' ORDER BY Master_ID Desc");
            try
            {
                // Enables TLS 1.0, 1.1 and 1.2 for outgoing requests; the setting is process-wide
                // in .NET Framework.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["JalraBexPDResponseUrl"]);

                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    var presentation = new
                    {
                        LeapAuthId = dt1.Rows[0]["GLUSR_USR_ID"].ToString(),
                        Operator_Id = dt.Rows[0]["Emp_Code"].ToString(),
                        disconnect_status = "connected",
                        status_time = Convert.ToDateTime(dt.Rows[0]["State_time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"),
                        Call_State = FunctionClassObj.ExecuteScalarString(@"SELECT ISNULL(Campaign_PARTNER_NAME,'OAP_PD') FROM Campaign_Master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(dt.Rows[0]["Campaign_Id"].ToString())),
                        mobile_number = dt1.Rows[0]["Phone_No"].ToString(),
                        IVRilesharedresponse = dt1.Rows[0]["Lead_Id"].ToString(),
                        Medium = dt.Rows[0]["Chennel"].ToString(),
                        Estimated_WaitTime = "",
                        Recording_URL = Convert.ToString(Request.QueryString["RECfile"]),
                        IsRedial = IsRedial?"1":"0"
                    };
                    PostData = JsonConvert.SerializeObject(presentation);
                    streamWriter.Write(PostData);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    Response1 = streamReader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                Response1 = e.Message;
            }
            finally
            {
                // The exchange is logged whether or not the post worked, and the caller is told
                // Success either way; when the extension has no agent row nothing is written.
                API_LOG("CallJalraBexAPi", PostData, Response1, MyIpaddress, "CallJalraBexAPi");
                SetResponse("Success", "IN002", "200");
            }
        }
    }
    /// <summary>
    /// Posts a not-connected status for one call log entry, with the hangup code and its text as
    /// disconnect_status.
    /// </summary>
    public void NotConnectedCallJalraBexAPi(string PhoneNo,string pid, string logid)
    {
        string Response1 = "";
        string PostData = "";
        // Only the first row is used; if the log id matches nothing, Rows[0] throws inside the try
        // and the error becomes the reply.
        System.Data.DataTable dt = FunctionClassObj.GetData("Select Campaign_Id,pm.Phone_No,pm.GLUSR_USR_ID,Pm.Lead_Id,pl.Start_Time,convert(varchar(100),pl.HangupCause_Code) + ' ' +hm.Hangup_Cause[Hangup_Cause] from process_" + FunctionClassObj.StringToInt(pid) + "_master pm join Process_" + FunctionClassObj.StringToInt(pid) + "_log pl on pm.master_id = pl.Master_Id join HangupCause_Master hm on pl.HangupCause_Code=hm.HangupCause_Code where pl.Log_Id='" + EscapeSqlLiteral(logid) + "'");
        try
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["JalraBexPDResponseUrl"]);

            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                var presentation = new
                {
                    LeapAuthId = dt.Rows[0]["GLUSR_USR_ID"].ToString(),
                    Operator_Id = "",
                    disconnect_status = dt.Rows[0]["Hangup_Cause"],
                    status_time = Convert.ToDateTime(dt.Rows[0]["Start_Time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"),
                    Call_State = FunctionClassObj.ExecuteScalarString(@"SELECT ISNULL(Campaign_PARTNER_NAME,'OAP_PD') FROM Campaign_Master WHERE Campaign_Id=" + FunctionClassObj.StringToInt(dt.Rows[0]["Campaign_Id"].ToString())),
                    mobile_number = dt.Rows[0]["Phone_No"].ToString(),
                    IVRilesharedresponse = dt.Rows[0]["Lead_Id"].ToString(),
                    Medium = "",
                    Estimated_WaitTime = "",
                    Recording_URL = ""
                };
                PostData = JsonConvert.SerializeObject(presentation);
                streamWriter.Write(PostData);
                streamWriter.Flush();
                streamWriter.Close();
            }

            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Response1 = streamReader.ReadToEnd();
            }
        }
        catch (Exception e)
        {
            Response1 = e.Message;
        }
        finally
        {
            API_LOG("CallJalraBexAPi", PostData, Response1, MyIpaddress, "CallJalraBexAPiNotConnected");
            // Success is judged by the remote body containing the text Success anywhere; any other
            // body or exception message is passed back under IN001.
            if (Response1.Contains("Success") == false)
            {
                SetResponse(Response1, "IN001", "333");
            }
            else
            {
                SetResponse("Success", "IN002", "200");
            }
        }
    }
    /// <summary>
    /// Returns the number of mapping rows updated; exceptions are rethrown to the caller after the
    /// catch.
    /// </summary>
    public Int32 DisposeCall(string Process_ID, string Call_Again_Time, string disposition, string Cid, string PrimaryKey, string PrimarkyKeyValue, string endcall_type, string diallerid, string mobile_number)
    {
        try
        {
            // Normalises the process id to an integer, since it is built into table names.
            Process_ID = FunctionClassObj.StringToInt(Process_ID).ToString();
            PrimaryKey = QuoteIdentifier(PrimaryKey);
            // Marks every mapping row in campaign Cid whose master row has the given key value as
            // dialed, storing the disposition and the call-back time.
            Int32 result = FunctionClassObj.ExecuteCommand("UPDATE Campaign_" + Process_ID + "_Mapping SET Dialed=1,Call_Again_Time='" + EscapeSqlLiteral(Call_Again_Time) + "' , Disposition='" + EscapeSqlLiteral(disposition) + "' FROM Process_" + Process_ID + "_Master,File_" + Process_ID + "_Master  WHERE Process_" + Process_ID + "_Master.Master_Id= Campaign_" + Process_ID + "_Mapping.Customer_Id AND File_" + Process_ID + "_Master.File_Id =Campaign_" + Process_ID + "_Mapping.File_Id AND Process_" + Process_ID + "_Master." + PrimaryKey + "='" + EscapeSqlLiteral(PrimarkyKeyValue) + "' AND Campaign_" + Process_ID + "_Mapping.Campaign_Id='" + EscapeSqlLiteral(Cid) + "'");


            // Runs the same join as the update to find the rows just disposed; only the first one
            // gets a log entry.
            System.Data.DataTable dt = FunctionClassObj.GetData("SELECT SrNo,Master_Id,Campaign_Id FROM Campaign_" + Process_ID + "_Mapping JOIN Process_" + Process_ID + "_Master ON Process_" + Process_ID + "_Master.Master_Id= Campaign_" + Process_ID + "_Mapping.Customer_Id JOIN File_" + Process_ID + "_Master ON File_" + Process_ID + "_Master.File_Id =Campaign_" + Process_ID + "_Mapping.File_Id WHERE Process_" + Process_ID + "_Master." + PrimaryKey + "='" + EscapeSqlLiteral(PrimarkyKeyValue) + "' AND Campaign_" + Process_ID + "_Mapping.Campaign_Id='" + EscapeSqlLiteral(Cid) + "'");
            if (dt.Rows.Count > 0)
            {
                // Start and end time are both GETDATE(), so the log row records the moment of
                // disposition, not a call length.
                FunctionClassObj.ExecuteCommand("INSERT INTO Process_" + Process_ID + "_Log(CallType,Master_Id,SrNo,Campaign_Id,Start_Time,End_Time,CallStatus,Extention_No,Phone_No)VALUES('" + EscapeSqlLiteral(endcall_type.ToString()) + "'," + FunctionClassObj.StringToInt(dt.Rows[0]["Master_Id"].ToString()) + "," + FunctionClassObj.StringToInt(dt.Rows[0]["SrNo"].ToString()) + "," + FunctionClassObj.StringToInt(dt.Rows[0]["Campaign_Id"].ToString()) + ",GETDATE(),GETDATE(),'" + disposition.ToString().Replace("'", "''") + "','" + EscapeSqlLiteral(diallerid.ToString()) + "','" + EscapeSqlLiteral(mobile_number.ToString()) + "') ");
            }
            return result;
        }
        catch (Exception )
        {
            throw;
        }
    }
    /// <summary>
    /// Returns false only when a non-empty extension is absent from Admin_Extention_Master; every
    /// other input, including two empty values, returns true.
    /// </summary>
    public bool GetExtNo(string ExtensionNo, string Agentname)
    {
        if (ExtensionNo != null && ExtensionNo != "")
        {
            //VALIDATE EXT NO EXIST OR NOT
            if (FunctionClassObj.ExecuteScalar("SELECT count(*) FROM Admin_Extention_Master WHERE Extention_No='" + EscapeSqlLiteral(ExtensionNo) + "'") <= 0)
            {
                ExtensionNo = "";
                return false;
            }
        }
        else if (Agentname != null && Agentname != "" && ExtensionNo == "" && Agentname != "")
        {
            ExtensionNo = FunctionClassObj.ExecuteScalarString("SELECT Extention_no FROM Admin_Extention_Master WHERE Agent_Name='" + EscapeSqlLiteral(Agentname) + "'");
        }
        return true;
    }
    /// <summary>
    /// sFrom picks the field list: Login gives master and log fields together with display details,
    /// Master and anything else give name and type only.
    /// </summary>
    public System.Data.DataTable GetFields(string ProcessId, string sFrom)
    {
        if (sFrom == "Login")
        {
            // Ordering by TableType descending places the Master rows before the Log rows, each
            // group sorted by Order_No.
            return FunctionClassObj.GetData("select Field_Name,Field_Description Display_Text,Field_Type,Control_Type,Combo_Value,Allow_Null,'Master' TableType,Allow_Filter,By_Other_DB,'' ChildControl,Agent_Editable,Order_No from process_master  where Field_Type!='I-Frame' and  pid=" + FunctionClassObj.StringToInt(ProcessId) + " UNION ALL  select Field_Name,Field_Description Display_Text,Field_Type,Control_Type,Combo_Value,Allow_Null,'Log' TableType,Allow_Filter,By_Other_DB,'' ChildControl,Agent_Editable,Order_No from process_Log where  Field_Type!='I-Frame' and pid=" + FunctionClassObj.StringToInt(ProcessId) + " ORDER BY TableType desc,Order_No");
        }
        else if (sFrom == "Master")
        {
            return FunctionClassObj.GetData("select Field_Name,Field_Type from process_master where Field_Type!='I-Frame' and  pid=" + FunctionClassObj.StringToInt(ProcessId) + "");
        }
        else
        {
            return FunctionClassObj.GetData("select Field_Name,Field_Type from process_log where Field_Type!='I-Frame' and pid=" + FunctionClassObj.StringToInt(ProcessId) + "");
        }
    }
    /// <summary>
    /// Accepts day/month/year with any time part after the first space ignored; 15/08/2020 10:00 is
    /// reduced to 15/08/2020 and returns true.
    /// </summary>
    public bool IsDate(string sDate)
    {
        if (sDate.Trim() == "") return false;
        if (sDate.IndexOf(' ') > 0)
            sDate = sDate.Substring(0, sDate.IndexOf(' '));
        string[] splitvalue = sDate.Split('/');
        // Anything other than exactly three slash-separated parts, such as 2020-08-15, is rejected
        // here.
        if (splitvalue.GetLength(0) != 3)
        {
            return false;
        }
        else
        {
            try
            {
                // The DateTime constructor throws for impossible values such as 31/02/2020, which
                // the catch turns into false.
                DateTime Dt = new DateTime(FunctionClassObj.StringToInt(splitvalue[2]), FunctionClassObj.StringToInt(splitvalue[1]), FunctionClassObj.StringToInt(splitvalue[0]));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Matches the value against both agent name and extension, so either one may be passed; only
    /// the first row is used.
    /// </summary>
    public void GetPID(string ExtORAgent)
    {
        System.Data.DataTable dt = FunctionClassObj.GetData("select pid,campaign_id,Agent_name,Extention_No from admin_extention_master where Agent_Name ='" + EscapeSqlLiteral(ExtORAgent) + "' OR Extention_No='" + EscapeSqlLiteral(ExtORAgent) + "'");
        // PID and Agntname change only when a row is found whose Extention_No is a positive number
        // under StringToInt; otherwise both keep their earlier values.
        if (dt.Rows.Count > 0 && FunctionClassObj.StringToInt(dt.Rows[0]["Extention_No"].ToString()) > 0)
        {
            PID = dt.Rows[0]["PID"].ToString();
            Agntname = dt.Rows[0]["Agent_name"].ToString();
        }
    }

    /// <summary>
    /// Uses HttpContext.Current, so it works only while a request is being handled; Clear removes
    /// any output already buffered, so the last call wins.
    /// </summary>
    public static void SetResponse<T>(T respo)
    {
        T obj = respo;
        string jsonResult = JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(jsonResult);
    }
}
