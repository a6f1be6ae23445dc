/*
 * Posts query-string values as JSON to a configured trade endpoint with a fixed request-info
 * header, and writes the endpoint's raw reply, or an error text, as the page output.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using System.Security.Cryptography;

public partial class brisalio : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string restext = "";
        string requestText = "";

        try
        {
            var request = WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["BrisalioTradeUrl"]) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/json";
            // Single quotes are swapped for double quotes so the header becomes valid JSON.
            request.Headers.Add("request-info", @"{'rit':'1245','cver': '1.0v','ch': 'WEB','info': { 'auth-key':'YOUR_AUTH_KEY'},'reqts':'','payload':[]}".Replace("'", "\""));
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                var dataList = new
                {
                    type = new[]{
                        new {
                            // A missing query parameter yields null, which is serialized as a JSON
                            // null.
                            userid = Request.QueryString["userId"],
                            trade_date = Request.QueryString["tradeDate"],
                            client_code = Request.QueryString["clientCode"],
                            status = Request.QueryString["status"]
                        }
                    }
                };

                // Yields {"type":[{...}]}, a single object inside an array.
                requestText = JsonConvert.SerializeObject(dataList);
                streamWriter.Write(requestText);
                streamWriter.Flush();
                streamWriter.Close();
                  
            }

            // Error status codes make GetResponse throw a WebException, so they reach the catch
            // block instead of being read here.
            var response = (HttpWebResponse)request.GetResponse();
            using (var streamReader = new StreamReader(response.GetResponseStream()))
            {
                restext = streamReader.ReadToEnd();
            }

        }
        catch (Exception ex)
        {
            // Failures, including a missing BrisalioTradeUrl setting, become text prefixed with
            // APIError: in the normal page output.
            restext = "APIError:" + ex.Message;
        }

        Response.Write(restext);
    }
}
