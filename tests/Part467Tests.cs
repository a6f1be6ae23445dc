using System.Data.SqlClient;
using System.Net;
using Xunit;

// Evladex/elleza.aspx: for a mapped customer, a token from the encryption service is logged and the browser is sent
// to the card partner's link with the encrypted token, year of birth and pincode.
[Collection("Outside")]
public class Part467Tests
{
    // The caller's links (allcrm) carry the ids through FunciotnClass.EncryptString, which mirrors digits (1 <-> 8).
    static string Coded(int n) => new string(n.ToString().Select(c => (char)('9' - c + '0')).ToArray());

    [Fact]
    public void LogsTheTokenAndSendsToThePartner()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("INSERT INTO Campaign_" + pid + "_Mapping (Customer_Id, Campaign_Id) VALUES (467, 1)");
        using var service = new Outside("{\"data\":\"ENC467\"}");
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var response = http.GetAsync(Site.Url + "/Evladex/elleza.aspx?Pd=" + Coded(pid) + "&md=" + Coded(467) + "&AN=agent1&PINCODE=411001&YOB=1990").Result;
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.Contains("/validateuser/ENC467/Evladex&yearOfBirth=ENC467&addressPincode=ENC467", response.Headers.Location.ToString());
        Assert.Equal(3, service.Requests.Count);
        Assert.Contains("\"data\":\"411001\"", service.Requests[1].Body);
        var log = Site.Query("SELECT Agent_Name, CID, ProcessType FROM FENSANOR_TOKEN_LOG WHERE PID = @p AND MasterID = 467", new SqlParameter("@p", pid)).Rows[0];
        Assert.Equal("agent1|1|BT", string.Join("|", log.ItemArray));
    }

    // Base64 ciphertext carries '+', '/' and '='; they reach the partner's link escaped, so it reads them back whole.
    [Fact]
    public void TheEncryptedValuesAreEscapedInThePartnersLink()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("INSERT INTO Campaign_" + pid + "_Mapping (Customer_Id, Campaign_Id) VALUES (467, 1)");
        using var service = new Outside("{\"data\":\"ab+c/d==\"}");
        using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var response = http.GetAsync(Site.Url + "/Evladex/elleza.aspx?Pd=" + Coded(pid) + "&md=" + Coded(467) + "&AN=agent1&PINCODE=411001&YOB=1990").Result;
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.Contains("/validateuser/ab%2Bc%2Fd%3D%3D/Evladex&yearOfBirth=ab%2Bc%2Fd%3D%3D&addressPincode=ab%2Bc%2Fd%3D%3D", response.Headers.Location.OriginalString);
    }
}
