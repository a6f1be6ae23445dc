/*
 * Pushes one call record to a remote lead-management API whose base address comes from the
 * LeadSquaredApiUrl app setting. On first load, Page_Load reads the newest log row for the master
 * record named in the query string and keeps it in dtRecord. It then uses CallAPI to look up the
 * caller's phone number. If a lead is found, it posts an activity against that lead. If none is
 * found, it creates the lead and the activity together in one call. CallAPI builds each request
 * body from dtRecord and jsonResult, so those fields must be filled before it runs, and it writes
 * every exchange to a log table. LogCallComplete separately sends a call-complete record to a
 * telephony endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.IO;
using System.Net;
public partial class CKBirlaleadsquared : System.Web.UI.Page
{
    /// <summary>
    /// Both keys go into the query string of every API URL, and CallAPI replaces each with "***"
    /// before the URL is written to the log table.
    /// </summary>
    String accessKey = "YOUR_ACCESS_KEY";
    String secretKey = "YOUR_SECRET_KEY";
    /// <summary>
    /// Filled once by Page_Load and read through Rows[0] by CallAPI, so a request body can only be
    /// built after the query has returned at least one row.
    /// </summary>
    DataTable dtRecord = new DataTable();
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string getResponse = "";
    /// <summary>
    /// Filled only by a successful phone search; PostNewActivity takes the lead id from its first
    /// element.
    /// </summary>
    List<SearchPhoneRootObject> jsonResult;
    bool isRecordExist = false;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Both parameters are required; if either is missing, nothing is queried and only the
            // message at the bottom is written.
            if (Request.QueryString["PID"] != null && Request.QueryString["masterId"] != null)
            {
                // TOP 1 with ORDER BY LOG_ID DESC keeps only the latest log row for the master.
                // Direction is Inbound only for CallType 'Received', so any other value, including
                // NULL, becomes Outbound. Dur is the number of seconds between start and end, for
                // example 10:00:00 to 10:02:30 gives 150, and ISNULL turns a missing time into 0.
                dtRecord = FunctionClassObj.GetData("SELECT TOP 1*,CASE WHEN CallType='Received' THEN 'Inbound' ELSE 'Outbound' End Direction,CASE WHEN Call_Connected=1 THEN 'Answered' else 'Missed'  end call_status," +
                    "ISNULL(DATEDIFF(SECOND,Start_Time,End_Time),0) Dur FROM Process_" + FunctionClassObj.StringToInt(Request.QueryString["PID"]) + "_Master PM JOIN PROCESS_" + FunctionClassObj.StringToInt(Request.QueryString["PID"]) + "_LOG PL ON PM.Master_Id=PL.Master_Id " +
                    "WHERE PM.Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["masterId"]) + " ORDER BY LOG_ID DESC");
                if (dtRecord.Rows.Count > 0)
                {
                    //search by phone api
                    String Url = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredApiUrl"] + "v2/LeadManagement.svc/RetrieveLeadByPhoneNumber?accessKey=" + accessKey + "&secretKey=" + secretKey + "&phone=" + dtRecord.Rows[0]["Phone_No"].ToString() + "&searchByOtherField=true";
                    // The GET search sends no body; CallAPI skips the request stream for this API
                    // name.
                    getResponse = CallAPI("SearchPhoneNo", Url, "GET");
                    // CallAPI prefixes failures with "APIError". An empty array also
                    // takes the else branch, so a number with no lead prints this message before
                    // the lead is created.
                    if ((!getResponse.Contains("APIError")) && getResponse != "[]")
                    {
                        // An empty string comes from a WebException with no response. It passes
                        // the check above, but nothing is deserialized here, so isRecordExist
                        // stays false and the lead-creation path runs.
                        if (getResponse != "")
                        {
                            jsonResult = JsonConvert.DeserializeObject<List<SearchPhoneRootObject>>(getResponse);
                            if (jsonResult.Count > 0)
                            {
                                // A non-empty array is enough; only its first element is used
                                // later.
                                isRecordExist = true;
                            }
                        }

                    }
                    else
                    {
                        Response.Write("Error in search Phone No " + HttpUtility.HtmlEncode(getResponse) + "<br>");
                    }
                    // This is reached on a search error, an empty array or an empty response, and
                    // in each case a new lead is created.
                    if (isRecordExist == false)
                    {
                        getResponse = "";
                        // CreateCustom receives the lead details and the activity in one body, so
                        // after it returns the page stops at the return below and no separate
                        // activity post is made.
                        String UrlPost = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredApiUrl"] + "v2/ProspectActivity.svc/CreateCustom?accessKey=" + accessKey + "&secretKey=" + secretKey;
                        getResponse = CallAPI("PostNewLead", UrlPost, "POST");
                        Response.Write(HttpUtility.HtmlEncode(getResponse));
                        return;
                    }
                    // postactivity
                    getResponse = "";
                    // Only reached when the search returned a lead, which guarantees jsonResult[0]
                    // exists for the activity body.
                    String UrlPostActivity = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredApiUrl"] + "v2/ProspectActivity.svc/Create?accessKey=" + accessKey + "&secretKey=" + secretKey;
                    getResponse = CallAPI("PostNewActivity", UrlPostActivity, "POST");

                    Response.End();
                    if (!getResponse.Contains("APIError"))
                    {
                        JsonConvert.DeserializeObject<ActivityRootObject>(getResponse);

                    }
                    else
                    {
                        Response.Write("Error PostNewActivity " + HttpUtility.HtmlEncode(getResponse) + "<br>");
                    }

                }

            }
            else
            {
                Response.Write("Either masterId or PID not provided!!");

            }
        }
    }

    /// <summary>
    /// Sends one request and returns the raw body. Error results are "APIError :" plus the body for
    /// an HTTP error status, "APIError :" plus the message for other exceptions, and "" for a
    /// WebException without a response. Every call is logged, whatever the outcome. Requires a row
    /// in dtRecord, and for PostNewActivity a non-empty jsonResult.
    /// </summary>
    public string CallAPI(string APIName, string URL, string APIMethod)
    {
        String sReturn = "";
        string strRaw = "";
        try
        {
            // ContentType and Method are set before any body is written, because the request
            // stream is opened from these settings.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
            //-----------send post
            if (APIMethod == "GET")
            {
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            }
            else
            {
                httpWebRequest.ContentType = "application/json";
            }
            httpWebRequest.Method = APIMethod;
            // Only the POST APIs write a body; any name other than PostNewActivity builds the
            // CreateCustom body.
            if (APIName != "SearchPhoneNo")
            {
                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    if (APIName == "PostNewActivity")
                    {
                        // The activity body sends the caller's name and phone as well as the
                        // mx_Custom fields. Callstatus is a column returned by the query's *,
                        // while call_status is the computed Answered/Missed value.
                        PostActivityRootObject post = new PostActivityRootObject();
                        List<Field> activityFields = new List<Field>();
                        Field FN = new Field();
                        FN.SchemaName = "FirstName";
                        FN.Value = dtRecord.Rows[0]["Patient_Name"].ToString();
                        activityFields.Add(FN);

                        Field Phone = new Field();
                        Phone.SchemaName = "Phone";
                        Phone.Value = dtRecord.Rows[0]["Phone_No"].ToString();
                        activityFields.Add(Phone);

                        Field mx_Custom_1 = new Field();
                        mx_Custom_1.SchemaName = "mx_Custom_1";
                        mx_Custom_1.Value = dtRecord.Rows[0]["Callstatus"].ToString();
                        activityFields.Add(mx_Custom_1);

                        Field mx_Custom_4 = new Field();
                        mx_Custom_4.SchemaName = "mx_Custom_4";
                        mx_Custom_4.Value = dtRecord.Rows[0]["call_status"].ToString();
                        activityFields.Add(mx_Custom_4);

                        Field mx_Custom_5 = new Field();
                        mx_Custom_5.SchemaName = "mx_Custom_5";
                        mx_Custom_5.Value = dtRecord.Rows[0]["Remarks"].ToString();
                        activityFields.Add(mx_Custom_5);

                        Field mx_Custom_6 = new Field();
                        mx_Custom_6.SchemaName = "mx_Custom_6";
                        mx_Custom_6.Value = dtRecord.Rows[0]["did_no"].ToString();
                        activityFields.Add(mx_Custom_6);

                        Field mx_Custom_7 = new Field();
                        mx_Custom_7.SchemaName = "mx_Custom_7";
                        mx_Custom_7.Value = dtRecord.Rows[0]["Agent_Name"].ToString();
                        activityFields.Add(mx_Custom_7);

                        Field mx_Custom_8 = new Field();
                        mx_Custom_8.SchemaName = "mx_Custom_8";
                        mx_Custom_8.Value = dtRecord.Rows[0]["dur"].ToString();
                        activityFields.Add(mx_Custom_8);

                        // The timestamp is the server's local time in "yyyy-MM-dd HH:mm:ss"
                        // format. Both bodies use the same ActivityEvent value.
                        post.ActivityDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        // Ties the activity to the first lead returned by the phone search.
                        post.RelatedProspectId = jsonResult[0].ProspectID;
                        post.Fields = activityFields;
                        post.ActivityEvent = 159;
                        post.ActivityNote = dtRecord.Rows[0]["Remarks"].ToString();


                        strRaw = JsonConvert.SerializeObject(post);
                        Response.Write(HttpUtility.HtmlEncode(strRaw));
                    }
                    else
                    {
                        RootCreateCustom postCustom = new RootCreateCustom();
                        Activity activityRootObject = new Activity();

                        activityRootObject.ActivityDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        activityRootObject.ActivityEvent = 159;
                        activityRootObject.ActivityNote = dtRecord.Rows[0]["Remarks"].ToString();
                        List<LeadDetail> leadFields = new List<LeadDetail>();
                        List<Field> activityFields = new List<Field>();
                        // The lead is identified by phone, with SearchBy set to "Phone" as a
                        // second attribute.
                        LeadDetail ll1 = new LeadDetail();
                        ll1.Attribute = "Phone";
                        ll1.Value = dtRecord.Rows[0]["Phone_No"].ToString();
                        leadFields.Add(ll1);

                        LeadDetail ll2 = new LeadDetail();
                        ll2.Attribute = "SearchBy";
                        ll2.Value = "Phone";
                        leadFields.Add(ll2);

                        postCustom.LeadDetails = leadFields;
                        // The field set here differs from the activity body: mx_Custom_1 and
                        // mx_Custom_3 both carry Callstatus, and mx_Custom_2 is the fixed text
                        // "test". There are no FirstName or Phone fields.
                        Field mx_Custom_1 = new Field();
                        mx_Custom_1.SchemaName = "mx_Custom_1";
                        mx_Custom_1.Value = dtRecord.Rows[0]["Callstatus"].ToString();
                        activityFields.Add(mx_Custom_1);

                        Field mx_Custom_2 = new Field();
                        mx_Custom_2.SchemaName = "mx_Custom_2";
                        mx_Custom_2.Value = "test";
                        activityFields.Add(mx_Custom_2);

                        Field mx_Custom_3 = new Field();
                        mx_Custom_3.SchemaName = "mx_Custom_3";
                        mx_Custom_3.Value = dtRecord.Rows[0]["Callstatus"].ToString();
                        activityFields.Add(mx_Custom_3);

                        Field mx_Custom_4 = new Field();
                        mx_Custom_4.SchemaName = "mx_Custom_4";
                        mx_Custom_4.Value = dtRecord.Rows[0]["call_status"].ToString();
                        activityFields.Add(mx_Custom_4);

                        Field mx_Custom_5 = new Field();
                        mx_Custom_5.SchemaName = "mx_Custom_5";
                        mx_Custom_5.Value = dtRecord.Rows[0]["Remarks"].ToString();
                        activityFields.Add(mx_Custom_5);

                        Field mx_Custom_6 = new Field();
                        mx_Custom_6.SchemaName = "mx_Custom_6";
                        mx_Custom_6.Value = dtRecord.Rows[0]["did_no"].ToString();
                        activityFields.Add(mx_Custom_6);

                        Field mx_Custom_7 = new Field();
                        mx_Custom_7.SchemaName = "mx_Custom_7";
                        mx_Custom_7.Value = dtRecord.Rows[0]["Agent_Name"].ToString();
                        activityFields.Add(mx_Custom_7);

                        Field mx_Custom_8 = new Field();
                        mx_Custom_8.SchemaName = "mx_Custom_8";
                        mx_Custom_8.Value = dtRecord.Rows[0]["dur"].ToString();
                        activityFields.Add(mx_Custom_8);

                        postCustom.Activity = activityRootObject;
                        postCustom.Activity.Fields = activityFields;

                        strRaw = JsonConvert.SerializeObject(postCustom);

                    }

                    // The body is written and the stream closed before GetResponse, so the full
                    // payload is sent before the reply is read.
                    streamWriter.Write(strRaw);
                    streamWriter.Flush();
                    streamWriter.Close();
                    Response.Write(HttpUtility.HtmlEncode(APIName + ":" + strRaw) + "<br>");
                }
            }
            // For a non-success status, HttpWebRequest throws a WebException instead of returning
            // here, so error bodies are read only in the catch block.
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                string result = streamReader.ReadToEnd();
                sReturn = result;
            }
        }
        catch (WebException ex)
        {
            if (ex.Response != null)
            {
                using (HttpWebResponse httpResponse = (HttpWebResponse)ex.Response)
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        string result = streamReader.ReadToEnd();
                        sReturn = "APIError :" + result;
                    }
                }
            }
        }
        catch (Exception pe)
        {
            sReturn = "APIError :" + pe.Message;
        }
        // The log row holds the URL with both keys masked, followed by the body. Single quotes are
        // doubled so the text stays inside its SQL string literals. An empty strRaw, as for the
        // GET search, leaves only the URL.
        FunctionClassObj.ExecuteCommand("INSERT INTO Ck_Cydatix_LeadSquadLog(MasterId,LogDate,Request,Response)VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["masterId"]) + ",GETDATE(),'API-" + URL.Replace(accessKey, "***").Replace(secretKey, "***").Replace("'", "''") + " " + strRaw.Replace("'", "''") + "','" + sReturn.Replace("'", "''") + "')");
        return sReturn;
    }
    /// <summary>
    /// Sends a call-complete record for the newest log row of the master record, built from the
    /// Process_&lt;PID&gt;_Log table and a duration taken from the cdr table. Any exception,
    /// including an empty result where Rows[0] fails, is caught and its full text becomes the
    /// response that is logged and shown.
    /// </summary>
    public void LogCallComplete()
    {
        string URL = System.Configuration.ConfigurationManager.AppSettings["LeadSquaredTelephonyUrl"] + "LogCallComplete/YOUR_API_TOKEN";
        string sPID = Request.QueryString["PID"];
        string sReturn = "";
        string strRaw = "";
        try
        {
           
            // Unlike Page_Load, this query reads only the log table, without the master join, and
            // takes the same derived Direction, call_status and Dur columns.
            DataTable dtDetails = FunctionClassObj.GetData("SELECT top 1 *,CASE WHEN CallType='Received' THEN 'Inbound' ELSE 'Outbound' End Direction,CASE WHEN Call_Connected=1 THEN 'Answered' else 'Missed'  end call_status,ISNULL(DATEDIFF(SECOND,Start_Time,End_Time),0) Dur " +
                "FROM Process_" + FunctionClassObj.StringToInt(sPID) + "_Log WHERE Master_Id='" + FunctionClassObj.StringToInt(Request.QueryString["Masterid"]) + "' ORDER BY LOG_ID DESC");
            // The duration counts from acd_time when it is present and from start_time otherwise,
            // up to end_time. It is matched on the row's Crm_unique_ID with quotes doubled.
            string dur=FunctionClassObj.ExecuteScalarString("select DATEDIFF(SECOND,CASE WHEN acd_time IS NULL THEN start_time ELSE acd_time END,end_time) DUR from cdr where cCrm_unique_ID='" + dtDetails.Rows[0]["Crm_unique_ID"].ToString().Replace("'", "''") + "'");

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
            //-----------send post

            httpWebRequest.ContentType = "application/x-www-form-urlencoded";

            httpWebRequest.Method = "POST";
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                AfterSaveCls post = new AfterSaveCls();
                // The direction picks which side is the caller. For Inbound, the customer's
                // Phone_No is the source and the Extention_No is the destination. For Outbound,
                // the two are swapped.
                if (dtDetails.Rows[0]["Direction"].ToString() == "Inbound")
                {
                    post.SourceNumber = dtDetails.Rows[0]["Phone_No"].ToString();
                    post.DestinationNumber = dtDetails.Rows[0]["Extention_No"].ToString();
                }
                else
                {
                    post.SourceNumber = dtDetails.Rows[0]["Extention_No"].ToString();
                    post.DestinationNumber = dtDetails.Rows[0]["Phone_No"].ToString();
                }
                post.DisplayNumber = dtDetails.Rows[0]["did_no"].ToString();
                post.StartTime = dtDetails.Rows[0]["Start_time"].ToString();
                post.EndTime = dtDetails.Rows[0]["End_Time"].ToString();
                // This uses the cdr duration computed above, not the Dur column from the log
                // query.
                post.CallDuration = dur;
                post.Status = dtDetails.Rows[0]["Call_status"].ToString();
                // Notes, recording URL and agent name are sent as empty strings.
                post.CallNotes = "";
                post.ResourceURL = "";
                post.Direction = dtDetails.Rows[0]["Direction"].ToString();
                post.CallSessionId=dtDetails.Rows[0]["Crm_unique_Id"].ToString();
                post.AgentName = "";

                strRaw = JsonConvert.SerializeObject(post);
                streamWriter.Write(strRaw);
                streamWriter.Flush();
                streamWriter.Close();
            }
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                string result = streamReader.ReadToEnd();
                sReturn = result;
            }

        }
        catch (Exception pe)
        {
            // ToString keeps the exception type and stack trace, unlike CallAPI, which stores only
            // the message.
            sReturn = pe.ToString();
        }
        finally
        {
            // The finally block runs after a success or a caught failure, so each attempt leaves a
            // log row prefixed "Log:" and a line on the page.
            FunctionClassObj.ExecuteCommand("INSERT INTO Ck_Cydatix_LeadSquadLog(MasterId,LogDate,Request,Response)VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["masterId"]) + ",GETDATE(),'Log:" + strRaw.Replace("'", "''") + "','" + sReturn.Replace("'", "''") + "')");
            Response.Write("Log :" + HttpUtility.HtmlEncode(sReturn) + "<br><br>");
        }       
    }
}
