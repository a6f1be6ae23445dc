using System.Data.SqlClient;
using Xunit;

// 481_part: SMSReport.aspx, the SMS log report (all / sent / outbox tabs and a summary).
public class Part481Tests
{
    const string T = Part043Tests.P + "TabContainer1$TabPanel1$";

    [Fact]
    public void AllSmsTabListsTheLoggedSmsOfThePhone()
    {
        var phone = "9" + DateTime.Now.Ticks % 100000000;
        Site.Query("INSERT INTO SMS_Log (Log_Date, Phone_No, SMS_Message, Delivery_Status, User_Name, Pid) VALUES (GETDATE(), @p, 'hello', 'Sent Successfully', 'admin', 1)", new SqlParameter("@p", phone));
        var site = Part043Tests.SignedInAdmin();
        site.Get("SMSReport.aspx");
        site.PostBack(new() { [T + "FromDateAllSMS"] = DateTime.Now.ToString("dd/MM/yyyy"), [T + "Phone_NoAllSMS"] = phone, [T + "btnSubmitAllSMS"] = "Submit" });
        Assert.Contains(">" + phone + "<", site.Html);
        Assert.Contains("Sent Successfully", site.Html);
    }
}
