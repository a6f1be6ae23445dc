using System.Data.SqlClient;
using Xunit;

// 328_part: MoreDetails.aspx, a read-only view of one master record of a process, laid out by its fields.
public class Part328Tests
{
    [Fact]
    public void TheRecordIsShownInItsFields()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("UPDATE Process SET No_Of_Master_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        // Unique_Id is a master field that the process defines (a customer's own key), added here as such a process has it.
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD Unique_Id varchar(30)");
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name, Unique_Id) VALUES ('9800011111', 'Ravi Kumar', 'U-77')");
        var html = new Site().Get($"MoreDetails.aspx?Type=Customer&Pid={pid}&Id=U-77");
        Assert.Contains("Customer Name   :", html);
        Assert.Matches("id=\"Customer_Name\"[^>]*value=\"Ravi Kumar\"|value=\"Ravi Kumar\"[^>]*id=\"Customer_Name\"", html);
    }
}
