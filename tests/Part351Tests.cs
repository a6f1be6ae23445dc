using System.Data.SqlClient;
using Xunit;

// 351_part: UpdateContext.aspx, which sets a context on every extension in a range.
public class Part351Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SaveSetsTheContextOnTheExtensionsInTheRange()
    {
        var desc = "ctx" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Context_Master (Context_Name, Context_Desc) VALUES (@n, @d); DELETE FROM Admin_Extention_Master WHERE Extention_No IN ('98701','98702','98703');"
            + " INSERT INTO Admin_Extention_Master (Extention_No) VALUES ('98701'); INSERT INTO Admin_Extention_Master (Extention_No) VALUES ('98702'); INSERT INTO Admin_Extention_Master (Extention_No) VALUES ('98703')",
            new SqlParameter("@n", "N" + desc), new SqlParameter("@d", desc));
        var site = Part043Tests.SignedInAdmin();
        site.Get("UpdateContext.aspx");
        site.PostBack(new() { [P + "Context_Name"] = desc, [P + "txtExtFrom"] = "98701", [P + "txtExtTo"] = "98702", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Context updated successfully.", site.Html);
        var rows = Site.Query("SELECT Extention_No, Context FROM Admin_Extention_Master WHERE Extention_No IN ('98701','98702','98703') ORDER BY Extention_No");
        Assert.Equal(new object[] { desc, desc, DBNull.Value }, rows.Rows.Cast<System.Data.DataRow>().Select(r => r["Context"]).ToArray());
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No IN ('98701','98702','98703')");
    }

    [Fact]
    public void SaveWithoutAContextAsksForOne()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("UpdateContext.aspx");
        site.PostBack(new() { [P + "txtExtFrom"] = "1", [P + "txtExtTo"] = "2", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Process Name Required!!", site.Html);
    }
}
