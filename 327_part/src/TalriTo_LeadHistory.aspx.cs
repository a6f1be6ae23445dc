/*
 * On first load with a PhoneNo query value, the page gets a bearer token through a
 * client-credentials POST, then requests that number's lead purchase history. When the response
 * reports success, it binds the records to GridView1. Both calls share the token field, so
 * GetAccessToken must run before GetLeadHistory. The history call and any token failure are
 * written to TalriTo_Log, with the token masked.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Net;
using System.IO;

public partial class TalriTo_LeadHistory : System.Web.UI.Page
{
    /// <summary>
    /// Set by GetAccessToken and stays empty if the token call fails; GetLeadHistory still runs,
    /// sending "Bearer " with nothing after it.
    /// </summary>
    string token = "";
    FunciotnClass FunctionClassObj = new FunciotnClass();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip both remote calls.
        if (!IsPostBack)
        {
            if (Request.QueryString["PhoneNo"] != null)
            {
                GetAccessToken();
                GetLeadHistory();
            }
        }

    }

    public class tokenRootObject
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string scope { get; set; }
    }
    /// <summary>
    /// One purchase record, filled by Json.NET from the matching JSON property names.
    /// </summary>
    public class Datum
    {
        public string policy_name { get; set; }
        public string product { get; set; }
        public DateTime bought_on { get; set; }
        public string key { get; set; }
        public string insurer { get; set; }
        public string mobile { get; set; }
        public string premium_paid { get; set; }
        public int sum_assured { get; set; }
    }

    public class LeadData
    {
        public bool success { get; set; }
        public List<Datum> data { get; set; }
    }

    public string GetAccessToken()
    {
        try
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["TalriToAuthUrl"] + @"/apis/auth/partner/token/?grant_type=client_credentials&client_id=YOUR_CLIENT_ID&client_secret=YOUR_CLIENT_SECRET");

            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";

            // GetResponse throws for error status codes, so the catch below logs the message, with
            // the token still empty.
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();


                var jb = JsonConvert.DeserializeObject<tokenRootObject>(result);
                if (jb != null)
                {

                    token = jb.access_token;


                }
            }

        }
        catch (Exception ex) { TalritoLog("", "Token", ex.Message, "Token", token); }
        return token;
    }
    /// <summary>
    /// Builds the INSERT by joining strings after removing single quotes from each value. A null
    /// Phone_No becomes empty, but the other arguments must be non-null or Replace throws.
    /// </summary>
    public void TalritoLog(string Phone_No, string Request, string Response, string RequestFor, string TOKEN)
    {

        FunctionClassObj.ExecuteCommand("INSERT INTO TalriTo_Log(Phone_No,LogDate,Request,Response ,RequestFor,TOKEN ) " +
         "VALUES('" + (Phone_No ?? "").Replace("'", "") + "',GETDATE(),'" + Request.Replace("'", "") + "','" + Response.Replace("'", "") + "','"
         + RequestFor.Replace("'", "") + "','" + MaskToken(TOKEN).Replace("'", "") + "')");
    }

    /// <summary>
    /// Keeps the last four characters visible, so a ten-character token "abcdefghij" is stored as
    /// "******ghij". A token of four or fewer characters is fully starred.
    /// </summary>
    private static string MaskToken(string value)
    {
        if (string.IsNullOrEmpty(value)) return "";
        if (value.Length <= 4) return new string('*', value.Length);
        return new string('*', value.Length - 4) + value.Substring(value.Length - 4);
    }

    public void GetLeadHistory()
    {
        string responseData = "";
        try
        {
            // The phone number is URL-escaped into the path, and a missing value gives an empty
            // segment.
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["TalriToApiUrl"] + @"/apis/outsourced/get-lead-purchase-history/agency/" + Uri.EscapeDataString(Request.QueryString["PhoneNo"] ?? "") + "/term");

            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "GET";
            httpWebRequest.Headers.Add("Authorization", "Bearer " + token);
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var result = streamReader.ReadToEnd();
                responseData = result;
                var jb = JsonConvert.DeserializeObject<LeadData>(result);
                // If success is false the grid stays unbound, but the raw response is still
                // logged.
                if (jb.success)
                {

                    GridView1.DataSource = jb.data;
                    GridView1.DataBind();
                }
            }

        }
        catch (Exception ex) { responseData = ex.Message; }
        finally
        {
            // Runs on success and on failure, logging either the raw JSON body or the exception
            // message.
            TalritoLog(Request.QueryString["PhoneNo"], "get-lead-purchase-history", responseData, "get-lead-purchase-history", token);
        }
    }
}
