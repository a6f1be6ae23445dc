using System.Data.SqlClient;
using Xunit;

// 333_part: ProcessReportMaster.aspx (ProcessReportMaster), the master of a process's reports (name, query, options).
public class Part333Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";
    const string T = P + "TabContainer1$TabPanel1$";

    static Site AddReport(string name, string query)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("ProcessReportMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [T + "txtReportName"] = name, [T + "ddlProcessName"] = "1", [T + "Report_Query"] = query, [T + "rdoReportOption"] = "2", [T + "rbDisposed"] = "0",
            [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        return site;
    }

    [Fact]
    public void SavesANewReport()
    {
        var name = "R" + Guid.NewGuid().ToString("N")[..10];
        AddReport(name, "SELECT * FROM Process");
        Assert.Equal("SELECT * FROM Process", Site.Scalar("SELECT Report_Query FROM Report_Master WHERE Report_Name = @n AND Pid = 1", new SqlParameter("@n", name)));
    }

    [Fact]
    public void RefusesAQueryThatChangesData()
    {
        var name = "R" + Guid.NewGuid().ToString("N")[..10];
        var site = AddReport(name, "delete from Process");
        Assert.Contains("Only select statements are allowed in report query.", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Report_Master WHERE Report_Name = @n", new SqlParameter("@n", name))));
    }
}
