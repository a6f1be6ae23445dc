/*
 * On the first, non-postback load, reads one row from a process log table picked by the Log_Id
 * query value and posts four of its fields as JSON to the URL in the AlraLioTicketUrl app setting.
 * Every outcome ends up in the shared resp field: the success body, the API error body or the
 * exception message. The finally block stores resp in AlraLio_Log with the id and current time,
 * then writes it to the page. If Log_Id is absent, does not convert to a value above zero, or
 * matches no row, no request is sent and an empty resp is still logged and written.
 */
using System;
using System.Data;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Data.SqlClient;

public partial class Evladex_AlraLio : System.Web.UI.Page
{
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    private string Url = System.Configuration.ConfigurationManager.AppSettings["AlraLioTicketUrl"];
    /// <summary>
    /// Chooses the table name, so "1" makes the query read PROCESS_1_Log.
    /// </summary>
    private string PId = "1";
    /// <summary>
    /// Starts empty so a run that sends nothing still logs and writes an empty string.
    /// </summary>
    private string resp = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Asks for the log table with the three columns that the insert in finally fills.
            FunctionClassObj.CreateTable("AlraLio_Log", "Log_Id INT,Resp varchar(500),Log_Date DATETIME");
            try
            {
                if (Request.QueryString["Log_Id"] != null)
                {
                    if (FunctionClassObj.StringToInt(Request.QueryString["Log_Id"]) > 0)
                    {
                        DataTable dt = FunctionClassObj.GetData("SELECT * FROM PROCESS_" + PId + "_Log WHERE LOG_ID=" + FunctionClassObj.StringToInt(Request.QueryString["Log_Id"]));
                        if (dt.Rows.Count > 0)
                        {
                            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                            httpWebRequest.ContentType = "application/json";
                            httpWebRequest.Method = "POST";
                            httpWebRequest.Headers.Add("Authorization", "bearer YOUR_API_TOKEN");
                            // Clears SSL3 from the process-wide protocol flags and adds TLS 1.2
                            // before the request stream is opened below.
                            ServicePointManager.SecurityProtocol = (ServicePointManager.SecurityProtocol & ~SecurityProtocolType.Ssl3) | SecurityProtocolType.Tls12;
                            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                            {
                                InnovaReverse objreverse = new InnovaReverse();
                                // Only the first matching row is sent, and its CallStatus column
                                // becomes Disposition.
                                objreverse.Disposition = dt.Rows[0]["CallStatus"].ToString();
                                objreverse.Sub_Disposition = dt.Rows[0]["SAN_SUB_Disposition"].ToString();

                                objreverse.Remarks = dt.Rows[0]["Remarks"].ToString();
                                objreverse.Mobile_Number = dt.Rows[0]["Phone_No"].ToString();

                                string serializedreverse = JsonConvert.SerializeObject(objreverse);
                                streamWriter.Write(serializedreverse);
                                streamWriter.Flush();
                                streamWriter.Close();
                            }

                            // Error status codes make GetResponse throw WebException, whose body
                            // is read in the first catch.
                            HttpWebResponse mhttpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                            using (var streamReader = new StreamReader(mhttpWebResponse.GetResponseStream()))
                            {
                                resp = streamReader.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // With no response attached, such as on a timeout, resp keeps its earlier value.
                if (ex.Response != null)
                {
                    using (var mhttpWebResponse = (HttpWebResponse)ex.Response)
                    {
                        using (var streamReader = new StreamReader(mhttpWebResponse.GetResponseStream()))
                        {
                            var text = streamReader.ReadToEnd();
                            resp = "API ERROR: " + text;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                resp = "Error :" + ex.Message;
            }
            finally
            {
                // Single quotes are stripped so resp fits inside the quoted SQL literal, and
                // Log_Id is converted again here because the try block's values are out of scope.
                FunctionClassObj.ExecuteCommand("INSERT INTO AlraLio_Log (Log_Id,Resp,Log_Date) VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["Log_Id"]) + ",'" + resp.Replace("'","") + "',getdate())");
                Response.Write(resp);
            }
        }
    }

    public class InnovaReverse
    {
        public string Mobile_Number { get; set; }
        public string Disposition { get; set; }
        /// <summary>
        /// Typed Object unlike its siblings, though it is filled from a string here.
        /// </summary>
        public Object Sub_Disposition { get; set; }
        public string Remarks { get; set; }
    }
}
