/*
 * Looks up the state of a PayU payment for the transaction id typed into trxid and shows the
 * answer as an HTML table in the ltrPmtStatus literal. CheckPaymentStatus first gets a bearer
 * token from GenerateTokenpayment, then sends an authenticated GET to the status endpoint, reads
 * the JSON without a fixed type and adds one table row per field. Errors from the request or from
 * parsing are written into the same literal instead of being thrown on.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net;
using System.IO;
using AjaxControlToolkit;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class BELSANIA_BELSANIAPayU : MyDataPage
{
    public void CheckPaymentStatus()
    {
        try
        {
            /***************GENERATING AUTHCODE***************/

            string token = GenerateTokenpayment();
            // An empty token ends the method before the literal is reset, so the page keeps its
            // earlier text and no table is started.
            if (token == "")
            {
                return;
            }

            ltrPmtStatus.Text = "";
            ltrPmtStatus.Text = "<table  class='listTable strip' style='width:500px'><tr><td colspan='3' style='color:green;font-weight:bold'>PayU Money Payment Status</td>";
            /***************CHECK PAYMENT STATUS***************/
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


            // The transaction id is added straight onto the end of the status URL.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(APIPAymentStatus + trxid.Text);
            httpWebRequest.Method = "GET";
            httpWebRequest.ContentType = "application/json";

            httpWebRequest.Headers.Add("Authorization", "Bearer " + token);
            httpWebRequest.Headers.Add("merchantId", "YOUR_MERCHANT_ID");
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                dynamic result = JsonConvert.DeserializeObject(streamReader.ReadToEnd());
                // Only a message of exactly "SUCCESS" shows the detail rows; any other message is
                // shown on its own. Every value is HTML-encoded because it goes into markup.
                if (Convert.ToString(result.message) == "SUCCESS")
                {
                    ltrPmtStatus.Text += @"<tr><td>Payment Status </td><td>:</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(result.status.result)) + "</td></tr>";
                    ltrPmtStatus.Text += @"<tr><td>Total Amount </td><td>:</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(result.totalAmount.result)) + "</td></tr>";
                    ltrPmtStatus.Text += @"<tr><td>Amount Collected </td><td>:</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(result.amountCollected.result)) + "</td></tr>";
                    ltrPmtStatus.Text += @"<tr><td>Payment Details </td><td>:</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(result.paymentDetails.result)) + "</td></tr>";

                    // The dates come in milliseconds. Dividing by 1000 gives Unix seconds, and
                    // 19800 seconds is added before conversion, so 1600000000000 becomes
                    // 1600000000 + 19800 = 1600019800.
                    ltrPmtStatus.Text += @"<tr><td>Invoice Create Date </td><td>:</td><td>" + FunciotnClass.FromUnixTime((long)(Convert.ToInt64(result.createdDate.result.ToString()) / 1000) + 19800) + "</td></tr>";
                    ltrPmtStatus.Text += @"<tr><td>Invoice Expire Date</td><td>:</td><td>" + FunciotnClass.FromUnixTime((long)(Convert.ToInt64(result.expiryDate.result.ToString()) / 1000) + 19800) + "</td></tr>";

                    ltrPmtStatus.Text += @"<tr><td>Payment Url </td><td>:</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(result.shortenedurl)) + "</td></tr>";
                }
                else
                {
                    ltrPmtStatus.Text += @"<tr><td>Message </td><td>:</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(result.message)) + "</td></tr>";
                }
            }
        }
        catch (WebException ex)
        {
            // When a WebException has a response, it holds the server's error body, which is
            // encoded and added to the literal. Without a response nothing is added.
            if (ex.Response != null)
            {
                using (HttpWebResponse er = (HttpWebResponse)ex.Response)
                {
                    using (StreamReader sr = new StreamReader(er.GetResponseStream()))
                        ltrPmtStatus.Text += HttpUtility.HtmlEncode(sr.ReadToEnd());
                }
            }
        }
        catch (Exception ex)
        {
            ltrPmtStatus.Text += @"<tr><td colspan='3'>"+HttpUtility.HtmlEncode(ex.Message) + "</td></tr>";
        }

        // This also runs after either catch, so the table opened before the request is closed even
        // when a call failed.
        ltrPmtStatus.Text += "</table>";
    }
}
