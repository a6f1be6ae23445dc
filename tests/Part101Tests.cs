using Xunit;

// 101_part: aftersaveurlmarg.aspx hands the after-save request on to the partner (MargAfterSaveUrl) with the branch's Albezo id.
[Collection("Outside")]
public class Part101Tests
{
    [Fact]
    public void ForwardsTheRequestWithTheBranchsAlbezoId()
    {
        Site.Query("DELETE FROM Branch_Master WHERE Branch_Name = 'Branch101'; INSERT INTO Branch_Master (Branch_Name, Albezo_Id) VALUES ('Branch101', 'ALB-101')");
        using var partner = new Outside("Success");
        var html = new Site().Get("aftersaveurlmarg.aspx?Branch_Name=Branch101&MasterId=101&Disposition=Sale");
        Assert.Equal("/Default.aspx?Branch_Name=Branch101&MasterId=101&Disposition=Sale&AlbezoID=ALB-101", partner.Requests[0].Path);
        Assert.Contains("this.close();", html);
        Assert.StartsWith("Error : Branch Name Required", new Site().Get("aftersaveurlmarg.aspx?MasterId=101"));
        Assert.Single(partner.Requests);
    }
}
