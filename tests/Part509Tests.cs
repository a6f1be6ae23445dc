using Xunit;

// 509_part: Winshildwaapi.aspx asks the WhatsApp campaign service (WinshildWhatsAppUrl, here the Outside listener)
// to send the caller a template, shows its answer and logs both.
[Collection("Outside")]
public class Part509Tests
{
    [Fact]
    public void SendsTheThankYouTemplateAndLogsIt()
    {
        using var service = new Outside("{\"status\":\"accepted\"}");
        var phone = "9" + Random.Shared.Next(100000000, 999999999);
        Assert.Equal("{\"status\":\"accepted\"}", new Site().Get("Winshildwaapi.aspx?PhoneNo=" + phone));
        var sent = Assert.Single(service.Requests);
        Assert.Equal("/api/campaign", sent.Path);
        Assert.Equal("YOUR_API_TOKEN", sent.Headers["Api-Token"]);
        Assert.Contains("\"template_name\": \"thankyou_formsubmission\"", sent.Body);
        Assert.Contains("\"mobile\": \"91" + phone + "\"", sent.Body);
        Assert.Equal("{\"status\":\"accepted\"}", Site.Scalar("SELECT Response FROM WINWhatsAppAPI_LOG WHERE Request LIKE @p", new System.Data.SqlClient.SqlParameter("@p", "%91" + phone + "%")));
    }
}
