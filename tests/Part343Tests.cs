using System.Data.SqlClient;
using Xunit;

// 343_part: evvemexaftersave.aspx posts the saved customer of a call log (process 5, as the code names it) to the dialer API.
[Collection("Outside")]
public class Part343Tests
{
    [Fact]
    public void PostsTheCustomerOfTheLog()
    {
        Site.Table("Process_5_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), Customer_Name, City_Name, State_Name");
        Site.Table("Process_5_Log", "Log_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Master_Id int");
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_5_Master (Phone_No, Customer_Name, City_Name, State_Name) VALUES ('9834300343', 'Asha', 'Pune', 'MH'); SELECT SCOPE_IDENTITY()"));
        int log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_5_Log (Master_Id) VALUES (@m); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
        using var api = new Outside("{\"Status\":\"OK\"}");
        Assert.StartsWith("{\"Status\":\"OK\"}", new Site().Get($"evvemexaftersave.aspx?LogId={log}"));
        var sent = api.Requests.Single();
        Assert.Equal("/Evvemex_Integration/API/PostDialerDetails", sent.Path);
        Assert.Equal($"[{{\"CustomerCode\":\"{master}\",\"CustomerName\":\"Asha\",\"City\":\"Pune\",\"State\":\"MH\",\"MobileNo\":\"9834300343\"}}]", sent.Body);
    }
}
