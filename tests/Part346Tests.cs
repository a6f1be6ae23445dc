using System.Data.SqlClient;
using Xunit;

// 346_part: cp/previewpbxreport_new.aspx (its previewpbxreport_new.aspx.cs, built as its own page; class renamed
// cp_previewpbxreport_new): the "PBX Call Log" that cp/AdminReport.aspx's search leaves in the session, joined with
// the answered calls of the PBX's own CDR through OPENQUERY to its linked server. Here the stand-in runs the linked
// server's query on this database, whose CDR is the dialer's, not the PBX's (no src, userfield): that is where it stops.
public class Part346Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void PbxCallLogJoinsTheSearchWithThePbxsCdr()
    {
        Part011Tests.Process1Tables();
        Part092Tests.Table("Process_1_Log", "HangupCause_Code int");
        if (Site.Query("SELECT 1 FROM Process_Rights WHERE User_Id = 1 AND Process_Id = 1 AND View_Report = 1").Rows.Count == 0)
            Site.Query("INSERT INTO Process_Rights (Process_Id, User_Id, View_Process, View_Report, Import_Data, Export_Data) VALUES (1, 1, 1, 1, 0, 1)");
        if (Site.Query("SELECT 1 FROM Process_Master WHERE Pid = 1 AND Field_Name = 'Customer_Name'").Rows.Count == 0)
            Site.Query("INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Field_Type, Control_Type, Field_Length, Order_No) VALUES (1, 'Customer_Name', 'Customer Name', 'Varchar', 'Text Box', 50, 1)");
        var ip = Site.Scalar("SELECT Ip_Address FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET Ip_Address = '127.0.0.1'");
        try
        {
            var site = Part043Tests.SignedInAdmin();
            Assert.Contains("<span id=\"lblMessage\">No record found</span>", site.Get("cp/previewpbxreport_new.aspx?recordPerPageQ=0"));
            site.Get("cp/AdminReport.aspx");
            site.PostBack(new() { [P + "Process_Name"] = "1" }, P + "Process_Name");
            site.PostBack(new() { [P + "Process_Name"] = "1", [P + "rdoReportType"] = "PBX Call Log" }, P + "rdoReportType");
            site.PostBack(new() { [P + "Process_Name"] = "1", [P + "rdoReportType"] = "PBX Call Log", [P + "Start_Time"] = "01/12/2026", [P + "End_Time"] = "13/12/2026", [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
            Assert.Contains("window.open('PreviewPBXReport.aspx?PID=1&recordPerPageQ=0')", site.Html);
            site.Get("cp/previewpbxreport_new.aspx?recordPerPageQ=0");
            Assert.Matches("<span id=\"lblMessage\">column \"src\" does not exist", site.Html);
        }
        finally { Site.Query("UPDATE Company_Setup SET Ip_Address = @ip", new SqlParameter("@ip", ip ?? DBNull.Value)); }
    }
}
