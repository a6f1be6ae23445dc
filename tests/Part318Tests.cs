using System.Data.SqlClient;
using Xunit;

// HolidayMaster.aspx: the holiday master (add, save, the duplicate-date check).
public class Part318Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static void AddHoliday(Site site, string date, string desc)
    {
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "TabContainer1$TabPanel1$Holiday_Date"] = date, [P + "TabContainer1$TabPanel1$Holiday_Desc"] = desc, [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
    }

    [Fact]
    public void AddedHolidayIsStoredAndTheSameDayIsRefused()
    {
        var year = new Random().Next(2100, 2900);
        var desc = "H" + Guid.NewGuid().ToString("N")[..8];
        var site = Part043Tests.SignedInAdmin();
        site.Get("HolidayMaster.aspx");
        AddHoliday(site, "15/08/" + year, desc);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal(new DateTime(year, 8, 15), Convert.ToDateTime(Site.Scalar("SELECT Holiday_Date FROM Holiday_Master WHERE Holiday_Desc = @d", new SqlParameter("@d", desc))));
        AddHoliday(site, "15/08/" + year, desc + "b");
        Assert.Contains("Holiday already Exists", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Holiday_Master WHERE Holiday_Desc = @d", new SqlParameter("@d", desc + "b"))));
    }

    [Fact]
    public void AUserWithoutEditAndDeleteRightsChangesNoHoliday()
    {
        var year = new Random().Next(2100, 2900);
        var desc = "H" + Guid.NewGuid().ToString("N")[..8];
        var admin = Part043Tests.SignedInAdmin();
        admin.Get("HolidayMaster.aspx");
        AddHoliday(admin, "15/08/" + year, desc);
        var site = Part043Tests.SignedInWithRights("holiday318", "HolidayMaster.aspx", true, false, false);
        site.Get("HolidayMaster.aspx");
        var count = Site.Scalar("SELECT COUNT(*) FROM Holiday_Master");
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "3", [P + "imgBtnDelete.y"] = "3" });
        Assert.Contains("Access Denied.", site.Html);
        Assert.Equal(count, Site.Scalar("SELECT COUNT(*) FROM Holiday_Master"));
        site.PostBack(new() { [P + "TabContainer1$TabPanel1$Holiday_Date"] = "16/08/" + year, [P + "TabContainer1$TabPanel1$Holiday_Desc"] = desc + "c", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Access Denied.", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Holiday_Master WHERE Holiday_Desc = @d", new SqlParameter("@d", desc + "c"))));
    }
}
