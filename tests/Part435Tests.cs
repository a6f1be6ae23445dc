using System.Data.SqlClient;
using Xunit;

// Reports/EMail.aspx: an e-mail composed and sent through the process's default account, each attempt logged.
public class Part435Tests
{
    [Fact]
    public void SendsThroughTheDefaultAccountAndLogsTheAttempt()
    {
        var pid = Random.Shared.Next(100000, 999999);
        var to = "c" + pid + "@example.com";
        var site = new Site();
        site.Get("Reports/EMail.aspx?ProcessId=" + pid + "&EmailId=" + to);
        Assert.Contains("value=\"" + to + "\"", site.Html);
        site.PostBack(new() { ["Email_Subject"] = "Your order", ["Email"] = "<p>Shipped</p>", ["btnSend"] = "Send" });
        Assert.Contains("Invalid email account settings.", site.Html);

        // The account's SMTP server is 127.0.0.1 on a port where nothing listens: the send fails and its answer is logged.
        Site.Query("INSERT INTO Email_Accounts (Process_Id, Display_Name, Email_Id, User_Name, Password, SMTP_Server, SMTP_Port, SMTP_isSSL, isDefault) VALUES (@p, 'Desk', @from, @from, 'x', '127.0.0.1', '2', 0, 1)",
            new SqlParameter("@p", pid), new SqlParameter("@from", "desk" + pid + "@example.com"));
        site.PostBack(new() { ["Email_Subject"] = "Your order", ["Email"] = "<p>Shipped</p>", ["btnSend"] = "Send" });
        var log = Site.Query("SELECT Subject, Status, Email_Message FROM Email_Log WHERE To_EMail = @to", new SqlParameter("@to", to)).Rows[0];
        Assert.Equal("Your order", log["Subject"]);
        Assert.Equal("<p>Shipped</p>", log["Email_Message"]);
        Assert.StartsWith("Error sending email", (string)log["Status"]);
        Assert.Contains(System.Net.WebUtility.HtmlEncode((string)log["Status"]), site.Html);
    }
}
