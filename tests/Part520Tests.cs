using System.Data.SqlClient;
using Xunit;

// DNDFilter.aspx: a campaign file's phone numbers are sent to the DND service named in Company_Setup; the numbers
// that it reports are marked SAN_DNC, and the file's Last_DND_update is stamped only on a "Success" answer.
[Collection("Outside")]
public class Part520Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void FilterMarksTheReportedNumbers()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "D" + Guid.NewGuid().ToString("N")[..10]);
        // Last_DND_update is added by the schema-update page Updates.aspx to the file tables existing when it runs.
        int cid = Convert.ToInt32(Site.Scalar($@"ALTER TABLE File_{pid}_Master ADD Last_DND_update datetime;
            INSERT INTO File_{pid}_Master (File_Name, isActive, Mark_For_Deletion) VALUES ('dnd.csv', 1, 0);
            INSERT INTO Process_{pid}_Master (Phone_No) VALUES ('9811100001'), ('9811100002');
            INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('DndCampaign', {pid}, 1);
            SELECT SCOPE_IDENTITY()"));
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) SELECT {cid}, Master_Id, (SELECT File_Id FROM File_{pid}_Master WHERE File_Name = 'dnd.csv'), 0 FROM Process_{pid}_Master");
        var old = Site.Query("SELECT SAN_API_EMAIL_ID, SAN_API_KEY, SAN_DND_API FROM Company_Setup").Rows[0];
        Site.Query("UPDATE Company_Setup SET SAN_API_EMAIL_ID = 'crm@example.com', SAN_API_KEY = 'k1', SAN_DND_API = 'http://127.0.0.1:8091/dnd'");
        try
        {
            var site = Part043Tests.SignedInAdmin();
            site.Get("DNDFilter.aspx");
            site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
            site.PostBack(new() { [P + "sCampaign_Name"] = cid.ToString() }, P + "sCampaign_Name");
            using (var outside = new Outside("{\"status\":\"Fail\",\"msg\":\"Invalid key\"}"))
                site.PostBack(new() { [P + "gvFileName$ctl02$btnFilter"] = "Filter" });
            Assert.Contains("0 Record Filter and API Response:Invalid key", site.Html);
            using (var outside = new Outside("{\"status\":\"Success\",\"msg\":\"Success\",\"phoneNoStatus\":[{\"no\":\"9811100001\",\"st\":\"True\"},{\"no\":\"9811100002\",\"st\":\"False\"}]}"))
            {
                site.PostBack(new() { [P + "gvFileName$ctl02$btnFilter"] = "Filter" });
                Assert.Contains("\"apiKey\":\"k1\"", outside.Requests[0].Body);
                Assert.Contains("\"phoneNoList\":[\"9811100001\",\"9811100002\"]", outside.Requests[0].Body);
            }
            Assert.Contains("2 Record Filter from DND server!! API Response:Success", site.Html);
            Assert.True(Convert.ToBoolean(Site.Scalar($"SELECT SAN_DNC FROM Process_{pid}_Master WHERE Phone_No = '9811100001'")));
            Assert.False(Convert.ToBoolean(Site.Scalar($"SELECT SAN_DNC FROM Process_{pid}_Master WHERE Phone_No = '9811100002'")));
            Assert.NotNull(Site.Scalar($"SELECT Last_DND_update FROM File_{pid}_Master WHERE File_Name = 'dnd.csv' AND Last_DND_update IS NOT NULL"));
        }
        finally
        {
            Site.Query("UPDATE Company_Setup SET SAN_API_EMAIL_ID = @e, SAN_API_KEY = @k, SAN_DND_API = @u",
                new SqlParameter("@e", old[0]), new SqlParameter("@k", old[1]), new SqlParameter("@u", old[2]));
        }
    }
}
