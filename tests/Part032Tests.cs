using Xunit;

// AfterSaveSelrarel.aspx: after a record is saved, its listing is uploaded to the property portal.
[Collection("Outside")]
public class Part032Tests
{
    [Fact]
    public void SavedListingIsUploadedToThePortal()
    {
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_32_Master')
            CREATE TABLE Process_32_Master (Master_Id int IDENTITY(1,1) PRIMARY KEY, User_Type varchar(50), Property_Info varchar(50), Property_Type varchar(50),
            CategoryId varchar(10), SubcategoryId varchar(10), Sector varchar(50), Name varchar(50), E_Mail_Address varchar(50), Mobile_Number varchar(20),
            City varchar(50), Pincode varchar(10), Present_Address varchar(100), Property_Address varchar(100), Property_Description varchar(200),
            Project_Name varchar(50), Unit varchar(10), Regular_Price varchar(20), Demand varchar(20))");
        var id = Site.Scalar("INSERT INTO Process_32_Master (User_Type, Name, Mobile_Number, Demand) VALUES ('Owner', 'Asha', '9811111111', '5000000'); SELECT SCOPE_IDENTITY()");
        using var portal = new Outside("{\"status\":\"ok\"}");
        var site = new Site();
        site.Get("AfterSaveSelrarel.aspx?ProcessId=32&MasterId=" + id);
        var sent = Assert.Single(portal.Requests);
        Assert.Equal("/API/uploadProperty.php", sent.Path);
        Assert.Contains("\"userType\":\"Owner\"", sent.Body);
        Assert.Contains("\"sellingPrice\":\"5000000\"", sent.Body);
        Assert.StartsWith("{&quot;status&quot;:&quot;ok&quot;}", site.Html);
    }
}
