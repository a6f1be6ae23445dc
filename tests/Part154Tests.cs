using System.Data.SqlClient;
using Xunit;

// 154_part: PelrotorStoreSearch.aspx searches the store directory that the code keeps in Process_282_Master.
public class Part154Tests
{
    [Fact]
    public void StoresAreFoundByEntityAndPinCode()
    {
        Site.Table("Process_282_Master", "Master_Id int IDENTITY(1,1), Entity varchar(50), State varchar(50), District varchar(50), PinCode varchar(10), Name varchar(100), Office_Type varchar(50), Address varchar(200), Contact_Person varchar(50), Contact_No varchar(20), FO_Name varchar(50), FO_Phone varchar(20), Email varchar(100)");
        string entity = "E" + Guid.NewGuid().ToString("N")[..8];
        foreach (var (pin, name) in new[] { ("560001", "North Store"), ("110001", "Delhi Store") })
            Site.Query("INSERT INTO Process_282_Master (Entity, State, District, PinCode, Name) VALUES (@e, 'KA', 'Bengaluru', @p, @n)", new SqlParameter("@e", entity), new SqlParameter("@p", pin), new SqlParameter("@n", name));
        var site = new Site();
        site.Get("PelrotorStoreSearch.aspx");
        site.PostBack(new() { ["ddlentity"] = entity }, "ddlentity");
        Assert.Contains(">KA<", site.Html);
        site.PostBack(new() { ["ddlentity"] = entity, ["txt_PinCode"] = "5600", ["btn_Hospital_Search"] = "Search" });
        Assert.Contains("North Store", site.Html);
        Assert.DoesNotContain("Delhi Store", site.Html);
        site.PostBack(new() { ["ddlentity"] = entity, ["txt_PinCode"] = "999999", ["btn_Hospital_Search"] = "Search" });
        Assert.Contains("No data found !!", site.Html);
    }
}
