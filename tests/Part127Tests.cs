using System.Data.SqlClient;
using Xunit;

// 127_part: GenerateProcessSQL.aspx, the admin's download of a process's set-up as an SQL script.
public class Part127Tests
{
    [Fact]
    public void TheScriptRecreatesTheChosenProcess()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        site.Get("GenerateProcessSQL.aspx");
        site.PostBack(new() { ["lstProcess_Master"] = pid.ToString(), ["Admin_Password"] = "wrong", ["btnConfirmOk"] = "OK" });
        Assert.Contains("Invalid Password.Unable to generate script.", site.Html);
        site.PostBack(new() { ["lstProcess_Master"] = pid.ToString(), ["Admin_Password"] = "admin", ["btnConfirmOk"] = "OK" });
        Assert.Contains($"CREATE TABLE Process_{pid}_Master (", site.Html);
        Assert.Contains("[Customer_Name] varchar(50)", site.Html);
        Assert.Contains($"INSERT INTO Process_Rights Values({pid},1,1,1,1,1)", site.Html);
    }

    [Fact]
    public void TheScriptKeepsTheApostrophesOfAMasterFieldsRemarksAndScript()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("UPDATE Process_Master SET Remarks = @r, Java_Script = @j WHERE Pid = @p",
            new SqlParameter("@r", "The customer's name"), new SqlParameter("@j", "alert('Name?');"), new SqlParameter("@p", pid));
        site.Get("GenerateProcessSQL.aspx");
        site.PostBack(new() { ["lstProcess_Master"] = pid.ToString(), ["Admin_Password"] = "admin", ["btnConfirmOk"] = "OK" });
        Assert.Contains("'The customer''s name'", site.Html);
        Assert.Contains("'alert(''Name?'');'", site.Html);
    }
}
