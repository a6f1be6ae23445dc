using System.Data.SqlClient;
using Xunit;

// ContextMaster.aspx: the dialplan context master (add, the duplicate checks, no delete while an extension uses it).
public class Part519Tests
{
    const string P = "ctl00$ContentPlaceHolder1$", T = P + "TabContainer1$TabPanel1$";

    [Fact]
    public void AddedContextIsStoredAndKeptWhileAnExtensionUsesIt()
    {
        var name = "C" + Guid.NewGuid().ToString("N")[..12];
        var site = Part011Tests.Admin();
        site.Get("ContextMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [T + "Context_Name"] = name, [T + "Context_Desc"] = name + "d", [T + "ddlProcessName"] = "1", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [T + "Context_Name"] = name + "x", [T + "Context_Desc"] = name + "d", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Context already Exists.", site.Html);

        var id = Convert.ToInt32(Site.Scalar("SELECT Context_Id FROM Context_Master WHERE Context_Name = @n AND PID = 1", new SqlParameter("@n", name)));
        Site.Query("INSERT INTO Admin_Extention_Master (Extention_No, Pid, Context) VALUES (@e, 1, @n)", new SqlParameter("@e", "C" + id), new SqlParameter("@n", name));
        site.Get("ContextMaster.aspx?Id=" + id);
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "3", [P + "imgBtnDelete.y"] = "3" });
        Assert.Contains("Delete all Extention No linked to " + name + " Context First.", site.Html);
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", "C" + id));
        Assert.NotNull(Site.Scalar("SELECT Context_Id FROM Context_Master WHERE Context_Id = @i", new SqlParameter("@i", id)));
    }
}
