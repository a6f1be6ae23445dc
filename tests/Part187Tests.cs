using System.Data.SqlClient;
using Xunit;

// BELSANIA/OPSModule.aspx: an OPS stage's user picks his stage, finds calls (process 1, as the page names it) and
// saves his decision on the checked ones into the call log and the OPS_Agent audit.
public class Part187Tests
{
    // Process 1's call with the OPS fields, the admin in stage OPSAgent1, payment modes and process 4's master (as Part070 makes it), whose process names the page lists.
    static string Call()
    {
        Part011Tests.Process1Tables("Registration_No,Payment_Mode,ProcessName", "Agent1_Status,Agent1_Remark,Reject_Assign_To,ActionBy,Check_Dep_Date,Bank_Voucher_Number," +
            "Bank_Clearance_Date,Bank_Status,Document_Handover_To,Document_Handover_Date,Document_Handedover_Company,[64VB],Policy_dispatch_Address,Policy_Dispatch_Pin_Code," +
            "Policy_Dispatch_Date,Courier_Company_FEName,Courier_Flag,Docket_No,Handover_Date,Handover_Person,relation,Contact_No,LastModify datetime");
        Site.Table("Process_4_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Dealer_Code varchar(20), ProcessName varchar(100)");
        Site.Query(@"INSERT INTO Process_Log (pid, Field_Description, Field_Name, Combo_Value) VALUES (1, 'Payment_Mode', 'Payment_Mode', '''Cash'',''Cheque''')
            IF NOT EXISTS (SELECT 1 FROM User_Mastre_Group_Rights WHERE Group_Name = 'OPSAgent1')
                INSERT INTO User_Mastre_Group_Rights (Group_Name) VALUES ('OPSAgent1')
            IF NOT EXISTS (SELECT 1 FROM OPSgrouprights WHERE User_Id = 1)
                INSERT INTO OPSgrouprights (User_Id, Group_Id, Group_Access) SELECT 1, Group_Id, 1 FROM User_Mastre_Group_Rights WHERE Group_Name = 'OPSAgent1'");
        var reg = "R" + Guid.NewGuid().ToString("N")[..8];
        var master = Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Registration_No, Payment_Mode) VALUES ('9822233344', @r, 'Cash'); SELECT SCOPE_IDENTITY()", new SqlParameter("@r", reg));
        Site.Query("INSERT INTO Process_1_Log (Master_Id, Phone_No, Agent_Name, Start_Time) VALUES (@m, '9822233344', 'agent1', GETDATE())", new SqlParameter("@m", master));
        return reg;
    }

    static Site Search(string reg)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("BELSANIA/OPSModule.aspx");
        site.PostBack(new() { ["ddlsession"] = "OPSAgent1", ["txtRegistrationno"] = reg, ["btnsession"] = "Start" });
        return site;
    }

    [Fact]
    public void DecisionIsSavedOnTheCall()
    {
        var reg = Call();
        var site = Search(reg);
        Assert.Contains("<span id=\"lbl4\">1</span>", site.Html);
        site.PostBack(new() { ["grdAgentDetails$ctl02$chkfilestatus"] = "on", ["grdAgentDetails$ctl02$ddlStatus"] = "Ok", ["grdAgentDetails$ctl02$txtRemarkAgent"] = "papers fine", ["btnSave"] = "Save" });
        Assert.Contains("alert('Data Assigned')", site.Html);
        var log = Site.Query("SELECT L.Agent1_Status, L.Agent1_Remark, O.User_Name, O.Agent_Name, O.Status FROM Process_1_Log L JOIN Process_1_Master M ON M.Master_Id = L.Master_Id"
            + " JOIN OPS_Agent O ON O.Log_ID = CONVERT(varchar(20), L.Log_Id) WHERE M.Registration_No = @r", new SqlParameter("@r", reg)).Rows[0];
        Assert.Equal(new object[] { "Ok", "papers fine", "admin", "OPSAgent1", "Ok" }, log.ItemArray);
    }

    // Stage 7 (handover): an accepted call stays where it is; a rejected one goes back to its agent as an OPS reject callback.
    [Fact]
    public void HandoverRequeuesOnlyARejection()
    {
        var reg = Call();
        Site.Query(@"IF NOT EXISTS (SELECT 1 FROM User_Mastre_Group_Rights WHERE Group_Name = 'OPSAgent7')
                INSERT INTO User_Mastre_Group_Rights (Group_Name) VALUES ('OPSAgent7')
            IF NOT EXISTS (SELECT 1 FROM OPSgrouprights R JOIN User_Mastre_Group_Rights G ON G.Group_Id = R.Group_Id WHERE R.User_Id = 1 AND G.Group_Name = 'OPSAgent7')
                INSERT INTO OPSgrouprights (User_Id, Group_Id, Group_Access) SELECT 1, Group_Id, 1 FROM User_Mastre_Group_Rights WHERE Group_Name = 'OPSAgent7'
            INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, Dialed) SELECT 1, Master_Id, 1 FROM Process_1_Master WHERE Registration_No = @r", new SqlParameter("@r", reg));
        var site = Part043Tests.SignedInAdmin();
        site.Get("BELSANIA/OPSModule.aspx");
        site.PostBack(new() { ["ddlsession"] = "OPSAgent7", ["txtRegistrationno"] = reg, ["btnsession"] = "Start" });
        string Save(string status) => site.PostBack(new() { ["grdAgentDetails$ctl02$chkfilestatus"] = "on", ["grdAgentDetails$ctl02$ddlStatus"] = status,
            ["grdAgentDetails$ctl02$txtHandoverDate"] = "02/01/2026", ["grdAgentDetails$ctl02$txtHandoverPerosn"] = "Ravi", ["grdAgentDetails$ctl02$txtRelation"] = "Self",
            ["grdAgentDetails$ctl02$txtContactNo"] = "9822233344", ["btnSave"] = "Save" });
        string Requeued() => Convert.ToString(Site.Scalar("SELECT C.Call_Again_Type FROM Campaign_1_Mapping C JOIN Process_1_Master M ON M.Master_Id = C.Customer_Id WHERE M.Registration_No = @r", new SqlParameter("@r", reg)));

        Assert.Contains("alert('Data Assigned')", Save("Ok"));
        Assert.Equal("", Requeued());
        Assert.Contains("alert('Data Assigned')", Save("Not Ok"));
        Assert.Equal("OPS Reject Call", Requeued());
    }

    [Fact]
    public void RejectionNeedsTcOrFe()
    {
        var reg = Call();
        var site = Search(reg);
        site.PostBack(new() { ["grdAgentDetails$ctl02$chkfilestatus"] = "on", ["grdAgentDetails$ctl02$ddlStatus"] = "Not Ok", ["btnSave"] = "Save" });
        Assert.Contains("alert('Please Select TC Or FE OR Payment Error')", site.Html);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM OPS_Agent O JOIN Process_1_Log L ON O.Log_ID = CONVERT(varchar(20), L.Log_Id) JOIN Process_1_Master M ON M.Master_Id = L.Master_Id WHERE M.Registration_No = @r", new SqlParameter("@r", reg))));
    }
}
