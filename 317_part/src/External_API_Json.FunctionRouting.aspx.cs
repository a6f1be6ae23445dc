/*
 * Runs a call-center API that takes JSON over POST. Page_Load accepts only POST requests. It first
 * counts active agent process rows in live, active campaigns assigned to the session's admin or
 * agent user, and only when that count is positive does it pass the raw body and the fn_name query
 * value to RouteHandler. RouteHandler sends the lowercased name to one handler. The handlers
 * deserialize the body into their own request class, require a non-empty AuthKey, and then run SQL
 * text, call stored procedures, or send a GET to a local page. They return plain status strings or
 * serialized tables and turn exceptions into ERROR; session values supply schema prefix, client
 * code and user ids.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Net;
using System.Xml;
using System.Data;
using MSSQL;

public partial class External_API_Json : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Schema prefix spliced in front of stored-procedure names and per-campaign table names, for
    /// example "call " + NPARAM + ".proc(...)". Each read calls getSessionData again; nothing is
    /// cached in this class.
    /// </summary>
    public static string NPARAM { get { return getSessionData("Nparam"); } }
    /// <summary>
    /// Client code used to filter sipmaster, master_break and client_master rows; it is
    /// concatenated into SQL without passing through SqlText.
    /// </summary>
    public static string NIN { get { return getSessionData("Nin"); } }

    /// <summary>
    /// Session value that Page_Load matches against mis_login.userid for user_type ADMIN.
    /// </summary>
    public static string ISSPECPROTECT { get { return getSessionData("protection"); } }

    /// <summary>
    /// Joins two session values with a hyphen; for example Nin "C01" and SpecUserId "7" give
    /// "C01-7". Page_Load matches this against mis_login.userid for user_type AGENT.
    /// </summary>
    public static string SPECUSERID { get { return getSessionData("Nin") + "-" + getSessionData("SpecUserId"); } }

    /// <summary>
    /// Request body for getagentstatuscamp. AuthKey is only checked for being present and
    /// non-empty, and Cid selects the campaign whose process rows are listed.
    /// </summary>
    public class CLS_get_Agent_Sts_CampWise
    {
        public string Cid { get; set; }
        public string AuthKey { get; set; }
    }

    /// <summary>
    /// Prepares a value for a single-quoted SQL literal by doubling backslashes first and then
    /// single quotes, so "O'Br\x" becomes "O''Br\\x". Concatenating with "" turns null into an
    /// empty string, so a missing field becomes '' in the query rather than throwing.
    /// </summary>
    private static string SqlText(object value)
    {
        return (value + "").Replace("\\", "\\\\").Replace("'", "''");
    }

    /// <summary>
    /// Keeps only letters, digits and underscores so the value can be appended to a table name;
    /// "12-3 4" becomes "1234". An empty or null input gives "", which leaves a bare prefix such as
    /// "cp_".
    /// </summary>
    private static string SqlName(object value)
    {
        return new string((value + "").Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());
    }

    /// <summary>
    /// Entry point for every request. Only POST reaches RouteHandler. Every other path, including
    /// any exception, writes the same indented JSON object {"result": "FAILURE"}.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The content type stays text/plain even when a handler returns serialized JSON.
        Response.ContentType = "text/plain";

        try
        {
            if (Request.RequestType == "POST")
            {
                string action = Request.QueryString["action"];

                // Gate query: counts ACTIVE rows in process_cpe whose campaign is LIVECAMP and
                // ACTIVE and whose INCHANNEL_TBLASSIGN matches a tbl_assigned of either the ADMIN
                // user named by ISSPECPROTECT or the AGENT user named by SPECUSERID. The UNION
                // merges both users' table assignments.
                int data = new DB().executeScalarInt("select count(*) as rowcount from process_cpe where process_status='ACTIVE' and cp_id in(select cp_id from campaign_info where live_freeze='LIVECAMP' AND cp_Status = 'ACTIVE' and INCHANNEL_TBLASSIGN in(select tbl_assigned from mis_login where (userid='" + SqlText(ISSPECPROTECT) + "' and user_type='ADMIN') union select tbl_assigned from mis_login where (userid='" + SqlText(SPECUSERID) + "' and user_type='AGENT')) )");

                // A zero count means the session has no live assignment, so the body is never read
                // and FAILURE is returned.
                if (data > 0)
                {

                    var request = Context.Request;
                    // The whole request stream is read once here, and the text is what every
                    // handler receives as Data.
                    string requestJson = new System.IO.StreamReader(request.InputStream).ReadToEnd();
                    // fn_name selects the handler. If it is null, ToLower in RouteHandler throws,
                    // and the catch below turns that into FAILURE.
                    string fn_name = GetQueryString("fn_name");
                    // Whatever string the handler returns is written unchanged. A handler that
                    // returns null adds nothing to the body.
                    Response.Write(RouteHandler(fn_name, requestJson));
                }
                else
                {
                    ResponseMessage res = new ResponseMessage();
                    res.result = "FAILURE";
                    Response.Write(JsonConvert.SerializeObject(res, Newtonsoft.Json.Formatting.Indented));
                }
            }
            else
            {
                ResponseMessage res = new ResponseMessage();
                res.result = "FAILURE";
                Response.Write(JsonConvert.SerializeObject(res, Newtonsoft.Json.Formatting.Indented));
            }
        }
        catch (Exception ex)
        {
            // Catches failures of the gate query, the body read and any handler exception that
            // escapes, and reports them all as the same FAILURE object.
            ResponseMessage res = new ResponseMessage();
            res.result = "FAILURE";
            Response.Write(JsonConvert.SerializeObject(res, Newtonsoft.Json.Formatting.Indented));
        }
    }

    /// <summary>
    /// Serialized only for gate and error failures; successful handler output is never wrapped in
    /// this type.
    /// </summary>
    public class ResponseMessage
    {
        public string result { get; set; }
    }
    /// <summary>
    /// Maps a case-insensitive function name to its handler and returns that handler's string
    /// unchanged. Unknown names return the literal "ERROR", not the FAILURE JSON used by Page_Load.
    /// </summary>
    public string RouteHandler(string fn_name, string Data)
    {
        string response = null;

        // Lowercasing makes "ManualDial" and "MANUALDIAL" reach the same case. The case labels are
        // therefore all lowercase.
        switch (fn_name.ToLower())
        {
            case "getagentstatuscpgn":
                response = funAGENT_IDLE_DETAIL(Data);
                break;
            // The name getpdconnectedcalls is routed to funget_SETFOLLOWUP, which inserts a
            // pending callback row.
            case "getpdconnectedcalls":
                response = funget_SETFOLLOWUP(Data);
                break;
            case "manualdial":
                response = funMANUALDIAL(Data);
                break;
            case "pddial":
                response = funPDDIAL(Data);
                break;
            case "getdispositionlist":
                response = funget_SETDISPOSITION(Data);
                break;
            case "getredial":
                response = funget_REDIAL(Data);
                break;
            case "getredirect":
                response = funget_REDIRECT(Data);
                break;
            case "getcallstatus":
                response = funget_CallStatus(Data);
                break;
            case "getagenthangholdunholdconfredrict":
                response = funAGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT(Data);
                break;
            case "getaddbreak":
                response = funget_ADDBREAK(Data);
                break;
            case "getupdatebreak":
                response = funget_UPDATEBREAK(Data);
                break;
            case "getdeletebreak":
                response = funget_DELETEBREAK(Data);
                break;
            case "getgetbreaklist":
                response = funget_GETBREAKLIST(Data);
                break;
            case "getaddbreaktoprocess":
                response = funADD_BREAK_TO_PROCESS(Data);
                break;
            case "getdataupload":
                response = funDATAUPLOAD(Data);
                break;
            case "getdataupload_processonly":
                response = funDATAUPLOAD_ProcessOnly(Data);
                break;
            case "getdataupload_opencrm":
                response = funDATAUPLOAD_OPENCRM(Data);
                break;
            case "getdataupload_opencrm_v2":
                response = funDATAUPLOAD_OPENCRM_v2(Data);
                break;
            case "gettmsdataupload_opencrm":
                response = funTMSDATAUPLOAD_OPENCRM(Data);
                break;
            case "getcallerid":
                response = funGETCALLERID(Data);
                break;
            case "getstopcallback":
                response = funSTOPCALLBACK(Data);
                break;
            case "getstopcall":
                response = funSTOPCALL(Data);
                break;
            case "getsetcallback":
                response = funSETCALLBACK(Data);
                break;
            case "getsetdisposition":
                response = funSETDISPOSITION(Data);
                break;
            case "getdisposecallofcrm":
                response = funDISPOSECALLONCRM(Data);
                break;
            case "getopencrm":
                response = funOpenCRM(Data);
                break;
            case "getagentbreakincomingoutgoing":
                response = funAGENT_BREAK_INCOMING_OUTGOING(Data);
                break;
            case "getbarging":
                response = funGetBarging(Data);
                break;
            case "getwhisper":
                response = funGetWhisper(Data);
                break;
            case "getconf":
                response = funGetCONF(Data);
                break;
            case "getagentstatuscamp":
                response = funGet_AGENT_STS_CAMP_WISE(Data);
                break;
            case "getopencrm_v2":
                response = funOpenCRM_v2(Data);
                break;
            case "getopencrm_ext_v2":
                response = funOpenCRM_EXT_v2(Data);
                break;
            case "opencrm_ext_v2_addon":
                response = Req_OPENCRM_EXT_v2_ADDON(Data);
                break;
            // Any name not listed falls through to ERROR without touching the database.
            default:
                response = "ERROR";
                break;
        }
        return response;
    }

    /// <summary>
    /// Lists every ACTIVE agent process in one campaign with a derived ONLINE/OFFLINE status.
    /// Returns the rows as JSON, or ERROR when there are none, when AuthKey is present but no rows
    /// match, or on exception. An empty AuthKey leaves the initial ERROR.
    /// </summary>
    public string funGet_AGENT_STS_CAMP_WISE(string Data)
    {
        string Response = "ERROR";
        try
        {
            CLS_get_Agent_Sts_CampWise req = JsonConvert.DeserializeObject<CLS_get_Agent_Sts_CampWise>(Data);

            if (req.AuthKey != "" && req.AuthKey != null)
            {
                // A fresh four-column table is built so the raw Lastheartbeat number is not
                // exposed; only the derived Status is serialized.
                DataTable dt = new DataTable();

                dt.Columns.Add("AgentName");
                dt.Columns.Add("ExtNo");
                dt.Columns.Add("process_status");
                dt.Columns.Add("Status");

                // Joins process_cpe to sipmaster on both extension and client code so the agent's
                // user id appears as AgentName. Lastheartbeat is CURRENT_TIMESTAMP minus updatedon
                // rounded to zero decimals.
                DataTable dt1 = new DB().GetDTMinPool("select e.userid as AgentName,e.sipid as ExtNo,a.process_status,Round((CURRENT_TIMESTAMP() - updatedon), 0) as Lastheartbeat from process_cpe a inner join sipmaster e on a.ext=e.sipid and a.client_code=e.client_code where a.process_status='ACTIVE' and a.cp_id='" + SqlText(req.Cid) + "'");

                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    DataRow dr = dt.NewRow();
                    dr["AgentName"] = dt1.Rows[i]["AgentName"] + "";
                    dr["ExtNo"] = dt1.Rows[i]["ExtNo"] + "";
                    dr["process_status"] = dt1.Rows[i]["process_status"] + "";
                    // The status comes from the length of the heartbeat text, not its numeric
                    // value. An empty value or one of three or more characters means OFFLINE, so
                    // "45" is ONLINE and "120" is OFFLINE.
                    if (dt1.Rows[i]["Lastheartbeat"] + "" == "" || dt1.Rows[i]["Lastheartbeat"].ToString().Length >= 3)
                    {
                        dr["Status"] = "OFFLINE";
                    }
                    else
                    {
                        dr["Status"] = "ONLINE";
                    }

                    dt.Rows.Add(dr);
                }
                // dt is never null here, so only the row count decides; a campaign with no active
                // processes returns ERROR.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Every single quote in the JSON becomes \' so the text can sit inside a
                    // single-quoted string; for example O'Neil is returned as O\'Neil.
                    Response = JsonConvert.SerializeObject(dt).Replace("'", @"\'");
                }
                else
                {
                    Response = "ERROR";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Request for getbarging. refno is a process_cpe id whose extension becomes the target
    /// station, and BargCode is only sent for certain operations.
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
    /// <summary>
    /// Looks up the process by refno and sends a GET to the local live_barge page with the caller's
    /// action, operation, agent and station. It returns SUCCESS once the call returns;
    /// http_pub_sub_connect swallows its own errors, so a failed remote call still yields SUCCESS.
    /// </summary>
    public string funGetBarging(string Data)
    {
        string Response = "ERROR";
        try
        {
            CLS_get_Barging req = JsonConvert.DeserializeObject<CLS_get_Barging>(Data);
            if (req.refno != null && req.refno != "")
            {
                // If refno matches no process row, Response keeps its initial ERROR and no request
                // is sent.
                DataTable dt = new DB().GetDTMinPool("select ext from process_cpe where id='" + SqlText(req.refno) + "'", 500);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Caller-supplied values are percent-escaped with Uri.EscapeDataString. The
                    // extension read from the database is appended as it is.
                    string url = "http://127.0.0.1/live_barge.aspx?action=" + Uri.EscapeDataString(req.action + "") + "&operation=" + Uri.EscapeDataString(req.operation + "") + "&agent_id=" + Uri.EscapeDataString(req.agent_id + "") + "&station=" + Uri.EscapeDataString(req.station + "") + "&target_station=" + dt.Rows[0]["ext"] + "";

                    // For operator_lock, transfer or supervisor with a non-null BargCode, the URL
                    // is rebuilt with barge_code added. For other operations, or a null BargCode,
                    // the plain URL is used.
                    if (req.operation == "operator_lock" && req.BargCode != null)
                        url = "http://127.0.0.1/live_barge.aspx?action=" + Uri.EscapeDataString(req.action + "") + "&operation=" + Uri.EscapeDataString(req.operation + "") + "&agent_id=" + Uri.EscapeDataString(req.agent_id + "") + "&station=" + Uri.EscapeDataString(req.station + "") + "&target_station=" + dt.Rows[0]["ext"] + "&barge_code=" + Uri.EscapeDataString(req.BargCode) + "";
                    else if ((req.operation == "transfer" || req.operation == "supervisor") && req.BargCode != null)
                        url = "http://127.0.0.1/live_barge.aspx?action=" + Uri.EscapeDataString(req.action + "") + "&operation=" + Uri.EscapeDataString(req.operation + "") + "&agent_id=" + Uri.EscapeDataString(req.agent_id + "") + "&station=" + Uri.EscapeDataString(req.station + "") + "&target_station=" + dt.Rows[0]["ext"] + "&barge_code=" + Uri.EscapeDataString(req.BargCode) + "";

                    // The target number comes from session state keyed by refno. "PhoneNo"+refno
                    // is tried first, then "PhoneNumber"+refno+"_0"; if neither is set, no
                    // target_number is sent.
                    if (HttpContext.Current.Session["PhoneNo" + req.refno + ""] != null && HttpContext.Current.Session["PhoneNo" + req.refno + ""] != "")
                        url = url + "&target_number=" + HttpContext.Current.Session["PhoneNo" + req.refno + ""] + "";
                    else if (HttpContext.Current.Session["PhoneNumber" + req.refno + "_0"] != null && HttpContext.Current.Session["PhoneNumber" + req.refno + "_0"] != "")
                        url = url + "&target_number=" + HttpContext.Current.Session["PhoneNumber" + req.refno + "_0"] + "";

                    http_pub_sub_connect(url);

                    Response = "SUCCESS";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Request for getwhisper; refno is the process_cpe id of the call to listen in on.
    /// </summary>
    public class CLS_get_Whisper
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string agent_id { get; set; }
        public string station { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Works like funGetBarging but calls the local live_whisper page. For supervisor and
    /// operator_lock it also adds the process's userid as whisper_number. It returns SUCCESS
    /// whenever the process row exists, whatever the remote page answers.
    /// </summary>
    public string funGetWhisper(string Data)
    {
        string Response = "ERROR";
        try
        {
            CLS_get_Whisper req = JsonConvert.DeserializeObject<CLS_get_Whisper>(Data);

            if (req.refno != null && req.refno != "")
            {
                // dt supplies userid for whisper_number, and dt1 supplies the extension for
                // target_station. Both rows come from the same id.
                DataTable dt = new DB().GetDTMinPool("select ext,userid from process_cpe where id='" + SqlText(req.refno) + "'", 500);
                DataTable dt1 = new DB().GetDTMinPool("select ext from process_cpe where id='" + SqlText(req.refno) + "'", 500);
                if (dt != null && dt.Rows.Count > 0)
                {
                    string url = "http://127.0.0.1/live_whisper.aspx?action=" + Uri.EscapeDataString(req.action + "") + "&operation=" + Uri.EscapeDataString(req.operation + "") + "&agent_id=" + Uri.EscapeDataString(req.agent_id + "") + "&station=" + Uri.EscapeDataString(req.station + "") + "&target_station=" + dt1.Rows[0]["ext"] + "";

                    // Only these two operations receive whisper_number; any other operation sends
                    // the URL without it.
                    if (req.operation == "supervisor" || req.operation == "operator_lock")
                    {
                        url += "&whisper_number=" + dt.Rows[0]["userid"] + "";
                    }

                    // The session fallback order for target_number is the same as in
                    // funGetBarging: the PhoneNo key first, then the PhoneNumber key with "_0".
                    if (HttpContext.Current.Session["PhoneNo" + req.refno + ""] != null && HttpContext.Current.Session["PhoneNo" + req.refno + ""] != "")
                        url = url + "&target_number=" + HttpContext.Current.Session["PhoneNo" + req.refno + ""] + "";
                    else if (HttpContext.Current.Session["PhoneNumber" + req.refno + "_0"] != null && HttpContext.Current.Session["PhoneNumber" + req.refno + "_0"] != "")
                        url = url + "&target_number=" + HttpContext.Current.Session["PhoneNumber" + req.refno + "_0"] + "";

                    http_pub_sub_connect(url);

                    Response = "SUCCESS";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Sends a GET to url and parses the reply as XML, reading the last response/result and
    /// response/id values into locals that are not returned. Every exception, including a bad URL,
    /// timeout or non-XML reply, is swallowed, so callers cannot tell success from failure.
    /// </summary>
    public static void http_pub_sub_connect(string url)
    {
        try
        {

            HttpWebRequest request = (HttpWebRequest)System.Net.HttpWebRequest.Create((Uri)new Uri(url));
            request.Method = "GET";
            // Timeout is in milliseconds, so 1000000 allows about 16.7 minutes, and the calling
            // page request waits that long.
            request.Timeout = 1000000;
            // Disabling keep-alive closes the connection after each call instead of reusing it.
            request.KeepAlive = false;

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            response.Close();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd());

            // When several response/result nodes exist, the loop leaves only the last node's text
            // in result.
            XmlNodeList list = doc.DocumentElement.SelectNodes("response/result");
            string result = "";
            for (int i = 0; i < list.Count; i++)
            {
                result = list.Item(i).InnerText;
            }
            XmlNodeList list1 = doc.DocumentElement.SelectNodes("response/id");
            string id = "";
            for (int i = 0; i < list1.Count; i++)
            {
                id = list1.Item(i).InnerText;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Request for getconf; conf_no_list is passed through to the local conference page.
    /// </summary>
    public class CLS_get_CONF
    {
        public string action { get; set; }
        public string operation { get; set; }
        public string conf_no_list { get; set; }
        public string refno { get; set; }
    }
    /// <summary>
    /// Checks that refno names an existing process row, then sends action, operation and
    /// conf_no_list to the local live_conference page. The row's ext and userid are not used in the
    /// URL.
    /// </summary>
    public string funGetCONF(string Data)
    {
        string Response = "ERROR";
        try
        {
            CLS_get_CONF req = JsonConvert.DeserializeObject<CLS_get_CONF>(Data);

            if (req.refno != null && req.refno != "")
            {
                // Only the existence of the row matters. A missing row keeps the initial ERROR,
                // and no call is made.
                DataTable dt = new DB().GetDTMinPool("select ext,userid from process_cpe where id='" + SqlText(req.refno) + "'", 500);
                if (dt != null && dt.Rows.Count > 0)
                {
                    string url = "http://127.0.0.1/live_conference.aspx?action=" + Uri.EscapeDataString(req.action + "") + "&operation=" + Uri.EscapeDataString(req.operation + "") + "&conf_no_list=" + Uri.EscapeDataString(req.conf_no_list + "") + "";

                    http_pub_sub_connect(url);

                    Response = "SUCCESS";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Request for getagentstatuscpgn; ExtNo and AgentName must together match a sipmaster row of
    /// the session's client.
    /// </summary>
    public class CLS_AGENT_IDLE
    {
        public string AuthKey { get; set; }
        public string ExtNo { get; set; }
        public string AgentName { get; set; }
    }
    /// <summary>
    /// Returns live status JSON for the campaign of an extension's latest ACTIVE or PAUSE process.
    /// This requires that the agent's sipmaster entry has protect_level 1. The first result table
    /// of camp_live_status is returned, with agent_count and dashboard_view added to its first row.
    /// A missing AuthKey returns null; every other failure returns ERROR.
    /// </summary>
    public string funAGENT_IDLE_DETAIL(string Data)
    {
        string Response = null;
        try
        {
            CLS_AGENT_IDLE req = JsonConvert.DeserializeObject<CLS_AGENT_IDLE>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.ExtNo != null && req.ExtNo != "")
                {
                    // Orders by id descending with limit 1, so only the most recent process row
                    // for the extension is used.
                    DataTable dt = new DB().GetDTMinPool("select * from process_cpe where ext='" + SqlText(req.ExtNo) + "' and process_status in('ACTIVE','PAUSE') order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // No row check is made before dt1.Rows[0] below. When no sipmaster row
                        // matches, that index throws and the catch returns ERROR.
                        DataTable dt1 = new DB().GetDTMinPool("select * from sipmaster where sipid='" + SqlText(req.ExtNo) + "' and userid = '" + SqlText(req.AgentName) + "' and client_code = '" + NIN + "' limit 1;");

                        // Any protect_level other than the text "1", including empty, returns
                        // ERROR.
                        if (dt1.Rows[0]["protect_level"] + "" == "1")
                        {
                            // The procedure is expected to return at least two result sets: row
                            // details first, then a table whose first row holds agent_count. Fewer
                            // tables make the index throw, giving ERROR.
                            DataSet ds = new DB().executeMultiMinPool("call camp_live_status('" + SqlText(dt.Rows[0]["cp_id"]) + "')");

                            DataTable Dt_info = ds.Tables[0];
                            DataTable Dt_cnt = ds.Tables[1];

                            if (Dt_info != null && Dt_info.Rows.Count > 0)
                            {

                                // Both tests reject only an empty agent_count. A value of "0"
                                // still passes.
                                if ((Dt_cnt.Rows[0]["agent_count"] + "" != "") && (Dt_cnt.Rows[0]["agent_count"] + "").Length > 0)
                                {
                                    // The new columns are filled only on row 0. Any further rows
                                    // serialize them as empty.
                                    Dt_info.Columns.Add("agent_count");
                                    Dt_info.Columns.Add("dashboard_view");
                                    Dt_info.Rows[0]["agent_count"] = Dt_cnt.Rows[0]["agent_count"];
                                    // Takes the most recent login_process row for the agent's
                                    // login_id. If there is none, dtt.Rows[0] throws and the
                                    // result is ERROR.
                                    DataTable dtt = new DB().GetDTMinPool("select dashboard_view from login_process where login_id='" + dt1.Rows[0]["login_id"] + "' order by id desc limit 1");
                                    Dt_info.Rows[0]["dashboard_view"] = dtt.Rows[0]["dashboard_view"] + "";
                                    var jsonString = JsonConvert.SerializeObject(Dt_info);
                                    Response = jsonString;
                                }
                                else
                                {
                                    Response = "ERROR";
                                }
                            }
                            else
                            {
                                Response = "ERROR";
                            }
                        }
                        else
                        {
                            Response = "ERROR";
                        }
                    }
                    else
                    {
                        Response = "ERROR";
                    }
                }
                else
                {
                    Response = "ERROR";
                }

            }

        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getpdconnectedcalls. Disposition is a short code that is looked up with a DC_
    /// prefix, and CallBackDateTime is stored as given.
    /// </summary>
    public class CLS_get_SETFOLLOWUP
    {
        public string AuthKey { get; set; }
        public string PhoneNo { get; set; }
        public string ExtNo { get; set; }
        public string Pid { get; set; }
        public string Cid { get; set; }
        public string AgentName { get; set; }
        public string Disposition { get; set; }
        public string CallBackDateTime { get; set; }
    }
    /// <summary>
    /// Validates the process and the disposition code, then inserts one PENDING row into
    /// agent_callback_data. It returns SUCCESS, INVALID_DISPOSITION_CODE,
    /// INVALID_AGENT_CAMP_PROCESS or ERROR.
    /// </summary>
    public string funget_SETFOLLOWUP(string Data)
    {
        string Response = null;
        try
        {
            CLS_get_SETFOLLOWUP req = JsonConvert.DeserializeObject<CLS_get_SETFOLLOWUP>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                // ExtNo is not required here. A missing ExtNo becomes '' through SqlText and then
                // matches only rows with an empty ext.
                if (req.Pid != null && req.Pid != "" && req.AgentName != null && req.AgentName != "")
                {
                    DataTable dt = new DB().GetDTMinPool("select * from process_cpe where ext='" + SqlText(req.ExtNo) + "' and id='" + SqlText(req.Pid) + "' order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The code is prefixed before lookup, so Disposition "CB" searches for
                        // disposition_code "DC_CB".
                        string DisCode = new DB().executeScalar("select disposition_code from dispo_info where disposition_code='DC_"+SqlText(req.Disposition)+"' order by id desc limit 1");

                        // An empty or "0" scalar counts as no matching code.
                        if (DisCode+"" != "" && DisCode!= "0")
                        {
                            // The process row's id and did fill both the on and the off columns.
                            // total_called starts at '0'; the disposition code is stored as both
                            // description and subdisposition.
                            string str = "INSERT into agent_callback_data (cp_id,client_id,phone_number,updatedby,updatedon,description,ext,refno,disposition_time,cpe_on_id,cpe_on_did,cpe_off_id,cpe_off_did,subdisposition_code,process_status,callback_time,total_called)values('" + SqlText(req.Cid) + "','" + dt.Rows[0]["client_id"] + "','" + SqlText(req.PhoneNo) + "','" + SqlText(req.AgentName) + "',CURRENT_TIMESTAMP(),'" + SqlText(DisCode) + "','" + dt.Rows[0]["ext"] + "','" + SqlText(req.Pid) + "',CURRENT_TIMESTAMP(),'" + dt.Rows[0]["id"] + "','" + dt.Rows[0]["did"] + "','" + dt.Rows[0]["id"] + "','" + dt.Rows[0]["did"] + "','" + SqlText(DisCode) + "','PENDING','" + SqlText(req.CallBackDateTime) + "','0')"
                            ;
                            new DB().executeScalar(str);

                            Response = "SUCCESS";
                        }
                        else
                        {
                            Response = "INVALID_DISPOSITION_CODE";
                        }
                    }
                    else
                    {
                        Response = "INVALID_AGENT_CAMP_PROCESS";
                    }
                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for manualdial; ExtNo locates the agent's campaign in sipmaster.
    /// </summary>
    public class CLS_MANUALDIAL
    {
        public string PhoneNo { get; set; }
        public string ExtNo { get; set; }
        public string SAN_Unique_Id { get; set; }
        public string CRM_UNIQUE_ID { get; set; }
        public string AgentName { get; set; }
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Runs the manual preview-dial procedure for the extension's campaign and client with the
    /// phone number and agent name. It returns the procedure's output variable as text, or
    /// INVALID_AGENT_CAMP_PROCESS when the extension is unknown.
    /// </summary>
    public string funMANUALDIAL(string Data)
    {
        string Response = null;
        try
        {
            CLS_MANUALDIAL req = JsonConvert.DeserializeObject<CLS_MANUALDIAL>(Data);
            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.ExtNo != null && req.ExtNo != "")
                {
                    // The newest sipmaster row for the extension supplies cp_id and client_id.
                    DataTable dt = new DB().GetDTMinPool("select cp_id,client_id from sipmaster where sipid='" + SqlText(req.ExtNo) + "' order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The batch calls the procedure and then selects @aicl, so the value sits
                        // in a later result table. The extra argument 400 is passed to
                        // executeMultiMinPool.
                        DataSet ds = new DB().executeMultiMinPool("call " + NPARAM + ".xml_ManualPreviewData_updated_v2('" + dt.Rows[0]["cp_id"] + "','" + dt.Rows[0]["client_id"] + "','" + SqlText(req.ExtNo) + "','" + SqlText(req.PhoneNo) + "','" + SqlText(req.AgentName) + "');SELECT @aicl;", 400);
                        // Reads the first cell of the second table. A batch with fewer tables or
                        // no rows throws, and the catch returns ERROR.
                        Response = ds.Tables[1].Rows[0][0] + "";
                    }
                    else
                    {
                        Response = "INVALID_AGENT_CAMP_PROCESS";
                    }
                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    public class CLS_PDDIAL
    {
        public string PhoneNo { get; set; }
        public string ExtNo { get; set; }
        public string SAN_Unique_Id { get; set; }
        public string CRM_UNIQUE_ID { get; set; }
        public string AgentName { get; set; }
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Same flow as funMANUALDIAL, but it calls the transfer-agent procedure, which takes two
    /// output variables. Only the second result table's first cell is returned.
    /// </summary>
    public string funPDDIAL(string Data)
    {

        string Response = null;
        try
        {
            CLS_PDDIAL req = JsonConvert.DeserializeObject<CLS_PDDIAL>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.ExtNo != null && req.ExtNo != "")
                {
                    DataTable dt = new DB().GetDTMinPool("select cp_id,client_id from sipmaster where sipid='" + SqlText(req.ExtNo) + "' order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Both @aicl1 and @aicl2 are selected after the call, each as its own
                        // result table.
                        DataSet ds = new DB().executeMultiMinPool("call " + NPARAM + ".xml_NewTransferAgent_File_updated_v2('" + dt.Rows[0]["cp_id"] + "','" + dt.Rows[0]["client_id"] + "','" + SqlText(req.ExtNo) + "','" + SqlText(req.PhoneNo) + "','" + SqlText(req.AgentName) + "',@aicl1,@aicl2);SELECT @aicl1;SELECT @aicl2;", 400);
                        Response = ds.Tables[1].Rows[0][0] + "";

                    }
                    else
                    {
                        Response = "INVALID_AGENT_CAMP_PROCESS";
                    }
                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Request for getredial; AgentName picks the agent's current process.
    /// </summary>
    public class CLS_get_REDIAL
    {
        public string AuthKey { get; set; }
        public string AgentName { get; set; }
        public string PhoneNo { get; set; }
    }
    /// <summary>
    /// Finds the agent's latest ACTIVE or PAUSE process and sends its id to the local live_redial
    /// page. It returns SUCCESS once the GET has been sent, whatever the page answered.
    /// </summary>
    public string funget_REDIAL(string Data)
    {
        string Response = null;
        try
        {
            CLS_get_REDIAL req = JsonConvert.DeserializeObject<CLS_get_REDIAL>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.AgentName != null && req.AgentName != "")
                {
                    DataTable dt = new DB().GetDTMinPool("select * from process_cpe where userid='" + SqlText(req.AgentName) + "' and process_status in ('ACTIVE','PAUSE') order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string url = "http://127.0.0.1/live_redial.aspx?lead_assigned_cpe_id=" + dt.Rows[0]["id"] + "";

                        http_pub_sub_connect(url);

                        Response = "SUCCESS";
                    }
                    else
                    {
                        Response = "INVALID_AGENT_CAMP_PROCESS";
                    }

                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getredirect. PhoneNO is the number being redirected and Transfer_To is the
    /// destination with any prefix.
    /// </summary>
    public class CLS_get_REDIRECT
    {
        public string AuthKey { get; set; }
        public string AgentName { get; set; }
        public string PhoneNO { get; set; }
        public string Transfer_To { get; set; }
    }
    /// <summary>
    /// Redirects the agent's current call by calling the local live_redirect page with the station,
    /// phone number and destination. It requires both AgentName and Transfer_To, and returns
    /// SUCCESS regardless of the remote outcome.
    /// </summary>
    public string funget_REDIRECT(string Data)
    {
        string Response = null;
        try
        {
            CLS_get_REDIRECT req = JsonConvert.DeserializeObject<CLS_get_REDIRECT>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.AgentName != null && req.AgentName != "" && req.Transfer_To != null && req.Transfer_To != "")
                {
                    DataTable dt = new DB().GetDTMinPool("select * from process_cpe where userid='" + SqlText(req.AgentName) + "' and process_status in ('ACTIVE','PAUSE') order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Matches sipmaster on the process's ext and cp_id. If no row matches,
                        // dt1.Rows[0] below throws and the result is ERROR.
                        DataTable dt1 = new DB().GetDTMinPool("select * from sipmaster where sipid='" + dt.Rows[0]["ext"] + "' and cp_id='" + dt.Rows[0]["cp_id"] + "'");

                        // The station is sent as the sipmaster ext plus "_0", and the phone number
                        // travels in the action parameter.
                        string url1 = "http://127.0.0.1/live_redirect.aspx?selected_station=" + dt1.Rows[0]["ext"] + "_0&action=" + Uri.EscapeDataString(req.PhoneNO + "") + "&transfer_to_phonenumber_with_prefix=" + Uri.EscapeDataString(req.Transfer_To + "") + "";

                        http_pub_sub_connect(url1);

                        Response = "SUCCESS";
                    }
                    else
                    {
                        Response = "INVALID_AGENT_CAMP_PROCESS";
                    }

                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Request for getcallstatus; only PhoneNo is used to find the call.
    /// </summary>
    public class CLS_get_CallStatus
    {
        public string AuthKey { get; set; }
        public string PhoneNo { get; set; }
    }
    /// <summary>
    /// Returns the newest dial_report row for the number with disposal_Status ACTIVE or PAUSE as
    /// JSON, with single quotes escaped as \'. It returns NO_TRN_FOUND when there is none.
    /// </summary>
    public string funget_CallStatus(string Data)
    {
        string Response = null;
        try
        {
            CLS_get_CallStatus req = JsonConvert.DeserializeObject<CLS_get_CallStatus>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.PhoneNo != null && req.PhoneNo != "")
                {
                    DataTable dt = new DB().GetDTMinPool("select * from dial_report where phone_number='" + SqlText(req.PhoneNo) + "' and disposal_Status in ('ACTIVE','PAUSE') order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        Response = JsonConvert.SerializeObject(dt).Replace("'", @"\'");
                    }
                    else
                    {
                        Response = "NO_TRN_FOUND";
                    }

                }
                else
                {
                    // A missing PhoneNo returns INVALID_AGENT_CAMP_PROCESS here rather than ERROR.
                    Response = "INVALID_AGENT_CAMP_PROCESS";
                }

            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getagenthangholdunholdconfredrict; ExtNo and AgentName identify today's session.
    /// </summary>
    public class CLS_AGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT
    {
        public string AuthKey { get; set; }
        public string ExtNo { get; set; }
        public string AgentName { get; set; }
    }
    /// <summary>
    /// Puts the extension's current ACTIVE process for today into a CALLBACK pause. First it closes
    /// any open break audit row, then it sets process_cpe to PAUSE, then it inserts a new CALLBACK
    /// audit row linked to the latest login. These three writes run in that order.
    /// </summary>
    public string funAGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT(string Data)
    {
        string Response = null;
        try
        {
            CLS_AGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT req = JsonConvert.DeserializeObject<CLS_AGENT_HANGUP_HOLD_UNHOLD_CONF_REDRICT>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.ExtNo != null && req.ExtNo != "" && req.AgentName != null && req.AgentName != "")
                {
                    // Only a process row updated today with status ACTIVE qualifies. An older or
                    // paused process returns INVALID_AGENT_CAMP_PROCESS.
                    DataTable dt = new DB().GetDTMinPool("select * from process_cpe where ext='" + SqlText(req.ExtNo) + "' and date(updatedon)= CURRENT_DATE() and process_status='ACTIVE' order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Today's latest login_history row for the agent on this device provides
                        // login_id for the audit insert.
                        DataTable dtt = new DB().GetDTMinPool("select * from login_history where agent_name='" + SqlText(req.AgentName) + "' and login_date= CURRENT_DATE() and device='" + SqlText(req.ExtNo) + "' order by login_id desc limit 1");

                        DataTable dt1 = new DB().GetDTMinPool("select * from audit_break_agent where processid='" + dt.Rows[0]["id"] + "' and ext='" + SqlText(req.ExtNo) + "' and date(updatedon) = CURRENT_DATE() order by id desc limit 1");

                        if (dt1.Rows.Count > 0)
                        {
                            // Closes only a break that has no end_log_time yet, and stamps disp_id
                            // with the newest in_report id of the process. The inner query runs
                            // first, and its result is spliced into the update text.
                            new DB().executeScalar("update audit_break_agent set end_log_time=current_timestamp(),disp_id='" + new DB().executeScalar("select id from in_report where processid='" + dt.Rows[0]["id"] + "' order by id  desc limit 1") + "' where processid='" + dt.Rows[0]["id"] + "' and ext='" + SqlText(req.ExtNo) + "' and ifnull(end_log_time,'')='' order by id desc limit 1");
                        }

                        // The WHERE clause repeats the lookup conditions, so only the same newest
                        // ACTIVE row for today is paused. lead_session_id is cleared.
                        new DB().executeScalar("update process_cpe set process_status='PAUSE',break_name='CALLBACK',break_code='CB',updatedon=current_timestamp(),lead_session_id='' where ext='" + SqlText(req.ExtNo) + "' and date(updatedon)= CURRENT_DATE() and process_status='ACTIVE' order by id desc limit 1");

                        // The audit row takes lead_session_id from dt, which was read before the
                        // update above cleared it, so the previous session id is kept.
                        // start_log_time uses the web server's clock. If login_history had no row
                        // today, dtt.Rows[0] throws here after the pause has already been written,
                        // and the method returns ERROR.
                        new DB().executeScalar("insert into audit_break_agent(break_name,break_code,break_time,task,campid,clientcode,ext,network,processid,start_log_time,agent_name,session_id,break_time_group,string1,login_id)values('CALLBACK','CB',CURRENT_TIMESTAMP(),'CALLBACK','" + dt.Rows[0]["cp_id"] + "','" + dt.Rows[0]["client_id"] + "','" + SqlText(req.ExtNo) + "','" + dt.Rows[0]["network"] + "','" + dt.Rows[0]["id"] + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + dt.Rows[0]["userid"] + "','" + dt.Rows[0]["lead_session_id"] + "','CALLBACK','HANPUPUI','" + dtt.Rows[0]["login_id"] + "')");
                        Response = "SUCCESS";
                    }
                    else
                    {
                        Response = "INVALID_AGENT_CAMP_PROCESS";
                    }

                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getaddbreak. Break_time and ADD_To_Staff_Time are stored as given.
    /// </summary>
    public class CLS_get_ADDBREAK
    {
        public string AuthKey { get; set; }
        public string Break_name { get; set; }
        public string Break_time { get; set; }
        public string ADD_To_Staff_Time { get; set; }
    }
    /// <summary>
    /// Creates a break in three tables: master_break, break_info_ivr with the client's product, and
    /// MASTER_BREAK_TIME_GROUP with a SPOT_-prefixed id under the NPARAM group. It returns SUCCESS,
    /// INVALID_BREAK_TIME or INVALID_BREAK_NAME.
    /// </summary>
    public string funget_ADDBREAK(string Data)
    {
        string Response = null;
        try
        {
            CLS_get_ADDBREAK req = JsonConvert.DeserializeObject<CLS_get_ADDBREAK>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                // Break_time is checked first, so a request missing both fields reports
                // INVALID_BREAK_TIME.
                if (req.Break_time == null || req.Break_time == "")
                {
                    Response = "INVALID_BREAK_TIME";
                }
                else if (req.Break_name != null && req.Break_name != "")
                {
                    // updatedby comes from the session's userID, not from the request.
                    new DB().executeScalarInt("INSERT INTO master_break(break_name,break_time,updatedon,updatedby,ADD_To_Staff_Time)values('" + SqlText(req.Break_name) + "','" + SqlText(req.Break_time) + "',CURRENT_TIMESTAMP(),'" + SqlText(getSessionData("userID")) + "','" + SqlText(req.ADD_To_Staff_Time) + "')");

                    // The product is looked up by client_name equal to NIN and trimmed. The break
                    // name is used as both prompt_name and break_name.
                    new DB().executeScalarInt("INSERT INTO break_info_ivr(product,prompt_name,break_name,break_time,ADD_To_Staff_Time)values('" + new DB().executeScalar("select product from client_master where client_name='" + NIN + "'").Trim() + "','" + SqlText(req.Break_name) + "','" + SqlText(req.Break_name) + "','" + SqlText(req.Break_time) + "','" + SqlText(req.ADD_To_Staff_Time) + "')");
                    // The SELECT concat builds the break id in SQL; for example Break_name "Lunch"
                    // becomes "SPOT_Lunch".
                    new DB().executeScalarInt("INSERT INTO MASTER_BREAK_TIME_GROUP (BREAK_TIME_GROUP, BREAK_ID, UPDATEDBY, UPDATEDON) values('" + NPARAM + "','" + SqlText(new DB().executeScalar("select concat('SPOT_','" + SqlText(req.Break_name) + "')").Trim()) + "','" + SqlText(getSessionData("userID")) + "',CURRENT_TIMESTAMP())");

                    Response = "SUCCESS";
                }
                else
                {
                    Response = "INVALID_BREAK_NAME";
                }

            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getupdatebreak. Break_name is the current name and New_Break_name replaces it.
    /// </summary>
    public class CLS_get_UPDATEBREAK
    {
        public string AuthKey { get; set; }
        public string Break_name { get; set; }
        public string New_Break_name { get; set; }
        public string Break_time { get; set; }
        public string ADD_To_Staff_Time { get; set; }
    }
    /// <summary>
    /// Renames an ACTIVE break and updates its times in the same three tables that funget_ADDBREAK
    /// fills. It returns SUCCESS even when no row matched the old name.
    /// </summary>
    public string funget_UPDATEBREAK(string Data)
    {
        string Response = null;
        try
        {
            CLS_get_UPDATEBREAK req = JsonConvert.DeserializeObject<CLS_get_UPDATEBREAK>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.Break_time == null || req.Break_time == "")
                {
                    Response = "INVALID_BREAK_TIME";
                }
                else if (req.New_Break_name != null && req.New_Break_name != "")
                {
                    // Rows are matched by the old name and status ACTIVE, so an inactive break
                    // with that name is left as it was.
                    new DB().executeScalarInt("UPDATE master_break set break_name='" + SqlText(req.New_Break_name) + "',break_time='" + SqlText(req.Break_time) + "',updatedon=CURRENT_TIMESTAMP(),updatedby='" + SqlText(getSessionData("userID")) + "',ADD_To_Staff_Time='" + SqlText(req.ADD_To_Staff_Time) + "' WHERE break_name = '" + SqlText(req.Break_name) + "' and status='ACTIVE'");

                    new DB().executeScalarInt("UPDATE break_info_ivr set prompt_name='" + SqlText(req.New_Break_name) + "',break_name='" + SqlText(req.New_Break_name) + "',break_time='" + SqlText(req.Break_time) + "',ADD_To_Staff_Time='" + SqlText(req.ADD_To_Staff_Time) + "' WHERE break_name = '" + SqlText(req.Break_name) + "' and status='ACTIVE'");

                    // Moves the group id with the rename, for example from SPOT_Lunch to SPOT_Tea.
                    new DB().executeScalarInt("UPDATE MASTER_BREAK_TIME_GROUP set BREAK_ID=(concat('SPOT_','" + SqlText(req.New_Break_name) + "')),UPDATEDBY='" + SqlText(getSessionData("userID")) + "',UPDATEDON=CURRENT_TIMESTAMP() WHERE BREAK_ID =(concat('SPOT_','" + SqlText(req.Break_name) + "')) and status='ACTIVE'");

                    Response = "SUCCESS";
                }
                else
                {
                    Response = "INVALID_BREAK_NAME";
                }
            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Request for getdeletebreak. Either Break_name or Pid, a master_break id, picks the break.
    /// </summary>
    public class CLS_get_DELETEBREAK
    {
        public string AuthKey { get; set; }
        public string Pid { get; set; }
        public string Break_name { get; set; }
    }
    /// <summary>
    /// Deletes a break from break_info_ivr, master_break and MASTER_BREAK_TIME_GROUP. It reports
    /// SUCCESS without checking whether any row existed.
    /// </summary>
    public string funget_DELETEBREAK(string Data)
    {
        string Response = null;
        try
        {
            CLS_get_DELETEBREAK req = JsonConvert.DeserializeObject<CLS_get_DELETEBREAK>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                // A non-empty Break_name takes precedence; Pid is used only when no name is given.
                if (req.Break_name != null && req.Break_name != "")
                {
                    // By name, break_info_ivr rows are removed for every client, while the
                    // master_break delete below is limited to client_code NIN.
                    new DB().executeScalarInt("Delete from break_info_ivr WHERE break_name = '" + SqlText(req.Break_name) + "'");

                    new DB().executeScalarInt("Delete from master_break WHERE client_code = '" + NIN + "' and break_name = '" + SqlText(req.Break_name) + "'");

                    new DB().executeScalarInt("DELETE from MASTER_BREAK_TIME_GROUP WHERE BREAK_ID =(concat('SPOT_','" + SqlText(req.Break_name) + "'))");

                    Response = "SUCCESS";
                }
                else if (req.Pid != null && req.Pid != "")
                {
                    // In the Pid branch the dependent tables are cleared first, because their
                    // subqueries read break_name from the master_break row. Deleting master_break
                    // first would leave nothing for them to find.
                    new DB().executeScalarInt("DELETE from break_info_ivr  WHERE break_name = (SELECT break_name FROM master_break WHERE client_code = '" + NIN + "' and id = '" + SqlText(req.Pid) + "')");

                    new DB().executeScalarInt("DELETE from MASTER_BREAK_TIME_GROUP WHERE BREAK_ID =(concat('SPOT_',(select break_name from master_break where client_code = '" + NIN + "' and id = '" + SqlText(req.Pid) + "')))");

                    new DB().executeScalarInt("DELETE from master_break error WHERE client_code = '" + NIN + "' and id = '" + SqlText(req.Pid) + "'");

                    Response = "SUCCESS";
                }
                else
                {
                    Response = "INVALID_PARAMETER";
                }

            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getgetbreaklist; a non-empty Pid asks for a single break.
    /// </summary>
    public class CLS_get_GETBREAKLIST
    {
        public string AuthKey { get; set; }
        public string Pid { get; set; }
    }
    /// <summary>
    /// Returns break_name and break_time rows for the session's client as JSON, or NO_DATA_FOUND.
    /// With a Pid it returns that one break; without one it lists the client's ACTIVE spot breaks
    /// ordered by break_time.
    /// </summary>
    public string funget_GETBREAKLIST(string Data)
    {
        string Response = null;
        try
        {
            CLS_get_GETBREAKLIST req = JsonConvert.DeserializeObject<CLS_get_GETBREAKLIST>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.Pid != null && req.Pid != "")
                {
                    DataTable dt = new DB().GetDTMinPool("select break_name,break_time from master_break where client_code = '" + NIN + "' and id = '" + SqlText(req.Pid) + "' order by break_time asc");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        Response = JsonConvert.SerializeObject(dt);
                    }
                    else
                    {
                        Response = "NO_DATA_FOUND";
                    }
                }
                else
                {

                    DataTable dt = new DB().GetDTMinPool("select break_name,break_time from master_break where client_code = '" + NIN + "' and status='ACTIVE' and break_name like 'spot_%' and DATE(updatedon) >= date_sub(from_date,interval 2 day) order by break_time asc");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        Response = JsonConvert.SerializeObject(dt);
                    }
                    else
                    {
                        Response = "NO_DATA_FOUND";
                    }
                }

            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getaddbreaktoprocess. Pid is a master_break id, and Break_name supplies the
    /// staff-time value.
    /// </summary>
    public class CLS_ADD_BREAK_TO_PROCESS
    {
        public string AuthKey { get; set; }
        public string Pid { get; set; }
        public string Break_name { get; set; }
    }
    /// <summary>
    /// Copies ADD_To_Staff_Time of the named break into the newest add_to_staff_time row. It
    /// requires that both the Pid row and the named break exist for the session's client.
    /// </summary>
    public string funADD_BREAK_TO_PROCESS(string Data)
    {
        string Response = null;
        try
        {
            CLS_ADD_BREAK_TO_PROCESS req = JsonConvert.DeserializeObject<CLS_ADD_BREAK_TO_PROCESS>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.Pid != null && req.Pid != "" && req.Break_name != null && req.Break_name != "")
                {
                    // dt only confirms that the Pid exists for this client; its break_name is not
                    // used afterwards.
                    DataTable dt = new DB().GetDTMinPool("select break_name from master_break where client_code = '" + NIN + "' and id = '" + SqlText(req.Pid) + "' limit 1");
                    DataTable dt1 = new DB().GetDTMinPool("select ADD_To_Staff_Time from master_break where client_code = '" + NIN + "' and break_name = '" + SqlText(req.Break_name) + "' limit 1");

                    if (dt != null && dt.Rows.Count > 0 && dt1 != null && dt1.Rows.Count > 0)
                    {
                        // The update has no WHERE clause, so it always writes to the single row
                        // with the highest id in add_to_staff_time.
                        new DB().executeScalarInt("update add_to_staff_time set add_to_staff_time='" + dt1.Rows[0]["ADD_To_Staff_Time"] + "',updatedon = CURRENT_TIMESTAMP() order by id desc limit 1");

                        Response = "SUCCESS";
                    }
                    else
                    {
                        Response = "NO_DATA_FOUND";
                    }
                }
                else
                {
                    Response = "INVALID_PARAMETER";
                }
            }
        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Only AuthKey is bound here. The Data array of leads is read separately through a dynamic
    /// parse of the same text.
    /// </summary>
    public class CLS_DATAUPLOAD
    {
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// For each lead in Data, it marks the campaign table row as transferred, calls the upload
    /// endpoint on the session host, and sets Remark on matching ALLOTED rows in two lead tables.
    /// The campaign check looks only at the first item.
    /// </summary>
    public string funDATAUPLOAD(string Data)
    {
        string Response = null;
        try
        {
            var heyy = new System.IO.StreamReader(Context.Request.InputStream).ReadToEnd();

            CLS_DATAUPLOAD req = JsonConvert.DeserializeObject<CLS_DATAUPLOAD>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                // Expected body: {"AuthKey":..., "Data":[{"cp_Id", "ConstantID", "PhoneNo",
                // "Constant"}, ...]}. A missing Data or an empty array makes the next lines throw,
                // giving ERROR.
                dynamic d = JsonConvert.DeserializeObject<dynamic>(Data);
                int Main_Id = d.Data.Count;
                // Only Data[0]'s cp_Id is checked against campaign_info; later items may name
                // other campaigns and are processed without this check.
                DataTable dt = new DB().GetDTMinPool("SELECT * FROM campaign_info WHERE cp_id= '" + SqlText(d.Data[0]["cp_Id"]) + "'");

                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i_str = 0; i_str < Main_Id; i_str++)
                    {
                        // The table name is NPARAM plus ".cp_" plus the filtered cp_Id, so cp_Id
                        // "101" gives NPARAM.cp_101. ConstantID is matched against that table's
                        // id.
                        new DB().executeScalar("update " + NPARAM + ".cp_" + SqlName(d.Data[i_str]["cp_Id"]) + " set istransfer='Y' where id = '" + SqlText(d.Data[i_str]["ConstantID"]) + "'");

                        // The session's host value is used for both the target server (port 90)
                        // and the Platform parameter (port 91).
                        string host__ = getSessionData("host");

                        string url = "http://" + host__ + ":90/api/v1/sales/auto_lead_upload.php?tableId=" + Uri.EscapeDataString(d.Data[i_str]["cp_Id"] + "") + "&action=reditUpload&Platform=http://" + host__ + ":91&param1=" + Uri.EscapeDataString(d.Data[i_str]["ConstantID"] + "") + "";

                        http_pub_sub_connect(url);

                        // Only rows still marked ALLOTED and not in status X are relabelled, which
                        // keeps a second upload of the same lead from changing rows already
                        // handled.
                        new DB().executeScalar("update " + NPARAM + ".reditactiveleads set Remark='0Record Send To Redit' where phone_number='" + SqlText(d.Data[i_str]["PhoneNo"]) + "' and CRM_Unique_ID='" + SqlText(d.Data[i_str]["Constant"]) + "' and cp_id='" + SqlText(d.Data[i_str]["cp_Id"]) + "' and Remark='ALLOTED' and status<>'X'");

                        new DB().executeScalar("UPDATE " + NPARAM + ".rallalin_tms_data SET Remark = '0Record Send To Redit' WHERE phone_number = '" + SqlText(d.Data[i_str]["PhoneNo"]) + "' AND CRM_Unique_ID = '" + SqlText(d.Data[i_str]["Constant"]) + "' AND cp_id = '" + SqlText(d.Data[i_str]["cp_Id"]) + "' AND Remark = 'ALLOTED' AND status <> 'X'");

                    }
                    Response = "SUCCESS";
                }
                else
                {
                    Response = "INVALID_REQUEST";

                }

            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Bound only for AuthKey; the leads come from the dynamic parse, as in funDATAUPLOAD.
    /// </summary>
    public class CLS_DATAUPLOAD_ProcessOnly
    {
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Same as funDATAUPLOAD but without the two Remark updates. For each lead it only marks the
    /// campaign row as transferred and calls the upload endpoint.
    /// </summary>
    public string funDATAUPLOAD_ProcessOnly(string Data)
    {
        string Response = null;
        try
        {
            var heyy = new System.IO.StreamReader(Context.Request.InputStream).ReadToEnd();

            CLS_DATAUPLOAD_ProcessOnly req = JsonConvert.DeserializeObject<CLS_DATAUPLOAD_ProcessOnly>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                dynamic d = JsonConvert.DeserializeObject<dynamic>(Data);
                int Main_Id = d.Data.Count;
                DataTable dt = new DB().GetDTMinPool("SELECT * FROM campaign_info WHERE cp_id= '" + SqlText(d.Data[0]["cp_Id"]) + "'");

                if (dt != null && dt.Rows.Count > 0)
                {
                    // Unlike funDATAUPLOAD, the host is read once before the loop and reused for
                    // every lead.
                    string host__ = getSessionData("host");
                    for (int i_str = 0; i_str < Main_Id; i_str++)
                    {
                        new DB().executeScalar("update " + NPARAM + ".cp_" + SqlName(d.Data[i_str]["cp_Id"]) + " set istransfer='Y' where id = '" + SqlText(d.Data[i_str]["ConstantID"]) + "'");

                        string url = "http://" + host__ + ":90/api/v1/sales/auto_lead_upload.php?tableId=" + Uri.EscapeDataString(d.Data[i_str]["cp_Id"] + "") + "&action=reditUpload&Platform=http://" + host__ + ":91&param1=" + Uri.EscapeDataString(d.Data[i_str]["ConstantID"] + "") + "";

                        http_pub_sub_connect(url);
                    }
                    Response = "SUCCESS";

                }
                else
                {
                    Response = "INVALID_REQUEST";

                }


            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Bound only for AuthKey; lead details come from Data items with cp_Id, ConstantID, PhoneNo,
    /// station and CampName.
    /// </summary>
    public class CLS_DATAUPLOAD_OPENCRM
    {
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Records each lead as received in the TMS data table. It updates the Remark of an existing
    /// row or inserts a new one, then flags the campaign row as transferred and sets DAP_ACTION on
    /// the linked temporary-table row. Only Data[0]'s campaign is validated.
    /// </summary>
    public string funDATAUPLOAD_OPENCRM(string Data)
    {
        string Response = null;
        try
        {
            var heyy = new System.IO.StreamReader(Context.Request.InputStream).ReadToEnd();

            CLS_DATAUPLOAD_OPENCRM req = JsonConvert.DeserializeObject<CLS_DATAUPLOAD_OPENCRM>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                dynamic d = JsonConvert.DeserializeObject<dynamic>(Data);
                int Main_Id = d.Data.Count;
                DataTable dt = new DB().GetDTMinPool("SELECT * FROM campaign_info WHERE cp_id= '" + SqlText(d.Data[0]["cp_Id"]) + "'");

                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i_str = 0; i_str < Main_Id; i_str++)
                    {

                        // The lookup matches ConstantID against CRM_Unique_ID together with
                        // campaign and phone, and ignores status.
                        DataTable dt2 = new DB().GetDTMinPool("select * from " + NPARAM + ".rallalin_tms_data where CRM_Unique_ID='" + SqlText(d.Data[i_str]["ConstantID"]) + "' and cp_id='" + SqlText(d.Data[i_str]["cp_Id"]) + "' and phone_number='" + SqlText(d.Data[i_str]["PhoneNo"]) + "' ");

                        if (dt2 != null && dt2.Rows.Count > 0)
                        {
                            // A row whose status is X is found by the lookup above but skipped by
                            // this update, so it stays unchanged and no new row is inserted.
                            new DB().executeScalarInt("update " + NPARAM + ".rallalin_tms_data set Remark = 'RECIEVE_ON_OPENVOYCE', cp_id = '" + SqlText(d.Data[i_str]["cp_Id"]) + "' where CRM_Unique_ID = '" + SqlText(d.Data[i_str]["ConstantID"]) + "' and phone_number = '" + SqlText(d.Data[i_str]["PhoneNo"]) + "' and status <> 'X' and cp_id = '" + SqlText(d.Data[i_str]["cp_Id"]) + "'");
                        }
                        else
                        {
                            // ConstantID fills both ConstantID and CRM_Unique_ID, and request_from
                            // is fixed to AGENT.
                            new DB().executeScalarInt("insert into " + NPARAM + ".rallalin_tms_data (PhoneNo, Remark, EntryDate, ConstantID, Upload_date, CRM_Unique_ID, cp_id, request_from,station,campaign_name) values('" + SqlText(d.Data[i_str]["PhoneNo"]) + "','RECIEVE_ON_OPENVOYCE',current_timestamp(),'" + SqlText(d.Data[i_str]["ConstantID"]) + "' ,current_timestamp() ,'" + SqlText(d.Data[i_str]["ConstantID"]) + "' ,'" + SqlText(d.Data[i_str]["cp_Id"]) + "','AGENT', '"+SqlText(d.Data[i_str]["station"])+"', '"+SqlText(d.Data[i_str]["CampName"])+"')");
                        }

                        new DB().executeScalarInt("update " + NPARAM + ".CP_" + SqlName(d.Data[i_str]["cp_Id"]) + " set istransfer='Y' where id = '" + SqlText(d.Data[i_str]["ConstantID"]) + "'");

                        // The temporary table row is found through REFNO of the campaign row whose
                        // id is ConstantID. If that row has no REFNO, the update matches nothing.
                        new DB().executeScalarInt("update " + NPARAM + ".TMPTABLE_" + SqlName(d.Data[i_str]["cp_Id"]) + " set DAP_ACTION='RECIEVE_ON_OPENVOYCE' where id = (SELECT REFNO FROM " + NPARAM + ".cp_" + SqlName(d.Data[i_str]["cp_Id"]) + " WHERE id = '" + SqlText(d.Data[i_str]["ConstantID"]) + "' LIMIT 1)");
                    }
                    Response = "SUCCESS";
                }
                else
                {
                    Response = "INVALID_REQUEST";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    
    /// <summary>
    /// Request type for funDATAUPLOAD_OPENCRM_v2; only AuthKey is bound.
    /// </summary>
    public class CLS_DATAUPLOAD_OPENCRM_v3
    {
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// For each lead, it sets Remark to a status-suffixed label and status to the given Status on
    /// rows matching phone and CRM_Unique_ID. The returned text reflects only the last lead
    /// processed.
    /// </summary>
    public string funDATAUPLOAD_OPENCRM_v2(string Data)
    {
        string Response = null;
        try
        {
            var heyy = new System.IO.StreamReader(Context.Request.InputStream).ReadToEnd();

            CLS_DATAUPLOAD_OPENCRM_v3 req = JsonConvert.DeserializeObject<CLS_DATAUPLOAD_OPENCRM_v3>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                dynamic d = JsonConvert.DeserializeObject<dynamic>(Data);
                int Main_Id = d.Data.Count;
                // An empty Data array gives INVALID_REQUEST. A missing Data member throws instead
                // and gives ERROR.
                if (Main_Id > 0)
                {
                    for (int i_str = 0; i_str < Main_Id; i_str++)
                    {
                        DataTable dt = new DB().GetDTMinPool("SELECT * FROM " + NPARAM + ".rallalin_tms_data where phone_number='" + SqlText(d.Data[i_str]["PhoneNo"]) +"' and CRM_Unique_ID = '" + SqlText(d.Data[i_str]["ConstantID"]) + "'");

                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // StatusID is appended to the fixed remark prefix, so StatusID 3 ends
                            // the label in "_3".
                            new DB().executeScalarInt("update "+ NPARAM + ".rallalin_tms_data set Remark='OPEN_ON_OPENVOYCE_"+SqlText(d.Data[i_str]["StatusID"])+"',status='"+SqlText(d.Data[i_str]["Status"])+"' where phone_number='" + SqlText(d.Data[i_str]["PhoneNo"]) + "' and crm_unique_id = '" + SqlText(d.Data[i_str]["ConstantID"]) + "'");
                            
                            // Response is overwritten on every pass. For items [found, missing]
                            // the method returns INVALID_REQUEST even though the first row was
                            // updated.
                            Response = "SUCCESS";
                        }
                        else
                        {
                            Response = "INVALID_REQUEST";
                        }
                    }
                }
                else
                {
                    Response = "INVALID_REQUEST";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for gettmsdataupload_opencrm; TmsCallKey must equal a fixed literal for any work to
    /// happen.
    /// </summary>
    public class TMS_CLS_DATAUPLOAD_OPENCRM
    {
        public string AuthKey { get; set; }


        public string TmsCallKey { get; set; }

    }
    /// <summary>
    /// Flags one collection row and relabels the matching TMS data rows using only the first Data
    /// item. It returns SUCCESS, or null when the key does not match or AuthKey is empty.
    /// </summary>
    public string funTMSDATAUPLOAD_OPENCRM(string Data)
    {
        string Response = null;
        try
        {
            var heyy = new System.IO.StreamReader(Context.Request.InputStream).ReadToEnd();

            TMS_CLS_DATAUPLOAD_OPENCRM req = JsonConvert.DeserializeObject<TMS_CLS_DATAUPLOAD_OPENCRM>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                // Any other key leaves Response null without touching the database.
                if (req.TmsCallKey == "TMS_CALL_KEY_PLACEHOLDER")
                {
                    dynamic d = JsonConvert.DeserializeObject<dynamic>(Data);

                    // Rows whose stat is US_lostByCrm or cst_DND are left unflagged. The row id is
                    // read from the Test1621 field of Data[0].
                    new DB().executeScalar("update " +NPARAM + ".selvotec_open_collection set rallalin_status=1 where stat not in('US_lostByCrm','cst_DND')  and id='" + SqlText(d.Data[0]["Test1621"]) + "'");

                    new DB().executeScalar("update " + NPARAM + ".rallalin_tms_data set Remark='OPEN_ON_OPENVOYCE',updateddatetime=current_timestamp() where CRM_Unique_ID='" + SqlText(d.Data[0]["ConstantID"]) + "'");


                    Response = "SUCCESS";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getcallerid; ExtNo and AgentName must both be given.
    /// </summary>
    public class CLS_GETCALLERID
    {
        public string ExtNo { get; set; }
        public string AgentName { get; set; }
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Returns the remarks column of the agent's latest ACTIVE or PAUSE process on that extension
    /// as plain text, or NO_TRN_FOUND.
    /// </summary>
    public string funGETCALLERID(string Data)
    {
        string Response = null;
        try
        {
            CLS_GETCALLERID req = JsonConvert.DeserializeObject<CLS_GETCALLERID>(Data);
            if ((req.AuthKey != "") && (req.AuthKey != null))
            {

                if ((req.ExtNo != null && req.ExtNo != "") && (req.AgentName != null && req.AgentName != ""))
                {
                    DataTable dt = new DB().GetDTMinPool("select * from process_cpe where ext='" + SqlText(req.ExtNo) + "' and userid='" + SqlText(req.AgentName) + "' and process_status in ('ACTIVE','PAUSE') order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // A null remarks value becomes an empty string through the concatenation.
                        Response = dt.Rows[0]["remarks"] + "";
                    }
                    else
                    {
                        Response = "NO_TRN_FOUND";
                    }
                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getstopcallback; phone, process id and campaign together identify the callback.
    /// </summary>
    public class CLS_STOPCALLBACK
    {
        public string PhoneNo { get; set; }
        public string Pid { get; set; }
        public string Cid { get; set; }
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Marks the newest matching callback with status '1' as STOP and stamps callback_on. It
    /// returns INVALID_PARAMETER when none matches.
    /// </summary>
    public string funSTOPCALLBACK(string Data)
    {
        string Response = null;
        try
        {
            CLS_STOPCALLBACK req = JsonConvert.DeserializeObject<CLS_STOPCALLBACK>(Data);
            if ((req.AuthKey != "") && (req.AuthKey != null))
            {

                if ((req.PhoneNo != null && req.PhoneNo != "") && (req.Pid != null && req.Pid != "") && (req.Cid != null && req.Cid != ""))
                {
                    DataTable dt = new DB().GetDTMinPool("select * from agent_callback_data where phone_number = '" + SqlText(req.PhoneNo) + "' and refno = '" + SqlText(req.Pid) + "' and cp_id = '" + SqlText(req.Cid) + "' and status='1' order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The update targets the single id found above, so older matching
                        // callbacks are left as they are.
                        new DB().executeScalarInt("update agent_callback_data set process_status = 'STOP',callback_on=current_timestamp() where id = '" + dt.Rows[0]["id"] + "'");

                        Response = "SUCCESS";
                    }
                    else
                    {
                        Response = "INVALID_PARAMETER";
                    }
                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getstopcall. RefNo matches transfer_unique_id and Pid matches
    /// lead_assigned_cp_id.
    /// </summary>
    public class CLS_STOPCALL
    {
        public string RefNo { get; set; }
        public string Pid { get; set; }
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Stops a queued or connected blasting entry once it is due (send date today or earlier) and
    /// its linked process row exists. It returns INVALID_CAMP_PROCESS or INVALID_AGENT_PROCESS for
    /// the two missing cases.
    /// </summary>
    public string funSTOPCALL(string Data)
    {
        string Response = null;
        try
        {
            CLS_STOPCALL req = JsonConvert.DeserializeObject<CLS_STOPCALL>(Data);
            if ((req.AuthKey != "") && (req.AuthKey != null))
            {

                if ((req.RefNo != null && req.RefNo != "") && (req.Pid != null && req.Pid != ""))
                {
                    DataTable dt = new DB().GetDTMinPool("select * from cq_contacts_blasting_main where transfer_unique_id = '" + SqlText(req.RefNo) + "' and lead_assigned_cp_id = '" + SqlText(req.Pid) + "' and cp_send_on<=curdate() and process_status in('CONNECTED','NOT_SEND') order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The process row must have lead_id equal to the entry's port and id equal
                        // to its lead_assigned_cp_id.
                        DataTable dt2 = new DB().GetDTMinPool("select * from process_cpe where lead_id='" + dt.Rows[0]["port"] + "' and id='" + dt.Rows[0]["lead_assigned_cp_id"] + "' order by id desc limit 1");

                        if (dt2 != null && dt2.Rows.Count > 0)
                        {
                            new DB().executeScalarInt("update cq_contacts_blasting_main set process_status = 'STOP' where id = '" + dt.Rows[0]["id"] + "'");

                            Response = "SUCCESS";
                        }
                        else
                        {
                            Response = "INVALID_AGENT_PROCESS";
                        }
                    }
                    else
                    {
                        Response = "INVALID_CAMP_PROCESS";
                    }
                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getsetcallback; CallBackTime is stored as given.
    /// </summary>
    public class CLS_SETCALLBACK
    {
        public string Pid { get; set; }
        public string PhoneNo { get; set; }
        public string CallBackTime { get; set; }
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Reschedules callbacks with status '1' for a process and phone. It sets the new time,
    /// process_status CALLBACK and new_callback_dt, or returns INVALID_CALLBACK_PROCESS when there
    /// are none.
    /// </summary>
    public string funSETCALLBACK(string Data)
    {
        string Response = null;
        try
        {
            CLS_SETCALLBACK req = JsonConvert.DeserializeObject<CLS_SETCALLBACK>(Data);

            if (req.AuthKey != "" && req.AuthKey != null)
            {

                // Pid is not required. A missing Pid becomes '' and matches only callbacks whose
                // refno is empty.
                if (req.CallBackTime != null && req.CallBackTime != "" && req.PhoneNo != null && req.PhoneNo != "")
                {
                    DataTable dt = new DB().GetDTMinPool("select * from agent_callback_data where refno = '" + SqlText(req.Pid) + "' and phone_number = '" + SqlText(req.PhoneNo) + "' and status = '1' order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The select only proves that one row exists; this update changes every
                        // status '1' row for the refno and phone, not just the newest.
                        new DB().executeScalarInt("update agent_callback_data set callback_time = '" + SqlText(req.CallBackTime) + "',process_status = 'CALLBACK',new_callback_dt=current_timestamp() where refno = '" + SqlText(req.Pid) + "' and phone_number = '" + SqlText(req.PhoneNo) + "' and status = '1'");

                        Response = "SUCCESS";

                    }
                    else
                    {
                        Response = "INVALID_CALLBACK_PROCESS";
                    }
                }
                else
                {
                    Response = "ERROR";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getsetdisposition. Pid and ExtNo must name the same ACTIVE or PAUSE process.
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
    public string funSETDISPOSITION(string Data)
    {
        string Response = null;
        try
        {
            CLS_SETDISPOSITION req = JsonConvert.DeserializeObject<CLS_SETDISPOSITION>(Data);
            if (req.AuthKey != "" && req.AuthKey != null)
            {

                if (req.Pid != null && req.Pid != "" && req.Disposition != null && req.Disposition != "" && req.ExtNo != null && req.ExtNo != "")
                {
                    DataTable dt = new DB().GetDTMinPool("select * from process_cpe where ext = '" + SqlText(req.ExtNo) + "' and id = '" + SqlText(req.Pid) + "' and process_status in('ACTIVE','PAUSE') order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The process row's own status and ext are passed rather than the
                        // request's values.
                        DataSet ds = new DB().executeMultiMinPool("call " + NPARAM + ".DISPOSETYPEManual_Fun('" + dt.Rows[0]["cp_id"] + "','" + dt.Rows[0]["id"] + "','" + SqlText(req.Disposition) + "','" + dt.Rows[0]["process_status"] + "','" + dt.Rows[0]["ext"] + "',@aicl);SELECT @aicl", 500);

                        // The first cell of the second result table is returned. Missing tables or
                        // rows throw and give ERROR.
                        Response = ds.Tables[1].Rows[0][0].ToString() + "";
                    }
                    else
                    {
                        Response = "INVALID_AGENT_PROCESS";
                    }
                }
                else
                {
                    Response = "ERROR";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getdisposecallofcrm. CallBackDt is optional; the other four fields are required.
    /// </summary>
    public class CLS_DISPOSECALLONCRM
    {
        public string Disposition { get; set; }
        public string SubDisposition { get; set; }
        public string CallBackDt { get; set; }
        public string ExtNo { get; set; }
        public string AgentName { get; set; }
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Logs the CRM disposition for the agent's ACTIVE process and then runs the same disposition
    /// procedure as funSETDISPOSITION. It returns that procedure's output.
    /// </summary>
    public string funDISPOSECALLONCRM(string Data)
    {
        string Response = null;
        try
        {
            CLS_DISPOSECALLONCRM req = JsonConvert.DeserializeObject<CLS_DISPOSECALLONCRM>(Data);
            if (req.AuthKey != "" && req.AuthKey != null)
            {

                if (req.Disposition != null && req.Disposition != "" && req.SubDisposition != null && req.SubDisposition != "" && req.ExtNo != null && req.ExtNo != "" && req.AgentName != null && req.AgentName != "")
                {
                    // Unlike funSETDISPOSITION, a paused process does not qualify; only ACTIVE
                    // rows match.
                    DataTable dt = new DB().GetDTMinPool("select * from process_cpe where ext = '" + SqlText(req.ExtNo) + "' and userid = '" + SqlText(req.AgentName) + "' and process_status = 'ACTIVE' order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The log insert runs before the procedure, so the row remains even if the
                        // procedure call or the output read fails.
                        new DB().executeScalarInt("INSERT INTO tms_selvotec_dispoforcrm (RefNo, Disposition_Time, Disposition, SubDisposition, callback_dt, Request_From) VALUES ('" + dt.Rows[0]["id"] + "', CURRENT_TIMESTAMP(), '" + SqlText(req.Disposition) + "', '" + SqlText(req.SubDisposition) + "', '" + SqlText(req.CallBackDt) + "', 'AGENT')");

                        DataSet ds = new DB().executeMultiMinPool("call " + NPARAM + ".DISPOSETYPEManual_Fun('" + dt.Rows[0]["cp_id"] + "','" + dt.Rows[0]["id"] + "','" + SqlText(req.Disposition) + "','" + dt.Rows[0]["process_status"] + "','" + dt.Rows[0]["ext"] + "',@aicl);SELECT @aicl", 500);

                        Response = ds.Tables[1].Rows[0][0].ToString() + "";
                    }
                    else
                    {
                        Response = "INVALID_AGENT_PROCESS";
                    }
                }
                else
                {
                    Response = "ERROR";
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }
    /// <summary>
    /// Request for getopencrm. PhoneNo is matched against requestid, not against a phone column.
    /// </summary>
    public class CLS_OpenCRM
    {
        public string PhoneNo { get; set; }
        public string ExtNo { get; set; }
        public string AgentName { get; set; }
        public string AuthKey { get; set; }
    }
    /// <summary>
    /// Finds the extension's latest ACTIVE or PAUSE process of type CPM, resolves the lead id by
    /// requestid within its campaign, and calls the lead procedure with client, ext and did.
    /// </summary>
    public string funOpenCRM(string Data)
    {
        string Response = null;
        try
        {
            CLS_OpenCRM req = JsonConvert.DeserializeObject<CLS_OpenCRM>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.ExtNo != null && req.ExtNo != "")
                {

                    DataTable dt = new DB().GetDTMinPool("select * from process_cpe where ext='" + SqlText(req.ExtNo) + "' and cp_name_type='CPM' and process_status in ('ACTIVE','PAUSE') order by id desc limit 1");

                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The inner scalar runs first. If no lead matches, its result goes through
                        // SqlText and the procedure receives that as the lead id.
                        DataSet ds = new DB().executeMultiMinPool("call " + NPARAM + ".CURR_LEAD_API_UPDATED_V4('" + SqlText(new DB().executeScalar("select id from cp_type_rallalin where requestid='" + SqlText(req.PhoneNo) + "' and cp_id='" + dt.Rows[0]["cp_id"] + "'")) + "','" + dt.Rows[0]["client_id"] + "','" + dt.Rows[0]["ext"] + "','" + dt.Rows[0]["did"] + "');");

                        // The procedure's result set is not inspected, so SUCCESS means only that
                        // the call did not throw.
                        Response = "SUCCESS";
                    }
                    else
                    {
                        Response = "INVALID_AGENT_PROCESS";

                    }

                }
                else
                {
                    Response = "ERROR";
                }

            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }

    /// <summary>
    /// Request for getagentbreakincomingoutgoing. Pid, ExtNo and AgentName must match today's
    /// ACTIVE process, and BreakName is the break task.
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
    /// Confirms that the agent's process is ACTIVE today, then asks the local agent-break API to
    /// apply the break using request values and session ids. It returns SUCCESS only when the API's
    /// XML reply ends with a response/result of SUCCESS.
    /// </summary>
    public string funAGENT_BREAK_INCOMING_OUTGOING(string Data)
    {
        string Response = null;
        try
        {
            CLS_AGENT_BREAK_INCOMING_OUTGOING req = JsonConvert.DeserializeObject<CLS_AGENT_BREAK_INCOMING_OUTGOING>(Data);

            if ((req.AuthKey != "") && (req.AuthKey != null))
            {
                if (req.ExtNo != null && req.ExtNo != "" && req.AgentName != null && req.AgentName != "" && req.Pid != null && req.Pid != "")
                {
                    // Convert.ToInt32 on the count; a count of zero returns INVALID_AGENT_PROCESS.
                    if (Convert.ToInt32(new DB().executeScalar("select count(*) from process_cpe where process_status = 'ACTIVE'  and id='" + SqlText(req.Pid) + "' and ext='" + SqlText(req.ExtNo) + "' and userid='" + SqlText(req.AgentName) + "' and date(updatedon) = CURRENT_DATE")) > 0)
                    {
                        // Pid is already known to be non-empty here, so this branch depends on
                        // BreakName alone.
                        if (req.Pid != null && req.Pid != "" && req.BreakName != null && req.BreakName != "")
                        {
                            string FRMNAME;
                            // FORCELOGOOUT sends from_frame CMREDAIL; every other break name sends
                            // SPOTBREAK.
                            if (req.BreakName == "FORCELOGOOUT") { FRMNAME = "CMREDAIL"; } else { FRMNAME = "SPOTBREAK"; }

                            // The host is the server's own LOCAL_ADDR. User, client code, device,
                            // login id and session id come from session state unescaped, and
                            // reftime and auto_unpause are sent empty.
                            string uri = "http://" + HttpContext.Current.Request.ServerVariables.Get("LOCAL_ADDR") + "/api_v5.php?list_id=1&action=set_agentbreak&task=" + Uri.EscapeDataString(req.BreakName + "") + "&user=" + HttpContext.Current.Session["AGENT_ID"] + "&campaign_id=" + Uri.EscapeDataString(req.Cid + "") + "&client_code=" + HttpContext.Current.Session["CLIENT_CODE"] + "&ext=" + Uri.EscapeDataString(req.ExtNo + "") + "&network=ip&logging=Y&from_frame=" + FRMNAME + "&reftime=&auto_unpause=&un_pauseext=" + HttpContext.Current.Session["DEVICE"] + "&processid=" + Uri.EscapeDataString(req.Pid + "") + "&login_id=" + HttpContext.Current.Session["LOGIN_ID"] + "&session_id=" + HttpContext.Current.Session["SESSION_ID"] + "";
                            HttpWebRequest request2 = (HttpWebRequest)HttpWebRequest.Create((Uri)new Uri(uri));
                            request2.Method = "GET";
                            // 1000000 ms is about 16.7 minutes for the call to answer before it
                            // throws, and a timeout gives ERROR.
                            request2.Timeout = 1000000;
                            request2.KeepAlive = false;

                            HttpWebResponse response = (HttpWebResponse)request2.GetResponse();

                            XmlDocument doc = new XmlDocument();
                            // The reply must be well-formed XML; otherwise LoadXml throws and the
                            // result is ERROR.
                            doc.LoadXml(new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd());
                            response.Close();

                            // The last response/result node decides the outcome; the id values
                            // read below do not affect the result.
                            XmlNodeList list = doc.DocumentElement.SelectNodes("response/result");
                            string result = "";
                            for (int i = 0; i < list.Count; i++)
                            {
                                result = list.Item(i).InnerText;
                            }
                            XmlNodeList list1 = doc.DocumentElement.SelectNodes("response/id");
                            string id = "";
                            for (int i = 0; i < list1.Count; i++)
                            {
                                id = list1.Item(i).InnerText;
                            }

                            // The comparison is exact and case-sensitive, so "Success" or an empty
                            // result gives ERROR.
                            if (result == "SUCCESS")
                            {
                                Response = "SUCCESS";
                            }
                            else
                            {
                                Response = "ERROR";
                            }

                        }
                        else
                        {
                            Response = "ERROR";
                        }
                    }
                    else
                    {
                        Response = "INVALID_AGENT_PROCESS";
                    }
                }
                else
                {
                    Response = "ERROR";
                }

            }

        }
        catch (Exception ex)
        {

            Response = "ERROR";
        }
        return Response;
    }
}
