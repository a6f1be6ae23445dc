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
    [Fact]
    public void AUserSubmittingWithNothingChosenGetsTheTrunkStatus()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM User_Master WHERE User_Name = 'u457') INSERT INTO User_Master (User_Name, User_Pwd, Disable) SELECT 'u457', User_Pwd, 0 FROM User_Master WHERE User_Name = 'admin';" +
                   " DELETE FROM Campaign_Rights WHERE User_Id = (SELECT User_Id FROM User_Master WHERE User_Name = 'u457');" +
                   " INSERT INTO Campaign_Rights (Campaign_Id, User_Id, View_Campaign) SELECT 1, User_Id, 1 FROM User_Master WHERE User_Name = 'u457'");
        var site = Part043Tests.SignedInWithRights("u457", "TrunkMonitoring.aspx", false, false, false);
        site.Get("TrunkMonitoring.aspx");
        site.PostBack(new() { [P + "Call_Status"] = "Busy", [P + "btnSubmit"] = "Submit" });
        Assert.Contains("window.open('TrunkStatus.aspx?Status=Busy','TrunkStatus'", System.Net.WebUtility.HtmlDecode(site.Html));
    }
}
