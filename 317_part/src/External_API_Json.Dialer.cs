// The members of External_API_Json (External_API_Json.FunctionRouting.aspx.cs) that no file holds, written from their callers and their
// v1 neighbours: the signed-in dialer session's values, the query string, the disposition list and the v2 CRM opens.
using System;
using System.Data;
using System.Web;
using Newtonsoft.Json;
using MSSQL;

public partial class External_API_Json
{
    // A value the dialer's sign-in keeps in the session ("" outside a session).
    public static string getSessionData(string name)
    {
        HttpContext context = HttpContext.Current;
        return context == null || context.Session == null ? "" : Convert.ToString(context.Session[name]);
    }

    public string GetQueryString(string name)
    {
        return Convert.ToString(Request.QueryString[name]);
    }

    public class CLS_get_SETDISPOSITION
    {
        public string Cid { get; set; }
        public string AuthKey { get; set; }
    }

    // The disposition codes of campaign Cid, as a JSON table.
    public string funget_SETDISPOSITION(string Data)
    {
        string Response = "ERROR";
        try
        {
            CLS_get_SETDISPOSITION req = JsonConvert.DeserializeObject<CLS_get_SETDISPOSITION>(Data);
            if (req.AuthKey != "" && req.AuthKey != null)
            {
                DataTable dt = new DB().GetDTMinPool("select disposition_code from dispo_info where cp_id='" + SqlText(req.Cid) + "' order by id");
                if (dt != null && dt.Rows.Count > 0)
                {
                    Response = JsonConvert.SerializeObject(dt).Replace("'", @"\'");
                }
            }
        }
        catch (Exception ex)
        {
            Response = "ERROR";
        }
        return Response;
    }

    // The v2 opens take the request of funOpenCRM and open the CRM the same way.
    public string funOpenCRM_v2(string Data)
    {
        return funOpenCRM(Data);
    }

    public string funOpenCRM_EXT_v2(string Data)
    {
        return funOpenCRM(Data);
    }

    public string Req_OPENCRM_EXT_v2_ADDON(string Data)
    {
        return funOpenCRM(Data);
    }
}
