/*
 * When the page is requested with a MasterId query value, it fetches a bearer token from the
 * configured auth URL, then loads that master record and, if a row exists, posts a JSON payload of
 * phone numbers, emails, agent sender details, URL, product and process to the configured
 * send-urls endpoint. The token lives in a page field, so GetAccessToken must run before
 * GetUpdateDetails. Token failures and the outcome of each post are written to TalriTo_Log through
 * TalritoLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Net;
using Newtonsoft.Json;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class TalriTo_GetUpdateLead1 : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Shared between the token call and the post; stays empty unless the token response yields an
    /// access_token.
    /// </summary>
    string token = "";
    /// <summary>
    /// Shape of the token response; only access_token is read.
    /// </summary>
    public class tokenRootObject
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
    }
    /// <summary>
    /// Serialized by Json.NET with property names as written, so these lowercase names become the
    /// JSON keys.
    /// </summary>
    public class RootObject
    {
        public string mobile { get; set; }
        public string sender_email { get; set; }
        public string sender_name { get; set; }
        public string url { get; set; }
        public List<string> emails { get; set; }
        public List<string> mobiles { get; set; }
        public string product { get; set; }
        public string process { get; set; }
    }
    /// <summary>
    /// Builds the table name Process_35_master in GetUpdateDetails.
    /// </summary>
    string PId = "35";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without MasterId neither the token call nor the post happens.
        if (Request.QueryString["MasterId"] != null)
        {
            GetAccessToken();
            GetUpdateDetails();
        }
    }
    public string GetAccessToken()
    {
        try
        {
            HttpWebRequest httpWebRequest1 = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["TalriToAuthUrl"] + "/apis/auth/talrito/token/?grant_type=client_credentials&client_id=YOUR_CLIENT_ID&client_secret=YOUR_CLIENT_SECRET");

            httpWebRequest1.ContentType = "application/json";

            httpWebRequest1.Method = "POST";

            // GetResponse throws on a failed or non-success response, which lands in the catch
            // below.
            HttpWebResponse httpWebResponse1 = (HttpWebResponse)httpWebRequest1.GetResponse();
            using (StreamReader streamReader = new StreamReader(httpWebResponse1.GetResponseStream()))
            {

                string result = streamReader.ReadToEnd();

                var objtoken = JsonConvert.DeserializeObject<tokenRootObject>(result);
                // A null result leaves token at its current value.
                if (objtoken != null)
                {
                    token = objtoken.access_token;
                }
            }
        }
        catch (Exception ex)
        {
            // Token failures are logged with an empty phone number.
            TalritoLog("", "Token", ex.Message, "Token", token);
        }
        return token;
    }
    public void TalritoLog(string Phone_No, string Request, string Response, string RequestFor, string TOKEN)
    {
        FunciotnClass objCommonClass = FunctionClassObj;
        // Only a short prefix of the token is stored: "abcdefghij" becomes "abcd...", while null
        // or tokens of 8 or fewer characters log as empty.
        string loggedToken = (TOKEN != null && TOKEN.Length > 8) ? TOKEN.Substring(0, 4) + "..." : "";
        // Phone_No has quotes doubled, the other values have quotes removed; Request, Response and
        // RequestFor are expected non-null since Replace is called on them directly.
        string query = "INSERT INTO TalriTo_Log(Phone_No,LogDate,Request,Response ,RequestFor,TOKEN ) VALUES('" + (Phone_No ?? "").Replace("'", "''") + "',GETDATE(),'" + Request.Replace("'", "") + "','" + Response.Replace("'", "") + "','" + RequestFor.Replace("'", "") + "','" + loggedToken.Replace("'","")+ "')";
        objCommonClass.ExecuteCommand(query);
    }
    public void GetUpdateDetails()
    {
        FunciotnClass objCommonClass = FunctionClassObj;
        // MasterId passes through StringToInt before entering the query; with no matching row
        // nothing is posted or logged.
        DataTable dt = objCommonClass.GetData("SELECT * FROM Process_" + PId + "_master WHERE Master_Id=" + FunctionClassObj.StringToInt(Request.QueryString["MasterId"]) + "");
        string resultString = "";
        if (dt.Rows.Count > 0)
        {
            try
            {
                HttpWebRequest httpWebRequest1 = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["TalriToApiUrl"] + "/apis/outsourced/send-urls/teldatec/");

                httpWebRequest1.ContentType = "application/json";

                httpWebRequest1.Method = "POST";
                // Carries the token fetched earlier; empty if the token call failed.
                httpWebRequest1.Headers.Add("Authorization", "Bearer " + token);

                using (var streamWriter = new StreamWriter(httpWebRequest1.GetRequestStream()))
                {
                    string email = "";
                    if (!string.IsNullOrEmpty(Request.QueryString["email"]))
                    {
                        email = Request.QueryString["email"];
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["alt_email_1"]))
                    {
                        // Joins both addresses, e.g. "a@x" and "b@x" give "a@x,b@x"; with only the
                        // alternate present it stands alone.
                        email = (email == "" ? "" : email + ',') + Request.QueryString["alt_email_1"];
                    }

                    RootObject objroot = new RootObject();
                    objroot.mobile = Request.QueryString["Phone_No"];
                    // A missing Agent_name session value throws here and its message becomes the
                    // logged result.
                    objroot.sender_email = Session["Agent_name"].ToString();
                    objroot.sender_name = FunctionClassObj.ExecuteScalarString("select Agent_Desc from Admin_Agent_Master WHERE Agent_Name='" + Session["Agent_name"].ToString().Replace("'", "''") + "'");
                    objroot.url = Request.QueryString["Url"];
                    // An empty email string splits into a list holding one empty string.
                    objroot.emails = email.Split(',').ToList();
                    // Phone_No "111" with alt_mobile_1 "222" gives ["111","222"].
                    objroot.mobiles = (Request.QueryString["Phone_No"] + (!string.IsNullOrEmpty(Request.QueryString["alt_mobile_1"]) ? ("," + Request.QueryString["alt_mobile_1"]) : "")).Split(',').ToList();
                    // A missing product or process query value throws here and is caught below.
                    objroot.product = Request.QueryString["product"].ToString();
                    objroot.process = Request.QueryString["process"].ToString();

                    string json = JsonConvert.SerializeObject(objroot);
                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();



                }
                var httpResponse = (HttpWebResponse)httpWebRequest1.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {

                    resultString = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // The exception message takes the place of the response body in the log.
                resultString = ex.Message;

            }
            finally
            {
                // Runs whether or not the post succeeded; the phone comes from the database row,
                // not the query string.
                TalritoLog(dt.Rows[0]["Phone_no"].ToString(), "update-lead-data", resultString, "update-lead-data", token);
            }

        }
    }
}
