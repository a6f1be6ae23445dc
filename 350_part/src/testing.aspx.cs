/*
 * On load, the page posts a four-field multipart form to a call-centre request path over HTTPS
 * using Chilkat, then writes each status code, or Chilkat's error text, to the response.
 * DinStarSendSMS is a separate static helper. It builds a JSON body from the nested smsObj and
 * smsParam classes and posts it with network credentials to a send_sms path on the given host. It
 * returns either the response body or an exception message. The button handler redirects to this
 * same page, so the requests run again.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net.Mail;
using System.Net;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using System.Web.Script.Serialization;
using System.Net.NetworkInformation;
using Chilkat;


public partial class testing : MyDataPage
{
    // Get the Profile of the request
    protected new DefaultProfile Profile
    {
        // The cast throws InvalidCastException if the request's profile is not a DefaultProfile.
        get { return (DefaultProfile)Context.Profile; }
    }
    // Get the instance of the global application
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }


    protected void Page_Load(object sender, EventArgs e)
    {
        // Any exception from Chilkat is caught and discarded, so the page output ends with
        // whatever was already written.
        try
        {
            Chilkat.Http http = new Chilkat.Http();

            Chilkat.HttpRequest req = new Chilkat.HttpRequest();
            req.HttpVerb = "POST";
            req.ContentType = "multipart/form-data";
            req.Path = "/CallCentre/CCSRequestAPI.aspx";

            // This header asks the server to answer with 100 Continue before the form body is
            // sent.
            req.AddHeader("Expect", "100-continue");

            req.AddParam("secret_key", "YOUR_SECRET_KEY");
            req.AddParam("extension_no", "2008");
            req.AddParam("username", "test1");
            req.AddParam("caller_no", "5550100123");


            Chilkat.HttpResponse resp = null;


            // The same request object is sent twice, both times over
            // TLS on 443; each status is written to the page.
            resp = http.SynchronousRequest("pbx-api.example", 443, true, req);
            // A failed send writes Chilkat's error text and stops, so the second request is only
            // tried when the first one succeeded.
            if (http.LastMethodSuccess == false)
            {
                Response.Write(http.LastErrorText);
                return;
            }

            Response.Write("HTTP response status: " + Convert.ToString(resp.StatusCode));


            resp = http.SynchronousRequest("pbx-api.example", 443, true, req);
            if (http.LastMethodSuccess == false)
            {
                Response.Write(http.LastErrorText);
                return;
            }

            Response.Write("HTTP response status: " + Convert.ToString(resp.StatusCode));
        }
        catch (Exception)
        {
        }




    }



    /// <summary>
    /// Json.NET serializes public fields by their names in declared order, so each instance becomes
    /// one element of the param array.
    /// </summary>
    public class smsParam
    {
        public string number;
        public Array text_param;
        public int user_id;
    }

    public class smsObj
    {
        public string text;
        public Array port;
        public Array param;
    }

    public static string DinStarSendSMS(string Api, string userName, string Password, string MobileNo, string msg, int port, int msgid)
    {
        var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + Api + "/api/send_sms");
        httpWebRequest.ContentType = "application/json";
        httpWebRequest.Method = "POST";
        httpWebRequest.Credentials = new NetworkCredential(userName, Password);

        try
        {
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                testing.smsObj so = new testing.smsObj();
                testing.smsParam sp = new testing.smsParam
                {
                    number = MobileNo,
                    text_param = new[] { msg },
                    user_id = msgid
                };
                // The text field is sent as the literal "#param#", while the actual message
                // travels in text_param.
                so.text = "#param#";
                // A positive port is shifted down by one, so 3 sends [2] and 1 sends [0]. A value
                // of 0 or below is sent unchanged, so 0 also sends [0].
                if (port > 0)
                {
                    port--;
                }
                so.port = new int[] { (port) };
                so.param = new testing.smsParam[] { sp };

                string json = JsonConvert.SerializeObject(so);
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }
            // A non-success HTTP status makes GetResponse throw a WebException, and the catch
            // returns its message in place of a body.
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                return streamReader.ReadToEnd();
            }
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }


    /// <summary>
    /// Redirecting to the same page starts a fresh GET, which runs Page_Load again.
    /// </summary>
    protected void Unnamed_Click(object sender, EventArgs e)
    {
        Response.Redirect("testing.aspx");

    }
}
