using System.Data.SqlClient;
using Xunit;

// 586_part: OmniMaster.aspx, the omni-channel master (a process's Facebook, Twitter, WhatsApp and chat settings).
public class Part586Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    static Site Save(string pageId, string whatsAppNo)
    {
        var template = Convert.ToString(Site.Scalar("INSERT INTO Email_Template (Template_Name, Email_Subject) VALUES ('T586', 'Thanks'); SELECT SCOPE_IDENTITY()"));
        var account = Convert.ToString(Site.Scalar("INSERT INTO Email_Accounts (Display_Name, Email_Id) VALUES ('A586', 'a586@x.in'); SELECT SCOPE_IDENTITY()"));
        var site = Part043Tests.SignedInAdmin();
        site.Get("OmniMaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [C + "ddlProcessName"] = "1" }, C + "ddlProcessName");
        site.PostBack(new()
        {
            [C + "ddlProcessName"] = "1", [C + "ddlCampaignName"] = "1", [C + "txtFBPageId"] = pageId, [C + "txtFBAppId"] = pageId, [C + "txtFBPageName"] = "Page 586",
            [C + "chkActive"] = "on", [C + "ddlThanksTemplate"] = template, [C + "ddlAgentNotAvailable"] = template, [C + "ddlEmailConfiguredTo"] = account,
            [C + "WhatsAppNo"] = whatsAppNo, [C + "WA_Solution_Provider"] = "--Select--", [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2"
        });
        return site;
    }

    [Fact]
    public void SavesTheChannelsOfAProcess()
    {
        var pageId = "FB" + Random.Shared.Next(1000000, 9999999);
        Assert.Contains("Records saved successfully.", Save(pageId, "").Html);
        var row = Site.Query("SELECT PID, CID, FB_Page_Name, IsActive FROM OMNI_Setup WHERE FB_Page_Id = @p", new SqlParameter("@p", pageId)).Rows[0];
        Assert.Equal(new object[] { 1, 1, "Page 586", true }, row.ItemArray);
        Assert.Contains("FBPageId, FBAppId already Exists.", Save(pageId, "").Html);
    }

    [Fact]
    public void AWhatsAppNumberNeedsItsProvider()
    {
        var pageId = "FB" + Random.Shared.Next(1000000, 9999999);
        Assert.Contains("WhatsApp solution provider required.", Save(pageId, "9876500586").Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM OMNI_Setup WHERE FB_Page_Id = @p", new SqlParameter("@p", pageId))));
    }
}
