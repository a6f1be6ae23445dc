using Xunit;

// 514_part: Admin/Addfavorite.aspx, the signed-in user's favourite forms in their order.
public class Part514Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void SavesTheFavouritesInTheirOrder()
    {
        Site.Query("DELETE FROM User_favorite_Menu WHERE User_Id = 1");
        // The admin's rights to forms 1 and 2, as the rights screen gives them.
        Site.Query("INSERT INTO Rights_Master (Form_Id, User_Id, Form_Open, Form_Insert, Form_Update, Form_Delete) SELECT Form_Id, 1, 1, 1, 1, 1 FROM Menu_Master " +
            "WHERE Form_Id IN (1, 2) AND Form_Id NOT IN (SELECT Form_Id FROM Rights_Master WHERE User_Id = 1)");
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/Addfavorite.aspx");
        Assert.Contains("No Field Added.", site.Html);
        site.PostBack(new(), P + "LinkButtonAddLink");
        site.PostBack(new() { [P + "gvDetails$ctl02$Form_ID"] = "1", [P + "gvDetails$ctl03$Form_ID"] = "2", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record Saved.", site.Html);
        Assert.Equal("1:1,2:2", Saved());
        // The second one moved up, then saved.
        site.PostBack(new() { [P + "gvDetails$ctl02$Form_ID"] = "1", [P + "gvDetails$ctl03$Form_ID"] = "2" }, P + "gvDetails$ctl03$lnkUp");
        site.PostBack(new() { [P + "gvDetails$ctl02$Form_ID"] = "2", [P + "gvDetails$ctl03$Form_ID"] = "1", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Equal("2:1,1:2", Saved());
    }

    static string Saved() => string.Join(",", Site.Query("SELECT Form_Id, Order_No FROM User_favorite_Menu WHERE User_Id = 1 ORDER BY Order_No").Rows.Cast<System.Data.DataRow>().Select(r => r[0] + ":" + r[1]));
}
