using System.Data.SqlClient;
using Xunit;

// 091_part: sqlserver2.aspx, a GET lead push (Name, Email, Priority, Region, Groups) into process 2, queued in the campaign
// named as its Region, each push logged in Rendaro_Api_Log.
public class Part091Tests
{
    [Fact]
    public void PushesTheLeadIntoItsRegionsCampaignAndLogsIt()
    {
        Part092Tests.Process2Tables("Lead_source varchar(20), Lead_Status varchar(20)", "", "Agent_Id varchar(50), Map_To_Agent bit, Disposition varchar(50)");
        var region = "Region" + Random.Shared.Next(1000, 9999);
        var campaign = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@r, 2, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@r", region)));
        var phone = "98" + Random.Shared.Next(10000000, 99999999);
        Site.Query("DELETE FROM Process_2_Master WHERE Phone_No = @p", new SqlParameter("@p", phone));

        var site = new Site();
        Assert.Equal("{\"response\":\"Success\",\"response_code\":\"200\",\"rejectColumn\":\"\",\"Phone_No\":\"" + phone + "\"}",
            site.Get($"sqlserver2.aspx?PhoneNo={phone}&Name=Asha%20Rao&Email=asha@example.com&Priority=5&Region={region}&Groups=North"));
        var row = Site.Query("SELECT M.Name, M.Email, M.Priority, M.Groups, M.Lead_source FROM Process_2_Master M JOIN Campaign_2_Mapping C ON C.Customer_Id = M.Master_Id AND C.Campaign_Id = @c WHERE M.Phone_No = @p", new SqlParameter("@p", phone), new SqlParameter("@c", campaign)).Rows[0];
        Assert.Equal("Asha Rao|asha@example.com|5|North|API", string.Join("|", row.ItemArray));
        Assert.Equal("{\"response\":\"Priority should be 1 to 20\",\"response_code\":\"112\",\"rejectColumn\":\"Priority\",\"Phone_No\":\"" + phone + "\"}",
            site.Get($"sqlserver2.aspx?PhoneNo={phone}&Name=Asha&Priority=25&Region={region}&Groups=North"));
        Assert.Equal("Success,Priority", string.Join(",", Site.Query("SELECT CASE WHEN rejectedColumn = '' THEN 'Success' ELSE rejectedColumn END FROM Rendaro_Api_Log WHERE Phone_No = @p ORDER BY Id", new SqlParameter("@p", phone)).Rows.Cast<System.Data.DataRow>().Select(r => r[0])));
    }
}
