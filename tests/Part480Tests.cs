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

    // Copy leads to a new record, so a user who may edit but not add is refused it, and saving after it adds no record.
    [Fact]
    public void CopyNeedsTheAddRight()
    {
        var name = "D" + Random.Shared.Next(100000, 999999);
        var admin = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(admin, "T" + Guid.NewGuid().ToString("N")[..10]).ToString();
        admin.Get("ProcessDashBoard.aspx"); // lists the page among the forms
        Part043Tests.SignedInWithRights("editonly480", "ProcessDashBoard.aspx", false, true, false);
        // The user sees only the new process, whose one dashboard is the first record.
        Site.Query("DELETE FROM Process_Rights WHERE User_Id = (SELECT User_Id FROM User_Master WHERE User_Name = 'editonly480');" +
            "INSERT INTO Process_Rights (Process_Id, User_Id, View_Process) SELECT @p, User_Id, 'True' FROM User_Master WHERE User_Name = 'editonly480';" +
            "INSERT INTO Dashboard_Master (Dashboard_Name, Process_Id, Refresh_Interval, IsEditable, Only_Last_Call_Log, Show_In_New_Window, Dashboard_Query) VALUES (@n, @p, 30, 0, 0, 0, 'SELECT Phone_No FROM Process_1_Master')",
            new SqlParameter("@n", name), new SqlParameter("@p", pid));
        var site = Part043Tests.SignedInWithRights("editonly480", "ProcessDashBoard.aspx", false, true, false);
        site.Get("ProcessDashBoard.aspx");
        site.PostBack(new() { [P + "imgBtnFirst.x"] = "2", [P + "imgBtnFirst.y"] = "2" });
        Assert.Contains("value=\"" + name + "\"", site.Html);
        site.PostBack(new() { [P + "btnCopy"] = "Copy" });
        Assert.Contains("alert('Access Denied.')", site.Html);
        site.PostBack(new() { [T + "ddlProcessName"] = pid, [T + "Dashboard_Name"] = name + "c", [T + "Refresh_Interval"] = "30",
            [T + "Dashboard_Query"] = "SELECT Phone_No FROM Process_1_Master", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Dashboard_Master WHERE Dashboard_Name IN (@n, @c)", new SqlParameter("@n", name), new SqlParameter("@c", name + "c"))));
    }
}
