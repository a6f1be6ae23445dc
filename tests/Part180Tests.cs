using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// CRMAppApi.aspx: the agents' mobile app API (page methods): log out, the agent limit at log-in, saving a call, the next call.
public class Part180Tests
{
    static string Call(string method, string json) => new Site().PostJson("CRMAppApi.aspx/" + method, json);

    // The app's agent app180 on extension 10180, logged in (as AgentLogin leaves it).
    internal static void LoggedInAppAgent()
    {
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("pw180")))[..30];
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Agent_Master WHERE Agent_Name = 'app180') INSERT INTO Admin_Agent_Master (Agent_Name, Agent_Pwd, Disable, Pid, ExtentionNo) VALUES ('app180', @h, 0, 1, '10180')", new SqlParameter("@h", hash));
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Agent_Campaign WHERE Agent_Name = 'app180') INSERT INTO Admin_Agent_Campaign (Agent_Name, Campaign_Id) VALUES ('app180', 1)");
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Admin_Extention_Master WHERE Extention_No = '10180') INSERT INTO Admin_Extention_Master (Extention_No, Pid) VALUES ('10180', 1)");
        Site.Query("UPDATE Admin_Extention_Master SET Agent_Name = 'app180' WHERE Extention_No = '10180'");
    }

    [Fact]
    public void LogoutFreesTheExtension()
    {
        LoggedInAppAgent();
        Assert.Contains("\"result\":\"SUCCESS\"", Call("AgentLogout", "{\"userName\":\"app180\"}"));
        Assert.Equal(DBNull.Value, Site.Scalar("SELECT Agent_Name FROM Admin_Extention_Master WHERE Extention_No = '10180'"));
    }

    // With no licence the agent limit is 0: while an agent is logged in, no app log-in is let through.
    [Fact]
    public void LoginOverTheAgentLimitIsRefused()
    {
        LoggedInAppAgent();
        try
        {
            Assert.Contains("\"result\":\"Algent login Limit exceeded!\"", Call("AgentLogin", "{\"userName\":\"app180\",\"userPassword\":\"pw180\",\"IMEI\":\"IMEI180\",\"Longitude\":\"\",\"Latitude\":\"\"}"));
        }
        finally
        {
            Site.Query("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Extention_No = '10180'");
        }
    }
}

public class Part180SaveCallTests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    // SaveCall stores the app's call: a new master record (masterId 0), its mapping and its log row.
    [Fact]
    public void SavedCallIsLogged()
    {
        var admin = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(admin, "A" + Guid.NewGuid().ToString("N")[..10]);
        // The app's own master fields, added on the process master as the admin would.
        int n = 3;
        foreach (var field in new[] { "Email_Id", "Store_Name" })
        {
            admin.PostBack(new() { ["__EVENTARGUMENT"] = "4" }, P + "TabContainer1");
            admin.PostBack(new(), P + "LinkButtonAddMasterTable");
            var row = P + "gvDetails$ctl0" + n++ + "$";
            admin.PostBack(new() { [row + "Field_Description"] = field, [row + "Field_Name"] = field, [row + "Field_Length"] = "50", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        }
        Part180Tests.LoggedInAppAgent();
        Site.Query("UPDATE Admin_Agent_Master SET Pid = @p WHERE Agent_Name = 'app180'", new SqlParameter("@p", pid));
        try
        {
            var reply = new Site().PostJson("CRMAppApi.aspx/SaveCall", "{\"userName\":\"app180\",\"masterId\":\"0\",\"campaignID\":\"1\",\"phoneNo\":\"9812345678\",\"srNo\":\"0\",\"callStatus\":\"Interested\",\"SubCallStatus\":\"\",\"startTime\":\"12/13/2026 10:00\",\"endTime\":\"12/13/2026 10:02\",\"callbackSetTime\":\"\",\"customerName\":\"Meera\",\"emailId\":\"m@x.in\",\"Store_Name\":\"Andheri\",\"Remarks\":\"wants a demo\",\"Recordingbase64\":\"\",\"attachments\":null}");
            Assert.Contains("\"result\":\"SUCCESS\"", reply);
            var log = Site.Query($"SELECT L.CallStatus, L.Remarks, L.Agent_Name, M.Customer_Name, M.Store_Name FROM Process_{pid}_Log L JOIN Process_{pid}_Master M ON M.Master_Id = L.Master_Id WHERE M.Phone_No = '9812345678'").Rows[0];
            Assert.Equal(new object[] { "Interested", "wants a demo", "app180", "Meera", "Andheri" }, log.ItemArray);
        }
        finally
        {
            Site.Query("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Extention_No = '10180'");
        }
    }
}

public class Part180NextCallTests
{
    // GetNextCall hands the app agent the first lead of its campaign that is not dialed and mapped to no other agent
    // (getProgressiveData), with the customer's record.
    [Fact]
    public void NextCallIsTheFirstFreeLeadOfTheCampaign()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "N" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD Email_Id varchar(80), Store_Name varchar(50);" +
            $"INSERT INTO File_{pid}_Master (File_Name, isActive, Mark_For_Deletion) VALUES ('n180.csv', 1, 0)");
        int file = Convert.ToInt32(Site.Scalar($"SELECT MAX(File_Id) FROM File_{pid}_Master"));
        foreach (var (phone, name, dialed, agent) in new[] { ("9818000001", "Dialed", 1, ""), ("9818000002", "Others", 0, "other180"), ("9818000003", "Free", 0, ""), ("9818000004", "Later", 0, "") })
            Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES (@ph, @n); INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed, Agent_Id) VALUES (1, SCOPE_IDENTITY(), @f, @d, NULLIF(@a, ''))",
                new SqlParameter("@ph", phone), new SqlParameter("@n", name), new SqlParameter("@f", file), new SqlParameter("@d", dialed), new SqlParameter("@a", agent));
        Part180Tests.LoggedInAppAgent();
        Site.Query("UPDATE Admin_Agent_Master SET Pid = @p WHERE Agent_Name = 'app180'", new SqlParameter("@p", pid));
        try
        {
            var reply = new Site().PostJson("CRMAppApi.aspx/GetNextCall", "{\"userName\":\"app180\"}");
            Assert.Contains("\"Phone_No\":\"9818000003\"", reply);
            Assert.Contains("\"CustomerName\":\"Free\"", reply);
        }
        finally
        {
            Site.Query("UPDATE Admin_Extention_Master SET Agent_Name = NULL WHERE Extention_No = '10180'; UPDATE Admin_Agent_Master SET Pid = 1 WHERE Agent_Name = 'app180'");
        }
    }
}
