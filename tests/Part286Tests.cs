using System.Data.SqlClient;
using Xunit;

// 286_part: cp/PreviewReport.aspx shows the call log that the report screen (cp/AdminReport.aspx) searched for.
public class Part286Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void ShowsTheSearchedCallLog()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P286 " + DateTime.Now.Ticks % 100000);
        if (Site.Query("SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = @p AND View_Report = 1", new SqlParameter("@p", pid)).Rows.Count == 0)
            Site.Query("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report, Import_Data, Export_Data) VALUES (@p, 1, 1, 1, 0, 1)", new SqlParameter("@p", pid));
        Site.Query("UPDATE Process SET No_of_Master_Column = 2, No_of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Cust286', '9800028600'); SELECT SCOPE_IDENTITY()");
        Site.Query($"INSERT INTO Process_{pid}_Log (Master_Id, Remarks, Agent_Name, Start_Time, Phone_No) VALUES (@m, 'Rem286', 'agent1', GETDATE(), '9800028600')", new SqlParameter("@m", id));

        site.Get("cp/AdminReport.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "Customer_Name"] = "Cust286", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        site.Get("cp/PreviewReport.aspx?recordPerPageQ=0");
        Assert.Contains("Report :: Call Logs Process :: P286", site.Html);
        Assert.Matches("<table[^>]*id=\"gvLogTable\"[\\s\\S]*<td>1</td>", site.Html);
    }
}
