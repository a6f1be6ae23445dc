using System.Data.SqlClient;
using Xunit;

// 395_part: Dial.aspx, the dialer API: a command to an extension (dial, hang up, ...) or a lead pushed into a process to dial.
public class Part395Tests
{
    static string Extension()
    {
        var ext = (39500 + DateTime.Now.Ticks % 400).ToString();
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, CRM_State, State) VALUES (@e, @a, 'Idle', 'Idle')",
            new SqlParameter("@e", ext), new SqlParameter("@a", "agent" + ext));
        return ext;
    }

    [Fact]
    public void DialCommandSetsTheNumberToCall()
    {
        var ext = Extension();
        Assert.Equal("Success", new Site().Get($"Dial.aspx?Command=DIAL&AgentName=agent{ext}&PhoneNo=919876500395"));
        Assert.Equal("09876500395", Site.Scalar("SELECT Called_No FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)));
        Assert.Equal("Invalid Phone No.", new Site().Get($"Dial.aspx?Command=DIAL&ExtNo={ext}&PhoneNo=98x65"));
    }

    [Fact]
    public void CommandOnBreakIsRefused()
    {
        var ext = Extension();
        Site.Query("UPDATE Admin_Extention_Master SET CRM_State = 'Break' WHERE Extention_No = @e", new SqlParameter("@e", ext));
        Assert.Equal("Your Extention is on break !!", new Site().Get($"Dial.aspx?Command=HANGUP&ExtNo={ext}"));
        Assert.Null(Site.Scalar("SELECT PBX_COMMAND FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)) as string);
    }

    [Fact]
    public void LeadIsPushedIntoTheProcessAndTheExtensionSetToDialIt()
    {
        var site = Part043Tests.SignedInAdmin();
        var pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        var ext = Extension();
        Assert.Equal("Success", new Site().Get($"Dial.aspx?Pid={pid}&ExtNo={ext}&AgentName=&PhoneNo=9876500395&Customer_Name=Ravi"));
        Assert.Equal("Ravi", Site.Scalar($"SELECT Customer_Name FROM Process_{pid}_Master WHERE Phone_No = '9876500395' AND SAN_FileName = 'DialApi'"));
        var row = Site.Query("SELECT API_NO, State FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext)).Rows[0];
        Assert.Equal(new object[] { "9876500395", "Manual" }, row.ItemArray);
        Assert.Equal("PhoneNo Required !!", new Site().Get($"Dial.aspx?Pid={pid}&ExtNo={ext}&AgentName="));
    }
}
