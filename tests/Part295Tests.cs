using System.Data.SqlClient;
using Xunit;

// 295_part: EscortLog.aspx, the dealer's enquiry log for mechanics; its regions and models come from the
// dealer's database (here tables of this one).
public class Part295Tests
{
    [Fact]
    public void WithoutAMechanicThePageSaysOne()
    {
        Assert.Contains("Mechanic Id Required !!", new Site().Get("EscortLog.aspx"));
    }

    [Fact]
    public void PickingTheMechanicsStateListsItsDistricts()
    {
        int id = new Random().Next(1_000_000, 1_900_000);
        string state = "S" + id, district = "D" + id;
        Site.Query("INSERT INTO Adm_MstRegions (PKRegionID, Name, Tag) VALUES (@i, @s, 'S'); INSERT INTO Adm_MstRegions (PKRegionID, StateID, Name, Tag) VALUES (@i + 1, @i, @d, 'D')",
            new SqlParameter("@i", id), new SqlParameter("@s", state), new SqlParameter("@d", district));
        try
        {
            var site = new Site();
            site.Get("EscortLog.aspx?MechanicId=7");
            site.PostBack(new() { ["ddlMechState"] = state }, "ddlMechState");
            Assert.Contains("<option value=\"" + district + "\">" + district + "</option>", site.Html);
        }
        finally
        {
            Site.Query("DELETE FROM Adm_MstRegions WHERE PKRegionID IN (@i, @j)", new SqlParameter("@i", id), new SqlParameter("@j", id + 1));
        }
    }
}
