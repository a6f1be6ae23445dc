using System.Data.SqlClient;
using Xunit;

// Evladex/allcrm.aspx: the call screen that another server's call screen opens for a customer it names by unique
// reference number; the page finds the customer (getMasterDetailsOtherDB) in the process it serves for the request
// (process 1 when no request server is named) and shows its campaign row, or says the record is not found.
public class Part135Tests
{
    [Fact]
    public void TheCustomerIsFoundByItsUniqueReferenceNumber()
    {
        Part011Tests.Process1Tables("Uniq_Ref_No varchar(50)");
        var reference = "R135" + Random.Shared.Next(100000, 999999);
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Customer_Name, Uniq_Ref_No) VALUES ('9813500001', 'Ravi', @r); SELECT SCOPE_IDENTITY()", new SqlParameter("@r", reference)));
        var srNo = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) SELECT 1, @m, File_Id, 0 FROM File_1_Master WHERE File_Name = 'a.csv'; SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
        try
        {
            var site = new Site();
            site.Get($"Evladex/allcrm.aspx?LoginServer=BT&PID=7&CustomerName=Ravi&UniqRefNo={reference}&AgentName=agent135&ExtNo=135&CRMUID={reference}");
            Assert.Contains("<span id=\"lblCampaignId\">1</span>", site.Html);
            Assert.Contains($"<span id=\"lblSrNo\">{srNo}</span>", site.Html);
            Assert.Contains($"<span id=\"Master_Id\">{master}</span>", site.Html);

            site.Get($"Evladex/allcrm.aspx?LoginServer=BT&PID=7&CustomerName=Ravi&UniqRefNo={reference}X&CRMUID={reference}X");
            Assert.Contains("Record Not found", site.Html);
        }
        finally
        {
            Site.Query("DELETE FROM Campaign_1_Mapping WHERE SrNo = @s; DELETE FROM Process_1_Master WHERE Master_Id = @m; DELETE FROM UnifiedCRM_PageSave_Status WHERE CRM_Unique_Id = @r",
                new SqlParameter("@s", srNo), new SqlParameter("@m", master), new SqlParameter("@r", reference));
        }
    }

    // The agent types the number to transfer to (no one chosen in the list): the extension is told to redirect the
    // call there, and the agent is told that it is done.
    [Fact]
    public void ATypedTransferNumberIsSentToTheExtension()
    {
        Part011Tests.Process1Tables("Uniq_Ref_No varchar(50), IFSC_Code varchar(20), Bank_Name varchar(100)");
        var reference = "T135" + Random.Shared.Next(100000, 999999);
        Site.Query(@"INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Group_Name, Control_Type, Combo_Value, Order_No) VALUES (1, 'IFSC_Code', 'IFSC', '0', 'Text Box', NULL, 1);
            INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Group_Name, Control_Type, Combo_Value, Order_No) VALUES (1, 'Bank_Name', 'Bank', '0', 'Combo Box', 'Bank135', 2);
            INSERT INTO CallStatus (Pid, Call_Status, Agent_Selectable) VALUES (1, 'Transfer135', 1);
            DELETE FROM Admin_Extention_Master WHERE Extention_No = '1351'; INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name) VALUES ('1351', 'agent135');
            INSERT INTO Process_1_Master (Phone_No, Uniq_Ref_No, IFSC_Code, Bank_Name) VALUES ('9813500002', @r, 'IFSC0000135', 'Bank135');
            INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, Dialed) VALUES (1, SCOPE_IDENTITY(), 0)", new SqlParameter("@r", reference));
        try
        {
            var site = new Site();
            site.Get($"Evladex/allcrm.aspx?LoginServer=1&PID=1&UniqRefNo={reference}&AgentName=agent135&ExtNo=1351&CRMUID={reference}");
            site.PostBack(new() { ["ImgBtnCallTransfer.x"] = "3", ["ImgBtnCallTransfer.y"] = "3" });
            site.PostBack(new() { ["Call_Transfer"] = "--Select--", ["txtTransferNo"] = "9813599999", ["ddlCallStatus"] = "Transfer135", ["ImgBtnCallTransferConfirm"] = "x" });
            Assert.Equal("REDIRECT9813599999", Site.Scalar("SELECT pbx_command FROM Admin_Extention_Master WHERE Extention_No = '1351'"));
            Assert.Contains("ToastAlertMessage('success','Call transferred successfully');", site.Html);
        }
        finally
        {
            Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = '1351'; DELETE FROM CallStatus WHERE Pid = 1 AND Call_Status = 'Transfer135';" +
                " DELETE FROM Process_Master WHERE Pid = 1 AND Field_Name IN ('IFSC_Code', 'Bank_Name'); DELETE FROM UnifiedCRM_PageSave_Status WHERE CRM_Unique_Id = @r", new SqlParameter("@r", reference));
        }
    }

    // The page opened for a call that is already logged (Log_Id): the agent's disposition goes into that log row, the
    // page shows its id, and the row's other log fields (shown to the agent, not editable) keep their values.
    [Fact]
    public void SavingACallOpenedWithItsLogIdUpdatesThatLog()
    {
        var master = Part011Tests.Process1Tables("Uniq_Ref_No varchar(50)");
        var reference = "L135" + Random.Shared.Next(100000, 999999);
        var log = Convert.ToInt32(Site.Scalar(@"UPDATE Process_1_Master SET Uniq_Ref_No = @r WHERE Master_Id = @m;
            INSERT INTO Process_Log (Pid, Field_Name, Field_Description, Group_Name, Call_Status, Field_Type, Control_Type, Field_Length, Allow_Null, Order_No) VALUES (1, 'Remarks', 'Remarks', '0', '0', 'Varchar', 'Text Box', 50, 1, 1);
            INSERT INTO CallStatus (Pid, Call_Status, Agent_Selectable) VALUES (1, 'Saved135', 1);
            INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time, Remarks) VALUES (@m, '9800011111', GETDATE(), 'Kept135'); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@r", reference), new SqlParameter("@m", master)));
        try
        {
            var site = new Site();
            site.Get($"Evladex/allcrm.aspx?LoginServer=1&PID=1&UniqRefNo={reference}&AgentName=agent135&ExtNo=1353&CRMUID={reference}&Log_Id={log}");
            site.PostBack(new() { ["ddlCallStatus"] = "Saved135", ["imgBtnSave.x"] = "3", ["imgBtnSave.y"] = "3" });
            Assert.Contains($"<span id=\"lblLogId\">{log}</span>", site.Html);
            var row = Site.Query("SELECT CallStatus, Remarks FROM Process_1_Log WHERE Log_Id = @l", new SqlParameter("@l", log)).Rows[0];
            Assert.Equal("Saved135|Kept135", row[0] + "|" + row[1]);
        }
        finally
        {
            Site.Query("DELETE FROM CallStatus WHERE Pid = 1 AND Call_Status = 'Saved135'; DELETE FROM Process_Log WHERE Pid = 1; DELETE FROM UnifiedCRM_PageSave_Status WHERE CRM_Unique_Id = @r",
                new SqlParameter("@r", reference));
        }
    }

    // The FENSANOR button of a Flexi call (process 70) opens the card page beside this one (Evladex/elleza.aspx) for the
    // agent, with the customer's year of birth and pin code: an agent's name with an apostrophe goes URL-encoded.
    [Fact]
    public void TheFensanorCardOpensForAnAgentWithAnApostropheInTheName()
    {
        Part092Tests.KeepPid(70);
        Site.Table("Process_70_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), Uniq_Ref_No varchar(50), Customer_Date_Of_Year varchar(10), Customer_Address_PinCode varchar(10)");
        Site.Table("Campaign_70_Mapping", "SrNo int IDENTITY(1,1) NOT NULL PRIMARY KEY, Campaign_Id int, Customer_Id int");
        Site.Table("Process_70_Log", "Log_Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Master_Id int, Campaign_Id int");
        var reference = "F135" + Random.Shared.Next(100000, 999999);
        var campaign = Convert.ToInt32(Site.Scalar(@"DELETE FROM Process_Master WHERE Pid = 70;
            INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Group_Name, Control_Type, Order_No) VALUES (70, 'Customer_Date_Of_Year', 'Year of birth', '0', 'Text Box', 1);
            INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Group_Name, Control_Type, Order_No) VALUES (70, 'Customer_Address_PinCode', 'Pin code', '0', 'Text Box', 2);
            INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('Flexi135', 70, 1); DECLARE @c int = SCOPE_IDENTITY();
            INSERT INTO Process_70_Master (Phone_No, Uniq_Ref_No, Customer_Date_Of_Year, Customer_Address_PinCode) VALUES ('9813500003', @r, '1980', '400001');
            INSERT INTO Campaign_70_Mapping (Campaign_Id, Customer_Id) VALUES (@c, SCOPE_IDENTITY()); SELECT @c", new SqlParameter("@r", reference)));
        try
        {
            var site = new Site();
            site.Get($"Evladex/allcrm.aspx?RequestServer=Flexi&LoginServer=1&PID=70&UniqRefNo={reference}&AgentName=D%27Souza&ExtNo=1352&CRMUID={reference}");
            site.PostBack(new() { ["btnFENSANORFlexi"] = "x" });
            Assert.Contains("window.open('elleza.aspx?AN=D%27Souza&", site.Html);
        }
        finally
        {
            Site.Query("DELETE FROM Process_Master WHERE Pid = 70; DELETE FROM Campaign_Master WHERE Campaign_Id = @c; DELETE FROM UnifiedCRM_PageSave_Status WHERE CRM_Unique_Id = @r",
                new SqlParameter("@c", campaign), new SqlParameter("@r", reference));
        }
    }

    // A field that the agent may not edit is shown in a disabled editor.
    [Fact]
    public void AnHtmlEditorTheAgentMayNotEditIsDisabled()
    {
        Part011Tests.Process1Tables("Uniq_Ref_No varchar(50), Note135 varchar(200)");
        var reference = "H135" + Random.Shared.Next(100000, 999999);
        Site.Query(@"INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Group_Name, Control_Type, Agent_Editable, Order_No) VALUES (1, 'Note135', 'Note', '0', 'Html Editor', 0, 1);
            INSERT INTO Process_1_Master (Phone_No, Uniq_Ref_No) VALUES ('9813500003', @r); INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, Dialed) VALUES (1, SCOPE_IDENTITY(), 0)", new SqlParameter("@r", reference));
        try
        {
            var html = new Site().Get($"Evladex/allcrm.aspx?LoginServer=1&PID=1&UniqRefNo={reference}&AgentName=agent135&ExtNo=1352&CRMUID={reference}");
            Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(html, "<textarea[^>]*name=\"Note135\"[^>]*>").Value, StringComparison.OrdinalIgnoreCase);
        }
        finally
        {
            Site.Query("DELETE FROM Process_Master WHERE Pid = 1 AND Field_Name = 'Note135'; DELETE FROM UnifiedCRM_PageSave_Status WHERE CRM_Unique_Id = @r", new SqlParameter("@r", reference));
        }
    }
}
