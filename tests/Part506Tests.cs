using Xunit;

// 506_part: SQLServer.aspx, the external interface that hands a lead to a process and a campaign.
public class Part506Tests
{
    [Fact]
    public void AddsTheLeadToTheProcessAndCampaign()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(site, name);
        var phone = "9" + Random.Shared.Next(100000000, 999999999);
        Assert.Equal("Invalid Phone No.", site.Get($"SQLServer.aspx?Process={name}&Campaign=Campaign1&PhoneNo=98x"));
        Assert.Equal("0-Success", site.Get($"SQLServer.aspx?Process={name}&Campaign=Campaign1&PhoneNo={phone}&Customer_Name=Asha%20Rao&SetCallBack=1"));
        var lead = Site.Query($"SELECT Master_Id, Customer_Name, SAN_FileName FROM Process_{pid}_Master WHERE Phone_No = '{phone}'").Rows[0];
        Assert.Equal("Asha Rao", lead["Customer_Name"]);
        Assert.Equal("External Interface", lead["SAN_FileName"]);
        var map = Site.Query($"SELECT Campaign_Id, Call_Again_PhoneNo FROM Campaign_{pid}_Mapping WHERE Customer_Id = {lead["Master_Id"]}").Rows[0];
        Assert.Equal(1, Convert.ToInt32(map[0]));
        Assert.Equal(phone, map[1]);
        Assert.Equal("Success", Site.Scalar("SELECT Status FROM Lanromex_API_LOG_Auto WHERE PhoneNo = @p", new System.Data.SqlClient.SqlParameter("@p", phone)));
    }
}
