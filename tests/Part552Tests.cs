using System.Data.SqlClient;
using Xunit;

// 552_part: Admin/ProcessInputMaster.aspx (Admin_ProcessInputMaster), the process input designer: a new input is
// saved for its process with the parts of the call screen it shows; a second input of the same name is refused.
public class Part552Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site Add(string name)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ProcessInputMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "ddlProcessName"] = "1", [P + "txtEntryName"] = name, [P + "Display_Log"] = "on", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        return site;
    }

    [Fact]
    public void SavingANewInputStoresIt()
    {
        var name = "Input" + Guid.NewGuid().ToString("N")[..8];
        Assert.Contains("Record saved sucessfully!!", Add(name).Html);
        var row = Site.Query("SELECT Process_Id, Display_Log, Display_Branch FROM Input_Master WHERE Input_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("1", Convert.ToString(row["Process_Id"]));
        Assert.True(Convert.ToBoolean(row["Display_Log"]));
        Assert.False(Convert.ToBoolean(row["Display_Branch"]));
    }

    [Fact]
    public void ASecondInputOfTheSameNameIsRefused()
    {
        var name = "Input" + Guid.NewGuid().ToString("N")[..8];
        Add(name);
        Assert.Contains("Input Name already Exists", Add(name).Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Input_Master WHERE Input_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void ANewInputSavedOnAnotherTabIsStored()
    {
        var name = "Input" + Guid.NewGuid().ToString("N")[..8];
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ProcessInputMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "ddlProcessName"] = "1", [P + "txtEntryName"] = name, ["__EVENTARGUMENT"] = "1" }, P + "TabContainer1");
        site.PostBack(new() { [P + "ddlProcessName"] = "1", [P + "txtEntryName"] = name, [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Input_Master WHERE Input_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void AUserWithoutTheDeleteRightDeletesNoInput()
    {
        var name = "0Input" + Guid.NewGuid().ToString("N")[..8]; // first in the list, so the page opens on it
        Add(name);
        var site = Part043Tests.SignedInWithRights("input552", "ProcessInputMaster.aspx", true, true, false);
        Site.Query("DELETE FROM Process_Rights WHERE User_Id = (SELECT User_Id FROM User_Master WHERE User_Name = 'input552');"
            + " INSERT INTO Process_Rights (Process_Id, User_Id, View_Process) SELECT 1, User_Id, 1 FROM User_Master WHERE User_Name = 'input552'");
        site = Part043Tests.SignedInAdmin("input552");
        site.Get("Admin/ProcessInputMaster.aspx");
        Assert.Contains("value=\"" + name + "\"", site.Html);
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "2", [P + "imgBtnDelete.y"] = "2" });
        Assert.Contains("Access Denied.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Input_Master WHERE Input_Name = @n", new SqlParameter("@n", name))));
        Site.Query("DELETE FROM Input_Master WHERE Input_Name = @n", new SqlParameter("@n", name));
    }
}
