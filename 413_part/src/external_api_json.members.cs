// The members that external_api_json1 (the RequestFor version of External_API_Json) calls and none of its files holds:
// the data layer, the request's name, address and body, the replies, log and look-ups that it shares with API_PAGE,
// the key check and the request shapes of its agent jobs, written from their callers.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

public partial class external_api_json1
{
    FunciotnClass func = new FunciotnClass();
    API_PAGE api = new API_PAGE();
    string forrequest = "";
    string MyIpaddress = "";
    string status = "";

    string requestBody;
    string content
    {
        get { return requestBody ?? (requestBody = new StreamReader(Request.InputStream).ReadToEnd()); }
    }

    public void SetResponse<T>(T respo, string strresponse)
    {
        API_PAGE.SetResponse(respo, strresponse);
    }

    public void SetResponse<T>(List<T> respo, string strresponse)
    {
        API_PAGE.SetResponse(respo, strresponse);
    }

    public void SetResponse<T>(T respo, string strresponse, string strcounter)
    {
        API_PAGE.SetResponse(respo, strresponse, strcounter);
    }

    public void API_LOG(string URL, string Request, string Response, string IPaddress)
    {
        api.API_LOG(URL, Request, Response, IPaddress, "");
    }

    public bool GetExtNo(string ExtensionNo, string Agentname)
    {
        return api.GetExtNo(ExtensionNo, Agentname);
    }

    public DataTable GetFields(string ProcessId, string sFrom)
    {
        return api.GetFields(ProcessId, sFrom);
    }

    public int DisposeCall(string Process_ID, string Call_Again_Time, string disposition, string Cid, string PrimaryKey, string PrimarkyKeyValue, string endcall_type, string diallerid, string mobile_number)
    {
        return api.DisposeCall(Process_ID, Call_Again_Time, disposition, Cid, PrimaryKey, PrimarkyKeyValue, endcall_type, diallerid, mobile_number);
    }

    public bool CheckDate(string datetime)
    {
        return api.CheckDate(datetime);
    }

    public DateTime ConvertToDateTime(string datetime)
    {
        return api.ConvertToDateTime(datetime);
    }

    public bool IsNumeric(string value)
    {
        return func.IsDecimal(value);
    }

    // A request carries a key: the same test that the dialer's version of this page (External_API_Json) makes.
    public bool CheckAuthantication(string AuthKey)
    {
        return !string.IsNullOrEmpty(AuthKey);
    }

    // Four dot-separated numbers of 0 to 255.
    public bool ValidateIPv4(string ipString)
    {
        if (string.IsNullOrWhiteSpace(ipString))
        {
            return false;
        }
        string[] parts = ipString.Split('.');
        byte part;
        return parts.Length == 4 && parts.All(p => byte.TryParse(p, out part));
    }

    public class CLS_get_Login
    {
        public string AgentName { get; set; }
        public string Password { get; set; }
        public string ExtNo { get; set; }
        public string Pid { get; set; }
        public string Cid { get; set; }
        public string AuthKey { get; set; }
    }

    public class CLS_LOGOUT
    {
        public string AgentName { get; set; }
        public string ExtNo { get; set; }
        public string AuthKey { get; set; }
    }

    public class CLS_AGENT_ADD
    {
        public string AgentName { get; set; }
        public string AgentPassword { get; set; }
        public string Pid { get; set; }
        public string Cid { get; set; }
        public string AuthKey { get; set; }
    }

    public class CLS_get_GETLISTPROCESS
    {
        public string AuthKey { get; set; }
    }

    public class CLS_get_GETLISTCamp
    {
        public string AuthKey { get; set; }
        public string Pid { get; set; }
    }

    public class CLS_get_GETIDLEAGENTLIST
    {
        public string AuthKey { get; set; }
        public string Pid { get; set; }
    }
}
