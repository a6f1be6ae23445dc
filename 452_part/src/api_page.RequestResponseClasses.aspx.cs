/*
 * Builds this page's JSON replies and defines the flat message shapes its API exchanges. The three
 * static writers each wrap a payload in an anonymous object, serialize it compactly with
 * Newtonsoft.Json, clear whatever the current HTTP response has buffered, and write the JSON as
 * application/json. The writers share no state, but they read HttpContext.Current, so they only
 * work on a thread that is serving a request. Every nested class holds only string properties, so
 * numbers, flags and dates go in and out of the API as text.
 */
using System.Web.UI;
using Newtonsoft.Json;
using DatabaseLayer;
using System.Web;
using System.Collections.Generic;

public partial class API_PAGE : System.Web.UI.Page
{
    /// <summary>
    /// Instance fields, so each page object gets its own copy; ASP.NET builds a new page object for
    /// each request.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    MyDataPage myobj = new MyDataPage();
    /// <summary>
    /// Writes {"response":…,"data":[…],"count":…}; for example, two rows with strresponse "SUCCESS"
    /// and strcounter "2" give a data array of two objects and "count":"2" as a JSON string, not a
    /// number. When the argument is a List&lt;X&gt;, C# overload resolution picks this overload
    /// over the generic T one because List&lt;T&gt; is the more specific parameter type.
    /// </summary>
    public static void SetResponse<T>(List<T> respo, string strresponse, string strcounter)
    {

        // Shallow copy: the list is new but the elements are the same objects. A null respo makes
        // this constructor throw ArgumentNullException before anything is written.
        List<T> res = new List<T>(respo);
        // Formatting.None emits the JSON on one line with no indentation.
        string Resposejson = JsonConvert.SerializeObject(new
        {
            response = strresponse,
            data = res,
            count = strcounter
        }, Newtonsoft.Json.Formatting.None);
        // Clearing first drops any markup the page already buffered, so the body holds only the
        // JSON. Nothing here ends the response, so output written later by the caller or the page
        // lifecycle is appended after it.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(Resposejson);
    }


    /// <summary>
    /// Takes any payload that is not passed as a List&lt;T&gt;, such as a single object or an
    /// array, and writes it unchanged as "data". A null respo is serialized as "data":null by
    /// Newtonsoft's default settings instead of throwing.
    /// </summary>
    public static void SetResponse<T>(T respo, string strresponse, string strcounter)
    {

        // No copy is made, so the serialized data is the caller's object as it stands at this
        // moment.
        T res = respo;
        string Resposejson = JsonConvert.SerializeObject(new
        {
            response = strresponse,
            data = res,
            count = strcounter
        }, Newtonsoft.Json.Formatting.None);
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(Resposejson);
    }



    /// <summary>
    /// Same steps as the list overload of SetResponse, but with no count key, giving
    /// {"response":…,"data":[…]}. It throws the same way on a null list.
    /// </summary>
    public static void MenuResponse<T>(List<T> respo, string strresponse)
    {

        List<T> res = new List<T>(respo);
        string Resposejson = JsonConvert.SerializeObject(new
        {
            response = strresponse
                ,
            data = res
        }, Newtonsoft.Json.Formatting.None);
        // Same clearing as in SetResponse, so a menu reply also replaces any buffered page output.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        HttpContext.Current.Response.Write(Resposejson);
    }


    /// <summary>
    /// Login request body. Newtonsoft matches JSON keys to these property names case-insensitively
    /// by default when deserializing, so incoming keys need not match this casing.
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


    /// <summary>
    /// Logout request, which names the agent with user where the login request uses username.
    /// </summary>
    public class CLS_get_Logout
    {
        public string action { get; set; }
        public string user { get; set; }
        public string refno { get; set; }
    }

    /// <summary>
    /// Has the same four fields as CLS_get_REDIAL; the two differ only in type.
    /// </summary>
    public class CLS_get_MANUALDIAL
    {
        public string action { get; set; }
        public string user { get; set; }
        public string phone_number { get; set; }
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
    /// The follow-up time comes as three separate strings (callback_date, callback_hrs,
    /// callback_mins), none of them parsed or checked here.
    /// </summary>
    public class CLS_get_STOPCALL
    {
        public string action { get; set; }
        public string endcall_type { get; set; }
        public string diallerid { get; set; }
        public string disposition { get; set; }
        public string agent_id { get; set; }
        public string process_crm_id { get; set; }
        public string mobile_number { get; set; }
        public string set_followUp { get; set; }
        public string callback_date { get; set; }
        public string callback_hrs { get; set; }
        public string callback_mins { get; set; }
        public string refno { get; set; }
    }

