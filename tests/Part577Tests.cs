using System.Data.SqlClient;
using Xunit;

// 577_part: cp/CampignMaster.aspx (cp_CampignMaster), the campaign master: adds a campaign to a process with its hours,
// dial mode and dispositions.
public class Part577Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    static int pid;

    // Campaigns are added to a process of the test's own (process 1's campaign list stays as its tests expect).
    static Site Save(string name, string from, string to)
    {
        if (pid == 0) pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "P577_" + Random.Shared.Next(100000, 999999));
        var site = Part043Tests.SignedInAdmin();
        site.Get("cp/CampignMaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new()
        {
            [C + "txtCampaignName"] = name, [C + "ddlProcessName"] = pid.ToString(), [C + "ddlType"] = "Outbound", [C + "txtStartDate"] = "01/12/2026", [C + "txtEndDate"] = "31/12/2026",
            [C + "From_Hrs"] = from, [C + "From_MM"] = "00", [C + "To_Hr"] = to, [C + "To_Mm"] = "30", [C + "Pacing"] = "2", [C + "txtWrapUpTime"] = "30",
            [C + "Dial_Mode"] = "Progressive", [C + "chkStatus"] = "on", [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2"
        });
        return site;
    }

    [Fact]
    public void AddsACampaignToAProcess()
    {
        var name = "C577_" + Random.Shared.Next(100000, 999999);
        Assert.Contains("Record saved sucessfully!!", Save(name, "09", "18").Html);
        var row = Site.Query("SELECT Process_Id, Type, Dial_Mode, Status, Wrap_Up_Time FROM Campaign_Master WHERE Campaign_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal(new object[] { pid, "Outbound", "Progressive", true, 30 }, row.ItemArray.Select(v => v is string s ? s.Trim() : v).ToArray());
        Assert.Contains("Campaign Name already Exists", Save(name, "09", "18").Html);
    }

    [Fact]
    public void HoursMustRunForward()
    {
        var name = "C577_" + Random.Shared.Next(100000, 999999);
        Assert.Contains("To hour must be greater than From hour !!", Save(name, "18", "09").Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Campaign_Master WHERE Campaign_Name = @n", new SqlParameter("@n", name))));
    }
}
