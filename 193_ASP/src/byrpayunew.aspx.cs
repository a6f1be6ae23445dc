/*
 * Requests OAuth bearer tokens by posting a password-grant JSON body to tokenAPI and reading
 * access_token from the JSON reply. The two methods differ only in the scope they request
 * (creating invoices or reading them) and in how they report errors. Both return an empty string
 * on failure, so callers must treat "" as no token.
 */
using System;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using Newtonsoft.Json;

public partial class BELSANIA_BELSANIAPayU : MyDataPage
{

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    private string GenerateToken()
    {
        try
        {
            // ServicePointManager is static, so this sets TLS 1.2 for every later outbound
            // connection in the app domain, not just this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest tokenrequest = (HttpWebRequest)WebRequest.Create(tokenAPI);
            tokenrequest.Method = "POST";
            tokenrequest.ContentType = "application/json";
            // The body must be fully written before GetResponse is called, because that call is
            // what sends the request.
            using (StreamWriter streamWriter = new StreamWriter(tokenrequest.GetRequestStream()))
            {
                // Serialized as a flat JSON object with these property names and the
                // create-invoice scope.
                var tkobj = new { client_id = "YOUR_CLIENT_ID", client_secret = "", grant_type = "password", scope = "create_invoice_payumoney", email=  "api.user@payments.example", password = "YOUR_PASSWORD" };
                streamWriter.Write(JsonConvert.SerializeObject(tkobj));
                streamWriter.Flush();
                streamWriter.Dispose();
            }
            {
                HttpWebResponse response2 = (HttpWebResponse)tokenrequest.GetResponse();
                using (var reader = new StreamReader(response2.GetResponseStream()))
                {
                    var result = reader.ReadToEnd();
                    // This is a plain substring test, so any reply containing access_token
                    // anywhere is parsed. Any other reply is written raw to the page output, and
                    // "" signals failure.
                    if (result.Contains("access_token"))
                    {
                        // Deserializing to object yields a JObject, which is why the dynamic key
                        // lookup works.
                        dynamic obj = JsonConvert.DeserializeObject(result, typeof(object));
                        string api_key = Convert.ToString(obj["access_token"]);
                        return api_key;

                    }
                    else
                    {
                        Response.Write(result.ToString());
                        return "";
                        
                       } 
                }

               
            }
        }
        catch (Exception ex)
        {
            // HTTP error statuses also end up here, because GetResponse throws a WebException for
            // them. The caller then sees only "" while the message goes to the page output.
            Response.Write(ex.Message);
            return "";
        }
    }

    private string GenerateTokenpayment()
    {
        try
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest tokenrequest = (HttpWebRequest)WebRequest.Create(tokenAPI);
            tokenrequest.Method = "POST";
            tokenrequest.ContentType = "application/json";
            using (StreamWriter streamWriter = new StreamWriter(tokenrequest.GetRequestStream()))
            {
                // Identical to GenerateToken's body except that it requests the read-invoice
                // scope.
                var tkobj = new { client_id = "YOUR_CLIENT_ID", client_secret = "", grant_type = "password", scope = "read_invoice_payumoney", email = "api.user@payments.example", password = "YOUR_PASSWORD" };
                streamWriter.Write(JsonConvert.SerializeObject(tkobj));
                streamWriter.Flush();
                streamWriter.Dispose();
            }
            {
                HttpWebResponse response2 = (HttpWebResponse)tokenrequest.GetResponse();
                using (var reader = new StreamReader(response2.GetResponseStream()))
               {
                    var result = reader.ReadToEnd();
                    if (result.Contains("access_token"))
                    {
                        dynamic obj = JsonConvert.DeserializeObject(result, typeof(object));
                        string api_key = Convert.ToString(obj["access_token"]);
                        return api_key;

                    }
                    else
                    {
                        Response.Write(result);
                        return "";
                    }
                }

               
            }
        }
        catch (WebException wex)
        {
            // When the server sent an error body, it is shown in ltrPmtStatus rather than written
            // to the response.
            if (wex.Response != null)
            {
                using (var errorResponse = (HttpWebResponse)wex.Response)
                {
                    using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        ltrPmtStatus.Text = (reader.ReadToEnd());
                        return "";
                    }
                }
            }
            // With no response at all, such as a connection failure, "" is returned without any
            // message.
            return "";
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
            return "";
        }
    }
}
