using System.Data.SqlClient;
using Xunit;

// 335_part: BravaLor.aspx, a customer's sales (getCustomerSalesData) shown by phone number.
public class Part335Tests
{
    [Fact]
    public void ShowsTheCustomersSales()
    {
        var phone = "9" + Random.Shared.Next(100000000, 999999999);
        Site.Query("INSERT INTO Customer_Sales_Data(Phone_No,Sale_Date,Product,Amount) VALUES(@p,GETDATE(),'Gold Card','500')", new SqlParameter("@p", phone));
        var html = new Site().Get("BravaLor.aspx?PhoneNo=" + phone);
        Assert.Contains("<td>Gold Card</td><td>500</td>", html);
    }
}
