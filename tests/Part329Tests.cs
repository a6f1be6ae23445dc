using Xunit;

// 329_part: Calltransfer1.aspx (Calltransfer1), another customer's call page (Calltransfer.aspx is CallTransfer.aspx, 511_CallBack,
// where names are case-blind); with no process chosen it says so.
public class Part329Tests
{
    [Fact]
    public void WithoutAProcessTheCallPageSaysSo()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Calltransfer1.aspx");
        Assert.Contains("Process Not Found !!", site.Html);
        Assert.Contains("id=\"lblSANOtherPhoneNo\"", site.Html);
    }

    [Fact]
    public void SendSmsHandsOnThePhoneNumberWhole()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Calltransfer1.aspx");
        site.PostBack(new() { ["Phone_No"] = "+91 98765 43210", ["btnSendSMS.x"] = "2", ["btnSendSMS.y"] = "2" });
        Assert.Contains("&PhoneNo=%2b91+98765+43210','SendSMS'", site.Html);
    }
}
