using System.Security.Cryptography;
using System.Text;
using Xunit;

// payutreansactionvalidate.aspx: asks the payment gateway (PayUVerifyUrl, here Outside on its port) for a
// transaction's status, signed with SHA-512 of key|command|transaction|salt.
[Collection("Outside")]
public class Part022Tests
{
    const string Txn = "d2c25df1c80142ea8b98512e4c18a4fb";

    [Fact]
    public void ShowsTheStatusAndBankReferenceOfTheTransaction()
    {
        using var gateway = new Outside("{\"status\":1,\"transaction_details\":{\"" + Txn + "\":{\"status\":\"success\",\"bank_ref_num\":\"BR123\"}}}",
            "http://127.0.0.1:8092/merchant/");
        var html = new Site().Get("payutreansactionvalidate.aspx");
        Assert.StartsWith("successbank_ref_num : BR123<br>", html);
        var hash = Convert.ToHexString(SHA512.HashData(Encoding.UTF8.GetBytes("YOUR_PAYU_KEY|verify_payment|" + Txn + "|YOUR_PAYU_SALT"))).ToLower();
        Assert.Equal("key=YOUR_PAYU_KEY&command=verify_payment&hash=" + hash + "&var1=" + Txn, gateway.Requests.Single().Body);
    }

    [Fact]
    public void AnswerThatIsNoJsonShowsTheError()
    {
        using var gateway = new Outside("<html>down</html>", "http://127.0.0.1:8092/merchant/");
        Assert.StartsWith("Error:", new Site().Get("payutreansactionvalidate.aspx"));
    }
}
