/*
 * Builds JSON replies and writes them straight into the current HTTP response, and declares the
 * request and result shapes used by the agent, call, break and DNC operations. Each SetResponse
 * overload and MenuResponse follows the same steps: wrap the arguments in an anonymous object,
 * serialize it with Json.NET, clear the response, set the JSON content type and write the text.
 * They are static and reach the response through HttpContext.Current, so they must run on a thread
 * that is serving a request. The nested classes are plain property bags, mostly of strings, and
 * most carry an action and a refno beside their own fields.
 */
using Concomm;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Timers;
using System.Web;
using System.Web.Services;


public partial class API_PAGE1 : API_PAGE, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Wraps one value of any type under "data" and puts the status text under "response". For
    /// example, SetResponse(obj, "success") gives {"response":"success","data":{...}}. A null value
    /// is written as "data":null under Json.NET's default settings.
    /// </summary>
    public static void SetResponse<T>(T respo, string strresponse)
    {
        var jsonObj = new
        {
            response = strresponse,
            data = respo,
        };
        // Formatting.None produces the JSON on a single line with no indentation.
        string strJSON = JsonConvert.SerializeObject(jsonObj, Formatting.None);
        // Clear discards both the buffered body and the headers, so only this JSON is sent. The
        // content type therefore has to be set after this call, or it would be wiped.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        // Write only appends to the output and does not end the response, so anything the caller
        // writes afterwards lands after the JSON.
        HttpContext.Current.Response.Write(strJSON);
    }

    /// <summary>
    /// Puts the list itself under "response", with no status text. A list of two items gives
    /// {"response":[a,b]}.
    /// </summary>
    public static void SetResponse<T>(List<T> respo)
    {
        // The copy constructor makes a new list that holds the same element references. It throws
        // ArgumentNullException if the list passed in is null.
        List<T> L3 = new List<T>(respo);
        var jsonObj = new
        {
            response = L3,
        };
        string strJSON = JsonConvert.SerializeObject(jsonObj, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(strJSON);
    }

    /// <summary>
    /// When a call passes a List and a string, C# picks this overload over the
    /// SetResponse&lt;T&gt;(T, string) overload because List&lt;T&gt; is the more specific type.
    /// The JSON has the same shape either way: {"response":"...","data":[...]}.
    /// </summary>
    public static void SetResponse<T>(List<T> respo, string strresponse)
    {
        List<T> L3 = new List<T>(respo);
        var jsonObj = new
        {
            response = strresponse,
            data = L3,
        };
        string strJSON = JsonConvert.SerializeObject(jsonObj, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(strJSON);
    }

    /// <summary>
    /// The list goes under "count" and the third string under "data". For example, (list, "ok",
    /// "5") gives {"response":"ok","count":[...],"data":"5"}.
    /// </summary>
    public static void SetResponse<T>(List<T> respo, string strresponse, string strcounter)
    {
        List<T> L3 = new List<T>(respo);
        var jsonObj = new
        {
            response = strresponse,
            count = L3,
            data = strcounter
        };
        string strJSON = JsonConvert.SerializeObject(jsonObj, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(strJSON);
    }

    /// <summary>
    /// Uses the same key layout as the list version: the single value is written under "count" and
    /// strcounter under "data".
    /// </summary>
    public static void SetResponse<T>(T respo, string strresponse, string strcounter)
    {
        var jsonObj = new
        {
            response = strresponse,
            count = respo,
            data = strcounter,
        };
        string strJSON = JsonConvert.SerializeObject(jsonObj, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(strJSON);
    }

    /// <summary>
    /// Same as the two-argument list overload, except that the list goes under the key "menu",
    /// giving {"response":"...","menu":[...]}.
    /// </summary>
    public static void MenuResponse<T>(List<T> respo, string strresponse)
    {
        List<T> L3 = new List<T>(respo);
        var jsonObj = new
        {
            response = strresponse,
            menu = L3,
        };
        string strJSON = JsonConvert.SerializeObject(jsonObj, Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(strJSON);
    }

    /// <summary>
    /// Created with each page instance, and ASP.NET creates a new page instance for every request.
    /// The static response writers above cannot reach these fields.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage myobj = new MyDataPage();


    /// <summary>
    /// These instance fields start out empty for every request. They are not shared between
    /// requests the way static fields would be.
    /// </summary>
    string status = string.Empty;
    string ApiTimeInterval = string.Empty;
    string MyIpaddress = string.Empty;


    /// <summary>
    /// Also start out empty for each page instance, like the fields above.
    /// </summary>
    string PID = "";
    string Agntname = "";


    /// <summary>
    /// Unlike most of the request classes here, this one has no action or refno, only the two
    /// strings.
    /// </summary>
    public class CLS_get_REDIRECT_Bliend
    {
        public string EmpID
        { get; set; }
        public string PhoneNo
        { get; set; }
    }
    /// <summary>
    /// Holds the minimal action, user and refno trio, which the Logout and Idle shapes repeat with
    /// their own extra fields.
    /// </summary>
    public class cls_Get_CallBack_Progressive_Call_API
    {
        public string action { get; set; }
        public string user { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// The password is held as a plain string property like every other field, and it would appear
    /// as-is if an instance were serialized.
    /// </summary>
    public class CLS_get_Login
    {
        public string action { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string user_type { get; set; }
        public string station { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_Logout
    {
        public string action { get; set; }
        public string user { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Note that the property is spelled Lead_Id here but Lead_id in CLS_get_STOPCALL. Json.NET
    /// writes each name exactly as declared.
    /// </summary>
    public class CLS_get_MANUALDIAL
    {
        public string action { get; set; }
        public string user { get; set; }
        public string phone_number { get; set; }
        public string Lead_Id { get; set; }
        public string refno { get; set; }
    }

    public class CLS_get_REDIAL
    {
        public string action { get; set; }
        public string user { get; set; }
        public string phone_number { get; set; }
        public string refno { get; set; }
    }

    /// <summary>
    /// The follow-up fields (set_followUp and the callback date, hours and minutes as separate
    /// strings) match CLS_get_SETFOLLOWUP. This class adds Lead_id, call_status_id and Module on
    /// top of them.
    /// </summary>
    public class CLS_get_STOPCALL
    {
        public string action { get; set; }
        public string endcall_type { get; set; }
        public string diallerid { get; set; }
        public string disposition { get; set; }
        public string agent_id { get; set; }
        public string process_name { get; set; }
        public string mobile_number { get; set; }
        public string Lead_id { get; set; }
        public string set_followUp { get; set; }
        public string callback_date { get; set; }
        public string callback_hrs { get; set; }
        public string callback_mins { get; set; }
        public string call_status_id { get; set; }
        public string Module { get; set; }
        public string refno { get; set; }
    }





    /// <summary>
    /// Private, so it is usable only inside API_PAGE1. Its ten properties are a subset of those in
    /// CLS_CRMFILED_11_Blank.
    /// </summary>
    private class CLS_CRMFIELD_11
    {
        public string tsoCode { get; set; }
        public string callMode { get; set; }
        public string callStatus { get; set; }
        public string recdFileName { get; set; }
        public string Call_Duration { get; set; }
        public string Call_Duration_in_seconds { get; set; }
        public string Dialled_Number { get; set; }
        public string Call_Hours { get; set; }
        public string Call_Minutes { get; set; }
        public string Call_Start_Time { get; set; }
    }
    /// <summary>
    /// Calls_Status, callStatus and Call_Status are three separate properties and would become
    /// three separate JSON keys. The two bool properties default to false and serialize as JSON
    /// true/false rather than as strings.
    /// </summary>
    private class CLS_CRMFILED_11_Blank
    {
        public string Call_Duration { get; set; }
        public string Call_Connected_Reason { get; set; }
        public string Description { get; set; }
        public string Caller_ID { get; set; }
        public string RRS_Customer_Feedback { get; set; }
        public string tsoCode { get; set; }
        public string review { get; set; }
        public string callMode { get; set; }
        public bool process_flow { get; set; }
        public string Calls_Status { get; set; }
        public string callStatus { get; set; }
        public string Call_Purpose { get; set; }
        public string Call_Status { get; set; }
        public string Who_Id { get; set; }
        public string Reminder { get; set; }
        public string recdFileName { get; set; }
        public string Call_Start_Time { get; set; }
        public bool editable { get; set; }
        public string Subject { get; set; }
        public string se_module { get; set; }
        public string Call_Type { get; set; }
        public string Call_Result { get; set; }
        public string Call_Diagnosition { get; set; }
        public string queueName { get; set; }
        public string What_Id { get; set; }
        public string Call_Duration_in_seconds { get; set; }
        public string Dialled_Number { get; set; }
        public string Call_Hours { get; set; }
        public string Call_Minutes { get; set; }
        public string Dialer_Call_Id { get; set; }
    }
    /// <summary>
    /// Every field, including the expiry values, is declared as a string, so numbers are held as
    /// text.
    /// </summary>
    private class CLS_TOKEN_RESPONSE
    {
        public string access_token { get; set; }
        public string expires_in_sec { get; set; }
        public string api_domain { get; set; }
        public string expires_in { get; set; }
        public string Status { get; set; }
    }


    /// <summary>
    /// Adds update_break to the basic action, user and refno trio.
    /// </summary>
    public class CLS_get_IDLE
    {
        public string action { get; set; }
        public string user { get; set; }
        public string update_break { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Has exactly the same properties as CLS_get_GETLISTQUEUENAMES and CLS_get_GETLISTPROCESS.
    /// Only the class name tells these request types apart.
    /// </summary>
    public class CLS_get_GETIDLEAGENTLIST
    {
        public string action { get; set; }
        public string user_agent { get; set; }
        public string type { get; set; }
        public string process_agent { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Names its call identifier diallerid. The queue variant uses process instead and the process
    /// variant uses convoxid, and each variant names its own transfer target field.
    /// </summary>
    public class CLS_get_REDIRECT
    {
        public string action { get; set; }
        public string endcall_type { get; set; }
        public string diallerid { get; set; }
        public string disposition { get; set; }
        public string agent_id { get; set; }
        public string mobile_number { get; set; }
        public string type { get; set; }
        public string transfer_to_agent_id { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_GETLISTQUEUENAMES
    {
        public string action { get; set; }
        public string user_agent { get; set; }
        public string type { get; set; }
        public string process_agent { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Carries transfer_to_queue and process but no dialler identifier, unlike CLS_get_REDIRECT.
    /// </summary>
    public class CLS_get_REDIRECT_Queue
    {
        public string action { get; set; }
        public string endcall_type { get; set; }
        public string process { get; set; }
        public string disposition { get; set; }
        public string agent_id { get; set; }
        public string mobile_number { get; set; }
        public string type { get; set; }
        public string transfer_to_queue { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_GETLISTPROCESS
    {
        public string action { get; set; }
        public string user_agent { get; set; }
        public string type { get; set; }
        public string process_agent { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Identical in layout to CLS_get_REDIRECT, except that it has convoxid and transfer_to_process
    /// in place of diallerid and transfer_to_agent_id.
    /// </summary>
    public class CLS_get_REDIRECT_Process
    {
        public string action { get; set; }
        public string endcall_type { get; set; }
        public string convoxid { get; set; }
        public string disposition { get; set; }
        public string agent_id { get; set; }
        public string mobile_number { get; set; }
        public string type { get; set; }
        public string transfer_to_process { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Flags such as active, show_recent_calls and enable_outbound are strings, not bools, so any
    /// value the caller supplies is kept as text.
    /// </summary>
    public class CLS_get_ADDAGENT
    {
        public string action { get; set; }
        public string user { get; set; }
        public string agent_name { get; set; }
        public string password { get; set; }
        public string active { get; set; }
        public string process { get; set; }
        public string show_recent_calls { get; set; }
        public string enable_outbound { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Has both user and user_new, which lets an agent's identifier change; otherwise it matches
    /// CLS_get_ADDAGENT.
    /// </summary>
    public class CLS_get_MODIFYAGENT
    {
        public string action { get; set; }
        public string user_new { get; set; }
        public string user { get; set; }
        public string agent_name { get; set; }
        public string password { get; set; }
        public string active { get; set; }
        public string process { get; set; }
        public string show_recent_calls { get; set; }
        public string enable_outbound { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_ACTIVEDEACTIVEAGENT
    {
        public string action { get; set; }
        public string user { get; set; }
        public string active { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Repeats the STOPCALL follow-up fields without Lead_id, call_status_id or Module.
    /// </summary>
    public class CLS_get_SETFOLLOWUP
    {
        public string action { get; set; }
        public string endcall_type { get; set; }
        public string diallerid { get; set; }
        public string mobile_number { get; set; }
        public string process_name { get; set; }
        public string agent_id { get; set; }
        public string disposition { get; set; }
        public string callback_date { get; set; }
        public string callback_hrs { get; set; }
        public string callback_mins { get; set; }
        public string set_followUp { get; set; }
        public string refno { get; set; }
    }

    /// <summary>
    /// Carries an operation field, which CLS_get_DELETEDNC does not have.
    /// </summary>
    public class CLS_get_ADDDNC
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string phone_number { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_DELETEDNC
    {
        public string action { get; set; }
        public string phone_number { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Spells the property Process_name with a capital P, while the other break classes use
    /// process_name. ADD_To_Staff_Time appears only in this class.
    /// </summary>
    public class CLS_get_ADDBREAK
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string Process_name { get; set; }
        public string break_name { get; set; }
        public string break_time { get; set; }
        public string ADD_To_Staff_Time { get; set; }
        public string break_description { get; set; }
        public string assigned_to_process { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Uses break_name and process_name for the existing entry, and new_break and new_process for
    /// the values to change it to.
    /// </summary>
    public class CLS_get_UPDATEBREAK
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string process_name { get; set; }
        public string break_name { get; set; }
        public string new_break { get; set; }
        public string new_process { get; set; }
        public string break_description { get; set; }
        public string break_time { get; set; }
        public string assigned_to_process { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_DELETEBREAK
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string process_name { get; set; }
        public string break_name { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_GETBREAKLIST
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string process_name { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Adds agent_id to the break fields, unlike the list, add, update and delete break shapes,
    /// which only name a process.
    /// </summary>
    public class CLS_get_BREAK
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string process_name { get; set; }
        public string agent_id { get; set; }
        public string break_name { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Same as CLS_get_Whisper plus BargCode.
    /// </summary>
    public class CLS_get_Barging
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string agent_id { get; set; }
        public string station { get; set; }
        public string BargCode { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_Whisper
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string agent_id { get; set; }
        public string station { get; set; }
        public string refno { get; set; }
    }
}
