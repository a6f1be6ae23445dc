using Xunit;

// TMS/TMSActionMaster.aspx: the ticket actions.
public class Part531Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    static Site Add(string name)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("TMS/TMSActionMaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [C + "TabContainer1$TabPanel1$Action_Name"] = name, [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2" });
        return site;
    }

    [Fact]
    public void ActionIsSavedOnceByName()
    {
        var name = "Escalate" + Guid.NewGuid().ToString("N")[..6];
        Assert.Contains("Record saved sucessfully!!", Add(name).Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM TMS_Action_Master WHERE Action_Name = @n", new System.Data.SqlClient.SqlParameter("@n", name))));
        Assert.Contains("Action Name already Exists", Add(name).Html);
    }

    // A system action shown on the screen stays when its name is edited in the box before Delete is pressed.
    [Fact]
    public void SystemActionStaysWhenItsShownNameIsEdited()
    {
        Site.Query("DELETE FROM TMS_Action_Master WHERE Action_Name = 'Reopen Ticket'");
        var site = Add("Reopen Ticket");
        site.PostBack(new() { [C + "TabContainer1$TabPanel1$Action_Name"] = "Reopen Ticket later", [C + "imgBtnDelete.x"] = "2", [C + "imgBtnDelete.y"] = "2" });
        Assert.Contains("Access Denied.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM TMS_Action_Master WHERE Action_Name = 'Reopen Ticket'")));
    }
}
