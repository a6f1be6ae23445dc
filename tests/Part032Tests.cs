using Xunit;

// AfterSaveSelrarel.aspx: after a record is saved, its listing is uploaded to the property portal.
[Collection("Outside")]
public class Part032Tests
{
    [Fact]
    public void SavedListingIsUploadedToThePortal()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "P32" + Guid.NewGuid().ToString("N")[..8]);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD " + string.Join(", ", ("User_Type,Property_Info,Property_Type,CategoryId,SubcategoryId,Sector,Name,E_Mail_Address,Mobile_Number," +
            "City,Pincode,Present_Address,Property_Address,Property_Description,Project_Name,Unit,Regular_Price,Demand").Split(',').Select(c => c + " varchar(100)")));
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, User_Type, Name, Mobile_Number, Demand) VALUES ('9811111111', 'Owner', 'Asha', '9811111111', '5000000'); SELECT SCOPE_IDENTITY()");
        using var portal = new Outside("{\"status\":\"ok\"}");
        var site = new Site();
        site.Get($"AfterSaveSelrarel.aspx?ProcessId={pid}&MasterId={id}");
        var sent = Assert.Single(portal.Requests);
        Assert.Equal("/API/uploadProperty.php", sent.Path);
        Assert.Contains("\"userType\":\"Owner\"", sent.Body);
        Assert.Contains("\"sellingPrice\":\"5000000\"", sent.Body);
        Assert.StartsWith("{&quot;status&quot;:&quot;ok&quot;}", site.Html);
    }
}
