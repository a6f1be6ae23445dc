using System.Security.Cryptography;
using System.Text;
using Xunit;

// payutreansactionvalidate.aspx: asks the payment gateway (PayUVerifyUrl, here a listener of the test) for a
// transaction's status, signed with SHA-512 of key|command|transaction|salt.
public class Part022Tests
{
    const string Txn = "d2c25df1c80142ea8b98512e4c18a4fb";

    [Fact]
    public void ShowsTheStatusAndBankReferenceOfTheTransaction()
    {
        var posted = Part019Tests.Gateway("http://127.0.0.1:8092/merchant/",
            "{\"status\":1,\"transaction_details\":{\"" + Txn + "\":{\"status\":\"success\",\"bank_ref_num\":\"BR123\"}}}");
        var html = new Site().Get("payutreansactionvalidate.aspx");
        Assert.StartsWith("successbank_ref_num : BR123<br>", html);
        var hash = Convert.ToHexString(SHA512.HashData(Encoding.UTF8.GetBytes("YOUR_PAYU_KEY|verify_payment|" + Txn + "|YOUR_PAYU_SALT"))).ToLower();
        Assert.Equal("key=YOUR_PAYU_KEY&command=verify_payment&hash=" + hash + "&var1=" + Txn, posted.Result);
    }

    [Fact]
    public void AnswerThatIsNoJsonShowsTheError()
    {
        Part019Tests.Gateway("http://127.0.0.1:8092/merchant/", "<html>down</html>");
        Assert.StartsWith("Error:", new Site().Get("payutreansactionvalidate.aspx"));
    }
}
