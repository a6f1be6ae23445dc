using System.Data.SqlClient;
using Xunit;

// Evladex/sbicollection.aspx: queues the collection file's upload and polls its log row until the uploader reports
// back; exports the collection (ISON) file's rows of a period to Excel (getISONDATA): the calls of the processes that
// have a field described 'Account Number'.
public class Part139Tests
{
    [Fact]
    public void UploadIsQueuedAndTheTimerShowsTheUploadersMessage()
    {
        var site = new Site();
        site.Get("Evladex/sbicollection.aspx");
        site.PostBack(new() { ["btnUpload"] = "Upload" });
        Assert.Contains("File queued for upload Please wait,Don't refresh page!", site.Html);
        var uid = Convert.ToInt32(Site.Scalar("SELECT MAX(UID) FROM FENSANORAutoUploadTableLog WHERE File_Status IS NULL"));

        site.PostBack(new(), "Timer1");
        Assert.Contains("File queued for upload", site.Html);

        Site.Query("UPDATE FENSANORAutoUploadTableLog SET File_Status = 1, Message = @m WHERE UID = @u", new SqlParameter("@m", "Uploaded " + uid), new SqlParameter("@u", uid));
        site.PostBack(new(), "Timer1");
        Assert.Contains("Uploaded " + uid, site.Html);
    }

    // A process of the test's own whose master has a field described 'Account Number' and whose log has one described
    // 'Action Amount', with two calls on 4 March 2021 (one with a callback set) and one on the 6th.
    [Fact]
    public void ExcelHasTheCallsOfThePeriodWithTheirAccountFields()
    {
        var pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "P139 " + Guid.NewGuid().ToString("N")[..8]);
        Site.Query($@"INSERT INTO Process_Master (pid, Field_Description, Field_Name) VALUES (@p, 'Account Number', 'Account_No');
            INSERT INTO Process_Log (pid, Field_Description, Field_Name) VALUES (@p, 'Action Amount', 'Amount');
            ALTER TABLE Process_{pid}_Master ADD Account_No varchar(30); ALTER TABLE Process_{pid}_Log ADD Amount varchar(20);
            INSERT INTO Process_{pid}_Master (Phone_No, Account_No) VALUES ('9813900001', 'AC139A');
            INSERT INTO Process_{pid}_Master (Phone_No, Account_No) VALUES ('9813900002', 'AC139B');
            INSERT INTO Process_{pid}_Log (Master_Id, Agent_Name, Start_Time, CallStatus, Amount, Callback_Set_Time) VALUES (1, 'col139', '2021-03-04 10:15:30', 'PTP', '2500', '2021-03-09 11:00');
            INSERT INTO Process_{pid}_Log (Master_Id, Agent_Name, Start_Time, CallStatus) VALUES (2, 'col139', '2021-03-04 16:00:05', 'RNR');
            INSERT INTO Process_{pid}_Log (Master_Id, Agent_Name, Start_Time, CallStatus) VALUES (2, 'col139', '2021-03-06 09:00:00', 'Paid')", new SqlParameter("@p", pid));
        try
        {
            var site = new Site();
            site.Get("Evladex/sbicollection.aspx");
            site.PostBack(new() { ["fromdate"] = "01/03/2021", ["todate"] = "05/03/2021", ["ToExcel"] = "Excel" });
            var cells = System.Text.RegularExpressions.Regex.Replace(site.Html.Replace("&nbsp;", ""), @"\s*</td>\s*<td>\s*", "|");
            Assert.Contains("H|" + DateTime.Now.ToString("ddMMyyyy") + "|2|||AC139A|04032021|PTP|2500|04032021|101530||||09032021||col139|04032021|101530|", cells);
            Assert.Contains("|AC139B|04032021|RNR||04032021|160005||||||col139|04032021|160005|", cells);
            Assert.DoesNotContain("Paid", cells);

            site.Get("Evladex/sbicollection.aspx");
            site.PostBack(new() { ["fromdate"] = "01/03/2020", ["todate"] = "05/03/2020", ["ToExcel"] = "Excel" });
            Assert.Contains("no record found", site.Html);
        }
        finally { Site.Query("DELETE FROM Process_Master WHERE pid = @p AND Field_Name = 'Account_No'", new SqlParameter("@p", pid)); }
    }
}
