using System.Data.SqlClient;
using Xunit;

// ProcessDashBoard.aspx: the dashboard master of a process (Dashboard_Master); a query that changes data is refused.
public class Part480Tests
{
    const string P = "ctl00$ContentPlaceHolder1$", T = P + "TabContainer1$TabPanel1$";

    [Fact]
    public void SavesADashboardWithASelectQueryOnly()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("ProcessDashBoard.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        var name = "D" + Random.Shared.Next(100000, 999999);
        var form = new Dictionary<string, string> { [T + "ddlProcessName"] = "1", [T + "Dashboard_Name"] = name, [T + "Refresh_Interval"] = "30",
            [T + "Dashboard_Query"] = "DELETE FROM Process_1_Master", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" };
        site.PostBack(form);
        Assert.Contains("Only select statements are allowed in report query.", site.Html);
        form[T + "Dashboard_Query"] = "SELECT Phone_No FROM Process_1_Master";
        site.PostBack(form);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var row = Site.Query("SELECT Process_Id, Refresh_Interval, Dashboard_Query FROM Dashboard_Master WHERE Dashboard_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("1|30|SELECT Phone_No FROM Process_1_Master", string.Join("|", row.ItemArray));
    }
}
