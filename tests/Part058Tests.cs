using System.Data.SqlClient;
using Xunit;

// HangupCause.aspx (Admin): the hangup cause master.
public class Part058Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site Admin()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("Admin/HangupCause.aspx");
        return site;
    }

    static void AddAndSave(Site site, string code, string cause)
    {
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "1", [P + "imgBtnAdd.y"] = "1" });
        site.PostBack(new() { [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1", [P + "HangupCause_Code"] = code, [P + "Hangup_Cause"] = cause, [P + "Hangup_Cause_Desc"] = "by test" });
    }

    [Fact]
    public void AddedHangupCauseIsSaved()
    {
        Site.Query("DELETE FROM HangupCause_Master WHERE HangupCause_Code = 580");
        var site = Admin();
        AddAndSave(site, "580", "PART058 CAUSE");
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("PART058 CAUSE", Site.Scalar("SELECT Hangup_Cause FROM HangupCause_Master WHERE HangupCause_Code = 580"));
    }

    [Fact]
    public void ExistingCodeIsRefused()
    {
        var site = Admin();
        AddAndSave(site, "16", "PART058 DUPLICATE");
        Assert.Contains("Hangup Cause Code already Exists", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM HangupCause_Master WHERE Hangup_Cause = 'PART058 DUPLICATE'")));
    }
}
