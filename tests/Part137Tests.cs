using System.Data.SqlClient;
using Xunit;

// Admin/ChurnDataDateWise.aspx: sets the dialed records of a date range (by a process's date fields) to be called again, or stops them.
public class Part137Tests
{
    const string P = Part043Tests.P;

    [Fact]
    public void CallAgainResetsTheDialedRecordsOfTheRangeAndCountsTheChurn()
    {
        Part011Tests.Process1Tables("Churn_Date datetime");
        Site.Query(@"INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Field_Type, Control_Type) VALUES (1, 'Churn_Date', 'Churn Date', 'Date', 'Text Box')");
        var file = Convert.ToInt32(Site.Scalar("INSERT INTO File_1_Master (File_Name, Mark_For_Deletion) VALUES (@f, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@f", "churn" + Guid.NewGuid().ToString("N")[..8])));
        foreach (var day in new[] { "2026-01-15", "2026-03-15" })
        {
            var m = Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Churn_Date) VALUES ('9800033333', @d); SELECT SCOPE_IDENTITY()", new SqlParameter("@d", day));
            Site.Query("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) VALUES (1, @m, @f, 1)", new SqlParameter("@m", m), new SqlParameter("@f", file));
        }

        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/ChurnDataDateWise.aspx");
        site.PostBack(new() { [P + "ddlProcess"] = "1" }, P + "ddlProcess");
        site.PostBack(new() { [P + "ddlProcess"] = "1", [P + "ddlCampaign"] = "1" }, P + "ddlCampaign");
        site.PostBack(new() { [P + "ddlProcess"] = "1", [P + "ddlCampaign"] = "1", [P + "ddlProcessFieldFrom"] = "Churn_Date", [P + "ddlProcessFieldTo"] = "Churn_Date",
            [P + "Start_Time"] = "01/01/2026", [P + "To_Time"] = "31/01/2026", [P + "ddlfile"] = file.ToString(), [P + "btnCallAgain"] = "Call Again" });

        Assert.Contains("1 Records Set to call again.", site.Html);
        var rows = Site.Query("SELECT Dialed, Data_Churn_Counter FROM Campaign_1_Mapping WHERE File_Id = @f ORDER BY Customer_Id", new SqlParameter("@f", file)).Rows;
        Assert.False(Convert.ToBoolean(rows[0][0]));
        Assert.Equal(1, Convert.ToInt32(rows[0][1]));
        Assert.True(Convert.ToBoolean(rows[1][0]));
    }
}
