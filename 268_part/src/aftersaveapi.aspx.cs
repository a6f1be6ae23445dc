/*
 * Sends one call's outcome as JSON to an external endpoint set by the AfterSaveApiUrl app setting,
 * then echoes and logs the reply. On the first request that carries a LogId, Page_Load reads lead
 * and campaign fields from the process master and log tables and the newest matching call row
 * joined to cdr. It uses Call_Connected to choose the connect or disconnect route and posts the
 * serialized payload. The reply, or an error message, is shortened, written to the response and
 * stored with the sent JSON in After_Save_API_log.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class AfterSaveAPI : MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlForm form1;
    /// <summary>
    /// Pid is spliced into the table names Process_{Pid}_Master and Process_{Pid}_Log in both
    /// queries.
    /// </summary>
    String Pid = "19";
    /// <summary>
    /// result and json are fields so the finally block can log whatever was reached before a
    /// failure; json stays empty if the failure came before serialization.
    /// </summary>
    String result = "";
    String json = "";
    String Url = "";
    /// <summary>
    /// PostData lists the payload's field names, but the request body below is built from an
    /// anonymous object.
    /// </summary>
    public class PostData
    {
        public String leadId { get; set; }
        public String campaignName { get; set; }
        public String customerPhone { get; set; }
        public String callDialTime { get; set; }
        public String talkTime { get; set; }
        public String callId { get; set; }
        public String ringTime { get; set; }
        public String dispositionCode { get; set; }
        public String subDisposition { get; set; }
        public String systemDisposition { get; set; }
        public String isConnected { get; set; }
        public String agentLeadId { get; set; }
        public String recordingFileUrl { get; set; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                // This setting is process-wide and allows TLS 1.0 through 1.2 for the outgoing
                // HTTPS call.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                // Without a LogId nothing is sent, but the finally block still writes and logs an
                // empty result.
                if (Request.QueryString["LogId"] != null && Request.QueryString["LogId"].ToString() != "")
                {
                    // Parsing and reformatting means only an integer's text is concatenated into
                    // the SQL; non-numeric input throws a FormatException, which the catch
                    // records.
                    String LogId = Int64.Parse(Request.QueryString["LogId"].ToString()).ToString();
                    var Details = FunctionClassObj.GetData(@"SELECT CUSTOMER_NAME,City,CampaignName24,leadId24,PM.Phone_No FROM Process_" + Pid + @"_Master PM left join Process_" + Pid + @"_Log PL on PL.Master_Id=PM.Master_Id  Where log_id=" + LogId);
                    // TOP 1 with Start_Time DESC takes the latest attempt. A null CallStatus turns
                    // both disposition columns into 'System Dispose'. Ring and talk times are
                    // millisecond differences.
                    var CallDetails = FunctionClassObj.GetData(@"SELECT TOP 1 ISNULL(Call_Connected,0) Call_Connected,CONVERT(VARCHAR,PL.Start_Time,120) Start_Time,PL.Unique_Id,Crm_Unique_Id,(case when CallStatus IS NULL then 'System Dispose' else CallStatus end) CallStatus,(case when CallStatus IS NULL then 'System Dispose' else SAN_Sub_Disposition end) SAN_Sub_Disposition,datediff(ms,call_start_time,cdr.start_time) ring_time,datediff(ms,cdr.start_time,cdr.end_time) Talk_time,Pl.Agent_Name,Rec_file FROM Process_" + Pid + @"_Log PL left join cdr on cdr.Unique_Id=PL.unique_id Where log_id=" + LogId + " ORDER BY Start_time DESC");

                    Url = System.Configuration.ConfigurationManager.AppSettings["AfterSaveApiUrl"] + "connect/request";

                    // Convert.ToBoolean needs the text "True" or "False". A bit column prints that
                    // way, and ISNULL maps null to 0, which reads as False. If either query
                    // returned no rows, Rows[0] throws and the catch logs the error.
                    if (!Convert.ToBoolean(CallDetails.Rows[0]["Call_Connected"].ToString()))
                    {
                        Url = System.Configuration.ConfigurationManager.AppSettings["AfterSaveApiUrl"] + "disconnect/request";
                    }
                    var httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Url);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";
                    httpWebRequest.Headers.Add("authToken", "<AUTH_TOKEN>");
                    httpWebRequest.Headers.Add("authClient", "<AUTH_CLIENT>");

                    using (var streamWriter = new System.IO.StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        // isConnected is serialized as a JSON boolean, while every other field is
                        // a string.
                        var postData = new
                        {
                            leadId = Details.Rows[0]["leadId24"].ToString()
                                 ,
                            campaignName = Details.Rows[0]["CampaignName24"].ToString()
                                ,
                            customerPhone = Details.Rows[0]["Phone_No"].ToString()
                                ,
                            callDialTime = CallDetails.Rows[0]["Start_Time"].ToString()
                                 ,
                            talkTime = CallDetails.Rows[0]["Talk_time"].ToString()
                                ,
                            callId = CallDetails.Rows[0]["Crm_Unique_Id"].ToString()
                                ,
                            ringTime = CallDetails.Rows[0]["ring_time"].ToString()
                                ,
                            dispositionCode = CallDetails.Rows[0]["CallStatus"].ToString()
                                ,
                            subDisposition = CallDetails.Rows[0]["SAN_Sub_Disposition"].ToString()
                                ,
                            systemDisposition = Convert.ToBoolean(CallDetails.Rows[0]["Call_Connected"].ToString()) ? "CONNECTED" : "NOT CONNECTED"
                                ,
                            isConnected = Convert.ToBoolean(CallDetails.Rows[0]["Call_Connected"].ToString())
                                ,
                            agentLeadId = CallDetails.Rows[0]["Agent_name"].ToString()
                            ,
                            recordingFileUrl = @"http://10.10.10.12/monitor/" + CallDetails.Rows[0]["Rec_file"].ToString()
                        };

                        json = Newtonsoft.Json.JsonConvert.SerializeObject(postData);

                        // Closing the writer completes the request body before GetResponse sends
                        // the request.
                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }

                    // A non-success HTTP status makes GetResponse throw a WebException, so its
                    // message rather than the response body ends up in result.
                    var httpResponse = (System.Net.HttpWebResponse)httpWebRequest.GetResponse();
                    using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                
            }
            catch (Exception ex)
            {
                result = "Error:" + ex.Message;
            }
            finally
            {
                
                // For example, a 200-character reply keeps its first 149 characters.
                if (result.Length > 150)
                {
                    result = result.Substring(0, 149);
                }

                Response.Write(result);
                // Doubling single quotes keeps the reply and the JSON inside their SQL string
                // literals.
                FunctionClassObj.ExecuteCommand("INSERT INTO After_Save_API_log(Date,Response,Json_Data) VALUES(GETDATE(),'" + result.Replace("'", "''") + "','" + json.Replace("'", "''") + "')");
            }
        }
    }
}
