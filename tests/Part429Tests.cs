using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// CustomReportDesigner.aspx: a custom report made from joined tables; its query is built from them on save.
public class Part429Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SavesTheJoinAndBuildsTheQuery()
    {
        var name = "R" + Guid.NewGuid().ToString("N")[..8];
        var site = Part043Tests.SignedInAdmin();
        site.Get("CustomReportDesigner.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "1", [P + "imgBtnAdd.y"] = "1" });
        site.PostBack(new() { [P + "txtReportName"] = name }, P + "LinkButtonAddReportTable");
        var row = Regex.Match(site.Html, "name=\"([^\"]*\\$ctl02\\$)Left_Table_Name\"").Groups[1].Value;
        site.PostBack(new() { [P + "txtReportName"] = name, [row + "Left_Table_Name"] = "User_Master" }, row + "Left_Table_Name");
        var join = new Dictionary<string, string> { [P + "txtReportName"] = name, [row + "Left_Table_Name"] = "User_Master", [row + "Left_Column_Name"] = "User_Id",
            [row + "Join_Name"] = "Default", [row + "Right_Table_Name"] = "User_Master", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" };
        site.PostBack(join);
        Assert.Contains("Left and Right Table Name can't be same at row no :1", site.Html);

        join[row + "Right_Table_Name"] = "Process_Rights";
        site.PostBack(join, row + "Right_Table_Name");
        join[row + "Right_Column_Name"] = "User_Id";
        site.PostBack(join);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var report = Site.Query("SELECT Report_Id, Report_Query, Custom_Query FROM Custom_Report_Master WHERE Report_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("False", report["Custom_Query"]);
        Assert.Contains("FROM [backend].dbo.User_Master JOIN [backend].dbo.Process_Rights ON Process_Rights.User_Id = User_Master.User_Id", (string)report["Report_Query"]);
        Assert.Equal("Process_Rights", Site.Scalar("SELECT Right_Table_Name FROM Custom_Report_Tables WHERE Report_Id = @r AND Left_Table_Name = 'User_Master'", new SqlParameter("@r", report["Report_Id"])));
    }

    [Fact]
    public void AUserWhoMayNotEditCannotSaveAFoundReport()
    {
        var name = "Re" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Custom_Report_Master (Report_Name, Report_Query, Custom_Query) VALUES (@n, 'SELECT * FROM Branch_Master WHERE 1=1', 'True')", new SqlParameter("@n", name));
        Part043Tests.SignedInAdmin().Get("CustomReportDesigner.aspx"); // lists the page among the forms
        var site = Part043Tests.SignedInWithRights("addonly429", "CustomReportDesigner.aspx", true, false, false);
        site.Get("CustomReportDesigner.aspx");
        site.PostBack(new() { [P + "ddSearch"] = "sReport_Name", [P + "Search_Opr1"] = "=", [P + "txtSearch"] = name, [P + "BtnSearch"] = "Search" });
        Assert.Contains("value=\"" + name + "\"", site.Html);
        site.PostBack(new() { [P + "txtReportName"] = name + "x", [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1" });
        Assert.Contains("Access Denied.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Custom_Report_Master WHERE Report_Name = @n", new SqlParameter("@n", name))));
    }
}
