using System.Data.SqlClient;
using Xunit;

// 553_part: elmeliagaddilead.aspx, a lead API by process and campaign name that takes the lead only with the API key,
// a customer id known in Process_221_Master, a name, a valid e-mail and an open/closed status; the query's fields go
// into the process's master and the lead into the campaign.
public class Part553Tests
{
    [Fact]
    public void TakesAValidLeadIntoTheProcess()
    {
        var site = Part043Tests.SignedInAdmin();
        string name = "T" + Guid.NewGuid().ToString("N")[..10], phone = "97" + Random.Shared.Next(10000000, 99999999);
        int pid = Part074Tests.CreateProcess(site, name), cust = Random.Shared.Next(100000, 999999);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD apikey varchar(50), custId varchar(20), name varchar(50), email varchar(100), status varchar(20)");
        Site.Table("Process_221_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, CustomerId int");
        Site.Query("INSERT INTO Process_221_Master (CustomerId) VALUES (@c)", new SqlParameter("@c", cust));
        int cid = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id) VALUES (@n, @p); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name + "C"), new SqlParameter("@p", pid)));
        string query = $"elmeliagaddilead.aspx?Process={name}&Campaign={name}C&PhoneNo={phone}&apikey=YOUR_API_KEY&custId={cust}&name=Ravi Kumar&status=open";

        Assert.Equal("Invalid Customer Id", new Site().Get(query.Replace($"custId={cust}", "custId=1")));
        Assert.Equal("Please enter a valid email", new Site().Get(query + "&email=ravi@"));
        Assert.Equal("Success", new Site().Get(query + "&email=ravi@mail.in"));

        var row = Site.Query($"SELECT Master_Id, name, email, status FROM Process_{pid}_Master WHERE Phone_No = @p", new SqlParameter("@p", phone)).Rows[0];
        Assert.Equal("Ravi Kumar|ravi@mail.in|open", $"{row[1]}|{row[2]}|{row[3]}");
        Assert.Equal(cid, Convert.ToInt32(Site.Scalar($"SELECT Campaign_Id FROM Campaign_{pid}_Mapping WHERE Customer_Id = @m", new SqlParameter("@m", row[0]))));
    }

    // The API key is the caller's credential, not a field of the lead: a process master without such a column takes it.
    [Fact]
    public void TheApiKeyIsNoFieldOfTheLead()
    {
        var site = Part043Tests.SignedInAdmin();
        string name = "T" + Guid.NewGuid().ToString("N")[..10], phone = "97" + Random.Shared.Next(10000000, 99999999);
        int pid = Part074Tests.CreateProcess(site, name), cust = Random.Shared.Next(100000, 999999);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD custId varchar(20), name varchar(50), status varchar(20)");
        Site.Table("Process_221_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, CustomerId int");
        Site.Query("INSERT INTO Process_221_Master (CustomerId) VALUES (@c)", new SqlParameter("@c", cust));
        Site.Query("INSERT INTO Campaign_Master (Campaign_Name, Process_Id) VALUES (@n, @p)", new SqlParameter("@n", name + "C"), new SqlParameter("@p", pid));
        Assert.Equal("Success", new Site().Get($"elmeliagaddilead.aspx?Process={name}&Campaign={name}C&PhoneNo={phone}&apikey=YOUR_API_KEY&custId={cust}&name=Ravi Kumar&status=open"));
        Assert.Equal("Ravi Kumar", Site.Scalar($"SELECT name FROM Process_{pid}_Master WHERE Phone_No = @p", new SqlParameter("@p", phone)));
    }
}
