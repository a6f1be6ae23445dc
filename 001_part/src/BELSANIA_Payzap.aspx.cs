/*
 * Creates payment invoices through a remote gateway and looks up their status from a web page.
 * btnSendInvoice_Click checks query-string values and builds a QuickInvoice, which is serialized
 * to JSON, encrypted with workingKey and posted with accessCode through
 * postPaymentRequestToGateway. The decrypted reply becomes a ResponseObject, which is written to
 * the BELSANIA_PAYZAPP table through functionClassObj and shown in ltr. btnCheckStatus_Click makes
 * the same round trip with an invoiceLookUp and the invoiceList command, then binds the returned
 * list to gvInv. The two handlers share the invId hidden field: the send handler stores the new
 * invoice id there, and the status handler reads it back on a later postback.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Net;
using CCA.Util;
using Newtonsoft.Json;


public partial class BELSANIA_Payzap : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected ScriptManager ScriptManager1;
    protected Literal ltr;
    protected Button btnSendInvoice;
    protected Button btnCheckStatus;
    protected HiddenField invId;
    protected GridView gvInv;
    protected UpdatePanel UpdatePanel;
    protected HtmlForm form1;

    /// <summary>
    /// Helper through which every SQL statement in this page is run.
    /// </summary>
    FunciotnClass functionClassObj = new FunciotnClass();
    /// <summary>
    /// Gateway endpoint read from the PayzappUrl app setting; both handlers post to it.
    /// </summary>
    string Url = System.Configuration.ConfigurationManager.AppSettings["PayzappUrl"];
    /// <summary>
    /// accessCode is sent in clear in each POST body, while workingKey is passed only to the
    /// Encrypt and Decrypt calls in this page, so one key both encrypts the requests and decrypts
    /// the replies.
    /// </summary>
    string accessCode = "YOUR_ACCESS_CODE";
    string workingKey = "YOUR_WORKING_KEY";
    
    public class File
    {
        public string name { get; set; }
        public string content { get; set; }
    }

    /// <summary>
    /// Request body for the generateQuickInvoice command; Json.NET writes the property names as the
    /// JSON keys, so renaming a property changes what the gateway receives.
    /// </summary>
    public class QuickInvoice
    {
        public string customer_name { get; set; }
        public string bill_delivery_type { get; set; }
        public string customer_mobile_no { get; set; }
        public string customer_email_id { get; set; }
        public string customer_email_subject { get; set; }
        public string invoice_description { get; set; }
        public string currency { get; set; }
        public int valid_for { get; set; }
        public string valid_type { get; set; }
        public double amount { get; set; }
        public string merchant_reference_no { get; set; }
        public string terms_and_conditions { get; set; }
        public string sms_content { get; set; }
    }

    /// <summary>
    /// Decrypted reply to generateQuickInvoice; any key missing from the JSON leaves its property
    /// null, which is why the send handler applies ?? "" before building SQL.
    /// </summary>
    public class ResponseObject
    {
        public string error_desc { get; set; }
        public string invoice_id { get; set; }
        public string tiny_url { get; set; }
        public string qr_code { get; set; }
        public string invoice_status { get; set; }
        public string error_code { get; set; }
    }

    /// <summary>
    /// Filter for the invoiceList command; every field is a string, so blank filters are serialized
    /// as "" rather than left out.
    /// </summary>
    public class invoiceLookUp
    {
        public string from_date { get; set; }
        public string to_date { get; set; }
        public string max_amt { get; set; }
        public string min_amt { get; set; }
        public string created_by { get; set; }
        public string invoice_email { get; set; }
        public string invoice_mobile_no { get; set; }
        public string reference_no { get; set; }
        public string invoice_id { get; set; }
        public string invoice_no { get; set; }
        public string invoice_type { get; set; }
        public string invoice_type_name { get; set; }
        public string page_count { get; set; }
    }

    /// <summary>
    /// One invoice row from the invoiceList reply, used as an item of the gvInv data source.
    /// </summary>
    public class InvoiceList
    {
        public int invoice_Id { get; set; }
        public string reference_no { get; set; }
        public string invoice_ref_no { get; set; }
        public string invoice_Created_By { get; set; }
        public string order_No { get; set; }
        public string order_Type { get; set; }
        public string order_Currency { get; set; }
        public double order_Amt { get; set; }
        public string order_Date_time { get; set; }
        public string order_Notes { get; set; }
        public string order_Ip { get; set; }
        public string order_Status { get; set; }
        public string order_Bank_Response { get; set; }
        public string order_Bank_Mid { get; set; }
        public string order_Bank_Ref_No { get; set; }
        public string order_Fraud_Status { get; set; }
        public string order_Status_Date_time { get; set; }
        public string order_Card_Type { get; set; }
        public string order_Card_Name { get; set; }
        public string order_Gtw_Id { get; set; }
        public double order_Gross_Amt { get; set; }
        public double order_Discount { get; set; }
        public double order_Capt_Amt { get; set; }
        public double order_Fee_Perc { get; set; }
        public double order_Fee_Perc_Value { get; set; }
        public double order_Fee_Flat { get; set; }
        public double order_Tax { get; set; }
        public string order_Delivery_Details { get; set; }
        public string order_Bill_Name { get; set; }
        public string order_Bill_Address { get; set; }
        public string order_Bill_Zip { get; set; }
        public string order_Bill_Tel { get; set; }
        public string order_Bill_Email { get; set; }
        public string order_Bill_Country { get; set; }
        public string order_Bill_City { get; set; }
        public string order_Bill_State { get; set; }
        public string order_Ship_Name { get; set; }
        public string order_Ship_Address { get; set; }
        public string order_Ship_Country { get; set; }
        public string order_Ship_Tel { get; set; }
        public string order_Ship_City { get; set; }
        public string order_Ship_State { get; set; }
        public string order_Ship_Zip { get; set; }
        public string order_Ship_Email { get; set; }
    }

    /// <summary>
    /// Top-level invoiceList reply; only invoice_List is read in this page.
    /// </summary>
    public class RootObject
    {
        public List<InvoiceList> invoice_List { get; set; }
        public string error_Desc { get; set; }
        public int page_count { get; set; }
        public int total_records { get; set; }
        public string error_code { get; set; }
    }

    /// <summary>
    /// Nothing happens on first load; all work is done in the button click handlers.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
        }
    }
    /// <summary>
    /// Posts urlParam as a form-encoded body to queryUrl and returns the whole reply text. Any
    /// exception, including an error status that GetResponse throws, is caught and written to
    /// Console, so the caller receives "". Parsing "" gives an empty collection with no
    /// enc_response, which both handlers treat as failure.
    /// </summary>
    string postPaymentRequestToGateway(string queryUrl, String urlParam)
    {
        String res="";
        try
        {
            // Sets TLS 1.2 on the process-wide ServicePointManager before the request is created,
            // so the setting also applies to later outbound connections in the application domain.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            StreamWriter myWriter = null;
            System.Net.WebRequest objRequest = System.Net.WebRequest.Create(queryUrl);
            objRequest.Method = "POST";
            objRequest.ContentType = "application/x-www-form-urlencoded";
            // Closing the writer flushes the body into the request stream; this must happen before
            // GetResponse, or the request body is incomplete.
            myWriter = new StreamWriter(objRequest.GetRequestStream());
            myWriter.Write(urlParam);
            myWriter.Close();

            HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse();
            using (StreamReader sr = new StreamReader(objResponse.GetResponseStream()))
            {

                res = sr.ReadToEnd();

            }
        }
        catch (Exception exception)
        {
            Console.Write("Exception occured while connection." + exception);
        }
        return res;
    }
    /// <summary>
    /// Asks the gateway for invoices matching the stored invoice id and the PhoneNo query value,
    /// stores the decrypted reply, and shows the rows in gvInv.
    /// </summary>
    protected void btnCheckStatus_Click(object sender, EventArgs e)
    {
        CCACrypto ccaCrypto = new CCACrypto();

        // The search starts one month before today, formatted as day-month-year with dashes; the
        // other filters are blank and only page 1 is requested.
        invoiceLookUp invoicegenrate = new invoiceLookUp
        {
            from_date = DateTime.Now.AddMonths(-1).ToString("dd-MM-yyyy"),
            to_date = "",
            max_amt = "",
            min_amt = "",
            invoice_email = "",
            invoice_mobile_no = Request.QueryString["PhoneNo"],
            invoice_no = "",
            invoice_id = invId.Value,
            invoice_type = "",
            invoice_type_name = "",
            page_count = "1"

        };
        string json = JsonConvert.SerializeObject(invoicegenrate);
        string encJson = ccaCrypto.Encrypt(json, workingKey);

        // command selects the gateway operation, and the request_type and response_type values
        // tell it to read enc_request as JSON and to return enc_response as JSON.
        string strPOST = "enc_request=" + encJson + "&access_code=" + accessCode + "&command=invoiceList&request_type=JSON&response_type=JSON&version=1.1";
        string strResponse = postPaymentRequestToGateway(Url, strPOST);
        // The reply is itself form-encoded. Either status "1" or a missing enc_response counts as
        // failure: "Fail" is written straight into the response and the grid is left unchanged.
        NameValueCollection Params = HttpUtility.ParseQueryString(strResponse);
        if (Params.Get("status") == "1" || Params.Get("enc_response") == null)
        {
            Response.Write("Fail");
            return;
        }
        string encResponse = Params.Get("enc_response");
        // Line breaks are removed from the encrypted text before decrypting.
        encResponse = ccaCrypto.Decrypt(encResponse.Replace(Environment.NewLine, String.Empty), workingKey);
        RootObject responseObject = JsonConvert.DeserializeObject<RootObject>(encResponse);


        // Stores the full decrypted reply against the invoice id; single quotes are stripped from
        // both values because they are placed inside SQL string literals.
        functionClassObj.ExecuteCommand("UPDATE BELSANIA_PAYZAPP SET Invoice_Response='" + encResponse.Replace("'", "") + "' WHERE invoice_id='"+(invId.Value ?? "").Replace("'", "")+"'");

        gvInv.DataSource = responseObject.invoice_List;
        gvInv.DataBind();

    }
    /// <summary>
    /// Checks the query-string inputs in order and stops at the first one that fails, showing its
    /// message in ltr. It then generates the invoice, records the outcome and displays it.
    /// </summary>
    protected void btnSendInvoice_Click(object sender, EventArgs e)
    {
        ltr.Text = "";
        // MasterId must be present and parse as a long, so "42" passes while "" or "4a" yields
        // "Master Id Required". It is placed unquoted in the INSERT statements below.
        if (Request.QueryString["MasterId"] == null || Request.QueryString["MasterId"].ToString() == "")
        {
            ltr.Text = "Master Id Required"; return;
        }
        long masterId;
        if (!long.TryParse(Request.QueryString["MasterId"], out masterId))
        {
            ltr.Text = "Master Id Required"; return;
        }
        if (Request.QueryString["Amount"] == null || Request.QueryString["Amount"].ToString() == "")
        {
            ltr.Text = "Amount Required"; return;
        }
        if (Request.QueryString["CustomerName"] == null || Request.QueryString["CustomerName"].ToString() == "")
        {
            ltr.Text = "Customer Name Required"; return;
        }
        if (Request.QueryString["CustomerName"] == null || Request.QueryString["CustomerName"].ToString() == "")
        {
            ltr.Text = "Customer Name Required"; return;
        }
        if (Request.QueryString["Email"] == null || Request.QueryString["Email"].ToString() == "")
        {
            ltr.Text = "Customer Email Required"; return;
        }
        if (Request.QueryString["PhoneNo"] == null || Request.QueryString["PhoneNo"].ToString() == "")
        {
            ltr.Text = "Customer Phone No Required"; return;
        }
        if (Request.QueryString["RegNo"] == null || Request.QueryString["RegNo"].ToString() == "")
        {
            ltr.Text = "Car Reg. No. Required"; return;
        }
        
        CCACrypto ccaCrypto = new CCACrypto();

        // Only the customer fields, the registration number and the amount come from the query
        // string; the delivery type, subject, currency, terms, SMS text and the 5-day validity are
        // fixed.
        QuickInvoice invoicegenrate = new QuickInvoice
        {
            customer_name = Request.QueryString["CustomerName"],
            bill_delivery_type = "Both",
            customer_mobile_no = Request.QueryString["PhoneNo"],
            customer_email_id = Request.QueryString["Email"],
            customer_email_subject = "Invoice",
            invoice_description = "Car Insurance " + Request.QueryString["RegNo"],
            merchant_reference_no = Request.QueryString["RegNo"],
            currency = "INR",
            valid_for = 5,
            valid_type = "days",
            amount = Convert.ToDouble(Request.QueryString["Amount"]),
            terms_and_conditions = "By making payment to this link, you are accepting the Terms & Conditions as per policy contract.",
            sms_content = "Pls pay your LegalEntity_Name bill # Invoice_ID for Invoice_Currency Invoice_Amount online at Pay_Link.",
        };
        string json = JsonConvert.SerializeObject(invoicegenrate);
        string encJson = ccaCrypto.Encrypt(json, workingKey);
        string JsonText = ccaCrypto.Decrypt(encJson, workingKey);

        string strPOST = "enc_request=" + encJson + "&access_code=" + accessCode + "&command=generateQuickInvoice&request_type=JSON&response_type=JSON&version=1.1";
        string strResponse = postPaymentRequestToGateway(Url, strPOST);
        NameValueCollection Params = HttpUtility.ParseQueryString(strResponse);
        string responseType = "";
        // On failure, the request, the raw reply and responseType "Fail" are inserted, the raw
        // reply text is shown as the error, and the handler stops.
        if (Params.Get("status") == "1" || Params.Get("enc_response") == null)
        {
            responseType = "Fail";
            functionClassObj.ExecuteCommand("INSERT INTO BELSANIA_PAYZAPP(MasterId,Request,Response,responseType) VALUES ("+masterId+",'"+strPOST.Replace("'","")+"','"+strResponse.Replace("'", "")+"','"+responseType+"')");
            ltr.Text += "<table  class='listTable strip'><tr><td colspan='3'>Response from Payzapp</td>";
            ltr.Text += "<tr><td>error_desc </td><td>:</td><td>"+ strResponse + "</td></tr>";
            ltr.Text += "</table>";
            return;
        }

        responseType = "SUCCESS";
        string encResponse = Params.Get("enc_response");
        encResponse = ccaCrypto.Decrypt(encResponse.Replace(Environment.NewLine, String.Empty), workingKey);
        // If deserialization gives null, nothing is stored or shown on the success path.
        ResponseObject responseObject = JsonConvert.DeserializeObject<ResponseObject>(encResponse);
        if (responseObject != null)
        {
            // Keeping the invoice id in the hidden field lets a later status-check postback send
            // it as invoice_id.
            invId.Value = (responseObject.invoice_id ?? "").Replace("'","");
            // Records the success row with each reply field; null fields become "" and single
            // quotes are stripped because every value is placed inside a quoted SQL literal.
            functionClassObj.ExecuteCommand("INSERT INTO BELSANIA_PAYZAPP(MasterId,Request,Response,error_desc,invoice_id,invoice_status,tiny_url,qr_code,responseType) VALUES (" + masterId + ",'" + strPOST.Replace("'", "") + "','" + strResponse.Replace("'", "") + "','" + (responseObject.error_desc ?? "").Replace("'", "") 
                + "','" + (responseObject.invoice_id ?? "").Replace("'", "") + "','" + (responseObject.invoice_status ?? "").Replace("'", "") 
                + "','" + (responseObject.tiny_url ?? "").Replace("'", "") + "','" + (responseObject.qr_code ?? "").Replace("'", "") + "','" + responseType + "')");
            // Lists the reply fields in a table in ltr below any earlier text.
            ltr.Text += "<table  class='listTable strip'><tr><td colspan='3'>Response from Payzapp</td>";
            ltr.Text += "<tr><td>error_desc </td><td>:</td><td>" + responseObject.error_desc + "</td></tr>";
            ltr.Text += "<tr><td>invoice_id </td><td>:</td><td>" + responseObject.invoice_id + "</td></tr>";
            ltr.Text += "<tr><td>invoice_status </td><td>:</td><td>" + responseObject.invoice_status + "</td></tr>";
            ltr.Text += "<tr><td>tiny_url </td><td>:</td><td>" + responseObject.tiny_url + "</td></tr>";
            ltr.Text += "<tr><td>qr_code </td><td>:</td><td>" + responseObject.qr_code + "</td></tr>";
            ltr.Text += "</table>";
        }
    }
}
