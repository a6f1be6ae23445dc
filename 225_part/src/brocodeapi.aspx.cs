/*
 * Reads one call-log record and posts selected fields from it as JSON to an HTTP endpoint set in
 * app settings, echoing the exchange into the page. Page_Load needs a numeric LogId, takes an
 * optional numeric PID that picks the process tables, and joins the master, log and call-status
 * tables for that log. It sends a Basic authorization header built by GetBasicAuthenticaton. The
 * page then shows the sent JSON followed by the endpoint's reply, an error body or an exception
 * message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.IO;
using System.Net;
using Newtonsoft.Json;

public partial class Lorsanex_BrocodeApi : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string API = System.Configuration.ConfigurationManager.AppSettings["BrocodeApiUrl"];
    /// <summary>
    /// Default process number; it is replaced only when the query-string PID parses as an int.
    /// </summary>
    string PID = "13";
    string userName = "<API_USERNAME>";
    string userPassword = "<API_PASSWORD>";

    protected void Page_Load(object sender, EventArgs e)
    {
        long logId;
        if (long.TryParse(Request.QueryString["LogId"], out logId))
        {
            int pidValue;
            if (int.TryParse(Request.QueryString["PID"], out pidValue))
            {
                // Built from the parsed integer, so ?PID=7 selects Process_7_Master and
                // Process_7_Log, while a missing or non-numeric PID keeps 13.
                PID = pidValue.ToString();
            }

            DataTable DT = FunctionClassObj.GetData("SELECT * FROM Process_"+PID+"_Master PM JOIN Process_"+PID+"_Log PL ON PM.Master_Id=PL.Master_Id JOIN CallStatus CS ON CS.Call_Status=PL.CallStatus AND PID="+ PID + " WHERE Log_Id="+logId);

            try
            {
                // With no matching row nothing is sent or written; with several rows only the
                // first is used.
                if (DT.Rows.Count > 0)
                {
                    // Sets TLS 1.2 for the whole process before the request is created.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(API);
                    httpWebRequest.Method = "POST";
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Headers.Add("Authorization", "Basic " + GetBasicAuthenticaton());

                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        var data = new
                        {
                            client_Lead_Id = DT.Rows[0]["RGIC_Lead_Id"].ToString(),
                            disposition = DT.Rows[0]["Callstatus"].ToString(),
                            sub_Disposition = DT.Rows[0]["SAN_Sub_Disposition"].ToString(),
                            ae_Code = DT.Rows[0]["auto_e_no"].ToString(),
                            disposition_Remarks = DT.Rows[0]["Remarks"].ToString(),
                            policyNumber = DT.Rows[0]["Policy_Number"].ToString(),
                            call_Date = DT.Rows[0]["Start_Time"].ToString()
                        };
                        
                        // The request JSON is written to the page before the endpoint's reply, so
                        // the page output holds both back to back.
                        Response.Write(JsonConvert.SerializeObject(data));
                        streamWriter.Write(JsonConvert.SerializeObject(data));
                        streamWriter.Flush();
                        streamWriter.Dispose();
                    }

                    // A non-success HTTP status throws a WebException here, which the first catch
                    // handles.
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                    using (var reader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var result = reader.ReadToEnd();
                        Response.Write(result);
                    }
                }
            }
            catch (WebException ex)
            {
                // Only failures that carry an HTTP response have a body to echo; with no response,
                // for example on a connection failure, nothing is written.
                if (ex.Response != null)
                {
                    using (var response = (HttpWebResponse)ex.Response)
                    {
                        using (var reader = new StreamReader(response.GetResponseStream()))
                        {
                            Response.Write(reader.ReadToEnd());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);                
            }
        }
    }

    public string GetBasicAuthenticaton()
    {
        // Joins name and password with a colon, takes the ASCII bytes and Base64-encodes them, as
        // HTTP Basic authentication expects.
        return Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(userName + ":" + userPassword));
    }

}
