using System.Data.SqlClient;
using Xunit;

// 581_part: deliverystatus.aspx searches the policies of process 5 by phone or policy number.
public class Part581Tests
{
    const string Columns = "Policy_No,Proposer_Name,Policy_Booked_Date,Product_Name,Premium,Agent,POD_NO,Dispatch_Date,Delivery_Status,Courier_Comp,courier_contact";

    [Fact]
    public void FindsThePolicyByItsNumber()
    {
        Site.Table("Process_5_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16)", Columns);
        var policy = "POL" + Random.Shared.Next(1000000, 9999999);
        Site.Query("INSERT INTO Process_5_Master (Phone_No, Policy_No, Proposer_Name, Delivery_Status) VALUES (@p, @n, 'Kiran', 'Delivered')",
            new SqlParameter("@p", "96" + Random.Shared.Next(10000000, 99999999)), new SqlParameter("@n", policy));
        var site = new Site();
        site.Get("deliverystatus.aspx");
        var html = site.PostBack(new() { ["txtPolicyNo"] = policy, ["btnSearch"] = "Search" });
        Assert.Contains(policy, html);
        Assert.Contains("Kiran", html);
        Assert.Contains("Delivered", html);
        Assert.Contains("required to search", site.PostBack(new() { ["txtPolicyNo"] = "", ["btnSearch"] = "Search" }));
    }
}
