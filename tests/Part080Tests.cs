using Xunit;

// biharlokshikayat.aspx: without a MasterId it copies the grievance portal's masters (states, districts, sub-divisions,
// blocks, departments, profit codes, officers, offices; BiharLokshikayatUrl, here Outside) into the BI_* tables; with
// one it registers that call's complaint there and keeps the complaint id on the log row.
[Collection("Outside")]
public class Part080Tests
{
    [Fact]
    public void CopiesThePortalsMasters()
    {
        // Outside gives every list the same one entry, holding the fields of all of them.
        const string entry = "{\"dt\":[{\"State_Code\":80,\"State_EN\":\"State080\",\"State_HN\":\"राज्य\",\"Dist_no\":\"81\",\"District_EN\":\"Dist080\"," +
            "\"District_HN\":\"जिला\",\"Sub_Div_No\":82,\"Sub_Div_Name_Hn\":\"अनुमंडल\",\"BLOCK_NO\":83,\"BLOCK_NAME_HN\":\"प्रखंड\",\"Dept_Code\":84," +
            "\"Dept_Name_En\":\"Dept080\",\"Dept_Name_Hn\":\"विभाग\",\"Office_code\":\"O80\",\"Prft_Code\":\"P80\",\"Prft_Name_En\":\"Profit080\"," +
            "\"Prft_Name_Hn\":\"लाभ\",\"Prft_Officer_Name_En\":\"Officer080\",\"Prft_Officer_Name_Hn\":\"अधिकारी\",\"OfficerLevel\":\"2\",\"karyalya\":\"कार्यालय080\"}]}";
        using (var portal = new Outside(entry))
        {
            var html = new Site().Get("biharlokshikayat.aspx");
            Assert.Contains("Statename :State080", html);
            Assert.Contains(portal.Requests, r => r.Path.StartsWith("/Callcenter.asmx/GetOffice?") && r.Path.Contains("Prft_Code=P80"));
        }
        Assert.Equal("जिला", Site.Scalar("SELECT TOP 1 District_HN FROM BI_District_Master WHERE state_code = '80' AND Dist_no = '81'"));
        Assert.Equal("प्रखंड", Site.Scalar("SELECT TOP 1 BLOCK_NAME_HN FROM BI_Block_Master WHERE Sub_Div_No = '82' AND BLOCK_NO = '83'"));
        Assert.Equal("कार्यालय080", Site.Scalar("SELECT TOP 1 karyalya FROM BI_Office_Master WHERE Dept_Code = '84' AND Prft_Code = 'P80'"));
    }

    [Fact]
    public void RegistersTheComplaintOfARegisteredCall()
    {
        Part011Tests.Process1Tables("State,District,Subdivision,Complainant_name,Guardians_name,Village,Post_Office,Block,S_Department_ddl," +
            "Profit_or_relief_ddl,Designation_of_officer_ddl,Office,Complainant_details,Address,Gender,EMail,Adhar,Pin_Code,Complaint_Summary", "Complaint_Id");
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Complainant_name, Complaint_Summary, Complainant_details) VALUES ('9808000080', 'Ramesh', 'No water', 'GROUP'); SELECT SCOPE_IDENTITY()"));
        var log = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Start_Time, CallStatus) VALUES (@m, GETDATE(), 'Registered'); SELECT SCOPE_IDENTITY()", new System.Data.SqlClient.SqlParameter("@m", master)));
        using (var portal = new Outside("{\"COMPLAINT_ID\":\"C080\"}"))
        {
            new Site().Get("biharlokshikayat.aspx?MasterId=" + master);
            Assert.Contains("ComplaintName=Ramesh", portal.Requests.Single().Path);
        }
        Assert.Equal("C080", Site.Scalar("SELECT Complaint_Id FROM Process_1_Log WHERE Log_Id = " + log));
        Assert.Contains("C080", Site.Scalar("SELECT RESP FROM BIHAR_LOKSEVA_URL_LOG WHERE LOG_ID = " + log).ToString());
    }
}
