using System.Data.SqlClient;
using Xunit;

// 454_part: Admin/PreviewAMSReport.aspx: shows the rows of the report query that a report screen left in the session.
public class Part454Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void ShowsTheRowsOfTheSessionsReportQuery()
    {
        // The call log report of process 1 (cp/AdminReport.aspx, as Part044 sets it up) leaves its query in the session.
        Part011Tests.Process1Tables("", "HangupCause_Code int");
        Site.Query("INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Field_Type, Control_Type, Field_Length, Order_No) VALUES (1, 'Customer_Name', 'Customer Name', 'Varchar', 'Text Box', 50, 1)");
        Site.Query("INSERT INTO Process_Log (Pid, Field_Name, Field_Description, Field_Type, Control_Type, Field_Length, Order_No) VALUES (1, 'Remarks', 'Remarks', 'Varchar', 'Text Box', 100, 1)");
        Site.Query("UPDATE Process SET No_of_Master_Column = 2, No_of_Log_Column = 2 WHERE Pid = 1");
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/PreviewAMSReport.aspx?reportTypeQ=Agent");
        Assert.Contains("No record found", site.Html);

        site.Get("cp/AdminReport.aspx");
        site.PostBack(new() { [P + "Process_Name"] = "1" }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = "1", [P + "Customer_Name"] = "Asha", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        site.Get("Admin/PreviewAMSReport.aspx?reportTypeQ=Agent&recordPerPageQ=5");
        Assert.Contains("AMS LOG Report", site.Html);
        Assert.Contains(">Master_Id<", site.Html);
    }
}
