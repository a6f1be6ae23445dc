using System.Data.SqlClient;
using Xunit;

// 031_part: tmsticketsubcategory.aspx, the ticket sub-categories of each ticket category (TMS_Ticket_Sub_Category_Master).
public class Part031Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static string Add(string category, string name)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("tmsticketsubcategory.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        return site.PostBack(new() { [P + "TabContainer1$TabPanel1$ddlCategory"] = category, [P + "TabContainer1$TabPanel1$Group_Name"] = name, [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
    }

    [Fact]
    public void SavesASubCategoryOncePerCategory()
    {
        var tag = Guid.NewGuid().ToString("N")[..6];
        var a = Convert.ToString(Site.Scalar("INSERT INTO TMS_Ticket_Category_Master (TMS_Category_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "CatA" + tag)));
        var b = Convert.ToString(Site.Scalar("INSERT INTO TMS_Ticket_Category_Master (TMS_Category_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "CatB" + tag)));
        Assert.Contains("Record saved sucessfully!!", Add(a, "Refund" + tag));
        Assert.Contains("Record saved sucessfully!!", Add(b, "Refund" + tag));
        Assert.Contains("SUB Category Name already Exists", Add(a, "Refund" + tag));
        var rows = Site.Query("SELECT C.TMS_Category_Name FROM TMS_Ticket_Sub_Category_Master S JOIN TMS_Ticket_Category_Master C ON C.TMS_Category_Id = S.TMS_Category_Id WHERE S.TMS_Sub_Category_Name = @n ORDER BY 1", new SqlParameter("@n", "Refund" + tag));
        Assert.Equal($"CatA{tag},CatB{tag}", string.Join(",", rows.Rows.Cast<System.Data.DataRow>().Select(r => r[0])));
    }
}
