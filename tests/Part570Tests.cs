using System.Data.SqlClient;
using Xunit;

// 570_part: ContactMaster.aspx, the admin's entry screen for a process's customer: the master fields, the call
// status and the log fields saved for the chosen campaign; the customer's sub-records (GetMasterSub).
public class Part570Tests
{
    [Fact]
    public void SavesTheCustomerAndItsCall()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "P570 " + DateTime.Now.Ticks % 1000000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('C570', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Old570', '9800057000'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed) VALUES (@c, @m, 0)", new SqlParameter("@c", campaign), new SqlParameter("@m", id));
        Site.Query("INSERT INTO CallStatus (Call_Status, Pid, User_Selectable) VALUES ('Interested', @p, 1)", new SqlParameter("@p", pid));
        Site.Query("UPDATE Process SET No_Of_Master_Column = 2, No_Of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        site.Get($"ContactMaster.aspx?processid={pid}&CampaignId={campaign}&MasterId={id}");
        Assert.Contains("value=\"Old570\"", site.Html);
        site.PostBack(new() { ["Phone_No"] = "9800057000", ["Customer_Name"] = "New570", ["ddlCallStatus"] = "Interested", ["Remarks"] = "call 570", ["imgBtnSave.x"] = "1", ["imgBtnSave.y"] = "1" });
        Assert.Contains("Record saved successfully!!", site.Html);
        Assert.Equal("New570", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Master_Id = {id}"));
        var map = Site.Query($"SELECT Disposition, Dialed FROM Campaign_{pid}_Mapping WHERE Customer_Id = {id}").Rows[0];
        Assert.Equal("Interested|True", map[0] + "|" + map[1]);
        Assert.Equal("Interested", Site.Scalar($"SELECT CallStatus FROM Process_{pid}_Log WHERE Master_Id = {id} AND Remarks = 'call 570' AND Campaign_Id = {campaign}"));
    }

    [Fact]
    public void ListsTheCustomersSubRecords()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "S570 " + DateTime.Now.Ticks % 1000000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('S570', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        Site.Query("UPDATE Process SET No_Of_Master_Column = 2, No_Of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        // The sub-record table and its one field, as the process master makes them.
        Site.Query($"CREATE TABLE Process_{pid}_Master_Sub (Sub_Master_Id int IDENTITY(1,1), Master_ID int, Agent_Name varchar(50), Vehicle_No varchar(20));" +
            "INSERT INTO Process_Master_Sub (Pid, Order_No, Field_Description, Field_Name, Field_Type, Field_Length, Control_Type, Allow_Null, By_Other_DB) VALUES (@p, 1, 'Vehicle No', 'Vehicle_No', 'Varchar', 20, 'Text Box', 1, 0)", new SqlParameter("@p", pid));
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Sub570', '9800057001'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed) VALUES (@c, @m, 0);" +
            $"INSERT INTO Process_{pid}_Master_Sub (Master_ID, Agent_Name, Vehicle_No) VALUES (@m, 'agent1', 'KA01AB1234'), (@m + 1, 'agent1', 'KA99ZZ0000'), (@m, 'agent1', 'MH12CD5678')",
            new SqlParameter("@c", campaign), new SqlParameter("@m", Convert.ToInt32(id)));
        site.Get($"ContactMaster.aspx?processid={pid}&CampaignId={campaign}&MasterId={id}");
        Assert.Matches("<td>KA01AB1234</td>.*<td>MH12CD5678</td>", System.Text.RegularExpressions.Regex.Replace(site.Html, @"\s+", " "));
        Assert.DoesNotContain("KA99ZZ0000", site.Html);
    }

    [Fact]
    public void SavesARequiredUnicodeTextField()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "N570 " + DateTime.Now.Ticks % 1000000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('N570', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Old570', '9800057002'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed) VALUES (@c, @m, 0)", new SqlParameter("@c", campaign), new SqlParameter("@m", id));
        Site.Query("INSERT INTO CallStatus (Call_Status, Pid, User_Selectable) VALUES ('Interested', @p, 1)", new SqlParameter("@p", pid));
        Site.Query("UPDATE Process SET No_Of_Master_Column = 2, No_Of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        Site.Query("UPDATE Process_Master SET Field_Type = 'nVarchar', Allow_Null = 0, User_Editable = 1 WHERE Pid = @p AND Field_Name = 'Customer_Name'", new SqlParameter("@p", pid));
        site.Get($"ContactMaster.aspx?processid={pid}&CampaignId={campaign}&MasterId={id}");
        site.PostBack(new() { ["Phone_No"] = "9800057002", ["Customer_Name"] = "Nila570", ["ddlCallStatus"] = "Interested", ["Remarks"] = "call 570", ["imgBtnSave.x"] = "1", ["imgBtnSave.y"] = "1" });
        Assert.Contains("Record saved successfully!!", site.Html);
        Assert.Equal("Nila570", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Master_Id = {id}"));
    }

    [Fact]
    public void OffersTheCampaignsDispositionsOnFirstLoad()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "D570 " + DateTime.Now.Ticks % 1000000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('D570', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Disp570', '9800057003'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed) VALUES (@c, @m, 0)", new SqlParameter("@c", campaign), new SqlParameter("@m", id));
        Site.Query("INSERT INTO CallStatus (Call_Status, Pid, User_Selectable) VALUES ('Generic570', @p, 1), ('Campaign570', @p, 1);" +
            "INSERT INTO Campaign_Disposition_Master (Campaign_Id, Disposition) VALUES (@c, 'Campaign570')", new SqlParameter("@p", pid), new SqlParameter("@c", Convert.ToInt32(campaign)));
        Site.Query("UPDATE Process SET No_Of_Master_Column = 2, No_Of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        site.Get($"ContactMaster.aspx?processid={pid}&CampaignId={campaign}&MasterId={id}");
        Assert.Contains(">Campaign570</option>", site.Html);
        Assert.DoesNotContain(">Generic570</option>", site.Html);
    }

    [Fact]
    public void ShowsASavedCallsFieldsAsTheProcessSetsThem()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "L570 " + DateTime.Now.Ticks % 1000000);
        var campaign = Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('L570', @p, 'True'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)).ToString();
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No) VALUES ('Log570', '9800057004'); SELECT SCOPE_IDENTITY()").ToString();
        Site.Query($"INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed) VALUES (@c, @m, 0)", new SqlParameter("@c", campaign), new SqlParameter("@m", id));
        Site.Query("UPDATE Process SET No_Of_Master_Column = 2, No_Of_Log_Column = 2 WHERE Pid = @p", new SqlParameter("@p", pid));
        // The name in an editor that the user may not change; among the call's fields the remarks a check box, a label,
        // and a list from the database that the label's value narrows.
        const string copy = "INSERT INTO Process_Log (Pid, Order_No, Field_Description, Field_Name, Field_Type, Field_Length, Control_Type, Group_Name, Call_Status, Allow_Null, User_Editable, By_Other_DB) " +
            "SELECT Pid, Order_No, Field_Description, '{0}', Field_Type, Field_Length, '{1}', Group_Name, Call_Status, Allow_Null, User_Editable, By_Other_DB FROM Process_Log WHERE Pid = @p AND Field_Name = 'Remarks';";
        Site.Query("UPDATE Process_Master SET Control_Type = 'Html Editor', User_Editable = 0 WHERE Pid = @p AND Field_Name = 'Customer_Name';" +
            string.Format(copy, "Note570", "Label") + string.Format(copy, "Pick570", "Combo Box") +
            "UPDATE Process_Log SET By_Other_DB = 1, Combo_Value = @combo WHERE Pid = @p AND Field_Name = 'Pick570';" +
            "UPDATE Process_Log SET Control_Type = 'Check Box' WHERE Pid = @p AND Field_Name = 'Remarks'",
            new SqlParameter("@p", pid), new SqlParameter("@combo", $"Note570#SELECT Note570 FROM Process_{pid}_Log WHERE Note570 = [Condition]"));
        Site.Query($"ALTER TABLE Process_{pid}_Log ADD Note570 varchar(50), Pick570 varchar(50)");
        var log = Site.Scalar($"INSERT INTO Process_{pid}_Log (Master_Id, Campaign_Id, Remarks, Note570) VALUES (@m, @c, 'True', 'Seen570'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", id), new SqlParameter("@c", campaign)).ToString();
        site.Get($"ContactMaster.aspx?Mode=EditLog&processid={pid}&CampaignId={campaign}&LogId={log}&MasterId={id}");
        Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(site.Html, "<textarea[^>]*name=\"Customer_Name\"[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        Assert.Contains("checked", System.Text.RegularExpressions.Regex.Match(site.Html, "<input[^>]*name=\"Remarks\"[^>]*>").Value);
        Assert.Contains(">Seen570</span>", site.Html);
        Assert.Contains(">Seen570</option>", site.Html);
    }
}
