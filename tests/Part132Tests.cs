using Xunit;

// TalviRa/TalviRa.aspx: the API that puts a lead into a campaign, stops it or sets its disposition by LeadId and BatchId.
public class Part132Tests
{
    static void Tables()
    {
        Site.Table("Process_132_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), SAN_InsertDate datetime, SAN_FileName varchar(100), SAN_DNC bit, LeadId varchar(30), LOB varchar(30)");
        Site.Table("Campaign_132_Mapping", @"SrNo int IDENTITY(1,1) NOT NULL, Campaign_Id int, Customer_Id int, Dialed bit, No_Of_Attempts int, Do_Not_Call bit, Stop_Calling bit, File_Id int, Call_Again_PhoneNo varchar(16), Call_Again_Time datetime, Call_Again_Type varchar(50), Call_Connected bit, Unique_Id varchar(30), Disposition varchar(50)");
    }

    [Fact]
    public void InsertRecordThenSetDispositionOnTheSameLead()
    {
        Tables();
        var lead = Guid.NewGuid().ToString("N")[..10];
        var q = $"TalviRa/TalviRa.aspx?Pid=132&Cid=1&PhoneNo=9800012345&BatchId=B{lead}&LeadId={lead}";
        var site = new Site();

        Assert.Equal("Success", site.Get(q + "&RequestFor=InsertRecord&LOB=Home"));
        Assert.Equal("Success", site.Get(q + "&RequestFor=SetDisposition&Disposition=Sale"));

        var row = Site.Query("SELECT M.LOB, C.Disposition, C.Call_Again_Type FROM Process_132_Master M JOIN Campaign_132_Mapping C ON C.Customer_Id = M.Master_Id WHERE M.LeadId = @l", new System.Data.SqlClient.SqlParameter("@l", lead)).Rows[0];
        Assert.Equal("Home", row[0]);
        Assert.Equal("Sale", row[1]);
        Assert.Equal("New Lead", row[2]);
    }

    [Fact]
    public void BadPhoneNoIsRefused()
    {
        Assert.Equal("Invalid Phone No.", new Site().Get("TalviRa/TalviRa.aspx?Pid=132&Cid=1&PhoneNo=abc&BatchId=B1&LeadId=L1&RequestFor=InsertRecord"));
    }
}
