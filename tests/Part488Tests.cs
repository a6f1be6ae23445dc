using Xunit;

// 488_part: AutoDeleteQuery.aspx, where the admin, after confirming his password, builds the clean-up statements for
// the logs older than the given days.
public class Part488Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void AfterThePasswordItBuildsTheDeleteOfTheChosenLogs()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("AutoDeleteQuery.aspx");
        site.PostBack(new() { [P + "Admin_Password"] = "admin", [P + "btnConfirmOk"] = "OK" });
        Assert.EndsWith("/AutoDeleteQuery.aspx", site.Address.AbsolutePath);
        site.PostBack(new() { [P + "CheckBox1"] = "on", [P + "TextBox1"] = "30", [P + "CheckBox4"] = "on", [P + "TextBox4"] = "0", [P + "btnSubmit"] = "Submit" });
        Assert.Contains("DELETE AMS_Log WHERE Log_Date &lt; Getdate()- 30;", site.Html);
        Assert.DoesNotContain("DELETE SMS_Log", site.Html);
    }

    [Fact]
    public void AWrongPasswordIsRefused()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("AutoDeleteQuery.aspx");
        site.PostBack(new() { [P + "Admin_Password"] = "wrong", [P + "btnConfirmOk"] = "OK" });
        Assert.Equal("/Admin/unauthorize.aspx", site.Address.AbsolutePath);
        Assert.Contains("You are not authorized to open this page.", site.Html);
    }
}
