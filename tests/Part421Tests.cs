using System.Data.SqlClient;
using Xunit;

// 421_part: Deep/Bulk_SMS_Email.aspx queues SMS/e-mail to a campaign file's numbers; choosing the process lists its
// files that hold mapped numbers. (Sending hands the numbers to a procedure as a table-valued parameter, which the
// SQL Server stand-in does not take.)
public class Part421Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void ChoosingTheProcessListsItsFiles()
    {
        Part011Tests.Process1Tables();
        var name = "bulk" + Guid.NewGuid().ToString("N")[..8] + ".csv";
        var file = Convert.ToInt32(Site.Scalar("INSERT INTO File_1_Master (File_Name, Mark_For_Deletion) VALUES (@n, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", name)));
        Site.Query("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, File_Id) VALUES (1, 1, @f)", new SqlParameter("@f", file));
        var site = Part043Tests.SignedInAdmin();
        site.Get("Deep/Bulk_SMS_Email.aspx");
        site.PostBack(new() { [P + "ddlprocess"] = "1" }, P + "ddlprocess");
        Assert.Contains("<option value=\"" + file + "\">" + name + "</option>", site.Html);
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
