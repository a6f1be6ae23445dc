using System.Data.SqlClient;
using Xunit;

// 440_part: Admin/UpdatePacing.aspx (Admin_UpdatePacing) sets a campaign's dialling pacing.
public class Part440Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void ThePacingIsSavedOnTheChosenCampaign()
    {
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Pacing) VALUES (@n, 1, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)));
        try
        {
            var site = Part043Tests.SignedInAdmin();
            site.Get("Admin/UpdatePacing.aspx");
            site.PostBack(new() { [P + "Campaign_Name"] = id.ToString() }, P + "Campaign_Name");
            Assert.Contains("value=\"1", site.Html.Substring(site.Html.IndexOf("id=\"ctl00_ContentPlaceHolder1_Pacing\"") - 80));
            site.PostBack(new() { [P + "Campaign_Name"] = id.ToString(), [P + "Pacing"] = "2.5", [P + "btnSubmit"] = "Submit" });
            Assert.Contains("Pacing update for campaign :" + name, site.Html);
            Assert.Equal(2.5m, Convert.ToDecimal(Site.Scalar("SELECT Pacing FROM Campaign_Master WHERE Campaign_Id = @i", new SqlParameter("@i", id))));
            site.PostBack(new() { [P + "Campaign_Name"] = id.ToString(), [P + "Pacing"] = "0", [P + "btnSubmit"] = "Submit" });
            Assert.Contains("either pacing(>0) or Campaign not provide.", site.Html);
        }
        finally { Site.Query("DELETE FROM Campaign_Master WHERE Campaign_Id = @i", new SqlParameter("@i", id)); }
    }
}
