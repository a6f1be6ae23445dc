using Xunit;

// 244_part: UpdateMenu.aspx, the admin's menu update: after the admin password, Menu_Master gets its
// Sub_Menu_Type groups by Order_No.
public class Part244Tests
{
    [Fact]
    public void ConfirmedUpdateGroupsTheMenu()
    {
        var id = Site.Scalar("INSERT INTO Menu_Master (Form_Url, Menu_Name, Menu_Type, Order_No) VALUES ('T244.aspx', 'T244', 'Master', 8); SELECT SCOPE_IDENTITY()");
        var site = Part043Tests.SignedInAdmin();
        site.Get("UpdateMenu.aspx");
        site.PostBack(new() { ["Admin_Password"] = "admin", ["btnConfirmOk"] = "OK" });
        Assert.Contains("CRM Updated Successfully", site.Html);
        Assert.Equal(5, Convert.ToInt32(Site.Scalar("SELECT Sub_Menu_Type FROM Menu_Master WHERE Form_Id = @i", new System.Data.SqlClient.SqlParameter("@i", id))));
    }

    [Fact]
    public void AWrongPasswordUpdatesNothing()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("UpdateMenu.aspx");
        site.PostBack(new() { ["Admin_Password"] = "wrong", ["btnConfirmOk"] = "OK" });
        Assert.Contains("Invalid Password.Unable to update software.", site.Html);
    }
}
