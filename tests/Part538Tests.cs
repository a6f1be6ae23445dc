using Xunit;

// Admin/LeadAssigmentReport.aspx: picks the leads to reassign (dates, process, campaigns) and opens LeadAssigment.aspx
// with that choice.
public class Part538Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void OpensTheAssignmentWithTheChosenLeads()
    {
        // The admin's view right on process 1, whatever row an earlier test left.
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = 1) INSERT INTO Process_Rights(Process_Id,User_Id) VALUES(1,1);"
            + "UPDATE Process_Rights SET View_Process = 'True' WHERE User_Id = 1 AND Process_Id = 1");
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/LeadAssigmentReport.aspx");
        Assert.Contains("<option value=\"1\">", site.Html);
        site.PostBack(new() { [C + "Process_Name"] = "1" }, C + "Process_Name");
        site.PostBack(new() { [C + "Process_Name"] = "1", [C + "From_Date"] = "01/01/2026", [C + "To_Date"] = "31/12/2026", [C + "ddltohh"] = "17", [C + "ddlTomm"] = "30",
            [C + "Campaign_Name"] = "1", [C + "btnSubmit"] = "Submit" });
        Assert.Contains("window.open('LeadAssigment.aspx?ProcessId=1')", site.Html);
        site.Get("Admin/LeadAssigment.aspx?ProcessId=1");
        Assert.Contains("Last_Call_Time &lt;= &#39;12/31/2026 17:30&#39; AND Campaign_1_Mapping.Campaign_Id IN (1)", site.Html);
    }

    [Fact]
    public void DatesAreRequired()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/LeadAssigmentReport.aspx");
        site.PostBack(new() { [C + "Process_Name"] = "1", [C + "From_Date"] = "soon", [C + "btnSubmit"] = "Submit" });
        Assert.Contains("From date and to date are required.", site.Html);
    }
}
