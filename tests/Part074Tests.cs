using System.Data.SqlClient;
using Xunit;

// 074_part: cp/ProcessMaster.aspx (cp_ProcessCreation), the process master that creates a process and its tables.
public class Part074Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";
    static Dictionary<string, string> Save(Dictionary<string, string> fields)
    {
        fields[P + "imgBtnSave.x"] = fields[P + "imgBtnSave.y"] = "2";
        return fields;
    }

    // Creates a process as the admin would on the process master: its settings (first tab), then one master
    // field (tab 4) and one log field (tab 6). Afterwards Process_<pid>_Master (Customer_Name), Process_<pid>_Log
    // (Remarks), Campaign_<pid>_Mapping and File_<pid>_Master exist. Returns the new pid.
    public static int CreateProcess(Site admin, string name)
    {
        admin.Get("cp/ProcessMaster.aspx");
        admin.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        admin.PostBack(Save(new() { [P + "txtProcessName"] = name, [P + "txtFontSize"] = "12" }));
        int pid = Convert.ToInt32(Site.Scalar("SELECT Pid FROM Process WHERE Process_Name = @n", new SqlParameter("@n", name)));
        foreach (var (tab, grid, add, field) in new[] { ("4", "gvDetails", "LinkButtonAddMasterTable", "Customer_Name"), ("6", "gvLogTable", "LinkButtonAddLogTable", "Remarks") })
        {
            admin.PostBack(new() { ["__EVENTARGUMENT"] = tab }, P + "TabContainer1");
            admin.PostBack(new(), P + add);
            var row = P + grid + "$ctl02$";
            admin.PostBack(Save(new() { [row + "Field_Description"] = field.Replace('_', ' '), [row + "Field_Name"] = field, [row + "Field_Length"] = "50" }));
        }
        return pid;
    }

    static string NewName() => "T" + Guid.NewGuid().ToString("N")[..10];

    // Copies the process shown to a new name, as the admin would with Copy and then Save (with the given fields); returns the name.
    static string Copy(Site admin, Dictionary<string, string> fields)
    {
        var name = NewName();
        admin.PostBack(new() { [P + "btnCopy"] = "Copy" });
        fields[P + "txtProcessName"] = name;
        admin.PostBack(Save(fields));
        return name;
    }

    [Fact]
    public void SavingANewProcessCreatesItsTables()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = CreateProcess(site, NewName());
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("Customer_Name", Site.Scalar("SELECT Field_Name FROM Process_Master WHERE Pid = @p", new SqlParameter("@p", pid)));
        Assert.Equal(0, Site.Query($"SELECT Master_Id, Phone_No, Customer_Name FROM Process_{pid}_Master").Rows.Count);
        Assert.Equal(0, Site.Query($"SELECT Log_Id, Master_Id, Remarks FROM Process_{pid}_Log").Rows.Count);
        Assert.Equal(0, Site.Query($"SELECT SrNo, Campaign_Id, Customer_Id FROM Campaign_{pid}_Mapping").Rows.Count);
        Assert.Equal("Incoming Call", Site.Scalar($"SELECT File_Name FROM File_{pid}_Master"));
        // The mapping's trigger calls a lead back when the dialer sets a hangup cause that the process names; an update of
        // other columns calls back none.
        Site.Query($"INSERT INTO Process_HangupCause (Process_Id, HangupCause_Code, Total_Mins) VALUES ({pid}, 17, 30); INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, Dialed, No_Of_Attempts, Hangup_Cause) VALUES (1, 1, 1, 1, NULL), (1, 2, 1, 1, 17);" +
            $" UPDATE Campaign_{pid}_Mapping SET Hangup_Cause = 17 WHERE Customer_Id = 1; UPDATE Campaign_{pid}_Mapping SET No_Of_Attempts = 2 WHERE Customer_Id = 2");
        Assert.Equal(new[] { "System Hangup Cause", "" }, Site.Query($"SELECT ISNULL(Call_Again_Type, '') FROM Campaign_{pid}_Mapping ORDER BY Customer_Id").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));
    }

    // Turning on Allow_Set_DNC alone on the settings tab rebuilds the process's dial procedure, which then leaves out
    // the leads marked DNC.
    [Fact]
    public void AllowSetDncAloneRebuildsTheDialProcedure()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = NewName();
        int pid = CreateProcess(site, name);
        site.PostBack(new() { ["__EVENTARGUMENT"] = "0" }, P + "TabContainer1");
        site.PostBack(Save(new() { [P + "txtProcessName"] = name, [P + "txtFontSize"] = "12", [P + "Allow_Set_DNC"] = "on" }));
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Contains("IsDNC", (string)Site.Scalar("SELECT ROUTINE_DEFINITION FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_NAME = @n", new SqlParameter("@n", "IPCapture" + pid)));
    }

    // A link whose description has an apostrophe is kept when the links tab is saved again as loaded (here for a
    // new Zendesk address).
    [Fact]
    public void ALinkWithAnApostropheIsKeptWhenTheLinksAreSavedAgain()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = CreateProcess(site, NewName());
        site.PostBack(new() { ["__EVENTARGUMENT"] = "3" }, P + "TabContainer1");
        site.PostBack(new(), P + "LinkButtonAddLink");
        var row = P + "gvExternalLink$ctl03$"; // below the empty row that stands for "No External Link Added."
        site.PostBack(Save(new() { [row + "Link_Desc"] = "Customer's page", [row + "Link_Url"] = "http://crm.example/customer" }));
        site.PostBack(Save(new() { [P + "Zendesk_URL"] = "http://help.example" }));
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("Customer's page", Site.Scalar("SELECT Link_Desc FROM External_Link WHERE Pid = @p", new SqlParameter("@p", pid)));
    }

    // A disposition whose name has an apostrophe, made the default disposition, is kept when the process is copied.
    [Fact]
    public void ADispositionWithAnApostropheIsKeptWhenTheProcessIsCopied()
    {
        var site = Part043Tests.SignedInAdmin();
        CreateProcess(site, NewName());
        site.PostBack(new() { ["__EVENTARGUMENT"] = "2" }, P + "TabContainer1");
        site.PostBack(new(), P + "LinkButtonAddCallDisposition");
        site.PostBack(Save(new() { [P + "gvCallStatus$ctl02$Call_Status"] = "Customer's call" }));
        var copy = Copy(site, new() { [P + "Default_Disposition"] = "Customer's call" });
        Assert.Equal("Customer's call", Site.Scalar("SELECT Call_Status FROM CallStatus JOIN Process ON Process.Pid = CallStatus.Pid WHERE Process_Name = @n AND Default_Disposition = Call_Status", new SqlParameter("@n", copy)));
    }

    // A log sub-table field whose combo values have an apostrophe is kept when the process is copied.
    [Fact]
    public void ALogSubFieldWithAnApostropheIsKeptWhenTheProcessIsCopied()
    {
        var site = Part043Tests.SignedInAdmin();
        CreateProcess(site, NewName());
        site.PostBack(new() { ["__EVENTARGUMENT"] = "6" }, P + "TabContainer1");
        site.PostBack(new(), P + "LinkButtonProcessLogSubTable");
        var row = P + "gvProcessLogSubTable$ctl02$";
        site.PostBack(Save(new() { [row + "Field_Name"] = "Reason", [row + "Field_Length"] = "50", [row + "Control_Type"] = "Combo Box", [row + "Combo_Value"] = "Paid,Won't pay" }));
        var copy = Copy(site, new());
        Assert.Equal("Paid,Won't pay", Site.Scalar("SELECT Combo_Value FROM Process_Log_Sub_Table JOIN Process ON Process.Pid = Process_Log_Sub_Table.Pid WHERE Process_Name = @n", new SqlParameter("@n", copy)));
    }

    // An SMS rule for a disposition with an apostrophe, sent when a log field holds a value with one, is saved and
    // kept when the process is copied.
    [Fact]
    public void AnSmsRuleWithApostrophesIsKeptWhenTheProcessIsCopied()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = CreateProcess(site, NewName());
        var template = Convert.ToInt32(Site.Scalar("INSERT INTO CallStatus (Pid, Call_Status) VALUES (@p, 'Customer''s call');" +
            " INSERT INTO Template_Master (Template_Type, Template_Name, Template_Text, Process_Id) VALUES ('SMS', 'Thanks', 'Thank you', @p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", pid)));
        site.PostBack(new() { ["__EVENTARGUMENT"] = "7" }, P + "TabContainer1");
        site.PostBack(new(), P + "LinkButtonAddLink1");
        var row = P + "gvDetails1$ctl02$";
        site.PostBack(Save(new() { [row + "Call_Status"] = "Customer's call", [row + "Template_ID"] = template.ToString(), [row + "Other_Field"] = "Remarks", [row + "Other_Field_Value"] = "Won't pay" }));
        var copy = Copy(site, new());
        Assert.Equal("Won't pay", Site.Scalar("SELECT Other_Field_Value FROM SMS_Disposition JOIN Process ON Process.Pid = SMS_Disposition.Pid WHERE Process_Name = @n AND Call_Status = 'Customer''s call'", new SqlParameter("@n", copy)));
    }

    [Fact]
    public void AProcessNameIsTakenOnlyOnce()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = NewName();
        site.Get("cp/ProcessMaster.aspx");
        for (int i = 0; i < 2; i++)
        {
            site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
            site.PostBack(Save(new() { [P + "txtProcessName"] = name, [P + "txtFontSize"] = "12" }));
        }
        Assert.Contains("Process Name already Exists", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Process WHERE Process_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void AReservedFieldNameMakesNoColumn()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = NewName();
        site.Get("cp/ProcessMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(Save(new() { [P + "txtProcessName"] = name, [P + "txtFontSize"] = "12" }));
        site.PostBack(new() { ["__EVENTARGUMENT"] = "4" }, P + "TabContainer1");
        site.PostBack(new(), P + "LinkButtonAddMasterTable");
        var row = P + "gvDetails$ctl02$";
        site.PostBack(Save(new() { [row + "Field_Description"] = "Phone", [row + "Field_Name"] = "Phone_No", [row + "Field_Length"] = "16" }));
        Assert.Contains("Field Name Phone_No not permitted", site.Html);
        Assert.Null(Site.Scalar("SELECT Field_Name FROM Process_Master JOIN Process ON Process.Pid = Process_Master.Pid WHERE Process_Name = @n", new SqlParameter("@n", name)));
    }

    [Fact]
    public void TheSavedProcessIsShownWhenAnotherWasAddedSinceSignIn()
    {
        var site = Part043Tests.SignedInAdmin();
        Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "A" + Guid.NewGuid().ToString("N")[..10]);
        var name = NewName();
        site.Get("cp/ProcessMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(Save(new() { [P + "txtProcessName"] = name, [P + "txtFontSize"] = "12" }));
        Assert.Contains($"value=\"{name}\"", site.Html);
    }
}
