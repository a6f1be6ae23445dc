using System.Data.SqlClient;
using Xunit;

// 046_part: Admin/DNCSearchPhoneNo.aspx, the numbers of the DND table that Company_Setup names.
public class Part046Tests
{
    const string P = Part043Tests.P;

    static int Listed(string phone) =>
        Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM DND_Registry WHERE Opstype = 'A' AND Phone_No = @p", new SqlParameter("@p", long.Parse(phone))));

    [Fact]
    public void SavesFindsAndDeletesANumber()
    {
        if (Site.Query("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'DND_Registry'").Rows.Count == 0)
            Site.Query("CREATE TABLE DND_Registry (Opstype varchar(1), Phone_No bigint)");
        Site.Query("UPDATE Company_Setup SET DND_Table_Name = 'DND_Registry', DND_Phone_No_Field_Name = 'Phone_No'");
        var phone = "98" + DateTime.Now.ToString("HHmmssfff").Substring(0, 8);

        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/DNCSearchPhoneNo.aspx");
        site.PostBack(new() { [P + "Phone_No"] = "+91 " + phone, [P + "btnSave"] = "Save" });
        Assert.Contains("Invalid phone no.", site.Html);
        site.PostBack(new() { [P + "Phone_No"] = phone, [P + "btnSave"] = "Save" });
        Assert.Contains("Record saved successfully!!", site.Html);
        Assert.Equal(1, Listed(phone));
        site.PostBack(new() { [P + "Phone_No"] = phone, [P + "btnSave"] = "Save" });
        Assert.Contains("Phone no. already exists.", site.Html);

        site.PostBack(new() { [P + "Phone_No"] = phone, [P + "btnQuery"] = "Search" });
        Assert.Contains(phone, site.Html);
        site.PostBack(new() { ["__EVENTARGUMENT"] = "Delete$0" }, P + "gvAttendanceEntry");
        Assert.Contains("1 record deleted successfully.", site.Html);
        Assert.Equal(0, Listed(phone));
    }
}
