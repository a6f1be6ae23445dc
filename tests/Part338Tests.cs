using System.Data.SqlClient;
using Xunit;

// 338_part: what its copies of CallTransfer add, moved into the built class (338_part/src/CallTransfer.CrossProcessSearch.aspx.cs): the
// call page's searches of the customer's other processes (master data in process 185, service history in 192), and
// its Page_Init, which hands the page's script the SignalR flag and the process's auto-save interval. The dealer
// search's state list is filled once the agent's process is found, behind the agent sign-in.
public class Part338Tests
{
    [Fact]
    public void SearchesTheMasterDataAndServiceHistory()
    {
        Part092Tests.KeepPid(185);
        Part092Tests.KeepPid(192);
        Site.Table("Process_185_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Customer_Name varchar(50), Mobile_No varchar(16), Model varchar(30), Vin varchar(30), State varchar(30), Invoice_Date_Sale datetime, Dealer_Name varchar(50)");
        Site.Table("Process_192_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Customer_Name varchar(50), Mobile_No varchar(16), RO_DATE datetime, Model varchar(30), Colour varchar(20), Vin varchar(30), Service_Description varchar(100), Registration_No varchar(20)");
        var id = Random.Shared.Next(100000, 999999).ToString();
        Site.Query("INSERT INTO Process_185_Master (Customer_Name, Mobile_No, Model, Vin) VALUES ('Ravi', @m1, 'Magnite', @v1); INSERT INTO Process_185_Master (Customer_Name, Mobile_No, Model, Vin) VALUES ('Sita', @m2, 'Kicks', @v2);"
            + "INSERT INTO Process_192_Master (Customer_Name, Mobile_No, Vin, Service_Description, Registration_No) VALUES ('Ravi', @m1, @v1, 'First service', @r)",
            new SqlParameter("@m1", "98" + id + "01"), new SqlParameter("@m2", "98" + id + "02"), new SqlParameter("@v1", "VIN" + id + "A"), new SqlParameter("@v2", "VIN" + id + "B"), new SqlParameter("@r", "MH12" + id));
        var site = Part043Tests.SignedInAdmin();
        site.Get("CallTransfer.aspx");
        var form = site.Html;
        site.PostBack(new() { ["txtMasterDataMobileNo"] = "98" + id + "01", ["btnSearchMasterData"] = "Search" });
        Assert.Contains("VIN" + id + "A", site.Html);
        Assert.DoesNotContain("VIN" + id + "B", site.Html);
        site.Html = form;
        site.PostBack(new() { ["txtServiceRegistrationNo"] = id, ["btnSearchServiceHistory"] = "Search" });
        Assert.Contains("First service", site.Html);
    }

    [Fact]
    public void PageInitHandsTheScriptItsSettings()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("CallTransfer.aspx");
        Assert.Contains("id=\"UsingSignalr\" name=\"UsingSignalr\" value=\"false\"", site.Html);
        Assert.Contains("id=\"AutoSaveTimeInterval\" name=\"AutoSaveTimeInterval\" value=\"0\"", site.Html);
    }
}
