/*
 * Forwards an SMS request to a configured HTTP API and echoes the API's reply. Page_Load calls
 * CallAPI only when both PhoneNo and msg query values are present. CallAPI builds a JSON body from
 * the nested Root, Message and Destination classes, posts it with Basic authentication, and
 * captures the response or error text. Whatever happens, the finally block logs the phone number,
 * request and response to a table, then writes the response text back to the caller as JSON.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.IO;
using System.Text;
using Newtonsoft.Json;

public class Evladex_DORDEVO_dordevosmsapi : System.Web.UI.Page
{
    FunciotnClass FunctionClassObj = new FunciotnClass();

    string UserId = "YOUR_USERNAME";
    string Passowrd = "YOUR_PASSWORD";
    /// <summary>
    /// The API URL is read from the DORDEVOSMSAPI app setting when the page object is created, and
    /// CallAPI passes it straight to WebRequest.Create.
    /// </summary>
    string API = System.Configuration.ConfigurationManager.AppSettings["DORDEVOSMSAPI"];

    protected void Page_Load(object sender, EventArgs e)
    {
        // If either value is missing, the page renders normally with no API call and no log row.
        if (Request.QueryString["PhoneNo"] != null && Request.QueryString["msg"] != null)
        {
            
            CallAPI();
        }
    }

    public void CallAPI()
    {
        // Both start empty so the log and the reply still get strings if a failure happens before
        // they are set.
        string Req = "";
        string Resp = "";
        try
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var httpRequest = (HttpWebRequest)WebRequest.Create(API);
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/json";
            httpRequest.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(UserId + ":" + Passowrd)));

            using (var streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
            {
                Root root = new Root
                {
                    messages = new List<Message>
                    {
                        new Message
                        {
                            destinations = new List<Destination>
                            {
                                new Destination
                                {
                                    to = Request.QueryString["PhoneNo"]
                                }
                            },
                            from = "TATALI",
                            text = Request.QueryString["msg"]
                        }
                    }
                };
                Req = JsonConvert.SerializeObject(root);
                streamWriter.Write(Req);
                streamWriter.Flush();
                streamWriter.Close();
            }

            using (var streamReader = new StreamReader(httpRequest.GetResponse().GetResponseStream()))
            {
                Resp = streamReader.ReadToEnd();

            }
        }
        catch (WebException ex)
        {
            // Error statuses such as 4xx or 5xx arrive as a WebException, and their body is kept
            // in preference to the exception message, which is used only when no body text was
            // read.
            if (ex.Response != null)
            {
                using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    Resp = streamReader.ReadToEnd();
                }
            }

            if (string.IsNullOrEmpty(Resp))
            {
                Resp  = ex.Message;
            }

        }
        catch (Exception ex)
        {
            Resp  = ex.Message;
        }
        finally
        {
            // Runs after success or either catch, and each value has its quotes doubled by
            // SqlEscape before being concatenated into the statement.
            FunctionClassObj.ExecuteCommand("INSERT INTO DORDEVO_SMS_API_LOG(PhoneNo,LogDate,Req,Resp)values('" + SqlEscape(Request.QueryString["PhoneNo"]) + "',GETDATE(),'" + SqlEscape(Req) + "','" + SqlEscape(Resp) + "')");

            Response.Clear();
            Response.ContentType = "application/json";
            Response.Write(Resp);
        }

    }

    private static string SqlEscape(string value)
    {
        // Doubles each single quote, so O'Neil becomes O''Neil, and null passes through as null.
        return value == null ? null : value.Replace("'", "''");
    }

    public class Destination
    {
        public string to { get; set; }
    }

    public class Message
    {
        public List<Destination> destinations { get; set; }
        public string from { get; set; }
        public string text { get; set; }
    }

    /// <summary>
    /// Serializes as {"messages":[{"destinations":[{"to":...}],"from":...,"text":...}]} using the
    /// property names as declared.
    /// </summary>
    public class Root
    {
        public List<Message> messages { get; set; }
    }
}
