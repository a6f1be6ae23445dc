using System.Data.SqlClient;
using Xunit;

// 270_part: ScriptMaster.aspx, the call script master: a script's name and its text (Script_Master), one name once.
public class Part270Tests
{
    const string P = "ctl00$ContentPlaceHolder1$", T = P + "TabContainer1$TabPanel1$";

    static void Save(Site site, string name)
    {
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [T + "txtScriptName"] = name, [T + "txtScript"] = "<p>Good morning</p>", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
    }

    [Fact]
    public void AScriptIsSavedOnce()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("ScriptMaster.aspx");
        var name = "S" + Random.Shared.Next(100000, 999999);
        Save(site, name);
        Assert.Contains("Record saved sucessfully", site.Html);
        Assert.Equal("&lt;p&gt;Good morning&lt;/p&gt;", Site.Scalar("SELECT Script FROM Script_Master WHERE Script_Name = @n", new SqlParameter("@n", name)));
        Save(site, name);
        Assert.Contains("Script Name already Exists.", site.Html);
    }
}
