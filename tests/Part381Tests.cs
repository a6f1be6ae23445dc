using System.Data.SqlClient;
using Xunit;

// HospitalDetails.aspx: a hospital picked by state, then city, then name, shows its address.
public class Part381Tests
{
    [Fact]
    public void PickedHospitalShowsItsAddress()
    {
        var n = Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Hospital_Master (State_Name, City_Name, Hospital_Name, Hospital_Address) VALUES (@s, @c, @h, '12 MG Road')",
            new SqlParameter("@s", "S" + n), new SqlParameter("@c", "C" + n), new SqlParameter("@h", "H" + n));
        var site = new Site();
        site.Get("HospitalDetails.aspx");
        site.PostBack(new() { ["ddlState_Name"] = "S" + n }, "ddlState_Name");
        site.PostBack(new() { ["ddlState_Name"] = "S" + n, ["ddlCity_Name"] = "C" + n }, "ddlCity_Name");
        site.PostBack(new() { ["ddlState_Name"] = "S" + n, ["ddlCity_Name"] = "C" + n, ["ddlHospital_Name"] = "H" + n }, "ddlHospital_Name");
        Assert.Contains("12 MG Road</textarea>", site.Html);
    }
}
