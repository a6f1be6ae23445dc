using System.Data.SqlClient;
using Xunit;

// 439_part: TMSQueueMaster.aspx (TMSQueueMaster), the ticket queues with their mail accounts, escalation levels and
// mail categories.
public class Part439Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void ANewQueueIsSavedWithItsEscalationLevel()
    {
        var name = "Q" + Guid.NewGuid().ToString("N")[..10];
        var site = Part043Tests.SignedInAdmin();
        site.Get("TMSQueueMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "Queue_Name"] = name }, P + "LinkButtonAddEscalation");
        site.PostBack(new() { [P + "Queue_Name"] = name, [P + "Auto_Email_To"] = "desk@example.com", [P + "isActive"] = "on",
            [P + "gvEscalation_Matrix$ctl02$Escalation_Level"] = "1", [P + "gvEscalation_Matrix$ctl02$Escalation_Hrs"] = "4", [P + "gvEscalation_Matrix$ctl02$Email_Ids"] = "lead@example.com",
            [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var id = Convert.ToInt32(Site.Scalar("SELECT Queue_Id FROM TMS_Queue_Master WHERE Queue_Name = @n AND Auto_Email_To = 'desk@example.com' AND isActive = 1", new SqlParameter("@n", name)));
        var level = Site.Query("SELECT Escalation_Level, Escalation_Hrs, Email_Ids FROM TMS_Queue_Escalation_Matrix WHERE Queue_Id = @i", new SqlParameter("@i", id)).Rows[0];
        Assert.Equal((1, 4, "lead@example.com"), (Convert.ToInt32(level[0]), Convert.ToInt32(level[1]), (string)level[2]));

        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "Queue_Name"] = name, [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record already Exists.", site.Html);
    }

    [Fact]
    public void AQueueWithoutMailCategoriesSavesNone()
    {
        var name = "Q" + Guid.NewGuid().ToString("N")[..10];
        var site = Part043Tests.SignedInAdmin();
        site.Get("TMSQueueMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "Queue_Name"] = name, [P + "isActive"] = "on", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var id = Convert.ToInt32(Site.Scalar("SELECT Queue_Id FROM TMS_Queue_Master WHERE Queue_Name = @n", new SqlParameter("@n", name)));
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM TMS_Email_Category WHERE Queue_Id = @i", new SqlParameter("@i", id))));
    }
}
