/*
 * Sends agent-login, dial, mute and hangup requests as JSON POSTs to a remote telephony API and
 * returns a result string for each. Every action method asks GetToken for the API_TOKEN header.
 * GetToken reads a cached token and its expiry from the Process row for the given pid, and only
 * calls the token endpoint when that token is missing or expired or a refresh is forced. When a
 * response body or error body mentions an expired or invalid token, the action forces one refresh
 * and repeats the request a single time. Each action then writes its request JSON and final result
 * to GarteRix_Log through FunctionClassObj before returning.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.IO;
using System.Net;
using Newtonsoft.Json;

/// <summary>
/// Tokens are kept in the database rather than in the object, so one instance can serve calls for
/// any number of pids.
/// </summary>
public class garterix
{
    /// <summary>
    /// Used by every method for both reads (GetData) and writes (ExecuteCommand); each value
    /// concatenated into that SQL has its single quotes doubled first.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    private string sBaseUrl = "https://client.garterix.com";
    /// <summary>
    /// Read once when the object is created, and a missing app setting gives an empty prefix. It is
    /// put in front of every extension sent, so prefix "9" and extension "101" go out as ext
    /// "9101".
    /// </summary>
    private readonly string ExtentionPrefix=System.Configuration.ConfigurationManager.AppSettings["ExtentionPrefixForEvvaTra"]??"";
    public garterix()
    {
    }
    /// <summary>
    /// This logs an extension into a campaign. It returns "success", the provider's msg, or an
    /// error string beginning with "ERROR Evvatra:" or "Error Evvatra:". It never throws, and it
    /// writes one log row for each call.
    /// </summary>
    public string CallGarteRixAPI(string ExtentionNo, string CampaignName, string RequestFor, string pid)
    {
        // POST stays empty until serialization runs, so a failure before that logs an empty
        // request. ResultStr is overwritten on each pass of the loop.
        string ResultStr = "", POST = "";
        // Limits token-driven retries to one. The first token error sets this to 1 and loops
        // again, and a second token error falls through to the normal result handling.
        int try_count = 0;
        // The loop runs at most twice: every path other than the two continue statements reaches
        // the break at its end.
        while (true)
        {
            try
            {
                // ServicePointManager.SecurityProtocol is a process-wide static, so this setting
                // also applies to later requests made anywhere in the application domain,
                // including the ones in GetToken, MuteUnmuteCall and HangupCall.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(sBaseUrl + "/easygoapi/request/agentLogin");
                httpWebRequest.ContentType = "application/json";
                // GetToken runs on every pass. After a forced refresh, the next pass reads the
                // newly stored token back from the Process table instead of using the value that
                // GetToken("forced") returned.
                httpWebRequest.Headers.Add("API_TOKEN", GetToken("",pid));
                httpWebRequest.Method = "POST";

                var data = new
                {
                    ext = ExtentionPrefix+ExtentionNo,
                    campaign_name = CampaignName,
                    request_for = RequestFor
                };
                POST = JsonConvert.SerializeObject(data);
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(POST);
                    streamWriter.Flush();
                    streamWriter.Dispose();
                }

                // GetResponse throws WebException for HTTP error statuses, so error replies go to
                // the catch below, which reads the error body instead of this stream.
                WebResponse httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    ResultStr = streamReader.ReadToEnd();
                    // The check runs on the raw text before JSON parsing, so it matches these
                    // phrases anywhere in the body, including inside msg.
                    if (ResultStr.Contains("Token Expired") || ResultStr.Contains("Invalid Token"))
                    {
                        if (try_count == 0)
                        {
                            try_count = 1;
                            GetToken("forced",pid);
                            continue;
                        }
                    }
                    // If the body is not JSON or has no status field, the exception is caught by
                    // the general catch, and the result becomes "Error Evvatra:" followed by the
                    // exception message.
                    dynamic json = JsonConvert.DeserializeObject(ResultStr);
                    // On success the result is the literal status value "success". Otherwise the
                    // provider's msg is returned as is, without an error prefix, and it can be
                    // null if the reply has no msg.
                    if (json.status == "success")
                        ResultStr = json.status;
                    else
                        ResultStr = json.msg;
                }
            }
            catch (WebException e)
            {
                // The error body is parsed for msg, and the exception message is used if the body
                // is not JSON. The token phrases are then checked on this composed string, so an
                // error body whose msg reports a bad token also triggers the single retry.
                if (e.Response != null)
                {
                    using (var httpResponse = (HttpWebResponse)e.Response)
                    {
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            var errorText = streamReader.ReadToEnd();
                            try
                            {
                                dynamic json = JsonConvert.DeserializeObject(errorText);
                                ResultStr = "ERROR Evvatra:" + json.msg;
                            }
                            catch { ResultStr = "ERROR Evvatra:" + e.Message; }
                            if (ResultStr.Contains("Token Expired") || ResultStr.Contains("Invalid Token"))
                            {
                                if (try_count == 0)
                                {
                                    try_count = 1;
                                    GetToken("forced", pid);
                                    continue;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e) { ResultStr  = "Error Evvatra:"+ e.Message; }
            break;
        }

        // Runs once per call, after the loop, so a retried request is logged only with its final
        // result. The null fallback covers a missing msg, and quotes are doubled because both
        // values sit inside a SQL string literal.
        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + POST.ToString().Replace("'", "''") + " Result :" + (ResultStr ?? "").Replace("'", "''") + "')");

        return ResultStr;
    }
    /// <summary>
    /// Places a call from the prefixed extension to Number using DIDNo, with the same token retry
    /// and logging as CallGarteRixAPI. Unlike CallGarteRixAPI, a WebException without a response
    /// still yields "Error Evvatra:" followed by its message.
    /// </summary>
    public string DialNo(string ExtentionNo, string Number, string DIDNo, string pid)
    {
        string ResultStr = "", POST = "";
        int try_count = 0;
        while (true)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(sBaseUrl + "/easygoapi/request/dial");
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("API_TOKEN", GetToken("",pid));
                httpWebRequest.Method = "POST";

                var data = new
                {
                    ext = ExtentionPrefix + ExtentionNo,
                    msisdn = Number,
                    did = DIDNo
                };
                POST = JsonConvert.SerializeObject(data);
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(POST);
                    streamWriter.Flush();
                    streamWriter.Dispose();
                }

                WebResponse httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    ResultStr = streamReader.ReadToEnd();
                    if (ResultStr.Contains("Token Expired") || ResultStr.Contains("Invalid Token"))
                    {
                        if (try_count == 0)
                        {
                            try_count = 1;
                            GetToken("forced",pid);
                            continue;
                        }
                    }
                    dynamic json = JsonConvert.DeserializeObject(ResultStr);
                    // Both fields are joined whatever the status is, so status "success" and msg
                    // "ok" give "success :ok", and status "failed" gives "failed :" followed by
                    // the msg.
                    ResultStr = json.status + " :" + json.msg;
                }
            }
            catch (WebException e)
            {
                if (e.Response != null)
                {
                    using (var httpResponse = (HttpWebResponse)e.Response)
                    {
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            var errorText = streamReader.ReadToEnd();
                            try
                            {
                                dynamic json = JsonConvert.DeserializeObject(errorText);
                                ResultStr = "ERROR Evvatra:" + json.msg;
                            }
                            catch { ResultStr = "ERROR Evvatra:" + e.Message; }
                            if (ResultStr.Contains("Token Expired") || ResultStr.Contains("Invalid Token"))
                            {
                                if (try_count == 0)
                                {
                                    try_count = 1;
                                    GetToken("forced", pid);
                                    continue;
                                }
                            }
                        }
                    }
                }
                else
                    ResultStr = "Error Evvatra:" + e.Message;
            }
            catch (Exception e) { ResultStr = "Error Evvatra:" + e.Message; }
            break;
        }

        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + POST.ToString().Replace("'", "''") + " Result :" + (ResultStr ?? "").Replace("'", "''") + "')");

        return ResultStr;
    }
    /// <summary>
    /// Sends act unchanged for the prefixed extension and does not parse the reply: on success the
    /// raw response body is returned and logged. It does not set the security protocol itself, so
    /// the request uses whatever ServicePointManager.SecurityProtocol value is current.
    /// </summary>
    public string MuteUnmuteCall(string ExtentionNo, string act, string pid)
    {
        string ResultStr = "", POST = "";
        int try_count = 0;
        while (true)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(sBaseUrl +"/easygoapi/request/mute");
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("API_TOKEN", GetToken("",pid));
                httpWebRequest.Method = "POST";

                var data = new
                {
                    ext = ExtentionPrefix + ExtentionNo,
                    act = act
                };
                POST = JsonConvert.SerializeObject(data);
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(POST);
                    streamWriter.Flush();
                    streamWriter.Dispose();
                }

                WebResponse httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    // This raw body becomes the return value unless it triggers the token retry; a
                    // second token reply is returned as is.
                    ResultStr = streamReader.ReadToEnd();
                    if (ResultStr.Contains("Token Expired") || ResultStr.Contains("Invalid Token"))
                    {
                        if (try_count == 0)
                        {
                            try_count = 1;
                            GetToken("forced", pid);
                            continue;
                        }
                    }
                }
            }
            catch (WebException e)
            {
                if (e.Response != null)
                {
                    using (var httpResponse = (HttpWebResponse)e.Response)
                    {
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            var errorText = streamReader.ReadToEnd();
                            try
                            {
                                dynamic json = JsonConvert.DeserializeObject(errorText);
                                ResultStr = "ERROR Evvatra:" + json.msg;
                            }
                            catch { ResultStr = "ERROR Evvatra:" + e.Message; }
                            if (ResultStr.Contains("Token Expired") || ResultStr.Contains("Invalid Token"))
                            {
                                if (try_count == 0)
                                {
                                    try_count = 1;
                                    GetToken("forced", pid);
                                    continue;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e) { ResultStr = "Error Evvatra:" + e.Message; }
            break;
        }

        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + POST.ToString().Replace("'", "''") + " Result :" + (ResultStr ?? "").Replace("'", "''") + "')");

        return ResultStr;
    }
    /// <summary>
    /// Sends only the prefixed extension. Like MuteUnmuteCall, it returns the raw response body on
    /// success and the composed error string otherwise.
    /// </summary>
    public string HangupCall(string ExtentionNo, string pid)
    {
        string ResultStr = "", POST = "";
        int try_count = 0;
        while (true)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(sBaseUrl +"/easygoapi/request/hangup");
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Headers.Add("API_TOKEN", GetToken("",pid));
                httpWebRequest.Method = "POST";

                var data = new
                {
                    ext = ExtentionPrefix + ExtentionNo
                };
                POST = JsonConvert.SerializeObject(data);
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(POST);
                    streamWriter.Flush();
                    streamWriter.Dispose();
                }

                WebResponse httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    ResultStr = streamReader.ReadToEnd();
                    if (ResultStr.Contains("Token Expired") || ResultStr.Contains("Invalid Token"))
                    {
                        if (try_count == 0)
                        {
                            try_count = 1;
                            GetToken("forced", pid);
                            continue;
                        }
                    }
                }
            }
            catch (WebException e)
            {
                if (e.Response != null)
                {
                    using (var httpResponse = (HttpWebResponse)e.Response)
                    {
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            var errorText = streamReader.ReadToEnd();
                            try
                            {
                                dynamic json = JsonConvert.DeserializeObject(errorText);
                                ResultStr = "ERROR Evvatra:" + json.msg;
                            }
                            catch { ResultStr = "ERROR Evvatra:" + e.Message; }
                            if (ResultStr.Contains("Token Expired") || ResultStr.Contains("Invalid Token"))
                            {
                                if (try_count == 0)
                                {
                                    try_count = 1;
                                    GetToken("forced", pid);
                                    continue;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e) { ResultStr = "Error Evvatra:" + e.Message; }
            break;
        }

        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + POST.ToString().Replace("'", "''") + " Result :" + (ResultStr ?? "").Replace("'", "''") + "')");

        return ResultStr;
    }
    /// <summary>
    /// Returns the API token for pid and never an error text. It returns the cached token when that
    /// token is present and unexpired and ForceToken is empty; otherwise it generates a new one and
    /// stores it back into the Process row. Any non-empty ForceToken forces a refresh. If the
    /// refresh does not succeed, the method returns what it read from the table, which is empty
    /// when the cached token had expired or no row matched.
    /// </summary>
    public string GetToken(string ForceToken,string pid)
    {
        string ResultStr = "", POST = "";
        string TokenVal = "";
        try
        {
            // Any cached token whose Evvatra_Token_Time has already passed is returned as an empty
            // string, so an expired token is treated the same as a missing one. The PID has its
            // single quotes doubled because it is concatenated into the SQL text. If no Process
            // row matches the PID, Rows[0] throws and the general catch below handles it.
            DataTable dt = FunctionClassObj.GetData("SELECT CASE WHEN Evvatra_Token_Time<GETDATE() THEN '' ELSE Evvatra_Token END Evvatra_Token,Evvatra_User,Evvatra_Pass FROM Process WHERE PID='" + (pid ?? "").Replace("'", "''") + "'");
            TokenVal = dt.Rows[0]["Evvatra_Token"].ToString() ;
            if (TokenVal == "" || ForceToken != "")
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(sBaseUrl + "/masterapi/gentoken");
                httpWebRequest.ContentType = "application/json";
                // The credentials come from the same Process row and are sent in the Authorization
                // header built by CreateBasicToken.
                httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, CreateBasicToken(dt.Rows[0]["Evvatra_User"].ToString(), dt.Rows[0]["Evvatra_Pass"].ToString()));
                httpWebRequest.Method = "POST";
                // The token endpoint receives an empty JSON object, "{}", as its body.
                var data = new { };
                POST = JsonConvert.SerializeObject(data);
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(POST);
                    streamWriter.Flush();
                    streamWriter.Dispose();
                }

                WebResponse httpResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    ResultStr = streamReader.ReadToEnd();
                    // Only a body containing "success" anywhere is parsed. Any other body leaves
                    // TokenVal at the cached value, and nothing is stored or logged.
                    if (ResultStr.Contains("success"))
                    {
                        dynamic json = JsonConvert.DeserializeObject(ResultStr);
                        TokenVal = json["API_TOKEN"].ToString();
                        // expiry_time is stored as the token time that the SELECT above later
                        // compares with GETDATE(), so it decides when this token is next treated
                        // as expired and replaced.
                        FunctionClassObj.ExecuteCommand("UPDATE process SET Evvatra_Token_Time='" + Convert.ToString(json["expiry_time"]).Replace("'", "''") + "',Evvatra_Token='" + TokenVal.Replace("'", "''") + "' WHERE PID='" + (pid ?? "").Replace("'", "''") + "'");

                        FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + POST.ToString().Replace("'", "''") + " Result :" + ResultStr.Replace("'", "''") + "')");
                    }
                }
            }
        }
        catch (WebException e)
        {
            // HTTP errors from the token endpoint are read into ResultStr but are neither logged
            // nor returned; the caller only sees the unchanged TokenVal.
            if (e.Response != null)
            {
                using (var httpResponse = (HttpWebResponse)e.Response)
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var errorText = streamReader.ReadToEnd();
                        try
                        {
                            dynamic json = JsonConvert.DeserializeObject(errorText);
                            ResultStr = "ERROR Evvatra:" + json.msg;
                        }
                        catch { ResultStr = "ERROR Evvatra:" + e.Message; }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Other failures, such as no Process row for pid, are logged here. POST is still empty
            // when the failure happens before the request body is built.
            ResultStr = e.Message;
            FunctionClassObj.ExecuteCommand("INSERT INTO GarteRix_Log(Log_Date,JsonData)VALUES(GETDATE(),'Request:" + POST.ToString().Replace("'", "''") + " Result :" + ResultStr.Replace("'", "''") + "')");
        }
        return TokenVal;
    }
    /// <summary>
    /// Builds an HTTP Basic authorization value from "key:secret" encoded as ASCII then Base64, so
    /// "a" and "b" give "a:b" and then "Basic YTpi". Non-ASCII characters become '?' before
    /// encoding.
    /// </summary>
    string CreateBasicToken(string ConsumerKey,string ConsumerKeySecret)
    {
        return "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(ConsumerKey + ":" + ConsumerKeySecret));
    }
}
