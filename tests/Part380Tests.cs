using System.Data.SqlClient;
using Xunit;

// Evladex/WELTETROSelveto.aspx: takes a lead posted as XML into DALTAZASelvetoLeadDumP, a repeat of its Unique_Id
// updating the row.
public class Part380Tests
{
    static string Post(string xml) => new Site().Post("Evladex/WELTETROSelveto.aspx", new StringContent(xml, System.Text.Encoding.UTF8, "text/xml"));

    static string Lead(long id, string name) => $"<NewDataSet><Lead><Unique_Id>{id}</Unique_Id><Name>{name}</Name><Mobile_No>9800077777</Mobile_No></Lead></NewDataSet>";

    [Fact]
    public void LeadIsStoredThenUpdated()
    {
        long id = Random.Shared.Next(1_000_000, int.MaxValue);
        Assert.Equal("Success", Post(Lead(id, "Asha")));
        Assert.Equal("Success", Post(Lead(id, "Asha Rao")));
        var rows = Site.Query("SELECT Name, Mobile_No FROM DALTAZASelvetoLeadDumP WHERE Unique_Id = @id", new SqlParameter("@id", id)).Rows;
        Assert.Single(rows);
        Assert.Equal("Asha Rao", rows[0]["Name"]);
    }

    [Fact]
    public void ALeadWithALongIdIsUpdated()
    {
        long id = 9_800_000_000L + Random.Shared.Next(1_000_000, int.MaxValue);
        Assert.Equal("Success", Post(Lead(id, "Ravi")));
        Assert.Equal("Success", Post(Lead(id, "Ravi Kumar")));
        Assert.Equal("Ravi Kumar", Site.Scalar("SELECT Name FROM DALTAZASelvetoLeadDumP WHERE Unique_Id = @id", new SqlParameter("@id", id)));
    }

    [Fact]
    public void ABodyThatIsNoLeadIsRefused()
    {
        Assert.Equal("No record Post!", Post("not xml"));
    }
}
