using System.Data.SqlClient;
using Xunit;

// 219_part: Evladex/ZendeLixApi.aspx, a lead from a publisher into process 1, in the publisher's campaign; once a day.
public class Part219Tests
{
    [Fact]
    public void APublishersLeadLandsOnceADayInItsCampaign()
    {
        Part011Tests.Process1Tables("Publisher varchar(50)");
        var phone = "96" + DateTime.Now.ToString("HHmmssfff")[..8];
        var site = new Site();
        Assert.Equal("publisher required.", site.Get("Evladex/ZendeLixApi.aspx?PhoneNo=" + phone));
        Assert.Equal("Success", site.Get("Evladex/ZendeLixApi.aspx?PhoneNo=" + phone + "&Publisher=PACrossSell&Customer_Name=Ravi"));
        Assert.Equal("Record Already exists.", site.Get("Evladex/ZendeLixApi.aspx?PhoneNo=" + phone + "&Publisher=PACrossSell"));

        var row = Site.Query("SELECT Customer_Name, Publisher, Campaign_Id FROM Process_1_Master JOIN Campaign_1_Mapping ON Customer_Id = Master_Id WHERE Phone_No = @p", new SqlParameter("@p", phone));
        Assert.Equal(new object[] { "Ravi", "PACrossSell", 20 }, row.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
    }

    [Fact]
    public void AValueWithAnAmpersandIsStoredWhole()
    {
        Part011Tests.Process1Tables("Publisher varchar(50)");
        var phone = "97" + DateTime.Now.ToString("HHmmssfff")[..8];
        Assert.Equal("Success", new Site().Get("Evladex/ZendeLixApi.aspx?PhoneNo=" + phone + "&Publisher=PACrossSell&Customer_Name=Ravi%20%26%20Sons"));
        Assert.Equal("Ravi & Sons", Site.Scalar("SELECT Customer_Name FROM Process_1_Master WHERE Phone_No = @p", new SqlParameter("@p", phone)));
    }
}
