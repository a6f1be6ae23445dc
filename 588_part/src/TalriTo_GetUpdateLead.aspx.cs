/*
 * When the query string carries MasterId, the page gets a bearer token through a
 * client-credentials call. It then loads the lead's master row and one log row from the Process
 * tables and posts them as JSON to the dispose-lead endpoint. Each exchange is recorded in
 * TalriTo_Log, and the page then redirects to LeadUpdate.aspx. The token field is shared state:
 * GetAccessToken fills it and GetUpdateDetails reads it, so the token call has to run first.
 * Failures in either HTTP call are caught and logged rather than passed on to the caller.
 */
using System;
using System.Data;
using System.Web.Services;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using System.Web.UI.WebControls;

public partial class TalriTo_GetUpdateLead : System.Web.UI.Page
{
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Stays empty until a token response is parsed, and an empty value is still sent as the bearer
    /// in the dispose request.
    /// </summary>
    string token = "";
    /// <summary>
    /// Picks the table pair GetUpdateDetails reads, so "35" makes the queries hit Process_35_master
    /// and Process_35_Log.
    /// </summary>
    string PId = "35";
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without MasterId the page does nothing, and the order of the next two calls matters
        // because the dispose request reads the token field.
        if (Request.QueryString["MasterId"] != null)
        {            
            GetAccessToken();
            GetUpdateDetails();
            Response.Redirect("LeadUpdate.aspx?MasterId=" + Request.QueryString["MasterId"]);
        }
    }
    public string GetAccessToken()
    {
        try
        {
            // The base address comes from the TalriToAuthUrl app setting, and the grant and client
            // values travel in the query string with no request body.
            var request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["TalriToAuthUrl"] + "/apis/auth/partner/token/?grant_type=client_credentials&client_id=YOUR_CLIENT_ID&client_secret=YOUR_CLIENT_SECRET");
            request.ContentType = "application/json";
            request.Method = "POST";     
            // Mono sends a POST with no body without Content-Length (.NET sends 0); servers answer 411.
            request.ContentLength = 0;
            var response = (HttpWebResponse)request.GetResponse();            
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                string Output = reader.ReadToEnd();
                // DeserializeObject returns null for an empty or literal null body, which leaves
                // the token field unchanged.
                tokenRootObject root = JsonConvert.DeserializeObject<tokenRootObject>(Output);
                if (root != null)
                {
                    token = root.access_token;
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a non-success status that GetResponse raises as a
            // WebException, is logged under "Token" and the current token value is returned
            // instead of throwing.
            TalritoLog("", "Token", ex.Message, "Token", token);
        }
        return token;
    }
    public void TalritoLog(string Phone_No, string Request, string Response, string RequestFor, string TOKEN)
    {
        // Single quotes are removed from every argument before it is placed inside a SQL string
        // literal, and a null argument throws on Replace. GETDATE() stamps the row with database
        // time.
        FunctionClassObj.ExecuteCommand("INSERT INTO TalriTo_Log(Phone_No,LogDate,Request,Response ,RequestFor,TOKEN ) VALUES('" + Phone_No.Replace("'", "") + "',GETDATE(),'" + Request.Replace("'", "") + "','" + Response.Replace("'", "") + "','" + RequestFor.Replace("'","") + "','" + TOKEN.Replace("'","") + "')");
    }
    /// <summary>
    /// Only access_token is read from this shape.
    /// </summary>
    public class tokenRootObject
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
    }
    public class MarketingParams
    {
        public string network { get; set; }
        public string category { get; set; }
        public string source { get; set; }
    }
    public class UserAgent
    {
        public string os { get; set; }
        public string ip_address { get; set; }
        public string device { get; set; }
    }
    /// <summary>
    /// Property names match the JSON keys sent, because the serializer uses them as they stand.
    /// </summary>
    public class RootObject
    {
        public string mobile { get; set; }
        public string disposition { get; set; }
        public string sub_disposition { get; set; }
        public string scheduled_time { get; set; }
        public string medical_appointment_time { get; set; }
        public string equote_number { get; set; }
        public string appointment_centre { get; set; }
        public string bought_insurer { get; set; }
        public string product { get; set; }
        public string process { get; set; }
        public string agent_email { get; set; }
    }
    public void GetUpdateDetails()
    {
        DataTable dtmasterUpdateDet = FunctionClassObj.GetData("SELECT * FROM Process_" + PId + "_master WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]));
        DataTable dtData;
        // With LogId that exact log row is used; otherwise the row with the latest Start_time for
        // the master is chosen.
        if (Request.QueryString["LogId"] != null)
        {
            dtData = FunctionClassObj.GetData("SELECT Top 1 * FROM Process_" + PId + "_Log WHERE Log_Id=" + FunctionClassObj.StringToInt(Request.QueryString["LogId"]) + " ORDER BY Start_time DESC");
        }
        else
        {
            dtData = FunctionClassObj.GetData("SELECT Top 1 * FROM Process_" + PId + "_Log WHERE Master_id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + " ORDER BY Start_time DESC");
        }
        string resData = "";
        string postData = "";
        // With no master row nothing is sent, logged or written to the response.
        if (dtmasterUpdateDet.Rows.Count > 0)
        {
            try
            {
                // POST  
                var request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["TalriToApiUrl"] + "/apis/outsourced/dispose-lead/vendor/");
                request.ContentType = "application/json";
                request.Method = "POST";
                request.Headers.Add("Authorization", "Bearer " + token);
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    RootObject root = new RootObject();
                    root.mobile = dtmasterUpdateDet.Rows[0]["Phone_No"].ToString();
                    // If no log row was found, Rows[0] throws here, and the general catch records
                    // its message as an API ERROR.
                    root.disposition = dtData.Rows[0]["CallStatus"].ToString();
                    root.sub_disposition = dtData.Rows[0]["SAN_Sub_Disposition"].ToString();
                    root.scheduled_time = FunctionClassObj.DateToMDY(dtmasterUpdateDet.Rows[0]["scheduled_time"].ToString());
                    root.medical_appointment_time = FunctionClassObj.DateToMDY(dtmasterUpdateDet.Rows[0]["medical_appointment_time"].ToString());
                    root.equote_number = dtmasterUpdateDet.Rows[0]["equote_number"].ToString();
                    root.appointment_centre = dtmasterUpdateDet.Rows[0]["appointment_centre"].ToString();
                    root.bought_insurer = dtmasterUpdateDet.Rows[0]["bought_insurer"].ToString();
                    root.product = dtmasterUpdateDet.Rows[0]["product"].ToString();
                    // An empty sprocess value falls back to "sales".
                    root.process = dtmasterUpdateDet.Rows[0]["sprocess"].ToString() == "" ? "sales" : dtmasterUpdateDet.Rows[0]["sprocess"].ToString();
                    // agent_email is filled from the Agent_Name column.
                    root.agent_email = dtmasterUpdateDet.Rows[0]["Agent_Name"].ToString();
                    postData = JsonConvert.SerializeObject(root);
                    streamWriter.Write(postData);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                var response = (HttpWebResponse)request.GetResponse();
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    resData = reader.ReadToEnd();
                }
            }
            catch(WebException ex)
            {
                // For an HTTP error status the error body is kept with an "API ERROR:" prefix. A
                // WebException with no response leaves resData empty.
                if (ex.Response != null)
                {
                    using (var response = (HttpWebResponse)ex.Response)
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        resData = reader.ReadToEnd();
                        resData = "API ERROR:" + resData;
                    }
                }
            }
            catch (Exception ex)
            {
                resData = "API ERROR:" + ex.Message;
            }
            finally
            {
                // This runs on success and on both failure paths, so each attempt is logged with
                // the posted JSON. That JSON is empty if the failure came before serialization.
                // The result text is also written to the output before Page_Load redirects.
                TalritoLog(dtmasterUpdateDet.Rows[0]["Phone_No"].ToString(), postData, resData, "dispose-lead", token);
                Response.Write(resData);
            }
        }
    }
}
