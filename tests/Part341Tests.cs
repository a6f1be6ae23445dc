using System.Data.SqlClient;
using Xunit;

// 341_part: Admin/ProcessRuleMaster.aspx keeps a process's rules (field value -> agent) in Process_Rule_Master.
public class Part341Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    // A new process's rules page with one rule row (Customer_Name = Pune) given to the agent chosen, saved.
    static (Site site, int pid) SaveRule(string agent)
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ProcessRuleMaster.aspx");
        site.PostBack(new() { [P + "ddlProcessName"] = pid.ToString() }, P + "ddlProcessName");
        site.PostBack(new(), P + "LinkButtonAddLink");
        var row = P + "gvDetails$ctl02$";
        site.PostBack(new() { [row + "Field_Name"] = "Customer_Name", [row + "Field_Value"] = "Pune", [row + "Agent_Name"] = agent, [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        return (site, pid);
    }

    [Fact]
    public void SavesTheRulesOfAProcess()
    {
        var (site, pid) = SaveRule("agent1");
        Assert.Contains("Recrod saved successfully!!", site.Html);
        var rule = Site.Query("SELECT Order_No, Field_Name, Field_Value, Agent_Name FROM Process_Rule_Master WHERE Process_Id = @p", new SqlParameter("@p", pid)).Rows.Cast<System.Data.DataRow>().Single();
        Assert.Equal("1|Customer_Name|Pune|agent1", string.Join("|", rule.ItemArray));
    }

    [Fact]
    public void ARuleWithNoAgentChosenIsNotSaved()
    {
        var (site, pid) = SaveRule("--Select--");
        Assert.Contains("ErrorMessage\">Please select Agent Name</span>", site.Html);
        Assert.Equal(0, Site.Query("SELECT * FROM Process_Rule_Master WHERE Process_Id = @p", new SqlParameter("@p", pid)).Rows.Count);
    }

    [Fact]
    public void SavingBeforeAProcessIsChosenAsksForOne()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ProcessRuleMaster.aspx");
        site.PostBack(new() { [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("ErrorMessage\">Please select Process Name</span>", site.Html);
    }
}
