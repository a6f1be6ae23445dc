/*
 * Code-behind for a page that pulls a caller's lead details from the TalriTo API and copies them
 * into the matching Process_1_Master row. With MasterId, SrNo and PhoneNo all present, Page_Load
 * first fetches a bearer token into the shared token field and only then calls GetUpdateDetails,
 * which needs that field for its Authorization header. Without SrNo, or without both ids, the
 * request is sent to CallTransfer.aspx instead. Both API steps record their outcome through
 * TalritoLog.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using System.IO;
using Newtonsoft.Json;


public partial class TalriTo_TalriTo_GetUpdateLead : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// JSON shape of the lead inside the get-lead-data reply; Json.NET matches property names, so
    /// the reply key must be _preferred_mobile, underscore included.
    /// </summary>
    public class Data
    {
        public string name { get; set; }
        public string mobile { get; set; }
        public bool mobile_is_bogus { get; set; }
        public string alt_mobile_1 { get; set; }
        public string alt_email_1 { get; set; }
        public string email { get; set; }
        public bool never_call { get; set; }
        public int _preferred_mobile { get; set; }
    }

    public class RootObject
    {
        public bool success { get; set; }
        public Data data { get; set; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {

        if (Request.QueryString["MasterId"] != null && Request.QueryString["SrNo"] != null && Request.QueryString["PhoneNo"] != null)
        {
            // The phone number goes into the API path only after passing through EncryptString.
            string PhoneNo = FunctionClassObj.EncryptString(Request.QueryString["PhoneNo"]);
            GetAccessToken();
            GetUpdateDetails(PhoneNo);


        }
        else if (Request.QueryString["MasterId"] != null  && Request.QueryString["PhoneNo"] != null)
        {
            // No SrNo, so the page skips the lookup and forwards the raw phone number as Caller_Id
            // for manual dialing.
            Response.Redirect("../CallTransfer.aspx?callmode=manualdialing&Caller_Id=" + Request.QueryString["PhoneNo"] + "&MasterId=" + Request.QueryString["MasterId"]);
        }
        else
        {
            Response.Redirect("../CallTransfer.aspx");
        }

    }
    /// <summary>
    /// Shared between GetAccessToken and GetUpdateDetails; it stays empty if the token call fails.
    /// </summary>
    string token = "";
    public class tokenRootObject
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
    }
    /// <summary>
    /// Posts a client-credentials request and stores access_token in the token field; on any error
    /// it logs the message and returns whatever token already holds, usually empty.
    /// </summary>
    public  string GetAccessToken()
    {
        try
        {


            string url = System.Configuration.ConfigurationManager.AppSettings["TalriToAuthUrl"] + "/apis/auth/talrito/token/?grant_type=client_credentials&client_id=YOUR_CLIENT_ID&client_secret=YOUR_CLIENT_SECRET";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "application/json";
            request.Method = "POST";
            // Mono sends a POST with no body without Content-Length (.NET sends 0); servers answer 411.
            request.ContentLength = 0;


            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
            {
                var JSON = reader.ReadToEnd();
                var data = JsonConvert.DeserializeObject<tokenRootObject>(JSON);
                if (data != null)
                {

                    token = data.access_token;
                }
            }
        }
        catch (Exception ex)
        {

            TalritoLog("", "Token", ex.Message, "Token",token);
        }
        return token;
    }
    public void GetUpdateDetails(string PhoneNo)
    {
        string JSON = "";
        try
        {
            RootObject data = new RootObject();

            // The last path segment is the Product column of the current master row, read with
            // MasterId's quotes doubled.
            string url = System.Configuration.ConfigurationManager.AppSettings["TalriToApiUrl"] + "/apis/outsourced/get-lead-data/teldatec/" + PhoneNo+"/"+ FunctionClassObj.ExecuteScalarString("SELECT Product FROM Process_1_master where Master_id='" + Request.QueryString["MasterId"].Replace("'", "''") + "'");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "application/json";
            request.Method = "Get";



            request.Headers.Add("Authorization", "Bearer "+ token);
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
            {
                JSON = reader.ReadToEnd();
                 data = JsonConvert.DeserializeObject<RootObject>(JSON);
            }

            string Table_ID = "1";
            // Bools are written through their ToString, so never_call becomes 'True' or 'False';
            // null or empty alternate contacts are stored as empty strings.
            string UpdateQry = "UPDATE Process_" + Table_ID + "_Master SET  " +
                            " " +
                            " name='" + data.data.name.Replace("'", "''") + "'" +
                            ",email='" + data.data.email.Replace("'", "''") + "'" +
                            ",alt_mobile_1='" + ((string.IsNullOrEmpty(data.data.alt_mobile_1)) ? "" : data.data.alt_mobile_1.Replace("'", "''")) + "'" +
                            ",alt_email_1='" + ((string.IsNullOrEmpty(data.data.alt_email_1)) ? "" : data.data.alt_email_1.Replace("'", "''")) + "'" +
                            ",never_call='" + data.data.never_call + "'" +
                            ",mobile_is_bogus='" + data.data.mobile_is_bogus + "'" +
                            ",preferred_mobile='" + data.data._preferred_mobile + "'";

            // Query string lookups ignore case, so Masterid reads the same MasterId value.
            UpdateQry = UpdateQry + " WHERE master_id = '" + Request.QueryString["Masterid"].Replace("'", "''") + "'";


            FunctionClassObj.ExecuteCommand(UpdateQry);
        }
        catch (Exception ex)
        {
            // On any failure, such as a missing data object, the error message replaces the reply
            // so the log and page output show it.
            JSON = ex.Message;
        }
        finally
        {
            TalritoLog(PhoneNo, "get-lead-data", JSON, "get-lead-data", token);
            // Runs whether or not the update succeeded, echoing the reply or error together with
            // the request URL, HTML-encoded; the product lookup runs again here.
            Response.Write(HttpUtility.HtmlEncode(JSON+ "   " + System.Configuration.ConfigurationManager.AppSettings["TalriToApiUrl"] + "/apis/outsourced/get-lead-data/teldatec/" + PhoneNo + "/" + FunctionClassObj.ExecuteScalarString("SELECT Product FROM Process_1_master where Master_id='" + Request.QueryString["MasterId"].Replace("'", "''") + "'")));
        }

    }

    /// <summary>
    /// The Request and Response parameters hide the page's own properties inside this method.
    /// </summary>
    public void TalritoLog(string Phone_No, string Request, string Response, string RequestFor, string TOKEN)
    {
        // Only the last four characters are kept: "abcdef123456" is logged as "****3456", a token
        // of four or fewer characters as "****", an empty one as "".
        string loggedToken = string.IsNullOrEmpty(TOKEN) ? "" : "****" + (TOKEN.Length > 4 ? TOKEN.Substring(TOKEN.Length - 4) : "");
        // Single quotes are removed from logged values rather than doubled, so stored text can
        // differ from the original.
        FunctionClassObj.ExecuteCommand("INSERT INTO TalriTo_Log(Phone_No,LogDate,Request,Response ,RequestFor,TOKEN ) VALUES('" + (Phone_No ?? "").Replace("'", "") + "',GETDATE(),'" + Request.Replace("'","") + "','" + Response.Replace("'", "") + "','" + RequestFor.Replace("'", "") + "','" + loggedToken.Replace("'", "") + "')");

    }

}
