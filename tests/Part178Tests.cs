using System.Data.SqlClient;
using Xunit;

// AgentDashBoardPreview.aspx: the agent console's dashboard tab; it opens on a dashboard and builds its search
// fields. Listing the records needs the agent's session, which the agent sign-in (stopped at the licence) never gives.
public class Part178Tests
{
    [Fact]
    public void DashboardOpensWithItsSearchFields()
    {
        var name = "Db" + Guid.NewGuid().ToString("N")[..8];
        var id = Site.Scalar("INSERT INTO Dashboard_Master (Dashboard_Name, Process_Id, Refresh_Interval, IsEditable, Only_Last_Call_Log, Show_In_New_Window, Auto_Popup) VALUES (@n, 1, 0, 1, 0, 0, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name));
        Site.Query("INSERT INTO Dashboard_SearchFields (Dashboard_Id, Field_Name, Field_Type, Control_Type, Display_Field, Default_Operator, Allow_Null, By_Other_DB) VALUES (@d, 'Customer_Name', 'Text', 'Text Box', '', '--Select--', 1, 0)", new SqlParameter("@d", id));
        var html = new Site().Get("AgentDashBoardPreview.aspx?DashboardId=" + id);
        Assert.Contains("<option selected=\"selected\" value=\"" + id + "\">" + name + "</option>", html);
        Assert.Contains("Customer Name:", html);
        Assert.Contains("id=\"Customer_Name\"", html);
    }
}
