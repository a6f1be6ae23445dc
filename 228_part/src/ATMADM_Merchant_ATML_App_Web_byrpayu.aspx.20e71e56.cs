/*
 * Checks the query-string parameters, asks the PayU Money merchant API to create an invoice from
 * them, and writes the parsed JSON reply back as an HTML table. Page_Load does all the work in one
 * pass: a missing or empty required parameter stops the page with a plain-text message, and
 * otherwise the parameters go into a POST request. Error replies that carry an HTTP response are
 * parsed and shown the same way as success replies, while failures with no response only print the
 * exception message. The two nested classes are the Json.NET targets for that reply.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Newtonsoft.Json;

public partial class BELSANIA_BELSANIAPayU : MyDataPage
{
    /// <summary>
    /// Shape of the reply's result object; it is null when the reply has no result, which the
    /// rendering code checks before reading it.
    /// </summary>
    public class Result
    {
        public string amount { get; set; }
        public string customerName { get; set; }
        public string transactionId { get; set; }
        public string paymentURL { get; set; }
        public string paymentId { get; set; }
        public string customerEmail { get; set; }
        public bool emailSent { get; set; }
    }

    /// <summary>
    /// Top-level reply object; Json.NET fills it by matching these property names to the JSON keys.
    /// </summary>
    public class RootObject
    {
        public int status { get; set; }
        public string message { get; set; }
        public Result result { get; set; }
        /// <summary>
        /// Typed as object so any JSON value, null included, deserializes; Convert.ToString later
        /// turns null into an empty string.
        /// </summary>
        public object errorCode { get; set; }
        public object responseCode { get; set; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        
        // The checks run in order and the first failure wins, so a request missing both MasterId
        // and Amount reports only the MasterId message.
        if (Request.QueryString["MasterId"] == null || Request.QueryString["MasterId"].ToString() == "")
        {
            Response.Write("Master Id Required");
            return;
        }

        if (Request.QueryString["Amount"] == null || Request.QueryString["Amount"].ToString() == "")
        {
            Response.Write("Amount Required");
            return;
        }

        if (Request.QueryString["CustomerName"] == null || Request.QueryString["CustomerName"].ToString() == "")
        {
            Response.Write("Customer Name Required");
            return;
        }

        if (Request.QueryString["CustomerName"] == null || Request.QueryString["CustomerName"].ToString() == "")
        {
            Response.Write("Customer Name Required");
            return;
        }


        if (Request.QueryString["Email"] == null || Request.QueryString["Email"].ToString() == "")
        {
            Response.Write("Customer Email Required");
            return;
        }

        if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"].ToString() == "")
        {
            Response.Write("Customer Phone No Required");
            return;
        }


        // Every value goes in the query string and the body stays empty; all but the amount are
        // URL-encoded, and paymentDescription comes from RegNo, which the checks above do not
        // require.
        var httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("https://www.payumoney.com/payment/payment/addInvoiceMerchantAPI?amount=" + FunctionClassObj.StringToDecimal(Request.QueryString["Amount"]) + "&transactionId=" + HttpUtility.UrlEncode(Request.QueryString["MasterId"]) + "&paymentDescription=" + HttpUtility.UrlEncode(Request.QueryString["RegNo"]) + "&customerName=" + HttpUtility.UrlEncode(Request.QueryString["CustomerName"]) + "&customerEmail=" + HttpUtility.UrlEncode(Request.QueryString["Email"]) + "&customerPhone=" + HttpUtility.UrlEncode(Request.QueryString["PhoneNo"]) + "&sendEmail=true");
        httpWebRequest.ContentType = "application/json";
        httpWebRequest.Method = "POST";

        httpWebRequest.Headers.Add("authorization", "YOUR_PAYUMONEY_AUTHORIZATION_HEADER");
        httpWebRequest.Headers.Add("cache-control", "no-cache");
        System.Net.HttpWebResponse httpResponse;
        try
        {
            // GetResponse throws WebException for non-success HTTP status codes as well as for
            // network failures.
            httpResponse = (System.Net.HttpWebResponse)httpWebRequest.GetResponse();
        }
        catch (System.Net.WebException ex)
        {
            // When the server did answer, its response is kept so the error body is parsed and
            // displayed like a normal reply.
            httpResponse = ex.Response as System.Net.HttpWebResponse;
            if (httpResponse == null)
            {
                Response.Write(HttpUtility.HtmlEncode(ex.Message));
                return;
            }
        }
        using (var streamReader = new System.IO.StreamReader(httpResponse.GetResponseStream()))
        {
            var result22 = streamReader.ReadToEnd();
            // An empty body deserializes to null, and then nothing more is written.
            RootObject FooObj = JsonConvert.DeserializeObject<RootObject>(result22);

            if (FooObj != null)
            {
                Response.Write("<table  class='listTable strip'><tr><td colspan='3'>Response from PayU Money</td>");
                Response.Write("<tr><td>Status </td><td>:</td><td>" + FooObj.status + "</td></tr>");
                Response.Write("<tr><td>message </td><td>:</td><td>" + HttpUtility.HtmlEncode(FooObj.message) + "</td></tr>");
                // Text taken from the reply is HTML-encoded before it is written; status is an
                // int, so it is written as is.
                Response.Write("<tr><td>Error Code </td><td>:</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(FooObj.errorCode)) + "</td></tr>");
                Response.Write("<tr><td>Response Code </td><td>:</td><td>" + HttpUtility.HtmlEncode(Convert.ToString(FooObj.responseCode)) + "</td></tr>");
                // Result rows are written only when the reply includes a result object.
                if (FooObj.result != null)
                {
                    Response.Write("<tr><td>Amount </td><td>:</td><td>" + HttpUtility.HtmlEncode(FooObj.result.amount) + "</td></tr>");
                    Response.Write("<tr><td>Customer Name </td><td>:</td><td>" + HttpUtility.HtmlEncode(FooObj.result.customerName) + "</td></tr>");
                    Response.Write("<tr><td>Payment Id </td><td>:</td><td>" + HttpUtility.HtmlEncode(FooObj.result.paymentId) + "</td></tr>");
                    Response.Write("<tr><td>Customer Email </td><td>:</td><td>" + HttpUtility.HtmlEncode(FooObj.result.customerEmail) + "</td></tr>");
                    // The bool is written as True or False.
                    Response.Write("<tr><td>Email Sent </td><td>:</td><td>" + FooObj.result.emailSent + "</td></tr>");
                }
                Response.Write("</table>");


            }



        }
    }
}
