/*
 * Receives a JSON lead event by HTTP POST, checks a fixed Authorization header value and a mobile
 * number, then updates the product, creation time and event name on the row with that phone number
 * in a per-process master table. Page_Load reads the body, deserializes it into RootObject, builds
 * the UPDATE with quotes doubled by SqlText, and runs it through FunctionClassObj. Whatever the
 * outcome, the finally block logs the request and result through TalritoLog and writes a
 * clsResponse JSON object.
 */
using System;
using System.Web;
using System.Web.UI;
using System.IO;


using System.Net;

using Newtonsoft.Json;


public class TalriTo_LeadPush : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region MyProperty
    /// <summary>
    /// Pid selects the table name: with "35" the update targets Process_35_Master.
    /// </summary>
    string Pid = "35";
    string Cid = "40";
    string sFileName = "";
    string sFileId = "";
    string sPhoneNo = "";

    string PrimaryKey = "";
    string PrimarkyKeyValue = "";
    string CallBackDateTime = "GETDATE()";
    private int isDNC;
    FunciotnClass FunctionClassObj = new FunciotnClass();

    #endregion
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        clsResponse oResp = new clsResponse();
        string RequestBody = "";
        try
        {
            string authHeader = HttpContext.Current.Request.Headers["Authorization"];
            using (StreamReader reader = new StreamReader(Request.InputStream))
            {
                RequestBody = reader.ReadToEnd();
            }

            // An empty body skips deserialization and returns "No data post".
            if (RequestBody != "")
            {
                // Deserialization runs before the header check, so malformed JSON goes to the
                // catch block whatever the header holds.
                RootObject objRt = JsonConvert.DeserializeObject<RootObject>(RequestBody);
                // The header must equal this string exactly, including the "Basic " prefix and its
                // case.
                if (authHeader != "Basic <AUTH_TOKEN>")
                {
                    oResp.response = "Authorization header not match";

                }
                else if (string.IsNullOrEmpty(objRt.mobile))
                {
                    oResp.response = "Mobile No required";

                }
                else
                {
                    // created_on is written month first with 24-hour time, so a missing value
                    // becomes DateTime's default.
                    string Query = " UPDATE Process_" + Pid + "_Master SET product='" + SqlText(objRt.product) + "',created_on='" + objRt.created_on.ToString("MM/dd/yyyy HH:mm:ss") + "',EVENT_NAME='" + SqlText(objRt.event_name) + "";
                    Query = Query + "' WHERE Phone_No = '" + SqlText(objRt.mobile) + "';";
                    // The result is not inspected; SUCCESS is set once the call returns without
                    // throwing.
                    FunctionClassObj.ExecuteScalar(Query);
                    oResp.response = "SUCCESS";

                }
            }
            else
            {
                oResp.response = "No data post";
            }

        }
        catch (Exception ex)
        {
            // Failures from parsing or the database are returned as an "Error" message in the JSON
            // reply.
            oResp.response = "Error " + ex.Message;
        }
        finally
        {

            // Runs for every outcome; sPhoneNo is never assigned here, so its empty initial value
            // is logged.
            TalritoLog(this.sPhoneNo, RequestBody, oResp.response, "Lead Event Push");
            Response.ContentType = "application/json; charset=utf-8";
            Response.Write(JsonConvert.SerializeObject(oResp));

        }

    }

    private static string SqlText(string value)
    {
        // Doubling each quote keeps the value inside its SQL literal, e.g. it's becomes it''s;
        // null becomes empty.
        return value == null ? "" : value.Replace("'", "''");
    }

    public void TalritoLog(string Phone_No, string Request, string Response, string RequestFor)
    {
        FunciotnClass objfun = FunctionClassObj;
        // Here quotes are removed rather than doubled, and Phone_No is inserted unchanged.
        objfun.ExecuteCommand("INSERT INTO TalriTo_Log(Phone_No,LogDate,Request,Response ,RequestFor ) VALUES('" + Phone_No + "',GETDATE(),'" + Request.Replace("'", "") + "','" + Response.Replace("'", "") + "','" + RequestFor.Replace("'", "") + "')");

    }

    #region ClassDeclaration
    public class RootObject
    {
        public string mobile { get; set; }
        public string product { get; set; }
        public string event_name { get; set; }
        public DateTime created_on { get; set; }
        
       
    }
    /// <summary>
    /// Serialized as {"response": "..."} for every reply.
    /// </summary>
    public class clsResponse
    {
        public string response { get; set; }
    }

    public class MarketingParams
    {
        public string network { get; set; }
        public string category { get; set; }
        public string source { get; set; }
    }

    public class UserAgent
    {
        public string os { get; set; }
        public string ip_address { get; set; }
        public string device { get; set; }
    }




    #endregion

}
