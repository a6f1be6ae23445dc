using System.Data.SqlClient;
using Xunit;

// 258_part: Admin/Dashboard.aspx, a dashboard over a process's customers and calls, built from its fields.
public class Part258Tests
{
    [Fact]
    public void OpeningADashboardBuildsTheNextPopupDashboardsQuery()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "D" + System.Guid.NewGuid().ToString("N")[..8]);
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name, Branch_Id) VALUES ('9811122222', 'Meena', 0)");
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Phone_No, Campaign_Id) SELECT Master_Id, Phone_No, 1 FROM Process_{pid}_Master");
        string first = Site.Scalar("INSERT INTO Dashboard_Master (Dashboard_Name, Process_Id, Refresh_Interval, IsEditable, Only_Last_Call_Log, Auto_Popup) VALUES ('Opened', @p, 0, 0, 1, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        string next = Site.Scalar("INSERT INTO Dashboard_Master (Dashboard_Name, Process_Id, Refresh_Interval, IsEditable, Only_Last_Call_Log, Auto_Popup) VALUES ('Customers', @p, 0, 0, 1, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        Site.Query("INSERT INTO Dashboard_Details (Dashboard_Id, Field_Name, Field_Type, Function_Name, Display_Name, Order_By, Criteria, Visible_Field) VALUES (@d, 'Customer_Name', 'Text', '--Select--', 'Name', 1, '', 1)", new SqlParameter("@d", next));
        site.Get("Admin/Dashboard.aspx?DashboardId=" + first);
        Assert.Contains(": Customers", site.Html);
        Assert.Contains("DashBoard.aspx?DashboardId=" + next, site.Html);
        site.Get("Admin/Dashboard.aspx");
        Assert.Contains("Meena", site.Html);
    }

    // A field's criterion of two values joined by OR keeps both inside its group.
    [Fact]
    public void ACriterionWithOrShowsEitherValue()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "D" + System.Guid.NewGuid().ToString("N")[..8]);
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name, Branch_Id) VALUES ('9811122222', 'MEENA', 0), ('9811133333', 'RAVI', 0), ('9811144444', 'ASHA', 0)");
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Phone_No, Campaign_Id) SELECT Master_Id, Phone_No, 1 FROM Process_{pid}_Master");
        string first = Site.Scalar("INSERT INTO Dashboard_Master (Dashboard_Name, Process_Id, Refresh_Interval, IsEditable, Only_Last_Call_Log, Auto_Popup) VALUES ('Opened', @p, 0, 0, 1, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        string next = Site.Scalar("INSERT INTO Dashboard_Master (Dashboard_Name, Process_Id, Refresh_Interval, IsEditable, Only_Last_Call_Log, Auto_Popup) VALUES ('Customers', @p, 0, 0, 1, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        Site.Query("INSERT INTO Dashboard_Details (Dashboard_Id, Field_Name, Field_Type, Function_Name, Display_Name, Order_By, Criteria, Visible_Field) VALUES (@d, 'Customer_Name', 'Text', '--Select--', 'Name', 1, @c, 1)", new SqlParameter("@d", next), new SqlParameter("@c", "'MEENA' OR 'RAVI'"));
        site.Get("Admin/Dashboard.aspx?DashboardId=" + first);
        site.Get("Admin/Dashboard.aspx");
        Assert.Contains("MEENA", site.Html);
        Assert.Contains("RAVI", site.Html);
        Assert.DoesNotContain("ASHA", site.Html);
    }
}
