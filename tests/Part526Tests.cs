using System.Data.SqlClient;
using Xunit;

// CampaignLogStatus.aspx: on each timer tick, the counts of the monitored campaigns' numbers (dialed, disposed by an
// agent or by the system, fresh, ...) and the connectivity, for the process opened from CampaignMonitoring.aspx.
public class Part526Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void TickShowsTheCampaignCounts()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "L" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(site, name);
        var cid = Convert.ToString(Site.Scalar($@"INSERT INTO File_{pid}_Master (File_Name, isActive, Mark_For_Deletion) VALUES ('l.csv', 1, 0);
            INSERT INTO Process_{pid}_Master (Phone_No) VALUES ('9822200001'), ('9822200002'), ('9822200003');
            INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, {pid}, 1);
            SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "C" + name)));
        Site.Query($@"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed, Disposition, Hangup_Cause)
            SELECT {cid}, Master_Id, (SELECT File_Id FROM File_{pid}_Master WHERE File_Name = 'l.csv'),
                CASE WHEN Phone_No = '9822200003' THEN 0 ELSE 1 END, CASE WHEN Phone_No = '9822200001' THEN 'Sale' END, CASE WHEN Phone_No = '9822200002' THEN 16 END
            FROM Process_{pid}_Master");
        site.Get("CampaignMonitoring.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "Campaign_Name"] = cid, [P + "Report_Type$5"] = "Campaign Status", [P + "btnSubmit"] = "Submit" });
        Assert.Contains($"window.open('CampaignLogStatus.aspx?ProcessId={pid}&Process={name}'", site.Html);

        site.Get($"CampaignLogStatus.aspx?ProcessId={pid}&Process={name}");
        site.PostBack(new(), "Timer1");
        // Total, dialed, agent-disposed (all, dialed), system-disposed, not dialed, fresh, rescheduled, call again, connectivity %.
        Assert.Matches($"<td>C{name}</td><td>3</td><td>2</td><td>1</td><td>1</td><td>1</td><td>1</td><td>1</td><td>0</td><td>0</td><td>50</td>", site.Html);
    }
}
