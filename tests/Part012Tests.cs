using System.Text;
using Xunit;

// JalraBex/blinedtransferapi.aspx?RequestFor=REDIRECT: blind-transfers an agent's call to a number, with its log.
[Collection("Outside")]
public class Part012Tests
{
    static string Call(string body) =>
        new Site().Post("JalraBex/blinedtransferapi.aspx?RequestFor=REDIRECT", new StringContent(body, Encoding.UTF8));

    [Fact]
    public void AgentOnCallIsTransferredAndTheRequestLogged()
    {
        // agent12 on an incoming call at extension 912; the PBX first at an address where nothing listens, then at the stand-in.
        if (Site.Scalar("SELECT Extention_No FROM Admin_Extention_Master WHERE Extention_No = '912'") == null)
            Site.Query("INSERT INTO Admin_Extention_Master (Extention_No, Pid, Agent_Name, State, Unique_Id, Caller_Id, crm_unique_id_ext, PBX_IP) VALUES ('912', 1, 'agent12', 'Incoming', 'U12', '9800011111', 'C12', '127.0.0.1:9')");
        Site.Query("UPDATE Admin_Extention_Master SET PBX_IP = '127.0.0.1:9' WHERE Extention_No = '912'");
        Assert.Contains("\"Status\":\"AT1001\"", Call("{\"AuthKey\":\"wrong\",\"EmpID\":\"agent12\",\"PhoneNo\":\"9800022222\"}"));
        Assert.Contains("\"Status\":\"1004\"", Call("{\"AuthKey\":\"<API_AUTH_KEY>\",\"EmpID\":\"agent9\",\"PhoneNo\":\"9800022222\"}"));
        // a transfer the PBX refused is no success
        Assert.Contains("\"Status\":\"400\"", Call("{\"AuthKey\":\"<API_AUTH_KEY>\",\"EmpID\":\"agent12\",\"PhoneNo\":\"9800022222\"}"));
        Assert.Contains("Connection refused", (string)Site.Scalar("SELECT TOP 1 Response FROM Transfer_API_LOG WHERE URL = 'CLIRequest' ORDER BY Log_Date DESC"));
        Site.Query("UPDATE Admin_Extention_Master SET PBX_IP = '127.0.0.1:8091' WHERE Extention_No = '912'");
        using var pbx = new Outside("{\"status\":\"ok\"}");
        var reply = Call("{\"AuthKey\":\"<API_AUTH_KEY>\",\"EmpID\":\"agent12\",\"PhoneNo\":\"9800022222\"}");
        Assert.Equal("{\"Status\":\"200\",\"Message\":\"success\",\"uid\":\"U12\",\"Caller_Id\":\"9800011111\",\"crm_unique_id_ext\":\"C12\"}", reply);
        Assert.Equal("/pbxadmin/sanpbxapi", pbx.Requests[0].Path);
        Assert.Equal(reply, Site.Scalar("SELECT TOP 1 Response FROM Transfer_API_LOG WHERE URL = 'REDIRECT' ORDER BY Log_Date DESC"));
    }
}
