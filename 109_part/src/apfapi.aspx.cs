/*
 * Serves a POST endpoint that reads a JSON body with a date range and process name, checks the
 * method, body, Authorization header and dates in a fixed order, then runs a stored procedure with
 * those values. Every outcome, errors included, is written as one JSON object through SetResponse,
 * which carries a code, a message and any rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Net;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class DorteNo_apfapi : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        string jsonstr = "";
        try
        {
            using (StreamReader reader = new StreamReader(Request.InputStream))
            {
                jsonstr = reader.ReadToEnd();
            }
            // The body is parsed before the method check, so an empty body gives null and code
            // 102, while malformed JSON throws and ends as code 111.
            root Orderobj = JsonConvert.DeserializeObject<root>(jsonstr);
            // Only the first failing check answers; the later checks rely on the earlier ones, for
            // example the date comparison needs both strings to have parsed.
            if (Request.HttpMethod != "POST")
            { SetResponse("only POST method allowed", "101", null); }
            else if (Orderobj == null)
            { SetResponse("invalid json format", "102", null); }
            else if (Request.Headers["Authorization"] == null)
            { SetResponse("missing Authorization header", "103", null); }
            else if (Request.Headers["Authorization"].ToString() != System.Configuration.ConfigurationManager.AppSettings["ApfApiAuthorizationKey"])
            { SetResponse("invalid Authorization header", "104", null); }
            else if (!ISDate(Orderobj.FromDate))
            { SetResponse("invalid FromDate(yyyy-MM-dd hh:mm:ss)", "105", null); }
            else if (!ISDate(Orderobj.ToDate))
            { SetResponse("invalid ToDate(yyyy-MM-dd hh:mm:ss)", "106", null); }
            else if (Convert.ToDateTime(Orderobj.FromDate) > Convert.ToDateTime(Orderobj.ToDate))
            { SetResponse("FromDate can't be less than ToDate", "109", null); }
            else
            {
                // Each value is wrapped in single quotes with inner quotes doubled; a null
                // ProcessName throws here and ends as code 111.
                DataTable ddata = FunctionClassObj.GetData(@"AllProcessToSalesForceInsert '" + Orderobj.FromDate.Replace("'", "''") + "','" + Orderobj.ToDate.Replace("'", "''") + @"','" + Orderobj.ProcessName.Replace("'", "''") + @"'");
                // Both outcomes use code 200, so callers tell them apart by the message or a null
                // Response.
                if (ddata.Rows.Count > 0)
                { SetResponse("success", "200", ddata); }
                else
                { SetResponse("no record found", "200", null); }
            }

        }
        catch (Exception)
        {
            // Any exception, from reading, parsing or the query, gives the same generic reply.
            SetResponse("please contact admin", "111", null);
        }
    }
    public class root
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string ProcessName { get; set; }
    }
    /// <summary>
    /// Parses with the server's current culture, so the accepted formats follow that setting; null
    /// or empty returns false without trying.
    /// </summary>
    public bool ISDate(string Date)
    {
        if (string.IsNullOrEmpty(Date))
        { return false; }
        try
        {
            Convert.ToDateTime(Date);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
    public static void SetResponse(string respo, string ErrorCode, object ddata)
    {
        // Clearing the buffer drops anything already written, so the JSON object is the only
        // content sent.
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.ContentType = "application/json";
        var dataa = JsonConvert.SerializeObject(new { ErrorCode = ErrorCode, ErrorMessage = respo, Response = ddata }, Formatting.None);
        HttpContext.Current.Response.Write(dataa);
    }
}
