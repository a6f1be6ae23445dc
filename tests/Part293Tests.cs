using System.Data.SqlClient;
using Xunit;

// 293_part: Admin/AddExtention.aspx (Admin_AddExtention), adds a range of extensions up to the extension limit.
public class Part293Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SavingARangeAddsItsExtensionsUpToTheLimit()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/AddExtention.aspx");
        int from = new Random().Next(8_000_000, 8_999_999);
        int count = Convert.ToInt32(Site.Scalar("SELECT COUNT(Extention_No) FROM Admin_Extention_Master"));
        // The table is recounted before each insert; the limit is 10 while Company_Setup holds no Max_Agent.
        int expected = Math.Max(0, Math.Min(2, 11 - count));
        try
        {
            site.PostBack(new() { [P + "txtExtFrom"] = from.ToString(), [P + "txtExtTo"] = (from + 1).ToString(), [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
            Assert.Contains(expected + " Extension Added.", site.Html);
            Assert.Equal(expected, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Extention_No IN (@a, @b)", new SqlParameter("@a", from.ToString()), new SqlParameter("@b", (from + 1).ToString()))));
            if (expected < 2) Assert.Contains("You Can't add more Extention.", site.Html);
        }
        finally
        {
            Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No IN (@a, @b)", new SqlParameter("@a", from.ToString()), new SqlParameter("@b", (from + 1).ToString()));
        }
    }
}
