/*
 * Sends one lead to an external HTTP endpoint and logs the outcome. It reads the lead from a
 * master table and its latest call from a log table, fills a RootObject and posts it as JSON, but
 * only when the lead's id or its product and source match set values. The shared fields sjson and
 * resp carry the posted body and the reply, or an error text, into the finally block. That block
 * always writes them to a log table, echoes the reply and closes the window.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Data.SqlClient;
using System.Data;
public partial class Evladex_SelvetoSearch : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Picks the table pair queried below, so "1" reads Process_1_Master and Process_1_Log.
    /// </summary>
    string PID = "1";
    /// <summary>
    /// Newtonsoft serializes this with its property names as the JSON keys, since no attributes
    /// rename them.
    /// </summary>
    public class RootObject
    {

        public string user { get; set; }
        public string pass { get; set; }
        public string apilead { get; set; }
        public string name { get; set; }
        public string mobile_number { get; set; }
        public string email { get; set; }
        public string city { get; set; }
        public string reference_id { get; set; }
        public string source { get; set; }
        public string campaign_name { get; set; }
        public string lead_datetime { get; set; }
        public string call_datetime { get; set; }
        public string mobile_two { get; set; }
        public string date_of_birth { get; set; }
        public string gender { get; set; }
        public string lead_source { get; set; }
        public string sub_source { get; set; }
        public string product_name { get; set; }
        public  string disposition { get; set; }
        public  string sub_disposition { get; set; }
        public string remarks { get; set; }
    }
    public class Data
    {
        public string LeadId { get; set; }
    }

    /// <summary>
    /// Models a JSON shape with a Data object holding LeadId and a Status flag.
    /// </summary>
    public class ResponseObject
    {
        public Data Data { get; set; }
        public bool Status { get; set; }
    }
    string URL = System.Configuration.ConfigurationManager.AppSettings["SelvetoSearchUrl"];
    /// <summary>
    /// Both stay empty unless a post is attempted or an error is caught, and the finally block logs
    /// whatever they hold.
    /// </summary>
    string resp = "";
    string sjson = "";

    /// <summary>
    /// Returns the query value only if it parses as a long, so "42" gives "42" while "abc" or a
    /// missing key gives "NULL", which makes the WHERE clauses match nothing and the log INSERT
    /// store SQL NULL.
    /// </summary>
    private string GetMasterId()
    {
        long masterId;
        return long.TryParse(Request.QueryString["MasterId"], out masterId) ? masterId.ToString() : "NULL";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                if (Request.QueryString["MasterId"] != null)
                {
                    // Style 120 in CONVERT gives "yyyy-mm-dd hh:mi:ss" text, which is sent as
                    // lead_datetime.
                    DataTable dtlead = FunctionClassObj.GetData("SELECT CONVERT(VARCHAR,SAN_InsertDate,120) LeadDateTime,* FROM Process_" + PID + "_Master Where Master_Id=" + GetMasterId());
                    // The descending order puts the newest call first, so Rows[0] below is the
                    // latest attempt.
                    DataTable dtlog = FunctionClassObj.GetData("SELECT CONVERT(VARCHAR,Start_Time,120) LeadDialTime,* FROM Process_" + PID + "_Log Where Master_Id=" + GetMasterId() + " ORDER BY Start_Time DESC");
                    // Only the log row count is checked, so a missing master row makes
                    // dtlead.Rows[0] throw, and the general catch records that message.
                    if (dtlog.Rows.Count > 0)
                    {
                        RootObject rootObject = new RootObject();
                        rootObject.user = "YOUR_API_USER";
                        rootObject.pass = "YOUR_API_PASSWORD";
                        rootObject.apilead = "selveto_search";
                        rootObject.name = dtlead.Rows[0]["NAME"].ToString();
                        rootObject.mobile_number = dtlead.Rows[0]["Phone_No"].ToString();
                        rootObject.email = dtlead.Rows[0]["EMAIL"].ToString();
                        rootObject.city = dtlead.Rows[0]["City"].ToString();
                        rootObject.reference_id = dtlead.Rows[0]["Unique_id"].ToString();
                        rootObject.source = dtlead.Rows[0]["Source"].ToString();
                        rootObject.campaign_name = dtlead.Rows[0]["Campaign"].ToString();
                        rootObject.lead_datetime = dtlead.Rows[0]["LeadDateTime"].ToString();
                        rootObject.call_datetime = dtlog.Rows[0]["LeadDialTime"].ToString();
                        rootObject.mobile_two = dtlead.Rows[0]["MOBILE"].ToString();
                        rootObject.date_of_birth = dtlead.Rows[0]["DOB"].ToString();
                        rootObject.gender = dtlead.Rows[0]["GENDER"].ToString();
                        rootObject.lead_source = dtlead.Rows[0]["LeadSource"].ToString();
                        rootObject.sub_source = dtlead.Rows[0]["SubSource"].ToString();
                        rootObject.product_name = dtlead.Rows[0]["ProductName"].ToString();
                        rootObject.disposition = dtlog.Rows[0]["callStatus"].ToString();
                        rootObject.sub_disposition = dtlog.Rows[0]["SAN_SUB_Disposition"].ToString();
                        rootObject.remarks = dtlog.Rows[0]["Remarks"].ToString();
                        // Posts when Unique_id contains "svg" in any case, or when ProductName is
                        // "iselect" and Source is gdn, search, remarketing or gsp. For example,
                        // "iSelect" with "GDN" posts, while "iSelect" with "email" gets "criteria
                        // not matched".
                        if (dtlead.Rows[0]["Unique_id"].ToString().ToLower().Contains("svg") || (dtlead.Rows[0]["ProductName"].ToString().ToLower() == "iselect" && (dtlead.Rows[0]["Source"].ToString().ToLower() == "gdn" || dtlead.Rows[0]["Source"].ToString().ToLower() == "search" || dtlead.Rows[0]["Source"].ToString().ToLower() == "remarketing" || dtlead.Rows[0]["Source"].ToString().ToLower() == "gsp")))
                        {
                            // This setting is static on ServicePointManager, so it applies to
                            // later requests in the whole process, not just this one.
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                            var httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
                            httpWebRequest.ContentType = "application/json";
                            httpWebRequest.Method = "POST";

                            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                            {
                                // sjson is assigned before writing so the log keeps the exact body
                                // that was sent.
                                sjson = JsonConvert.SerializeObject(rootObject);
                                streamWriter.Write(sjson);
                                streamWriter.Flush();
                                streamWriter.Close();
                            }

                            // An error status from the server throws WebException here, which is
                            // handled below.
                            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                            {
                                resp = streamReader.ReadToEnd();
                            }
                        }
                        else
                        {
                            resp = "criteria not matched";
                        }
                    }
                }
            }
        }
        catch (WebException ex)
        {
            // With no response object, resp keeps its earlier value, usually empty, and that is
            // what gets logged.
            if (ex.Response != null)
            {
                using (HttpWebResponse errorResponse = (HttpWebResponse)ex.Response)
                {
                    using (StreamReader reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        resp = reader.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            resp = ex.Message;
        }
        finally
        {
            // This runs on every Page_Load, postbacks included, even when nothing was posted.
            // Single quotes are removed because both texts are placed inside SQL string literals.
            FunctionClassObj.ExecuteCommand("INSERT INTO Selveto_Search(master_Id,Post_Data,Response,Log_Date) VALUES(" + GetMasterId() + ",'" + sjson.Replace("'", "") + "','" + resp.Replace("'", "") + "',GETDATE())");
            Response.Write(resp);
            // Runs after the reply is written, so the page shows resp and then asks the browser to
            // close the window.
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Script", "this.close();", true);
        }
    }
}
