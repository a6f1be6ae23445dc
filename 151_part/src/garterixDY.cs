/*
 * Wraps the HTTP JSON endpoints of a remote call-control service for agent login, dialing, muting
 * and hangup, each authenticated by an API_TOKEN header that GetToken supplies per process id.
 * GetToken reads a cached token and its expiry from the Process table. When that token is expired
 * or missing, or a renewal is forced, it requests a new one with Basic credentials and writes it
 * back. Each call method posts its serialized body; when the reply text reports an expired or
 * invalid token, it forces one renewal and sends the request once more. Every call method turns
 * exceptions into a result string and writes the request and result into GarteRix_Log through
 * FunctionClassObj.
 */
using System;
using System.IO;
using System.Net;
using System.Data;
using Newtonsoft.Json;


/// <summary>
/// Instances carry only the database helper and base address; token state lives in the Process
/// table, so separate instances share it through the database.
/// </summary>
public class garterixDY
{

        /// <summary>
        /// Database helper: GetData returns rows for a query, and ExecuteCommand is given the log
        /// and token update statements.
        /// </summary>
        FunciotnClass FunctionClassObj = new FunciotnClass();

        /// <summary>
        /// Each endpoint path is appended to this root; the call endpoints sit under easygoapi and
        /// the token endpoint under masterapi.
        /// </summary>
        private string sBaseUrl = "https://client.garterix.com";

        public garterixDY()
        {
        }

