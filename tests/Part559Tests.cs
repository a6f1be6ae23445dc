using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 559_part: Admin/DratelioClinic_new.aspx, process 2's package orders still confirmed (Package_Order, Package_Log):
// ticked orders are dispatched or rejected, each change logged, or sent to the print view (Admin/ViewPrint_new.aspx, 323's page).
public class Part559Tests
{
    [Fact]
    public void TickedOrdersAreRejectedOrPrinted()
    {
        var admin = Part043Tests.SignedInAdmin();
        Part092Tests.Process2Tables("thane,Address,Name,CO_SO_Ms,House_No_Ward_No_Gali_No_Mohalla,Landmark_Near,Village,Post,District,state,pincode,Master_Remarks");
        string tag = "P" + Random.Shared.Next(100000, 999999);
        var ids = new[] { "A", "B", "C" }.Select(s =>
        {
            int mid = Convert.ToInt32(Site.Scalar("INSERT INTO Process_2_Master (Phone_No, Name) VALUES ('9700055900', @n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", tag + s)));
            Site.Query("INSERT INTO package_order (order_id, master_id, package_name, amount, status, order_dt) VALUES (@o, @m, 'Gold', 999, 'Confirm order', GETDATE());" +
                "INSERT INTO package_log (master_id, order_id, status, modify_status_date) VALUES (@m, @o, 'Confirm order', GETDATE())", new SqlParameter("@o", tag + s), new SqlParameter("@m", mid));
            return mid;
        }).ToArray();
        string Tick(int mid) => Regex.Match(admin.Html.Split("<tr").Single(r => r.Contains($"<td>{mid}</td>")), @"name=""(grdcontent\$ctl\d+\$chkCtrl)""").Groups[1].Value;

        admin.Get("Admin/DratelioClinic_new.aspx");
        admin.PostBack(new() { ["btndelete"] = "Reject" });
        Assert.Contains("Please select atleast one record", admin.Html);
        admin.PostBack(new() { [Tick(ids[0])] = "on", [Tick(ids[1])] = "on", ["btndelete"] = "Reject" });
        Assert.Contains("Update Succesfully", admin.Html);
        Assert.DoesNotContain($"<td>{ids[0]}</td>", admin.Html);
        Assert.Equal(2, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM package_order WHERE order_id IN (@a, @b) AND status = 'Reject order'", new SqlParameter("@a", tag + "A"), new SqlParameter("@b", tag + "B"))));
        Assert.Equal("Reject order", Site.Scalar("SELECT TOP 1 status FROM package_log WHERE order_id = @a ORDER BY id DESC", new SqlParameter("@a", tag + "A")));

        admin.PostBack(new() { [Tick(ids[2])] = "on", ["btnprint"] = "Print" });
        Assert.EndsWith("/Admin/ViewPrint_new.aspx", admin.Address.AbsolutePath);
        Site.Query("DELETE FROM package_order WHERE order_id LIKE @t; DELETE FROM package_log WHERE order_id LIKE @t", new SqlParameter("@t", tag + "%"));
    }
}
