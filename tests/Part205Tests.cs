using System.Data.SqlClient;
using Xunit;

// cp/home.aspx: the home dashboards (pick one, filter by its search fields, see the rows its query gives).
public class Part205Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void FilterShowsTheMatchingRows()
    {
        var site = Part011Tests.Admin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES ('9600000001', 'Mira'), ('9600000002', 'Tara')");
        int id = Convert.ToInt32(Site.Scalar("INSERT INTO Dashboard_Master (Dashboard_Name, Process_Id, IsEditable, Only_Last_Call_Log, Show_In_New_Window, Dashboard_Query) VALUES (@n, @p, 0, 0, 0, @q); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "D" + pid), new SqlParameter("@p", pid), new SqlParameter("@q", $"SELECT Phone_No, Customer_Name FROM Process_{pid}_Master WHERE 1 = 1 $$Condition$$")));
        Site.Query("INSERT INTO Dashboard_SearchFields (Dashboard_Id, Field_Name, Display_Field, Field_Type, Control_Type, By_Other_DB, Allow_Null) VALUES (@d, 'Phone_No', '', 'Text', 'Text Box', 0, 1)", new SqlParameter("@d", id));

        site.Get("cp/home.aspx");
        site.PostBack(new() { [P + "DashBoardList"] = id.ToString() }, P + "DashBoardList");
        site.PostBack(new() { [P + "DashBoardList"] = id.ToString(), [P + "ddlPhone_No"] = "=", [P + "Phone_No"] = "9600000002", [P + "btnFilter"] = "Filter" });
        Assert.Contains("<td>Tara</td>", site.Html);
        Assert.DoesNotContain("<td>Mira</td>", site.Html);
    }
}
