using System.Data.SqlClient;
using Xunit;

// 243_part: Magic_Bricks/melvariosSearchPage.aspx: for a customer record, the brokers and projects of the settings'
// tables that match the search; the ones ticked are requested for the customer.
public class Part243Tests
{
    // The settings row and its tables, with one broker and one live project in a new city; returns the ids.
    static (string City, object Broker, object Project, int Customer) Setup()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'T243_Developer') BEGIN"
            + " CREATE TABLE T243_Broker (Master_Id int IDENTITY(1,1) PRIMARY KEY, First_Name varchar(50), Last_Name varchar(50), Broker_Company_Name varchar(50), Property_Type varchar(50), City varchar(50), Locality varchar(50), IsActive bit, Broker_Count int);"
            + " CREATE TABLE T243_Developer (Master_Id int IDENTITY(1,1) PRIMARY KEY, Project_Id int, Advertiser_Name varchar(50), Project_Name varchar(50), Developer_Name varchar(50), Property_Types_Available varchar(50), City varchar(50), Locality varchar(50), Bedroom varchar(10), Min_Price decimal(18,2), Max_Price decimal(18,2), Suburb varchar(50), Min_Area varchar(10), Max_Area varchar(10), Possession_Date varchar(10), Possession_Status varchar(50), Project_Link varchar(100), Nearby_Localities varchar(100), Project_USP varchar(100), Amenities varchar(100), Status varchar(10), IsActive bit, Monthly_Target int, Developer_Count int);"
            + " CREATE TABLE T243_Customer (Master_Id int IDENTITY(1,1) PRIMARY KEY, Last_Projects varchar(100), Intrested_Projects_Search varchar(200)) END;"
            + " DELETE FROM Canon_MelvaRio_Settings;"
            + " INSERT INTO Canon_MelvaRio_Settings (Broker_Records, Broker_Table_Name, Developer_Records, Developer_Table_Name, Leads_Per_Day, Process_Table_Name, Locality_Table_Name, Montly_Target_Per, Max_Developer_Records, Budget_Per)"
            + " VALUES (2, 'T243_Broker', 3, 'T243_Developer', '5', 'T243_Customer', 'T243_Developer', '100', '4', '0')");
        var city = "C" + DateTime.Now.Ticks % 100000000;
        var broker = Site.Scalar("INSERT INTO T243_Broker (First_Name, Property_Type, City, IsActive) VALUES ('Asha', 'Flat', @c, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@c", city));
        var project = Site.Scalar("INSERT INTO T243_Developer (Project_Id, Project_Name, City, Locality, IsActive, Monthly_Target, Status) VALUES (77, 'Green Acres', @c, 'North', 1, 10, 'Live'); SELECT SCOPE_IDENTITY()", new SqlParameter("@c", city));
        return (city, broker, project, Convert.ToInt32(Site.Scalar("INSERT INTO T243_Customer (Last_Projects) VALUES (NULL); SELECT SCOPE_IDENTITY()")));
    }

    [Fact]
    public void TickedBrokerAndProjectAreRequested()
    {
        var (city, broker, project, customer) = Setup();

        var site = new Site();
        site.Get("Magic_Bricks/melvariosSearchPage.aspx?Master_Id=" + customer + "&City=" + city);
        Assert.Contains("Green Acres", site.Html);
        site.PostBack(new() { ["gvData1$ctl02$CheckBox1"] = "on", ["gvData2$ctl02$CheckBox2"] = "on", ["gvData2$ctl02$txtRemarks"] = "call back", ["btnSubmit"] = "Submit" });

        Assert.Contains("Details submited successfully!!", site.Html);
        Assert.Equal(broker.ToString(), Site.Scalar("SELECT Broker_Id FROM Broker_Request WHERE Customer_Id = @m", new SqlParameter("@m", customer)).ToString());
        Assert.Equal("call back", Site.Scalar("SELECT Remarks FROM Developer_Request WHERE Customer_Id = @m AND Developer_Id = @d", new SqlParameter("@m", customer), new SqlParameter("@d", project)));
        Assert.Equal("77", Site.Scalar("SELECT Last_Projects FROM T243_Customer WHERE Master_Id = @m", new SqlParameter("@m", customer)));
    }

    [Fact]
    public void ProjectNamesAreCompleted()
    {
        Setup();
        Assert.Contains("\"Green Acres\"", new Site().PostJson("Magic_Bricks/melvariosSearchPage.aspx/GetCompletionList", "{\"prefixText\":\"Green\",\"count\":10,\"contextKey\":\"\"}"));
    }
}
