using System.Data.SqlClient;
using Xunit;

// 232_part: PelrotorKisan/iffcokisanaftersave.aspx, sends a farmer's grievance (process 3's call, the panchayat's
// codes from process 2, the TMS ticket) to the co-operative portal (CoopGrievancesUrl, here Outside).
[Collection("Outside")]
public class Part232Tests
{
    // Process 3's tables anew, with a call of the given scheme and grievance category in Rampur's panchayat; returns its log id.
    static int Grievance(string scheme, string category)
    {
        Site.Table("Process_3_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16)");
        Site.Table("Process_3_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Start_Time datetime", "PanchayatName_Log,DistName_Log,BlockName_Log,Bank_Name_log,Bank_Branch_log," +
            "GrievancesType_Log,CallerCategory_Log,RegistrationNO_Log,FarmerName_Log,FarmerFatherName_Log,SchemeCategory_Log,GrievancesCategory_Log,GrievancesDetails_Log");
        Part092Tests.Process2Tables("PanchayatName,DistName,BlockName,DistCode,BlockCode,PanchayatCode");
        // The customer's ticket table carries the call's log id and the ticket's number.
        Site.Query("IF COL_LENGTH('Ticket_Master', 'Ticket_Unique_Id') IS NULL ALTER TABLE Ticket_Master ADD Log_Id varchar(100), Ticket_Unique_Id varchar(100)");
        var block = "B" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Process_2_Master (PanchayatName, DistName, BlockName, DistCode, BlockCode, PanchayatCode) VALUES ('Rampur', 'Patna', @b, 'D1', 'B2', 'P3')", new SqlParameter("@b", block));
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_3_Master (Phone_No) VALUES ('9808323200'); SELECT SCOPE_IDENTITY()"));
        return Convert.ToInt32(Site.Scalar(@"INSERT INTO Process_3_Log (Master_Id, Start_Time, PanchayatName_Log, DistName_Log, BlockName_Log, GrievancesType_Log, CallerCategory_Log,
            FarmerName_Log, SchemeCategory_Log, GrievancesCategory_Log, GrievancesDetails_Log) VALUES (@m, GETDATE(), 'Rampur', 'Patna', @b, 'Administrative', 'Citizen',
            'Sita Devi', @s, @c, 'no reply'); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master), new SqlParameter("@b", block), new SqlParameter("@s", scheme), new SqlParameter("@c", category)));
    }

    [Fact]
    public void TheGrievanceIsSentToThePortal()
    {
        var log = Grievance("KISAN CREDIT CARD", "Loan Recovery");
        Site.Query("INSERT INTO Ticket_Master (Subject, Log_Id, Ticket_Unique_Id) VALUES ('grievance', @l, 'TK232')", new SqlParameter("@l", log));

        using var portal = new Outside("<string>Saved</string>");
        Assert.StartsWith("<string>Saved</string><br>", new Site().Get("PelrotorKisan/iffcokisanaftersave.aspx?LogID=" + log));
        Assert.Equal("/brfsy/coopgrivances.asmx/ImportGrivances?Userid=YOUR_USER_ID&Password=YOUR_PASSWORD&TicketNo=TK232&GrievancesType=2&CallerCategory=3&RegistrationNO=" +
            "&DistCode=D1&BlockCode=B2&PanchayatCode=P3&FarmerName=Sita%20Devi&FarmerFatherName=&MobileNumber=9808323200&SchemeCategory=3&GrievancesCategory=22" +
            "&GrievancesDetails=no%20reply&EntryMode=C", portal.Requests.Single().Path);
    }

    [Fact]
    public void OtherIsSentAsTheSchemesOther()
    {
        var log = Grievance("Cooperative Bank", "Other");
        using var portal = new Outside("<string>Saved</string>");
        new Site().Get("PelrotorKisan/iffcokisanaftersave.aspx?LogID=" + log);
        Assert.Contains("&SchemeCategory=7&GrievancesCategory=26&", portal.Requests.Single().Path);
    }
}
