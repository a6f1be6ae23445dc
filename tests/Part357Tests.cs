using Xunit;

// 357_part: ImportLog.aspx, which imports call-log rows from an Excel/CSV file into a process's log table. The file
// is read through OLE DB Jet, which Mono can't run; the tests cover choosing the process and its field mapping.
public class Part357Tests
{
    [Fact]
    public void ChoosingAProcessListsItsLogFieldsToMap()
    {
        Part011Tests.Process1Tables();
        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportLog.aspx");
        Assert.Contains("<option value=\"1\">Process1</option>", site.Html);
        site.PostBack(new() { ["ddlProcessName"] = "1" }, "ddlProcessName");
        Assert.Contains(">Process_1_Log<", site.Html);
        foreach (var field in new[] { "phone_no", "agent_name", "callstatus", "start_time", "end_time" })
            Assert.Contains(">" + field + "<", site.Html);
    }

    [Fact]
    public void SaveWithoutAProcessAsksForOne()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("ImportLog.aspx");
        site.PostBack(new() { ["imgBtnSave.x"] = "1", ["imgBtnSave.y"] = "1" });
        Assert.Contains("Process name required.", site.Html);
    }
}
