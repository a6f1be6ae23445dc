/*
 * Declares the request and response data shapes nested inside a page class that also carries
 * IRequiresSessionState. Every shape holds only public string auto-properties, with no
 * constructors, defaults, validation or logic, so any parsing, checking or conversion is left to
 * the code that uses them. With Json.NET's default settings, a property missing from the JSON
 * stays null, JSON names match property names regardless of case when reading, and properties are
 * written back under their declared spelling. Several shapes differ by only one or two properties,
 * so the exact property set of each type decides which keys are kept.
 */
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Sql;
using System.Net.Mail;
using System.Net.Sockets;
using System.Web.Configuration;
using System.Web.Http;
using System.Security.Authentication;
using System.Dynamic;
using System.Web.SessionState;
using Newtonsoft.Json;



public partial class external_api_json1 : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// AgentPassword is held as an ordinary string like every other field here, so nothing in this
    /// type masks or transforms it.
    /// </summary>
    public class CLS_AGENT_MODIFY
    {
        public string AgentName { get; set; }
        public string AgentPassword { get; set; }
        public string Pid { get; set; }
        public string Cid { get; set; }
        public string AuthKey { get; set; }
    }

    /// <summary>
    /// Disable is a string rather than a bool, so any value is accepted as text and the consumer
    /// decides how to read it.
    /// </summary>
    public class CLS_ACTIVE_DEACTIVE
    {
        public string AgentName { get; set; }
        public string Disable { get; set; }
        public string AuthKey { get; set; }
    }




    /// <summary>
    /// IP is plain text; nothing here checks its format.
    /// </summary>
    public class CLS_GETEXTENSIONLIST
    {
        public string AuthKey { get; set; }
        public string IP { get; set; }
    }

    /// <summary>
    /// Has the same properties as CLS_EXT_MODIFY, but the two are separate types, so changing one
    /// leaves the other unchanged.
    /// </summary>
    public class CLS_EXT_ADD
    {
        public string ExtNo { get; set; }
        public string Computer_Name { get; set; }
        public string AuthKey { get; set; }
    }

    public class CLS_EXT_MODIFY
    {
        public string ExtNo { get; set; }
        public string Computer_Name { get; set; }
        public string AuthKey { get; set; }
    }

    public class CLS_DELETE_EXT
    {
        public string ExtNo { get; set; }
        public string AuthKey { get; set; }
    }

    /// <summary>
    /// Same property set as CLS_get_DELETEDNC. PhoneNO is spelled differently from PhoneNo
    /// elsewhere, which changes the key name only when serializing, because reading ignores case.
    /// </summary>
    public class CLS_get_ADDDNC
    {
        public string AuthKey { get; set; }
        public string PhoneNO { get; set; }
        public string Pid { get; set; }
    }

    public class CLS_get_DELETEDNC
    {
        public string AuthKey { get; set; }
        public string PhoneNO { get; set; }
        public string Pid { get; set; }
    }

    public class CLS_AGENT_IDLE
    {
        public string AuthKey { get; set; }
        public string ExtNo { get; set; }
        public string AgentName { get; set; }

    }

    public class CLS_get_SETFOLLOWUP
    {
        public string AuthKey { get; set; }
        public string PhoneNo { get; set; }
        public string ExtNo { get; set; }
        public string Pid { get; set; }
        public string Cid { get; set; }
        public string AgentName { get; set; }
        public string Disposition { get; set; }
        /// <summary>
        /// CallBackDateTime stays a string, so no date format is enforced at binding time. A value
        /// such as an empty string binds without error and must be handled by whoever parses it.
        /// </summary>
        public string CallBackDateTime { get; set; }
    }

    /// <summary>
    /// Mixes naming styles (PascalCase, snake_case, upper case); each property binds under its own
    /// spelling, so renaming one changes the key that callers must send.
    /// </summary>
    public class CLS_MANUALDIAL
    {
        public string PhoneNo { get; set; }
        public string ExtNo { get; set; }
        public string SAN_Unique_Id { get; set; }
        public string CRM_UNIQUE_ID { get; set; }
        public string emp_code { get; set; }
        public string AuthKey { get; set; }
        public string capture_ticket_id { get; set; }
    }

    /// <summary>
    /// Same shape as CLS_MANUALDIAL except that AgentName replaces emp_code and there is no
    /// capture_ticket_id.
    /// </summary>
    public class CLS_PDDIAL
    {
        public string PhoneNo { get; set; }
        public string ExtNo { get; set; }
        public string SAN_Unique_Id { get; set; }
        public string CRM_UNIQUE_ID { get; set; }
        public string AgentName { get; set; }
        public string AuthKey { get; set; }
    }

    public class CLS_get_REDIAL
    {
        public string AuthKey { get; set; }
        public string AgentName { get; set; }
        public string PhoneNo { get; set; }
    }

    public class CLS_get_REDIRECT
    {
        public string AuthKey { get; set; }
        public string AgentName { get; set; }
        public string PhoneNO { get; set; }
        public string Transfer_To { get; set; }
    }

    public class CLS_get_CallStatus
    {
        public string AuthKey { get; set; }
        public string PhoneNo { get; set; }



    }


    /// <summary>
    /// Three strings shared by several call-control actions. The type itself does not distinguish
    /// which action is meant.
    /// </summary>
    public class CLS_AGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT
    {
        public string AuthKey { get; set; }
        public string ExtNo { get; set; }
        public string AgentName { get; set; }

    }

    public class CLS_get_ADDBREAK
    {
        public string AuthKey { get; set; }
        public string Break_name { get; set; }
        /// <summary>
        /// Break_time and ADD_To_Staff_Time are strings, so numeric or yes/no meanings are not
        /// checked here.
        /// </summary>
        public string Break_time { get; set; }
        public string ADD_To_Staff_Time { get; set; }
    }

    public class CLS_get_UPDATEBREAK
    {
        public string AuthKey { get; set; }
        public string Break_name { get; set; }
        /// <summary>
        /// Carries both the current Break_name and New_Break_name. An absent New_Break_name binds
        /// as null rather than failing.
        /// </summary>
        public string New_Break_name { get; set; }
        public string Break_time { get; set; }
        public string ADD_To_Staff_Time { get; set; }
    }

    public class CLS_get_DELETEBREAK
    {
        public string AuthKey { get; set; }
        public string Pid { get; set; }
        public string Break_name { get; set; }
    }
    public class CLS_get_GETBREAKLIST
    {
        public string AuthKey { get; set; }
        public string Pid { get; set; }
    }
    public class CLS_ADD_BREAK_TO_PROCESS
    {
        public string AuthKey { get; set; }
        public string Pid { get; set; }
        public string Break_name { get; set; }
    }
    /// <summary>
    /// Binds only AuthKey. Other keys in the body are discarded during
    /// deserialization.
    /// </summary>
    public class CLS_DATAUPLOAD
    {
        public string AuthKey { get; set; }
    }



    /// <summary>
    /// Same single AuthKey shape as CLS_DATAUPLOAD, so a body with only that key binds equally to
    /// any of these upload types.
    /// </summary>
    public class CLS_DATAUPLOAD_ProcessOnly
    {
        public string AuthKey { get; set; }
    }

    public class CLS_DATAUPLOAD_OPENCRM
    {
        public string AuthKey { get; set; }
    }


    /// <summary>
    /// Adds TmsCallKey to the AuthKey-only upload shape.
    /// </summary>
    public class TMS_CLS_DATAUPLOAD_OPENCRM
    {
        public string AuthKey { get; set; }
        public string TmsCallKey { get; set; }
    }


    public class CLS_GETCALLERID
    {
        public string ExtNo { get; set; }
        public string AgentName { get; set; }
        public string AuthKey { get; set; }
    }


    /// <summary>
    /// Differs from CLS_STOPCALL by keying on PhoneNo and Cid instead of RefNo.
    /// </summary>
    public class CLS_STOPCALLBACK
    {
        public string PhoneNo { get; set; }
        public string Pid { get; set; }
        public string Cid { get; set; }
        public string AuthKey { get; set; }
    }


    public class CLS_STOPCALL
    {
        public string RefNo { get; set; }
        public string Pid { get; set; }
        public string AuthKey { get; set; }
    }

    public class CLS_SETCALLBACK
    {
        public string Pid { get; set; }
        public string PhoneNo { get; set; }
        public string CallBackTime { get; set; }
        public string AuthKey { get; set; }
    }

    /// <summary>
    /// ExtNo and Cid sit alongside PhoneNo. All are optional at binding time, since none is marked
    /// required.
    /// </summary>
    public class CLS_SETDISPOSITION
    {
        public string Pid { get; set; }
        public string PhoneNo { get; set; }
        public string Cid { get; set; }
        public string Disposition { get; set; }
        public string ExtNo { get; set; }
        public string AuthKey { get; set; }
    }

    public class CLS_DISPOSECALLONCRM
    {
        public string Disposition { get; set; }
        public string SubDisposition { get; set; }
        /// <summary>
        /// CallBackDt is free text like CallBackDateTime, with no shared format between the two.
        /// </summary>
        public string CallBackDt { get; set; }
        public string ExtNo { get; set; }
        public string AgentName { get; set; }
        public string AuthKey { get; set; }
    }

    public class CLS_OpenCRM
    {
        public string PhoneNo { get; set; }
        public string ExtNo { get; set; }
        public string AgentName { get; set; }
        public string AuthKey { get; set; }



    }

    /// <summary>
    /// BreakName here is one word, while the break-management types use Break_name. Both bind
    /// case-insensitively, but they are different keys.
    /// </summary>
    public class CLS_AGENT_BREAK_INCOMING_OUTGOING
    {
        public string AuthKey { get; set; }
        public string Pid { get; set; }
        public string BreakName { get; set; }
        public string ExtNo { get; set; }
        public string AgentName { get; set; }
        public string Cid { get; set; }
    }

    /// <summary>
    /// Lower-case property names are kept as written, so serialized output uses exactly these keys.
    /// BargCode is the only property that Whisper lacks.
    /// </summary>
    public class CLS_get_Barging
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string agent_id { get; set; }
        public string station { get; set; }
        public string BargCode { get; set; }
        public string AuthKey { get; set; }
        public string refno { get; set; }


    }

    public class CLS_get_Whisper
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string agent_id { get; set; }
        public string station { get; set; }
        public string AuthKey { get; set; }
        public string refno { get; set; }


    }

    public class CLS_get_CONF
    {
        public string action { get; set; }
        public string operation { get; set; }
        /// <summary>
        /// conf_no_list is a single string, so any list separator inside it is up to the consumer
        /// to split.
        /// </summary>
        public string conf_no_list { get; set; }
        public string AuthKey { get; set; }
        public string refno { get; set; }


    }

    public class CLS_get_Agent_Sts_CampWise
    {
        public string Cid { get; set; }
        public string AuthKey { get; set; }
    }




    /// <summary>
    /// The single result property serializes as {"result": value}; with Json.NET defaults a null
    /// result is written as null, not omitted.
    /// </summary>
    public class ResponseMessage
    {
        public string result { get; set; }
    }


}
