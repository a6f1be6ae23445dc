/*
 * Pushes one stored lead record to a remote lead-update API when the page is requested with a
 * MasterId query value. Page_Load first fetches a bearer token into the shared token field, then
 * GetUpdateDetails reads the matching master row, posts selected columns as JSON with that token,
 * and logs the outcome. The token call must come first, because the update reads the field it
 * fills. A failed token call is logged and leaves the token empty, but the update is still
 * attempted.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Data.SqlTypes;

using System.Dynamic;


/// <summary>
/// Implementing IRequiresSessionState gives the page read-write session access.
/// </summary>
public class TalriTo_GetUpdateLead : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// One helper instance serves both the master-row query and the log insert.
    /// </summary>
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Filled by GetAccessToken and read by GetUpdateDetails and TalritoLog, so it lives only for
    /// this request.
    /// </summary>
    string token = "";
    /// <summary>
    /// Goes into the table name: "Process_" + "35" + "_master" gives Process_35_master.
    /// </summary>
    string PId = "35";
    public   class MarketingParams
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

    /// <summary>
    /// The JSON body. Newtonsoft writes property names as they are, so the key keeps its leading
    /// underscore as "_preferred_mobile", and email, never assigned here, serializes as null.
    /// </summary>
    public class RootObject
    {
        public string mobile { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string alt_mobile_1 { get; set; }
        public string alt_email_1 { get; set; }
        public string never_call { get; set; }
        public string mobile_is_bogus { get; set; }
        public string _preferred_mobile { get; set; }
        public string product { get; set; }
    }
    protected new System.Web.Profile.DefaultProfile Profile 
    { 
        get
        {
            return (System.Web.Profile.DefaultProfile)(this.Context.Profile);
        } 
    }
    protected ASP.global_asax ApplicationInstance 
    {
        get
        {
            return (ASP.global_asax)(this.Context.ApplicationInstance);
        }
    }

    /// <summary>
    /// Without MasterId nothing is called and the page does nothing here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["MasterId"] != null)
        {
            GetAccessToken();
            GetUpdateDetails();
        }


    }
    /// <summary>
    /// Sends a bodyless POST and deserializes the reply. It returns the field, so after a failure
    /// it returns its earlier value, which is empty on a fresh page.
    /// </summary>
    public string GetAccessToken()
    {
        try
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create("https://auth.insurer-api.example/apis/auth/partner/token/?grant_type=client_credentials&client_id=YOUR_CLIENT_ID&client_secret=YOUR_CLIENT_SECRET");
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";

            using (HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    #region PBI - 788 - API Token

                    var accessTokenResult = streamReader.ReadToEnd();

                    tokenRootObject result = JsonConvert.DeserializeObject<tokenRootObject>(accessTokenResult);
                    // DeserializeObject gives null for an empty or "null" body, and then the token
                    // is left unchanged.
                    if(result != null)
                    {
                        token = result.access_token;
                    }
                    #endregion
                }
            }
        }
        catch (Exception ex)
        {
            #region PBI - 788 - API Token
            TalritoLog("", "Token", ex.Message, "Token", token);
            #endregion
        }
        return token;
    }


    /// <summary>
    /// Removes single quotes from each value so none can close its SQL string literal. A null phone
    /// becomes empty, but a null Request, Response or RequestFor throws on Replace.
    /// </summary>
    public void TalritoLog(string Phone_No, string Request, string Response, string RequestFor, string TOKEN)
    {
        FunciotnClass Fc = FunctionClassObj;
        // Keeps only the last four characters, so "abcdef123456" is stored as "****3456". Four or
        // fewer characters give "****", and an empty token stays empty.
        string maskedToken = string.IsNullOrEmpty(TOKEN) ? TOKEN : (TOKEN.Length > 4 ? "****" + TOKEN.Substring(TOKEN.Length - 4) : "****");
        Fc.ExecuteCommand("INSERT INTO TalriTo_Log" +
           "(Phone_No,LogDate,Request,Response " +
           ",RequestFor,TOKEN" +
           ")" +
           " VALUES" +
           "('" + (Phone_No ?? "").Replace("'", "") + "'" + ",GETDATE()" + ",'" + Request.Replace("'", "") + "','" + Response.Replace("'", "") + "'" +
           ",'" + RequestFor.Replace("'", "") + "','" + maskedToken.Replace("'", "") + "'" + "" +
           ")");
    }

    public void GetUpdateDetails()
    {
        FunciotnClass Fc = FunctionClassObj;
        // Only the first returned row is used.
        DataTable dt = Fc.GetData("SELECT * FROM Process_" + PId + "_master WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]));

        string resultvalue = "";
        // With no matching row nothing is sent, logged or written back.
        if (dt.Rows.Count > 0)
        {
            try
            {
               var httpWebRequest = (HttpWebRequest)WebRequest.Create("https://leads.insurer-api.example/apis/outsourced/update-lead-data/partner/");
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";
                // If the token call failed, the header is just "Bearer ".
                httpWebRequest.Headers.Add("Authorization", "Bearer " + token);

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    RootObject o = new RootObject();
                    o.mobile = dt.Rows[0]["Phone_No"].ToString();
                    o.alt_email_1 = dt.Rows[0]["alt_email_1"].ToString();
                    o.alt_mobile_1 = dt.Rows[0]["alt_mobile_1"].ToString();
                    o.name = dt.Rows[0]["name"].ToString();
                    o.never_call = dt.Rows[0]["never_call"].ToString();
                    o.mobile_is_bogus = dt.Rows[0]["mobile_is_bogus"].ToString();
                    o.product = dt.Rows[0]["product"].ToString();
                    o._preferred_mobile = dt.Rows[0]["preferred_mobile"].ToString();

                    string json = JsonConvert.SerializeObject(o);

                    streamWriter.Write(json);
                    streamWriter.Flush();
                    // The body must be fully written and closed before GetResponse sends the
                    // request.
                    streamWriter.Close();
                }
                // HttpWebRequest throws WebException on an error status, so such replies reach the
                // catch with only the exception message.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();



                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    resultvalue = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                resultvalue = "API ERROR:" + ex.Message;
            }
            finally
            {
                // Runs after both success and failure, so every attempt that found a row gets one
                // log entry.
                TalritoLog((dt.Rows[0]["Phone_no"].ToString()), "update-lead-data", resultvalue, "update-lead-data", token);
                // Encoding makes the API text show as literal text instead of markup.
                Response.Write(HttpUtility.HtmlEncode(resultvalue));
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Script", "this.close();", true);
            }
        }
    }
    /// <summary>
    /// Only access_token is read from the deserialized reply.
    /// </summary>
    public class tokenRootObject
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
    }
}