    /// <summary>
    /// update_break travels as a string; any flag or code meaning is up to the code that reads it.
    /// </summary>
    public class CLS_get_IDLE
    {
        public string action { get; set; }
        public string user { get; set; }
        public string update_break { get; set; }
        public string refno { get; set; }
    }

    /// <summary>
    /// Same fields as CLS_get_GETLISTQUEUENAMES and CLS_get_GETLISTPROCESS.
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
    /// Transfer to an agent: transfer_to_agent_id names the target and diallerid names the call.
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
    /// Queue version of the transfer request: it names the call with convoxid where
    /// CLS_get_REDIRECT uses diallerid, and names the target with transfer_to_queue.
    /// </summary>
    public class CLS_get_REDIRECT_Queue
    {
        public string action { get; set; }
        public string endcall_type { get; set; }
        public string convoxid { get; set; }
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
    /// active, show_recent_calls and enable_outbound are strings, not booleans, so the caller must
    /// send whatever text form the receiving code expects.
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
    /// Carries both user and user_new, next to the same fields as CLS_get_ADDAGENT.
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

    public class CLS_get_Agent_Sts_CampWise
    {
        public string action { get; set; }
        public string Campaign_ID { get; set; }
        public string agent_Name { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Same fields as CLS_get_STOPCALL, without the field-by-field order kept.
    /// </summary>
    public class CLS_get_SETFOLLOWUP
    {
        public string action { get; set; }
        public string endcall_type { get; set; }
        public string diallerid { get; set; }
        public string mobile_number { get; set; }
        public string process_crm_id { get; set; }
        public string agent_id { get; set; }
        public string disposition { get; set; }
        public string callback_date { get; set; }
        public string callback_hrs { get; set; }
        public string callback_mins { get; set; }
        public string set_followUp { get; set; }
        public string refno { get; set; }
    }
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
    /// Process_name starts with a capital here, while the other break requests use process_name;
    /// deserialization still binds either casing.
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
    /// new_break and new_process sit next to break_name and process_name in the same request.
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
    /// Adds BargCode to the fields that CLS_get_Whisper also carries.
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
    /// <summary>
    /// conf_no_list holds all the numbers in a single string; nothing here splits it.
    /// </summary>
    public class CLS_get_CONF
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string conf_no_list { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_HOLD_UNHOLD
    {
        public string action { get; set; }
        public string user_id { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_Lead_Reassign
    {
        public string action { get; set; }
        public string agent_id { get; set; }
        public string ro_number { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// The only request shape with no action property; it carries just mobNo and refno.
    /// </summary>
    public class CLS_get_CallStatus
    {
        public string mobNo { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// new_camapign is spelled this way, so a JSON key must use that spelling to bind to it.
    /// </summary>
    public class CLS_get_Login_Other
    {
        public string action { get; set; }
        public string user { get; set; }
        public string new_process_name { get; set; }
        public string new_camapign { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Process is capitalized here and in the two batch classes below.
    /// </summary>
    public class CLS_get_Act_Deact_Leads
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string batch_id { get; set; }
        public string Process { get; set; }
        public string refno { get; set; }
    }
    public class CLS_get_BatchID_Status
    {
        public string action { get; set; }
        public string batch_id { get; set; }
        public string Process { get; set; }

        public string refno { get; set; }
    }
    public class CLS_get_BatchIDCount
    {
        public string action { get; set; }
        public string batch_id { get; set; }
        public string Process { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Like CLS_get_Login, plus a process field.
    /// </summary>
    public class CLS_get_RemoteLogin
    {
        public string action { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string user_type { get; set; }
        public string process { get; set; }
        public string station { get; set; }
        public string refno { get; set; }
    }

    /// <summary>
    /// The class name has a double underscore after "get".
    /// </summary>
    public class CLS_get__Agentleadstatus
    {
        public string action { get; set; }
        public string agent_id { get; set; }
        public string refno { get; set; }

    }

    /// <summary>
    /// One-field reply object, serialized as {"result":…}.
    /// </summary>
    public class ResponseMessage
    {
        public string result { get; set; }
    }

    /// <summary>
    /// Newtonsoft writes property names as declared, so STATUS, MESSAGE, PHONE_NUMBER, PROCESS and
    /// LEAD_ID come out upper-case, while action and refno stay lower-case.
    /// </summary>
    public class ResponseClass
    {
        public string action { get; set; }
        public string STATUS { get; set; }
        public string MESSAGE { get; set; }
        public string PHONE_NUMBER { get; set; }
        public string PROCESS { get; set; }
        public string LEAD_ID { get; set; }
        public string refno { get; set; }
    }
}
