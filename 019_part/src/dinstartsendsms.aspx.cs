/*
 * Relays an SMS request to a configured SMS gateway on the first, non-postback load when the
 * PhoneNo, PortNo and msg query values are all present. The port list is checked and normalised, a
 * JSON body is posted with Digest credentials to the configured URL, and the gateway's reply is
 * written back unchanged as the page output.
 */
using System;
using System.Net;
using System.Globalization;
using System.IO;
using System.Web;
public partial class SoldaTo_dinstartsendsms : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {

            if ((this.Request.QueryString["PhoneNo"] != null) &&
                           (this.Request.QueryString["PortNo"] != null) &&
                           (this.Request.QueryString["msg"] != null)
                         )
            {

                string ports;
                // Any port that is not an integer ends the request here, with no output and no
                // call to the gateway.
                if (!TryFormatPorts(this.Request.QueryString["PortNo"], out ports))
                {
                    return;
                }

                WebRequest req = WebRequest.Create(url);
                CredentialCache cache = new CredentialCache();
                // The credentials are registered only for this URL and the Digest scheme.
                cache.Add(new Uri(url), "Digest", new NetworkCredential("USERNAME", "PASSWORD"));
                req.ContentType = "application/json";
                req.Method = "POST";
                req.Credentials = cache;

                using (var streamWriter = new StreamWriter(req.GetRequestStream()))
                {
                    // Ports go into the JSON unquoted, which is why they must be integers first,
                    // while the phone number and message are escaped for JSON string literals.
                    string json = "{\"text\":\"#param#\",\"port\":[" + ports + "],\"param\":[{\"number\":\"" +
                   HttpUtility.JavaScriptStringEncode(Request.QueryString["PhoneNo"]) +
                   "\",\"text_param\":[\"" + HttpUtility.JavaScriptStringEncode(Request.QueryString["msg"]) + "\"],\"user_id\":1}]}";



                    streamWriter.Write(json);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                var httpResponse = (HttpWebResponse)req.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    Response.Write(result.ToString());
                }

            }
        }
    }

    string url = System.Configuration.ConfigurationManager.AppSettings["DinstarSmsUrl"];

    /// <summary>
    /// Parses each comma-separated part as an integer and rebuilds the list, so " 1, +2" gives
    /// "1,2", while "1,a" or an empty value (one empty part) returns false.
    /// </summary>
    private static bool TryFormatPorts(string value, out string ports)
    {
        ports = null;
        string[] parts = value.Split(',');
        string[] formatted = new string[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            int port;
            if (!int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out port))
            {
                return false;
            }
            formatted[i] = port.ToString(CultureInfo.InvariantCulture);
        }
        ports = string.Join(",", formatted);
        return true;
    }

}
