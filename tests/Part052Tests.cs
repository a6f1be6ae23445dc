using System.Net;
using Xunit;

// Magic_Bricks/ExecuteURL.aspx: passes a lead (and the brokers it is interested in) to the portal's URLs (MagicBricksURL).
[Collection("Outside")]
public class Part052Tests
{
    [Fact]
    public void LeadIsSentOncePerProjectAndOncePerBroker()
    {
        var t = "MB" + Guid.NewGuid().ToString("N")[..8];
        Site.Query($"CREATE TABLE {t}_Lead (Master_Id int IDENTITY(1,1) PRIMARY KEY, Customer_Name varchar(50), Email_Id varchar(50), Phone_No varchar(20), Last_Projects varchar(50), Property_Type varchar(20), Locality varchar(20), City varchar(20), Time_Frame_To_Buy varchar(20))");
        Site.Query($"CREATE TABLE {t}_Broker (Master_Id int IDENTITY(1,1) PRIMARY KEY, User_Ref_Number varchar(20))");
        Site.Query($"INSERT INTO {t}_Lead (Customer_Name,Email_Id,Phone_No,Last_Projects,Property_Type,Locality,City) VALUES ('Asha','a@mail.example','9000','P1,P2','Flat','Baner','Pune')");
        Site.Query($"INSERT INTO {t}_Broker (User_Ref_Number) VALUES ('R77')");
        using var portal = new Outside("", "http://127.0.0.1:8097/bricks/");

        new Site().Get($"Magic_Bricks/ExecuteURL.aspx?MasterId=1&DeveloperTable=x&MasterTable={t}_Lead&SiteVisitProjects=P2&BrokerIntrested=1&BrokerTable={t}_Broker");

        Assert.True(SpinWait.SpinUntil(() => portal.Requests.Count == 3, 5000));
        var seen = portal.Requests.Select(r => WebUtility.UrlDecode(r.Path)).ToList();
        Assert.Contains(seen, u => u.StartsWith("/bricks/callCentreConnect.html?name=Asha") && u.Contains("projectId= P1") && u.Contains("Site Visit required no"));
        Assert.Contains(seen, u => u.Contains("projectId= P2") && u.Contains("Site Visit required yes"));
        Assert.Contains(seen, u => u.StartsWith("/bricks/callCentreConnectBroker.html?name=Asha") && u.Contains("referenceId= R77"));
    }

    // The message and fields of the project link sent for a lead of the given locality and time frame, decoded.
    static string Sent(string locality, string timeFrame)
    {
        var t = "MB" + Guid.NewGuid().ToString("N")[..8];
        Site.Query($"CREATE TABLE {t}_Lead (Master_Id int IDENTITY(1,1) PRIMARY KEY, Customer_Name varchar(50), Email_Id varchar(50), Phone_No varchar(20), Last_Projects varchar(50), Property_Type varchar(20), Locality varchar(20), City varchar(20), Time_Frame_To_Buy varchar(20))");
        Site.Query($"INSERT INTO {t}_Lead (Customer_Name,Email_Id,Phone_No,Last_Projects,Property_Type,Locality,City,Time_Frame_To_Buy) VALUES ('Asha','a@mail.example','9000','P1','Flat',@l,'Pune',@f)",
            new System.Data.SqlClient.SqlParameter("@l", locality), new System.Data.SqlClient.SqlParameter("@f", timeFrame));
        using var portal = new Outside("", "http://127.0.0.1:8097/bricks/");
        new Site().Get($"Magic_Bricks/ExecuteURL.aspx?MasterId=1&DeveloperTable=x&MasterTable={t}_Lead&SiteVisitProjects=P1");
        Assert.True(SpinWait.SpinUntil(() => portal.Requests.Count == 1, 5000));
        return System.Web.HttpUtility.ParseQueryString(portal.Requests[0].Path.Split('?')[1])["message"];
    }

    [Fact]
    public void MessageNamesTheLeadsTimeFrame()
    {
        Assert.Equal("I am looking to buy a Flat in Baner,Pune. Required 3 months , Site Visit required yes. Please call. Warm Regards.", Sent("Baner", "3 months"));
    }

    [Fact]
    public void ValuesKeepTheirAmpersands()
    {
        Assert.Contains(" in Baner & Aundh,Pune.", Sent("Baner & Aundh", "3 months"));
    }
}
