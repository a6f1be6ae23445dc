/*
 * Relays an SMS request from the query string to a remote bulk SMS service and records the
 * outcome. Page_Load builds an XML job from the PhoneNo and SMS parameters and the stored
 * credentials, posts it over HTTPS, and writes SUCCESS or FAIL to the page. The service's reply,
 * an error body or an exception message collects in ResponseStatus, which the finally block
 * inserts into the log table with the phone number.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;
using System.IO;
using System.Security;
using System.Xml.Serialization;


public partial class Evladex_phoneonsmsapi : System.Web.UI.Page
{
    private String UserName = "YOUR_API_USER";
    private String APIPwd = "YOUR_API_PASSWORD";

    /// <summary>
    /// Starts empty, so a log row is still written with an empty response when no step assigns it.
    /// </summary>
    String ResponseStatus = "";
    FunciotnClass FunctionClassObj = new FunciotnClass();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both parameters are required; if either is missing, the page returns an empty body and
        // writes no log row.
        if (Request.QueryString["PhoneNo"] != null && Request.QueryString["SMS"] != null)
        {

            try
            {
                // The phone number is XML-escaped, while the SMS text is URL-encoded, so a space
                // in the message arrives as a plus sign inside TemplateID.
                String XML_Content = @"<Root>
                        <User>
                            <UserID>" + UserName + @"</UserID>
                            <password>" + APIPwd + @"</password>
                        </User>
                        <Job>
                            <JDF1></JDF1>
                            <JDF2></JDF2>
                            <NDNCScrub>N</NDNCScrub>
                            <IgnoreDuplicates>N</IgnoreDuplicates>
                            <TemplateID>" + HttpUtility.UrlEncode(Request.QueryString["SMS"]) + @"</TemplateID>
                            <StartTime></StartTime>
                       <SMS>
                            <PhoneNo>" + SecurityElement.Escape(Request.QueryString["PhoneNo"]) + @"</PhoneNo>
                            <UDF1></UDF1>
                            <UDF2></UDF2>
                            <params>
                            <paraID>1</paraID>
                            <paraValue>910000000000</paraValue>
                            </params>
                       </SMS>
                       </Job></Root>";

                // ServicePointManager settings are process-wide, so this protocol list also
                // applies to later requests in the same application domain.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://c4c.phonon.in/BulkSMS/XMLSend");

                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/xml";

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(XML_Content);
                    streamWriter.Close();
                }

                // GetResponse throws WebException for non-success HTTP statuses, which sends
                // control to the first catch.
                WebResponse webResponse = httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(webResponse.GetResponseStream()))
                {
                    ResponseStatus = streamReader.ReadToEnd();
                }
                // SUCCESS only means the service answered with a success status; the reply body is
                // logged but not inspected.
                Response.Write("SUCCESS");
                
            }
            catch (WebException we)
            {
                // Response is null when no reply arrived, such as on a connection failure, leaving
                // ResponseStatus empty.
                if (we.Response != null)
                {
                    using (var errorResponse = (HttpWebResponse)we.Response)
                    {
                        using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            ResponseStatus = reader.ReadToEnd();
                        }
                    }
                }
                Response.Write("FAIL");
            }
            catch (Exception ex)
            {
                ResponseStatus = ex.Message;
                Response.Write("FAIL");
            }
            finally {
                // Runs on every path once both parameters are present; single quotes are doubled
                // so the values fit inside the SQL string literals.
                FunctionClassObj.ExecuteCommand("INSERT INTO PhoneOn_SMS_Log(Phone_No,Response)VALUES('" + Request.QueryString["PhoneNo"].Replace("'", "''") + "','" + ResponseStatus.Replace("'", "''") + "')");
            }
        }
    }
}
