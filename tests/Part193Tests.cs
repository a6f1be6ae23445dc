using Xunit;

// 193_ASP: BELSANIA/BELSANIAPayU.aspx, which raises a PayU invoice for the call's customer and looks up its payment status.
[Collection("Outside")]
public class Part193Tests
{
    [Fact]
    public void InvoiceIsSentThenItsStatusRead()
    {
        var site = new Site();
        site.Get("BELSANIA/BELSANIAPayU.aspx?MasterId=7&Amount=250.50&CustomerName=Asha&Email=asha@example.com");
        site.PostBack(new() { ["btnSendInvoice"] = "Send Invoice" });
        Assert.Contains("Customer Phone No Required", site.Html);

        site.Get("BELSANIA/BELSANIAPayU.aspx?MasterId=7&Amount=250.50&CustomerName=Asha&Email=asha@example.com&PhoneNo=9811100193");
        using (var payu = new Outside("{\"access_token\":\"tok1\",\"status\":0,\"message\":\"SUCCESS\",\"guid\":\"g1\",\"result\":{\"id\":\"INV9\",\"totalAmount\":250.5,\"customerDetails\":{\"name\":\"Asha\",\"email\":\"asha@example.com\"},\"shortenedurl\":\"http://pay/x\"}}"))
        {
            site.PostBack(new() { ["btnSendInvoice"] = "Send Invoice" });
            Assert.Equal(2, payu.Requests.Count);
            Assert.Contains("\"scope\":\"create_invoice_payumoney\"", payu.Requests[0].Body);
            Assert.Equal("Bearer tok1", payu.Requests[1].Headers["Authorization"]);
            Assert.Contains("\"amount\":{\"value\":250.50}", payu.Requests[1].Body);
            Assert.Contains("\"mobileNumber\":\"9811100193\"", payu.Requests[1].Body);
        }
        Assert.Contains("<td>INV9</td>", site.Html);

        var input = System.Text.RegularExpressions.Regex.Match(site.Html, "<input[^>]*name=\"trxid\"[^>]*>").Value;
        var trx = System.Text.RegularExpressions.Regex.Match(input, "value=\"(\\d{12})\"").Groups[1].Value;
        using (var payu = new Outside("{\"access_token\":\"tok2\",\"message\":\"SUCCESS\",\"status\":{\"result\":\"PAID\"},\"totalAmount\":{\"result\":250.5},\"amountCollected\":{\"result\":250.5},\"paymentDetails\":{\"result\":\"UPI\"},\"createdDate\":{\"result\":1700000000000},\"expiryDate\":{\"result\":1700086400000},\"shortenedurl\":\"http://pay/x\"}"))
        {
            site.PostBack(new() { ["btnCheckStatus"] = "Check Status", ["trxid"] = trx });
            Assert.Equal("/invoicing/v2/" + trx, payu.Requests[1].Path);
        }
        Assert.Contains("<td>PAID</td>", site.Html);
        // The gateway's times are UTC; the page shows them 5:30 later (India time).
        Assert.Matches("Invoice Create Date </td><td>:</td><td>[^<]*2023[^<]* 03:43:20", site.Html);
    }
}
