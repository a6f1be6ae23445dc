using Xunit;

// Smobile.aspx: fills the customer's fields from the service CRM's work order for the call.
[Collection("Outside")]
public class Part028Tests
{
    [Fact]
    public void WorkOrderFillsTheCustomerFields()
    {
        using var crm = new Outside("{\"Workorder4Callcenter\":{\"warranty_status\":\"UW\",\"customername\":\"Ravi\",\"pin\":\"110001\"},\"RetValue\":1}");
        var site = new Site();
        site.Get("Smobile.aspx?Master_Id=5&PhoneNo=9876543210&CallCode=C1&IMEINO=I1");
        Assert.Equal("/servicecrmapi/workorder/getworkorderdetails4callcenter/?CallCode=C1&IMEINO=I1&MobileNo=9876543210", Assert.Single(crm.Requests).Path);
        var fields = Site.Hidden(site.Html);
        Assert.Equal("Under Warranty", fields["warranty_status"]);
        Assert.Equal("Ravi", fields["Customer_Name"]);
        Assert.Equal("110001", fields["Pin_Code"]);
    }

    [Fact]
    public void WithoutMasterIdNothingIsAsked()
    {
        using var crm = new Outside("{}");
        var site = new Site();
        site.Get("Smobile.aspx?PhoneNo=9876543210");
        Assert.StartsWith("Master Id Required !!", site.Html);
        Assert.Empty(crm.Requests);
    }
}