        /// <summary>
        /// Logs an agent into a campaign. Returns "success", the service's msg text on any other
        /// status, or "Error Evvatra:" plus the exception message; every outcome is written to
        /// GarteRix_Log.
        /// </summary>
        public string CallGarteRixAPI(string ExtentionNo, string CampaignName, string RequestFor,string pid)
        {
                string _result = "";
                string sFinalPostRequest = "";
                // Counts token renewals: it is 0 until the first expired or invalid token reply
                // and 1 after, so a second such reply no longer retries and the loop sends at most
                // two requests.
                int status = 0;
        try
        {
                while (true)
                {

                        // SecurityProtocol is process-wide, so setting TLS 1.2 here also applies
                        // to later requests from methods that do not set it.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        var request = (HttpWebRequest)WebRequest.Create(sBaseUrl + "/easygoapi/request/agentLogin");


                        request.ContentType = "application/json";
                        // With an empty ForceToken, GetToken returns the stored token if it is
                        // still valid and renews it otherwise; on failure it returns an empty
                        // string, and the request still goes out with that header.
                        request.Headers.Add("API_TOKEN", GetToken("",pid));
                        request.Method = "POST";

                        // The anonymous object's property names become the JSON keys exactly as
                        // written.
                        var f = new { ExtentionNo = ExtentionNo, CampaignName = CampaignName, RequestFor = RequestFor};


                        sFinalPostRequest = JsonConvert.SerializeObject(f);

                        // The body must be written and the request stream closed before
                        // GetResponse; Dispose closes it ahead of the using block's own disposal.
                        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                        {
                                streamWriter.Write(sFinalPostRequest);
                                streamWriter.Flush();
                                streamWriter.Dispose();

                        }

                        // GetResponse throws WebException on HTTP error statuses, which the
                        // general catch turns into an "Error Evvatra:" result.
                        var httpResponse = request.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                                _result = streamReader.ReadToEnd();
                                // This is a substring test on the raw body, so it also fires if
                                // those words appear anywhere in the reply, not only in a status
                                // field.
                                if(_result.Contains("Token Expired") || _result.Contains("Invalid Token"))
                                {
                                        if(status == 0)
                                        {
                                                status = 1;
                                                // The forced call stores a fresh token in Process,
                                                // and the next iteration's GetToken call reads it
                                                // back; the return value is not needed here.
                                                GetToken("forced",pid);
                                                continue;
                                        }
                                }
                                // If the second reply still reports a bad token, control reaches
                                // this point and its msg text becomes the result. A non-JSON body
                                // throws here and ends in the catch.
                                dynamic abcd = JsonConvert.DeserializeObject(_result);
                                if (abcd["status"] == "success")
                                {
                                        _result = abcd["status"];
                                }
                                else
                                {
                                        _result = abcd["msg"];
                                }
                                break;
                        }
                }

        }
        catch (Exception ex)
        {
                _result = "Error Evvatra:" + ex.Message;
        }
        // Quotes in the request and result are doubled so they stay inside the SQL string literal;
        // the ?? guard covers a result left null when the reply has no msg field.
        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + sFinalPostRequest.ToString().Replace("'", "''") + " Result :" + (_result ?? "").Replace("'", "''") + "')");

        return _result;

        }
        public string DialNo(string ExtentionNo, string Number, string DIDNo,string pid)
        {
                string _result = "";
                string sFinalPostRequest = "";
                // Same one-renewal retry as CallGarteRixAPI.
                int status =0;
        try
        {
                while (true)
                {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        var request = (HttpWebRequest)WebRequest.Create(sBaseUrl + "/easygoapi/request/dial");
                        request.ContentType = "application/json";
                        request.Headers.Add("API_TOKEN", GetToken("",pid));
                        request.Method = "POST";

                        var f = new { ExtentionNo = ExtentionNo, Number = Number, DIDNo = DIDNo};

                        sFinalPostRequest = JsonConvert.SerializeObject(f);

                        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                        {
                                streamWriter.Write(sFinalPostRequest);
                                streamWriter.Flush();
                                streamWriter.Dispose();

                        }

                        var httpResponse = request.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                                _result = streamReader.ReadToEnd();

                                if(_result.Contains("Token Expired") || _result.Contains("Invalid Token"))
                                {
                                        if(status == 0)
                                        {
                                                status = 1;
                                                GetToken("forced",pid);
                                                continue;
                                        }
                                }
                                dynamic abcd = JsonConvert.DeserializeObject(_result);
                                // Joins status and msg, so a reply with status failed and msg busy
                                // gives "failed :busy"; a missing field contributes empty text.
                                _result = abcd["status"]+" :" + abcd["msg"];
                                break;
                        }
                }

        }
        catch (WebException ex)
        {
                // Default result for transport errors and error statuses; it is replaced below
                // when the error response carries a JSON msg.
                _result = "Error Evvatra:" + ex.Message;
                if (ex.Response != null)
                {
                        // An error status can still carry a body, which is read here so the
                        // service's own msg reaches the caller with an "ERROR Evvatra:" prefix.
                        using (var errorResponse = (HttpWebResponse)ex.Response)
                        {
                                using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                                {
                                        string strJsonResponse = reader.ReadToEnd();
                                        // If the error body is not JSON the exception message
                                        // set above is kept.
                                        try
                                        {
                                                dynamic abcd = JsonConvert.DeserializeObject(strJsonResponse);
                                                _result = "ERROR Evvatra:" + abcd["msg"];
                                        }
                                        catch (Exception)
                                        {
                                        }
                                }
                        }
                }

        }
        catch (Exception ex)
        {
                _result = "Error Evvatra:" + ex.Message;
        }
        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + sFinalPostRequest.ToString().Replace("'", "''") + " Result :" + (_result ?? "").Replace("'", "''") + "')");

        return _result;

        }


        public string MuteUnmuteCall(string ExtentionNo , string act , string pid)
        {
                string _result = "";
                // Unlike CallGarteRixAPI and DialNo, this method returns the raw response body;
                // nothing is parsed, so a non-JSON reply is not an error here.
                string sFinalPostRequest = ""; int status =0;
        try
        {
                while (true)
                {

                        // No SecurityProtocol is set here; the process-wide value from an earlier
                        // call, or the default, applies.
                        var request = (HttpWebRequest)WebRequest.Create(sBaseUrl + "/easygoapi/request/mute");
                        request.ContentType = "application/json";
                        request.Headers.Add("API_TOKEN", GetToken("",pid));
                        request.Method = "POST";

                        var f = new { ExtentionNo = ExtentionNo, act = act };

                        sFinalPostRequest = JsonConvert.SerializeObject(f);

                        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                        {
                                streamWriter.Write(sFinalPostRequest);
                                streamWriter.Flush();
                                streamWriter.Dispose();

                        }

                        var httpResponse = request.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                                _result = streamReader.ReadToEnd();
                                if(_result.Contains("Token Expired") || _result.Contains("Invalid Token"))
                                {
                                        if(status == 0)
                                        {
                                                status = 1;
                                                GetToken("forced",pid);
                                                continue;
                                        }
                                }
                                // After one forced renewal, a second bad-token reply is returned
                                // as the raw body.
                                break;
                        }
                }

        }
        catch (Exception ex)
        {
                _result = "Error Evvatra:" + ex.Message;
        }
        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + sFinalPostRequest.ToString().Replace("'", "''") + " Result :" + (_result ?? "").Replace("'", "''") + "')");
        return _result;

        }

        public string HangupCall(string ExtentionNo,string pid)
        {
                string _result = "";
                string sFinalPostRequest = ""; int status =0;
        try
        {
                while (true)
                {

                        var request = (HttpWebRequest)WebRequest.Create(sBaseUrl + "/easygoapi/request/hangup");
                        request.ContentType = "application/json";
                        request.Headers.Add("API_TOKEN", GetToken("",pid));
                        request.Method = "POST";

                        // The body carries only the extension number.
                        var f = new { ExtentionNo = ExtentionNo};

                        sFinalPostRequest = JsonConvert.SerializeObject(f);

                        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                        {
                                streamWriter.Write(sFinalPostRequest);
                                streamWriter.Flush();
                                streamWriter.Dispose();

                        }

                        var httpResponse = request.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                                _result = streamReader.ReadToEnd();
                                if(_result.Contains("Token Expired") || _result.Contains("Invalid Token"))
                                {
                                        if(status == 0)
                                        {
                                                status = 1;
                                                GetToken("forced",pid);
                                                continue;
                                        }
                                }
                                // Like MuteUnmuteCall, this returns the raw body without parsing.
                                break;
                        }
                }

        }
        catch (Exception ex)
        {
                _result = "Error Evvatra:" + ex.Message;
        }
        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + sFinalPostRequest.ToString().Replace("'", "''") + " Result :" + (_result ?? "").Replace("'", "''") + "')");
        return _result;

        }
        /// <summary>
        /// A non-empty ForceToken skips the cached value and requests a new one. The return value
        /// is whatever fAPIToken holds at the end: the new token on success, the stored (possibly
        /// empty) token if the reply lacks "success", and on exception whatever had been read
        /// before it.
        /// </summary>
        public string GetToken(string ForceToken,string pid)
        {

                string _result = "";
                string sFinalPostRequest = "";
                string fAPIToken="";
        try
        {
                // Expiry is checked in SQL: a past Evvatra_Token_Time yields an empty token, which
                // forces renewal below. If no row matches pid, Rows[0] throws and the catch
                // returns an empty token.
                DataTable DT = FunctionClassObj.GetData(@"SELECT CASE WHEN Evvatra_Token_Time<GETDATE() THEN '' ELSE Evvatra_Token END Evvatra_Token,Evvatra_User,Evvatra_Pass FROM Process WHERE PID='" + pid.Replace("'", "''") + "'");
                fAPIToken = DT.Rows[0]["Evvatra_Token"].ToString();
                // For example, a stored token whose time has passed reads back as "", so renewal
                // runs. A valid token with ForceToken "forced" also renews, and if that renewal
                // fails the old valid token is returned.
                if(fAPIToken == "" || ForceToken != "")
                {
                        var request = (HttpWebRequest)WebRequest.Create(sBaseUrl + "/masterapi/gentoken");
                        request.ContentType = "application/json";
                        // The credentials come from the same Process row, and CreateBasicToken
                        // encodes them.
                        request.Headers.Add(HttpRequestHeader.Authorization, CreateBasicToken(DT.Rows[0]["Evvatra_User"].ToString(), DT.Rows[0]["Evvatra_Pass"].ToString()));
                        request.Method = "POST";
                        // The endpoint receives an empty JSON object, "{}", as its body.
                        var f = new { };

                        sFinalPostRequest = JsonConvert.SerializeObject(f);

                        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                        {
                                streamWriter.Write(sFinalPostRequest);
                                streamWriter.Flush();
                                streamWriter.Dispose();

                        }

                        var httpResponse = request.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                                _result = streamReader.ReadToEnd();
                                // Success is detected by substring, so a reply without that word
                                // leaves the token unchanged, and nothing is stored or logged.
                                if(_result.Contains("success"))
                                {
                                        dynamic abcd = JsonConvert.DeserializeObject(_result);
                                        fAPIToken = abcd["API_TOKEN"].ToString();
                                        // The service's expiry_time is stored as text, and the
                                        // SELECT above compares it with GETDATE() on the next
                                        // read. The cast to object selects the non-dynamic
                                        // Convert.ToString overload.
                                        FunctionClassObj.ExecuteCommand("UPDATE process SET Evvatra_Token_Time='"+Convert.ToString((object)abcd["expiry_time"]).Replace("'", "''")+"',Evvatra_Token='"+fAPIToken.Replace("'", "''")+"' WHERE PID='"+pid.Replace("'", "''")+"'");
                                        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + sFinalPostRequest.ToString().Replace("'", "''") + " Result :" + _result.Replace("'","''") + "')");
                                }
                        }
                }

        }
        catch (Exception ex)
        {
                // Errors are logged but not rethrown; the caller gets fAPIToken as it stood, which
                // is empty if the failure came before or during the row read.
                _result = ex.Message;
                FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + sFinalPostRequest.ToString().Replace("'", "''") + " Result :" + _result.Replace("'","''") + "')");

        }


        return fAPIToken;


        }
        /// <summary>
        /// Builds an HTTP Basic Authorization value from "user:pass" in ASCII, Base64-encoded; user
        /// a and pass b give "Basic YTpi". Characters outside ASCII become "?" before encoding.
        /// </summary>
        private string CreateBasicToken(string ConsumerKey, string ConsumerKeySecret)
        {
                return "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(ConsumerKey + ":" + ConsumerKeySecret));
        }

}
