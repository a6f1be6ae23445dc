/*
 * On a first (non-postback) request that carries a LogId query value, the page loads the joined
 * log and master row for process PID, looks up a recording location by that row's crm_unique_id,
 * and posts the row's fields as JSON to the webhook URL from app settings. It then writes the
 * webhook's reply to the page. The finally block always records the request JSON and the reply, or
 * the exception message, in INSTA_LOG. json and UploadResults start empty, so logging and output
 * still receive strings when no row matches or an error occurs early.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using Newtonsoft.Json;
using System.IO;
public partial class fenterix : System.Web.UI.Page
{
    /// <summary>
    /// Every database query and command in this page goes through this helper.
    /// </summary>
    FunciotnClass functionClassObj = new FunciotnClass();
    string webhook = System.Configuration.ConfigurationManager.AppSettings["FenterixWebhookUrl"];
    /// <summary>
    /// PID selects the table set, so "1" gives Process_1_Log, Process_1_Master and
    /// Process_1_SubLog.
    /// </summary>
    string PID = "1";
    protected void Page_Load(object sender, EventArgs e)
    {
        string UploadResults = "";
        string json = "";
        if (!IsPostBack)
        {
            try
            {
                if (Request.QueryString["LogId"] != null)
                {
                    // LogId is passed through StringToInt before being joined into the SQL text,
                    // and only the first returned row is used below.
                    DataTable dt = functionClassObj.GetData("select * from Process_" + PID + "_Log PL Join Process_" + PID + "_Master PM ON PL.Master_Id = PM.Master_Id WHERE Log_Id = " + functionClassObj.StringToInt(Request.QueryString["LogId"]));
                    if (dt.Rows.Count > 0)
                    {
                        // Single quotes are doubled so the value stays inside the SQL string
                        // literal, e.g. O'Neil becomes O''Neil.
                        string location = functionClassObj.ExecuteScalarString("SELECT rec_file FROM Process_" + PID + "_SubLog where crm_unique_id='" + dt.Rows[0]["crm_unique_id"].ToString().Replace("'", "''") + "'");
                        // This setting is process-wide and must be in place before the HTTPS
                        // connection to the webhook is opened.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(webhook);
                        httpWebRequest.Method = "post";
                        httpWebRequest.ContentType = "application/json";
                        // Property names become the JSON keys. IVRResponse keeps only the first
                        // character of LastIvrDigits, e.g. "21" gives "2", and an empty value
                        // stays empty.
                        var data = new
                        {
                            Contact_Name = dt.Rows[0]["Contact_Name"].ToString(),
                            Email_id = dt.Rows[0]["Email_id"].ToString(),
                            Lead_Owner_Agent = dt.Rows[0]["Lead_Owner_Agent"].ToString(),
                            Online_Marketing_Source = dt.Rows[0]["Online_Marketing_Source"].ToString(),
                            Other_Marketing_Source = dt.Rows[0]["Other_Marketing_Source"].ToString(),
                            Centre_Location = dt.Rows[0]["Centre_Location"].ToString(),
                            City_Location = dt.Rows[0]["City_Location"].ToString(),
                            Product_Interested_in = dt.Rows[0]["Product_Interested_in"].ToString(),
                            Number_of_Seats = dt.Rows[0]["Number_of_Seats"].ToString(),
                            Scheduled_Visit_Date = dt.Rows[0]["Scheduled_Visit_Date"].ToString(),
                            Visit_Done = dt.Rows[0]["Visit_Done"].ToString(),
                            Customer_of_Ask_Price = dt.Rows[0]["Customer_of_Ask_Price"].ToString(),
                            IO_Quoted_Price = dt.Rows[0]["IO_Quoted_Price"].ToString(),
                            Competitor_we_Lost_the_Client_to = dt.Rows[0]["Competitor_we_Lost_the_Client_to"].ToString(),
                            Reason_we_lost_to_Competitor = dt.Rows[0]["Reason_we_lost_to_Competitor"].ToString(),
                            Remarks = dt.Rows[0]["Remarks"].ToString(),
                            Calltimestamp = dt.Rows[0]["start_time"].ToString(),
                            RecordingURL = location,
                            Callstatus = dt.Rows[0]["Callstatus"].ToString(),
                            Callernumber = dt.Rows[0]["phone_no"].ToString(),
                            DIDnumber = dt.Rows[0]["DID_No"].ToString(),
                            IVRResponse = dt.Rows[0]["LastIvrDigits"].ToString() != "" ? dt.Rows[0]["LastIvrDigits"].ToString().Substring(0, 1) : ""
                        };
                        json = JsonConvert.SerializeObject(data);
                        // Disposing the writer closes the request stream, which must happen before
                        // GetResponse sends the body.
                        using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                        {
                            streamWriter.Write(json);
                        }
                        // A non-success HTTP status makes GetResponse throw a WebException, so the
                        // catch block logs its message instead of a body.
                        var httpResponse = httpWebRequest.GetResponse();
                        using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            UploadResults = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error text takes the place of the reply, so it is both logged and shown to
                // the caller.
                UploadResults = ex.Message;
            }
            finally
            {
                // This runs on success, on failure and when no row matched. json is still empty if
                // the failure came before serialization.
                functionClassObj.ExecuteCommand("INSERT INTO INSTA_LOG(Log_Id,Log_Date,Request,Response) VALUES(" + functionClassObj.StringToInt(Request.QueryString["LogId"]) + ",GETDATE(),'" + json.Replace("'", "''") + "','" + UploadResults.Replace("'", "''") + "')");
                Response.Write(UploadResults);
            }
        }
    }
}
