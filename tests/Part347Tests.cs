using System.Data.SqlClient;
using Xunit;

// 347_part: Admin/GroupRights.aspx, the user groups with the rights that their users take.
public class Part347Tests
{
    [Fact]
    public void AddedGroupIsSaved()
    {
        var name = "Group" + Guid.NewGuid().ToString("N")[..8];
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/GroupRights.aspx");
        site.PostBack(new() { [Part043Tests.P + "imgBtnAdd.x"] = "1", [Part043Tests.P + "imgBtnAdd.y"] = "1" });
        site.PostBack(new() { [Part043Tests.P + "User_Group"] = name, [Part043Tests.P + "CallLogReport_Days"] = "7", [Part043Tests.P + "imgBtnSave.x"] = "1", [Part043Tests.P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Record saved successfully.", site.Html);
        Assert.Equal(7, Site.Scalar("SELECT CallLogReport_Days FROM User_Mastre_Group_Rights WHERE Group_Name = @n", new SqlParameter("@n", name)));
    }

    [Fact]
    public void AddedGroupIsSavedFromTheRightsTab()
    {
        var name = "Group" + Guid.NewGuid().ToString("N")[..8];
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/GroupRights.aspx");
        site.PostBack(new() { [Part043Tests.P + "imgBtnAdd.x"] = "1", [Part043Tests.P + "imgBtnAdd.y"] = "1" });
        site.PostBack(new() { ["__EVENTARGUMENT"] = "1" }, Part043Tests.P + "TabContainer1");
        site.PostBack(new() { [Part043Tests.P + "User_Group"] = name, [Part043Tests.P + "gvUserRights$ctl02$Form_Open"] = "on", [Part043Tests.P + "imgBtnSave.x"] = "1", [Part043Tests.P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Record saved successfully.", site.Html);
        var group = Site.Scalar("SELECT Group_Id FROM User_Mastre_Group_Rights WHERE Group_Name = @n", new SqlParameter("@n", name));
        Assert.NotNull(group);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM User_Rights_Group_Rights WHERE Group_Id = @g AND Form_Open = 'True'", new SqlParameter("@g", group))));
    }

    [Fact]
    public void InsertRightNeedsOpenRight()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/GroupRights.aspx");
        site.PostBack(new() { [Part043Tests.P + "imgBtnAdd.x"] = "1", [Part043Tests.P + "imgBtnAdd.y"] = "1" });
        site.PostBack(new() { ["__EVENTARGUMENT"] = "1" }, Part043Tests.P + "TabContainer1");
        site.PostBack(new() { [Part043Tests.P + "User_Group"] = "NoOpen", [Part043Tests.P + "gvUserRights$ctl02$Form_Insert"] = "on", [Part043Tests.P + "imgBtnSave.x"] = "1", [Part043Tests.P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Open rights are must for Insert/Update/Delete rights for ", site.Html);
        Assert.Null(Site.Scalar("SELECT 1 FROM User_Mastre_Group_Rights WHERE Group_Name = 'NoOpen'"));
    }
}
