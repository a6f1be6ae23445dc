using System.Data.SqlClient;
using Xunit;

// EmailAccounts.aspx: the e-mail accounts master (add and save; incoming mail makes the process's mail tables).
public class Part207Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void AddedAccountIsStoredWithItsMailTables()
    {
        var site = Part011Tests.Admin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        var name = "Acc" + Guid.NewGuid().ToString("N")[..8];
        site.Get("EmailAccounts.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [P + "Email_Id"] = name + "@example.com", [P + "Process_Id"] = pid.ToString(), [P + "Display_Name"] = name, [P + "User_Name"] = name,
            [P + "Password"] = "pw", [P + "POP3_Server"] = "127.0.0.1", [P + "SMTP_Server"] = "127.0.0.1", [P + "Enable_Incoming_Email"] = "on", [P + "Security_Protocol"] = "Tls",
            [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var row = Site.Query("SELECT Process_Id, POP3_Port, SMTP_Port FROM Email_Accounts WHERE Display_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal(pid, Convert.ToInt32(row[0]));
        Assert.Equal("110", Convert.ToString(row[1]));
        Assert.Equal("25", Convert.ToString(row[2]));
        Assert.Equal(1, Site.Query("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @t", new SqlParameter("@t", "email_" + pid + "_master")).Rows.Count);
    }
}
