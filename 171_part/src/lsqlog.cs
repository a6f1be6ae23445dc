using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Net;
using System.IO;

// CKBirlaleadsquared is built from 460_part/src/CKBirlaleadsquared.aspx.cs; this copy stays out of the build.
#if CKBIRLALEADSQUARED_COPY
public partial class CKBirlaleadsquared : System.Web.UI.Page
{

    #region Declarations
    string accessKey = "YOUR_LEADSQUARED_ACCESS_KEY";
    string secretKey = "YOUR_LEADSQUARED_SECRET_KEY";
    /// <summary>
    /// These fields hold per-request state that CallAPI reads. dtRecord and jsonResult must be
    /// filled by Page_Load before CallAPI builds a request body.
    /// </summary>
    DataTable dtRecord = new DataTable();
    FunciotnClass FunctionClassObj = new FunciotnClass();
    string getResponse = "";
    List<SearchPhoneRootObject> jsonResult;
    bool isRecordExist = false;
    #endregion


    protected void Page_Load(object sender, EventArgs e)
    {
        // The work runs only on the first request to the page. Postbacks do nothing.
        if (!IsPostBack)
        {
            //Mandatory Parameters
            if (Request.QueryString["PID"] != null && Request.QueryString["masterId"] != null)
            {
                //Fetching process log record
                dtRecord = FunctionClassObj.GetData("SELECT TOP 1*,CASE WHEN CallType='Received' THEN 'Inbound' ELSE 'Outbound' End Direction,CASE WHEN Call_Connected=1 THEN 'Answered' else 'Missed'  end call_status,ISNULL(DATEDIFF(SECOND,Start_Time,End_Time),0) Dur FROM Process_" + FunctionClassObj.StringToInt(Request.QueryString["PID"]) + "_Master PM JOIN PROCESS_" + FunctionClassObj.StringToInt(Request.QueryString["PID"]) + "_LOG PL ON PM.Master_Id=PL.Master_Id WHERE PM.Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["masterId"]) + " ORDER BY LOG_ID DESC");

                
                //START: Need to search for Cross Borer Call
                if (dtRecord.Rows.Count > 0)
                {
                    String leadUrl = "https://api-in21.leadsquared.com/v2/LeadManagement.svc/RetrieveLeadByPhoneNumber?accessKey=" + accessKey + "&secretKey=" + secretKey + "&phone=" + dtRecord.Rows[0]["Phone_No"].ToString() + "&searchByOtherField=true";
                    getResponse = CallAPI("SearchPhoneNo",leadUrl, "GET");

                    // An empty reply or "[]" leaves isRecordExist false, so the lead-create branch
                    // below runs.
                    if (!getResponse.Contains("APIError") && getResponse != "[]")
                    {
                        if (getResponse != "")
                        {
                            // Json.NET fills only the SearchPhoneRootObject members present in the
                            // reply and skips unknown ones.
                            jsonResult = JsonConvert.DeserializeObject<List<SearchPhoneRootObject>>(getResponse);
                            if (jsonResult.Count > 0)
                            {
                                isRecordExist = true;
                            }                            
                        }
                    }
                    else
                        Response.Write("Error in search Phone No " + HttpUtility.HtmlEncode(getResponse) + "<br>");

                    // The branch depends on the search result. No match creates a lead, and a
                    // match posts an activity against the first matched prospect.
                    if (!isRecordExist)
                    {
                        // Cleared so that the search reply is not mistaken for the create reply.
                        getResponse = "";
                        string leaduRL = "https://api-in21.leadsquared.com/v2/LeadManagement.svc/Lead.Create?accessKey=" + accessKey + "&secretKey=" + secretKey;
                        getResponse = CallAPI("PostNewLead", leaduRL, "POST");
                        if (!getResponse.Contains("APIError"))
                        {
                            ActivityRootObject jsonResult = JsonConvert.DeserializeObject<ActivityRootObject>(getResponse);
                        }
                        else
                            Response.Write("Error PostNewActivity " + HttpUtility.HtmlEncode(getResponse) + "<br>");
                    }
                    else
                    {
                        getResponse = "";
                        string leaduRL = "https://api-in21.leadsquared.com/v2/ProspectActivity.svc/Create?accessKey=" + accessKey + "&secretKey=" + secretKey;
                        getResponse = CallAPI("PostNewActivity", leaduRL, "POST");
                        Response.End();
                        if (!getResponse.Contains("APIError"))
                        {
                            ActivityRootObject jsonResult = JsonConvert.DeserializeObject<ActivityRootObject>(getResponse);
                        }
                        else
                            Response.Write("Error PostNewActivity " + HttpUtility.HtmlEncode(getResponse) + "<br>");
                    }
                    // END: Update to LS END
                }
                //END: Need to search for Cross Borer Call
            }
            else
            {
                Response.Write("Either masterId or PID not provided!!");
            }
        }
    }

    /// <summary>
    /// Sends one LeadSquared request and returns the reply body, or error text when it fails.
    /// APIName selects the request body, and "SearchPhoneNo" sends none.
    /// </summary>
    public string CallAPI(string APIName,string URL, string APIMethod)
    {
        string Result = "";
        string strRequest = "";

        try
        {
            HttpWebRequest objWebRequest = (HttpWebRequest)WebRequest.Create(URL);
            if (APIMethod == "GET")
            {
                objWebRequest.ContentType = "application/x-www-form-urlencoded";
            }
            else
            {
                objWebRequest.ContentType = "application/json";
            }
            objWebRequest.Method = APIMethod;
            // The phone search is a GET with everything in the URL, so no request body is written
            // for it.
            if (APIName != "SearchPhoneNo")
            {

                using (var streamWriter = new StreamWriter(objWebRequest.GetRequestStream()))
                {
                    // Every APIName other than PostNewActivity and SearchPhoneNo builds a
                    // Lead.Create body.
                    if (APIName == "PostNewActivity")
                    {
                        PostActivityRootObject objDetails = new PostActivityRootObject();
                        List<Field> fieldList = new List<Field>();

                        Field fieldObj1 = new Field();
                        fieldObj1.SchemaName = "FirstName";
                        fieldObj1.Value = dtRecord.Rows[0]["Patient_Name"].ToString();
                        fieldList.Add(fieldObj1);

                        Field fieldObj2 = new Field();
                        fieldObj2.SchemaName = "Phone";
                        fieldObj2.Value = dtRecord.Rows[0]["Phone_No"].ToString();
                        fieldList.Add(fieldObj2);

                        Field fieldObj3 = new Field();
                        fieldObj3.SchemaName = "mx_Custom_1";
                        fieldObj3.Value = dtRecord.Rows[0]["Callstatus"].ToString();
                        fieldList.Add(fieldObj3); 
                        
                        Field fieldObj4 = new Field();
                        fieldObj4.SchemaName = "mx_Custom_4";
                        fieldObj4.Value = dtRecord.Rows[0]["call_status"].ToString();
                        fieldList.Add(fieldObj4);

                        Field fieldObj5 = new Field();
                        fieldObj5.SchemaName = "mx_Custom_5";
                        fieldObj5.Value = dtRecord.Rows[0]["Remarks"].ToString();
                        fieldList.Add(fieldObj5);

                        Field fieldObj6 = new Field();
                        fieldObj6.SchemaName = "mx_Custom_6";
                        fieldObj6.Value = dtRecord.Rows[0]["did_no"].ToString();
                        fieldList.Add(fieldObj6);

                        Field fieldObj7 = new Field();
                        fieldObj7.SchemaName = "mx_Custom_7";
                        fieldObj7.Value = dtRecord.Rows[0]["Agent_Name"].ToString();
                        fieldList.Add(fieldObj7);

                        Field fieldObj8 = new Field();
                        fieldObj8.SchemaName = "mx_Custom_8";
                        // "dur" finds the Dur alias from the query, because DataRow column lookup
                        // ignores case when the name is unambiguous.
                        fieldObj8.Value = dtRecord.Rows[0]["dur"].ToString();
                        fieldList.Add(fieldObj8);

                        // This uses the web server's local clock, not the call's Start_Time.
                        objDetails.ActivityDateTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        // jsonResult is set by Page_Load, and this branch only runs when that
                        // search returned at least one lead. When several leads match the phone
                        // number, only the first one's ProspectID is used.
                        objDetails.RelatedProspectId = jsonResult[0].ProspectID;
                        objDetails.Fields = fieldList;
                        objDetails.ActivityEvent = 159;
                        // Remarks is sent twice: as the activity note and in mx_Custom_5 above.
                        objDetails.ActivityNote = dtRecord.Rows[0]["Remarks"].ToString();
                        strRequest = JsonConvert.SerializeObject(objDetails);

                        Response.Write(HttpUtility.HtmlEncode(strRequest));
                    }
                    else
                    {
                        // Lead.Create takes a JSON array of Attribute/Value pairs, not an object.
                        List<PostNewLead> leadDetaisl = new List<PostNewLead>();

                        PostNewLead lObj1 = new PostNewLead();
                        lObj1.Attribute = "Phone";
                        lObj1.Value = dtRecord.Rows[0]["Phone_No"].ToString();
                        leadDetaisl.Add(lObj1);

                        PostNewLead lObj2 = new PostNewLead();
                        lObj2.Attribute = "FirstName";
                        lObj2.Value = dtRecord.Rows[0]["Patient_Name"].ToString();
                        leadDetaisl.Add(lObj2);

                        PostNewLead lObj3 = new PostNewLead();
                        lObj3.Attribute = "mx_Lead_Type";
                        lObj3.Value = dtRecord.Rows[0]["Callstatus"].ToString();
                        leadDetaisl.Add(lObj3);

                        PostNewLead lObj4 = new PostNewLead();
                        lObj4.Attribute = "mx_Enquiry";
                        lObj4.Value = dtRecord.Rows[0]["Remarks"].ToString();
                        leadDetaisl.Add(lObj4);

                        PostNewLead lObj5 = new PostNewLead();
                        lObj5.Attribute = "Source";
                        lObj5.Value = "Phone Enquiry";
                        leadDetaisl.Add(lObj5);

                        PostNewLead lObj6 = new PostNewLead();
                        lObj6.Attribute = "mx_Custom_4";
                        lObj6.Value = dtRecord.Rows[0]["call_status"].ToString();
                        leadDetaisl.Add(lObj6);

                        PostNewLead lObj7 = new PostNewLead();
                        lObj7.Attribute = "mx_Custom_5";
                        lObj7.Value = dtRecord.Rows[0]["Remarks"].ToString();
                        leadDetaisl.Add(lObj7);

                        PostNewLead lObj8 = new PostNewLead();
                        lObj8.Attribute = "mx_Custom_6";
                        lObj8.Value = dtRecord.Rows[0]["did_no"].ToString();
                        leadDetaisl.Add(lObj8);

                        PostNewLead lObj9 = new PostNewLead();
                        lObj9.Attribute = "mx_Custom_7";
                        lObj9.Value = dtRecord.Rows[0]["Agent_Name"].ToString();
                        leadDetaisl.Add(lObj9);

                        PostNewLead lObj10 = new PostNewLead();
                        lObj10.Attribute = "mx_Custom_8";
                        lObj10.Value = dtRecord.Rows[0]["dur"].ToString();
                        leadDetaisl.Add(lObj10);

                        strRequest = JsonConvert.SerializeObject(leadDetaisl);

                    }
                    streamWriter.Write(strRequest);
                    streamWriter.Flush();
                    streamWriter.Close();

                    // The request is echoed to the page HTML-encoded, so the call can be followed
                    // in the browser.
                    Response.Write(HttpUtility.HtmlEncode(APIName + ":" + strRequest) + "<br>");
                }
            }
            // The request body has to be fully written and its stream closed before this call. A
            // non-success status throws WebException, which the handler below catches.
            HttpWebResponse objHttpWebResponse = (HttpWebResponse)objWebRequest.GetResponse();
            using (var streamReader = new StreamReader(objHttpWebResponse.GetResponseStream()))
            {
                string responseText = streamReader.ReadToEnd();
                //Now you have your response.
                Result = responseText;
            }
        }
        catch (WebException ex)
        {
            // A WebException that carries no response leaves Result empty. Page_Load treats an
            // empty reply as "no lead found".
            if (ex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)ex.Response)
                {
                    using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        string error = reader.ReadToEnd();
                        // The error body from the server is kept so that it reaches the log table.
                        Result = "APIError :" + error;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // "APIError" is the marker Page_Load looks for in the reply text.
            Result = "APIError :" + ex.Message;
        }
        // This sits outside the try, so every call is logged, whether it worked or failed. The
        // secret key is masked in the logged URL, and single quotes are doubled so the text fits
        // inside the SQL literals.
        FunctionClassObj.ExecuteCommand("INSERT INTO Ck_Cydatix_LeadSquadLog(MasterId,LogDate,Request,Response)VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["masterId"]) + ",GETDATE(),'API-" + URL.Replace(secretKey, "****").Replace("'", "''") + " " + strRequest.Replace("'", "''") + "','" + Result.Replace("'", "''") + "')");
        return Result;
    }

    #region After Call Complete LS API

    /// <summary>
    /// Posts a summary of the latest call-log row to the telephony endpoint and writes the request
    /// and reply to the same log table, using the prefix "Log:".
    /// </summary>
    public void LogCallComplete()

    {

        string url = "https://telephony-in21.leadsquared.com/1/api/Telephony/LogCallComplete/YOUR_TELEPHONY_TOKEN";
        string Pid = FunctionClassObj.StringToInt(Request.QueryString["PID"]).ToString();
        string Result = "",strRequest="";

        try
        {
            // ASP.NET query-string keys ignore case, so "Masterid" reads the same value as
            // "masterId".
            DataTable dt = FunctionClassObj.GetData("SELECT top 1 *,CASE WHEN CallType='Received' THEN 'Inbound' ELSE 'Outbound' End Direction,CASE WHEN Call_Connected=1 THEN 'Answered' else 'Missed'  end call_status,ISNULL(DATEDIFF(SECOND,Start_Time,End_Time),0) Dur FROM Process_" + Pid + "_Log WHERE Master_Id='" + FunctionClassObj.StringToInt(Request.QueryString["Masterid"]) + "' ORDER BY LOG_ID DESC");

            // This is a separate duration taken from the cdr table. It starts at acd_time when
            // that is set, otherwise at start_time. For example, start 10:00:00, acd 10:00:20 and
            // end 10:02:00 give 100, whereas Dur would give 120.
            string DUR = FunctionClassObj.ExecuteScalarString("select DATEDIFF(SECOND,CASE WHEN acd_time IS NULL THEN start_time ELSE acd_time END,end_time) DUR from cdr where cCrm_unique_ID='" + dt.Rows[0]["Crm_unique_ID"].ToString().Replace("'", "''") + "'");

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.Method = "POST";
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                AfterSaveCls objDetails = new AfterSaveCls();
                // For inbound calls the customer's Phone_No is the source. For outbound calls the
                // agent extension is the source.
                if (dt.Rows[0]["Direction"].ToString() == "Inbound")// Inbound/Outbound
                {
                    objDetails.SourceNumber = dt.Rows[0]["Phone_No"].ToString();
                    objDetails.DestinationNumber = dt.Rows[0]["Extention_No"].ToString();
                }
                else
                {
                    objDetails.SourceNumber = dt.Rows[0]["Extention_No"].ToString();
                    objDetails.DestinationNumber = dt.Rows[0]["Phone_No"].ToString();
                }
                objDetails.DisplayNumber = dt.Rows[0]["did_no"].ToString();
                objDetails.StartTime = dt.Rows[0]["Start_time"].ToString();
                objDetails.EndTime = dt.Rows[0]["End_Time"].ToString();
                objDetails.CallDuration = DUR;
                objDetails.Status = dt.Rows[0]["Call_status"].ToString();
                objDetails.CallNotes = "";
                objDetails.ResourceURL = "";
                objDetails.Direction = dt.Rows[0]["Direction"].ToString();
                objDetails.CallSessionId = dt.Rows[0]["Crm_unique_Id"].ToString();
                objDetails.AgentName = "";
                strRequest = JsonConvert.SerializeObject(objDetails);
                streamWriter.Write(strRequest);
                streamWriter.Flush();
                streamWriter.Close();

            }
            HttpWebResponse objHttpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(objHttpWebResponse.GetResponseStream()))
            {
                string responseText = streamReader.ReadToEnd();

                //Now you have your response.
                Result = responseText;

            }

        }
        catch (Exception ex)
        { Result = ex.ToString(); }
        FunctionClassObj.ExecuteCommand("INSERT INTO Ck_Cydatix_LeadSquadLog(MasterId,LogDate,Request,Response)VALUES(" + FunctionClassObj.StringToInt(Request.QueryString["masterId"]) + ",GETDATE(),'Log:" + strRequest.Replace("'", "''") + "','" + Result.Replace("'", "''") + "')");
        Response.Write("Log :" + HttpUtility.HtmlEncode(Result) + "<br><br>");
    }
    #endregion
}
#endif

