using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 191_part: gailaftersave.aspx, which posts the saved call of Process 1 (its code names pid 1) to the after-save service.
[Collection("Outside")]
public class Part191Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    // Gives an existing process the fields that a page with a fixed pid reads, as the admin would on the process
    // master (master fields on tab 4, log fields on tab 6); the master saves them into Process_<pid>_Master/_Log.
    internal static void ProcessFields(Site admin, int pid, string[] master, string[] log)
    {
        admin.Get("cp/ProcessMaster.aspx?Id=" + pid);
        foreach (var (tab, grid, add, fields) in new[] { ("4", "gvDetails", "LinkButtonAddMasterTable", master), ("6", "gvLogTable", "LinkButtonAddLogTable", log) })
            foreach (var field in fields)
            {
                if (Site.Query("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @t AND COLUMN_NAME = @c",
                    new SqlParameter("@t", $"Process_{pid}_" + (tab == "4" ? "Master" : "Log")), new SqlParameter("@c", field)).Rows.Count > 0) continue;
                admin.PostBack(new() { ["__EVENTARGUMENT"] = tab }, P + "TabContainer1");
                admin.PostBack(new(), P + add);
                var last = Regex.Matches(admin.Html, Regex.Escape(P + grid) + @"\$ctl(\d+)\$Field_Name").Max(m => int.Parse(m.Groups[1].Value));
                var row = $"{P}{grid}$ctl{last:00}$";
                admin.PostBack(new() { [row + "Field_Description"] = field.Replace('_', ' '), [row + "Field_Name"] = field, [row + "Field_Length"] = "100",
                    [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
            }
    }

    [Fact]
    public void TheNewestLogOfTheCallIsPosted()
    {
        ProcessFields(Part043Tests.SignedInAdmin(), 1, new[] { "Email_id", "Ticket_id", "Ticket_Status", "QueueName", "Content", "Subject", "Category", "CustomerName" },
            new[] { "Agentid", "Agent_PhoneNo" });
        var phone = "98" + DateTime.Now.Ticks % 100000000;
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Email_id, Ticket_id, CustomerName) VALUES (@p, 'asha@example.com', 'TK191', 'Asha'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Agentid) VALUES (@m, 'old'); INSERT INTO Process_1_Log (Master_Id, Agentid, Agent_PhoneNo) VALUES (@m, 'agent1', '101')", new SqlParameter("@m", master));

        using var service = new Outside("{\"d\":{\"ResponseCode\":\"101\"}}");
        new Site().Get("gailaftersave.aspx?MasterId=" + master);
        var sent = Assert.Single(service.Requests);
        Assert.Equal("/gail/aftersave", sent.Path);
        Assert.Contains($"\"Phoneno\":\"{phone}\",\"EmailID\":\"asha@example.com\",\"Ticketid\":\"TK191\"", sent.Body);
        Assert.Contains("\"Call_Transfer_Agent_ID\":\"agent1\",\"Call_transfer_to_Agent_PhoneNo\":\"101\"", sent.Body);
    }
}
