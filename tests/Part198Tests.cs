using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 198_part: Admin/DratelioClinic.aspx, the confirmed orders of Process 2 (its code names pid 2), ticked and dispatched.
public class Part198Tests
{
    [Fact]
    public void TickedOrderIsDispatchedAndLeavesTheList()
    {
        var admin = Part043Tests.SignedInAdmin();
        Part092Tests.Process2Tables("Name,Package,Post,District,state,pincode,OrderId,Order_on_Dashboard");
        var phone = "97" + DateTime.Now.Ticks % 100000000;
        int mid = Convert.ToInt32(Site.Scalar("INSERT INTO Process_2_Master (Phone_No, Name, OrderId) VALUES (@p, 'Ravi', 'OD198'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Process_2_Log (Master_Id, SrNo, Phone_No, Campaign_Id, Start_Time, CallStatus) VALUES (@m, 3, @p, 1, GETDATE(), 'Book Order'), (@m, 3, @p, 1, GETDATE(), 'Confirm order')",
            new SqlParameter("@m", mid), new SqlParameter("@p", phone));

        admin.Get("Admin/DratelioClinic.aspx");
        Assert.Contains("<th scope=\"col\">Remarks</th>", admin.Html);
        admin.PostBack(new() { ["btnupdate"] = "Dispatch" });
        Assert.Contains("Please select atleast one record", admin.Html);
        var row = admin.Html.Split("<tr").Single(r => r.Contains($"<td>{mid}</td>"));
        admin.PostBack(new() { [Regex.Match(row, @"name=""(grdcontent\$ctl\d+\$chkCtrl)""").Groups[1].Value] = "on", ["btnupdate"] = "Dispatch" });
        Assert.Contains("Update Succesfully", admin.Html);
        Assert.DoesNotContain($"<td>{mid}</td>", admin.Html);
        var last = Site.Query("SELECT TOP 1 CallStatus, SrNo, Phone_No FROM Process_2_Log WHERE Master_Id = @m ORDER BY Log_Id DESC", new SqlParameter("@m", mid)).Rows[0];
        Assert.Equal("Dispatch order", last["CallStatus"]);
        Assert.Equal(phone, last["Phone_No"]);
    }
}
