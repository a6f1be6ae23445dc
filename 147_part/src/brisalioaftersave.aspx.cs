/*
 * Forwards a call-outcome record from the query string to a configured trade API and logs the
 * exchange. On the first GET that carries a clientCode, six query values become one Payload in a
 * RootObject, serialized as the JSON body of a POST. The API reply, the error body or the
 * exception message becomes the response text. The finally block stores the request JSON and that
 * text in Brisalio_log and writes the text to the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Newtonsoft.Json;
public partial class brisalioaftersave : System.Web.UI.Page
{
    private string PID = "1";
    /// <summary>
    /// Json.NET uses the property names as they stand as JSON keys, so their casing, HANGUPCAUSE
    /// included, is what the API receives.
    /// </summary>
    public class Payload
    {
        public string userId { get; set; }
        public string tradeDate { get; set; }
        public string clientCode { get; set; }
        public string status { get; set; }
        public string tradeCallerID { get; set; }
        public string HANGUPCAUSE { get; set; }
    }

    /// <summary>
    /// Serializes as {"payload":[...]}, so the single record is sent inside an array.
    /// </summary>
    public class RootObject
    {
        public List<Payload> payload { get; set; }
    }
    FunciotnClass functionClassObj = new FunciotnClass();
    /// <summary>
    /// Read when the page object is created; if the key is absent this is null and
    /// WebRequest.Create throws, which the general catch turns into the response text.
    /// </summary>
    string API = System.Configuration.ConfigurationManager.AppSettings["BrisalioTradeUrl"];
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request.QueryString["clientCode"] != null)
            {

                string responseFromServer = "";
                // Stays empty if anything fails before serialization, so the log row then holds an
                // empty request.
                string SQuery = "";
                try
                {

                    string apiRequestInfo = "{\"rit\":\"1245\",\"cver\": \"1.0v\",\"ch\": \"WEB\",\"info\": { \"auth-key\":\"YOUR_AUTH_KEY\"},\"reqts\":\"\",\"payload\":[]}";

                    System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(API);
                    request.ContentType = "application/json";
                    request.Method = "POST";

                    request.Headers.Add("request-info", apiRequestInfo);


                    // This setting is process-wide and must be set before GetRequestStream opens
                    // the connection.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                    using (var streamWriter = new System.IO.StreamWriter(request.GetRequestStream()))
                    {

                        RootObject myrootobject = new RootObject();
                        Payload mypayload = new Payload();
                        List<Payload> mylist = new List<Payload>();


                        mypayload.clientCode = Request.QueryString["clientCode"].ToString();
                        // Any missing parameter here makes ToString throw NullReferenceException,
                        // which ends up as the logged and returned message.
                        mypayload.status = Request.QueryString["status"].ToString();
                        mypayload.tradeDate = Request.QueryString["tradeDate"].ToString();
                        mypayload.userId = Request.QueryString["userId"].ToString();
                        mypayload.tradeCallerID = Request.QueryString["tradeCallerID"].ToString();
                        mypayload.HANGUPCAUSE = Request.QueryString["HANGUPCAUSE"].ToString();

                        mylist.Add(mypayload);
                        myrootobject.payload = mylist;
                        
                        SQuery = Newtonsoft.Json.JsonConvert.SerializeObject(myrootobject);
                        streamWriter.Write(SQuery);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    System.Net.HttpWebResponse httpWebResponse = (System.Net.HttpWebResponse)request.GetResponse();
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        responseFromServer = reader.ReadToEnd();
                    }
                }
                catch (System.Net.WebException we)
                {
                    // HTTP error statuses still carry a body, so the API's own error text is read
                    // instead of the generic message.
                    if (we.Response != null)
                    {
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(we.Response.GetResponseStream()))
                        {
                            responseFromServer = reader.ReadToEnd();
                        }
                    }
                    else
                    {
                        responseFromServer = we.Message;
                    }
                }
                catch (Exception ex)
                {
                    responseFromServer = ex.Message;
                }
                finally
                {

                  // Runs on success and failure alike; doubling single quotes keeps each text
                  // inside its SQL string literal.
                  functionClassObj.ExecuteCommand("INSERT INTO Brisalio_log(logdate,Request,response) values(getdate(),'"+ SQuery.Replace("'", "''") + "','"+ responseFromServer.Replace("'", "''") + "')");

                    Response.Write(responseFromServer);
                }
            }

        }
    }
}
