using Xunit;

// getdriverdetail.aspx: the newest consignment note of the driver with the given phone number.
public class Part100Tests
{
    [Fact]
    public void ShowsTheDriversNewestNote()
    {
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM DRIVER WHERE DRIVER = 'Ravi')
            BEGIN
            INSERT INTO DRIVER (DRIVER, PHONE_NO, LICENSE_NO) VALUES ('Ravi', '9800010000', 'MH12-777')
            INSERT INTO GR@10 (GR_NO, DT, DRIVER, TRK_NO, CONSIGNOR) VALUES ('GR-1', '20260101', 'Ravi', 'MH12AB1', 'Old Mill')
            INSERT INTO GR@10 (GR_NO, DT, DRIVER, TRK_NO, CONSIGNOR) VALUES ('GR-2', '20260301', 'Ravi', 'MH12AB2', 'New Mill')
            END");
        var html = new Site().Get("getdriverdetail.aspx?PhoneNo=9800010000");
        Assert.Contains("<td>GR-2</td>", html);
        Assert.Contains("<td>MH12-777</td>", html);
        Assert.DoesNotContain("GR-1", html);

        Assert.DoesNotContain("<td>", new Site().Get("getdriverdetail.aspx?PhoneNo=9899999999"));
    }
}
