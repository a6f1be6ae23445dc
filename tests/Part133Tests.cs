using System.Data.SqlClient;
using Xunit;

// Admin/CaseMapping.aspx: maps a case (a process's master record) to users and inputs, starting from its client's default inputs.
public class Part133Tests
{
    [Fact]
    public void ClientDefaultsAreShownAndTheChosenUserIsSaved()
    {
        Part011Tests.Process1Tables();
        var client = "C" + Guid.NewGuid().ToString("N")[..8];
        var input = Convert.ToInt32(Site.Scalar("INSERT INTO Input_Master (Input_Name, Process_Id) VALUES (@c, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@c", "In" + client)));
        var clientId = Convert.ToInt32(Site.Scalar("INSERT INTO TACT_Client_Master (Client_Name) VALUES (@c); SELECT SCOPE_IDENTITY()", new SqlParameter("@c", client)));
        Site.Query("INSERT INTO TACT_Client_Details (Client_Id, Input_Id) VALUES (@id, @i)", new SqlParameter("@id", clientId), new SqlParameter("@i", input));
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Client_Name) VALUES ('9800022222', @c); SELECT SCOPE_IDENTITY()", new SqlParameter("@c", client)));

        var site = new Site();
        site.Get($"Admin/CaseMapping.aspx?MasterId={master}&PhoneNo=9800022222&ProcessId=1");
        Assert.Contains($"<option selected=\"selected\" value=\"{input}\">In{client}</option>", site.Html);
        site.PostBack(new() { ["gvDetails$ctl02$User_Id"] = "1", ["gvDetails$ctl02$Input_Id"] = input.ToString(), ["btnSave"] = "Save" });

        Assert.Contains("Record(s) saved successfully", site.Html);
        var row = Site.Query("SELECT User_Id, Input_Id FROM Case_Mapping WHERE Process_Id = 1 AND Master_Id = @m", new SqlParameter("@m", master)).Rows;
        Assert.Single(row);
        Assert.Equal(1, Convert.ToInt32(row[0][0]));
        Assert.Equal(input, Convert.ToInt32(row[0][1]));
        Assert.NotNull(Site.Scalar("SELECT SANAssigned_Date FROM Process_1_Master WHERE Master_Id = @m", new SqlParameter("@m", master)));
    }
}
