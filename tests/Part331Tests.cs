using System.Data.SqlClient;
using Xunit;

// 331_part: Evladex/UpdateEvladex.aspx (Evladex_UpdateEvladex), the API that stops calling a lead or sets its disposition by payment id.
public class Part331Tests
{
    [Fact]
    public void StopCallbackStopsCallingTheLeadOfThePayment()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD PaymentId varchar(50)");
        int fileId = Convert.ToInt32(Site.Scalar("SELECT TOP 1 File_Id FROM File_Master"));
        int master = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, PaymentId) VALUES ('9876543210', 'PAY1'); SELECT SCOPE_IDENTITY()"));
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Stop_Calling) VALUES (1, {master}, {fileId}, 0)");
        var url = $"Evladex/UpdateEvladex.aspx?Pid={pid}&Cid=1&PhoneNo=9876543210&RequestFor=STOPCALLBACK&PaymentId=";
        Assert.Equal("Fail", site.Get(url + "OTHER"));
        Assert.Equal("Success", site.Get(url + "PAY1"));
        Assert.True(Convert.ToBoolean(Site.Scalar($"SELECT Stop_Calling FROM Campaign_{pid}_Mapping WHERE Customer_Id = {master}")));
        Assert.Equal("Disposition value Required", site.Get(url.Replace("STOPCALLBACK", "SETDISPOSITION") + "PAY1&Disposition="));
    }
}
