using Xunit;

// 417_part: Qa/Default2.aspx, the QA reports screen: its lists (auditors, team leads, agents, QA processes) come from a
// page method, and the DQR report's query is handed to the spreadsheet export.
public class Part417Tests
{
    [Fact]
    public void ListsAndHandsTheDqrReportToTheExport()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Qa/Default2.aspx");
        Assert.Contains("id=\"lblWeekWise\">0<", site.Html);
        var lists = Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.Linq.JObject.Parse(site.PostJson("Qa/Default2.aspx/BindDropdown", "{}"))["d"].ToString());
        Assert.Equal("101", lists["message"].ToString());
        Assert.Equal(4, ((Newtonsoft.Json.Linq.JObject)lists["data"]).Count);

        var reply = site.PostJson("Qa/Default2.aspx/excelSession", "{\"tlid\":\"\",\"agentid\":\"agent1\",\"qaid\":\"\",\"from\":\"2026-12-01\",\"to\":\"2026-12-13\",\"reporttype\":\"DQR\",\"Process_id\":\"1\",\"month\":\"\"}");
        Assert.Contains("101", reply);
        site.Get("PreviewReportExcel.aspx");
        Assert.Equal("exec QA_DQR_Report '','agent1','','2026-12-01','2026-12-13','DQR','1','1'", Site.Scalar("SELECT ExceL_Query FROM EXCEL_FILE_LOG WHERE uid = (SELECT MAX(uid) FROM EXCEL_FILE_LOG)"));
    }
}
