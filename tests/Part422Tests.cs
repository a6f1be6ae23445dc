using Xunit;

// 422_part: the OTP button of CallTransfer.aspx (btnSendOtp_Click), which sends the EMI offer's OTP by SMS and keeps it in
// BTonEMI_IVR_OTP_Confirmation. It works on the agent's call, and the agent's sign-in stops at the expired licence, so
// the call page has no process to work on.
public class Part422Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceFindsNoProcessOnTheCallPage()
    {
        var site = LoginTests.Agent();
        Assert.Contains("Your software has already expired", site.Html);

        site.Get("CallTransfer.aspx");

        Assert.Contains("Process Not Found !!", site.Html);
        Assert.Contains("name=\"btnSendOtp\"", site.Html);
    }
}
