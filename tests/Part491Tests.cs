using System.Data.SqlClient;
using Xunit;

// 491_part: Admin/UpdateProcess.aspx sets a process's calling order from its master fields' Asc/Desc.
public class Part491Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SavesTheCallingOrderOfAProcess()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("UPDATE Process_Master SET Calling_Order_By_New = 'Asc' WHERE Pid = @p AND Field_Name = 'Customer_Name';" +
            "INSERT INTO Process_Rights (Process_Id, User_Id, View_Report) VALUES (@p, '1', 'True')", new SqlParameter("@p", pid));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/UpdateProcess.aspx");
        site.PostBack(new() { [P + "ddlProcess"] = pid.ToString() }, P + "ddlProcess");
        site.PostBack(new() { [P + "GridView1$ctl02$Calling_Order_By_New"] = "Desc", [P + "btnSave.x"] = "2", [P + "btnSave.y"] = "2" });
        Assert.Contains("Record Save successfully !!", site.Html);
        Assert.Equal("Customer_Name Desc", Site.Scalar("SELECT Calling_Order_By FROM Process WHERE Pid = @p", new SqlParameter("@p", pid)));
        Assert.Equal("Desc", Site.Scalar("SELECT Calling_Order_By_New FROM Process_Master WHERE Pid = @p AND Field_Name = 'Customer_Name'", new SqlParameter("@p", pid)));
    }
}
