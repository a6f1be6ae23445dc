using System.Data.SqlClient;
using Xunit;

// Quadalin/kalyanapi.aspx: sends a new agent's details and eight documents (process 1's lead, log and attachments) to
// the partner's agent-create API and shows its reply.
[Collection("Outside")]
public class Part542Tests
{

    static readonly string[] Documents = { "PhotoFile", "ApplicationForm", "ReferenceLetter", "PoliceClearenceCertificate", "IdProof", "PanCard", "AdharCard", "RbankStatement" };

    static int Log(int documents)
    {
        // Process 1's date of birth is a date (the page formats it).
        Part011Tests.Process1Tables("DOB datetime,First_Name,Last_Name,Father_Name,Current_Doorno,Current_Street,Current_Town,Current_District,Current_State,Current_Pincode," +
            "Permanent_Doorno,Permanent_Street,Permanent_Town,Permanent_District,Permanent_State,Permanent_Pincode,Emergency_Relation,Emergency_Relation_Name,Emergency_Mobile," +
            "Emergency_Relation_Name1,Emergency_Relation1,Emergency_Mobile1,Marital_Status,blood_group,Mother_Tongue,Known_Languages,Aadhaar_No,Pan_No,Bank_Account_No," +
            "bank_account_name,Bank_Name,IFSC_Code,Email_ID,Gender,Work_Company,Work_Role,Work_Type");
        Site.Table("Process_1_Attachement", "Attachement_Id int IDENTITY(1,1) NOT NULL, Master_Id int, Attachement_Description varchar(200), Attachement_Path varchar(200)");
        int master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, First_Name, DOB) VALUES ('9854200542', 'Kiran', '1990-04-05'); SELECT SCOPE_IDENTITY()"));
        foreach (var d in Documents.Take(documents))
            Site.Query("INSERT INTO Process_1_Attachement (Master_Id, Attachement_Description, Attachement_Path) VALUES (@m, @d, '~/Login.aspx')", new SqlParameter("@m", master), new SqlParameter("@d", d));
        return Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Log (Master_Id, Start_Time) VALUES (@m, GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
    }

    [Fact]
    public void SendsTheAgentWithItsDocuments()
    {
        int log = Log(8);
        using var partner = new Outside("{\"status\":\"created\"}");
        Assert.StartsWith("{\"status\":\"created\"}", new Site().Get("Quadalin/kalyanapi.aspx?LogId=" + log));
        var request = partner.Requests.Single();
        Assert.Equal("/api/thirdparty/agent/create?access_token=YOUR_ACCESS_TOKEN", request.Path);
        Assert.Contains("name=\"rbank_statement_file\"", request.Body);
        Assert.Contains("1990-04-05", request.Body);
    }

    [Fact]
    public void MissingDocumentsStopIt()
    {
        int log = Log(7);
        using var partner = new Outside("{}");
        Assert.StartsWith("all Attachement not found", new Site().Get("Quadalin/kalyanapi.aspx?LogId=" + log));
        Assert.Empty(partner.Requests);
    }

    [Fact]
    public void EightDocumentsWithOneTwiceAndOneMissingStopIt()
    {
        int log = Log(7);
        Site.Query("INSERT INTO Process_1_Attachement (Master_Id, Attachement_Description, Attachement_Path) SELECT Master_Id, 'PhotoFile', '~/Login.aspx' FROM Process_1_Log WHERE Log_Id = @l",
            new SqlParameter("@l", log));
        using var partner = new Outside("{}");
        Assert.StartsWith("all Attachement not found", new Site().Get("Quadalin/kalyanapi.aspx?LogId=" + log));
        Assert.Empty(partner.Requests);
    }
}
