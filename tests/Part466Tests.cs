using Xunit;

// ProcessRuleMaster.aspx: a report-style field list for a process; "Master Fields" lists the process's master fields.
// (Its save writes Report_Details under a report id that the page never sets on Add: not run here.)
public class Part466Tests
{
    const string P = "ctl00$ContentPlaceHolder1$", T = P + "TabContainer1$TabPanel1$";

    [Fact]
    public void MasterFieldsAreListed()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        var site = Part043Tests.SignedInAdmin();
        site.Get("ProcessRuleMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [T + "ddlProcessName"] = pid.ToString(), [P + "btnMasterFields"] = "Master Fields" });
        Assert.Contains("<option selected=\"selected\" value=\"[Customer_Name]\">", site.Html);
    }
}
