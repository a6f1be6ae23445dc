using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// Admin/CaseMapping.aspx: maps a case (a process's master record) to users and inputs, starting from its client's default inputs.
public class Part133Tests
{
    // A client with one default input of the process; returns the input's id.
    static int ClientInput(string client, int pid)
    {
        var input = Convert.ToInt32(Site.Scalar("INSERT INTO Input_Master (Input_Name, Process_Id) VALUES (@c, @p); SELECT SCOPE_IDENTITY()", new SqlParameter("@c", "In" + client), new SqlParameter("@p", pid)));
        var clientId = Convert.ToInt32(Site.Scalar("INSERT INTO TACT_Client_Master (Client_Name) VALUES (@c); SELECT SCOPE_IDENTITY()", new SqlParameter("@c", client)));
        Site.Query("INSERT INTO TACT_Client_Details (Client_Id, Input_Id) VALUES (@id, @i)", new SqlParameter("@id", clientId), new SqlParameter("@i", input));
        return input;
    }

    [Fact]
    public void ClientDefaultsAreShownAndTheChosenUserIsSaved()
    {
        Part011Tests.Process1Tables();
        var client = "C" + Guid.NewGuid().ToString("N")[..8];
        var input = ClientInput(client, 1);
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

    [Fact]
    public void ClientDefaultsComeFromTheCasesOwnProcess()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        // The case date that the schema update adds, and a client column as the case module's processes have.
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD SANAssigned_Date datetime");
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD Client_Name varchar(100)");
        var client = "C" + Guid.NewGuid().ToString("N")[..8];
        var input = ClientInput(client, pid);
        var master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, Client_Name) VALUES ('9800033333', @c); SELECT SCOPE_IDENTITY()", new SqlParameter("@c", client)));

        var html = new Site().Get($"Admin/CaseMapping.aspx?MasterId={master}&PhoneNo=9800033333&ProcessId={pid}");
        Assert.Contains($"<option selected=\"selected\" value=\"{input}\">In{client}</option>", html);
    }

    [Fact]
    public void SavingKeepsTheCloseDateShown()
    {
        Part011Tests.Process1Tables();
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, SANClose_Date) VALUES ('9800044444', '2026-03-04'); SELECT SCOPE_IDENTITY()"));

        var site = new Site();
        site.Get($"Admin/CaseMapping.aspx?MasterId={master}&PhoneNo=9800044444&ProcessId=1");
        var shown = Regex.Match(Regex.Match(site.Html, "<input[^>]*name=\"SANClose_Date\"[^>]*>").Value, "value=\"([^\"]*)\"").Groups[1].Value;
        Assert.Equal("04/03/2026", shown);
        site.PostBack(new() { ["SANClose_Date"] = shown, ["btnSave"] = "Save" });
        Assert.Contains("Record(s) saved successfully", site.Html);
        Assert.Equal(new DateTime(2026, 3, 4), Convert.ToDateTime(Site.Scalar("SELECT SANClose_Date FROM Process_1_Master WHERE Master_Id = @m", new SqlParameter("@m", master))));
    }
}
