/*
 * On a first GET that carries a LogId query value, this page reads the joined master and log row
 * for process PID and turns its columns into a JSON lead. It POSTs that lead to the URL in the
 * NpfLeadPushUrl app setting and writes the reply body back to the page. Once the call has been
 * attempted, the request (with the key masked) and the reply or error text are saved to a log
 * table.
 */
using System;
using System.Data;
using Newtonsoft.Json;
using System.Net;
using System.IO;

public class npfloeadpushapi : System.Web.UI.Page
{
    /// <summary>
    /// PID is built into the table names, so "1" reads PROCESS_1_MASTER and Process_1_Log.
    /// </summary>
    string PID = "1";
    FunciotnClass functionClassObj = new FunciotnClass();
    string API = System.Configuration.ConfigurationManager.AppSettings["NpfLeadPushUrl"];
    string ApiKey = "<API_KEY>";
    protected void Page_Load(object sender, EventArgs e)
    {


        if (!IsPostBack && Request.QueryString["LogId"] != null)
        {
            string result = "";
            string REQUEST = "";
            long logId;
            // A LogId that is not a number leaves logId at 0.
            long.TryParse(Request.QueryString["LogId"], out logId);
            DataTable dt = functionClassObj.GetData("SELECT * FROM PROCESS_" + PID + "_MASTER PM JOIN Process_" + PID + "_Log PL ON PM.Master_id= PL.Master_Id WHERE Log_Id=" + logId);
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(API);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                // This sets TLS 1.2 for the whole process before GetRequestStream opens the
                // connection.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    // Only the first row is read. An empty table throws here, and that message is
                    // caught below as the result.
                    var UserObj = new { widgetId = 286, key = ApiKey, utm_source = dt.Rows[0]["source"].ToString(),utm_campaign="",utm_medium="", name = dt.Rows[0]["NAME_OF_STUDENT"].ToString(), email = dt.Rows[0]["EMAIL_ID"].ToString(), phone_code = "91", phone = dt.Rows[0]["Phone_No"].ToString(), state = dt.Rows[0]["state"].ToString(), city = dt.Rows[0]["city"].ToString(), campus = dt.Rows[0]["Campus"].ToString(), dynamic_course = dt.Rows[0]["Course"].ToString(), dynamic_specialisation  = dt.Rows[0]["Specialisation"].ToString() };
                     REQUEST = JsonConvert.SerializeObject(UserObj);

                    streamWriter.Write(REQUEST);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                // An HTTP error status can still carry a body, so that body is logged instead of
                // the bare message.
                if (ex.Response != null)
                    using (var stream = new StreamReader(ex.Response.GetResponseStream()))
                        result = stream.ReadToEnd();
                else
                    result = ex.Message;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            finally
            {
                // The key is skipped when empty, because Replace throws on an empty search string.
                string loggedRequest = string.IsNullOrEmpty(ApiKey) ? REQUEST : REQUEST.Replace(ApiKey, "***");
                // Doubling single quotes keeps each value inside its SQL string literal.
                functionClassObj.ExecuteCommand(@"INSERT INTO NoPaperForm_log(logdate,Request,response) values(getdate(),'" + loggedRequest.Replace("'","''") + @"','" + result.Replace("'","''") + @"')");

                // The caller gets the raw API reply or the error text.
                Response.Write(result);
            }

        }
    }
}
