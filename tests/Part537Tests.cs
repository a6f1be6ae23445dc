using System.Data.SqlClient;
using Xunit;

// Evladex/SelvetoSearch.aspx: posts a search lead (process 1's master and latest log) to the partner when it meets the
// criteria, and logs what it sent and got.
[Collection("Outside")]
public class Part537Tests
{
    static int Lead(string uniqueId, string product, string source)
    {
        // Process 1's date of birth is a date (the page formats it).
        Part011Tests.Process1Tables("DOB datetime,NAME,EMAIL,City,Unique_id,Source,Campaign,MOBILE,GENDER,LeadSource,SubSource,ProductName");
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, NAME, Unique_id, ProductName, Source) VALUES ('9853700537', 'Asha', @u, @p, @s); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@u", uniqueId), new SqlParameter("@p", product), new SqlParameter("@s", source)));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus, Remarks) VALUES (@m, GETDATE(), 'Interested', 'r537')", new SqlParameter("@m", master));
        return master;
    }

    static string Logged(int master) => Convert.ToString(Site.Scalar("SELECT Post_Data + '|' + Response FROM Selveto_Search WHERE master_Id = @m", new SqlParameter("@m", master)));

    [Fact]
    public void PostsASearchLeadAndLogsIt()
    {
        int master = Lead("SVG537" + Guid.NewGuid().ToString("N")[..6], "other", "other");
        using var partner = new Outside("{\"Status\":true}");
        Assert.StartsWith("{\"Status\":true}", new Site().Get("Evladex/SelvetoSearch.aspx?MasterId=" + master));
        var body = partner.Requests.Single().Body;
        Assert.Contains("\"name\":\"Asha\"", body);
        Assert.Contains("\"disposition\":\"Interested\"", body);
        Assert.Equal(body + "|{\"Status\":true}", Logged(master));
    }

    [Fact]
    public void OtherLeadsAreNotPosted()
    {
        int master = Lead("L537" + Guid.NewGuid().ToString("N")[..6], "iSelect", "print");
        using var partner = new Outside("{}");
        Assert.StartsWith("criteria not matched", new Site().Get("Evladex/SelvetoSearch.aspx?MasterId=" + master));
        Assert.Empty(partner.Requests);
        Assert.EndsWith("|criteria not matched", Logged(master));
    }
}
