using System.Data.SqlClient;
using Xunit;

// 044_part: cp/AdminReport.aspx, the call log report's filter screen of a process.
public class Part044Tests
{
    const string P = Part043Tests.P;

    static void Exec(string sql, params SqlParameter[] p) => Site.Query(sql, p);

    [Fact]
    public void SearchBuildsTheCallLogQueryAndOpensThePreview()
    {
        // Process 1 as its admin sets it up: report rights for the admin, one master and one log field.
        Part011Tests.Process1Tables();
        Exec("INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Field_Type, Control_Type, Field_Length, Order_No) VALUES (1, 'Customer_Name', 'Customer Name', 'Varchar', 'Text Box', 50, 1)");
        Exec("INSERT INTO Process_Log (Pid, Field_Name, Field_Description, Field_Type, Control_Type, Field_Length, Order_No) VALUES (1, 'Remarks', 'Remarks', 'Varchar', 'Text Box', 100, 1)");
        Exec("UPDATE Process SET No_of_Master_Column = 2, No_of_Log_Column = 2 WHERE Pid = 1");
        var before = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM User_Log WHERE Log_Desc = 'Process:Process1;Call Log;Submitted'"));

        var site = Part043Tests.SignedInAdmin();
        site.Get("cp/AdminReport.aspx");
        site.PostBack(new() { [P + "Process_Name"] = "1" }, P + "Process_Name");
        Assert.Contains("name=\"" + P + "Customer_Name\"", site.Html);
        site.PostBack(new() { [P + "Process_Name"] = "1", [P + "Customer_Name"] = "Ravi", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });

        Assert.Contains("window.open('PreviewReport.aspx?recordPerPageQ=0')", site.Html);
        Assert.Equal(before + 1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM User_Log WHERE Log_Desc = 'Process:Process1;Call Log;Submitted'")));
    }
}
