/*
 * Reads one call log row chosen by the LogId query value, plus its sub-log recording details, and
 * posts them as JSON to a URL taken from app settings. It then writes the remote reply to the
 * page. The finally block always echoes Respo and inserts the sent json and Respo into a log
 * table. This makes those fields shared state between the try body, the catch blocks and the
 * logging step. A request without LogId only gets a message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Net;
using System.Data;
using System.IO;
using Newtonsoft.Json;

public partial class Radiate_leadsquadradiate : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string APIUrl = System.Configuration.ConfigurationManager.AppSettings["RadiateLeadSquaredLogCallUrl"];
    /// <summary>
    /// PID picks the table suffix, so with "1" the queries read PROCESS_1_Log and Process_1_SubLog.
    /// </summary>
    string PID = "1";
    string Respo = "";
    /// <summary>
    /// json stays empty if a failure happens before serialization, so the logged Request is then
    /// empty.
    /// </summary>
    string json = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Request.QueryString["LogId"]))
        {
            try
            {

                // If no log row matches, nothing is posted and an empty Respo is still written and
                // logged.
                DataTable LogDT = FunctionClassObj.GetData("SELECT * FROM PROCESS_" + PID + "_Log WHERE LOg_Id=" + FunctionClassObj.StringToInt(Request.QueryString["LogId"]));
                if (LogDT.Rows.Count > 0)
                {
                    // Single quotes are doubled to keep the SQL literal intact; only the first
                    // sub-log row is used later.
                    DataTable MedLogDT = FunctionClassObj.GetData("SELECT rec_file,durn,call_type FROM Process_" + PID + "_SubLog WHERE Crm_Unique_Id='" + LogDT.Rows[0]["CRM_UNique_Id"].ToString().Replace("'", "''") + "'");
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create(APIUrl);
                    httpWebRequest.ContentType = "application/json";
                    httpWebRequest.Method = "POST";
                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        // With no sub-log row, duration, callRecording and callDirection are
                        // empty; call_type "In" gives Inbound and any other value Outbound.
                        var data = new
                        {
                            receiverNumber = "+91-" + LogDT.Rows[0]["Extention_no"].ToString(),
                            sourceNumber = LogDT.Rows[0]["Phone_No"].ToString(),
                            phone = "+91-" + LogDT.Rows[0]["Phone_No"].ToString(),
                            phoneNumber = "+91-" + LogDT.Rows[0]["Phone_No"].ToString(),
                            timestamp = LogDT.Rows[0]["Start_time"].ToString(),
                            callEndTimeStamp = LogDT.Rows[0]["end_time"].ToString(),
                            duration = MedLogDT.Rows.Count > 0 ? MedLogDT.Rows[0]["durn"].ToString() : "",
                            callStatus = FunctionClassObj.StringToBoolean(LogDT.Rows[0]["Call_Connected"].ToString()) ? "Answered" : "",
                            callRecording = MedLogDT.Rows.Count > 0 ? "http://192.168.10/" + MedLogDT.Rows[0]["rec_file"].ToString() : "",
                            callDirection = MedLogDT.Rows.Count > 0 ? MedLogDT.Rows[0]["call_type"].ToString()=="In" ? "Inbound" : "Outbound" : "",
                        };

                        json = JsonConvert.SerializeObject(data);

                        streamWriter.Write(json);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }

                    // A non-success HTTP status raises WebException, whose body is read in the
                    // catch below.
                    var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        var result = streamReader.ReadToEnd();
                        Respo = result;
                    }
                }
            }
            catch (WebException ex)
            {
                // With no response, such as a failed connection, Respo keeps its prior value.
                if (ex.Response != null)
                {
                    using (var errorResponse = (HttpWebResponse)ex.Response)
                    using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        Respo = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception EXP)
            {
                Respo = EXP.Message;
            }
            finally
            {
                Response.Write(Respo);
                FunctionClassObj.ExecuteCommand("INSERT INTO Radiate_LeadSquadLog(LogId,LogDate,Request,Response)VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["LogId"]) + ",GETDATE(),'" + json.Replace("'", "''") + "','" + Respo.Replace("'", "''") + "')");
            }
        }
        else
        {
            Response.Write("Log ID required");
        }

    }
}
