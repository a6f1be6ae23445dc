using System.Data.SqlClient;
using Xunit;

// 421_part: Deep/Bulk_SMS_Email.aspx queues SMS/e-mail to a campaign file's numbers; choosing the process lists its
// files that hold mapped numbers; sending hands the file's numbers to usp_IxviNexBulkSMSEMAIL as a table-valued parameter.
public class Part421Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void ChoosingTheProcessListsItsFiles()
    {
        int customer = Part011Tests.Process1Tables();
        var name = "bulk" + Guid.NewGuid().ToString("N")[..8] + ".csv";
        var file = Convert.ToInt32(Site.Scalar("INSERT INTO File_1_Master (File_Name, Mark_For_Deletion) VALUES (@n, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)));
        Site.Query("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, File_Id) VALUES (1, @m, @f)", new SqlParameter("@m", customer), new SqlParameter("@f", file));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Deep/Bulk_SMS_Email.aspx");
        site.PostBack(new() { [P + "ddlprocess"] = "1" }, P + "ddlprocess");
        Assert.Contains("<option value=\"" + file + "\">" + name + "</option>", site.Html);
    }

    [Fact]
    public void SendingQueuesTheProcesssSmsToEachNumberOfTheFile()
    {
        Part011Tests.Process1Tables();
        var name = "bulk" + Guid.NewGuid().ToString("N")[..8] + ".csv";
        var phones = new[] { "98" + new Random().Next(10000000, 99999999), "97" + new Random().Next(10000000, 99999999) };
        var file = Convert.ToInt32(Site.Scalar("INSERT INTO File_1_Master (File_Name, Mark_For_Deletion) VALUES (@n, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)));
        foreach (var phone in phones)
        {
            var m = Site.Scalar("INSERT INTO Process_1_Master (Phone_No) VALUES (@p); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone));
            Site.Query("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, File_Id) VALUES (1, @m, @f)", new SqlParameter("@m", m), new SqlParameter("@f", file));
        }
        var template = Site.Scalar("INSERT INTO Template_Master (Template_Type, Template_Name, Template_Text, Process_Id) VALUES ('SMS', @n, @n, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name));
        try
        {
            var site = Part043Tests.SignedInAdmin();
            site.Get("Deep/Bulk_SMS_Email.aspx");
            site.PostBack(new() { [P + "ddlprocess"] = "1" }, P + "ddlprocess");
            site.PostBack(new() { [P + "ddlprocess"] = "1", [P + "ddlFile"] = file.ToString(), [P + "ddlTransactionType"] = "1", [P + "btnSend"] = "SEND" });
            Assert.Contains(">Success</span>", site.Html);
            Assert.Equal(phones.OrderBy(p => p), Site.Query("SELECT Phone_No FROM SMS_Log WHERE SMS_Message = @n AND Pid = 1 ORDER BY Phone_No", new SqlParameter("@n", name)).Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]));
        }
        finally { Site.Query("DELETE FROM Template_Master WHERE Template_Id = @t; DELETE FROM SMS_Log WHERE SMS_Message = @n", new SqlParameter("@t", template), new SqlParameter("@n", name)); }
    }

    [Fact]
    public void SendingWithoutAProcessSaysSo()
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Deep/Bulk_SMS_Email.aspx");
        site.PostBack(new() { [P + "ddlprocess"] = "--Select--", [P + "ddlTransactionType"] = "1", [P + "btnSend"] = "SEND" });
        Assert.Contains("style=\"Color: #FF0000;\">Kindly Select Process!!</span>", site.Html);
    }
}