#region Common Methods And Functions

/// <summary>
/// Id and RelatedId from an activity or lead create reply.
/// </summary>
public class Message
{
    public string Id { get; set; }
    public string RelatedId { get; set; }
}

public class ActivityRootObject
{
    public string Status { get; set; }
    public Message Message { get; set; }
}

/// <summary>
/// One Attribute/Value pair in the Lead.Create array.
/// </summary>
public class PostNewLead
{
    public string Attribute { get; set; }
    public string Value { get; set; }


}

/// <summary>
/// One SchemaName/Value pair in an activity's Fields list.
/// </summary>
public class Field
{
    public string SchemaName { get; set; }
    public string Value { get; set; }
}

/// <summary>
/// Body for ProspectActivity.svc/Create.
/// </summary>
public class PostActivityRootObject
{
    public string RelatedProspectId { get; set; }
    public int ActivityEvent { get; set; }
    public string ActivityNote { get; set; }
    public string ActivityDateTime { get; set; }
    public List<Field> Fields { get; set; }
}

/// <summary>
/// One lead from RetrieveLeadByPhoneNumber. Only ProspectID is read in this file.
/// </summary>
public class SearchPhoneRootObject
{
    public string ProspectID { get; set; }
    public string ProspectAutoId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string EmailAddress { get; set; }
    public object Company { get; set; }
    public string Origin { get; set; }
    public string Phone { get; set; }
    public string Mobile { get; set; }
    public string Fax { get; set; }
    public string Website { get; set; }
    public string TimeZone { get; set; }
    public string Region { get; set; }
    public string JobTitle { get; set; }
    public string Source { get; set; }
    public string SourceMedium { get; set; }
    public string Notes { get; set; }
    public string SourceCampaign { get; set; }
    public string SourceContent { get; set; }
    public string DoNotEmail { get; set; }
    public string DoNotCall { get; set; }
    public string ProspectStage { get; set; }
    public string Grade { get; set; }
    public string Score { get; set; }
    public string Revenue { get; set; }
    public string EngagementScore { get; set; }
    public string TotalVisits { get; set; }
    public string PageViewsPerVisit { get; set; }
    public string AvgTimePerVisit { get; set; }
    public string RelatedProspectId { get; set; }
    public string ProspectActivityId_Min { get; set; }
    public string ProspectActivityDate_Min { get; set; }
    public string Web_Referrer { get; set; }
    public string Web_RefKeyword { get; set; }
    public string ProspectActivityId_Max { get; set; }
    public string ProspectActivityName_Max { get; set; }
    public string ProspectActivityDate_Max { get; set; }
    public string ImportTransactionId { get; set; }
    public string RelatedLandingPageId { get; set; }
    public string FirstLandingPageSubmissionId { get; set; }
    public string FirstLandingPageSubmissionDate { get; set; }
    public string OwnerId { get; set; }
    public string CreatedBy { get; set; }
    public string CreatedOn { get; set; }
    public string ModifiedBy { get; set; }
    public string ModifiedOn { get; set; }
    public string LeadConversionDate { get; set; }
    public string StatusCode { get; set; }
    public string StatusReason { get; set; }
    public string DeletionStatusCode { get; set; }
    public string IsLead { get; set; }
    public string mx_Street1 { get; set; }
    public string mx_Street2 { get; set; }
    public string mx_City { get; set; }
    public string mx_State { get; set; }
    public string mx_Country { get; set; }
    public string mx_Zip { get; set; }
    public string mx_Geography { get; set; }
    public string mx_DOB { get; set; }
    public string mx_Anniversary { get; set; }
    public string mx_FaceBookURL { get; set; }
    public string mx_TwitterURL { get; set; }
    public string mx_LinkedInURL { get; set; }
    public string JobTitleLevel { get; set; }
    public string mx_Date_1 { get; set; }
    public string mx_Date_2 { get; set; }
    public string mx_Date_3 { get; set; }
    public string mx_Date_4 { get; set; }
    public string mx_Location { get; set; }
    public string mx_Pincode { get; set; }
    public string mx_Grade { get; set; }
    public string mx_Grade_1 { get; set; }
    public string mx_Olark_Group { get; set; }
    public string mx_Page_Source { get; set; }
    public string mx_DRPDN { get; set; }
    public string mx_UTM_Term { get; set; }
    public string mx_UTM_Site { get; set; }
    public string mx_UTM_Device_Type { get; set; }
    public string mx_UTM_Network { get; set; }
    public string mx_College { get; set; }
    public string mx_CB_TEST { get; set; }
    public string mx_Date_test { get; set; }
    public string mx_Lead_Status { get; set; }
    public string mx_IsBuyer { get; set; }
    public string mx_Age { get; set; }
    public string mx_Product { get; set; }
    public string mx_Secondary_Email { get; set; }
    public string mx_Education_Board { get; set; }
    public string mx_Phone_Type { get; set; }
    public string mx_TimeTest { get; set; }
    public string mx_Test123 { get; set; }
    public string mx_test1 { get; set; }
    public string mx_State2 { get; set; }
    public string LastModifiedOn { get; set; }
    public string NotableEvent { get; set; }
    public string NotableEventdate { get; set; }
    public string SourceReferrer { get; set; }
    public string LastVisitDate { get; set; }
    public string LeadAge { get; set; }
    public string PhotoUrl { get; set; }
    public string mx_Percentag { get; set; }
    public string TwitterId { get; set; }
    public string FacebookId { get; set; }
    public string LinkedInId { get; set; }
    public string SkypeId { get; set; }
    public string GTalkId { get; set; }
    public string GooglePlusId { get; set; }
    public string QualityScore01 { get; set; }
    public string mx_test_url { get; set; }
    public string mx_MSDD { get; set; }
    public string StageRottingFlagStatus { get; set; }
    public string StageRottingFlagMessage { get; set; }
    public string StageRottingFlagModifiedOn { get; set; }
    public string StageRottingFlagAdditionalInfo { get; set; }
    public string StageRottingFlagLevel { get; set; }
    public string MailingPreferences { get; set; }
    public string mx_first_dropdown { get; set; }
    public string mx_Perc2 { get; set; }
    public string mx_Second_dropdown { get; set; }
    public string OwnerIdName { get; set; }
    public string OwnerIdEmailAddress { get; set; }
    public string Groups { get; set; }
    public string CreatedByName { get; set; }
    public string ModifiedByName { get; set; }
    public string CreatedByName1 { get; set; }
    public string ModifiedByName1 { get; set; }
    public string OwnerIdEmailAddress1 { get; set; }
    public string OwnerIdName1 { get; set; }
    public string Total { get; set; }
    public string CanUpdate { get; set; }
}
/// <summary>
/// Body for LogCallComplete. All values are sent as strings, and empty strings are sent as ""
/// rather than left out.
/// </summary>
public class AfterSaveCls
{
    public string SourceNumber { get; set; }
    public string DestinationNumber { get; set; }
    public string DisplayNumber { get; set; }
    public string StartTime { get; set; }
    public string EndTime { get; set; }
    public string CallDuration { get; set; }
    public string Status { get; set; }
    public string CallNotes { get; set; }
    public string ResourceURL { get; set; }
    public string Direction { get; set; }
    public string CallSessionId { get; set; }
    public string AgentName { get; set; }
}
#endregion
