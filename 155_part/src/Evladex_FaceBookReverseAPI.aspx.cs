/*
 * Serves an HTTP endpoint that, depending on the RequestFor query value, looks up one lead row in
 * the database and reports its status as a JSON event to an external events URL read from app
 * settings. Page_Load checks the query string and hands off to VERIFYLEAD, which sends a fixed
 * qualified-lead event, or to fb_REVERSELEAD, which turns a call status into an event name. Both
 * build a payload around a lead id, POST it, and pass the parsed reply to SetResponse, which
 * replaces the page output with a JSON envelope holding a status code and details. Page fields
 * hold the caller address and request name for API_LOG, which writes each outcome to a table.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Web;
using System.Web.UI;

public partial class Evladex_Evladex_FaceBookReverseAPI : System.Web.UI.Page
{
    /// <summary>
    /// Shared by both lookups and API_LOG; every query and log insert goes through it.
    /// </summary>
    private FunciotnClass FunctionClassobj = new FunciotnClass();
    /// <summary>
    /// Stays empty until RequestFor is read, and API_LOG writes nothing while it is empty, so an
    /// exception before that point leaves no log row.
    /// </summary>
    string RequestName = string.Empty;
    string MyIpaddress = string.Empty;
    /// <summary>
    /// Joined into the table names Process_27_log and Process_27_Master in fb_REVERSELEAD.
    /// </summary>
    string PId = "27";
    /// <summary>
    /// Read once per page instance; both lookup methods post their event to this URL.
    /// </summary>
    string DisposeCallUrl = System.Configuration.ConfigurationManager.AppSettings["FaceBookEventsUrl"];
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Throws if the server variable is missing, and the catch below then answers with code
            // 0001.
            MyIpaddress = Request.ServerVariables["remote_addr"].ToString();


            string Lead_Gen_Id = String.Empty;
            string Log_id = String.Empty;

            // Codes written here: 1001 for a missing RequestFor, 1002 for a missing LeadGenId,
            // 1003 for a missing Log_Id and 1000 for an unknown action. Action names are
            // upper-cased before comparing, so verifylead also matches.
            if (String.IsNullOrEmpty(Request.QueryString["RequestFor"]))
            {
                SetResponse<string>("RequestFor Required!!", "1001");

            }
            else
            {
                RequestName = Convert.ToString(Request.QueryString["RequestFor"]);

                if (RequestName.ToUpper() == "VERIFYLEAD")
                {
                   
                    if (String.IsNullOrEmpty(Request.QueryString["LeadGenId"]))
                    {
                        SetResponse<string>("LeadGenId Required!!", "1002");
                    }
                    else
                    {
                        Lead_Gen_Id = Convert.ToString(Request.QueryString["LeadGenId"]);

                        VERIFYLEAD(Lead_Gen_Id);
                    }
                }
                else if (RequestName.ToUpper() == "REVERSELEAD")
                {

                 
                    if (String.IsNullOrEmpty(Request.QueryString["Log_Id"]))
                    {
                        SetResponse<string>("Log_Id Required!!", "1003");
                    }
                    else
                    {
                        Log_id = Convert.ToString(Request.QueryString["Log_Id"]);

                        fb_REVERSELEAD(Log_id);
                    }
                     


                }
                else
                {

                    SetResponse<string>("Invalid Action!!", "1000");
                    return;
                }
            }

        }
        catch (Exception ex)
        {
            API_LOG(RequestName, "", ex.Message.ToString(), MyIpaddress, "");
            SetResponse<Exception>(ex, "0001");
        }

    }

    /// <summary>
    /// Sends a qualified-lead event for one lead id and answers 200 with the remote reply, 201 when
    /// no row passes the filters, or 0001 on any exception.
    /// </summary>
    public void VERIFYLEAD(String Lead_Gen_Id)
    {
        try
        {

            // Doubling single quotes keeps the id inside its SQL literal. A row qualifies only
            // with Income of at least 4 (null counts as 0), a non-empty name, phone and dob, and a
            // DATEDIFF year count from 25 to 45, which counts calendar-year boundaries crossed
            // rather than completed years.
            DataTable dt = FunctionClassobj.GetData("select Leadgen_id,Income,Phone_number,Full_name,dob from Tbl_MaxOTPFacebook where Leadgen_id='" + Lead_Gen_Id.Replace("'", "''") + "' and isnull(Income,0)>=4 and DATEDIFF(YY,dob,getdate()) between '25' and '45' and isnull(Full_name,'') != '' and isnull(Phone_number,'') != '' and isnull(dob,'') != ''");
            if (dt.Rows.Count > 0)
            {



                // Only the first matching row is used; the payload is one data entry that carries
                // the lead id in both user_data and custom_data.
                CLS_DataMain objmainrequest = new CLS_DataMain();
                List<CLS_Data> objdata = new List<CLS_Data>();

                CLS_Data objdatainfo = new CLS_Data();
                objdatainfo.event_name = "Lead";
                objdatainfo.action_source = "system_generated";
                objdatainfo.event_time = CreateOAuthTimestamp();

                List<CLS_user_data> objuserdatainfo = new List<CLS_user_data>();
                CLS_user_data objlist = new CLS_user_data();
                objlist.lead_id = dt.Rows[0]["Leadgen_id"].ToString();
                objuserdatainfo.Add(objlist);

                 
                
               

                

                List<CLS_custom_data> objcustomdatainfo = new List<CLS_custom_data>();
                CLS_custom_data objcustomdata = new CLS_custom_data();
                objcustomdata.event_source = "crm";
                objcustomdata.lead_event_source = "Evladex";
                objcustomdata.facebook_lifecycle_stage_name = "MARKETING_QUALIFIED_LEAD";
                objcustomdata.lifecycle_satage_name = "user_qualified";
                objcustomdata.lead_id = dt.Rows[0]["Leadgen_id"].ToString();
                objcustomdatainfo.Add(objcustomdata);


                objdatainfo.user_data = objlist;
                objdatainfo.custom_data = objcustomdata;
                objdata.Add(objdatainfo);
                objmainrequest.data = objdata;


                string jsonString = String.Empty;
                // This setting is process-wide and is made before the request is created, so it
                // also governs later outbound connections in the same application, including the
                // reverse-lead post.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(DisposeCallUrl);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    jsonString = JsonConvert.SerializeObject(objmainrequest);
                    streamWriter.Write(jsonString);
                }
                // GetResponse throws for non-success HTTP statuses, which lands in the catch and
                // answers 0001 with the exception.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    // Every forward slash is removed from the reply before it is parsed and
                    // logged; a body that is not JSON makes the parse throw, again ending in 0001.
                    var data = JsonConvert.DeserializeObject(result.Replace(@"/", ""));
                    API_LOG(RequestName, jsonString, result.Replace(@"/", ""), MyIpaddress, "VERIFYLEAD");
                    SetResponse(data, "200");
                }




            }
            else
            {
                API_LOG(RequestName, "", "No Record Found", MyIpaddress, "VERIFYLEAD");
                SetResponse<string>("No Record Found", "201");

            }



        }
        catch (Exception ex)
        {
            API_LOG(RequestName, "", ex.Message.ToString(), MyIpaddress, "VERIFYLEAD");
            SetResponse<Exception>(ex, "0001");
        }
    }



    /// <summary>
    /// Looks up a call log row by Log_id and reports its call outcome as an event for the linked
    /// lead, with the same 200, 201 and 0001 answers as VERIFYLEAD.
    /// </summary>
    public void fb_REVERSELEAD(String Log_id)
    {
        try
        {

            // The CASE turns a raw callstatus into an event name: Policy Login becomes Converted
            // and Ringing becomes Non Contactable, while a status in none of the lists yields
            // NULL. 'Do not call,Wrong IVR' is one literal that includes its comma. A null Income
            // fails Income>=4 here, because a comparison with NULL is not true, whereas VERIFYLEAD
            // treats null as 0.
            DataTable dt = FunctionClassobj.GetData("select callstatus,case when callstatus in ('Callback After Presentation', 'Callback with Presentation', 'Workable Others') then 'Sales Opportunity'" +
                                                    " when callstatus in ('Policy Login') then 'Converted' when callstatus in ('Not Eligible') then 'Disqualified'" +
                                                    " when callstatus in ('Non Workable-Already have term plan', 'Buy Later', 'Do not call,Wrong IVR', 'already in touch with executive', 'Banca', 'Language Barrier', 'Policy already logged', 'Not Interested') then 'Lost' when CallStatus in ('Non contactable-Not Reachable','Ringing','Temporary disconnected',"+
                                                    " 'Number busy', 'Out of Service','Beep tone','Switch off','Number does not exist') then 'Non Contactable' end fb_CallStatus, Leadgen_id,Income,Pm.phone_no [Phone_number],Full_name,dob" +
                                                    " from Process_"+ PId + "_log  pl join Process_"+ PId + "_Master pm on pl.Master_Id=pm.Master_Id  where Log_id='" + Log_id.Replace("'", "''") + "' and Income>=4 and DATEDIFF(YY,dob,getdate()) between 25 and 45");
            if (dt.Rows.Count > 0)
            {


                // Anonymous types serialize with their property names as JSON keys, giving the
                // same shape as CLS_Data but without facebook_lifecycle_stage_name.
                var obj = new
                {
                    data = new[]
                   {
                    new
                       {

                            // A NULL fb_CallStatus is read as DBNull, whose ToString is empty, so
                            // such events go out with an empty event_name. The CallStatus lookup
                            // below finds the callstatus column because DataTable column names
                            // match regardless of case, so lifecycle_satage_name carries the raw
                            // status.
                            event_name = dt.Rows[0]["fb_CallStatus"].ToString(),
                            event_time = CreateOAuthTimestamp(),
                            action_source = "system_generated",
                            user_data = new
                            {
                                lead_id= dt.Rows[0]["Leadgen_id"].ToString()
                            },
                            custom_data = new
                            {
                                event_source="crm",
                                lead_event_source ="Evladex",lifecycle_satage_name=dt.Rows[0]["CallStatus"].ToString(),
                                lead_id= dt.Rows[0]["Leadgen_id"].ToString()
                             }
                        }
                    }
                };

                string jsonString = String.Empty;

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(DisposeCallUrl);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    jsonString = JsonConvert.SerializeObject(obj);
                    streamWriter.Write(jsonString);


                }
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    var data = JsonConvert.DeserializeObject(result.Replace(@"/", ""));
                    API_LOG(RequestName, jsonString, result.Replace(@"/", ""), MyIpaddress, "fb_REVERSELEAD");
                    SetResponse(data, "200");
                }
            }
            else
            {
                API_LOG(RequestName, "", "No Record found", MyIpaddress, "fb_REVERSELEAD");
                SetResponse<string>("No Record found", "201");

            }


        }
        catch (Exception ex)
        {
            API_LOG(RequestName, "", ex.Message.ToString(), MyIpaddress, "fb_REVERSELEAD");
            SetResponse<Exception>(ex, "0001");
        }
    }

  
    /// <summary>
    /// Clears anything already buffered in the response and writes one JSON object, for example
    /// {"Response":"201","Additional_Info":"No Record Found"}. When given an exception, Json.NET
    /// serializes its fields, including the message.
    /// </summary>
    public static void SetResponse<T>(T respo, string strresponse)
    {


        T obj = respo;

        var str = JsonConvert.SerializeObject(new { Response = strresponse, Additional_Info = obj }, Newtonsoft.Json.Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(str);

    }
    /// <summary>
    /// Returns whole seconds since the Unix epoch in UTC as a string; Convert.ToInt64 rounds to the
    /// nearest second, so 1000.6 elapsed seconds gives "1001".
    /// </summary>
    private static string CreateOAuthTimestamp()
    {
        DateTime now = DateTime.UtcNow;
        TimeSpan ts = now - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        String time = (Convert.ToInt64(ts.TotalSeconds)).ToString();
        return time;
    }

    /// <summary>
    /// Root of the VERIFYLEAD request body; property names become the JSON keys exactly as written,
    /// since no naming attributes are applied.
    /// </summary>
    public class CLS_DataMain
    {
        public List<CLS_Data> data { get; set; }

    }

    public class CLS_Data
    {
        public string event_name { get; set; }

        public string event_time { get; set; }
        public string action_source { get; set; }
        public CLS_user_data user_data { get; set; }
        public CLS_custom_data custom_data { get; set; }
    }

    public class CLS_user_data
    {
        public string lead_id { get; set; }
    }

    /// <summary>
    /// VERIFYLEAD fills all five properties, and lead_id repeats the user_data id.
    /// </summary>
    public class CLS_custom_data
    {
        public string event_source { get; set; }
        public string lead_event_source { get; set; }
        public string facebook_lifecycle_stage_name { get; set; }
        public string lifecycle_satage_name { get; set; }
        public string lead_id { get; set; }



    }
    /// <summary>
    /// Inserts one row per call by column position: URL, request body, server time, response,
    /// caller address and the name of the calling method. Single quotes are removed from each value
    /// so that none can end its SQL literal, and nothing is written when URL is null or empty.
    /// </summary>
    public void API_LOG(String URL, String Request, String Response, String IPaddress, String HitFrom)
    {
        if (!String.IsNullOrEmpty(URL) && !String.IsNullOrEmpty(URL))
        {

            String sqlStr = "Insert into API_LOG values ('" + URL.Replace("'", "") + "','" + Request.Replace("'", "") + "',Getdate(),'" + Response.Replace("'", "") + "','" + IPaddress.Replace("'", "") + "','"+HitFrom.Replace("'","")+"')";

            FunctionClassobj.ExecuteScalarString(sqlStr);
        }
    }
}
