using System.Data.SqlClient;
using Xunit;

// AfterSaveExecuteURL.aspx: a customer's developer requests of today are sent to the portal as links and logged.
[Collection("Outside")]
public class Part477Tests
{
    [Fact]
    public void TodaysDeveloperRequestIsSentAndLogged()
    {
        Site.Table("Process_158_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Customer_Name varchar(50), Email_Id varchar(50), Phone_No varchar(20), Property_Type varchar(50), Locality varchar(50), City varchar(50), Time_Frame_To_Buy varchar(50)");
        Site.Table("Process_159_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, User_Ref_Number int");
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_158_Master (Customer_Name, Phone_No, Property_Type, Locality, City) VALUES ('Meera', '9800000477', 'Flat', 'North', 'Pune'); SELECT SCOPE_IDENTITY()"));
        Site.Query("DELETE Developer_Request WHERE Customer_Id = @m; INSERT INTO Developer_Request (Customer_Id, Project_Id, Request_Date) VALUES (@m, 77, GETDATE())", new SqlParameter("@m", id)); // another test's requests may name this id
        using var portal = new Outside("{}");
        new Site().Get("AfterSaveExecuteURL.aspx?MasterId=" + id);
        var sent = Assert.Single(portal.Requests);
        Assert.StartsWith("/bricks/callCentreConnect.html?name=Meera", sent.Path);
        Assert.Contains("projectId=77", sent.Path);
        Assert.Contains("contactNum=9800000477", (string)Site.Scalar("SELECT API_String FROM Developer_API_Request WHERE Master_Id = @m", new SqlParameter("@m", id)));
    }

    [Fact]
    public void MessageNamesTheTimeFrame()
    {
        Site.Table("Process_158_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Customer_Name varchar(50), Email_Id varchar(50), Phone_No varchar(20), Property_Type varchar(50), Locality varchar(50), City varchar(50), Time_Frame_To_Buy varchar(50)");
        var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_158_Master (Customer_Name, Phone_No, Property_Type, Locality, City, Time_Frame_To_Buy) VALUES ('Meera', '9800000477', 'Flat', 'North', 'Pune', '6 months'); SELECT SCOPE_IDENTITY()"));
        Site.Query("DELETE Developer_Request WHERE Customer_Id = @m; INSERT INTO Developer_Request (Customer_Id, Project_Id, Request_Date) VALUES (@m, 77, GETDATE())", new SqlParameter("@m", id));
        using var portal = new Outside("{}");
        new Site().Get("AfterSaveExecuteURL.aspx?MasterId=" + id);
        Assert.Contains("message=I am looking to buy a Flat, in North,Pune. Required 6 months . Please call.", Uri.UnescapeDataString(Assert.Single(portal.Requests).Path));
    }
}
