using System.Data.SqlClient;
using Xunit;

// 570_part: ContactMaster.aspx, the admin's entry screen for a process's customer: the master fields, the call
// status and the log fields saved for the chosen campaign.
public class Part570Tests
{
    [Fact]
    public void SavesTheCustomerAndItsCall()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P570 " + DateTime.Now.Ticks % 1000000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('C570', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Old570', '9800057000'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed) VALUES (@c, @m, 0)", new SqlParameter("@c", campaign), new SqlParameter("@m", id));
        Site.Query("INSERT INTO CallStatus (Call_Status, Pid, User_Selectable) VALUES ('Interested', @p, 1)", new SqlParameter("@p", pid));
        Site.Query("UPDATE Process SET No_Of_Master_Column = 2, No_Of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        site.Get($"ContactMaster.aspx?processid={pid}&CampaignId={campaign}&MasterId={id}");
        Assert.Contains("value=\"Old570\"", site.Html);
        site.PostBack(new() { ["Phone_No"] = "9800057000", ["Customer_Name"] = "New570", ["ddlCallStatus"] = "Interested", ["Remarks"] = "call 570", ["imgBtnSave.x"] = "1", ["imgBtnSave.y"] = "1" });
        Assert.Contains("Record saved successfully!!", site.Html);
        Assert.Equal("New570", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Master_Id = {id}"));
        var map = Site.Query($"SELECT Disposition, Dialed FROM Campaign_{pid}_Mapping WHERE Customer_Id = {id}").Rows[0];
        Assert.Equal("Interested|True", map[0] + "|" + map[1]);
        Assert.Equal("Interested", Site.Scalar($"SELECT CallStatus FROM Process_{pid}_Log WHERE Master_Id = {id} AND Remarks = 'call 570' AND Campaign_Id = {campaign}"));
    }
}
