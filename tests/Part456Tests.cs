using System.Data.SqlClient;
using Xunit;

// 456_part: JalraBex/getIMStatus.aspx gives the leads of a campaign of process 1 by status (GETJALRABEXSTATUS) as JSON.
public class Part456Tests
{
    [Fact]
    public void CountsTheCampaignsLeadsByStatus()
    {
        Part011Tests.Process1Tables();
        int cid = 456000 + Random.Shared.Next(99999);
        Site.Query("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, Dialed, Disposition) VALUES (@c, 1, 0, NULL), (@c, 1, 1, 'Interested'), (@c, 1, 0, NULL), (@c, 1, 1, NULL)",
            new SqlParameter("@c", cid));
        Assert.Equal("[{\"Status\":\"Dialed\",\"Leads\":1},{\"Status\":\"Interested\",\"Leads\":1},{\"Status\":\"Pending\",\"Leads\":2}]",
            new Site().Get("JalraBex/getIMStatus.aspx?CID=" + cid));
    }
}
