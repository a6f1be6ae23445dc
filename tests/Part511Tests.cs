using Xunit;

// 511_CallBack: CallTransfer.aspx (CallTransfer), the agent's call page; with no process chosen it says so. Its CallSBIAPI
// page method posts the account details to the push service (setting PushAccountDetailsUrl) and hands back its answer.
[Collection("Outside")]
public class Part511Tests
{
    [Fact]
    public void WithoutAProcessTheCallPageSaysSo()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("CallTransfer.aspx");
        Assert.Contains("Process Not Found !!", site.Html);
    }

    [Fact]
    public void AccountDetailsArePushedToTheService()
    {
        using var push = new Outside("{\"status\":\"pushed\"}");
        var reply = new Site().PostJson("CallTransfer.aspx/CallSBIAPI", "{\"customerAccountNumber\":\"5110001\",\"beneficiaryAccountNumber\":\"5110002\",\"confirmBeneficiaryAccountNumber\":\"5110002\",\"beneficiaryAccountNumberDigitCount\":\"7\",\"beneficiaryCardNumber\":\"4511\",\"ifscCode\":\"IFSC0511\"}");
        Assert.Equal("/api/PushAccountDetails/pushAccountDetails", push.Requests[0].Path);
        Assert.Contains("\"customerAccountNumber\":\"5110001\",\"beneficiaryAccountNumber\":\"5110002\",\"confirmBeneficiaryAccountNumber\":\"5110002\",\"beneficiaryAccountNumberDigitCount\":\"7\",\"beneficiaryCardNumber\":\"4511\",\"ifscCode\":\"IFSC0511\"", push.Requests[0].Body);
        Assert.Equal("{\"d\":\"{\\\"status\\\":\\\"pushed\\\"}\"}", reply);
    }
}
