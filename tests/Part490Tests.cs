using System.Data.SqlClient;
using Xunit;

// 490_part: UpdateDisposition.aspx, where the admin finds a process's records and sets a disposition on the chosen
// ones (their mapping row, plus a call log row by him).
public class Part490Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void SetsTheDispositionOnTheChosenRecord()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "T" + Guid.NewGuid().ToString("N")[..10];
        var pid = Part074Tests.CreateProcess(site, name).ToString();
        var phone = "95" + DateTime.Now.ToString("HHmmssfff").Substring(0, 8);
        var p = new SqlParameter("@p", pid);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('C' + @p, @p, 1); SELECT SCOPE_IDENTITY()", p).ToString();
        Site.Query($@"IF NOT EXISTS (SELECT 1 FROM Process_Rights WHERE Process_Id = @p AND User_Id = 1) INSERT INTO Process_Rights (Process_Id, User_Id, View_Process) VALUES (@p, 1, 1)
            UPDATE Process SET No_Of_Master_Column = 1, No_Of_Log_Column = 1 WHERE Pid = @p
            INSERT INTO CallStatus (Pid, Call_Status) VALUES (@p, 'Sale')
            INSERT INTO Process_{pid}_Master (Phone_No) VALUES (@ph)
            INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed) SELECT @c, Master_Id, 0 FROM Process_{pid}_Master",
            new SqlParameter("@p", pid), new SqlParameter("@ph", phone), new SqlParameter("@c", campaign));
        site.Get("UpdateDisposition.aspx");
        site.PostBack(new() { [P + "ddlProcessName"] = pid }, P + "ddlProcessName");
        site.PostBack(new() { [P + "ddlProcessName"] = pid, [P + "Phone_No"] = phone, [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains(phone, site.Html);
        site.PostBack(new() { [P + "ddlProcessName"] = pid, [P + "GridView1$ctl02$CheckBox1"] = "on" }, P + "GridView1$ctl02$CheckBox1");
        site.PostBack(new() { [P + "ddlProcessName"] = pid, [P + "GridView1$ctl02$CheckBox1"] = "on", [P + "ddlDisposition"] = "Sale", [P + "btnUpdate"] = "Update" });
        Assert.Contains("1 Record(s) Affected Disposition set to Sale", site.Html);
        Assert.Equal("Sale", Site.Scalar($"SELECT Disposition FROM Campaign_{pid}_Mapping"));
        Assert.Equal("Sale|admin", string.Join("|", Site.Query($"SELECT CallStatus, Agent_Name FROM Process_{pid}_Log WHERE Phone_No = @ph", new SqlParameter("@ph", phone)).Rows[0].ItemArray));
    }
}
