using System.Data.SqlClient;
using Xunit;

// 585_part: own_aspacedial.aspx, the dialer API in the version that signs an agent in on an extension for a list
// of campaigns (CID): the extension's ACD rows are replaced by those campaigns' ACD codes.
public class Part585Tests
{
    [Fact]
    public void LoginPutsTheExtensionOnTheCampaignsGiven()
    {
        string ext = "758" + Random.Shared.Next(1000, 9999), agent = "ag" + ext;
        var ids = new[] { "1", "2" }.Select(s => Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, ACD_Code) VALUES (@n, 1, @c); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C" + ext + s), new SqlParameter("@c", ext + s)))).ToArray();
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No, CRM_State) VALUES (@e, 'Idle'); INSERT INTO Extention_ACD (Extention_No, Campaign_Id, ACD_Code) VALUES (@e, 1, 'old')", new SqlParameter("@e", ext));
        string Call(string query) => new Site().Get("own_aspacedial.aspx?" + query);

        Assert.Equal("Invalid Campaign ID (CID) !", Call($"Command=LOGIN&AgentName={agent}&ExtNo={ext}&CID=1;x"));
        Assert.Equal("SUCCESS", Call($"Command=LOGIN&AgentName={agent}&ExtNo={ext}&CID={ids[0]},{ids[1]}"));

        var acd = Site.Query("SELECT ACD_Code FROM Extention_ACD WHERE Extention_No = @e ORDER BY ACD_Code", new SqlParameter("@e", ext)).Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString());
        Assert.Equal(new object[] { ext + "1", ext + "2" }, acd);
        Assert.Equal(agent, Site.Scalar("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No = @e AND PBX_Login = 1", new SqlParameter("@e", ext)));
        Assert.Equal(ids[0], Site.Scalar("SELECT Campaign_Id FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)));
        Site.Query("DELETE FROM Extention_ACD WHERE Extention_No = @e; DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; DELETE FROM Campaign_Master WHERE Campaign_Id IN (@a, @b)",
            new SqlParameter("@e", ext), new SqlParameter("@a", ids[0]), new SqlParameter("@b", ids[1]));
    }
}
