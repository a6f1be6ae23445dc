/*
 * Handles a button click that creates a payment invoice with an external payment service from
 * values in the page's query string, then renders the service's reply as an HTML table in the ltr
 * literal. The handler first checks the required query parameters. It then gets a bearer token
 * from GenerateToken, posts a JSON invoice body to the address held in API, and reads the JSON
 * reply dynamically. The transaction id it sends is kept in the trxid control, which becomes
 * visible once a reply is rendered. Web errors that carry a response body are written straight to
 * the page output instead of to ltr.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Net.Security;



public partial class BELSANIA_BELSANIAPayU :MyDataPage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Each failed check writes one message to ltr and stops, so only the first missing parameter
    /// is reported; RegNo is read later but is not checked here.
    /// </summary>
    protected void btnSendInvoice_Click(object sender, EventArgs e)
    {
        // Clearing ltr first keeps output from an earlier postback from mixing with this click's
        // result.
        ltr.Text = "";

        if (Request.QueryString["MasterId"] == null || Request.QueryString["MasterId"].ToString() == "")
        {
            ltr.Text = "Master Id Required";
            return;
        }
        if (Request.QueryString["Amount"] == null || Request.QueryString["Amount"].ToString() == "")
        {
            ltr.Text = "Amount Required";
            return;
        }
        if (Request.QueryString["CustomerName"] == null || Request.QueryString["CustomerName"].ToString() == "")
        {
            ltr.Text = "Customer Name Required";
            return;
        }
        if (Request.QueryString["CustomerName"] == null || Request.QueryString["CustomerName"].ToString() == "")
        {
            ltr.Text = "Customer Name Required";
            return;
        }
        if (Request.QueryString["Email"] == null || Request.QueryString["Email"].ToString() == "")
        {
            ltr.Text = "Customer Email Required";
            return;
        }

        if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"].ToString() == "")
        {
            ltr.Text = "Customer Phone No Required";
            return;
        }



        string token="";
        try
        {
            // An empty token ends the handler with ltr still empty, and no invoice request is
            // sent.
            token = GenerateToken();
            if (token == "")
            {
                return;
            }

            // ServicePointManager settings are process-wide, so this TLS 1.2 setting and the
            // callback below also apply to other outgoing requests the application makes.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;



            // The callback accepts a server certificate only when the connection reports no SSL
            // policy errors.
            ServicePointManager.ServerCertificateValidationCallback =
                    new RemoteCertificateValidationCallback(
                        (param0, param1, param2, param3) => { return param3 == SslPolicyErrors.None; });

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(API);
            httpWebRequest.ContentType = "application/json";

            httpWebRequest.Headers.Add("Authorization", "Bearer " + token);
            httpWebRequest.Headers.Add("merchantId", "YOUR_MERCHANT_ID");
            httpWebRequest.Method = "POST";

            // Twelve digits, two each for year, month, day, hour, minute and second, so two
            // invoices created within the same second get the same txnid.
            trxid.Text = DateTime.Now.ToString("yyMMddHHmmss");

            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // Json.NET serializes this anonymous object with property names exactly as
                // written, so their casing is what the service receives; the expiry is one day
                // after the creation time, and both use the local clock with the milliseconds
                // fixed at zero.
                var data = new
                {
                    txnid = trxid.Text ,
                    requestId = "0",
                    amount = new { value = FunctionClassObj.StringToDecimal(Request.QueryString["Amount"]) },
                    paymentServices = new { creditcards=true,upi=true },
                    date = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + ".000Z",
                    currencyCode = "INR",
                    customerDetails = new
                    {
                        email = Request.QueryString["Email"],
                        mobileNumber = Request.QueryString["PhoneNo"],
                        name =   Request.QueryString["CustomerName"] 
                    },
                    description = Request.QueryString["RegNo"], 
                    expirydate = DateTime.Now.AddDays(1).ToString("yyyy-MM-ddTHH:mm:ss") + ".000Z",
                    fail = "https://www.payumoney.com/invoice/failresponse",
                    ivrnumbers = 20,
                    merchantid = "YOUR_MERCHANT_ID",
                    name = "OBBEVAN Motors",
                    success = "https://www.payumoney.com/invoice/successresponse",
                    autoEmail = false,
                    udf1 = "100"
                };

                streamWriter.Write(JsonConvert.SerializeObject(data));
                streamWriter.Flush();
                streamWriter.Dispose();
            }



            // GetResponse throws WebException for non-success HTTP status codes, which sends
            // control to the catch block below.
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var responseText = streamReader.ReadToEnd();

                // The parsed reply is used through dynamic, so each property name read below is
                // resolved at run time against the reply's JSON.
                dynamic result = JsonConvert.DeserializeObject(responseText);
                if (responseText != null)
                {
                    // Rows are appended in order, and the table is closed after the branch below
                    // whatever rows it added.
                    ltr.Text += "<table  class='listTable strip' style='width:500px'>" +
                        "<tr>" +
                        "<td colspan='3' style='color:green;font-weight:bold'>Response from PayU Money</td>";

                    ltr.Text += "<tr>" +
                        "<td>Status </td>" +
                        "<td>:" +
                        "</td>" +
                        "<td>" + result.status +
                        "</td>" +
                        "</tr>";

                    ltr.Text += "<tr>" +
                        "<td>message </td>" +
                        "<td>:" +
                        "</td>" +
                        "<td>" + result.message +
                        "</td>" +
                        "</tr>";


                    // Detail rows appear only when the reply has a result object; without one, the
                    // table holds just the status and message rows.
                    if (result.result != null)
                    {
                        // The branch compares the message text, not status, with the exact string
                        // SUCCESS; any other message, including a difference in case, takes the
                        // error branch.
                        if (Convert.ToString(result.message) == "SUCCESS")
                        {
                            ltr.Text += "<tr>" +
                        "<td>Invoice No. </td>" +
                        "<td>:" +
                        "</td>" +
                        "<td>" + result.result.id  +
                        "</td>" +
                        "</tr>"; ;

                            ltr.Text += "<tr>" +
                                "<td>Amount </td>" +
                                "<td>:" +
                                "</td>" +
                                "<td>" + result.result.totalAmount  +
                                "</td>" +
                                "</tr>";


                            // Customer name, email and description are HTML-encoded because they
                            // echo values that came from the query string.
                            ltr.Text += "<tr>" +
                                "<td>Customer Name </td>" +
                                "<td>:" +
                                "</td>" +
                                "<td>" + HttpUtility.HtmlEncode(Convert.ToString(result.result.customerDetails.name))  +
                                "</td>" +
                                "</tr>";

                            ltr.Text += "<tr>" +
                                "<td>guid </td>" +
                                "<td>:" +
                                "</td>" +
                                "<td>" + result.guid  +
                                "</td>" +
                                "</tr>";
                            
                            ltr.Text += "<tr>" +
                                "<td>Customer Email </td>" +
                                "<td>:" +
                                "</td>" +
                                "<td>" + HttpUtility.HtmlEncode(Convert.ToString(result.result.customerDetails.email)) +
                                "</td>" +
                                "</tr>";

                            // The row labelled Payment URL shows the reply's shortenedurl field.
                            ltr.Text += "<tr>" +
                                "<td>Payment URL </td>" +
                                "<td>:" +
                                "</td>" +
                                "<td>" + result.result.shortenedurl +
                                "</td>" +
                                "</tr>";

                            ltr.Text += "<tr>" +
                                "<td>Description </td>" +
                                "<td>:" +
                                "</td>" +
                                "<td>" + HttpUtility.HtmlEncode(Convert.ToString(result.result.description)) +
                                "</td>" +
                                "</tr>";
                        }
                        else
                        {
                        // The error branch shows errorMsg and errorCode from inside result, plus
                        // the top-level guid.
                        ltr.Text += "<tr>" +
                        "<td>Message </td>" +
                        "<td>:" +
                        "</td>" +
                        "<td>" + result.result.errorMsg +
                        "</td>" +
                        "</tr>";
                                ltr.Text += "<tr>" +
                        "<td>errorCode </td>" +
                        "<td>:" +
                        "</td>" +
                        "<td>" + result.result.errorCode +
                        "</td>" +
                        "</tr>";

                        ltr.Text += "<tr>" +
                        "<td>Guid </td>" +
                        "<td>:" +
                        "</td>" +
                        "<td>" + result.guid +
                        "</td>" +
                        "</tr>";
                    }

                    }

                    // trxid now shows the txnid that was sent, so the displayed reply can be
                    // matched to this request.
                    trxid.Visible = true ;
                    ltr.Text += "</table>"; ;
                }

              
            }
        }
        catch (WebException webex)
        {


            // Only WebException is caught. When it carries a response, the raw body is written to
            // the page output outside ltr; when it does not, the error is dropped and the page
            // shows nothing. Other exception types propagate to the caller.
            if (webex.Response != null)
            {
                using (var httpResponse = (HttpWebResponse)webex.Response)
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    Response.Write(streamReader.ReadToEnd());
            }
             
        }
    }
  
}
