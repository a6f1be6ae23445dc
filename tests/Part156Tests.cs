using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 156_part: gsmsmsreport.aspx, the SMS that the GSM modem received (GSM_Incomming) and sent (GSM_outgoing) on a SIM
// port between two times, and the delete of the ticked ones.
public class Part156Tests
{
    const string P = Part043Tests.P;

    // A port of the test's own with two received SMS and one sent; the admin's report of it, received ones first.
    static (Site, int) Report()
    {
        int port = Random.Shared.Next(1000, 99999);
        Site.Query("INSERT INTO GSM_Incomming (SIM_NO, Sender_Mobile_No, Receive_Time, SMS_Content) VALUES (@p, '9800015601', '2026-12-10 09:00', 'Balance?'), (@p, '9800015602', '2026-12-10 10:00', 'Stop'), (@p, '9800015603', '2026-12-11 10:00', 'Next day');" +
            " INSERT INTO GSM_outgoing (SIM_NO, Mobile_No, Send_Time, SMS_Content) VALUES (@p, '9800015601', '2026-12-10 09:05', 'Your balance is 10')", new SqlParameter("@p", port));
        var site = Part043Tests.SignedInAdmin();
        site.Get("gsmsmsreport.aspx");
        site.PostBack(new() { [P + "FromDateSent"] = "10/12/2026", [P + "FromhhSent"] = "00", [P + "FrommmSent"] = "00", [P + "ToDateSent"] = "10/12/2026", [P + "TOhhSent"] = "23", [P + "TommSent"] = "59",
            [P + "Port_No"] = port.ToString(), [P + "ReportType"] = "Incoming", [P + "btnSubmitSent"] = "Submit" });
        return (site, port);
    }

    [Fact]
    public void ListsThePortsReceivedAndSentSmsOfThoseTimes()
    {
        var (site, port) = Report();
        Assert.Contains("<td>9800015601</td><td>10/12/2026 09:00:00</td><td>Balance?</td>", site.Html);
        Assert.Contains("<td>9800015602</td><td>10/12/2026 10:00:00</td><td>Stop</td>", site.Html);
        Assert.DoesNotContain("Next day", site.Html);
        site.PostBack(new() { [P + "ReportType"] = "Outgoing", [P + "Port_No"] = port.ToString() }, P + "ReportType$1");
        Assert.Contains("<td>9800015601</td><td>10/12/2026 09:05:00</td><td>Your balance is 10</td>", site.Html);
        Assert.DoesNotContain("Balance?", site.Html);
    }

    [Fact]
    public void DeletesTheTickedSmsAndWantsOneTicked()
    {
        var (site, port) = Report();
        site.PostBack(new() { [P + "btnDelete"] = "Delete", [P + "Port_No"] = port.ToString(), [P + "ReportType"] = "Incoming" });
        Assert.Contains("Please select records for deletion.", site.Html);
        var first = Regex.Match(site.Html, "name=\"([^\"]*gvSentSMS\\$ctl02\\$chkDel)\"").Groups[1].Value;
        site.PostBack(new() { [first] = "on", [P + "btnDelete"] = "Delete", [P + "Port_No"] = port.ToString(), [P + "ReportType"] = "Incoming" });
        Assert.Contains("1 Records Deleted.", site.Html);
        Assert.Equal("Stop,Next day", string.Join(",", Site.Query("SELECT SMS_Content FROM GSM_Incomming WHERE SIM_NO = @p ORDER BY Receive_Time", new SqlParameter("@p", port)).Rows.Cast<System.Data.DataRow>().Select(r => r[0])));
    }
}
