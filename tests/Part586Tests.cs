using System.Data.SqlClient;
using Xunit;

// 586_part: OmniMaster.aspx, the omni-channel master (a process's Facebook, Twitter, WhatsApp and chat settings).
public class Part586Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    static Site Save(int pid, int cid, string pageId, string whatsAppNo, string twitterId = "")
    {
        var template = Convert.ToString(Site.Scalar("INSERT INTO Email_Template (Template_Name, Email_Subject) VALUES ('T586', 'Thanks'); SELECT SCOPE_IDENTITY()"));
        var account = Convert.ToString(Site.Scalar("INSERT INTO Email_Accounts (Display_Name, Email_Id) VALUES ('A586', 'a586@x.in'); SELECT SCOPE_IDENTITY()"));
        var site = Part043Tests.SignedInAdmin();
        site.Get("OmniMaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [C + "ddlProcessName"] = pid.ToString() }, C + "ddlProcessName");
        site.PostBack(new()
        {
            [C + "ddlProcessName"] = pid.ToString(), [C + "ddlCampaignName"] = cid.ToString(), [C + "txtFBPageId"] = pageId, [C + "txtFBAppId"] = pageId, [C + "txtFBPageName"] = "Page 586",
            [C + "chkActive"] = "on", [C + "ddlThanksTemplate"] = template, [C + "ddlAgentNotAvailable"] = template, [C + "ddlEmailConfiguredTo"] = account,
            [C + "WhatsAppNo"] = whatsAppNo, [C + "WA_Solution_Provider"] = "--Select--", [C + "twTweeterId"] = twitterId, [C + "txtEmailId"] = pageId + "@x.in", [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2"
        });
        return site;
    }

    static (int, int) Process()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        return (pid, Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "C" + pid), new SqlParameter("@p", pid))));
    }

    [Fact]
    public void SavesTheChannelsOfAProcess()
    {
        var (pid, cid) = Process();
        var pageId = "FB" + Random.Shared.Next(1000000, 5000000);
        Assert.Contains("Records saved successfully.", Save(pid, cid, pageId, "").Html);
        var row = Site.Query("SELECT PID, CID, FB_Page_Name, IsActive FROM OMNI_Setup WHERE FB_Page_Id = @p", new SqlParameter("@p", pageId)).Rows[0];
        Assert.Equal(new object[] { pid, cid, "Page 586", true }, row.ItemArray);
        Assert.Contains("FBPageId, FBAppId already Exists.", Save(pid, cid, pageId, "").Html);
    }

    [Fact]
    public void AWhatsAppNumberNeedsItsProvider()
    {
        var (pid, cid) = Process();
        var pageId = "FB" + Random.Shared.Next(5000000, 9999999);
        Assert.Contains("WhatsApp solution provider required.", Save(pid, cid, pageId, "9876500586").Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM OMNI_Setup WHERE FB_Page_Id = @p", new SqlParameter("@p", pageId))));
    }

    [Fact]
    public void SearchLoadsTheRecordFoundAndAddStartsItsCopyEmpty()
    {
        var (pid, cid) = Process();
        var pageId = "FB" + Random.Shared.Next(1000000, 9999999);
        var site = Save(pid, cid, pageId, "", "tw" + pageId);
        site.PostBack(new() { [C + "ddSearch"] = "Xomni.Email_Id", [C + "Search_Opr1"] = "=", [C + "txtSearch"] = pageId + "@x.in", [C + "BtnSearch"] = "Search" });
        Assert.Contains("tw" + pageId, site.Html);
        Assert.DoesNotContain("tw" + pageId, site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" }));
    }
}
