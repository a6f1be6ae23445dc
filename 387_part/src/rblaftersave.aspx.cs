/*
 * Looks up a call log record from the LogId and PID query values, posts it as JSON to the URL in
 * the RblAfterSaveUrl setting, and returns the outcome as JSON. Page_Load runs CallAPI only when
 * both values are present. CallAPI fills req and response as it goes, so the finally block logs
 * whatever was reached (the remote reply, an error text or the no-record message) and then sends
 * it through SetResponse.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class evlalio_rblaftersave : System.Web.UI.Page
{
    FunciotnClass functionClassObj = new FunciotnClass();
    /// <summary>
    /// If the setting is absent, WebRequest.Create fails inside CallAPI and that exception message
    /// becomes the response.
    /// </summary>
    string API = System.Configuration.ConfigurationManager.AppSettings["RblAfterSaveUrl"];
    protected void Page_Load(object sender, EventArgs e)
    {
        
        if (Request.QueryString["LogId"] != null && Request.QueryString["PID"] != null)
        {
            CallAPI();
        }
        else
        {
            SetResponse("either LogId or PID or both(logId,PID) not passed");
        }
    }
    public void CallAPI()
    {
        string response = "";
        // Stays empty when no row is found or a failure happens before serialisation, so the log
        // then stores an empty request.
        string req = "";
        try
        {
            System.Data.DataTable dt = functionClassObj.GetData("exec usp_getcalllogdetail " + functionClassObj.StringToInt(Request.QueryString["LogId"]) + "," + functionClassObj.StringToInt(Request.QueryString["PID"]));
            if (dt.Rows.Count > 0)
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                var httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(API);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                using (var streamWriter = new System.IO.StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    // Removes every square bracket from the serialised table, so a one-row table
                    // is sent as a single JSON object rather than an array.
                    req = Newtonsoft.Json.JsonConvert.SerializeObject(dt).Replace("[", "").Replace("]", "");
                    streamWriter.Write(req);
                    streamWriter.Dispose();
                }

                using (var streamReader = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                {
                    response = streamReader.ReadToEnd();
                    streamReader.Dispose();
                }
            }
            else
            {
                response = "No record found";
            }
        }
        catch (System.Net.WebException ex)
        {
            // An HTTP error status still carries the server's body, which is kept instead of the
            // exception text.
            if (ex.Response != null)
            {
                using (var streamReader = new System.IO.StreamReader(ex.Response.GetResponseStream()))
                {
                    response = streamReader.ReadToEnd();
                }
            }
            else
            {
                response = ex.Message;
            }
        }
        catch (Exception ex)
        {
            response = ex.Message;
        }
        finally
        {
			// Runs on success and failure alike, with single quotes doubled so the texts fit
			// inside the SQL string literals.
			functionClassObj.ExecuteCommand("INSERT INTO PRIDEREL_API_LOG(LogID,PID,JsonReq,jsonResp,LogDate) VALUES(" + functionClassObj.StringToInt(Request.QueryString["LogId"]) + "," + functionClassObj.StringToInt(Request.QueryString["PID"]) + ",'" + req.Replace("'", "''") + "','" + response.Replace("'","''") + "',getdate())");
            SetResponse(response);
        }
    }

    public static void SetResponse(string data)
    {
        var response = new Response<string>(data);
        var json = Newtonsoft.Json.JsonConvert.SerializeObject(response, Newtonsoft.Json.Formatting.None);
        // Clearing drops any buffered page output so the body holds only the JSON.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(json);
    }
   
}
