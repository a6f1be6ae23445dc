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

    // A lead that gives only its key and phone is taken, with its other fields empty and no callback time; sent again,
    // it updates its row.
    [Fact]
    public void ALeadWithoutItsOptionalFieldsIsTakenAndUpdatedWhenSentAgain()
    {
        Part011Tests.Process1Tables("USER_NAME varchar(100), TITLE varchar(200), DESCRIPTION varchar(500), LEAP_AUTH_ID varchar(50), GLUSR_USR_ID varchar(50),"
            + " S_Mobile varchar(16), Secondary_Mobile varchar(16), LEAD_TYPE varchar(20), SKILL_GROUP varchar(10)");
        string id = "L" + System.Guid.NewGuid().ToString("N")[..8];
        string post(string more) => new Site().PostJson("Radiate/InsertRecord.aspx", "[{\"LEAP_AUTH_ID\":\"" + id + "\",\"Primary_Mobile\":\"9800022222\"" + more + "}]");
        Assert.StartsWith("[{\"response\":\"Success\",\"responseType\":\"insert\"", post(""));
        Assert.StartsWith("[{\"response\":\"Success\",\"responseType\":\"update\"", post(",\"TITLE\":\"Steel pipes\""));
        var master = Site.Query("SELECT Master_Id, Phone_No, TITLE, Secondary_Mobile FROM Process_1_Master WHERE LEAP_AUTH_ID = @i", new SqlParameter("@i", id)).Rows[0];
        Assert.Equal(new object[] { "9800022222", "Steel pipes", "" }, master.ItemArray.Skip(1));
        Assert.Equal(System.DBNull.Value, Site.Scalar("SELECT Call_Again_Time FROM Campaign_1_Mapping WHERE Customer_Id = @m", new SqlParameter("@m", master["Master_Id"])));
    }
}
