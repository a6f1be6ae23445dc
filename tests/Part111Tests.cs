using System.Data.SqlClient;
using Xunit;

// cp/ExtentionMaster.aspx: the extension master (add, save, the duplicate-number check).
public class Part111Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void AddedExtensionIsStoredOnceOnly()
    {
        var no = new Random().Next(3000, 9999).ToString();
        var site = Part011Tests.Admin();
        site.Get("cp/ExtentionMaster.aspx");
        for (int i = 0; i < 2; i++)
        {
            site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
            site.PostBack(new() { [P + "txtExtentionNo"] = no, [P + "dtProcessName"] = "1", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
            Assert.Contains(i == 0 ? "Record saved sucessfully!!" : "Extention No already Exists", site.Html);
        }
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT Pid FROM Admin_Extention_Master WHERE Extention_No = @n", new SqlParameter("@n", no))));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Admin_Extention_Master WHERE Extention_No = @n", new SqlParameter("@n", no))));
    }
}
