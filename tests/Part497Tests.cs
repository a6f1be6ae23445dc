using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 497_part: EvvatraLead.aspx, a customer's lead board for the agent (its process 53): the leads of the session's campaign
// counted by status (SAN_LEADS_REPORT), a status's leads listed (SAN_get_all_leads_details); its page opens with the
// customer's extension 137 in the session, and its DialNumber page method hands the number to that extension when it is idle.
public class Part497Tests
{
    [Fact]
    public void DialsFromTheIdleExtension()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Extention_Master WHERE Extention_No = '137') INSERT INTO Admin_Extention_Master (Extention_No) VALUES ('137');" +
            "UPDATE Admin_Extention_Master SET CRM_State = 'Idle', State = NULL, API_NO = NULL WHERE Extention_No = '137'");
        var site = new Site();
        site.Get("EvvatraLead.aspx");
        Assert.Equal("{\"d\":\"Dial Successfully\"}", site.PostJson("EvvatraLead.aspx/DialNumber", "{\"PhoneNo\":\"9811122233\"}"));
        Assert.Equal("9811122233|Manual", string.Join("|", Site.Query("SELECT API_NO, State FROM Admin_Extention_Master WHERE Extention_No = '137'").Rows[0].ItemArray));
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = 'Busy' WHERE Extention_No = '137'");
        Assert.Equal("{\"d\":\"you are on Busy\"}", site.PostJson("EvvatraLead.aspx/DialNumber", "{\"PhoneNo\":\"1\"}"));
    }

    // The campaign comes from the session, as CampaignMonitoring.aspx leaves it for the admin.
    [Fact]
    public void CountsTheCampaignsLeadsByStatusAndListsThem()
    {
        const string P = "ctl00$ContentPlaceHolder1$";
        var site = Part043Tests.SignedInAdmin();
        var name = "T497" + Guid.NewGuid().ToString("N")[..8];
        var pid = Part074Tests.CreateProcess(site, name).ToString();
        var cid = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C" + name), new SqlParameter("@p", pid)).ToString();
        // Process 53's tables, made by hand (Part445 may have made them with fewer columns).
        Site.Query("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_53_Master') CREATE TABLE Process_53_Master (Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(20))");
        Site.Query("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Campaign_53_Mapping') CREATE TABLE Campaign_53_Mapping (SrNo int IDENTITY(1,1) PRIMARY KEY, Campaign_Id int, Customer_Id int)");
        Site.Query("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Campaign_53_Mapping' AND COLUMN_NAME = 'Dialed') ALTER TABLE Campaign_53_Mapping ADD Dialed bit, Disposition varchar(50), Last_Call_Time datetime, Call_Again_Time datetime, No_Of_Attempts int");
        foreach (var (phone, dialed, status) in new[] { ("9849700001", 0, (string)null), ("9849700002", 1, "Interested"), ("9849700003", 1, "Not Interested") })
            Site.Query("INSERT INTO Process_53_Master (Phone_No) VALUES (@ph); INSERT INTO Campaign_53_Mapping (Campaign_Id, Customer_Id, Dialed, Disposition) VALUES (@c, SCOPE_IDENTITY(), @d, @s)",
                new SqlParameter("@ph", phone), new SqlParameter("@c", cid), new SqlParameter("@d", dialed), new SqlParameter("@s", (object)status ?? DBNull.Value));

        site.Get("CampaignMonitoring.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Report_Type$0"] = "Agent Status (Campaign Wise)" }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid, [P + "Campaign_Name"] = cid, [P + "Report_Type$2"] = "Agent Status", [P + "btnSubmit"] = "Submit" });
        site.Get("EvvatraLead.aspx");
        var counts = Regex.Matches(site.Html, @"id=""rowRepeater_ctl\d+_columnRepeater_ctl00_txtLocation""[^>]*>(\d+)<").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "3", "1", "1", "1" }, counts);
        Assert.Contains("TotalPendingInterestedNot Interested<a id=\"rowRepeater_ctl01", site.Html);
        Assert.Contains("<td>9849700001</td>", site.Html);
        Assert.DoesNotContain("<td>9849700002</td>", site.Html);

        site.PostBack(new(), "rowRepeater$ctl03$columnRepeater$ctl00$txtLocation");
        Assert.Contains("<td>9849700002</td>", site.Html);
        Assert.DoesNotContain("<td>9849700001</td>", site.Html);
    }
}
