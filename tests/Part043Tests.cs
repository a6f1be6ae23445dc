using Xunit;

// 043_part: Admin/IPPhoneLogReport.aspx, the IP phone log report's filter screen.
public class Part043Tests
{
    internal const string P = "ctl00$ContentPlaceHolder1$";

    internal static Site SignedInAdmin()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        return site;
    }

    [Fact]
    public void SearchOpensTheReportForTheChosenProcess()
    {
        var site = SignedInAdmin();
        site.Get("Admin/IPPhoneLogReport.aspx");
        site.PostBack(new() { [P + "ddlProcess"] = "1" }, P + "ddlProcess");
        Assert.Contains("<option value=\"1\">Campaign1</option>", site.Html);
        site.PostBack(new() { [P + "ddlProcess"] = "1", [P + "ddlCAmpaign"] = "1", [P + "txtExtentionNo"] = "101", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains("window.open('Report.aspx?IPReportName=Date Wise&ReportTo=Screen&StartTime=", site.Html);
    }
}
