using System.Data.SqlClient;
using Xunit;

// 489_part: Admin/Search_Recording.aspx, a process's calls (with their recording file) found by their unique id.
public class Part489Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void FindsTheCallByItsUniqueId()
    {
        int customer = Part011Tests.Process1Tables();
        var uid = "U" + DateTime.Now.Ticks % 1000000000;
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time, Campaign_Id, Unique_Id, Crm_unique_Id) VALUES (@m, '9800044444', GETDATE(), 1, @u, 'rec-489.wav')", new SqlParameter("@m", customer), new SqlParameter("@u", uid));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/Search_Recording.aspx");
        site.PostBack(new() { [P + "ddlprocess"] = "1" }, P + "ddlprocess");
        var today = DateTime.Now.ToString("dd/MM/yyyy");
        site.PostBack(new() { [P + "ddlprocess"] = "1", [P + "ddlcampaign"] = "1", [P + "txtfromdate"] = today, [P + "txttodate"] = today, [P + "txtuniqueid"] = uid, [P + "btnsearch"] = "Search" });
        Assert.Contains("rec-489.wav", site.Html);
        Assert.Contains(uid, site.Html);
    }

    [Fact]
    public void ASearchNeedsAnId()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/Search_Recording.aspx");
        site.PostBack(new() { [P + "ddlprocess"] = "1", [P + "btnsearch"] = "Search" });
        Assert.Contains("alert('Choose Search Id');", site.Html);
    }
}
