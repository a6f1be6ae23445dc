using System.Data.SqlClient;
using Xunit;

// 576_part: ObtanixDashboard.aspx's page methods: GetDashboard counts process 1's calls by disposition, GetDoctor lists the
// doctors of a department as process 1's calls name them.
public class Part576Tests
{
    [Fact]
    public void CountsTheCallsByDisposition()
    {
        Part011Tests.Process1Tables();
        var status = "D576_" + Random.Shared.Next(100000, 999999);
        for (int i = 0; i < 2; i++)
            Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus) VALUES (0, GETDATE(), @s)", new SqlParameter("@s", status));
        var reply = new Site().PostJson("ObtanixDashboard.aspx/GetDashboard", "{\"Department\":\"\",\"Doctor\":\"\",\"FromDate\":\"\",\"ToDate\":\"\"}");
        Assert.Contains("{\\\"StatusType\\\":\\\"" + status + "\\\",\\\"Counts\\\":2}", reply);
    }

    // Only the calls of the department, doctor and days asked for are counted (dd/MM/yyyy, the last day whole).
    [Fact]
    public void CountsOnlyTheCallsOfTheFilters()
    {
        Part011Tests.Process1Tables("", "Department varchar(50), Doctor varchar(50)");
        var status = "F576_" + Random.Shared.Next(100000, 999999);
        foreach (var (dept, doctor, day) in new[] { ("Cardio", "Dr Rao", 0), ("Cardio", "Dr Rao", -1), ("Cardio", "Dr Iyer", 0), ("Ortho", "Dr Rao", 0), ("Cardio", "Dr Rao", -10) })
            Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus, Department, Doctor) VALUES (0, @t, @s, @d, @r)",
                new SqlParameter("@t", DateTime.Today.AddDays(day).AddHours(12)), new SqlParameter("@s", status), new SqlParameter("@d", dept), new SqlParameter("@r", doctor));
        string Day(int d) => DateTime.Today.AddDays(d).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        var reply = new Site().PostJson("ObtanixDashboard.aspx/GetDashboard", "{\"Department\":\"Cardio\",\"Doctor\":\"Dr Rao\",\"FromDate\":\"" + Day(-1) + "\",\"ToDate\":\"" + Day(0) + "\"}");
        Assert.Equal("{\"d\":\"[{\\\"StatusType\\\":\\\"" + status + "\\\",\\\"Counts\\\":2}]\"}", reply);
    }

    [Fact]
    public void ListsTheDoctorsOfTheDepartment()
    {
        Part011Tests.Process1Tables("", "Department varchar(50), Doctor varchar(50)");
        var dept = "Dept576_" + Random.Shared.Next(100000, 999999);
        foreach (var (d, doctor) in new[] { (dept, "Dr Rao"), (dept, "Dr Iyer"), (dept, "Dr Rao"), ("Other576", "Dr Sen") })
            Site.Query("INSERT INTO Process_1_Log (Master_Id, Start_Time, Department, Doctor) VALUES (0, GETDATE(), @d, @r)", new SqlParameter("@d", d), new SqlParameter("@r", doctor));
        var reply = new Site().PostJson("ObtanixDashboard.aspx/GetDoctor", "{\"Department\":\"" + dept + "\"}");
        Assert.Equal("{\"d\":\"[{\\\"Doctor\\\":\\\"Dr Iyer\\\"},{\\\"Doctor\\\":\\\"Dr Rao\\\"}]\"}", reply);
    }
}
