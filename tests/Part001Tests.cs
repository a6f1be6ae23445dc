using System.Security.Cryptography;
using System.Text;
using Xunit;

// BELSANIA/Payzap.aspx: sends a quick invoice for the lead to the payment gateway (PayzappUrl, here the Outside
// listener) as an encrypted JSON request, stores the gateway's reply with the invoice it made; Check Status stores
// the gateway's invoice list for it.
[Collection("Outside")]
public class Part001Tests
{
    // The gateway's side of CCA.Util: AES-128-CBC, key MD5(working key), IV 00..0F, hex.
    static string Encrypt(string text)
    {
        using var aes = Aes.Create();
        aes.Key = MD5.HashData(Encoding.UTF8.GetBytes("YOUR_WORKING_KEY"));
        return Convert.ToHexString(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), Enumerable.Range(0, 16).Select(i => (byte)i).ToArray())).ToLower();
    }

    [Fact]
    public void InvoiceIsSentAndItsReplyStored()
    {
        var reply = "{\"error_desc\":\"\",\"invoice_id\":\"INV9001\",\"tiny_url\":\"http://t.in/x\",\"qr_code\":\"qr\",\"invoice_status\":\"0\",\"error_code\":\"\"}";
        using var gateway = new Outside("status=0&enc_response=" + Encrypt(reply));
        Site.Query("DELETE FROM BELSANIA_PAYZAPP WHERE MasterId = 9001");
        var site = new Site();
        site.Get("BELSANIA/Payzap.aspx?MasterId=9001&CustomerName=Asha&Email=a@example.com&PhoneNo=9800011111&RegNo=DL1C1234&Amount=1500");
        site.PostBack(new() { ["btnSendInvoice"] = "Send Invoice" });

        Assert.Contains("<td>invoice_id </td><td>:</td><td>INV9001</td>", site.Html);
        Assert.Contains("command=generateQuickInvoice", gateway.Requests.Single().Body);
        var row = Site.Query("SELECT invoice_id, tiny_url, responseType FROM BELSANIA_PAYZAPP WHERE MasterId = 9001").Rows[0];
        Assert.Equal("INV9001", row["invoice_id"]);
        Assert.Equal("http://t.in/x", row["tiny_url"]);
        Assert.Equal("SUCCESS", row["responseType"]);

        site.PostBack(new() { ["btnCheckStatus"] = "Check Status" });
        Assert.Contains("command=invoiceList", gateway.Requests.Last().Body);
        Assert.Equal(reply, Site.Scalar("SELECT Invoice_Response FROM BELSANIA_PAYZAPP WHERE MasterId = 9001"));
    }
}
