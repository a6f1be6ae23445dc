using System.Data.SqlClient;
using System.Web;
using Xunit;

// aplusaftersave.aspx: the after-save hook that sends the saved lead to the lead service and logs the call.
public class Part179Tests
{
    [Fact]
    public void CallIsLoggedForTheMasterId()
    {
        int masterId = new Random().Next(100000, 999999);
        new Site().Get("aplusaftersave.aspx?MasterId=" + masterId);
        var row = Site.Query("SELECT Request, Response FROM Solrevex_Api_Log WHERE Master_Id = @m", new SqlParameter("@m", masterId)).Rows[0];
        Assert.StartsWith("http://127.0.0.1:8091/WebService/Lead.asmx/OnlineLead", (string)row[0]);
        Assert.StartsWith("Error :", (string)row[1]);
    }

    // The lead service's URL logged for a lead of process 1 with the given father's name and details (its other fields empty).
    static string Sent(string fatherName, string details)
    {
        int masterId = Part011Tests.Process1Tables("first_name,mname,last_name,passport_no,expected_budget,details,father_name,mother_name,cast_category,district,adhaar_card_no," +
            "mother_tongue,preferred_course_category,preferred_branch,lead_status,candidate_status,call_belongs_department,data_source_file,HearAboutid,intakeid,preferred_country," +
            "email_id,date_of_birth,gender,City,candidate_address,state_or_union_territories,PIN");
        Site.Query("UPDATE Process_1_Master SET father_name = @f, details = @d WHERE Master_Id = @m", new SqlParameter("@f", fatherName), new SqlParameter("@d", details), new SqlParameter("@m", masterId));
        new Site().Get("aplusaftersave.aspx?MasterId=" + masterId);
        return (string)Site.Scalar("SELECT TOP 1 Request FROM Solrevex_Api_Log WHERE Master_Id = @m ORDER BY Log_Date DESC", new SqlParameter("@m", masterId));
    }

    [Fact]
    public void FatherNameIsSentAsTheFatherName()
    {
        Assert.Contains("||father_name:Ram Lal||", HttpUtility.ParseQueryString(Sent("Ram Lal", "Plot 4").Split('?')[1])["details"]);
    }

    [Fact]
    public void ValuesKeepTheirAmpersands()
    {
        Assert.StartsWith("Room 4 & 5||father_name:", HttpUtility.ParseQueryString(Sent("Ram", "Room 4 & 5").Split('?')[1])["details"]);
    }

    [Fact]
    public void MasterIdIsRequired()
    {
        Assert.Equal("MasterId required", new Site().Get("aplusaftersave.aspx?MasterId=abc"));
    }
}
