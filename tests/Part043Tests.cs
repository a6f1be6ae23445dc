using System.Data.SqlClient;
using Xunit;

// 043_part: Admin/IPPhoneLogReport.aspx, the IP phone log report's filter screen.
public class Part043Tests
{
    internal const string P = "ctl00$ContentPlaceHolder1$";

    internal static Site SignedInAdmin(string user = "admin")
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = user, ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        return site;
    }

    // A user signed in with the admin's password and, on one form, the open right and only the given others.
    internal static Site SignedInWithRights(string user, string formUrl, bool insert, bool update, bool delete)
    {
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM User_Master WHERE User_Name = @u) INSERT INTO User_Master (User_Name, User_Pwd, Disable) SELECT @u, User_Pwd, 0 FROM User_Master WHERE User_Name = 'admin';
            DELETE FROM Rights_Master WHERE User_Id = (SELECT User_Id FROM User_Master WHERE User_Name = @u);
            INSERT INTO Rights_Master (Form_Id, User_Id, Form_Open, Form_Insert, Form_Update, Form_Delete) SELECT Form_Id, (SELECT User_Id FROM User_Master WHERE User_Name = @u), 1, @i, @e, @d FROM Menu_Master WHERE Form_Url = @f",
            new SqlParameter("@u", user), new SqlParameter("@f", formUrl), new SqlParameter("@i", insert), new SqlParameter("@e", update), new SqlParameter("@d", delete));
        return SignedInAdmin(user);
    }

    [Fact]
    public void SearchOpensTheReportForTheChosenProcess()
    {
        var site = SignedInAdmin();
        site.Get("Admin/IPPhoneLogReport.aspx");
        site.PostBack(new() { [P + "ddlProcess"] = "1" }, P + "ddlProcess");
        Assert.Contains("<option value=\"1\">Campaign1</option>", site.Html);
        site.PostBack(new() { [P + "ddlProcess"] = "1", [P + "ddlCAmpaign"] = "1", [P + "txtExtentionNo"] = "101", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        Assert.Contains("window.open('Report.aspx?IPReportName=Date Wise&ReportTo=Screen&StartTime=", site.Html);
    }
}
