using System.Data.SqlClient;
using Xunit;

// 447_part: SBIAPI.aspx (SBIAPI), the IVR's call: stores the digit a caller pressed and the account or card number
// keyed in (encrypted) on the caller's record, and logs each request.
public class Part447Tests
{
    [Fact]
    public void TheKeyedInAccountIsStoredEncryptedOnTheCaller()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD PressDigit varchar(5), Account_No varbinary(max), Card_No varbinary(max)");
        var phone = "96" + new Random().Next(10000000, 99999999);
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No) VALUES (@p)", new SqlParameter("@p", phone));

        Assert.Equal("Success", new Site().Get($"SBIAPI.aspx?PID={pid}&RequestFor=GetDetails&Phone_No={phone}&AccNo=44700123&PressDigit=2"));
        var row = Site.Query($"SELECT PressDigit, Account_No, Card_No FROM Process_{pid}_Master WHERE Phone_No = @p", new SqlParameter("@p", phone)).Rows[0];
        Assert.Equal("2", row["PressDigit"]);
        var account = (byte[])row["Account_No"];
        Assert.DoesNotContain("44700123", System.Text.Encoding.ASCII.GetString(account));
        Assert.True(account.Length > 8);
        Assert.Equal(DBNull.Value, row["Card_No"]);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM encash_ivr_log WHERE Phone_No = @p AND Acc_No = '****0123' AND Request_Url NOT LIKE '%44700123%'", new SqlParameter("@p", phone))));
    }

    [Fact]
    public void ANumberThatIsNoPhoneIsRefused()
    {
        Assert.Equal("Invalid Phone No.", new Site().Get("SBIAPI.aspx?PID=1&RequestFor=GetDetails&Phone_No=98765x4321"));
    }
}
