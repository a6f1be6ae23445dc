/*
 * Forwards call details from the query string to a configured NextINC endpoint as a JSON POST. It
 * then logs the request body and the endpoint's reply in NextINC_API_LOG and writes the reply back
 * to the caller. Page_Load runs ExecuteAPI on every request. ExecuteAPI fills a RootObject from
 * query parameters and serializes it with Json.NET. The fields str and returnMsg are shared by the
 * try, catch and finally blocks, so the log row holds whatever was reached before any failure.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.SqlClient;
using System.Net;
using Newtonsoft.Json;
public partial class TortaTro_NextINCAfterSave : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        ExecuteAPI();
    }

    protected void ExecuteAPI()
     {
        string returnMsg = "";
        string str = "";
         // The endpoint URL comes from the NextINCCallLogUrl app setting.
         string object_api = System.Configuration.ConfigurationManager.AppSettings["NextINCCallLogUrl"];

        try
        {
            var request = (HttpWebRequest)WebRequest.Create(object_api);
            request.ContentType = "application/json";
            request.Method = "POST";

            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                RootObject payload = new RootObject();
                // Each parameter must be present, because a missing one makes ToString throw. The
                // general catch then stores that exception's message as returnMsg, and str stays
                // empty, so the log row has no JSON.
                payload.sr_id = Request.QueryString["sr_id"].ToString();
                payload.unique_id = Request.QueryString["unique_id"].ToString();
                payload.ServiceType = Request.QueryString["ServiceType"].ToString();
                payload.Process_Name = Request.QueryString["Process_Name"].ToString();
                payload.Campaign_Name = Request.QueryString["Campaign_Name"].ToString();
                payload.SkillType = Request.QueryString["SkillType"].ToString();
                payload.agent_name = Request.QueryString["agent_name"].ToString();
                payload.Ext_No = Request.QueryString["Ext_No"].ToString();
                payload.CalledNo = Request.QueryString["CalledNo"].ToString();
                payload.CalledType = Request.QueryString["CalledType"].ToString();
                payload.Connected = Request.QueryString["Connected"].ToString();
                payload.did_no = Request.QueryString["did_no"].ToString();
                payload.Duration = Request.QueryString["Duration"].ToString();
                payload.Rec_file = Request.QueryString["Rec_file"].ToString();
                payload.DisconnectedBy = Request.QueryString["DisconnectedBy"].ToString();

                // The JSON is kept in str before it is sent, so the finally block can still log it
                // if sending or reading the reply fails.
                str = Newtonsoft.Json.JsonConvert.SerializeObject(payload);

                streamWriter.Write(str);
                streamWriter.Flush();
                streamWriter.Close();
            }

            // GetResponse throws a WebException for non-success HTTP status codes. The catch below
            // then reads the error body instead.
            var httpResponse = (HttpWebResponse)request.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                returnMsg = streamReader.ReadToEnd();
            }
        }
        catch (WebException ex)
        {
            // When there is no response at all, such as a connection failure, returnMsg stays
            // empty.
            if (ex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)ex.Response)
                {
                    using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        returnMsg = reader.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception exc)
        {
            returnMsg = exc.Message;
        }
        finally
        {
            // This block runs after success and after either catch. Each request therefore
            // attempts one log row and writes returnMsg to the page.
            string strlog = "INSERT INTO NextINC_API_LOG(Log_Date,Log_Id,Json_Data,APIResponse,PID) Values(";
            strlog = strlog + "GETDATE(),'" + SqlText(Request.QueryString["Log_Id"].ToString()) + "','" + SqlText(str) + "','" + SqlText(returnMsg) + "','" + SqlText(Request.QueryString["PId"].ToString()) + "')";
            FunctionClassObj.ExecuteCommand(strlog);

            Response.Write(returnMsg);
        }
    }

    /// <summary>
    /// Doubles single quotes so a value fits inside a quoted SQL literal: O'Neil becomes O''Neil. A
    /// null passes through and concatenates as empty text.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Json.NET uses the property names as JSON keys by default, so renaming a property changes the
    /// payload the endpoint receives.
    /// </summary>
    public class RootObject
    {
        public string sr_id { get; set; }
        public string unique_id { get; set; }
        public string ServiceType { get; set; }
        public string Process_Name { get; set; }
        public string Campaign_Name { get; set; }
        public string SkillType { get; set; }
        public string agent_name { get; set; }
        public string Ext_No { get; set; }
        public string CalledNo { get; set; }
        public string CalledType { get; set; }
        public string Connected { get; set; }
        public string did_no { get; set; }
        public string Duration { get; set; }
        public string Rec_file { get; set; }
        public string DisconnectedBy { get; set; }
    }
}
