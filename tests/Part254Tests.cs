using System.Data.SqlClient;
using Xunit;

// 254_part: Radiate/InsertRecord.aspx, the lead API that takes a JSON list of leads into process 1.
public class Part254Tests
{
    [Fact]
    public void ALeadWithABadPhoneIsRefusedAndLogged()
    {
        string id = "L" + System.Guid.NewGuid().ToString("N")[..8];
        string answer = new Site().PostJson("Radiate/InsertRecord.aspx", "[{\"LEAP_AUTH_ID\":\"" + id + "\",\"Primary_Mobile\":\"98x11\"}]");
        Assert.StartsWith("[{\"response\":\"Invalid Phone No.\",\"responseType\":\"Failed\"", answer);
        Assert.Equal(1, Site.Query("SELECT Log_Id FROM JALRABEX_LOG WHERE LEAP_AUTH_ID = @i", new SqlParameter("@i", id)).Rows.Count);
    }
}
