using System.Data.SqlClient;
using Xunit;

// 575_part: FileMaster.aspx, a campaign's data files: their status/priority/validity saved from the grid, and a
// file's numbers checked for eligibility with the voucher service (web.config VoucherApiUrl, the recording stand-in
// here), eligible numbers being kept in dialling and each answer logged in Garrivia_API_LOG.
[Collection("Outside")]
public class Part575Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static (Site site, int pid, string campaign, string file, string phone) OpenFile()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P575 " + DateTime.Now.Ticks % 1000000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('C575', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var file = Site.Scalar($"INSERT INTO File_{pid}_Master (File_Name, isActive, Mark_For_Deletion, File_Priority) VALUES ('F575', 1, 0, 1); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD PromoId varchar(30)");
        var phone = "97" + DateTime.Now.Ticks % 100000000;
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Phone_No, PromoId) VALUES (@ph, 'PR575'); SELECT SCOPE_IDENTITY()", new SqlParameter("@ph", phone)).ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed, Stop_Calling) VALUES (@c, @m, @f, 0, 1)", new SqlParameter("@c", campaign), new SqlParameter("@m", id), new SqlParameter("@f", file));
        site = Part043Tests.SignedInAdmin(); // the sign-in lists the campaigns the admin sees
        site.Get("FileMaster.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "sCampaign_Name"] = campaign, [P + "imgBtnSearch.x"] = "1", [P + "imgBtnSearch.y"] = "1" });
        Assert.Contains("<td>F575</td>", site.Html);
        return (site, pid, campaign, file, phone);
    }

    [Fact]
    public void SavesTheFilesStatusFromTheGrid()
    {
        var (site, pid, campaign, file, _) = OpenFile();
        var row = P + "gvFileName$ctl02$";
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "sCampaign_Name"] = campaign, [row + "File_Priority"] = "5", [row + "Valid_Up_To"] = "31/12/2030", [row + "Retain_CallBack"] = "on", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Record Saved.", site.Html);
        var f = Site.Query($"SELECT isActive, File_Priority, Retain_CallBack, Valid_Up_To FROM File_{pid}_Master WHERE File_Id = {file}").Rows[0];
        Assert.Equal("False|5|True|2030-12-31", f[0] + "|" + f[1] + "|" + f[2] + "|" + ((DateTime)f[3]).ToString("yyyy-MM-dd"));
    }

    [Fact]
    public void ChangingTheProcessLeavesTheOtherProcesssFilesAlone()
    {
        var other = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "P575b " + DateTime.Now.Ticks % 1000000);
        var otherFile = Site.Scalar($"INSERT INTO File_{other}_Master (File_Name, isActive, Mark_For_Deletion, File_Priority) VALUES ('F575b', 1, 0, 1); SELECT SCOPE_IDENTITY()").ToString();
        var (site, _, _, file, _) = OpenFile();
        Assert.Equal(file, otherFile); // each process numbers its own files
        site.PostBack(new() { [P + "Process_Name"] = other.ToString() }, P + "Process_Name");
        var row = P + "gvFileName$ctl02$";
        site.PostBack(new() { [P + "Process_Name"] = other.ToString(), [P + "sCampaign_Name"] = "0", [row + "File_Priority"] = "5", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        var f = Site.Query($"SELECT isActive, File_Priority FROM File_{other}_Master WHERE File_Id = {otherFile}").Rows[0];
        Assert.Equal("True|1", f[0] + "|" + f[1]);
    }

    [Fact]
    public void EligibleNumbersAreKeptInDialling()
    {
        var (site, pid, campaign, _, phone) = OpenFile();
        using var voucher = new Outside("{\"ResultType\":\"SUCCESS\",\"Message\":\"Mobile Number Eligible\"}");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "sCampaign_Name"] = campaign, [P + "gvFileName$ctl02$btnChkEligibility"] = "Check Eligibility" });
        Assert.Contains("File validate with GarriVia database", site.Html);
        var call = voucher.Requests.Single();
        Assert.Equal("/api/voucher/IvrCheckEligibility|PromotionId=PR575&MobileNumber=" + phone, call.Path + "|" + call.Body);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Garrivia_API_LOG WHERE Phone_No = @p AND APIResponse LIKE '%Eligible%'", new SqlParameter("@p", phone))));
        Assert.False(Convert.ToBoolean(Site.Scalar($"SELECT Stop_Calling FROM Campaign_{pid}_Mapping WHERE File_Id IS NOT NULL")));
    }

    [Fact]
    public void TheFileCampaignsViewReadsTheProcessChosenThere()
    {
        var (site, pid, _, file, _) = OpenFile();
        site.Get("FileMaster.aspx"); // the first view's process left unchosen
        site.PostBack(new() { [P + "File_Options"] = "File Campaigns" }, P + "File_Options$1");
        site.PostBack(new() { [P + "DdlProcess"] = pid.ToString() }, P + "DdlProcess");
        site.PostBack(new() { [P + "DdlProcess"] = pid.ToString(), [P + "DdlFileName"] = file }, P + "DdlFileName");
        Assert.Contains("<td>C575</td>", site.Html);
    }
}
