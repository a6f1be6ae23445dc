/*
 * On first load, the page builds a JSON object whose fields are all empty strings, picking one of
 * three shapes from the ReqType query value. It appends that JSON to a contact URL built from the
 * NetcoreApiUrl app setting. It then sends a POST with an empty body and keeps the response text,
 * or the body of an error response, in APIResult.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Web;

public partial class Evladex_netcoreapi : System.Web.UI.Page
{
    /// <summary>
    /// Only its StringToInt method is used here, to pick between the add and update URLs.
    /// </summary>
    private FunciotnClass FunctionClassObj = new FunciotnClass();
    /// <summary>
    /// Newtonsoft serializes these property names exactly as written, so the JSON keys are upper
    /// case except for the lower-case flag.
    /// </summary>
    public class NetcoreEquotejson
    {
        public string LEADID { get; set; }
        public string FIRSTNAME { get; set; }
        public string MOBILE { get; set; }
        public string EMAIL { get; set; }
        public string EQUOTENUMBER { get; set; }
        public string flag { get; set; }

    }
    /// <summary>
    /// Has the same fields as the Equote shape and is used when ReqType is CWYL.
    /// </summary>
    public class NetcoreCWYLjson
    {
        public string LEADID { get; set; }
        public string FIRSTNAME { get; set; }
        public string MOBILE { get; set; }
        public string EMAIL { get; set; }
        public string EQUOTENUMBER { get; set; }
        public string flag { get; set; }

    }
    /// <summary>
    /// Swaps EQUOTENUMBER for CAMPAIGN_LINK and is used for any other ReqType, including a missing
    /// one.
    /// </summary>
    public class NetcoreDedicatedjson
    {
        public string LEADID { get; set; }
        public string FIRSTNAME { get; set; }
        public string MOBILE { get; set; }
        public string EMAIL { get; set; }
        public string CAMPAIGN_LINK { get; set; }
        public string flag { get; set; }
    }
    /// <summary>
    /// Stays empty if a non-web exception occurs, or if a WebException comes with no response.
    /// </summary>
    private string APIResult = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        string json = "";
        // The request is sent only on the first GET, never on postbacks.
        if (!IsPostBack)
        {
            try
            {
                // String == is case-sensitive and null-safe, so a missing or differently cased
                // ReqType falls through to the final branch.
                if (Request.QueryString["ReqType"] == "Equote")
                {
                    // Produces, for example,
                    // {"LEADID":"","FIRSTNAME":"","MOBILE":"","EMAIL":"","EQUOTENUMBER":"","flag":""}.
                    var Obj = new NetcoreEquotejson { LEADID = "", FIRSTNAME = "", MOBILE = "", EMAIL = "", EQUOTENUMBER = "", flag = "" };
                    json = JsonConvert.SerializeObject(Obj);
                }
                else if (Request.QueryString["ReqType"] == "CWYL")
                {
                    var Obj = new NetcoreCWYLjson { LEADID = "", FIRSTNAME = "", MOBILE = "", EMAIL = "", EQUOTENUMBER = "", flag = "" };
                    json = JsonConvert.SerializeObject(Obj);
                }
                else
                {
                    var Obj = new NetcoreDedicatedjson { LEADID = "", FIRSTNAME = "", MOBILE = "", EMAIL = "", CAMPAIGN_LINK = "", flag = "" };
                    json = JsonConvert.SerializeObject(Obj);
                }
                string urlAddContact = System.Configuration.ConfigurationManager.AppSettings["NetcoreApiUrl"] + "?type=contact&activity=Addsync&listid=121&apikey=YOUR_API_KEY&data=" + json;
                // The two URLs differ only in the activity parameter.
                string urlUpdateContact = System.Configuration.ConfigurationManager.AppSettings["NetcoreApiUrl"] + "?type=contact&activity=update&listid=121&apikey=YOUR_API_KEY&data=" + json;
                
                string url = "";
                // The update URL is used only when the parsed value exceeds 1; otherwise the add
                // URL is used.
                if (FunctionClassObj.StringToInt("0") > 1)
                {
                    url = urlUpdateContact;
                }
                else
                {
                    url = urlAddContact;
                }

                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
                httpRequest.ContentType = "application/json";
                httpRequest.Method = "POST";
                // Mono sends a POST with no body without Content-Length (.NET sends 0); servers answer 411.
                httpRequest.ContentLength = 0;
                // A non-success HTTP status makes GetResponse throw a WebException, which is
                // handled below.
                HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                StreamReader sr = new StreamReader(httpResponse.GetResponseStream());
                APIResult = sr.ReadToEnd();
            }
            catch (WebException ex)
            {
                // Response is null for failures such as DNS or connection errors, so APIResult
                // keeps its previous value.
                if (ex.Response != null)
                {
                    using (var errorResponse = (HttpWebResponse)ex.Response)
                    {
                        using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            var error = reader.ReadToEnd();
                            APIResult = error;
                        }
                    }
                }
            }
            catch (Exception) { }

        }
    }
}
