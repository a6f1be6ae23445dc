using Xunit;

// 457_part: TrunkMonitoring.aspx: the trunk monitor's filter screen; opens TrunkStatus.aspx with the filters and keeps
// the chosen campaigns (all of the admin's, where none is chosen) in the session.
public class Part457Tests
{
    const string P = Part043Tests.P;

    internal static Site Submitted()
    {
        Part011Tests.Process1Tables();
        var site = Part043Tests.SignedInAdmin();
        site.Get("TrunkMonitoring.aspx");
        site.PostBack(new() { [P + "Process_Name"] = "1" }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = "1", [P + "PRI_No_From"] = "2", [P + "Extention_No_From"] = "101", [P + "Call_Status"] = "Busy", [P + "btnSubmit"] = "Submit" });
        return site;
    }

    [Fact]
    public void SubmitOpensTheTrunkStatusWithTheFilters()
    {
        var site = Submitted();
        Assert.Contains("window.open('TrunkStatus.aspx?Status=Busy&PRINo=2&ExtentionNo=101','TrunkStatus'", System.Net.WebUtility.HtmlDecode(site.Html));
    }
}
